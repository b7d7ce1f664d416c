/*
 * Shows the drop-off invoices whose drop time falls in a chosen range, lists them with totals,
 * prints them as a receipt-printer report and opens a detail window for a row. The fields dtFrom
 * and dtTo are the shared state: the date pickers' handlers set their date part, and every handler
 * and the fetch method rebuild their time part from the six hour, minute and second boxes.
 * Loading, the date pickers, the period buttons and the time boxes all end in
 * getDropOffDataFromDBandGridDisplay. That method clears the invoices collection, queries SQL
 * Server, refills the collection and sets the total labels. Printing reads only that collection,
 * so it prints whatever the last fetch loaded.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Globalization;
using System.Collections.ObjectModel;

namespace MainModule.Report
{
    public partial class InvoiceDropoff : UserControl
    {
        #region Variables
        /// <summary>
        /// Range start. Before any picker handler assigns it, it holds DateTime.MinValue (year 1),
        /// which the fetch's year-2000 check rejects.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        /// <summary>
        /// Built once by setDBConnetionInfoString in the constructor, then reused for every fetch.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Running totals for the total labels, reset to zero at the start of each fetch.
        /// </summary>
        int intTotalPcs = 0;
        decimal decTotalAmount = 0;
        decimal decTotalDeposit = 0;
        /// <summary>
        /// Read once at construction, so a printer setting changed later is not seen by an open
        /// instance.
        /// </summary>
        private string PrinterName = "";
        /// <summary>
        /// Filled by the fetch and read by printing and the row-count label.
        /// </summary>
        private ObservableCollection<MainModule.Model.Invoice> invoices = new ObservableCollection<Model.Invoice>();
        #endregion

        #region Property Members
        /// <summary>
        /// Read only by btnReturn_Click, where values above 900 carry a menu selection.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Exposes the same collection the fetch fills; assigning a new one makes later fetches and
        /// prints use that object.
        /// </summary>
        public ObservableCollection<MainModule.Model.Invoice> Invoices
        {
            get { return invoices; }
            set
            {
                invoices = value;
            }
        }
        #endregion        

        public InvoiceDropoff()
        {
            // Must run first, because the later steps and every handler use controls created here.
            InitializeComponent();

            setDBConnetionInfoString();
            PrinterName = Common.SettingInfo.InvoicePrinterName;
        }

        #region SQL command
        private void setDBConnetionInfoString()
        {
            // The connection string is built once in the constructor from the shared connection
            // settings against the TalneNo catalog. Data Source takes the form
            // "address,port".
            connectionString = connectionString + "Password=" + Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + Common.DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + Common.DBConnectionInfo.ipAddress + "," + Common.DBConnectionInfo.portNo;            
        }        
        #endregion        

        private void setCalendarAsToday()
        {
            // Date has a time of midnight; the time boxes supply the actual time of day when the
            // range is rebuilt.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        #region Get records from database (table Invoice, Employee)
        /// <summary>
        /// Each time the control is loaded, the range is reset to today and reloaded, so a previous
        /// selection is not kept.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();            
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Rebuilds the list and totals for the current range. It clears the list, rebuilds dtFrom
        /// and dtTo from the time boxes, picks one of four query texts, fills a DataSet, then maps
        /// each row to a Model.Invoice while summing pieces, amount and deposits. Any failure is
        /// logged and shown in a message box.
        /// </summary>
        private void getDropOffDataFromDBandGridDisplay()
        {
            try
            {
                // Cleared before the query, so an exception partway through leaves only the rows
                // mapped so far in the list.
                invoices.Clear();
                string sqlQuery = "";
                SqlConnection DBCon = new SqlConnection(connectionString);

                // Keeps the date part of the field and swaps in the boxes' time. For example,
                // boxes 8, 30 and 0 give that day at 08:30:00. A non-numeric box makes Convert
                // throw, and an hour above 23 or a minute above 59 makes the constructor throw;
                // both reach the catch below.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));

                // Returns while either field still has no real date (DateTime.MinValue) or lies
                // before 2000.
                if (dtFrom < new DateTime(2000, 1, 1) || dtTo < new DateTime(2000, 1, 1)) { return; }

                // When checked, a left join on DropEmpID adds the drop-off employee's name and
                // keeps invoices with no matching employee, whose null Name later becomes "". It
                // also sorts by invoiceNo. When unchecked, Name is a constant empty column and
                // there is no ORDER BY, so the row order comes from the server.
                if (cbEmployee.IsChecked == true)
                {
                    if (Common.Options.RSeperateWFReport == 1)
                    {
                        // Filters sit in the join condition: final version only, not voided, and
                        // DropDate between the two parameters with both ends included.
                        sqlQuery = "Select Invoice.*, Customer.*, Employee.Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and  (Invoice.FinalVersion='true') and (Invoice.Voided='False') and DropDate Between @dtFrom and @dtTo Left Join Employee On Invoice.DropEmpID = Employee.ID order by invoiceNo";
                    }
                    else
                    {
                        sqlQuery = "Select Invoice.*, Customer.*, Employee.Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and  (Invoice.FinalVersion='true') and (Invoice.Voided='False') and DropDate Between @dtFrom and @dtTo Left Join Employee On Invoice.DropEmpID = Employee.ID order by invoiceNo";
                    }
                }
                else
                {
                    if (Common.Options.RSeperateWFReport == 1)
                    {
                        sqlQuery = "Select Invoice.*, Customer.*, '' as Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and  (Invoice.FinalVersion='true') and (Invoice.Voided='False') and DropDate Between @dtFrom and @dtTo ";
                    } else
                    {
                        sqlQuery = "Select Invoice.*, Customer.*, '' as Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and (Invoice.FinalVersion='true') and (Invoice.Voided='False') and DropDate Between @dtFrom and @dtTo ";
                    }
                }

                SqlCommand sqlDBCom = new SqlCommand(sqlQuery, DBCon);
                sqlDBCom.CommandType = CommandType.Text;
                // Dates travel as parameters, so the SQL text never contains formatted date
                // strings.
                sqlDBCom.Parameters.AddWithValue("@dtFrom", dtFrom);
                sqlDBCom.Parameters.AddWithValue("@dtTo", dtTo);
                SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlDBCom);

                DataSet ds = new DataSet();
                // Fill opens the connection itself if it is closed and closes it again afterwards.
                sqlAdapter.Fill(ds);                

                intTotalPcs = 0;
                decTotalAmount = 0;
                decTotalDeposit = 0;
                // With no rows, the totals stay at zero, and the labels below still get updated to
                // show zeros.
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        MainModule.Model.Invoice invoice = new Model.Invoice();
                        // Columns are looked up by name. When the joined tables share a column
                        // name, the adapter keeps the first one under that name and renames later
                        // ones by appending a number.
                        invoice.ID = Convert.ToInt32(dataRow["PID"]);
                        invoice.InvoiceNum = Convert.ToInt32(dataRow["InvoiceNo"]);
                        // Produces "Last, First". Convert.ToString turns DBNull into "", so a
                        // missing first name leaves "Last, ".
                        invoice.CustomerName = Convert.ToString(dataRow["LastName"]) + ", " + Convert.ToString(dataRow["FirstName"]);
                        invoice.PhoneNo = Convert.ToString(dataRow["PhoneArea"]) + " " + Convert.ToString(dataRow["PhoneMid"]) + " " + Convert.ToString(dataRow["PhoneLast"]);
                        invoice.Pieces = Convert.ToInt16(dataRow["Pieces"]);
                        // An Amount of 12.5 becomes "$12.50". The invariant culture fixes the
                        // decimal point regardless of machine settings.
                        invoice.Amount_STR = "$" + Convert.ToDecimal(dataRow["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Deposit is the sum of three columns. For example, cash 5, check 0 and
                        // credit 2.25 give "$7.25". A DBNull in any of them makes
                        // Convert.ToDecimal throw, which ends the whole load in the catch.
                        invoice.Deposit_STR = "$" + (Convert.ToDecimal(dataRow["DepositCash"]) + Convert.ToDecimal(dataRow["DepositCheck"])+ Convert.ToDecimal(dataRow["DepositCredit"])).ToString("0.00", CultureInfo.InvariantCulture);
                        invoice.Date1 = Convert.ToDateTime(dataRow["DropDate"]).ToString("MM/dd/yyyy");
                        invoice.EmployeeName = Convert.ToString(dataRow["Name"]);
                        invoice.DropDate = Convert.ToDateTime(dataRow["DropDate"]);
                        // DBNull and dates before 2000 both become DateTime.MinValue, the value
                        // Convert.ToDateTime(null) returns, so both mean no pickup yet.
                        if (dataRow["PickupDate"] != DBNull.Value)
                        {
                            invoice.PickupDate = Convert.ToDateTime(dataRow["PickupDate"]);
                            if (invoice.PickupDate < Convert.ToDateTime("1/1/2000") ) { invoice.PickupDate = Convert.ToDateTime(null);}
                        }
                        else
                        {
                            invoice.PickupDate = Convert.ToDateTime(null);
                        }

                        invoice.PaymentType = Convert.ToInt32(dataRow["PaymentType"]);
                        invoice.DepositType = Convert.ToInt32(dataRow["DepositType"]);
                        invoice.Amount = Convert.ToDecimal(dataRow["Amount"]);
                        invoice.Subtotal = Convert.ToDecimal(dataRow["Subtotal"]);
                        invoice.Discount = Convert.ToDecimal(dataRow["Discount"]);
                        invoice.Tax = Convert.ToDecimal(dataRow["Tax"]);
                        // Short time in the current culture, taken from the same DropDate column
                        // as Date1.
                        invoice.DropTime = Convert.ToDateTime(dataRow["DropDate"]).ToShortTimeString();
                        invoice.StrCom4 = Convert.ToString(dataRow["StrCom4"]).ToString();
                        invoice.GUID_ID = Guid.Parse(Convert.ToString(dataRow["ID"]));
                        // Unlike PickupEmpID, there is no DBNull check here, so a null drop
                        // employee throws.
                        invoice.DropEmpID = Convert.ToInt32(dataRow["DropEmpID"]);

                        if (dataRow["PickupEmpID"] != DBNull.Value)
                        {
                            invoice.PickupEmpID = Convert.ToInt32(dataRow["PickupEmpID"]);
                        }
                        else
                        {
                            // -1 marks an invoice that has no pickup employee.
                            invoice.PickupEmpID = -1;
                        }                        
                        invoices.Add(invoice);

                        // Totals are read again from the row rather than from the mapped invoice;
                        // the values are the same. A Pieces value above 32767 overflows Int16 and
                        // throws.
                        intTotalPcs = intTotalPcs + Convert.ToInt16(dataRow["Pieces"]);
                        decTotalAmount = decTotalAmount + Convert.ToDecimal(dataRow["Amount"]);
                        decTotalDeposit = decTotalDeposit + Convert.ToDecimal(dataRow["DepositCash"]) + Convert.ToDecimal(dataRow["DepositCheck"])+ Convert.ToDecimal(dataRow["DepositCredit"]);
                    }
                }

                lblPieces.Content = intTotalPcs.ToString();
                // "C" formats with the current culture's currency, while the per-row strings use
                // "$" and the invariant culture.
                lblAmount.Content = decTotalAmount.ToString("C");
                lblDeposit.Content = decTotalDeposit.ToString("C");
                // Count() is the LINQ extension and equals the number of rows mapped in this
                // fetch.
                lblNoInvoice.Content = invoices.Count();
                DBCon.Close();
            }
            catch (Exception ex)
            {
                // Logs first, then shows the same text in a blocking message box.
                MainModule.Common.GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Event Members        
        /// <summary>
        /// A cleared picker falls back to today at midnight. The range is then rebuilt with the
        /// time boxes and reloaded only when To is not earlier than From.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;            
            if (date == null) { dtFrom = DateTime.Now.Date; }
            else { dtFrom = (DateTime)date; }

            try
            {
                // A bad time box returns silently here, unlike the fetch, which shows a message.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            // For example, From at 10:00:00 and To at 09:00:00 on the same day give a negative
            // span, so the grid keeps its previous results. Equal times still reload.
            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Mirrors the From handler: it sets dtTo's date, rebuilds both ends and reloads only for a
        /// non-negative span.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null) { dtTo = DateTime.Now.Date; }
            else { dtTo = (DateTime)date; }

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }
            // Same ordering check as the From handler; an inverted range leaves the grid
            // unchanged.
            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        } 
        #endregion

        #region Click Members
        /// <summary>
        /// Only values above 900 navigate. For example, 903 opens ManagerR with MenuSelection 3;
        /// any other value leaves this screen in place.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (this.FromScreen > 900)
            {
                Royal.ManagerR ucManagerRUI = new Royal.ManagerR();
                ucManagerRUI.MenuSelection = this.FromScreen - 900;
                MainModule.Common.GlobalModules.JumpToWindow(this, ucManagerRUI);
            }
        }

        /// <summary>
        /// Builds one string of printer escape codes and fixed-width text from the loaded invoices
        /// and sends it raw to the invoice printer. The totals are recomputed from the collection,
        /// not taken from the labels.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            string strData_Header = "";
            string strData_Footer = "";

            // Heading block: clear, center and large text for the upper-cased business name, then
            // normal size for phone, address and the current time.
            strData =   Common.RawPrinterHelper.escClear +
                        Common.RawPrinterHelper.escCenter +
                        Common.RawPrinterHelper.escBigCharOn +
                        Common.BusinessInfo.BusinessName.ToUpper() + "\n" +

                        Common.RawPrinterHelper.escBigCharOff +
                        Common.BusinessInfo.PhoneNo + "\n" +

                        Common.RawPrinterHelper.escBigCharOff +
                        Common.BusinessInfo.Address + ", " +
                        Common.BusinessInfo.City + " " +
                        Common.BusinessInfo.State + " " +
                        Common.BusinessInfo.Zipcode + "\n" +

                        DateTime.Now.ToString(Common.GeneralFormat.dateTimeFormatStandard) + "\n\n";


            strData = strData + Common.RawPrinterHelper.escBigCharOn + " *** DROP OFF REPORT *** \n\n";

            // escClear resets the large-text mode turned on for the title before the column
            // heading.
            strData = strData + Common.RawPrinterHelper.escClear + "  Inv No.  Customer    Drop Date   Pcs   Amount \n";
            strData = strData + "================================================\n";

            string strAllInvoice = "";
            decimal totalAmount = 0, totalPcs = 0;
            // Each row has fixed widths: invoice number right-aligned in 6, two spaces, name in
            // 12, two spaces, date in 9 plus a space, pieces in 6 and amount in 10. PadLeft never
            // truncates, so a longer value pushes later columns right.
            for (int i = 0; i < invoices.Count; i++)
            {
                strAllInvoice = "";
                strAllInvoice = invoices[i].InvoiceNum.ToString().PadLeft(6) + "  ";

                // Names over 12 characters are cut to their first 12. Shorter names are
                // right-aligned, so "Lee, Amy" gets four leading spaces.
                if (invoices[i].CustomerName.Length > 12)
                {
                    strAllInvoice = strAllInvoice + invoices[i].CustomerName.Substring(0, 12) + "  ";
                }
                else
                {
                    strAllInvoice = strAllInvoice + invoices[i].CustomerName.PadLeft(12) + "  ";
                }

                // Culture-dependent; a 10-character date such as MM/dd/yyyy overruns the 9-wide
                // pad by one character.
                strAllInvoice = strAllInvoice + invoices[i].DropDate.ToShortDateString().PadLeft(9) + " ";
                strAllInvoice = strAllInvoice + invoices[i].Pieces.ToString().PadLeft(6);
                strAllInvoice = strAllInvoice + invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

                // totalPcs is decimal, so both totals use the same arithmetic; Pieces widens to it
                // without loss.
                totalPcs = totalPcs + invoices[i].Pieces;
                totalAmount = totalAmount + invoices[i].Amount;

                strData = strData + strAllInvoice + "\n";
            }
            strData += "================================================\n\n";
            // The totals use the same 6 and 10 pad widths as the rows, printed in double height.
            strData = strData + Common.RawPrinterHelper.escDoubleHeight + 
                                "                       Total :  " +
                                totalPcs.ToString().PadLeft(6) + totalAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

            strData_Footer += "\n";
            // The cut command is last, after the line feeds, so the paper is cut below the totals.
            strData_Footer += Common.RawPrinterHelper.escCutPaperAfterFeed;
            strData_Footer += "\n";

            string strPrintData = strData + "\n" +
                                  strData_Header + "\n" +
                                  strData_Footer + "\n";
            // The printer comes from the name read at construction.
            Common.RawPrinterHelper.PrintString(PrinterName, strPrintData);
        }
        #endregion        

        #region Button Click
        /// <summary>
        /// The range runs from the 1st to the month's last day; for a 29-day February, DaysInMonth
        /// gives 29. The fetch reads dtFrom and dtTo, not the pickers, so the new range applies
        /// only once the pickers' change handlers have copied it into those fields. The time boxes
        /// still set the time of day at each end.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime todayDT = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(todayDT.Year, todayDT.Month, 1);
            dpTo.SelectedDate = new DateTime(todayDT.Year, todayDT.Month, DateTime.DaysInMonth(todayDT.Year, todayDT.Month));
            
            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // The whole calendar year, with the same reliance on the picker handlers updating
            // dtFrom and dtTo.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            
            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {            
            dpFrom.SelectedDate = MainModule.Common.GlobalModules.FirstDayOfCurrentWeek();
            // Uses the dtFrom field, so the end is six days after the new start only if setting
            // dpFrom has already updated dtFrom through its handler. Otherwise it is six days
            // after the previous start.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion        

        #region Textbox
        /// <summary>
        /// Runs on release, after the press has placed the caret, so the whole value stays selected
        /// and typing replaces it.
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
        /// TextChanged can fire while InitializeComponent is still loading the XAML, before every
        /// box's field is assigned, so each box is checked for null first.
        /// </summary>
        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            // A box the user has just cleared is empty; returning here avoids a Convert failure
            // until a number is typed.
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            // Runs on every accepted keystroke, so typing "12" queries once at "1" and again at
            // "12".
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Same checks and reload as the hour handler; only the box being edited differs.
        /// </summary>
        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            // A From time later than To on the same day gives a negative span, so the list keeps
            // its previous results.
            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            getDropOffDataFromDBandGridDisplay();
        }

        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }

            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// The To boxes share the guards and reload rule of the From boxes.
        /// </summary>
        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// An out-of-range value such as 75 makes the DateTime constructor throw, and the handler
        /// returns without reloading.
        /// </summary>
        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Last of the six identical time-box handlers; any change to the reload rule must be made
        /// in all six.
        /// </summary>
        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null) { return; }
            if (txtFromMin == null) { return; }
            if (txtFromSec == null) { return; }
            if (txtToHour == null) { return; }
            if (txtToMin == null) { return; }
            if (txtToSec == null) { return; }
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") { return; }
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception) { return; }

            TimeSpan span = dtTo - dtFrom;
            if (span.TotalDays < 0) { return; }

            getDropOffDataFromDBandGridDisplay();
        }
        #endregion

        /// <summary>
        /// Finds the row under the pointer and opens a detail window for that invoice.
        /// </summary>
        private void grdInvoice_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {            
            #region Click the row and popup detail form
            if (grdInvoice.SelectedItems.Count == 0) { return; }
            DataGridRow row = null;
            // Walks up the visual tree from the clicked element until it reaches a DataGridRow. A
            // click on a header or on empty space finds none and returns.
            DependencyObject visual = VisualTreeHelper.GetParent(e.OriginalSource as FrameworkElement);
            while (row == null && visual != null)
            {
                row = visual as DataGridRow;
                visual = VisualTreeHelper.GetParent(visual);
            }
            if (row == null) { return; }
            
            int rowIndex = row.GetIndex();
            // The row index maps back to the grid's item, which is the Model.Invoice the fetch
            // created.
            MainModule.Model.Invoice selectedItem = (MainModule.Model.Invoice)(grdInvoice.Items[rowIndex]);
            InvoiceDetails invoiceDetails = new InvoiceDetails()
            {
                invoice = selectedItem,
                CustomerName = selectedItem.CustomerName,
                CustomerPhoneNo = selectedItem.PhoneNo,
                Left = Application.Current.MainWindow.Left + 480,
                Top = Application.Current.MainWindow.Top + 5
            };
            // Show is non-modal, so repeated double-clicks can open several detail windows, each
            // offset 480 right and 5 down from the main window.
            invoiceDetails.Show();
            #endregion             
        }
    }
}
