/*
 * A button that clips itself to a rounded rectangle. On each paint it builds a corner path from
 * its current size and sets that path as the control's Region, which hides the square corners.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MainModule.Controls
{
    class RoundedButton : Button
    {
        /// <summary>
        /// The `radius` argument is the arc's bounding-box size, so the visible corner radius is
        /// r2. For a 100x40 button with radius 10, the top edge runs at y=0 from x=5 to 95. The far
        /// edges use Rect.Width and Rect.Height directly, which works because OnPaint passes a
        /// rectangle at 0,0.
        /// </summary>
        private GraphicsPath GetRoundPath(RectangleF Rect, int radius)
        {
            float r2 = radius / 2f;
            GraphicsPath GraphPath = new GraphicsPath();
            GraphPath.AddArc(Rect.X, Rect.Y, radius, radius, 180, 90);
            GraphPath.AddLine(Rect.X + r2, Rect.Y, Rect.Width - r2, Rect.Y);
            GraphPath.AddArc(Rect.X + Rect.Width - radius, Rect.Y, radius, radius, 270, 90);
            GraphPath.AddLine(Rect.Width, Rect.Y + r2, Rect.Width, Rect.Height - r2);
            GraphPath.AddArc(Rect.X + Rect.Width - radius, Rect.Y + Rect.Height - radius, radius, radius, 0, 90);
            GraphPath.AddLine(Rect.Width - r2, Rect.Height, Rect.X + r2, Rect.Height);
            GraphPath.AddArc(Rect.X, Rect.Y + Rect.Height - radius, radius, radius, 90, 90);
            GraphPath.AddLine(Rect.X, Rect.Height - r2, Rect.X, Rect.Y + r2);
            GraphPath.CloseFigure();
            return GraphPath;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RectangleF Rect = new RectangleF(0, 0, this.Width, this.Height);
            // The Region is rebuilt from the current Width and Height on every paint, so it
            // follows resizes. The path is disposed once the Region has been built from it.
            using (GraphicsPath GraphPath = GetRoundPath(Rect, 10))
                this.Region = new Region(GraphPath);
        }
    }
}
