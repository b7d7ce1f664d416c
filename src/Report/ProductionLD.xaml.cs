/*
 * Shows and prints a list of invoices with an LD amount above zero whose drop date falls in a
 * range picked with two date pickers. Changing a picker, or pressing the year, month or week
 * button, reloads rows from SQL Server through getProductionLDDataFromDB. That method refills the
 * shared reports collection and the piece and amount totals. btnPrint_Click then reads the same
 * collection to build an ESC-coded receipt for the invoice printer. The connection string is built
 * once in the constructor and used by every load.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    /// <summary>
    /// ProductionLD.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProductionLD : UserControl
    {
        /// <summary>
        /// Start of the range, written only by dpFrom_SelectedDateChanged; btnThisWeek_Click reads
        /// it to compute the week's end.
        /// </summary>
        DateTime dtFrom;
        /// <summary>
        /// End of the range, written only by dpTo_SelectedDateChanged; until the first change it
        /// holds DateTime.MinValue, so the range check in dpFrom_SelectedDateChanged fails and
        /// skips that load.
        /// </summary>
        DateTime dtTo;

        int Page_GroupButtonID = -1;
        string connectionString = "";
        /// <summary>
        /// Cleared and refilled in place by each load, so anything bound to this instance sees the
        /// new rows through ObservableCollection notifications.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public ProductionLD()
        {
            InitializeComponent();
            // Must run before any load, because every query opens a connection with
            // connectionString.
            setDBConnetionInfoString();

        }

        /// <summary>
        /// Appends to the field rather than assigning it, so it relies on being called once, from
        /// the constructor, while the field is still empty.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=" + "TalneNo" + ";";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting both pickers fires their change handlers, which do the first load once dtTo
            // is no earlier than dtFrom.
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // Thirty days back keeps the time of day, but the query strips it with .Date, so the
            // range starts at midnight.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-30);
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            // Explicit load after both pickers are set; each picker change may also trigger its
            // own load first.
            getProductionLDDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            (dpFrom).SelectedDate = new DateTime(dtNow.Year, dtNow.Month, 1);
            (dpTo).SelectedDate = new DateTime(dtNow.Year, dtNow.Month, DateTime.DaysInMonth(dtNow.Year, dtNow.Month));
            // The end date is the last calendar day, for example 28 or 29 for February, taken from
            // DateTime.DaysInMonth.
            getProductionLDDataFromDB();
        }

        /// <summary>
        /// Setting dpFrom fires dpFrom_SelectedDateChanged, which updates dtFrom, so the end date
        /// becomes the week start plus six days.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            (dpFrom).SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            (dpTo).SelectedDate = dtFrom.AddDays(6);
            getProductionLDDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            ReportMain reportMain = new ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        /// <summary>
        /// A cleared picker falls back to today; the load runs only when the range is not reversed.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            if (dt == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = dt.Value;
            }

            // A negative span means From is after To, so no query runs and the previous rows stay
            // on screen.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionLDDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;
            if (dt == null)
            {
                // A cleared end picker becomes ten years ahead, which leaves the range open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = dt.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getProductionLDDataFromDB();

            }

        }

        private void getProductionLDDataFromDB()
        {
            try
            {
                decimal totalLD = 0;
                int totalLDPcs = 0;

                SqlConnection myConn = new SqlConnection(connectionString);
                // Matches invoices on the date range, customer, LDAmt above zero, FinalVersion
                // 'True' and Voided 'False', joins the drop employee, and orders by invoice
                // number.
                SqlCommand myComm = new SqlCommand("Select * From Invoice inner Join Customer On ( DropDate " +
                                                                 " between " +
                                                                 "@dateFrom" +
                                                                 " and " +
                                                                 "@dateTo" +
                                                                 " and " +
                                                                 " Invoice.CustomerID = Customer.ID " +
                                                                 " and Invoice.LDAmt > 0 " +
                                                                 " and Invoice.FinalVersion = 'True' " +
                                                                 " and Invoice.Voided = 'False' )" +
                                                                 " Join Employee On Invoice.DropEmpID = Employee.ID " +
                                               "order by Invoice.InvoiceNo "
                                                                 , myConn);
                // An empty From picker falls back to a fixed early date, so the range is open at
                // its start.
                myComm.Parameters.AddWithValue("@dateFrom", dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : new DateTime(1900, 1, 1));
                // One day is added so the whole last day is included: a To date of day D becomes
                // D+1 at midnight, and because BETWEEN is inclusive, rows at exactly that instant
                // also match.
                myComm.Parameters.AddWithValue("@dateTo", (dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value : dtTo).AddDays(1));

                myComm.CommandType = CommandType.Text;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(myComm);
                DataSet dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                // Clearing happens after Fill succeeds, so a failed query leaves the old rows; a
                // failure inside the loop leaves a partial list and the old totals.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate reportEntity = new ReportTemplate();

                        reportEntity.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        // Amounts are shown with a dollar sign and two decimals in invariant
                        // culture, for example 12.5 becomes "$12.50".
                        reportEntity.Column02 = "$" + Convert.ToDecimal(dr["LDAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                        reportEntity.Column03 = Convert.ToString(dr["LDPcs"]);
                        reportEntity.Column04 = Convert.ToDateTime(dr["DropDate"]).ToString("MM/dd/yyyy");
                        reportEntity.Column05 = Convert.ToDateTime(dr["DueDate"]).ToString("MM/dd/yyyy");
                        reportEntity.Column06 = Convert.ToString(dr["Name"]);
                        // Stored as " LastName, FirstName" with a leading space; the print layout
                        // measures this full string.
                        reportEntity.Column07 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        reportEntity.Column11 = Convert.ToString(dr["PID"]);

                        totalLD += Convert.ToDecimal(dr["LDAmt"]);
                        // Convert.ToInt16 throws on a null piece count or one above 32767; the
                        // catch below reports it and the totals are not updated.
                        totalLDPcs += Convert.ToInt16(dr["LDPcs"]);

                        reports.Add(reportEntity);
                    }

                }

                // Totals are written on every load, so an empty result shows zero.
                txtTotalPcs.Text = totalLDPcs.ToString();
                txtTotalAmt.Text = "$" + totalLD.ToString("0.00", CultureInfo.InvariantCulture);

                // Reached only on success; Fill opens and closes the connection itself when it
                // finds it closed.
                myConn.Close();
            }
            catch (Exception ex)
            {
                // Failures are both logged to file and shown to the user, prefixed with the class
                // and method name.
                GlobalModules.writeMessageToFile("ProductionLD-getProductionLDDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("ProductionLD-getProductionLDDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string PrintBill = "";
            string halfCutPaper = "";
            string PrinterName = "";

            // Header: store name centred and enlarged, then phone, then address.
            PrintBill = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City
                                   + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n\n";
            // The period uses the pickers' displayed text, so it prints exactly as shown on
            // screen.
            PrintBill = PrintBill + RawPrinterHelper.escClear + "Period: " + dpFrom.Text + " - " + dpTo.Text;

            PrintBill = PrintBill + "\n\n";
            PrintBill = PrintBill + RawPrinterHelper.escBigCharOn + " * Laundry Report *" + "\n\n";
            PrintBill = PrintBill + RawPrinterHelper.escClear + " Inv No.  Pcs  Drop   Due  CustomerName   " + "\n";
            PrintBill = PrintBill + "==========================================" + "\n";

            string detailLine = "";

            // Prints the rows currently loaded, not a fresh query, so it matches what the screen
            // shows.
            for (int index = 0; index < reports.Count; index++)
            {

                detailLine = "";
                detailLine = detailLine + reports[index].Column01.PadLeft(7) + " ";
                detailLine = detailLine + reports[index].Column03.PadLeft(4) + "  ";
                // Column04 is MM/dd/yyyy, so the first five characters give just month and day,
                // for example "03/07".
                detailLine = detailLine + reports[index].Column04.Substring(0, 5).PadLeft(5) + "  ";
                detailLine = detailLine + reports[index].Column05.Substring(0, 5).PadLeft(5) + "  ";

                // Names under 13 characters print as they are; PadLeft(5) only adds spaces when
                // the string is shorter than five.
                if (reports[index].Column07.Length < 13)
                {
                    detailLine = detailLine + reports[index].Column07.PadLeft(5) + " ";
                }
                else
                {
                    // Longer names are cut to 13 characters and padded to 20, for example "
                    // Washington, G" plus six spaces.
                    detailLine = detailLine + reports[index].Column07.Substring(0, 13).PadRight(20) + " ";
                }

                PrintBill = PrintBill + detailLine + "\n";
            }

            PrintBill = PrintBill + "==========================================" + "\n\n";

            halfCutPaper = halfCutPaper + "\n";
            // Feed and cut code sits between newlines so the cut comes after the last printed
            // line.
            halfCutPaper = halfCutPaper + RawPrinterHelper.escCutPaperAfterFeed;
            halfCutPaper = halfCutPaper + "\n";

            string ESC = PrintBill + "\n" + PrinterName + "\n" + halfCutPaper + "\n";
            // The whole receipt is sent as one raw string to the printer named in settings.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, ESC);
        }
    }
}
