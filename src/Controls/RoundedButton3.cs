/*
 * A button that clips itself to a rounded rectangle inset from its bounds and traces that outline
 * with a thin silver pen. OnPaint builds the path, uses it both as the Region and as the border,
 * and repeats this on every paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MainModule.Controls
{
    public class RoundedButton3 : Button
    {
        public RoundedButton3()
        {
        }

        private GraphicsPath GetRoundPath(RectangleF Rect, int radius)
        {
            // The margin insets the whole outline from each edge. For a 100x40 button with radius
            // 11 (r2 = 5.5), the top edge runs at y=2.75 from x=8.25 to 91.75.
            float margin = 2.75f;
            float r2 = radius / 2f;
            GraphicsPath GraphPath = new GraphicsPath();
            
            GraphPath.AddArc(Rect.X + margin, Rect.Y + margin, radius, radius, 180, 90);
            GraphPath.AddLine(Rect.X + r2 + margin, Rect.Y + margin, Rect.Width - r2 - margin, Rect.Y + margin);
            GraphPath.AddArc(Rect.X + Rect.Width - radius - margin, Rect.Y + margin, radius, radius, 270, 90);

            GraphPath.AddLine(Rect.Width - margin, Rect.Y + r2, Rect.Width - margin, Rect.Height - r2 - margin);
            GraphPath.AddArc(Rect.X + Rect.Width - radius - margin, Rect.Y + Rect.Height - radius - margin, radius, radius, 0, 90);

            GraphPath.AddLine(Rect.Width - r2 - margin, Rect.Height - margin, Rect.X + r2 - margin, Rect.Height - margin);
            GraphPath.AddArc(Rect.X + margin, Rect.Y + Rect.Height - radius - margin, radius, radius, 90, 90);

            GraphPath.AddLine(Rect.X + margin, Rect.Height - r2 - margin, Rect.X + margin, Rect.Y + r2 + margin);
            GraphPath.CloseFigure();
            return GraphPath;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            int radius = 11;
            float width = 1;
            base.OnPaint(e);
            RectangleF Rect = new RectangleF(0, 0, this.Width, this.Height);
            // The same path sets the clip Region and is drawn as the border, so the outline lies
            // exactly on the clipped edge.
            GraphicsPath GraphPath = GetRoundPath(Rect, radius);
            this.Region = new Region(GraphPath);
            using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Silver, width))
            {
                // Inset alignment draws the stroke inside the path, so the 1-pixel line is not cut
                // off by the Region it sits on.
                pen.Alignment = PenAlignment.Inset;
                e.Graphics.DrawPath(pen, GraphPath);
            }
        }
    }
}
