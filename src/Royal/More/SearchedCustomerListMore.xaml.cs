/*
 * Shows a ready-made list of customers thirteen at a time in a fixed set of row controls, with
 * forward and back paging, and sends a clicked row on to another screen. The caller sets
 * Customers, and FromScreen or Page_Origin, before the control loads. On load the rows are wired
 * to one click handler, collected in order into customerLists, and the first page is drawn.
 * Page_CurrentCustomersPageIndex is the shared paging state: displaySearchedCustomerList sets it
 * to the exclusive end of the rows just drawn, and the More and Back handlers read it to choose
 * the next start. A row click loads that customer's record by ID from the Customer table into
 * OneCustomer, then FromScreen and Page_Origin choose the screen to open with that data.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for SearchedCustomerListMore.xaml
    /// </summary>
    public partial class SearchedCustomerListMore : UserControl
    {
        /// <summary>
        /// Chooses navigation: the values 1, 2, 3 and 99 each have a branch in the return and click
        /// handlers, and any other value falls through to the Page_Origin checks.
        /// </summary>
        public int FromScreen { set; get; }

        /// <summary>
        /// The thirteen row controls in display order; slot j of a page shows customers[startIndex
        /// + j]. It is filled on load, so drawing must not run before
        /// createCustomerListsControlList.
        /// </summary>
        private List<zRCustomerList.rCustomerList> customerLists = new List<zRCustomerList.rCustomerList>();
        /// <summary>
        /// The full result being paged. It is read only by count and index, so it must be assigned
        /// through Customers before the control loads.
        /// </summary>
        private List<CustomerSimply> customers;

        /// <summary>
        /// Exclusive end index of the rows last drawn: with 30 customers it is 13 after the first
        /// page, 26 after the second and 30 after the last. btnBack sets it one below a page
        /// boundary just before drawing, so that displaySearchedCustomerList computes the right
        /// end.
        /// </summary>
        private int Page_CurrentCustomersPageIndex = 0;
        /// <summary>
        /// Holds the record loaded for the clicked row; when the lookup finds no row, it keeps its
        /// previous contents.
        /// </summary>
        private CustomerSimply OneCustomer = new CustomerSimply();

        /// <summary>
        /// Assigning this does not redraw anything; the rows are drawn from it when the control
        /// loads.
        /// </summary>
        public List<CustomerSimply> Customers
        {
            get { return customers; }
            set { customers = value; }
        }

        /// <summary>
        /// Read only where FromScreen has not already decided: in btnReturn_Click when FromScreen
        /// is not 1, 2, 3 or 99, and in CustomerListClicked for FromScreen 3 or an unmatched value.
        /// </summary>
        public int Page_Origin { get; set; }


        public SearchedCustomerListMore()
        {
            InitializeComponent();
        }

        #region Events Handler

        /// <summary>
        /// Order matters: the rows must be wired and collected into customerLists before the first
        /// page is drawn, because drawing indexes that list by slot.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            regisgerEventToCustomControls();
            createCustomerListsControlList();
            displaySearchedCustomerList(0);
        }

        /// <summary>
        /// Steps back one page of 13. Trace with 30 customers and the index at 30: pageNumber is
        /// 30/13=2, plus 1 for the remainder, so 3. The index becomes 2*13-1=25 and drawing starts
        /// at 13, where 25/13=1 gives an end of 26. From 26 the same steps give pageNumber 2, index
        /// 12 and start 0, ending at 13.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int pageNumber;

                #region New Code

                // An index of 13 or less means the first page is showing, so there is nothing
                // before it.
                if (Page_CurrentCustomersPageIndex <= 13) return;

                // Rounds up to the number of the page that is showing, counting from 1, so a
                // partial last page still counts as a page.
                pageNumber = Page_CurrentCustomersPageIndex / 13;
                if ((Page_CurrentCustomersPageIndex % 13) > 0) pageNumber++;

                // Set one below the start of the current page, because displaySearchedCustomerList
                // derives a full page's end from this value divided by 13. Without the minus one,
                // 30 customers would give an index of 26 and an end of 39, a page too far.
                Page_CurrentCustomersPageIndex = (pageNumber - 1) * 13 - 1;

                displaySearchedCustomerList((pageNumber - 2) * 13);

                #endregion
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnBack_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnBack_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Advances one page. The current index is already the exclusive end of the rows shown, so
        /// it serves as the next start.
        /// </summary>
        private void btnMore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                #region New Code

                // At or past the end of the list there is no further page; with zero customers
                // this returns every time.
                if (Page_CurrentCustomersPageIndex >= customers.Count) return;
                displaySearchedCustomerList(Page_CurrentCustomersPageIndex);

                #endregion
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnMore_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnMore_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns to the screen that opened this one. FromScreen is checked first, and Page_Origin
        /// 1 applies only when FromScreen is none of 1, 2, 3 and 99. Any other combination leaves
        /// this control in place.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
            else if (FromScreen == 2)
            {
                var sc = new SearchCustomer();
                sc.FromScreen = 1;
                GlobalModules.JumpToWindow(this, sc);
            }
            else if (FromScreen == 3)
            {
                var scc = new CustomerCredit();
                GlobalModules.JumpToWindow(this, scc);
            }
            else if (FromScreen == 99)
            {
                var scc = new SearchCustomer();
                scc.FromScreen = 99;
                GlobalModules.JumpToWindow(this, scc);
            }
            else if (Page_Origin == 1)
            {
                SearchMoreR sc = new SearchMoreR();
                sc.Page_Origin = 1;
                GlobalModules.JumpToWindow(this, sc);
            }
        }
        #endregion

        #region Custom Events

        /// <summary>
        /// All thirteen rows share one handler, which receives the row's CustomerAutoID, set to the
        /// customer's ID when the page is drawn.
        /// </summary>
        private void regisgerEventToCustomControls()
        {
            RCustomerList1.CustomerListClicked += CustomerListClicked;
            RCustomerList2.CustomerListClicked += CustomerListClicked;
            RCustomerList3.CustomerListClicked += CustomerListClicked;
            RCustomerList4.CustomerListClicked += CustomerListClicked;
            RCustomerList5.CustomerListClicked += CustomerListClicked;
            RCustomerList6.CustomerListClicked += CustomerListClicked;
            RCustomerList7.CustomerListClicked += CustomerListClicked;
            RCustomerList8.CustomerListClicked += CustomerListClicked;
            RCustomerList9.CustomerListClicked += CustomerListClicked;
            RCustomerList10.CustomerListClicked += CustomerListClicked;
            RCustomerList11.CustomerListClicked += CustomerListClicked;
            RCustomerList12.CustomerListClicked += CustomerListClicked;
            RCustomerList13.CustomerListClicked += CustomerListClicked;
        }

        /// <summary>
        /// Loads the first active Customer row with the given ID into OneCustomer, sending the ID
        /// as a SQL parameter. With no matching row OneCustomer is left as it was. On an error the
        /// message is logged and shown, and the caller goes on with whatever OneCustomer holds.
        /// </summary>
        private void findCustomerWithID(string parCustomerID)
        {
            try
            {
                string strSqlCommand = "";

                #region New Code

                System.Data.SqlClient.SqlConnection myConection = new System.Data.SqlClient.SqlConnection(DBConnectionInfo.dbConnectionString);

                #region get customer detail info corresponding to customer ID

                strSqlCommand = "Select * From Customer where ( ID = @ID) ";
                strSqlCommand = strSqlCommand + " and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (strSqlCommand != "")
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSqlCommand, myConection) { CommandType = System.Data.CommandType.Text };
                    cmd.Parameters.AddWithValue("@ID", parCustomerID);
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // Fill opens the closed connection itself and closes it again after reading,
                    // so the Close below finds it already closed.
                    da.Fill(ds);

                    customers = new List<CustomerSimply>();
                    // Only the first row is used. CustomerID, ID and BillingGroupID go through
                    // Convert.ToInt32, which throws on a DBNull value and sends control to the
                    // catch.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        OneCustomer = new CustomerSimply();
                        OneCustomer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerID"]);
                        OneCustomer.ID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
                        OneCustomer.PhoneArea = ds.Tables[0].Rows[0]["PhoneArea"].ToString();
                        OneCustomer.PhoneMid = ds.Tables[0].Rows[0]["PhoneMid"].ToString();
                        OneCustomer.PhoneLast = ds.Tables[0].Rows[0]["PhoneLast"].ToString();
                        OneCustomer.LastName = ds.Tables[0].Rows[0]["LastName"].ToString();
                        OneCustomer.FirstName = ds.Tables[0].Rows[0]["FirstName"].ToString();
                        OneCustomer.MemberID = ds.Tables[0].Rows[0]["MemberID"].ToString();
                        OneCustomer.Account = ds.Tables[0].Rows[0]["Account"].ToString();
                        OneCustomer.AccountBalance = ds.Tables[0].Rows[0]["AccountBalance"].ToString();
                        OneCustomer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[0]["BillingGroupID"]);
                        OneCustomer.Credit = ds.Tables[0].Rows[0]["Credit"].ToString();
                        OneCustomer.YTD = ds.Tables[0].Rows[0]["YTD"].ToString();
                        OneCustomer.Address = ds.Tables[0].Rows[0]["Address"].ToString();
                        OneCustomer.City = ds.Tables[0].Rows[0]["City"].ToString();
                        OneCustomer.Delivery = ds.Tables[0].Rows[0]["Delivery"].ToString();

                    }

                }

                #endregion

                myConection.Close();

                #endregion
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handles a click on any row; a null or empty ID is ignored before any lookup.
        /// </summary>
        private void CustomerListClicked(string strCustomerAutoID)
        {
            try
            {
                if (string.IsNullOrEmpty(strCustomerAutoID)) return;

                findCustomerWithID(strCustomerAutoID);

                // FromScreen 99, 2 and 1 open the history screen in the same way: the name as
                // Last,First, the three phone parts run together, an empty InvoiceNo and
                // FromScreen passed on. Each of these branches returns at once.
                if (FromScreen == 99)
                {
                    var p = new HistoryR(Convert.ToInt32(strCustomerAutoID));

                    p.CustomerName = OneCustomer.LastName + "," + OneCustomer.FirstName;
                    p.CustomerPhoneNo = OneCustomer.PhoneArea + OneCustomer.PhoneMid + OneCustomer.PhoneLast;
                    p.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + ", " + OneCustomer.State + " " + OneCustomer.Zipcode;
                    p.InvoiceNo = "";
                    p.FromScreen = FromScreen;

                    GlobalModules.JumpToWindow(this, p);
                    return;
                }
                else if (FromScreen == 2)
                {
                    var p = new HistoryR(Convert.ToInt32(strCustomerAutoID));

                    p.CustomerName = OneCustomer.LastName + "," + OneCustomer.FirstName;
                    p.CustomerPhoneNo = OneCustomer.PhoneArea + OneCustomer.PhoneMid + OneCustomer.PhoneLast;
                    p.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + ", " + OneCustomer.State + " " + OneCustomer.Zipcode;
                    p.InvoiceNo = "";
                    p.FromScreen = FromScreen;

                    GlobalModules.JumpToWindow(this, p);
                    return;
                }
                else if (FromScreen == 1)
                {
                    var p = new HistoryR(Convert.ToInt32(strCustomerAutoID));

                    p.CustomerName = OneCustomer.LastName + "," + OneCustomer.FirstName;
                    p.CustomerPhoneNo = OneCustomer.PhoneArea + OneCustomer.PhoneMid + OneCustomer.PhoneLast;
                    p.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + ", " + OneCustomer.State + " " + OneCustomer.Zipcode;
                    p.InvoiceNo = "";
                    p.FromScreen = FromScreen;

                    GlobalModules.JumpToWindow(this, p);
                    return;
                }
                else if (FromScreen == 3)
                {
                    // This branch does not return, so the Page_Origin check below still runs after
                    // the jump.
                    var scc = new CustomerCredit(Convert.ToInt32(strCustomerAutoID));
                    GlobalModules.JumpToWindow(this, scc);
                }

                // Reached for FromScreen 3 or an unmatched value. This path keys HistoryR by
                // OneCustomer.ID from the lookup rather than by the clicked text. It formats the
                // phone as (area) mid-last and passes Credit instead of InvoiceNo and FromScreen.
                if (Page_Origin == 1)
                {
                    var p = new HistoryR(OneCustomer.ID);

                    p.CustomerName = OneCustomer.LastName + ", " + OneCustomer.FirstName;
                    p.CustomerPhoneNo = "(" + OneCustomer.PhoneArea + ") " + OneCustomer.PhoneMid + "-" +
                                        OneCustomer.PhoneLast;
                    p.CustomerAddress = OneCustomer.Address + " " + OneCustomer.City + " " + OneCustomer.State + " " +
                                        OneCustomer.Zipcode;
                    p.CustomerCredit = OneCustomer.Credit;

                    GlobalModules.JumpToWindow(this, p);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - CustomerListClicked : " + ex.Message.ToString());
                MessageBox.Show(" R -SearchedCustomer - CustomerListClicked : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fixes the slot order used when drawing: slot 0 is RCustomerList1 and slot 12 is
        /// RCustomerList13.
        /// </summary>
        private void createCustomerListsControlList()
        {
            try
            {
                customerLists.Add(RCustomerList1);
                customerLists.Add(RCustomerList2);
                customerLists.Add(RCustomerList3);
                customerLists.Add(RCustomerList4);
                customerLists.Add(RCustomerList5);
                customerLists.Add(RCustomerList6);
                customerLists.Add(RCustomerList7);
                customerLists.Add(RCustomerList8);
                customerLists.Add(RCustomerList9);
                customerLists.Add(RCustomerList10);
                customerLists.Add(RCustomerList11);
                customerLists.Add(RCustomerList12);
                customerLists.Add(RCustomerList13);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - createCustomerListsControlList() : " + ex.Message.ToString());
                MessageBox.Show(" R - SearchedCustomer - createCustomerListsControlList() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Blanks all thirteen rows, so a short last page shows no leftovers from the previous
        /// page.
        /// </summary>
        private void clearAllLists()
        {
            RCustomerList1.clearAllLabels();
            RCustomerList2.clearAllLabels();
            RCustomerList3.clearAllLabels();
            RCustomerList4.clearAllLabels();
            RCustomerList5.clearAllLabels();
            RCustomerList6.clearAllLabels();
            RCustomerList7.clearAllLabels();
            RCustomerList8.clearAllLabels();
            RCustomerList9.clearAllLabels();
            RCustomerList10.clearAllLabels();
            RCustomerList11.clearAllLabels();
            RCustomerList12.clearAllLabels();
            RCustomerList13.clearAllLabels();
        }

        /// <summary>
        /// Draws up to 13 customers from startIndex and stores the exclusive end in
        /// Page_CurrentCustomersPageIndex. A full page's end is the current index rounded down to a
        /// multiple of 13, plus 13. Callers must therefore set that index first: btnMore leaves it
        /// equal to startIndex, and btnBack sets it one below the page start. Any exception,
        /// including one from a null Customers list, is logged and shown.
        /// </summary>
        private void displaySearchedCustomerList(int startIndex)
        {
            try
            {
                #region New Code

                clearAllLists();

                // Rows left from startIndex; for example, 30 customers from 26 leaves 4.
                int EndIndex = customers.Count - startIndex;

                if (EndIndex > 13)
                {
                    // More than a page remains, so the end is the page boundary above the current
                    // index; an index of 13 gives 13 + 13 = 26.
                    EndIndex = 13 + (Page_CurrentCustomersPageIndex / 13) * 13;
                }
                else
                {
                    // A page or less remains, so the end is the list count. With zero customers
                    // and a start of 0 this is 0, and no row is drawn.
                    EndIndex += startIndex;
                }

                int j = 0;
                for (int i = startIndex; i < EndIndex; i++)
                {
                    customerLists[j].Name = customers[i].LastName + "," + customers[i].FirstName;
                    customerLists[j].PhoneNo = "(" + customers[i].PhoneArea + ") " + customers[i].PhoneMid + "-" + customers[i].PhoneLast;
                    // The ID stored here is what the row passes back to CustomerListClicked.
                    customerLists[j].CustomerAutoID = customers[i].ID.ToString();

                    // Account 1 or 2 adds A and Delivery True adds D, so Account 2 with Delivery
                    // True gives A D with a trailing space.
                    string strOption = "";
                    if (customers[i].Account == "1") strOption += "A ";
                    if (customers[i].Account == "2") strOption += "A ";
                    if (customers[i].Delivery == "True") strOption += "D ";
                    customerLists[j].Options = strOption;

                    customerLists[j].setLabels();
                    j++;
                }

                // This becomes the next start for btnMore and the value btnBack rounds up to a
                // page number.
                Page_CurrentCustomersPageIndex = EndIndex;

                #endregion
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
                MessageBox.Show(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs the same steps as displaySearchedCustomerList line for line. It clears the rows,
        /// draws the same 13-row window with the same labels and option flags, and moves
        /// Page_CurrentCustomersPageIndex to the end index, so both give identical results from the
        /// same state.
        /// </summary>
        private void displaySearchedCustomerList_OLD(int startIndex)
        {
            try
            {
                #region New Code

                clearAllLists();

                int EndIndex = customers.Count - startIndex;

                if (EndIndex > 13)
                {
                    EndIndex = 13 + (Page_CurrentCustomersPageIndex / 13) * 13;
                }
                else
                {
                    EndIndex += startIndex;
                }

                int j = 0;
                for (int i = startIndex; i < EndIndex; i++)
                {
                    customerLists[j].Name = customers[i].LastName + "," + customers[i].FirstName;
                    customerLists[j].PhoneNo = "(" + customers[i].PhoneArea + ") " + customers[i].PhoneMid + "-" + customers[i].PhoneLast;
                    customerLists[j].CustomerAutoID = customers[i].ID.ToString();

                    string strOption = "";
                    if (customers[i].Account == "1") strOption += "A ";
                    if (customers[i].Account == "2") strOption += "A ";
                    if (customers[i].Delivery == "True") strOption += "D ";
                    customerLists[j].Options = strOption;

                    customerLists[j].setLabels();
                    j++;
                }

                Page_CurrentCustomersPageIndex = EndIndex;

                #endregion
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
                MessageBox.Show(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
            }
        }

        #endregion
    }
}
