using System;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Shows the customer's popup note and invoice note when a drop-off starts, with the visit
    /// count "X/Y" of a reward plan. ResetedVisitNo is this visit's number within the plan's
    /// cycle: X modulo Y, so the count starts again once the reward visit is reached.
    /// </summary>
    public partial class dlgPopupNote : Form
    {
        public string StrPopup { get; set; }
        public string StrInvoice { get; set; }
        public string StrVisitCount { get; set; }
        public int CustomerID { get; set; }
        public int ResetedVisitNo { get; set; }

        public dlgPopupNote()
        {
            InitializeComponent();
        }

        private void dlgPopupNote_Load(object sender, EventArgs e)
        {
            txtPopup.Text = StrPopup ?? "";
            txtInvoice.Text = StrInvoice ?? "";
            lblVisitCount.Text = string.IsNullOrEmpty(StrVisitCount) ? "" : "Visits : " + StrVisitCount;
            ResetedVisitNo = getVisitNo(StrVisitCount);
        }

        private static int getVisitNo(string visitCount)
        {
            if (string.IsNullOrEmpty(visitCount))
                return 0;

            string[] parts = visitCount.Split('/');
            int visit, cycle;
            if (!int.TryParse(parts[0], out visit))
                return 0;
            if (parts.Length > 1 && int.TryParse(parts[1], out cycle) && cycle > 0)
                return visit % cycle;
            return visit;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
