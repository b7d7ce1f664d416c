/*
 * Backs a customer-entry screen. It collects phone, name, address, billing, delivery, discount and
 * cell-phone details, inserts them as one Customer row in SQL Server, and then navigates to
 * another screen. Construction builds the connection string and may cache the Names table for name
 * suggestions; the Loaded handler then fills the combo boxes from active lookup rows and applies
 * any values passed in from a search. Every save button runs the same sequence: required-field
 * check, duplicate-phone prompt, saveNewCustomer, then a jump chosen by Options.Version. An
 * on-screen keyboard types into _currentTextbox, the box that last lost keyboard focus.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for NewCustomer.xaml
    /// </summary>
    public partial class NewCustomer : UserControl
    {
        #region Declares

        /// <summary>
        /// Starts empty and is filled by appending in setDBConnetionInfoString. Each constructor
        /// calls that method before any query runs, and every database method here opens its
        /// connection with this string.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Suggestion list shown in grdName. The name TextChanged handlers replace the whole
        /// collection and rebind the grid through NameSearchs instead of editing the collection in
        /// place.
        /// </summary>
        private ObservableCollection<NameSearch> nameSearchs = new ObservableCollection<NameSearch>();
        public ObservableCollection<NameSearch> NameSearchs
        {
            get { return nameSearchs; }
            set { nameSearchs = value; }
        }
        /// <summary>
        /// In-memory copy of the Names table, filled by getWholeFirstAndLastName. The suggestion
        /// filters run against this list, so no query is made on each keystroke.
        /// </summary>
        private List<NameSearch> wholeNames = new List<NameSearch>();
        /// <summary>
        /// Kept in step by the two date picker handlers. A cleared start picker maps to today and a
        /// cleared end picker to ten years from now.
        /// </summary>
        DateTime dtDiscountFrom, dtDiscountTo;
        /// <summary>
        /// Sent as the billing address columns of the new customer. saveNewCustomer reads them as
        /// they stand at save time; they start as empty strings.
        /// </summary>
        string strBillingAddress = "", strBillingAddress2 = "", strBillingCity = "", strBillingState = "", strBillingZipcode = "";
        /// <summary>
        /// Chooses where Cancel returns: 1 goes to the search screen and any other value to
        /// DropMain. It defaults to 0 unless the caller sets it.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// The text box that most recently lost keyboard focus. The on-screen keyboard, the Clear
        /// button and name-suggestion picks all write into it. It is null until some text box has
        /// lost focus.
        /// </summary>
        TextBox _currentTextbox;

        // From Search
        int intSearchPara = 0;
        /// <summary>
        /// Values handed over by the search constructor and copied into the phone and name boxes on
        /// Loaded. intSearchPara keeps which kind of search value arrived (1 to 5) and chooses the
        /// first focused box.
        /// </summary>
        string strLastNameFromSearch = "";
        string strPhoneAreaFromSearch = "";
        string strPhoneMidFromSearch = "";
        string strPhoneLastFromSearch = "";
        string strFirstNameFromSearch = "";
        /// <summary>
        /// Set true only by the search constructor, so the Loaded handler knows to prefill the
        /// fields from the search values.
        /// </summary>
        bool boSearchFailed = false;
        /// <summary>
        /// Raised by a double click in any of the three phone boxes. TextBoxLostKeyboardFocus
        /// consumes it and clears the box that is losing focus.
        /// </summary>
        bool Page_DoubleClicked = false;
        /// <summary>
        /// Set by the reset-count button. It makes saveNewCustomer write the visit-count row even
        /// when the count box reads "0".
        /// </summary>
        bool Page_boResetCount = false;
        /// <summary>
        /// Identity of the inserted Customer row, taken from OUTPUT INSERTED.ID in saveNewCustomer.
        /// saveCountToWashFoldTr and the save-and-return path read it afterwards, so they must only
        /// run after a successful insert.
        /// </summary>
        int CustomerID = 0;

        #endregion

        #region Page and Combobox and Functions
        /// <summary>
        /// The connection string must be built before the names cache loads, because
        /// getWholeFirstAndLastName opens a connection with it.
        /// </summary>
        public NewCustomer()
        {
            InitializeComponent();
            setDBConnetionInfoString();
            getWholeFirstAndLastName();
        }

        // From Search
        public NewCustomer(string strPara, int whatInfo)
        {
            InitializeComponent();
            setDBConnetionInfoString();
            // whatInfo says how strPara is split. 1 is a last name and 5 is a first name. 2 is a
            // bare last-four phone part. 3 splits a mid-plus-last string: "5551234" gives mid
            // "555" and last "1234". 4 splits a full number: "2125551234" gives area "212", mid
            // "555" and last "1234". Case 3 needs at least 3 characters and case 4 at least 6, or
            // Substring throws. Any other value leaves every field empty.
            switch (whatInfo)
            {
                case 1:
                    strLastNameFromSearch = strPara;
                    break;
                case 2:
                    strPhoneLastFromSearch = strPara;
                    break;
                case 3:
                    strPhoneMidFromSearch = strPara.Substring(0, 3);
                    strPhoneLastFromSearch = strPara.Substring(3);
                    break;
                case 4:
                    strPhoneAreaFromSearch = strPara.Substring(0, 3);
                    strPhoneMidFromSearch = strPara.Substring(3, 3);
                    strPhoneLastFromSearch = strPara.Substring(6);
                    break;
                case 5:
                    strFirstNameFromSearch = strPara;
                    break;
            }
            // Marks the screen as opened from a search even when whatInfo matched no case. Loaded
            // then copies the possibly empty values into the boxes.
            boSearchFailed = true;
            intSearchPara = whatInfo;

            // Unlike the default constructor, this one loads the names cache only when name search
            // is enabled. With the option off, wholeNames stays empty.
            if (Options.NameSearch == 1)
            {
                getWholeFirstAndLastName();
            }
        }
        /// <summary>
        /// Reads every Names row, ordered by Kinds then Name, into wholeNames. Kinds 1 rows are
        /// matched against first-name input and Kinds 2 rows against last-name input. An error is
        /// logged and shown, and wholeNames keeps whatever rows were added before it, so
        /// suggestions simply find fewer matches or none.
        /// </summary>
        private void getWholeFirstAndLastName()
        {
            try
            {
                SqlConnection mySqlConnection = new SqlConnection(connectionString);

                string tString = "Select * From Names order by Kinds, Name;";
                SqlCommand mySqlCommand = new SqlCommand(tString, mySqlConnection)
                {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                DataSet myDataSet = new DataSet();
                // Fill opens and closes a closed connection by itself, which is why no explicit
                // Open precedes it.
                mySqlDataAdapter.Fill(myDataSet);

                for (int i=0;i< myDataSet.Tables[0].Rows.Count;i++)
                {
                    NameSearch oneSearch = new NameSearch();
                    oneSearch.PID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"]);
                    oneSearch.Name = Convert.ToString(myDataSet.Tables[0].Rows[i]["Name"]);
                    oneSearch.Kinds = Convert.ToInt16(myDataSet.Tables[0].Rows[i]["Kinds"]);
                    wholeNames.Add(oneSearch);
                }

                mySqlConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - getWholeFirstAndLastName : " + ex.Message.ToString());
                MessageBox.Show("NewCustomer - getWholeFirstAndLastName : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs after construction. It sets defaults and loads the combo lists, focuses the area
        /// code, positions the keyboard, then applies any search values and picks the box to focus
        /// for that kind of search.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setDefaultValues();
            txtAreaCode.Focus();
            if (Options.Keyboard == 1)
            {
                reArrangeKeyboard();
            }
            // Top margin 380 is the same lowered position used by bDown_Click and
            // btnKeyboard_Click, so the keyboard always starts there.
            grdKeyboard.Margin = new Thickness(20, 380, 0, 0);

            // From Search
            if (boSearchFailed)
            {
                txtLastName.Text = strLastNameFromSearch;
                txtPhoneLast.Text = strPhoneLastFromSearch;
                txtPhoneMid.Text = strPhoneMidFromSearch;
                txtAreaCode.Text = strPhoneAreaFromSearch;
                txtFirstName.Text = strFirstNameFromSearch;
            }

            // Only a full ten-digit phone (case 4) jumps straight to the last name; every other
            // search kind starts at the area code. With the default constructor intSearchPara is
            // 0, no case matches, and the earlier area-code focus stands.
            switch (intSearchPara)
            {
                case 1:
                    txtAreaCode.Focus();
                    break;
                case 2:
                    txtAreaCode.Focus();
                    break;
                case 3:
                    txtAreaCode.Focus();
                    break;
                case 4:
                    txtLastName.Focus();
                    break;
                case 5:
                    txtAreaCode.Focus();
                    break;
            }

            // Showing Name Search
            if (Options.NameSearch == 0)
            {
                grdName.Visibility = Visibility.Hidden;
                btnNameSearch.Content = "Show Name Search";
            }
        }

        /// <summary>
        /// Gives each listed control a fixed margin (left and top offsets, right and bottom zero),
        /// replacing the positions from the markup. UserControl_Loaded calls this only when
        /// Options.Keyboard is 1.
        /// </summary>
        private void reArrangeKeyboard()
        {
            ba.Margin = new Thickness(10, 157, 0, 0);
            bb.Margin = new Thickness(320, 232, 0, 0);
            bc.Margin = new Thickness(170, 231, 0, 0);
            bd.Margin = new Thickness(160, 157, 0, 0);
            be.Margin = new Thickness(150, 82, 0, 0);
            bf.Margin = new Thickness(235, 157, 0, 0);
            bg.Margin = new Thickness(310, 157, 0, 0);
            bh.Margin = new Thickness(385, 157, 0, 0);
            bi.Margin = new Thickness(525, 82, 0, 0);
            bj.Margin = new Thickness(460, 157, 0, 0);
            bk.Margin = new Thickness(535, 157, 0, 0);
            bl.Margin = new Thickness(610, 157, 0, 0);
            bm.Margin = new Thickness(470, 232, 0, 0);
            bn.Margin = new Thickness(395, 232, 0, 0);
            bo.Margin = new Thickness(600, 82, 0, 0);
            bp.Margin = new Thickness(676, 82, 0, 0);
            bq.Margin = new Thickness(000, 82, 0, 0);
            br.Margin = new Thickness(225, 82, 0, 0);
            bs.Margin = new Thickness(85, 157, 0, 0);
            bt.Margin = new Thickness(300, 82, 0, 0);
            bu.Margin = new Thickness(450, 82, 0, 0);
            bv.Margin = new Thickness(245, 232, 0, 0);
            bw.Margin = new Thickness(75, 82, 0, 0);
            bx.Margin = new Thickness(95, 232, 0, 0);
            by.Margin = new Thickness(375, 82, 0, 0);
            bz.Margin = new Thickness(20, 232, 0, 0);
            bDash.Margin = new Thickness(686, 157, 0, 0);
            bColon.Margin = new Thickness(545, 232, 0, 0);
            bSlash.Margin = new Thickness(620, 232, 0, 0);
            bPeriod.Margin = new Thickness(696, 232, 0, 0);
        }

        /// <summary>
        /// Implementation of passing text boxes names for the NumericKeyboard inserting values inside
        /// </summary>

        private void TextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Remembers the box that is losing focus. Pressing an on-screen key takes focus away
            // from the box, and Keyboard_Clicked must still know where to type. The as-cast
            // expects this handler to be attached only to text boxes.
            _currentTextbox = e.Source as TextBox;

            // For the three phone boxes, a pending double click clears the box as it loses focus
            // and then resets the flag, so one double click clears only one box.
            if (_currentTextbox.Name == "txtAreaCode")
            {
                if (Page_DoubleClicked == true)
                {
                    _currentTextbox.Text = "";
                    Page_DoubleClicked = false;
                }
            }
            if (_currentTextbox.Name == "txtPhoneMid")
            {
                if (Page_DoubleClicked == true)
                {
                    _currentTextbox.Text = "";
                    Page_DoubleClicked = false;
                }
            }
            if (_currentTextbox.Name == "txtPhoneLast")
            {
                if (Page_DoubleClicked == true)
                {
                    _currentTextbox.Text = "";
                    Page_DoubleClicked = false;
                }
            }
        }

        /// <summary>
        /// Appends the password, user, a fixed catalog, and the server address with port to
        /// connectionString. Because it appends rather than assigns, it must run exactly once per
        /// instance; each constructor does this.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Hanger and print-copy defaults are set first. Then the four combo loaders run, each with
        /// its own connection and its own error dialog, so one failing lookup does not stop the
        /// others.
        /// </summary>
        private void setDefaultValues()
        {
            rbtnHanger.IsChecked = true;
            setDefaultStarch();
            chBoxPrintCustomerCopy.IsChecked = true;

            setAccountGroup();
            setCellCarrier();
            setDeliveryRoute();
            setBillingPeriod();
        }

        /// <summary>
        /// Maps Options.DefaultStarch 0 to 4 onto the five starch radio buttons, from none through
        /// extra heavy. Any other value leaves all five unchecked, and getStarchInfo then produces
        /// a one-character code.
        /// </summary>
        private void setDefaultStarch()
        {
            switch (Options.DefaultStarch)
            {
                case 0:
                    rbtnNoStarch.IsChecked = true;
                    break;
                case 1:
                    rbtnLgtStarch.IsChecked = true;
                    break;
                case 2:
                    rbtnMedStarch.IsChecked = true;
                    break;
                case 3:
                    rbtnHvyStarch.IsChecked = true;
                    break;
                case 4:
                    rbtnExtHvyStarch.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Loads active account groups, ordered by ID, into cboxGroupName as ID and GroupName pairs
        /// and selects the first. It is called again after the group setup dialog closes, which
        /// resets the selection to the first entry.
        /// </summary>
        private void setAccountGroup()
        {
            try
            {
                // Fill Combobox
                SqlConnection mySqlConnection = new SqlConnection(connectionString);

                string tString = "Select * From AccountGroup where ( Active = 'True' ) order by ID;";
                SqlCommand mySqlCommand = new SqlCommand(tString, mySqlConnection)
                {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                DataSet myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);
                List<ComboBoxData> nameList = new List<ComboBoxData>();
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData cd = new ComboBoxData();
                    // IDs are kept as strings. getBillingGroupID turns the selected one back into
                    // a number with Convert.ToInt16.
                    cd.ID = myDataSet.Tables[0].Rows[i]["ID"].ToString();
                    cd.Value = myDataSet.Tables[0].Rows[i]["GroupName"].ToString();
                    nameList.Add(cd);
                }
                mySqlConnection.Close();
                // DisplayMemberPath shows each item's Value text, while SelectedValuePath makes
                // SelectedValue return the item's ID string.
                cboxGroupName.ItemsSource = nameList;
                cboxGroupName.DisplayMemberPath = "Value";
                cboxGroupName.SelectedValuePath = "ID";
                cboxGroupName.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same pattern as setAccountGroup, applied to active cell carriers. getCarrierID later
        /// converts the selected ID back into a number.
        /// </summary>
        private void setCellCarrier()
        {
            try
            {
                // Fill Combobox
                SqlConnection mySqlConnection = new SqlConnection(connectionString);

                string tString = "Select * From CellCarrier where ( Active = 'True' ) order by ID;";
                SqlCommand mySqlCommand = new SqlCommand(tString, mySqlConnection)
                {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                DataSet myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);
                List<ComboBoxData> nameList = new List<ComboBoxData>();
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData cd = new ComboBoxData();
                    cd.ID = myDataSet.Tables[0].Rows[i]["ID"].ToString();
                    cd.Value = myDataSet.Tables[0].Rows[i]["CarrierName"].ToString();
                    nameList.Add(cd);
                }
                mySqlConnection.Close();
                cboxCarrier.ItemsSource = nameList;
                cboxCarrier.DisplayMemberPath = "Value";
                cboxCarrier.SelectedValuePath = "ID";
                cboxCarrier.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetCellCarrier : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same pattern for active delivery routes. The selected ID is read back through
        /// getDeliveryRouteGroup.
        /// </summary>
        private void setDeliveryRoute()
        {
            try
            {
                // Fill Combobox
                SqlConnection mySqlConnection = new SqlConnection(connectionString);

                string tString = "Select * From DeliveryRoute where ( Active = 'True' ) order by ID;";
                SqlCommand mySqlCommand = new SqlCommand(tString, mySqlConnection)
                {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                DataSet myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);
                List<ComboBoxData> nameList = new List<ComboBoxData>();
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData cd = new ComboBoxData();
                    cd.ID = myDataSet.Tables[0].Rows[i]["ID"].ToString();
                    cd.Value = myDataSet.Tables[0].Rows[i]["RouteName"].ToString();
                    nameList.Add(cd);
                }
                mySqlConnection.Close();
                cboxRoute.ItemsSource = nameList;
                cboxRoute.DisplayMemberPath = "Value";
                cboxRoute.SelectedValuePath = "ID";
                cboxRoute.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills billing periods only when at least one active row exists. In that case it also
        /// copies the first row's from and to days into the two text boxes, matching the entry
        /// selected at index 0. With no rows, the combo and both boxes keep their markup values.
        /// </summary>
        private void setBillingPeriod()
        {
            try
            {
                // Fill Combobox
                SqlConnection mySqlConnection = new SqlConnection(connectionString);

                string tString = "Select * From BillingPeriod where ( Active = 'True' ) order by ID;";
                SqlCommand mySqlCommand = new SqlCommand(tString, mySqlConnection)
                {
                    CommandType = CommandType.Text
                };
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                DataSet myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count >= 1)
                {
                    List<ComboBoxData> nameList = new List<ComboBoxData>();
                    for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        ComboBoxData cd = new ComboBoxData();
                        cd.ID = myDataSet.Tables[0].Rows[i]["ID"].ToString();
                        cd.Value = myDataSet.Tables[0].Rows[i]["BillingPeriodName"].ToString();
                        nameList.Add(cd);
                    }
                    cboxBillingPeriodOption.ItemsSource = nameList;
                    cboxBillingPeriodOption.DisplayMemberPath = "Value";
                    cboxBillingPeriodOption.SelectedValuePath = "ID";
                    cboxBillingPeriodOption.SelectedIndex = 0;

                    txtBillingFrom.Text = myDataSet.Tables[0].Rows[0]["BillingFromDay"].ToString();
                    txtBillingTo.Text = myDataSet.Tables[0].Rows[0]["BillingToDay"].ToString();
                }

                mySqlConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        #endregion

        #region Buttonclicked events

        /// <summary>
        /// Save only. It validates, warns on a duplicate phone, inserts, then returns to the search
        /// screen when Options.Version is 1 or to DropMain otherwise. Any failed step returns
        /// early, and the screen stays open with its data.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnteredBasicInfo())
            {
                dlgOK yesNo = new dlgOK
                {
                    StrInformation = "You must enter Phone No and Last Name!"
                };
                yesNo.ShowDialog();
                return;
            }

            // A matching phone is a warning, not a block. Answering Yes goes on to insert a second
            // customer with the same number.
            if (checkSamePhoneNo())
            {
                WindowYesNo yesNo = new WindowYesNo
                {
                    MyQuestion = "You already have same phone number. Continue?"
                };
                yesNo.ShowDialog();
                if (yesNo.DialogResult != "Yes")
                {
                    return;
                }
            }
            if (!saveNewCustomer()) return;

            if (Options.Version == 1)
            {
                GlobalModules.JumpToWindow<Royal.Drop.DropSearch>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<DropMain>(this);
            }

        }

        /// <summary>
        /// Only checks that the three phone boxes and the last name are non-empty. Exact digit
        /// counts are checked later inside saveNewCustomer.
        /// </summary>
        private Boolean IsEnteredBasicInfo()
        {
            Boolean boReturn = true;
            if (txtAreaCode.Text == "" || txtPhoneMid.Text == "" || txtPhoneLast.Text == "" || txtLastName.Text == "")
            {
                boReturn = false;
            }
            else
            {
                boReturn = true;
            }
            return boReturn;
        }

        /// <summary>
        /// Validates phone lengths, builds a parameterized insert covering every customer column,
        /// runs it, and records the new row ID. Validation failures show a dialog and return false
        /// before any connection opens. Exceptions are logged, shown, and also return false. True
        /// is returned only when the insert and any visit-count step finish.
        /// </summary>
        private Boolean saveNewCustomer()
        {
            Boolean boReturn = false;
            string strVipCardno = "";
            try
            {
                // Exact lengths are required: area code 3, middle 3, last 4. For example, "212",
                // "555", "1234" passes, while a two-digit area code stops here.
                if (txtAreaCode.Text.Length != 3)
                {
                    dlgOK yesNo = new dlgOK
                    {
                        StrInformation = "Please check area code!"
                    };
                    yesNo.ShowDialog();
                    return false;
                }
                if (txtPhoneMid.Text.Length != 3)
                {
                    dlgOK yesNo = new dlgOK
                    {
                        StrInformation = "Please check Phone number!"
                    };
                    yesNo.ShowDialog();
                    return false;
                }
                if (txtPhoneLast.Text.Length != 4)
                {
                    dlgOK yesNo = new dlgOK
                    {
                        StrInformation = "Please check Phone number!"
                    };
                    yesNo.ShowDialog();
                    return false;
                }

                SqlConnection myConnection = new SqlConnection(connectionString);
                // The connection is opened explicitly because ExecuteScalar, unlike an adapter
                // Fill, needs an open connection.
                myConnection.Open();

                SqlCommand myCommand = myConnection.CreateCommand();

                // OUTPUT INSERTED.ID makes ExecuteScalar return the identity of the new row, which
                // becomes CustomerID. When columns are added, the column list and the values list
                // must stay in the same order.
                myCommand.CommandText = "insert into Customer ( " +
                                                    " CustomerID, " +
                                                    " PriceGroupID,  " +
                                                    " PhoneArea, " +
                                                    " PhoneMid, " +
                                                    " PhoneLast, " +
                                                    " LastName, " +
                                                    " FirstName, " +
                                                    " Address, " +
                                                    " Address2, " +
                                                    " City, " +
                                                    " State, " +
                                                    " Zipcode, " +
                                                    " MemberID, " +
                                                    " BirthMonth, " +
                                                    " BirthDay, " +
                                                    " BirthYear, " +
                                                    " EMail, " +
                                                    " PopupNote, " +
                                                    " InvoiceNote, " +
                                                    " StarchInfo, " +
                                                    " PrintCustomerInvoice, " +
                                                    " Account, " +
                                                    " BillingGroupID, " +
                                                    " BillingPeriod, " +
                                                    " BillingFrom, " +
                                                    " BillingTo, " +
                                                    " BillingAddress, " +
                                                    " BillingAddress2, " +
                                                    " BillingCity, " +
                                                    " BillingState, " +
                                                    " BillingZipcode, " +
                                                    " Delivery, " +
                                                    " DeliveryRouteGroup, " +
                                                    " DeliveryPayment, " +
                                                    " DeliveryComment, " +
                                                    " DeliveryStopNo, " +
                                                    " Balance, " +
                                                    " DiscountDC, " +
                                                    " DiscountLD, " +
                                                    " DiscountAL, " +
                                                    " DiscountPO, " +
                                                    " DiscountOT, " +
                                                    " DiscountShirt, " +
                                                    " DiscountShirtAmt, " +
                                                    " DiscountFrom, " +
                                                    " DiscountTo, " +
                                                    " CellPhoneAreaCode, " +
                                                    " CellPhoneMid, " +
                                                    " CellPhoneLast, " +
                                                    " CellPhoneCarrierID, " +
                                                    " TextService, " +
                                                    " Ranking, " +
                                                    " LastVisit, " +
                                                    " CreatedDate, " +
                                                    " CreatedEmpID,  " +
                                                    " IntCom2,  " +
                                                    " CustCard,   " +
                                                    " StrCom3, " +
                                                    " Active) " +
                                                    " output INSERTED.ID " +
                                                    " values ( " +
                                                    " @CustomerID, " +
                                                    " @PriceGroupID, " +
                                                    " @PhoneArea, " +
                                                    " @PhoneMid, " +
                                                    " @PhoneLast, " +
                                                    " @LastName, " +
                                                    " @FirstName, " +
                                                    " @Address, " +
                                                    " @Address2, " +
                                                    " @City, " +
                                                    " @State, " +
                                                    " @Zipcode, " +
                                                    " @MemberID, " +
                                                    " @BirthMonth, " +
                                                    " @BirthDay, " +
                                                    " @BirthYear, " +
                                                    " @EMail, " +
                                                    " @PopupNote, " +
                                                    " @InvoiceNote, " +
                                                    " @StarchInfo, " +
                                                    " @PrintCustomerInvoice, " +
                                                    " @Account, " +
                                                    " @BillingGroupID, " +
                                                    " @BillingPeriod, " +
                                                    " @BillingFrom, " +
                                                    " @BillingTo, " +
                                                    " @BillingAddress, " +
                                                    " @BillingAddress2, " +
                                                    " @BillingCity, " +
                                                    " @BillingState, " +
                                                    " @BillingZipcode, " +
                                                    " @Delivery, " +
                                                    " @DeliveryRouteGroup, " +
                                                    " @DeliveryPayment, " +
                                                    " @DeliveryComment, " +
                                                    " @DeliveryStopNo, " +
                                                    " @Balance, " +
                                                    " @DiscountDC, " +
                                                    " @DiscountLD, " +
                                                    " @DiscountAL, " +
                                                    " @DiscountPO, " +
                                                    " @DiscountOT, " +
                                                    " @DiscountShirt, " +
                                                    " @DiscountShirtAmt, " +
                                                    " @DiscountFrom, " +
                                                    " @DiscountTo, " +
                                                    " @CellPhoneAreaCode, " +
                                                    " @CellPhoneMid, " +
                                                    " @CellPhoneLast, " +
                                                    " @CellPhoneCarrierID, " +
                                                    " @TextService, " +
                                                    " @Ranking, " +
                                                    " @LastVisit, " +
                                                    " @CreatedDate, " +
                                                    " @CreatedEmpID, " +
                                                    " @IntCom2, " +
                                                    " @CustCard, " +
                                                    " @StrCom3, " +
                                                    " @Active)";

                // The types and sizes declared here decide how each value is sent. Text box
                // strings bound to numeric parameters (BillingFrom, BillingTo and IntCom2) are
                // converted when the command runs. Text that cannot convert throws there and sends
                // control to the catch below.
                myCommand.Parameters.Add("@CustomerID", SqlDbType.Int);
                myCommand.Parameters.Add("@PriceGroupID", SqlDbType.Int);
                myCommand.Parameters.Add("@PhoneArea", SqlDbType.VarChar, 3);
                myCommand.Parameters.Add("@PhoneMid", SqlDbType.VarChar, 3);
                myCommand.Parameters.Add("@PhoneLast", SqlDbType.VarChar, 4);
                myCommand.Parameters.Add("@LastName", SqlDbType.VarChar, 30);
                myCommand.Parameters.Add("@FirstName", SqlDbType.VarChar, 30);
                myCommand.Parameters.Add("@Address", SqlDbType.VarChar, 50);
                myCommand.Parameters.Add("@Address2", SqlDbType.VarChar, 30);
                myCommand.Parameters.Add("@City", SqlDbType.VarChar, 30);
                myCommand.Parameters.Add("@State", SqlDbType.VarChar, 2);
                myCommand.Parameters.Add("@Zipcode", SqlDbType.VarChar, 5);
                myCommand.Parameters.Add("@MemberID", SqlDbType.VarChar, 20);
                myCommand.Parameters.Add("@BirthMonth", SqlDbType.VarChar, 2);
                myCommand.Parameters.Add("@BirthDay", SqlDbType.VarChar, 2);
                myCommand.Parameters.Add("@BirthYear", SqlDbType.VarChar, 4);
                myCommand.Parameters.Add("@EMail", SqlDbType.VarChar, 50);
                myCommand.Parameters.Add("@PopupNote", SqlDbType.NText);
                myCommand.Parameters.Add("@InvoiceNote", SqlDbType.NText);
                myCommand.Parameters.Add("@StarchInfo", SqlDbType.VarChar, 2);
                myCommand.Parameters.Add("@PrintCustomerInvoice", SqlDbType.Bit);
                myCommand.Parameters.Add("@Account", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@BillingGroupID", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@BillingPeriod", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@BillingFrom", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@BillingTo", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@BillingAddress", SqlDbType.VarChar, 50);
                myCommand.Parameters.Add("@BillingAddress2", SqlDbType.VarChar, 20);
                myCommand.Parameters.Add("@BillingCity", SqlDbType.VarChar, 50);
                myCommand.Parameters.Add("@BillingState", SqlDbType.VarChar, 2);
                myCommand.Parameters.Add("@BillingZipcode", SqlDbType.VarChar, 5);
                myCommand.Parameters.Add("@Delivery", SqlDbType.Bit);
                myCommand.Parameters.Add("@DeliveryRouteGroup", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DeliveryPayment", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DeliveryComment", SqlDbType.NText);
                myCommand.Parameters.Add("@DeliveryStopNo", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@Balance", SqlDbType.Money);
                myCommand.Parameters.Add("@DiscountDC", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountLD", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountAL", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountPO", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountOT", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountShirt", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@DiscountShirtAmt", SqlDbType.Money);
                myCommand.Parameters.Add("@DiscountFrom", SqlDbType.Date);
                myCommand.Parameters.Add("@DiscountTo", SqlDbType.Date);
                myCommand.Parameters.Add("@CellPhoneAreaCode", SqlDbType.VarChar, 3);
                myCommand.Parameters.Add("@CellPhoneMid", SqlDbType.VarChar, 3);
                myCommand.Parameters.Add("@CellPhoneLast", SqlDbType.VarChar, 4);
                myCommand.Parameters.Add("@CellPhoneCarrierID", SqlDbType.SmallInt);
                myCommand.Parameters.Add("@TextService", SqlDbType.Bit);
                myCommand.Parameters.Add("@Ranking", SqlDbType.Int);
                myCommand.Parameters.Add("@LastVisit", SqlDbType.DateTime);
                myCommand.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                myCommand.Parameters.Add("@CreatedEmpID", SqlDbType.Int);
                myCommand.Parameters.Add("@StrCom3", SqlDbType.VarChar, 100);
                myCommand.Parameters.Add("@Active", SqlDbType.Bit);
                myCommand.Parameters.Add("@IntCom2", SqlDbType.Int);
                myCommand.Parameters.Add("@CustCard", SqlDbType.VarChar, 15);

                // Stores the position of the price group selection, not a value from its items; -1
                // means nothing is selected.
                myCommand.Parameters["@PriceGroupID"].Value = cboxPriceGroup.SelectedIndex;
                myCommand.Parameters["@PhoneArea"].Value = txtAreaCode.Text ?? "";
                myCommand.Parameters["@PhoneMid"].Value = txtPhoneMid.Text ?? "";
                myCommand.Parameters["@PhoneLast"].Value = txtPhoneLast.Text ?? "";
                // Names longer than one character are passed through UppercaseFirst and written
                // back into the boxes before binding, so the screen shows the stored form.
                if (txtLastName.Text.Length > 1)
                {
                    txtLastName.Text = GlobalModules.UppercaseFirst(txtLastName.Text);
                }
                if (txtFirstName.Text.Length > 1)
                {
                    txtFirstName.Text = GlobalModules.UppercaseFirst(txtFirstName.Text);
                }
                myCommand.Parameters["@LastName"].Value = txtLastName.Text ?? "";
                myCommand.Parameters["@FirstName"].Value = txtFirstName.Text ?? "";
                myCommand.Parameters["@Address"].Value = txtAddress.Text ?? "";
                myCommand.Parameters["@Address2"].Value = txtAddress2.Text ?? "";
                myCommand.Parameters["@City"].Value = txtCity.Text ?? "";
                myCommand.Parameters["@State"].Value = txtState.Text ?? "";
                myCommand.Parameters["@Zipcode"].Value = txtZipcode.Text ?? "";
                myCommand.Parameters["@BirthMonth"].Value = txtBirthMonth.Text ?? "";
                myCommand.Parameters["@BirthDay"].Value = txtBirthDay.Text ?? "";
                myCommand.Parameters["@BirthYear"].Value = txtBirthYear.Text ?? "";
                myCommand.Parameters["@EMail"].Value = txtEmail.Text ?? "";
                myCommand.Parameters["@PopupNote"].Value = txtPopupNote.Text ?? "";
                myCommand.Parameters["@InvoiceNote"].Value = txtInvoiceNote.Text ?? "";
                // getStarchInfo yields a two-character code, for example "02" for hanger with
                // medium starch.
                myCommand.Parameters["@StarchInfo"].Value = getStarchInfo();
                myCommand.Parameters["@PrintCustomerInvoice"].Value = chBoxPrintCustomerCopy.IsChecked.Value;
                myCommand.Parameters["@Account"].Value = getAccountInfo();
                myCommand.Parameters["@BillingGroupID"].Value = getBillingGroupID();
                // SelectedValue is the selected billing period ID string. It stays null if the
                // billing list had no rows.
                myCommand.Parameters["@BillingPeriod"].Value = cboxBillingPeriodOption.SelectedValue;
                myCommand.Parameters["@BillingFrom"].Value = txtBillingFrom.Text;
                myCommand.Parameters["@BillingTo"].Value = txtBillingTo.Text;
                myCommand.Parameters["@BillingAddress"].Value = strBillingAddress;
                myCommand.Parameters["@BillingAddress2"].Value = strBillingAddress2;
                myCommand.Parameters["@BillingCity"].Value = strBillingCity;
                myCommand.Parameters["@BillingState"].Value = strBillingState;
                myCommand.Parameters["@BillingZipcode"].Value = strBillingZipcode;
                myCommand.Parameters["@Delivery"].Value = chboxDeliveryCustomer.IsChecked.Value;
                myCommand.Parameters["@DeliveryRouteGroup"].Value = getDeliveryRouteGroup();
                myCommand.Parameters["@DeliveryPayment"].Value = chboxDeliveryPayment.IsChecked.Value;
                myCommand.Parameters["@DeliveryComment"].Value = "";
                myCommand.Parameters["@DeliveryStopNo"].Value = getStopNo();
                // A new customer starts with a zero balance and zero ranking. LastVisit and
                // CreatedDate both take the current time.
                myCommand.Parameters["@Balance"].Value = 0;
                // Each discount box becomes an integer through getDiscount, with 0 for blank or
                // non-numeric text.
                myCommand.Parameters["@DiscountDC"].Value = getDiscount(txtDiscountDC);
                myCommand.Parameters["@DiscountLD"].Value = getDiscount(txtDiscountLD);
                myCommand.Parameters["@DiscountAL"].Value = getDiscount(txtDiscountAL);
                myCommand.Parameters["@DiscountPO"].Value = getDiscount(txtDiscountPO);
                myCommand.Parameters["@DiscountOT"].Value = getDiscount(txtDiscountOT);
                myCommand.Parameters["@DiscountShirt"].Value = getDiscount(txtDiscountShirt);
                myCommand.Parameters["@DiscountShirtAmt"].Value = txtDiscountShirtAmt.Text ?? "0";
                // getDisountDate fills in empty pickers: an empty From becomes today and an empty
                // To becomes ten years ahead.
                myCommand.Parameters["@DiscountFrom"].Value = getDisountDate(dpFrom, "From").ToString() ?? "";
                myCommand.Parameters["@DiscountTo"].Value = getDisountDate(dpTo, "To").ToString() ?? "";
                myCommand.Parameters["@CellPhoneAreaCode"].Value = txtCellAreaCode.Text ?? "";
                myCommand.Parameters["@CellPhoneMid"].Value = txtCellMid.Text ?? "";
                myCommand.Parameters["@CellPhoneLast"].Value = txtCellLast.Text ?? "";
                myCommand.Parameters["@CellPhoneCarrierID"].Value = getCarrierID();
                myCommand.Parameters["@TextService"].Value = chboxTextService.IsChecked.Value;
                myCommand.Parameters["@Ranking"].Value = 0;
                myCommand.Parameters["@LastVisit"].Value = DateTime.Now;
                myCommand.Parameters["@CreatedDate"].Value = DateTime.Now;
                // getEmpID returns 1, so every customer created here gets CreatedEmpID 1.
                myCommand.Parameters["@CreatedEmpID"].Value = getEmpID();
                myCommand.Parameters["@IntCom2"].Value = txtVisitCount.Text;
                myCommand.Parameters["@StrCom3"].Value = txtStrCom3.Text;

                // The business name is compared in upper case against a fixed marker. When it
                // matches, the IDs come from the phone number through getNewCustomerID_Brimevel.
                // Otherwise CustomerID is one above the current active maximum, and MemberID comes
                // from the customer ID box.
                if (BusinessInfo.BusinessName.ToUpper().Contains("ALNELIX"))
                {
                    myCommand.Parameters["@CustomerID"].Value = getNewCustomerID_Brimevel();
                    myCommand.Parameters["@MemberID"].Value = getNewCustomerID_Brimevel();
                    myCommand.Parameters["@Address"].Value = getNewCustomerID_Brimevel();
                }
                else
                {
                    myCommand.Parameters["@CustomerID"].Value = getNewCustomerID();
                    myCommand.Parameters["@MemberID"].Value = txtCustomerID.Text ?? "";
                }

                // For CCard// @CustCard
                if (txtVipCardNo.Text.Length > 2)
                {
                    // Card numbers longer than two characters get a "CC" prefix unless they
                    // already start with it in any letter case. For example, "12345" becomes
                    // "CC12345" and "cc987" is kept as is. Two characters or fewer are stored as
                    // an empty string.
                    if (txtVipCardNo.Text.ToUpper().Substring(0, 2) != "CC")
                    {
                        strVipCardno = "CC" + txtVipCardNo.Text;
                    }
                    else
                    {
                        strVipCardno = txtVipCardNo.Text;
                    }

                }
                else
                {
                    strVipCardno = "";
                }

                myCommand.Parameters["@CustCard"].Value = strVipCardno;

                myCommand.Parameters["@Active"].Value = true;
                int intRet = 0;
                // The cast expects the OUTPUT clause to return an int identity. A failed insert
                // throws here and skips everything below.
                intRet = (int)myCommand.ExecuteScalar();
                CustomerID = intRet;
                // A visit-count row is written when the box holds anything other than "0", or when
                // the reset button set Page_boResetCount. It must follow the insert because it
                // uses the new CustomerID. Its errors are caught inside saveCountToWashFoldTr, so
                // the customer still counts as saved.
                if (txtVisitCount.Text != "0" || Page_boResetCount == true)
                {
                    saveCountToWashFoldTr();
                }

                myConnection.Close();
                boReturn = true;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SaveNewCustomer : " + ex.Message.ToString());
                MessageBox.Show("NewCustomer - SaveNewCustomer : " + ex.Message.ToString());
                boReturn = false;
            }
            return boReturn;
        }

        /// <summary>
        /// Builds the starch code: the first character is 1 for box and 0 otherwise, and the second
        /// is the starch level 0 to 4. For example, box with heavy starch gives "13". If no level
        /// is checked, only the first character remains, such as "0".
        /// </summary>
        private string getStarchInfo()
        {
            string strStarch = "";

            if (rbtnBox.IsChecked == true)
            {
                strStarch += "1";
            }
            else
            {
                strStarch += "0";
            }

            if (rbtnNoStarch.IsChecked == true)
            {
                strStarch += "0";
            }
            else if (rbtnLgtStarch.IsChecked == true)
            {
                strStarch += "1";
            }
            else if (rbtnMedStarch.IsChecked == true)
            {
                strStarch += "2";
            }
            else if (rbtnHvyStarch.IsChecked == true)
            {
                strStarch += "3";
            }
            else if (rbtnExtHvyStarch.IsChecked == true)
            {
                strStarch += "4";
            }
            else
            {
                strStarch = strStarch ?? "";
            }
            return strStarch;
        }

        /// <summary>
        /// Account type: 1 for individual, 2 for group, 0 when neither button is checked.
        /// </summary>
        private int getAccountInfo()
        {
            int intReturn = 0;
            if (rbtnIndividualAct.IsChecked == true)
            {
                intReturn = 1;
            }
            else if (rbtnGroupAct.IsChecked == true)
            {
                intReturn = 2;
            }
            else
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Two-character flag string: delivery customer first, then delivery payment. Both checked
        /// gives "11"; only delivery customer gives "10".
        /// </summary>
        private string getDeliveryInfo()
        {
            string strDelivery = "";

            if (chboxDeliveryCustomer.IsChecked == true)
            {
                strDelivery = "1";
            }
            else
            {
                strDelivery = "0";
            }

            if (chboxDeliveryPayment.IsChecked == true)
            {
                strDelivery += "1";
            }
            else
            {
                strDelivery += "0";
            }

            return strDelivery;
        }

        /// <summary>
        /// Returns the stop number from txtStopNo when isNumeric accepts it, otherwise 1. Text that
        /// passes isNumeric but lies outside the Int16 range makes Convert.ToInt16 throw, and
        /// saveNewCustomer's catch handles it.
        /// </summary>
        private int getStopNo()
        {

            int intReturn = 1;
            if (GlobalModules.isNumeric(txtStopNo.Text, NumberStyles.Integer))
            {
                intReturn = Convert.ToInt16(txtStopNo.Text);
            }
            else
            {
                intReturn = 1;
            }

            return intReturn;
        }

        /// <summary>
        /// Same rule for a discount box, with a default of 0. For example, "15" gives 15, and text
        /// that isNumeric rejects gives 0.
        /// </summary>
        private int getDiscount(TextBox textBox)
        {
            int intReturn = 0;
            if (GlobalModules.isNumeric(textBox.Text, NumberStyles.Integer))
            {
                intReturn = Convert.ToInt16(textBox.Text);
            }
            else
            {
                intReturn = 0;
            }

            return intReturn;
        }

        /// <summary>
        /// Always returns 1; saveNewCustomer stores it as CreatedEmpID.
        /// </summary>
        private int getEmpID()
        {
            int intReturn = 1;

            return intReturn;
        }

        /// <summary>
        /// Leaves without saving. FromScreen 1 returns to the search screen and any other value to
        /// DropMain. Cancel chooses by FromScreen, while the save buttons choose by
        /// Options.Version.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<Royal.Drop.DropSearch>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<DropMain>(this);
            }
        }

        /// <summary>
        /// An empty From picker yields today's date at midnight. An empty To picker yields the
        /// current moment plus ten years, with the time of day kept. A chosen date is returned as
        /// selected. An empty picker with any other strFromOrTo falls back to today.
        /// </summary>
        private DateTime getDisountDate(DatePicker picker, string strFromOrTo)
        {
            DateTime dtReturn = DateTime.Now.Date;
            if (picker.SelectedDate == null)
            {
                switch (strFromOrTo)
                {
                    case "From":
                        dtReturn = DateTime.Now.Date;
                        break;
                    case "To":
                        dtReturn = DateTime.Now.AddYears(10);
                        break;
                }
            }
            else
            {
                dtReturn = (DateTime)picker.SelectedDate;
            }

            return dtReturn;
        }

        /// <summary>
        /// Keeps dtDiscountFrom in step with the picker, using today when the selection is cleared.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as DatePicker).SelectedDate == null)
            {
                dtDiscountFrom = DateTime.Now.Date;
            }
            else
            {
                dtDiscountFrom = (DateTime)(sender as DatePicker).SelectedDate;
            }
        }

        /// <summary>
        /// End-date counterpart: a cleared picker maps to ten years from now.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as DatePicker).SelectedDate == null)
            {
                dtDiscountTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtDiscountTo = (DateTime)(sender as DatePicker).SelectedDate;
            }
        }

        /// <summary>
        /// Convert.ToInt16 on the selected ID string. A null SelectedValue converts to 0, as it
        /// does in the two methods below.
        /// </summary>
        private int getCarrierID()
        {
            return Convert.ToInt16(cboxCarrier.SelectedValue);
        }

        private int getBillingGroupID()
        {
            return Convert.ToInt16(cboxGroupName.SelectedValue);
        }

        private int getDeliveryRouteGroup()
        {
            return Convert.ToInt16(cboxRoute.SelectedValue);
        }

        /// <summary>
        /// Next customer number is the highest CustomerID among active customers plus one; for
        /// example, 1050 gives 1051. With no active rows, MAX returns NULL (DBNull here) and the
        /// first number is 1001. Exceptions are not caught here and reach saveNewCustomer's
        /// handler.
        /// </summary>
        private int getNewCustomerID()
        {
            int intReturn = 1001;

            SqlConnection mySqlconnect = new SqlConnection(connectionString);
            SqlCommand mySqlCommand = new SqlCommand("SELECT MAX(CustomerID) FROM Customer where ( Active = 'True' )", mySqlconnect);
            mySqlconnect.Open();
            object intMax = mySqlCommand.ExecuteScalar();
            mySqlconnect.Close();

            if (intMax != DBNull.Value)
            {
                intReturn = Convert.ToInt32(intMax);
                intReturn++;
            }
            else
            {
                intReturn = 1001;
            }

            return intReturn;
        }

        /// <summary>
        /// Derives an ID from the middle and last phone parts. If any customer already has that mid
        /// and last pair, a leading 1 is added: "555" and "1234" give 5551234, or 15551234 when
        /// taken. Non-digit text or a failed query is shown in a message box, and the default 1001
        /// is returned.
        /// </summary>
        private int getNewCustomerID_Brimevel()
        {
            int intReturn = 1001;
            try
            {
                SqlConnection mySqlconnect = new SqlConnection(connectionString);

                SqlCommand mySqlCommand = new SqlCommand("SELECT * FROM Customer where PhoneMid = @PhoneMid And PhoneLast = @PhoneLast", mySqlconnect);
                mySqlCommand.Parameters.Add("@PhoneMid", SqlDbType.VarChar, 3).Value = txtPhoneMid.Text ?? "";
                mySqlCommand.Parameters.Add("@PhoneLast", SqlDbType.VarChar, 4).Value = txtPhoneLast.Text ?? "";
                mySqlconnect.Open();
                object intMax = mySqlCommand.ExecuteScalar();
                mySqlconnect.Close();

                // ExecuteScalar returns null when the query yields no rows, so a non-null result
                // means at least one match. Only whether a row exists is used, not its value.
                if (intMax != null)
                {
                    intReturn = Convert.ToInt32("1" + txtPhoneMid.Text + txtPhoneLast.Text);
                }
                else
                {
                    intReturn = Convert.ToInt32(txtPhoneMid.Text + txtPhoneLast.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return intReturn;
        }


        /// <summary>
        /// Reports whether any customer row has the same area, middle and last parts. On a database
        /// error the message is shown and false is returned, so the save goes ahead without the
        /// duplicate prompt.
        /// </summary>
        private Boolean checkSamePhoneNo()
        {

            try
            {
                SqlConnection mySqlconnect = new SqlConnection(connectionString);

                SqlCommand mySqlCommand = new SqlCommand("SELECT * FROM Customer where " +
                    " phoneArea = @PhoneArea And PhoneMid = @PhoneMid And PhoneLast = @PhoneLast", mySqlconnect);
                mySqlCommand.Parameters.Add("@PhoneArea", SqlDbType.VarChar, 3).Value = txtAreaCode.Text ?? "";
                mySqlCommand.Parameters.Add("@PhoneMid", SqlDbType.VarChar, 3).Value = txtPhoneMid.Text ?? "";
                mySqlCommand.Parameters.Add("@PhoneLast", SqlDbType.VarChar, 4).Value = txtPhoneLast.Text ?? "";

                mySqlconnect.Open();
                object intMax = mySqlCommand.ExecuteScalar();
                mySqlconnect.Close();

                // ExecuteScalar gives null for an empty result, so any returned first column means
                // a match.
                if (intMax != null)
                {
                    return true;
                }

                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return false;
        }
        #endregion

        #region Other Events
        /// <summary>
        /// Marks the input event handled whenever the typed text contains a character outside 0 to
        /// 9, which blocks it. Pure digit input passes through.
        /// </summary>
        public void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Enter or a full three-digit area code moves focus to the middle part. The TextChanged
        /// handler also moves focus at length 3, so either event can cause the hop.
        /// </summary>
        private void txtAreaCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPhoneMid.Focus();
                return;
            }

            if (txtAreaCode.Text.Length == 3)
            {
                txtPhoneMid.Focus();
            }
        }
        /// <summary>
        /// Enter or three digits moves focus on to the last four digits.
        /// </summary>
        private void txtPhoneMid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPhoneLast.Focus();
                return;
            }

            if (txtPhoneMid.Text.Length == 3)
            {
                txtPhoneLast.Focus();
            }
        }

        /// <summary>
        /// Enter or four digits moves focus on to the last name.
        /// </summary>
        private void txtPhoneLast_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtLastName.Focus();
                return;
            }

            if (txtPhoneLast.Text.Length == 4)
            {
                txtLastName.Focus();
            }
        }

        /// <summary>
        /// Enter moves focus to the first name. Unlike the phone boxes, there is no length trigger.
        /// </summary>
        private void txtLastName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtFirstName.Focus();
            }
        }

        /// <summary>
        /// Enter moves focus to the address box.
        /// </summary>
        private void txtFirstName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtAddress.Focus();
                return;
            }
        }

        /// <summary>
        /// Types the clicked key's caption into _currentTextbox. Letters, digits and the listed
        /// symbols go in upper case when bCaps is checked and lower case otherwise; ToLower leaves
        /// digits and symbols unchanged. Errors, including a null _currentTextbox before any box
        /// has lost focus, are logged and shown.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            string str = (sender as Button).Content.ToString();

            try
            {
                switch (str)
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
                    case "@":
                        // With the caret at 0 the character is appended to the end; anywhere else
                        // it is inserted at the caret. For example, "Smth" with the caret at 2 and
                        // key "I" (caps off) becomes "Smith".
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            if (bCaps.IsChecked == true)
                            {
                                _currentTextbox.Text += str;
                            }
                            else
                            {
                                _currentTextbox.Text += str.ToLower();
                            }
                        }
                        else
                        {
                            if (bCaps.IsChecked == true)
                            {
                                _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, str);
                            }
                            else
                            {
                                _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, str.ToLower());
                            }

                        }

                        break;
                    // Space, Slash and Dot add a literal space, slash or period, using the same
                    // append-or-insert rule as the letter keys.
                    case "Space":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text += " ";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, " ");
                        }
                        break;
                    case "Slash":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text += "/";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, "/");
                        }
                        break;
                    case "Dot":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text += ".";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, ".");
                        }
                        break;
                    case "At":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text += ".";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, ".");
                        }
                        break;
                    // Forward delete removes the character at the caret. It does nothing when the
                    // caret is at the start or the end. For example, "Smith" with the caret at 1
                    // becomes "Sith".
                    case "Delete":
                        if (_currentTextbox.SelectionStart == 0 || _currentTextbox.Text.Length == _currentTextbox.SelectionStart)
                        { }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart, 1);
                        }
                        break;
                    // Backspace: with the caret at 0 it drops the last character, otherwise the
                    // character before the caret. For example, "Smith" with the caret at 3 becomes
                    // "Smth". Empty text is left alone.
                    case "<-":
                        if (_currentTextbox.SelectionStart == 0 && _currentTextbox.Text.Length > 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.Text.Length - 1);
                        }
                        else if (_currentTextbox.Text.Length > 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart - 1, 1);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("NewCustomer - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Raises the keyboard grid to top offset 5.
        /// </summary>
        private void bUp_Click(object sender, RoutedEventArgs e)
        {
            grdKeyboard.Margin = new Thickness(20, 5, 0, 0);
        }
        /// <summary>
        /// Returns the grid to the default lowered position used on Loaded.
        /// </summary>
        private void bDown_Click(object sender, RoutedEventArgs e)
        {
            grdKeyboard.Margin = new Thickness(20, 380, 0, 0);
        }
        /// <summary>
        /// Pushes the grid down to top 790 with a bottom margin of -416. btnKeyboard_Click or
        /// bDown_Click brings it back to 380.
        /// </summary>
        private void bHide_Click(object sender, RoutedEventArgs e)
        {
            grdKeyboard.Margin = new Thickness(20, 790, 0, -416);
        }

        private void btnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            grdKeyboard.Margin = new Thickness(20, 380, 0, 0);
        }

        /// <summary>
        /// Caps the area code at three characters. A longer value, such as a five-character paste,
        /// is cut to its first three. That change fires this handler again with length 3, which
        /// then moves focus to the middle part.
        /// </summary>
        private void txtAreaCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtAreaCode.Text.Length == 3)
            {
                txtPhoneMid.Focus();
                return;
            }

            if (txtAreaCode.Text.Length > 3)
            {
                txtAreaCode.Text = txtAreaCode.Text.ToString().Substring(0, 3);
            }
        }

        /// <summary>
        /// Same three-character rule for the middle part; reaching three moves focus to the last
        /// part.
        /// </summary>
        private void txtPhoneMid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtPhoneMid.Text.Length == 3)
            {
                txtPhoneLast.Focus();
                return;
            }

            if (txtPhoneMid.Text.Length > 3)
            {
                txtPhoneMid.Text = txtPhoneMid.Text.ToString().Substring(0, 3);
            }
        }
        /// <summary>
        /// Same rule with a four-character limit for the last part; reaching four moves focus to
        /// the last name.
        /// </summary>
        private void txtPhoneLast_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtPhoneLast.Text.Length == 4)
            {
                txtLastName.Focus();
                return;
            }

            if (txtPhoneLast.Text.Length > 4)
            {
                txtPhoneLast.Text = txtPhoneLast.Text.ToString().Substring(0, 4);
            }

        }

        /// <summary>
        /// Runs the same checks and insert as btnSave_Click, then opens the drop-off screen for the
        /// saved phone number: DropOffRoyal when Options.Version is 1, DropOffNew otherwise. The
        /// phone text is read after saveNewCustomer has validated the three parts.
        /// </summary>
        private void btnSavenDropOff_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnteredBasicInfo())
            {
                dlgOK yesNo = new dlgOK();
                yesNo.StrInformation = "You must enter Phone No and Last Name!";
                yesNo.ShowDialog();
                return;
            }

            if (checkSamePhoneNo())
            {
                WindowYesNo yesNo = new WindowYesNo();
                yesNo.MyQuestion = "You already have same phone number. Continue?";
                yesNo.ShowDialog();
                if (yesNo.DialogResult != "Yes")
                {
                    return;
                }
            }
            if (!saveNewCustomer()) return;

            if (Options.Version == 1)
            {
                Royal.Drop.DropOffRoyal dropOffRoyal = new MainModule.Royal.Drop.DropOffRoyal(txtAreaCode.Text, txtPhoneMid.Text, txtPhoneLast.Text);
                GlobalModules.JumpToWindow(this, dropOffRoyal);
            }
            else
            {
                DropOffNew dropOffNew = new DropOffNew(txtAreaCode.Text, txtPhoneMid.Text, txtPhoneLast.Text);
                GlobalModules.JumpToWindow(this, dropOffNew);
            }
        }

        /// <summary>
        /// Differs from btnSavenDropOff_Click in two ways. It writes a history line such as "(212)
        /// 555-1234 : Last,First" before inserting, and it sets boNewCustomer on DropOffNew. The
        /// history line is written even if the insert then fails.
        /// </summary>
        private void bSaveDropOff_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnteredBasicInfo())
            {
                dlgOK yesNo = new dlgOK();
                yesNo.StrInformation = "You must enter Phone No and Last Name!";
                yesNo.ShowDialog();
                return;
            }

            if (checkSamePhoneNo())
            {
                WindowYesNo yesNo = new WindowYesNo();
                yesNo.MyQuestion = "You already have same phone number. Continue?";
                yesNo.ShowDialog();
                if (yesNo.DialogResult != "Yes")
                {
                    return;
                }
            }

            GlobalModules.writeHistoryToFile(3, "(" + txtAreaCode.Text + ") " + txtPhoneMid.Text + "-" + txtPhoneLast.Text + " : " + txtLastName.Text + "," + txtFirstName.Text);

            if (!saveNewCustomer()) return;

            if (Options.Version == 1)
            {
                Royal.Drop.DropOffRoyal dropOffRoyal = new MainModule.Royal.Drop.DropOffRoyal(txtAreaCode.Text, txtPhoneMid.Text, txtPhoneLast.Text);
                GlobalModules.JumpToWindow(this, dropOffRoyal);
            }
            else
            {
                DropOffNew dropOffNew = new DropOffNew(txtAreaCode.Text, txtPhoneMid.Text, txtPhoneLast.Text);
                dropOffNew.boNewCustomer = true;
                GlobalModules.JumpToWindow(this, dropOffNew);
            }
        }

        /// <summary>
        /// On the path where Options.Version is not 1, the new CustomerID is passed to
        /// writeCustomerID with 3 before going to DropMain. This depends on saveNewCustomer having
        /// set CustomerID.
        /// </summary>
        private void bSaveReturn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnteredBasicInfo())
            {
                dlgOK yesNo = new dlgOK();
                yesNo.StrInformation = "You must enter Phone No and Last Name!";
                yesNo.ShowDialog();
                return;
            }

            if (checkSamePhoneNo())
            {
                WindowYesNo yesNo = new WindowYesNo();
                yesNo.MyQuestion = "You have the same phone number. Continue?";
                yesNo.ShowDialog();
                if (yesNo.DialogResult != "Yes")
                {
                    return;
                }
            }
            if (!saveNewCustomer()) return;

            if (Options.Version == 1)
            {
                GlobalModules.JumpToWindow<Royal.Drop.DropSearch>(this);
            }
            else
            {
                GlobalModules.writeCustomerID(CustomerID.ToString(), 3);
                GlobalModules.JumpToWindow<DropMain>(this);
            }

        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the account group setup dialog modally and reloads the group list once it closes,
        /// so changes appear. The selection goes back to the first group.
        /// </summary>
        private void btnSetupGroup_Click(object sender, RoutedEventArgs e)
        {
            dlgAccountGroupSetting dlgAccountGroupSetting = new dlgAccountGroupSetting();
            dlgAccountGroupSetting.ShowDialog();

            setAccountGroup();
        }

        private void btnCreateRoute_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles by the button caption. A caption containing "Hide" hides the suggestion grid and
        /// shows the shirt starch box; a caption containing "Show" does the reverse. Every caption
        /// set here contains one of those words.
        /// </summary>
        private void btnNameSearch_Click(object sender, RoutedEventArgs e)
        {
            if (btnNameSearch.Content.ToString().Contains("Hide"))
            {
                btnNameSearch.Content = "Show Name Search";
                grdName.Visibility = Visibility.Hidden;
                gbShirtStarch.Visibility = Visibility.Visible;
            }
            else if (btnNameSearch.Content.ToString().Contains("Show"))
            {
                btnNameSearch.Content = "Hide Name Search";
                grdName.Visibility = Visibility.Visible;
                gbShirtStarch.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// With name search on and two or more characters, normalizes the input to one capital
        /// followed by lower case ("jOH" becomes "Joh"). It then picks first-name entries (Kinds 1)
        /// that start with that text and keeps one entry per distinct name. StartsWith is
        /// case-sensitive, so cached names only match when stored in that same capitalized form.
        /// </summary>
        private void txtFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFirstName.Text.Length >= 2 && Options.NameSearch == 1)
            {
                gbShirtStarch.Visibility = Visibility.Hidden;
                grdName.Visibility = Visibility.Visible;
                btnNameSearch.Content = "Hide Name Search";
                string strName = txtFirstName.Text.Substring(0, 1).ToUpper() + txtFirstName.Text.Substring(1).ToLower();
                IEnumerable<NameSearch> names = wholeNames.Where(a => a.Name.StartsWith(strName) && a.Kinds == 1);
                nameSearchs = new ObservableCollection<NameSearch>(
                    names.ToList()
                .GroupBy(x => x.Name)
                .Select(g => g.First())
                );
                // A fresh collection has replaced nameSearchs, and the NameSearchs setter raises
                // no change notification. The binding is therefore set again so grdName reads the
                // property anew from the NewCustomerUI element.
                BindingOperations.SetBinding(grdName, ItemsControl.ItemsSourceProperty, new Binding { Source = NewCustomerUI, Path = new PropertyPath("NameSearchs") });
            }
            else if (txtFirstName.Text.Length >= 1)
            {
                // Shorter input, or any input while search is off, only gets its first letter
                // capitalized. Setting Text re-runs this handler, and the caret is then moved to
                // the end so typing continues after the last character.
                txtFirstName.Text = txtFirstName.Text.Substring(0, 1).ToUpper() + txtFirstName.Text.Substring(1);
                txtFirstName.Focus();
                txtFirstName.SelectionStart = txtFirstName.Text.Length;
            }
        }

        /// <summary>
        /// Empties whichever box last lost focus; needs _currentTextbox to have been set.
        /// </summary>
        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            _currentTextbox.Text = "";
        }

        /// <summary>
        /// Copies the picked suggestion into _currentTextbox, which is the name box that lost focus
        /// when the grid was clicked. No selection or a blank name is ignored.
        /// </summary>
        private void grdName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (grdName.SelectedIndex < 0) return;
            NameSearch nameSeach = (NameSearch)grdName.Items[grdName.SelectedIndex];
            if (nameSeach.Name == "") return;
            _currentTextbox.Text = nameSeach.Name;
        }

        /// <summary>
        /// Last-name version of the suggestion filter, matching Kinds 2 entries. It uses the same
        /// normalization, one-entry-per-name grouping and rebinding as the first-name handler.
        /// </summary>
        private void txtLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtLastName.Text.Length >= 2 && Options.NameSearch == 1)
            {
                gbShirtStarch.Visibility = Visibility.Hidden;
                grdName.Visibility = Visibility.Visible;
                btnNameSearch.Content = "Hide Name Search";
                // GroupBy followed by First keeps the earliest row for each name. The cache is
                // ordered by Kinds then Name, so the list comes out in name order.
                string strName = txtLastName.Text.Substring(0, 1).ToUpper() + txtLastName.Text.Substring(1).ToLower();
                IEnumerable<NameSearch> names = wholeNames.Where(a => a.Name.StartsWith(strName) && a.Kinds == 2);
                nameSearchs = new ObservableCollection<NameSearch>(
                    names.ToList()
                .GroupBy(x => x.Name)
                .Select(g => g.First())
                );
                BindingOperations.SetBinding(grdName, ItemsControl.ItemsSourceProperty, new Binding { Source = NewCustomerUI, Path = new PropertyPath("NameSearchs") });
            }
            else if (txtLastName.Text.Length >= 1)
            {
                txtLastName.Text = txtLastName.Text.Substring(0, 1).ToUpper() + txtLastName.Text.Substring(1);
                txtLastName.Focus();
                txtLastName.SelectionStart = txtLastName.Text.Length;
            }
        }

        /// <summary>
        /// Copies the main phone into the cell phone boxes. Their TextChanged handlers then move
        /// focus along, ending on the carrier list.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            txtCellAreaCode.Text = txtAreaCode.Text;
            txtCellMid.Text = txtPhoneMid.Text;
            txtCellLast.Text = txtPhoneLast.Text;
        }

        /// <summary>
        /// Arms Page_DoubleClicked so the box is cleared the next time it loses focus. The two
        /// handlers below do the same for the other phone boxes.
        /// </summary>
        private void txtAreaCode_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Page_DoubleClicked = true;
        }

        private void txtPhoneMid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Page_DoubleClicked = true;
        }
        private void txtPhoneLast_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Page_DoubleClicked = true;
        }

        private void txtLastName_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Fills an all-zero number that passes the length checks in saveNewCustomer. Each
        /// assignment also fires that box's TextChanged focus hop; the final Focus call then
        /// settles on the last name.
        /// </summary>
        private void btnZero_Click(object sender, RoutedEventArgs e)
        {
            txtAreaCode.Text = "000";
            txtPhoneMid.Text = "000";
            txtPhoneLast.Text = "0000";

            txtLastName.Focus();
        }

        private void btnCCard_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the text before the first space: "123 Main St" gives "123". Split always yields
        /// at least one element, so an empty address gives an empty string.
        /// </summary>
        private string getStreetNo(string parAddress)
        {
            string strStreetNo = "";
            string[] strArr = parAddress.Split(' ');
            if (strArr.Length > 0)
            {
                strStreetNo = strArr[0];
            }

            return strStreetNo;
        }

        private void bEnter_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Sets Page_boResetCount only when the visit count box is non-empty. The flag takes effect
        /// at the next save, where it forces the visit-count row.
        /// </summary>
        private void btnResetCount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtVisitCount.Text == "")
                {
                    return;
                }
                else
                {
                    Page_boResetCount = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Inserts one WashFoldTr row for the new customer, with the visit count in IntCom2 and
        /// invoice number -999. Weight and amounts are zero, the drop date is now, and the drop
        /// employee is SettingInfo.EmployeeID. Pickup fields are null, and the two extra employee
        /// columns are -1. Errors are logged and shown but not rethrown, so the caller's save still
        /// reports success.
        /// </summary>
        private void saveCountToWashFoldTr()
        {
            try
            {
                SqlConnection myConnection = new SqlConnection(connectionString);
                myConnection.Open();

                SqlCommand myCommand = myConnection.CreateCommand();

                myCommand.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, StrCom1, StrCom2, IntCom1, IntCom2 ) " +
                                                " Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";
                myCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                myCommand.Parameters.Add("@CustomerID", SqlDbType.Int);
                myCommand.Parameters.Add("@Lb", SqlDbType.Int);
                myCommand.Parameters.Add("@Amount", SqlDbType.Money);
                myCommand.Parameters.Add("@CoinCost", SqlDbType.Int);
                myCommand.Parameters.Add("@DropDate", SqlDbType.DateTime);
                myCommand.Parameters.Add("@DropEmp", SqlDbType.Int);
                myCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                myCommand.Parameters.Add("@PickupEmp", SqlDbType.Int);
                myCommand.Parameters.Add("@Emp02", SqlDbType.Int);
                myCommand.Parameters.Add("@Emp03", SqlDbType.Int);
                myCommand.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                myCommand.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                myCommand.Parameters.Add("@IntCom1", SqlDbType.Int);
                myCommand.Parameters.Add("@IntCom2", SqlDbType.Int);
                myCommand.Parameters["@InvoiceNo"].Value = -999;
                myCommand.Parameters["@CustomerID"].Value = CustomerID;
                myCommand.Parameters["@Lb"].Value = 0;
                myCommand.Parameters["@Amount"].Value = 0.00;
                myCommand.Parameters["@CoinCost"].Value = 0.00;
                myCommand.Parameters["@DropDate"].Value = DateTime.Now;
                myCommand.Parameters["@DropEmp"].Value = SettingInfo.EmployeeID;
                myCommand.Parameters["@PickupDate"].Value = DBNull.Value;
                myCommand.Parameters["@PickupEmp"].Value = DBNull.Value;
                myCommand.Parameters["@Emp02"].Value = -1;
                myCommand.Parameters["@Emp03"].Value = -1;
                myCommand.Parameters["@StrCom1"].Value = "";
                myCommand.Parameters["@StrCom2"].Value = "";
                myCommand.Parameters["@IntCom1"].Value = 0;
                // The count text is converted to int when the command runs. Non-numeric text
                // throws and lands in the catch below.
                myCommand.Parameters["@IntCom2"].Value = txtVisitCount.Text;

                myCommand.ExecuteNonQuery();
                myConnection.Close();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        private void txtVisitCount_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void txtCellLast_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void txtCellLast_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Cell phone boxes chain like the main phone: Enter or three digits moves focus on to the
        /// middle part.
        /// </summary>
        private void txtCellAreaCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtCellMid.Focus();
                return;
            }

            if (txtCellAreaCode.Text.Length == 3)
            {
                txtCellMid.Focus();
            }
        }

        /// <summary>
        /// Enter or three digits moves focus on to the last cell part.
        /// </summary>
        private void txtCellMid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtCellLast.Focus();
                return;
            }

            if (txtCellMid.Text.Length == 3)
            {
                txtCellLast.Focus();
            }
        }

        /// <summary>
        /// Enter or four digits moves focus to the visit count box. This box's TextChanged handler
        /// instead sends focus to the carrier list when four digits are reached.
        /// </summary>
        private void txtCellLast_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtVisitCount.Focus();
                return;
            }

            if (txtCellLast.Text.Length == 4)
            {
                txtVisitCount.Focus();
            }
        }

        /// <summary>
        /// Moves focus at length 3. Unlike the main area code, this box is not truncated.
        /// </summary>
        private void txtCellAreaCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCellAreaCode.Text.Length == 3)
            {
                txtCellMid.Focus();
                return;
            }
        }

        /// <summary>
        /// Three characters move focus to the last cell part, with no truncation.
        /// </summary>
        private void txtCellMid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCellMid.Text.Length == 3)
            {
                txtCellLast.Focus();
                return;
            }
        }

        /// <summary>
        /// Four characters send focus to the carrier combo box so the carrier can be chosen next.
        /// </summary>
        private void txtCellLast_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (txtCellLast.Text.Length == 4)
            {
                cboxCarrier.Focus();
                return;
            }
        }
        #endregion
    }
}
