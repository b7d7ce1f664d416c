using System;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Shown when a drop-off is finished: the change to give back and the charge balance, and
    /// where to go next. ButtonChoice 0 is done (back to the main screen), 1 a new drop-off,
    /// 2 pickup for the same customer.
    /// </summary>
    public partial class dlgDropReturn : Form
    {
        public string DisplayChange { get; set; }
        public string strChargeBalance { get; set; }
        public int ButtonChoice { get; set; }

        public dlgDropReturn()
        {
            InitializeComponent();
        }

        private void dlgDropReturn_Load(object sender, EventArgs e)
        {
            lblChange.Text = "CHANGE : " + DisplayChange;
            lblChargeBalance.Text = string.IsNullOrEmpty(strChargeBalance) ? "" : "CHARGE BALANCE : " + strChargeBalance;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            closeWithChoice(0);
        }

        private void btnNewDrop_Click(object sender, EventArgs e)
        {
            closeWithChoice(1);
        }

        private void btnPickup_Click(object sender, EventArgs e)
        {
            closeWithChoice(2);
        }

        private void closeWithChoice(int choice)
        {
            ButtonChoice = choice;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
