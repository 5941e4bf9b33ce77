using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// Base of the pendant's screens. The pendant form shows the screen, calling
    /// TpuInitializeDataFinished and TpuActivate, hands it the shortcuts pressed, and calls
    /// TpuDeactivate when it closes.
    /// </summary>
    public class TpuGuiBase : UserControl
    {
        public delegate void WorkHandler(object user);

        #region Private Fields
        private TpuMessageLine m_MessageLine;
        /// <summary>
        /// The last job queued; each job starts when the one before it has ended.
        /// </summary>
        private System.Threading.Tasks.Task m_LastJob = System.Threading.Tasks.Task.FromResult(0);
        #endregion

        #region Life Cycle
        /// <summary>
        /// Shows the screen in the pendant form, with the form's message line.
        /// </summary>
        internal void Host(Form pendant, TpuMessageLine messageLine)
        {
            m_MessageLine = messageLine;
            pendant.Shown += delegate
            {
                TpuInitializeDataFinished(null);
                TpuActivate();
            };
            pendant.FormClosing += delegate { TpuDeactivate(); };
        }

        protected virtual void TpuInitializeDataFinished(object data)
        {
        }

        protected virtual void TpuActivate()
        {
        }

        protected virtual void TpuDeactivate()
        {
        }

        /// <summary>
        /// Event notification that a shortcut button has been pressed.
        /// </summary>
        public virtual void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
        {
        }

        /// <summary>
        /// Event notification that a popup shown by TpuShowPopup has been closed.
        /// </summary>
        protected virtual void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
        }
        #endregion

        #region Services
        /// <summary>
        /// Shows the popup over the screen until one of its buttons closes it.
        /// </summary>
        protected void TpuShowPopup(TpuPopupBase popup)
        {
            popup.DialogResult = DialogResult.None;
            popup.Finished = TpuPopupFinished;
            popup.Bounds = ClientRectangle;
            Controls.Add(popup);
            popup.BringToFront();
        }

        protected void TpuShowMessage(string text)
        {
            TpuShowMessage(text, enumIndicatorType.Running);
        }

        /// <summary>
        /// Puts the text with its indicator in the message line; may be called from any thread.
        /// </summary>
        protected void TpuShowMessage(string text, enumIndicatorType indicator)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Handler<string, enumIndicatorType>(TpuShowMessage), text, indicator);
                return;
            }
            m_MessageLine.Indicator = indicator;
            m_MessageLine.Text = text;
            m_MessageLine.Invalidate();
        }

        /// <summary>
        /// Runs the handler off the UI thread, after the jobs queued before it.
        /// </summary>
        protected void QueueJob(WorkHandler handler, object user)
        {
            m_LastJob = m_LastJob.ContinueWith(delegate
            {
                try
                {
                    handler(user);
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                }
            });
        }

        /// <summary>
        /// A text of the screen's own namespace.
        /// </summary>
        public string GetString(string id)
        {
            return ResourceManager.Instance.LoadResources(GetType()).GetString(id);
        }
        #endregion
    }

    /// <summary>
    /// Base of the screens that work on the robot controller.
    /// </summary>
    public class TpuWindowBaseRobot : TpuGuiBase
    {
        public Controller.IRC5.Controller Controller { get; set; }
    }
}
