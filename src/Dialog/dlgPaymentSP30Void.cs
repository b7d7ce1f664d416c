/*
 * Sends one void of an earlier card sale to the SP30 terminal through POSLink, using the same
 * connection settings as the sale dialog. Void builds the request from RefNum, Total and Type and
 * runs it on a worker thread with both buttons disabled. On approval it logs the void and closes
 * with OK. Otherwise the reason stays in lblStatus, and the clerk may retry or close with Cancel.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using MainModule.Common;
using POSLink;

namespace MainModule.Drop
{
    /// <summary>
    /// Voids an approved card sale on the SP30 terminal: the sale with reference number RefNum,
    /// for Total (text "0.00"). Type is the tender type of the sale (1 credit).
    /// </summary>
    public partial class dlgPaymentSP30Void : Form
    {
        public string Total { get; set; }
        public string CustomerName { get; set; }
        public string InvoiceNos { get; set; }
        public string RefNum { get; set; }
        /// <summary>
        /// Sent unchanged as TenderType. The sale dialog sends EDCType.CREDIT.
        /// </summary>
        public int Type { get; set; }

        public dlgPaymentSP30Void()
        {
            InitializeComponent();
        }

        private void dlgPaymentSP30Void_Load(object sender, EventArgs e)
        {
            lblCustomer.Text = CustomerName;
            // A null or empty InvoiceNos hides the invoice line entirely instead of showing the
            // prefix alone.
            lblInvoiceNos.Text = string.IsNullOrEmpty(InvoiceNos) ? "" : "Invoice # : " + InvoiceNos.Trim();
            lblTotal.Text = "VOID $" + Total;
            lblStatus.Text = "Press Void and follow the terminal.";
        }

        private async void btnVoid_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Only text that fails to parse is stopped here. The modal message leaves this form
            // open.
            if (!decimal.TryParse(Total, NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Invalid amount : " + Total;
                dlg.ShowDialog();
                return;
            }

            PosLink pg = new PosLink();
            pg.CommSetting = dlgPaymentSP30.getCommSetting();

            PaymentRequest request = new PaymentRequest();
            request.TenderType = Type;
            request.TransType = (int)TransType.VOID;
            // Converted to cents as for the sale: "25.00" becomes "2500".
            request.Amount = (amount * 100).ToString("0", CultureInfo.InvariantCulture);
            // OrigRefNum points the terminal at the sale being voided. A null RefNum is sent as
            // empty text.
            request.OrigRefNum = RefNum ?? "";
            request.InvNum = (InvoiceNos ?? "").Trim();
            request.UserID = "";
            request.PassWord = "";
            request.ClerkID = SettingInfo.EmployeeID.ToString();
            request.ServerID = "";
            request.ECRRefNum = "1";
            request.PONum = "";
            request.Street = "";
            request.Zip = "";
            request.CssPath = "";
            request.ExtData = "";
            request.AuthCode = "";
            pg.PaymentRequest = request;

            btnVoid.Enabled = btnClose.Enabled = false;
            lblStatus.Text = "Processing, please wait.";
            // Runs off the UI thread like the sale. The buttons are re-enabled before the result
            // is checked.
            ProcessTransResult result = await Task.Run(() => pg.ProcessTrans());
            btnVoid.Enabled = btnClose.Enabled = true;

            PaymentResponse rsp = pg.PaymentResponse;
            if (result.Code == ProcessTransResultCode.OK && rsp != null && rsp.ResultCode == "000000")
            {
                // The logged reference is the original sale's RefNum, not one taken from the void
                // response.
                GlobalModules.writeHistoryToFile(101, "Card SP30 VOID - " + CustomerName + " : Invoice # " + (InvoiceNos ?? "").Trim()
                    + " : $" + Total + " : Ref " + RefNum);
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            if (result.Code == ProcessTransResultCode.OK && rsp != null)
                lblStatus.Text = rsp.ResultTxt + "(" + rsp.ResultCode + ")";
            else if (result.Code == ProcessTransResultCode.TimeOut)
                lblStatus.Text = "Action Timeout.";
            else
                lblStatus.Text = "Error Processing Void. " + result.Msg;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
