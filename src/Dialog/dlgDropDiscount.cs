using System;
using System.Globalization;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Discount for the ticket being dropped off. PercentOrAmount is 1 for percents
    /// (DiscountDC ... DiscountOT), one per group: dry clean, laundry, press only, alteration,
    /// others; Total 1 gives one percent, TotalAmt, to the whole invoice. PercentOrAmount 2 is
    /// dollars: TotalAmt is the amount to spread and DiscountDCAmt ... DiscountOTAmt are 1 for
    /// the groups it goes to. RemoveDiscount 1 asks to take the discount off.
    /// </summary>
    public partial class dlgDropDiscount : Form
    {
        public int PercentOrAmount { get; set; }
        public int RemoveDiscount { get; set; }
        public int Total { get; set; }
        public decimal TotalAmt { get; set; }
        public int DiscountDC { get; set; }
        public int DiscountLD { get; set; }
        public int DiscountPO { get; set; }
        public int DiscountAL { get; set; }
        public int DiscountOT { get; set; }
        public decimal DiscountDCAmt { get; set; }
        public decimal DiscountLDAmt { get; set; }
        public decimal DiscountPOAmt { get; set; }
        public decimal DiscountALAmt { get; set; }
        public decimal DiscountOTAmt { get; set; }

        public dlgDropDiscount()
        {
            InitializeComponent();
        }

        private void dlgDropDiscount_Load(object sender, EventArgs e)
        {
            rbPercent.Checked = true;
            keypad.Target = txtTotal;
        }

        private void txtNumber_Enter(object sender, EventArgs e)
        {
            keypad.Target = (TextBox)sender;
        }

        private static bool readValue(TextBox box, bool percent, out decimal value)
        {
            value = 0;
            if (box.Text.Trim() == "")
                return true;
            if (!decimal.TryParse(box.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value < 0)
                return false;
            if (percent && (value > 100 || value != decimal.Truncate(value)))
                return false;
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool percent = rbPercent.Checked;
            decimal total, dc, ld, po, al, ot;
            if (!readValue(txtTotal, percent, out total) || !readValue(txtDC, percent, out dc)
                || !readValue(txtLD, percent, out ld) || !readValue(txtPO, percent, out po)
                || !readValue(txtAL, percent, out al) || !readValue(txtOT, percent, out ot))
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = percent ? "Please enter whole percents from 0 to 100." : "Please enter amounts.";
                dlg.ShowDialog();
                return;
            }

            RemoveDiscount = 0;
            PercentOrAmount = percent ? 1 : 2;
            Total = chkTotal.Checked ? 1 : 0;
            TotalAmt = chkTotal.Checked ? total : 0;
            if (percent)
            {
                DiscountDC = (int)dc;
                DiscountLD = (int)ld;
                DiscountPO = (int)po;
                DiscountAL = (int)al;
                DiscountOT = (int)ot;
            }
            else
            {
                // The whole invoice spreads its amount over every group; otherwise the groups'
                // amounts add up to the amount spread over the groups given one.
                TotalAmt = chkTotal.Checked ? total : dc + ld + po + al + ot;
                DiscountDCAmt = chkTotal.Checked || dc > 0 ? 1 : 0;
                DiscountLDAmt = chkTotal.Checked || ld > 0 ? 1 : 0;
                DiscountPOAmt = chkTotal.Checked || po > 0 ? 1 : 0;
                DiscountALAmt = chkTotal.Checked || al > 0 ? 1 : 0;
                DiscountOTAmt = chkTotal.Checked || ot > 0 ? 1 : 0;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveDiscount = 1;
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
