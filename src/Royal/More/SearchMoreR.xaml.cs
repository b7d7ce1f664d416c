/*
 * Implements a customer search page for a touch screen: an on-screen keyboard edits a single text
 * box, and Enter (the button or the Return key) runs a lookup chosen by the text and by which
 * toggle button is checked. Numeric text is looked up as an invoice number or a phone number, and
 * other text as a first-name or last-name prefix. Each lookup queries the Customer table through
 * ADO.NET and refills the shared customers list and OneCustomer field, then returns the number of
 * rows found. do_EnterProcess reads those fields right after the call. One match opens HistoryR
 * for that customer, several open SearchedCustomerListMore, and none leaves the page unchanged.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using System.Data.SqlClient;
using MainModule.Model;
using MainModule.Common;
using System.Collections.Generic;

namespace MainModule.Royal.More
{
    public partial class SearchMoreR : UserControl
    {
        /// <summary>
        /// Rows from the latest name or phone lookup, in query order (last name, then first name);
        /// do_EnterProcess reads it right after the lookup returns and hands it to the list page
        /// when there are several matches.
        /// </summary>
        private List<CustomerSimply> customers;
        /// <summary>
        /// The last row built by the latest lookup, so when a lookup returns exactly one row it
        /// holds that row; the invoice and phone paths read the match from here rather than from
        /// customers.
        /// </summary>
        private CustomerSimply OneCustomer;

        public int Page_Origin { get; set; }

        public SearchMoreR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles every on-screen keyboard button, using the button's caption as the key name and
        /// editing txtSearch at its caret; captions not listed in the switch do nothing.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button makes this throw, and the catch below reports it.
                string sKey = (sender as Button).Content.ToString();

                switch (sKey)
                {
                    // Letters, digits and the four punctuation keys are inserted as typed; the '.'
                    // key is what lets a short phone search start with a dot.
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

                        // When the caret sits at position 0 the character is appended at the end
                        // instead of inserted at the front, so typing into a box whose caret was
                        // never moved builds the text left to right.
                        if (txtSearch.SelectionStart == 0)
                            txtSearch.Text = txtSearch.Text + sKey.ToUpper();
                        else
                            txtSearch.Text = txtSearch.Text.Insert(txtSearch.SelectionStart, sKey.ToUpper());
                        break;

                    // Clear removes the one character just after the caret, and does nothing when
                    // the caret is at position 0.
                    case "Clear":

                        if (txtSearch.SelectionStart == 0)
                            return;

                        txtSearch.Text = txtSearch.Text.Remove(txtSearch.SelectionStart, 1);
                        break;

                    // Backspace: removes the character before the caret, or the last character
                    // when the caret is at the start or the end, then puts the caret back where
                    // the removed character was.
                    case "<-":

                        int Selection;

                        // Example: "ABC" with the caret at 3 (or at 0) becomes "AB" with the caret
                        // at 2. An empty box has caret 0 equal to length 0, so it also enters this
                        // branch and is stopped by the length check below.
                        if ((txtSearch.SelectionStart == 0 && txtSearch.Text.Length > 0) || txtSearch.SelectionStart == txtSearch.Text.Length)
                        {
                            // Selection is worked out before the removal because it is the length
                            // the text will have afterwards.
                            Selection = 0;
                            if (txtSearch.Text.Length >= 1)
                                Selection = txtSearch.Text.Length - 1;
                            else
                                Selection = 0;

                            if (txtSearch.Text.Length <= 0) return;
                            txtSearch.Text = txtSearch.Text.Remove(txtSearch.Text.Length - 1);
                            txtSearch.SelectionStart = Selection;
                            txtSearch.Focus();
                            return;
                        }
                        else
                        {
                            // Middle-of-text case. Example: "ABCD" with the caret at 2 removes
                            // index 1 ('B'), giving "ACD" with the caret at 1.
                            if (txtSearch.Text.Length <= 0) return;

                            Selection = 0;

                            // The else arm is not reached here, because a caret at 0 was already
                            // handled by the first branch.
                            if (txtSearch.SelectionStart >= 1)
                                Selection = txtSearch.SelectionStart - 1;
                            else
                                Selection = 0;

                            txtSearch.Text = txtSearch.Text.Remove(txtSearch.SelectionStart - 1, 1);
                            txtSearch.SelectionStart = Selection;
                            txtSearch.Focus();
                        }
                        break;

                    // Space appends at the end when the caret is at 0 and inserts at the caret
                    // otherwise. An empty box gets no space, so search text can never start with
                    // one.
                    case "Space":
                        if (txtSearch.SelectionStart == 0 && txtSearch.Text.Length > 0)
                            txtSearch.Text = txtSearch.Text + " ";
                        else
                        {
                            if (txtSearch.Text.Length <= 0)
                                return;

                            txtSearch.Text = txtSearch.Text.Insert(txtSearch.SelectionStart, " ");
                        }

                        break;

                    // DEL removes the character after the caret and keeps the caret at the same
                    // index. It does nothing when the caret is already at the end or the box is
                    // empty.
                    case "DEL":

                        if (txtSearch.SelectionStart != txtSearch.Text.Length && txtSearch.Text.Length > 0)
                        {
                            // The index is saved first so the caret can be put back at the same
                            // place after Text is replaced.
                            int Index = txtSearch.SelectionStart;
                            txtSearch.Text = txtSearch.Text.Remove(txtSearch.SelectionStart, 1);
                            txtSearch.SelectionStart = Index;
                            txtSearch.Focus();
                        }

                        break;

                }
            }
            catch (Exception ex)
            {
                // Any failure while editing is written to the log file and also shown to the user;
                // the text box keeps whatever state it had reached.
                GlobalModules.writeMessageToFile("R - DropMain - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("R - DropMain - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A physical Return key runs the same search as the Enter button; other keys only edit the
        /// text normally.
        /// </summary>
        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    do_EnterProcess();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R-DropSearch - txtSearch_KeyUp() : " + ex.Message.ToString());
                MessageBox.Show("R-DropSearch - txtSearch_KeyUp() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Chooses the lookup from the text and the toggle buttons, then navigates with the result:
        /// one row opens HistoryR built from that customer's ID, name, phone, address and credit,
        /// and several rows open the list page.
        /// </summary>
        private void do_EnterProcess()
        {
            try
            {
                // Numeric text (as judged by GlobalModules.isNumeric with NumberStyles.Number, so
                // a leading '.' is allowed) goes to the invoice or phone lookups. Any other text
                // goes to the name lookups.
                if (GlobalModules.isNumeric(txtSearch.Text, NumberStyles.Number))
                {
                    // Invoice mode: the invoice lookup fills only OneCustomer, so the page opens
                    // only when exactly one row matches. Zero or several matches leave the page as
                    // it is.
                    if (btnInvoice.IsChecked == true)
                    {
                        if (findCustomerWithInvoiceNo() == 1)
                        {
                            // HistoryR is keyed by the customer's ID column, not CustomerID. The
                            // phone is shown as "(area) mid-last", e.g. "(212) 555-1234", and the
                            // address parts are joined with single spaces.
                            HistoryR History = new HistoryR(OneCustomer.ID);
                            History.CustomerName = OneCustomer.LastName + ", " + OneCustomer.FirstName;
                            History.CustomerPhoneNo = "(" + OneCustomer.PhoneArea + ") " + OneCustomer.PhoneMid + "-" + OneCustomer.PhoneLast;
                            History.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + " " + OneCustomer.State + " " + OneCustomer.Zipcode;
                            History.CustomerCredit = OneCustomer.Credit;
                            GlobalModules.JumpToWindow(this, History);
                        }
                    }
                    else if (btnFirstName.IsChecked == true)
                    {
                        // First-name mode also applies to numeric text and does a prefix match on
                        // FirstName.
                        int result = findCustomerWithFirstName();
                        if (result != 0)
                        {
                            if (result == 1)
                            {
                                HistoryR History = new HistoryR(customers[0].ID);
                                History.CustomerName = customers[0].LastName + ", " + customers[0].FirstName;
                                History.CustomerPhoneNo = "(" + customers[0].PhoneArea + ") " + customers[0].PhoneMid + "-" + customers[0].PhoneLast;
                                History.CustomerAddress = customers[0].Address + " " + customers[0].City + " " + customers[0].State + " " + customers[0].Zipcode;
                                History.CustomerCredit = customers[0].Credit;
                                GlobalModules.JumpToWindow(this, History);
                            }
                            else
                            {
                                // Several matches go to the list page, which receives the whole
                                // customers list from this lookup.
                                SearchedCustomerListMore customerList = new SearchedCustomerListMore();
                                customerList.Page_Origin = 1;
                                customerList.Customers = customers;
                                GlobalModules.JumpToWindow(this, customerList);
                            }
                        }
                    }
                    else
                    {
                        // Default mode decides between phone and invoice: exactly 10 characters,
                        // or text starting with '.', is a phone number, and anything else numeric
                        // is an invoice number. Examples: "2125551234" is a full phone number,
                        // ".5551234" is mid plus last, ".1234" is the last four digits, and
                        // "10452" is an invoice.
                        if(txtSearch.Text.Length == 10 || txtSearch.Text.Substring(0, 1) == ".")
                        {
                            // A dotted text of any other length, such as ".12", makes no query in
                            // findCustomerWithPhoneNo, returns 0 and leaves the page unchanged.
                            int result = findCustomerWithPhoneNo();
                            if (result != 0)
                            {
                                if (result == 1)       // 고객 프로화일 페지로 넘어간다.
                                {
                                    // The phone lookup also fills customers, but the single match
                                    // is read from OneCustomer, which for a one-row result is that
                                    // same row.
                                    HistoryR History = new HistoryR(OneCustomer.ID);
                                    History.CustomerName = OneCustomer.LastName + ", " + OneCustomer.FirstName;
                                    History.CustomerPhoneNo = "(" + OneCustomer.PhoneArea + ") " + OneCustomer.PhoneMid + "-" + OneCustomer.PhoneLast;
                                    History.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + " " + OneCustomer.State + " " + OneCustomer.Zipcode;
                                    History.CustomerCredit = OneCustomer.Credit;
                                    GlobalModules.JumpToWindow(this, History);
                                }
                                else
                                {
                                    SearchedCustomerListMore customerList = new SearchedCustomerListMore();
                                    customerList.Page_Origin = 1;
                                    customerList.Customers = customers;
                                    GlobalModules.JumpToWindow(this, customerList);
                                }
                            }
                            else
                                return;
                        }
                        else if(findCustomerWithInvoiceNo() == 1)
                        {
                            // Numeric text that does not look like a phone number falls back to
                            // the invoice lookup, again acting only on exactly one match.
                            HistoryR History = new HistoryR(OneCustomer.ID);
                            History.CustomerName = OneCustomer.LastName + ", " + OneCustomer.FirstName;
                            History.CustomerPhoneNo = "(" + OneCustomer.PhoneArea + ") " + OneCustomer.PhoneMid + "-" + OneCustomer.PhoneLast;
                            History.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + " " + OneCustomer.State + " " + OneCustomer.Zipcode;
                            History.CustomerCredit = OneCustomer.Credit;
                            GlobalModules.JumpToWindow(this, History);
                        }
                    }
                }
                else
                {
                    // Non-numeric text ignores the invoice toggle: unless first-name mode is
                    // checked, a last-name lookup runs even when btnInvoice is checked.
                    if (btnFirstName.IsChecked == true)
                    {
                        int result = findCustomerWithFirstName();
                        if (result != 0)
                        {
                            if (result == 1)
                            {
                                HistoryR History = new HistoryR(customers[0].ID);
                                History.CustomerName = customers[0].LastName + ", " + customers[0].FirstName;
                                History.CustomerPhoneNo = "(" + customers[0].PhoneArea + ") " + customers[0].PhoneMid + "-" + customers[0].PhoneLast;
                                History.CustomerAddress = customers[0].Address + " " + customers[0].City + " " + customers[0].State + " " + customers[0].Zipcode;
                                History.CustomerCredit = customers[0].Credit;
                                GlobalModules.JumpToWindow(this, History);
                            }
                            else
                            {
                                SearchedCustomerListMore customerList = new SearchedCustomerListMore();
                                customerList.Page_Origin = 1;
                                customerList.Customers = customers;
                                GlobalModules.JumpToWindow(this, customerList);
                            }
                        }
                    }
                    else
                    {
                        // Default for non-numeric text: a prefix match on LastName, e.g. "SMI"
                        // matches "SMITH" and "SMITHSON".
                        int result = findCustomerWithLastName();
                        if (result != 0)
                        {
                            if (result == 1)       // 고객 프로화일 페지로 넘어간다.
                            {
                                HistoryR History = new HistoryR(customers[0].ID);
                                History.CustomerName = customers[0].LastName + ", " + customers[0].FirstName;
                                History.CustomerPhoneNo = "(" + customers[0].PhoneArea + ") " + customers[0].PhoneMid + "-" + customers[0].PhoneLast;
                                History.CustomerAddress = customers[0].Address + " " + customers[0].City + " " + customers[0].State + " " + customers[0].Zipcode;
                                History.CustomerCredit = customers[0].Credit;
                                GlobalModules.JumpToWindow(this, History);
                            }
                            else
                            {
                                SearchedCustomerListMore customerList = new SearchedCustomerListMore();
                                customerList.Page_Origin = 1;
                                customerList.Customers = customers;
                                GlobalModules.JumpToWindow(this, customerList);
                            }
                        }
                        else
                            return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures during navigation are logged and shown; the user stays on the search
                // page.
                GlobalModules.writeMessageToFile("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
                MessageBox.Show("R-DropSearch - do_EnterProcess() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs an active-customer prefix search on LastName, rebuilds customers and OneCustomer
        /// from the rows, and returns the row count. It returns 0 when the query or the row mapping
        /// throws.
        /// </summary>
        private int findCustomerWithLastName()
        {
            int customerCount = 0;

            try
            {
                string sqlCommand = "";

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                    // The search text is passed as a parameter and '%' is appended in SQL, so this
                    // is a "starts with" match. Only rows with Active = 'True' are returned,
                    // ordered by last name and then first name.
                    sqlCommand = "Select * From Customer where ( LastName LIKE @Search + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (sqlCommand != "")
                {
                    SqlCommand command = new SqlCommand(sqlCommand, dbConnection) { CommandType = CommandType.Text };
                    command.Parameters.AddWithValue("@Search", txtSearch.Text);
                    SqlDataAdapter sqlAdpt = new SqlDataAdapter(command);

                    DataSet sqlData = new DataSet();
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed.
                    sqlAdpt.Fill(sqlData);

                    // A new list is made on every call, so results never pile up across searches.
                    customers = new List<CustomerSimply>();

                    // Convert.ToInt32 throws on a NULL in CustomerID, ID or BillingGroupID. That
                    // jumps to the catch, leaves customers only partly filled, and returns 0, so
                    // the caller treats the search as having no match.
                    for(int i = 0; i < sqlData.Tables[0].Rows.Count; i++)
                    {
                        OneCustomer = new CustomerSimply();
                        OneCustomer.CustomerID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["CustomerID"]);
                        OneCustomer.ID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["ID"]);
                        OneCustomer.PhoneArea = sqlData.Tables[0].Rows[i]["PhoneArea"].ToString();
                        OneCustomer.PhoneMid = sqlData.Tables[0].Rows[i]["PhoneMid"].ToString();
                        OneCustomer.PhoneLast = sqlData.Tables[0].Rows[i]["PhoneLast"].ToString();
                        OneCustomer.LastName = sqlData.Tables[0].Rows[i]["LastName"].ToString();
                        OneCustomer.FirstName = sqlData.Tables[0].Rows[i]["FirstName"].ToString();
                        OneCustomer.MemberID = sqlData.Tables[0].Rows[i]["MemberID"].ToString();
                        OneCustomer.Account = sqlData.Tables[0].Rows[i]["Account"].ToString();
                        OneCustomer.AccountBalance = sqlData.Tables[0].Rows[i]["AccountBalance"].ToString();
                        OneCustomer.GroupAccountID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["BillingGroupID"]);
                        OneCustomer.Credit = sqlData.Tables[0].Rows[i]["Credit"].ToString();
                        OneCustomer.YTD = sqlData.Tables[0].Rows[i]["YTD"].ToString();
                        OneCustomer.Address = sqlData.Tables[0].Rows[i]["Address"].ToString();
                        OneCustomer.City = sqlData.Tables[0].Rows[i]["City"].ToString();
                        OneCustomer.State = sqlData.Tables[0].Rows[i]["State"].ToString();
                        OneCustomer.Zipcode = sqlData.Tables[0].Rows[i]["Zipcode"].ToString();
                        OneCustomer.Delivery = sqlData.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(OneCustomer);
                    }
                    // The count comes from the table rows, so it equals customers.Count whenever
                    // the loop finished.
                    customerCount = sqlData.Tables[0].Rows.Count;
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                // The catch returns the initial 0, and do_EnterProcess treats that the same as
                // finding nothing.
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return customerCount;
        }

        /// <summary>
        /// Same as the last-name lookup but matches the FirstName prefix, with the same Active
        /// filter, ordering, mapping and 0-on-failure result.
        /// </summary>
        private int findCustomerWithFirstName()
        {
            int customerCount = 0;

            try
            {
                string sqlCommand = "";

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Results are still sorted by last name first, so a first-name search lists
                // matches alphabetically by surname.
                sqlCommand = "Select * From Customer where ( FirstName LIKE @Search + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (sqlCommand != "")
                {
                    SqlCommand command = new SqlCommand(sqlCommand, dbConnection) { CommandType = CommandType.Text };
                    command.Parameters.AddWithValue("@Search", txtSearch.Text);
                    SqlDataAdapter sqlAdpt = new SqlDataAdapter(command);

                    DataSet sqlData = new DataSet();
                    sqlAdpt.Fill(sqlData);

                    customers = new List<CustomerSimply>();

                    for (int i = 0; i < sqlData.Tables[0].Rows.Count; i++)
                    {
                        OneCustomer = new CustomerSimply();
                        OneCustomer.CustomerID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["CustomerID"]);
                        OneCustomer.ID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["ID"]);
                        OneCustomer.PhoneArea = sqlData.Tables[0].Rows[i]["PhoneArea"].ToString();
                        OneCustomer.PhoneMid = sqlData.Tables[0].Rows[i]["PhoneMid"].ToString();
                        OneCustomer.PhoneLast = sqlData.Tables[0].Rows[i]["PhoneLast"].ToString();
                        OneCustomer.LastName = sqlData.Tables[0].Rows[i]["LastName"].ToString();
                        OneCustomer.FirstName = sqlData.Tables[0].Rows[i]["FirstName"].ToString();
                        OneCustomer.MemberID = sqlData.Tables[0].Rows[i]["MemberID"].ToString();
                        OneCustomer.Account = sqlData.Tables[0].Rows[i]["Account"].ToString();
                        OneCustomer.AccountBalance = sqlData.Tables[0].Rows[i]["AccountBalance"].ToString();
                        OneCustomer.GroupAccountID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["BillingGroupID"]);
                        OneCustomer.Credit = sqlData.Tables[0].Rows[i]["Credit"].ToString();
                        OneCustomer.YTD = sqlData.Tables[0].Rows[i]["YTD"].ToString();
                        OneCustomer.Address = sqlData.Tables[0].Rows[i]["Address"].ToString();
                        OneCustomer.City = sqlData.Tables[0].Rows[i]["City"].ToString();
                        OneCustomer.State = sqlData.Tables[0].Rows[i]["State"].ToString();
                        OneCustomer.Zipcode = sqlData.Tables[0].Rows[i]["Zipcode"].ToString();
                        OneCustomer.Delivery = sqlData.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(OneCustomer);
                    }
                    customerCount = sqlData.Tables[0].Rows.Count;
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
            return customerCount;
        }

        /// <summary>
        /// Finds the customer who owns a given invoice number, using only invoice rows flagged
        /// FinalVersion = 'True'. It returns the number of joined rows, and do_EnterProcess acts
        /// only when that number is 1.
        /// </summary>
        private int findCustomerWithInvoiceNo()
        {
            int customerCount = 0;

            try
            {
                string sqlCommand = "";

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
             
                // The inner join keeps only customers with a matching invoice. Active is not
                // checked here, so an inactive customer's invoice is still found.
                sqlCommand = "Select * From Customer inner join Invoice on Customer.ID =  Invoice.CustomerID and Invoice.InvoiceNo = "
                    + "@InvoiceNo and Invoice.FinalVersion='True'"; 

                if (sqlCommand != "")
                {
                    SqlCommand command = new SqlCommand(sqlCommand, dbConnection) { CommandType = CommandType.Text };
                    // The raw text is bound as the invoice number, so a value that does not match
                    // the InvoiceNo column's type makes the query fail and return 0.
                    command.Parameters.AddWithValue("@InvoiceNo", txtSearch.Text);
                    SqlDataAdapter sqlAdpt = new SqlDataAdapter(command);

                    DataSet sqlData = new DataSet();
                    sqlAdpt.Fill(sqlData);

                    // customers is reset to empty here and stays empty, because the loop below
                    // only builds OneCustomer.
                    customers = new List<CustomerSimply>();

                    // Each row overwrites OneCustomer without being added to customers, so after
                    // several rows only the last one remains. Callers rely on OneCustomer when the
                    // count is 1.
                    for (int i = 0; i < sqlData.Tables[0].Rows.Count; i++)
                    {
                        OneCustomer = new CustomerSimply();
                        OneCustomer.CustomerID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["CustomerID"]);
                        OneCustomer.ID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["ID"]);
                        OneCustomer.PhoneArea = sqlData.Tables[0].Rows[i]["PhoneArea"].ToString();
                        OneCustomer.PhoneMid = sqlData.Tables[0].Rows[i]["PhoneMid"].ToString();
                        OneCustomer.PhoneLast = sqlData.Tables[0].Rows[i]["PhoneLast"].ToString();
                        OneCustomer.LastName = sqlData.Tables[0].Rows[i]["LastName"].ToString();
                        OneCustomer.FirstName = sqlData.Tables[0].Rows[i]["FirstName"].ToString();
                        OneCustomer.MemberID = sqlData.Tables[0].Rows[i]["MemberID"].ToString();
                        OneCustomer.Account = sqlData.Tables[0].Rows[i]["Account"].ToString();
                        OneCustomer.AccountBalance = sqlData.Tables[0].Rows[i]["AccountBalance"].ToString();
                        OneCustomer.GroupAccountID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["BillingGroupID"]);
                        OneCustomer.Credit = sqlData.Tables[0].Rows[i]["Credit"].ToString();
                        OneCustomer.YTD = sqlData.Tables[0].Rows[i]["YTD"].ToString();
                        OneCustomer.Address = sqlData.Tables[0].Rows[i]["Address"].ToString();
                        OneCustomer.City = sqlData.Tables[0].Rows[i]["City"].ToString();
                        OneCustomer.State = sqlData.Tables[0].Rows[i]["State"].ToString();
                        OneCustomer.Zipcode = sqlData.Tables[0].Rows[i]["Zipcode"].ToString();
                        OneCustomer.Delivery = sqlData.Tables[0].Rows[i]["Delivery"].ToString();
                    }
                    // A count above 1 (more than one final invoice row with this number) makes
                    // do_EnterProcess ignore the result.
                    customerCount = sqlData.Tables[0].Rows.Count;
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithInvoiceNo() : " + ex.Message.ToString());
            }
            return customerCount;
        }

        /// <summary>
        /// Splits the text into phone parts by its length and finds active customers matching those
        /// parts exactly. It fills customers and OneCustomer and returns the row count, or 0 when
        /// the length is not one it handles or the query fails.
        /// </summary>
        private int findCustomerWithPhoneNo()
        {
            int customerCount = 0;

            try
            {
                string sqlCommand = "";
                string phoneArea = "";
                string phoneMid = "";
                string phoneLast = "";

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Ten characters are area, mid and last with no dot. Example: "2125551234" gives
                // area "212", mid "555" and last "1234".
                if (txtSearch.Text.Length == 10)
                {
                    phoneLast = txtSearch.Text.Substring(6, 4);
                    phoneMid = txtSearch.Text.Substring(3, 3);
                    phoneArea = txtSearch.Text.Substring(0, 3);
                    sqlCommand = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid" +
                        ") and ( PhoneArea = @PhoneArea) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtSearch.Text.Length == 8)
                {
                    // Eight characters are taken as a leading '.' plus mid and last. Example:
                    // ".5551234" gives mid "555" and last "1234"; the area code is not used.
                    phoneMid = txtSearch.Text.Substring(1, 3);
                    phoneLast = txtSearch.Text.Substring(4, 4);
                    sqlCommand = "Select * From Customer where ( PhoneMid = @PhoneMid) and ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (txtSearch.Text.Length == 5)
                {
                    // Five characters are a '.' plus the last four digits. Example: ".1234"
                    // matches every active customer whose PhoneLast is "1234".
                    phoneLast = txtSearch.Text.Substring(1, 4);
                    sqlCommand = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }

                // sqlCommand stays empty for any other length, so no query runs and the method
                // returns 0.
                if (sqlCommand != "")
                {
                    SqlCommand command = new SqlCommand(sqlCommand, dbConnection) { CommandType = CommandType.Text };
                    // All three parameters are bound on every call. Parts the chosen query does
                    // not use stay as empty strings, and the query text refers only to the ones it
                    // needs.
                    command.Parameters.AddWithValue("@PhoneArea", phoneArea);
                    command.Parameters.AddWithValue("@PhoneMid", phoneMid);
                    command.Parameters.AddWithValue("@PhoneLast", phoneLast);
                    SqlDataAdapter sqlAdpt = new SqlDataAdapter(command);

                    DataSet sqlData = new DataSet();
                    sqlAdpt.Fill(sqlData);

                    customers = new List<CustomerSimply>();

                    for (int i = 0; i < sqlData.Tables[0].Rows.Count; i++)
                    {
                        OneCustomer = new CustomerSimply();
                        OneCustomer.CustomerID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["CustomerID"]);
                        OneCustomer.ID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["ID"]);
                        OneCustomer.PhoneArea = sqlData.Tables[0].Rows[i]["PhoneArea"].ToString();
                        OneCustomer.PhoneMid = sqlData.Tables[0].Rows[i]["PhoneMid"].ToString();
                        OneCustomer.PhoneLast = sqlData.Tables[0].Rows[i]["PhoneLast"].ToString();
                        OneCustomer.LastName = sqlData.Tables[0].Rows[i]["LastName"].ToString();
                        OneCustomer.FirstName = sqlData.Tables[0].Rows[i]["FirstName"].ToString();
                        OneCustomer.MemberID = sqlData.Tables[0].Rows[i]["MemberID"].ToString();
                        OneCustomer.Account = sqlData.Tables[0].Rows[i]["Account"].ToString();
                        OneCustomer.AccountBalance = sqlData.Tables[0].Rows[i]["AccountBalance"].ToString();
                        OneCustomer.GroupAccountID = Convert.ToInt32(sqlData.Tables[0].Rows[i]["BillingGroupID"]);
                        OneCustomer.Credit = sqlData.Tables[0].Rows[i]["Credit"].ToString();
                        OneCustomer.YTD = sqlData.Tables[0].Rows[i]["YTD"].ToString();
                        OneCustomer.Address = sqlData.Tables[0].Rows[i]["Address"].ToString();
                        OneCustomer.City = sqlData.Tables[0].Rows[i]["City"].ToString();
                        OneCustomer.State = sqlData.Tables[0].Rows[i]["State"].ToString();
                        OneCustomer.Zipcode = sqlData.Tables[0].Rows[i]["Zipcode"].ToString();
                        OneCustomer.Delivery = sqlData.Tables[0].Rows[i]["Delivery"].ToString();
                        customers.Add(OneCustomer);
                    }
                    customerCount = sqlData.Tables[0].Rows.Count;
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }
            return customerCount;
        }

        /// <summary>
        /// Same entry point as pressing Return in the text box.
        /// </summary>
        private void bEnter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                do_EnterProcess();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchMoreR - bEnter_Click : " + ex.Message.ToString());
                MessageBox.Show(" R - SearchMoreR - bEnter_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Empties the whole search box, unlike the Clear key, which removes one character.
        /// </summary>
        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            txtSearch.Text = "";
        }

        /// <summary>
        /// Leaves the search page and returns to the MoreRoyal page without running a search.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MoreRoyal>(this);
        }
    }
}
