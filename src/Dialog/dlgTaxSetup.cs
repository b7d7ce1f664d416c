/*
 * Load fills categoryTable with the active categories and binds it to the grid. CategoryID is
 * hidden and Description is read-only, so only TaxRate can be edited. Save writes back only the
 * rows whose state is Modified, then saves the two environmental settings and re-reads all
 * settings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Tax and environmental charge. The tax rate of each item category (ItemGroup.TaxRate, a
    /// fraction: 0.0825 is 8.25%) is saved to the category and to its items (Item.TaxRate),
    /// which the tickets read. The environmental charge is setting 85 (7 is 7%) and its
    /// option setting 86.
    /// </summary>
    public partial class dlgTaxSetup : Form
    {
        /// <summary>
        /// Holds the category rows between Load and Save. The row states record which rates the
        /// user changed.
        /// </summary>
        private DataTable categoryTable = new DataTable();

        public dlgTaxSetup()
        {
            InitializeComponent();
        }

        private void dlgTaxSetup_Load(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select CategoryID, Description, TaxRate From ItemGroup where ( Active = 'True' ) order by DisplayOrder;", conn);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(categoryTable);
                }
                // This marks the loaded rows as the unchanged baseline, so that afterwards only
                // user edits show as Modified.
                categoryTable.AcceptChanges();
                gridTax.DataSource = categoryTable;
                // These column names must match the select list. If the load fails, the error is
                // logged and shown, but the environmental fields below are still filled.
                gridTax.Columns["CategoryID"].Visible = false;
                gridTax.Columns["Description"].ReadOnly = true;
                gridTax.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTaxSetup - Load : " + ex.Message);
                MessageBox.Show("dlgTaxSetup - Load : " + ex.Message);
            }

            // Using the invariant culture keeps "." as the decimal point, which matches the
            // invariant parse in Save.
            txtEnvRate.Text = Options.dEnvRate.ToString(CultureInfo.InvariantCulture);
            txtEnvOption.Text = Options.EnvOption.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // This commits a cell that is still being edited, so its value reaches the row and
            // marks it Modified before the loop runs.
            gridTax.EndEdit();
            double envRate;
            int envOption;
            // If either field fails to parse, nothing is saved, including any grid edits. For
            // example, "7.5" parses to 7.5.
            if (!double.TryParse(txtEnvRate.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out envRate)
                || !int.TryParse(txtEnvOption.Text.Trim(), out envOption))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter numbers for the environmental charge.";
                dlg.ShowDialog();
                return;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    // The updates run one at a time without a transaction. If one fails, the
                    // categories already written stay saved.
                    foreach (DataRow row in categoryTable.Rows)
                    {
                        // Unchanged rows are skipped, so editing one of ten categories sends a
                        // single update.
                        if (row.RowState != DataRowState.Modified)
                            continue;
                        // One batch sets the new rate on the category and on every item in that
                        // category, which replaces any rate set on an item itself.
                        SqlCommand cmd = new SqlCommand("Update ItemGroup set TaxRate = @TaxRate where CategoryID = @CategoryID; " +
                            "Update Item set TaxRate = @TaxRate where CategoryID = @CategoryID;", conn);
                        cmd.Parameters.AddWithValue("@TaxRate", Convert.ToDouble(row["TaxRate"]));
                        cmd.Parameters.AddWithValue("@CategoryID", row["CategoryID"]);
                        cmd.ExecuteNonQuery();
                    }

                    // Both setting values are written as text: the rate in invariant form, for
                    // example "7.5".
                    SqlCommand cmdEnv = new SqlCommand("Update zSetting set Value = @EnvRate where OrderNo = 85; " +
                        "Update zSetting set Value = @EnvOption where OrderNo = 86;", conn);
                    cmdEnv.Parameters.AddWithValue("@EnvRate", envRate.ToString(CultureInfo.InvariantCulture));
                    cmdEnv.Parameters.AddWithValue("@EnvOption", envOption.ToString());
                    cmdEnv.ExecuteNonQuery();
                }
                // Accepting changes only after all the writes means a failed save leaves the rows
                // Modified, so they are sent again on the next Save.
                categoryTable.AcceptChanges();
                GlobalModules.getSettingValues();

                dlgOK dlgSaved = new dlgOK();
                dlgSaved.StrInformation = "Saved.";
                dlgSaved.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTaxSetup - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgTaxSetup - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
