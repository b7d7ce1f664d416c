/*
 * Finds customers for a pickup from text typed on a physical or on-screen keyboard, then opens the
 * screen that goes with the result. Pressing Enter or the search button runs do_EnterProcess,
 * which picks an invoice, phone, first-name or last-name lookup from the toggle buttons and from
 * whether the text is numeric. Each find method queries the Customer table, replaces the shared
 * customers list and returns its row count; the invoice lookup also sets pickupDate. A count of 0
 * shows a dialog, 1 opens PickupRoyalTwo for customers[0], and more opens a customer picker, while
 * an invoice already picked up leaves a message and GlobalValue.G_CustomerID for the drop buttons
 * to use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Globalization;
using MainModule.Common;
using System.Speech.Synthesis;

namespace MainModule.Royal.Pickup
{
    public partial class PickupSearch : UserControl
    {
        /// <summary>
        /// Result of the most recent find method, rebuilt as a new list on every query that runs;
        /// do_EnterProcess reads customers[0] or hands the whole list to the picker, so it must
        /// only be read after a find call returned a count of at least 1.
        /// </summary>
        List<Model.CustomerSimply> customers;
        /// <summary>
        /// Background worker whose DoWork is wakeHDD; the handler is attached in
        /// UserControl_Loaded_1.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Drives the clock label once a second while the control is loaded; stopped on Unloaded
        /// and restarted by startClock on the next Loaded.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Customer ID used by btnSameCustomerDrop_Click; values below 1 make that button do
        /// nothing.
        /// </summary>
        public int Page_SameCustomerID { get; set; }
        /// <summary>
        /// Pickup date of the invoice found by findCustomerWithInvoiceNo, where a year of 1900
        /// means no pickup date was found on any matching row.
        /// </summary>
        DateTime pickupDate;

        /// <summary>
        /// Starts the one-second clock that fills lblTime; called from every Loaded event.
        /// </summary>
        private void startClock()
        {
            timer.Interval = TimeSpan.FromSeconds(1);
            // Removing the handler before adding it keeps exactly one tickevent subscription even
            // when the control is loaded several times, so the label is not written twice per
            // tick.
            timer.Tick -= new EventHandler(tickevent);
            timer.Tick += new EventHandler(tickevent);
            timer.Start();
        }
        private void tickevent(object sender, EventArgs e)
        {
            // Shows month and day followed by the long time pattern of the current culture.
            lblTime.Content = DateTime.Now.ToString("MM/dd ") + DateTime.Now.ToLongTimeString();
        }
        public PickupSearch()
        {
            InitializeComponent();
            // Stops the clock when the control leaves the visual tree; startClock starts it again
            // if it is loaded once more.
            Unloaded += (s, a) => timer.Stop();
        }

        /// <summary>
        /// Sets up the keyboard layout, puts focus in the search box and starts the clock each time
        /// the control is loaded.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Each Loaded event adds wakeHDD to DoWork again; the handler runs only when the
            // worker is started.
            worker.DoWork += wakeHDD;

            // When Options.Keyboard is 1 the QWERTY on-screen keyboard replaces the default one
            // and is placed at a fixed margin.
            if (Options.Keyboard == 1)
            {
                grdKeyboard.Visibility = Visibility.Hidden;
                grdKeyboardQWER.Visibility = Visibility.Visible;
                grdKeyboardQWER.Margin = new Thickness(14, 399, 0, 0);
            }
            // Focus in the search box lets a physical keyboard type straight away and lets Enter
            // reach txtDropSearch_KeyUp.
            txtDropSearch.Focus();
            startClock();
        }

        /// <summary>
        /// Returns to the main Royal window.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainR>(this);
        }

        /// <summary>
        /// Handles every on-screen key by reading the button's Content and editing txtDropSearch at
        /// its caret; unknown labels fall to the default case and do nothing.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string strButtonValue = (sender as Button).Content.ToString();
                switch (strButtonValue)
                {
                    // Letters, digits and the four punctuation keys are all inserted as text.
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
                        // With the caret at 0 the character is appended to the end instead of
                        // inserted at the front; elsewhere it goes in at the caret, e.g. "AC" with
                        // the caret at 1 and key "B" gives "ABC".
                        if (txtDropSearch.SelectionStart == 0)
                            txtDropSearch.Text += strButtonValue.ToUpper();
                        else
                            txtDropSearch.Text = txtDropSearch.Text.Insert(txtDropSearch.SelectionStart, strButtonValue.ToUpper());
                        break;
                    // Both labels share the same behaviour, which lets two keyboard layouts name
                    // the key differently.
                    case "Clear":
                    case "Clear1":
                        // Removes the character to the right of the caret; at position 0 nothing
                        // is removed.
                        if (txtDropSearch.SelectionStart == 0)
                            break;
                        else
                            txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart, 1);

                        break;
                    // Backspace: does nothing on empty text, otherwise removes one character and
                    // puts the caret where that character was.
                    case "<-":
                        if (txtDropSearch.Text.Length > 0)
                        {
                            int temp_selectStart;
                            // A caret at 0 or at the end both delete the last character, e.g.
                            // "ABC" becomes "AB" with the caret at 2.
                            if ((txtDropSearch.SelectionStart == 0 && txtDropSearch.Text.Length > 0) || txtDropSearch.SelectionStart == txtDropSearch.Text.Length)
                            {
                                temp_selectStart = 0;
                                if (txtDropSearch.Text.Length >= 1)
                                    temp_selectStart = txtDropSearch.Text.Length - 1;
                                else
                                    temp_selectStart = 0;

                                // The caret is restored and focus returned so the next key edits
                                // at the same place.
                                txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.Text.Length - 1);
                                txtDropSearch.SelectionStart = temp_selectStart;
                                txtDropSearch.Focus();
                            }
                            else if (txtDropSearch.Text.Length > 0)
                            {
                                temp_selectStart = 0;
                                // A caret in the middle deletes the character to its left, e.g.
                                // "ABC" with the caret at 1 becomes "BC" with the caret at 0.
                                if (txtDropSearch.SelectionStart >= 1)
                                    temp_selectStart = txtDropSearch.SelectionStart - 1;
                                else
                                    temp_selectStart = 0;

                                txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart - 1, 1);
                                txtDropSearch.SelectionStart = temp_selectStart;
                                txtDropSearch.Focus();
                            }
                        }
                        break;

                    // A space is never added to empty text; with the caret at 0 it is appended to
                    // the end, otherwise inserted at the caret.
                    case "Space":
                        if (txtDropSearch.SelectionStart == 0 && txtDropSearch.Text.Length > 0)
                            txtDropSearch.Text += " ";
                        else if (txtDropSearch.Text.Length > 0)
                            txtDropSearch.Text = txtDropSearch.Text.Insert(txtDropSearch.SelectionStart, " ");
                        break;
                    // Forward delete: removes the character at the caret and keeps the caret in
                    // place, e.g. "ABC" at 1 becomes "AC" at 1; at the end of the text nothing
                    // happens.
                    case "DEL":
                    case "DEL1":
                        if (txtDropSearch.SelectionStart != txtDropSearch.Text.Length)
                        {
                            if (txtDropSearch.Text.Length > 0)
                            {
                                var currentStart = txtDropSearch.SelectionStart;
                                txtDropSearch.Text = txtDropSearch.Text.Remove(txtDropSearch.SelectionStart, 1);
                                txtDropSearch.SelectionStart = currentStart;
                                txtDropSearch.Focus();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from an edit is written to the log file and shown, and the text
                // box keeps whatever value it had before the failing assignment.
                GlobalModules.writeMessageToFile("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Empties the search text and the pickup message; an empty message also steers
        /// btnStayCustomer_Click and btnDrop_Click away from their drop-off path.
        /// </summary>
        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            txtDropSearch.Text = "";
            lblPickupMessage.Content = "";
            txtDropSearch.Focus();
        }

        /// <summary>
        /// Search button; runs the same lookup as pressing Enter in the text box.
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
        /// Chooses a lookup from the text and the toggles, runs it, and navigates by the number of
        /// customers found; exceptions, such as those from building the next screen, are logged and
        /// shown here.
        /// </summary>
        private void do_EnterProcess()
        {

            try
            {
                // Numeric text can be an invoice number, a phone number or, with the first-name
                // toggle, a first name; non-numeric text is only ever searched by first or last
                // name.
                if (GlobalModules.isNumeric(txtDropSearch.Text, NumberStyles.Number)) // case that user search by Invoice No or Phone No
                {
                    // The invoice toggle forces an invoice lookup for numeric text whatever its
                    // length.
                    if (btnInvoice.IsChecked == true)
                    {
                        // Only exactly one row counts as a match; two or more rows give the same
                        // dialog as none.
                        if (findCustomerWithInvoiceNo() == 1)
                        {
                            // PickupRoyalTwo is built from the customer's ID column, and the
                            // remaining customer details are passed through its properties before
                            // navigation.
                            PickupRoyalTwo pickupRT = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                            // StrCom3 from the customer row is passed on unchanged as the pickup
                            // information.
                            pickupRT.PickupInfo = customers[0].StrCom3;
                            // The name is passed as "Last,First" with no space, e.g. "SMITH,ANN".
                            pickupRT.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                            pickupRT.GroupAccountID = customers[0].GroupAccountID;
                            // StrCustomerInfo is a flag string. The first character is the
                            // delivery flag and the second is the account code. For example,
                            // Delivery "True" and Account "1" give "11", and anything else in both
                            // gives "00". In this branch the account digit is only ever 1 or 0.
                            string str = "";
                            if (customers[0].Delivery == "True")
                                str = "1";
                            else
                                str = "0";
                            if (customers[0].Account == "1")
                                str += "1";
                            else
                                str += "0";

                            // findCustomerWithInvoiceNo leaves 1 January 1900 in pickupDate when
                            // no matching row has a PickupDate value.
                            if (pickupDate.Year == 1900) // new pickup
                            {
                                pickupRT.GroupAccountID = customers[0].GroupAccountID;

                                pickupRT.StrCustomerInfo = str;
                                // The typed invoice number is passed on only in the invoice
                                // branches, since the other lookups have no invoice.
                                pickupRT.TargetInvoiceNo = txtDropSearch.Text;
                                pickupRT.CustomerAddress = customers[0].Address;
                                pickupRT.CustomerCredit = customers[0].Credit;
                                // The three phone parts are joined without separators, e.g. "123",
                                // "456" and "7890" give "1234567890".
                                pickupRT.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupRT);
                            }
                            else
                            {
                                // Remembers the customer so btnStayCustomer_Click and
                                // btnDrop_Click can open a drop-off for them; the message written
                                // next is longer than 20 characters, which is what those handlers
                                // test for.
                                GlobalValue.G_CustomerID = customers[0].ID;
                                lblPickupMessage.Content = txtDropSearch.Text + " has already been pickup on " + pickupDate.ToString();
                                txtDropSearch.SelectAll();
                                txtDropSearch.Focus();
                            }

                        }
                        else
                        {
                            // Reached for a count of 0 or of more than 1.
                            dlgOK dOK = new dlgOK();
                            dOK.StrInformation = "No Customer with This invoice No.";
                            dOK.ShowDialog();
                        }
                    }
                    else if (btnFirstName.IsChecked == true)
                    {
                        // Numeric text with the first-name toggle is matched as a first-name
                        // prefix.
                        int intCountCus = findCustomerWithFirstName();
                        // 0 shows a dialog, 1 opens the pickup screen and any larger count opens
                        // the picker.
                        switch (intCountCus)
                        {
                            case 0:
                                dlgOK dOK = new dlgOK();
                                dOK.StrInformation = "No Customer with This First Name!";
                                dOK.ShowDialog();
                                break;
                            case 1:

                                // Unlike the invoice branches, there is no pickup-date check here,
                                // so the pickup screen always opens for a single match.
                                PickupRoyalTwo pickupR = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                                pickupR.PickupInfo = customers[0].StrCom3;
                                pickupR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                pickupR.GroupAccountID = customers[0].GroupAccountID;
                                string str = "";
                                if (customers[0].Delivery == "True")
                                    str = "1";
                                else
                                    str = "0";
                                // Here the account digit can be 0, 1 or 2. For example, Delivery
                                // "True" and Account "2" give "12".
                                if (customers[0].Account == "1")
                                    str += "1";
                                else if (customers[0].Account == "2")
                                    str += "2";
                                else
                                    str += "0";

                                pickupR.GroupAccountID = customers[0].GroupAccountID;
                                pickupR.StrCustomerInfo = str;
                                pickupR.CustomerAddress = customers[0].Address;
                                pickupR.CustomerCredit = customers[0].Credit;
                                pickupR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupR);
                                break;
                            default:
                                // Several matches go to the customer picker with the full list;
                                // DropOrPickup is set to 2 on this pickup path.
                                Drop.SearchedCustomer schC = new Drop.SearchedCustomer();
                                schC.DropOrPickup = 2;
                                schC.Customers = customers;
                                GlobalModules.JumpToWindow(this, schC);
                                break;
                        }
                    }
                    else if (txtDropSearch.Text.Length == 7 || txtDropSearch.Text.Length == 10 || txtDropSearch.Text.Substring(0, 1) == ".")
                    {
                        // Phone lookup for numeric text of 7 or 10 characters or text starting
                        // with "."; findCustomerWithPhoneNo also handles 5 characters, so ".1234"
                        // searches the last four digits "1234", while other lengths build no query
                        // and return 0.
                        int intCountCus = findCustomerWithPhoneNo();
                        switch (intCountCus)
                        {
                            case 0:
                                dlgOK dOK = new dlgOK();
                                dOK.StrInformation = "No Customer with This Phone No!";
                                dOK.ShowDialog();
                                break;
                            case 1:

                                // Single phone match: same hand-off as the name branches, without
                                // an invoice number or pickup-date check.
                                PickupRoyalTwo pickupRT = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                                pickupRT.PickupInfo = customers[0].StrCom3;
                                pickupRT.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                pickupRT.GroupAccountID = customers[0].GroupAccountID;

                                string str = "";
                                if (customers[0].Delivery == "True")

                                    str = "1";
                                else
                                    str = "0";
                                if (customers[0].Account == "1")
                                    str += "1";
                                else if (customers[0].Account == "2")
                                    str += "2";
                                else
                                    str += "0";

                                str += customers[0].Account;
                                pickupRT.StrCustomerInfo = str;

                                pickupRT.GroupAccountID = customers[0].GroupAccountID;
                                pickupRT.CustomerAddress = customers[0].Address;
                                pickupRT.CustomerCredit = customers[0].Credit;
                                pickupRT.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupRT);
                                break;
                            default:
                                Drop.SearchedCustomer schC = new Drop.SearchedCustomer();
                                schC.DropOrPickup = 2;
                                schC.Customers = customers;
                                GlobalModules.JumpToWindow(this, schC);
                                break;
                        }
                    }
                    else
                    {
                        // Numeric text that fits none of the phone lengths is looked up as an
                        // invoice number, with the same one-row rule and pickup-date check as the
                        // invoice-toggle branch.
                        if (findCustomerWithInvoiceNo() == 1)
                        {
                            PickupRoyalTwo pickupRT = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                            pickupRT.PickupInfo = customers[0].StrCom3;
                            pickupRT.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                            pickupRT.GroupAccountID = customers[0].GroupAccountID;
                            string str = "";
                            if (customers[0].Delivery == "True")
                                str = "1";
                            else
                                str = "0";
                            if (customers[0].Account == "1")
                                str += "1";
                            else if (customers[0].Account == "2")
                                str += "2";
                            else
                                str += "0";

                            // A 1900 year means no pickup date was read, so the invoice can still
                            // be picked up.
                            if (pickupDate.Year == 1900) // new pickup
                            {
                                pickupRT.StrCustomerInfo = str;
                                pickupRT.TargetInvoiceNo = txtDropSearch.Text;

                                pickupRT.GroupAccountID = customers[0].GroupAccountID;
                                pickupRT.CustomerAddress = customers[0].Address;
                                pickupRT.CustomerCredit = customers[0].Credit;
                                pickupRT.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupRT);
                            }
                            else
                            {
                                GlobalValue.G_CustomerID = customers[0].ID;
                                lblPickupMessage.Content = txtDropSearch.Text + " has already been pickup on " + pickupDate.ToString();
                                txtDropSearch.SelectAll();
                                txtDropSearch.Focus();
                            }

                        }
                        else
                        {
                            dlgOK dOK = new dlgOK();
                            dOK.StrInformation = "No Customer with This Invoice No";
                            dOK.ShowDialog();
                        }
                    }
                }
                else
                {
                    // Non-numeric text ignores the invoice toggle: the first-name toggle chooses a
                    // first-name search and anything else a last-name search.
                    if (btnFirstName.IsChecked == true)
                    {
                        int intCountCus = findCustomerWithFirstName();
                        switch (intCountCus)
                        {
                            case 0:
                                dlgOK dOK = new dlgOK();
                                dOK.StrInformation = "No Customer with This First Name!";
                                dOK.ShowDialog();
                                break;
                            case 1:

                                PickupRoyalTwo pickupR = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                                pickupR.PickupInfo = customers[0].StrCom3;
                                pickupR.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                pickupR.GroupAccountID = customers[0].GroupAccountID;
                                string str = "";
                                if (customers[0].Delivery == "True")
                                    str = "1";
                                else
                                    str = "0";
                                if (customers[0].Account == "1")
                                    str += "1";
                                else if (customers[0].Account == "2")
                                    str += "2";
                                else
                                    str += "0";

                                pickupR.GroupAccountID = customers[0].GroupAccountID;
                                pickupR.StrCustomerInfo = str;
                                pickupR.CustomerAddress = customers[0].Address;
                                pickupR.CustomerCredit = customers[0].Credit;
                                pickupR.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupR);
                                break;
                            default:
                                Drop.SearchedCustomer schC = new Drop.SearchedCustomer();
                                schC.DropOrPickup = 2;
                                schC.Customers = customers;
                                GlobalModules.JumpToWindow(this, schC);
                                break;
                        }
                    }
                    else
                    {
                        // Default lookup for non-numeric text: last names starting with the typed
                        // text.
                        int intCountCus = findCustomerWithLastName();
                        switch (intCountCus)
                        {
                            case 0:
                                dlgOK dOK = new dlgOK();
                                dOK.StrInformation = "No Customer with This Last Name!";
                                dOK.ShowDialog();
                                break;
                            case 1:

                                PickupRoyalTwo pickupRT = new PickupRoyalTwo(Convert.ToInt32(customers[0].ID));
                                pickupRT.PickupInfo = customers[0].StrCom3;
                                pickupRT.CustomerName = customers[0].LastName + "," + customers[0].FirstName;
                                pickupRT.GroupAccountID = customers[0].GroupAccountID;
                                string str = "";
                                if (customers[0].Delivery == "True")
                                    str = "1";
                                else
                                    str = "0";
                                if (customers[0].Account == "1")
                                    str += "1";
                                else if (customers[0].Account == "2")
                                    str += "2";
                                else
                                    str += "0";

                                pickupRT.StrCustomerInfo = str;
                                pickupRT.GroupAccountID = customers[0].GroupAccountID;
                                pickupRT.CustomerAddress = customers[0].Address;
                                pickupRT.CustomerCredit = customers[0].Credit;
                                pickupRT.CustomerPhoneNo = customers[0].PhoneArea + customers[0].PhoneMid + customers[0].PhoneLast;
                                GlobalModules.JumpToWindow(this, pickupRT);
                                break;
                            default:
                                Drop.SearchedCustomer schC = new Drop.SearchedCustomer();
                                schC.DropOrPickup = 2;
                                schC.Customers = customers;
                                GlobalModules.JumpToWindow(this, schC);
                                break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
                MessageBox.Show("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Loads active customers whose last name starts with the search text into customers and
        /// returns how many there are; on any exception it logs, shows the error and returns 0.
        /// </summary>
        private int findCustomerWithLastName()
        {
            int count = 0;
            try
            {
                string strQuery = "";
                SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                string target_text = txtDropSearch.Text;
                // The parameter is followed by '%' on the server side, so "SM" matches "SMITH" and
                // "SMALL", sorted by last then first name.
                strQuery = "Select * From Customer where ( LastName LIKE @SearchText + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                if (strQuery != "")
                {
                    SqlCommand myCommand = new SqlCommand(strQuery, myConnection);
                    myCommand.CommandType = CommandType.Text;
                    // The text goes in as a parameter rather than being joined into the SQL
                    // string, so quotes in a name are compared as characters.
                    myCommand.Parameters.AddWithValue("@SearchText", target_text);
                    SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                    DataSet ds = new DataSet();
                    // Fill opens the closed connection for the query and closes it again
                    // afterwards.
                    adapter.Fill(ds);
                    // The list is replaced only after the query succeeds; if Fill throws,
                    // customers keeps its previous contents.
                    customers = new List<Model.CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {

                        Model.CustomerSimply customer = new Model.CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString();

                        customers.Add(customer);
                    }
                    // count stays 0 if a row conversion throws partway, even though customers may
                    // then hold the rows read so far.
                    count = ds.Tables[0].Rows.Count;
                }
                // Reached only without an exception; Fill has already closed the connection by
                // now.
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            // The caller treats 0 as not found, so after an error the user sees the error box
            // followed by the not-found dialog.
            return count;
        }
        /// <summary>
        /// Same as findCustomerWithLastName but matches the first-name prefix, and also copies
        /// State and Zipcode into each customer.
        /// </summary>
        private int findCustomerWithFirstName()
        {
            int count = 0;
            try
            {
                string strQuery = "";
                SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                string target_text = txtDropSearch.Text;
                // Prefix match on FirstName, still sorted by last name first.
                strQuery = "Select * From Customer where ( FirstName LIKE @SearchText + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                if (strQuery != "")
                {
                    SqlCommand myCommand = new SqlCommand(strQuery, myConnection);
                    myCommand.CommandType = CommandType.Text;
                    myCommand.Parameters.AddWithValue("@SearchText", target_text);
                    SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    customers = new List<Model.CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {

                        Model.CustomerSimply customer = new Model.CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.State = ds.Tables[0].Rows[i]["State"].ToString();
                        customer.Zipcode = ds.Tables[0].Rows[i]["Zipcode"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString();
                        customers.Add(customer);
                    }
                    count = ds.Tables[0].Rows.Count;
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return count;
        }
        /// <summary>
        /// Finds the customer of the final version of the typed invoice number, fills customers,
        /// sets pickupDate and returns the row count.
        /// </summary>
        private int findCustomerWithInvoiceNo()
        {
            int count = 0;
            try
            {
                string strQuery = "";
                SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The join keeps only invoices marked FinalVersion 'True', so earlier versions of
                // the same invoice number do not add rows.
                strQuery = "Select * From Customer inner join Invoice on Customer.ID =  Invoice.CustomerID and Invoice.InvoiceNo = @InvoiceNo and Invoice.FinalVersion='True'";

                if (strQuery != "")
                {
                    SqlCommand myCommand = new SqlCommand(strQuery, myConnection);
                    myCommand.CommandType = CommandType.Text;
                    // The raw text is passed as the invoice number, with no trimming or
                    // formatting.
                    myCommand.Parameters.AddWithValue("@InvoiceNo", txtDropSearch.Text);
                    SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    customers = new List<Model.CustomerSimply>();
                    // Reset to the 1900 sentinel before reading rows, so a date from an earlier
                    // search never carries over once the query has run.
                    pickupDate = new DateTime(1900, 1, 1);
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {

                        Model.CustomerSimply customer = new Model.CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString();
                        customers.Add(customer);
                        // A null PickupDate leaves the sentinel; with several rows the last
                        // non-null date read wins.
                        if (!DBNull.Value.Equals(ds.Tables[0].Rows[i]["PickupDate"]))
                            pickupDate = Convert.ToDateTime(ds.Tables[0].Rows[i]["PickupDate"]);
                    }
                    // do_EnterProcess accepts only a count of exactly 1 from this method.
                    count = ds.Tables[0].Rows.Count;
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
            }
            return count;
        }
        /// <summary>
        /// Splits the typed digits into phone parts by length, finds active customers with those
        /// parts, fills customers and returns the count.
        /// </summary>
        private int findCustomerWithPhoneNo()
        {
            int count = 0;
            try
            {
                string strQuery = "";
                SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                string phoneArea = "";
                string phoneMid = "";
                string phoneLast = "";

                // Five characters are taken as one leading character plus the last four digits,
                // e.g. ".1234" searches PhoneLast "1234".
                if (txtDropSearch.Text.Length == 5)
                {
                    phoneLast = txtDropSearch.Text.Substring(1, 4);
                    strQuery = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtDropSearch.Text.Length == 7)
                {
                    // Seven digits split as middle and last, e.g. "4567890" gives PhoneMid "456"
                    // and PhoneLast "7890"; the area code is not checked.
                    phoneLast = txtDropSearch.Text.Substring(3, 4);
                    phoneMid = txtDropSearch.Text.Substring(0, 3);
                    strQuery = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtDropSearch.Text.Length == 10)
                {
                    // Ten digits split as area, middle and last, e.g. "1234567890" gives "123",
                    // "456" and "7890".
                    phoneLast = txtDropSearch.Text.Substring(6, 4);
                    phoneMid = txtDropSearch.Text.Substring(3, 3);
                    phoneArea = txtDropSearch.Text.Substring(0, 3);
                    strQuery = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid) and ( PhoneArea = @PhoneArea) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }

                // Any other length leaves strQuery empty, so no query runs, customers is not
                // replaced and 0 is returned.
                if (strQuery != "")
                {
                    SqlCommand myCommand = new SqlCommand(strQuery, myConnection);
                    myCommand.CommandType = CommandType.Text;
                    // All three parameters are always added; a query that does not name one of
                    // them simply leaves it unused.
                    myCommand.Parameters.AddWithValue("@PhoneLast", phoneLast);
                    myCommand.Parameters.AddWithValue("@PhoneMid", phoneMid);
                    myCommand.Parameters.AddWithValue("@PhoneArea", phoneArea);
                    SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    customers = new List<Model.CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {

                        Model.CustomerSimply customer = new Model.CustomerSimply();
                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString();
                        customers.Add(customer);
                    }
                    count = ds.Tables[0].Rows.Count;
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show("R - PickupSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }
            return count;
        }

        /// <summary>
        /// Opens a drop-off when the message shows an invoice already picked up, and otherwise a
        /// pickup screen, both for GlobalValue.G_CustomerID.
        /// </summary>
        private void btnStayCustomer_Click(object sender, RoutedEventArgs e)
        {
            // The length test separates the "already been pickup" message, which is always over 20
            // characters, from an empty label.
            if (lblPickupMessage.Content.ToString().Length > 20)
            {
                Drop.DropOffRoyal dropOff = new Drop.DropOffRoyal(Convert.ToInt32(GlobalValue.G_CustomerID));
                GlobalModules.JumpToWindow(this, dropOff);
            }
            else
            {
                // PickupRoyalTwo here gets only the customer ID, without the extra details
                // do_EnterProcess passes.
                PickupRoyalTwo PickupRT = new PickupRoyalTwo(GlobalValue.G_CustomerID);
                GlobalModules.JumpToWindow(this, PickupRT);
            }
        }

        /// <summary>
        /// Opens a drop-off for the remembered customer after an already-picked-up message,
        /// otherwise the drop search screen.
        /// </summary>
        private void btnDrop_Click(object sender, RoutedEventArgs e)
        {
            // Same over-20-character test as btnStayCustomer_Click.
            if (lblPickupMessage.Content.ToString().Length > 20)
            {
                Drop.DropOffRoyal dropOff = new Drop.DropOffRoyal(Convert.ToInt32(GlobalValue.G_CustomerID));
                GlobalModules.JumpToWindow(this, dropOff);
            }
            else
            {
                // No customer is carried over when going to the drop search screen.
                GlobalModules.JumpToWindow<Drop.DropSearch>(this);
            }
        }

        private void txtDropSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Enter in the text box runs the same lookup as the search button.
        /// </summary>
        private void txtDropSearch_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyUp is used, so the lookup runs when Return is released.
                if (e.Key == Key.Return)
                {
                    do_EnterProcess();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R-DropSearch - txtDropSearch_KeyUp() : " + ex.Message.ToString());
                MessageBox.Show("R-DropSearch - txtDropSearch_KeyUp() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Opens a drop-off for Page_SameCustomerID when it holds an ID of 1 or more.
        /// </summary>
        private void btnSameCustomerDrop_Click(object sender, RoutedEventArgs e)
        {
            // IDs below 1 are treated as no customer.
            if (Page_SameCustomerID < 1)
                return;

            Drop.DropOffRoyal dropOff = new Drop.DropOffRoyal(Page_SameCustomerID);
            GlobalModules.JumpToWindow(this, dropOff);
        }

        private void txtDropSearch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int nLenth = txtDropSearch.Text.Length;
        }

        /// <summary>
        /// Worker-thread body: loads the newest invoice and invoice-item rows and reads one column
        /// from each row; exceptions are not caught here, so BackgroundWorker reports them in
        /// RunWorkerCompleted's Error.
        /// </summary>
        private void wakeHDD(object sender, DoWorkEventArgs e)
        {
            SqlConnection myConn = new SqlConnection(DBConnectionInfo.dbConnectionString);

            // Up to 2000 Invoice rows, newest id first.
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select top(2000) * From Invoice order by id desc", myConn) { CommandType = CommandType.Text });
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                String strA = ds.Tables[0].Rows[i]["CustomerID"].ToString();
            }

            // Up to 5000 InvoiceItem rows on the same connection object, again newest id first.
            adapter = new SqlDataAdapter(new SqlCommand("Select top(5000) * From InvoiceItem order by id desc", myConn) { CommandType = CommandType.Text });
            ds = new DataSet();
            adapter.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                String strA = ds.Tables[0].Rows[i]["ItemDescription"].ToString();
            }
            myConn.Close();
        }

        /// <summary>
        /// Opens a drop-off for GlobalValue.G_CustomerID; unlike btnSameCustomerDrop_Click, an ID
        /// of 0 is let through.
        /// </summary>
        private void btnPickupSameCustomer_Click(object sender, RoutedEventArgs e)
        {
            // Only negative IDs stop the navigation.
            if (GlobalValue.G_CustomerID < 0)
                return;

            Drop.DropOffRoyal dropOff = new Drop.DropOffRoyal(GlobalValue.G_CustomerID);
            GlobalModules.JumpToWindow(this, dropOff);
        }
    }
}
