/*
 * Tests the two ways of saving a diagnostics archive. The robot screen's SaveDiagnostics shortcut
 * asks for a folder in an alpha pad; the Save screen takes folder and file name from its fields.
 * The save completes only after the message loop has run, so each test waits on the message line
 * and its indicator before checking the file that was written.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    public class SaveDiagnosticsTests
    {
        [Fact]
        public void RobotScreenSavesADatedArchiveInTheChosenFolder()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running"))
            {
                pendant.Show(new TpuWndRobot(), "SaveDiagnostics");
                // Archives are named Diag plus today's date in the Temp folder; a second save on
                // the same day gets a _1 suffix instead of overwriting the first.
                string archive = pendant.Temp + "/Diag" + DateTime.Now.ToString("yyyyMMdd");
                foreach (string name in new[] { archive + ".tar", archive + "_1.tar" })
                {
                    // Clearing the line first lets the wait tell this round's finish message from
                    // the previous one.
                    pendant.MessageLine.Text = "";
                    pendant.Press("SaveDiagnostics");
                    TpuPopupAlphaPad pad = pendant.Find<TpuPopupAlphaPad>();
                    Assert.Equal("Path", pad.Text);
                    Assert.Equal(pendant.Temp, pad.Value);
                    pendant.Close("Ok");
                    Pendant.WaitFor(() => pendant.MessageLine.Text == "System diagnostics finished");
                    Assert.Equal(enumIndicatorType.Ok, pendant.MessageLine.Indicator);
                    // The archive holds the description text, so the task line appears in it.
                    Assert.Contains("Task A Running", File.ReadAllText(name));
                }
            }
        }

        [Fact]
        public void RobotScreenSavesNothingOnCancelOrAnEmptyPath()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running"))
            {
                pendant.Show(new TpuWndRobot(), "SaveDiagnostics");
                pendant.Press("SaveDiagnostics");
                pendant.Close("Cancel");
                pendant.Press("SaveDiagnostics");
                pendant.Find<TpuPopupAlphaPad>().Value = "";
                pendant.Close("Ok");
                // Cancel and an empty path must both start nothing; the sleep and one DoEvents
                // give any stray save time to write a file or a message.
                Thread.Sleep(500);
                Application.DoEvents();
                Assert.Empty(Directory.GetFiles(pendant.Temp));
                Assert.Equal("", pendant.MessageLine.Text);
            }
        }

        [Fact]
        public void SaveScreenWritesTheArchiveWhereTheFieldsSayCreatingTheFolder()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running"))
            {
                pendant.Show(new TpuWndSaveDiag(), "Save");
                TpuPadEdit folder = pendant.Find<TpuPadEdit>("padEditFolder");
                Assert.Equal(pendant.Temp, folder.Text);
                Assert.NotNull(pendant.Find<TpuPictureBox>().Image);

                Pendant.Tap(folder, 5, 5);
                TpuPopupAlphaPad pad = pendant.Find<TpuPopupAlphaPad>();
                Assert.Equal("Folder:", pad.Text);
                // This folder does not exist yet, so the save must create it.
                pad.Value = Path.Combine(pendant.Folder, "new");
                pendant.Close("Ok");
                Assert.Equal(pad.Value, folder.Text);

                pendant.Press("Save");
                // The indicator turns Ok together with the finished message, and the default file
                // name is SysDiagnosticsData.tar.
                Pendant.WaitFor(() => pendant.MessageLine.Indicator == enumIndicatorType.Ok);
                Assert.Equal("System diagnostics finished", pendant.MessageLine.Text);
                Assert.True(File.Exists(Path.Combine(pendant.Folder, "new", "SysDiagnosticsData.tar")));
            }
        }

        [Fact]
        public void SaveScreenReportsFailureForAnEmptyField()
        {
            using (Pendant pendant = new Pendant("State MotorsOn", "Task A Running"))
            {
                pendant.Show(new TpuWndSaveDiag(), "Save");
                Pendant.Tap(pendant.Find<TpuPadEdit>("padEditFileName"), 5, 5);
                // An empty file name must end in the Stop indicator and a failure message instead
                // of a file.
                pendant.Find<TpuPopupAlphaPad>().Value = "";
                pendant.Close("Ok");
                pendant.Press("Save");
                Pendant.WaitFor(() => pendant.MessageLine.Indicator == enumIndicatorType.Stop);
                Assert.Equal("System diagnostics failed", pendant.MessageLine.Text);
            }
        }
    }
}
