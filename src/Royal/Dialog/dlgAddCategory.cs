/*
 * Checks the typed description and tax rate, then writes the category with one INSERT ... SELECT
 * that works out the next display order in the same statement. Cancel needs no handler, because
 * its DialogResult closes the form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.SaleItemsFolder
{
    /// <summary>
    /// Adds one active sales category after the last one. Closes with OK once the row is written.
    /// </summary>
    public class dlgAddCategory : Form
    {
        private Label lblDescription;
        private TextBox txtDescription;
        private Label lblTaxRate;
        private TextBox txtTaxRate;
        private Label lblColorCode;
        private TextBox txtColorCode;
        private Button btnSave;
        private Button btnCancel;

        public dlgAddCategory()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.lblDescription = new Label() { Text = "Description", Font = font, Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(130, 30) };
            this.txtDescription = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 12), Size = new System.Drawing.Size(250, 30), MaxLength = 50 };
            this.lblTaxRate = new Label() { Text = "Tax Rate", Font = font, Location = new System.Drawing.Point(12, 55), Size = new System.Drawing.Size(130, 30) };
            this.txtTaxRate = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 52), Size = new System.Drawing.Size(250, 30), Text = "0" };
            this.lblColorCode = new Label() { Text = "Color", Font = font, Location = new System.Drawing.Point(12, 95), Size = new System.Drawing.Size(130, 30) };
            this.txtColorCode = new TextBox() { Font = font, Location = new System.Drawing.Point(150, 92), Size = new System.Drawing.Size(250, 30), MaxLength = 10, Text = "#FFFFFF" };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 140), Size = new System.Drawing.Size(190, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(210, 140), Size = new System.Drawing.Size(190, 50), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(414, 204);
            this.Controls.AddRange(new Control[] { lblDescription, txtDescription, lblTaxRate, txtTaxRate, lblColorCode, txtColorCode, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add Category";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            float taxRate;
            // A description of only spaces is rejected. The tax rate must parse as a float in the
            // current culture, but its range is not checked and the color text is not checked at
            // all.
            if (txtDescription.Text.Trim() == "" || !float.TryParse(txtTaxRate.Text, out taxRate))
            {
                MessageBox.Show("Enter a description and the tax rate.");
                return;
            }

            try
            {
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    SqlCommand dbCommand = dbConnection.CreateCommand();
                    // Without GROUP BY, the aggregate SELECT always yields exactly one row. An
                    // empty table gives isnull(null, 0) + 1 = 1, and a highest DisplayOrder of 7
                    // gives 8. Inactive categories count toward that maximum.
                    dbCommand.CommandText = "insert into SalesCategory ( Description, TaxRate, DisplayOrder, ColorCode, Active ) " +
                                            "select @Description, @TaxRate, isnull(max(DisplayOrder), 0) + 1, @ColorCode, 'True' from SalesCategory";
                    dbCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50).Value = txtDescription.Text.Trim();
                    dbCommand.Parameters.Add("@TaxRate", SqlDbType.Real).Value = taxRate;
                    dbCommand.Parameters.Add("@ColorCode", SqlDbType.VarChar, 10).Value = txtColorCode.Text.Trim();
                    dbCommand.ExecuteNonQuery();
                }
                // This is reached only after the insert succeeds. On an exception the dialog stays
                // open with the entered values.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAddCategory : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
