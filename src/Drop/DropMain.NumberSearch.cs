/*
 * Looks up a customer by invoice number, by customer number or by card value, using three methods
 * that share one pattern and the same control state. Each method reads the search text from
 * txtSearchBox, runs a parameterized query through a SqlDataAdapter and rebuilds the shared
 * customers list with one CustomerSimply per returned row. It returns the row count. Exactly one
 * row fills the customer detail panel, sets CustomerID and the group-account id, and calls
 * getLastVisit, getStarchInfo and ShowbalanceInfo. More than one row switches to the customer list
 * and shows it from page index 0. Any exception is written to the log file, shown in a message
 * box, and leaves the return value at 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;


namespace MainModule.Drop
{
    public partial class DropMain : UserControl
    {
        /// <summary>
        /// Finds the customer who owns the final version of the invoice whose number is in
        /// txtSearchBox, and returns how many rows the query matched: 0 when nothing matched or an
        /// exception was caught, 1 after the detail panel has been filled, and more than 1 after
        /// the list view has been shown. Unlike the other two lookups, this query does not filter
        /// on Customer.Active.
        /// </summary>
        private int findCustomerWithInvoiceNo()
        {
            // Stays 0 unless the query and the whole row loop finish, so a caught exception makes
            // the method report no match.
            int retNo = 0;
            // Reset before searching so that only a matched group account (Account "2") leaves a
            // real billing group id here; every other outcome leaves -1.
            Page_GroupAccountID = -1;
            // Takes the CustomerID column of each row in turn, so after the loop it holds the last
            // row's value. That is row 0's value in the single-match case, where it is passed to
            // getLastVisit.
            int intCustomerID = -1;
            // Records the kind of search and its text in the shared settings before the query
            // runs, so they are stored even when the search finds nothing or fails.
            SettingInfo.intLastCustomerSerarchKind = 2;
            SettingInfo.strLastCustomer = txtSearchBox.Text;
            try
            {
                // Cleared before the query, so the pickup invoice grid is empty after every
                // search, including one that throws.
                gridPickupInvoices.Clear();
                SqlConnection con = new SqlConnection(connectionString);

                // The invoice number and the FinalVersion test sit in the ON clause of an inner
                // join, so they filter rows just as a WHERE clause would. A customer comes back
                // once per final invoice row carrying that number, so two such rows give a count
                // of 2 and the list view, even for one customer.
                SqlCommand cmd = new SqlCommand(
                    "Select Customer.* From Customer inner join Invoice on Invoice.InvoiceNo = @InvoiceNo and Customer.ID = Invoice.CustomerID and Invoice.FinalVersion = 'True'", con)
                { CommandType = CommandType.Text };
                // AddWithValue passes the raw text box string, so the server converts it to the
                // InvoiceNo column type. Text that cannot be converted raises an error that lands
                // in the catch block.
                cmd.Parameters.AddWithValue("@InvoiceNo", txtSearchBox.Text);
                SqlDataAdapter adap = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again when it finishes.
                // The result set is always read from Tables[0].
                adap.Fill(ds);
                // Replaced rather than appended to, so rows from an earlier search never stay in
                // the list that displaySearchedCustomerList pages through.
                customers = new List<CustomerSimply>();
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    CustomerSimply cstm = new CustomerSimply();
                    // Convert.ToInt32 and Convert.ToInt16 throw on a DBNull value. A NULL in
                    // CustomerID, ID, BillingGroupID or any discount column therefore stops the
                    // loop with the list partly built, and the method returns 0.
                    cstm.CustomerID = intCustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                    cstm.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                    cstm.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                    cstm.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                    cstm.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                    cstm.CellPhoneArea = ds.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                    cstm.CellPhoneMid = ds.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                    cstm.CellPhoneLast = ds.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                    cstm.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                    cstm.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                    cstm.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                    cstm.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                    cstm.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                    // The billing group is kept on every list entry, but the page-level
                    // Page_GroupAccountID is set further down only for a single group-account
                    // match.
                    cstm.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                    cstm.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                    cstm.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                    cstm.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                    cstm.City = ds.Tables[0].Rows[i]["City"].ToString();
                    cstm.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                    cstm.PopupNote = ds.Tables[0].Rows[i]["PopupNote"].ToString();
                    cstm.StarchInfo = ds.Tables[0].Rows[i]["StarchInfo"].ToString();
                    cstm.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";
                    cstm.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountDC"]);
                    cstm.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountLD"]);
                    cstm.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountAL"]);
                    cstm.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountPO"]);
                    cstm.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountOT"]);
                    cstm.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountShirt"]);
                    customers.Add(cstm);
                }

                // Fill has already closed the connection it opened, so this call finds it closed.
                // It is skipped when an exception jumps to the catch block.
                con.Close();
                // The count is taken after the loop, so it is only reported when every row
                // converted without error.
                retNo = ds.Tables[0].Rows.Count;
                // A single match goes straight to the detail panel and hides the list canvas.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    cvCustomerList.Visibility = Visibility.Hidden;
                    cvCustomerInfo.Visibility = Visibility.Visible;
                    // The customer number label is filled and made visible only when this option
                    // equals 1. Otherwise the label is left as it was.
                    if (Options.InvoiceOption2 == 1)
                    {
                        lblCustomerNo.Content = ds.Tables[0].Rows[0]["CustomerID"].ToString();
                        lblCustomerNo.Visibility = Visibility.Visible;
                    }
                    txtLastName.Text = ds.Tables[0].Rows[0]["LastName"].ToString();
                    txtFirstName.Text = ds.Tables[0].Rows[0]["FirstName"].ToString();
                    // Joins the three landline parts with single spaces and no further formatting.
                    // Parts that are all empty still produce two spaces.
                    txtPhoneNo.Text = ds.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneMid"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                    // Wraps the area code in parentheses and puts a hyphen before the last part.
                    // For example, "555", "123" and "4567" give "(555) 123-4567".
                    txtCellPhoneNo.Text = "(" + ds.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds.Tables[0].Rows[0]["CellPhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["CellPhoneLast"].ToString();
                    // Stored in a field rather than shown in a text box. The address, second
                    // address line, city, state and zip are joined with only ", " between city and
                    // state.
                    customerAddress = ds.Tables[0].Rows[0]["Address"].ToString() + ds.Tables[0].Rows[0]["Address2"].ToString() +
                                        ds.Tables[0].Rows[0]["City"].ToString() + ", " + ds.Tables[0].Rows[0]["State"].ToString() +
                                        ds.Tables[0].Rows[0]["Zipcode"].ToString();
                    // Formats with two decimals and the invariant culture, so 12.5 shows as
                    // "12.50" on any machine. A NULL YTD makes Convert.ToDecimal throw.
                    txtYTD.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                    txtAccountBalance.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);
                    // The visit lookup gets the CustomerID column value, whereas the CustomerID
                    // property set below takes the ID column, so the two helpers are keyed by
                    // different columns.
                    txtLastVisit.Text = getLastVisit(intCustomerID);
                    txtStarchInfo.Text = getStarchInfo(ds.Tables[0].Rows[0]["StarchInfo"].ToString());
                    txtCredit.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                    // The fixed punctuation "(", ") " and "-" adds four characters, so empty parts
                    // give "() -" (length 4), which is blanked. The three parts together need at
                    // least six characters for the number to stay.
                    if (txtCellPhoneNo.Text.ToString().Length < 10)
                    {
                        txtCellPhoneNo.Text = "";
                    }
                    // Collects each non-zero discount column in a fixed order (DC, LD, AL, PO, OT,
                    // Shirt) as a percentage, separated by spaces.
                    string discountInfo = "";
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]) > 0)
                    {
                        discountInfo = Convert.ToString(ds.Tables[0].Rows[0]["DiscountDC"]) + "%";
                    }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]) > 0)
                    {
                        discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountLD"]) + "%";
                    }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]) > 0)
                    {
                        discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountAL"]) + "%";
                    }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]) > 0)
                    {
                        discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountPO"]) + "%";
                    }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]) > 0)
                    {
                        discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountOT"]) + "%";
                    }
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                    {
                        discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                    }
                    // Trim removes the leading space that appears when the first discount is zero.
                    // For example, DC=0, LD=15, AL=5 builds " 15% 5%" and then shows "15% 5%".
                    // With no discounts the text box is emptied.
                    discountInfo = discountInfo.Trim();
                    txtDiscount.Text = discountInfo;
                    // The memo shows StrCom3 and PopupNote on separate lines. The newline is added
                    // even when both are empty.
                    txtMemo.Text = ds.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds.Tables[0].Rows[0]["PopupNote"].ToString();
                    // The single match's ID column becomes the current customer and is the id
                    // passed to ShowbalanceInfo below.
                    CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                    Page_CustomerInfo2 = ds.Tables[0].Rows[0]["StrCom3"].ToString();
                    // Account "1" marks the label with " A" and loads the balance. It does not
                    // touch Page_GroupAccountID, which stays at -1.
                    if (ds.Tables[0].Rows[0]["Account"].ToString() == "1")
                    {
                        lblCustomerInfo.Content = " A";
                        ShowbalanceInfo(CustomerID);

                    }
                    // Account "2" marks the label with " G" and also records the billing group id
                    // before the balance is loaded.
                    if (ds.Tables[0].Rows[0]["Account"].ToString() == "2")
                    {
                        lblCustomerInfo.Content = " G";
                        Page_GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);
                        ShowbalanceInfo(CustomerID);
                    }
                    // The delivery marker is appended to whatever account marker was just set. For
                    // example, a group account with Delivery "True" shows " G D".
                    if (ds.Tables[0].Rows[0]["Delivery"].ToString() == "True")
                    {
                        lblCustomerInfo.Content = lblCustomerInfo.Content + " D";
                    }
                    // Shows the lowercase customerID member, not the CustomerID property assigned
                    // above from the ID column.
                    lblCustomerID.Content = customerID.ToString();

                }
                else if (ds.Tables[0].Rows.Count > 1)
                {
                    // Several matches show the list canvas instead of the details and start the
                    // list at page index 0.
                    cvCustomerList.Visibility = Visibility.Visible;
                    cvCustomerInfo.Visibility = Visibility.Hidden;
                    Page_CurrentCustomersPageIndex = 0;
                    displaySearchedCustomerList(Page_CurrentCustomersPageIndex);
                }
                else
                {
                    // With no match, customerID is set to -1 and the panels are left as they were.
                    customerID = -1;
                }

            }
            catch (Exception ex)
            {
                // The message text is the same in all three lookups, so the log and the dialog do
                // not show which lookup failed.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());

            }
            // Returns the row count, or 0 on failure, so the caller can tell none, one and many
            // apart.
            return retNo;
        }
        /// <summary>
        /// Looks up an active customer whose CustomerID equals the search text with its first
        /// character removed, then fills the detail panel or the list the same way as the invoice
        /// search. It does not record the search in SettingInfo, and it does not reset customerID
        /// when nothing matches.
        /// </summary>
        private int findCustomerWithCustomerID()
        {
            // Stays 0 when nothing matches or an exception is caught, because it is only set after
            // the row loop completes.
            int retNo = 0;
            Page_GroupAccountID = -1;
            int intCustomerID = -1;

            try
            {
                gridPickupInvoices.Clear();
                string SQL;

                SqlConnection con = new SqlConnection(connectionString);
                // Restricted to customers whose Active column is 'True', so an inactive customer
                // with a matching number returns 0 rows.
                SQL = "Select * From Customer where ( CustomerID = @CustomerID) and ( Active = 'True' ) ;";

                if (SQL != "")
                {
                    SqlCommand cmd = new SqlCommand(
                       SQL, con)
                    { CommandType = CommandType.Text };
                    // Substring(1) drops the first character, so "x105" is searched as "105".
                    // Empty search text makes Substring throw ArgumentOutOfRangeException, which
                    // the catch block reports.
                    cmd.Parameters.AddWithValue("@CustomerID", txtSearchBox.Text.Substring(1));
                    SqlDataAdapter adap = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Fill opens and closes the connection itself. A value the server cannot
                    // convert to the CustomerID column type raises an error that the catch block
                    // handles.
                    adap.Fill(ds);
                    customers = new List<CustomerSimply>();
                    // Builds the shared customers list from every row. Any NULL in a column read
                    // with Convert.ToInt32 or Convert.ToInt16 throws and ends the lookup with a
                    // return value of 0.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply cstm = new CustomerSimply();
                        cstm.CustomerID = intCustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        cstm.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        cstm.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        cstm.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        cstm.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        cstm.CellPhoneArea = ds.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                        cstm.CellPhoneMid = ds.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                        cstm.CellPhoneLast = ds.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                        cstm.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        cstm.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        cstm.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        cstm.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        cstm.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        cstm.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        cstm.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        cstm.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        cstm.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        cstm.City = ds.Tables[0].Rows[i]["City"].ToString();
                        cstm.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        cstm.PopupNote = ds.Tables[0].Rows[i]["PopupNote"].ToString();
                        cstm.StarchInfo = ds.Tables[0].Rows[i]["StarchInfo"].ToString();
                        cstm.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";
                        cstm.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountDC"]);
                        cstm.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountLD"]);
                        cstm.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountAL"]);
                        cstm.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountPO"]);
                        cstm.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountOT"]);
                        cstm.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountShirt"]);
                        customers.Add(cstm);
                    }


                    // Reached only when every row converted, so the count reflects a fully built
                    // list.
                    retNo = ds.Tables[0].Rows.Count;
                    // One match fills the detail panel with the same fields, formatting and flags
                    // as the invoice search.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        cvCustomerList.Visibility = Visibility.Hidden;
                        cvCustomerInfo.Visibility = Visibility.Visible;
                        if (Options.InvoiceOption2 == 1)
                        {
                            lblCustomerNo.Content = ds.Tables[0].Rows[0]["CustomerID"].ToString();
                            lblCustomerNo.Visibility = Visibility.Visible;
                        }
                        txtLastName.Text = ds.Tables[0].Rows[0]["LastName"].ToString();
                        txtFirstName.Text = ds.Tables[0].Rows[0]["FirstName"].ToString();
                        txtPhoneNo.Text = ds.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneMid"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                        txtCellPhoneNo.Text = "(" + ds.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds.Tables[0].Rows[0]["CellPhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["CellPhoneLast"].ToString();
                        customerAddress = ds.Tables[0].Rows[0]["Address"].ToString() + ds.Tables[0].Rows[0]["Address2"].ToString() +
                                        ds.Tables[0].Rows[0]["City"].ToString() + ", " + ds.Tables[0].Rows[0]["State"].ToString() +
                                        ds.Tables[0].Rows[0]["Zipcode"].ToString();
                        txtYTD.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                        txtAccountBalance.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);

                        // intCustomerID holds the single row's CustomerID column here and keys the
                        // last-visit lookup.
                        txtLastVisit.Text = getLastVisit(intCustomerID);
                        txtStarchInfo.Text = getStarchInfo(ds.Tables[0].Rows[0]["StarchInfo"].ToString());
                        txtCredit.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Blanks the cell number when its area, middle and last parts together
                        // have fewer than six characters, because the added punctuation supplies
                        // the other four.
                        if (txtCellPhoneNo.Text.ToString().Length < 10)
                        {
                            txtCellPhoneNo.Text = "";
                        }
                        // The non-zero discounts are joined in DC, LD, AL, PO, OT, Shirt order,
                        // and the leading space is trimmed, as in the invoice search.
                        string discountInfo = "";
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]) > 0)
                        {
                            discountInfo = Convert.ToString(ds.Tables[0].Rows[0]["DiscountDC"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountLD"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountAL"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountPO"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountOT"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                        }
                        discountInfo = discountInfo.Trim();
                        txtDiscount.Text = discountInfo;
                        txtMemo.Text = ds.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds.Tables[0].Rows[0]["PopupNote"].ToString();
                        // The ID column becomes the current customer passed to ShowbalanceInfo,
                        // separate from the CustomerID column used for the search.
                        CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                        Page_CustomerInfo2 = ds.Tables[0].Rows[0]["StrCom3"].ToString();
                        if (ds.Tables[0].Rows[0]["Account"].ToString() == "1")
                        {
                            lblCustomerInfo.Content = " A";
                            ShowbalanceInfo(CustomerID);

                        }
                        // Only Account "2" sets Page_GroupAccountID. Every other value leaves the
                        // -1 assigned at the start.
                        if (ds.Tables[0].Rows[0]["Account"].ToString() == "2")
                        {
                            lblCustomerInfo.Content = " G";
                            Page_GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);
                            ShowbalanceInfo(CustomerID);
                        }
                        if (ds.Tables[0].Rows[0]["Delivery"].ToString() == "True")
                        {
                            lblCustomerInfo.Content = lblCustomerInfo.Content + " D";
                        }

                        // Displays the lowercase customerID member, which this method does not
                        // assign.
                        lblCustomerID.Content = customerID.ToString();

                    }
                    else if (ds.Tables[0].Rows.Count > 1)
                    {
                        // Several matches open the list at page index 0 and also hide the
                        // on-screen keyboard grid, which the invoice search does not do.
                        cvCustomerList.Visibility = Visibility.Visible;
                        cvCustomerInfo.Visibility = Visibility.Hidden;
                        Page_CurrentCustomersPageIndex = 0;
                        displaySearchedCustomerList(Page_CurrentCustomersPageIndex);
                        // The keyboard grid is hidden only on the list path. The single-match and
                        // no-match paths leave it as it was.
                        grdKeyboard.Visibility = Visibility.Hidden;
                    }

                }
                // Runs only when no exception occurred. Fill has already returned the connection
                // to the closed state.
                con.Close();
            }
            catch (Exception ex)
            {
                // Same message text as the other lookups. After logging and showing it, the method
                // returns 0.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }
            // Zero, one or many rows, matching the branch taken above.
            return retNo;
        }

        /// <summary>
        /// Looks up active customers whose CustCard column equals the search text exactly, then
        /// fills the detail panel or the paged list in the same way as the customer-number search,
        /// including hiding the keyboard when several rows match.
        /// </summary>
        private int findCustomerWithCustCard()
        {
            int retNo = 0;
            Page_GroupAccountID = -1;
            int intCustomerID = -1;

            try
            {
                gridPickupInvoices.Clear();
                string SQL;

                SqlConnection con = new SqlConnection(connectionString);
                // Only rows whose Active column is 'True' qualify, so a card that belongs only to
                // an inactive customer returns 0.
                SQL = "Select * From Customer where ( CustCard = @CustCard) and ( Active = 'True' ) ;";

                if (SQL != "")
                {
                    SqlCommand cmd = new SqlCommand(
                       SQL, con)
                    { CommandType = CommandType.Text };
                    // Unlike the customer-number search, the whole text box value is passed, with
                    // no characters removed.
                    cmd.Parameters.AddWithValue("@CustCard", txtSearchBox.Text);
                    SqlDataAdapter adap = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adap.Fill(ds);
                    customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply cstm = new CustomerSimply();
                        // Each row adds one list entry. When one card value matches several active
                        // customers, all of them are listed and the list path is taken.
                        cstm.CustomerID = intCustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        cstm.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        cstm.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        cstm.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        cstm.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        cstm.CellPhoneArea = ds.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                        cstm.CellPhoneMid = ds.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                        cstm.CellPhoneLast = ds.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                        cstm.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        cstm.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        cstm.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        cstm.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        cstm.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        cstm.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        cstm.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        cstm.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        cstm.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        cstm.City = ds.Tables[0].Rows[i]["City"].ToString();
                        cstm.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        cstm.PopupNote = ds.Tables[0].Rows[i]["PopupNote"].ToString();
                        cstm.StarchInfo = ds.Tables[0].Rows[i]["StarchInfo"].ToString();
                        cstm.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";
                        cstm.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountDC"]);
                        cstm.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountLD"]);
                        cstm.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountAL"]);
                        cstm.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountPO"]);
                        cstm.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountOT"]);
                        cstm.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountShirt"]);
                        customers.Add(cstm);
                    }


                    // Recorded only after the loop finishes, so a conversion error returns 0
                    // instead of a partial count.
                    retNo = ds.Tables[0].Rows.Count;
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        cvCustomerList.Visibility = Visibility.Hidden;
                        cvCustomerInfo.Visibility = Visibility.Visible;
                        if (Options.InvoiceOption2 == 1)
                        {
                            lblCustomerNo.Content = ds.Tables[0].Rows[0]["CustomerID"].ToString();
                            lblCustomerNo.Visibility = Visibility.Visible;
                        }
                        txtLastName.Text = ds.Tables[0].Rows[0]["LastName"].ToString();
                        txtFirstName.Text = ds.Tables[0].Rows[0]["FirstName"].ToString();
                        txtPhoneNo.Text = ds.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneMid"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                        txtCellPhoneNo.Text = "(" + ds.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds.Tables[0].Rows[0]["CellPhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["CellPhoneLast"].ToString();
                        customerAddress = ds.Tables[0].Rows[0]["Address"].ToString() + ds.Tables[0].Rows[0]["Address2"].ToString() +
                                        ds.Tables[0].Rows[0]["City"].ToString() + ", " + ds.Tables[0].Rows[0]["State"].ToString() +
                                        ds.Tables[0].Rows[0]["Zipcode"].ToString();
                        txtYTD.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                        txtAccountBalance.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);

                        // Keyed by the CustomerID column of the single matched row, not by the ID
                        // column assigned to CustomerID below.
                        txtLastVisit.Text = getLastVisit(intCustomerID);
                        txtStarchInfo.Text = getStarchInfo(ds.Tables[0].Rows[0]["StarchInfo"].ToString());
                        txtCredit.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Blanks the cell number when the formatted text is shorter than 10
                        // characters, that is, fewer than six characters across the three parts.
                        if (txtCellPhoneNo.Text.ToString().Length < 10)
                        {
                            txtCellPhoneNo.Text = "";
                        }
                        // For example, DC=10, PO=20 and Shirt=5 with the rest zero builds and
                        // shows "10% 20% 5%".
                        string discountInfo = "";
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]) > 0)
                        {
                            discountInfo = Convert.ToString(ds.Tables[0].Rows[0]["DiscountDC"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountLD"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountAL"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountPO"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountOT"]) + "%";
                        }
                        if (Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                        {
                            discountInfo = discountInfo + " " + Convert.ToString(ds.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                        }
                        discountInfo = discountInfo.Trim();
                        txtDiscount.Text = discountInfo;
                        txtMemo.Text = ds.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds.Tables[0].Rows[0]["PopupNote"].ToString();
                        // The matched row's ID column becomes the current customer used for the
                        // balance lookup.
                        CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                        Page_CustomerInfo2 = ds.Tables[0].Rows[0]["StrCom3"].ToString();
                        if (ds.Tables[0].Rows[0]["Account"].ToString() == "1")
                        {
                            lblCustomerInfo.Content = " A";
                            ShowbalanceInfo(CustomerID);

                        }
                        // A group account records its billing group id before the balance is
                        // loaded. An account "1" customer leaves Page_GroupAccountID at -1.
                        if (ds.Tables[0].Rows[0]["Account"].ToString() == "2")
                        {
                            lblCustomerInfo.Content = " G";
                            Page_GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);
                            ShowbalanceInfo(CustomerID);
                        }
                        if (ds.Tables[0].Rows[0]["Delivery"].ToString() == "True")
                        {
                            lblCustomerInfo.Content = lblCustomerInfo.Content + " D";
                        }

                        // Shows the lowercase customerID member, which this method leaves
                        // unchanged.
                        lblCustomerID.Content = customerID.ToString();

                    }
                    else if (ds.Tables[0].Rows.Count > 1)
                    {
                        cvCustomerList.Visibility = Visibility.Visible;
                        cvCustomerInfo.Visibility = Visibility.Hidden;
                        Page_CurrentCustomersPageIndex = 0;
                        displaySearchedCustomerList(Page_CurrentCustomersPageIndex);
                        // Hides the keyboard grid once the multi-match list is on screen.
                        grdKeyboard.Visibility = Visibility.Hidden;
                    }

                }
                // Skipped on exceptions. Fill has already closed the connection either way.
                con.Close();
            }
            catch (Exception ex)
            {
                // Logged and shown with the same text as the other two lookups, and the method
                // then returns 0.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }
            // Returns the number of active customers with this card, or 0 when the lookup failed.
            return retNo;
        }
    }


}
