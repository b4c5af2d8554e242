// 替身：TeeChart 图表控件（图表渲染器，此处无法获取）。只含本项目调用的成员：
// TChart 画出折线序列，Export.JPEGFormat.Save 把图表画成 JPEG 图片写到文件。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Steema.TeeChart
{
    public class TChart : Control
    {
        static readonly Color[] colors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Teal };

        public List<Styles.Line> Series { get; } = new List<Styles.Line>();

        public TChart()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            draw(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// 坐标轴、折线与图例，所有序列共用一个按数据范围缩放的坐标系
        /// </summary>
        internal void draw(Graphics g, Rectangle bounds)
        {
            g.Clear(BackColor);
            Rectangle area = new Rectangle(bounds.X + 50, bounds.Y + 10, bounds.Width - 60, bounds.Height - 40);
            g.DrawRectangle(Pens.Black, area);
            var points = Series.SelectMany(s => s.points).ToList();
            if (points.Count == 0 || area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            double x_min = points.Min(p => p.X), x_max = points.Max(p => p.X);
            double y_min = points.Min(p => p.Y), y_max = points.Max(p => p.Y);
            double x_span = Math.Max(x_max - x_min, 1), y_span = Math.Max(y_max - y_min, 1);
            // Only the y minimum and maximum are labelled, with no x labels or grid, whereas
            // TeeChart axes label both axes by default.
            g.DrawString(y_max.ToString(), Font, Brushes.Black, bounds.X + 2, area.Top);
            g.DrawString(y_min.ToString(), Font, Brushes.Black, bounds.X + 2, area.Bottom - Font.Height);
            for (int i = 0; i < Series.Count; i++)
            {
                Color color = colors[i % colors.Length];
                PointF[] line = Series[i].points.Select(p => new PointF(
                    (float)(area.Left + (p.X - x_min) / x_span * area.Width),
                    (float)(area.Bottom - (p.Y - y_min) / y_span * area.Height))).ToArray();
                using (Pen pen = new Pen(color, 2))
                {
                    if (line.Length > 1)
                    {
                        g.DrawLines(pen, line);
                    }
                    foreach (PointF p in line)
                    {
                        g.DrawRectangle(pen, p.X - 1, p.Y - 1, 2, 2);
                    }
                }
                using (Brush brush = new SolidBrush(color))
                {
                    g.DrawString(Series[i].Title, Font, brush, area.Left + 10 + i * 80, area.Bottom + 8);
                }
            }
        }
    }

    namespace Styles
    {
        public class Line
        {
            internal List<PointF> points = new List<PointF>();

            public string Title { get; set; }

            public int Count
            {
                get { return points.Count; }
            }

            public void Add(double x, double y)
            {
                // Points are kept as float, whereas TeeChart stores series values as double.
                points.Add(new PointF((float)x, (float)y));
            }
        }
    }

    namespace Export
    {
        public class JPEGFormat
        {
            readonly TChart chart;

            public JPEGFormat(TChart chart)
            {
                this.chart = chart;
            }

            /// <summary>
            /// 按图表当前大小画成 JPEG 文件
            /// </summary>
            public void Save(string file_name)
            {
                using (Bitmap bitmap = new Bitmap(chart.Width, chart.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        chart.draw(g, new Rectangle(0, 0, chart.Width, chart.Height));
                    }
                    bitmap.Save(file_name, ImageFormat.Jpeg);
                }
            }
        }
    }
}
