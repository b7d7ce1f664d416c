/*
 * Lets a clerk find a customer, review that customer's store-credit history over a date range, and
 * post a credit adjustment. A search by phone digits or by last-name prefix fills the private
 * customer list. A single match sets customerID and loads the Credit rows into Reports, while
 * several matches hand the list to a chooser screen. Typing an amount recomputes the new balance
 * into decimal fields, and Apply passes those fields to saveCredit, which writes a Credit row,
 * updates the customer's balance and, for one reason choice, also writes an Income row. An
 * on-screen keyboard edits whichever text box last lost keyboard focus.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for CustomerCredit.xaml
    /// </summary>
    public partial class CustomerCredit : UserControl
    {
        /// <summary>
        /// Id of the selected customer, -1 until a search, the ID constructor or the FromScreen 3
        /// load sets it. Every query and write in the class filters or keys on it, so while it is
        /// -1 the history lists nothing.
        /// </summary>
        private int customerID = -1;
        /// <summary>
        /// Decides both the Loaded path and where the Main button goes. A value of 3 makes Loaded
        /// take the customer from GlobalValue.G_CustomerID and CustomerName, and makes Main open
        /// the pickup screen for that id; any other value returns to MoreRoyal.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Shown as the customer's name only on the FromScreen 3 load path, so it must be set
        /// before the control loads.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// History rows for the grid, rebuilt in place by getCreditDataFromDB. Column01 to Column06
        /// hold the row id, date, used amount, balance, reason text and employee name.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return this.reports; }
            set
            {
                this.reports = value;
            }
        }

        /// <summary>
        /// Target of the on-screen keyboard, Clear and Enter buttons: the text box that most
        /// recently lost keyboard focus. It stays null until some box has lost focus.
        /// </summary>
        TextBox _currentTextbox = null;
        // Start at the date pickers' default range, so a listing made by the ID constructor
        // before Loaded uses the same range.
        DateTime dtFrom = DateTime.Now.Date.AddMonths(-3);
        DateTime dtTo = DateTime.Now.Date;
        /// <summary>
        /// Results of the last phone or last-name search. Index 0 is used when a search finds
        /// exactly one match; otherwise the whole list goes to the chooser screen.
        /// </summary>
        List<CustomerSimply> customers;
        /// <summary>
        /// Found and cached on first use by scrollToBottom.
        /// </summary>
        ScrollViewer _scrollViewer;
        /// <summary>
        /// Set by txtAdditionalCredit_TextChanged and read by saveCredit, so a save uses the last
        /// values computed from the boxes rather than re-reading them. currentCredit is the balance
        /// before the change, additionalCredit the signed amount typed, and newCredit their sum.
        /// </summary>
        decimal additionalCredit, currentCredit, newCredit;
        /// <summary>
        /// 0 for the credit radio button, 1 cash, 2 credit card and 3 check, as set by PayClick. It
        /// is saved into the Type column and, for the Income row, chooses which payment column
        /// receives the amount.
        /// </summary>
        int paymentType;

        /// <summary>
        /// Leaves customerID at -1, so nothing is listed until a search or the FromScreen 3 load
        /// picks a customer.
        /// </summary>
        public CustomerCredit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the customer at once, so the name, current balance and history are already filled
        /// when the control is shown.
        /// </summary>
        public CustomerCredit(int parCustomerID)
        {
            InitializeComponent();

            this.customerID = parCustomerID;
            getCustomerInfoWithID();
        }

        // Page_Load
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Keyboard option 1 swaps the default keyboard grid for the QWERTY grid and positions
            // it.
            if (Options.Keyboard == 1)
            {
                this.grdKeyboard.Visibility = Visibility.Hidden;
                this.grdKeyboardQWER.Visibility = Visibility.Visible;
                this.grdKeyboardQWER.Margin = new Thickness(6+8, 559, 0, 0);
            }

            // Resetting the pickers to the last three months can raise their SelectedDateChanged
            // handlers, which reload the history for whatever customerID is set at that moment.
            setCalendarAsToday();
            clearInputEntry();

            // A name longer than two characters means a customer is already loaded, as after the
            // ID constructor, so input starts in the amount box; otherwise it starts in the search
            // box.
            if (this.txtCustomerName.Text.Length > 2)
            {
                this.txtAdditionalCredit.Focus();
            }
            else
            {
                this.txtSearch.Focus();
            }

            // The FromScreen 3 path takes the customer from shared state rather than from a
            // search, so whoever opens the control this way must set GlobalValue.G_CustomerID and
            // CustomerName first. It clears the inputs again and reloads the history for that id.
            if (this.FromScreen == 3)
            {
                customerID = GlobalValue.G_CustomerID;
                this.txtCustomerName.Text = this.CustomerName;
                clearInputEntry();
                getCreditDataFromDB();
                this.txtAdditionalCredit.Focus();
            }
        }

        private void scrollToBottom()
        {
            // The ScrollViewer lives inside grdCredit's visual tree, which may not exist before
            // layout. A null result is not cached, so a later call looks again.
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdCredit);
            }
            if (_scrollViewer == null) return;

            _scrollViewer.ScrollToEnd();
        }
    
        // clear All
        private void clearInputEntry()
        {
            // Emptying txtAdditionalCredit fires its TextChanged handler, which refills New Credit
            // from the Current Credit box; callers that want New Credit blank must clear it
            // afterwards, as btnApply_Click does. The credit radio button and paymentType 0 are
            // the defaults for each new entry.
            txtNewCredit.Text = "";
            txtAdditionalCredit.Text = "";
            txtSearch.Text = "";
            this.rbCredit.IsChecked = true;
            this.paymentType = 0;
        }

        private void setCalendarAsToday()
        {
            // Sets the range from three months back through today, the same range the dtFrom and
            // dtTo fields start with.
            this.dpFrom.SelectedDate = DateTime.Now.Date.AddMonths(-3);
            this.dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Returns the first space-separated word of the employee's Name, so "A B" gives "A". An
        /// unknown id gives an empty string, and so does any error, which is also logged and shown.
        /// Fill opens and closes the connection itself when it is closed, so no Open call is
        /// needed.
        /// </summary>
        private string getEmployeeName(string parEmpID)
        {
            string retValue = "";

            try
            {
                SqlConnection sourceConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand capCustomerInfo = new SqlCommand("Select * From Employee where ID=@ID", sourceConnection);
                capCustomerInfo.CommandType = CommandType.Text;
                capCustomerInfo.Parameters.AddWithValue("@ID", parEmpID);
                SqlDataAdapter capAdapter = new SqlDataAdapter(capCustomerInfo);

                System.Data.DataSet capDs = new System.Data.DataSet();
                capAdapter.Fill(capDs);

                string taName = "";

                if (capDs.Tables[0].Rows.Count > 0)
                {
                    taName = capDs.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                }
                else
                {
                    taName = "";
                }

                retValue = taName;

                sourceConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return retValue;
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            // FromScreen 3 returns to the pickup screen for the shared customer id; every other
            // value goes back to MoreRoyal.
            if (this.FromScreen == 3)
            {
                Pickup.PickupRoyalTwo pickupMainRoyal = new Pickup.PickupRoyalTwo(GlobalValue.G_CustomerID);
                GlobalModules.JumpToWindow(this, pickupMainRoyal);
            }
            else if (this.FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
        }

        // Keyboard 
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            // Each key rewrites _currentTextbox as a whole string. With the caret at position 0
            // the character is appended at the end; otherwise it is inserted at the caret. For
            // text "AB", key "X" gives "AXB" with the caret at 1 but "ABX" with the caret at 0.
            // Any exception is logged and shown.
            try
            {
                string keyChar = (sender as Button).Content.ToString();
                switch (keyChar)
                {
                    case "A":
                    case "B":
                    case "C":
                    case "D":
                    case "E":
                    case "F":
                    case "G":
                    case "H":
                    case "I":
                    case "J":
                    case "K":
                    case "L":
                    case "M":
                    case "N":
                    case "O":
                    case "P":
                    case "Q":
                    case "R":
                    case "S":
                    case "T":
                    case "U":
                    case "V":
                    case "W":
                    case "X":
                    case "Y":
                    case "Z":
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
                    case "-":
                    case ":":
                    case ".":
                    case "/":
                        // Letters, digits and the listed symbols are typed as their own button
                        // caption.
                        if (_currentTextbox.SelectionStart != 0)
                            this._currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, keyChar);
                        else
                            this._currentTextbox.Text = this._currentTextbox.Text + keyChar;

                        break;
                    // Space, Slash and Dot are named captions that type a space, "/" and "." under
                    // the same insert-or-append rule.
                    case "Space":
                        if (_currentTextbox.SelectionStart != 0)
                            this._currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, " ");
                        else
                            this._currentTextbox.Text = this._currentTextbox.Text + " ";

                        break;
                    case "Slash":
                        if (_currentTextbox.SelectionStart != 0)
                            this._currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, "/");
                        else
                            this._currentTextbox.Text = this._currentTextbox.Text + "/";
                        break;
                    case "Dot":
                        if (_currentTextbox.SelectionStart != 0)
                            this._currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, ".");
                        else
                            this._currentTextbox.Text = this._currentTextbox.Text + ".";
                        break;
                    // Deletes the character after the caret, but only when the caret is neither at
                    // the start nor at the end; "ABC" with the caret at 1 becomes "AC".
                    case "DEL":
                        if (_currentTextbox.SelectionStart != 0 &&
                            (_currentTextbox.Text.Length != _currentTextbox.SelectionStart))
                            this._currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart, 1);
                        break;
                    // Backspace drops the last character when the caret is at 0, matching the
                    // append rule above. Otherwise it removes the character before the caret, so
                    // "ABC" with the caret at 2 becomes "AC". Empty text is left unchanged.
                    case "<-":
                        if (_currentTextbox.SelectionStart == 0 && this._currentTextbox.Text.Length > 0)
                            this._currentTextbox.Text = this._currentTextbox.Text.Remove(this._currentTextbox.Text.Length - 1);
                        else if (this._currentTextbox.Text.Length > 0)
                            this._currentTextbox.Text = this._currentTextbox.Text.Remove(_currentTextbox.SelectionStart - 1, 1);
                        break;
                    case "Clear":
                        this._currentTextbox.Text = "";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }

        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears the box that last lost focus, which is not necessarily the one that looks
            // active.
            this._currentTextbox.Text = "";
        }

        private void TextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Records the box that is losing focus, so the box being edited stays the keyboard's
            // target after focus moves to an on-screen button.
            _currentTextbox = e.Source as TextBox;
        }

        #region DatePicker ===================================================================

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared From picker counts as today.
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                this.dtFrom = DateTime.Now.Date;
            }
            else
            {
                this.dtFrom = (DateTime)date;
            }

            // Reloads only when the range is not reversed; a To date equal to the From date still
            // lists that one day. With From after To, the grid keeps its previous rows.
            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                getCreditDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                // A cleared To picker means ten years from now, which leaves the range open-ended
                // in practice.
                this.dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                this.dtTo = (DateTime)date;
            }

            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                getCreditDataFromDB();
            }
        }

        /// <summary>
        /// Lists the active Credit rows for the current customerID whose CreatedDate falls from
        /// dtFrom through the end of the dtTo day, joined to Employee for the name. With the
        /// default customerID of -1 the list is simply emptied. Rows whose EmpID has no Employee
        /// match are dropped by the inner join.
        /// </summary>
        private void getCreditDataFromDB()
        {
            try
            {
                SqlConnection sourceConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlCommand capCustomerInfo = new SqlCommand(
                    "Select *, Employee.Name as Name " +
                        "From Credit inner join Employee on Credit.EmpID = Employee.ID " +
                        " where ( Credit.Active = 'True' ) and ( CustomerID = @CustomerID ) and ( Credit.CreatedDate Between @From and @To )", 
                        sourceConnection);

                capCustomerInfo.CommandType = CommandType.Text;
                capCustomerInfo.Parameters.AddWithValue("@CustomerID", customerID);
                // For From on the 1st and To on the 10th, the BETWEEN bounds run from midnight on
                // the 1st through midnight on the 11th, both ends inclusive.
                capCustomerInfo.Parameters.Add("@From", SqlDbType.DateTime).Value = dtFrom;
                // CreatedDate carries the time of day, so the upper bound is the day after dtTo.
                capCustomerInfo.Parameters.Add("@To", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter capAdapter = new SqlDataAdapter(capCustomerInfo);

                DataSet capDs = new System.Data.DataSet();
                capAdapter.Fill(capDs);

                // The list is cleared only after Fill succeeds, so a failed query leaves the
                // previous rows on screen.
                reports.Clear();
                if (capDs.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < capDs.Tables[0].Rows.Count; i++)
                    {
                        ReportTemplate newRec = new ReportTemplate();

                        newRec.Column01 = Convert.ToString(capDs.Tables[0].Rows[i]["ID"]);
                        // Dates show as two-digit month/day/year and amounts with two decimals
                        // under the invariant culture. Column05 joins Reason, StrCom1 and StrCom2
                        // with single spaces, and null text columns become empty strings, so a
                        // reason with no comments still carries two trailing spaces.
                        newRec.Column02 = Convert.ToDateTime(capDs.Tables[0].Rows[i]["CreatedDate"]).ToString("MM/dd/yy");
                        newRec.Column03 = Convert.ToDecimal(capDs.Tables[0].Rows[i]["Used"]).ToString("0.00", CultureInfo.InvariantCulture);
                        newRec.Column04 = Convert.ToDecimal(capDs.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture);
                        newRec.Column05 = Convert.ToString(capDs.Tables[0].Rows[i]["Reason"]) + " " + 
                            Convert.ToString(capDs.Tables[0].Rows[i]["StrCom1"]) + " " +
                            Convert.ToString(capDs.Tables[0].Rows[i]["StrCom2"]);
                        newRec.Column06 = Convert.ToString(capDs.Tables[0].Rows[i]["Name"]);

                        reports.Add(newRec);
                    }
                }

                sourceConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
            }
        }
        #endregion DatePicker
        // Enter 
        private void bEnter_Click(object sender, RoutedEventArgs e)
        {
            // Enter acts only when the last edited box is the search box, by raising the search
            // button's Click event; elsewhere it does nothing.
            if (_currentTextbox.Name.ToString() == "txtSearch")
            {
                btnSearch.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
        }

        #region buttonFunctions =============================================
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            // Clears the amount, new balance and search boxes and resets the payment choice, but
            // keeps the selected customer and the history.
            clearInputEntry();
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Text that the numeric check accepts goes to the phone search only when it is 7 or 10
            // characters long or starts with ".", and any other numeric length does nothing. All
            // other text runs a last-name prefix search. Each search returns its match count and
            // fills customers.
            if (this.txtSearch.Text == "")
            {
                dlgOK dlgSearchResult = new dlgOK();
                dlgSearchResult.StrInformation = "Please enter Phone no. or last name.";
                dlgSearchResult.ShowDialog();
                return;
            }

            try
            {
                int searchResult;
                bool isNumber = GlobalModules.isNumeric(this.txtSearch.Text, NumberStyles.Number);

                if (isNumber == true)
                {
                    // A leading "." lets a five-character entry such as ".1234" reach
                    // findCustomerWithPhoneNo, which matches the last four digits. Other lengths
                    // starting with "." build no query and are reported as no match.
                    if (this.txtSearch.Text.Length == 7 || this.txtSearch.Text.Length == 10 || this.txtSearch.Text.Substring(0, 1) == ".")
                    {
                        searchResult = this.findCustomerWithPhoneNo();
                        switch (searchResult)
                        {
                            case 0:
                                dlgOK dlgSearchResult2 = new dlgOK();
                                dlgSearchResult2.StrInformation = "No Customer with this number.";
                                dlgSearchResult2.ShowDialog();
                                this.txtSearch.Focus();
                                break;
                            // Exactly one match becomes the current customer: its name and balance
                            // fill the boxes, customerID is set, the inputs reset and the history
                            // reloads for the new id.
                            case 1:
                                this.txtCustomerName.Text = this.customers[0].FirstName + " " + this.customers[0].LastName;
                                this.txtCurrentCredit.Text = this.customers[0].Credit;
                                this.customerID = this.customers[0].ID;
                                clearInputEntry();
                                getCreditDataFromDB();
                                this.txtAdditionalCredit.Focus();
                                break;
                            // Several matches open the chooser screen with FromScreen 3 and the
                            // full list.
                            default:
                                SearchedCustomerListMore searchedCustomerList3 = new SearchedCustomerListMore();
                                searchedCustomerList3.FromScreen = 3;
                                searchedCustomerList3.Customers = this.customers;
                                GlobalModules.JumpToWindow(this, searchedCustomerList3);
                                this.txtAdditionalCredit.Focus();
                                break;
                        }
                    }
                }
                else
                {
                    // Gives the same three outcomes as the phone search, driven by the last-name
                    // prefix count.
                    searchResult = this.findCustomerWithLastName();
                    switch(searchResult)
                    {
                        case 0:
                            dlgOK dlgSearchResult2 = new dlgOK();
                            dlgSearchResult2.StrInformation = "No Customer with this number.";
                            dlgSearchResult2.ShowDialog();
                            this.txtSearch.Focus();
                            break;
                        case 1:
                            this.txtCustomerName.Text = this.customers[0].FirstName + " " + this.customers[0].LastName;
                            this.txtCurrentCredit.Text = this.customers[0].Credit;
                            this.customerID = this.customers[0].ID;
                            clearInputEntry();
                            getCreditDataFromDB();
                            this.txtAdditionalCredit.Focus();
                            break;
                        default:
                            SearchedCustomerListMore searchedCustomerList3 = new SearchedCustomerListMore();
                            searchedCustomerList3.FromScreen = 3;
                            searchedCustomerList3.Customers = this.customers;
                            GlobalModules.JumpToWindow(this, searchedCustomerList3);
                            this.txtAdditionalCredit.Focus();
                            break;
                    }
                }

                // Scrolls the history grid to its last row after every search that did not throw.
                scrollToBottom();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        //find Customer Info - Last Name
        private int findCustomerWithLastName()
        {
            // Returns the number of active customers whose LastName starts with the search text,
            // or 0 when an error occurs, after logging and showing it. The text is passed as a
            // parameter, but "%" or "_" in it still act as LIKE wildcards.
            int retResult = 0;
            try
            {
                string strCapSql = "";

                SqlConnection sourceConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                
                string strConvert = this.txtSearch.Text;
                strCapSql = "Select * From Customer where ( LastName LIKE @LastName + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (strCapSql != "")
                {
                    SqlCommand capCommand = new SqlCommand(strCapSql, sourceConnection);
                    capCommand.Parameters.AddWithValue("@LastName", strConvert);
                    SqlDataAdapter sourceAdapter = new SqlDataAdapter(capCommand);
                    DataSet ds = new DataSet();
                    sourceAdapter.Fill(ds);

                    // On a successful query the list is rebuilt from scratch, so it holds only
                    // this search's rows, sorted by last name and then first name. Credit is
                    // preformatted with two decimals under the invariant culture so it can be
                    // shown directly.
                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply newRec = new CustomerSimply();
                        newRec.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        newRec.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        newRec.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        newRec.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        newRec.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        newRec.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        newRec.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        newRec.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        newRec.Credit = Convert.ToDecimal(ds.Tables[0].Rows[i]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                        this.customers.Add(newRec);
                    }
                    retResult = ds.Tables[0].Rows.Count;
                }

                sourceConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return retResult;
        }

        private void getCustomerInfoWithID()
        {
            // Clears the inputs first. Then, if an active customer with customerID exists, it
            // fills the name and Current Credit boxes and reloads the history; with no such row
            // the boxes keep their previous text.
            this.clearInputEntry();
            try
            {
                string strCapSql = "";

                SqlConnection sourceConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                strCapSql = "Select * From Customer where ( ID = @ID ) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (strCapSql != "")
                {
                    SqlCommand capCommand = new SqlCommand(strCapSql, sourceConnection);
                    capCommand.Parameters.AddWithValue("@ID", customerID);
                    SqlDataAdapter sourceAdapter = new SqlDataAdapter(capCommand);
                    DataSet ds = new DataSet();
                    sourceAdapter.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        this.txtCustomerName.Text = ds.Tables[0].Rows[0]["FirstName"].ToString() + " " + ds.Tables[0].Rows[0]["LastName"].ToString();
                        // Current Credit is written before the history loads. This text is what
                        // txtAdditionalCredit_TextChanged later parses as the old balance.
                        this.txtCurrentCredit.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                        getCreditDataFromDB();
                    }
                }

                sourceConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
        }

        //find Customer Info - Phone No
        private int findCustomerWithPhoneNo()
        {
            // Splits the search text by length into the phone columns and returns the number of
            // active matches, rebuilding customers as the last-name search does. For "1234567890"
            // the area is "123", mid "456" and last "7890"; for "4567890" mid is "456" and last
            // "7890". With five characters the first is dropped and the other four match
            // PhoneLast. Any other length builds no query and returns 0.
            int retResult = 0;

            try
            {
                string strCapSql = "";
                string phoneArea = "";
                string phoneMid = "";
                string phoneLast = "";

                SqlConnection sourceConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                if (this.txtSearch.Text.Length == 10)
                {
                    phoneLast = this.txtSearch.Text.Substring(6);
                    phoneMid = this.txtSearch.Text.Substring(3, 3);
                    phoneArea = this.txtSearch.Text.Substring(0, 3);
                    strCapSql = "Select * From Customer where ( PhoneLast = @PhoneLast ) and ( PhoneMid = @PhoneMid ) and ( PhoneArea = @PhoneArea ) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (this.txtSearch.Text.Length == 7)
                {
                    phoneMid = this.txtSearch.Text.Substring(0, 3);
                    phoneLast = this.txtSearch.Text.Substring(3);
                    strCapSql = "Select * From Customer where ( PhoneMid = @PhoneMid ) and ( PhoneLast = @PhoneLast ) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (this.txtSearch.Text.Length == 5)
                {
                    phoneLast = this.txtSearch.Text.Substring(1);
                    strCapSql = "Select * From Customer where ( PhoneLast = @PhoneLast ) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }

                if (strCapSql != "")
                {
                    SqlCommand capCommand = new SqlCommand(strCapSql, sourceConnection);
                    // All three parameters are added every time; any the chosen query does not
                    // name keep their empty values and play no part in the match.
                    capCommand.Parameters.AddWithValue("@PhoneArea", phoneArea);
                    capCommand.Parameters.AddWithValue("@PhoneMid", phoneMid);
                    capCommand.Parameters.AddWithValue("@PhoneLast", phoneLast);
                    SqlDataAdapter sourceAdapter = new SqlDataAdapter(capCommand);
                    DataSet ds = new DataSet();
                    sourceAdapter.Fill(ds);

                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply newRec = new CustomerSimply();
                        newRec.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        newRec.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        newRec.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        newRec.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        newRec.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        newRec.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        newRec.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        newRec.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        newRec.Credit = Convert.ToDecimal(ds.Tables[0].Rows[i]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                        this.customers.Add(newRec);
                    }
                    retResult = ds.Tables[0].Rows.Count;
                }

                sourceConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }

            return retResult;
        }

        #endregion buttonFunctions =========================================
        
        // Apply
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Both boxes must hold text. saveCredit then writes the decimal fields last computed
            // by txtAdditionalCredit_TextChanged, not the text itself.
            if (this.txtAdditionalCredit.Text == "" || this.txtNewCredit.Text == "") return;

            saveCredit();
            // Reloads the saved balance into Current Credit, clears the amount boxes and reloads
            // the history so the new row appears, then scrolls to it at the bottom. New Credit is
            // emptied last, as clearing the amount refilled it from the old balance.
            getCustomerInfoWithID();
            this.txtNewCredit.Text = "";
            scrollToBottom();
        }

        /// <summary>
        /// Read-write access to the payment code that PayClick sets and saveCredit stores.
        /// </summary>
        public int PaymentType
        {
            get
            { 
                return paymentType;
            }
            set
            {
                this.paymentType = value;
            }
        }

        /// <summary>
        /// Runs up to three commands on one explicitly opened connection: a Credit history row, the
        /// customer's new balance, and an Income row when the reason is at index 1. Any exception
        /// is logged and shown in a message box.
        /// </summary>
        private void saveCredit()
        {
            try
            {
                SqlConnection capCustomerUpdate = new SqlConnection(DBConnectionInfo.dbConnectionString);
                capCustomerUpdate.Open();
                SqlCommand capCommand = capCustomerUpdate.CreateCommand();

                capCommand.CommandText = "insert into Credit ( CustomerID, Amount, Used, Balance, Reason, CreatedDate, EmpID, Type, StrCom2 ) " +
                        " values (@CustomerID, @Amount, @Used, @Balance, @Reason, @CreatedDate, @EmpID, @Type, @StrCom2 ) ";

                capCommand.Parameters.Add("@CustomerID", SqlDbType.Int);
                capCommand.Parameters.Add("@Amount", SqlDbType.Money);
                capCommand.Parameters.Add("@Used", SqlDbType.Money);
                capCommand.Parameters.Add("@Balance", SqlDbType.Money);
                capCommand.Parameters.Add("@Reason", SqlDbType.VarChar, 50);
                capCommand.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                capCommand.Parameters.Add("@EmpID", SqlDbType.Int);
                capCommand.Parameters.Add("@Type", SqlDbType.Int);
                capCommand.Parameters.Add("@StrCom2", SqlDbType.VarChar, 20);

                // The history row records the old balance as Amount, the negated typed amount as
                // Used and the new balance as Balance. With Current Credit 20.00 and 5 typed,
                // Amount is 20.00, Used is -5.00 and Balance is 25.00.
                capCommand.Parameters["@CustomerID"].Value = this.customerID;
                capCommand.Parameters["@Amount"].Value = this.currentCredit;
                capCommand.Parameters["@Used"].Value = this.additionalCredit * -1;
                capCommand.Parameters["@Balance"].Value = this.newCredit;
                capCommand.Parameters["@Reason"].Value = this.cboxReason.Text == null ? "" : this.cboxReason.Text;
                capCommand.Parameters["@CreatedDate"].Value = DateTime.Now;
                capCommand.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                capCommand.Parameters["@Type"].Value = this.paymentType;
                // For check payments the check number is stored with a "C#" prefix, so check 123
                // is saved as "C#123"; other types store an empty string.
                if (this.paymentType == 3)
                {
                    capCommand.Parameters["@StrCom2"].Value = "C#" + txtCheckNo.Text;
                }
                else
                {
                    capCommand.Parameters["@StrCom2"].Value = "";
                }
                capCommand.ExecuteNonQuery();

                // The same command is reused, so the insert's parameters stay in its collection
                // alongside the two added here; the update text references only @Credit and
                // @CustID.
                capCommand.CommandText = "Update Customer set Credit=@Credit " +
                            "Where ID = @CustID ";

                capCommand.Parameters.Add("@Credit", SqlDbType.Money);
                capCommand.Parameters.Add("@CustID", SqlDbType.Int);
                capCommand.Parameters["@Credit"].Value = this.newCredit;
                capCommand.Parameters["@CustID"].Value = this.customerID;
                capCommand.ExecuteNonQuery();

                // Only reason index 1 records income. Amount0 is the balance change, newCredit
                // minus currentCredit, so 25.00 minus 20.00 gives 5.00. The same value goes into
                // at most one payment column chosen by paymentType: 1 cash, 2 credit card, 3
                // check. With paymentType 0 all three payment columns stay 0.
                if (this.cboxReason.SelectedIndex == 1)
                {
                    capCommand.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, " +
                                "PaidDate, EmpID, Kinds, PayType, iStrCom2 )  " +
                                "values ( @InvoiceNo0, @Amount0, @PayCash0, @PayCheck0, @PayCreditCard0, " +
                                      "@PaidDate0, @EmpID0, @Kinds0, @PayType0, @iStrCom2  )";

                    capCommand.Parameters.Add("@InvoiceNo0", SqlDbType.VarChar, 50);
                    capCommand.Parameters.Add("@Amount0", SqlDbType.Decimal);
                    capCommand.Parameters.Add("@PayCash0", SqlDbType.Decimal);
                    capCommand.Parameters.Add("@PayCheck0", SqlDbType.Decimal);
                    capCommand.Parameters.Add("@PayCreditCard0", SqlDbType.Decimal);
                    capCommand.Parameters.Add("@PaidDate0", SqlDbType.DateTime);
                    capCommand.Parameters.Add("@EmpID0", SqlDbType.Int);
                    capCommand.Parameters.Add("@Kinds0", SqlDbType.SmallInt);
                    capCommand.Parameters.Add("@PayType0", SqlDbType.SmallInt);
                    capCommand.Parameters.Add("@iStrCom2", SqlDbType.VarChar, 20);


                    capCommand.Parameters["@InvoiceNo0"].Value = "Credit";
                    capCommand.Parameters["@Amount0"].Value = this.newCredit - this.currentCredit;
                    capCommand.Parameters["@PayCash0"].Value = 0;
                    capCommand.Parameters["@payCreditCard0"].Value = 0;
                    capCommand.Parameters["@payCheck0"].Value = 0;
                    capCommand.Parameters["@PaidDate0"].Value = DateTime.Now;
                    capCommand.Parameters["@EmpID0"].Value = SettingInfo.EmployeeID;
                    capCommand.Parameters["@Kinds0"].Value = 5;
                    capCommand.Parameters["@PayType0"].Value = this.paymentType;
                    if (this.paymentType == 3)
                    {
                        capCommand.Parameters["@iStrCom2"].Value = "C#" + txtCheckNo.Text;
                    }
                    else
                    {
                        capCommand.Parameters["@iStrCom2"].Value = "";
                    }

                    decimal payAmount = this.newCredit - this.currentCredit;
                    switch (paymentType)
                    {
                        case 1:
                            capCommand.Parameters["@PayCash0"].Value = payAmount;
                            break;
                        case 2:
                            capCommand.Parameters["@payCreditCard0"].Value = payAmount;
                            break;
                        case 3:
                            capCommand.Parameters["@payCheck0"].Value = payAmount;
                            break;
                    }

                    capCommand.ExecuteNonQuery();
                }
                capCustomerUpdate.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgDeliverRoute-btnSave_Click() : " + ex.Message.ToString());
                MessageBox.Show("dlgDeliverRoute-btnSave_Click() : " + ex.Message.ToString());
            }
        }


        private void txtSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return in the search box runs the search through the button's Click event, the same
            // route the on-screen Enter key uses.
            if (e.Key == Key.Return)
            {
                btnSearch.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
        }

        private void txtAdditionalCredit_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Nothing is computed until a balance is loaded. A lone "-" counts as 0 so a
                // negative amount can be typed one character at a time: with Current Credit 20.00,
                // "-" keeps New Credit at 20.00 and "-5" gives 15.00. Text that does not convert
                // throws, which is shown, and leaves additionalCredit and newCredit at their
                // previous values.
                if (this.txtCurrentCredit.Text == "") return;

                this.currentCredit = Convert.ToDecimal(this.txtCurrentCredit.Text);
                if (this.txtAdditionalCredit.Text == "")
                {
                    this.additionalCredit = 0;
                }
                else if (this.txtAdditionalCredit.Text == "-")
                {
                    this.additionalCredit = 0;
                }
                else
                {
                    this.additionalCredit = Convert.ToDecimal(this.txtAdditionalCredit.Text);
                }
                this.newCredit = this.currentCredit + this.additionalCredit;
                txtNewCredit.Text = this.newCredit.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Last check number confirmed in the popup; it seeds the popup the next time Check is
        /// chosen.
        /// </summary>
        string Page_CheckNo = "";
        private void PayClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Payment types apply only when the reason is not index 0. At index 0 the credit
                // option is forced back on and paymentType is left as it was.
                if (cboxReason.SelectedIndex == 0)
                {
                    rbCredit.IsChecked = true;
                    return;
                }

                if (rbCredit.IsChecked == true)
                {
                    paymentType = 0;
                }
                else if (rbCash.IsChecked == true)
                {
                    paymentType = 1;
                }
                else if (rbCreditCard.IsChecked == true)
                {
                    paymentType = 2;
                }
                else if (rbCheck.IsChecked == true)
                {
                    // Choosing Check asks for the check number in a popup keyboard. Confirming
                    // stores it in both Page_CheckNo and txtCheckNo, and cancelling clears both.
                    paymentType = 3;

                    View.PopupKeyboardWindow pkw = new View.PopupKeyboardWindow();
                    pkw.inputText = Page_CheckNo;
                    pkw.inputTitle = "Check Number";
                    pkw.Options = 1;
                    pkw.ShowDialog();

                    if (pkw.ReturnValue == true)
                    {
                        Page_CheckNo = txtCheckNo.Text = pkw.inputText.ToString();
                    }
                    else
                    {
                        Page_CheckNo = txtCheckNo.Text = "";
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
