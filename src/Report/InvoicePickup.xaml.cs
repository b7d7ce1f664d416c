/*
 * Shows the invoices picked up within a chosen date-and-time range, with their count and total
 * amount, and prints them as a text report on a receipt printer. The two date pickers and six
 * hour/minute/second text boxes all feed the shared dtFrom and dtTo fields. Every change handler
 * rebuilds both bounds from those fields plus the time boxes, then queries only when the range is
 * not reversed. The query refills the Invoices collection and the two summary labels. The print
 * button formats whatever that collection holds at the moment into fixed-width rows framed by ESC
 * control codes.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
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
    /// InvoicePickup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InvoicePickup : UserControl
    {
        #region Private Property

        /// <summary>
        /// Starts empty so that setDBConnetionInfoString, called once from the constructor, can
        /// append its parts to it.
        /// </summary>
        private string connectionString = "";   // DB 연결 문자열변수
        /// <summary>
        /// Date of the lower bound, kept by the date picker handlers; the query code replaces only
        /// its time part. Until a date is chosen it holds DateTime.MinValue.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Running sum of the Amount column for the last query, shown in lblAmount.
        /// </summary>
        private decimal decTotalAmount;
        /// <summary>
        /// Copied from SettingInfo when the control is built, so a later change to that setting is
        /// not seen by this instance.
        /// </summary>
        private string PrinterName = "";

        #endregion

        #region Public Property

        /// <summary>
        /// Screen code of the caller; btnReturn_Click treats values above 900 as a manager menu
        /// number offset by 900.
        /// </summary>
        public int FromScreen { get; set; }

        #endregion
        #region For Pagination
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        /// <summary>
        /// Exposes the same collection the query fills; assigning a new one replaces the instance
        /// that later queries and printing use.
        /// </summary>
        public ObservableCollection<Invoice> Invoices { get => invoices; set => invoices = value; }

        #endregion

        #region Constructor

        /// <summary>
        /// 생성자
        /// </summary>
        public InvoicePickup()
        {
            InitializeComponent();

            // DB 연결문자열 설정
            setDBConnetionInfoString();
            // Must follow setDBConnetionInfoString only by convention; the two steps are
            // independent.
            PrinterName = SettingInfo.InvoicePrinterName;
        }
        #endregion

        #region Private method

        /// <summary>
        /// Appends to the existing field, so calling it a second time would double every key in the
        /// string.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            // The connection string is built once from DBConnectionInfo and always points at the
            // TalneNo catalog on the configured address and port.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }


        /// <summary>
        /// 기간을 오늘로 설정
        /// </summary>
        private void setCalendarAsToday()
        {
            // Setting the pickers here raises their SelectedDateChanged handlers, which copy the
            // dates into dtFrom and dtTo and run the first query.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// 초기 시작시 날짜 설정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        
        /// <summary>
        /// DB로 부터 Invoice를 읽어온다.
        /// </summary>
        private void getPickupDataFromDBandGridDisplay()
        {
            try
            {
                // Cleared first so a failed query below leaves an empty list rather than stale
                // rows.
                invoices.Clear();

                DateTime dtTemp = Convert.ToDateTime(dpFrom.SelectedDate);
                SqlConnection dbCon = new SqlConnection(connectionString);

                // Keeps the stored date and takes the time from the text boxes. An empty or
                // non-numeric box, or an hour over 23, throws here and ends in the catch below.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));

                // If no date has been picked yet, dtFrom or dtTo is still year 1, so this guard
                // skips the query instead of sending that date to the server.
                if (dtFrom < new DateTime(2000, 1, 1) || (dtTo < new DateTime(2000, 1, 1)))
                    return;
                // Inner join keeps only invoices that have a customer, are final and not voided.
                // BETWEEN includes both bounds, so 00:00:00 to 23:59:59 covers a whole day. The
                // left join keeps invoices with no pickup employee, and their Name comes back as
                // DBNull.
                SqlCommand dbCommand = new SqlCommand("Select Invoice.*, Customer.*, Employee.Name From Invoice INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID)  and (Invoice.FinalVersion='true')" 
                + " and (Invoice.Voided='False') and PickupDate Between @FromDate and @ToDate Left Join Employee On Invoice.PickupEmpID = Employee.ID order by invoiceNo", dbCon);
                dbCommand.CommandType = CommandType.Text;
                dbCommand.Parameters.AddWithValue("@FromDate", dtFrom);
                dbCommand.Parameters.AddWithValue("@ToDate", dtTo);

                SqlDataAdapter dbAdper = new SqlDataAdapter(dbCommand);
                DataSet dbSet = new DataSet();
                // Fill opens and closes the connection itself when it is not already open.
                dbAdper.Fill(dbSet);


                //DataGrid에 Invoice List를 출력한다.
                decTotalAmount = 0;
                if (dbSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dbSet.Tables[0].Rows)
                    {
                        Invoice invoice = new Invoice();

                        invoice.ID = Convert.ToInt32(row["PID"]);
                        invoice.InvoiceNum = Convert.ToInt32(row["InvoiceNo"]);
                        // Shown as "Last, First"; the phone parts below are joined with single
                        // spaces.
                        invoice.CustomerName = Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                        invoice.PhoneNo = Convert.ToString(row["PhoneArea"]) + " " + Convert.ToString(row["PhoneMid"]) + " " + Convert.ToString(row["PhoneLast"]);
                        invoice.Pieces = Convert.ToInt16(row["Pieces"]);
                        // Always uses a period as the decimal point, e.g. 12.5 becomes "$12.50",
                        // while the total label below uses the current culture's currency format.
                        invoice.Amount_STR = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        invoice.Date1 = Convert.ToDateTime(row["PickupDate"]).ToString("MM/dd/yyyy");     
                        // Convert.ToString turns the DBNull from the left join into an empty
                        // string, so invoices with no pickup employee show a blank name.
                        invoice.EmployeeName = Convert.ToString(row["Name"]);

                        invoice.DropDate = Convert.ToDateTime(row["DropDate"]);
                        invoice.Amount = Convert.ToDecimal(row["Amount"]);
                        // The same PickupDate value is kept three ways: a formatted date string, a
                        // short time string and the raw DateTime used for printing.
                        invoice.PickupTime = Convert.ToDateTime(row["PickupDate"]).ToShortTimeString();
                        invoice.PickupDate = Convert.ToDateTime(row["PickupDate"]);

                        decTotalAmount = decTotalAmount + Convert.ToDecimal(row["Amount"]);


                        invoices.Add(invoice);
                    }

                }

                // Count of invoices, not pieces; the printed report totals pieces instead.
                lblNoInvoice.Content = invoices.Count();
                lblAmount.Content = decTotalAmount.ToString("C");

                dbCon.Close();

            }
            catch (Exception ex)
            {
                // Any failure, from a bad time box to a database error, is both logged to file and
                // shown to the user.
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }

        }


        /// <summary>
        /// 시작날짜의 선택이 변경되었을시 호출되는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = (DatePicker)sender;
            DateTime? date = dp.SelectedDate;
            // A cleared picker falls back to today at midnight rather than leaving the previous
            // date.
            if (date == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = date.Value;

            try
            {
                // Both bounds are rebuilt because the time boxes may have changed since the last
                // rebuild; a parse failure leaves without querying.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            // Queries only when the end is not before the start. For example, from 10:00:00 to
            // 09:00:00 on the same day gives a negative span, and the grid keeps its old rows.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                invoices.Clear();
                getPickupDataFromDBandGridDisplay();
            }

        }

        /// <summary>
        /// 종료날짜의 선택이 변경되엇을시 호출되는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = (DatePicker)sender;
            DateTime? date = dp.SelectedDate;
            // Mirrors dpFrom_SelectedDateChanged for the upper bound, with the same fallback to
            // today.
            if (date == null)
                dtTo = DateTime.Now.Date;
            else
                dtTo = date.Value;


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
                getPickupDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// 메뉴화면으로 가기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Only codes above 900 navigate, e.g. 903 opens ManagerR on menu 3; any other value
            // makes the button do nothing.
            if (FromScreen>900)
            {
                ManagerR mgrR = new ManagerR();
                mgrR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, mgrR);

            }
        }

        /// <summary>
        /// 프린트하기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string head = "";
            string body = "";
            string footer = "";
            // Business header is centred, with the name in large uppercase and the phone and
            // address in normal size.
            head = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            head += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            head += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            head += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            head += "\n\n";
            head += RawPrinterHelper.escBigCharOn + " *** DROP OFF REPORT *** \n\n";
            // Column headings line up with the padded fields built in the loop below.
            head += RawPrinterHelper.escClear + "  Inv No.  Customer    Pickup Date   Pcs   Amount \n";
            head += "================================================\n";

            string strItem = "";
            Decimal TotalAmount = 0;
            int TotalCount = 0;
            // Prints the rows of the last query in their query order, by invoice number.
            for (int i = 0; i < invoices.Count; i++)
            {
                strItem = "";
                // Invoice number is right-aligned in 6 characters, e.g. 1234 becomes "  1234",
                // followed by two spaces.
                strItem = invoices[i].InvoiceNum.ToString().PadLeft(6)+"  ";

                // Names longer than 12 characters are cut to their first 12; shorter ones are
                // right-aligned in 12 so the column width stays fixed.
                if(invoices[i].CustomerName.Length>12)
                    strItem += invoices[i].CustomerName.Substring(0,12)+"  ";
                else
                    strItem += invoices[i].CustomerName.PadLeft(12) + "  ";
                // Short date format depends on the current culture; a date longer than 9
                // characters is not cut and shifts the rest of the row right.
                strItem += invoices[i].PickupDate.ToShortDateString().PadLeft(9) +" ";
                strItem += invoices[i].Pieces.ToString().PadLeft(6);
                strItem += invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

                // The total line sums pieces, not invoices, so three invoices of 2, 5 and 1 pieces
                // print 8.
                TotalCount += invoices[i].Pieces;
                TotalAmount += invoices[i].Amount;

                head += strItem + "\n";
            }

            head += "================================================\n\n";
            // Double-height total line, padded to the same 6 and 10 widths as the Pcs and Amount
            // columns so the figures sit under them.
            head += RawPrinterHelper.escDoubleHeight + "                       Total :  "+ TotalCount.ToString().PadLeft(6) + TotalAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10);

            footer += "\n";
            // Paper is fed and cut after the report; the body part is empty, so the report is the
            // head followed by this footer.
            footer += RawPrinterHelper.escCutPaperAfterFeed;
            footer += "\n";

            string postString = head + "\n" + body + "\n" + footer + "\n";

            // Sends the finished text, control codes included, straight to the printer whose name
            // was read at construction.
            RawPrinterHelper.PrintString(PrinterName, postString);
        }

        /// <summary>
        /// 이번달 버튼 선택시 호출되는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dtCurrent = DateTime.Now;
            // First to last day of the current month; DaysInMonth makes, for example, February
            // 2024 end on the 29th.
            dpFrom.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, 1);
            dpTo.SelectedDate = new DateTime(dtCurrent.Year, dtCurrent.Month, DateTime.DaysInMonth(dtCurrent.Year, dtCurrent.Month));

            // Setting the pickers may already have queried through their change handlers; this
            // call refreshes once more with both new bounds in place.
            invoices.Clear();
            getPickupDataFromDBandGridDisplay();
        }


        /// <summary>
        /// 이번해버튼 선택시 호출되는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Whole current year, January 1 to December 31, with the times taken from the text
            // boxes.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            invoices.Clear();
            getPickupDataFromDBandGridDisplay();
        }


        /// <summary>
        /// 이번 주 클릭시 호출되는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Uses dtFrom, which the dpFrom change handler has just set to the week's first day,
            // so the range spans seven days.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();
            getPickupDataFromDBandGridDisplay();
        }

        #endregion

        #region Time Event

        /// <summary>
        /// Selecting all the text on click lets a new value be typed over the old one; the five
        /// handlers below do the same for the other time boxes.
        /// </summary>
        private void txtFromHour_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtFromHour.SelectAll();
            txtFromHour.Focus();
        }

        private void txtFromMin_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtFromMin.SelectAll();
            txtFromMin.Focus();
        }

        private void txtFromSec_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtFromSec.SelectAll();
            txtFromSec.Focus();
        }

        private void txtToHour_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtToHour.SelectAll();
            txtToHour.Focus();
        }

        private void txtToMin_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtToMin.SelectAll();
            txtToMin.Focus();
        }

        private void txtToSec_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtToSec.SelectAll();
            txtToSec.Focus();
        }

        private void txtFromHour_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // During InitializeComponent a TextChanged can fire before the later boxes are
            // connected, so any null box means it is too early to build the bounds.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            // An empty box is normal while typing, and Convert.ToInt16 would throw on it, so the
            // handler waits until all six boxes hold text.
            if (txtFromHour.Text=="" || txtFromMin.Text=="" || txtFromSec.Text=="" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

            try
            {
                // An out-of-range value such as minute 75 makes the DateTime constructor throw,
                // and the handler returns silently until the entry is valid.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }
            // Unlike the date handlers, this path does not clear the list itself; the query method
            // clears it on entry.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getPickupDataFromDBandGridDisplay();
            }
        }

        private void txtFromMin_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Same guards and rebuild as txtFromHour_TextChanged; each time box has its own copy
            // of this logic.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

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
                getPickupDataFromDBandGridDisplay();
            }
        }

        private void txtFromSec_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Identical to the other time handlers; a change to the rules must be repeated in all
            // six.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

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
                getPickupDataFromDBandGridDisplay();
            }
        }

        private void txtToHour_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // For the end-time boxes the logic is the same, since both bounds are always rebuilt
            // together.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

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
                getPickupDataFromDBandGridDisplay();
            }
        }

        private void txtToMin_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Same empty-text guard, so clearing a box to retype it never triggers a query.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;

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
                getPickupDataFromDBandGridDisplay();
            }        
        }

        private void txtToSec_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Last of the six identical time handlers: rebuilds both bounds and queries only when
            // the range is valid and not reversed.
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null) return;
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "") return;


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
                getPickupDataFromDBandGridDisplay();
            }
        }
        #endregion
    }
}
