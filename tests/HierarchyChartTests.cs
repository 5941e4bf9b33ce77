/*
 * Renders a hierarchy chart with one parent and one child into a bitmap, then compares their
 * drawings by the bounds of their dark pixels: the child must be the same size as the parent,
 * shifted 16 pixels right and 20 pixels down.
 */
using System.Drawing;

using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    public class HierarchyChartTests
    {
        [Fact]
        public void DrawsAChildOneRowLowerAndIndented()
        {
            TpuHierarchyChart chart = new TpuHierarchyChart();
            chart.Size = new Size(120, 60);
            chart.BackColor = Color.White;
            TpuHierarchyChart.ChartItem parent = new TpuHierarchyChart.ChartItem("");
            parent.Children.Add(new TpuHierarchyChart.ChartItem(""));
            chart.Items.Add(parent);
            using (Bitmap bitmap = new Bitmap(120, 60))
            {
                chart.DrawToBitmap(bitmap, new Rectangle(0, 0, 120, 60));
                // Rows 0 to 18 hold only the parent and rows 19 to 59 only the child, so each area
                // measures one item.
                Rectangle bar = DarkArea(bitmap, 0, 19);
                Rectangle child = DarkArea(bitmap, 19, 60);
                Assert.Equal(new Rectangle(bar.X + 16, bar.Y + 20, bar.Width, bar.Height), child);
            }
        }

        /// <summary>The bounds of the dark pixels in rows top to bottom.</summary>
        private static Rectangle DarkArea(Bitmap bitmap, int top, int bottom)
        {
            // The starting values lie outside any pixel, so the first dark pixel replaces all
            // four.
            int left = bitmap.Width, right = -1, first = bottom, last = -1;
            for (int y = top; y < bottom; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // A pixel below half brightness counts as dark.
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        left = System.Math.Min(left, x);
                        right = System.Math.Max(right, x);
                        first = System.Math.Min(first, y);
                        last = System.Math.Max(last, y);
                    }
                }
            }
            // FromLTRB treats right and bottom as exclusive, hence the +1: dark pixels at x 2..9
            // in rows 3..12 give Rectangle(2, 3, 8, 10).
            return Rectangle.FromLTRB(left, first, right + 1, last + 1);
        }
    }
}
