/*
 * Shows the active cash drawer resets and hands back the ID of the one chosen. On Load the grid's
 * columns are built in code and getHistoryFromDB then fills one grid row per database row, passing
 * values by position in the same column order. btnOK_Click reads the hidden ID cell of the current
 * row into Table_ID. A database error is logged and shown, and the dialog stays open with whatever
 * rows were added before it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Report
{
    /// <summary>
    /// Lists the saved cash drawer resets, newest first. OK returns the chosen row's ID in
    /// Table_ID with DialogResult.OK; Cancel closes with DialogResult.Cancel.
    /// </summary>
    public partial class dlgCashDrResetHistory : Form
    {
        public int Table_ID { get; set; }

        public dlgCashDrResetHistory()
        {
            InitializeComponent();
        }

        private void dlgCashDrResetHistory_Load(object sender, EventArgs e)
        {
            // Rows.Add in getHistoryFromDB passes its values by position, so this column order
            // must match the argument order there.
            gridHistory.Columns.Add("ID", "ID");
            gridHistory.Columns.Add("BeginDate", "From");
            gridHistory.Columns.Add("EndDate", "To");
            gridHistory.Columns.Add("TotalCash", "Cash");
            gridHistory.Columns.Add("TotalCard", "Card");
            gridHistory.Columns.Add("TotalCheck", "Check");
            gridHistory.Columns.Add("Employee", "Employee");
            // The ID column stays in the grid, only hidden, so btnOK_Click can read it from the
            // current row.
            gridHistory.Columns["ID"].Visible = false;
            gridHistory.Columns["Employee"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // This runs after the columns exist, because DataGridView refuses Rows.Add on a grid
            // that has no columns.
            getHistoryFromDB();
        }

        private void getHistoryFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The left outer join keeps resets whose EmpID has no Employee row. Their Name
                    // is DBNull, which Convert.ToString turns into an empty string.
                    SqlCommand cmd = new SqlCommand(
                        "Select CashDrReset.*, Employee.Name as Name " +
                        "From CashDrReset left outer join Employee on CashDrReset.EmpID = Employee.ID " +
                        "where CashDrReset.Active = 'True' order by CashDrReset.CreatedDate Desc", conn);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Fill opens and closes the connection itself, so the using block only
                    // disposes it.
                    da.Fill(ds);

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Amounts use the invariant culture, so 12.5 shows as "12.50" with a dot
                        // on any machine. A DBNull date or amount throws here, which ends the loop
                        // in the catch and keeps the rows added so far.
                        gridHistory.Rows.Add(
                            Convert.ToInt32(row["ID"]),
                            Convert.ToDateTime(row["BeginDate"]).ToString("MM/dd/yy HH:mm:ss"),
                            Convert.ToDateTime(row["EndDate"]).ToString("MM/dd/yy HH:mm:ss"),
                            Convert.ToDecimal(row["TotalCash"]).ToString("0.00", CultureInfo.InvariantCulture),
                            Convert.ToDecimal(row["TotalCard"]).ToString("0.00", CultureInfo.InvariantCulture),
                            Convert.ToDecimal(row["TotalCheck"]).ToString("0.00", CultureInfo.InvariantCulture),
                            Convert.ToString(row["Name"]));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgCashDrResetHistory - getHistoryFromDB() : " + ex.Message);
                MessageBox.Show("dlgCashDrResetHistory - getHistoryFromDB() : " + ex.Message);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows. OK then does nothing and the dialog
            // stays open.
            if (gridHistory.CurrentRow == null)
            {
                return;
            }
            // Table_ID is assigned only here, so after Cancel it keeps whatever value it had
            // before.
            Table_ID = Convert.ToInt32(gridHistory.CurrentRow.Cells["ID"].Value);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
