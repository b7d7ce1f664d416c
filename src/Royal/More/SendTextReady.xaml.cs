/*
 * Shows the customers who want text messages and have an order waiting on a rack, and opens the
 * text window addressed to them. When the control loads, one query fills the Reports list with a
 * name, invoice, rack and phone number per row and shows the row count. Send Text reads the phone
 * numbers back out of that same list, so it sends to whoever the last load found. Return jumps
 * back to the MoreRoyal screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Marketing;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// The customers with text service whose orders are ready: final, not voided invoices with
    /// pieces still to pick up that hang on a rack. Send Text opens the text window addressed to
    /// them.
    /// </summary>
    public partial class SendTextReady : UserControl
    {
        public int FromScreen { get; set; }

        /// <summary>
        /// "MoreRoyal" when opened from that screen.
        /// </summary>
        public new string Parent { get; set; } = "";

        /// <summary>
        /// Each row gives name, invoice number, rack number and phone number in Column01 to
        /// Column04. Send Text takes its recipients from Column04.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
        }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public SendTextReady()
        {
            InitializeComponent();
        }

        private void SendTextReadyUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The inner join on Rack gives one result row per active rack row of an
                    // invoice. An invoice on two racks therefore shows twice and is counted twice.
                    // An invoice with no active rack row is left out.
                    SqlCommand cmd = new SqlCommand("Select Customer.*, Invoice.InvoiceNo as ReadyInvoiceNo, Rack.RackNo as ReadyRackNo From Invoice " +
                                                    "inner join Customer on Customer.ID = Invoice.CustomerID " +
                                                    "inner join Rack on Rack.InvoiceNo = Invoice.InvoiceNo and Rack.Active = 'True' " +
                                                    "where Invoice.Voided = 'False' and Invoice.FinalVersion = 'True' and Invoice.RemainPieces > 0 " +
                                                    "and Customer.Active = 'True' and Customer.TextService = 'True' order by Customer.LastName, Customer.FirstName, Invoice.InvoiceNo", conn);
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                // The list is cleared before it is refilled, so loading again does not add
                // duplicates. Because the query runs before this step, a failed query leaves the
                // previous rows in place.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]),
                        Column02 = Convert.ToString(row["ReadyInvoiceNo"]),
                        Column03 = Convert.ToString(row["ReadyRackNo"]),
                        Column04 = TextRecipients.PhoneNumber(row)
                    });
                }
                // This counts rows, not distinct invoices or customers.
                lblCount.Text = reports.Count.ToString() + " Invoices";
            }
            catch (Exception ex)
            {
                // An error in the query or in a row conversion is logged and shown. Rows added
                // before the error stay in the list, and the count label is not updated.
                GlobalModules.writeMessageToFile("SendTextReady-getReadyDataFromDB() : " + ex.Message);
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ex.Message);
            }
        }

        private void btnSendText_Click(object sender, RoutedEventArgs e)
        {
            // A customer with several ready invoices adds the same number once per row. Whatever
            // JoinList does with repeats decides what ends up in the To line.
            List<string> numbers = new List<string>();
            foreach (ReportTemplate report in reports)
            {
                numbers.Add(report.Column04);
            }
            SendText sendText = new SendText();
            // Only the To box is filled here. The message text is typed in the SendText dialog,
            // which runs modally.
            sendText.TxtBoxTo.Text = TextRecipients.JoinList(numbers);
            sendText.ShowDialog();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<Royal.More.MoreRoyal>(this);
        }
    }
}
