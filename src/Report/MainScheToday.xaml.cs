/*
 * Lists today's open invoices on screen and prints them as a receipt-style schedule. The
 * constructor builds a SQL Server connection string from DBConnectionInfo. The Loaded handler then
 * queries invoices that are final, not voided and not picked up, due in today's window, with their
 * customer and any rack row, and refills Reports with one ReportTemplate per row. The print button
 * reads Reports as last loaded and sends fixed-width lines of invoice number, customer and due
 * hour to the invoice printer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using MainModule.Common;
using MainModule.Model;
using MainModule.View;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for MainScheToday.xaml
    /// </summary>
    public partial class MainScheToday : UserControl
    {

        /// <summary>
        /// Starts empty and is filled once by setDBConnetionInfoString; calling that method again
        /// would append every key a second time.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Kept as one instance: each load clears and refills it in place, and ObservableCollection
        /// raises change notifications for those edits.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get
            {
                return reports;
            }
            set
            {
                this.reports = value;
            }
        }

        public MainScheToday()
        {
            InitializeComponent();
            // Runs once per instance, after the field initialisers, so the string exists before
            // the Loaded event queries the database.
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            // Yields "Password=...;User Id=...;Initial Catalog=TalneNo;Data Source=host,port",
            // with the port after a comma as SqlClient expects.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string strToday, strTommorrow;
                SqlConnection myConn;
                DataSet ds;

                // Dates go to SQL as yyyyMMdd strings, which the server reads the same under any
                // language setting; both bounds are midnight, so BETWEEN covers all of today plus
                // exactly midnight tomorrow.
                strToday = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                strTommorrow = DateTime.Now.AddDays(1).ToString("yyyyMMdd", CultureInfo.InvariantCulture);

                myConn = new SqlConnection(connectionString);

                // The filters sit in the inner join's ON clause, which keeps the same rows a WHERE
                // would; the left outer join keeps invoices with no rack row, giving them a null
                // RackNo.
                SqlCommand cmd = new SqlCommand("Select Invoice.*, Customer.*, Rack.RackNo From Invoice inner join Customer on (Invoice.customerID  = Customer.ID ) and (Invoice.FinalVersion='True') and (Invoice.Voided='False')  and ( Invoice.Duedate Between @dateFrom and @dateTo)  and ( Invoice.pickupDate is NULL ) left outer join Rack on ( Invoice.InvoiceNo = Rack.InvoiceNo )  order by duedate, invoiceno", myConn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dateFrom", strToday);
                cmd.Parameters.AddWithValue("@dateTo", strTommorrow);
                SqlDataAdapter daLocation = new SqlDataAdapter(cmd);

                ds = new DataSet();
                // Fill opens and closes a closed connection by itself, so no explicit Open is
                // needed.
                daLocation.Fill(ds);

                // Cleared first so a reload does not duplicate rows; an exception while converting
                // a row leaves the rows added before it.
                this.reports.Clear();

                if (ds.Tables[0].Rows.Count>0)
                {
                    foreach(System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate oneReport = new ReportTemplate();
                        // Convert.ToString turns a database null into an empty string, so an
                        // invoice without a rack gets an empty Column01.
                        oneReport.Column01 = Convert.ToString(dr["RackNo"]);
                        oneReport.Column02 = Convert.ToString(dr["InvoiceNo"]);
                        oneReport.Column03 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        oneReport.Column04 = Convert.ToString(dr["Pieces"]);
                        // Invariant culture fixes the decimal point, so 12.5 becomes "$12.50"; a
                        // null Amount makes Convert.ToDecimal throw and sends the load to the
                        // catch block.
                        oneReport.Column05 = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Keeps only the hour and the current culture's AM/PM designator, e.g.
                        // 3:30 PM shows as "3 PM".
                        oneReport.Column06 = Convert.ToDateTime(dr["DueDate"]).ToString("h tt");
                        oneReport.Column11 = Convert.ToString(dr["PID"]);
                        this.reports.Add(oneReport);
                    }
                }

                myConn.Close();
            }
            catch (Exception err)
            {
                // Errors are logged and shown to the user, not rethrown.
                GlobalModules.writeMessageToFile("MainScheduledToday-UserControl_Loaded() : " + err.Message.ToString());
                MessageBox.Show("MainScheduledToday-UserControl_Loaded() : " + err.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string invoiceString = "";
            string invoiceDescString = "";
            string opHRString = "";

            // The header opens with escClear, escCenter and escBigCharOn, then the upper-cased
            // business name, phone, address line and print time.
            invoiceString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            invoiceString = invoiceString + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            invoiceString += "\n\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOn + "* SCHEDULE FOR TODAY *\n\n";

            invoiceString = invoiceString + RawPrinterHelper.escClear + " Inv No.      Customer            Due   \n";
            invoiceString += "================================================\n";
            String sLine = "";

            // Each line is one space, the invoice number right-aligned in 6, three spaces, the
            // name in 20, one space, then the due hour; a number longer than 6 is not cut and
            // shifts the later columns right.
            for (int i = 0; i < this.reports.Count; i++)
            {
                sLine = " ";
                sLine = sLine + reports[i].Column02.PadLeft(6) + "   ";

                // Shorter names are padded; longer ones keep only their first 20 characters, so "
                // Smith, Ann" gets 9 trailing spaces.
                if (reports[i].Column03.Length < 20)
                {
                    sLine = sLine + reports[i].Column03.PadRight(20) + " ";
                }
                else
                {
                    sLine = sLine + reports[i].Column03.Substring(0, 20).PadRight(20) + " ";
                }

                sLine += reports[i].Column06.PadLeft(3);

                invoiceString = invoiceString + sLine + "\n";
            }
            invoiceString += "================================================\n\n";
            opHRString += "\n";

            opHRString += RawPrinterHelper.escCutPaperAfterFeed;
            opHRString += "\n";

            String wholeInvoiceString = invoiceString + "\n" + invoiceDescString + "\n" + opHRString + "\n";

            // The whole job goes as one string to the printer named by
            // SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, wholeInvoiceString);
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainScreen>(this);
        }

    }
}
