/*
 * Looks up one invoice by number in a form whose controls are built in code. The number comes
 * either from InvoiceNo, set before the form loads, or from the text box through the Search button
 * or Enter. getInvoice reads the final version's header, with the customer's name, and its active
 * items in a single two-statement query. It writes the header as three lines in a label and the
 * items as grid rows, formatting null dates and amounts as blanks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// Shows one invoice (its final version): customer, dates, amounts and items. Opened with
    /// InvoiceNo set it shows that invoice at once; otherwise an invoice number is typed in.
    /// </summary>
    public class dlgInvoiceDetails : Form
    {
        public string InvoiceNo { get; set; }

        private TextBox txtInvoiceNo = new TextBox();
        private Button btnSearch = new Button();
        private Label lblInvoice = new Label();
        private DataGridView grdItems = new DataGridView();
        private Button btnClose = new Button();

        public dlgInvoiceDetails()
        {
            Text = "Invoice Details";
            Size = new Size(720, 600);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 11F);

            txtInvoiceNo.SetBounds(12, 12, 160, 28);
            btnSearch.Text = "Search";
            btnSearch.SetBounds(182, 8, 110, 36);
            btnSearch.Click += btnSearch_Click;

            lblInvoice.SetBounds(12, 52, 680, 110);

            grdItems.SetBounds(12, 170, 680, 330);
            grdItems.ReadOnly = true;
            grdItems.AllowUserToAddRows = false;
            grdItems.RowHeadersVisible = false;
            grdItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdItems.Columns.Add("colItem", "Item");
            grdItems.Columns.Add("colPieces", "Pieces");
            grdItems.Columns.Add("colSubtotal", "Subtotal");
            grdItems.Columns.Add("colComment", "Comment");

            btnClose.Text = "Close";
            btnClose.SetBounds(572, 510, 120, 40);
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { txtInvoiceNo, btnSearch, lblInvoice, grdItems, btnClose });
            // Pressing Enter in the number box runs a search.
            AcceptButton = btnSearch;
            Load += dlgInvoiceDetails_Load;
        }

        private void dlgInvoiceDetails_Load(object sender, EventArgs e)
        {
            // With no preset number the form opens empty and waits for a search.
            if (!string.IsNullOrEmpty(InvoiceNo))
            {
                txtInvoiceNo.Text = InvoiceNo;
                getInvoice();
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The typed text replaces InvoiceNo, so getInvoice always works from the property.
            InvoiceNo = txtInvoiceNo.Text.Trim();
            getInvoice();
        }

        private void getInvoice()
        {
            // Clearing first means a bad number, a missing invoice or a failed query never leaves
            // the previous invoice on screen.
            lblInvoice.Text = "";
            grdItems.Rows.Clear();
            int invoiceNo;
            // Text that is not a whole number, such as an empty box or "A12", returns silently
            // with the label and grid left empty.
            if (!int.TryParse(InvoiceNo, out invoiceNo))
            {
                return;
            }
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // Two statements in one batch fill ds.Tables[0] with the header and
                    // ds.Tables[1] with the items in one round trip, both using the same
                    // @InvoiceNo. The left join keeps an invoice whose customer row is missing.
                    SqlCommand cmd = new SqlCommand("Select Invoice.*, Customer.FirstName, Customer.LastName From Invoice left join Customer on Customer.ID = Invoice.CustomerID where Invoice.InvoiceNo = @InvoiceNo and Invoice.FinalVersion = 'True';"
                        + " Select InvoiceItem.* From InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID where Invoice.InvoiceNo = @InvoiceNo and Invoice.FinalVersion = 'True' and InvoiceItem.Active = 'True' order by InvoiceItem.SerialNo", conn);
                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = invoiceNo;
                    // Fill opens and closes the connection itself, which is why there is no Open
                    // call here.
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                if (ds.Tables[0].Rows.Count == 0)
                {
                    lblInvoice.Text = "Cannot find the invoice " + InvoiceNo;
                    return;
                }
                // If more than one final version matches, only the first row is shown.
                DataRow invoice = ds.Tables[0].Rows[0];
                // Convert.ToString turns a null first or last name into an empty string, so an
                // invoice without a customer shows just its number. VOIDED is appended only when
                // Voided is non-null and true.
                lblInvoice.Text = "Invoice " + Convert.ToString(invoice["InvoiceNo"]) + "   " + Convert.ToString(invoice["FirstName"]) + " " + Convert.ToString(invoice["LastName"]) + "\n"
                    + "Drop : " + dateText(invoice["DropDate"]) + "   Due : " + dateText(invoice["DueDate"]) + "   Pickup : " + dateText(invoice["PickupDate"]) + "\n"
                    + "Pieces : " + Convert.ToString(invoice["Pieces"]) + "   Amount : " + moneyText(invoice["Amount"]) + "   Balance : " + moneyText(invoice["Balance"])
                    + (invoice["Voided"] != DBNull.Value && Convert.ToBoolean(invoice["Voided"]) ? "   VOIDED" : "");
                foreach (DataRow item in ds.Tables[1].Rows)
                {
                    // Items appear in SerialNo order, with the subtotal as a plain two-decimal
                    // number.
                    grdItems.Rows.Add(Convert.ToString(item["ItemDescription"]), Convert.ToString(item["Pieces"]), moneyText(item["Subtotal"]), Convert.ToString(item["Comment"]));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgInvoiceDetails-getInvoice() : " + ex.Message);
                MessageBox.Show("dlgInvoiceDetails-getInvoice() : " + ex.Message);
            }
        }

        private static string dateText(object value)
        {
            // A null date gives an empty cell rather than an error.
            return value == DBNull.Value ? "" : Convert.ToDateTime(value).ToShortDateString();
        }

        private static string moneyText(object value)
        {
            // Money is formatted as "0.00" without a currency sign; null gives an empty string.
            return value == DBNull.Value ? "" : Convert.ToDecimal(value).ToString("0.00");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
