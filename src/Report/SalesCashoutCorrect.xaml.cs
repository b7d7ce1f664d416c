/*
 * Lists cashouts from the INCOME, INVOICE and EMPLOYEE tables for a date range and prints them as
 * a receipt headed Cashout Cancelled. The pickers' change handlers write dtFrom and dtTo. Those
 * pickers are set by hand or by the year, month and week buttons. Each reload queries the database
 * and rebuilds Reports in place. Printing formats whatever Reports holds, so it prints the last
 * loaded range. The connection string is built once in the constructor and reused by every query.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Collections.ObjectModel;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for SalesCashoutCorrect.xaml
    /// </summary>
    public partial class SalesCashoutCorrect : UserControl
    {
        /// <summary>
        /// Values above 900 make Return open the manager screen with the excess as its menu
        /// selection; see btnReturn_Click.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Bounds of the current query, written only by the picker change handlers; both start at
        /// DateTime.MinValue until the pickers are set.
        /// </summary>
        private DateTime dtFrom, dtTo;

        /// <summary>
        /// Cleared and refilled in place on every reload; the Reports setter swaps the instance
        /// that later reloads and printing use.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { this.reports = value; }
        }
        private String connectionString = "";
        public SalesCashoutCorrect()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Appends to the initially empty field, so it runs once, before any query; the catalog
        /// name is fixed while credentials and server address come from DBConnectionInfo.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=" + "TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        /// <summary>
        /// Setting dpFrom first finds dtTo still at MinValue, so its handler skips the query;
        /// setting dpTo to today then gives a zero-day span and loads today's rows.
        /// </summary>
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Assigning each picker can already trigger a reload through its change handler; the
        /// explicit call afterwards loads with both new bounds in place.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getUnpickupInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime current = System.DateTime.Now;
            dpFrom.SelectedDate = new DateTime(current.Year, current.Month, 1);
            // DaysInMonth gives the last day of the month, e.g. 29 for February in a leap year.
            dpTo.SelectedDate = new DateTime(current.Year, current.Month, System.DateTime.DaysInMonth(current.Year, current.Month));
            getUnpickupInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // The week end is taken from dtFrom, which the From picker's change handler has just
            // set, giving a seven-day span.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getUnpickupInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // E.g. FromScreen 905 opens the manager screen with menu selection 5; at 900 or below,
            // Return navigates only when Options.Version is 0, otherwise nothing happens.
            if (FromScreen > 900)
            {
                MainModule.Royal.ManagerR ui = new Royal.ManagerR();
                ui.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, ui);
            }
            else
            {
                if (Options.Version == 0)
                {
                    MainModule.View.Report.ReportMain ui = new View.Report.ReportMain(1);
                    GlobalModules.JumpToWindow(this, ui);
                }
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            // A cleared From picker falls back to today's date.
            if (!date.HasValue)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = date.Value;
            // Reverse ranges skip the query, leaving the previous rows shown.
            if ((dtTo - dtFrom).TotalDays >= 0)
                getUnpickupInvoiceDataFromDB();
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            // A cleared To picker makes the range open-ended, ten years from now.
            if (!date.HasValue)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = date.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
                getUnpickupInvoiceDataFromDB();
        }

        private void getUnpickupInvoiceDataFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                // Takes final-version invoices joined to their income rows and employees, limited
                // to Kinds 11 and ordered by payment time; AMT and PICKUPDATE name the invoice
                // columns because select * returns same-named columns from several tables.
                SqlCommand cmd = new SqlCommand(@"select *, INVOICE.AMOUNT as AMT, INVOICE.PICKUPDATE as PICKUPDATE from INCOME inner join INVOICE " +
                                                                " on INVOICE.INVOICENO = INCOME.INVOICENO and INVOICE.FinalVersion = 'true' " +
                                                                " and ( INCOME.PaidDate Between @dtFrom and @dtTo) " +
                                                                " inner join EMPLOYEE on EMPLOYEE.ID = INCOME.EmpID " +
                                                                " Where INCOME.Kinds = 11 " +
                                                                " order by INCOME.PaidDate ", conn) { CommandType = CommandType.Text };
                cmd.Parameters.Add("@dtFrom", SqlDbType.DateTime2).Value = dtFrom;
                // Adds a day so payments at any time on the To date count: a To date of the 15th
                // queries up to midnight starting the 16th, inclusive under BETWEEN.
                cmd.Parameters.Add("@dtTo", SqlDbType.DateTime2).Value = dtTo.AddDays(1);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                var dataSet = new DataSet();
                da.Fill(dataSet);

                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate item = new ReportTemplate();
                        String strWD = "";
                        // Rows with WFPcs above zero are marked W and show 0 pieces; others are
                        // marked D with their Pieces count.
                        if (Convert.ToInt16(dataRow["WFPcs"]) > 0)
                        {
                            strWD = "W";
                            item.Column04 = "0";
                        }
                        else
                        {
                            strWD = "D";
                            item.Column04 = Convert.ToString(dataRow["Pieces"]);
                        }
                        item.Column01 = Convert.ToString(dataRow["InvoiceNo"]);
                        item.Column03 = strWD;
                        // Currency formatting follows the current culture.
                        item.Column05 = Convert.ToDecimal(dataRow["AMT"]).ToString("C");
                        item.Column06 = (Convert.ToDecimal(dataRow["DepositCash"]) +
                                            Convert.ToDecimal(dataRow["DepositCheck"]) +
                                            Convert.ToDecimal(dataRow["DepositCredit"])).ToString("C");

                        // The picked column uses iStrCom2 when it is longer than eight characters,
                        // keeping the text before its first space; empty or shorter values fall
                        // back to the paid date.
                        if (Convert.ToString(dataRow["iStrCom2"]) == "")
                            item.Column07 = Convert.ToDateTime(dataRow["PaidDate"]).ToShortDateString();
                        else if (Convert.ToString(dataRow["iStrCom2"]).Length > 8)
                        {
                            string[] array = Convert.ToString(dataRow["iStrCom2"]).Split(' ');
                            item.Column07 = array[0];
                        }
                        else
                            item.Column07 = Convert.ToDateTime(dataRow["PaidDate"]).ToShortDateString();

                        // Holds date and time separated by a space; printing keeps only the part
                        // before the first space.
                        item.Column08 = Convert.ToDateTime(dataRow["PaidDate"]).ToShortDateString() + " " + Convert.ToDateTime(dataRow["PaidDate"]).ToShortTimeString(); //CorrectDate
                        item.Column09 = Convert.ToString(dataRow["Name"]).ToString();
                        reports.Add(item);
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged to file and shown; reports keeps whatever state it had reached
                // when the failure happened.
                GlobalModules.writeMessageToFile("VoidInvoice-getUnpickupInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("VoidInvoice-getUnpickupInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string messages = "";
            string messagesDel = "";
            string messagesFeed = "";

            try
            {
                messages = messages + "\n";
                // RawPrinterHelper escape codes reset formatting and set alignment and double
                // width before each header line.
                messages = messages + (RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* Cashout Cancelled *\n\n");
                // The printed range comes from dtFrom and dtTo, which hold the fallback dates when
                // a picker is cleared.
                messages = messages + (RawPrinterHelper.escClear + RawPrinterHelper.escRight + RawPrinterHelper.escDoubleWidth + dtFrom.ToShortDateString() + " - "
                                        + dtTo.ToShortDateString() + "\n");
                messages = messages + (RawPrinterHelper.escClear + "Inv No.  Pcs   Amount   Picked   Correct    Emp  \n");
                messages = messages + ("================================================\n");
                String message;
                // Each row prints invoice, pieces, amount, picked date, correct date and employee,
                // padded to line up under the column header; employee names are cut to four
                // characters.
                for (int i = 0; i < Reports.Count; i++)
                {
                    message = "";
                    message = message + (Reports[i].Column01.PadLeft(7) + " ");
                    message = message + (Reports[i].Column04.PadLeft(4) + " ");
                    message = message + (Reports[i].Column05.PadLeft(9) + " ");
                    message = message + (Reports[i].Column07.PadLeft(9) + " ");
                    string[] lineString = Reports[i].Column08.Split(' ');
                    message = message + lineString[0] + " ";
                    message = message + (Reports[i].Column09.Substring(0, Math.Min(4, Reports[i].Column09.Length)).PadLeft(5));
                    messages = messages + (message + "\n");
                }
                messages = messages + ("================================================\n\n");
                messagesFeed += "\n";
                // The paper cut code comes after the receipt, between blank feed lines.
                messagesFeed = messagesFeed + (RawPrinterHelper.escCutPaperAfterFeed);
                messagesFeed += "\n";
                string printString = messages + "\n" + messagesDel + "\n" + messagesFeed + "\n";
                // Sends the whole receipt as one raw string to the invoice printer; any error is
                // shown in full in a message box.
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, printString);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
    }
}
