/*
 * Shows an income summary for a date range or a clock-in shift: it fills on-screen labels and a
 * row collection from SQL Server and prints both to a receipt printer. When the control loads, and
 * on each date picker change, three queries run in a fixed order. First, payment totals by kind
 * and pay type go into the labels. Then wash and fold totals, and finally sales item totals, go
 * into Reports. The fields dtFrom and dtTo are set only by the picker change handlers and are read
 * by the later two queries and by the income query in its date range mode. The thermal print
 * handler builds its text from the label contents and the Reports rows rather than querying again.
 */
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using MainModule.Model;
using MainModule.Common;
using MainModule.Report;

namespace MainModule.Report
{
    public partial class SalesSummary2 : System.Windows.Controls.UserControl
    {
        #region database connection info !!!
        private string connectionString = "";
        #endregion

        #region public properties -------------------------
        public string Parent { get; set; }
        /// <summary>
        /// Start and end of the shift window that the income query uses whenever EmployeeID is not
        /// -1.
        /// </summary>
        public DateTime ClockIn { get; set; }
        public DateTime ClockOut { get; set; }
        /// <summary>
        /// The value -1 selects the date picker range for the income query. Any other value,
        /// including the default 0, selects the ClockIn to ClockOut window. The wash and fold and
        /// sales item queries ignore it and use the picker range.
        /// </summary>
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }

