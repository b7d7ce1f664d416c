/*
 * Shows MyQuestion and closes with Yes or No. The question is copied into the label only on Load,
 * so it must be set before the form is shown.
 */
using System;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Asks MyQuestion; closes with DialogResult Yes or No.
    /// </summary>
    public partial class dlgYesNo : Form
    {
        public string MyQuestion { get; set; }

        public dlgYesNo()
        {
            InitializeComponent();
        }

        private void dlgYesNo_Load(object sender, EventArgs e)
        {
            lblQuestion.Text = MyQuestion;
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            // Set before Close so ShowDialog returns Yes instead of Cancel.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }
    }
}
