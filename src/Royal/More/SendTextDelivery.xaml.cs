/*
 * Lists today's delivery orders and hands their phone numbers to the text window. Loading runs one
 * query joining Invoice to Customer. It fills Reports with one ReportTemplate per invoice: name,
 * invoice number, due date and phone number in Column01 to Column04. It then shows the count. Send
 * Text gathers Column04 from every row, joins them through TextRecipients.JoinList and opens
 * SendText modally with that list.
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
    /// The delivery customers with text service whose orders are due today: final, not voided
    /// invoices with pieces still out. Send Text opens the text window addressed to them.
    /// </summary>
    public partial class SendTextDelivery : UserControl
    {
        public int FromScreen { get; set; }

        /// <summary>
        /// "MoreRoyal" when opened from that screen.
        /// </summary>
        public new string Parent { get; set; } = "";

        /// <summary>
        /// ObservableCollection raises change notifications, so anything bound to Reports sees rows
        /// as they are cleared and added.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
        }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public SendTextDelivery()
        {
            InitializeComponent();
        }

        private void SendTextDeliveryUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The due window is from today 00:00 up to but not including tomorrow 00:00. A
                    // due time of 5:00 PM today is in, and midnight tomorrow is out. Rows are per
                    // invoice, so a customer with two due invoices appears twice.
                    SqlCommand cmd = new SqlCommand("Select Customer.*, Invoice.InvoiceNo as DeliveryInvoiceNo, Invoice.DueDate as DeliveryDueDate From Invoice " +
                                                    "inner join Customer on Customer.ID = Invoice.CustomerID " +
                                                    "where Invoice.Voided = 'False' and Invoice.FinalVersion = 'True' and Invoice.RemainPieces > 0 and Invoice.DueDate >= @Today and Invoice.DueDate < @Tomorrow " +
                                                    "and Customer.Active = 'True' and Customer.Delivery = 'True' and Customer.TextService = 'True' order by Customer.LastName, Customer.FirstName, Invoice.InvoiceNo", conn);
                    cmd.Parameters.AddWithValue("@Today", DateTime.Today);
                    cmd.Parameters.AddWithValue("@Tomorrow", DateTime.Today.AddDays(1));
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                // Clearing before the refill keeps a second load of the screen from doubling the
                // rows.
                reports.Clear();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]),
                        Column02 = Convert.ToString(row["DeliveryInvoiceNo"]),
                        Column03 = Convert.ToDateTime(row["DeliveryDueDate"]).ToShortDateString(),
                        Column04 = TextRecipients.PhoneNumber(row)
                    });
                }
                // The count is of invoices, not of distinct customers.
                lblCount.Text = reports.Count.ToString() + " Invoices";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SendTextDelivery-getDeliveryDataFromDB() : " + ex.Message);
                // A failure in the query or in converting a row is logged and shown, and rows
                // added before it stay in the list.
                MessageBox.Show("SendTextDelivery-getDeliveryDataFromDB() : " + ex.Message);
            }
        }

        private void btnSendText_Click(object sender, RoutedEventArgs e)
        {
            List<string> numbers = new List<string>();
            // Numbers are taken in list order, one per invoice, so a customer with two due
            // invoices passes the same number twice to JoinList.
            foreach (ReportTemplate report in reports)
            {
                numbers.Add(report.Column04);
            }
            SendText sendText = new SendText();
            sendText.TxtBoxTo.Text = TextRecipients.JoinList(numbers);
            // ShowDialog blocks until the text window is closed.
            sendText.ShowDialog();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Always returns to MoreRoyal, whatever FromScreen or Parent hold.
            GlobalModules.JumpToWindow<Royal.More.MoreRoyal>(this);
        }
    }
}
