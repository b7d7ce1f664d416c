/*
 * Records cash given back for returned sale items as an expense entry in the Income table. Save
 * checks that a receipt number and a positive amount were entered, then inserts one row stamped
 * with the current time, the signed-in employee and this station. The form closes with OK only
 * after the insert succeeds; otherwise it logs the error, shows it, and stays open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Records cash handed back for returned sale items as an expense entry of the register
    /// (Income row, Kinds 202), under the sale's receipt number. Closes with OK once written.
    /// </summary>
    public class dlgSaleItemsReturn : Form
    {
        private Label lblReceiptNo;
        private TextBox txtReceiptNo;
        private Label lblAmount;
        private TextBox txtAmount;
        private Button btnSave;
        private Button btnCancel;

        public dlgSaleItemsReturn()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.lblReceiptNo = new Label() { Text = "Receipt No.", Font = font, Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(130, 30) };
            this.txtReceiptNo = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 12), Size = new System.Drawing.Size(200, 30) };
            this.lblAmount = new Label() { Text = "Amount", Font = font, Location = new System.Drawing.Point(12, 55), Size = new System.Drawing.Size(130, 30) };
            this.txtAmount = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 52), Size = new System.Drawing.Size(200, 30) };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 100), Size = new System.Drawing.Size(165, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(185, 100), Size = new System.Drawing.Size(165, 50), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(364, 164);
            this.Controls.AddRange(new Control[] { lblReceiptNo, txtReceiptNo, lblAmount, txtAmount, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Sale Items Return";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Unlike the other price screens, this parse uses the current culture. Zero, negative
            // or unparsable amounts and a blank or whitespace-only receipt number are rejected
            // before any database work.
            if (txtReceiptNo.Text.Trim() == "" || !decimal.TryParse(txtAmount.Text, out amount) || amount <= 0)
            {
                MessageBox.Show("Enter the receipt number and the amount returned.");
                return;
            }

            try
            {
                using (SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    myConnection.Open();
                    SqlCommand myCommand = myConnection.CreateCommand();
                    // The amount fills both Amount and PayCash, with check and card set to 0, so
                    // the whole return counts as cash.
                    myCommand.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, iStrCom1, ExtraInfo, StationNo ) " +
                                            "values ( @InvoiceNo, @Amount, @Amount, 0, 0, @PaidDate, @EmpID, 202, 1, 'Expense', 'Sale Item Return', @StationNo )";
                    myCommand.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50).Value = txtReceiptNo.Text.Trim();
                    myCommand.Parameters.Add("@Amount", SqlDbType.Money).Value = amount;
                    // Local machine time, not server time.
                    myCommand.Parameters.Add("@PaidDate", SqlDbType.DateTime).Value = DateTime.Now;
                    myCommand.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    myCommand.Parameters.Add("@StationNo", SqlDbType.VarChar, 5).Value = localSettingInfo.machineID;
                    myCommand.ExecuteNonQuery();
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgSaleItemsReturn : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
