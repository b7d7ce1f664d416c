/*
 * A WPF screen that lists invoice activity for a chosen date-and-time range and can print that
 * list as receipt text. Two date pickers give the day part of the shared range fields dtFrom and
 * dtTo, and six hour/minute/second text boxes give the time part. Each picker or time change
 * rebuilds both fields and, when dtTo is not earlier than dtFrom, reruns one fetch that clears
 * Reports and fills it from two queries. The employee list is loaded once in the constructor and
 * is later used to turn employee IDs into first names. The print button lays the Reports rows out
 * in fixed-width text and sends it to the printer named in the settings.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for InvoiceHistory.xaml
    /// </summary>
    public partial class InvoiceHistory : UserControl
    {
        /// <summary>
        /// Filled once by setDBConnetionInfoString; the queries in this class open their
        /// connections with DBConnectionInfo.dbConnectionString instead.
        /// </summary>
        string connectionString = "";

        /// <summary>
        /// Cache of employees loaded in the constructor; getEmployeeName searches it, so names
        /// resolve only for IDs that were present when the control was created.
        /// </summary>
        List<Employee> employees = new List<Employee>();

        /// <summary>
        /// Read from SettingInfo once at construction, so a settings change made later does not
        /// reach this control's prints.
        /// </summary>
        string PrinterName = "";

        /// <summary>
        /// Set by the screen that opens this one; btnReturn_Click reads it and only navigates when
        /// it is above 900.
        /// </summary>
        public int FromScreen { get; set; }


        /// <summary>
        /// Shared range start: the date comes from dpFrom (or today when cleared) and the time from
        /// the From text boxes; every handler rebuilds it before fetching. Until a picker sets it,
        /// it holds the DateTime default in year 1.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;

        ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        public ObservableCollection<Invoice> Invoices
        {
            get { return invoices; }
            set { invoices = value; }
        }

        /// <summary>
        /// Rows shown by the grid and printed by btnPrint_Click; the fetch writes through the
        /// backing field, so a collection assigned through the setter is the one that gets filled.
        /// </summary>
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        /// <summary>
        /// InitializeComponent must run first so the named controls exist; the employees are loaded
        /// here, before Loaded sets the pickers and triggers the first fetch.
        /// </summary>
        public InvoiceHistory()
        {
            InitializeComponent();
            setDBConnetionInfoString();
            PrinterName = SettingInfo.InvoicePrinterName;
            getEmployeesFromDB();
        }


        /// <summary>
        /// Reads every Employee row into the employees list, keeping the ID as a short and only the
        /// first space-separated word of Name. Any exception, such as an ID above 32767 overflowing
        /// Convert.ToInt16, is logged and shown, and it stops the loop, leaving the rows already
        /// added.
        /// </summary>
        private void getEmployeesFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlDataAdapter da;
                da = new SqlDataAdapter(new SqlCommand("Select * From Employee", conn) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();
                da.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Employee aItem = new Employee();

                    aItem.ID = Convert.ToInt16(ds.Tables[0].Rows[i]["ID"]);

                    // Split(' ') on "Ann Lee" gives {"Ann","Lee"}, so "Ann" is stored; an empty
                    // name splits to {""} and is stored as "".
                    String[] tmpFullName = ds.Tables[0].Rows[i]["Name"].ToString().Split(' ');
                    aItem.Name = tmpFullName[0];

                    employees.Add(aItem);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a SQL Server connection string from the DBConnectionInfo parts by appending to
        /// the field, so it relies on the field starting empty and on being called once.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            // Data Source is written as host,port, which is the SqlClient form for a TCP port.
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Setting both pickers fires their SelectedDateChanged handlers. dpFrom goes first while
        /// dtTo is still in year 1, so the range is negative and nothing is fetched; setting dpTo
        /// then makes the range valid and runs the first fetch. If a picker already holds today, no
        /// event fires for it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }


        /// <summary>
        /// Clears reports and refills it from two queries over the same range. First come invoices
        /// with FinalVersion true and Voided false whose drop, deposit or pickup date falls in the
        /// range. Then come Income rows with Kinds = 11 paid in the range, marked with Column10 =
        /// "1". Any exception is logged and shown, leaving the rows added so far.
        /// </summary>
        private void getDropOffDataFromDBandGridDisplay()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Non-numeric time text makes Convert.ToInt16 throw, and values such as hour 24
                // make the DateTime constructor throw; here both go to the catch below.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));

                // Skips the queries while either field is still at its year-1 default. That value
                // is also below the range of SQL datetime, which AddWithValue maps a DateTime to.
                if ((dtFrom < new DateTime(2000, 1, 1)) || (dtTo < new DateTime(2000, 1, 1)))
                    return;

                SqlDataAdapter da;
                // The range conditions sit in the INNER JOIN's ON clause, so they filter rows just
                // as WHERE would. BETWEEN includes both ends, and the LEFT JOIN yields a null Name
                // when DropEmpID has no match, which Convert.ToString turns into "".
                SqlCommand cmd = new SqlCommand("Select Invoice.*, Customer.*, Employee.Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and (Invoice.FinalVersion='true') and (Invoice.Voided='False') and " +
                                                " (  DropDate Between @dtFrom and @dtTo or DepositDate Between @dtFrom and @dtTo or PickupDate Between @dtFrom and @dtTo) Left Join Employee On Invoice.DropEmpID = Employee.ID order by invoiceNo", conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dtTo", dtTo);
                da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                // Cleared before both queries, so the second query's rows are appended after the
                // first's rather than replacing them.
                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate aItem = new ReportTemplate();

                        aItem.Column01 = Convert.ToString(dr["InvoiceNo"]);
                        aItem.Column02 = Convert.ToString(dr["Pieces"]);

                        Decimal tmpDec = Convert.ToDecimal(dr["Amount"]);
                        // "C" formats using the current culture's currency symbol and decimals.
                        aItem.Column03 = tmpDec.ToString("C");

                        // M/d/yy keeps month and day without leading zeros and hh:mm tt gives a
                        // padded 12-hour time, so 14:07 shows as 02:07 PM. Convert.ToDateTime on a
                        // null DropDate throws, which ends the fetch through the catch.
                        aItem.Column04 = string.Format("{0:M/d/yy}", Convert.ToDateTime(dr["DropDate"])) + " " + 
                                         string.Format("{0:hh:mm tt}", Convert.ToDateTime(dr["DropDate"]));

                        aItem.Column05 = Convert.ToString(dr["Name"]);


                        // Convert.ToString turns a null DepositDate into "", while a set date
                        // becomes a culture date-time string of more than 10 characters.
                        aItem.Column06 = Convert.ToString(dr["DepositDate"]);
                        aItem.Column07 = Convert.ToString(dr["DepositEmp"]);

                        // The length test separates a missing date ("" has length 0) from a set
                        // one. Only with a date is the employee ID mapped to a first name;
                        // otherwise Column07 keeps the raw DepositEmp text.
                        if (aItem.Column06.Length > 10)
                        {
                            aItem.Column06 = string.Format("{0:M/d/yy}", Convert.ToDateTime(dr["DepositDate"])) + " " + 
                                             string.Format("{0:hh:mm tt}", Convert.ToDateTime(dr["DepositDate"]));

                            aItem.Column07 = getEmployeeName(aItem.Column07);
                        }

                        // Same null-versus-set test as the deposit columns, using PickupDate and
                        // PickupEmpID.
                        aItem.Column08 = Convert.ToString(dr["PickupDate"]);  
                        aItem.Column09 = Convert.ToString(dr["PickupEmpID"]);

                        if (aItem.Column08.Length > 10)
                        {
                            aItem.Column08 = string.Format("{0:M/d/yy}", Convert.ToDateTime(dr["PickupDate"])) + " " + 
                                             string.Format("{0:hh:mm tt}", Convert.ToDateTime(dr["PickupDate"]));

                            aItem.Column09 = getEmployeeName(aItem.Column09);
                        }

                        reports.Add(aItem);
                    }
                }

                // Rebuilt again from the same text boxes with the same guard, so dtFrom and dtTo
                // are unchanged between the two queries.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));

                if ((dtFrom < new DateTime(2000, 1, 1)) || (dtTo < new DateTime(2000, 1, 1)))
                    return;

                // InvNo and Amt aliases pick Invoice.InvoiceNo and Invoice.Amount out of the
                // combined Income.* and Invoice.* columns, where Income also has an InvoiceNo. The
                // Employee join again supplies the drop employee's Name.
                cmd = new SqlCommand("Select Income.*, Invoice.*, Invoice.InvoiceNo as InvNo, Invoice.Amount as Amt,  Employee.Name From Income Inner Join Invoice On Income.Kinds = 11 and PaidDate Between @dtFrom and @dtTo and Income.InvoiceNo = Invoice.InvoiceNo  LEft Join Employee On Employee.ID = Invoice.DropEmpID Order By InvNo", conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dtTo", dtTo);
                da = new SqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate aItem = new ReportTemplate();

                        aItem.Column01 = Convert.ToString(dr["InvNo"]);
                        aItem.Column02 = Convert.ToString(dr["Pieces"]);

                        Decimal tmpDec = Convert.ToDecimal(dr["Amt"]);
                        aItem.Column03 = tmpDec.ToString("C");

                        aItem.Column04 = string.Format("{0:M/d/yy}", Convert.ToDateTime(dr["DropDate"])) + " " +
                                         string.Format("{0:hh:mm tt}", Convert.ToDateTime(dr["DropDate"]));

                        aItem.Column05 = Convert.ToString(dr["Name"]);

                        // These rows have no deposit data, so the deposit columns are blank
                        // instead of null, which keeps the printing's Length and PadRight calls
                        // working.
                        aItem.Column06 = "";

                        aItem.Column07 = "";

                        // PaidDate and the EmpID column fill the pickup columns, so in print they
                        // appear under PickDate and PickEmp.
                        aItem.Column08 = Convert.ToString(dr["PaidDate"]);
                        aItem.Column09 = Convert.ToString(dr["EmpID"]);

                        if (aItem.Column08.Length > 10)
                        {
                            aItem.Column08 = string.Format("{0:M/d/yy}", Convert.ToDateTime(dr["PaidDate"])) + " " + 
                                             string.Format("{0:hh:mm tt}", Convert.ToDateTime(dr["PaidDate"]));

                            aItem.Column09 = getEmployeeName(aItem.Column09);
                        }

                        // Marks rows from the Income query. Rows from the first query leave
                        // Column10 at whatever ReportTemplate defaults to.
                        aItem.Column10 = "1";

                        reports.Add(aItem);
                    }
                }

                // Only this connection object is closed here; the Fill calls open and close it
                // themselves when it starts closed.
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message);
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the first word of the first cached employee whose ID equals parEmpID, or "" when
        /// the ID is empty or has no match.
        /// </summary>
        private string getEmployeeName(string parEmpID)
        {
            string tmpName = "";

            // Returns before the conversion, because Convert.ToInt16("") would throw.
            if (parEmpID == "") return tmpName;

            try
            {
                // The conversion runs inside the lambda once per employee. A non-numeric ID
                // therefore throws only when the list is non-empty, and is then shown in a message
                // box while "" is returned. With an empty list the result is "" with no error.
                List<Employee> employeeByID = employees.Where(employee => employee.ID == Convert.ToInt16(parEmpID)).ToList();

                if (employeeByID.Count > 0)
                {
                    // Names are already cut to their first word when loaded, so splitting again
                    // returns the same value.
                    String[] tmpFullName = employeeByID[0].Name.Split(' ');

                    tmpName = tmpFullName[0];
                }
                else
                {
                    tmpName = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return tmpName;
        }


        /// <summary>
        /// Takes the day part for dtFrom from the picker, or today when the selection is cleared,
        /// then rebuilds both fields from the time boxes. It fetches only when dtTo is not earlier
        /// than dtFrom.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? tmpDate = (sender as DatePicker).SelectedDate;

            if (tmpDate == null)
            {
                tmpDate = DateTime.Now.Date;
                dtFrom = tmpDate.Value;
            }
            else
            {
                dtFrom = tmpDate.Value;
            }

            // Parse errors return silently here, so an invalid time box just skips the refresh and
            // leaves the grid as it was.
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            // A zero-length range passes, so identical from and to times still query. For example,
            // a From time of 10:00 on a later day than To gives a negative span and no fetch.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same as dpFrom_SelectedDateChanged, with the picker value going into dtTo instead.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? tmpDate = (sender as DatePicker).SelectedDate;

            if (tmpDate == null)
            {
                tmpDate = DateTime.Now.Date;
                dtTo = tmpDate.Value;
            }
            else
            {
                dtTo = tmpDate.Value;
            }

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Navigates only when FromScreen is above 900, passing the remainder as the menu
        /// selection, so 903 gives MenuSelection 3. Any other value leaves this button doing
        /// nothing.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                Royal.ManagerR aItem = new Royal.ManagerR();
                aItem.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, aItem);
            }
        }

        /// <summary>
        /// Builds a single raw string of RawPrinterHelper escape codes and text: a centered title,
        /// the range, two header lines and a 48-character rule. Each report row then takes two
        /// lines, and the string ends with the closing rule and a cut-after-feed command. It prints
        /// reports as they stand and does not requery.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string printData = "";
            string tmpData = "";
            string lastData = "";

            printData = printData + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth  + " INVOICE HISTORY \n\n";
            // dtFrom and dtTo hold the picker dates, or today when a picker is cleared.
            printData = printData + RawPrinterHelper.escClear + RawPrinterHelper.escRight   + RawPrinterHelper.escDoubleWidth + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            // The two header lines match the two lines written for each row: drop data first, then
            // deposit and pickup/paid data indented.
            printData = printData + RawPrinterHelper.escClear + " Inv No.  Amount     DropDate   DropEmp\n";
            printData = printData + RawPrinterHelper.escClear + "     Dep.Date     Dep.Emp     PickDate   PickEmp" + "\n";
            printData = printData + "================================================" + "\n";

            string tmpData2 = "";

            for (int i = 0; i < reports.Count; i++)
            {
                tmpData2 = "";

                // PadLeft and PadRight only widen values and never cut them. A "123" invoice
                // number becomes "   123", but an amount such as "$1,234.56" is 9 characters, so
                // it overruns its 7 and pushes the later columns right.
                tmpData2 = reports[i].Column01.PadLeft(6) + "  ";
                tmpData2 = tmpData2 + reports[i].Column03.PadLeft(7) + "   ";
                tmpData2 = tmpData2 + reports[i].Column04.PadRight(18);
                // Names longer than 4 characters are cut to 4. The PadRight(4) after
                // Substring(0,4) adds nothing, so a long name takes 4 columns while a short one
                // takes 5.
                if (reports[i].Column05.Length > 4)
                {
                    tmpData2 = tmpData2 + reports[i].Column05.Substring(0, 4).PadRight(4);
                }
                else
                {
                    tmpData2 = tmpData2 + reports[i].Column05.PadRight(5);
                }
                tmpData2 = tmpData2 + "\n";
                tmpData2 = tmpData2 + "   ";
                // The three-space indent plus an 18-wide date matches the width used for DropDate
                // on the line above. An empty deposit date still takes its full 18 spaces.
                tmpData2 = tmpData2 + reports[i].Column06.PadRight(18);
                // Here a cut name is padded to 5, so both branches give the deposit employee 5
                // columns.
                if (reports[i].Column07.Length > 4)
                {
                    tmpData2 = tmpData2 + reports[i].Column07.Substring(0, 4).PadRight(5);
                }
                else
                {
                    tmpData2 = tmpData2 + reports[i].Column07.PadRight(5);
                }

                tmpData2 = tmpData2 + reports[i].Column08.PadRight(18);

                // This last field is cut to 4 characters but not padded, since the line ends right
                // after it.
                if (reports[i].Column09.Length > 4)
                {
                    tmpData2 = tmpData2 + reports[i].Column09.Substring(0, 4).PadRight(4);
                }
                else
                {
                    tmpData2 = tmpData2 + reports[i].Column09;
                }

                printData = printData + tmpData2 + "\n";
            }

            printData = printData + "================================================" + "\n";

            // The feed and cut come after the closing rule, so the paper is cut below the last
            // row.
            lastData = "\n" + RawPrinterHelper.escCutPaperAfterFeed;
            lastData = lastData + "\n";

            string finalData = printData + "\n" + tmpData + "\n" + lastData + "\n";
            RawPrinterHelper.PrintString(PrinterName, finalData);

        }

        /// <summary>
        /// Sets the pickers to the first and last day of the current month. Each picker change
        /// fires its handler and may already fetch; the explicit fetch below still refreshes when
        /// neither date changed and so no event fired.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime tmpDate = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(tmpDate.Year, tmpDate.Month, 1);
            dpTo.SelectedDate   = new DateTime(tmpDate.Year, tmpDate.Month, DateTime.DaysInMonth(tmpDate.Year, tmpDate.Month));

            // Clears Invoices; the rows on screen come from reports, which the fetch clears
            // itself.
            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Sets the range to January 1 through December 31 of the current year, then fetches as
        /// btnThisMonth_Click does.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Sets the week range from GlobalModules.FirstDayOfCurrentWeek. The order matters: setting
        /// dpFrom runs its handler, which updates dtFrom, and the end date is then computed from
        /// that dtFrom.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom plus 6 days gives a seven-day range. Its time part is replaced by the To time
            // boxes when dpTo's handler runs.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();

            getDropOffDataFromDBandGridDisplay();
        }

        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Clicking a time box selects its whole text, so typing replaces the value instead of
        /// inserting into it; the other five handlers below do the same for their boxes.
        /// </summary>
        private void txtFromHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromHour.SelectAll();
            txtFromHour.Focus();
        }

        private void txtFromMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromMin.SelectAll();
            txtFromMin.Focus();
        }

        private void txtFromSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromSec.SelectAll();
            txtFromSec.Focus();
        }

        private void txtToHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToHour.SelectAll();
            txtToHour.Focus();
        }

        private void txtToMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToMin.SelectAll();
            txtToMin.Focus();
        }

        private void txtToSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToSec.SelectAll();
            txtToSec.Focus();
        }

        /// <summary>
        /// Rebuilds the range when the From hour changes and fetches if it is valid. The five
        /// TextChanged handlers that follow repeat these same steps for the other time boxes.
        /// </summary>
        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire during InitializeComponent, before every named box has been
            // assigned, so the handler waits until all six exist.
            if ( (txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            // An empty box, which happens while a value is being retyped, would make
            // Convert.ToInt16 throw, so the handler returns quietly until all six boxes have text.
            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            // Unlike the picker handlers, these handlers do not clear Invoices; they only rerun
            // the fetch, which replaces the contents of reports.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, triggered by the From minute box.
        /// </summary>
        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, triggered by the From second box.
        /// </summary>
        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, triggered by the To hour box.
        /// </summary>
        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {

            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, triggered by the To minute box.
        /// </summary>
        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, triggered by the To second box.
        /// </summary>
        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if ((txtFromHour.Text == "") || (txtFromMin.Text == "") || (txtFromSec.Text == "") || (txtToHour.Text == "") || (txtToMin.Text == "") || (txtToSec.Text == ""))
                return;

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }
    }

    
}
