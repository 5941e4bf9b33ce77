using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// Indicator shown beside a text in the pendant's message line.
    /// </summary>
    public enum enumIndicatorType
    {
        Running,
        Ok,
        Stop
    }

    public class DrawEventArgs : EventArgs
    {
        public DrawEventArgs(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }

    /// <summary>
    /// The drawing tools that the pendant's controls share.
    /// </summary>
    public static class GdiProxy
    {
        public static Pen BlackPen
        {
            get { return Pens.Black; }
        }

        public static Brush BlackBrush
        {
            get { return Brushes.Black; }
        }
    }

    /// <summary>
    /// Base of the pendant's controls. OnPaint hands the drawing to DoDrawGraphics, whose base
    /// fills the background unless the control is Transparent.
    /// </summary>
    public class TpuControlBase : Control
    {
        /// <summary>
        /// Folder of the pendant's pictures, ending with a separator.
        /// </summary>
        public static readonly string ResourceFolder = Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "Resources") + Path.DirectorySeparatorChar;

        #region Properties
        public bool Transparent { get; set; }

        public BorderFrame BorderFrame { get; set; }

        public new bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }
        #endregion

        /// <summary>
        /// Repaints the control; may be called from any thread, and does nothing before the
        /// control has a handle.
        /// </summary>
        public void TpuInvalidate()
        {
            if (!IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
            else
            {
                Invalidate();
            }
        }

        protected virtual void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            if (!Transparent)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, rcClient);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DoDrawGraphics(new DrawEventArgs(e.Graphics), ClientRectangle);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
