/*
 * Records one payment on a customer or group account and then applies it to that account's open
 * invoices. The caller must set the public properties before showing the form, because Load copies
 * them into the labels and the amount box. Pay checks the amount and works out the payment type
 * from the radio buttons. It then inserts one Income row on a newly opened connection and passes
 * that same connection to PayAccountInvoices. PayAccountInvoices reads the open balances, lets
 * SpreadPayment decide how much each invoice gets, and updates each invoice that receives a share.
 * The dialog returns OK only after both steps finish without an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Drop;

namespace MainModule.Setup
{
    /// <summary>
    /// Takes a payment on an account. The payment is saved in Income (Kinds 3 for a customer,
    /// AccountKinds 1; Kinds 4 for a group, AccountKinds 2; the ID in ExtraInfo), then paid into
    /// the open account invoices, oldest first.
    /// </summary>
    public partial class dlgAccountPayment : Form
    {
        public decimal AmtDue { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string AccountInfo { get; set; }
        public string AddressZipcode { get; set; }
        public int AccountKinds { get; set; }

        public dlgAccountPayment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pays parAmount into the balances in their order: each takes what it owes until the
        /// amount runs out. Returns the part paid into each; an amount above the total leaves the
        /// rest unpaid into any.
        /// </summary>
        public static decimal[] SpreadPayment(decimal parAmount, IList<decimal> parBalances)
        {
            decimal[] paid = new decimal[parBalances.Count];
            // The amount still to place, reduced by each invoice's share. The loop stops as soon
            // as it reaches zero, so a zero or negative amount leaves every entry at 0.
            decimal rest = parAmount;
            for (int i = 0; i < parBalances.Count && rest > 0; i++)
            {
                // Balances of zero or less are skipped and keep 0 in the result. For example, 100
                // against [30, 0, 50, 40] gives [30, 0, 50, 20].
                if (parBalances[i] <= 0) continue;
                paid[i] = Math.Min(rest, parBalances[i]);
                rest -= paid[i];
            }
            return paid;
        }

        /// <summary>
        /// Pays parAmount into the open invoices of a customer (or of a group) and returns the
        /// part that found no open invoice.
        /// </summary>
        public static decimal PayAccountInvoices(SqlConnection parConn, int parID, bool parGroup, decimal parAmount)
        {
            DataTable invoices = new DataTable();
            // The column name is one of two fixed strings chosen by parGroup, and the ID is a
            // parameter. Ordering by CreateDate and then ID gives the oldest-first order, and ID
            // breaks ties between invoices with the same date.
            SqlCommand cmd = new SqlCommand("Select ID, Balance From AccountInvoice where Active = 'True' and Balance > 0 and " +
                (parGroup ? "GroupID" : "CustomerID") + " = @ID order by CreateDate, ID", parConn);
            cmd.Parameters.AddWithValue("@ID", parID);
            new SqlDataAdapter(cmd).Fill(invoices);

            List<decimal> balances = new List<decimal>();
            foreach (DataRow row in invoices.Rows)
                balances.Add(Convert.ToDecimal(row["Balance"]));

            // The balances list was built in row order, so paid[i] belongs to invoices.Rows[i].
            decimal[] paid = SpreadPayment(parAmount, balances);
            decimal rest = parAmount;
            for (int i = 0; i < paid.Length; i++)
            {
                if (paid[i] <= 0) continue;
                // Paid and Balance change relative to the values stored in the row, not the
                // balance that was read above.
                SqlCommand update = new SqlCommand("Update AccountInvoice set Paid = Paid + @Pay, Balance = Balance - @Pay where ID = @ID", parConn);
                update.Parameters.Add("@Pay", SqlDbType.Money).Value = paid[i];
                update.Parameters.AddWithValue("@ID", invoices.Rows[i]["ID"]);
                update.ExecuteNonQuery();
                // What remains is the amount minus everything placed. For example, 150 against
                // open balances of 30 and 50 returns 70.
                rest -= paid[i];
            }
            return rest;
        }

        private void dlgAccountPayment_Load(object sender, EventArgs e)
        {
            lblCustomer.Text = CustomerName;
            // A null AccountInfo or zipcode shows as blank instead of throwing.
            lblAccountInfo.Text = (AccountInfo ?? "") + " " + (AddressZipcode ?? "");
            lblAmountDue.Text = AmtDue.ToString("0.00");
            // The amount box starts at the full amount due, and cash is the default payment type.
            txtAmount.Text = AmtDue.ToString("0.00");
            rbCash.Checked = true;
        }

        private void btnPay_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Blank, unparsable, zero and negative amounts are all rejected before any database
            // work is done.
            if (!decimal.TryParse(txtAmount.Text.Trim(), out amount) || amount <= 0)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter the payment amount.";
                dlg.ShowDialog();
                return;
            }

            // If Check is selected it wins. Otherwise Card is used if selected, and Cash is the
            // fallback.
            PaymentTypes payType = rbCheck.Checked ? PaymentTypes.Check : (rbCard.Checked ? PaymentTypes.CreditCard : PaymentTypes.Cash);

            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, iStrCom2, StationNo )" +
                                      "  values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @ExtraInfo, @iStrCom2, @StationNo )";
                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50).Value = "";
                    cmd.Parameters.Add("@Amount", SqlDbType.Money).Value = amount;
                    // Only the column that matches the payment type gets the amount; the other two
                    // get 0.
                    cmd.Parameters.Add("@PayCash", SqlDbType.Money).Value = payType == PaymentTypes.Cash ? amount : 0;
                    cmd.Parameters.Add("@PayCheck", SqlDbType.Money).Value = payType == PaymentTypes.Check ? amount : 0;
                    cmd.Parameters.Add("@PayCreditCard", SqlDbType.Money).Value = payType == PaymentTypes.CreditCard ? amount : 0;
                    cmd.Parameters.Add("@PaidDate", SqlDbType.DateTime).Value = DateTime.Now;
                    cmd.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    // AccountKinds 2 marks a group account.
                    cmd.Parameters.Add("@Kinds", SqlDbType.SmallInt).Value = AccountKinds == 2 ? 4 : 3;
                    cmd.Parameters.Add("@PayType", SqlDbType.SmallInt).Value = (int)payType;
                    cmd.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 50).Value = CustomerID.ToString();
                    // The text from txtNote is stored only for a check, after the "C#" prefix, in
                    // a 20-character column.
                    cmd.Parameters.Add("@iStrCom2", SqlDbType.VarChar, 20).Value = payType == PaymentTypes.Check ? "C#" + txtNote.Text.Trim() : "";
                    cmd.Parameters.Add("@StationNo", SqlDbType.VarChar, 5).Value = localSettingInfo.machineID;
                    cmd.ExecuteNonQuery();

                    // AccountKinds 2 makes the query match on GroupID instead of CustomerID, using
                    // the same ID that was written to ExtraInfo.
                    PayAccountInvoices(conn, CustomerID, AccountKinds == 2, amount);
                }

                // This is reached only when the insert and every invoice update succeed. On an
                // exception the error is logged and shown, and the dialog stays open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAccountPayment - btnPay_Click() : " + ex.Message);
                MessageBox.Show("dlgAccountPayment - btnPay_Click() : " + ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
