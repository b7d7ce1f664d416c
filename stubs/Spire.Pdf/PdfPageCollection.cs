// Stand-in for the Spire.Pdf page collection: pages are added with a size and margins and read back by index.
using System.Collections.Generic;
using System.Drawing;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    public class PdfPageCollection
    {
        internal readonly List<PdfPageBase> pages = new List<PdfPageBase>();

        public PdfPageBase this[int index]
        {
            get { return pages[index]; }
        }

        public PdfPageBase Add(SizeF size, PdfMargins margins)
        {
            PdfPageBase page = new PdfPageBase(size, margins);
            pages.Add(page);
            return page;
        }
    }
}
