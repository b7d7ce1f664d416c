/*
 * Lets the user retype the prices of a list of upcharges for one item, then writes only the edited
 * prices to the database. Load builds a DataTable from UpchargeByOption, keeping each entry's list
 * position in a hidden Index column, and binds it to the grid with only Price editable. Save walks
 * the modified rows and maps each one back to its ItemUpcharge through Index. For each row it
 * either updates ItemOption, updates ItemUpchargeTemplate, or inserts a new template row for
 * Page_ItemID. UpchargeByOption, Page_ItemID and ItemUpchargeOrOptionUpcharge must be set before
 * the dialog is shown.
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
    /// Quick price change of the upcharges shown for one item. Options (ItemOption) are updated
    /// in place. A shared template (DropItemID "-1") is not changed: an item-specific
    /// ItemUpchargeTemplate row with the new price is added for this item, as on the item screen.
    /// </summary>
    public partial class dlgChangeUpchargePrice : Form
    {
        /// <summary>
        /// GlobalVariable.UpchargeRelativeDB: 0 ItemOption, 1 ItemUpchargeTemplate.
        /// </summary>
        public int ItemUpchargeOrOptionUpcharge { get; set; }
        /// <summary>
        /// Read by both Load and Save. Row Index values are positions in this list, so the list
        /// must not change while the dialog is open.
        /// </summary>
        public List<ItemUpcharge> UpchargeByOption { get; set; }
        public string Page_ItemID { get; set; }
        public string Page_ItemName { get; set; }

        private DataTable priceTable = new DataTable();

        public dlgChangeUpchargePrice()
        {
            InitializeComponent();
        }

        private void dlgChangeUpchargePrice_Load(object sender, EventArgs e)
        {
            lblItemName.Text = Page_ItemName;

            priceTable.Columns.Add("Index", typeof(int));
            priceTable.Columns.Add("Description", typeof(string));
            priceTable.Columns.Add("Price", typeof(decimal));

            for (int i = 0; i < UpchargeByOption.Count; i++)
            {
                decimal price;
                // If the price does not parse, price stays 0 and the row shows 0 in the grid.
                decimal.TryParse(UpchargeByOption[i].Price, out price);
                priceTable.Rows.Add(i, UpchargeByOption[i].Description, price);
            }
            // Marks the loaded rows Unchanged, so Save treats only the rows the user edited as
            // Modified.
            priceTable.AcceptChanges();

            gridPrice.DataSource = priceTable;
            gridPrice.Columns["Index"].Visible = false;
            gridPrice.Columns["Description"].ReadOnly = true;
            gridPrice.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so its new value is in priceTable before
            // the rows are scanned.
            gridPrice.EndEdit();
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    // No transaction wraps the loop. Rows already written stay written if a later
                    // command throws; the dialog then stays open and shows the error.
                    foreach (DataRow row in priceTable.Rows)
                    {
                        if (row.RowState != DataRowState.Modified)
                            continue;
                        ItemUpcharge upcharge = UpchargeByOption[(int)row["Index"]];
                        SqlCommand cmd = conn.CreateCommand();
                        if (ItemUpchargeOrOptionUpcharge == (int)GlobalVariable.UpchargeRelativeDB.ItemOption)
                        {
                            cmd.CommandText = "Update ItemOption set Price = @Price where ID = @ID";
                            cmd.Parameters.AddWithValue("@ID", upcharge.ID);
                        }
                        else if (upcharge.DropItemID != "-1")
                        {
                            // A template row already tied to an item (DropItemID other than "-1")
                            // is changed in place.
                            cmd.CommandText = "Update ItemUpchargeTemplate set Price = @Price where ID = @ID";
                            cmd.Parameters.AddWithValue("@ID", upcharge.ID);
                        }
                        else
                        {
                            cmd.CommandText = "insert into ItemUpchargeTemplate ( ItemUpchargeID, ItemUpchargeGroup, DropItemID, Description, Price, ImagePath, ExtraPieces, DisplayOrder," +
                                              "  CreateDate, CreateEmpID, Active )  values ( @ItemUpchargeID, @ItemUpchargeGroup, @DropItemID, @Description, @Price, @ImagePath, @ExtraPieces, @DisplayOrder, " +
                                              "@CreateDate, @CreateEmpID, @Active  )";
                            // The new row copies the template's ItemOptionID, group, description,
                            // image, pieces and display order. It gets this item's ID as
                            // DropItemID, plus the current time and the current employee.
                            cmd.Parameters.AddWithValue("@ItemUpchargeID", upcharge.ItemOptionID);
                            cmd.Parameters.AddWithValue("@ItemUpchargeGroup", upcharge.ItemUpchargeGroup);
                            cmd.Parameters.AddWithValue("@DropItemID", Page_ItemID);
                            cmd.Parameters.AddWithValue("@Description", upcharge.Description);
                            cmd.Parameters.AddWithValue("@ImagePath", upcharge.ImagePath ?? "");
                            cmd.Parameters.AddWithValue("@ExtraPieces", upcharge.ExtraPieces);
                            cmd.Parameters.AddWithValue("@DisplayOrder", upcharge.DisplayOrder);
                            cmd.Parameters.AddWithValue("@CreateDate", DateTime.Now);
                            cmd.Parameters.AddWithValue("@CreateEmpID", SettingInfo.EmployeeID);
                            cmd.Parameters.AddWithValue("@Active", true);
                        }
                        // Added after the branches, so each of the three statements gets its Price
                        // from the edited cell, typed as Money.
                        cmd.Parameters.Add("@Price", SqlDbType.Money).Value = row["Price"];
                        cmd.ExecuteNonQuery();
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeUpchargePrice - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgChangeUpchargePrice - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
