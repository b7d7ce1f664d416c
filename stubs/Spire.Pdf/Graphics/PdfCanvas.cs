// Stand-in for the Spire.Pdf page canvas: text and lines drawn on it are kept and drawn again by PDFsharp when the document is saved.
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public class PdfCanvas
    {
        private readonly List<Action<XGraphics>> drawings = new List<Action<XGraphics>>();

        internal PdfCanvas(SizeF clientSize)
        {
            ClientSize = clientSize;
        }

        /// <summary>The page less its margins, in points.</summary>
        public SizeF ClientSize { get; private set; }

        /// <summary>Draws text whose top left corner is at the point.</summary>
        public void DrawString(string s, PdfFontBase font, PdfBrush brush, PointF point)
        {
            DrawString(s, font, brush, point.X, point.Y, new PdfStringFormat());
        }

        public void DrawString(string s, PdfFontBase font, PdfBrush brush, float x, float y)
        {
            DrawString(s, font, brush, x, y, new PdfStringFormat());
        }

        /// <summary>Draws text placed at the point as the format's alignments say.</summary>
        public void DrawString(string s, PdfFontBase font, PdfBrush brush, float x, float y, PdfStringFormat format)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            XStringFormat xformat = new XStringFormat();
            xformat.Alignment = format.Alignment == PdfTextAlignment.Center ? XStringAlignment.Center
                : format.Alignment == PdfTextAlignment.Right ? XStringAlignment.Far : XStringAlignment.Near;
            xformat.LineAlignment = format.LineAlignment == PdfVerticalAlignment.Middle ? XLineAlignment.Center : XLineAlignment.Near;
            drawings.Add(gfx => gfx.DrawString(s, font.ToXFont(), brush.ToXBrush(), new XRect(x, y, 0, 0), xformat));
        }

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            drawings.Add(gfx => gfx.DrawLine(pen.ToXPen(), x1, y1, x2, y2));
        }

        internal void Replay(XGraphics gfx)
        {
            foreach (Action<XGraphics> draw in drawings)
            {
                draw(gfx);
            }
        }
    }
}
