/*
 * Shows active VIP customers in two pages of 39 label slots each and opens a customer's DropMain
 * screen when a filled slot is clicked. The constructor builds the SQL Server connection string,
 * binds each slot's name, phone and amount labels into list A or list B, loads the customers, then
 * fills the slots in list order. Each slot keeps the ID of the customer shown in it, which
 * VIP_Clicked reads back from the clicked canvas's name. The order of these steps matters: the
 * query needs the finished connection string, and the display indexes into the slot lists built
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;

namespace MainModule.Drop
{
    public partial class VipCustomer : UserControl
    {
        /// <summary>
        /// Built only by appending, so setDBConnetionInfoString must run exactly once; a second
        /// call would add a second copy of every key.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Slots for page A. Index i holds the labels numbered i + 1, so A01 is index 0 and A39 is
        /// index 38, matching the position - 1 lookup in VIP_Clicked.
        /// </summary>
        private List<VIPCustomerControl> vipCustomerControlsA = new List<VIPCustomerControl>();
        /// <summary>
        /// Slots for page B, built the same way; with page A this gives room for at most 78
        /// customers.
        /// </summary>
        private List<VIPCustomerControl> vipCustomerControlsB = new List<VIPCustomerControl>();
        /// <summary>
        /// Filled in the query's order, VIP ascending, and that order decides which slot each
        /// customer gets.
        /// </summary>
        private List<VIPCustomer> vipCustomers = new List<VIPCustomer>();

        public VipCustomer()
        {
            InitializeComponent();
            setDBConnetionInfoString();
            initializeControlsA();
            initializeControlsB();
            readVIPCustomerInfo();
            displayVIPCustomerToCanvas();
        }

        private void setDBConnetionInfoString()
        {
            // The server is written as "address,port", which is the SqlClient syntax for a server
            // with an explicit port; the catalog name is fixed.
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Clears all three labels and sets the slot ID to -1, so an unused slot fails the ID &gt;
        /// 0 test in VIP_Clicked and a click on it does nothing.
        /// </summary>
        private void addVIPCustomerControl(List<VIPCustomerControl> controls, Label lblName, Label lblPhone, Label lblAmt)
        {
            lblName.Content = "";
            lblPhone.Content = "";
            lblAmt.Content = "";

            VIPCustomerControl control = new VIPCustomerControl();
            control.lblName = lblName;
            control.lblPhone = lblPhone;
            control.lblAmt = lblAmt;
            control.ID = -1;
            controls.Add(control);
        }

        private void initializeControlsA()
        {
            // The call order sets the list index; reordering these lines would make a click on one
            // canvas resolve to another slot's customer.
            addVIPCustomerControl(vipCustomerControlsA, lblNameA01, lblPhoneA01, lblAmtA01);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA02, lblPhoneA02, lblAmtA02);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA03, lblPhoneA03, lblAmtA03);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA04, lblPhoneA04, lblAmtA04);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA05, lblPhoneA05, lblAmtA05);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA06, lblPhoneA06, lblAmtA06);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA07, lblPhoneA07, lblAmtA07);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA08, lblPhoneA08, lblAmtA08);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA09, lblPhoneA09, lblAmtA09);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA10, lblPhoneA10, lblAmtA10);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA11, lblPhoneA11, lblAmtA11);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA12, lblPhoneA12, lblAmtA12);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA13, lblPhoneA13, lblAmtA13);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA14, lblPhoneA14, lblAmtA14);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA15, lblPhoneA15, lblAmtA15);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA16, lblPhoneA16, lblAmtA16);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA17, lblPhoneA17, lblAmtA17);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA18, lblPhoneA18, lblAmtA18);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA19, lblPhoneA19, lblAmtA19);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA20, lblPhoneA20, lblAmtA20);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA21, lblPhoneA21, lblAmtA21);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA22, lblPhoneA22, lblAmtA22);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA23, lblPhoneA23, lblAmtA23);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA24, lblPhoneA24, lblAmtA24);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA25, lblPhoneA25, lblAmtA25);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA26, lblPhoneA26, lblAmtA26);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA27, lblPhoneA27, lblAmtA27);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA28, lblPhoneA28, lblAmtA28);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA29, lblPhoneA29, lblAmtA29);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA30, lblPhoneA30, lblAmtA30);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA31, lblPhoneA31, lblAmtA31);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA32, lblPhoneA32, lblAmtA32);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA33, lblPhoneA33, lblAmtA33);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA34, lblPhoneA34, lblAmtA34);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA35, lblPhoneA35, lblAmtA35);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA36, lblPhoneA36, lblAmtA36);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA37, lblPhoneA37, lblAmtA37);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA38, lblPhoneA38, lblAmtA38);
            addVIPCustomerControl(vipCustomerControlsA, lblNameA39, lblPhoneA39, lblAmtA39);
        }

        private void initializeControlsB()
        {
            // Same layout as page A: B01 is index 0 and B39 is index 38.
            addVIPCustomerControl(vipCustomerControlsB, lblNameB01, lblPhoneB01, lblAmtB01);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB02, lblPhoneB02, lblAmtB02);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB03, lblPhoneB03, lblAmtB03);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB04, lblPhoneB04, lblAmtB04);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB05, lblPhoneB05, lblAmtB05);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB06, lblPhoneB06, lblAmtB06);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB07, lblPhoneB07, lblAmtB07);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB08, lblPhoneB08, lblAmtB08);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB09, lblPhoneB09, lblAmtB09);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB10, lblPhoneB10, lblAmtB10);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB11, lblPhoneB11, lblAmtB11);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB12, lblPhoneB12, lblAmtB12);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB13, lblPhoneB13, lblAmtB13);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB14, lblPhoneB14, lblAmtB14);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB15, lblPhoneB15, lblAmtB15);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB16, lblPhoneB16, lblAmtB16);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB17, lblPhoneB17, lblAmtB17);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB18, lblPhoneB18, lblAmtB18);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB19, lblPhoneB19, lblAmtB19);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB20, lblPhoneB20, lblAmtB20);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB21, lblPhoneB21, lblAmtB21);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB22, lblPhoneB22, lblAmtB22);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB23, lblPhoneB23, lblAmtB23);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB24, lblPhoneB24, lblAmtB24);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB25, lblPhoneB25, lblAmtB25);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB26, lblPhoneB26, lblAmtB26);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB27, lblPhoneB27, lblAmtB27);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB28, lblPhoneB28, lblAmtB28);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB29, lblPhoneB29, lblAmtB29);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB30, lblPhoneB30, lblAmtB30);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB31, lblPhoneB31, lblAmtB31);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB32, lblPhoneB32, lblAmtB32);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB33, lblPhoneB33, lblAmtB33);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB34, lblPhoneB34, lblAmtB34);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB35, lblPhoneB35, lblAmtB35);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB36, lblPhoneB36, lblAmtB36);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB37, lblPhoneB37, lblAmtB37);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB38, lblPhoneB38, lblAmtB38);
            addVIPCustomerControl(vipCustomerControlsB, lblNameB39, lblPhoneB39, lblAmtB39);
        }

        private void readVIPCustomerInfo()
        {
            // SqlDataAdapter.Fill opens and closes a closed connection by itself. Any failure is
            // logged and shown, and the constructor still goes on to display whatever ended up in
            // vipCustomers.
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                // Only rows with VIP above zero and Active equal to 'True' are read, lowest VIP
                // first.
                SqlCommand command = new SqlCommand("Select * From Customer where ( VIP > 0 and Active = 'True' ) order by vip asc", connection);
                command.CommandType = CommandType.Text;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                // Runs after Fill has succeeded, so a failed query leaves the list unchanged,
                // which is empty at construction. A failure in the loop below leaves only the rows
                // added before it.
                vipCustomers.Clear();
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    VIPCustomer customer = new VIPCustomer();
                    customer.ID = Convert.ToInt32(row["ID"]);
                    // Builds "Last, First"; LastName "Doe" and FirstName "Jane" give "Doe, Jane".
                    customer.Name = row["LastName"].ToString() + ", " + row["FirstName"].ToString();
                    // Area 555, middle 123 and last 4567 give "(555)123-4567". A DBNull part turns
                    // into an empty string, so the brackets and dash still appear.
                    customer.PhoneNo = "(" + row["PhoneArea"].ToString() + ")" + row["PhoneMid"].ToString() + "-" + row["PhoneLast"].ToString();
                    vipCustomers.Add(customer);
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                // The error goes to the log file first and then to a dialog, which blocks until
                // the user dismisses it.
                GlobalModules.writeMessageToFile("DropMain - findCustomerWithID : " + ex.Message);
                MessageBox.Show("DropMain - findCustomerWithID : " + ex.Message);
            }
        }

        private void showCustomer(VIPCustomerControl control, VIPCustomer customer)
        {
            // The stored ID is what makes the slot clickable; the amount label is not set here.
            control.ID = customer.ID;
            control.lblName.Content = customer.Name;
            control.lblPhone.Content = customer.PhoneNo;
        }

        /// <summary>
        /// Fills page A first and then page B. With 10 customers the for loop ends at index 10 and
        /// the while loop does not run. With 45, A gets indexes 0 to 38, and B slots 0 to 5 get
        /// indexes 39 to 44. Customers past index 77 are not shown.
        /// </summary>
        private void displayVIPCustomerToCanvas()
        {
            int index = 0;
            // Hidden by default and made visible only once page A is full. With exactly 39
            // customers it is shown even though page B stays empty.
            btnNext.Visibility = Visibility.Hidden;

            if (vipCustomers.Count > 0)
            {
                for (; index < vipCustomers.Count; index++)
                {
                    showCustomer(vipCustomerControlsA[index], vipCustomers[index]);
                    // Index 38 is the last A slot. The manual increment is needed because break
                    // skips the loop's own increment; without it, customer 38 would also be placed
                    // in B slot 0.
                    if (index == 38)
                    {
                        index++;
                        btnNext.Visibility = Visibility.Visible;
                        break;
                    }
                }

                int pageIndex = 0;
                // pageIndex runs 39 behind index, so index 39 goes to B slot 0.
                while (index < vipCustomers.Count)
                {
                    showCustomer(vipCustomerControlsB[pageIndex], vipCustomers[index]);
                    // Index 77 is pageIndex 38, the last B slot. Stopping here keeps pageIndex
                    // from running past the 39 entries of list B.
                    if (index == 77)
                    {
                        break;
                    }
                    index++;
                    pageIndex++;
                }
            }
        }

        /// <summary>
        /// Parses the canvas name: the third character picks the page and the rest is the 1-based
        /// slot number. For a name of the form "xxA07", page is "A" and position is 7, so slot
        /// index 6 is read. A suffix that is not numeric makes Convert.ToInt16 throw.
        /// </summary>
        private void VIP_Clicked(object sender, MouseButtonEventArgs e)
        {
            string canvasName = (sender as Canvas).Name;
            string page = canvasName.Substring(2, 1);
            int position = Convert.ToInt16(canvasName.Substring(3));
            int customerID = -1;

            if (page == "A")
            {
                customerID = vipCustomerControlsA[position - 1].ID;
            }
            else if (page == "B")
            {
                customerID = vipCustomerControlsB[position - 1].ID;
            }

            // Empty slots still hold -1, and any other page letter leaves customerID at -1, so
            // neither of them navigates.
            if (customerID > 0)
            {
                DropMain dropMain = new DropMain(customerID, 0);
                GlobalModules.JumpToWindow(this, dropMain);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves two buttons, told apart by name. "btnNext" shows rdB01 and hides
            // rdA01, and "btnNextB" does the reverse. Any other name changes nothing.
            string buttonName = (sender as Button).Name;
            if (buttonName == "btnNext")
            {
                rdB01.Visibility = Visibility.Visible;
                rdA01.Visibility = Visibility.Hidden;
            }
            else if (buttonName == "btnNextB")
            {
                rdA01.Visibility = Visibility.Visible;
                rdB01.Visibility = Visibility.Hidden;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Navigates to DropMain through the generic JumpToWindow overload, with no customer ID
            // passed.
            GlobalModules.JumpToWindow<DropMain>(this);
        }
    }
}
