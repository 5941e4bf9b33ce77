using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Internal
{
    [Flags]
    public enum Buttons
    {
        Ok = 0x01,
        Cancel = 0x02,
        Help = 0x04
    }

    /// <summary>
    /// Base of the pendant's popups, shown over the screen by TpuGuiBase.TpuShowPopup: its Text
    /// at the top and its buttons at the bottom. A button closes the popup, leaving its result
    /// in DialogResult, and hands the popup back to the screen.
    /// </summary>
    public class TpuPopupBase : TpuControlBase
    {
        #region Private Fields
        private static readonly Buttons[] s_Buttons = { Buttons.Ok, Buttons.Cancel, Buttons.Help };
        private static readonly DialogResult[] s_Results = { DialogResult.OK, DialogResult.Cancel, DialogResult.None };
        /// <summary>
        /// Set by TpuShowPopup: what runs when the popup closes.
        /// </summary>
        internal Handler<TpuPopupBase> Finished;
        #endregion

        /// <summary>
        /// Made at the size of a screen, with the buttons in a row at its bottom right.
        /// </summary>
        protected TpuPopupBase(Buttons buttons)
        {
            Size = new Size(320, 192);
            int x = Width;
            for (int index = 0; index < s_Buttons.Length; index++)
            {
                if ((buttons & s_Buttons[index]) == 0)
                {
                    continue;
                }
                x -= 76;
                Button button = new Button();
                button.Text = s_Buttons[index].ToString();
                button.Tag = s_Results[index];
                button.Bounds = new Rectangle(x, Height - 30, 70, 24);
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                button.Click += Button_Click;
                Controls.Add(button);
            }
        }

        public DialogResult DialogResult { get; set; }

        private void Button_Click(object sender, EventArgs e)
        {
            DialogResult = (DialogResult)((Button)sender).Tag;
            Parent.Controls.Remove(this);
            Finished(this);
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            e.Graphics.DrawRectangle(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, rcClient.Height - 1);
            e.Graphics.DrawString(Text, Font, GdiProxy.BlackBrush, new RectangleF(6, 6, rcClient.Width - 12, rcClient.Height - 42));
        }
    }

    /// <summary>
    /// Shows a text with the buttons asked for.
    /// </summary>
    public class TpuPopupMessage : TpuPopupBase
    {
        public TpuPopupMessage(string text, Buttons buttons) : base(buttons)
        {
            Text = text;
        }
    }

    /// <summary>
    /// Edits a text, its Value, under its Text as title; the one pad is shared by all screens.
    /// </summary>
    public class TpuPopupAlphaPad : TpuPopupBase
    {
        private static TpuPopupAlphaPad s_Instance;
        private readonly TextBox m_TextBox = new TextBox();

        private TpuPopupAlphaPad() : base(Buttons.Ok | Buttons.Cancel)
        {
            m_TextBox.SetBounds(6, 30, Width - 12, 20);
            m_TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(m_TextBox);
        }

        public static TpuPopupAlphaPad Instance
        {
            get { return s_Instance ?? (s_Instance = new TpuPopupAlphaPad()); }
        }

        public string Value
        {
            get { return m_TextBox.Text; }
            set { m_TextBox.Text = value; }
        }
    }

    /// <summary>
    /// Hands back a chosen folder as Selection; nothing in this program opens it.
    /// </summary>
    public class TpuPopupBrowseFolder : TpuPopupBase
    {
        public TpuPopupBrowseFolder() : base(Buttons.Ok | Buttons.Cancel)
        {
        }

        public TreeNode Selection { get; set; }
    }
}
