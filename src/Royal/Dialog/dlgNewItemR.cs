/*
 * Save checks the inputs, then runs one batch. The batch inserts the item and then sets its ItemID
 * to the new identity ID. The caller supplies NewDisplayOrder, and the category comes from a fixed
 * list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// Adds one item to the Item table in category 10, 20 or 50 (the groups the price screen
    /// shows), at display order NewDisplayOrder. Closes with OK once the row is written.
    /// </summary>
    public class dlgNewItemR : Form
    {
        private Label lblDescription;
        private TextBox txtDescription;
        private Label lblCategory;
        private ComboBox cboCategory;
        private Label lblPrice;
        private TextBox txtPrice;
        private Label lblPieces;
        private TextBox txtPieces;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// This is 0 unless the caller sets it. It is sent as smallint, so it must fit that range.
        /// </summary>
        public int NewDisplayOrder { get; set; }

        public dlgNewItemR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first category is preselected, so SelectedItem is always one of "10", "20" or "50".
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.lblDescription = new Label() { Text = "Description", Font = font, Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(130, 30) };
            this.txtDescription = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 12), Size = new System.Drawing.Size(250, 30), MaxLength = 50 };
            this.lblCategory = new Label() { Text = "Category", Font = font, Location = new System.Drawing.Point(12, 55), Size = new System.Drawing.Size(130, 30) };
            this.cboCategory = new ComboBox() { Font = font, Location = new System.Drawing.Point(150, 52), Size = new System.Drawing.Size(250, 30), DropDownStyle = ComboBoxStyle.DropDownList };
            this.lblPrice = new Label() { Text = "Price", Font = font, Location = new System.Drawing.Point(12, 95), Size = new System.Drawing.Size(130, 30) };
            this.txtPrice = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 92), Size = new System.Drawing.Size(250, 30), Text = "0.00" };
            this.lblPieces = new Label() { Text = "Pieces", Font = font, Location = new System.Drawing.Point(12, 135), Size = new System.Drawing.Size(130, 30) };
            this.txtPieces = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 132), Size = new System.Drawing.Size(250, 30), Text = "1" };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 180), Size = new System.Drawing.Size(190, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(210, 180), Size = new System.Drawing.Size(190, 50), DialogResult = DialogResult.Cancel };
            this.cboCategory.Items.AddRange(new object[] { "10", "20", "50" });
            this.cboCategory.SelectedIndex = 0;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(414, 244);
            this.Controls.AddRange(new Control[] { lblDescription, txtDescription, lblCategory, cboCategory, lblPrice, txtPrice, lblPieces, txtPieces, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Item";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            decimal price;
            short pieces;
            // Pieces is parsed as short to match the SmallInt parameter, so "40000" is rejected
            // here rather than by the database.
            if (txtDescription.Text.Trim() == "" || !decimal.TryParse(txtPrice.Text, out price) || !short.TryParse(txtPieces.Text, out pieces))
            {
                MessageBox.Show("Enter a description, a price and the pieces.");
                return;
            }

            try
            {
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    SqlCommand dbCommand = dbConnection.CreateCommand();
                    // One price fills all three price columns. SCOPE_IDENTITY returns the ID
                    // generated by the insert in this batch, so a new row with ID 153 gets ItemID
                    // 153.
                    dbCommand.CommandText = "insert into Item ( CategoryID, Description, Price, PriceGroupPO, PriceGroupKids, Pieces, DisplayOrder, Tag, TaxRate, ImagePath, CreateDate, CreateEmpID, Active ) " +
                                            "values ( @CategoryID, @Description, @Price, @Price, @Price, @Pieces, @DisplayOrder, 'True', 0, '', @CreateDate, @CreateEmpID, 'True' ); " +
                                            "update Item set ItemID = ID where ID = SCOPE_IDENTITY();";
                    dbCommand.Parameters.Add("@CategoryID", SqlDbType.Int).Value = Convert.ToInt32(cboCategory.SelectedItem);
                    dbCommand.Parameters.Add("@Description", SqlDbType.NVarChar, 50).Value = txtDescription.Text.Trim();
                    dbCommand.Parameters.Add("@Price", SqlDbType.Money).Value = price;
                    dbCommand.Parameters.Add("@Pieces", SqlDbType.SmallInt).Value = pieces;
                    dbCommand.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt).Value = NewDisplayOrder;
                    // The creation time is the station's local clock.
                    dbCommand.Parameters.Add("@CreateDate", SqlDbType.DateTime).Value = DateTime.Now;
                    dbCommand.Parameters.Add("@CreateEmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    dbCommand.ExecuteNonQuery();
                }
                // This is reached only after both statements succeed. On an exception the error is
                // logged and shown, and the dialog stays open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgNewItemR : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
