/*
 * Flattens the root items, plus the children of each expanded item, into rows that each carry a
 * level. Painting and tapping both rebuild that list through GetRows, so they see the same rows as
 * long as the items don't change in between. Drawing sizes the scroll bar from the row count and
 * starts at its Value; a tap maps Y to a row through the same Value, then toggles the +/- sign or
 * selects the item and raises OnEnter, and repaints. The selection is held as an item, so it stays
 * put when rows above it expand or collapse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// An item shown as a row of a TpuPropertyGrid, with its children under it while Expanded.
    /// </summary>
    public interface ITpuPropertyItem
    {
        string Name { get; }

        string Type { get; }

        object Value { get; }

        IList<ITpuPropertyItem> Children { get; }

        bool Expanded { get; set; }

        SolidBrush BackgroundBrush { get; }
    }

    /// <summary>
    /// Shows its Items as rows: the roots, and the children of expanded items indented by level,
    /// with Name, Type (when ShowTypeColumn) and Value in columns. A tap on the +/- sign of a row
    /// with children expands or collapses it; a tap elsewhere selects the row and raises OnEnter.
    /// Rows that don't fit scroll vertically.
    /// </summary>
    public class TpuPropertyGrid : TpuControlBase
    {
        #region Private Fields
        /// <summary>
        /// Drawing multiplies by this and hit testing divides by it, so changing it moves both
        /// together.
        /// </summary>
        private const int ROW_HEIGHT = 18;
        /// <summary>
        /// Each level shifts a row right by this much; the +/- sign sits in the first INDENT pixels
        /// past that shift.
        /// </summary>
        private const int INDENT = 12;
        private readonly List<ITpuPropertyItem> m_lstItems = new List<ITpuPropertyItem>();
        private readonly VScrollBar m_ScrollBar = new VScrollBar();
        private readonly StringFormat m_Format = new StringFormat(StringFormatFlags.NoWrap);
        /// <summary>
        /// The selected item itself, not its row index; null until the first tap selects a row.
        /// </summary>
        private ITpuPropertyItem m_Selected;
        #endregion

        public TpuPropertyGrid()
        {
            m_Format.LineAlignment = StringAlignment.Center;
            m_Format.Trimming = StringTrimming.EllipsisCharacter;
            m_ScrollBar.Dock = DockStyle.Right;
            m_ScrollBar.Visible = false;
            m_ScrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(m_ScrollBar);
        }

        #region Properties
        public new event Handler<TpuPropertyGrid, ITpuPropertyItem> OnEnter;

        public List<ITpuPropertyItem> Items
        {
            get { return m_lstItems; }
        }

        /// <summary>
        /// Shows the selected row also while the grid has no focus.
        /// </summary>
        public bool AlwaysShowCursor { get; set; }

        public bool Border { get; set; }

        public bool ReadOnly { get; set; }

        public bool ShowTypeColumn { get; set; }

        public bool WholeLineSelect { get; set; }

        public int WidthName { get; set; }

        public int WidthType { get; set; }
        #endregion

        #region Implementation
        /// <summary>
        /// The visible rows, top to bottom, each item with its level.
        /// </summary>
        private List<KeyValuePair<ITpuPropertyItem, int>> GetRows()
        {
            List<KeyValuePair<ITpuPropertyItem, int>> rows = new List<KeyValuePair<ITpuPropertyItem, int>>();
            AddRows(rows, m_lstItems, 0);
            return rows;
        }

        /// <summary>
        /// Depth first, each parent before its children: roots A (expanded, with children B and C)
        /// and D give A at level 0, B 1, C 1, D 0.
        /// </summary>
        private static void AddRows(List<KeyValuePair<ITpuPropertyItem, int>> rows, IEnumerable<ITpuPropertyItem> items, int level)
        {
            foreach (ITpuPropertyItem item in items)
            {
                rows.Add(new KeyValuePair<ITpuPropertyItem, int>(item, level));
                if (item.Expanded)
                {
                    AddRows(rows, item.Children, level + 1);
                }
            }
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            List<KeyValuePair<ITpuPropertyItem, int>> rows = GetRows();
            // A 100-pixel-high grid gives 5 whole rows; the Max keeps at least one for a grid
            // shorter than a row.
            int visibleRows = Math.Max(1, rcClient.Height / ROW_HEIGHT);
            // With Maximum the last row index and LargeChange one page, the scroll bar's Value can
            // reach Count - visibleRows: 12 rows with 5 visible stop at 7, showing rows 7 to 11.
            m_ScrollBar.Maximum = Math.Max(0, rows.Count - 1);
            m_ScrollBar.LargeChange = visibleRows;
            m_ScrollBar.Visible = rows.Count > visibleRows;
            if (!m_ScrollBar.Visible)
            {
                // Once everything fits, for example after a collapse, the first row goes back to
                // the top.
                m_ScrollBar.Value = 0;
            }
            int right = rcClient.Right - (m_ScrollBar.Visible ? m_ScrollBar.Width : 0);

            // One row past the page is drawn so that a partly visible row at the bottom is painted
            // too.
            for (int index = m_ScrollBar.Value; index < rows.Count && index < m_ScrollBar.Value + visibleRows + 1; index++)
            {
                ITpuPropertyItem item = rows[index].Key;
                int x = rows[index].Value * INDENT;
                Rectangle rcRow = new Rectangle(0, (index - m_ScrollBar.Value) * ROW_HEIGHT, right, ROW_HEIGHT);
                // The row is highlighted only while the grid has focus, unless AlwaysShowCursor is
                // set.
                bool selected = item == m_Selected && (AlwaysShowCursor || Focused);
                Brush nameBrush = selected ? SystemBrushes.HighlightText : GdiProxy.BlackBrush;
                Brush valueBrush = selected && WholeLineSelect ? nameBrush : GdiProxy.BlackBrush;
                if (item.BackgroundBrush != null)
                {
                    graphics.FillRectangle(item.BackgroundBrush, rcRow);
                }
                if (selected)
                {
                    // Without WholeLineSelect only the name column, up to WidthName, is
                    // highlighted.
                    graphics.FillRectangle(SystemBrushes.Highlight, WholeLineSelect ? rcRow : new Rectangle(0, rcRow.Y, WidthName, ROW_HEIGHT));
                }
                if (item.Children.Count > 0)
                {
                    // An 8x8 box: the horizontal bar makes a minus, and the vertical bar added
                    // while collapsed turns it into a plus.
                    Rectangle rcSign = new Rectangle(x + 2, rcRow.Y + 4, 8, 8);
                    graphics.FillRectangle(Brushes.White, rcSign);
                    graphics.DrawRectangle(GdiProxy.BlackPen, rcSign);
                    graphics.DrawLine(GdiProxy.BlackPen, rcSign.X + 2, rcSign.Y + 4, rcSign.Right - 2, rcSign.Y + 4);
                    if (!item.Expanded)
                    {
                        graphics.DrawLine(GdiProxy.BlackPen, rcSign.X + 4, rcSign.Y + 2, rcSign.X + 4, rcSign.Bottom - 2);
                    }
                }
                // The name column ends at WidthName at every level, so deeper rows leave less
                // room, and NoWrap with ellipsis trimming cuts long names.
                int column = WidthName;
                DrawCell(graphics, item.Name, nameBrush, x + INDENT + 2, column, rcRow);
                if (ShowTypeColumn)
                {
                    DrawCell(graphics, item.Type, valueBrush, column, column + WidthType, rcRow);
                    column += WidthType;
                }
                // Convert.ToString gives an empty string for a null Value, so the cell is left
                // blank.
                DrawCell(graphics, Convert.ToString(item.Value), valueBrush, column, right, rcRow);
            }
            if (Border)
            {
                graphics.DrawRectangle(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, rcClient.Height - 1);
            }
        }

        private void DrawCell(Graphics graphics, string text, Brush brush, int left, int right, Rectangle rcRow)
        {
            graphics.DrawString(text, Font, brush, new RectangleF(left, rcRow.Y, right - left, rcRow.Height), m_Format);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            List<KeyValuePair<ITpuPropertyItem, int>> rows = GetRows();
            // Y 40 with the scroll bar's Value at 3 gives 40 / 18 = 2, so row 5.
            int index = e.Y / ROW_HEIGHT + m_ScrollBar.Value;
            if (index >= rows.Count)
            {
                return;
            }
            ITpuPropertyItem item = rows[index].Key;
            int x = rows[index].Value * INDENT;
            // The sign's tap area runs from x to x + 14, a little wider than the drawn box; rows
            // without children select wherever they are tapped.
            if (item.Children.Count > 0 && e.X >= x && e.X < x + INDENT + 2)
            {
                item.Expanded = !item.Expanded;
            }
            else
            {
                m_Selected = item;
                if (OnEnter != null)
                {
                    OnEnter(this, item);
                }
            }
            // Both branches change what is drawn: a toggle changes the rows, and a selection moves
            // the highlight.
            Invalidate();
        }
        #endregion
    }
}
