/*
 * Builds a one-field text dialog in code. The caller sets Description, calls ShowDialog and reads
 * Description back when the result is OK. Load copies Description into the box, with null becoming
 * empty, and selects the whole text so typing replaces it. OK trims the text and stores it; Cancel
 * closes without touching Description.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Edits the description of a ticket line. Description goes in and, on OK, comes back
    /// edited.
    /// </summary>
    public class dlgType : Form
    {
        public string Description { get; set; }

        private TextBox txtDescription;

        public dlgType()
        {
            Label lblDescription = new Label();
            lblDescription.Font = new Font("Arial", 14F, FontStyle.Bold);
            lblDescription.Location = new Point(12, 12);
            lblDescription.Size = new Size(400, 28);
            lblDescription.Text = "Description";

            txtDescription = new TextBox();
            txtDescription.Font = new Font("Arial", 16F);
            txtDescription.Location = new Point(12, 44);
            txtDescription.Size = new Size(400, 32);

            Button btnOK = new Button();
            btnOK.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnOK.Location = new Point(12, 92);
            btnOK.Size = new Size(195, 56);
            btnOK.Text = "OK";
            // OK uses a Click handler rather than a DialogResult on the button, so Description is
            // written before DialogResult is set and the form closes.
            btnOK.Click += new EventHandler(btnOK_Click);

            Button btnCancel = new Button();
            btnCancel.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnCancel.Location = new Point(217, 92);
            btnCancel.Size = new Size(195, 56);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(lblDescription);
            Controls.Add(txtDescription);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(424, 160);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Type";
            Load += new EventHandler(dlgType_Load);
        }

        private void dlgType_Load(object sender, EventArgs e)
        {
            txtDescription.Text = Description ?? "";
            txtDescription.SelectAll();
            txtDescription.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trim turns "  Shirt " into "Shirt". A box holding only spaces returns "" with an OK
            // result.
            Description = txtDescription.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
