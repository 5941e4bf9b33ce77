using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    public enum BorderFrame
    {
        None
    }

    public enum RectangleStyle
    {
        Flat,
        Recessed
    }

    /// <summary>
    /// A frame, sunken when Recessed, with its Text as a title drawn in Color.
    /// </summary>
    public class TpuRectangle : TpuControlBase
    {
        public Color Color { get; set; }

        public RectangleStyle Style { get; set; }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            ControlPaint.DrawBorder3D(e.Graphics, rcClient,
                Style == RectangleStyle.Recessed ? Border3DStyle.Sunken : Border3DStyle.Flat);
            using (SolidBrush brush = new SolidBrush(Color))
            {
                e.Graphics.DrawString(Text, Font, brush, 6, 6);
            }
        }
    }

    /// <summary>
    /// Its Text, wrapped, placed by Alignment and LineAlignment.
    /// </summary>
    public class TpuLabel : TpuControlBase
    {
        private readonly StringFormat m_Format = new StringFormat();

        public StringAlignment Alignment
        {
            get { return m_Format.Alignment; }
            set { m_Format.Alignment = value; }
        }

        public StringAlignment LineAlignment
        {
            get { return m_Format.LineAlignment; }
            set { m_Format.LineAlignment = value; }
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, rcClient, m_Format);
            }
        }
    }

    /// <summary>
    /// A field showing its Text in a box; a tap raises OnEnter, where the screen opens a pad to
    /// edit it.
    /// </summary>
    public class TpuPadEdit : TpuControlBase
    {
        public new event Handler<TpuPadEdit> OnEnter;

        public bool Password { get; set; }

        public bool SelectionArrows { get; set; }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            e.Graphics.DrawRectangle(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, rcClient.Height - 1);
            e.Graphics.DrawString(Text, Font, GdiProxy.BlackBrush, 3, (rcClient.Height - Font.Height) / 2);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (OnEnter != null)
            {
                OnEnter(this);
            }
        }
    }

    /// <summary>
    /// Its Image, stretched to the control when Scale.
    /// </summary>
    public class TpuPictureBox : TpuControlBase
    {
        public Image Image { get; set; }

        public new bool Scale { get; set; }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            if (Image == null)
            {
                return;
            }
            if (Scale)
            {
                e.Graphics.DrawImage(Image, rcClient);
            }
            else
            {
                e.Graphics.DrawImage(Image, rcClient.Location);
            }
        }
    }

    /// <summary>
    /// The row of shortcut buttons under a screen, three to a bar.
    /// </summary>
    public class TpuShortcutBar : TpuControlBase
    {
        /// <summary>
        /// A button of the bar; its ID is the command that the screen receives.
        /// </summary>
        public class TpuShortcut : Button
        {
            public string ID { get; set; }
        }

        public event Handler<TpuShortcut> OnCommand;

        public void Add(string id, string caption)
        {
            TpuShortcut shortcut = new TpuShortcut();
            shortcut.ID = id;
            shortcut.Text = caption;
            shortcut.Bounds = new Rectangle(Controls.Count * Width / 3, 0, Width / 3, Height);
            shortcut.Click += delegate
            {
                if (OnCommand != null)
                {
                    OnCommand(shortcut);
                }
            };
            Controls.Add(shortcut);
        }
    }
}
