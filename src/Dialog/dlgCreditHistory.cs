/*
 * Shows the active credit records of CustomerID in a read-only grid. Load adds six unbound
 * columns, then getCreditHistoryFromDB reads Credit joined with Employee ordered by CreatedDate
 * and adds one formatted grid row per record. Errors are logged and shown, and the grid keeps any
 * rows added before the failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Lists the store-credit records of the customer CustomerID: date, amount, used, balance,
    /// reason and the employee who made each one.
    /// </summary>
    public partial class dlgCreditHistory : Form
    {
        /// <summary>
        /// Must be set before the form is shown; Load reads it once and later changes are not
        /// reflected.
        /// </summary>
        public int CustomerID { get; set; }

        public dlgCreditHistory()
        {
            InitializeComponent();
        }

        private void dlgCreditHistory_Load(object sender, EventArgs e)
        {
            // Cells are filled by position in Rows.Add, so this column order must match that
            // argument order.
            gridCredit.Columns.Add("CreatedDate", "Date");
            gridCredit.Columns.Add("Amount", "Amount");
            gridCredit.Columns.Add("Used", "Used");
            gridCredit.Columns.Add("Balance", "Balance");
            gridCredit.Columns.Add("Reason", "Reason");
            gridCredit.Columns.Add("Employee", "Employee");
            gridCredit.Columns["Reason"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            getCreditHistoryFromDB();
        }

        private void getCreditHistoryFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The inner join drops any credit whose EmpID has no Employee row;
                    // Employee.Name is aliased Name for the last grid column.
                    SqlCommand cmd = new SqlCommand(
                        "Select Credit.*, Employee.Name as Name " +
                        "From Credit inner join Employee on Credit.EmpID = Employee.ID " +
                        "where ( Credit.Active = 'True' ) and ( Credit.CustomerID = @CustomerID ) order by Credit.CreatedDate", conn);
                    cmd.Parameters.AddWithValue("@CustomerID", CustomerID);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Amounts use two decimals in the invariant culture, e.g. 12.5 becomes
                        // "12.50". Reason, StrCom1 and StrCom2 are joined by spaces and trimmed,
                        // and Convert.ToString turns DBNull into "", so "Refund" with two null
                        // comments shows as "Refund". A null Amount, Used, Balance or CreatedDate
                        // makes the conversion throw into the catch.
                        gridCredit.Rows.Add(
                            Convert.ToDateTime(row["CreatedDate"]).ToString("MM/dd/yy"),
                            Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture),
                            Convert.ToDecimal(row["Used"]).ToString("0.00", CultureInfo.InvariantCulture),
                            Convert.ToDecimal(row["Balance"]).ToString("0.00", CultureInfo.InvariantCulture),
                            (Convert.ToString(row["Reason"]) + " " + Convert.ToString(row["StrCom1"]) + " " + Convert.ToString(row["StrCom2"])).Trim(),
                            Convert.ToString(row["Name"]));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgCreditHistory - getCreditHistoryFromDB() : " + ex.Message);
                MessageBox.Show("dlgCreditHistory - getCreditHistoryFromDB() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
