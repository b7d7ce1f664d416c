/*
 * Shrinks the database that the connection string opens to release unused file space. The command
 * runs when the user presses Shrink. The outcome, either "Done." or the error text, is written
 * into the label and the form stays open.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// Shrinks the program's database (the one the connection opens) to free unused space.
    /// </summary>
    public class dlgShrinkDB : Form
    {
        private Label lblInfo;
        private Button btnShrink;
        private Button btnClose;

        public dlgShrinkDB()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.lblInfo = new Label() { Text = "Shrink the database files?", Font = font, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(390, 60), TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.btnShrink = new Button() { Text = "Shrink", Font = font, Location = new System.Drawing.Point(12, 84), Size = new System.Drawing.Size(190, 50) };
            this.btnClose = new Button() { Text = "Close", Font = font, Location = new System.Drawing.Point(212, 84), Size = new System.Drawing.Size(190, 50), DialogResult = DialogResult.Cancel };
            this.btnShrink.Click += new EventHandler(this.btnShrink_Click);
            this.ClientSize = new System.Drawing.Size(414, 148);
            this.Controls.AddRange(new Control[] { lblInfo, btnShrink, btnClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Shrink Database";
        }

        private void btnShrink_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    // The 0 argument means the current database. CommandTimeout 0 removes the time
                    // limit because shrinking can take long. The call runs on the UI thread, so
                    // the window does not respond until it finishes.
                    SqlCommand dbCommand = new SqlCommand("DBCC SHRINKDATABASE (0)", dbConnection) { CommandTimeout = 0 };
                    dbCommand.ExecuteNonQuery();
                }
                lblInfo.Text = "Done.";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgShrinkDB : " + ex.Message.ToString());
                lblInfo.Text = ex.Message.ToString();
            }
            finally
            {
                // Restores the cursor on both success and failure.
                this.Cursor = Cursors.Default;
            }
        }
    }
}
