/*
 * Looks up active customers in the Customer table by last-name prefix, first-name prefix or
 * phone-number digits typed into the search box, always through a parameterized SQL query. Each
 * search first clears the pickup-invoice grid and records its kind and text in SettingInfo, then
 * rebuilds the shared customers list from every returned row. When exactly one row comes back, the
 * detail canvas is filled straight from that row, and CustomerID, Page_GroupAccountID and
 * Page_CustomerInfo2 are set for the rest of the page to use. When several come back, the list
 * canvas is shown and displaySearchedCustomerList is called with the page index reset to 0. Each
 * method returns the number of rows found, which stays 0 if the query throws or, for phone search,
 * is never run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Model;
using System.Globalization;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropMain.xaml
    /// </summary>
    public partial class DropMain : UserControl
    {
        #region BuildCustomers

        /// <summary>
        /// Searches active customers whose LastName starts with the search box text and returns how
        /// many matched. One match fills the detail fields, two or more switch to the paged list,
        /// and zero leaves both canvases as they were. Either way the on-screen keyboard is hidden
        /// if no exception occurs.
        /// </summary>
        private int findCustomerWithLastName()
        {
            int returnValues = 0;
            // Cleared up front so that only a group-account match (Account "2") below leaves a
            // billing group id in place; every other outcome leaves -1.
            Page_GroupAccountID = -1;

            // The loop below overwrites this on every row, so after it finishes the variable holds
            // the CustomerID column of the last row; in the single-match branch that is the one
            // customer found.
            int customerID = -1;
            string strSearch = txtSearchBox.Text.ToString();

            // Search kind 3 is stored together with the raw text before the query runs, so the
            // setting is updated even when the query later fails.
            SettingInfo.intLastCustomerSerarchKind = 3;
            SettingInfo.strLastCustomer = txtSearchBox.Text;

            try
            {
                // Clears previously shown pickup invoices before any database work, so a failed or
                // empty search still leaves the grid empty.
                gridPickupInvoices.Clear();

                SqlConnection conn1 = new SqlConnection(connectionString);
                // The LIKE pattern is the parameter followed by '%', giving a prefix match: "Sm"
                // matches "Smith" and "Smythe". An empty search box matches every active customer,
                // and any % or _ the user types acts as a LIKE wildcard.
                SqlCommand comm1 = new SqlCommand("Select * From Customer where ( LastName LIKE @search + '%') and ( Active = 'True' ) order by LastName Asc, FirstName Asc;", conn1);
                comm1.CommandType = CommandType.Text;
                comm1.Parameters.AddWithValue("@search", strSearch);

                SqlDataAdapter adapt1 = new SqlDataAdapter(comm1);

                DataSet ds1 = new DataSet();
                // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
                // again afterwards, so no explicit Open call is needed before this line.
                adapt1.Fill(ds1);
                // The shared list is replaced rather than appended to, so after this point it
                // holds only this search's rows. The list path reads it when more than one row
                // matches.
                customers = new List<CustomerSimply>();

                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    CustomerSimply customer = new CustomerSimply();

                    // Two different columns are read here: CustomerID goes to both the entry and
                    // the local variable, while the ID column read next is what later becomes the
                    // page-level CustomerID.
                    customer.CustomerID = customerID = Convert.ToInt32(ds1.Tables[0].Rows[i]["CustomerID"]);
                    customer.ID = Convert.ToInt32(ds1.Tables[0].Rows[i]["ID"]);
                    customer.PhoneArea = ds1.Tables[0].Rows[i]["PhoneArea"].ToString();
                    customer.PhoneMid = ds1.Tables[0].Rows[i]["PhoneMid"].ToString();
                    customer.PhoneLast = ds1.Tables[0].Rows[i]["PhoneLast"].ToString();
                    customer.CellPhoneArea = ds1.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                    customer.CellPhoneMid = ds1.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                    customer.CellPhoneLast = ds1.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                    customer.LastName = ds1.Tables[0].Rows[i]["LastName"].ToString();
                    customer.FirstName = ds1.Tables[0].Rows[i]["FirstName"].ToString();
                    customer.MemberID = ds1.Tables[0].Rows[i]["MemberID"].ToString();
                    customer.Account = ds1.Tables[0].Rows[i]["Account"].ToString();
                    customer.AccountBalance = ds1.Tables[0].Rows[i]["AccountBalance"].ToString();
                    // Convert.ToInt32 and Convert.ToInt16 throw on a DBNull column value. A null
                    // BillingGroupID or discount in any row therefore aborts the whole search in
                    // the catch below, with the count still 0.
                    customer.GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[i]["BillingGroupID"]);
                    customer.Credit = ds1.Tables[0].Rows[i]["Credit"].ToString();
                    customer.YTD = ds1.Tables[0].Rows[i]["YTD"].ToString();
                    customer.Address = ds1.Tables[0].Rows[i]["Address"].ToString();
                    customer.City = ds1.Tables[0].Rows[i]["City"].ToString();
                    customer.Delivery = ds1.Tables[0].Rows[i]["Delivery"].ToString();
                    customer.LastVisit = ds1.Tables[0].Rows[i]["LastVisit"].ToString();
                    customer.StarchInfo = ds1.Tables[0].Rows[i]["StarchInfo"].ToString();
                    customer.PopupNote = ds1.Tables[0].Rows[i]["PopupNote"].ToString();
                    customer.StrCom3 = ds1.Tables[0].Rows[i]["StrCom3"].ToString() ?? "" ;
                    customer.DiscountDC = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountShirt"]);

                    customers.Add(customer);
                }
                conn1.Close();

                // The return value is taken only after every row has converted successfully.
                returnValues = ds1.Tables[0].Rows.Count;

                // A single match skips the list entirely and loads that customer's details into
                // the info canvas.
                if (ds1.Tables[0].Rows.Count == 1)
                {
                    cvCustomerList.Visibility = Visibility.Hidden;
                    cvCustomerInfo.Visibility = Visibility.Visible;

                    // The shop-assigned CustomerID column is shown in its own label only when
                    // InvoiceOption2 is 1.
                    if (Options.InvoiceOption2 == 1)
                    {
                        lblCustomerNo.Content = ds1.Tables[0].Rows[0]["CustomerID"].ToString();
                    }

                    txtLastName.Text = ds1.Tables[0].Rows[0]["LastName"].ToString();
                    txtFirstName.Text = ds1.Tables[0].Rows[0]["FirstName"].ToString();
                    // The parts are joined without separators except before State. For example,
                    // Address "1 Main St", empty Address2, City "Town", State "ST" and Zipcode
                    // "12345" give "1 Main StTown, ST12345".
                    customerAddress = ds1.Tables[0].Rows[0]["Address"].ToString() + ds1.Tables[0].Rows[0]["Address2"].ToString() + ds1.Tables[0].Rows[0]["City"].ToString() +
                                        ", " + ds1.Tables[0].Rows[0]["State"].ToString() + ds1.Tables[0].Rows[0]["Zipcode"].ToString();

                    txtPhoneNo.Text = ds1.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds1.Tables[0].Rows[0]["PhoneMid"].ToString() +
                                       " " + ds1.Tables[0].Rows[0]["PhoneLast"].ToString();
                    // The punctuation adds four characters, so empty cell columns yield "() -". A
                    // full number such as "(123) 456-7890" is 14 characters long.
                    txtCellPhoneNo.Text = "(" + ds1.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds1.Tables[0].Rows[0]["CellPhoneMid"].ToString() +
                                        "-" + ds1.Tables[0].Rows[0]["CellPhoneLast"].ToString();

                    // Money columns are formatted with two decimals and invariant culture, so 12.5
                    // shows as "12.50" whatever the machine locale. A DBNull here throws into the
                    // catch.
                    txtYTD.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                    txtAccountBalance.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);
                    // This passes the local customerID, which holds the CustomerID column of the
                    // only row, not the ID column used for the page-level CustomerID.
                    txtLastVisit.Text = getLastVisit(customerID) ;
                    txtStarchInfo.Text = getStarchInfo(ds1.Tables[0].Rows[0]["StarchInfo"].ToString()) ;
                    txtCredit.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);

                    // The four formatting characters count toward the length, so fewer than six
                    // digits in total blanks the field. An empty number "() -" is length 4 and is
                    // cleared.
                    if (txtCellPhoneNo.Text.ToString().Length < 10)
                    {
                        txtCellPhoneNo.Text = "";
                    }

                    // Builds a space-separated list of every non-zero discount, in the order DC,
                    // LD, AL, PO, OT, Shirt. For example, DC 10, Shirt 5 and the rest 0 give "10%
                    // 5%".
                    String strDiscount = "";
                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountDC"]) > 0)
                    {
                        strDiscount = Convert.ToString(ds1.Tables[0].Rows[0]["DiscountDC"]) + "%";
                    }

                    // When DC is 0, this step leaves a leading space (" 15%"), which the Trim
                    // after the last discount removes.
                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountLD"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountLD"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountAL"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountAL"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountPO"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountPO"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountOT"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountOT"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                    }

                    // Removes the leading space that appears whenever the first non-zero discount
                    // is not DC. If all six are zero, the field ends up empty.
                    strDiscount = strDiscount.Trim();
                   
                    txtDiscount.Text = strDiscount;

                    // The memo shows StrCom3 and PopupNote on separate lines. If both are empty it
                    // still contains the newline.
                    txtMemo.Text = ds1.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds1.Tables[0].Rows[0]["PopupNote"].ToString();

                    // The page-level CustomerID comes from the ID column. ShowbalanceInfo below is
                    // passed this value, so it must be set first.
                    CustomerID = Convert.ToInt32(ds1.Tables[0].Rows[0]["ID"]);

                    // StrCom3 is kept in Page_CustomerInfo2 for use beyond this method, in
                    // addition to showing it in the memo.
                    Page_CustomerInfo2 = ds1.Tables[0].Rows[0]["StrCom3"].ToString() ?? "";

                    // Account "1" marks the label " A" and shows balance info. Account "2" below
                    // marks " G", also records BillingGroupID as the group account, and shows
                    // balance info too. Any other value leaves the label untouched by these two
                    // checks.
                    if (ds1.Tables[0].Rows[0]["Account"].ToString() == "1")
                    {
                        lblCustomerInfo.Content = " A";
                        ShowbalanceInfo(CustomerID);
                    }
                    if (ds1.Tables[0].Rows[0]["Account"].ToString() == "2")
                    {
                        lblCustomerInfo.Content = " G";
                        Page_GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[0]["BillingGroupID"]);
                        ShowbalanceInfo(CustomerID);
                    }

                    // Delivery is compared as the string "True". " D" is appended to the label's
                    // current content, so a group delivery customer reads " G D". The ?. guards a
                    // null Content.
                    if (ds1.Tables[0].Rows[0]["Delivery"].ToString() == "True")
                    {
                        lblCustomerInfo.Content = lblCustomerInfo.Content?.ToString() + " D";
                    }

                    // This reads the class field customerID, which is not the local variable of
                    // the same name declared in this method.
                    lblCustomerID.Content = this.customerID.ToString();
                }
                else if (ds1.Tables[0].Rows.Count > 1)
                {
                    // With two or more matches the list canvas replaces the detail canvas. Paging
                    // restarts at index 0 before displaySearchedCustomerList is called with it.
                    cvCustomerList.Visibility = Visibility.Visible;
                    cvCustomerInfo.Visibility = Visibility.Hidden;
                    Page_CurrentCustomersPageIndex = 0;

                    displaySearchedCustomerList(Page_CurrentCustomersPageIndex);

                }

                // The on-screen keyboard is hidden after any search that completes without an
                // exception, including one with zero matches.
                grdKeyboard.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure, including connection errors and DBNull conversions, is written to
                // the log file and shown in a message box. The method then returns whatever count
                // was set before the exception.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithLastName() : " + ex.Message.ToString());
            }

            return returnValues;
        }

        /// <summary>
        /// Same flow as the last-name search, but it matches a FirstName prefix and records search
        /// kind 4. Results are ordered by FirstName alone, so customers with the same first name
        /// have no guaranteed order among themselves.
        /// </summary>
        private int findCustomerWithFirstName()
        {
            int returnValues = 0;
            Page_GroupAccountID = -1;

            int customerID = -1;

            // Kind 4 distinguishes a first-name search from the last-name (3) and phone (1)
            // searches in the stored setting.
            SettingInfo.intLastCustomerSerarchKind = 4;
            SettingInfo.strLastCustomer = txtSearchBox.Text;

            try
            {
                gridPickupInvoices.Clear();
               
                SqlConnection conn1 = new SqlConnection(connectionString);
                string strSearch = txtSearchBox.Text.ToString();

                // Prefix match on FirstName: "Jo" matches "John" and "Joan". An empty box returns
                // every active customer sorted by first name.
                SqlCommand comm1 = new SqlCommand("Select * From Customer where ( FirstName LIKE @search + '%') and ( Active = 'True' ) order by FirstName;", conn1);
                comm1.CommandType = CommandType.Text;
                comm1.Parameters.AddWithValue("@search", strSearch);

               
                SqlDataAdapter adapt1 = new SqlDataAdapter(comm1);

                DataSet ds1 = new DataSet();
                // Fill opens and closes the connection on its own. The Close call after the loop
                // leaves it closed in the normal path.
                adapt1.Fill(ds1);
                customers = new List<CustomerSimply>();

                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    CustomerSimply customer = new CustomerSimply();

                    // After the loop this local holds the last row's CustomerID column. It is
                    // passed to getLastVisit only in the single-match branch, where there is just
                    // one row.
                    customer.CustomerID = customerID = Convert.ToInt32(ds1.Tables[0].Rows[i]["CustomerID"]);
                    customer.ID = Convert.ToInt32(ds1.Tables[0].Rows[i]["ID"]);
                    customer.PhoneArea = ds1.Tables[0].Rows[i]["PhoneArea"].ToString();
                    customer.PhoneMid = ds1.Tables[0].Rows[i]["PhoneMid"].ToString();
                    customer.PhoneLast = ds1.Tables[0].Rows[i]["PhoneLast"].ToString();
                    customer.CellPhoneArea = ds1.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                    customer.CellPhoneMid = ds1.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                    customer.CellPhoneLast = ds1.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                    customer.LastName = ds1.Tables[0].Rows[i]["LastName"].ToString();
                    customer.FirstName = ds1.Tables[0].Rows[i]["FirstName"].ToString();
                    customer.MemberID = ds1.Tables[0].Rows[i]["MemberID"].ToString();
                    customer.Account = ds1.Tables[0].Rows[i]["Account"].ToString();
                    customer.AccountBalance = ds1.Tables[0].Rows[i]["AccountBalance"].ToString();
                    customer.GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[i]["BillingGroupID"]);
                    customer.Credit = ds1.Tables[0].Rows[i]["Credit"].ToString();
                    customer.YTD = ds1.Tables[0].Rows[i]["YTD"].ToString();
                    customer.Address = ds1.Tables[0].Rows[i]["Address"].ToString();
                    customer.City = ds1.Tables[0].Rows[i]["City"].ToString();
                    customer.Delivery = ds1.Tables[0].Rows[i]["Delivery"].ToString();
                    customer.LastVisit = ds1.Tables[0].Rows[i]["LastVisit"].ToString();
                    customer.StarchInfo = ds1.Tables[0].Rows[i]["StarchInfo"].ToString();
                    customer.PopupNote = ds1.Tables[0].Rows[i]["PopupNote"].ToString();
                    customer.StrCom3 = ds1.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";
                    customer.DiscountDC = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountDC"]);
                    customer.DiscountLD = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountLD"]);
                    customer.DiscountAL = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountAL"]);
                    customer.DiscountPO = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountPO"]);
                    customer.DiscountOT = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountOT"]);
                    customer.DiscountShirt = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountShirt"]);

                    customers.Add(customer);
                }
                conn1.Close();
                // Set only after every row converted, so a conversion failure in the loop returns
                // 0.
                returnValues = ds1.Tables[0].Rows.Count;

                // With one match, the detail canvas is filled exactly as in the last-name search.
                if (ds1.Tables[0].Rows.Count == 1)
                {
                    cvCustomerList.Visibility = Visibility.Hidden;
                    cvCustomerInfo.Visibility = Visibility.Visible;

                    if (Options.InvoiceOption2 == 1)
                    {
                        lblCustomerNo.Content = ds1.Tables[0].Rows[0]["CustomerID"].ToString();
                    }

                    txtLastName.Text = ds1.Tables[0].Rows[0]["LastName"].ToString();
                    txtFirstName.Text = ds1.Tables[0].Rows[0]["FirstName"].ToString();
                    customerAddress = ds1.Tables[0].Rows[0]["Address"].ToString() + ds1.Tables[0].Rows[0]["Address2"].ToString() + ds1.Tables[0].Rows[0]["City"].ToString() +
                                        ", " + ds1.Tables[0].Rows[0]["State"].ToString() + ds1.Tables[0].Rows[0]["Zipcode"].ToString();

                    txtPhoneNo.Text = ds1.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds1.Tables[0].Rows[0]["PhoneMid"].ToString() +
                                       " " + ds1.Tables[0].Rows[0]["PhoneLast"].ToString();
                    txtCellPhoneNo.Text = "(" + ds1.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds1.Tables[0].Rows[0]["CellPhoneMid"].ToString() +
                                        "-" + ds1.Tables[0].Rows[0]["CellPhoneLast"].ToString();

                    // YTD, AccountBalance and Credit use the "0.00" invariant format. A value of 3
                    // shows as "3.00".
                    txtYTD.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                    txtAccountBalance.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);
                    txtLastVisit.Text = getLastVisit(customerID) ;
                    txtStarchInfo.Text = getStarchInfo(ds1.Tables[0].Rows[0]["StarchInfo"].ToString()) ;
                    txtCredit.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);


                    // Fewer than six cell digits leaves a string shorter than 10 once the four
                    // formatting characters are counted, and the field is blanked.
                    if (txtCellPhoneNo.Text.ToString().Length < 10)
                    {
                        txtCellPhoneNo.Text = "";
                    }

                    // Non-zero discounts in DC, LD, AL, PO, OT, Shirt order, each with "%",
                    // separated by spaces and trimmed. LD 15 alone gives "15%".
                    String strDiscount = "";
                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountDC"]) > 0)
                    {
                        strDiscount = Convert.ToString(ds1.Tables[0].Rows[0]["DiscountDC"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountLD"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountLD"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountAL"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountAL"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountPO"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountPO"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountOT"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountOT"]) + "%";
                    }

                    if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                    {
                        strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                    }

                    strDiscount = strDiscount.Trim();

                    txtDiscount.Text = strDiscount;

                    // CustomerID is taken from the ID column and must be set before
                    // ShowbalanceInfo is called with it below.
                    CustomerID = Convert.ToInt32(ds1.Tables[0].Rows[0]["ID"]);

                    txtMemo.Text = ds1.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds1.Tables[0].Rows[0]["PopupNote"].ToString();

                    Page_CustomerInfo2 = ds1.Tables[0].Rows[0]["StrCom3"].ToString();

                    // "1" is shown as " A" and "2" as " G". Only "2" sets Page_GroupAccountID from
                    // BillingGroupID; both call ShowbalanceInfo.
                    if (ds1.Tables[0].Rows[0]["Account"].ToString() == "1")
                    {
                        lblCustomerInfo.Content = " A";
                        ShowbalanceInfo(CustomerID);
                    }
                    if (ds1.Tables[0].Rows[0]["Account"].ToString() == "2")
                    {
                        lblCustomerInfo.Content = " G";
                        Page_GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[0]["BillingGroupID"]);
                        ShowbalanceInfo(CustomerID);
                    }

                    // Appends " D" after any account marker already in the label.
                    if ( ds1.Tables[0].Rows[0]["Delivery"].ToString() == "True" )
                    {
                        lblCustomerInfo.Content = lblCustomerInfo.Content?.ToString() + " D" ;
                    }

                    lblCustomerID.Content = this.customerID.ToString();

			    }
                else if (ds1.Tables[0].Rows.Count > 1)
                {
                    // Multiple matches show the list from page 0, driven by the customers list
                    // just rebuilt.
                    cvCustomerList.Visibility = Visibility.Visible;
                    cvCustomerInfo.Visibility = Visibility.Hidden;
                    Page_CurrentCustomersPageIndex = 0;

                    displaySearchedCustomerList(Page_CurrentCustomersPageIndex);

                }

                // Reached for zero, one or many matches, as long as nothing threw.
                grdKeyboard.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithLastName() : " + ex.Message.ToString());
            }

            return returnValues;
        }

        /// <summary>
        /// Looks up active customers by home phone, splitting the search box text into area, middle
        /// and last parts according to its length. Only lengths 4, 7 and 10 run a query; any other
        /// length returns 0 and changes nothing on screen beyond clearing the pickup-invoice grid.
        /// Unlike the name searches, the keyboard is hidden only when several customers match.
        /// </summary>
        private int findCustomerWithPhoneNo()
        {
            int returnValues = 0;
            Page_GroupAccountID = -1;
            int customerID = -1;

            // Kind 1 marks a phone search. It is stored with the raw box text before any length
            // check, so even an unsearchable length is recorded.
            SettingInfo.intLastCustomerSerarchKind = 1;
            SettingInfo.strLastCustomer = txtSearchBox.Text;

            try
            {
                gridPickupInvoices.Clear();

                string strCommand = "";
                string phoneLast = "";
                string phoneMid = "";
                string phoneArea = "";

                SqlConnection conn1 = new SqlConnection(connectionString);

                // Four characters are treated as the last four digits only, matching every active
                // customer who shares them.
                if (txtSearchBox.Text.Length == 4)
                {
                    strCommand = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                    phoneLast = txtSearchBox.Text;
                }
                else if (txtSearchBox.Text.Length == 7)
                {
                    strCommand = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                    // Seven characters are split as three middle digits then four last digits:
                    // "1234567" gives PhoneMid "123" and PhoneLast "4567".
                    phoneLast = txtSearchBox.Text.Substring(3, 4);
                    phoneMid = txtSearchBox.Text.Substring(0, 3);
                }
                else if (txtSearchBox.Text.Length == 10)
                {
                    strCommand = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid) and ( PhoneArea = @PhoneArea) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;" ;
                    // Ten characters are split 3/3/4: "1234567890" gives PhoneArea "123", PhoneMid
                    // "456" and PhoneLast "7890". All three must match exactly.
                    phoneLast = txtSearchBox.Text.Substring(6, 4);
                    phoneMid = txtSearchBox.Text.Substring(3, 3);
                    phoneArea = txtSearchBox.Text.Substring(0, 3);
                }

                // An empty command means the text length was not 4, 7 or 10, so no query runs and
                // the count stays 0.
                if (strCommand != "")
                {
                    SqlCommand comm1 = new SqlCommand(strCommand, conn1);
                    comm1.CommandType = CommandType.Text;
                    // All three parameters are always added. Parts not set for the chosen length
                    // stay empty strings, and the shorter queries do not reference them.
                    comm1.Parameters.AddWithValue("@PhoneLast", phoneLast);
                    comm1.Parameters.AddWithValue("@PhoneMid", phoneMid);
                    comm1.Parameters.AddWithValue("@PhoneArea", phoneArea);

                    SqlDataAdapter adapt1 = new SqlDataAdapter(comm1);

                    DataSet ds1 = new DataSet();
                    adapt1.Fill(ds1);

                    // Replaced only when a query actually runs. For an unsearchable length the
                    // previous search's list is left as it was.
                    customers = new List<CustomerSimply>();

                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();

                        // After the loop this local holds the last row's CustomerID column, which
                        // the single-match branch passes to getLastVisit.
                        customer.CustomerID = customerID = Convert.ToInt32(ds1.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds1.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds1.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds1.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds1.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.CellPhoneArea = ds1.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                        customer.CellPhoneMid = ds1.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                        customer.CellPhoneLast = ds1.Tables[0].Rows[i]["CellPhoneLast"].ToString();
                        customer.LastName = ds1.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds1.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds1.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds1.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds1.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds1.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds1.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds1.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds1.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds1.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.StarchInfo = ds1.Tables[0].Rows[i]["StarchInfo"].ToString();
                        // This path does not copy LastVisit into the list entries, unlike the
                        // name searches.
                        customer.PopupNote = ds1.Tables[0].Rows[i]["PopupNote"].ToString();
                        customer.StrCom3 = ds1.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";
                        customer.DiscountDC = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountDC"]);
                        customer.DiscountLD = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountLD"]);
                        customer.DiscountAL = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountAL"]);
                        customer.DiscountPO = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountPO"]);
                        customer.DiscountOT = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountOT"]);
                        customer.DiscountShirt = Convert.ToInt16(ds1.Tables[0].Rows[i]["DiscountShirt"]);

                        customers.Add(customer);
                    }

                    // Set after the loop, so a DBNull in any converted column throws first and the
                    // method returns 0.
                    returnValues = ds1.Tables[0].Rows.Count;


                    // One phone match loads the detail canvas as the name searches do, and
                    // additionally makes the customer-number label visible.
                    if (ds1.Tables[0].Rows.Count == 1)
                    {
                        cvCustomerList.Visibility = Visibility.Hidden;
                        cvCustomerInfo.Visibility = Visibility.Visible;

                        if (Options.InvoiceOption2 == 1)
                        {
                            lblCustomerNo.Content = ds1.Tables[0].Rows[0]["CustomerID"].ToString();
                            // Only this path sets the label visible. The name searches set its
                            // content but not its visibility.
                            lblCustomerNo.Visibility = Visibility.Visible;
                        }

                        txtLastName.Text = ds1.Tables[0].Rows[0]["LastName"].ToString();
                        txtFirstName.Text = ds1.Tables[0].Rows[0]["FirstName"].ToString();
                        txtPhoneNo.Text = ds1.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds1.Tables[0].Rows[0]["PhoneMid"].ToString() +
                                           " " + ds1.Tables[0].Rows[0]["PhoneLast"].ToString();
                        // Formatted as "(area) mid-last". With all three parts empty this is "()
                        // -", which the length check below clears.
                        txtCellPhoneNo.Text = "(" + ds1.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds1.Tables[0].Rows[0]["CellPhoneMid"].ToString() +
                                            "-" + ds1.Tables[0].Rows[0]["CellPhoneLast"].ToString();

                        customerAddress = ds1.Tables[0].Rows[0]["Address"].ToString() + ds1.Tables[0].Rows[0]["Address2"].ToString() + ds1.Tables[0].Rows[0]["City"].ToString() +
                                            ", " + ds1.Tables[0].Rows[0]["State"].ToString() + ds1.Tables[0].Rows[0]["Zipcode"].ToString();

                        txtYTD.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                        txtAccountBalance.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Uses the local customerID, the CustomerID column of the single row,
                        // rather than the ID column.
                        txtLastVisit.Text = getLastVisit(customerID);
                        txtStarchInfo.Text = getStarchInfo(ds1.Tables[0].Rows[0]["StarchInfo"].ToString());
                        txtCredit.Text = Convert.ToDecimal(ds1.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);

                        // The four formatting characters count toward the limit, so a cell number
                        // needs at least six digits to stay visible.
                        if (txtCellPhoneNo.Text.ToString().Length < 10)
                        {
                            txtCellPhoneNo.Text = "";
                        }

                        // Each non-zero discount becomes "n%", joined by spaces in DC, LD, AL, PO,
                        // OT, Shirt order. DC 0, AL 20 and OT 5 give "20% 5%" after the Trim.
                        String strDiscount = "";
                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountDC"]) > 0 )
                        {
                            strDiscount = Convert.ToString(ds1.Tables[0].Rows[0]["DiscountDC"]) + "%";
                        }

                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountLD"]) > 0)
                        {
                            strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountLD"]) + "%";
                        }

                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountAL"]) > 0)
                        {
                            strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountAL"]) + "%";
                        }

                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountPO"]) > 0)
                        {
                            strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountPO"]) + "%";
                        }

                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountOT"]) > 0)
                        {
                            strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountOT"]) + "%";
                        }

                        if (Convert.ToInt16(ds1.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                        {
                            strDiscount = strDiscount + " " + Convert.ToString(ds1.Tables[0].Rows[0]["DiscountShirt"]) + "%";
                        }

                        strDiscount = strDiscount.Trim();
                        
                        txtDiscount.Text = strDiscount;

                        txtMemo.Text = ds1.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds1.Tables[0].Rows[0]["PopupNote"].ToString();

                        // Set from the ID column before ShowbalanceInfo uses it in the account
                        // checks below.
                        CustomerID = Convert.ToInt32(ds1.Tables[0].Rows[0]["ID"]);

                        Page_CustomerInfo2 = ds1.Tables[0].Rows[0]["StrCom3"].ToString();

                        // Individual accounts get " A"; group accounts get " G" and record their
                        // BillingGroupID. Both load balance info for CustomerID.
                        if (ds1.Tables[0].Rows[0]["Account"].ToString() == "1")
                        {
                            lblCustomerInfo.Content = " A";
                            ShowbalanceInfo(CustomerID);
                        }
                        if (ds1.Tables[0].Rows[0]["Account"].ToString() == "2")
                        {
                            lblCustomerInfo.Content = " G";
                            Page_GroupAccountID = Convert.ToInt32(ds1.Tables[0].Rows[0]["BillingGroupID"]);
                            ShowbalanceInfo(CustomerID);
                        }

                        // " D" is appended to whatever the account checks left in the label.
                        if( ds1.Tables[0].Rows[0]["Delivery"].ToString() == "True" )
                        {
                            lblCustomerInfo.Content = lblCustomerInfo.Content?.ToString() + " D";
                        }

                        // Reads the class field customerID, not the local variable set in the
                        // loop.
                        lblCustomerID.Content = this.customerID.ToString();
                    }
                    else if (ds1.Tables[0].Rows.Count > 1)
                    {
                        // Several phone matches switch to the list canvas and start at page 0.
                        cvCustomerList.Visibility = Visibility.Visible;
                        cvCustomerInfo.Visibility = Visibility.Hidden;
                        Page_CurrentCustomersPageIndex = 0;

                        displaySearchedCustomerList(Page_CurrentCustomersPageIndex);

                        // In this method the keyboard is hidden only here. Zero or one match, or
                        // an unsearchable length, leaves it as it was.
                        grdKeyboard.Visibility = Visibility.Hidden;
                    }
                }

                // Reached whether or not a query ran. When it did, Fill has already closed the
                // connection it opened.
                conn1.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown under this method's name. The return value is the
                // count reached before the exception, which is 0 if the row loop did not finish.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }

            return returnValues;
        }
        #endregion

    }
}
