/*
 * Tests the robot diagnosis tree built from the controller. Under Robot, the children Rapid,
 * Motion and I/O System hold one item per task, mechanical unit and bus. Each item is rated Ok,
 * Warning or Error with a message in Type, and each parent is rated by the worst item in its
 * subtree. Some tests drive the tree through a TpuPropertyGrid by tapping at pixel positions;
 * others call CheckState directly. Rewriting the description file must update the task items of a
 * connected Robot.
 */
using System.Linq;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    public class RobotScreenTests
    {
        /// <summary>
        /// This is the height in pixels of one grid row; taps aim at y = row * ROW + 8, inside that
        /// row.
        /// </summary>
        private const int ROW = 18;

        [Fact]
        public void ShowsTheControllerAsATreeAndFollowsTheFile()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task T_ROB1 Running", "Task T_ROB2 Stopped",
                "MechanicalUnit ROB_1 Active", "Bus Local Halted"))
            {
                pendant.Show(new TpuWndRobot(), "SaveDiagnostics");
                TpuPropertyGrid grid = pendant.Find<TpuPropertyGrid>();
                ITpuPropertyItem robot = grid.Items.Single();
                // The halted bus makes the whole robot Error, so waiting for that value shows the
                // controller state has been read.
                Pendant.WaitFor(() => "Error".Equals(robot.Value));

                // At x 4 the tap hits the robot's sign on row 0 and expands it; at x 16 it hits
                // the sign one indent deeper on row 3, which is I/O System after Robot, Rapid and
                // Motion.
                Pendant.Tap(grid, 4, 8);
                Pendant.Tap(grid, 16, 3 * ROW + 8);
                Assert.Equal(new[] { "Rapid Warning", "Motion Ok", "I/O System Error" },
                    robot.Children.Select(item => item.Name + " " + item.Value));
                ITpuPropertyItem[] tasks = robot.Children[0].Children.ToArray();
                Assert.Equal(new[] { "T_ROB1 Ok", "T_ROB2 Warning" }, tasks.Select(item => item.Name + " " + item.Value));

                // Row 4 is the Local bus; tapping it clear of the sign enters it, which shows its
                // message in a popup.
                Pendant.Tap(grid, 100, 4 * ROW + 8);
                TpuPopupMessage message = pendant.Find<TpuPopupMessage>();
                Assert.Equal("I/O bus Local is halted, expected active.", message.Text);
                pendant.Close("Ok");

                // Only T_ROB2 changes, and its item, captured earlier, must turn Ok once the
                // controller has reread the file.
                pendant.Describe("State MotorsOn", "Task T_ROB1 Running", "Task T_ROB2 Running",
                    "MechanicalUnit ROB_1 Active", "Bus Local Halted");
                Pendant.WaitFor(() => "Ok".Equals(tasks[1].Value), 2000);
            }
        }

        [Theory]
        [InlineData("Bus", "Active", ItemStatus.Ok, "I/O bus B is active, expected active.")]
        [InlineData("Bus", "NotConnected", ItemStatus.Warning, "I/O bus B is not connected, expected active.")]
        [InlineData("Bus", "Halted", ItemStatus.Error, "I/O bus B is halted, expected active.")]
        [InlineData("MechanicalUnit", "Active", ItemStatus.Ok, "Mechanical unit B is active, expected active.")]
        [InlineData("MechanicalUnit", "Standby", ItemStatus.Warning, "Mechanical unit B is standby, expected active.")]
        [InlineData("MechanicalUnit", "NotWorking", ItemStatus.Error, "Mechanical unit B is not working, expected active.")]
        [InlineData("Task", "Running", ItemStatus.Ok, "Task B is running, expected running.")]
        [InlineData("Task", "Ready", ItemStatus.Warning, "Task B is ready, expected running.")]
        [InlineData("Task", "Uninitialized", ItemStatus.Error, "Task B is uninitialized, expected running.")]
        public void EachItemRatesItsStateAndSaysWhatIsWrong(string kind, string state, ItemStatus status, string message)
        {
            using (Pendant pendant = new Pendant("State MotorsOn", kind + " B " + state))
            {
                Robot robot = new Robot(new TpuPropertyGrid(), pendant.Controller);
                robot.CheckState();
                // One description entry gives exactly one grandchild under its group, which is why
                // SelectMany and Single can pick it out.
                ItemBase item = (ItemBase)robot.Children.SelectMany(child => child.Children).Single();
                Assert.Equal(status, item.Status);
                Assert.Equal(message, item.Type);
            }
        }

        [Fact]
        public void AnItemIsAsBadAsTheWorstOfItsSubtree()
        {
            // Rapid is Warning from B Stopped, Motion is Error from D NotWorking outranking C
            // Standby, I/O System is Ok, and the robot takes the worst, Error.
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running", "Task B Stopped",
                "MechanicalUnit C Standby", "MechanicalUnit D NotWorking", "Bus E Active"))
            {
                Robot robot = new Robot(new TpuPropertyGrid(), pendant.Controller);
                robot.CheckState();
                Assert.Equal(new[] { "Warning", "Error", "Ok" },
                    robot.Children.Select(child => ((ItemBase)child).Status.ToString()));
                Assert.Equal("Error", robot.Value);
            }
        }

        [Theory]
        [InlineData("EstopMask", "Bus E Active", ItemStatus.Error, "Emergency stop active")]
        [InlineData("CSGEstop", "Bus E Active", ItemStatus.Warning, "Emergency stop not acknowledged.")]
        [InlineData("MotorsOn,CSGEstop", "Bus E Active", ItemStatus.Warning, "MotorsOn, CSGEstop")]
        [InlineData("SysFail", "Bus E Active", ItemStatus.Warning, "System failure")]
        [InlineData("MotorsOn", "Bus E Active", ItemStatus.Ok, "")]
        [InlineData("MotorsOn", "Bus E Halted", ItemStatus.Error, "")]
        public void RobotRatesTheControllerStateAndItsSubtree(string state, string entry, ItemStatus status, string text)
        {
            // The State line lists comma-separated flags. The last two cases show that the subtree
            // raises the robot's status without setting its text: MotorsOn with a halted bus gives
            // Error but an empty Type.
            using (Pendant pendant = new Pendant("State " + state, entry))
            {
                Robot robot = new Robot(new TpuPropertyGrid(), pendant.Controller);
                robot.CheckState();
                Assert.Equal(status, robot.Status);
                Assert.Equal(text, robot.Type);
            }
        }

        [Fact]
        public void TaskItemsFollowTheirTaskUntilDisconnected()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Stopped"))
            {
                // Subscribed first, so it would hear the event before the other.
                Robot disconnected = new Robot(new TpuPropertyGrid(), pendant.Controller);
                Robot followed = new Robot(new TpuPropertyGrid(), pendant.Controller);
                // Handlers run in subscription order, so by the time followed reports Running, the
                // disconnected robot would already have heard the change. Its text staying at
                // stopped shows it no longer listens.
                disconnected.Disconnect();
                pendant.Describe("State MotorsOn", "Task A Running");
                ITpuPropertyItem task = followed.Children[0].Children[0];
                Pendant.WaitFor(() => task.Type == "Task A is running, expected running.");
                Assert.Equal("Task A is stopped, expected running.", disconnected.Children[0].Children[0].Type);
            }
        }

        [Fact]
        public void GridTogglesARowOnItsSignAndEntersItElsewhere()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running"))
            {
                // At 18 pixels a row, the grid shows eight rows, and only five hold items once
                // Rapid is open: Robot, Rapid, Task A, Motion and I/O System.
                TpuPropertyGrid grid = new TpuPropertyGrid();
                grid.Size = new System.Drawing.Size(296, 149);
                grid.WidthName = 200;
                Robot robot = new Robot(grid, pendant.Controller);
                grid.Items.Add(robot);
                int entered = 0;
                // Entering Task A adds 1 and entering any other item adds 100, so a total of 1
                // means exactly one enter, on Task A.
                grid.OnEnter += (sender, item) => entered += item == robot.Children[0].Children[0] ? 1 : 100;

                Pendant.Tap(grid, 4, 8);
                Pendant.Tap(grid, 16, ROW + 8);
                Assert.True(robot.Expanded && robot.Children[0].Expanded);
                // Row 2 is Task A, entered because x 100 is clear of the sign; row 7 is empty and
                // must enter nothing.
                Pendant.Tap(grid, 100, 2 * ROW + 8);
                Pendant.Tap(grid, 100, 7 * ROW + 8);
                Assert.Equal(1, entered);
                // Tapping the robot's sign again collapses it.
                Pendant.Tap(grid, 4, 8);
                Assert.False(robot.Expanded);
            }
        }
    }
}
