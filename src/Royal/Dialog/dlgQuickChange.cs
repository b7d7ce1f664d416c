/*
 * Edits one price column of a list of items in a grid and saves the changes to the Item table.
 * PriceGroup picks the column; priceColumn and priceOf map it the same way, to the SQL column name
 * and to the in-memory value. Load adds one row per item in list order, so row i always matches
 * Items[i]. Save compares each row's text with the item's current price and updates only rows that
 * changed and parse as a number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// Lists Items with one price column to edit at once: PriceGroup 0 is Price, 1 PriceGroupPO
    /// and 2 PriceGroupKids (the same order as the price screen's choice box). Save writes every
    /// changed price back to the Item table.
    /// </summary>
    public class dlgQuickChange : Form
    {
        private DataGridView grdItems;
        private Button btnSave;
        private Button btnCancel;

        public List<Item> Items { get; set; }
        public int PriceGroup { get; set; }

        public dlgQuickChange()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.grdItems = new DataGridView() { Font = font, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(560, 480), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            this.grdItems.Columns.Add("colDescription", "Description");
            this.grdItems.Columns.Add("colPrice", "Price");
            this.grdItems.Columns[0].ReadOnly = true;
            this.grdItems.Columns[0].Width = 380;
            this.grdItems.Columns[1].Width = 150;
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 502), Size = new System.Drawing.Size(275, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(297, 502), Size = new System.Drawing.Size(275, 50), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(584, 564);
            this.Controls.AddRange(new Control[] { grdItems, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Quick Change";
            this.Load += new EventHandler(this.dlgQuickChange_Load);
        }

        /// <summary>
        /// Any PriceGroup other than 1 or 2, including negative values, falls back to Price. The
        /// result is placed straight into the SQL text, so it must stay one of these fixed names.
        /// </summary>
        private string priceColumn()
        {
            if (PriceGroup == 1) return "PriceGroupPO";
            if (PriceGroup == 2) return "PriceGroupKids";
            return "Price";
        }

        /// <summary>
        /// Must keep the same mapping as priceColumn, or Save would compare against one column and
        /// write another.
        /// </summary>
        private string priceOf(Item item)
        {
            if (PriceGroup == 1) return item.PriceGroupPO;
            if (PriceGroup == 2) return item.PriceGroupKids;
            return item.Price;
        }

        private void dlgQuickChange_Load(object sender, EventArgs e)
        {
            if (Items == null)
                return;
            foreach (Item item in Items)
                grdItems.Rows.Add(item.Description, priceOf(item));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    // Each changed row is its own UPDATE with no transaction, so a failure part
                    // way leaves the earlier rows written while the dialog stays open.
                    for (int i = 0; i < grdItems.Rows.Count && i < Items.Count; i++)
                    {
                        // An empty cell becomes "", which fails the parse below and is skipped.
                        string newPrice = Convert.ToString(grdItems.Rows[i].Cells[1].Value);
                        decimal price;
                        // Invariant culture with NumberStyles.Number: "12.50" parses, "1,250.00"
                        // becomes 1250, and "12,50" becomes 1250 as well. Comparing as text means
                        // "12.5" against a stored "12.50" counts as a change and is written.
                        if (newPrice == priceOf(Items[i]) || !decimal.TryParse(newPrice, NumberStyles.Number, CultureInfo.InvariantCulture, out price))
                            continue;

                        SqlCommand dbCommand = dbConnection.CreateCommand();
                        dbCommand.CommandText = "Update Item set " + priceColumn() + " = @Price where ID = @ID";
                        dbCommand.Parameters.Add("@Price", SqlDbType.Money).Value = price;
                        // Only the database row changes; the Item objects in Items keep their old
                        // price values.
                        dbCommand.Parameters.Add("@ID", SqlDbType.Int).Value = Convert.ToInt32(Items[i].ID);
                        dbCommand.ExecuteNonQuery();
                    }
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgQuickChange : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
