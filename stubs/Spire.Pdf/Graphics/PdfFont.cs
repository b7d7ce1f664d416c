// Stand-in for the Spire.Pdf standard fonts: Helvetica and Courier, drawn with a matching TrueType font of the machine.
using System;
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica = 0,
        Courier = 1
    }

    [Flags]
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1
    }

    public abstract class PdfFontBase
    {
        protected PdfFontBase(float size, PdfFontStyle style)
        {
            Size = size;
            Style = style;
        }

        internal float Size { get; private set; }
        internal PdfFontStyle Style { get; private set; }

        internal abstract XFont ToXFont();
    }

    public class PdfFont : PdfFontBase
    {
        public PdfFont(PdfFontFamily fontFamily, float size)
            : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
            : base(size, style)
        {
            FontFamily = fontFamily;
        }

        internal PdfFontFamily FontFamily { get; private set; }

        internal override XFont ToXFont()
        {
            XFontStyleEx style = XFontStyleEx.Regular;
            if ((Style & PdfFontStyle.Bold) != 0)
            {
                style |= XFontStyleEx.Bold;
            }
            // The enum name goes to the font resolver, which maps it to a TrueType file that gets
            // embedded, unlike Spire's standard fonts, which are not embedded.
            return new XFont(FontFamily.ToString(), Size, style);
        }
    }
}
