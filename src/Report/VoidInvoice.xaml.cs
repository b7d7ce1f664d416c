/*
 * Lists voided invoices whose void date falls in a chosen date range and can print them as a raw
 * printer report. The two date pickers feed dtFrom and dtTo through their change handlers, and
 * each handler reruns getVoidInvoiceDataFromDB unless the range is reversed. The quick-range
 * buttons set both pickers and then query once more. The query joins Invoice to Customer, and each
 * row becomes a ReportTemplate in Reports; getEmployeeName looks up the voiding employee's name
 * for each row. Printing reads Reports and the stored range, so it shows whatever the last query
 * produced.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.View.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for VoidInvoice.xaml
    /// </summary>
    public partial class VoidInvoice : UserControl
    {
        /// <summary>
        /// Values above 900 send Return to ManagerR with the menu selection set to the excess, for
        /// example 905 opens selection 5.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Built once by appending in setDBConnetionInfoString, so it must start empty.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Range used by the query and the printout. Both stay DateTime.MinValue until a picker
        /// handler sets them.
        /// </summary>
        DateTime dtFrom, dtTo;

        /// <summary>
        /// Cleared and refilled on every query; btnPrint_Click reads it row by row.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public VoidInvoice()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Appends password, user, a fixed catalog and the server address with port. It builds on
        /// whatever is already in connectionString, so a second call would add the keys again.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }


        /// <summary>
        /// Setting dpFrom first gives dtFrom today while dtTo is still MinValue, so that handler
        /// skips the query. Setting dpTo then gives a zero-day range, and the query runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Setting each picker can already trigger a query through its handler. The explicit call
        /// runs it again, and reports is cleared first, so rows are not duplicated.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getVoidInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime currDate = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(currDate.Year, currDate.Month, 1);
            // DaysInMonth gives the last day, for example 29 for February 2024.
            dpTo.SelectedDate = new DateTime(currDate.Year, currDate.Month, DateTime.DaysInMonth(currDate.Year, currDate.Month));
            getVoidInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This depends on the dpFrom handler having already stored the new week start in
            // dtFrom when SelectedDate was set on the line above.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getVoidInvoiceDataFromDB();
        }

        /// <summary>
        /// If FromScreen is 900 or less and Options.Version is not 0, the button does nothing.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                ManagerR managerR = new ManagerR();
                managerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerR);
            }
            else if (Options.Version == 0)
            {
                ReportMain reportMain = new ReportMain(1);
                GlobalModules.JumpToWindow(this, reportMain);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            DateTime? date = dp.SelectedDate;
            // A cleared From picker falls back to today.
            if (date == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }

            // The query runs only when To is on or after From, and equal dates count as a valid
            // one-day range.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getVoidInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            DateTime? date = dp.SelectedDate;
            if (date == null)
            {
                // A cleared To picker becomes ten years ahead, which leaves the range effectively
                // open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getVoidInvoiceDataFromDB();
            }
        }

        private void getVoidInvoiceDataFromDB()
        {
            try
            {
                SqlConnection thisConnection = new SqlConnection(connectionString);
                // Only invoices flagged Voided with a matching customer row are returned, ordered
                // by invoice number.
                SqlCommand cmdSelect = new SqlCommand("select * from Invoice inner join Customer "
                                            + " on Invoice.Voided = 'True' and invoice.CustomerID = Customer.ID "
                                            + " and ( VoidDate Between @dtFrom and @dtTo)  "
                                            + " order by InvoiceNo ", thisConnection);
                cmdSelect.CommandType = CommandType.Text;
                cmdSelect.Parameters.Add("@dtFrom", SqlDbType.DateTime).Value = dtFrom;
                // One day is added so the whole end day is included. For example, a To date of
                // 3/15 gives an upper bound of 3/16 00:00. BETWEEN is inclusive, so a void stamped
                // exactly at that midnight also matches.
                cmdSelect.Parameters.Add("@dtTo", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(cmdSelect);
                DataSet voidSet = new DataSet();
                adapter.Fill(voidSet);

                // The list is cleared only after the fill succeeds, so a failed query leaves the
                // previous rows on screen.
                reports.Clear();
                if (voidSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in voidSet.Tables[0].Rows)
                    {
                        ReportTemplate reportTemplate = new ReportTemplate();

                        reportTemplate.Column01 = Convert.ToString(dtRow["InvoiceNo"]);
                        // Formats the name as " Last, First", with a leading space.
                        reportTemplate.Column02 = " " + Convert.ToString(dtRow["LastName"]) + ", " + Convert.ToString(dtRow["FirstName"]);
                        reportTemplate.Column03 = Convert.ToString(dtRow["Pieces"]);
                        // Invariant culture with two decimals, for example 12.5 becomes "$12.50"
                        // whatever the machine's locale.
                        reportTemplate.Column04 = "$" + Convert.ToDecimal(dtRow["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        reportTemplate.Column05 = Convert.ToString(dtRow["DropDate"]);
                        reportTemplate.Column06 = Convert.ToString(dtRow["VoidDate"]);
                        // A null void employee shows a blank name. Otherwise each row opens its
                        // own connection for the lookup.
                        if (dtRow["VoidEmpID"] == DBNull.Value)
                        {
                            reportTemplate.Column07 = "";
                        }
                        else
                        {
                            reportTemplate.Column07 = getEmployeeName(Convert.ToString(dtRow["VoidEmpID"]));
                        }

                        reports.Add(reportTemplate);
                    }
                }

                thisConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the Name of the first Employee row with that ID. It returns an empty string when
        /// none matches or the lookup throws, and the error is logged and shown first.
        /// </summary>
        private string getEmployeeName(string parEmpID)
        {
            string employeeName = "";
            try
            {
                SqlConnection thisConnection = new SqlConnection(connectionString);
                SqlCommand cmdSelect = new SqlCommand("select * from Employee Where ID = @empID", thisConnection);
                cmdSelect.CommandType = CommandType.Text;
                cmdSelect.Parameters.AddWithValue("@empID", parEmpID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmdSelect);
                DataSet voidSet = new DataSet();
                adapter.Fill(voidSet);


                if (voidSet.Tables[0].Rows.Count > 0)
                {
                    employeeName = Convert.ToString(voidSet.Tables[0].Rows[0]["Name"]);
                }
                thisConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }

            return employeeName;
        }

        /// <summary>
        /// Builds one printer string of escape codes and text: a title, the stored date range, a
        /// column header, one line per row in Reports, and a footer that feeds and cuts the paper.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string reportContents = "", data = "", footer = "";

            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* VOIDED INVOICES *\n\n";

            // Uses the range kept by the picker handlers, which already covers a cleared picker.
            reportContents += RawPrinterHelper.escClear + RawPrinterHelper.escRight + RawPrinterHelper.escDoubleWidth + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";

            reportContents += RawPrinterHelper.escClear + " Inv No.   Customer   Pcs   Amount  Drop Voided\n";
            reportContents += "================================================\n" ;

            string item = "";
            string[] arrStr;

            for (int i = 0; i < reports.Count; i++)
            {
                item = "";
                // PadLeft never truncates, so an invoice number longer than 6 characters pushes
                // the rest of the line right.
                item = item +reports[i].Column01.PadLeft(6) + " ";
                // The customer name is cut or padded to exactly 12 characters so the later columns
                // line up.
                if (reports[i].Column02.Length > 12)
                {
                    item = item + reports[i].Column02.Substring(0, 12) + " ";
                }
                else
                {
                    item = item + reports[i].Column02.PadRight(12) + " ";
                }
                
                // Pieces are right-aligned in 5 characters and the amount in 8. Longer values
                // widen the line instead of being cut.
                item = item + reports[i].Column03.PadLeft(5) + " ";
                item = item + reports[i].Column04.PadLeft(8) + " ";
                // Keeps only the first two parts of the date text, split at '/', '.' or '-', such as
                // month and day in a month/day/year short date.
                arrStr = reports[i].Column05.Split('/', '.', '-');
                // Both parts are joined with '/' and right-aligned in 5 characters.
                item = item + (arrStr[0] + "/" + arrStr[1]).PadLeft(5)+ " ";
                arrStr = reports[i].Column06.Split('/', '.', '-');
                item = item + (arrStr[0] + "/" + arrStr[1]).PadLeft(5);


                reportContents += item + "\n";
            }

            reportContents += "================================================\n\n";

            footer += "\n";
            footer += RawPrinterHelper.escCutPaperAfterFeed;
            footer += "\n";

            string reportString = reportContents + "\n" + data + "\n" + footer + "\n";

            // The whole report goes out in one call to the printer named in
            // SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, reportString);
        }
    }
}
