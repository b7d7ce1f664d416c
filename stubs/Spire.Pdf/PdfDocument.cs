// Stand-in for the Spire.Pdf document: it keeps the pages drawn on it and writes them as a real PDF through PDFsharp.
using System;
using Spire.Pdf.Graphics;
using Spire.Pdf.Print;
using PdfSharp.Pdf.IO;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private PdfSharp.Pdf.PdfDocument loaded;

        public PdfDocument()
        {
            Pages = new PdfPageCollection();
            PrintSettings = new PdfPrintSettings();
            PrintDocument = new PdfPrintDocument();
        }

        public PdfPageCollection Pages { get; private set; }

        public PdfPrintSettings PrintSettings { get; private set; }

        public PdfPrintDocument PrintDocument { get; private set; }

        /// <summary>Writes every page with what was drawn on it to a PDF file.</summary>
        public void SaveToFile(string fileName)
        {
            FontFileResolver.Register();
            using (PdfSharp.Pdf.PdfDocument pdf = new PdfSharp.Pdf.PdfDocument())
            {
                foreach (PdfPageBase page in Pages.pages)
                {
                    page.WriteTo(pdf);
                }
                pdf.Save(fileName);
            }
        }

        /// <summary>Reads a PDF file, so a missing or damaged file fails here as it would in the library.</summary>
        public void LoadFromFile(string fileName)
        {
            loaded = PdfReader.Open(fileName, PdfDocumentOpenMode.Import);
        }

        /// <summary>Printing needs a printer: this stand-in sends nothing.</summary>
        public void Print()
        {
            PrintDocument.Print();
        }

        public void Dispose()
        {
            if (loaded != null)
            {
                loaded.Dispose();
                loaded = null;
            }
        }
    }
}
