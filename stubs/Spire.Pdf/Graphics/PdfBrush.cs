// Stand-in for the Spire.Pdf brushes and pens: solid colours, drawn with PDFsharp's.
using System.Drawing;
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public abstract class PdfBrush
    {
        internal abstract Color Color { get; }

        internal XBrush ToXBrush()
        {
            return new XSolidBrush(XColor.FromArgb(Color.A, Color.R, Color.G, Color.B));
        }
    }

    public class PdfSolidBrush : PdfBrush
    {
        private readonly Color color;

        public PdfSolidBrush(Color color)
        {
            this.color = color;
        }

        internal override Color Color
        {
            get { return color; }
        }
    }

    public sealed class PdfBrushes
    {
        public static PdfBrush Black
        {
            get { return new PdfSolidBrush(Color.Black); }
        }
    }

    public class PdfPen
    {
        private readonly Color color;
        private readonly float width;

        public PdfPen(PdfBrush brush, float width)
            : this(brush.Color, width)
        {
        }

        public PdfPen(Color color, float width)
        {
            this.color = color;
            this.width = width;
        }

        internal XPen ToXPen()
        {
            return new XPen(XColor.FromArgb(color.A, color.R, color.G, color.B), width);
        }
    }
}
