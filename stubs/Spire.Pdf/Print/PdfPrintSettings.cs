// Stand-in for Spire.Pdf printing: it keeps the printer name and copies, and sends nothing to a printer.
namespace Spire.Pdf.Print
{
    public class PdfPrintSettings
    {
        public PdfPrintSettings()
        {
            Copies = 1;
        }

        public string PrinterName { get; set; }
        public int Copies { get; set; }
    }

    public class PdfPrintDocument
    {
        internal PdfPrintDocument(PdfPrintSettings settings)
        {
            Settings = settings;
        }

        internal PdfPrintSettings Settings { get; private set; }

        /// <summary>No printer here: nothing is printed.</summary>
        public void Print()
        {
        }
    }
}
