/*
 * Edits one item through text boxes and returns the results in string properties. The constructor
 * copies the item's fields into the properties, and Load puts them into the controls. OK writes
 * the checked and reformatted values back into the properties and closes with DialogResult OK. The
 * caller should read the properties only after OK; after Cancel they still hold the item's
 * original values.
 */
using System;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Edits one item: description, price of the price group shown, PO price, pieces, tax rate,
    /// picture file and tag. The caller writes the values to the Item table.
    /// </summary>
    public partial class dlgChangeItem : Form
    {
        public string ItemDescription { get; set; }
        public string ItemPrice { get; set; }
        public string ItemPOPrice { get; set; }
        public string ItemPieces { get; set; }
        public string ItemTax { get; set; }
        public string ItemImageSource { get; set; }
        public bool ItemTag { get; set; }

        public dlgChangeItem(Item parItem)
        {
            InitializeComponent();
            ItemDescription = parItem.Description;
            ItemPrice = parItem.Price;
            ItemPOPrice = parItem.PriceGroupPO;
            ItemPieces = parItem.Pieces;
            // The tax rate is stored as a string here because all the properties are strings.
            ItemTax = parItem.TaxRate.ToString();
            ItemImageSource = parItem.ImagePath;
            ItemTag = parItem.Tag;
        }

        private void dlgChangeItem_Load(object sender, EventArgs e)
        {
            txtDescription.Text = ItemDescription;
            txtPrice.Text = ItemPrice;
            txtPOPrice.Text = ItemPOPrice;
            txtPieces.Text = ItemPieces;
            txtTax.Text = ItemTax;
            txtImage.Text = ItemImageSource;
            chkTag.Checked = ItemTag;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal price, poPrice;
            short pieces;
            float tax;
            // Every field must parse except the image path, which may be blank. Pieces must fit in
            // a short, so "40000" is rejected.
            if (txtDescription.Text.Trim() == ""
                || !decimal.TryParse(txtPrice.Text.Trim(), out price)
                || !decimal.TryParse(txtPOPrice.Text.Trim(), out poPrice)
                || !short.TryParse(txtPieces.Text.Trim(), out pieces)
                || !float.TryParse(txtTax.Text.Trim(), out tax))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a description and numbers for price, pieces and tax.";
                dlg.ShowDialog();
                return;
            }

            ItemDescription = txtDescription.Text.Trim();
            // Prices are rewritten with two decimals, so "5" comes back as "5.00".
            ItemPrice = price.ToString("0.00");
            ItemPOPrice = poPrice.ToString("0.00");
            ItemPieces = pieces.ToString();
            ItemTax = tax.ToString();
            ItemImageSource = txtImage.Text.Trim();
            ItemTag = chkTag.Checked;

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
