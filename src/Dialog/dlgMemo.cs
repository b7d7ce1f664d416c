using System;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Takes a memo for the selected item (StrItemMemo) and one for the whole invoice
    /// (StrInvoiceMemo). Both start with what the caller set; OK returns what was typed.
    /// </summary>
    public partial class dlgMemo : Form
    {
        public string StrItemMemo { get; set; }
        public string StrInvoiceMemo { get; set; }

        public dlgMemo()
        {
            InitializeComponent();
        }

        private void dlgMemo_Load(object sender, EventArgs e)
        {
            txtItemMemo.Text = StrItemMemo ?? "";
            txtInvoiceMemo.Text = StrInvoiceMemo ?? "";
            txtItemMemo.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            StrItemMemo = txtItemMemo.Text.Trim();
            StrInvoiceMemo = txtInvoiceMemo.Text.Trim();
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
