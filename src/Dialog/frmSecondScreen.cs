using System;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Customer-facing window on the second monitor: the business name and, while a customer is
    /// served, the amount (PriceText, shown when PriceVisuble is true). It stays open while the
    /// program runs and is found through Application.OpenForms["frmSecondScreen"].
    /// </summary>
    public partial class frmSecondScreen : Form
    {
        public string PriceText
        {
            get { return lblPrice.Text; }
            set { lblPrice.Text = value; }
        }

        public bool PriceVisuble
        {
            get { return lblPrice.Visible; }
            set { lblPrice.Visible = value; }
        }

        public frmSecondScreen()
        {
            InitializeComponent();
        }

        private void frmSecondScreen_Load(object sender, EventArgs e)
        {
            lblBusinessName.Text = BusinessInfo.BusinessName;
            lblAddress.Text = BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n" + BusinessInfo.PhoneNo;
            PriceText = "Total : ";
            PriceVisuble = false;
        }
    }
}
