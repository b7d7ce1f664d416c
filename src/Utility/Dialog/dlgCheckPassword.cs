/*
 * Builds its four controls in code, with Enter bound to OK and Escape to Cancel. On OK it looks up
 * the typed password among active employees. Kinds starts at -1 and changes only when an accepted
 * row is found, so callers should read it only after an OK result. A wrong password clears the box
 * and keeps the dialog open for another try.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Utility
{
    /// <summary>
    /// Asks for the password in front of the utility screens. It closes with OK for an active
    /// employee of owner level (EmpLevel 0) or of level 99, and Kinds then holds that level;
    /// any other password, or Cancel, closes it with Cancel.
    /// </summary>
    public class dlgCheckPassword : Form
    {
        public int Kinds { get; set; }

        private Label lblPassword = new Label();
        private TextBox txtPassword = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public dlgCheckPassword()
        {
            Text = "Password";
            Size = new Size(360, 200);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Font = new Font("Segoe UI", 12F);

            lblPassword.Text = "Password";
            lblPassword.SetBounds(12, 20, 100, 30);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.SetBounds(120, 18, 210, 30);
            btnOK.Text = "OK";
            btnOK.SetBounds(90, 90, 110, 44);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(220, 90, 110, 44);
            btnCancel.Click += btnCancel_Click;

            Controls.AddRange(new Control[] { lblPassword, txtPassword, btnOK, btnCancel });
            // Escape runs btnCancel_Click, which sets Cancel itself before closing.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // -1 matches neither accepted level, so it shows that no check has passed.
            Kinds = -1;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The password goes in as a parameter, not as part of the SQL text. Several
                    // active employees can share one password, so more than one row can come back.
                    SqlCommand cmd = new SqlCommand("Select EmpLevel From Employee where Active = 'True' and Password = @Password", conn);
                    cmd.Parameters.AddWithValue("@Password", txtPassword.Text);
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                // Rows are checked in the order returned, and the first with level 0 or 99 wins. A
                // matching employee of any other level is treated like a wrong password.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    int empLevel = Convert.ToInt32(row["EmpLevel"]);
                    if (empLevel == 0 || empLevel == 99)
                    {
                        Kinds = empLevel;
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }
                }
                // When nothing matches, the box is cleared and refocused with no message, and the
                // dialog stays open.
                txtPassword.Text = "";
                txtPassword.Focus();
            }
            catch (Exception ex)
            {
                // A database error is logged and shown, but the dialog stays open and Kinds is
                // unchanged.
                GlobalModules.writeMessageToFile("dlgCheckPassword-btnOK_Click() : " + ex.Message);
                MessageBox.Show("dlgCheckPassword-btnOK_Click() : " + ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
