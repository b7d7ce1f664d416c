/*
 * Runs one credit sale on the SP30 terminal through the POSLink library. Load fills the labels
 * from the caller's properties. Process checks Total, builds a PaymentRequest using the connection
 * from getCommSetting, and runs ProcessTrans on a worker thread. On approval it stores the
 * reference number and any partial approval, logs the sale and closes with OK. A decline, timeout
 * or error leaves the form open with the reason in lblStatus, so the clerk can retry or cancel.
 * getCommSetting is also used by the void dialog.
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
    /// Charges Total (text "0.00", the zero-pay fee decZeropay included) to a card on the SP30
    /// terminal. OK means the terminal approved the sale; RefNo is its reference number. When
    /// the terminal approves less than asked, BPartialApproved is set and
    /// PartialApprovedAmount holds the approved amount, which the caller must void.
    /// PrepayOrPickup tells what is paid: 1 prepay, 2 pickup, other values other sales.
    /// </summary>
    public partial class dlgPaymentSP30 : Form
    {
        /// <summary>
        /// Parsed with the invariant culture, so a comma is read as a thousands separator:
        /// "1,250.00" is 1250.00. The label shows the text unchanged.
        /// </summary>
        public string Total { get; set; }
        public decimal decZeropay { get; set; }
        public decimal PickupAmt { get; set; }
        public int PrepayOrPickup { get; set; }
        public string CustomerName { get; set; }
        public int CustomerID { get; set; }
        public string AccountInfo { get; set; }
        public string AddressZipcode { get; set; }
        public string InvoiceNos { get; set; }
        public string TokenNo { get; set; }
        public string CustomerProfileId { get; set; }
        public string CustomerPaymentProfileId { get; set; }
        public string CustomerShippingProfileID { get; set; }
        public string CardExpDate { get; set; }
        /// <summary>
        /// Starts false and is set true only in the approval branch of btnProcess_Click, together
        /// with PartialApprovedAmount.
        /// </summary>
        public bool BPartialApproved { get; set; }
        public string PartialApprovedAmount { get; set; }
        public string RefNo { get; set; }

        public dlgPaymentSP30()
        {
            InitializeComponent();
        }

        private void dlgPaymentSP30_Load(object sender, EventArgs e)
        {
            // Any other PrepayOrPickup value keeps the designer title "Card Payment".
            if (PrepayOrPickup == 1)
                this.Text = "Card Payment - Prepay";
            else if (PrepayOrPickup == 2)
                this.Text = "Card Payment - Pickup";
            lblCustomer.Text = CustomerName;
            lblInvoiceNos.Text = "Invoice # : " + (InvoiceNos ?? "").Trim();
            lblTotal.Text = "$" + Total;
            // The fee line appears only when decZeropay is above zero: 1.5 shows "Card Fee :
            // $1.50". Zero leaves it blank.
            lblZeropay.Text = decZeropay > 0 ? "Card Fee : $" + decZeropay.ToString("0.00", CultureInfo.InvariantCulture) : "";
            lblStatus.Text = "Press Process and follow the terminal.";
        }

        /// <summary>
        /// The terminal connection from the station settings: serial COM4 by default, TCP when
        /// SP30CommType is "1", and CommType "COM1" when it is "2".
        /// </summary>
        internal static CommSetting getCommSetting()
        {
            // SerialPort stays COM4 whatever SP30CommType holds. Only CommType is changed by the
            // check below.
            CommSetting cs = new CommSetting();
            cs.DestPort = SettingInfo.SP30Port;
            cs.DestIP = SettingInfo.SP30IP;
            cs.TimeOut = SettingInfo.SP30TimeOut;
            cs.CommType = "UART";
            cs.SerialPort = "COM4";
            cs.BaudRate = SettingInfo.SP30BaudRate;
            if (SettingInfo.SP30CommType == "1")
                cs.CommType = "TCP";
            else if (SettingInfo.SP30CommType == "2")
                cs.CommType = "COM1";
            return cs;
        }

        private async void btnProcess_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Text that does not parse, and zero or negative amounts, are rejected before any
            // terminal call. The message dialog is modal, and this form stays open.
            if (!decimal.TryParse(Total, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Invalid amount : " + Total;
                dlg.ShowDialog();
                return;
            }

            PosLink pg = new PosLink();
            pg.CommSetting = getCommSetting();

            PaymentRequest request = new PaymentRequest();
            request.TenderType = (int)EDCType.CREDIT;
            request.TransType = (int)TransType.SALE;
            // The terminal takes the amount in cents: 12.50 is sent as "1250".
            request.Amount = (amount * 100).ToString("0", CultureInfo.InvariantCulture);
            request.OrigRefNum = "";
            request.InvNum = (InvoiceNos ?? "").Trim();
            request.UserID = "";
            request.PassWord = "";
            request.ClerkID = SettingInfo.EmployeeID.ToString();
            request.ServerID = "";
            request.ECRRefNum = "1";
            request.PONum = "";
            request.Street = AccountInfo ?? "";
            request.Zip = AddressZipcode ?? "";
            request.CssPath = "";
            request.ExtData = "";
            request.AuthCode = "";
            pg.PaymentRequest = request;

            // Disabling both buttons keeps the clerk from starting a second sale or closing the
            // form while the terminal is busy. They are re-enabled on every outcome, before the
            // result is read.
            btnProcess.Enabled = btnCancel.Enabled = false;
            lblStatus.Text = "Processing, please wait.";
            // ProcessTrans blocks until the terminal answers, so it runs on a thread-pool thread.
            // The await resumes on the UI thread, which lets the following lines update the
            // controls.
            ProcessTransResult result = await Task.Run(() => pg.ProcessTrans());
            btnProcess.Enabled = btnCancel.Enabled = true;

            PaymentResponse rsp = pg.PaymentResponse;
            // Approval needs all three: a completed call, a response object, and ResultCode
            // "000000". Anything else falls through to the status messages below.
            if (result.Code == ProcessTransResultCode.OK && rsp != null && rsp.ResultCode == "000000")
            {
                RefNo = rsp.RefNum;
                decimal approved;
                // ApprovedAmount is in cents, like the request. For Total "25.00" and
                // ApprovedAmount "2000", 2000 / 100 = 20.00 < 25.00, so PartialApprovedAmount
                // becomes "20.00". An approved amount that fails to parse counts as full approval.
                if (decimal.TryParse(rsp.ApprovedAmount, NumberStyles.Number, CultureInfo.InvariantCulture, out approved)
                    && approved / 100 < amount)
                {
                    BPartialApproved = true;
                    PartialApprovedAmount = (approved / 100).ToString("0.00", CultureInfo.InvariantCulture);
                }
                GlobalModules.writeHistoryToFile(101, "Card SP30 - " + CustomerName + " : " + CustomerID.ToString() + " : Invoice # " + (InvoiceNos ?? "").Trim()
                    + " : $" + Total + " : Auth " + rsp.AuthCode + " : Ref " + rsp.RefNum);
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            // The terminal's own text and code are shown for a non-approval answer, a fixed
            // message for a timeout, and the library's message for any other failure.
            if (result.Code == ProcessTransResultCode.OK && rsp != null)
                lblStatus.Text = rsp.ResultTxt + "(" + rsp.ResultCode + ")";
            else if (result.Code == ProcessTransResultCode.TimeOut)
                lblStatus.Text = "Action Timeout.";
            else
                lblStatus.Text = "Error Processing Payment. " + result.Msg;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
