/*
 * Shows a prepared list of customers thirteen at a time in thirteen fixed row controls, and a row
 * click opens either the drop-off or the pickup screen for that customer. Customers and
 * DropOrPickup must be set before the control loads, since the Loaded handler wires the rows,
 * gathers them into an ordered list and draws the first page. Paging runs through one shared
 * counter, Page_CurrentCustomersPageIndex. displaySearchedCustomerList reads it to size a full
 * page and writes it as the index just past the last row shown, and the More and Back handlers set
 * or read it before each redraw.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal.Pickup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// SearchedCustomer.xaml 的交互逻辑
    /// </summary>
    public partial class SearchedCustomer : UserControl
    {
        /// <summary>
        /// One past the index of the last customer drawn, e.g. 13 after the first page; Back writes
        /// a value one below a page boundary here so the next redraw's integer division lands on
        /// the wanted page.
        /// </summary>
        int Page_CurrentCustomersPageIndex = 0;
        private List<MainModule.Model.CustomerSimply> customers;
        /// <summary>
        /// Row controls in screen order, so position j in this list is the j-th row of the current
        /// page.
        /// </summary>
        private List<zRCustomerList.rCustomerList> customerLists = new List<zRCustomerList.rCustomerList>();

        public List<CustomerSimply> Customers
        {
            get { return customers; }
            set { customers = value; }
        }

        /// <summary>
        /// 1 routes row clicks to drop-off and 2 to pickup; the Return button treats every value
        /// but 2 as drop-off.
        /// </summary>
        public int DropOrPickup { get; set; }

        public SearchedCustomer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: displaySearchedCustomerList indexes customerLists, so the list must
        /// be filled before the first page is drawn.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            regisgerEventToCustomControls();
            createCustomerListsControlList();
            displaySearchedCustomerList(0);
        }

        private void regisgerEventToCustomControls()
        {
            RCustomerList1.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList2.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList3.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList4.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList5.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList6.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList7.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList8.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList9.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList10.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList11.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList12.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
            RCustomerList13.CustomerListClicked += new zRCustomerList.rCustomerList.CustomerListClickedHander(CustomerListClicked);
        }

        /// <summary>
        /// Handles a click on any of the thirteen rows, receiving the id that
        /// displaySearchedCustomerList stored in that row.
        /// </summary>
        private void CustomerListClicked(string strCustomerAutoID)
        {
            try
            {
                if (String.IsNullOrEmpty(strCustomerAutoID))
                {
                    return;
                }

                // For any DropOrPickup value other than 1 or 2 the click does nothing.
                if (DropOrPickup == 1)
                {
                    // A non-numeric id makes Convert.ToInt32 throw, which the catch below logs and
                    // shows.
                    DropOffRoyal dropofferUI = new DropOffRoyal(Convert.ToInt32(strCustomerAutoID));
                    dropofferUI.FromScreen = 88;
                    GlobalModules.JumpToWindow(this, dropofferUI);
                }

                else if (DropOrPickup == 2)
                {
                    PickupRoyalTwo pickupRoyalTow = new PickupRoyalTwo(Convert.ToInt32(strCustomerAutoID));
                    GlobalModules.JumpToWindow(this, pickupRoyalTow);
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - CustomerListClicked : " + ex.Message.ToString());
                MessageBox.Show(" R -SearchedCustomer - CustomerListClicked : " + ex.Message.ToString());
            }
        }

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

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (DropOrPickup == 2)
            {
                GlobalModules.JumpToWindow<PickupSearch>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<DropSearch>(this);
            }

        }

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
        /// Fills rows from the top with customers starting at startIndex and stores the end index
        /// in Page_CurrentCustomersPageIndex; if Customers is null, Count throws and the catch logs
        /// and shows the error.
        /// </summary>
        private void displaySearchedCustomerList(int startIndex)
        {
            try
            {
                clearAllLists();

                // Number of customers left from startIndex, of which at most 13 fit.
                int endIndex = customers.Count - startIndex ;
                if (endIndex > 13)
                {
                    // When more than 13 remain, the end comes from the counter rather than from
                    // startIndex, so callers must keep the two in step: with 30 customers, More
                    // from 13 gives 13 + (13 / 13) * 13 = 26, showing indices 13 to 25.
                    endIndex = 13 + (Page_CurrentCustomersPageIndex / 13) * 13;
                }
                else
                {
                    // A partial page runs to the end of the list: with 30 customers and startIndex
                    // 26, endIndex is 4 + 26 = 30.
                    endIndex += startIndex;
                }

                int j = 0;
                for (int i = startIndex; i < endIndex; i++)
                {
                    customerLists[j].Name = customers[i].LastName + "," + customers[i].FirstName;
                    customerLists[j].PhoneNo = "(" + customers[i].PhoneArea + ") " + customers[i].PhoneMid + "-" + customers[i].PhoneLast;
                    customerLists[j].CustomerAutoID = customers[i].ID.ToString();

                    // Account values 1 and 2 both mark the row with A, and a Delivery of the text
                    // True adds D, so Account 2 with delivery gives "A D ".
                    string strOptions = "";
                    if (customers[i].Account == "1")
                    {
                        strOptions = strOptions + "A " ;
                    }

                    if (customers[i].Account == "2")
                    {
                        strOptions = strOptions + "A " ;
                    }

                    if (customers[i].Delivery == "True")
                    {
                        strOptions = strOptions + "D " ;
                    }
                    customerLists[j].Options = strOptions;
                    customerLists[j].setLabels();
                    j++;
                }

                // Saved for More, which resumes here, and for Back, which derives the current page
                // from it.
                Page_CurrentCustomersPageIndex = endIndex;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
                MessageBox.Show(" R - SearchedCustomer - displaySearchedCustomerList() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Steps one page back; at 13 or less the first page is already shown.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (Page_CurrentCustomersPageIndex <= 13)
            {
                return;
            }

            // Rounds up to the page number of the rows shown: 30 gives 2, plus 1 for the remainder
            // 4, so page 3.
            int nPageID = Page_CurrentCustomersPageIndex / 13;
            if (Page_CurrentCustomersPageIndex % 13 > 0)
            {
                nPageID++;
            }
            // One below the start of the current page, so the redraw's division yields the
            // previous page: page 3 gives 25, start (3 - 2) * 13 = 13 and endIndex 13 + (25 / 13)
            // * 13 = 26; from page 2 this gives 12 and start 0, so the first page ends at 13.
            Page_CurrentCustomersPageIndex = (nPageID - 1) * 13 - 1;
            displaySearchedCustomerList((nPageID - 2) * 13);
        }

        private void btnMore_Click(object sender, RoutedEventArgs e)
        {
            // Stops once the last customer has been drawn; otherwise the next page starts where
            // the last one ended.
            if (Page_CurrentCustomersPageIndex >= customers.Count())
            {
                return;
            }
            displaySearchedCustomerList(Page_CurrentCustomersPageIndex);
        }
    }
}
