/*
 * Draws a list of ChartItem trees as rows of rounded labels, indenting each child row by one label
 * height under its parent. DoDrawGraphics walks the top-level items and DrawChartItem recurses
 * depth-first. Both share one rectangle by reference, so each call leaves it on the next free row.
 */
using System.Collections.Generic;
using D = System.Drawing;
using System.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis
{
  public class TpuHierarchyChart : TpuControlBase
  {
    public class ChartItem
    {
      #region PrivateMembers

      string m_Text;
      List<ChartItem> m_lstChildren;
      D.Color m_BackColor;

      #endregion

      #region Implementation

      public string Text
      {
        get { return m_Text; }
        set { m_Text = value; }
      }

      public List<ChartItem> Children
      {
        get { return m_lstChildren; }
      }

      public D.Color BackColor
      {
        get { return m_BackColor; }
        set { m_BackColor = value; }
      }

      public ChartItem(string text)
      {
        m_lstChildren = new List<ChartItem>();
        m_BackColor = D.Color.White;
        m_Text = text;
      }

      #endregion
    }

    #region Members

    /// <summary>
    /// Layout values in pixels: the gap between rows, the label height (also the end-cap diameter
    /// and the indent per level) and the label width, which stays the same at every depth.
    /// </summary>
    int spacing = 4;
    int height = 16;
    int width = 80;

    List<ChartItem> m_lstItems;
    StringFormat m_StringFormat;
    #endregion

    #region Properties

    public List<ChartItem> Items
    {
      get { return m_lstItems; }
    }

    #endregion

    #region Implementation

    public TpuHierarchyChart()
    {
      m_lstItems = new List<ChartItem>();
      m_StringFormat = new StringFormat(StringFormatFlags.NoWrap);
      m_StringFormat.Alignment = StringAlignment.Center;
      m_StringFormat.LineAlignment = StringAlignment.Center;
    }

    protected override void DoDrawGraphics(DrawEventArgs e, D.Rectangle rcClient)
    {
      base.DoDrawGraphics(e, rcClient);
      D.Graphics graphics = e.Graphics;
      int index = 0;
      D.Rectangle rcItem = rcClient;
      rcItem.Width = width;
      rcItem.Height = height;

      foreach (ChartItem item in m_lstItems)
      {
        DrawChartItem(graphics, item, ref rcItem, ref index);
        index++;
      }
    }

    /// <summary>
    /// Builds each label from two circles of diameter height at the ends and a filled band between
    /// their centres. With height 16 and width 80, the circles span 0–16 and 64–80 and the band
    /// runs from 8 to 72, with only its top and bottom edges outlined.
    /// </summary>
    void DrawChartItem(D.Graphics graphics, ChartItem chartItem, ref D.Rectangle rcChartItem, ref int index)
    {
      D.Rectangle rcCircle = rcChartItem;
      rcCircle.Width = rcCircle.Height;

      D.Brush backBrush = new D.SolidBrush(chartItem.BackColor);
      
      graphics.FillEllipse(backBrush, rcCircle);
      graphics.DrawEllipse(GdiProxy.BlackPen, rcCircle);

      rcCircle.X = rcChartItem.Right - rcCircle.Width;
      graphics.FillEllipse(backBrush, rcCircle);
      graphics.DrawEllipse(GdiProxy.BlackPen, rcCircle);

      rcCircle.X = rcChartItem.Left + (rcChartItem.Height >> 1);
      rcCircle.Width = rcChartItem.Width - rcChartItem.Height;

      graphics.FillRectangle(backBrush, rcCircle);
      backBrush.Dispose();

      graphics.DrawLine(GdiProxy.BlackPen, rcCircle.Left, rcCircle.Top, rcCircle.Right, rcCircle.Top);
      graphics.DrawLine(GdiProxy.BlackPen, rcCircle.Left, rcCircle.Bottom, rcCircle.Right, rcCircle.Bottom);
      rcCircle = rcChartItem;

      graphics.DrawString(chartItem.Text, Font, GdiProxy.BlackBrush, rcCircle, m_StringFormat);

      // Y moves down 20 per drawn item and is never restored, while X is indented by 16 for the
      // children and put back after them. So a root at (0,0) puts its child at (16,20) and the
      // next root at (0,40).
      rcChartItem.Y += (height + spacing);
      int x = rcChartItem.X;
      rcChartItem.X += height;

      foreach (ChartItem item in chartItem.Children)
      {
        DrawChartItem(graphics, item, ref rcChartItem, ref index);
        index++;
      }

      rcChartItem.X = x;

    }

    #endregion
  }
}
