/*
 * Lists unfinished invoices — final, unvoided, not picked up and with no active rack row — and
 * prints them as a fixed-width receipt. Two radio buttons choose the due-date window: rbToday
 * covers today, rbIncludingOld the last 30 days. Each handler stores its window in strToday and
 * strTomorrow as short date strings and calls fillGrid, which parses them back, queries the
 * invoices with their customer and drop-off employee, and refills Reports. Loading the control
 * checks rbToday, and printing reads whatever Reports currently holds.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.View;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for MainUnfinished.xaml
    /// </summary>
    public partial class MainUnfinished : UserControl
    {
        private string connectionString;
        /// <summary>
        /// Window start as a current-culture short date string; it has no time part, so it stands
        /// for midnight once parsed.
        /// </summary>
        private string strToday;
        /// <summary>
        /// Window end, always set to tomorrow's date, i.e. midnight tomorrow.
        /// </summary>
        private string strTomorrow;
        /// <summary>
        /// Created in the constructor before InitializeComponent, so fillGrid can clear and fill it
        /// even if a Checked handler fires during initialisation.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports;
      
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

        public MainUnfinished()
        {
            connectionString = "";

           
            // Only starting values; Loaded and both radio handlers recompute them from the current
            // clock, so a control left open past midnight uses the date at the time of the click.
            strToday = DateTime.Now.ToShortDateString();
            strTomorrow = DateTime.Now.AddDays(1).ToShortDateString();
            
            reports = new ObservableCollection<ReportTemplate>();
            InitializeComponent();
            // Runs once per instance on an empty connectionString, so each key appears once.
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            // Builds "Password=...;User Id=...;Initial Catalog=TalneNo;Data Source=host,port" from
            // DBConnectionInfo.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }



        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string invoiceString = "";
            string invoiceDescString = "";
            string opHRString = "";

            // Header: escClear, escCenter and escBigCharOn, then the upper-cased business name,
            // phone, address and print time.
            invoiceString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            invoiceString = invoiceString + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            invoiceString += "\n\n";
            invoiceString = invoiceString + RawPrinterHelper.escBigCharOn + "* UNFINISHED INVOICES *\n\n";

            invoiceString = invoiceString + RawPrinterHelper.escClear + " Inv No.      Customer            Due\n";
            invoiceString += "================================================\n";
            String sLine = "";

            // Layout per invoice: " " + number right-aligned in 6 + three spaces + name in 20 + "
            // " + due text, so invoice "1234" starts as "   1234   ".
            for (int i = 0; i < this.reports.Count; i++)
            {
                sLine = " ";
                sLine = sLine + reports[i].Column02.PadLeft(6) + "   ";

                // Names of 20 characters or more are truncated to 20 so the due text starts in the
                // same column on every line.
                if (reports[i].Column03.Length < 20)
                {
                    sLine = sLine + reports[i].Column03.PadRight(20) + " ";
                }
                else
                {
                    sLine = sLine + reports[i].Column03.Substring(0, 20).PadRight(20) + " ";
                }

                // In the 30-day view the due text also carries month, day and weekday, so those
                // lines run longer than in the today view.
                sLine += reports[i].Column06.PadLeft(3);

                invoiceString = invoiceString + sLine + "\n";
            }
            invoiceString += "================================================\n\n";
            opHRString += "\n";

            opHRString += RawPrinterHelper.escCutPaperAfterFeed;
            opHRString += "\n";

            String wholeInvoiceString = invoiceString + "\n" + invoiceDescString + "\n" + opHRString + "\n";

            // Sent as one raw string to the printer named in SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, wholeInvoiceString);
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainScreen>(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.strToday = DateTime.Now.ToShortDateString();
            this.strTomorrow = DateTime.Now.AddDays(1).ToShortDateString();

            // WPF raises Checked only when IsChecked changes to true; rbToday_Checked then resets
            // the window and fills the grid, and if rbToday is already checked no event fires and
            // nothing is refilled.
            rbToday.IsChecked = true;
        }

        private void rbToday_Checked(object sender, RoutedEventArgs e)
        {
            this.strToday = DateTime.Now.ToShortDateString();
            this.strTomorrow = DateTime.Now.AddDays(1).ToShortDateString();
            fillGrid();
        }

        private void rbIncludingOld_Checked(object sender, RoutedEventArgs e)
        {
            // Moves the start back 30 days to that day's midnight while the end stays at midnight
            // tomorrow, giving 31 days plus the closing midnight instant.
            this.strToday = DateTime.Now.AddDays(-30).ToShortDateString();
            this.strTomorrow = DateTime.Now.AddDays(1).ToShortDateString();
            fillGrid();
        }

        private void fillGrid()
        {
            try
            {
                SqlConnection myConn = new SqlConnection(connectionString);
                // The NOT IN subquery drops invoices that have any rack row with Active = 'True';
                // the inner join to Employee also drops invoices whose DropEmpID matches no
                // employee. Rows are sorted by due date only.
                SqlCommand cmd = new SqlCommand("Select * From Invoice inner join Customer " +
                                                                    "on ( invoice.CustomerID = Customer.ID " +
                                                                    "and Invoice.pickupDate is NULL " +
                                                                    "and Invoice.FinalVersion = 'True' " +
                                                                    "and Invoice.Voided='False' " +
                                                                    "and Duedate Between @dateFrom and @dateTo) " +
                                                                    "and InvoiceNo NOT IN (Select InvoiceNo From Rack where Invoice.InvoiceNo = Rack.InvoiceNo and Rack.Active = 'True') " +
                                                                    " inner join Employee on Invoice.DropEmpID = Employee.ID " +
                                                                    "Order by duedate ", myConn) { CommandType = CommandType.Text };
                // The strings were produced by ToShortDateString in the current culture and are
                // parsed with that same culture, so each parameter comes back as midnight of its
                // date.
                cmd.Parameters.AddWithValue("@dateFrom", DateTime.Parse(this.strToday, CultureInfo.CurrentCulture));
                cmd.Parameters.AddWithValue("@dateTo", DateTime.Parse(this.strTomorrow, CultureInfo.CurrentCulture));
                SqlDataAdapter daLocation = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                daLocation.Fill(ds);

                // Clearing first makes a radio switch replace the list rather than append to it.
                this.reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate oneReport = new ReportTemplate();
                        oneReport.Column02 = Convert.ToString(dr["InvoiceNo"]);
                        oneReport.Column03 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        oneReport.Column04 = Convert.ToString(dr["Pieces"]);
                        oneReport.Column05 = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // A single day needs only the hour; the wider window adds month/day and
                        // the upper-cased weekday abbreviation, e.g. "TUE", so rows from different
                        // days can be told apart.
                        if (this.rbToday.IsChecked == true)
                        {
                            oneReport.Column06 = Convert.ToDateTime(dr["DueDate"]).ToString("h tt");
                        }
                        else
                        {
                            oneReport.Column06 = Convert.ToDateTime(dr["DueDate"]).ToString("MM/dd ddd h tt").ToUpper();
                        }
                        
                        // Column07 takes the Name column from the joined row, used for the
                        // drop-off employee.
                        oneReport.Column07 = Convert.ToString(dr["Name"]);
                        oneReport.Column11 = Convert.ToString(dr["PID"]);
                        this.reports.Add(oneReport);
                    }
                }

                myConn.Close();
            }
            catch (Exception err)
            {
                // Any failure in the query or a row conversion is logged and shown; rows added
                // before it stay in Reports.
                GlobalModules.writeMessageToFile("Unfinished-UserControl_Loaded() : " + err.Message.ToString());
                MessageBox.Show("Unfinished-UserControl_Loaded() : " + err.Message.ToString());
            }
        }

    }
}
