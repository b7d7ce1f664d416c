/*
 * Lists open invoices due tomorrow and prints them as a receipt-style schedule. A connection
 * string is built from DBConnectionInfo in the constructor. On load, the control queries final,
 * unvoided, not-picked-up invoices whose due date falls between midnight tomorrow and midnight the
 * day after, joined to customer and optional rack rows, and rebuilds Reports from the result.
 * Printing turns Reports into fixed-width lines on the invoice printer, and the return button
 * navigates to MainScreen.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.View;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for MainScheTomorrow.xaml
    /// </summary>
    public partial class MainScheTomorrow : UserControl
    {
        /// <summary>
        /// Filled once in the constructor; a second call to setDBConnetionInfoString would
        /// duplicate every key.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// One collection for the control's lifetime, cleared and refilled on each load so change
        /// notifications reach any bound view.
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

        public MainScheTomorrow()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }


        private void setDBConnetionInfoString()
        {
            // The resulting string has the form "Password=...;User Id=...;Initial
            // Catalog=TalneNo;Data Source=host,port".
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime strToday, strTommorrow;
                SqlConnection myConn;
                DataSet ds;

                // Window is shifted one day: from midnight tomorrow up to midnight the day after,
                // both passed as date values so no culture-dependent parsing is needed.
                strToday = DateTime.Now.AddDays(1).Date;
                // BETWEEN is inclusive, so an invoice due exactly at midnight two days ahead is
                // also listed.
                strTommorrow = DateTime.Now.AddDays(2).Date;

                myConn = new SqlConnection(connectionString);

                // The left outer join keeps invoices without a rack row; the ON-clause filters act
                // as WHERE conditions for this inner join. Results are ordered by due time, then
                // invoice number.
                SqlCommand cmd = new SqlCommand("Select Invoice.*, Customer.*, Rack.RackNo From Invoice inner join Customer on (Invoice.customerID  = Customer.ID ) and (Invoice.FinalVersion='True') and (Invoice.Voided='False')  and ( Invoice.Duedate Between @dateFrom and @dateTo)  and ( Invoice.pickupDate is NULL ) left outer join Rack on ( Invoice.InvoiceNo = Rack.InvoiceNo )  order by duedate, invoiceno", myConn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dateFrom", strToday);
                cmd.Parameters.AddWithValue("@dateTo", strTommorrow);
                SqlDataAdapter daLocation = new SqlDataAdapter(cmd);

                ds = new DataSet();
                daLocation.Fill(ds);

                // Emptying first means a reload replaces the list instead of adding to it.
                this.reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate oneReport = new ReportTemplate();
                        // A database null RackNo becomes an empty string through Convert.ToString
                        // rather than throwing.
                        oneReport.Column01 = Convert.ToString(dr["RackNo"]);
                        oneReport.Column02 = Convert.ToString(dr["InvoiceNo"]);
                        oneReport.Column03 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        oneReport.Column04 = Convert.ToString(dr["Pieces"]);
                        // Formatted with a fixed decimal point, so an Amount of 7 prints as
                        // "$7.00"; a null Amount throws and the load ends in the catch block with
                        // the rows converted so far.
                        oneReport.Column05 = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Only the hour and AM/PM marker remain, since every row falls on the same
                        // day.
                        oneReport.Column06 = Convert.ToDateTime(dr["DueDate"]).ToString("h tt");
                        oneReport.Column11 = Convert.ToString(dr["PID"]);
                        this.reports.Add(oneReport);
                    }
                }

                myConn.Close();
            }
            catch (Exception err)
            {
                // Failures are written to the log file and shown in a message box; the control
                // stays open.
                GlobalModules.writeMessageToFile("MainScheduledToday-UserControl_Loaded() : " + err.Message.ToString());
                MessageBox.Show("MainScheduledToday-UserControl_Loaded() : " + err.Message.ToString());
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Hands this control to GlobalModules.JumpToWindow with MainScreen as the target.
            GlobalModules.JumpToWindow<MainScreen>(this);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string invoiceString = "";
            string invoiceDescString = "";
            string opHRString = "";

            // Header lines: the business name upper-cased after escClear, escCenter and
            // escBigCharOn, then phone, address and the time of printing.
            invoiceString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            invoiceString = invoiceString + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            invoiceString += "\n\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOn + "SCHEDULE FOR TOMORROW\n\n";

            // escClear here ends the big-character mode used for the title before the column
            // headings.
            invoiceString = invoiceString + RawPrinterHelper.escClear + " Inv No.      Customer            Due\n";
            invoiceString += "================================================\n";
            String sLine = "";

            for (int i = 0; i < this.reports.Count; i++)
            {
                sLine = " ";
                // Invoice number right-aligned in six places after a leading space; a longer
                // number is not truncated.
                sLine = sLine + reports[i].Column02.PadLeft(6) + "   ";

                // A name of 20 characters or more is cut to its first 20, keeping the due column
                // aligned.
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

            // The body, an empty description part and the cut section are joined with newlines
            // into one print job.
            String wholeInvoiceString = invoiceString + "\n" + invoiceDescString + "\n" + opHRString + "\n";

            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, wholeInvoiceString);
        }

    }
}
