/*
 * Reads a barcode and a copy count, with the shared keypad typing into whichever of the two boxes
 * last got focus. It then builds one raw printer string and sends it to the invoice printer once
 * for each copy. Load sets the copy count to 1 and gives the keypad its first target.
 */
using System;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Prints a barcode label on the invoice printer: the code typed on the keypad, with the
    /// code in text under it, as many copies as asked.
    /// </summary>
    public partial class dlgPrintBarcode : Form
    {
        public dlgPrintBarcode()
        {
            InitializeComponent();
        }

        private void dlgPrintBarcode_Load(object sender, EventArgs e)
        {
            txtCopies.Text = "1";
            keypad.Target = txtBarcode;
            txtBarcode.Focus();
        }

        /// <summary>
        /// The Enter events of both text boxes are wired here, so the keypad always types into the
        /// box that most recently received focus.
        /// </summary>
        private void txtNumber_Enter(object sender, EventArgs e)
        {
            keypad.Target = (TextBox)sender;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            string barcode = txtBarcode.Text.Trim();
            int copies;
            // Nothing is printed if the trimmed barcode is empty, or if the copy count is not an
            // integer or is below 1 (for example "0" or "-2").
            if (barcode == "" || !int.TryParse(txtCopies.Text.Trim(), out copies) || copies < 1)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter the barcode and the copies.";
                dlg.ShowDialog();
                return;
            }

            // The barcode appears twice: once between the barcode begin and end escapes, and once
            // as a plain text line. Four line feeds and the cut command follow it.
            string label = RawPrinterHelper.escClear + RawPrinterHelper.escCenter
                + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeWidth
                + RawPrinterHelper.escBarcodeBegin + barcode + RawPrinterHelper.escBarcodeEnd
                + "\n" + barcode + "\n\n\n\n" + RawPrinterHelper.escCut;
            // Each send carries the whole label, including its cut, so 3 copies means 3 calls and
            // 3 separate labels.
            for (int i = 0; i < copies; i++)
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, label);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
