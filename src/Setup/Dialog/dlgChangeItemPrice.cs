/*
 * Shows every item's price in a grid and saves the edited prices into one price column of Item.
 * The caller must set Items and PriceGroup before showing the form. Load builds priceTable from
 * Items and calls AcceptChanges, so only rows the user edits are marked Modified. Save maps
 * PriceGroup to a column name with PriceColumn and runs one update for each modified row on a
 * single connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Quick price change: every item with its price in the selected price group, editable in one
    /// list. Save writes the changed prices to that group's column of Item.
    /// </summary>
    public partial class dlgChangeItemPrice : Form
    {
        public List<Item> Items { get; set; }

        /// <summary>
        /// The price group index of the item screen: 0 Price, 1 to 10 PriceGroup1 to PriceGroup10,
        /// 11 PriceGroupPO.
        /// </summary>
        public int PriceGroup { get; set; }

        /// <summary>
        /// The hidden ID column keeps the item key for each row so Save can update that item.
        /// </summary>
        private DataTable priceTable = new DataTable();

        public dlgChangeItemPrice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Item column that holds the prices of a price group; null for an index with none.
        /// </summary>
        public static string PriceColumn(int parPriceGroup)
        {
            if (parPriceGroup == 0) return "Price";
            // For example, 3 gives "PriceGroup3", while 12 or -1 give null.
            if (parPriceGroup >= 1 && parPriceGroup <= 10) return "PriceGroup" + parPriceGroup;
            if (parPriceGroup == 11) return "PriceGroupPO";
            return null;
        }

        private void dlgChangeItemPrice_Load(object sender, EventArgs e)
        {
            priceTable.Columns.Add("ID", typeof(string));
            priceTable.Columns.Add("Description", typeof(string));
            priceTable.Columns.Add("Price", typeof(decimal));

            foreach (Item item in Items)
            {
                decimal price;
                // A price that does not parse is shown as 0, because TryParse sets the value to 0
                // when it fails.
                decimal.TryParse(item.Price, out price);
                priceTable.Rows.Add(item.ID, item.Description, price);
            }
            // Rows added in code start out as Added. AcceptChanges marks them Unchanged, so Save's
            // Modified check picks up only rows the user edited.
            priceTable.AcceptChanges();

            gridPrice.DataSource = priceTable;
            gridPrice.Columns["ID"].Visible = false;
            gridPrice.Columns["Description"].ReadOnly = true;
            gridPrice.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited, so its row is counted as modified.
            gridPrice.EndEdit();
            // The column is resolved before a connection is opened. An index outside 0 to 11 stops
            // here and nothing is written.
            string column = PriceColumn(PriceGroup);
            if (column == null)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please select a price group.";
                dlg.ShowDialog();
                return;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    foreach (DataRow row in priceTable.Rows)
                    {
                        if (row.RowState != DataRowState.Modified)
                            continue;
                        // The column name can only be one of the fixed names from PriceColumn.
                        SqlCommand cmd = new SqlCommand("Update Item set " + column + " = @Price where ID = @ID", conn);
                        cmd.Parameters.Add("@Price", SqlDbType.Money).Value = row["Price"];
                        cmd.Parameters.AddWithValue("@ID", row["ID"]);
                        cmd.ExecuteNonQuery();
                    }
                }

                // This is reached only after every update succeeds. If an update throws, the rows
                // already written stay changed and the dialog stays open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeItemPrice - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgChangeItemPrice - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
