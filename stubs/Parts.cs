// The stand-in for the robot controller (a device): its program tasks, mechanical units and I/O
// buses, each with the state that the description file gives it.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Rapid
{
    public enum ExecutionState { Uninitialized, Ready, Stopped, Running }

    public delegate void ExecutionStateChangedHandler(Task sender, ExecutionState value);

    public class Rapid
    {
        private readonly List<Task> m_lstTasks = new List<Task>();

        public List<Task> Tasks { get { return m_lstTasks; } }
    }

    public class Task
    {
        private ExecutionState m_State;

        internal Task(string name) { Name = name; }

        public string Name { get; private set; }

        /// <summary>
        /// Raised on the thread that read the description file, when it gave the task a new state.
        /// </summary>
        public event ExecutionStateChangedHandler ExecutionStateChanged;

        public ExecutionState ExecutionState
        {
            get { return m_State; }
            internal set
            {
                if (m_State == value) return;
                m_State = value;
                ExecutionStateChangedHandler handler = ExecutionStateChanged;
                if (handler != null) handler(this, value);
            }
        }
    }
}

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
    public enum RobMechUnitStatus { Undefined, Active, Deactivated, UnManaged, NotWorking, Standby }

    public class Motion
    {
        private readonly List<MechanicalUnit> m_lstUnits = new List<MechanicalUnit>();

        public List<MechanicalUnit> MechanicalUnits { get { return m_lstUnits; } }
    }

    public class MechanicalUnit
    {
        internal MechanicalUnit(string name) { Name = name; }

        public string Name { get; private set; }

        public RobMechUnitStatus Status { get; internal set; }
    }
}

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem
{
    public enum RobIOBusPhysicalState { Active, WrongActivationState, NotConnected, Halted }

    public class IOSystem
    {
        private readonly List<Bus> m_lstBuses = new List<Bus>();

        public List<Bus> Buses { get { return m_lstBuses; } }
    }

    public class Bus
    {
        internal Bus(string name) { Name = name; }

        public string Name { get; private set; }

        public RobIOBusPhysicalState PhysicalState { get; internal set; }
    }
}
