/*
 * Writes a controller description file into a fresh temporary folder and builds the controller
 * from it. On request it also shows a screen inside a pendant form. Its helpers find controls,
 * press shortcuts, close popups and tap at pixel positions, and WaitFor pumps the Windows Forms
 * message loop until a condition holds. Calling Describe again changes what the controller
 * reports, and Dispose closes the form and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    /// <summary>
    /// A temporary folder with a controller description file, and the pendant started on it as
    /// the program starts it.
    /// </summary>
    public sealed class Pendant : IDisposable
    {
        /// <summary>
        /// A new GUID in format N gives each pendant its own folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "tpu-" + Guid.NewGuid().ToString("N"));
        public readonly string Temp;
        public readonly string DescriptionFile;
        public Controller.IRC5.Controller Controller;
        public TpuGuiBase Screen;
        public TpuPendant Form;

        public Pendant(params string[] lines)
        {
            Temp = Path.Combine(Folder, "TEMP");
            DescriptionFile = Path.Combine(Folder, "controller.txt");
            Directory.CreateDirectory(Folder);
            Describe(lines);
            Controller = new Controller.IRC5.Controller(DescriptionFile);
        }

        public void Describe(params string[] lines)
        {
            // A Temp line naming the folder's TEMP path is appended after the caller's lines on
            // every rewrite.
            File.WriteAllLines(DescriptionFile, lines.Concat(new[] { "Temp " + Temp }));
        }

        public void Show(TpuWindowBaseRobot screen, string shortcut)
        {
            // The controller is set before TpuPendant is built around the screen, and DoEvents
            // then handles the messages that showing the form queued.
            screen.Controller = Controller;
            Screen = screen;
            Form = new TpuPendant(screen, shortcut);
            Form.Show();
            Application.DoEvents();
        }

        public T Find<T>(string name = null) where T : Control
        {
            // Without a name, only the screen's direct children are searched; with a name,
            // Controls.Find searches all descendants. First throws when nothing matches.
            return (name == null ? Screen.Controls.OfType<T>() : Screen.Controls.Find(name, true).OfType<T>()).First();
        }

        public TpuMessageLine MessageLine
        {
            get { return Form.Controls.OfType<TpuMessageLine>().First(); }
        }

        public void Press(string id)
        {
            Form.Controls.OfType<TpuShortcutBar>().First().Controls.OfType<TpuShortcutBar.TpuShortcut>()
                .First(shortcut => shortcut.ID == id).PerformClick();
        }

        /// <summary>Presses the button of the popup on top of the screen.</summary>
        public void Close(string button)
        {
            // The popup is taken to be the screen's first control, which is the top of the Windows
            // Forms z-order.
            Screen.Controls[0].Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        }

        public static void Tap(Control control, int x, int y)
        {
            // OnMouseDown is protected, so reflection calls it with a single left click at x, y;
            // no mouse-up follows.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>Runs the form's messages until condition holds, failing after milliseconds.</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Messages are pumped every 20 ms, so work posted to the UI thread can run while the
            // test thread waits.
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
            }
            Directory.Delete(Folder, true);
        }
    }
}
