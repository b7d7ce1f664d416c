/*
 * Edits one upcharge's description, price and extra pieces as strings. The caller sets the three
 * properties, either directly or through a constructor, and Load copies them into the text boxes.
 * OK validates the boxes, writes normalized values back into the properties and closes with
 * DialogResult.OK. Nothing is stored here: the caller reads the properties after ShowDialog
 * returns.
 */
using System;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Adds (Kinds 1), changes (Kinds 2) or deletes (Kinds 3) one upcharge. On delete the fields
    /// are shown read-only and OK confirms it. The caller writes the values.
    /// </summary>
    public partial class dlgChangeUpcharge : Form
    {
        /// <summary>
        /// Only the value 3 changes the form's behaviour here, and it must be set before the dialog
        /// is shown because Load reads it.
        /// </summary>
        public int Kinds { get; set; }
        public string UpchargeDescription { get; set; }
        public string UpchargePrice { get; set; }
        public string UpchargePieces { get; set; }

        /// <summary>
        /// 1 for an item option (ItemOption), 0 for an upcharge template.
        /// </summary>
        private int optionKinds = 0;

        /// <summary>
        /// Defaults for a new upcharge. The other constructors chain through this one, so
        /// InitializeComponent always runs before any value is copied in.
        /// </summary>
        public dlgChangeUpcharge()
        {
            InitializeComponent();
            UpchargeDescription = "";
            UpchargePrice = "0.00";
            UpchargePieces = "0";
        }

        public dlgChangeUpcharge(ItemUpcharge parUpcharge) : this()
        {
            UpchargeDescription = parUpcharge.Description;
            UpchargePrice = parUpcharge.Price;
            UpchargePieces = parUpcharge.ExtraPieces;
        }

        public dlgChangeUpcharge(ItemUpcharge parUpcharge, int parOptionKinds) : this(parUpcharge)
        {
            optionKinds = parOptionKinds;
        }

        private void dlgChangeUpcharge_Load(object sender, EventArgs e)
        {
            // optionKinds is 1 only when the two-argument constructor is given 1; every other
            // value keeps the "Upcharge" title.
            this.Text = optionKinds == 1 ? "Item Option" : "Upcharge";
            txtDescription.Text = UpchargeDescription;
            txtPrice.Text = UpchargePrice;
            txtPieces.Text = UpchargePieces;

            if (Kinds == 3)
            {
                txtDescription.ReadOnly = true;
                txtPrice.ReadOnly = true;
                txtPieces.ReadOnly = true;
                btnOK.Text = "Delete";
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal price;
            short pieces;
            // The check also runs for a delete, on the read-only values. Pieces must fit a short,
            // from -32768 to 32767, so "40000" is rejected and the dialog stays open.
            if (txtDescription.Text.Trim() == "" || !decimal.TryParse(txtPrice.Text.Trim(), out price) || !short.TryParse(txtPieces.Text.Trim(), out pieces))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a description and numbers for price and pieces.";
                dlg.ShowDialog();
                return;
            }

            UpchargeDescription = txtDescription.Text.Trim();
            // Normalizes the price text: "5" becomes "5.00" and "2.5" becomes "2.50".
            UpchargePrice = price.ToString("0.00");
            UpchargePieces = pieces.ToString();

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
