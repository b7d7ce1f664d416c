/*
 * Lets the user add alterations to one ticket line by touching option buttons, and shows what has
 * been picked in an editable grid. On load, the line's current alterations are copied into the
 * private options list and shown in the grid, and then the item's options are read from the
 * database and turned into buttons. Each button touch and each Remove changes options and then
 * rebuilds the grid from it, so grid row i always shows options[i]. OK copies the grid comments
 * and the price-later flag into the list and hands it back as GridAlterationOptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Picks the alterations for one ticket line. The buttons are the active alteration options
    /// of the item (ItemOption rows of DropItemID = ItemID, read through ConnectionString);
    /// each touch adds one of that option to GridAlterationOptions, which starts with the
    /// alterations the line already has. "Price Later" marks the alterations to be priced
    /// later (IsAlterFuturePrice). With BoDcTogether the item is also dry-cleaned at
    /// StrDcPrice, unless AlterOnly is checked.
    /// </summary>
    public partial class dlgAlteration : Form
    {
        /// <summary>
        /// Matched against ItemOption.DropItemID to choose which option buttons appear.
        /// </summary>
        public int ItemID { get; set; }
        public string ConnectionString { get; set; }
        public string ItemName { get; set; }
        public string ItemImagePath { get; set; }
        /// <summary>
        /// Shows the dry-clean price label and the AlterOnly box only when true; AlterOnly is still
        /// written back on OK when they are hidden.
        /// </summary>
        public bool BoDcTogether { get; set; }
        public string StrDcPrice { get; set; }
        /// <summary>
        /// Used only for the title; above 1 it adds a count, so "Shirt" with 3 pieces shows "Shirt
        /// x 3".
        /// </summary>
        public int totalPieces { get; set; }
        public bool AlterOnly { get; set; }
        public bool IsAlterFuturePrice { get; set; }
        /// <summary>
        /// Input and output. It is read once on load and replaced by the working list on OK; Cancel
        /// leaves the caller's list untouched.
        /// </summary>
        public List<AlterationOption> GridAlterationOptions { get; set; }

        /// <summary>
        /// Working list that the grid mirrors row for row; btnRemove and btnOK depend on that index
        /// match.
        /// </summary>
        private List<AlterationOption> options = new List<AlterationOption>();

        public dlgAlteration()
        {
            InitializeComponent();
        }

        private void dlgAlteration_Load(object sender, EventArgs e)
        {
            // A count of 0 or 1 adds no suffix.
            lblItemName.Text = ItemName + (totalPieces > 1 ? " x " + totalPieces.ToString() : "");
            if (!string.IsNullOrEmpty(ItemImagePath) && File.Exists(ItemImagePath))
                picItem.ImageLocation = ItemImagePath;
            // Both controls share one visibility, so the dry-clean price and the alter-only choice
            // appear together.
            lblDcPrice.Visible = chkAlterOnly.Visible = BoDcTogether;
            lblDcPrice.Text = "Dry Clean : " + StrDcPrice;
            chkAlterOnly.Checked = AlterOnly;

            if (GridAlterationOptions != null)
            {
                // Copies, so that a cancelled dialog leaves the line's alterations as they were.
                foreach (AlterationOption option in GridAlterationOptions)
                {
                    AlterationOption copy = new AlterationOption();
                    copy.OptionID = option.OptionID;
                    copy.Description = option.Description;
                    copy.Comment = option.Comment;
                    copy.Quantity = option.Quantity;
                    copy.UnitPrice = option.UnitPrice;
                    copy.Price = option.Price;
                    copy.IsFuturePrice = option.IsFuturePrice;
                    options.Add(copy);
                    // One future-priced alteration is enough to check Price Later for the whole
                    // set.
                    if (option.IsFuturePrice)
                        chkPriceLater.Checked = true;
                }
            }

            // The columns are added in code, so these names are the keys used in btnOK to read
            // Comment cells.
            gridOptions.Columns.Add("Description", "Alteration");
            gridOptions.Columns.Add("Quantity", "Qty");
            gridOptions.Columns.Add("Price", "Price");
            gridOptions.Columns.Add("Comment", "Comment");
            gridOptions.Columns["Description"].ReadOnly = true;
            gridOptions.Columns["Quantity"].ReadOnly = true;
            gridOptions.Columns["Price"].ReadOnly = true;
            gridOptions.Columns["Comment"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The grid is filled before the database read, so existing alterations stay visible
            // even if the read fails.
            refreshGrid();

            getAlterationOptionsFromDB();
        }

        /// <summary>
        /// Each active option, in DisplayOrder, becomes one button whose Tag holds an
        /// AlterationOption with its id, description and unit price. Any failure is logged, shown,
        /// and ends the loop; buttons already added stay.
        /// </summary>
        private void getAlterationOptionsFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select * From ItemOption where DropItemID = @DropItemID and Active = 'True' order by DisplayOrder;", conn);
                    cmd.Parameters.AddWithValue("@DropItemID", ItemID);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        AlterationOption option = new AlterationOption();
                        option.OptionID = Convert.ToInt32(row["ItemOptionID"]);
                        option.Description = Convert.ToString(row["Description"]);
                        option.UnitPrice = Convert.ToDecimal(row["Price"]);

                        Button button = new Button();
                        // The button shows two lines, the name and then the price, e.g. 8.5
                        // becomes "8.50" whatever the machine culture.
                        button.Text = option.Description + "\n" + option.UnitPrice.ToString("0.00", CultureInfo.InvariantCulture);
                        button.Size = new System.Drawing.Size(140, 70);
                        button.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
                        // The Tag is only a template; optionButton_Click never adds it to the list
                        // itself.
                        button.Tag = option;
                        button.Click += new EventHandler(optionButton_Click);
                        panelOptions.Controls.Add(button);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAlteration - getAlterationOptionsFromDB() : " + ex.Message);
                MessageBox.Show("dlgAlteration - getAlterationOptionsFromDB() : " + ex.Message);
            }
        }

        /// <summary>
        /// A touch adds one unit of that option, matching on OptionID so repeated touches raise a
        /// single row's quantity and do not add new rows.
        /// </summary>
        private void optionButton_Click(object sender, EventArgs e)
        {
            AlterationOption template = (AlterationOption)((Button)sender).Tag;
            AlterationOption option = options.Find(x => x.OptionID == template.OptionID);
            // A new entry takes the database price; an entry copied from the line keeps its own
            // UnitPrice.
            if (option == null)
            {
                option = new AlterationOption();
                option.OptionID = template.OptionID;
                option.Description = template.Description;
                option.UnitPrice = template.UnitPrice;
                option.Comment = "";
                option.Quantity = 0;
                options.Add(option);
            }
            option.Quantity = option.Quantity + 1;
            // Price is recomputed from the unit price on every touch, e.g. UnitPrice 8.50 touched
            // twice gives Quantity 2 and Price 17.00.
            option.Price = option.UnitPrice * option.Quantity;
            refreshGrid();
        }

        /// <summary>
        /// Rebuilds every row from options, in list order.
        /// </summary>
        private void refreshGrid()
        {
            gridOptions.Rows.Clear();
            foreach (AlterationOption option in options)
                gridOptions.Rows.Add(option.Description, option.Quantity, option.Price.ToString("0.00", CultureInfo.InvariantCulture), option.Comment);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The bound check skips any current row that has no matching option, such as a row
            // past the end of the list.
            if (gridOptions.CurrentRow == null || gridOptions.CurrentRow.Index >= options.Count)
                return;
            // Removes the whole alteration, whatever its quantity.
            options.RemoveAt(gridOptions.CurrentRow.Index);
            refreshGrid();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a comment that is still being typed, so its cell Value holds the new text.
            gridOptions.EndEdit();
            // Comments are matched to options by row index, which holds because refreshGrid writes
            // the rows in list order.
            for (int i = 0; i < options.Count && i < gridOptions.Rows.Count; i++)
                options[i].Comment = Convert.ToString(gridOptions.Rows[i].Cells["Comment"].Value);

            // The single checkbox overrides every option's own IsFuturePrice flag, including flags
            // copied in on load.
            IsAlterFuturePrice = chkPriceLater.Checked;
            foreach (AlterationOption option in options)
                option.IsFuturePrice = IsAlterFuturePrice;
            AlterOnly = chkAlterOnly.Checked;
            // The caller receives the working list, not the one it passed in.
            GridAlterationOptions = options;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Nothing is written back, so the caller keeps its original alterations.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
