/*
 * Load binds the active categories to the combo box, ordered by display order. Save checks the
 * inputs and runs one INSERT ... SELECT. That statement copies the tax rate from the chosen
 * category and numbers the item after the last one in that category. The combo's SelectedValue,
 * the category ID, links the two steps.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.SaleItemsFolder
{
    /// <summary>
    /// Adds one active sales item to a chosen active category, after the category's last item.
    /// Closes with OK once the row is written.
    /// </summary>
    public class dlgAddItem : Form
    {
        private Label lblCategory;
        private ComboBox cboCategory;
        private Label lblDescription;
        private TextBox txtDescription;
        private Label lblUPC;
        private TextBox txtUPC;
        private Label lblPrice;
        private TextBox txtPrice;
        private Label lblStock;
        private TextBox txtStock;
        private Button btnSave;
        private Button btnCancel;

        public dlgAddItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DisplayMember and ValueMember are set before the data source is bound, so the combo
        /// shows Description while SelectedValue yields ID.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.lblCategory = new Label() { Text = "Category", Font = font, Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(130, 30) };
            this.cboCategory = new ComboBox() { Font = font, Location = new System.Drawing.Point(150, 12), Size = new System.Drawing.Size(250, 30), DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Description", ValueMember = "ID" };
            this.lblDescription = new Label() { Text = "Description", Font = font, Location = new System.Drawing.Point(12, 55), Size = new System.Drawing.Size(130, 30) };
            this.txtDescription = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 52), Size = new System.Drawing.Size(250, 30), MaxLength = 50 };
            this.lblUPC = new Label() { Text = "UPC", Font = font, Location = new System.Drawing.Point(12, 95), Size = new System.Drawing.Size(130, 30) };
            this.txtUPC = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 92), Size = new System.Drawing.Size(250, 30), MaxLength = 20 };
            this.lblPrice = new Label() { Text = "Price", Font = font, Location = new System.Drawing.Point(12, 135), Size = new System.Drawing.Size(130, 30) };
            this.txtPrice = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 132), Size = new System.Drawing.Size(250, 30), Text = "0.00" };
            this.lblStock = new Label() { Text = "Stock", Font = font, Location = new System.Drawing.Point(12, 175), Size = new System.Drawing.Size(130, 30) };
            this.txtStock = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 172), Size = new System.Drawing.Size(250, 30), Text = "0" };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 220), Size = new System.Drawing.Size(190, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(210, 220), Size = new System.Drawing.Size(190, 50), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(414, 284);
            this.Controls.AddRange(new Control[] { lblCategory, cboCategory, lblDescription, txtDescription, lblUPC, txtUPC, lblPrice, txtPrice, lblStock, txtStock, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add Item";
            this.Load += new EventHandler(this.dlgAddItem_Load);
        }

        private void dlgAddItem_Load(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();
                // The adapter opens and closes its own connection from the connection string. With
                // no active categories the combo is empty, and Save refuses.
                new SqlDataAdapter("Select ID, Description From SalesCategory where ( Active = 'True' ) order by DisplayOrder;", DBConnectionInfo.dbConnectionString).Fill(ds);
                cboCategory.DataSource = ds.Tables[0];
            }
            catch (Exception ex)
            {
                // A load error is only shown, not logged, and the dialog stays open with an empty
                // category list.
                MessageBox.Show("dlgAddItem-getCategoryFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            decimal price;
            int stock;
            // UPC may be empty. Price must parse as a decimal, for example "4.99", and stock as an
            // int, which may be negative.
            if (cboCategory.SelectedValue == null || txtDescription.Text.Trim() == "" || !decimal.TryParse(txtPrice.Text, out price) || !int.TryParse(txtStock.Text, out stock))
            {
                MessageBox.Show("Choose a category and enter a description, a price and the stock.");
                return;
            }

            try
            {
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    SqlCommand dbCommand = dbConnection.CreateCommand();
                    // The tax rate is copied from the category when the item is written, so later
                    // changes to the category do not change this item. The subquery counts only
                    // items of the same category, inactive ones included: a category whose items
                    // reach DisplayOrder 3 gives 4, and an empty one gives 1. If no SalesCategory
                    // row has this ID, the SELECT returns no row and nothing is inserted.
                    dbCommand.CommandText = "insert into SalesItem ( Description, UPC, SalesCategory, SalesPrice, TaxRate, StockLevel, Supplier, DisplayOrder, Active ) " +
                                            "select @Description, @UPC, @SalesCategory, @SalesPrice, c.TaxRate, @StockLevel, 0, " +
                                            "( select isnull(max(DisplayOrder), 0) + 1 from SalesItem where SalesCategory = @SalesCategory ), 'True' from SalesCategory c where c.ID = @SalesCategory";
                    dbCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50).Value = txtDescription.Text.Trim();
                    dbCommand.Parameters.Add("@UPC", SqlDbType.VarChar, 20).Value = txtUPC.Text.Trim();
                    // SelectedValue is the bound ID column, because ValueMember is "ID".
                    dbCommand.Parameters.Add("@SalesCategory", SqlDbType.Int).Value = Convert.ToInt32(cboCategory.SelectedValue);
                    dbCommand.Parameters.Add("@SalesPrice", SqlDbType.Money).Value = price;
                    dbCommand.Parameters.Add("@StockLevel", SqlDbType.Int).Value = stock;
                    dbCommand.ExecuteNonQuery();
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the dialog stays open for another try.
                GlobalModules.writeMessageToFile("dlgAddItem : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
