/*
 * A WPF drop-off screen that finds customers in a SQL Server database from what is typed in a
 * search box and shows their details, discounts and account balance. Each constructor first builds
 * the connection string and the list of eight customer list controls. The constructor that takes
 * an ID then loads that customer and its pickup list. The Loaded handler wires the list clicks,
 * lays out the on-screen keyboard from Options and starts three timers, and a one-shot Unloaded
 * handler stops them. A search sets CustomerID, and a positive ID then shows the pickup list.
 */
namespace MainModule.Drop
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using zBrCustomerList;
    using MainModule.Model;
    using Common;
    using Microsoft.Win32;
    using System.Windows.Controls.Primitives;
    using System.Printing;
    using Spire.Pdf;
    using Spire.Pdf.Print;
    

    public partial class DropMain : UserControl, System.Windows.Markup.IComponentConnector
    {
        #region Public

        /// <summary>
        /// Refreshes the date and time labels once a minute; the Unloaded handler set up in
        /// UserControl_Loaded stops it.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        private BackgroundWorker _bgWorkerCashDrawer;
        /// <summary>
        /// Wraps customerID; -1 means no customer is loaded, and only a value above zero makes
        /// txtSearchBox_KeyUp show pickups.
        /// </summary>
        public Int32 CustomerID { get { return customerID; } set { customerID = value; } }
        public ObservableCollection<GridPickupInvoice> GridPickupInvoices { get { return gridPickupInvoices; } set { gridPickupInvoices = value; } }
        /// <summary>
        /// A DispatcherTimer first ticks one full interval after Start, so UserControl_Loaded
        /// writes the labels itself before calling this.
        /// </summary>
        private void startClock()
        {
            timer.Interval = TimeSpan.FromMinutes(1);
            // The handler is removed before it is added, so calling startClock again does not make
            // the tick handler fire more than once.
            timer.Tick -= tickevent;
            timer.Tick += tickevent;
            timer.Start();
        }

        /// <summary>
        /// Runs on the UI thread, so the labels can be set directly; for example, 5 March shows as
        /// "03/05", and the time uses the current culture's short form.
        /// </summary>
        private void tickevent(object sender, EventArgs e)
        {
            lblDate.Content = DateTime.Now.ToString("MM/dd");
            lblTime.Content = DateTime.Now.ToShortTimeString();
        }

        #endregion

        #region Private
        /// <summary>
        /// Empty until setDBConnetionInfoString appends to it, so that method must run only once
        /// per instance or the parts repeat.
        /// </summary>
        string connectionString = "";
        string customerAddress = "";
        /// <summary>
        /// Holds customerList1 to customerList8 in that order once createCustomerListsControlList
        /// has run.
        /// </summary>
        List<zBrCustomerList.CustomerList> customerLists = new List<zBrCustomerList.CustomerList>();
        Int32 customerID = -1;
        /// <summary>
        /// Reset to -1 at the start of every findCustomerWithID call and set from BillingGroupID
        /// only for group accounts.
        /// </summary>
        Int32 Page_GroupAccountID = -1;                 // 0: Account, > 0: Group
        /// <summary>
        /// Copy of the StrCom3 column of the last customer loaded by findCustomerWithID.
        /// </summary>
        string Page_CustomerInfo2 = "";
        System.Collections.ArrayList selectedRow = new System.Collections.ArrayList();
        /// <summary>
        /// Stays -1 with the default constructor, so only Options decide keyboard visibility there.
        /// </summary>
        Int32 intKeyboardOption = -1;                   // 0: No Keyboard, 1: Keyboard

        private String ScannedInvoiceNo = "";
        private String SelectedInvoiceNo = "";
        private ObservableCollection<GridPickupInvoice> gridPickupInvoices = new ObservableCollection<GridPickupInvoice>();

        /// <summary>
        /// Shown after "New Request " on btnDeliveryRequest and replaced by the text the cloud
        /// query returns.
        /// </summary>
        private string deliveryReqCount = "0/0";

        private DispatcherTimer dt1Min;
        private List<CustomerSimply> customers;
        private Int32 Page_CurrentCustomersPageIndex;
        private ScrollViewer _scrollViewer;
        private bool boUnfinished;
        private Process _p;

        /// <summary>
        /// Shows the screen with no customer loaded; any exception is logged and shown, leaving the
        /// control partly set up.
        /// </summary>
        public DropMain()
        {
            try
            {
                InitializeComponent();

                hideBalanceInfo();
                setDBConnetionInfoString();
                txtSearchBox.Text = "";
                createCustomerListsControlList();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - DropMain0() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - DropMain0() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The connection string must be built before findCustomerWithID queries the database.
        /// intKeyboardOption is stored last, so an exception in a lookup leaves it at -1.
        /// UserControl_Loaded reads it later.
        /// </summary>
        public DropMain(Int32 intCustomerID, Int32 KeyboardOption)
        {
            try
            {
                InitializeComponent();

                setDBConnetionInfoString();
                txtSearchBox.Text = "";
                hideBalanceInfo();
                createCustomerListsControlList();
                findCustomerWithID(intCustomerID);
                findPickupList_Display(intCustomerID);
                intKeyboardOption = KeyboardOption;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - DropMain1() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - DropMain1() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Gathers the eight list controls from the XAML so they can be handled as one collection.
        /// </summary>
        private void createCustomerListsControlList()
        {
            try
            {
                customerLists.Add(customerList1);
                customerLists.Add(customerList2);
                customerLists.Add(customerList3);
                customerLists.Add(customerList4);
                customerLists.Add(customerList5);
                customerLists.Add(customerList6);
                customerLists.Add(customerList7);
                customerLists.Add(customerList8);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - createCustomerListsControlList() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - createCustomerListsControlList() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a SQL Server connection string for a fixed catalog; host and port are joined by a
        /// comma, which the client reads as server,port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + ","+ DBConnectionInfo.portNo;
        }
        /// <summary>
        /// Leaves this screen for the main screen.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<View.MainScreen>(this);
        }

        private void btnNewCustomer_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<NewCustomer>(this);
        }

        /// <summary>
        /// Runs after the constructor, so intKeyboardOption and any customer loaded by ID are
        /// already in place.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                fillCustomerInformation();

                // All eight list controls share one click handler.
                customerList1.CustomerListClicked += CustomerListClicked;
                customerList2.CustomerListClicked += CustomerListClicked;
                customerList3.CustomerListClicked += CustomerListClicked;
                customerList4.CustomerListClicked += CustomerListClicked;
                customerList5.CustomerListClicked += CustomerListClicked;
                customerList6.CustomerListClicked += CustomerListClicked;
                customerList7.CustomerListClicked += CustomerListClicked;
                customerList8.CustomerListClicked += CustomerListClicked;

                txtSearchBox.Focus();

                // Keyboard
                if (Options.Keyboard == 1) { reArrangeKeyboard(); }

                // A ShowKeyboard value other than 0 or 1 leaves the keyboard as the XAML sets it;
                // the check on the next setting can then hide it again.
                if (Options.ShowKeyboard == 1) { grdKeyboard.Visibility = Visibility.Visible; }
                else if (Options.ShowKeyboard == 0) { grdKeyboard.Visibility = Visibility.Hidden; }

                // From Notification Keyboard
                if (intKeyboardOption == 0) { grdKeyboard.Visibility = Visibility.Hidden; }

                // intQuickButtonPos 1 relabels the quick button as "Account".
                if (Options.intQuickButtonPos == 1) { lblQuickDrop.Content = "Account"; }

                // Clock
                lblDate.Content = DateTime.Now.ToString("MM/dd");
                // Fills the labels at once, because the minute timer started next does not tick
                // until a minute has passed.
                lblTime.Content = DateTime.Now.ToShortTimeString();
                startClock();
                txtShirtPcs.Text = getTodayShirtPcs();

                // A one-second timer drives timer_Tick, which makes the phone number blink.
                System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(timer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000); // 1000ms 
                dispatcherTimer.Start();

                dt1Min = new System.Windows.Threading.DispatcherTimer();
                dt1Min.Tick += new EventHandler(dt1Min_Tick);
                // 0.1 minute is 6 seconds, so the cloud poll runs about ten times a minute despite
                // the name.
                dt1Min.Interval = TimeSpan.FromMinutes(0.1); // 0.1m 
               
                // Cloud delivery polling starts only when Options.CloudingDelivery is 1.
                if (Options.CloudingDelivery == 1 ) 
                { 
                    dt1Min.Start();
                }

                // The lambda captures this local, so it stops the timer made in this call even if
                // dt1Min is later given a new timer; the handler also removes itself, so it runs
                // once.
                System.Windows.Threading.DispatcherTimer pollTimer = dt1Min;
                RoutedEventHandler onUnloaded = null;
                onUnloaded = (s, a) => { timer.Stop(); dispatcherTimer.Stop(); pollTimer.Stop(); Unloaded -= onUnloaded; };
                Unloaded += onUnloaded;

                // Hidden even though the poll keeps updating its text.
                btnDeliveryRequest.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - UserControl_Loaded() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - UserControl_Loaded() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Every exception is swallowed, so a failed cloud call leaves the button text as it was
        /// and the next poll simply tries again.
        /// </summary>
        private void dt1Min_Tick(object sender, EventArgs e)
        {
            try
            {
                getCloudingDeliveryRequest();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks a new PickupAppointment for the cloud count on each poll and puts it into the
        /// button text.
        /// </summary>
        private void getCloudingDeliveryRequest()
        {
            PickupAppointment PickupAppointment = new PickupAppointment();

            deliveryReqCount = PickupAppointment.getDeliveryAppointCountFromCloud();

            // The count text is used as returned; the starting value gives "New Request 0/0".
            btnDeliveryRequest.Content = "New Request " + deliveryReqCount;
        }

        private bool BlinkOn = false;
        /// <summary>
        /// Alternates DarkBlue and White each second, so one full blink cycle takes two seconds.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (BlinkOn == true) { lblPhoneNo.Foreground = Brushes.DarkBlue; }
            else { lblPhoneNo.Foreground = Brushes.White; }
            BlinkOn = !BlinkOn;
        }

        /// <summary>
        /// Places the letter keys by absolute margins. Keys sit about 73 pixels apart, and rows are
        /// 75 pixels apart at tops 93, 168 and 243. The second and third rows start 10 and 20
        /// pixels in, staggered like a physical keyboard.
        /// </summary>
        private void reArrangeKeyboard()
        {
            // Row 06
            bq.Margin   = new Thickness(0   , 93, 0, 0);
            bw.Margin   = new Thickness(73  , 93, 0, 0);
            be.Margin   = new Thickness(147 , 93, 0, 0);
            br.Margin   = new Thickness(220 , 93, 0, 0);
            bt.Margin   = new Thickness(293 , 93, 0, 0);
            by.Margin   = new Thickness(366 , 93, 0, 0);
            bu.Margin   = new Thickness(439 , 93, 0, 0);
            bi.Margin   = new Thickness(512 , 93, 0, 0);
            bo.Margin   = new Thickness(585 , 93, 0, 0);
            bp.Margin   = new Thickness(658 , 93, 0, 0);

            // Row 07
            ba.Margin   = new Thickness(10  , 168, 0, 0);
            bs.Margin   = new Thickness(83  , 168, 0, 0);
            bd.Margin   = new Thickness(157 , 168, 0, 0);
            bf.Margin   = new Thickness(230 , 168, 0, 0);
            bg.Margin   = new Thickness(303 , 168, 0, 0);
            bh.Margin   = new Thickness(376 , 168, 0, 0);
            bj.Margin   = new Thickness(449 , 168, 0, 0);
            bk.Margin   = new Thickness(522 , 168, 0, 0);
            bl.Margin   = new Thickness(595 , 168, 0, 0);
            bDash.Margin= new Thickness(668 , 168, 0, 0);

            // Row 08
            bz.Margin   = new Thickness(20  , 243, 0, 0);
            bx.Margin   = new Thickness(93  , 243, 0, 0);
            bc.Margin   = new Thickness(167 , 243, 0, 0);
            bv.Margin   = new Thickness(240 , 243, 0, 0);
            bb.Margin   = new Thickness(313 , 243, 0, 0);
            bn.Margin   = new Thickness(386 , 243, 0, 0);
            bm.Margin   = new Thickness(459 , 243, 0, 0);

            // The third row ends with colon, slash and period after the seven letters.
            bColon.Margin = new Thickness(532 , 243, 0, 0);
            bSlash.Margin = new Thickness(605 , 243, 0, 0);
            bPeriod.Margin= new Thickness(678 , 243, 0, 0);
        }

        #endregion

        #region Function
        private void fillCustomerInformation()
        {
            Int32 test = CustomerID;
        }

        /// <summary>
        /// Enter runs the search the text calls for: "C" and a number is a customer number, 4, 7
        /// or 10 digits a phone number, other digits an invoice number, and anything else a last
        /// name (a first name while the First Name toggle is on).
        /// </summary>
        private void txtSearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search, and text that is empty after trimming does nothing.
            string strSearch = txtSearchBox.Text.Trim();
            if (e.Key != Key.Enter || strSearch == "")
                return;

            // Clears the previous customer before the lookup, so a search that finds nothing
            // leaves empty details and CustomerID at -1.
            cvCustomerInfo.Visibility = Visibility.Visible;
            cvCustomerList.Visibility = Visibility.Hidden;
            clearCustomerInfo();
            CustomerID = -1;

            // Examples: "C1024" is a customer number, "5551234" (7 digits) a phone number, "12345"
            // (5 digits) an invoice number, and "C12A" or a lone "c" fall through to a name
            // search. char.IsDigit also accepts non-ASCII Unicode digits.
            if (strSearch.Length > 1 && (strSearch[0] == 'C' || strSearch[0] == 'c') && strSearch.Substring(1).All(char.IsDigit))
                findCustomerWithCustomerID();
            else if (strSearch.All(char.IsDigit) && (strSearch.Length == 4 || strSearch.Length == 7 || strSearch.Length == 10))
                findCustomerWithPhoneNo();
            else if (strSearch.All(char.IsDigit))
                findCustomerWithInvoiceNo();
            else if (btnFirstName.IsChecked == true)
                findCustomerWithFirstName();
            else
                findCustomerWithLastName();

            // The pickup list loads only when a lookup set a positive CustomerID.
            if (CustomerID > 0)
                findPickupList_Display(CustomerID);
        }

        /// <summary>
        /// A key of the on-screen keyboard types its letter or sign into the search box.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            // Appends the key's caption in upper case and moves the caret to the end; this does
            // not search, since only Enter in txtSearchBox_KeyUp does.
            txtSearchBox.Text = txtSearchBox.Text + (sender as Button).Content.ToString().ToUpper();
            txtSearchBox.Focus();
            txtSearchBox.SelectionStart = txtSearchBox.Text.Length;
        }

        private void ShowbalanceInfo()
        {
            lblBalance.Visibility = Visibility.Visible;
            labelBalance.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Prefixes the balance text with "$", so a result of "12.50" shows as "$12.50".
        /// </summary>
        private void ShowbalanceInfo(Int32 parCustomerID)
        {
            lblBalance.Visibility = Visibility.Visible;
            labelBalance.Visibility = Visibility.Visible;

            lblBalance.Content = "$" + getCustomerBalance(parCustomerID);
        }

        private void hideBalanceInfo()
        {
            lblBalance.Visibility = Visibility.Hidden;
            labelBalance.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads one active Customer row matched on the ID column and fills the info panel from it.
        /// When no row matches, nothing on screen changes and customerID keeps its old value; only
        /// Page_GroupAccountID is reset. The CustomerID column of the row is a separate value, used
        /// for the displayed number and the last visit.
        /// </summary>
        private void findCustomerWithID(Int32 parCustomerID)
        {
            try
            {
                Page_GroupAccountID = -1;
                SqlConnection conn = new SqlConnection(connectionString);
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( ID = " + parCustomerID.ToString() + ") and ( Active = 'True' );", conn);

                cmd.CommandType = CommandType.Text;
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                da.Fill(ds);

                // Only the first row is used if more than one comes back.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cvCustomerList.Visibility = Visibility.Hidden;
                    cvCustomerInfo.Visibility = Visibility.Visible;

                    clearCustomerInfo();

                    if (Options.InvoiceOption2 == 1) { lblCustomerNo.Content = ds.Tables[0].Rows[0]["CustomerID"].ToString(); }

                    txtLastName.Text        = ds.Tables[0].Rows[0]["LastName"].ToString();
                    // Parts are joined with no space except ", " after City: "12 Main St", "",
                    // "Town", "ST", "00000" gives "12 Main StTown, ST00000".
                    customerAddress         = ds.Tables[0].Rows[0]["Address"].ToString() + ds.Tables[0].Rows[0]["Address2"].ToString() + ds.Tables[0].Rows[0]["City"].ToString() + ", " + ds.Tables[0].Rows[0]["State"].ToString() + ds.Tables[0].Rows[0]["Zipcode"].ToString();
                    txtFirstName.Text       = ds.Tables[0].Rows[0]["FirstName"].ToString();
                    // Formats as "(area) mid-last", so 555, 123 and 4567 give "(555) 123-4567".
                    txtPhoneNo.Text         = "(" + ds.Tables[0].Rows[0]["PhoneArea"].ToString() + ") " + ds.Tables[0].Rows[0]["PhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                    txtCellPhoneNo.Text     = "(" + ds.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds.Tables[0].Rows[0]["CellPhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["CellPhoneLast"].ToString();
                    // Amounts use two decimals in invariant culture, so 12.5 shows as "12.50" on
                    // any locale.
                    txtYTD.Text             = Convert.ToDecimal(ds.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                    txtAccountBalance.Text  = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);

                    txtLastVisit.Text = getLastVisit(Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]));

                    txtStarchInfo.Text      = getStarchInfo(ds.Tables[0].Rows[0]["StarchInfo"].ToString());
                    txtCredit.Text          = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);

                    // Empty cell parts give "() -", only 4 characters, which is cleared; a full
                    // number such as "(555) 123-4567" has 14.
                    if (txtCellPhoneNo.Text.ToString().Length < 10)
                    {
                        txtCellPhoneNo.Text = "";
                    }

                    String strDiscount = "";

                    // Each positive discount adds its percentage after a space, so DC 10 and Shirt
                    // 5 give "10% 5%". A NULL in any of these columns makes the conversion throw
                    // and ends the fill in the catch.
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]) > 0) { strDiscount = Convert.ToString(ds.Tables[0].Rows[0]["DiscountDC"]) + "%"; }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]) > 0) { strDiscount = strDiscount + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountLD"]) + "%"; }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]) > 0) { strDiscount = strDiscount + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountAL"]) + "%"; }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]) > 0) { strDiscount = strDiscount + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountPO"]) + "%"; }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]) > 0) { strDiscount = strDiscount + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountOT"]) + "%"; }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]) > 0) { strDiscount = strDiscount + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountShirt"]) + "%"; }

                    // Removes the leading space left when the DC discount is zero, so LD 15 alone
                    // becomes "15%".
                    strDiscount = strDiscount.Trim();

                    txtDiscount.Text        = strDiscount;
                    // The memo shows StrCom3 and PopupNote on two lines.
                    txtMemo.Text            = ds.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds.Tables[0].Rows[0]["PopupNote"].ToString();

                    // Set only after every field is filled, so an exception above leaves the
                    // earlier customer ID in place.
                    customerID              = parCustomerID;
                    Page_CustomerInfo2      = ds.Tables[0].Rows[0]["StrCom3"].ToString();

                    // Account Check
                    if (ds.Tables[0].Rows[0]["Account"].ToString() == "1")
                    {
                        lblCustomerInfo.Content = " A";
                        ShowbalanceInfo(parCustomerID);
                    }

                    // Account Check - Group
                    if (ds.Tables[0].Rows[0]["Account"].ToString() == "2")
                    {
                        lblCustomerInfo.Content = " G";
                        Page_GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);
                        ShowbalanceInfo(parCustomerID);
                    }

                    // Delivery
                    if (ds.Tables[0].Rows[0]["Delivery"].ToString() == "True")
                    {
                        lblCustomerInfo.Content = lblCustomerInfo.Content?.ToString() + " D";
                    }

                    // Editing is enabled only after a customer row has been found.
                    btnEditCustomer.IsEnabled = true;
                }

                conn.Close();
            }
            catch (Exception ex)
            {
                // Database and conversion errors are logged to file and shown to the user, and the
                // screen keeps whatever was filled so far.
                GlobalModules.writeMessageToFile("DropMain - findCustomerWithID : " + ex.Message.ToString());
                MessageBox.Show("DropMain - findCustomerWithID : " + ex.Message.ToString());
            }
        }

    }

    #endregion

}
