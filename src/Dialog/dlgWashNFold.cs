/*
 * Edits the wash-and-fold price table in a grid. Load adds four columns, then fills the grid from
 * the database and keeps a ByPound list whose entry i matches grid row i. Editing a cell flags
 * that entry, and Save writes only the flagged rows back by ItemID. It then reloads everything, so
 * the flags clear and the grid shows the stored values. Database errors are logged to file and
 * shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Prices of the wash-and-fold (by the pound) items: the active items of category 60. For
    /// each, the pounds covered by the base price (Item.Pieces), the base price (Item.Price) and
    /// the price of each pound above it (Item.PriceGroup1).
    /// </summary>
    public partial class dlgWashNFold : Form
    {
        /// <summary>
        /// Parallel to the grid rows by index; holds each row's ItemID and its Modified flag, '0'
        /// or '1'.
        /// </summary>
        private List<ByPound> byPounds = new List<ByPound>();

        public dlgWashNFold()
        {
            InitializeComponent();
        }

        private void dlgWashNFold_Load(object sender, EventArgs e)
        {
            // Rows are later added by position, so this column order must match the value order in
            // readByPoundFromDB, and these names must match the ones read in btnSave_Click.
            gridByPound.Columns.Add("Description", "Description");
            gridByPound.Columns.Add("UpTolbs", "Up to lbs");
            gridByPound.Columns.Add("UpToPrice", "Price");
            gridByPound.Columns.Add("AdditionalPrice", "Each Add. lb");
            gridByPound.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            readByPoundFromDB();
        }

        private void readByPoundFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by DisplayOrder, ItemID;", conn);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    // The list and the grid are cleared and refilled in one loop so their indices
                    // stay aligned; each reload also resets every Modified flag to '0'.
                    byPounds.Clear();
                    gridByPound.Rows.Clear();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        ByPound p = new ByPound();
                        p.ItemID = Convert.ToInt32(row["ItemID"]);
                        p.Active = Convert.ToBoolean(row["Active"]);
                        p.Description = Convert.ToString(row["Description"]);
                        p.UpTolbs = Convert.ToString(row["Pieces"]);
                        // Prices are shown with two decimals in the invariant culture, e.g. 12.5
                        // becomes '12.50', matching the invariant parse in btnSave_Click.
                        p.UpToPrice = Convert.ToDecimal(row["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                        p.AdditionalPrice = Convert.ToDecimal(row["PriceGroup1"]).ToString("0.00", CultureInfo.InvariantCulture);
                        p.Modified = "0";
                        byPounds.Add(p);
                        gridByPound.Rows.Add(p.Description, p.UpTolbs, p.UpToPrice, p.AdditionalPrice);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgWashNFold - readByPoundFromDB() : " + ex.Message);
                MessageBox.Show("dlgWashNFold - readByPoundFromDB() : " + ex.Message);
            }
        }

        private void gridByPound_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the column header, and the upper bound keeps the index inside the
            // list.
            if (e.RowIndex >= 0 && e.RowIndex < byPounds.Count)
                byPounds[e.RowIndex].Modified = "1";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited, so its value and its CellValueChanged flag are
            // in place before the loop reads them.
            gridByPound.EndEdit();
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    for (int i = 0; i < byPounds.Count; i++)
                    {
                        if (byPounds[i].Modified != "1")
                            continue;

                        DataGridViewRow row = gridByPound.Rows[i];
                        int lbs;
                        decimal price, additional;
                        // Pounds must be a whole number under the current culture, so '12.5'
                        // fails; both prices use the invariant culture like the display.
                        if (!int.TryParse(Convert.ToString(row.Cells["UpTolbs"].Value), out lbs)
                            || !decimal.TryParse(Convert.ToString(row.Cells["UpToPrice"].Value), NumberStyles.Number, CultureInfo.InvariantCulture, out price)
                            || !decimal.TryParse(Convert.ToString(row.Cells["AdditionalPrice"].Value), NumberStyles.Number, CultureInfo.InvariantCulture, out additional))
                        {
                            // Rows earlier in the loop are already written. Returning here skips
                            // the reload, so their flags stay '1' and the next Save writes them
                            // again.
                            dlgOK dlg = new dlgOK();
                            dlg.StrInformation = "Please check the numbers of " + Convert.ToString(row.Cells["Description"].Value) + ".";
                            dlg.ShowDialog();
                            return;
                        }

                        SqlCommand cmd = new SqlCommand("Update Item set Description = @Description, Pieces = @Pieces, Price = @Price, PriceGroup1 = @PriceGroup1 where ItemID = @ItemID", conn);
                        cmd.Parameters.AddWithValue("@Description", Convert.ToString(row.Cells["Description"].Value).Trim());
                        cmd.Parameters.AddWithValue("@Pieces", lbs);
                        cmd.Parameters.AddWithValue("@Price", price);
                        cmd.Parameters.AddWithValue("@PriceGroup1", additional);
                        cmd.Parameters.AddWithValue("@ItemID", byPounds[i].ItemID);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Runs after the connection block has closed and opens its own connection. It is
                // reached only when every flagged row parsed and updated.
                readByPoundFromDB();

                dlgOK dlgSaved = new dlgOK();
                dlgSaved.StrInformation = "Saved.";
                dlgSaved.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgWashNFold - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgWashNFold - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
