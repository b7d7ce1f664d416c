// Stand-in for the Spire.Pdf page sizes, in points.
using System.Drawing;

namespace Spire.Pdf
{
    public class PdfPageSize
    {
        public static readonly SizeF Letter = new SizeF(612f, 792f);
    }
}
