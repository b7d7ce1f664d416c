// Stand-in for the Spire.Pdf page margins, in points.
namespace Spire.Pdf.Graphics
{
    public class PdfMargins
    {
        public float Left { get; set; }
        public float Top { get; set; }
    }
}
