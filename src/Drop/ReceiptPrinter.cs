using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Picks the receipt printer: with no printer name set the staff choose one in the print
    /// dialog, whose queue then names the printer; otherwise the dialog starts on the named
    /// printer's queue.
    /// </summary>
    public class ReceiptPrinter
    {
        public PrintDialog ReceiptPrintDialog { get; private set; }

        public ReceiptPrinter(string printerName)
        {
            ReceiptPrintDialog = new PrintDialog();
            if (string.IsNullOrEmpty(printerName))
            {
                ReceiptPrintDialog.ShowDialog();
            }
            else
            {
                ReceiptPrintDialog.PrintQueue = new System.Printing.PrintQueue(new System.Printing.LocalPrintServer(), printerName);
            }
        }
    }
}