        /// <summary>
        /// Only the value 1 lets the return button navigate; any other value leaves that button
        /// doing nothing.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Holds wash and fold rows and sales item rows side by side, told apart by Column01 being
        /// "Wash &amp; Fold" or "Items". The thermal print walks it in stored order.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return this.reports; }
            set { this.reports = value; }
        }
        #endregion

        #region private properties -------------------------
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        #endregion

        #region context variable
        /// <summary>
        /// Stays -1 unless the int constructor supplies a value.
        /// </summary>
        private int Page_GroupButtonID = -1;
        /// <summary>
        /// Until dpTo first reports a date, dtTo is DateTime.MinValue, so the range check in
        /// dpFrom's handler fails and nothing reloads from that handler.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Sum of every item's pound total from the latest wash and fold query, shown in
        /// lblGrandTotalPounds.
        /// </summary>
        private int Page_TotalPounds;
        #endregion

        public SalesSummary2()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Puts both pickers on today, then loads all three sections. The wash and fold query must
        /// run before the sales item query, because it clears every row of Reports while the sales
        /// item query removes only its own rows.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
            getIncomeDataFromDB();
            getWashAndFoldFromDB();
            getSaleItemsDataFromDB();
        }

        /// <summary>
        /// Appends Password, User Id, Initial Catalog and Data Source pairs to connectionString,
        /// with Data Source written as address comma port, the SQL Server form for a TCP port. Each
        /// call appends again, so it runs once per constructor.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Sets both pickers to midnight today. When the change handlers take these values, the
        /// queries see a one-day range, because they add a day to the end date.
        /// </summary>
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Stores the group button id before the components are built; otherwise it matches the
        /// parameterless constructor.
        /// </summary>
        public SalesSummary2(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Opens the MainR window through GlobalModules.JumpToWindow when FromScreen is 1.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
            {
                MainModule.Royal.MainR mainR = new Royal.MainR();
                GlobalModules.JumpToWindow(this, mainR);
            }
        }

        /// <summary>
        /// A cleared start picker falls back to midnight today. The reload runs only when the end
        /// is on or after the start: from day 10 to day 3 gives -7 days and leaves the previous
        /// figures on screen.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = (DateTime)date;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDataFromDB();
                getWashAndFoldFromDB();
                getSaleItemsDataFromDB();
            }
        }

        /// <summary>
        /// A cleared end picker uses now plus ten years, leaving the range open ended. Unlike the
        /// date-only fallback for the start, this value keeps the time of day.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = (DateTime)date;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDataFromDB();
                getWashAndFoldFromDB();
                getSaleItemsDataFromDB();
            }
        }

        /// <summary>
        /// dtFrom is read right after dpFrom is set, so the end date is six days after whatever
        /// dtFrom holds once dpFrom's change handler has run. Only the income query is called here;
        /// the other two sections reload only through the pickers' change handlers.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getIncomeDataFromDB();
        }

        /// <summary>
        /// DaysInMonth makes the last day 28, 29, 30 or 31 as the month requires, for example 29
        /// for February in a leap year.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime now = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(now.Year, now.Month, 1);
            dpTo.SelectedDate = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));
            getIncomeDataFromDB();
        }

        /// <summary>
        /// Covers January 1 through December 31 of the current year. Like the week and month
        /// buttons, it calls only the income query itself.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getIncomeDataFromDB();
        }

        /// <summary>
        /// Reads income rows with PayType above 0 and sums cash, credit card and check amounts per
        /// kind into local buckets. It then writes four label groups: sales items, wash and fold,
        /// others, and totals. All labels are set only after the whole row loop succeeds.
        /// </summary>
        private void getIncomeDataFromDB()
        {
            decimal CA_Wash = 0, CC_Wash = 0, CK_Wash = 0;
            decimal CA_Dry = 0, CC_Dry = 0, CK_Dry = 0;
            decimal CA_Fold = 0, CC_Fold = 0, CK_Fold = 0;
            decimal CA_Iron = 0, CC_Iron = 0, CK_Iron = 0;
            decimal CA_Others11 = 0, CC_Others11 = 0, CK_Others11 = 0;
            decimal CA_SaleInvoice = 0, CC_SaleInvoice = 0, SaleInvoice = 0;
            decimal CA_Other1 = 0, CC_Other1 = 0, CK_Other1 = 0;
            decimal CA_Other2 = 0, CC_Other2 = 0, CK_Other2 = 0;
            decimal WCCA, WCCC, WCCK;
            decimal OthersCA, OthersCC, OthersCK;
            decimal TotalCA, TotalCC, TotalCK;

            try
            {
                DateTime FromDate = Convert.ToDateTime(dpFrom.SelectedDate);
                DateTime ToDate = Convert.ToDateTime(dpTo.SelectedDate);

                string SQL = "";
                DateTime periodStart;
                DateTime periodEnd;

                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Both branches use the same SQL and differ only in the window. Date mode adds a
                // day to the end because BETWEEN compares full timestamps: an end of day 5 at
                // midnight becomes day 6 at midnight, so every payment on day 5 counts, as does
                // one made exactly at midnight of day 6.
                if (EmployeeID == -1)
                {
                    SQL = "Select * From Income where PayType > 0 and PaidDate Between @PeriodStart and @PeriodEnd";
                    periodStart = dtFrom;
                    periodEnd = dtTo.AddDays(1);
                }
                else
                {
                    SQL = "Select * From Income where PayType > 0 and PaidDate Between @PeriodStart and @PeriodEnd";
                    periodStart = this.ClockIn;
                    periodEnd = this.ClockOut;
                }
                SqlCommand command = new SqlCommand(SQL, conn) { CommandType = CommandType.Text };
                command.Parameters.AddWithValue("@PeriodStart", periodStart);
                command.Parameters.AddWithValue("@PeriodEnd", periodEnd);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again when
                // done.
                adapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Each row adds its payCash, payCreditCard and payCheck to one bucket
                        // chosen by Kinds. Kinds 3 and 4 share Fold, and 5 and 11 share Iron.
                        // Kinds 6 to 10 and 20 are skipped, as is any kind with no case. A null in
                        // Kinds or a pay column makes the conversion throw, which ends the method
                        // in the catch with no label changed.
                        switch (Convert.ToInt16(row["Kinds"]))
                        {
                            case 1: //Wash
                                CA_Wash += Convert.ToDecimal(row["payCash"]);
                                CC_Wash += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Wash += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 2: //Dry
                                CA_Dry += Convert.ToDecimal(row["payCash"]);
                                CC_Dry += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Dry += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 3: //Fold
                            case 4: //Fold
                                CA_Fold += Convert.ToDecimal(row["payCash"]);
                                CC_Fold += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Fold += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 5: // Iron
                            case 11: //Others 11
                                CA_Iron += Convert.ToDecimal(row["payCash"]);
                                CC_Iron += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Iron += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 19://SaleInvoice
                                CA_SaleInvoice += Convert.ToDecimal(row["payCash"]);
                                CC_SaleInvoice += Convert.ToDecimal(row["payCreditCard"]);
                                SaleInvoice += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 21:
                                CA_Other1 += Convert.ToDecimal(row["payCash"]);
                                CC_Other1 += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Other1 += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 22:
                                CA_Other2 += Convert.ToDecimal(row["payCash"]);
                                CC_Other2 += Convert.ToDecimal(row["payCreditCard"]);
                                CK_Other2 += Convert.ToDecimal(row["payCheck"]);
                                break;
                            case 6:
                                break;
                            case 7:
                                break;
                            case 8:
                                break;
                            case 9:
                                break;
                            case 10: //Table
                                break;
                            case 20:  //Cash Drawer
                                break;
                        }
                    }
                }
                // The invariant 0.00 pattern shows 1234.5 as $1234.50, with a dot and no thousands
                // separator.
                lblSaleItems_Cash.Content = "$" + CA_SaleInvoice.ToString("0.00", CultureInfo.InvariantCulture);
                lblSaleItems_CC.Content = "$" + CC_SaleInvoice.ToString("0.00", CultureInfo.InvariantCulture);
                lblSaleItems_Check.Content = "$" + SaleInvoice.ToString("0.00", CultureInfo.InvariantCulture);
                lblSaleItems_Total.Content = "$" + (CA_SaleInvoice + CC_SaleInvoice + SaleInvoice).ToString("0.00", CultureInfo.InvariantCulture);

                // Wash and fold covers the Wash, Dry, Fold, Other1 and Other2 buckets, which are
                // kinds 1 to 4, 21 and 22.
                lblWashFold_Cash.Content = "$" + (CA_Wash + CA_Dry + CA_Fold + CA_Other1 + CA_Other2).ToString("0.00", CultureInfo.InvariantCulture);
                lblWashFold_CC.Content = "$" + (CC_Wash + CC_Dry + CC_Fold + CC_Other1 + CC_Other2).ToString("0.00", CultureInfo.InvariantCulture);
                lblWashFold_Check.Content = "$" + (CK_Wash + CK_Dry + CK_Fold + CK_Other1 + CK_Other2).ToString("0.00", CultureInfo.InvariantCulture);
                lblWashFold_Total.Content = "$" + (CA_Wash + CA_Dry + CA_Fold + CA_Other1 + CA_Other2 + CC_Wash + CC_Dry + CC_Fold + CC_Other1 + CC_Other2 + CK_Wash + CK_Dry + CK_Fold + CK_Other1 + CK_Other2).ToString("0.00", CultureInfo.InvariantCulture);

                // Nothing is ever added to the Others11 sums, so these labels carry the Iron
                // bucket, which holds kinds 5 and 11.
                lblOthers_Cash.Content = "$" + (CA_Iron + CA_Others11).ToString("0.00", CultureInfo.InvariantCulture);
                lblOthers_CC.Content = "$" + (CC_Iron + CC_Others11).ToString("0.00", CultureInfo.InvariantCulture);
                lblOthers_Check.Content = "$" + (CK_Iron + CK_Others11).ToString("0.00", CultureInfo.InvariantCulture);
                lblOthers_Total.Content = "$" + (CA_Iron + CA_Others11 + CC_Iron + CC_Others11 + CK_Iron + CK_Others11).ToString("0.00", CultureInfo.InvariantCulture);

                // Worked example: one kind 1 row paying 10 cash and one kind 19 row paying 5 by
                // card give Total_Cash $10.00, Total_CC $5.00, Total_Check $0.00 and a grand total
                // of $15.00.
                WCCA = CA_SaleInvoice + CA_Wash + CA_Dry + CA_Fold + CA_Other1 + CA_Other2;
                WCCC = CC_SaleInvoice + CC_Wash + CC_Dry + CC_Fold + CC_Other1 + CC_Other2;
                WCCK = SaleInvoice + CK_Wash + CK_Dry + CK_Fold + CK_Other1 + CK_Other2;
                OthersCA = CA_Iron + CA_Others11;
                OthersCC = CC_Iron + CC_Others11;
                OthersCK = CK_Iron + CK_Others11;
                TotalCA = WCCA + OthersCA;
                TotalCC = WCCC + OthersCC;
                TotalCK = WCCK + OthersCK;

                lblTotal_Cash.Content = "$" + TotalCA.ToString("0.00", CultureInfo.InvariantCulture);
                lblTotal_CC.Content = "$" + TotalCC.ToString("0.00", CultureInfo.InvariantCulture);
                lblTotal_Check.Content = "$" + TotalCK.ToString("0.00", CultureInfo.InvariantCulture);
                lblGrandTotal.Content = "$" + (TotalCA + TotalCC + TotalCK).ToString("0.00", CultureInfo.InvariantCulture);

                conn.Close();
            }
            catch (Exception ex)
            {
                // This handler only shows the message; it does not write it to the log file as the
                // other two queries do.
                System.Windows.MessageBox.Show("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sums FinalPrice and pounds per item for invoice lines whose itemcode contains W and
        /// whose CreateDate falls in the picker range plus one day. It joins the item descriptions
        /// and orders by DisplayOrder. Pounds come from casting the comment column to INT, so a
        /// non-numeric comment makes SQL Server raise an error that reaches the catch.
        /// </summary>
        private void getWashAndFoldFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand command = new SqlCommand(
                    "select ITEM.ItemID, Description, TotalAmount, TotalPounds from ITEM " +
                    " inner join ( Select itemid, sum(FinalPrice) as TotalAmount, sum(cast(comment as INT)) as TotalPounds "
                    + "from InvoiceItem where itemcode like '%W%' and " +
                    " CreateDate Between @DateFrom and @DateTo"
                    + " group by ItemID ) POUNDSALES " +
                    " on POUNDSALES.ItemID = ITEM.ItemID " +
                    " order by DisplayOrder", conn) { CommandType = CommandType.Text };
                command.Parameters.AddWithValue("@DateFrom", dtFrom);
                command.Parameters.AddWithValue("@DateTo", dtTo.AddDays(1));
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // Clearing all of Reports, not just the wash and fold rows, is why this query must
                // run before the sales item query.
                this.Reports.Clear();
                ReportTemplate report;
                // Pounds restart from zero on every query.
                Page_TotalPounds = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        report = new ReportTemplate();
                        report.Column01 = "Wash & Fold";
                        report.Column02 = Convert.ToString(row["Description"]);
                        report.Column03 = "$" + Convert.ToDecimal(row["TotalAmount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Convert.ToInt16 caps each item's pound total at 32767. A larger sum
                        // throws OverflowException and ends in the catch: the rows added so far
                        // stay in Reports and the pounds label keeps its old value.
                        report.Column04 = Convert.ToInt16(row["TotalPounds"]).ToString() + " lbs";

                        Page_TotalPounds = Page_TotalPounds + Convert.ToInt16(row["TotalPounds"]);
                        reports.Add(report);
                    }
                }
                // Shows the plain number without the lbs suffix the rows carry.
                lblGrandTotalPounds.Content = Page_TotalPounds.ToString();
                conn.Close();
            }
            catch (Exception ex)
            {
                // Errors are both appended to the log file and shown in a message box.
                GlobalModules.writeMessageToFile("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Totals Quantity and TotalAmount per item over sales invoices whose TrDate falls in the
        /// picker range plus one day, joined to SalesItem for the description and StockLevel. The
        /// query has no ORDER BY, so the rows come in whatever order SQL Server returns them.
        /// </summary>
        private void getSaleItemsDataFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand command = new SqlCommand(
                     " Select Sales.ItemID, Sales.TQuantity, Sales.TAmount, SalesItem.Description, StockLevel from SalesItem inner join " +
                    " ( select ItemID, SUM(Quantity) as TQuantity, SUM(TotalAmount) as TAmount " +
                    " From SalesInvoice inner join SalesInvoiceItem on SalesInvoice.ID = SalesInvoiceItem.InvoiceID" +
                    " where TrDate Between @DateFrom and @DateTo" +
                    " group by itemid" +
                    " ) as Sales  On Sales.ItemID = SalesItem.ID "
                    , conn) { CommandType = CommandType.Text };
                command.Parameters.AddWithValue("@DateFrom", dtFrom);
                command.Parameters.AddWithValue("@DateTo", dtTo.AddDays(1));
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // This removes earlier item rows before adding new ones. Wash and fold rows stay
                // in Reports.
                for (int i = this.Reports.Count - 1; i >= 0; i--)
                {
                    // Walking from the end keeps the indexes valid: RemoveAt shifts later rows
                    // left, which a forward loop would step over.
                    if (this.Reports[i].Column01 == "Items")
                        this.Reports.RemoveAt(i);
                }
                ReportTemplate report;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        report = new ReportTemplate();
                        report.Column01 = "Items";
                        report.Column02 = Convert.ToString(row["Description"]);
                        report.Column03 = "$" + Convert.ToDecimal(row["TAmount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Convert.ToString turns a database null into an empty string, so a
                        // missing StockLevel prints as a blank column rather than throwing.
                        report.Column04 = Convert.ToString(row["TQuantity"]);

                        report.Column05 = Convert.ToString(row["StockLevel"]);

                        reports.Add(report);
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds one raw text block with the printer escape codes from RawPrinterHelper and sends
        /// it in a single call. It reads the labels and Reports as they stand, so it prints
        /// whatever the last loads left.
        /// </summary>
        private void btnThermal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The target printer comes from the invoice printer setting.
                string sPrinterName = MainModule.Common.SettingInfo.InvoicePrinterName;

                string printData = "";
                printData = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Income Summary \n";

                // A cleared picker formats as empty text, leaving only the dash on that side of
                // the period.
                string dtFromTo = String.Format("{0:MM/dd/yy}", this.dpFrom.SelectedDate) + " - " + String.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
                printData = printData + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + dtFromTo + "\n";
                printData = printData + "\n";

                printData = printData + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn;
                printData = printData + "    Sales Items   Wash&Fold   Others     Total \n";
                printData = printData + "\n";
                string CAValue = "";
                string CCValue = "";
                string CKValue = "";
                // The labels hold strings such as "$12.50", and a string ignores the N0 specifier,
                // so the label text prints unchanged, right-aligned in 11 characters. Two label
                // characters plus four 11-wide columns make a 46-character row. A value longer
                // than 11 is not cut and pushes the later columns right.
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblSaleItems_Cash.Content).PadLeft(11);
                printData = printData + "CA" + CAValue;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblWashFold_Cash.Content).PadLeft(11);
                printData = printData + CAValue;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblOthers_Cash.Content).PadLeft(11);
                printData = printData + CAValue;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblTotal_Cash.Content).PadLeft(11);
                printData = printData + CAValue;
                printData = printData + "\n";
                CCValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblSaleItems_CC.Content).PadLeft(11);
                printData = printData + "CC" + CCValue;
                CCValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblWashFold_CC.Content).PadLeft(11);
                printData = printData + CCValue;
                CCValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblOthers_CC.Content).PadLeft(11);
                printData = printData + CCValue;
                CCValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblTotal_CC.Content).PadLeft(11);
                printData = printData + CCValue;
                printData = printData + "\n";
                CKValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblSaleItems_Check.Content).PadLeft(11);
                printData = printData + "CH" + CKValue;
                CKValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblWashFold_Check.Content).PadLeft(11);
                printData = printData + CKValue;
                CKValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblOthers_Check.Content).PadLeft(11);
                printData = printData + CKValue;
                CKValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblTotal_Check.Content).PadLeft(11);
                printData = printData + CKValue;
                printData = printData + "\n";
                printData = printData + "    --------------------------------------------";
                printData = printData + RawPrinterHelper.escEmpOn;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblSaleItems_Total.Content).PadLeft(11);
                printData = printData + "To" + CAValue;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblWashFold_Total.Content).PadLeft(11);
                printData = printData + CAValue;
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblOthers_Total.Content).PadLeft(11);
                printData = printData + CAValue;
                // The grand total is padded to 10, one less than the other columns.
                CAValue = String.Format(CultureInfo.InvariantCulture, "{0:N0}", lblGrandTotal.Content).PadLeft(10);
                printData = printData + CAValue;
                printData = printData + "\n";
                // Right-aligns the pounds line to the same 46-character width as the rows above.
                printData = printData + ("Total Pounds(lbs) : " + lblGrandTotalPounds.Content?.ToString()).PadLeft(46);
                printData = printData + "\n";
                printData = printData + "\n";
                printData = printData + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Sale Items\n";
                printData = printData + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "\n";
                printData = printData + "   Description     Amount   Qty/lbs     Stock  \n";
                printData = printData + "\n";
                string input = "";
                // Prints every row in Reports in the order the queries added them. Wash and fold
                // rows never set Column05, so their Stock column is left to whatever
                // ReportTemplate holds by default.
                for (int i = 0; i < reports.Count; i++)
                {
                    // Descriptions are fixed at 13 characters: "Detergent" (9) is padded with 4
                    // spaces, and a 20-character name keeps its first 12 and gets one space.
                    if (reports[i].Column02.Length < 12)
                    {
                        input = reports[i].Column02.PadRight(13);
                    }
                    else
                    {
                        input = reports[i].Column02.Substring(0, 12) + " ";
                    }
                    printData += input;
                    // Amount, quantity or pounds, and stock each take 11 right-aligned characters,
                    // so a row is 13 plus 33, or 46, characters.
                    input = String.Format("{0}", reports[i].Column03).PadLeft(11);
                    printData += input;
                    input = String.Format("{0}", reports[i].Column04).PadLeft(11);
                    printData += input;
                    input = String.Format("{0}", reports[i].Column05).PadLeft(11);
                    printData += input;
                    printData = printData + "\n";
                }
                // Blank lines feed the paper past the cutter before the cut command; more newlines
                // follow it.
                printData = printData + RawPrinterHelper.escHEmpOff;
                printData = printData + "\n\n\n\n\n\n";
                printData = printData + RawPrinterHelper.escCutPaperAfterFeed;
                printData += "\n\n\n";

                // Hands the whole block to RawPrinterHelper.PrintString in one call; any exception
                // from it goes to the log file and a message box.
                RawPrinterHelper.PrintString(sPrinterName, printData);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SalesSummary-btnThermal() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("SalesSummary-btnThermal() : Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs after the report viewer finishes rendering and passes its LocalReport to
        /// ReportPrint.Export.
        /// </summary>
        private void ReportIncomeSummary_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            ReportPrint Export = new ReportPrint();
            Export.Export(ReportIncomeSummary.LocalReport);
        }
    }
}
