/*
 * Collects a one-off item in a modal form. Load copies the starting Pieces and Quantity into the
 * boxes, and an on-screen keypad types into whichever numeric box has focus. OK checks the fields
 * in order. On the first problem it shows that message through dlgOK and keeps the form open;
 * otherwise it copies the values into the properties and closes with OK for the caller to read.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Enters a one-off item that has no item button: description, unit price, pieces per unit,
    /// quantity and service group (1 dry clean, 2 laundry, 3 alteration, 4 press only,
    /// 5 others).
    /// </summary>
    public partial class dlgTemporaryItem : Form
    {
        public string Description { get; set; }
        public decimal Price { get; set; }
        public int Pieces { get; set; }
        public int Quantity { get; set; }
        public int Group { get; set; }

        /// <summary>
        /// Defaults are set before Load runs, so a caller that changes Pieces or Quantity before
        /// showing the form sees its values in the boxes. A preset Group is not shown, because Load
        /// always checks dry clean.
        /// </summary>
        public dlgTemporaryItem()
        {
            InitializeComponent();
            Pieces = 1;
            Quantity = 1;
            Group = 1;
        }

        private void dlgTemporaryItem_Load(object sender, EventArgs e)
        {
            txtPieces.Text = Pieces.ToString();
            txtQuantity.Text = Quantity.ToString();
            rbDryClean.Checked = true;
            keypad.Target = txtPrice;
            txtDescription.Focus();
        }

        private void txtNumber_Enter(object sender, EventArgs e)
        {
            keypad.Target = (TextBox)sender;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal price;
            int pieces, quantity;
            string message = "";

            if (txtDescription.Text.Trim() == "")
                message = "Please enter a description.";
            else if (!decimal.TryParse(txtPrice.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out price))
                message = "Please enter a price.";
            else if (!int.TryParse(txtPieces.Text.Trim(), out pieces) || pieces < 1)
                message = "Please enter the pieces.";
            else if (!int.TryParse(txtQuantity.Text.Trim(), out quantity) || quantity < 1)
                message = "Please enter the quantity.";
            else
            {
                Description = txtDescription.Text.Trim();
                Price = price;
                Pieces = pieces;
                Quantity = quantity;
                // Radio buttons are tested in this order; if none is checked, Group falls through
                // to 5.
                if (rbDryClean.Checked)
                    Group = 1;
                else if (rbLaundry.Checked)
                    Group = 2;
                else if (rbAlteration.Checked)
                    Group = 3;
                else if (rbPressOnly.Checked)
                    Group = 4;
                else
                    Group = 5;

                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            dlgOK dlg = new dlgOK();
            dlg.StrInformation = message;
            dlg.ShowDialog();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
