/*
 * Builds a date range, a results grid and a count label in code. Compare runs one query that
 * returns each matching invoice with its own subtotal and the summed subtotal of its active items,
 * then adds to the grid only those that disagree. The range covers whole days at both ends, from
 * midnight of From to midnight after To. Each press clears the grid first, so it never keeps rows
 * from an earlier run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Compares each final, unvoided invoice dropped off in the chosen days with its items and
    /// lists those whose subtotal differs from the sum of their active items' subtotals.
    /// </summary>
    public class dlgCompare : Form
    {
        private DateTimePicker dtpFrom = new DateTimePicker();
        private DateTimePicker dtpTo = new DateTimePicker();
        private Button btnCompare = new Button();
        private DataGridView grdCompare = new DataGridView();
        private Label lblCount = new Label();
        private Button btnClose = new Button();

        public dlgCompare()
        {
            Text = "Compare Invoices and Items";
            Size = new Size(720, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 11F);

            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(12, 12, 140, 28);
            // The default range runs from one month back up to today.
            dtpFrom.Value = DateTime.Today.AddMonths(-1);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.SetBounds(170, 12, 140, 28);
            dtpTo.Value = DateTime.Today;
            btnCompare.Text = "Compare";
            btnCompare.SetBounds(330, 8, 120, 36);
            btnCompare.Click += btnCompare_Click;

            grdCompare.SetBounds(12, 52, 680, 400);
            grdCompare.ReadOnly = true;
            // With the blank new-row line turned off, Rows.Count counts only mismatch rows, which
            // the count label relies on.
            grdCompare.AllowUserToAddRows = false;
            grdCompare.RowHeadersVisible = false;
            grdCompare.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdCompare.Columns.Add("colInvoiceNo", "Invoice No");
            grdCompare.Columns.Add("colDropDate", "Drop Date");
            grdCompare.Columns.Add("colInvoice", "Invoice Subtotal");
            grdCompare.Columns.Add("colItems", "Items Subtotal");
            grdCompare.Columns.Add("colDifference", "Difference");

            lblCount.SetBounds(12, 466, 400, 30);
            btnClose.Text = "Close";
            btnClose.SetBounds(572, 460, 120, 40);
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { dtpFrom, dtpTo, btnCompare, grdCompare, lblCount, btnClose });
        }

        private void btnCompare_Click(object sender, EventArgs e)
        {
            try
            {
                grdCompare.Rows.Clear();
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The inner Sum skips inactive items. IsNull turns an invoice with no active
                    // items, or with no subtotal, into 0, so both sides compare as numbers. A NULL
                    // Voided counts as not voided.
                    SqlCommand cmd = new SqlCommand("Select Invoice.InvoiceNo, Invoice.DropDate, IsNull(Invoice.Subtotal, 0) as InvoiceSubtotal, "
                        + " IsNull((Select Sum(InvoiceItem.Subtotal) From InvoiceItem where InvoiceItem.InvoiceID = Invoice.ID and InvoiceItem.Active = 'True'), 0) as ItemsSubtotal "
                        + " From Invoice where Invoice.FinalVersion = 'True' and (Invoice.Voided is null or Invoice.Voided = 'False') "
                        + " and Invoice.DropDate >= @DateFrom and Invoice.DropDate < @DateTo order by Invoice.InvoiceNo", conn);
                    cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = dtpFrom.Value.Date;
                    // Adding a day makes To inclusive of its whole day while the query compares
                    // with "<". For example, To on the 31st gives DropDate before midnight on the
                    // 1st, so drops late on the 31st still count. If From is after To, no rows
                    // come back.
                    cmd.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = dtpTo.Value.Date.AddDays(1);
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    decimal invoiceSubtotal = Convert.ToDecimal(row["InvoiceSubtotal"]);
                    decimal itemsSubtotal = Convert.ToDecimal(row["ItemsSubtotal"]);
                    // The values are compared exactly as decimals. Example: an invoice of 25.00
                    // with items of 20.00 and 4.50 (24.50) is listed with a difference of 0.50.
                    // The difference is invoice minus items, so it is positive when the invoice is
                    // higher.
                    if (invoiceSubtotal != itemsSubtotal)
                    {
                        grdCompare.Rows.Add(Convert.ToString(row["InvoiceNo"]), Convert.ToDateTime(row["DropDate"]).ToShortDateString(),
                            invoiceSubtotal.ToString("0.00"), itemsSubtotal.ToString("0.00"), (invoiceSubtotal - itemsSubtotal).ToString("0.00"));
                    }
                }
                // Reads like "3 of 120 invoices differ": mismatches over all invoices the query
                // found.
                lblCount.Text = grdCompare.Rows.Count.ToString() + " of " + ds.Tables[0].Rows.Count.ToString() + " invoices differ";
            }
            catch (Exception ex)
            {
                // After an error the grid stays cleared, and the label keeps the text from the
                // last run.
                GlobalModules.writeMessageToFile("dlgCompare-btnCompare_Click() : " + ex.Message);
                MessageBox.Show("dlgCompare-btnCompare_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
