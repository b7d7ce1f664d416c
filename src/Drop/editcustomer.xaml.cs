/*
 * Edits one existing customer record on a WPF screen. On load it fills the lookup combo boxes from
 * the AccountGroup, CellCarrier, DeliveryRoute, BillingPeriod and Item tables, then reads the
 * customer row and the newest CCToken row into the form. Saving runs UpdateCustomer, which writes
 * the form back to the Customer row chosen by CustomerID, and then jumps to another screen picked
 * by FromScreen or by Options.Version. Delete first requires an employee check and a yes/no
 * prompt, then marks the customer inactive and removes its invoice and income rows. An on-screen
 * keyboard types into whichever text box last lost keyboard focus, tracked in _currentTextbox, and
 * most queries open their own SqlConnection from connectionString, which the constructor builds.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MainModule.Model;
using System.Data.SqlClient;
using System.Windows.Documents;
using System.ServiceProcess;
using System.Windows.Automation;

namespace MainModule.Drop
{
    /// <summary>
    /// EditCustomer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditCustomer : UserControl
    {
        /// <summary>
        /// Target of the on-screen keyboard. TextBoxLostKeyboardFocus stores the text box that most
        /// recently lost keyboard focus, and Keyboard_Clicked and bClear_Click edit that box. It
        /// stays null until some text box has lost focus, so a key handled before then ends in
        /// Keyboard_Clicked's catch.
        /// </summary>
        TextBox _currentTextbox;
        /// <summary>
        /// Route ID to reselect after btnCreateRoute_Click rebuilds the route list.
        /// getCustomerInfoFromDB loads it from DeliveryRouteGroup, and it is refreshed each time
        /// the route drop-down closes.
        /// </summary>
        int Page_DeliveryRouteGroup;
        /// <summary>
        /// Billing group ID that btnSetupGroup_Click reselects after rebuilding the group list;
        /// only getCustomerInfoFromDB assigns it.
        /// </summary>
        int Page_AccountGroup;
        /// <summary>
        /// Kept in step with the two discount date pickers by their SelectedDateChanged handlers. A
        /// cleared picker stands in as today and as ten years ahead, the same defaults
        /// getDisountDate applies when saving.
        /// </summary>
        DateTime dtDiscountFrom;
        DateTime dtDiscountTo;
        /// <summary>
        /// Primary key (Customer.ID) of the row being edited; the customer, token, invoice and
        /// visit-count queries all filter on it.
        /// </summary>
        int customerID;

        /// <summary>
        /// When the parameterless constructor is used, this has to be set before the control raises
        /// Loaded, because UserControl_Loaded reads the customer with it; left at 0, the load
        /// queries search for ID 0.
        /// </summary>
        public int CustomerID
        {
            get { return customerID; }
            set { customerID = value; }
        }

        /// <summary>
        /// Chooses where save and cancel go. Values above 900 open ManagerR with MenuSelection =
        /// FromScreen - 900, so 903 gives 3; a value of 1 returns to DropOffRoyal, and anything
        /// else goes to DropMain. Delete uses the same split but lands on MainR for both of the
        /// first two cases.
        /// </summary>
        public int FromScreen { get; set; }


        /// <summary>
        /// Starts empty and is filled once by setDBConnetionInfoString in each constructor; that
        /// method appends, so a second call would add another full set of keys.
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// Billing address held outside the visible text boxes. It is loaded from the customer row,
        /// replaced by btnSetupBillingAddress_Click when its dialog returns OK, and written back by
        /// UpdateCustomer. Each part is kept non-null, so the VarChar parameters get empty text
        /// rather than null.
        /// </summary>
        private string strBillingAddress = "";
        private string strBillingAddress2 = "";
        private string strBillingCity = "";
        private string strBillingState = "";
        private string strBillingZipcode = "";

        /// <summary>
        /// Backing list for cboByPound, rebuilt by readByPoundFromDB. The saved IntCom3 is a
        /// position in this list, so its order decides which item a stored number refers to.
        /// </summary>
        private List<ByPound> byPounds = new List<ByPound>();

        /// <summary>
        /// Leaves customerID at 0, so the caller has to set CustomerID before the control loads.
        /// </summary>
        public EditCustomer()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Builds the connection string before storing the ID, so UserControl_Loaded, which runs
        /// later, can query with both.
        /// </summary>
        public EditCustomer(int parCustomerID)
        {
            InitializeComponent();

            setDBConnetionInfoString();

            customerID = parCustomerID;

        }

        /// <summary>
        /// Fills every combo box and the by-pound list before getCustomerInfoFromDB runs, because
        /// that method selects items by index or value, and those selections only take hold once
        /// the items exist. setBillingPeriod also writes default billing from/to days, which the
        /// customer read then replaces with the stored ones.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setAccountGroup();

            setCellCarrier();

            setDeliveryRoute();

            setBillingPeriod();

            readByPoundFromDB();

            getCustomerInfoFromDB();
            getCustomerTokenInfoFromDB();

            // Only a setting of 1 moves the keys; any other value keeps the key positions from the
            // XAML.
            if (Options.Keyboard == 1)
            {
                reArrangeKeyboard();
            }


            // A top margin of 380 is the lowered, visible keyboard position that bDown_Click and
            // the keyboard buttons also use; bUp_Click raises it to 5 and bHide_Click pushes it to
            // 790.
            grdKeyboard.Margin = new Thickness(20, 380, 0, 0);

            // The cursor starts in the address box; the on-screen keyboard targets a box only
            // after that box loses focus.
            txtAddress.Focus();
        }

        private void reArrangeKeyboard()     // moves the letter keys into QWERTY order
        {
            // Rows sit at top margins 82, 157 and 232, with keys roughly 75 units apart. For
            // example, q at left 0, w at 75 and e at 150 begin the top row; a at 10 and s at 85
            // begin the middle row; z at 20 and x at 95 begin the bottom row.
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
            bq.Margin = new Thickness(0, 82, 0, 0);
            br.Margin = new Thickness(225, 82, 0, 0);
            bs.Margin = new Thickness(85, 157, 0, 0);
            bt.Margin = new Thickness(300, 82, 0, 0);
            bu.Margin = new Thickness(450, 82, 0, 0);
            bv.Margin = new Thickness(245, 232, 0, 0);
            bw.Margin = new Thickness(75, 82, 0, 0);
            bx.Margin = new Thickness(95, 232, 0, 0);
            by.Margin = new Thickness(375, 82, 0, 0);
            bz.Margin = new Thickness(20, 232, 0, 0);
            // The four punctuation keys take the right-hand ends of the middle and bottom rows.
            bDash.Margin = new Thickness(686, 157, 0, 0);     //-
            bColon.Margin = new Thickness(545, 232, 0, 0);     //:
            bSlash.Margin = new Thickness(620, 232, 0, 0);     //Slash
            bPeriod.Margin = new Thickness(696, 232, 0, 0);     //Period
        }

        /// <summary>
        /// Loads active items of category 60 into byPounds, ordered by DisplayOrder and then
        /// ItemID, and binds them to cboByPound, which shows Description and uses ItemID as the
        /// value.
        /// </summary>
        private void readByPoundFromDB()

        {

            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by DisplayOrder, ItemID;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                // Clearing first keeps a repeated call from appending a second copy of the items.
                byPounds.Clear();

                if (sqlDs.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                    {
                        ByPound p = new ByPound();
                        p.ItemID = Convert.ToInt32(sqlDs.Tables[0].Rows[i]["ItemID"]);
                        p.Active = Convert.ToBoolean(sqlDs.Tables[0].Rows[i]["Active"]);
                        p.Description = Convert.ToString(sqlDs.Tables[0].Rows[i]["Description"]);
                        // Pieces feeds UpTolbs as text. Price and PriceGroup1 become two-decimal
                        // strings in invariant culture, so 12.5 becomes 12.50 whatever the
                        // machine's decimal separator is.
                        p.UpTolbs = Convert.ToString(sqlDs.Tables[0].Rows[i]["Pieces"]);
                        p.UpToPrice = Convert.ToDecimal(sqlDs.Tables[0].Rows[i]["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                        p.AdditionalPrice = Convert.ToDecimal(sqlDs.Tables[0].Rows[i]["PriceGroup1"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Every entry starts with Modified set to 0.
                        p.Modified = "0";

                        byPounds.Add(p);
                    }
                }

                cboByPound.ItemsSource = byPounds;
                cboByPound.DisplayMemberPath = "Description";
                cboByPound.SelectedValuePath = "ItemID";

                // Selecting the first entry gives a default that getCustomerInfoFromDB then
                // replaces with the stored IntCom3.
                if (cboByPound.Items.Count > 0)
                {
                    cboByPound.SelectedIndex = 0;
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }

            

        }


        /// <summary>
        /// Builds a SQL Server connection string from DBConnectionInfo in the form
        /// Password=...;User Id=...;Initial Catalog=TalneNo;Data Source=address,port, with the port
        /// after a comma. It appends to the current value, so it relies on connectionString still
        /// being empty.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + @"Password=" +
                                            DBConnectionInfo.password + ";";
            connectionString = connectionString + @"User Id=" +
                                                DBConnectionInfo.userID + ";";
            connectionString = connectionString + @"Initial Catalog=" + "TalneNo" + ";";
            connectionString = connectionString + @"Data Source=" +
                                                DBConnectionInfo.ipAddress + "," +
                                                DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Binds active AccountGroup rows, ordered by ID, to cboxGroupName as ID/GroupName pairs.
        /// The IDs are stored as strings, and getBillingGroupID converts the selected one back to a
        /// number.
        /// </summary>
        private void setAccountGroup()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From AccountGroup where ( Active = 'True' ) order by ID;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                List<ComboBoxData> abc = new List<ComboBoxData>();

                for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData d = new ComboBoxData();
                    d.ID = sqlDs.Tables[0].Rows[i]["ID"].ToString();
                    d.Value = sqlDs.Tables[0].Rows[i]["GroupName"].ToString();

                    abc.Add(d);
                }

                conn.Close();
                cboxGroupName.ItemsSource = abc;
                cboxGroupName.DisplayMemberPath = "Value";
                cboxGroupName.SelectedValuePath = "ID";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Binds active CellCarrier rows to cboxCarrier as ID/CarrierName pairs. getCarrierID turns
        /// the selected ID string into a number; with nothing selected, Convert.ToInt16 of a null
        /// value gives 0.
        /// </summary>
        private void setCellCarrier()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From CellCarrier where ( Active = 'True' ) order by ID;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                List<ComboBoxData> abc = new List<ComboBoxData>();

                for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData d = new ComboBoxData();
                    d.ID = sqlDs.Tables[0].Rows[i]["ID"].ToString();
                    d.Value = sqlDs.Tables[0].Rows[i]["CarrierName"].ToString();

                    abc.Add(d);
                }

                conn.Close();
                cboxCarrier.ItemsSource = abc;
                cboxCarrier.DisplayMemberPath = "Value";
                cboxCarrier.SelectedValuePath = "ID";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetCellCarrier : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills cboxRoute from active DeliveryRoute rows, ordered by RouteName rather than by ID.
        /// btnCreateRoute_Click calls it again after the route dialog closes, so new routes appear
        /// without reloading the screen.
        /// </summary>
        private void setDeliveryRoute()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From DeliveryRoute where ( Active = 'True' ) order by RouteName;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                List<ComboBoxData> abc = new List<ComboBoxData>();

                for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData d = new ComboBoxData();
                    d.ID = sqlDs.Tables[0].Rows[i]["ID"].ToString();
                    d.Value = sqlDs.Tables[0].Rows[i]["RouteName"].ToString();

                    abc.Add(d);
                }

                conn.Close();
                cboxRoute.ItemsSource = abc;
                cboxRoute.DisplayMemberPath = "Value";
                cboxRoute.SelectedValuePath = "ID";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills cboxBillingPeriodOption like setBillingPeriod, but sets no selection and no
        /// default from/to days.
        /// </summary>
        private void setBillingPeriod_OLD()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From BillingPeriod where ( Active = 'True' ) order by ID;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                List<ComboBoxData> abc = new List<ComboBoxData>();

                for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                {
                    ComboBoxData d = new ComboBoxData();
                    d.ID = sqlDs.Tables[0].Rows[i]["ID"].ToString();
                    d.Value = sqlDs.Tables[0].Rows[i]["BillingPeriodName"].ToString();

                    abc.Add(d);
                }

                conn.Close();
                cboxBillingPeriodOption.ItemsSource = abc;
                cboxBillingPeriodOption.DisplayMemberPath = "Value";
                cboxBillingPeriodOption.SelectedValuePath = "ID";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// When at least one active period exists, binds the periods, selects the first and copies
        /// that period's BillingFromDay and BillingToDay into the two text boxes as defaults. With
        /// no rows, the combo and the boxes are left as they are.
        /// </summary>
        private void setBillingPeriod()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From BillingPeriod where ( Active = 'True' ) order by ID;", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                if (sqlDs.Tables[0].Rows.Count >= 1)
                {
                    List<ComboBoxData> abc = new List<ComboBoxData>();
                    for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                    {
                        ComboBoxData d = new ComboBoxData();
                        d.ID = sqlDs.Tables[0].Rows[i]["ID"].ToString();
                        d.Value = sqlDs.Tables[0].Rows[i]["BillingPeriodName"].ToString();

                        abc.Add(d);
                    }

                    cboxBillingPeriodOption.ItemsSource = abc;
                    cboxBillingPeriodOption.DisplayMemberPath = "Value";
                    cboxBillingPeriodOption.SelectedValuePath = "ID";

                    cboxBillingPeriodOption.SelectedIndex = 0;

                    // These defaults last only until getCustomerInfoFromDB, called later in
                    // UserControl_Loaded, writes the customer's own BillingFrom and BillingTo.
                    txtBillingFrom.Text = sqlDs.Tables[0].Rows[0]["BillingFromDay"].ToString();
                    txtBillingTo.Text = sqlDs.Tables[0].Rows[0]["BillingToDay"].ToString();
                }


                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Saves, then leaves the screen. UpdateCustomer reports its own errors and returns
        /// normally, so navigation happens whether or not the update went through; only failures in
        /// building or jumping to the next screen reach this catch.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateCustomer();


                // A FromScreen above 900 carries a manager menu number offset by 900. The other
                // branches match btnCancel_Click, except that DropMain gets 0 here and 1 on
                // cancel.
                if (FromScreen > 900)
                {
                    MainModule.Royal.ManagerR mpwd = new MainModule.Royal.ManagerR();
                    mpwd.MenuSelection = FromScreen - 900;
                    GlobalModules.JumpToWindow(this, mpwd);
                }
                else if (FromScreen == 1)
                {
                    MainModule.Royal.Drop.DropOffRoyal dor = new MainModule.Royal.Drop.DropOffRoyal(customerID, 1);
                    GlobalModules.JumpToWindow(this, dor);
                }
                else
                {
                    DropMain dm = new DropMain(this.CustomerID, 0);
                    GlobalModules.JumpToWindow(this, dm);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the form back to the Customer row whose ID is CustomerID in one UPDATE. Text
        /// boxes feed VarChar parameters, helper methods turn radio buttons, check boxes, combos
        /// and numeric boxes into codes, and a few columns get fixed values on each save. Errors
        /// are shown and logged here rather than thrown, so callers cannot tell whether the row
        /// changed.
        /// </summary>
        private void UpdateCustomer()

        {

            string ccToken = "";

            try
            {


                SqlConnection conn = new SqlConnection(connectionString);

                conn.Open();

                SqlCommand cmd = conn.CreateCommand();

                // The WHERE clause names the row by the numeric key in CustomerID. The CustomerID
                // column in the SET list is a separate customer number, the one shown in
                // lblCustomerNo.
                cmd.CommandText = "update Customer set PriceGroupID=@PriceGroupID, " +
                        "PhoneArea=@PhoneArea, " +
                        "PhoneMid=@PhoneMid, " +
                        "PhoneLast=@PhoneLast, " +
                        "LastName=@LastName, " +
                        "FirstName=@FirstName, " +
                        "Address=@Address, " +
                        "Address2=@Address2, " +
                        "City=@City, " +
                        "State=@State, " +
                        "Zipcode=@Zipcode, " +
                        "MemberID=@MemberID, " +
                        "BirthMonth=@BirthMonth, " +
                        "BirthDay=@BirthDay, " +
                        "BirthYear=@BirthYear, " +
                        "EMail=@EMail, " +
                        "PopupNote=@PopupNote, " +
                        "InvoiceNote=@InvoiceNote, " +
                        "StarchInfo=@StarchInfo, " +
                        "PrintCustomerInvoice=@PrintCustomerInvoice, " +
                        "Account=@Account, " +
                        "BillingGroupID=@BillingGroupID, " +
                        "BillingAddress=@BillingAddress, " +
                        "BillingAddress2=@BillingAddress2, " +
                        "BillingCity=@BillingCity, " +
                        "BillingState=@BillingState, " +
                        "BillingZipcode=@BillingZipcode, " +
                        "Delivery=@Delivery, " +
                        "DeliveryRouteGroup=@DeliveryRouteGroup, " +
                        "DeliveryPayment=@DeliveryPayment, " +
                        "DeliveryComment=@DeliveryComment, " +
                        "DeliveryStopNo=@DeliveryStopNo, " +
                        "Balance=@Balance, " +
                        "DiscountDC=@DiscountDC, " +
                        "DiscountLD=@DiscountLD, " +
                        "DiscountAL=@DiscountAL, " +
                        "DiscountPO=@DiscountPO, " +
                        "DiscountOT=@DiscountOT, " +
                        "DiscountShirt=@DiscountShirt, " +
                        "DiscountShirtAmt=@DiscountShirtAmt, " +
                        "DiscountFrom=@DiscountFrom, " +
                        "DiscountTo=@DiscountTo, " +
                        "CellPhoneAreaCode=@CellPhoneAreaCode, " +
                        "CellPhoneMid=@CellPhoneMid, " +
                        "CellPhoneLast=@CellPhoneLast, " +
                        "CellPhoneCarrierID=@CellPhoneCarrierID, " +
                        "TextService=@TextService, " +
                        "Wholesale=@Wholesale, " +
                        "Ranking=@Ranking, " +
                        "LastVisit=@LastVisit, " +
                        "VIP=@VIP, " +
                        "IntCom1=@IntCom1, " +
                        "IntCom2=@IntCom2, " +
                        "IntCom3=@IntCom3, " +
                        "StrCom1=@StrCom1, " +
                        "StrCom2=@StrCom2, " +
                        "StrCom3=@StrCom3, " +
                        "CustCard=@CustCard, " +
                        "CustomerID = @CustomerID " +
                    " Where ID = " + this.CustomerID.ToString();

                // Parameters are declared with explicit SQL types and lengths. A value longer than
                // its declared VarChar size is cut to that size when sent, so a 31-character last
                // name goes out as its first 30 characters.
                cmd.Parameters.Add("@PriceGroupID", SqlDbType.Int);
                cmd.Parameters.Add("@PhoneArea", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@PhoneMid", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@PhoneLast", SqlDbType.VarChar, 4);
                cmd.Parameters.Add("@LastName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@FirstName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@Address", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Address2", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@City", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@State", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@Zipcode", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@MemberID", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@BirthMonth", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@BirthDay", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@BirthYear", SqlDbType.VarChar, 4);
                cmd.Parameters.Add("@EMail", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@PopupNote", SqlDbType.NText);
                cmd.Parameters.Add("@InvoiceNote", SqlDbType.NText);
                cmd.Parameters.Add("@StarchInfo", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@PrintCustomerInvoice", SqlDbType.Bit);
                cmd.Parameters.Add("@Account", SqlDbType.SmallInt);
                cmd.Parameters.Add("@BillingGroupID", SqlDbType.SmallInt);
                cmd.Parameters.Add("@BillingPeriod", SqlDbType.SmallInt);
                cmd.Parameters.Add("@BillingFrom", SqlDbType.SmallInt);
                cmd.Parameters.Add("@BillingTo", SqlDbType.SmallInt);
                cmd.Parameters.Add("@BillingAddress", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@BillingAddress2", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@BillingCity", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@BillingState", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@BillingZipcode", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@Delivery", SqlDbType.Bit);
                cmd.Parameters.Add("@DeliveryRouteGroup", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DeliveryPayment", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DeliveryComment", SqlDbType.NText);
                cmd.Parameters.Add("@DeliveryStopNo", SqlDbType.SmallInt);
                cmd.Parameters.Add("@Balance", SqlDbType.Money);
                cmd.Parameters.Add("@DiscountDC", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountLD", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountAL", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountPO", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountOT", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountShirt", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DiscountShirtAmt", SqlDbType.Money); 
                cmd.Parameters.Add("@DiscountFrom", SqlDbType.Date);
                cmd.Parameters.Add("@DiscountTo", SqlDbType.Date);
                cmd.Parameters.Add("@CellPhoneAreaCode", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@CellPhoneMid", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@CellPhoneLast", SqlDbType.VarChar, 4);
                cmd.Parameters.Add("@CellPhoneCarrierID", SqlDbType.SmallInt);
                cmd.Parameters.Add("@TextService", SqlDbType.Bit);
                cmd.Parameters.Add("@Wholesale", SqlDbType.Bit);
                cmd.Parameters.Add("@Ranking", SqlDbType.Int);
                cmd.Parameters.Add("@LastVisit", SqlDbType.DateTime);
                cmd.Parameters.Add("@VIP", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom2", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom3", SqlDbType.Int);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom3", SqlDbType.VarChar, 100);
                cmd.Parameters.Add("@CustCard", SqlDbType.VarChar, 15);
                cmd.Parameters.Add("@CustomerID", SqlDbType.Int);

                // The price group is stored as the combo's position, and getCustomerInfoFromDB
                // restores it by position, so reordering cboxPriceGroup's items changes what
                // stored values mean. No selection gives -1.
                cmd.Parameters["@PriceGroupID"].Value = cboxPriceGroup.SelectedIndex;
                cmd.Parameters["@PhoneArea"].Value = txtAreaCode.Text == null ? "" : txtAreaCode.Text;     // if it's null, insert blank
                cmd.Parameters["@PhoneMid"].Value = txtPhoneMid.Text == null ? "" : txtPhoneMid.Text; 
                cmd.Parameters["@PhoneLast"].Value = txtPhoneLast.Text == null ? "" : txtPhoneLast.Text; 
                cmd.Parameters["@LastName"].Value = txtLastName.Text == null ? "" : txtLastName.Text; 
                cmd.Parameters["@FirstName"].Value = txtFirstName.Text == null ? "" : txtFirstName.Text; 
                cmd.Parameters["@Address"].Value = txtAddress.Text == null ? "" : txtAddress.Text; 
                cmd.Parameters["@Address2"].Value = txtAddress2.Text == null ? "" : txtAddress2.Text; 
                cmd.Parameters["@City"].Value = txtCity.Text == null ? "" : txtCity.Text; 
                cmd.Parameters["@State"].Value = txtState.Text == null ? "" : txtState.Text; 
                cmd.Parameters["@Zipcode"].Value = txtZipcode.Text == null ? "" : txtZipcode.Text; 
                cmd.Parameters["@BirthMonth"].Value = txtBirthMonth.Text == null ? "" : txtBirthMonth.Text;
                cmd.Parameters["@BirthDay"].Value = txtBirthDay.Text == null ? "" : txtBirthDay.Text;
                cmd.Parameters["@BirthYear"].Value = txtBirthYear.Text == null ? "" : txtBirthYear.Text; 
                cmd.Parameters["@EMail"].Value = txtEmail.Text == null ? "" : txtEmail.Text; 
                cmd.Parameters["@PopupNote"].Value = txtPopupNote.Text == null ? "" : txtPopupNote.Text; 
                cmd.Parameters["@InvoiceNote"].Value = txtInvoiceNote.Text == null ? "" : txtInvoiceNote.Text;
                // The starch and account codes come from getStarchInfo and getAccountInfo, and
                // getCustomerInfoFromDB decodes the same codes on load.
                cmd.Parameters["@StarchInfo"].Value = getStarchInfo(); 
                cmd.Parameters["@PrintCustomerInvoice"].Value = chBoxPrintCustomerCopy.IsChecked.Value;
                cmd.Parameters["@Account"].Value = getAccountInfo();
                cmd.Parameters["@BillingGroupID"].Value = getBillingGroupID();
                cmd.Parameters["@BillingPeriod"].Value = cboxBillingPeriodOption.SelectedValue; 
                cmd.Parameters["@BillingFrom"].Value = txtBillingFrom.Text; 
                cmd.Parameters["@BillingTo"].Value = txtBillingTo.Text; 
                // The billing address comes from the fields loaded at start-up or set by the
                // billing address dialog, not from any text box.
                cmd.Parameters["@BillingAddress"].Value = strBillingAddress;
                cmd.Parameters["@BillingAddress2"].Value = strBillingAddress2;
                cmd.Parameters["@BillingCity"].Value = strBillingCity;
                cmd.Parameters["@BillingState"].Value = strBillingState;
                cmd.Parameters["@BillingZipcode"].Value = strBillingZipcode;
                cmd.Parameters["@Delivery"].Value = chboxDeliveryCustomer.IsChecked.Value;
                // Route, carrier and group IDs come from each combo's SelectedValue through
                // Convert.ToInt16, so an empty selection is saved as 0.
                cmd.Parameters["@DeliveryRouteGroup"].Value = getDeliveryRouteGroup();
                cmd.Parameters["@DeliveryPayment"].Value = chboxDeliveryPayment.IsChecked.Value;
                // DeliveryComment, Balance, Ranking, IntCom1, StrCom1 and StrCom2 get fixed values
                // (empty text or zero) on each save, replacing whatever the row held.
                cmd.Parameters["@DeliveryComment"].Value = "";
                cmd.Parameters["@DeliveryStopNo"].Value = getStopNo();
                cmd.Parameters["@Balance"].Value = 0.00M; 
                // Each discount box becomes a whole number, and blank or non-numeric text is saved
                // as 0.
                cmd.Parameters["@DiscountDC"].Value = getDiscount(txtDiscountDC); 
                cmd.Parameters["@DiscountLD"].Value = getDiscount(txtDiscountLD);
                cmd.Parameters["@DiscountAL"].Value = getDiscount(txtDiscountAL);
                cmd.Parameters["@DiscountPO"].Value = getDiscount(txtDiscountPO);
                cmd.Parameters["@DiscountOT"].Value = getDiscount(txtDiscountOT);
                cmd.Parameters["@DiscountShirt"].Value = getDiscount(txtDiscountShirt);

                // A blank shirt discount amount is sent as 0.00. Any other text goes to the Money
                // parameter as typed and is converted when the command runs.
                if (this.txtDiscountShirtAmt.Text == "")
                {
                    cmd.Parameters["@DiscountShirtAmt"].Value = "0.00";
                }
                else
                {
                    cmd.Parameters["@DiscountShirtAmt"].Value = this.txtDiscountShirtAmt.Text;
                }

                // An empty From picker saves today and an empty To picker saves ten years from
                // now, so undated discounts get a range from today to ten years ahead.
                cmd.Parameters["@DiscountFrom"].Value = getDisountDate(this.dpFrom, "From").ToString() == "" ? "" : getDisountDate(this.dpFrom, "From").ToString();
                cmd.Parameters["@DiscountTo"].Value = getDisountDate(this.dpTo, "To").ToString() == "" ? "" : getDisountDate(this.dpTo, "To").ToString();
                cmd.Parameters["@CellPhoneAreaCode"].Value = txtCellAreaCode.Text == null ? "" : txtCellAreaCode.Text; 
                cmd.Parameters["@CellPhoneMid"].Value = txtCellMid.Text == null ? "" : txtCellMid.Text;
                cmd.Parameters["@CellPhoneLast"].Value = txtCellLast.Text == null ? "" : txtCellLast.Text;
                cmd.Parameters["@CellPhoneCarrierID"].Value = getCarrierID();
                cmd.Parameters["@TextService"].Value = chboxTextService.IsChecked.Value;
                cmd.Parameters["@Wholesale"].Value = chboxWholesaleCustomer.IsChecked.Value;
                cmd.Parameters["@Ranking"].Value = 0;
                // LastVisit is stamped with the current time on each save from this screen.
                cmd.Parameters["@LastVisit"].Value = DateTime.Now;

                if (this.txtVIP.Text != "")
                {
                    cmd.Parameters["@VIP"].Value = this.txtVIP.Text;
                }

                // An empty visit count is set to 0 in the box itself before it is sent, so the
                // screen shows 0 afterwards.
                if (txtVisitCount.Text == "")
                {
                    txtVisitCount.Text = "0";
                }
                cmd.Parameters["@IntCom1"].Value = 0;
                cmd.Parameters["@IntCom2"].Value = this.txtVisitCount.Text;      // visit count
                // IntCom3 holds the position in cboByPound, which depends on readByPoundFromDB's
                // ordering and active filter; with nothing selected, -1 is stored.
                cmd.Parameters["@IntCom3"].Value = this.cboByPound.SelectedIndex;  // by lb item as per pounds     
                cmd.Parameters["@StrCom1"].Value = "";
                cmd.Parameters["@StrCom2"].Value = "";
                cmd.Parameters["@StrCom3"].Value = txtStrCom3.Text == null ? "" : txtStrCom3.Text;
                // When the business name contains this text, CustomerID, MemberID and Address are
                // all overwritten with the number from getNewCustomerID_Brimevel, replacing
                // whatever was typed in those boxes.
                if (BusinessInfo.BusinessName.ToUpper().Contains("ALNELIX"))
                {
                    // Each of these three calls runs its own phone lookup. If a lookup or number
                    // conversion fails, that call shows the exception and yields 1001.
                    cmd.Parameters["@CustomerID"].Value = getNewCustomerID_Brimevel(); // unique ID
                    cmd.Parameters["@MemberID"].Value = getNewCustomerID_Brimevel();
                    cmd.Parameters["@Address"].Value = getNewCustomerID_Brimevel();
                }
                else
                {
                    // Otherwise the customer number shown in lblCustomerNo is written back
                    // unchanged, and MemberID takes whatever is in txtCustomerID.
                    cmd.Parameters["@CustomerID"].Value = this.lblCustomerNo.Content.ToString();   
                    cmd.Parameters["@MemberID"].Value = this.txtCustomerID.Text == null ? "" : this.txtCustomerID.Text;      // unique ID
                }

                // Card text longer than two characters is made to start with CC, so 12345 becomes
                // CC12345. cc9876 is kept as typed, because the check compares in upper case. Two
                // characters or fewer save an empty value.
                if (txtVipCardNo.Text.Length > 2)
                {
                    if (!(txtVipCardNo.Text.ToUpper().Substring(0,2) == "CC"))
                    {
                        ccToken = "CC" + txtVipCardNo.Text;
                    }
                    else
                    {
                        ccToken = txtVipCardNo.Text;
                    }
                    
                }
                else
                {
                    ccToken = "";
                }
                
                cmd.Parameters["@CustCard"].Value = ccToken;

                // A non-numeric value in a numeric parameter, such as letters in the visit count,
                // surfaces here when SqlClient converts the values, and lands in the catch below.
                cmd.ExecuteNonQuery();

                conn.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show( "EditCustomer - UpdateCustomer : " + ex.Message.ToString());
                GlobalModules.writeMessageToFile("EditCustomer - UpdateCustomer : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a two-character code. The first digit is 1 for box and 0 otherwise; the second is
        /// 0 to 4 for no, light, medium, heavy and extra heavy starch. Box with medium starch gives
        /// 12, and a non-box pick with no starch gives 00. If no starch button is checked, the
        /// result is a single digit such as 1.
        /// </summary>
        private string getStarchInfo()
        {
            string strStarchInfo = "";

            if ((bool)rbtnBox.IsChecked)
            {
                strStarchInfo = strStarchInfo + "1";
            }
            else
            {
                strStarchInfo = strStarchInfo + "0";
            }

            if ((bool)rbtnNoStarch.IsChecked)
            {
                strStarchInfo = strStarchInfo + "0";
            }
            else if ((bool)rbtnLgtStarch.IsChecked)
            {
                strStarchInfo = strStarchInfo + "1";
            }
            else if ((bool)rbtnMedStarch.IsChecked)
            {
                strStarchInfo = strStarchInfo + "2";
            }
            else if ((bool)rbtnHvyStarch.IsChecked)
            {
                strStarchInfo = strStarchInfo + "3";
            }
            else if ((bool)rbtnExtHvyStarch.IsChecked)
            {
                strStarchInfo = strStarchInfo + "4";
            }
            else
            {
                strStarchInfo = strStarchInfo + "";
            }
            return strStarchInfo;
        }

        /// <summary>
        /// Maps the account radio buttons to 1 for individual, 2 for group and 0 when neither is
        /// checked. getCustomerInfoFromDB maps 1 and 2 back and leaves both buttons unchecked for
        /// any other value.
        /// </summary>
        private int getAccountInfo()
        {
            int intAccountInfo = 0;

            if ((bool)rbtnIndividualAct.IsChecked)
            {
                intAccountInfo = 1;
            }
            else if ((bool)rbtnGroupAct.IsChecked)
            {
                intAccountInfo = 2;
            }
            else
            {
                intAccountInfo = 0;
            }

            return intAccountInfo;
        }

        /// <summary>
        /// Combines the two delivery check boxes into a two-digit string, delivery first, so
        /// delivery on and payment off gives 10.
        /// </summary>
        private string getDeliveryInfo()
        {
            string strDeliveryInfo = "";

            if ((bool)chboxDeliveryCustomer.IsChecked)
            {
                strDeliveryInfo = "1";
            }
            else
            {
                strDeliveryInfo = "0";
            }

            if ((bool)chboxDeliveryPayment.IsChecked)
            {
                strDeliveryInfo = strDeliveryInfo + "1";
            }
            else
            {
                strDeliveryInfo = strDeliveryInfo + "0";
            }

            return strDeliveryInfo;
        }

        /// <summary>
        /// Reads the stop number, falling back to 1 when GlobalModules.isNumeric rejects the text.
        /// A number that passes but lies outside the Int16 range makes Convert.ToInt16 throw, which
        /// UpdateCustomer's catch reports.
        /// </summary>
        private int getStopNo()
        {
            int i = 1;

            if (GlobalModules.isNumeric(txtStopNo.Text, NumberStyles.Integer))
            {
                i = Convert.ToInt16(txtStopNo.Text);
            }
            else
            {
                i = 1;
            }
            return i;
        }

        /// <summary>
        /// Works like getStopNo but falls back to 0, so a blank discount box saves 0.
        /// </summary>
        private int getDiscount(TextBox textBox)
        {
            int i = 0;

            if (GlobalModules.isNumeric(textBox.Text, NumberStyles.Integer))
            {
                i = Convert.ToInt16(textBox.Text);
            }
            else
            {
                i = 0;
            }

            return i;
        }

        private int getEmpID()
        {
            return 1;
        }

        /// <summary>
        /// Leaves without calling UpdateCustomer, using the same FromScreen routing as
        /// btnSave_Click, so edits on the form are not written.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                if (FromScreen > 900)
                {
                    MainModule.Royal.ManagerR mpwd = new MainModule.Royal.ManagerR();
                    mpwd.MenuSelection = FromScreen - 900;
                    GlobalModules.JumpToWindow(this, mpwd);
                }
                else if (FromScreen == 1)
                {
                    MainModule.Royal.Drop.DropOffRoyal dor = new MainModule.Royal.Drop.DropOffRoyal(customerID, 1);
                    GlobalModules.JumpToWindow(this, dor);
                }
                else
                {
                    DropMain dm = new DropMain(this.CustomerID, 1);
                    GlobalModules.JumpToWindow(this, dm);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the picker's date when one is chosen. Otherwise it returns today's date for From
        /// and the current time ten years ahead for To; any other label string falls back to today.
        /// </summary>
        private DateTime getDisountDate(DatePicker picker, string strFromOrTo)
        {
            DateTime d = DateTime.Now.Date;

            if (picker.SelectedDate == null)
            {
                if (strFromOrTo == "From")
                {
                    d = DateTime.Now.Date;
                }
                else if (strFromOrTo == "To")
                {
                    d = DateTime.Now.AddYears(10);
                }
            }
            else
            {
                d = (DateTime)picker.SelectedDate;
            }

            return d;
        }

        /// <summary>
        /// Tracks the From picker in dtDiscountFrom and uses today when the selection is cleared.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                dtDiscountFrom = DateTime.Now.Date;
                return;
            }
            dtDiscountFrom = (DateTime)date;
        }

        /// <summary>
        /// Tracks the To picker in dtDiscountTo and uses ten years from now when the selection is
        /// cleared.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                dtDiscountTo = DateTime.Now.AddYears(10);
                return;
            }
            dtDiscountTo = (DateTime)date;
        }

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
        /// Returns one more than the largest CustomerID among active customers, so 1450 gives 1451,
        /// and falls back to 1001 when ExecuteScalar returns null.
        /// </summary>
        private int getNewCustomerID()
        {
            int c = 1001;

            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("SELECT MAX(CustomerID) FROM Customer where ( Active = 'True' )", conn);

            conn.Open();
            object x = cmd.ExecuteScalar();                // select max(CustomerID) from Customer

            conn.Close();
            if (x != null)
            {
                c = Convert.ToInt32(x);
                c++;
            }
            else
            {
                c = 1001;
            }
            return c;
        }

        /// <summary>
        /// Derives a number from the phone's middle and last parts. ExecuteScalar returns the first
        /// column of the first matching Customer row, so any row with the same PhoneMid and
        /// PhoneLast counts as a match. For 555 and 0123, a match gives 15550123 and no match gives
        /// 5550123. Empty or non-digit text, or a value too large for Int32, throws into the catch,
        /// which shows the error and returns 1001.
        /// </summary>
        private int getNewCustomerID_Brimevel()
        {
            int c = 1001;

            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("SELECT * FROM Customer where PhoneMid = @PhoneMid And PhoneLast = @PhoneLast", conn);
                cmd.Parameters.AddWithValue("@PhoneMid", txtPhoneMid.Text);
                cmd.Parameters.AddWithValue("@PhoneLast", txtPhoneLast.Text);

                conn.Open();
                object x = cmd.ExecuteScalar();                // not null if the same phone already exists
                conn.Close();

                if (x != null)
                {
                    c = Convert.ToInt32("1" + txtPhoneMid.Text + txtPhoneLast.Text);       //  1 + Phone No , if we found same customer
                }
                else
                {
                    c = Convert.ToInt32(txtPhoneMid.Text + txtPhoneLast.Text);           //  Phone No , if we didn't find same customer
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return c;
        }

        /// <summary>
        /// Reads the active Customer row with this ID and spreads its columns over the form, the
        /// billing address fields and the two Page_ IDs. With no row, for example after
        /// DeleteCustomer, nothing changes. If a value cannot be converted, the fill stops at that
        /// column and the error is logged and shown, leaving later fields as they were.
        /// </summary>
        private void getCustomerInfoFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From Customer where ( Active = 'True' ) and ID = " + this.CustomerID.ToString(), conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                for (int i = 0; i < sqlDs.Tables[0].Rows.Count; i++)
                {
                    txtVIP.Text = sqlDs.Tables[0].Rows[i]["VIP"].ToString();
                    this.lblCustomerNo.Content = sqlDs.Tables[0].Rows[i]["CustomerID"].ToString();
                    this.txtAreaCode.Text = sqlDs.Tables[0].Rows[i]["PhoneArea"].ToString();
                    this.txtPhoneMid.Text = sqlDs.Tables[0].Rows[i]["PhoneMid"].ToString();
                    this.txtPhoneLast.Text = sqlDs.Tables[0].Rows[i]["PhoneLast"].ToString();
                    this.txtLastName.Text = sqlDs.Tables[0].Rows[i]["LastName"].ToString();
                    this.txtFirstName.Text = sqlDs.Tables[0].Rows[i]["FirstName"].ToString();
                    this.txtAddress.Text = sqlDs.Tables[0].Rows[i]["Address"].ToString();
                    this.txtAddress2.Text = sqlDs.Tables[0].Rows[i]["Address2"].ToString();
                    this.txtCity.Text = sqlDs.Tables[0].Rows[i]["City"].ToString();
                    this.txtState.Text = sqlDs.Tables[0].Rows[i]["State"].ToString();
                    this.txtZipcode.Text = sqlDs.Tables[0].Rows[i]["Zipcode"].ToString();
                    this.txtEmail.Text = sqlDs.Tables[0].Rows[i]["Email"].ToString();

                    this.txtBirthMonth.Text = sqlDs.Tables[0].Rows[i]["BirthMonth"].ToString();
                    this.txtBirthDay.Text = sqlDs.Tables[0].Rows[i]["BirthDay"].ToString();
                    this.txtBirthYear.Text = sqlDs.Tables[0].Rows[i]["BirthYear"].ToString();

                    this.txtVisitCount.Text = sqlDs.Tables[0].Rows[i]["IntCom2"].ToString();

                    // A NULL column becomes empty text here, because DBNull.ToString returns an
                    // empty string.
                    strBillingAddress = sqlDs.Tables[0].Rows[i]["BillingAddress"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["BillingAddress"].ToString();
                    strBillingAddress2 = sqlDs.Tables[0].Rows[i]["BillingAddress2"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["BillingAddress2"].ToString();
                    strBillingCity = sqlDs.Tables[0].Rows[i]["BillingCity"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["BillingCity"].ToString();
                    strBillingState = sqlDs.Tables[0].Rows[i]["BillingState"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["BillingState"].ToString();
                    strBillingZipcode = sqlDs.Tables[0].Rows[i]["BillingZipcode"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["BillingZipcode"].ToString();

                    // PriceGroupID is applied as a position in cboxPriceGroup, mirroring how
                    // UpdateCustomer saves it; NULL leaves the current selection.
                    if (DBNull.Value != sqlDs.Tables[0].Rows[i]["PriceGroupID"])
                    {
                        this.cboxPriceGroup.SelectedIndex = Convert.ToInt32(sqlDs.Tables[0].Rows[i]["PriceGroupID"]);
                    }

                    this.txtPopupNote.Text = sqlDs.Tables[0].Rows[i]["PopupNote"].ToString();
                    this.txtInvoiceNote.Text = sqlDs.Tables[0].Rows[i]["InvoiceNote"].ToString();

                    this.txtCustomerID.Text = sqlDs.Tables[0].Rows[i]["MemberID"].ToString();

                    string strStarchInfo = sqlDs.Tables[0].Rows[i]["StarchInfo"].ToString();

                    // StarchInfo is decoded by character, the reverse of getStarchInfo: the first
                    // is 0 for hanger or 1 for box, and the second is 0 to 4 for the starch level.
                    // Unknown digits leave the buttons untouched, and a value shorter than two
                    // characters makes Substring throw and ends the fill here.
                    if (strStarchInfo.Substring(0, 1) == "0")
                    {
                        this.rbtnHanger.IsChecked = true;
                    }
                    else if (strStarchInfo.Substring(0, 1) == "1")
                    {
                        this.rbtnBox.IsChecked = true;
                    }

                    if (strStarchInfo.Substring(1, 1) == "0")
                    {
                        this.rbtnNoStarch.IsChecked = true;
                    }
                    else if (strStarchInfo.Substring(1, 1) == "1")
                    {
                        this.rbtnLgtStarch.IsChecked = true;
                    }
                    else if (strStarchInfo.Substring(1, 1) == "2")
                    {
                        this.rbtnMedStarch.IsChecked = true;
                    }
                    else if (strStarchInfo.Substring(1, 1) == "3")
                    {
                        this.rbtnHvyStarch.IsChecked = true;
                    }
                    else if (strStarchInfo.Substring(1, 1) == "4")
                    {
                        this.rbtnExtHvyStarch.IsChecked = true;
                    }

                    this.txtDiscountDC.Text = sqlDs.Tables[0].Rows[i]["DiscountDC"].ToString();
                    this.txtDiscountLD.Text = sqlDs.Tables[0].Rows[i]["DiscountLD"].ToString();
                    this.txtDiscountAL.Text = sqlDs.Tables[0].Rows[i]["DiscountAL"].ToString();
                    this.txtDiscountPO.Text = sqlDs.Tables[0].Rows[i]["DiscountPO"].ToString();
                    this.txtDiscountOT.Text = sqlDs.Tables[0].Rows[i]["DiscountOT"].ToString();
                    this.txtDiscountShirt.Text = sqlDs.Tables[0].Rows[i]["DiscountShirt"].ToString();
                    // DiscountShirtAmt is shown with two decimals in invariant culture, so 1.5
                    // appears as 1.50. The two dates are parsed from their text form and cut to
                    // the date part.
                    this.txtDiscountShirtAmt.Text = Convert.ToDecimal(sqlDs.Tables[0].Rows[i]["DiscountShirtAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                    this.dpFrom.SelectedDate = DateTime.Parse(sqlDs.Tables[0].Rows[i]["DiscountFrom"].ToString()).Date;
                    this.dpTo.SelectedDate = DateTime.Parse(sqlDs.Tables[0].Rows[i]["DiscountTo"].ToString()).Date;

                    this.txtCellAreaCode.Text = sqlDs.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["CellPhoneAreaCode"].ToString();
                    this.txtCellMid.Text = sqlDs.Tables[0].Rows[i]["CellPhoneMid"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["CellPhoneMid"].ToString();
                    this.txtCellLast.Text = sqlDs.Tables[0].Rows[i]["CellPhoneLast"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["CellPhoneLast"].ToString();

                    if (DBNull.Value != sqlDs.Tables[0].Rows[i]["CellPhoneCarrierID"])
                    {
                        this.cboxCarrier.SelectedValue = Convert.ToInt32(sqlDs.Tables[0].Rows[i]["CellPhoneCarrierID"]);
                    }

                    this.chboxTextService.IsChecked = Convert.ToBoolean(sqlDs.Tables[0].Rows[i]["TextService"]);

                    this.chboxWholesaleCustomer.IsChecked = Convert.ToBoolean(sqlDs.Tables[0].Rows[i]["Wholesale"]);

                    this.chBoxPrintCustomerCopy.IsChecked = Convert.ToBoolean(sqlDs.Tables[0].Rows[i]["PrintCustomerInvoice"]);

                    // Account values 1 and 2 select individual or group; other values leave both
                    // unchecked, matching getAccountInfo's 0.
                    int accountType = Convert.ToInt32(sqlDs.Tables[0].Rows[i]["Account"]);


                    if (accountType == 1)
                    {
                        rbtnIndividualAct.IsChecked = true;
                    }
                    else if (accountType == 2)
                    {
                        rbtnGroupAct.IsChecked = true;
                    }

                    // The group is selected by ID and also remembered in Page_AccountGroup, which
                    // btnSetupGroup_Click uses to reselect it.
                    this.cboxGroupName.SelectedValue = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["BillingGroupID"]);
                    Page_AccountGroup = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["BillingGroupID"]);

                    // A NULL BillingPeriod keeps the first period chosen by setBillingPeriod.
                    if (DBNull.Value != sqlDs.Tables[0].Rows[i]["BillingPeriod"])
                    {
                        this.cboxBillingPeriodOption.SelectedValue = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["BillingPeriod"]);
                    }

                    this.txtBillingFrom.Text = sqlDs.Tables[0].Rows[i]["BillingFrom"].ToString();
                    this.txtBillingTo.Text = sqlDs.Tables[0].Rows[i]["BillingTo"].ToString();

                    this.txtStrCom3.Text = sqlDs.Tables[0].Rows[i]["StrCom3"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[i]["StrCom3"].ToString();

                    this.chboxDeliveryCustomer.IsChecked = Convert.ToBoolean(sqlDs.Tables[0].Rows[i]["Delivery"]);

                    if (DBNull.Value != sqlDs.Tables[0].Rows[i]["DeliveryRouteGroup"])
                    {
                        this.cboxRoute.SelectedValue = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["DeliveryRouteGroup"]);
                    }

                    // Remembered for btnCreateRoute_Click, which reselects this route after
                    // rebuilding the list.
                    Page_DeliveryRouteGroup = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["DeliveryRouteGroup"]);

                    // Only a stored 1 ticks the payment box; other values leave it as it was.
                    if (Convert.ToInt16(sqlDs.Tables[0].Rows[i]["DeliveryPayment"]) == 1)
                    {
                        this.chboxDeliveryPayment.IsChecked = true;
                    }

                    this.txtStopNo.Text = sqlDs.Tables[0].Rows[i]["DeliveryStopNo"].ToString();

                    // IntCom3 is applied as a position, so it relies on readByPoundFromDB having
                    // run first with the same ordering used when the value was saved.
                    this.cboByPound.SelectedIndex = Convert.ToInt16(sqlDs.Tables[0].Rows[i]["IntCom3"]);
                    

                    this.txtVipCardNo.Text = sqlDs.Tables[0].Rows[i]["CustCard"].ToString();
                }

                conn.Close();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("EditCustomer.getCustomerInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }


        /// <summary>
        /// Shows the saved card for this customer by taking the newest active CCToken row for this
        /// CustomerID, ordered by createdDate. The token box shows Token1 with Ext01 appended, and
        /// the last-four box shows six asterisks before the stored Last value, as in ******4321.
        /// With no rows, the card boxes keep their current text.
        /// </summary>
        private void getCustomerTokenInfoFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From CCToken where ( Active = 'True' ) and CustomerID = " + this.CustomerID.ToString() + " Order By createdDate desc", conn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet sqlDs = new DataSet();

                da.Fill(sqlDs);

                if (sqlDs.Tables[0].Rows.Count > 0)
                {
                    this.txtNameOnCard.Text = sqlDs.Tables[0].Rows[0]["Name"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[0]["Name"].ToString();
                    this.txtToken.Text = sqlDs.Tables[0].Rows[0]["Token1"].ToString() + sqlDs.Tables[0].Rows[0]["Ext01"].ToString();
                    this.txtCustomerKey.Text = sqlDs.Tables[0].Rows[0]["CustomerKey"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[0]["CustomerKey"].ToString();
                    this.txtLast4.Text = "******" + sqlDs.Tables[0].Rows[0]["Last"].ToString();
                    this.txtExp.Text = sqlDs.Tables[0].Rows[0]["Exp"].ToString() == "" ? "" : sqlDs.Tables[0].Rows[0]["Exp"].ToString();

                }
                conn.Close();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("EditCustomer.getCustomerInfoFromDB() : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// After the route dialog closes, clears and rebuilds the route list so new routes show up,
        /// then reselects the route remembered in Page_DeliveryRouteGroup. Setting ItemsSource to
        /// null first drops the old items before the new list is bound.
        /// </summary>
        private void btnCreateRoute_Click(object sender, RoutedEventArgs e)
        {
            dlgDeliveryRoute dr = new dlgDeliveryRoute();
            dr.ShowDialog();

            this.cboxRoute.ItemsSource = null;
            setDeliveryRoute();
            this.cboxRoute.SelectedValue = Page_DeliveryRouteGroup;


        }

        /// <summary>
        /// Keeps Page_DeliveryRouteGroup in step with the user's route pick, so a rebuild after
        /// creating a route keeps that pick; with nothing selected it records 0.
        /// </summary>
        private void cboxRoute_DropDownClosed(object sender, EventArgs e)
        {
            Page_DeliveryRouteGroup = getDeliveryRouteGroup();
        }

        /// <summary>
        /// Deletes the customer after three gates: the option check below, an employee check at
        /// level 1 and a yes/no prompt. Cancelling either dialog returns with nothing changed.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parsing the fourth character of VoidEditOpenDrawer throws when that character is
                // missing or not a digit, which skips the rest and shows the exception.
                Convert.ToInt16(Options.VoidEditOpenDrawer.Substring(3, 1));

                CheckEmployee checkEmp = new CheckEmployee();
                checkEmp.checkEmpLevel = 1;
                checkEmp.ShowDialog();

                if (checkEmp.DialogResult != "OK")
                {
                    return;
                }

                WindowYesNo dlg = new WindowYesNo();
                dlg.MyQuestion = "Do you want to delete this customer ? ";

                dlg.ShowDialog();

                if (dlg.DialogResult == "Yes")
                {
                    // The customer is flagged inactive first, and then its invoices and income
                    // rows are removed. Each step reports its own errors, so the second still runs
                    // if the first fails.
                    DeleteCustomer();
                    DeleteEveryHistory();


                    // Callers from the manager menu and from drop-off both land on MainR; any
                    // other caller returns to DropMain.
                    if (FromScreen > 900)
                    {
                        GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
                    }
                    else if (FromScreen == 1)
                    {
                        GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
                    }
                    else
                    {
                        DropMain dm = new DropMain(this.CustomerID, 1);
                        GlobalModules.JumpToWindow(this, dm);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes softly by setting Active to False on this customer's row. The row stays, but the
        /// queries here that filter on Active = 'True' stop returning it.
        /// </summary>
        private void DeleteCustomer()

        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);

                conn.Open();

                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "update Customer set Active=@Active " +
                    " Where ID = " + this.CustomerID.ToString();

                cmd.Parameters.Add("@Active", SqlDbType.Bit);
                cmd.Parameters["@Active"].Value = "False";

                cmd.ExecuteNonQuery();

                conn.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show("EditCustomer - DeleteCustomer : " + ex.Message.ToString());
                GlobalModules.writeMessageToFile("EditCustomer - DeleteCustomer : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Retires every CCToken row whose Token1 equals the token box text: it marks the row
        /// inactive, moves it to CustomerID 9999999 and stores today's short date text in Ext02.
        /// Those rows then fall outside getCustomerTokenInfoFromDB's filter. The card boxes are
        /// cleared only after the update succeeds.
        /// </summary>
        private void DeleteToken()
        {
            try
            {

                SqlConnection conn = new SqlConnection(connectionString);

                conn.Open();

                SqlCommand cmd = conn.CreateCommand();    

                cmd.CommandText = "update CCToken set Active=@Active, CustomerID = 9999999, Ext02 =@Ext02 " +
                    " Where Token1 = @Token1";


                cmd.Parameters.Add("@Active", SqlDbType.Bit);
                cmd.Parameters.Add("@Ext02", SqlDbType.VarChar);
                cmd.Parameters.Add("@Token1", SqlDbType.VarChar);

                cmd.Parameters["@Active"].Value = "False";
                cmd.Parameters["@Ext02"].Value = DateTime.Now.ToShortDateString();   // deleted date
                cmd.Parameters["@Token1"].Value = this.txtToken.Text;


                cmd.ExecuteNonQuery();

                conn.Close();

                this.txtToken.Text = "";
                this.txtNameOnCard.Text = "";
                this.txtLast4.Text = "";
                this.txtExp.Text = "";
                this.txtCustomerKey.Text = "";

            }
            catch (Exception ex)
            {
                MessageBox.Show("EditCustomer - Delete Credit card information : " + ex.Message.ToString());
                GlobalModules.writeMessageToFile("EditCustomer - Delete Credit card information : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Removes this customer's sales history. For each invoice number found in invoice, it
        /// deletes the matching income rows and then the invoice row itself; rows are deleted
        /// outright, not flagged. With no invoices, only the connection is closed.
        /// </summary>
        private void DeleteEveryHistory()

        {
            try
            {

                int rowsDeleted = 0;

                SqlConnection conn = new SqlConnection(connectionString);

                conn.Open();

                SqlCommand cmd1 = conn.CreateCommand();
                cmd1 = new SqlCommand("Select invoiceNo From invoice  where CustomerID  = " + customerID.ToString(), conn);
                cmd1.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                da.Fill(ds);

                int rowCounts = ds.Tables[0].Rows.Count;



                SqlCommand cmd = conn.CreateCommand();

                if (rowCounts > 0)
                {
                    for( int i = 0; i < ds.Tables[0].Rows.Count;  i++)
                    {
                        string invoiceNo = ds.Tables[0].Rows[i]["InvoiceNo"].ToString();

                        // Income rows match when their InvoiceNo equals the number or contains it
                        // next to a space. For 1005 the patterns are %1005 % and % 1005%, which
                        // catch values such as 1005 1006 or 1004 1005 as well as 1005 alone.
                        cmd1.CommandText = "delete from income where Invoiceno = @InvoiceNo or Invoiceno  like @InvoiceNoLike1 or InvoiceNo like @InvoiceNoLike2";
                        cmd1.Parameters.Clear();
                        cmd1.Parameters.AddWithValue("@InvoiceNo", invoiceNo);
                        cmd1.Parameters.AddWithValue("@InvoiceNoLike1", "%" + invoiceNo + " %");
                        cmd1.Parameters.AddWithValue("@InvoiceNoLike2", "% " + invoiceNo + "%");
                        rowsDeleted = cmd1.ExecuteNonQuery();

                        cmd.CommandText = "delete from invoice where invoiceno = @InvoiceNo";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@InvoiceNo", invoiceNo);
                        rowsDeleted = cmd.ExecuteNonQuery();
                    }
                    conn.Close();
                }
                else
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("EditCustomer - DeleteCustomer : " + ex.Message.ToString());
                GlobalModules.writeMessageToFile("EditCustomer - DeleteCustomer : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects the whole VIP value on click, so the next entry replaces it.
        /// </summary>
        private void txtVIP_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtVIP.SelectAll();
        }

        /// <summary>
        /// Rebuilds the group list after the group settings dialog and reselects Page_AccountGroup,
        /// the group loaded from the database.
        /// </summary>
        private void btnSetupGroup_Click(object sender, RoutedEventArgs e)
        {
            dlgAccountGroupSetting ags = new dlgAccountGroupSetting();
            ags.ShowDialog();

            this.cboxGroupName.ItemsSource = null;
            setAccountGroup();
            this.cboxGroupName.SelectedValue = Page_AccountGroup;
            
        }

        /// <summary>
        /// Copies the main phone into the cell phone boxes; their TextChanged handlers move focus
        /// along as each three-digit part fills.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            this.txtCellAreaCode.Text = txtAreaCode.Text;
            this.txtCellMid.Text = txtPhoneMid.Text;
            this.txtCellLast.Text = txtPhoneLast.Text;
        }

        /// <summary>
        /// Opens the billing address dialog for this customer and, on OK, keeps its values in the
        /// strBilling fields, turning nulls into empty text. Nothing is written until
        /// UpdateCustomer runs on save.
        /// </summary>
        private void btnSetupBillingAddress_Click(object sender, RoutedEventArgs e)
        {
            dlgBillingAddress dba = new dlgBillingAddress(this.CustomerID);
            dba.ShowDialog();

            if (dba.DialogResult.ToString() == "OK")
            {
                strBillingAddress = dba.address == null ? "" : dba.address;
                strBillingAddress2 = dba.address2 == null ? "" : dba.address2;
                strBillingCity = dba.City == null ? "" : dba.City;
                strBillingState = dba.State == null ? "" : dba.State;
                strBillingZipcode = dba.Zipcode == null ? "" : dba.Zipcode;
            }
        }

        /// <summary>
        /// Picking an individual account unticks group and resets the group combo to its first
        /// entry.
        /// </summary>
        private void rbtnIndividualAct_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)rbtnIndividualAct.IsChecked)
            {
                rbtnGroupAct.IsChecked = false;
                cboxGroupName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Ticking group unticks individual; unticking it resets the group combo to its first
        /// entry.
        /// </summary>
        private void rbtnGroupAct_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)rbtnGroupAct.IsChecked)
            {
                rbtnIndividualAct.IsChecked = false;
            }
            else
            {
                cboxGroupName.SelectedIndex = 0;
            }
        }

        private void cboByPound_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void txtCellMid1_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txtCellLast1_Copy1_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the card dialog unless Options.CC2Company is 0, passing the customer's ID, name
        /// and address. With a token already on screen it runs as Update, using txtCustomerKey as
        /// ProfileID and txtToken as PaymentProfileID; otherwise it runs as Save. On OK with a
        /// non-empty token, the card boxes show the returned name, token, last four digits and
        /// expiry.
        /// </summary>
        private void btnCCard_Click(object sender, RoutedEventArgs e)
        {
            if (Options.CC2Company == "0")
            {
                return;
            }
            dlgCreditCardInfo dlg = new dlgCreditCardInfo();

            dlg.CustomerIDG = CustomerID.ToString();
            dlg.FirstNameG = this.txtFirstName.Text;
            dlg.LastNameG = this.txtLastName.Text;
            dlg.CustomerNameG = this.txtFirstName.Text + " " + this.txtLastName.Text;
            dlg.StreetG = this.txtAddress.Text;
            dlg.CityG = this.txtCity.Text;
            dlg.StateG = this.txtState.Text;
            dlg.ZipcodeG = this.txtZipcode.Text;

            if (txtToken.Text != "")
            {                
                dlg.SaveOrUpdate = "Update";
                dlg.ProfileID = txtCustomerKey.Text ;
                dlg.PaymentProfileID = txtToken.Text;
            }
            else
            {
                dlg.SaveOrUpdate = "Save";
            }

            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK && dlg.TokenNoG.Length > 0)
            {
                this.txtNameOnCard.Text = dlg.CustomerNameG;
                this.txtToken.Text = dlg.TokenNoG;
                this.txtLast4.Text = dlg.Last4G;
                this.txtExp.Text = dlg.ExpDateG;
            }
        }

        /// <summary>
        /// Returns the text before the first space, so 12 Main St gives 12. Split returns at least
        /// one element, so an address with no space comes back whole.
        /// </summary>
        private string getStreetNo(string parAddress)
        {
            string strStreetNo = "";

            string[] arrAddress = parAddress.Split(' ');

            if (arrAddress.Length > 0)
            {
                strStreetNo = arrAddress[0];
            }
            return strStreetNo;
        }

        /// <summary>
        /// Records the current visit count in WashFoldTr, then writes the box's value into the
        /// customer's IntCom2 directly, without going through UpdateCustomer. An empty box stops
        /// before either write. This update connects with DBConnectionInfo.dbConnectionString
        /// rather than connectionString.
        /// </summary>
        private void btnResetCount_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (txtVisitCount.Text == "")
                {
                    return;
                }
                saveCountToWashFoldTr();


                SqlConnection conn = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "Update Customer Set IntCom2 = @IntCom2" +
                                    " Where ID = " + this.CustomerID.ToString();
                cmd.Parameters.Add("@IntCom2", SqlDbType.Int);
                cmd.Parameters["@IntCom2"].Value = this.txtVisitCount.Text;
                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Inserts a WashFoldTr row for this customer with InvoiceNo -999, zero weight, amount and
        /// coin cost, DropDate set to now and DropEmp taken from SettingInfo.EmployeeID. It has no
        /// pickup date or employee, -1 in both extra employee columns and the visit count text in
        /// IntCom2.
        /// </summary>
        private void saveCountToWashFoldTr()

        {
            try
            {

                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "insert into WashFoldTr" +
                    " ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, StrCom1, StrCom2, IntCom1, IntCom2 " +

                    " )  Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @StrCom1, @StrCom2, @IntCom1, @IntCom2 " +
                    " ) ";
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmd.Parameters.Add("@Lb", SqlDbType.Int);
                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                cmd.Parameters.Add("@CoinCost", SqlDbType.Int);
                cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@DropEmp", SqlDbType.Int);
                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@PickupEmp", SqlDbType.Int);
                cmd.Parameters.Add("@Emp02", SqlDbType.Int);
                cmd.Parameters.Add("@Emp03", SqlDbType.Int);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom2", SqlDbType.Int);

                cmd.Parameters["@InvoiceNo"].Value = -999;
                cmd.Parameters["@CustomerID"].Value = CustomerID;
                cmd.Parameters["@Lb"].Value = 0;
                cmd.Parameters["@Amount"].Value = 0.00M;
                cmd.Parameters["@CoinCost"].Value = 0.00M;
                cmd.Parameters["@DropDate"].Value = DateTime.Now;
                cmd.Parameters["@DropEmp"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@PickupDate"].Value = DBNull.Value;
                cmd.Parameters["@PickupEmp"].Value = DBNull.Value;
                cmd.Parameters["@Emp02"].Value = -1;
                cmd.Parameters["@Emp03"].Value = -1;
                cmd.Parameters["@StrCom1"].Value = "";
                cmd.Parameters["@StrCom2"].Value = "";
                cmd.Parameters["@IntCom1"].Value = 0;
                cmd.Parameters["@IntCom2"].Value = this.txtVisitCount.Text;
                
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }

        }


        /// <summary>
        /// Applies an on-screen key to _currentTextbox. Letters follow bCaps: checked types the
        /// capital shown on the button, and unchecked types its lower case. With the caret at
        /// position 0 a character is appended to the end; otherwise it is inserted at the caret, so
        /// with the caret at 2 in ABCD, key X gives ABXCD.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            string strContent = (sender as Button).Content.ToString();

            // When a phone part is fully selected, which its GotKeyboardFocus handler does on
            // entry, the next key first empties the box so the key replaces the old value. With
            // all three digits of 212 selected, pressing 9 leaves 9.
            if (_currentTextbox == txtAreaCode && _currentTextbox.SelectionLength == 3)
            {
                _currentTextbox.Text = "";
            }
            else if (_currentTextbox == txtPhoneMid && _currentTextbox.SelectionLength == 3)
            {
                _currentTextbox.Text = "";
            }
            else if (_currentTextbox == txtPhoneLast && _currentTextbox.SelectionLength == 4)
            {
                _currentTextbox.Text = "";
            }

            try
            {
                switch (strContent)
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
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            if ((bool)bCaps.IsChecked)
                            {
                                _currentTextbox.Text = _currentTextbox.Text + strContent;
                            }
                            else
                            {
                                _currentTextbox.Text = _currentTextbox.Text + strContent.ToLower();
                            }
                        }
                        else
                        {
                            if ((bool)bCaps.IsChecked)
                            {
                                _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, strContent);
                            }
                            else
                            {
                                _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, strContent.ToLower());
                            }

                        }

                        break;

                    // Space, Slash, At and Dot use the same append-or-insert rule for their
                    // characters.
                    case "Space":   // in case of Space
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text + " ";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, " ");
                        }
                        break;

                    case "Slash":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text + "/";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, "/");
                        }
                        break;

                    case "At":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text + "@";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, "@");
                        }
                        break;

                    case "Dot":
                        if (_currentTextbox.SelectionStart == 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text + ".";
                        }
                        else
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, ".");
                        }
                        break;

                    // Delete removes the character after the caret and does nothing when the caret
                    // is at the start or the end.
                    case "Delete":  // if we press the 'delete' button
                        {
                            if ((_currentTextbox.SelectionStart == 0) || (_currentTextbox.Text.Length == _currentTextbox.SelectionStart))
                            {
                                return;
                            }
                            else
                            {
                                _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart, 1);
                            }
                        }
                        break;
                    case "<-":  // if we press the 'backspace' button
                        if (_currentTextbox.SelectionStart == 0 && _currentTextbox.Text.Length > 0)     // delete last character of textboox.text
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.Text.Length - 1);
                        }
                        else if (_currentTextbox.Text.Length > 0)     // delete one character before cusor
                        {
                            // With the caret at 3 in ABCD, backspace removes C and gives ABD.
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
        /// The keyboard's position is set by the grid's top margin: 5 here near the top, 380 for
        /// the lowered position used on load and by bDown, and 790 with a negative bottom margin
        /// for hidden.
        /// </summary>
        private void bUp_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Margin = new Thickness(20, 5, 0, 0);
        }

        private void bDown_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Margin = new Thickness(20, 380, 0, 0);
        }

        private void bHide_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Margin = new Thickness(20, 790, 0, -416);
        }

        /// <summary>
        /// Empties whichever box last lost focus.
        /// </summary>
        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            _currentTextbox.Text = "";
        }

        /// <summary>
        /// Requires an area code, both phone parts and a last name, then logs a history line, saves
        /// the customer and opens the drop-off screen with the phone parts. An Options.Version of 1
        /// picks DropOffRoyal, and any other value picks DropOffNew.
        /// </summary>
        private void bSaveDropOff_Click(object sender, RoutedEventArgs e)
        {
            if (IsEnteredBasicInfo() == false)
            {
                MainModule.Common.dlgOK ok = new dlgOK();
                ok.StrInformation = "You must enter Phone No and Last Name!";
                ok.ShowDialog();
                return;
            }



            // The history entry uses type 3 and reads (AAA) MMM-LLLL : Last,First.
            GlobalModules.writeHistoryToFile(3, "(" + txtAreaCode.Text +  ") " + txtPhoneMid.Text + "-" + txtPhoneLast.Text + " : " + txtLastName.Text + "," + txtFirstName.Text);

            UpdateCustomer();        // if existing customer, it will be updated as per new the informaiton

            // Go to Drop - Off window with phone no to move into drop - off with the information - 11/12/2014
            if (Options.Version == 1)
            { 
                Royal.Drop.DropOffRoyal dor = new MainModule.Royal.Drop.DropOffRoyal(this.txtAreaCode.Text, this.txtPhoneMid.Text, this.txtPhoneLast.Text);
                GlobalModules.JumpToWindow(this, dor);
            }
            else
            {
                DropOffNew dor = new DropOffNew(this.txtAreaCode.Text, this.txtPhoneMid.Text, this.txtPhoneLast.Text);
                GlobalModules.JumpToWindow(this, dor);
            }
        }

        /// <summary>
        /// True only when all four boxes are non-empty; spaces count as text, so a last name of a
        /// single space passes.
        /// </summary>
        private Boolean IsEnteredBasicInfo()
        {
            Boolean ib = true;
            if ((txtAreaCode.Text == "") || (txtPhoneMid.Text == "")|| (txtPhoneLast.Text == "") || (txtLastName.Text == ""))
            {
                ib = false;
            }
            else
            {
                ib = true;
            }
            return ib;
        }

        /// <summary>
        /// Uses the same check and save as bSaveDropOff_Click but writes no history line, then
        /// returns to DropSearch when Options.Version is 1 and to DropMain otherwise.
        /// </summary>
        private void bSaveReturn_Click(object sender, RoutedEventArgs e)       // From the drop - off
        {
            if (IsEnteredBasicInfo() == false)
            {
                MainModule.Common.dlgOK ok = new dlgOK();
                ok.StrInformation = "You must enter Phone No and Last Name!";
                ok.ShowDialog();
                return;
            }

            UpdateCustomer();        // if existing customer, it will be updated as per new the informaiton

            if (Options.Version == 1)
            { 
                GlobalModules.JumpToWindow<MainModule.Royal.Drop.DropSearch>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<DropMain>(this);
            }
        }

        private void bEnter_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Margin = new Thickness(20, 380, 0, 0);
        }

        /// <summary>
        /// Records the box losing focus as the keyboard target. A keyboard button that takes focus
        /// when pressed makes the box being typed in the recorded one. If the event source is not a
        /// TextBox, the target becomes null.
        /// </summary>
        private void TextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        private void txtCellAreaCode_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void txtCellMid_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void txtCellLast_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Cuts the area code to three characters, trimming anything the on-screen keyboard appends
        /// past that. Setting Text raises TextChanged again, which then finds three characters and
        /// stops.
        /// </summary>
        private void txtAreaCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtAreaCode.Text.Length > 3)
            {
                txtAreaCode.Text = txtAreaCode.Text.ToString().Substring(0, 3);
            }
        }

        /// <summary>
        /// Trims the middle part to three characters in the same way.
        /// </summary>
        private void txtPhoneMid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtPhoneMid.Text.Length > 3)
            {
                txtPhoneMid.Text = txtPhoneMid.Text.ToString().Substring(0, 3);
            }
        }

        /// <summary>
        /// Trims the last part to four characters in the same way.
        /// </summary>
        private void txtPhoneLast_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtPhoneLast.Text.Length > 4)
            {
                txtPhoneLast.Text = txtPhoneLast.Text.ToString().Substring(0, 4);
            }
        }

        /// <summary>
        /// Selecting everything on entry sets up Keyboard_Clicked's rule that a fully selected
        /// phone part is replaced by the next key.
        /// </summary>
        private void txtAreaCode_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        /// <summary>
        /// A first click on an unfocused box is marked handled and turned into a Focus call, so the
        /// mouse does not place the caret and undo the select-all done on focus; later clicks
        /// behave normally.
        /// </summary>
        private void txtAreaCode_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.Focus();
                }
            }
        }

        /// <summary>
        /// Uses the same first-click focus handling as the area code box.
        /// </summary>
        private void txtPhoneMid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.Focus();
                }
            }
        }

        private void txtPhoneMid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        private void txtPhoneLast_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        private void txtPhoneLast_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.Focus();
                }
            }
        }

        private void txtCellAreaCode_TargetUpdated(object sender, DataTransferEventArgs e)
        {

        }

        /// <summary>
        /// At exactly three characters, focus jumps to the middle part. Beyond three, the text is
        /// trimmed, and the re-raised event then moves focus as well.
        /// </summary>
        private void txtCellAreaCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCellAreaCode.Text.Length == 3)
            {
                txtCellMid.Focus();
                return;
            }

            if (txtCellAreaCode.Text.Length > 3)
            {
                txtCellAreaCode.Text = txtCellAreaCode.Text.ToString().Substring(0, 3);
            }
        }

        /// <summary>
        /// Advances from the middle part to the last part in the same way.
        /// </summary>
        private void txtCellMid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCellMid.Text.Length == 3)
            {
                txtCellLast.Focus();
                return;
            }

            if (txtCellMid.Text.Length > 3)
            {
                txtCellMid.Text = txtCellMid.Text.ToString().Substring(0, 3);
            }
        }

        /// <summary>
        /// Trims the last part to four characters; unlike the other two cell boxes, it does not
        /// move focus.
        /// </summary>
        private void txtCellLast_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCellLast.Text.Length != 4 && txtCellLast.Text.Length > 4)
            {
                txtCellLast.Text = txtCellLast.Text.ToString().Substring(0, 4);
            }
        }

        /// <summary>
        /// Returns early when no tab is selected; the three listed headers run no code.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as TabControl).SelectedItem == null)
                return;
            string strHeader = ((sender as TabControl).SelectedItem as TabItem).Header as string;

            switch (strHeader)
            {
                case "General":
                    break;
                case "Others":
                    break;
                case "Account / Delivery":
                    break;
            }

        }

        private void brnKeyboard_Account_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Margin = new Thickness(20, 380, 0, 0);
        }

        /// <summary>
        /// Asks before calling DeleteToken, which retires the card shown in txtToken.
        /// </summary>
        private void btnDeleteCCInfo_Click(object sender, RoutedEventArgs e)
        {
            WindowYesNo dlg = new WindowYesNo();
            dlg.MyQuestion = "Do you want to delete a saved credit card information ? ";

            dlg.ShowDialog();

            if (dlg.DialogResult == "Yes")
            {
                DeleteToken();
            }

        }




    }
}
