/*
 * Loads the zSetting rows whose GroupCode is "Printer" into settingTable, binds it to the grid and
 * leaves only the Value column editable (ID hidden; OrderNo, Description and Comment read-only).
 * Save walks settingTable, writes Value back by ID for each row the grid marked Modified, resets
 * the row states and reloads the settings. Both handlers log any error to file and show it in a
 * message box.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Edits the printing settings: the zSetting rows of group "Printer" (the group that the
    /// manager's setting screen leaves out). Save writes the changed values and reloads the
    /// settings.
    /// </summary>
    public partial class dlgChangeSettingsPrinter : Form
    {
        /// <summary>
        /// Shared by Load and Save; the RowState of its rows is the only record of which settings
        /// were edited.
        /// </summary>
        private DataTable settingTable = new DataTable();

        public dlgChangeSettingsPrinter()
        {
            InitializeComponent();
        }

        private void dlgChangeSettingsPrinter_Load(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select ID, OrderNo, Description, Value, Comment From zSetting where GroupCode = @GroupCode order by OrderNo", conn);
                    cmd.Parameters.AddWithValue("@GroupCode", "Printer");
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(settingTable);
                }
                // Leaves every loaded row Unchanged, so a row reaches Save's update loop only
                // after a grid edit marks it Modified.
                settingTable.AcceptChanges();
                gridSettings.DataSource = settingTable;
                // Columns[name] returns null for a name the query did not produce, and setting a
                // property on it throws into the catch below.
                gridSettings.Columns["ID"].Visible = false;
                gridSettings.Columns["OrderNo"].ReadOnly = true;
                gridSettings.Columns["Description"].ReadOnly = true;
                gridSettings.Columns["Comment"].ReadOnly = true;
                gridSettings.Columns["Comment"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeSettingsPrinter - Load : " + ex.Message);
                MessageBox.Show("dlgChangeSettingsPrinter - Load : " + ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being typed in before RowState is read; without it the last
            // edit could be missed.
            gridSettings.EndEdit();
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    foreach (DataRow row in settingTable.Rows)
                    {
                        // Unchanged rows are skipped: editing 2 of 10 settings sends exactly 2
                        // UPDATE statements.
                        if (row.RowState != DataRowState.Modified)
                            continue;
                        SqlCommand cmd = new SqlCommand("Update zSetting set Value = @Value where ID = @ID", conn);
                        // Convert.ToString turns DBNull into an empty string, so a cleared cell is
                        // stored as "" rather than NULL.
                        cmd.Parameters.AddWithValue("@Value", Convert.ToString(row["Value"]));
                        cmd.Parameters.AddWithValue("@ID", row["ID"]);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Reached only if every update succeeded; if one throws, the rows stay Modified
                // and a later Save resends them, including any already written.
                settingTable.AcceptChanges();
                GlobalModules.getSettingValues();

                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Saved.";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeSettingsPrinter - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgChangeSettingsPrinter - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
