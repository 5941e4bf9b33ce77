using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// The start: Tpu.exe &lt;controller description file&gt; [SaveDiag] shows the robot screen,
    /// or with SaveDiag the save-diagnostics screen, on the controller stand-in read from the file.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Tpu.exe <controller description file> [SaveDiag]");
                return 2;
            }
            bool saveDiag = args.Length > 1 && args[1] == "SaveDiag";
            TpuWindowBaseRobot screen = saveDiag ? (TpuWindowBaseRobot)new TpuWndSaveDiag() : new TpuWndRobot();
            screen.Controller = new Controller.IRC5.Controller(args[0]);
            Application.Run(new TpuPendant(screen, saveDiag ? "Save" : "SaveDiagnostics"));
            return 0;
        }
    }

    /// <summary>
    /// The pendant form: one screen, the shortcut bar under it, then the message line.
    /// </summary>
    public class TpuPendant : Form
    {
        public TpuPendant(TpuGuiBase screen, params string[] shortcuts)
        {
            Text = "Teach Pendant";
            TpuShortcutBar shortcutBar = new TpuShortcutBar();
            shortcutBar.Bounds = new Rectangle(0, screen.Height, screen.Width, 28);
            foreach (string id in shortcuts)
            {
                shortcutBar.Add(id, screen.GetString(id));
            }
            shortcutBar.OnCommand += screen.OnTpuCommand;
            TpuMessageLine messageLine = new TpuMessageLine();
            messageLine.Bounds = new Rectangle(0, shortcutBar.Bottom, screen.Width, 20);
            Controls.AddRange(new Control[] { screen, shortcutBar, messageLine });
            ClientSize = new Size(screen.Width, messageLine.Bottom);
            screen.Host(this, messageLine);
        }
    }

    /// <summary>
    /// The pendant's message line: a dot in the colour of the indicator, then the text.
    /// </summary>
    public class TpuMessageLine : TpuControlBase
    {
        public enumIndicatorType Indicator { get; set; }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Color color = Indicator == enumIndicatorType.Ok ? Color.Green
                : Indicator == enumIndicatorType.Stop ? Color.Red : Color.Orange;
            using (SolidBrush brush = new SolidBrush(color))
            {
                e.Graphics.FillEllipse(brush, 4, 4, rcClient.Height - 8, rcClient.Height - 8);
            }
            e.Graphics.DrawString(Text, Font, GdiProxy.BlackBrush, rcClient.Height, (rcClient.Height - Font.Height) / 2);
        }
    }
}
