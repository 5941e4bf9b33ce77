/*
 * Shows the robot's status items in a property grid, keeps their state current, and offers a
 * shortcut that saves a system diagnostics archive on the controller. Each activation refills the
 * grid with one Robot item and starts a background thread that calls CheckState on every ItemBase
 * item and repaints the grid every 250 ms. Each deactivation aborts that thread and joins it, so
 * activation and deactivation have to alternate. Selecting an item in Error or Warning state shows
 * its Type text in a message popup. The SaveDiagnostics shortcut asks for a folder, and a queued
 * job picks a free file name, starts the save and polls until the controller reports it finished.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis
{
    public class TpuWndRobot : TpuWindowBaseRobot
    {
        #region Private Fields
        private IContainer components;
        private TpuRectangle rtRobotState;
        private TpuPropertyGrid ctrlState;
        /// <summary>
        /// The status polling thread; it is non-null from TpuActivate until TpuDeactivate has
        /// aborted and joined it.
        /// </summary>
        private Thread m_threadUpdateStatus;
        #endregion
        #region Constructor
        public TpuWndRobot()
        {
            InitializeComponent();
        }
        #endregion
        #region Protected Methods
        #region TpuActivated
        /// <summary>
        /// Event notification that the window has been activated.
        /// </summary>
        protected override void TpuActivate()
        {
            base.TpuActivate();
            // The list is rebuilt on every activation, so items do not pile up across repeated
            // visits. The old items are disconnected first, so they no longer follow their tasks.
            foreach (ITpuPropertyItem item in ctrlState.Items)
            {
                var itemBase = item as ItemBase;
                if (itemBase != null)
                {
                    itemBase.Disconnect();
                }
            }
            ctrlState.Items.Clear();
            // The grid holds one Robot item bound to this window's controller; Check and
            // ctrlState_OnEnter work on any item that derives from ItemBase.
            ctrlState.Items.Add(new StatusItems.Robot(ctrlState, this.Controller));

            m_threadUpdateStatus = new Thread(Check);
            m_threadUpdateStatus.Name = "UpdateStatus:Check";
            // As a background thread it does not keep the process alive on exit, and the name
            // identifies it in a debugger.
            m_threadUpdateStatus.IsBackground = true;
            m_threadUpdateStatus.Start();
        }

        #endregion
        #region TpuDeactivated
        protected override void TpuDeactivate()
        {
            base.TpuDeactivate();
            if (m_threadUpdateStatus != null)
            {
                // Abort is used because Check loops forever and has no exit condition of its own;
                // Join waits until it has stopped enumerating the items.
                m_threadUpdateStatus.Abort();
                m_threadUpdateStatus.Join();
                // Cleared so that a second deactivation with no activation in between skips Abort
                // and Join.
                m_threadUpdateStatus = null;
            }
        }
        #endregion
        #region OnTpuCommand
        /// <summary>
        /// Event notification that a shortcut button has been pressed 
        /// </summary>
        /// <param name="sender">Pressed shortcut</param>
        public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
        {
            base.OnTpuCommand(sender);
            switch (sender.ID)
            {
                case "SaveDiagnostics":
                    {
                        // The shared alpha pad instance is reused, and its Value is prefilled with
                        // the controller's translation of %TEMP% so the user can accept or edit
                        // it.
                        TpuPopupAlphaPad popup = TpuPopupAlphaPad.Instance;
                        popup.Text = GetString("Path");
                        popup.Value = Controller.TranslatePath("%TEMP%");
                        TpuShowPopup(popup);

                        break;
                    }
            }
        }
        #endregion
        #region TpuPopupFinished
        /// <summary>
        /// Event notification that a popup is finished.
        /// </summary>
        protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
            base.TpuPopupFinished(tpuPopup);

            //
            // PopupLoad = null --> cancel
            //
            TpuPopupBrowseFolder popLoad = tpuPopup as TpuPopupBrowseFolder;
            // A browse-folder popup with no selection counts as cancelled and queues nothing.
            if (popLoad != null && popLoad.Selection != null)
            {
                // DoSaveSystemDiagnostics blocks while it polls the controller, so it is queued as
                // a job with the selected path as its argument.
                QueueJob(new TpuGuiBase.WorkHandler(DoSaveSystemDiagnostics),
                    popLoad.Selection.FullPath);
            }
            TpuPopupAlphaPad popAlpha = tpuPopup as TpuPopupAlphaPad;
            if (popAlpha != null)
            {
                // Any result other than OK, such as cancel, discards the entered path.
                if (popAlpha.DialogResult != DialogResult.OK) return;
                QueueJob(new TpuGuiBase.WorkHandler(DoSaveSystemDiagnostics),
                    popAlpha.Value);
            }
        }
        #endregion
        #region DoSaveSystemDiagnostics
        /// <summary>
        /// Receives the path as an object from QueueJob; an empty path returns before any message
        /// is shown.
        /// </summary>
        private void DoSaveSystemDiagnostics(object user)
        {
            string path = (string)user;
            if (path.Length < 1)
            {
                return;
            }
            TpuShowMessage(GetString("CreatingSystemDiagnostics"));
            int number = 1;
            string suffix = String.Empty;
            // Adds a trailing slash so the stem is appended as a file inside the folder; for
            // example, a path ending in "data" becomes "data/".
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            // The file name stem, placed directly in the chosen path.
            string baseName = "Diag" + DateTime.Now.ToString("yyyyMMdd");
            path += baseName;
            // Finds a free name. If Diag<yyyyMMdd>.tar exists, suffix becomes _1 and number
            // becomes 2; if that name exists too, suffix becomes _2, and so on until FileExists
            // returns false.
            while (Controller.FileServices.FileExists(
                        path + suffix + ".tar"))
            {
                suffix = "_" + number++.ToString();
            }
            if (Controller.SaveSystemDiagnostics(path + suffix + ".tar"))
            {
                TpuShowMessage(string.Format(GetString("SavingSystemDiagnostics"),
                    path + suffix + ".tar"));

                // Polls every 250 ms with no timeout, so the finished message appears only after
                // the controller reports completion.
                while (!Controller.GetDiagnosticsInfoStatusFinished())
                {
                    Thread.Sleep(250);
                }
                TpuShowMessage(GetString("SystemDiagnosticsFinished"), enumIndicatorType.Ok);
            }
            else
            {
                // When SaveSystemDiagnostics returns false, polling is skipped and failure is
                // reported with the Stop indicator.
                TpuShowMessage(GetString("SystemDiagnosticsFailed"), enumIndicatorType.Stop);
            }
        }
        #endregion
        #endregion  // Protected Methods
        #region ThreadFunctions
        /// <summary>
        /// Runs on the update thread and ends only through Abort. It enumerates ctrlState.Items
        /// without a lock; TpuDeactivate waits for it to end before TpuActivate can refill them.
        /// </summary>
        private void Check()
        {
            while (true)
            {
                foreach (ITpuPropertyItem item in ctrlState.Items)
                {
                    var itemBase = item as ItemBase;
                    if (itemBase != null)
                    {
                        itemBase.CheckState();
                    }
                }
                // Repaints once after each full pass, so all the updated item states appear
                // together.
                ctrlState.TpuInvalidate();
                Thread.Sleep(250);
            }
        }
        #endregion
        #region ctrlState_OnEnter
        private void ctrlState_OnEnter(TpuPropertyGrid sender, ITpuPropertyItem value)
        {
            // Items with empty Type text show nothing, because that text is the popup's message.
            string text = value.Type;
            if (String.IsNullOrEmpty(text))
            {
                return;
            }

            var item = value as ItemBase;
            if (item == null)
            {
                return;
            }

            // Error items get Ok and Help buttons, Warning items get Ok and Cancel, and Ok items
            // show no popup.
            if (item.Status == ItemStatus.Error)
            {
                TpuShowPopup(new TpuPopupMessage(text,
                    Buttons.Ok | Buttons.Help));
            }
            else if (item.Status == ItemStatus.Warning)
            {
                TpuShowPopup(new TpuPopupMessage(text,
                    Buttons.Ok | Buttons.Cancel));
            }
        }
        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            rtRobotState = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuRectangle();
            ctrlState = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuPropertyGrid();
            SuspendLayout();
            // 
            // rtRobotState
            // 
            rtRobotState.BackColor = System.Drawing.Color.WhiteSmoke;
            rtRobotState.Color = System.Drawing.Color.Black;
            rtRobotState.DoubleBuffered = false;
            rtRobotState.Location = new System.Drawing.Point(4, 4);
            rtRobotState.Name = "rtRobotState";
            rtRobotState.Size = new System.Drawing.Size(313, 185);
            rtRobotState.Style = RectangleStyle.Recessed;
            rtRobotState.TabIndex = 0;
            rtRobotState.Text = "Robot State";
            rtRobotState.Transparent = true;
            // 
            // ctrlState
            // 
            ctrlState.AlwaysShowCursor = true;
            ctrlState.BackColor = System.Drawing.Color.White;
            ctrlState.Border = true;
            ctrlState.DoubleBuffered = true;
            ctrlState.Location = new System.Drawing.Point(12, 32);
            ctrlState.Name = "ctrlState";
            ctrlState.ReadOnly = false;
            ctrlState.ShowTypeColumn = false;
            ctrlState.Size = new System.Drawing.Size(296, 149);
            ctrlState.TabIndex = 1;
            ctrlState.Transparent = false;
            ctrlState.WholeLineSelect = true;
            ctrlState.WidthName = 200;
            ctrlState.WidthType = 115;
            ctrlState.OnEnter += new Handler<TpuPropertyGrid, ITpuPropertyItem>(ctrlState_OnEnter);
            // 
            // TpuWndRobot
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.WhiteSmoke;
            Controls.Add(ctrlState);
            Controls.Add(rtRobotState);
            Name = "TpuWndRobot";
            Size = new System.Drawing.Size(320, 192);
            ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
