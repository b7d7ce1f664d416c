/*
 * Edits an alteration's description and price before it is added. The caller sets the public
 * properties, Load copies them into the controls, and OK validates the input and writes it back.
 * The properties change only on OK, so after Cancel or Escape they still hold the caller's values.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Lets staff change an alteration's description and price before it is added. Price comes
    /// back as text ("0.00" for no charge); FuturePrice and NoCharge tell which box was ticked.
    /// </summary>
    public class dlgAlterDesc : Form
    {
        public string Description { get; set; }
        public string Price { get; set; }
        public bool FuturePrice { get; set; }
        public bool NoCharge { get; set; }

        private TextBox txtDescription;
        private TextBox txtPrice;
        private CheckBox chkFuturePrice;
        private CheckBox chkNoCharge;
        /// <summary>
        /// Typing on the keypad goes into whatever box it targets; Load points it at the price box.
        /// </summary>
        private DialogKeypad keypad;

        public dlgAlterDesc()
        {
            Label lblDescription = new Label();
            lblDescription.Font = new Font("Arial", 14F, FontStyle.Bold);
            lblDescription.Location = new Point(12, 12);
            lblDescription.Size = new Size(300, 28);
            lblDescription.Text = "Description";

            txtDescription = new TextBox();
            txtDescription.Font = new Font("Arial", 14F);
            txtDescription.Location = new Point(12, 42);
            txtDescription.Size = new Size(300, 29);

            Label lblPrice = new Label();
            lblPrice.Font = new Font("Arial", 14F, FontStyle.Bold);
            lblPrice.Location = new Point(12, 88);
            lblPrice.Size = new Size(120, 28);
            lblPrice.Text = "Price";

            txtPrice = new TextBox();
            txtPrice.Font = new Font("Arial", 16F, FontStyle.Bold);
            txtPrice.Location = new Point(140, 84);
            txtPrice.Size = new Size(172, 32);
            txtPrice.TextAlign = HorizontalAlignment.Right;

            chkFuturePrice = new CheckBox();
            chkFuturePrice.Font = new Font("Arial", 14F, FontStyle.Bold);
            chkFuturePrice.Location = new Point(12, 132);
            chkFuturePrice.Size = new Size(300, 32);
            chkFuturePrice.Text = "Price Later";

            chkNoCharge = new CheckBox();
            chkNoCharge.Font = new Font("Arial", 14F, FontStyle.Bold);
            chkNoCharge.Location = new Point(12, 172);
            chkNoCharge.Size = new Size(300, 32);
            chkNoCharge.Text = "No Charge";

            keypad = new DialogKeypad();
            keypad.Location = new Point(330, 12);
            keypad.Size = new Size(270, 330);

            Button btnOK = new Button();
            btnOK.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnOK.Location = new Point(12, 286);
            btnOK.Size = new Size(145, 56);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);

            Button btnCancel = new Button();
            btnCancel.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnCancel.Location = new Point(167, 286);
            btnCancel.Size = new Size(145, 56);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(lblDescription);
            Controls.Add(txtDescription);
            Controls.Add(lblPrice);
            Controls.Add(txtPrice);
            Controls.Add(chkFuturePrice);
            Controls.Add(chkNoCharge);
            Controls.Add(keypad);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // The control box is off, so only these buttons and Escape close the form.
            CancelButton = btnCancel;
            ClientSize = new Size(615, 355);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Alteration";
            Load += new EventHandler(dlgAlterDesc_Load);
        }

        private void dlgAlterDesc_Load(object sender, EventArgs e)
        {
            txtDescription.Text = Description ?? "";
            txtPrice.Text = Price ?? "";
            chkFuturePrice.Checked = FuturePrice;
            chkNoCharge.Checked = NoCharge;
            // The keypad is pointed at the price box only here, so typing on it has no effect
            // until the form has loaded.
            keypad.Target = txtPrice;
            txtPrice.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal price = 0;
            // A price is required unless No Charge is ticked; ticking Price Later alone does not
            // skip the check. When No Charge is ticked, the box is ignored and price stays 0.
            if (!chkNoCharge.Checked && !decimal.TryParse(txtPrice.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out price))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a price.";
                dlg.ShowDialog();
                return;
            }

            // The description is trimmed but may be empty.
            Description = txtDescription.Text.Trim();
            FuturePrice = chkFuturePrice.Checked;
            NoCharge = chkNoCharge.Checked;
            // Always two decimals in invariant format: "12.5" becomes "12.50", "1,200" becomes
            // "1200.00", and No Charge becomes "0.00".
            Price = price.ToString("0.00", CultureInfo.InvariantCulture);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
