/*
 * Edits one ticket line's description, quantity and price, with an on-screen keypad that types
 * into whichever number box last got focus. The three closing paths (a typed price, No Charge,
 * Price Later) all go through closeWithPrice, which checks the quantity and writes the results
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Changes the price, quantity or description of a ticket line. ChangePrice comes back as
    /// the new price ("0.00"), "NC" for no charge or "PL" for price later; it stays at
    /// OriginalPrice when no price was typed. boDescriptionChanged tells whether the
    /// description was edited; TotalQtyOnly carries the quantity.
    /// </summary>
    public partial class dlgChangePrice : Form
    {
        /// <summary>
        /// Returned unchanged as ChangePrice when OK is pressed with the price box empty.
        /// </summary>
        public string OriginalPrice { get; set; }
        public string TotalQty { get; set; }
        /// <summary>
        /// When this is 0 on load, it is parsed from TotalQty; if that parse also fails, the box
        /// shows "0" and a valid quantity must be typed before closing.
        /// </summary>
        public int TotalQtyOnly { get; set; }
        public string Description { get; set; }
        public string ChangePrice { get; set; }
        public bool boDescriptionChanged { get; set; }

        public dlgChangePrice()
        {
            InitializeComponent();
        }

        private void dlgChangePrice_Load(object sender, EventArgs e)
        {
            txtDescription.Text = Description ?? "";
            lblOriginalPrice.Text = "Price : " + OriginalPrice;
            if (TotalQtyOnly == 0)
            {
                int qty;
                if (int.TryParse(TotalQty, out qty))
                    TotalQtyOnly = qty;
            }
            txtQty.Text = TotalQtyOnly.ToString();
            txtPrice.Text = "";
            // The keypad starts on the price box; txtNumber_Enter moves it when either number box
            // is entered.
            keypad.Target = txtPrice;
            txtPrice.Focus();
        }

        private void txtNumber_Enter(object sender, EventArgs e)
        {
            keypad.Target = (TextBox)sender;
        }

        private void btnNoCharge_Click(object sender, EventArgs e)
        {
            closeWithPrice("NC");
        }

        private void btnPriceLater_Click(object sender, EventArgs e)
        {
            closeWithPrice("PL");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtPrice.Text.Trim() == "")
            {
                closeWithPrice(OriginalPrice);
                return;
            }

            decimal price;
            // NumberStyles.Number also accepts a thousands separator, so "1,250.5" is stored as
            // "1250.50".
            if (!decimal.TryParse(txtPrice.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out price))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a price.";
                dlg.ShowDialog();
                return;
            }
            closeWithPrice(price.ToString("0.00", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Every path, including "NC" and "PL", needs a whole quantity of at least 1; otherwise a
        /// message is shown and the dialog stays open with nothing written.
        /// </summary>
        private void closeWithPrice(string price)
        {
            int qty;
            if (!int.TryParse(txtQty.Text.Trim(), out qty) || qty < 1)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a quantity.";
                dlg.ShowDialog();
                return;
            }

            // A null Description counts as empty, and both sides are trimmed, so a change in
            // spaces alone does not count as an edit.
            boDescriptionChanged = txtDescription.Text.Trim() != (Description ?? "").Trim();
            Description = txtDescription.Text.Trim();
            TotalQtyOnly = qty;
            ChangePrice = price;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
