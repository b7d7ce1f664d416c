// Stand-in for the Spire.Pdf text format: where text sits against the point it is drawn at.
namespace Spire.Pdf.Graphics
{
    public enum PdfTextAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2
    }

    public enum PdfVerticalAlignment
    {
        Top = 0,
        Middle = 1
    }

    public class PdfStringFormat
    {
        public PdfStringFormat()
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }

        public PdfTextAlignment Alignment { get; set; }
        public PdfVerticalAlignment LineAlignment { get; set; }
    }
}
