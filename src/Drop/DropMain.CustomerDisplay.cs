/*
 * Drives the customer side of the drop-off screen. It looks up active customers by the member ID
 * typed into the search box. It then shows either one customer's details or a paged list of up to
 * eight matches, and loads that customer's open invoices into the pickup grid. The search fills
 * the shared customers list, and the list slots and displayCustomerWithID later read that list by
 * ID, so a search has to run before a list click can find anyone. Button handlers reset the
 * screen, open the edit window, or start a drop-off for the selected customer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.ViewModel;
using System.Globalization;
using MainModule;
using System.Media;
using MainModule.ViewModel;

namespace MainModule.Drop
{
    /// <summary>
    /// DropMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropMain : UserControl
    {
        /// <summary>
        /// Searches the Customer table for active rows whose MemberID equals the search box text
        /// and returns how many matched. Every match is copied into customers. With exactly one
        /// match the details panel is filled straight from the data row; with several, the paged
        /// list is shown from index 0; with none, only the pickup grid is cleared. If the query or
        /// a conversion throws, the error is logged and shown.
        /// </summary>
        private int findCustomerWithCustCard2()
        {
            int nRecordcount = 0;
            // Reset to -1 so a group account ID from an earlier search does not carry over; in
            // this method only a single match with Account "2" sets it again.
            Page_GroupAccountID = -1;
            // Holds the CustomerID of the last row read; with a single match that is the only row,
            // and that value is what getLastVisit receives.
            int nFindCustomerID = -1;

            try
            {
                // Cleared before the lookup so the previous customer's invoices do not stay on
                // screen, even when nothing matches.
                gridPickupInvoices.Clear();

                string strSQLText = "";
                // A new connection per call; the data adapter opens and closes a closed connection
                // by itself during Fill.
                SqlConnection cbConn = new SqlConnection(connectionString);

                strSQLText = "Select * From Customer where " +
                             " ( MemberID = @MemberID) and ( Active = 'True' ) ;";

                if (strSQLText != "")
                {
                    SqlCommand sqlCmd = new SqlCommand(strSQLText, cbConn) { CommandType = CommandType.Text };
                    // The member ID is bound as a parameter, so the typed text is sent as a value
                    // rather than as part of the SQL text.
                    sqlCmd.Parameters.AddWithValue("@MemberID", txtSearchBox.Text);
                    SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // Replaced on each search, so list slots and displayCustomerWithID only see
                    // customers from the latest search.
                    customers = new List<CustomerSimply>();

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();


                        // Chained assignment: the same value goes into the customer object and
                        // into nFindCustomerID.
                        customer.CustomerID = nFindCustomerID =  Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();

                        customer.CellPhoneArea = ds.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                        customer.CellPhoneMid = ds.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                        customer.CellPhoneLast = ds.Tables[0].Rows[i]["CellPhoneLast"].ToString();

                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        // BillingGroupID is kept for every row so a later list click can restore
                        // Page_GroupAccountID without another query.
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();
                        customer.PopupNote = ds.Tables[0].Rows[i]["PopupNote"].ToString();
                        customer.StarchInfo = ds.Tables[0].Rows[i]["StarchInfo"].ToString();
                        // A NULL StrCom3 becomes an empty string explicitly; the other text
                        // columns rely on ToString, which also gives an empty string for DBNull.
                        if (ds.Tables[0].Rows[i]["StrCom3"] != DBNull.Value)
                            customer.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString();
                        else
                            customer.StrCom3 = "";

                        // Discounts are converted to Int16; a NULL discount column makes Convert
                        // throw, which lands in the catch below.
                        customer.DiscountDC = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountDC"]);
                        customer.DiscountLD = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountLD"]);
                        customer.DiscountAL = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountAL"]);
                        customer.DiscountPO = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountPO"]);
                        customer.DiscountOT = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountOT"]);
                        customer.DiscountShirt = Convert.ToInt16(ds.Tables[0].Rows[i]["DiscountShirt"]);
                        customers.Add(customer);
                    }


                    // Counted only after every row converted; a failed conversion skips this line
                    // and the method returns 0.
                    nRecordcount = ds.Tables[0].Rows.Count;

                    // Exactly one match: show the details panel and fill it from row 0 of the
                    // table rather than from customers.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        cvCustomerList.Visibility = Visibility.Hidden;
                        cvCustomerInfo.Visibility = Visibility.Visible;
                        // The customer number label only appears when InvoiceOption2 is 1.
                        if (Options.InvoiceOption2 == 1)
                        {
                            lblCustomerNo.Content = ds.Tables[0].Rows[0]["CustomerID"].ToString();
                            lblCustomerNo.Visibility = Visibility.Visible;
                        }

                        txtLastName.Text = ds.Tables[0].Rows[0]["LastName"].ToString();
                        txtFirstName.Text = ds.Tables[0].Rows[0]["FirstName"].ToString();
                        // Home phone is shown as three space-separated parts here, unlike the
                        // bracketed format displayCustomerWithID uses.
                        txtPhoneNo.Text = ds.Tables[0].Rows[0]["PhoneArea"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneMid"].ToString() + " " + ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                        txtCellPhoneNo.Text = "(" + ds.Tables[0].Rows[0]["CellPhoneAreaCode"].ToString() + ") " + ds.Tables[0].Rows[0]["CellPhoneMid"].ToString() + "-" + ds.Tables[0].Rows[0]["CellPhoneLast"].ToString();
                        // Address parts are joined with no separator except a comma and space
                        // before the state.
                        customerAddress = ds.Tables[0].Rows[0]["Address"].ToString() + ds.Tables[0].Rows[0]["Address2"].ToString() + ds.Tables[0].Rows[0]["City"].ToString() + ", " + ds.Tables[0].Rows[0]["State"].ToString() + ds.Tables[0].Rows[0]["Zipcode"].ToString();

                        // Money values are shown with two decimals in the invariant culture, so
                        // the decimal separator is a dot on every machine.
                        txtYTD.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["YTD"]).ToString("0.00", CultureInfo.InvariantCulture);
                        txtAccountBalance.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["AccountBalance"]).ToString("0.00", CultureInfo.InvariantCulture);
                        txtLastVisit.Text = getLastVisit(nFindCustomerID);

                        txtStarchInfo.Text = getStarchInfo(ds.Tables[0].Rows[0]["StarchInfo"].ToString());
                        txtCredit.Text = Convert.ToDecimal(ds.Tables[0].Rows[0]["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);


                        // If all three cell phone parts are empty the text is "() -", four
                        // characters, so anything under ten characters is treated as no cell
                        // number and blanked.
                        if (txtCellPhoneNo.Text.ToString().Length < 10)
                        {
                            txtCellPhoneNo.Text = "";
                        }
                        // Each positive discount adds its percentage, separated by spaces; for
                        // example DC 0, LD 10 and Shirt 5 give " 10% 5%", and the Trim below turns
                        // that into "10% 5%".
                        string strDiscount = "";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountDC"]) > 0)
                            strDiscount = ds.Tables[0].Rows[0]["DiscountDC"] + "%";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountLD"]) > 0)
                            strDiscount = strDiscount + " " + ds.Tables[0].Rows[0]["DiscountLD"] + "%";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountAL"]) > 0)
                            strDiscount = strDiscount + " " + ds.Tables[0].Rows[0]["DiscountAL"] + "%";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountPO"]) > 0)
                            strDiscount = strDiscount + " " + ds.Tables[0].Rows[0]["DiscountPO"] + "%";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountOT"]) > 0)
                            strDiscount = strDiscount + " " + ds.Tables[0].Rows[0]["DiscountOT"] + "%";
                        if (System.Convert.ToInt16(ds.Tables[0].Rows[0]["DiscountShirt"]) > 0)
                            strDiscount = strDiscount + " " + ds.Tables[0].Rows[0]["DiscountShirt"] + "%";
                        strDiscount = strDiscount.Trim();

                        txtDiscount.Text = strDiscount;
                        // Memo shows StrCom3 on the first line and the popup note on the second.
                        txtMemo.Text = ds.Tables[0].Rows[0]["StrCom3"].ToString() + "\n" + ds.Tables[0].Rows[0]["PopupNote"].ToString();

                        // CustomerID takes the ID column here, not the CustomerID column, and that
                        // ID is what ShowbalanceInfo receives below.
                        CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                        Page_CustomerInfo2 = ds.Tables[0].Rows[0]["StrCom3"].ToString();
                        // Account "1" tags the customer with A, and Account "2" with G while also
                        // recording the billing group; both load the balance panel. Delivery
                        // customers then get " D" appended to whatever tag is set.
                        if (ds.Tables[0].Rows[0]["Account"].ToString() == "1")
                        {
                            lblCustomerInfo.Content = " A";
                            ShowbalanceInfo(CustomerID);
                        }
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

                        lblCustomerID.Content = customerID.ToString();
                    }
                    else if (ds.Tables[0].Rows.Count > 1)
                    {
                        cvCustomerList.Visibility = Visibility.Visible;
                        cvCustomerInfo.Visibility = Visibility.Hidden;
                        Page_CurrentCustomersPageIndex = 0;
                        // The index was just reset to 0, so the first page of up to eight matches
                        // is shown.
                        displaySearchedCustomerList(Page_CurrentCustomersPageIndex);
                        grdKeyboard.Visibility = Visibility.Hidden;
                    }
                }
                cbConn.Close();

            }
            catch (Exception ex)
            {
                // The log and message text name findCustomerWithPhoneNo, so search for that text
                // when tracing errors from this method.
                GlobalModules.writeMessageToFile(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findCustomerWithPhoneNo() : " + ex.Message.ToString());
            }

            return nRecordcount;
        }

        /// <summary>
        /// Shows one customer from customers, the list filled by the last search, matching on the
        /// ID column rather than CustomerID. If no entry matches, Find returns null and the first
        /// member access throws, which the catch logs and shows. Unlike the single-match search
        /// path, it clears the panel first, sets customerID and enables the edit button.
        /// </summary>
        private void displayCustomerWithID(int strCustomerID)
        {
            try
            {
                Page_GroupAccountID = -1;
                cvCustomerList.Visibility = Visibility.Hidden;
                cvCustomerInfo.Visibility = Visibility.Visible;

                CustomerSimply customer = customers.Find(x => x.ID == strCustomerID);

                // Cleared after the lookup so old values go away before refilling; this also
                // resets lblBalance to $0.00.
                clearCustomerInfo();

                if (Options.InvoiceOption2 == 1)
                {
                    lblCustomerNo.Content = customer.CustomerID;
                    lblCustomerNo.Visibility = Visibility.Visible;
                }


                txtLastName.Text = customer.LastName;
                txtFirstName.Text = customer.FirstName;
                // Phone is formatted as (area) mid-last here.
                txtPhoneNo.Text = "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
                txtCellPhoneNo.Text = "(" + customer.CellPhoneArea + ") " + customer.CellPhoneMid + "-" + customer.CellPhoneLast;

                // The cached entries hold only address and city, so this address is shorter than
                // the one the search builds from the full row.
                customerAddress = customer.Address + " " + customer.City;

                // These money fields were stored as strings by the search, so they are parsed back
                // to decimal before formatting; a value that does not parse throws into the catch.
                txtYTD.Text = decimal.Parse(customer.YTD).ToString("0.00", CultureInfo.InvariantCulture);
                txtAccountBalance.Text = decimal.Parse(customer.AccountBalance).ToString("0.00", CultureInfo.InvariantCulture);
                txtLastVisit.Text = getLastVisit(customer.CustomerID);

                txtStarchInfo.Text = getStarchInfo(customer.StarchInfo);
                txtCredit.Text = decimal.Parse(customer.Credit).ToString("0.00", CultureInfo.InvariantCulture);

                // Same rule as in the search: the empty "() -" and any other text under ten
                // characters is blanked.
                if (txtCellPhoneNo.Text.ToString().Length < 10)
                {
                    txtCellPhoneNo.Text = "";
                }

                // Builds the same discount text as the single-match search, but here PO comes
                // before AL in the output.
                string strDiscount = "";
                if (customer.DiscountDC > 0)
                    strDiscount = System.Convert.ToString(customer.DiscountDC) + "%";
                if (customer.DiscountLD > 0)
                    strDiscount = strDiscount + " " + System.Convert.ToString(customer.DiscountLD) + "%";
                if (customer.DiscountPO > 0)
                    strDiscount = strDiscount + " " + System.Convert.ToString(customer.DiscountPO) + "%";
                if (customer.DiscountAL > 0)
                    strDiscount = strDiscount + " " + System.Convert.ToString(customer.DiscountAL) + "%";
                if (customer.DiscountOT > 0)
                    strDiscount = strDiscount + " " + System.Convert.ToString(customer.DiscountOT) + "%";
                if (customer.DiscountShirt > 0)
                    strDiscount = strDiscount + " " + System.Convert.ToString(customer.DiscountShirt) + "%";



                strDiscount = strDiscount.Trim();

                txtDiscount.Text = strDiscount;
                txtMemo.Text = customer.StrCom3 + "\n" + customer.PopupNote;

                // btnDropOff_Click only proceeds when customerID is at least 1, so this assignment
                // is what lets a list selection start a drop-off.
                customerID = customer.ID;
                Page_CustomerInfo2 = customer.StrCom3;
                // Tags get two leading spaces here against one in the search path; group accounts
                // restore Page_GroupAccountID from the cached BillingGroupID.
                if (customer.Account == "1")
                {
                    lblCustomerInfo.Content = "  A";
                    ShowbalanceInfo(CustomerID);
                }
                if (customer.Account == "2")
                {
                    lblCustomerInfo.Content = "  G";
                    Page_GroupAccountID = customer.GroupAccountID;
                    ShowbalanceInfo(CustomerID);
                }
                if (customer.Delivery == "True")
                {
                    lblCustomerInfo.Content = lblCustomerInfo.Content + " D";
                }

                lblCustomerID.Content = customerID.ToString();
                // Editing is enabled after a customer from the list has been displayed.
                btnEditCustomer.IsEnabled = true;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - displayCustomerWithID() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - displayCustomerWithID() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a two-character starch code to its label: "00" No Starch, "01" Light, "02" Medium,
        /// "03" Heavy, and "04" gives "Extra " with a trailing space. Any other code returns an
        /// empty string.
        /// </summary>
        private string getStarchInfo(string parStarch)
        {
            string strRtn = "";
            try
            {
                switch (parStarch)
                {
                    case "00":
                        strRtn = "No Starch";
                        break;
                    case "01":
                        strRtn = "Light";
                        break;
                    case "02":
                        strRtn = "Medium";
                        break;
                    case "03":
                        strRtn = "Heavy";
                        break;
                    case "04":
                        strRtn = "Extra ";
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getStarchInfo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - getStarchInfo() : " + ex.Message.ToString());
            }
            return strRtn;
        }

        /// <summary>
        /// Fills up to eight list slots from customers starting at startIndex. Slots are numbered
        /// from 0 on each call, so a page fills slots from 0 upward. Page_CurrentCustomersPageIndex
        /// is left at the index after the last row shown, ready for the next page.
        /// </summary>
        private void displaySearchedCustomerList(int startIndex)
        {
            try
            {
                clearAllCustomerListLabels();

                // endIndex first holds how many customers remain from startIndex. If more than
                // eight remain, the end is Page_CurrentCustomersPageIndex rounded down to a
                // multiple of eight plus eight; otherwise it is the remaining count plus
                // startIndex. With 20 customers: start 0 and page index 0 give 8, start 8 and page
                // index 8 give 16, and start 16 leaves 4 and gives 20.
                int endIndex = customers.Count - startIndex;
                if (endIndex > 8)
                {
                    // The upper bound comes from Page_CurrentCustomersPageIndex, not startIndex,
                    // so the two need to match for a page to span eight rows.
                    endIndex = 8 + (Page_CurrentCustomersPageIndex/8) * 8;
                }
                else
                {
                    endIndex = endIndex + startIndex;
                }
                
                int calLablNo = 0;
                for (int i = startIndex; i < endIndex; i++)
                {
                    string strCustOption = "";
                    customerLists[calLablNo].Name = customers[i].LastName + "," + customers[i].FirstName;
                    customerLists[calLablNo].Address = customers[i].Address;
                    customerLists[calLablNo].PhoneNo = "(" + customers[i].PhoneArea + ") " + customers[i].PhoneMid + "-" + customers[i].PhoneLast;
                    customerLists[calLablNo].CustomerAutoID = customers[i].ID.ToString();

                    if (customers[i].Account == "1")
                    {
                        strCustOption = strCustOption + "A ";
                    }
                    if (customers[i].Account == "2")
                    {
                        strCustOption = strCustOption + "G ";
                        // Each group-account row shown overwrites Page_GroupAccountID, so after
                        // the loop it holds the group of the last such row on the page.
                        Page_GroupAccountID = customers[i].GroupAccountID;
                    }
                    if (customers[i].Delivery == "True")
                    {
                        strCustOption = strCustOption + "D ";
                    }
                    customerLists[calLablNo].Options = strCustOption;
                    customerLists[calLablNo].setLabels();
                    calLablNo++;

                }
                // Stored so the next page starts where this one ended; after the last page it
                // equals customers.Count.
                Page_CurrentCustomersPageIndex = endIndex;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - displaySearchedCustomerList() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - displaySearchedCustomerList() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Older paging variant that writes customer i into slot i and caps endIndex at eight as an
        /// absolute index. From startIndex 0 it therefore shows customers 0 to 7, and it never
        /// touches slots past index 7. It does not update Page_CurrentCustomersPageIndex.
        /// </summary>
        private void displaySearchedCustomerList_OLD(int startIndex)
        {
            try
            {
                clearAllCustomerListLabels();

                int endIndex = customers.Count - startIndex;
                if (endIndex > 8)
                {
                    endIndex = 8;
                }

                for (int i = startIndex; i < endIndex; i++)
                {


                    string strCustOption = "";
                    customerLists[i].Name = customers[i].LastName + "," + customers[i].FirstName;
                    customerLists[i].Address = customers[i].Address;
                    customerLists[i].PhoneNo = "(" + customers[i].PhoneArea + ") " + customers[i].PhoneMid + "-" + customers[i].PhoneLast;
                    customerLists[i].CustomerAutoID = customers[i].ID.ToString();

                    if (customers[i].Account == "1")
                    {
                        strCustOption = strCustOption + "A ";
                    }
                    if (customers[i].Account == "2")
                    {
                        strCustOption = strCustOption + "G ";
                        Page_GroupAccountID = customers[i].GroupAccountID;
                    }
                    if (customers[i].Delivery == "True")
                    {
                        strCustOption = strCustOption + "D ";
                    }
                    customerLists[i].Options = strCustOption;
                    customerLists[i].setLabels();

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - displaySearchedCustomerList_OLD() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - displaySearchedCustomerList_OLD() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the eight list controls and then the text fields of customerLists entries 0 to 7.
        /// A slot left empty therefore carries an empty CustomerAutoID, which CustomerListClicked
        /// ignores.
        /// </summary>
        private void clearAllCustomerListLabels()
        {
            try
            {
                customerList1.clearAllLabels();
                customerList2.clearAllLabels();
                customerList3.clearAllLabels();
                customerList4.clearAllLabels();
                customerList5.clearAllLabels();
                customerList6.clearAllLabels();
                customerList7.clearAllLabels();
                customerList8.clearAllLabels();

                for (int i = 0; i < 8; i++)
                {
                    customerLists[i].Name = "";
                    customerLists[i].Address = "";
                    customerLists[i].PhoneNo = "";
                    customerLists[i].CustomerAutoID = "";
                    customerLists[i].Options = "";
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - clearAllCustomerListLabels() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - clearAllCustomerListLabels() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Blanks every customer detail field, the memo and the address, and sets the balance label
        /// to $0.00; it leaves the list, the pickup grid and the stored IDs as they are.
        /// </summary>
        private void clearCustomerInfo()
        {
            try
            {

                lblCustomerNo.Content = "";
                lblCustomerInfo.Content = "";
                txtAccountBalance.Text = "";
                txtCredit.Text = "";
                txtDiscount.Text = "";
                txtFirstName.Text = "";
                txtLastName.Text = "";
                txtLastVisit.Text = "";
                txtNote.Text = "";
                txtPhoneNo.Text = "";
                txtCellPhoneNo.Text = "";
                txtStarchInfo.Text = "";
                txtYTD.Text = "";
                customerAddress = "";
                txtMemo.Text = "";
                lblBalance.Content = "$0.00";
                lblCustomerID.Content = "";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - clearCustomerInfo() : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - clearCustomerInfo() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Loads the given customer's open invoices into gridPickupInvoices, one row per invoice,
        /// and writes the total balance and piece count. An ID of -1 returns before anything is
        /// cleared, so the grid and totals stay as they were. Text fields are built as two-line
        /// strings for the grid, while Balance, Amount, RemainPieces and the status codes are also
        /// kept as numbers.
        /// </summary>
        private void findPickupList_Display(int parkCustomerID)
        {
            // Reset before the -1 check, so an early return also leaves boUnfinished false.
            boUnfinished = false;
            decimal totalBalance = 0;
            int intPieceSum = 0;

            if (parkCustomerID == -1)
            {
                return;
            }
            try
            {
                gridPickupInvoices.Clear();
                SqlConnection cbConn = new SqlConnection(connectionString);
                // Selects invoices that are not on hold, not voided and final. Of those it keeps
                // the ones that either still owe money or have pieces left while not charged, or
                // that are quick drops, ordered by invoice number. The int customer ID is
                // concatenated into the SQL text.
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("Select * From Invoice where ( CustomerID = " + parkCustomerID.ToString() + ") and " +
                                                                      " (   isHold = 'False' and Voided = 'False'  and FinalVersion = 'True' and " +
                                                                      "(     (( Balance > 0 or RemainPieces > 0 ) and ( IsCharged = 'False' )) " +
                                                                      "or ( IsQuickDrop = 'True')     )            ) order by InvoiceNo;"
                    , cbConn)
                { CommandType = CommandType.Text });

                DataSet pickupInvoiceDataSet = new DataSet();

                da.Fill(pickupInvoiceDataSet);

                if (pickupInvoiceDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < pickupInvoiceDataSet.Tables[0].Rows.Count; i++)
                    {
                        GridPickupInvoice gridPickupInvoice = new GridPickupInvoice();

                        gridPickupInvoice.PID = Convert.ToInt32(pickupInvoiceDataSet.Tables[0].Rows[i]["PID"]);
                        gridPickupInvoice.SplitPieces = Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["SplitPieces"]);
                        // Drop date goes on the first line, then the due date and its upper-case
                        // short day name on the second.
                        gridPickupInvoice.DropDateDueDate = Convert.ToDateTime(pickupInvoiceDataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd") + "\n";
                        gridPickupInvoice.DropDateDueDate = gridPickupInvoice.DropDateDueDate + Convert.ToDateTime(pickupInvoiceDataSet.Tables[0].Rows[i]["DueDate"]).ToString("MM/dd ") + string.Format("{0:ddd}", Convert.ToDateTime(pickupInvoiceDataSet.Tables[0].Rows[i]["DueDate"])).ToUpper();
                        // Convert.ToString turns a DBNull pickup date into an empty string.
                        gridPickupInvoice.PickUpDate = Convert.ToString(pickupInvoiceDataSet.Tables[0].Rows[i]["PickupDate"]) ?? "";
                        // Quick-drop invoices show QUICK instead of rack numbers and skip the Rack
                        // query.
                        if (Convert.ToBoolean(pickupInvoiceDataSet.Tables[0].Rows[i]["IsQuickDrop"]) == true)
                        {
                            gridPickupInvoice.RackNo = "QUICK";
                        }
                        else
                        {
                            gridPickupInvoice.RackNo = getRackNos(pickupInvoiceDataSet.Tables[0].Rows[i]["InvoiceNo"].ToString());
                        }
                        // The rack text lets getInvoiceStatus flag overdue invoices that have no
                        // rack; QUICK counts as having a rack.
                        string strInvoiceStatusInfo = getInvoiceStatus(pickupInvoiceDataSet.Tables[0].Rows[i], gridPickupInvoice.RackNo);
                        gridPickupInvoice.InvoiceNoStatus = pickupInvoiceDataSet.Tables[0].Rows[i]["InvoiceNo"].ToString() + "\n" + strInvoiceStatusInfo;

                        // With split pieces, the second line is Pieces minus SplitPieces and that
                        // difference is added to the total; for example 5 pieces with 2 split show
                        // 5 over 3 and add 3. Otherwise the second line is RemainPieces, but the
                        // full Pieces count is added.
                        if (Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["SplitPieces"]) != 0)
                        {
                            gridPickupInvoice.PiecesRemaining = pickupInvoiceDataSet.Tables[0].Rows[i]["Pieces"].ToString() + "\n" + (Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["SplitPieces"])).ToString();
                            intPieceSum = intPieceSum + Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["Pieces"]) - Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["SplitPieces"]);
                        }
                        else
                        {
                            gridPickupInvoice.PiecesRemaining = pickupInvoiceDataSet.Tables[0].Rows[i]["Pieces"].ToString() + "\n" + pickupInvoiceDataSet.Tables[0].Rows[i]["RemainPieces"].ToString();
                            intPieceSum += Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["Pieces"]);
                        }

                        // Amount and Balance are compared as text. When they match, only the
                        // amount is shown on the first line; a zero balance shows just 0.00 on the
                        // second line; otherwise amount appears over balance. PadLeft(8)
                        // right-aligns each value in an eight-character field.
                        if (pickupInvoiceDataSet.Tables[0].Rows[i]["Amount"].ToString() == pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"].ToString())
                        {
                            gridPickupInvoice.AmountBalance = Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";
                        }
                        else
                        {
                            if (Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"]) == 0)
                            {
                                gridPickupInvoice.AmountBalance = "\n" + Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            }
                            else
                            {
                                gridPickupInvoice.AmountBalance = Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8)
                                    + "\n" + Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            }
                        }
                        // Every listed invoice adds its balance to the total, quick drops
                        // included.
                        totalBalance += Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"]);
                        gridPickupInvoice.Balance = Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Balance"]);
                        gridPickupInvoice.Amount = Convert.ToDecimal(pickupInvoiceDataSet.Tables[0].Rows[i]["Amount"]);
                        gridPickupInvoice.RemainPieces = Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["RemainPieces"]);
                        gridPickupInvoice.InvoiceStatusCode = Convert.ToInt16(pickupInvoiceDataSet.Tables[0].Rows[i]["InvoiceStatusCode"]);
                        // boUnfinished turns true only when an invoice with status code 1 or 2 has
                        // the same number as the search box text.
                        if (gridPickupInvoice.InvoiceStatusCode == 1 || gridPickupInvoice.InvoiceStatusCode == 2)
                        {
                            if (Convert.ToString(pickupInvoiceDataSet.Tables[0].Rows[i]["invoiceNO"]) == this.txtSearchBox.Text)
                                boUnfinished = true;
                        }
                        // The first matching rule wins: no pieces left with a positive amount
                        // gives 1, a P from getInvoiceStatus gives 9, a partly paid balance gives
                        // 8, and anything else gives 0. For example, Amount 30 and Balance 10 with
                        // pieces still remaining gives 8.
                        if (gridPickupInvoice.RemainPieces == 0 && gridPickupInvoice.Amount > 0)
                        {
                            gridPickupInvoice.InvoiceStatus = "1";
                        }
                        else if (strInvoiceStatusInfo.Contains("P"))
                        {
                            gridPickupInvoice.InvoiceStatus = "9";
                        }
                        else if (gridPickupInvoice.Amount > gridPickupInvoice.Balance && gridPickupInvoice.Balance != 0)
                        {
                            gridPickupInvoice.InvoiceStatus = "8";
                        }
                        else
                        {
                            gridPickupInvoice.InvoiceStatus = "0";
                        }
                        gridPickupInvoices.Add(gridPickupInvoice);

                    }
                }
                // Totals are written even when no invoice matched, giving $0.00 and 0.
                txtTotalBalance.Text = "$" + totalBalance.ToString("0.00", CultureInfo.InvariantCulture);

				txtTotalPieces.Text = intPieceSum.ToString();
                cbConn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - findPickupList_Display : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - findPickupList_Display : " + ex.Message.ToString());
            }
        }

		/// <summary>
		/// Builds a four-character status string that starts as spaces. Position 0 becomes P when
		/// Balance is 0 and Subtotal is positive; position 1 becomes O when there is no rack text
		/// and the due date is before today. A paid, unracked, overdue invoice gives "PO  ". Errors
		/// are shown with full details but not logged.
		/// </summary>
		private string getInvoiceStatus(System.Data.DataRow parDR, string parRackNo)
		{
            string strSatus = "    ";

            try
            {
                if (Convert.ToDecimal(parDR["Balance"]) == 0 && Convert.ToDecimal(parDR["Subtotal"]) > 0)
                {
                    StringBuilder s = new StringBuilder(strSatus);
                    s[0] = 'P';
                    strSatus = s.ToString();
                }

                if (parRackNo == "" && Convert.ToDateTime(parDR["DueDate"]) < DateTime.Today)
                {
                    StringBuilder s = new StringBuilder(strSatus);
                    s[1] = 'O';
                    strSatus = s.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return strSatus;
		}

        /// <summary>
        /// Paints every generated row of grdInventory red. If row 0 has no container yet, nothing
        /// is painted; rows the grid has not generated return null and are skipped.
        /// </summary>
        private void putColorsIntoGrid()
        {
            if ((DataGridRow)grdInventory.ItemContainerGenerator.ContainerFromIndex(0) == null)
                return;
            for (int i = 0; i < grdInventory.Items.Count; i++)
            {
                DataGridRow row = (DataGridRow)grdInventory.ItemContainerGenerator.ContainerFromIndex(i);
                if (row != null)
                    row.Background = System.Windows.Media.Brushes.Red;
            }
        }
        /// <summary>
        /// Returns an invoice's active rack numbers as one string and returns an empty string when
        /// there are none. Racks are joined with slashes, and the second rack is followed by a
        /// slash and a line break. For %R12, A3, B7 and C1 the text grows as /12, /12/A3/\n,
        /// /12/A3/\nB7 and /12/A3/\nB7/C1, and then the leading slash is removed.
        /// </summary>
        private string getRackNos(string parInvoiceNo){
            string strRackno = "";

            try
            {
                SqlConnection cbConn = new SqlConnection(connectionString);
                // Reads only the Active rack rows for this invoice number; the number is bound as
                // a parameter.
                SqlCommand sqlCmd = new SqlCommand("SELECT *" + " From Rack " + " Where InvoiceNo = @InvoiceNo" + " and Active = 'True' " , cbConn)
                { CommandType = CommandType.Text };
                sqlCmd.Parameters.AddWithValue("@InvoiceNo", parInvoiceNo);
                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);

                DataSet createdRackDataSet = new DataSet();

                da.Fill(createdRackDataSet);

                if (createdRackDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < createdRackDataSet.Tables[0].Rows.Count; i++)
                    {
                        string strRackNo = createdRackDataSet.Tables[0].Rows[i]["RackNo"].ToString();
                        // The %R prefix is removed only when something follows it, so a bare "%R"
                        // stays as it is.
                        if (strRackNo.Length > 2 && strRackNo.Substring(0, 1) == "%" && strRackNo.Substring(1, 1) == "R")
                        {
                            strRackNo = strRackNo.Substring(2);
                        }

                        // Row 0 and rows from 3 onward start with a slash. Row 1 also ends with a
                        // slash and line break, and row 2 is appended bare right after that break.
                        if (i == 1)
                        {
                            strRackno = strRackno + "/" + strRackNo + "/\n";
                        }
                        else if (i == 2)
                        {
                            strRackno = strRackno + strRackNo;
                        }
                        else
                        {
                            strRackno = strRackno + "/" + strRackNo;
                        }
                    }

                    // Reached only with at least one row, and row 0 always adds a slash, so the
                    // string is not empty here.
                    if (strRackno.Substring(0, 1) == "/")
                    {
                        strRackno = strRackno.Remove(0, 1);
                    }
                }

                cbConn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getRackNos : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - getRackNos : " + ex.Message.ToString());
            }

            return strRackno;
        }

        /// <summary>
        /// Handles a click on a list slot and receives the slot's CustomerAutoID. An empty ID from
        /// a cleared slot does nothing. Otherwise the same ID drives the details panel, the pickup
        /// grid and the balance label, in that order. A non-numeric ID throws and is logged.
        /// </summary>
        private void CustomerListClicked(string strCustomerAutoID)
        {
            try
            {
                if (strCustomerAutoID != "")
                {
                    displayCustomerWithID(Convert.ToInt32(strCustomerAutoID));
                    findPickupList_Display(Convert.ToInt32(strCustomerAutoID));
                    // The value from getCustomerBalance is shown after a dollar sign as it comes
                    // back, with no formatting here.
                    lblBalance.Content = "$" + getCustomerBalance(Convert.ToInt32(strCustomerAutoID));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - CustomerListClicked : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - CustomerListClicked : " + ex.Message.ToString());
            }
        }

        #region Button event

        /// <summary>
        /// Returns the screen to an empty search: it clears the text, list, details and pickup grid
        /// and shows the keyboard when ShowKeyboard is not 0. It also sets CustomerID to -1,
        /// unchecks the first-name toggle and hides the balance panel.
        /// </summary>
        private void btnInitSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtSearchBox.Text = "";
                lblCustomerInfo.Content = "";
                
                txtSearchBox.Focus();
                cvCustomerInfo.Visibility = Visibility.Visible;

                clearAllCustomerListLabels();
                cvCustomerList.Visibility = Visibility.Hidden;
                clearCustomerInfo();
                gridPickupInvoices.Clear();

                if (Options.ShowKeyboard != 0)
                {
                    grdKeyboard.Visibility = Visibility.Visible;
                }
                CustomerID = -1;

                btnFirstName.IsChecked = false;

                txtTotalBalance.Text = "";
				txtTotalPieces.Text = "";
                hideBalanceInfo();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnInitSearch_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnInitSearch_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the customer edit window for the current CustomerID and switches to it.
        /// </summary>
        private void btnEditCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EditCustomer EditCustomerWindow = new EditCustomer(CustomerID);
                GlobalModules.JumpToWindow(this, EditCustomerWindow);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnEditCustomer_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnEditCustomer_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens a drop-off window for the current customer only when customerID is at least 1.
        /// GlobalValue.PrepayHoldList is cleared first, the shown balance text is handed to the
        /// window, and the window is marked as not being for a new customer.
        /// </summary>
        private void btnDropOff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (customerID >= 1)
                {
                    GlobalValue.PrepayHoldList = null;
                    DropOffNew dropOffWindow = new DropOffNew(CustomerID);
                    dropOffWindow.StrChargeBalance = lblBalance.Content.ToString();
                    dropOffWindow.boNewCustomer = false;
                    GlobalModules.JumpToWindow(this, dropOffWindow);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnDropOff_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnDropOff_Click : " + ex.Message.ToString());
            }
        }

        #endregion
	}
}
