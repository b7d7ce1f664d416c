/*
 * Runs a customer search screen in which the operator types into txtDropSearch, with the on-screen
 * keyboard or a real one, then presses Enter or the search button. do_EnterProcess picks a lookup
 * from whether the text is numeric and which toggle (invoice or first name) is checked. Each find
 * method refills the shared customers list and returns its row count, and do_EnterProcess reads
 * that count at once: 0 shows a message, 1 opens HistoryR for customers[0], and more opens
 * SearchedCustomerListMore. A recent-customers panel lists today's SearchHistory rows, and picking
 * one copies that customer's digits-only phone back into the search box. FromScreen, set by the
 * caller, decides where the Main button returns and which screen tag is passed on.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal.Drop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for SearchCustomer.xaml
    /// </summary>
    public partial class SearchCustomer : System.Windows.Controls.UserControl
    {
        public SearchCustomer()
        {
            // Builds the controls declared in XAML; the keyboard layout and the history panel are
            // arranged later, in the Loaded handler.
            InitializeComponent();
        }


        /// <summary>
        /// Result list shared by the find methods and do_EnterProcess. A find method replaces it
        /// with a new list only when its query runs, so after a phone lookup that runs no query the
        /// list still holds the previous search's rows. do_EnterProcess reads customers[0] only
        /// when the count returned is 1.
        /// </summary>
        List<CustomerSimply> customers;
        /// <summary>
        /// Compared with GlobalModules.FromScreen.PICKUPSEARCH and ROYALMAIN; for any other value
        /// the Main button does nothing and do_EnterProcess passes a tag of 0 forward.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Rows for the recent-customers grid. getSerachHistory clears and refills this field, and
        /// grdHistory_SelectionChanged indexes it by grdHistory.SelectedIndex, so its order must
        /// match the grid's rows.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Replacing the collection through this setter changes which object getSerachHistory fills
        /// and the selection handler reads.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        /// <summary>
        /// Display strings that getCustomerInfoUsingID fills for btnStayCustomer_Click. When that
        /// lookup finds no row they keep whatever they held before, which is "" on first use.
        /// </summary>
        string CustomerName = "";
        string CustomerPhoneNo = "";
        string CustomerAddress = "";

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // With Options.Keyboard equal to 1 the QWER layout is shown in place of the default
            // grdKeyboard layout and moved to a fixed spot.
            if (Options.Keyboard == 1) {
                grdKeyboard.Visibility = System.Windows.Visibility.Hidden;
                grdKeyboardQWER.Visibility = System.Windows.Visibility.Visible;
                grdKeyboardQWER.Margin = new Thickness(14, 399, 0, 0);
            }
            // The history panel starts hidden and parked; focusing the text box lets physical
            // typing go straight into the search.
            hideSearch();
            txtDropSearch.Focus();
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            // Returns to MoreRoyal or MainR according to the screen that opened this one; for any
            // other FromScreen value the click has no effect.
            if (FromScreen == Convert.ToInt32(GlobalModules.FromScreen.PICKUPSEARCH))
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            else if (FromScreen == Convert.ToInt32(GlobalModules.FromScreen.ROYALMAIN))
                GlobalModules.JumpToWindow<MainR>(this);
        }

        #region button click event handler
        /// <summary>
        /// Edits txtDropSearch from an on-screen key, using the button's Content text as the key
        /// name. A caret at position 0 is treated as the end of the text, so characters and spaces
        /// are appended and cannot be inserted before the first character with these keys.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button makes the cast yield null, and the resulting
                // exception is caught and reported below.
                string CharInput = (sender as Button).Content.ToString();
                switch (CharInput)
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
                        // Example: text "12" with caret 1 and key "5" gives "152"; with caret 0 it
                        // gives "125". Letters arrive upper-cased.
                        if (txtDropSearch.SelectionStart == 0)
                            txtDropSearch.Text = txtDropSearch.Text + CharInput.ToString().ToUpper();
                        else
                            txtDropSearch.Text = txtDropSearch.Text.Insert(txtDropSearch.SelectionStart, CharInput.ToString().ToUpper());
                        break;
                    case "Clear":
                    case "Clear1":
                        // A caret at 0 counts as the end, the same rule typing uses, and neither it
                        // nor a caret at the end has anything after it to remove, so the key is ignored.
                        if (txtDropSearch.SelectionStart <= 0 || txtDropSearch.SelectionStart >= txtDropSearch.Text.Length)
                            break;
                        txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart, 1);
                        break;
                    // Backspace. For "ABC" with the caret at 3 (or at 0) the last character is
                    // removed, giving "AB" with the caret at 2. With the caret at 2 the character
                    // before it is removed, giving "AC" with the caret at 1.
                    case "<-":
                        if (txtDropSearch.Text.Length <= 0)
                            break;
                        // A caret at 0 is handled like a caret at the end, matching the typing
                        // rule above, so backspace never tries to remove the character before
                        // index 0.
                        if ((txtDropSearch.SelectionStart == 0 && txtDropSearch.Text.Length > 0) || (txtDropSearch.SelectionStart == txtDropSearch.Text.Length))
                        {
                            int tmpIndex1 = 0;
                            if (txtDropSearch.Text.Length >= 1)
                                tmpIndex1 = (txtDropSearch.Text.Length) - 1;
                            else
                                tmpIndex1 = 0;
                            txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.Text.Length - 1);
                            // The caret is set after the Text assignment and focus is returned so
                            // the next key edits at the expected place.
                            txtDropSearch.SelectionStart = tmpIndex1;
                            txtDropSearch.Focus();
                            break;
                        }
                        else
                        {
                            if (txtDropSearch.Text.Length <= 0)
                                break;
                            int tmpIndex = 0;
                            if (txtDropSearch.SelectionStart >= 1)
                                tmpIndex = txtDropSearch.SelectionStart - 1;
                            else
                                tmpIndex = 0;
                            // Here SelectionStart is between 1 and Length-1, so removing at
                            // SelectionStart-1 stays in range.
                            txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart - 1, 1);
                            txtDropSearch.SelectionStart = tmpIndex;
                            txtDropSearch.Focus();
                        }
                        break;
                    // A space is never added to an empty box; otherwise it is appended when the
                    // caret is at 0 or inserted at the caret.
                    case "Space":
                        if (txtDropSearch.SelectionStart == 0 && txtDropSearch.Text.Length > 0)
                            txtDropSearch.Text = txtDropSearch.Text + " ";
                        else if (txtDropSearch.Text.Length > 0)
                            txtDropSearch.Text = txtDropSearch.Text.Insert(txtDropSearch.SelectionStart, " ");
                        break;
                    // Forward delete removes the character at the caret and keeps the caret in
                    // place: "ABC" with the caret at 1 becomes "AC" with the caret at 1. Unlike
                    // Clear, a caret at 0 here removes the first character.
                    case "DEL":
                    case "DEL1":
                        if ((txtDropSearch.SelectionStart != txtDropSearch.Text.Length) && txtDropSearch.Text.Length > 0)
                        {
                            int pos = txtDropSearch.SelectionStart;
                            txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart, 1);
                            txtDropSearch.SelectionStart = pos;
                            txtDropSearch.Focus();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown to the operator, and the edit is
                // abandoned.
                GlobalModules.writeMessageToFile("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }

        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the text is cleared; the customers list and the toggle states are left as they
            // are.
            txtDropSearch.Text = "";
        }

        /// <summary>
        /// Runs the same search as Enter in the text box, but without the two-character minimum
        /// that txtDropSearch_KeyUp applies.
        /// </summary>
        private void bSearchPhoneNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                do_EnterProcess();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - PickupSearch - bEnter_Click : " + ex.Message.ToString());
                MessageBox.Show(" R - PickupSearch - bEnter_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Chooses a lookup from the text and the toggles, then acts on the returned count. Numeric
        /// text can go to an invoice, first-name, phone or invoice-fallback search; other text goes
        /// to a first-name or last-name search, and the invoice toggle is ignored for it. In every
        /// lookup except the invoice ones, a count of 0 shows a message, 1 opens the customer's
        /// history, and 2 or more opens the list screen with customers. The invoice lookups treat
        /// any count other than 1 as not found.
        /// </summary>
        private void do_EnterProcess(){
            try{
                
                // Maps this screen's origin to the tag the next screen receives: PICKUPSEARCH
                // becomes PICKUPMENU, ROYALMAIN stays ROYALMAIN, and anything else gives 0.
                int fromScreenTag = 0;
                if (FromScreen == Convert.ToInt32(GlobalModules.FromScreen.PICKUPSEARCH))
                    fromScreenTag = Convert.ToInt32(GlobalModules.FromScreen.PICKUPMENU);
                else if (FromScreen == Convert.ToInt32(GlobalModules.FromScreen.ROYALMAIN))
                    fromScreenTag = Convert.ToInt32(GlobalModules.FromScreen.ROYALMAIN);

                // The phone shapes, including those starting with ".", can only be reached in this
                // branch, so a phone entry reaches findCustomerWithPhoneNo only if
                // GlobalModules.isNumeric accepts it.
                if (GlobalModules.isNumeric(txtDropSearch.Text, NumberStyles.Number))
                {
                    if (btnInvoice.IsChecked == true)
                    {
                        // Exactly one matching row opens the history with this invoice number
                        // filled in; zero rows or several rows both show the not-found message.
                        if (findCustomerWithInvoiceNo() == 1)
                        {
                            HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                            historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                            // The phone is joined without separators here, e.g. "212" + "555" +
                            // "1234" gives "2125551234".
                            historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                            historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                            historyR.InvoiceNo = txtDropSearch.Text;
                            historyR.FromScreen = fromScreenTag;
                            GlobalModules.JumpToWindow(this, historyR);
                        }
                        else
                        {
                            dlgOK dlgok = new dlgOK();
                            dlgok.StrInformation = "No Customer with This invoice No.";
                            dlgok.ShowDialog();
                        }
                    }
                    else if (btnFirstName.IsChecked == true)
                    {
                        // With the first-name toggle on, numeric text is still searched as a
                        // first-name prefix.
                        int foundResult = findCustomerWithFirstName();
                        switch (foundResult)
                        {
                            case 0:
                                {
                                    dlgOK dlgok = new dlgOK();
                                    dlgok.StrInformation = "No Customer with This First Name!";
                                    dlgok.ShowDialog();
                                }
                                break;
                            case 1:
                                {
                                    HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                                    historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                    historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                    historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                                    historyR.InvoiceNo = "";
                                    historyR.FromScreen = fromScreenTag;
                                    GlobalModules.JumpToWindow(this, historyR);
                                }
                                break;
                            default:
                                {
                                    SearchedCustomerListMore searchedCustomerList = new SearchedCustomerListMore();
                                    // In the first-name branches the list screen always receives
                                    // PICKUPSEARCH, whereas the phone and last-name branches pass
                                    // fromScreenTag.
                                    searchedCustomerList.FromScreen = Convert.ToInt32(GlobalModules.FromScreen.PICKUPSEARCH);
                                    searchedCustomerList.Customers = customers;
                                    GlobalModules.JumpToWindow(this, searchedCustomerList);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Ten- or seven-character text, or text beginning with ".", is read as a
                        // phone number. For a "." entry whose length is not 5 or 8,
                        // findCustomerWithPhoneNo runs no query, so for ".12" the no-customer
                        // message appears.
                        if (txtDropSearch.Text.Length == 10 || txtDropSearch.Text.Length == 7 || (txtDropSearch.Text.Substring(0, 1) == "."))
                        {
                            int foundResult = findCustomerWithPhoneNo();
                            switch (foundResult)
                            {
                                case 0:
                                    {
                                        dlgOK dlgok = new dlgOK();
                                        dlgok.StrInformation = "No Customer with This Phone No!";
                                        dlgok.ShowDialog();
                                    }
                                    break;
                                case 1:
                                    {
                                        HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                                        historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                        historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                        historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                                        historyR.InvoiceNo = "";
                                        historyR.FromScreen = fromScreenTag;
                                        GlobalModules.JumpToWindow(this, historyR);
                                    }
                                    break;
                                default:
                                    {
                                        SearchedCustomerListMore searchedCustomerList = new SearchedCustomerListMore();
                                        searchedCustomerList.FromScreen = fromScreenTag;
                                        searchedCustomerList.Customers = customers;
                                        GlobalModules.JumpToWindow(this, searchedCustomerList);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Any other numeric text is tried as an invoice number; when it does
                            // not match exactly one row, the message still refers to a phone
                            // number.
                            if (findCustomerWithInvoiceNo() == 1)
                            {
                                HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                                historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                                historyR.InvoiceNo = txtDropSearch.Text;
                                historyR.FromScreen = fromScreenTag;
                                GlobalModules.JumpToWindow(this, historyR);
                            }
                            else
                            {
                                dlgOK dlgok = new dlgOK();
                                dlgok.StrInformation = "No Customer with This Phone No!";
                                dlgok.ShowDialog();
                            }
                        }
                    }
                }
                else
                {
                    // Text that is not numeric is a name prefix: the first name when that toggle
                    // is on, otherwise the last name.
                    if (btnFirstName.IsChecked == true)
                    {
                        int foundResult = findCustomerWithFirstName();
                        switch (foundResult)
                        {
                            case 0:
                                {
                                    dlgOK dlgok = new dlgOK();
                                    dlgok.StrInformation = "No Customer with This First Name!";
                                    dlgok.ShowDialog();
                                }
                                break;
                            case 1:
                                {
                                    HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                                    historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                    historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                    historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                                    historyR.InvoiceNo = "";
                                    historyR.FromScreen = fromScreenTag;
                                    GlobalModules.JumpToWindow(this, historyR);
                                }
                                break;
                            default:
                                {
                                    SearchedCustomerListMore searchedCustomerList = new SearchedCustomerListMore();
                                    searchedCustomerList.FromScreen = Convert.ToInt32(GlobalModules.FromScreen.PICKUPSEARCH);
                                    searchedCustomerList.Customers = customers;
                                    GlobalModules.JumpToWindow(this, searchedCustomerList);
                                }
                                break;
                        }
                    }
                    else
                    {
                        int foundResult = findCustomerWithLastName();
                        switch (foundResult)
                        {
                            case 0:
                                {
                                    dlgOK dlgok = new dlgOK();
                                    dlgok.StrInformation = "No Customer with This Last Name!";
                                    dlgok.ShowDialog();
                                }
                                break;
                            case 1:
                                {
                                    HistoryR historyR = new HistoryR(Convert.ToInt32(customers[0].ID));
                                    historyR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                    historyR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                    historyR.CustomerAddress = customers[0].Address + " " + customers[0].City + ", " + customers[0].State + " " + customers[0].Zipcode;
                                    historyR.InvoiceNo = "";
                                    historyR.FromScreen = fromScreenTag;
                                    GlobalModules.JumpToWindow(this, historyR);
                                }
                                break;
                            default:
                                {
                                    SearchedCustomerListMore searchedCustomerList = new SearchedCustomerListMore();
                                    searchedCustomerList.FromScreen = fromScreenTag;
                                    searchedCustomerList.Customers = customers;
                                    GlobalModules.JumpToWindow(this, searchedCustomerList);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in the search are logged and shown; the screen stays where it
                // is.
                GlobalModules.writeMessageToFile("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
                MessageBox.Show("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads active customers whose LastName starts with the search text, ordered by last then
        /// first name, so customers[0] is the first alphabetically. Because the text goes into a
        /// LIKE pattern, any % or _ typed on a physical keyboard acts as a wildcard. Returns the
        /// row count, or 0 after any error.
        /// </summary>
        private int findCustomerWithLastName()
        {
            int iFoundCount = 0;
            try
            {
                string strCommand = "";
                // The connection is not opened here; SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again when it is done.
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                strCommand = "Select * From Customer where ( LastName LIKE @searchText + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                if (strCommand != "")
                {
                    SqlCommand oCommand = new SqlCommand(strCommand, oDBConnection) { CommandType = System.Data.CommandType.Text };
                    // The text is passed as a parameter value, and the query appends the '%'
                    // wildcard to it.
                    oCommand.Parameters.AddWithValue("@searchText", txtDropSearch.Text);
                    SqlDataAdapter oDataAdapter = new SqlDataAdapter(oCommand);
                    DataSet dataSet = new DataSet();
                    oDataAdapter.Fill(dataSet);
                    customers = new List<CustomerSimply>();
                    // Each row is copied into a CustomerSimply. A DBNull in CustomerID, ID or
                    // BillingGroupID makes Convert.ToInt32 throw, which ends the method with 0;
                    // DBNull in the string columns becomes "".
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = dataSet.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = dataSet.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = dataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = dataSet.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = dataSet.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = dataSet.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = dataSet.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = dataSet.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = dataSet.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = dataSet.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = dataSet.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = dataSet.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = dataSet.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(customer);
                    }
                    // The count equals the number of rows copied into customers, which is what
                    // do_EnterProcess relies on when it indexes customers[0].
                    iFoundCount = dataSet.Tables[0].Rows.Count;
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                // A failure is logged and shown, and the method returns 0, so the caller then
                // shows its not-found message as well.
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return iFoundCount;
        }

        /// <summary>
        /// Same as the last-name lookup, with FirstName as the prefix column and the same sort
        /// order. This version also copies State and Zipcode into each customer.
        /// </summary>
        private int findCustomerWithFirstName()
        {
            int iFoundCount = 0;
            try
            {
                string strCommand = "";
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                strCommand = "Select * From Customer where ( FirstName LIKE @searchText + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                if (strCommand != "")
                {
                    SqlCommand oCommand = new SqlCommand(strCommand, oDBConnection) { CommandType = System.Data.CommandType.Text };
                    // With "JO" as the text, the condition becomes FirstName LIKE 'JO%', matching
                    // names such as "JOHN" and "JOAN".
                    oCommand.Parameters.AddWithValue("@searchText", txtDropSearch.Text);
                    SqlDataAdapter oDataAdapter = new SqlDataAdapter(oCommand);
                    DataSet dataSet = new DataSet();
                    oDataAdapter.Fill(dataSet);
                    customers = new List<CustomerSimply>();
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = dataSet.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = dataSet.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = dataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = dataSet.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = dataSet.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = dataSet.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = dataSet.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = dataSet.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = dataSet.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = dataSet.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = dataSet.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = dataSet.Tables[0].Rows[i]["City"].ToString();
                        customer.State = dataSet.Tables[0].Rows[i]["State"].ToString();
                        customer.Zipcode = dataSet.Tables[0].Rows[i]["Zipcode"].ToString();
                        customer.Delivery = dataSet.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(customer);
                    }
                    // The returned count is the number of rows in customers.
                    iFoundCount = dataSet.Tables[0].Rows.Count;
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return iFoundCount;
        }

        /// <summary>
        /// Finds the customers joined to a final-version invoice with the typed number. The Active
        /// flag is not checked, and the result holds one row per matching invoice row, so a count
        /// other than 1 is possible even when only one customer is involved.
        /// </summary>
        private int findCustomerWithInvoiceNo()
        {
            int iFoundCount = 0;
            try
            {
                string strCommand = "";
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // With Select * over the join, Customer's columns come first, so the names ID and
                // CustomerID read below resolve to Customer's columns; DataTable gives later
                // duplicate names a numeric suffix.
                strCommand = "Select * From Customer inner join Invoice on Customer.ID =  Invoice.CustomerID" +
                    " and Invoice.InvoiceNo = @invoiceNo and Invoice.FinalVersion='True'";
                if (strCommand != "")
                {
                    SqlCommand oCommand = new SqlCommand(strCommand, oDBConnection) { CommandType = System.Data.CommandType.Text };
                    // The number is matched as the exact text typed, passed as a parameter value.
                    oCommand.Parameters.AddWithValue("@invoiceNo", txtDropSearch.Text);
                    SqlDataAdapter oDataAdapter = new SqlDataAdapter(oCommand);
                    DataSet dataSet = new DataSet();
                    oDataAdapter.Fill(dataSet);
                    customers = new List<CustomerSimply>();
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = dataSet.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = dataSet.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = dataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = dataSet.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = dataSet.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = dataSet.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = dataSet.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = dataSet.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = dataSet.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = dataSet.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = dataSet.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = dataSet.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = dataSet.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(customer);
                    }
                    // Row count as returned; do_EnterProcess accepts only 1.
                    iFoundCount = dataSet.Tables[0].Rows.Count;
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
            }
            return iFoundCount;
        }

        /// <summary>
        /// Looks up active customers whose stored phone parts equal the pieces cut from the search
        /// text, ordered by last then first name. The pieces are cut by position only; the
        /// characters themselves are not checked.
        /// </summary>
        private int findCustomerWithPhoneNo()
        {
            int iFoundCount = 0;
            try
            {
                string strCommand = "";
                string phoneArea = "";
                string phoneMid = "";
                string phoneLast = "";
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Four input shapes are understood: ".1234" (5 chars) matches on PhoneLast
                // "1234"; ".5551234" (8 chars) matches on PhoneMid "555" and PhoneLast "1234";
                // "5551234" (7 chars) matches on PhoneMid "555" and PhoneLast "1234";
                // "2125551234" (10 chars) matches on PhoneArea "212", PhoneMid "555" and PhoneLast
                // "1234". Any other length leaves strCommand empty, so no query runs and 0 is
                // returned.
                if (txtDropSearch.Text.Length == 5)
                {
                    // Index 0 holds the leading "." and is skipped.
                    phoneLast = txtDropSearch.Text.Substring(1, 4);
                    strCommand = "Select * From Customer where ( PhoneLast = @phoneLast) " +
                        "and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtDropSearch.Text.Length == 8)
                {
                    phoneLast = txtDropSearch.Text.Substring(4, 4);
                    phoneMid = txtDropSearch.Text.Substring(1, 3);
                    strCommand = "Select * From Customer where ( PhoneLast = @phoneLast) " +
                        "and ( PhoneMid = @phoneMid) " +
                        "and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtDropSearch.Text.Length == 7)
                {
                    phoneLast = txtDropSearch.Text.Substring(3, 4);
                    phoneMid = txtDropSearch.Text.Substring(0, 3);
                    strCommand = "Select * From Customer where ( PhoneLast = @phoneLast) " +
                        "and ( PhoneMid = @phoneMid) " +
                        "and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtDropSearch.Text.Length == 10)
                {
                    phoneLast = txtDropSearch.Text.Substring(6, 4);
                    phoneMid = txtDropSearch.Text.Substring(3, 3);
                    phoneArea = txtDropSearch.Text.Substring(0, 3);
                    strCommand = "Select * From Customer where ( PhoneLast = @phoneLast) " +
                    "and ( PhoneMid = @phoneMid) " +
                    "and ( PhoneArea = @phoneArea) " +
                    "and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                // An empty command means the length matched none of the four shapes, so no query
                // runs, customers is left unchanged and 0 is returned.
                if (strCommand != "")
                {
                    SqlCommand oCommand = new SqlCommand(strCommand, oDBConnection) { CommandType = System.Data.CommandType.Text };
                    // All three parameters are always sent, with "" for the parts the chosen query
                    // does not use; SQL Server ignores parameters that the command text does not
                    // reference.
                    oCommand.Parameters.AddWithValue("@phoneLast", phoneLast);
                    oCommand.Parameters.AddWithValue("@phoneMid", phoneMid);
                    oCommand.Parameters.AddWithValue("@phoneArea", phoneArea);
                    SqlDataAdapter oDataAdapter = new SqlDataAdapter(oCommand);
                    DataSet dataSet = new DataSet();
                    oDataAdapter.Fill(dataSet);
                    customers = new List<CustomerSimply>();
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = dataSet.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = dataSet.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = dataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = dataSet.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = dataSet.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = dataSet.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = dataSet.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = dataSet.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = dataSet.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = dataSet.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = dataSet.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = dataSet.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = dataSet.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(customer);
                    }
                    // The count matches the rows copied; 0 makes do_EnterProcess show the phone
                    // not-found message.
                    iFoundCount = dataSet.Tables[0].Rows.Count;
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }
            return iFoundCount;
        }

        /// <summary>
        /// Opens the history of the customer held in GlobalValue.G_CustomerID, and does nothing
        /// when that ID is negative. The target tag is always ROYALMAIN, whatever this screen's
        /// FromScreen is.
        /// </summary>
        private void btnStayCustomer_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalValue.G_CustomerID < 0)
                return;
            int fromScreenTag = Convert.ToInt32(GlobalModules.FromScreen.ROYALMAIN);
            HistoryR historyR = new HistoryR(Convert.ToInt32(GlobalValue.G_CustomerID));
            // Fills the three display fields before they are copied into historyR. If the customer
            // is inactive or missing, the values from an earlier call (or "") are passed on.
            getCustomerInfoUsingID(GlobalValue.G_CustomerID);
            historyR.CustomerName = CustomerName;
            // This phone string carries dashes, e.g. "212-555-1234", unlike the digits-only form
            // the search paths build.
            historyR.CustomerPhoneNo = CustomerPhoneNo;
            historyR.CustomerAddress = CustomerAddress;
            historyR.InvoiceNo = "";
            historyR.FromScreen = fromScreenTag;
            GlobalModules.JumpToWindow(this, historyR);
        }

        private void btnDrop_Click(object sender, RoutedEventArgs e)
        {
            // Switches to the DropSearch screen.
            GlobalModules.JumpToWindow<DropSearch>(this);
        }

        private void txtDropSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the search only when the box holds at least two characters, so a single
            // character does nothing; other keys are ignored here.
            if (e.Key == Key.Return)
            {
                if (this.txtDropSearch.Text.ToString().Length < 2)
                    return;
                do_EnterProcess();

            }
        }

        /// <summary>
        /// Loads one active customer by ID into CustomerName, CustomerPhoneNo and CustomerAddress.
        /// When no row comes back, the fields are left as they were.
        /// </summary>
        private void getCustomerInfoUsingID(int parCustomerID)
        {
            try
            {
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The ID is an int formatted into the SQL text, so only digits and a minus sign
                // can reach it.
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID=" + parCustomerID.ToString(), oDBConnection) { CommandType = System.Data.CommandType.Text });
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    CustomerName = dataSet.Tables[0].Rows[0]["LastName"].ToString() + "," + dataSet.Tables[0].Rows[0]["FirstName"].ToString();
                    CustomerPhoneNo = dataSet.Tables[0].Rows[0]["PhoneArea"].ToString() + "-" + dataSet.Tables[0].Rows[0]["PhoneMid"].ToString() + "-" + dataSet.Tables[0].Rows[0]["PhoneLast"].ToString();
                    // Parts are joined as written: Address "12 Oak St", empty Address2, City
                    // "Troy", State "NY" and Zipcode "12180" give "12 Oak St, Troy NY12180".
                    CustomerAddress = dataSet.Tables[0].Rows[0]["Address"].ToString() + dataSet.Tables[0].Rows[0]["Address2"].ToString() + ", " + dataSet.Tables[0].Rows[0]["City"].ToString() + " " + dataSet.Tables[0].Rows[0]["State"].ToString() + dataSet.Tables[0].Rows[0]["Zipcode"].ToString();
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                // Errors here are shown but not written to the log file.
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the recent-customers panel. Each time it is opened it is moved into view and
        /// reloaded, so it reflects the current day's searches.
        /// </summary>
        private void btnRecentCustomers_Click(object sender, RoutedEventArgs e)
        {
            if (grdHistory.Visibility == Visibility.Hidden)
            {
                grdHistory.Margin = new Thickness(486, 163, 16, 7);
                grdHistory.Visibility = Visibility.Visible;
                getSerachHistory();
            }
            else
                hideSearch();
        }

        private void hideSearch()
        {
            // Parks the panel at a fixed margin as well as hiding it; btnRecentCustomers_Click
            // sets the visible margin again when it is reopened.
            grdHistory.Margin = new Thickness(1071, -569, 163, 7);
            grdHistory.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds reports from today's SearchHistory rows joined to their customers, newest first
        /// by SearchHistory.ID. A customer searched several times appears once per visit. Column01
        /// holds the customer ID, Column02 the " Last, First" name, Column03 the dashed phone,
        /// Column09 the digits-only phone and Column04 "Drop" or "Pickup".
        /// </summary>
        private void getSerachHistory()
        {
            try
            {
                SqlConnection oDBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand oCommand = new SqlCommand("select Customer.*, SearchHistory.CustomerID as CustID, " +
                    "SearchHistory.DropOrPickup as DropOrPickup  " +
                    "from Customer inner join SearchHistory " +
                    "on Customer.ID = SearchHistory.CustomerID " +
                    "and SearchHistory.VisitDate between @fromDate " +
                    "and @toDate " +
                    "order by SearchHistory.ID Desc", oDBConnection) { CommandType = System.Data.CommandType.Text };
                // The range runs from local midnight today to midnight tomorrow. BETWEEN includes
                // both ends, so a visit stamped exactly at the next midnight is also listed.
                oCommand.Parameters.AddWithValue("@fromDate", System.DateTime.Today);
                oCommand.Parameters.AddWithValue("@toDate", System.DateTime.Today.AddDays(1));
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                // Old rows are cleared only after the query succeeds; an exception during a later
                // row leaves the rows added up to that point.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        ReportTemplate report = new ReportTemplate();
                        report.Column01 = Convert.ToString((dataSet.Tables[0].Rows[i]["CustID"]));
                        report.Column02 = " " + Convert.ToString(dataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(dataSet.Tables[0].Rows[i]["FirstName"]);
                        report.Column03 = Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneArea"]) + "-" + Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneMid"]) + "-" + Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneLast"]);
                        // The digits-only phone is what a selection copies into the search box, in
                        // the ten-character form the phone search accepts when all parts are full
                        // length.
                        report.Column09 = Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneArea"]) + Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneMid"]) + Convert.ToString(dataSet.Tables[0].Rows[i]["PhoneLast"]);
                        // A DropOrPickup value other than DROP or PICKUP leaves Column04 unset.
                        if (Convert.ToInt16(dataSet.Tables[0].Rows[i]["DropOrPickup"]) == Convert.ToInt16(GlobalModules.DropOrPickup.DROP))
                            report.Column04 = "Drop";
                        else if (Convert.ToInt16(dataSet.Tables[0].Rows[i]["DropOrPickup"]) == Convert.ToInt16(GlobalModules.DropOrPickup.PICKUP))
                            report.Column04 = "Pickup";
                        reports.Add(report);
                    }
                }
                oDBConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnLast10Customer_Click() : " + ex.Message.ToString());
                // Failures are logged and shown; the panel stays visible with whatever rows it
                // holds.
                MessageBox.Show(" DropMain - btnLast10Customer_Click() : " + ex.Message.ToString());
            }
        }

        private void grdHistory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, such as after the rows are cleared,
            // and that case is ignored.
            if (grdHistory.SelectedIndex >= 0)
            {
                // The chosen phone is placed in the box without running a search; the operator
                // still presses Enter or the search button.
                txtDropSearch.Text = reports[grdHistory.SelectedIndex].Column09;
                hideSearch();
            }
        }        
        #endregion
    }
}
