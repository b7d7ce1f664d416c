/*
 * Totals the Income rows paid inside a chosen date-and-time window, grouped by kind and split into
 * cash, card and check, and shows the sums in labels. That window can then be saved as a new
 * active CashDrReset row, printed on a receipt printer, or replaced by a saved row picked from a
 * history dialog. On load, the window starts where the newest active reset ended and stops at the
 * current time. Each date picker change updates dtFrom or dtTo and reruns the query. The formatted
 * label text is the shared state: saving, receipt printing and report data all read it back. An
 * on-screen keypad types into whichever time box last lost keyboard focus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using MainModule.Common;

namespace MainModule.Report
{
    public partial class CashDrawerReset : UserControl
    {
        /// <summary>
        /// Date parts of the window. Only Year, Month and Day are read, and the time comes from the
        /// text boxes. Only the picker handlers set these fields. Until a handler runs they hold
        /// DateTime.MinValue, which getIncomeDataFromDB rejects with its year-2000 check.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// The box the keypad, Enter and Clear buttons act on. The LostKeyboardFocus handlers set
        /// it when focus moves to a keypad button. It stays null until some box has lost focus.
        /// </summary>
        private TextBox _currentTextbox;
        /// <summary>
        /// Built once by setDBConnetionInfoString from the separate DBConnectionInfo fields. Only
        /// the history lookup in getIncomeDataFromDB_ii uses it. The other queries use
        /// DBConnectionInfo.dbConnectionString.
        /// </summary>
        private String connectionString = "";

        /// <summary>
        /// Read only by btnReturn_Click. A non-empty value, together with a FromScreen that is not
        /// 1 and not above 900, makes the return button do nothing.
        /// </summary>
        public string Parent { get; set; }
        /// <summary>
        /// Selects the screen btnReturn_Click opens. 1 opens MainR. Values above 900 open ManagerR
        /// with the value minus 900 as its menu selection. Any other value falls through to the
        /// Parent and group-button checks.
        /// </summary>
        public int FromScreen { get; set; }

        private int Page_GroupButtonID = -1; // -1 = not using GroupButtonID

        private String StoreOpenTime = "";

        /// <summary>
        /// Rows for the local report, each one a snapshot of the label text. setObjectForPrint
        /// appends to this list and nothing here clears it, so each call adds one more row.
        /// </summary>
        private List<IncomeSummary> incomeSummarys = new List<IncomeSummary>();
        // thermal
        private string PrinterName = "";

        /// <summary>
        /// Builds the connection string right after the XAML loads. The window and totals are
        /// filled later, in UserControl_Loaded.
        /// </summary>
        public CashDrawerReset()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// The order matters. The pickers and time boxes must be filled before the totals query
        /// runs, because getIncomeDataFromDB reads all six time boxes. The picker handlers can fire
        /// an earlier query while only some boxes are set. This explicit call runs after all of
        /// them are filled, so the shown totals match the final window.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setBeginEndDate();
            getIncomeDataFromDB();
            // Cached for btnOpenDr_Click. btnThermal_Click reads the setting again itself instead
            // of using this field.
            PrinterName = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Appends key=value pairs to the current string. It runs once per constructor, so each key
        /// appears once. The resulting shape is Password, User Id, a fixed Initial Catalog, and a
        /// Data Source that joins the address and port with a comma, the SQL Server client form for
        /// host,port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Kept as a separate step of loading. All of its work is in getLastDateFromDB.
        /// </summary>
        private void setBeginEndDate()
        {
            getLastDateFromDB();
        }

        /// <summary>
        /// Sets the pickers and the six time boxes that define the window. SqlDataAdapter.Fill
        /// opens and closes the connection itself, so it is never opened here. On any failure the
        /// full exception text is shown, and the boxes keep whatever they held before.
        /// </summary>
        private void getLastDateFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Newest first, so Rows[0] is the latest active reset. The reset handler sets
                // CreatedDate equal to the saved EndDate, so this ordering is by period end and
                // not by the moment of saving.
                SqlCommand sqlCmd = new SqlCommand("Select * From CashDrReset where  Active = 'True' Order by CreatedDate Desc "
                         , conn);
                sqlCmd.CommandType = CommandType.Text;
                SqlDataAdapter sda = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The new From date is the last active reset's EndDate. The
                    // time boxes take the hour, minute and second of CreatedDate. The
                    // reset handler writes CreatedDate and EndDate from the same values, so the
                    // two agree for rows this screen saved. Example: EndDate 14:30:05 gives From
                    // 14:30:05. Only the date part of the picker
                    // is used downstream, via dtFrom.
                    dpFrom.SelectedDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["EndDate"]);
                    txtHHFrom.Text = Convert.ToDateTime(ds.Tables[0].Rows[0]["CreatedDate"]).ToString("HH");
                    txtMMFrom.Text = Convert.ToDateTime(ds.Tables[0].Rows[0]["CreatedDate"]).ToString("mm");
                    txtSSFrom.Text = Convert.ToDateTime(ds.Tables[0].Rows[0]["CreatedDate"]).ToString("ss");
                    // The window always ends at the current date and time on load, whether or not
                    // a previous reset exists.
                    dpTo.SelectedDate = DateTime.Now.Date;
                    txtHHTo.Text = DateTime.Now.ToString("HH");
                    txtMMTo.Text = DateTime.Now.ToString("mm");
                    txtSSTo.Text = DateTime.Now.ToString("ss");
                }
                else
                {
                    // With no active reset on record, the window starts at midnight today.
                    // Example: opening the screen at 15:42:10 gives today 00:00:00 to today
                    // 15:42:10.
                    dpFrom.SelectedDate = DateTime.Now.Date;
                    txtHHFrom.Text = "00";
                    txtMMFrom.Text = "00";
                    txtSSFrom.Text = "00";
                    dpTo.SelectedDate = DateTime.Now.Date;
                    txtHHTo.Text = DateTime.Now.ToString("HH");
                    txtMMTo.Text = DateTime.Now.ToString("mm");
                    txtSSTo.Text = DateTime.Now.ToString("ss");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Like the default constructor, but it also records a group button ID. A value other than
        /// -1 sends the return button to ReportMain instead of DropSummary.
        /// </summary>
        public CashDrawerReset(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Navigation depends first on FromScreen and then on Parent and Page_GroupButtonID. When
        /// Parent holds any text and FromScreen is neither 1 nor above 900, no branch runs and the
        /// control stays shown.
        /// </summary>
        private void btnReturn_Click(object sender, System.Windows.RoutedEventArgs e)
        {            
            if (FromScreen == 1)
            {
                MainModule.Royal.MainR tMainR = new MainModule.Royal.MainR();
                GlobalModules.JumpToWindow(this, tMainR);
            }
            else if (FromScreen > 900)
            {
                MainModule.Royal.ManagerR tSalesSummaryR = new MainModule.Royal.ManagerR();
                // Removes the offset that marks a manager menu entry. Example: FromScreen 903
                // opens ManagerR with MenuSelection 3.
                tSalesSummaryR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, tSalesSummaryR);
            }
            else
            {
                // Only an empty Parent leads to a jump. The group button ID then picks between the
                // drop summary and the report main screen.
                if (string.IsNullOrEmpty(Parent))
                {
                    if (Page_GroupButtonID == -1)
                    {
                        Drop.Summary.DropSummary tDropSummary = new Drop.Summary.DropSummary();
                        GlobalModules.JumpToWindow(this, tDropSummary);
                    }
                    else
                    {
                        View.Report.ReportMain tLaundryOffPickup = new View.Report.ReportMain(1);
                        GlobalModules.JumpToWindow(this, tLaundryOffPickup);
                    }
                }
            }          
        }

        /// <summary>
        /// Runs whenever the From picker's date changes, including when getLastDateFromDB or
        /// getIncomeDataFromDB_ii set it in code.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker tdp = (DatePicker)sender;
            DateTime? tDate = tdp.SelectedDate;
            // A cleared picker counts as today, so dtFrom never keeps a stale date.
            if (!tDate.HasValue)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = tDate.Value;
            // Requeries only when To is on or after From by date. Example: at load, dtTo is still
            // DateTime.MinValue when From is set first, so the difference is negative and no query
            // runs until the To picker is filled.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDataFromDB();
            }
        }

        /// <summary>
        /// Mirror of the From handler. It updates dtTo and requeries when the dates are in order.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker tdp = (DatePicker)sender;
            DateTime? tDate = tdp.SelectedDate;
            // A cleared To picker stands for an open end ten years ahead. Only its date part is
            // used, combined with the To time boxes.
            if (!tDate.HasValue)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = tDate.Value;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDataFromDB();
            }
        }

        /// <summary>
        /// Sums Income rows in the half-open window from begin to end, by the Kinds code, into
        /// per-kind cash, card and check totals. It then writes the currency-formatted results to
        /// the labels. The labels are the only output, and saving, printing and the report all read
        /// them back. Any failure, such as a time box that is not a number or an hour out of range,
        /// is logged to file and shown. The labels then keep their previous values.
        /// </summary>
        private void getIncomeDataFromDB()
        {
            int TotalPickUp = 0;
            int TotalPickUp2 = 0;
            decimal PrepayCash = 0;
            decimal PrepayCreditCard = 0;
            decimal PrepayCheck = 0;
            decimal PickUpCash = 0;
            decimal PickUpCreditCard = 0;
            decimal PickUpCheck = 0;
            decimal AccountCash = 0;
            decimal AccountCreditCard = 0;
            decimal AccountCheck = 0;
            decimal SalesCash = 0;
            decimal SalesCreditCard = 0;
            decimal SalesCheck = 0;
            decimal Discount = 0;
            decimal AdjustCash = 0;
            decimal AdjustCreditCard = 0;
            decimal AdjustCheck = 0;
            decimal TotalCash = 0;
            decimal TotalCC = 0;
            decimal TotalCheck = 0;
            decimal RegisterIn = 0;
            decimal RegisterOut = 0;

            try
            {
                // Joins the picker date with the typed time. Example: dtFrom of 2 March plus boxes
                // 14, 30 and 05 gives 2 March 14:30:05. Text that is not a number makes
                // Convert.ToInt16 throw, and an hour above 23 makes the DateTime constructor
                // throw. Both go to the catch.
                DateTime MyBeginDate = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtHHFrom.Text), Convert.ToInt16(txtMMFrom.Text), Convert.ToInt16(txtSSFrom.Text));
                DateTime MyEndDate = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtHHTo.Text), Convert.ToInt16(txtMMTo.Text), Convert.ToInt16(txtSSTo.Text));
                // Stops when either end is still DateTime.MinValue, as it is before a picker
                // handler has run. The labels are left untouched.
                if (MyBeginDate < (new DateTime(2000, 1, 1)) || MyEndDate < (new DateTime(2000, 1, 1)))
                {
                    return;
                }
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand sqlCmd = new SqlCommand();
                // The window includes its begin time but not its end time. The next window
                // begins at this EndDate, so a row is counted once and none is skipped.
                sqlCmd = new SqlCommand("Select * From Income where PayType > 0 and PaidDate >= @BeginDate and PaidDate < @EndDate"
                    , conn);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.Add("@BeginDate", SqlDbType.DateTime).Value = MyBeginDate;
                sqlCmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = MyEndDate;
                SqlDataAdapter sda = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                

                int iTax = 1;
                // With no rows the loop is skipped, and every label below shows zero in currency
                // format.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drow in ds.Tables[0].Rows)
                    {
                        // Each kind adds its payCash, payCreditCard and payCheck columns to one
                        // bucket. Kinds not listed here are ignored. Cases 201 and 202 read the
                        // Amount column instead.
                        switch (Convert.ToInt16(drow["Kinds"]))
                        {
                            case 1://PrepayCash
                                PrepayCash += Convert.ToDecimal(drow["payCash"]);
                                PrepayCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                PrepayCheck += Convert.ToDecimal(drow["payCheck"]);

                                // Counts the space-separated invoice numbers on the row. Example:
                                // "1001 1002 1003" adds 3. An empty string still splits into one
                                // element, so it adds 1.
                                string[] vPrepayInvoiceNo = Convert.ToString(drow["InvoiceNo"]).Split(' ');
                                TotalPickUp += vPrepayInvoiceNo.Length;

                                break;
                            case 2://PickUpCash
                                PickUpCash += Convert.ToDecimal(drow["payCash"]);
                                PickUpCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                PickUpCheck += Convert.ToDecimal(drow["payCheck"]);
                                string[] vPickUpInvoiceNo = Convert.ToString(drow["InvoiceNo"]).Split(' ');
                                TotalPickUp2 += vPickUpInvoiceNo.Length;
                                break;
                            case 3:
                            case 4://AccountCash
                                AccountCash += Convert.ToDecimal(drow["payCash"]);
                                AccountCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                AccountCheck += Convert.ToDecimal(drow["payCheck"]);
                                break;

                            // Added to the same pickup buckets as case 2 but without touching the
                            // pickup invoice count.
                            case 5://Partial Pickup Cash
                                PickUpCash += Convert.ToDecimal(drow["payCash"]);
                                PickUpCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                PickUpCheck += Convert.ToDecimal(drow["payCheck"]);
                                break;

                            case 11:// It is from the Cash Drawer Screen to adjust the income 2016.12.19
                                // A non-null iStrInt1 moves this adjustment into an existing
                                // bucket. 1 means prepay and 2 means pickup, and each takes one
                                // off that bucket's count. Any other non-null value adds nothing.
                                // A null iStrInt1 adds the amounts to the separate Adjust buckets.
                                if (!DBNull.Value.Equals(drow["iStrInt1"]))
                                {
                                    iTax = Convert.ToInt32(drow["iStrInt1"]);
                                    if (iTax == 1)
                                    {
                                        PrepayCash += Convert.ToDecimal(drow["payCash"]);
                                        PrepayCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                        PrepayCheck += Convert.ToDecimal(drow["payCheck"]);
                                        TotalPickUp--;
                                    }
                                    else if (iTax == 2)
                                    {
                                        PickUpCash += Convert.ToDecimal(drow["payCash"]);
                                        PickUpCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                        PickUpCheck += Convert.ToDecimal(drow["payCheck"]);
                                        TotalPickUp2--;
                                    }
                                }
                                else
                                {
                                    // Adjust amounts have no labels of their own, but they are
                                    // part of TotalCash, TotalCC and TotalCheck below.
                                    AdjustCash += Convert.ToDecimal(drow["payCash"]);
                                    AdjustCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                    AdjustCheck += Convert.ToDecimal(drow["payCheck"]);
                                }
                                break;
                            case 19:
                                SalesCash += Convert.ToDecimal(drow["payCash"]);
                                SalesCreditCard += Convert.ToDecimal(drow["payCreditCard"]);
                                SalesCheck += Convert.ToDecimal(drow["payCheck"]);
                                
                                break;
                            
                            
                            // Register movements count only when iStrInt1 is null. They stay out
                            // of the payment-type totals and are applied only in the final total.
                            case 201:// register in
                                if (DBNull.Value.Equals(drow["iStrInt1"]))
                                {
                                    RegisterIn += Convert.ToDecimal(drow["Amount"]);
                                }

                                break;
                            case 202:// register out
                                if (DBNull.Value.Equals(drow["iStrInt1"]))
                                {
                                    RegisterOut += Convert.ToDecimal(drow["Amount"]);
                                }

                                break;


                        }
                    }

                    
                }

                // Format "C" uses the current culture. btnReset_Click parses this text back with
                // the same culture, so these strings are the values that get saved.
                lblPickup_Cash.Content = (PickUpCash).ToString("C");
                lblPickup_CC.Content = (PickUpCreditCard).ToString("C");
                lblPickup_Check.Content = (PickUpCheck).ToString("C");
                lblPickup_Total.Content = ((PickUpCash) + (PickUpCreditCard) + (PickUpCheck)).ToString("C");

                lblPrepay_Cash.Content = (PrepayCash).ToString("C");
                lblPrepay_CC.Content = (PrepayCreditCard).ToString("C");
                lblPrepay_Check.Content = (PrepayCheck).ToString("C");
                lblPrepay_Total.Content = ((PrepayCash) + (PrepayCreditCard) + (PrepayCheck)).ToString("C");

                lblAccount_Cash.Content = (AccountCash).ToString("C");
                lblAccount_CC.Content = (AccountCreditCard).ToString("C");
                lblAccount_Check.Content = (AccountCheck).ToString("C");
                lblAccount_Total.Content = ((AccountCash) + (AccountCreditCard) + (AccountCheck)).ToString("C");

                lblSales_Cash.Content = (SalesCash).ToString("C");
                lblSales_CC.Content = (SalesCreditCard).ToString("C");
                lblSales_Check.Content = (SalesCheck).ToString("C");
                lblSales_Total.Content = ((SalesCash) + (SalesCreditCard) + (SalesCheck)).ToString("C");

                // Each payment-type total adds all buckets, adjustments included. Discount stays
                // zero throughout. Example: prepay cash 100, pickup cash 50, adjust cash -10 gives
                // total cash 140.
                TotalCash = PrepayCash + PickUpCash + AccountCash + AdjustCash + Discount + SalesCash;
                TotalCC = PrepayCreditCard + PickUpCreditCard + AccountCreditCard + AdjustCreditCard + Discount + SalesCreditCard;
                TotalCheck = PrepayCheck + PickUpCheck + AccountCheck + AdjustCheck + Discount + SalesCheck;

                lblTotal_Cash.Content = TotalCash.ToString("C");
                lblTotal_CC.Content = TotalCC.ToString("C");
                lblTotal_Check.Content = TotalCheck.ToString("C");
                // Sum of the three payment-type totals, before register in and out are applied.
                lblGrandTotal.Content = (TotalCash + TotalCC + TotalCheck).ToString("C");
                lblExpenseRegIncome.Content = RegisterIn.ToString("C");
                lblExpenseRegExpense.Content = RegisterOut.ToString("C");
                lblExpenseRegTotal.Content = (RegisterIn - RegisterOut).ToString("C");

                // Grand total plus register in minus register out. Example: grand 500, in 40, out
                // 15 gives 525.
                lblIncomeFinalTotal.Content = (TotalCash + TotalCC + TotalCheck + RegisterIn - RegisterOut).ToString("C");
                // Fill has already closed the connection it opened, so this has no effect on an
                // open connection here.
                conn.Close();
            }
            catch (Exception ex)
            {
                // The same message is written to the log file and shown to the user.
                GlobalModules.writeMessageToFile("CashDrawerReset-getIncomeDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CashDrawerReset-getIncomeDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the stored totals of one saved reset, chosen by its ID, in place of live Income
        /// sums. The window controls are set to the saved begin and end times. The labels are
        /// filled from the stored columns, and the totals are computed from those columns rather
        /// than read from the stored total columns. If no row has that ID, nothing changes.
        /// </summary>
        private void getIncomeDataFromDB_ii(int parID)
        {
            decimal Adjust = 0;
            decimal pickupCash = 0;
            decimal pickupCard = 0;
            decimal pickupCheck = 0;
            decimal prepayCash = 0;
            decimal prepayCard = 0;
            decimal prepayCheck = 0;
            decimal salesCash = 0;
            decimal salesCard = 0;
            decimal salesCheck = 0;
            decimal accountCash = 0;
            decimal accountCard = 0;
            decimal accountCheck = 0;
            decimal otherCash = 0;
            decimal otherCard = 0;
            decimal otherCheck = 0;
            decimal Total = 0;
            decimal TotalCC = 0;
            decimal TotalCheck = 0;
            decimal RegisterIn = 0;
            decimal RegisterOut = 0;

            try
            {
                DateTime dtFrom2 = Convert.ToDateTime(dpFrom.SelectedDate);
                DateTime dtTo2 = Convert.ToDateTime(dpTo.SelectedDate);
                // Uses the string built in the constructor, not
                // DBConnectionInfo.dbConnectionString.
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand sqlCmd = new SqlCommand("Select * From CashDrReset where ID = @ID", conn);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.Add("@ID", SqlDbType.Int).Value = parID;
                SqlDataAdapter sda = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    var tRow = ds.Tables[0].Rows[0];

                    // Setting the pickers fires their handlers, which may run getIncomeDataFromDB
                    // with partly updated time boxes. The labels written below overwrite whatever
                    // that live query produced.
                    dpFrom.SelectedDate = Convert.ToDateTime(tRow["BeginDate"]);
                    txtHHFrom.Text = Convert.ToDateTime(tRow["BeginDate"]).ToString("HH");
                    txtMMFrom.Text = Convert.ToDateTime(tRow["BeginDate"]).ToString("mm");
                    txtSSFrom.Text = Convert.ToDateTime(tRow["BeginDate"]).ToString("ss");
                    dpTo.SelectedDate = Convert.ToDateTime(tRow["EndDate"]);
                    txtHHTo.Text = Convert.ToDateTime(tRow["EndDate"]).ToString("HH");
                    txtMMTo.Text = Convert.ToDateTime(tRow["EndDate"]).ToString("mm");
                    txtSSTo.Text = Convert.ToDateTime(tRow["EndDate"]).ToString("ss");

                    // Each stored column is converted with Convert.ToDecimal. A null in any of
                    // them throws, and the catch then logs and shows the error.
                    pickupCash = Convert.ToDecimal(tRow["PickupCash"]);
                    pickupCard = Convert.ToDecimal(tRow["PickupCard"]);
                    pickupCheck = Convert.ToDecimal(tRow["PickupCheck"]);
                    prepayCash = Convert.ToDecimal(tRow["PrepayCash"]);
                    prepayCard = Convert.ToDecimal(tRow["PrepayCard"]);
                    prepayCheck = Convert.ToDecimal(tRow["PrepayCheck"]);
                    salesCash = Convert.ToDecimal(tRow["SalesCash"]);
                    salesCard = Convert.ToDecimal(tRow["SalesCard"]);
                    salesCheck = Convert.ToDecimal(tRow["SalesCheck"]);
                    accountCash = Convert.ToDecimal(tRow["AccountCash"]);
                    accountCard = Convert.ToDecimal(tRow["AccountCard"]);
                    accountCheck = Convert.ToDecimal(tRow["AccountCheck"]);
                    otherCash = Convert.ToDecimal(tRow["OtherCash"]);
                    otherCard = Convert.ToDecimal(tRow["OtherCard"]);
                    otherCheck = Convert.ToDecimal(tRow["OtherCheck"]);

                    lblPickup_Cash.Content = (pickupCash).ToString("C");
                    lblPickup_CC.Content = (pickupCard).ToString("C");
                    lblPickup_Check.Content = (pickupCheck).ToString("C");
                    lblPickup_Total.Content = (pickupCash + pickupCard + pickupCheck).ToString("C");

                    lblPrepay_Cash.Content = (prepayCash).ToString("C");
                    lblPrepay_CC.Content = (prepayCard).ToString("C");
                    lblPrepay_Check.Content = (prepayCheck).ToString("C");
                    lblPrepay_Total.Content = (prepayCash + prepayCard + prepayCheck).ToString("C");

                    lblAccount_Cash.Content = (accountCash).ToString("C");
                    lblAccount_CC.Content = (accountCard).ToString("C");
                    lblAccount_Check.Content = (accountCheck).ToString("C");
                    lblAccount_Total.Content = (accountCash + accountCard + accountCheck).ToString("C");

                    lblSales_Cash.Content = (salesCash).ToString("C");
                    lblSales_CC.Content = (salesCard).ToString("C");
                    lblSales_Check.Content = (salesCheck).ToString("C");
                    lblSales_Total.Content = (salesCash + salesCard + salesCheck).ToString("C");

                    // Adjust stays zero here, and the Other columns take its place in the totals.
                    // Example: prepay cash 100, pickup cash 50, other cash 0 gives total cash 150.
                    Total = prepayCash + pickupCash + accountCash + otherCash + Adjust + salesCash;
                    TotalCC = prepayCard + pickupCard + accountCard + otherCard + Adjust + salesCard;
                    TotalCheck = prepayCheck + pickupCheck + accountCheck + otherCheck + Adjust + salesCheck;
                    lblTotal_Cash.Content = (Total).ToString("C");
                    lblTotal_CC.Content = (TotalCC).ToString("C");
                    lblTotal_Check.Content = (TotalCheck).ToString("C");
                    lblGrandTotal.Content = (Total + TotalCC + TotalCheck).ToString("C");
                    // The saved row has no register columns, so register in, register out and
                    // their difference always show zero when viewing history. The final total then
                    // equals the grand total.
                    lblExpenseRegIncome.Content = RegisterIn.ToString("C");
                    lblExpenseRegExpense.Content = RegisterOut.ToString("C");
                    lblExpenseRegTotal.Content = (RegisterIn - RegisterOut).ToString("C");

                    lblIncomeFinalTotal.Content = (Total + TotalCC + TotalCheck + RegisterIn - RegisterOut).ToString("C");
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies the current label text, not numbers, into one report row, so the report shows the
        /// same currency strings as the screen. The Sales labels are not copied.
        /// </summary>
        private void setObjectForPrint()
        {
            IncomeSummary tReportData = new IncomeSummary();          
            tReportData.strPrepay_Cash = lblPrepay_Cash.Content.ToString();
            tReportData.strPrepay_CC = lblPrepay_CC.Content.ToString();
            tReportData.strPrepay_Check = lblPrepay_Check.Content.ToString();
            tReportData.strPrepay_Total = lblPrepay_Total.Content.ToString();
            tReportData.strPickup_Cash = lblPickup_Cash.Content.ToString();
            tReportData.strPickup_CC = lblPickup_CC.Content.ToString();
            tReportData.strPickup_Check = lblPickup_Check.Content.ToString();
            tReportData.strPickup_Total = lblPickup_Total.Content.ToString();
            tReportData.strAccount_Cash = lblAccount_Cash.Content.ToString();
            tReportData.strAccount_CC = lblAccount_CC.Content.ToString();
            tReportData.strAccount_Check = lblAccount_Check.Content.ToString();
            tReportData.strAccount_Total = lblAccount_Total.Content.ToString();
            tReportData.strTotal_Cash = lblTotal_Cash.Content.ToString();
            tReportData.strTotal_CC = lblTotal_CC.Content.ToString();
            tReportData.strTotal_Check = lblTotal_Check.Content.ToString();
            tReportData.strGrandTotal = lblGrandTotal.Content.ToString();
            // Only dates appear in the period, as month/day/two-digit year, and the time boxes are
            // left out. Example: "03/02/24 - 03/05/24".
            tReportData.strPeriod = String.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - " + String.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            incomeSummarys.Add(tReportData);       
        }

        /// <summary>
        /// Binds the collected rows to the dataset name the embedded report definition expects,
        /// then starts rendering. Each call adds another data source to the local report.
        /// </summary>
        private void DisplayReport()
        {
            ReportIncomeSummary.LocalReport.DataSources.Add(new ReportDataSource("IncomeSummaryDS", incomeSummarys));
            ReportIncomeSummary.LocalReport.ReportEmbeddedResource = "MainModule.Report.rptIncomeSummary.rdlc";
            ReportIncomeSummary.RefreshReport();
        }

        /// <summary>
        /// Passes the finished local report to ReportPrint once rendering ends, so export runs only
        /// after the data has been laid out.
        /// </summary>
        private void ReportIncomeSummary_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            ReportPrint reportPrint = new ReportPrint();
            reportPrint.Export(this.ReportIncomeSummary.LocalReport);
        }

        /// <summary>
        /// Builds one text job of RawPrinterHelper control sequences and plain text, and sends it
        /// to the invoice printer in a single PrintString call. There is a title, the full period
        /// with times, a column header, and then rows for cash, card, check and total, each with
        /// pickup, prepay, account, sales and total columns. Any failure is logged and shown.
        /// </summary>
        private void btnThermal_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Reads the printer setting again here, so a change to it applies without
                // reloading the control.
                string PrinterName = SettingInfo.InvoicePrinterName;
                String strPrint = "";
                strPrint = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "CashDrawer Report\n";
                // Unlike the report period, this includes the typed times. Example: "03/02/24
                // 14:30:05 - 03/05/24 09:00:00".
                string strPeriod = String.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) +" "+ txtHHFrom.Text+ ":"+ txtMMFrom.Text + ":" + txtSSFrom.Text + " - " + String.Format("{0:MM/dd/yy}", dpTo.SelectedDate) + " " + txtHHTo.Text + ":" + txtMMTo.Text + ":" + txtSSTo.Text;
                strPrint += RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight
                    + "Period : " + strPeriod + "\n";
                strPrint += "\n\n";
                strPrint += RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn;
                // Column headings line up with the pad widths used below: a two-character row tag,
                // then fields of 10, 9, 9, 8 and 10 characters.
                strPrint += "      PickUp   Prepay   Account   Sales   Total \n";
                strPrint += "\n";
                // Label content is a string. A string has no IFormattable, so the N0 specifier has
                // no effect and the label's currency text is printed as it stands. Example:
                // "$12.50" padded to 10 becomes "    $12.50". Longer text is not cut and pushes
                // the following columns right.
                String strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPickup_Cash.Content).PadLeft(10);
                strPrint += "CA" + strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPrepay_Cash.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblAccount_Cash.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblSales_Cash.Content).PadLeft(8);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblTotal_Cash.Content).PadLeft(10);
                strPrint += strValue;

                strPrint += "\n";
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPickup_CC.Content).PadLeft(10);
                strPrint += "CC" + strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPrepay_CC.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblAccount_CC.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblSales_CC.Content).PadLeft(8);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblTotal_CC.Content).PadLeft(10);
                strPrint += strValue;

                strPrint += "\n";
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPickup_Check.Content).PadLeft(10);
                strPrint += "CH" + strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPrepay_Check.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblAccount_Check.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblSales_Check.Content).PadLeft(8);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblTotal_Check.Content).PadLeft(10);
                strPrint += strValue;

                strPrint += "\n";
                // The separator is followed directly by the total row, with no line break between
                // them.
                strPrint += "    --------------------------------------------";

                strPrint += RawPrinterHelper.escEmpOn;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPickup_Total.Content).PadLeft(10);
                strPrint += "To" + strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblPrepay_Total.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblAccount_Total.Content).PadLeft(9);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblSales_Total.Content).PadLeft(8);
                strPrint += strValue;
                strValue = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", lblGrandTotal.Content).PadLeft(10);
                strPrint += strValue;

                strPrint += RawPrinterHelper.escHEmpOff;

                strPrint += "\n\n\n";

                strPrint += RawPrinterHelper.escClear;

                strPrint += "\n\n\n\n\n";
                // Extra blank lines before and after the cut command feed the printed text past
                // the cutter.
                strPrint += RawPrinterHelper.escCutPaperAfterFeed;
                strPrint += "\n\n\n";

                // Sends the whole job in one call, so a failure part way through the build means
                // nothing is printed.
                RawPrinterHelper.PrintString(PrinterName, strPrint);

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SalesSummary-btnThermal() : " + ex.Message.ToString());
                MessageBox.Show("SalesSummary-btnThermal() : Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Types the pressed button's text into _currentTextbox, limiting a time box to two
        /// characters. A null _currentTextbox, before any box has lost focus, makes the first
        /// access throw, and the catch shows the exception.
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            String buttonText = button.Content.ToString();
            try
            {
                switch (buttonText)
                {
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "0":
                        {
                            // When part of the text is selected, as after the select-all on first
                            // click or on Enter, the digit replaces the whole box. It does not
                            // replace only the selected part.
                            if (_currentTextbox.SelectionLength > 0)
                            {
                                _currentTextbox.Text = buttonText;
                                break;
                            }
                            // Once a box holds two characters, further digits are ignored until it
                            // is cleared or selected.
                            if (_currentTextbox.Text.Length != 2)
                            {
                                // A caret at 0 appends to the end instead of inserting at the
                                // front. Example: text "1" with the caret at 0 and "5" pressed
                                // gives "15", not "51". With the caret at 1 it also gives "15".
                                if (_currentTextbox.SelectionStart == 0)
                                    _currentTextbox.Text = _currentTextbox.Text + buttonText;
                                else
                                    _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, buttonText);
                            }
                            break;
                        }
                }
                // Takes the text after the first eight characters of the focused box's name. For
                // the count boxes, "txtCount100" gives "100", and "txtCount0_25" gives "0_25", so
                // only single-character tails like "5" or "1" match a case. The time boxes' names
                // are only seven characters long, so they get an empty tag and match no case.
                string txtBoxTag = _currentTextbox.Name.Length > 8 ? _currentTextbox.Name.Substring(8) : "";
                switch (txtBoxTag)
                {
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "0":
                        {                         
                            if (_currentTextbox.SelectionLength > 0)
                            {
                                _currentTextbox.Text = buttonText;
                                break;
                            }
                            if (_currentTextbox.Text.Length != 2)
                            {
                                if (_currentTextbox.SelectionStart == 0)
                                    _currentTextbox.Text = _currentTextbox.Text + buttonText;
                                else
                                    _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, buttonText);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }        

        /// <summary>
        /// Checks only the To time boxes. It returns false when any of them is empty, the hour is
        /// above 23, or the minute or second is above 59. Example: 24:00:00 returns false. An empty
        /// box also makes Convert.ToInt16 throw, so the exception text is shown before false is
        /// returned. The From boxes are not checked here.
        /// </summary>
        private bool checkHours()
        {
            bool flg = true;
            try
            {
                if (txtHHTo.Text.Length == 0 || txtMMTo.Text.Length == 0 || txtSSTo.Text.Length == 0)
                {
                    flg = false;
                }
                if (Convert.ToInt16(txtHHTo.Text) > 23) { flg = false; }
                if (Convert.ToInt16(txtMMTo.Text) > 59) { flg = false; }
                if (Convert.ToInt16(txtSSTo.Text) > 59) { flg = false; }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return flg;
        }

        /// <summary>
        /// Saves the current window and its totals as a new active CashDrReset row. Because
        /// getLastDateFromDB picks the newest active row, the next load starts its window at this
        /// EndDate. Any failure, such as a From time out of range, is logged and shown, and no row
        /// is written.
        /// </summary>
        private void btnReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (checkHours())
                {
                    // Refreshes the labels from Income for the current window first, because the
                    // values saved below are parsed from the labels.
                    getIncomeDataFromDB();
                    DateTime MyBeginDate = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtHHFrom.Text), Convert.ToInt16(txtMMFrom.Text), Convert.ToInt16(txtSSFrom.Text));
                    DateTime MyEndDate = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtHHTo.Text), Convert.ToInt16(txtMMTo.Text), Convert.ToInt16(txtSSTo.Text));

                    // CreatedDate is the window end, not the clock time of saving.
                    // getLastDateFromDB orders by it and reads the From time from it, so the next
                    // window starts at exactly this end time.
                    DateTime MyCreatedTime = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtHHTo.Text), Convert.ToInt16(txtMMTo.Text), Convert.ToInt16(txtSSTo.Text));


                    // Opened explicitly because ExecuteNonQuery, unlike Fill, needs an open
                    // connection.
                    SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    conn.Open();

                    SqlCommand command = conn.CreateCommand();

                    command.CommandText = "insert into CashDrReset ( CreatedDate, EmpID, BeginBalance, EndBalance, Ext01, Ext02, " +
                        " Active, " +
                        " BeginDate, EndDate, " +
                        " PickupCash, PickupCard, PickupCheck, " +
                        " PrepayCash, PrepayCard, PrepayCheck, " +
                        " SalesCash, SalesCard, SalesCheck, " +
                        " AccountCash, AccountCard, AccountCheck, " +
                        " OtherCash, OtherCard, OtherCheck, " +
                        " TotalCash, TotalCard, TotalCheck )" +
                        " values ( " +
                        "@CreatedDate, @EmpID, @BeginBalance, @EndBalance, @Ext01, @Ext02, " +
                        "@Active, " +
                        "@BeginDate, @EndDate, " +
                        "@PickupCash, @PickupCard, @PickupCheck, " +
                        "@PrepayCash, @PrepayCard, @PrepayCheck, " +
                        "@SalesCash, @SalesCard, @SalesCheck, " +
                        "@AccountCash, @AccountCard, @AccountCheck, " +
                        "@OtherCash, @OtherCard, @OtherCheck, " +
                        "@TotalCash, @TotalCard, @TotalCheck ) ";

                    command.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                    command.Parameters.Add("@EmpID", SqlDbType.Int);
                    command.Parameters.Add("@BeginBalance", SqlDbType.Money);
                    command.Parameters.Add("@EndBalance", SqlDbType.Money);
                    command.Parameters.Add("@Ext01", SqlDbType.VarChar, 10);
                    command.Parameters.Add("@Ext02", SqlDbType.VarChar, 10);
                    command.Parameters.Add("@Active", SqlDbType.Bit); 
                    command.Parameters.Add("@BeginDate", SqlDbType.DateTime);
                    command.Parameters.Add("@EndDate", SqlDbType.DateTime);
                    command.Parameters.Add("@PickupCash", SqlDbType.Money);
                    command.Parameters.Add("@PickupCard", SqlDbType.Money);
                    command.Parameters.Add("@PickupCheck", SqlDbType.Money);
                    command.Parameters.Add("@PrepayCash", SqlDbType.Money);
                    command.Parameters.Add("@PrepayCard", SqlDbType.Money);
                    command.Parameters.Add("@PrepayCheck", SqlDbType.Money);
                    command.Parameters.Add("@SalesCash", SqlDbType.Money);
                    command.Parameters.Add("@SalesCard", SqlDbType.Money);
                    command.Parameters.Add("@SalesCheck", SqlDbType.Money);
                    command.Parameters.Add("@AccountCash", SqlDbType.Money);
                    command.Parameters.Add("@AccountCard", SqlDbType.Money);
                    command.Parameters.Add("@AccountCheck", SqlDbType.Money);
                    command.Parameters.Add("@OtherCash", SqlDbType.Money);
                    command.Parameters.Add("@OtherCard", SqlDbType.Money);
                    command.Parameters.Add("@OtherCheck", SqlDbType.Money);
                    command.Parameters.Add("@TotalCash", SqlDbType.Money);
                    command.Parameters.Add("@TotalCard", SqlDbType.Money);
                    command.Parameters.Add("@TotalCheck", SqlDbType.Money);

                    command.Parameters["@CreatedDate"].Value = MyCreatedTime;
                    // The employee recorded on the row is read from SettingInfo at the moment of
                    // saving.
                    command.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                    command.Parameters["@BeginBalance"].Value = 0m;
                    command.Parameters["@EndBalance"].Value = 0m;
                    command.Parameters["@Ext01"].Value = "";
                    command.Parameters["@Ext02"].Value = "";
                    // The money parameters receive the labels' currency-formatted text, such as
                    // "$1,234.50", parsed back into decimals. Other and balance fields are always
                    // written as zero.
                    command.Parameters["@TotalCash"].Value = decimal.Parse(lblTotal_Cash.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@TotalCard"].Value = decimal.Parse(lblTotal_CC.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@TotalCheck"].Value = decimal.Parse(lblTotal_Check.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    // Every saved row is active, so the newest one by CreatedDate always becomes
                    // the next starting point.
                    command.Parameters["@Active"].Value = true;
                    command.Parameters["@BeginDate"].Value = MyBeginDate;
                    command.Parameters["@EndDate"].Value = MyEndDate;
                    // Parsing uses the current culture, as the "C" formatting did. Example:
                    // "$1,234.50" gives 1234.50, and "($10.00)" gives -10 because the Currency
                    // style allows parentheses.
                    command.Parameters["@PickupCash"].Value = decimal.Parse(lblPickup_Cash.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@PickupCard"].Value = decimal.Parse(lblPickup_CC.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@PickupCheck"].Value = decimal.Parse(lblPickup_Check.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@PrepayCash"].Value = decimal.Parse(lblPrepay_Cash.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@PrepayCard"].Value = decimal.Parse(lblPrepay_CC.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@PrepayCheck"].Value = decimal.Parse(lblPrepay_Check.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@SalesCash"].Value = decimal.Parse(lblSales_Cash.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@SalesCard"].Value = decimal.Parse(lblSales_CC.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@SalesCheck"].Value = decimal.Parse(lblSales_Check.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@AccountCash"].Value = decimal.Parse(lblAccount_Cash.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@AccountCard"].Value = decimal.Parse(lblAccount_CC.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@AccountCheck"].Value = decimal.Parse(lblAccount_Check.Content.ToString(), System.Globalization.NumberStyles.Currency);
                    command.Parameters["@OtherCash"].Value = 0m;
                    command.Parameters["@OtherCard"].Value = 0m;
                    command.Parameters["@OtherCheck"].Value = 0m;
                    
                    // A single insert. If it throws, the catch logs the message, and the "Done."
                    // dialog below is not shown.
                    command.ExecuteNonQuery();

                    conn.Close();

                    // Shown only after the insert succeeded. The screen's window is not moved
                    // forward here. It is recomputed the next time the control loads.
                    dlgOK pop = new dlgOK();
                    pop.StrInformation = "Done.";
                    pop.ShowDialog();
                }
                else
                {
                    // Reached when checkHours returns false. Nothing is saved.
                    dlgOK pop = new dlgOK();
                    pop.StrInformation = "Please check end time!";
                    pop.ShowDialog();
                }

                
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("RackEntry - insertNewRackNo() : " + ex.Message.ToString());
                MessageBox.Show("RackEntry - insertNewRackNo() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends only the RawPrinterHelper drawer sequence to the printer cached in
        /// UserControl_Loaded, with no receipt text.
        /// </summary>
        private void btnOpenDr_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string strPrint = "";
            strPrint += RawPrinterHelper.escDrawer;            
            RawPrinterHelper.PrintString(PrinterName, strPrint);
        }
      
        /// <summary>
        /// Moves keypad input from hour to minute to second of the To time. It selects the next
        /// box's text so the next digit replaces it. Other boxes are left as they are.
        /// </summary>
        private void btnEnter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_currentTextbox == txtHHTo)
            {
                _currentTextbox = txtMMTo;
                txtMMTo.SelectAll();
                txtMMTo.Focus();
            }
            else if (_currentTextbox == txtMMTo)
            {
                _currentTextbox = txtSSTo;
                txtSSTo.SelectAll();
                txtSSTo.Focus();
            }
            else if (_currentTextbox == txtSSTo)
            {
                // The second box is the last one, so Enter keeps it as the target.
                _currentTextbox = txtSSTo;
            }            
        }

        /// <summary>
        /// Empties the target box. An empty To box then fails checkHours.
        /// </summary>
        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _currentTextbox.Text = "";
        }

        /// <summary>
        /// Records the box as the keypad target when focus leaves it. Clicking a keypad button
        /// takes focus from the box, so the box just used is the one recorded.
        /// </summary>
        private void txtHHTo_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        private void txtMMTo_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        private void txtSSTo_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        /// <summary>
        /// On the first click into an unfocused box, this marks the click handled so it does not
        /// place the caret. It selects all text and gives the box focus, so the next keypad digit
        /// replaces the value. Clicks into a box that already has focus pass through normally.
        /// </summary>
        private void textbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = (sender as TextBox);
            if (tb != null)
            {
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.SelectAll();
                    tb.Focus();
                }
            }
        }

        /// <summary>
        /// Opens the history dialog modally. The displayed totals change only when it returns OK.
        /// </summary>
        private void btnHistory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var dlg = new dlgCashDrResetHistory();
            dlg.ShowDialog();

            // Table_ID is the ID the dialog exposes for the chosen row. It is passed to
            // getIncomeDataFromDB_ii, which looks up CashDrReset by that ID.
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                getIncomeDataFromDB_ii(dlg.Table_ID);
            }
            
        }

        /// <summary>
        /// Same select-all-on-first-click behavior as textbox_PreviewMouseLeftButtonDown, for the
        /// count boxes.
        /// </summary>
        private void CountLeftClicked(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = (sender as TextBox);
            if (tb != null)
            {
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.SelectAll();
                    tb.Focus();
                }
            }
        }

        /// <summary>
        /// Makes a count box the keypad target when focus leaves it, in the same way as the time
        /// boxes.
        /// </summary>
        private void CountLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }
    }
}
