// Stand-in for a Spire.Pdf page: its size, margins and canvas, written out through PDFsharp.
using System.Drawing;
using Spire.Pdf.Graphics;
using PdfSharp.Drawing;

namespace Spire.Pdf
{
    public class PdfPageBase
    {
        private readonly SizeF size;
        private readonly float marginLeft;
        private readonly float marginTop;

        internal PdfPageBase(SizeF size, PdfMargins margins)
        {
            this.size = size;
            marginLeft = margins.Left;
            marginTop = margins.Top;
            // Only the left and top margins are taken off, because these margins have no right or
            // bottom, while the library's client size leaves out all four.
            Canvas = new PdfCanvas(new SizeF(size.Width - margins.Left, size.Height - margins.Top));
        }

        public PdfCanvas Canvas { get; private set; }

        internal void WriteTo(PdfSharp.Pdf.PdfDocument pdf)
        {
            PdfSharp.Pdf.PdfPage page = pdf.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            {
                // The canvas draws inside the margins.
                gfx.TranslateTransform(marginLeft, marginTop);
                Canvas.Replay(gfx);
            }
        }
    }
}
