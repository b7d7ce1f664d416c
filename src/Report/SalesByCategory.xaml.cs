/*
 * Builds a sales-by-category report for a chosen date range, in daily, weekly or monthly rows, and
 * can send it to a receipt printer. The date pickers and six time boxes set dtFrom and dtTo, and
 * their change handlers refill the report. The refill goes through getDropoffByGroupDataFromDB,
 * which picks a fill method by DailyWeeklyMonthly, or through the mode buttons directly. Each fill
 * method rebuilds reports with one row per period, queries the final, non-voided invoice items for
 * that period, and writes piece counts and currency amounts into Column01 to Column10 as text.
 * getTotal and btnPrint_Click then parse those strings back, so the text formats of the columns
 * are shared state between them.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for SalesByCategory.xaml
    /// </summary>
    public partial class SalesByCategory : System.Windows.Controls.UserControl
    {
        #region Global veriable
        /// <summary>
        /// Starts empty and is filled once by setDBConnetionInfoString from the constructor.
        /// Calling that method again would append a second copy of every key to the same string.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// dtFrom and dtTo get their dates from the picker handlers and their times from the
        /// time-box handlers. The fill methods read the pickers and time boxes directly, not these
        /// fields. The fields gate refills and supply the date range printed in the receipt header.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        /// <summary>
        /// Chooses where btnReturn_Click goes. A value above 900 opens ManagerR with MenuSelection
        /// set to FromScreen minus 900, so 903 gives 3. Any other value opens ReportMain.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Daily = 0
        /// Weekly = 1
        /// Monthly = 2
        /// </summary>
        private int DailyWeeklyMonthly;
        /// <summary>
        /// One ReportTemplate per report row. Every fill method clears and rebuilds it, and
        /// getTotal and btnPrint_Click read it afterwards. Because it is an ObservableCollection,
        /// each Clear and Add raises a change notification to whatever is bound to it.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        private ObservableCollection<ReportTemplate> reportsTemp = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Exposes the same collection instance the fill methods write to. Assigning a new
        /// collection redirects all later fills to it.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        #endregion

        /// <summary>
        /// Builds the XAML controls first, then the connection string. All later queries depend on
        /// that connection string.
        /// </summary>
        public SalesByCategory()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Assembles a SQL Server connection string from the DBConnectionInfo values, with the
        /// catalog name fixed. Keys are separated by semicolons. Data Source uses the
        /// "address,port" form, which SqlClient reads as a host and a TCP port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Runs when the control is shown. It resets to daily mode and marks the Daily button green
        /// with the other two blue. Loading is left to the picker change events that
        /// setCalendarAsToday raises.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 0 selects daily mode in getDropoffByGroupDataFromDB and in the time-box handlers.
            DailyWeeklyMonthly = 0;

            btnDaily.Background = System.Windows.Media.Brushes.Green;
            btnWeekly.Background = System.Windows.Media.Brushes.Blue;
            btnMonthly.Background = System.Windows.Media.Brushes.Blue;
            // On first load, setting From raises dpFrom_SelectedDateChanged while dtTo is still
            // the default DateTime, so the difference is negative and nothing loads. Setting To
            // then makes the difference 0 days, and that second event performs the first load.
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // DateTime.Now.Date drops the time of day, so both pickers hold midnight of the
            // current day.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Copies the new From date into dtFrom and refills only when the range is not reversed. A
        /// cleared picker falls back to today at midnight.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            if (date != null)
                dtFrom = date.Value;
            else
                dtFrom = DateTime.Now.Date;

            // Example: From set to the 5th while To is the 3rd gives −2 days, so no refill happens
            // and the grid keeps its previous rows. Equal dates give 0 and do refill.
            if ((dtTo - dtFrom).TotalDays >= 0)
                getDropoffByGroupDataFromDB();
        }

        /// <summary>
        /// Mirrors dpFrom_SelectedDateChanged for the To date. Here a cleared picker sets dtTo to
        /// ten years after the current moment, so the range check still passes.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            if (date != null)
                dtTo = date.Value;
            else
                dtTo = DateTime.Now.AddYears(10);

            if ((dtTo - dtFrom).TotalDays >= 0)
                getDropoffByGroupDataFromDB();
        }

        /// <summary>
        /// Fills reports with one row per calendar day from the From picker to the To picker,
        /// inclusive, labelled with the short date. Example: From the 1st and To the 3rd give
        /// TotalDays 2, so i runs 0 to 2 and three rows are added. Both pickers must hold a value,
        /// because .Value is read without a check.
        /// </summary>
        private void setDateInReport()
        {
            reports.Clear();
            // The int cast drops any fractional part of the day difference. A span of 2.9 days
            // still gives 2, which means three rows.
            int numberOfRows = (int)(dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays;

            for (int i = 0; i <= numberOfRows; i++)
            {
                ReportTemplate foo = new ReportTemplate();
                DateTime aDate = dpFrom.SelectedDate.Value.AddDays(i);
                foo.Column00 = aDate.ToShortDateString();
                reports.Add(foo);
            }
        }

        /// <summary>
        /// Produces one row per day. It then sets a query window for each row from the time boxes,
        /// tallies each invoice item into category totals, and ends with getTotal. In this mode
        /// piece counts come from the Pieces column. Any exception is shown in a message box with
        /// its full text. The rows written before the failure stay in the grid, and getTotal is
        /// skipped.
        /// </summary>
        private void fillDailyData()
        {

            // Pieces are summed as float and money as decimal. All twelve are zeroed again for
            // each row that has data, so every row shows only its own period.
            float numberOfDeliveryDC = 0;
            float numberOfDLiveryLD = 0;
            float numberOfDeliveryAL = 0;
            float numberOfDeliveryPO = 0;
            float numberOfDeliveryOther = 0;
            float numberOfDeliveryWF = 0;
            decimal numberOfAmountDC = 0;
            decimal numberOfAmountLD = 0;
            decimal numberOfAmountAL = 0;
            decimal numberOfAmountPO = 0;
            decimal numberOfAmountOther = 0;
            decimal numberOfAmountWF = 0;

            // Clearing happens before the picker check, so an empty picker leaves an empty grid
            // rather than stale rows.
            reports.Clear();



            try
            {
                if ((dpTo.SelectedDate.HasValue == false) || (dpFrom.SelectedDate.HasValue == false))
                    return;

                // Same day-row construction as setDateInReport. Column00 holds the date as a
                // current-culture short date string, and the loop below parses it back with
                // Convert.ToDateTime under that same culture.
                int numberOfRows = (int)(dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays;

                for (int i = 0; i <= numberOfRows; i++)
                {
                    ReportTemplate foo = new ReportTemplate();
                    DateTime aDate = dpFrom.SelectedDate.Value.AddDays(i);
                    foo.Column00 = aDate.ToShortDateString();
                    reports.Add(foo);
                }

                // One connection object serves every per-day query. SqlDataAdapter.Fill opens a
                // closed connection and closes it again itself, so no explicit Open is needed.
                SqlConnection sqlcon = new SqlConnection(connectionString);
                for (int i = 0; i < reports.Count; i++)
                {
                    DateTime dtStart, dtEnd;
                    // The first day starts at the typed From time. If the range is a single day,
                    // it ends at the typed To time on that day; otherwise it ends at the next
                    // midnight. Example: From the 1st at 08:00:00 and To the 3rd at 17:30:00 give
                    // row 0 as the 1st 08:00 to the 2nd 00:00. Row 1 covers the 2nd 00:00 to the
                    // 3rd 00:00, and row 2 covers the 3rd 00:00 to 17:30.
                    if (i == 0)
                    {
                        dtStart = Convert.ToDateTime(reports[i].Column00);
                        // Convert.ToInt16 throws FormatException on non-numeric text, and the
                        // DateTime constructor throws on an hour above 23 or a minute or second
                        // above 59. Both are caught by the method's catch.
                        dtStart = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));

                        if (reports.Count == 1)
                            dtEnd = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                        else
                            dtEnd = Convert.ToDateTime(reports[i].Column00).AddDays(1);
                    }
                    else if (i == reports.Count - 1)
                    {
                        // The last day runs from its midnight to the To time on that same day.
                        dtStart = Convert.ToDateTime(reports[i].Column00);
                        // Only the To time from the text boxes is applied here; the start is left
                        // at midnight of that day.
                        dtEnd = Convert.ToDateTime(reports[i].Column00);
                        dtEnd = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                    }
                    else
                    {
                        // Days between the first and last cover a full midnight-to-midnight span.
                        dtStart = Convert.ToDateTime(reports[i].Column00);
                        dtEnd = Convert.ToDateTime(reports[i].Column00).AddDays(1);
                    }

                    // Selects every column of the invoice items whose invoice is final, not voided
                    // and has a DropDate in the window. The window values are passed as parameters
                    // rather than spliced into the SQL, and SQL BETWEEN includes both endpoints.
                    SqlCommand cmd = new SqlCommand(" select InvoiceItem.*  from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID  and Invoice.FinalVersion = 'True' and Voided = 'False' and ( Invoice.DropDate Between @dtStart and @dtEnd) ", sqlcon) { CommandType = System.Data.CommandType.Text };
                    cmd.Parameters.AddWithValue("@dtStart", dtStart);
                    cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // Fill places the result set in ds.Tables[0], which is the only table read
                    // afterwards.
                    da.Fill(ds);
                    // A day with no matching items gets literal zero strings. Their shape matches
                    // what the currency format produces, so getTotal can parse them the same way.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Reset per row; otherwise one day's totals would carry into the next.
                        numberOfDeliveryDC = 0;
                        numberOfDLiveryLD = 0;
                        numberOfDeliveryAL = 0;
                        numberOfDeliveryPO = 0;
                        numberOfDeliveryOther = 0;
                        numberOfDeliveryWF = 0;
                        numberOfAmountDC = 0;
                        numberOfAmountLD = 0;
                        numberOfAmountAL = 0;
                        numberOfAmountPO = 0;
                        numberOfAmountOther = 0;
                        numberOfAmountWF = 0;

                        foreach (DataRow dataRowObj in ds.Tables[0].Rows)
                        {
                            // Single-letter codes add to one category. Paired codes such as "AD"
                            // or "DA" add the same piece count to both categories and split the
                            // money: SubTotalButAL goes to the non-AL category and SubTotalAL to
                            // AL. Example: an "AD" item with Pieces 3, SubTotalButAL 20 and
                            // SubTotalAL 5 adds 3 pieces to both DC and AL, 20 to the DC amount
                            // and 5 to the AL amount.
                            switch (Convert.ToString(dataRowObj["ItemCode"]))
                            {
                                case "D":
                                    numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "W":
                                    
                                    // Reads a weight from the description. It upper-cases the
                                    // text, keeps what precedes the first "LBS", trims it and
                                    // takes the last space-separated word. "Wash 12 lbs" becomes
                                    // "WASH 12 " and then "12". "12LBS" also gives "12". A
                                    // description without LBS, such as "WASH FOLD", yields "FOLD".
                                    var desc = Convert.ToString(dataRowObj["ItemDescription"]).ToUpper().Split(new string[] { "LBS" }, StringSplitOptions.None)[0].Trim().Split(' ').Last();
                                    // Only an all-digit word is added, so "12" counts as 12 pounds
                                    // while "12.5" or "FOLD" adds nothing. The amount is still
                                    // added either way.
                                    if (Regex.IsMatch(desc, @"^\d+$"))
                                        numberOfDeliveryWF = numberOfDeliveryWF + Convert.ToSingle(desc);
                                    else
                                        numberOfDeliveryWF = numberOfDeliveryWF + 0;

                                    // W items take their amount from SubTotal rather than
                                    // SubTotalButAL.
                                    numberOfAmountWF = numberOfAmountWF + Convert.ToDecimal(dataRowObj["SubTotal"]);
                                    break;
                                case "L":
                                    numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "A":
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Pieces"]);
                                    // In daily mode, a plain "A" item takes its amount from
                                    // SubTotal.
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotal"]);
                                    break;
                                case "P":
                                    numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "AD":
                                case "DA":
                                    numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                case "AL":
                                case "LA":
                                    numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                case "AP":
                                case "PA":
                                    numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                // In daily mode, "OP" counts wholly as PO, with both pieces and
                                // SubTotalButAL.
                                case "OP":
                                    numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "O":
                                    numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                // Any code not listed above, including an empty or DBNull
                                // ItemCode, which Convert.ToString turns into an empty string,
                                // goes to Other like "O".
                                default:
                                    numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Pieces"]);
                                    numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                            }

                        }
                        // Other is folded into the DC columns here as well. Pieces use float's
                        // default ToString and amounts use the current culture's currency format.
                        // getTotal and the printout drop the first character of each amount string
                        // with Substring(1), so each amount must begin with a one-character
                        // symbol: 12.5 formats as "$12.50" under en-US, and "12.50" is what gets
                        // parsed.
                        reports[i].Column01 = (numberOfDeliveryDC + numberOfDeliveryOther).ToString();
                        reports[i].Column02 = (numberOfAmountDC + numberOfAmountOther).ToString("C");
                        reports[i].Column03 = numberOfDLiveryLD.ToString();
                        reports[i].Column04 = numberOfAmountLD.ToString("C");
                        reports[i].Column05 = numberOfDeliveryAL.ToString();
                        reports[i].Column06 = numberOfAmountAL.ToString("C");
                        reports[i].Column07 = numberOfDeliveryPO.ToString();
                        reports[i].Column08 = numberOfAmountPO.ToString("C");
                        reports[i].Column09 = numberOfDeliveryWF.ToString();
                        reports[i].Column10 = numberOfAmountWF.ToString("C");

                    }
                    else
                    {
                        reports[i].Column01 = "0";
                        reports[i].Column02 = "$0.00";
                        reports[i].Column03 = "0";
                        reports[i].Column04 = "$0.00";
                        reports[i].Column05 = "0";
                        reports[i].Column06 = "$0.00";
                        reports[i].Column07 = "0";
                        reports[i].Column08 = "$0.00";
                        reports[i].Column09 = "0";
                        reports[i].Column10 = "$0.00";
                    }


                }
                // Closing after the loop and running getTotal inside the try means the total
                // labels update only when every day has loaded.
                sqlcon.Close();
                getTotal();
            }
            catch (Exception ex)
            {
                // Shows the whole exception, stack trace included, instead of logging it the way
                // getDropoffByGroupDataFromDB does.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Builds Sunday-to-Saturday week rows under en-US rules, with the first row starting at
        /// the From date and the last clipped to the To date. It queries each row's dates, ignoring
        /// the time boxes, and takes piece counts from the Quantity column. An exception is shown
        /// in a message box, and getTotal still runs on whatever rows exist.
        /// </summary>
        private void fillWeeklyData()
        {
            reports.Clear();

            try
            {
                // Reading .Value on an empty picker throws InvalidOperationException, which the
                // catch below reports.
                DateTime dtStartTime = dpFrom.SelectedDate.Value;
                DateTime dtEndTime = dpTo.SelectedDate.Value;
                // The en-US culture fixes the week rules regardless of the machine's settings:
                // weeks start on Sunday, and week 1 is the week that contains 1 January.
                CultureInfo myCI = new CultureInfo("en-US");
                System.Globalization.Calendar myCal = myCI.Calendar;


                CalendarWeekRule myCWR = myCI.DateTimeFormat.CalendarWeekRule;
                DayOfWeek myFirstDOW = myCI.DateTimeFormat.FirstDayOfWeek;


                // Week numbers restart each year, which is why the single-row test also compares
                // years.
                int numberOfWeekstarted = myCal.GetWeekOfYear(dtStartTime, myCWR, myFirstDOW);
                int numberOfWeekended = myCal.GetWeekOfYear(dtEndTime, myCWR, myFirstDOW);

                float numberOfDeliveryDC = 0;
                float numberOfDLiveryLD = 0;
                float numberOfDeliveryAL = 0;
                float numberOfDeliveryPO = 0;
                float numberOfDeliveryOther = 0;
                float numberOfDeliveryWF = 0;
                decimal numberOfAmountDC = 0;
                decimal numberOfAmountLD = 0;
                decimal numberOfAmountAL = 0;
                decimal numberOfAmountPO = 0;
                decimal numberOfAmountOther = 0;
                decimal numberOfAmountWF = 0;


                // Both dates fall in the same week of the same year, so one row spans From to To.
                if ((numberOfWeekstarted == numberOfWeekended) && (dtStartTime.Year == dtEndTime.Year))
                {
                    ReportTemplate foo = new ReportTemplate();
                    // Builds the label as month/day/year without zero padding, independent of the
                    // current culture's date format.
                    foo.Column00 = dtStartTime.Month.ToString() + "/" + dtStartTime.Day.ToString() + "/" + dtStartTime.Year.ToString();
                    foo.Column91 = dtStartTime.ToShortDateString();
                    foo.Column92 = dtEndTime.ToShortDateString();

                    reports.Add(foo);
                }
                else
                {
                    ReportTemplate foo = new ReportTemplate();
                    foo.Column00 = dtStartTime.Month.ToString() + "/" + dtStartTime.Day.ToString() + "/" + dtStartTime.Year.ToString();
                    foo.Column91 = dtStartTime.ToShortDateString();
                    // The weekday of 1 January as a number from 0 (Sunday) to 6 (Saturday). The
                    // Saturday ending week n is 1 January plus (n−1)*7+6−dayofweekstart days.
                    // Example: if 1 January is a Wednesday (3) and From falls in week 2, the
                    // offset is 7+6−3 = 10 days, giving the 11th.
                    int dayofweekstart = (int)new DateTime(dtStartTime.Year, 1, 1).DayOfWeek;
                    DateTime saturday = new DateTime(dtStartTime.Year, 1, 1).AddDays(((numberOfWeekstarted - 1) * 7 + 6) - dayofweekstart);
                    // The first row runs from the From date, which need not be a Sunday, to the
                    // end of its week.
                    foo.Column92 = saturday.ToShortDateString();
                    reports.Add(foo);

                    // Week numbers come from GetWeekOfYear and restart each year, so this loop
                    // runs until the week's Saturday reaches the To date. Saturdays are counted
                    // from 1 January of the start year, so the weeks carry on into later years.
                    for (int i = numberOfWeekstarted + 1; saturday < dtEndTime; i++)
                    {
                        ReportTemplate foo2 = new ReportTemplate();
                        // Each later row starts on the Sunday after the previous row's Saturday.
                        var newdate = saturday.AddDays(1);
                        foo2.Column00 = newdate.Month.ToString() + "/" + newdate.Day.ToString() + "/" + newdate.Year.ToString();
                        foo2.Column91 = newdate.ToShortDateString();
                        // Computes this row's Saturday from week number i. The unclipped value is
                        // kept in saturday so the loop test can end the loop once it passes the To
                        // date.
                        saturday = new DateTime(dtStartTime.Year, 1, 1).AddDays(((i - 1) * 7 + 6) - dayofweekstart);
                        // If To falls mid-week, the last row ends at To instead of Saturday. For
                        // example, a To date on a Wednesday makes the final row Sunday to
                        // Wednesday.
                        if (saturday > dtEndTime)
                            foo2.Column92 = dtEndTime.ToShortDateString();
                        else
                            foo2.Column92 = saturday.ToShortDateString();
                        reports.Add(foo2);
                    }
                }



                // Zeroed again here. Each row that has data resets them once more below before
                // tallying.
                numberOfDeliveryDC = 0;
                numberOfDLiveryLD = 0;
                numberOfDeliveryAL = 0;
                numberOfDeliveryPO = 0;
                numberOfDeliveryOther = 0;
                numberOfDeliveryWF = 0;
                numberOfAmountDC = 0;
                numberOfAmountLD = 0;
                numberOfAmountAL = 0;
                numberOfAmountPO = 0;
                numberOfAmountOther = 0;
                numberOfAmountWF = 0;

                SqlConnection sqlcon = new SqlConnection(connectionString);
                for (int i = 0; i < reports.Count; i++)
                {
                    // Despite the names, the window runs from the row's first day at midnight to
                    // the midnight after its last day. Adding one day makes the last day fully
                    // included.
                    DateTime sat = Convert.ToDateTime(reports[i].Column91);
                    DateTime fri = Convert.ToDateTime(reports[i].Column92).AddDays(1);

                    SqlCommand cmd = new SqlCommand(" select InvoiceItem.*  from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID  and Invoice.FinalVersion = 'True' and Voided = 'False' and ( Invoice.DropDate Between @dtStart and @dtEnd) ", sqlcon) { CommandType = System.Data.CommandType.Text };
                    cmd.Parameters.AddWithValue("@dtStart", sat);
                    cmd.Parameters.AddWithValue("@dtEnd", fri);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    System.Data.DataSet ds = new System.Data.DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        numberOfDeliveryDC = 0;
                        numberOfDLiveryLD = 0;
                        numberOfDeliveryAL = 0;
                        numberOfDeliveryPO = 0;
                        numberOfDeliveryOther = 0;
                        numberOfDeliveryWF = 0;
                        numberOfAmountDC = 0;
                        numberOfAmountLD = 0;
                        numberOfAmountAL = 0;
                        numberOfAmountPO = 0;
                        numberOfAmountOther = 0;
                        numberOfAmountWF = 0;

                        foreach (DataRow dataRowObj in ds.Tables[0].Rows)
                        {
                            // As in daily mode, items with unlisted codes are counted as Other.
                            switch (Convert.ToString(dataRowObj["ItemCode"]))
                            {
                                case "D":
                                    // In this mode, pieces come from the Quantity column rather
                                    // than Pieces.
                                    numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "W":

                                    var desc = Convert.ToString(dataRowObj["ItemDescription"]).ToUpper().Split(new string[] { "LBS" }, StringSplitOptions.None)[0].Trim().Split(' ').Last();
                                    if (Regex.IsMatch(desc, @"^\d+$"))
                                        numberOfDeliveryWF = numberOfDeliveryWF + Convert.ToSingle(desc);
                                    else
                                        numberOfDeliveryWF = numberOfDeliveryWF + 0;

                                    numberOfAmountWF = numberOfAmountWF + Convert.ToDecimal(dataRowObj["SubTotal"]);
                                    break;
                                case "L":
                                    numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "A":
                                    // In weekly mode, a plain "A" item takes its amount from
                                    // SubTotalAL.
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                case "P":
                                    numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "O":
                                    numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                                case "AD":
                                case "DA":
                                    numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                case "AL":
                                case "LA":
                                    numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                case "AP":
                                case "PA":
                                    numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                // In weekly mode, "OP" adds its quantity to both Other and AL,
                                // with SubTotalButAL going to Other and SubTotalAL to AL.
                                case "OP":
                                    numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                    break;
                                default:
                                    numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                    numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                    break;
                            }
                        }
                        reports[i].Column01 = (numberOfDeliveryDC + numberOfDeliveryOther).ToString();
                        // In weekly mode, Other pieces and amounts are both added into the DC
                        // columns.
                        reports[i].Column02 = (numberOfAmountDC + numberOfAmountOther).ToString("C");
                        reports[i].Column03 = numberOfDLiveryLD.ToString();
                        reports[i].Column04 = (numberOfAmountLD).ToString("C");
                        reports[i].Column05 = numberOfDeliveryAL.ToString();
                        reports[i].Column06 = (numberOfAmountAL).ToString("C");
                        reports[i].Column07 = numberOfDeliveryPO.ToString();
                        reports[i].Column08 = (numberOfAmountPO).ToString("C");
                        reports[i].Column09 = numberOfDeliveryWF.ToString();
                        reports[i].Column10 = (numberOfAmountWF).ToString("C");

                    }
                    else
                    {
                        reports[i].Column01 = "0";
                        reports[i].Column02 = "$0.00";
                        reports[i].Column03 = "0";
                        reports[i].Column04 = "$0.00";
                        reports[i].Column05 = "0";
                        reports[i].Column06 = "$0.00";
                        reports[i].Column07 = "0";
                        reports[i].Column08 = "$0.00";
                        reports[i].Column09 = "0";
                        reports[i].Column10 = "$0.00";
                    }


                }
            }
            catch (Exception ex)
            {
                // On failure the message box shows the whole exception. Rows built before the
                // failure stay and are still totalled below.
                MessageBox.Show(ex.ToString());
            }

            // Runs after the try, so the labels reflect whatever rows exist, even after a failure.
            getTotal();
        }

        /// <summary>
        /// Builds one row per calendar month. The first row starts at the From date, and the last
        /// is clipped to the To date. Each row is queried and tallied as in weekly mode. The method
        /// has no try of its own, so exceptions go to the caller. getDropoffByGroupDataFromDB logs
        /// and shows them, while btnMonthly_Click has no catch.
        /// </summary>
        private void fillMonthlyData()
        {
            reports.Clear();

            float numberOfDeliveryDC = 0;
            float numberOfDLiveryLD = 0;
            float numberOfDeliveryAL = 0;
            float numberOfDeliveryPO = 0;
            float numberOfDeliveryOther = 0;
            float numberOfDeliveryWF = 0;
            decimal numberOfAmountDC = 0;
            decimal numberOfAmountLD = 0;
            decimal numberOfAmountAL = 0;
            decimal numberOfAmountPO = 0;
            decimal numberOfAmountOther = 0;
            decimal numberOfAmountWF = 0;

            // Both pickers must have a value, or the method leaves an empty grid and skips
            // getTotal.
            if ((dpTo.SelectedDate.HasValue == false) || (dpFrom.SelectedDate.HasValue == false))
                return;

            // From and To in the same month and year give a single row from From to To. The label
            // is year then month without padding, so March shows as ".../3".
            if ((dpTo.SelectedDate.Value.Month == dpFrom.SelectedDate.Value.Month) && (dpTo.SelectedDate.Value.Year == dpFrom.SelectedDate.Value.Year))
            {
                ReportTemplate foo = new ReportTemplate();
                foo.Column00 = dpTo.SelectedDate.Value.Year.ToString() + "/" + dpTo.SelectedDate.Value.Month.ToString();
                foo.Column91 = dpFrom.SelectedDate.Value.ToShortDateString();
                foo.Column92 = dpTo.SelectedDate.Value.ToShortDateString();
                reports.Add(foo);
            }
            else
            {
                ReportTemplate foo = new ReportTemplate();
                foo.Column00 = dpFrom.SelectedDate.Value.Year.ToString() + "/" + dpFrom.SelectedDate.Value.Month.ToString();
                foo.Column91 = dpFrom.SelectedDate.Value.ToShortDateString();
                // The last day of the From month, found by going to the first of the next month
                // and stepping back one day. February of a leap year gives the 29th.
                DateTime enddate = new DateTime(dpFrom.SelectedDate.Value.Year, dpFrom.SelectedDate.Value.Month, 1).AddMonths(1).AddDays(-1);
                foo.Column92 = enddate.ToShortDateString();
                reports.Add(foo);

                // The number of months after the From month up to the To month. Example: From in
                // November and To in February of the next year give 1*12+2−11 = 3, so three more
                // rows follow: December, January and February.
                int loopto = (dpTo.SelectedDate.Value.Year - dpFrom.SelectedDate.Value.Year) * 12 + (dpTo.SelectedDate.Value.Month) - dpFrom.SelectedDate.Value.Month;
                for (int i = 1; i < loopto + 1; i++)
                {
                    ReportTemplate foo2 = new ReportTemplate();
                    foo2.Column00 = dpFrom.SelectedDate.Value.AddMonths(i).Year.ToString() + "/" + dpFrom.SelectedDate.Value.AddMonths(i).Month.ToString();
                    // Later rows always start on the first of their month.
                    DateTime startdate = new DateTime(dpFrom.SelectedDate.Value.AddMonths(i).Year, dpFrom.SelectedDate.Value.AddMonths(i).Month, 1);
                    foo2.Column91 = startdate.ToShortDateString();
                    // Later months end on their last calendar day, but the final month is cut
                    // off at the To date.
                    enddate = startdate.AddMonths(1).AddDays(-1);
                    if (enddate > dpTo.SelectedDate.Value)
                        enddate = dpTo.SelectedDate.Value;
                    foo2.Column92 = enddate.ToShortDateString();
                    reports.Add(foo2);
                }
            }

            numberOfDeliveryDC = 0;
            numberOfDLiveryLD = 0;
            numberOfDeliveryAL = 0;
            numberOfDeliveryPO = 0;
            numberOfDeliveryOther = 0;
            numberOfDeliveryWF = 0;
            numberOfAmountDC = 0;
            numberOfAmountLD = 0;
            numberOfAmountAL = 0;
            numberOfAmountPO = 0;
            numberOfAmountOther = 0;
            numberOfAmountWF = 0;

            SqlConnection sqlcon = new SqlConnection(connectionString);
            for (int i = 0; i < reports.Count; i++)
            {
                DateTime monthstart = Convert.ToDateTime(reports[i].Column91);
                // One day is added so the last day of the month, or the To date, is fully included
                // up to the next midnight.
                DateTime monthend = Convert.ToDateTime(reports[i].Column92).AddDays(1);

                SqlCommand cmd = new SqlCommand(" select InvoiceItem.*  from InvoiceItem inner join Invoice on Invoice.ID = InvoiceItem.InvoiceID  and Invoice.FinalVersion = 'True' and Voided = 'False' and ( Invoice.DropDate Between @dtStart and @dtEnd) ", sqlcon) { CommandType = System.Data.CommandType.Text };
                cmd.Parameters.AddWithValue("@dtStart", monthstart);
                cmd.Parameters.AddWithValue("@dtEnd", monthend);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    numberOfDeliveryDC = 0;
                    numberOfDLiveryLD = 0;
                    numberOfDeliveryAL = 0;
                    numberOfDeliveryPO = 0;
                    numberOfDeliveryOther = 0;
                    numberOfDeliveryWF = 0;
                    numberOfAmountDC = 0;
                    numberOfAmountLD = 0;
                    numberOfAmountAL = 0;
                    numberOfAmountPO = 0;
                    numberOfAmountOther = 0;
                    numberOfAmountWF = 0;

                    foreach (DataRow dataRowObj in ds.Tables[0].Rows)
                    {
                        switch (Convert.ToString(dataRowObj["ItemCode"]))
                        {
                            case "D":
                                // As in weekly mode, pieces come from Quantity.
                                numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                break;
                            case "W":

                                var desc = Convert.ToString(dataRowObj["ItemDescription"]).ToUpper().Split(new string[] { "LBS" }, StringSplitOptions.None)[0].Trim().Split(' ').Last();
                                if (Regex.IsMatch(desc, @"^\d+$"))
                                    numberOfDeliveryWF = numberOfDeliveryWF + Convert.ToSingle(desc);
                                else
                                    numberOfDeliveryWF = numberOfDeliveryWF + 0;


                                numberOfAmountWF = numberOfAmountWF + Convert.ToDecimal(dataRowObj["SubTotal"]);
                                break;
                            case "L":
                                numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                break;
                            case "A":
                                numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                break;
                            case "P":
                                numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                break;
                            case "O":
                                numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                break;
                            case "AD":
                            case "DA":
                                numberOfDeliveryDC = numberOfDeliveryDC + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountDC = numberOfAmountDC + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                break;
                            case "AL":
                            case "LA":
                                numberOfDLiveryLD = numberOfDLiveryLD + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountLD = numberOfAmountLD + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                break;
                            case "AP":
                            case "PA":
                                numberOfDeliveryPO = numberOfDeliveryPO + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountPO = numberOfAmountPO + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                break;
                            // In monthly mode, "OP" is split between Other and AL exactly as in
                            // weekly mode.
                            case "OP":
                                numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfDeliveryAL = numberOfDeliveryAL + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                numberOfAmountAL = numberOfAmountAL + Convert.ToDecimal(dataRowObj["SubTotalAL"]);
                                break;
                            default:
                                numberOfDeliveryOther = numberOfDeliveryOther + Convert.ToSingle(dataRowObj["Quantity"]);
                                numberOfAmountOther = numberOfAmountOther + Convert.ToDecimal(dataRowObj["SubTotalButAL"]);
                                break;
                        }

                    }
                    reports[i].Column01 = (numberOfDeliveryDC + numberOfDeliveryOther).ToString();
                    // As in weekly mode, Other pieces and amounts are both added into the DC
                    // columns.
                    reports[i].Column02 = (numberOfAmountDC + numberOfAmountOther).ToString("C");
                    reports[i].Column03 = numberOfDLiveryLD.ToString();
                    reports[i].Column04 = (numberOfAmountLD).ToString("C");
                    reports[i].Column05 = numberOfDeliveryAL.ToString();
                    reports[i].Column06 = (numberOfAmountAL).ToString("C");
                    reports[i].Column07 = numberOfDeliveryPO.ToString();
                    reports[i].Column08 = (numberOfAmountPO).ToString("C");
                    reports[i].Column09 = numberOfDeliveryWF.ToString();
                    reports[i].Column10 = (numberOfAmountWF).ToString("C");

                }
                else
                {
                    reports[i].Column01 = "0";
                    reports[i].Column02 = "$0.00";
                    reports[i].Column03 = "0";
                    reports[i].Column04 = "$0.00";
                    reports[i].Column05 = "0";
                    reports[i].Column06 = "$0.00";
                    reports[i].Column07 = "0";
                    reports[i].Column08 = "$0.00";
                    reports[i].Column09 = "0";
                    reports[i].Column10 = "$0.00";
                }
            }

            // Runs only if every month loaded, because an exception above leaves the method before
            // this line.
            getTotal();
        }

        /// <summary>
        /// Sums every row's column strings back into numbers and writes them to the total labels.
        /// Piece strings are parsed with Convert.ToInt16, so each must be a whole number that fits
        /// a 16-bit integer; otherwise Convert throws. Amount strings lose their first character
        /// and the rest is parsed as a current-culture decimal, so "$1,234.50" becomes 1234.50.
        /// </summary>
        private void getTotal()
        {

            // Totals accumulate in int even though each row is parsed as a 16-bit value.
            int totalDC = 0;
            int totalLD = 0;
            int totalAL = 0;
            int totalPO = 0;
            int totalWF = 0;
            decimal totalA1 = 0;
            decimal totalA2 = 0;
            decimal totalA3 = 0;
            decimal totalA4 = 0;
            decimal totalA5 = 0;


            for (int i = 0; i < reports.Count; i++)
            {
                totalDC = totalDC + Convert.ToInt16(reports[i].Column01);
                totalLD = totalLD + Convert.ToInt16(reports[i].Column03);
                totalAL = totalAL + Convert.ToInt16(reports[i].Column05);
                totalPO = totalPO + Convert.ToInt16(reports[i].Column07);
                totalWF = totalWF + Convert.ToInt16(reports[i].Column09);
                totalA1 = totalA1 + Convert.ToDecimal(reports[i].Column02.Substring(1));
                totalA2 = totalA2 + Convert.ToDecimal(reports[i].Column04.Substring(1));
                totalA3 = totalA3 + Convert.ToDecimal(reports[i].Column06.Substring(1));
                totalA4 = totalA4 + Convert.ToDecimal(reports[i].Column08.Substring(1));
                totalA5 = totalA5 + Convert.ToDecimal(reports[i].Column10.Substring(1));
            }

            // Piece totals are shown as plain integers.
            lblDCPcs.Content = totalDC.ToString();
            lblLDPcs.Content = totalLD.ToString();
            lblALPcs.Content = totalAL.ToString();
            lblPOPcs.Content = totalPO.ToString();
            lblWFLbs.Content = totalWF.ToString();
            // Amount totals are shown without a currency symbol; btnPrint_Click adds "$" when it
            // prints them.
            lblDCAmt.Content = totalA1.ToString();
            lblLDAmt.Content = totalA2.ToString();
            lblALAmt.Content = totalA3.ToString();
            lblPOAmt.Content = totalA4.ToString();
            lblWFAmt.Content = totalA5.ToString();
            // The grand total is the sum of the five category amounts. Other amounts are included
            // through DC, where every mode puts them.
            lblGrandTotal.Content = (totalA1 + totalA2 + totalA3 + totalA4 + totalA5).ToString("C");
        }

        /// <summary>
        /// Central refresh used by the picker handlers and the quick-range buttons. It picks a fill
        /// method by DailyWeeklyMonthly, and a value outside 0 to 2 does nothing. Exceptions that
        /// reach this catch are written to the log file through GlobalModules and shown in a
        /// message box.
        /// </summary>
        private void getDropoffByGroupDataFromDB()
        {
            try
            {
                if (DailyWeeklyMonthly == 0)
                {
                    // setDateInReport needs both pickers to hold a date. fillDailyData then clears
                    // and rebuilds the same day rows itself.
                    setDateInReport();
                    fillDailyData();
                }
                else if (DailyWeeklyMonthly == 1)
                    fillWeeklyData();
                else if (DailyWeeklyMonthly == 2)
                    fillMonthlyData();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropoffByGroup-getDropoffByGroupDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByGroup-getDropoffByGroupDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets a week starting on the date from GlobalModules.FirstDayOfCurrentWeek. Setting
        /// dpFrom raises dpFrom_SelectedDateChanged, which updates dtFrom, so the To date becomes
        /// that start plus 6 days. Each picker change may already refill before the explicit refill
        /// at the end.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getDropoffByGroupDataFromDB();
        }

        /// <summary>
        /// Covers the whole current month. DaysInMonth gives the last day, for example 30 for
        /// April.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
            getDropoffByGroupDataFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Covers 1 January through 31 December of the current year. As with the other range
            // buttons, the picker change events may refill too.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getDropoffByGroupDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Values above 900 map back to a ManagerR menu selection; see FromScreen.
            if (FromScreen > 900)
            {
                Royal.ManagerR managerReport = new Royal.ManagerR();
                managerReport.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerReport);
            }
            else
            {
                View.Report.ReportMain report = new View.Report.ReportMain(1);
                GlobalModules.JumpToWindow(this, report);
            }
        }

        /// <summary>
        /// Builds a plain-text receipt with ESC control codes from RawPrinterHelper and sends it
        /// raw to the invoice printer. Rows come from reports and the category totals come from the
        /// labels, so getTotal must already have run for the printout to match the grid. The
        /// printed date range comes from dtFrom and dtTo.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String receipt1 = "";
            String receipt2 = "";
            String receipt3 = "";
            String printString = "";

            receipt1 += RawPrinterHelper.escClear +
                                RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth +
                                "*Sales by Category *" + "\n";

            // Uses dtFrom and dtTo, so the header shows the range as last set by the pickers and
            // time boxes.
            receipt1 += RawPrinterHelper.escClear + RawPrinterHelper.escRight + RawPrinterHelper.escDoubleWidth + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            receipt1 += RawPrinterHelper.escClear +
            "              DC      LD      AL     PO     WF " + "\n";
            receipt1 = receipt1 + "================================================" + "\n";

            String temp = "";

            decimal numberOfTotalAmount = 0;
            for (int i = 0; i < reports.Count; i++)
            {
                // Each row prints as three lines. The first holds the label, padded to 9, and the
                // five piece counts, padded to 7 each, in DC, LD, AL, PO, WF order. The second
                // holds the DC, AL and WF amounts, and the third the LD and PO amounts. PadLeft
                // and PadRight never truncate, so a wider value shifts the rest of its line.
                temp = " ";
                temp += reports[i].Column00.PadRight(9);
                temp += reports[i].Column01.PadLeft(7);
                temp += reports[i].Column03.PadLeft(7);
                temp += reports[i].Column05.PadLeft(7);
                temp += reports[i].Column07.PadLeft(7);
                temp += reports[i].Column09.PadLeft(7) + "\n";
                temp += reports[i].Column02.PadLeft(17) + " ";
                temp += reports[i].Column06.PadLeft(13) + " ";
                temp += reports[i].Column10.PadLeft(14) + " " + "\n";
                temp += reports[i].Column04.PadLeft(24) + " ";
                temp += reports[i].Column08.PadLeft(13) + " ";
                receipt1 += temp + "\n";

                // The printed grand total is summed from the row strings in the same way getTotal
                // sums them. Each amount has its first character removed before parsing.
                numberOfTotalAmount = numberOfTotalAmount + Convert.ToDecimal(reports[i].Column02.Substring(1))
                                                          + Convert.ToDecimal(reports[i].Column04.Substring(1))
                                                          + Convert.ToDecimal(reports[i].Column06.Substring(1))
                                                          + Convert.ToDecimal(reports[i].Column08.Substring(1))
                                                          + Convert.ToDecimal(reports[i].Column10.Substring(1));
            }

            receipt1 = receipt1 + "================================================" + "\n\n";

            // The label amounts carry no currency symbol, so "$" is prepended before padding to 14
            // characters.
            receipt1 = receipt1 + "           DC Total Pcs   :" + lblDCPcs.Content.ToString().PadLeft(14) + "\n";
            receipt1 = receipt1 + "           DC Total Amt   :" + ("$" + lblDCAmt.Content.ToString()).PadLeft(14) + "\n";
            receipt1 = receipt1 + "           LD Total Pcs   :" + lblLDPcs.Content.ToString().PadLeft(14) + "\n";
            receipt1 = receipt1 + "           LD Total Amt   :" + ("$" + lblLDAmt.Content.ToString()).PadLeft(14) + "\n";
            receipt1 = receipt1 + "           AL Total Pcs   :" + lblALPcs.Content.ToString().PadLeft(14) + "\n";
            receipt1 = receipt1 + "           AL Total Amt   :" + ("$" + lblALAmt.Content.ToString()).PadLeft(14) + "\n";
            receipt1 = receipt1 + "           PO Total Pcs   :" + lblPOPcs.Content.ToString().PadLeft(14) + "\n";
            receipt1 = receipt1 + "           PO Total Amt   :" + ("$" + lblPOAmt.Content.ToString()).PadLeft(14) + "\n";
            receipt1 = receipt1 + "           WF Total Lbs   :" + lblWFLbs.Content.ToString().PadLeft(14) + "\n";
            receipt1 = receipt1 + "           WF Total Amt   :" + ("$" + lblWFAmt.Content.ToString()).PadLeft(14) + "\n\n";

            // The double-height code enlarges the grand-total line.
            receipt1 = receipt1 + RawPrinterHelper.escDoubleHeight + "                   Total :  " + numberOfTotalAmount.ToString("C").PadLeft(13);

            // A feed, the cut command and another feed end the job. receipt2 stays empty, so it
            // contributes only a blank line.
            receipt3 += "\n";
            receipt3 += RawPrinterHelper.escCutPaperAfterFeed;
            receipt3 += "\n";

            printString = receipt1 + "\n" + receipt2 + "\n" + receipt3 + "\n";
            // Sends the assembled text to the printer named in SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, printString);
        }

        /// <summary>
        /// Switches to daily mode, marks Daily green and the others blue, and refills directly
        /// without going through getDropoffByGroupDataFromDB.
        /// </summary>
        private void btnDaily_Click(object sender, RoutedEventArgs e)
        {
            DailyWeeklyMonthly = 0;

            btnDaily.Background = System.Windows.Media.Brushes.Green;
            btnWeekly.Background = System.Windows.Media.Brushes.Blue;
            btnMonthly.Background = System.Windows.Media.Brushes.Blue;
            fillDailyData();
        }

        /// <summary>
        /// Switches to weekly mode and refills at once. Weekly rows ignore the time boxes.
        /// </summary>
        private void btnWeekly_Click(object sender, RoutedEventArgs e)
        {
            DailyWeeklyMonthly = 1;

            btnDaily.Background = System.Windows.Media.Brushes.Blue;
            btnWeekly.Background = System.Windows.Media.Brushes.Green;
            btnMonthly.Background = System.Windows.Media.Brushes.Blue;
            fillWeeklyData();
        }

        /// <summary>
        /// Switches to monthly mode and refills at once. This path has no surrounding catch for
        /// database errors.
        /// </summary>
        private void btnMonthly_Click(object sender, RoutedEventArgs e)
        {
            DailyWeeklyMonthly = 2;

            btnDaily.Background = System.Windows.Media.Brushes.Blue;
            btnWeekly.Background = System.Windows.Media.Brushes.Blue;
            btnMonthly.Background = System.Windows.Media.Brushes.Green;
            fillMonthlyData();
        }

        /// <summary>
        /// Selecting all the text on click lets the next keystroke replace the whole value.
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

        /// <summary>
        /// Any time-box edit rebuilds dtFrom and dtTo, keeping their dates and taking the times
        /// from all six boxes. In daily mode it also refills, because only daily rows use the
        /// times. The null checks matter because TextChanged can fire while the XAML is still
        /// loading, before the later-named boxes are assigned.
        /// </summary>
        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            // An empty box is a normal state while the user retypes a value, so the range is only
            // rebuilt once all six boxes hold text. Non-numeric text or a value outside the
            // DateTime ranges (hour 0-23, minute and second 0-59) is ignored below and no refill
            // happens.
            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            try
            {
                // Convert.ToInt16 throws on non-numeric text, and the DateTime constructor throws
                // when a value falls outside its range. Both cases end in the catch below.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
            }
            catch (Exception)
            {
                return;
            }

            // This handler refills only when To is not before From. The other five time-box
            // handlers refill in daily mode without that check. fillDailyData itself reads the
            // text boxes, not dtFrom and dtTo.
            if ((dtTo - dtFrom).TotalDays >= 0 && DailyWeeklyMonthly == 0)
                fillDailyData();
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged, but in daily mode it refills without comparing
        /// dtFrom and dtTo.
        /// </summary>
        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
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

            if (DailyWeeklyMonthly == 0)
                fillDailyData();
        }

        /// <summary>
        /// Same steps as txtFromMin_TextChanged: it rebuilds both times from all six boxes, then
        /// refills when in daily mode.
        /// </summary>
        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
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

            if (DailyWeeklyMonthly == 0)
                fillDailyData();
        }

        /// <summary>
        /// Same steps as txtFromMin_TextChanged, triggered by the To hour box.
        /// </summary>
        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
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

            if (DailyWeeklyMonthly == 0)
                fillDailyData();
        }

        /// <summary>
        /// Same steps as txtFromMin_TextChanged, triggered by the To minute box.
        /// </summary>
        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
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

            if (DailyWeeklyMonthly == 0)
                fillDailyData();
        }

        /// <summary>
        /// Same steps as txtFromMin_TextChanged, triggered by the To second box. Invalid or empty
        /// text leaves both dtFrom and dtTo unchanged.
        /// </summary>
        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((txtFromHour == null) || (txtFromMin == null) || (txtFromSec == null) || (txtToHour == null) || (txtToMin == null) || (txtToSec == null))
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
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

            if (DailyWeeklyMonthly == 0)
                fillDailyData();
        }
    }
}
