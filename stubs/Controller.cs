// The stand-in for the robot controller (a device): a controller whose state comes from a
// description file, read again whenever that file changes, so the state can be edited while the
// pendant looks at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
    /// <summary>
    /// An emergency stop not yet acknowledged (CSGEstop) carries the SysFail bit, as it needs the
    /// operator's attention.
    /// </summary>
    [Flags]
    public enum ControllerState { MotorsOff = 0x01, MotorsOn = 0x02, CSGEstop = 0x50, EstopMask = 0x30, SysFail = 0x40 }

    /// <summary>
    /// The controller's file system, which here is this machine's; paths are taken as given.
    /// </summary>
    public class FileServices
    {
        public bool FileExists(string path) { return File.Exists(path); }

        public bool DirectoryExists(string path) { return Directory.Exists(path); }

        public void CreateDirectory(string path) { Directory.CreateDirectory(path); }
    }

    /// <summary>
    /// A controller read from a description file, one entry a line, '#' starting a comment:
    /// "State" with its flags joined by commas, "Temp" with the controller's temp folder, and
    /// "Task", "MechanicalUnit" or "Bus" with a name and a state. The file is checked every
    /// 500 ms; when it has changed, its states are applied by name to the objects made at the
    /// start, and names added later are ignored.
    /// </summary>
    public class Controller
    {
        #region Private Fields
        private readonly string m_DescriptionFile;
        /// <summary>Sets the state of one task, unit or bus, by its entry's kind and name.</summary>
        private readonly Dictionary<string, Action<string>> m_Setters = new Dictionary<string, Action<string>>();
        private readonly Timer m_Timer;
        /// <summary>The description as last read.</summary>
        private string m_Description;
        private string m_Temp;
        private volatile bool m_DiagnosticsFinished = true;
        #endregion

        public Controller(string descriptionFile)
        {
            m_DescriptionFile = descriptionFile;
            Rapid = new Rapid.Rapid();
            Motion = new Motion.Motion();
            IOSystem = new IOSystem.IOSystem();
            FileServices = new FileServices();
            m_Description = File.ReadAllText(descriptionFile);
            Read(m_Description, true);
            m_Timer = new Timer(Poll, null, 500, 500);
        }

        #region Properties
        public ControllerState State { get; private set; }

        public Rapid.Rapid Rapid { get; private set; }

        public Motion.Motion Motion { get; private set; }

        public IOSystem.IOSystem IOSystem { get; private set; }

        public FileServices FileServices { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Replaces %TEMP% by the controller's temp folder.
        /// </summary>
        public string TranslatePath(string path)
        {
            return path.Replace("%TEMP%", m_Temp);
        }

        /// <summary>
        /// Starts writing a listing of the controller's state to path, on a background thread.
        /// Returns false, and writes nothing, when the folder of path does not exist.
        /// </summary>
        public bool SaveSystemDiagnostics(string path)
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
            {
                return false;
            }
            m_DiagnosticsFinished = false;
            Thread writer = new Thread(() =>
            {
                File.WriteAllText(path, Describe());
                m_DiagnosticsFinished = true;
            });
            writer.IsBackground = true;
            writer.Start();
            return true;
        }

        /// <summary>
        /// True once the last archive started by SaveSystemDiagnostics is fully written.
        /// </summary>
        public bool GetDiagnosticsInfoStatusFinished()
        {
            return m_DiagnosticsFinished;
        }
        #endregion

        #region Description File
        /// <summary>
        /// Reads the description; with create, it makes the tasks, units and buses that it names
        /// and the temp folder.
        /// </summary>
        private void Read(string description, bool create)
        {
            foreach (string text in description.Split('\n'))
            {
                string line = text.Split('#')[0].Trim();
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                Action<string> setter;
                if (words.Length < 2)
                {
                    continue;
                }
                if (words[0] == "State")
                {
                    State = Parse<ControllerState>(words[1]);
                }
                else if (words[0] == "Temp")
                {
                    if (create)
                    {
                        m_Temp = line.Substring(4).Trim();
                        Directory.CreateDirectory(m_Temp);
                    }
                }
                else
                {
                    string key = words[0] + " " + words[1];
                    if (create && !m_Setters.ContainsKey(key))
                    {
                        m_Setters.Add(key, Add(words[0], words[1]));
                    }
                    if (m_Setters.TryGetValue(key, out setter))
                    {
                        setter(words[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Makes a task, unit or bus, and returns what sets its state.
        /// </summary>
        private Action<string> Add(string kind, string name)
        {
            switch (kind)
            {
                case "Task":
                    Rapid.Task task = new Rapid.Task(name);
                    Rapid.Tasks.Add(task);
                    return value => task.ExecutionState = Parse<Rapid.ExecutionState>(value);
                case "MechanicalUnit":
                    Motion.MechanicalUnit unit = new Motion.MechanicalUnit(name);
                    Motion.MechanicalUnits.Add(unit);
                    return value => unit.Status = Parse<Motion.RobMechUnitStatus>(value);
                case "Bus":
                    IOSystem.Bus bus = new IOSystem.Bus(name);
                    IOSystem.Buses.Add(bus);
                    return value => bus.PhysicalState = Parse<IOSystem.RobIOBusPhysicalState>(value);
            }
            throw new FormatException("Unknown entry in " + m_DescriptionFile + ": " + kind);
        }

        private static T Parse<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// Reads the description file again when it has changed since the last read.
        /// </summary>
        private void Poll(object state)
        {
            try
            {
                string description = File.ReadAllText(m_DescriptionFile);
                if (description != m_Description)
                {
                    Read(description, false);
                    m_Description = description;
                }
            }
            catch (Exception)
            {
                // The file can be caught missing or half written; it is read again on the next
                // check.
            }
        }

        /// <summary>
        /// The diagnostics listing: the state, then each task, unit and bus with its state.
        /// </summary>
        private string Describe()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("State " + State.ToString().Replace(" ", ""));
            foreach (Rapid.Task task in Rapid.Tasks)
            {
                text.AppendLine("Task " + task.Name + " " + task.ExecutionState);
            }
            foreach (Motion.MechanicalUnit unit in Motion.MechanicalUnits)
            {
                text.AppendLine("MechanicalUnit " + unit.Name + " " + unit.Status);
            }
            foreach (IOSystem.Bus bus in IOSystem.Buses)
            {
                text.AppendLine("Bus " + bus.Name + " " + bus.PhysicalState);
            }
            return text.ToString();
        }
        #endregion
    }
}
