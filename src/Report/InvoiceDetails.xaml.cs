/*
 * Shows one invoice's item lines in a window. Window_Loaded writes the header texts from the
 * invoice and the customer values the caller set before showing the window. It then calls
 * getInvoiceItemsFromDB, which fills Items from the final version's items and writes their total.
 * Nothing reads invoice, CustomerName or CustomerPhoneNo again after loading, so they must be set
 * before the window loads.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Report
{
    /// <summary>
    /// Pops up the lines of one invoice from a report or summary list. The caller hands over the
    /// invoice row it shows and the customer's name and phone; without an invoice the window
    /// stays empty.
    /// </summary>
    public partial class InvoiceDetails : Window
    {
        /// <summary>
        /// Read only on load; InvoiceNum is both the number shown and the key the item query
        /// matches on.
        /// </summary>
        public Invoice invoice { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhoneNo { get; set; }

        /// <summary>
        /// Exposes the same collection the query fills; a collection assigned through the setter is
        /// the one later loads clear and fill.
        /// </summary>
        public ObservableCollection<ReportTemplate> Items
        {
            get { return this.items; }
            set { this.items = value; }
        }
        private ObservableCollection<ReportTemplate> items = new ObservableCollection<ReportTemplate>();

        public InvoiceDetails()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (invoice == null)
            {
                return;
            }
            txtInvoiceNo.Text = "Invoice # " + invoice.InvoiceNum.ToString();
            txtCustomer.Text = CustomerName + "  " + CustomerPhoneNo;
            txtDates.Text = "In : " + invoice.Date1 + "   Out : " + invoice.Date2;
            // An empty or null RackNo leaves the rack text blank instead of showing a bare "Rack :
            // ".
            txtRackNo.Text = string.IsNullOrEmpty(invoice.RackNo) ? "" : "Rack : " + invoice.RackNo;
            getInvoiceItemsFromDB();
        }

        /// <summary>
        /// The item lines of the final version of the invoice, in the order they were entered.
        /// </summary>
        private void getInvoiceItemsFromDB()
        {
            try
            {
                decimal amount = 0;
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand cmd = new SqlCommand("Select InvoiceItem.* From InvoiceItem inner join Invoice on InvoiceItem.InvoiceID = Invoice.ID and Invoice.FinalVersion = 'True' "
                    + " where Invoice.InvoiceNo = @InvoiceNo Order by InvoiceItem.SerialNo", conn);
                cmd.CommandType = CommandType.Text;
                // Matches by invoice number, so the join's FinalVersion test keeps only items of
                // rows flagged final among the rows carrying that number.
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = invoice.InvoiceNum;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                conn.Close();

                // Cleared first so that a second load replaces the lines instead of appending
                // duplicates.
                items.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A NULL FinalPrice shows and counts as 0; e.g. lines of 12.50, NULL and 7.50
                    // give a total of 20.00, formatted as currency in the current culture.
                    decimal finalPrice = DBNull.Value.Equals(row["FinalPrice"]) ? 0 : Convert.ToDecimal(row["FinalPrice"]);
                    amount += finalPrice;
                    items.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["ItemDescription"]),
                        Column02 = Convert.ToString(row["Quantity"]),
                        Column03 = Convert.ToString(row["Pieces"]),
                        Column04 = finalPrice.ToString("C")
                    });
                }
                txtAmount.Text = "Total : " + amount.ToString("C");
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown, and the total text keeps whatever
                // it held before.
                GlobalModules.writeMessageToFile("InvoiceDetails-getInvoiceItemsFromDB() : " + ex.Message);
                MessageBox.Show("InvoiceDetails-getInvoiceItemsFromDB() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
