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
        /// <summary>No printer here: nothing is printed.</summary>
        public void Print()
        {
        }
    }
}
