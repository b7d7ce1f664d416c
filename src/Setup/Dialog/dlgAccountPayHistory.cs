/*
 * Reads one account's payments from the database into a read-only grid that fills the dialog's
 * width when the form loads. Errors are written to a log file and shown in a message box instead
 * of being thrown. CustomerID and AccountKinds must be set before the form is shown, because the
 * load handler reads them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Lists the payments of one account, newest first. Payments are Income rows with PayType
    /// above 0, Kinds 3 for a customer (AccountKinds 1) or 4 for a group (AccountKinds 2), and the
    /// customer or group ID in ExtraInfo.
    /// </summary>
    public partial class dlgAccountPayHistory : Form
    {
        public int CustomerID { get; set; }
        public int AccountKinds { get; set; }

        public dlgAccountPayHistory()
        {
            InitializeComponent();
        }

        private void dlgAccountPayHistory_Load(object sender, EventArgs e)
        {
            try
            {
                DataTable history = new DataTable();
                // The using block closes the connection once Fill returns, before the grid is
                // bound.
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select PaidDate, Amount, PayCash, PayCheck, PayCreditCard From Income where PayType > 0 and Kinds = @Kinds and ExtraInfo = @ExtraInfo order by PaidDate desc", conn);
                    // Any AccountKinds other than 2, including the default 0, selects Kinds 3.
                    cmd.Parameters.AddWithValue("@Kinds", AccountKinds == 2 ? 4 : 3);
                    // ExtraInfo is matched as text, so customer 42 matches '42'.
                    cmd.Parameters.AddWithValue("@ExtraInfo", CustomerID.ToString());
                    new SqlDataAdapter(cmd).Fill(history);
                }
                gridHistory.DataSource = history;
                gridHistory.ReadOnly = true;
                gridHistory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAccountPayHistory - Load : " + ex.Message);
                MessageBox.Show("dlgAccountPayHistory - Load : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
