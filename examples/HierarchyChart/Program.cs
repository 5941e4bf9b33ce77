using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis;

namespace DRAVEVIO.Robotics.Paint.TPU.Examples
{
    /// <summary>
    /// HierarchyChart.exe &lt;file&gt; shows the file as a TpuHierarchyChart: one item a line, two
    /// spaces of indent a level.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            TpuHierarchyChart chart = new TpuHierarchyChart();
            chart.Dock = DockStyle.Fill;
            // parents[level] is the last item read at that level.
            List<TpuHierarchyChart.ChartItem> parents = new List<TpuHierarchyChart.ChartItem>();
            foreach (string line in File.ReadAllLines(args[0]))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                int level = (line.Length - line.TrimStart(' ').Length) / 2;
                TpuHierarchyChart.ChartItem item = new TpuHierarchyChart.ChartItem(line.Trim());
                (level == 0 ? chart.Items : parents[level - 1].Children).Add(item);
                parents.RemoveRange(level, parents.Count - level);
                parents.Add(item);
            }
            Form form = new Form();
            form.Text = "Hierarchy Chart";
            form.Controls.Add(chart);
            Application.Run(form);
        }
    }
}
