/*
 * Lists active account customers who have an active card token, works out each one's balance and
 * most recent payment from SQL Server, and shows them in a selectable grid with a count and a
 * currency total. The constructor builds the connection string and a default period. The Loaded
 * handler copies gFromDate and gToDate into the date pickers before any query runs, because every
 * balance lookup reads dpTo. searchAllAccountCustomer drives the per-row work:
 * getCustomerLastPayment reports through the Page_LastPaidDate and Page_LastPayment fields instead
 * of returning a value, so the loop reads them straight after each call. Balances travel as
 * invariant-culture "0.00" strings, and the selection helpers compare against that exact text.
 */
using System;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;
using static MainModule.Setup.Account;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using System.Printing;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Net;
using Winforms = System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Management;
using Twilio;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers.Bases;
using AuthorizeNet.Api.Controllers;
namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for AccountBatchCredit.xaml
    /// </summary>
    public partial class AccountBatchCredit : System.Windows.Controls.UserControl
    {
        #region   - Public Variables
        /// <summary>
        /// Set by the host before the control loads; AccountBilling_Loaded copies the date parts
        /// into dpFrom and dpTo. If left unset they hold default(DateTime), and the pickers start
        /// on that value.
        /// </summary>
        public DateTime gFromDate { get; set; }
        public DateTime gToDate { get; set; }
        public int FromScreen { get; set; }
        public int ReturnCustomerID { get; set; }
        /// <summary>
        /// The grid binding in the search methods looks this property up by the name
        /// "AccountCustomers" on the element AccountBatchCreditUI, so renaming it breaks those
        /// binding path strings.
        /// </summary>
        public ObservableCollection<MainModule.Model.AccountCustomer> AccountCustomers
        {
            get { return accountCustomers; }
            set { accountCustomers = value; }
        }
        /// <summary>
        /// Bound by searchGroupAccount under the path "AccountGroups", which replaces the customer
        /// binding on the same grid.
        /// </summary>
        public ObservableCollection<AccountGroup> AccountGroups
        {
            get { return accountGroups; }
            set { accountGroups = value; }
        }

        #endregion
        #region - Grobal Variables

        /// <summary>
        /// Starts empty because setConnectionStrings appends to it. It is built only once, in the
        /// constructor; a second call would append a second set of keys.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Output slots for the last-payment lookups: getCustomerLastPayment overwrites both on
        /// every call, and the search loops copy them into the row right after that call.
        /// </summary>
        private string Page_LastPaidDate = "";
        private string Page_LastPayment = "";
        /// <summary>
        /// setDefaultPeriodDate replaces these with the previous calendar month; the balance
        /// queries read the date pickers instead.
        /// </summary>
        DateTime dtPeriodFrom = DateTime.Today;
        DateTime dtPeriodTo = DateTime.Today;
        private string customerName = "";
        private string addressLine1 = "";
        private string addressLine2 = "";
        private string groupName = "";
        private decimal decTotalAmt, decBalance, decPastDue;
        /// <summary>
        /// Scratch fields reused for every row in the search loops, so after a search they hold the
        /// last row's billing columns.
        /// </summary>
        private string BillingAddress = "";
        private string BillingCity = "";
        private string BillingState = "";
        private string BillingZipcode = "";
        private ScrollViewer _scrollViewer;

        List<InvoiceHistory> invoiceHistorys = new List<InvoiceHistory>();
        private List<AccountGroupMember> accountGroupMembers = new List<AccountGroupMember>();
        private int customerID;

        /// <summary>
        /// Courier PDF fonts. The number in each name is the point size, and the B suffix marks the
        /// bold style passed to the constructor.
        /// </summary>
        PdfFont font8B = new PdfFont(PdfFontFamily.Courier, 8, PdfFontStyle.Bold);
        PdfFont font10 = new PdfFont(PdfFontFamily.Courier, 10);
        PdfFont font10B = new PdfFont(PdfFontFamily.Courier, 10, PdfFontStyle.Bold);
        PdfFont font11 = new PdfFont(PdfFontFamily.Courier, 11);
        PdfFont font11B = new PdfFont(PdfFontFamily.Courier, 11, PdfFontStyle.Bold);
        PdfFont font12 = new PdfFont(PdfFontFamily.Courier, 12);
        PdfFont font12B = new PdfFont(PdfFontFamily.Courier, 12, PdfFontStyle.Bold);
        PdfFont font14B = new PdfFont(PdfFontFamily.Courier, 14, PdfFontStyle.Bold);
        PdfFont font18 = new PdfFont(PdfFontFamily.Courier, 18);
        /// <summary>
        /// The search methods only add rows and never clear them, so every caller must clear this
        /// collection first or the grid shows duplicates.
        /// </summary>
        private ObservableCollection<MainModule.Model.AccountCustomer> accountCustomers = new ObservableCollection<MainModule.Model.AccountCustomer>();
        private ObservableCollection<AccountGroup> accountGroups = new ObservableCollection<AccountGroup>();
        private List<AccountInvoice> accountInvoices = new List<AccountInvoice>();
        #endregion
        #region - Initial
        /// <summary>
        /// InitializeComponent must run first so named controls exist. CreateDirectory resolves
        /// "Statements" against the current working directory and does nothing when the folder
        /// already exists.
        /// </summary>
        public AccountBatchCredit()
        {
            InitializeComponent();
            setConnectionStrings();
            setDefaultPeriodDate();
            System.IO.Directory.CreateDirectory("Statements"); // the statements are saved here
        }

        /// <summary>
        /// Setting ServicePointManager.SecurityProtocol affects the whole process, not just this
        /// control, and holds for every later HTTPS request it makes.
        /// </summary>
        private void AccountBilling_Loaded(object sender, RoutedEventArgs e)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // The pickers must be filled before searchAllAccountCustomer runs, because
            // getCustomerBalance reads dpTo.SelectedDate.Value; a null picker throws there, and
            // that call catches it and returns "0.00".
            dpFrom.SelectedDate = gFromDate.Date;
            dpTo.SelectedDate = gToDate.Date;

            DateTime today = DateTime.Today;
            DateTime statisticsMonthStart = new DateTime(today.Year, today.Month, 1);

            // The search marks every row selected; unselectCheckMark then clears zero-balance
            // rows, so only customers with a non-zero balance (owing or in credit) start checked.
            accountCustomers.Clear();
            searchAllAccountCustomer();
            cbSelect.IsChecked = false;
            unselectCheckMark();
        }

        /// <summary>
        /// Uses a text match, so it depends on getCustomerBalance's invariant "0.00" format; for
        /// example "12.50" and "-3.00" stay as they are, and only exactly "0.00" is unchecked.
        /// </summary>
        private void unselectCheckMark()
        {
            if (accountCustomers.Count < 1)
            {
                return;
            }
            for (int i = 0; i < accountCustomers.Count; i++)
            {
                if (accountCustomers[i].Balance == "0.00")
                {
                    accountCustomers[i].Sel = false;
                }
            }
        }
        /// <summary>
        /// Mirror of unselectCheckMark: it only touches zero-balance rows and leaves the Sel value
        /// of every other row as it was.
        /// </summary>
        private void selectCheckMark()
        {
            if (accountCustomers.Count < 1)
            {
                return;
            }
            for (int i = 0; i < accountCustomers.Count; i++)
            {
                if (accountCustomers[i].Balance == "0.00")
                {
                    accountCustomers[i].Sel = true;
                }
            }
        }
        /// <summary>
        /// Builds a SQL Server key=value connection string from the shared DBConnectionInfo
        /// settings with a fixed catalog. The "host,port" form of Data Source is how SqlClient
        /// takes an explicit TCP port.
        /// </summary>
        private void setConnectionStrings()
        {
            connectionString = connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=" + "TalneNo" + ";";
            connectionString = connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo;
        }
        /// <summary>
        /// The result is the previous calendar month as a half-open range: From is day 1 of last
        /// month and To is day 1 of this month. In January, AddMonths(-1) rolls back to December of
        /// the prior year.
        /// </summary>
        private void setDefaultPeriodDate()
        {
            DateTime today = DateTime.Today;
            DateTime statisticsMonthStart = new DateTime(today.Year, today.Month, 1);
            DateTime lastMonthFrom = statisticsMonthStart.AddMonths(-1);
            DateTime lastMonthTo = statisticsMonthStart;
            dtPeriodFrom = lastMonthFrom;
            dtPeriodTo = lastMonthTo;
        }
        #endregion
        #region  - Action
        /// <summary>
        /// Clears both collections before reloading, because searchAllAccountCustomer only appends;
        /// only customers are reloaded here, not groups.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            accountCustomers.Clear();
            accountGroups.Clear();
            searchAllAccountCustomer();

        }
        #endregion
        #region  - Functions
        /// <summary>
        /// Each customer row triggers two more round trips (last payment and balance), so load time
        /// grows with the row count. SqlDataAdapter.Fill opens and closes the connection itself
        /// when it is closed.
        /// </summary>
        private void searchAllAccountCustomer()
        {
            SqlConnection connection = new SqlConnection(connectionString);
            // This local hides the decBalance field, so the running total below never touches the
            // field.
            decimal decBalance;
            decBalance = 0;
            int cnt = 0;

            try
            {
                // Because this is an inner join, a customer with more than one active CCToken row
                // appears once per token, each time with the same balance.
                String strQuery = "Select * From Customer Inner Join CCToken On CCToken.CustomerID = Customer.ID And CCToken.Active = 'True' And Customer.Active = 'True' and Customer.Account = 1 order by Customer.lastname ";
                SqlCommand comReport = new SqlCommand(strQuery, connection) { CommandType = CommandType.Text };
                SqlDataAdapter daReport = new SqlDataAdapter(comReport);
                DataSet dsReport = new DataSet();
                daReport.Fill(dsReport);
                // With zero rows the binding is not refreshed, but the labels below still update,
                // showing "0/0" and a zero total.
                if (dsReport.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < dsReport.Tables[0].Rows.Count; i++)
                    {
                        MainModule.Model.AccountCustomer accountCustomer = new MainModule.Model.AccountCustomer();
                        accountCustomer.CustomerID = Convert.ToInt32(dsReport.Tables[0].Rows[i]["ID"].ToString());
                        accountCustomer.Sel = true;
                        // Builds the display name as "Last, First" with a leading space; the phone
                        // is built as "(area) mid-last" from three separate columns.
                        accountCustomer.CustomerName = " " + Convert.ToString(dsReport.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(dsReport.Tables[0].Rows[i]["FirstName"]);
                        accountCustomer.PhoneNo = "(" + dsReport.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + dsReport.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + dsReport.Tables[0].Rows[i]["PhoneLast"].ToString();
                        accountCustomer.AddressLine1 = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Address2"]);
                        accountCustomer.AddressLine2 = Convert.ToString(dsReport.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                        accountCustomer.Email = Convert.ToString(dsReport.Tables[0].Rows[i]["EMail"]);
                        getCustomerLastPayment(accountCustomer.CustomerID);
                        accountCustomer.LastPaidDate = Page_LastPaidDate;
                        accountCustomer.LastPayment = Page_LastPayment;
                        // getCustomerBalance returns "0.00" after logging any query failure, so a
                        // failed lookup looks like a zero balance and the row is later unchecked.
                        accountCustomer.Balance = getCustomerBalance(accountCustomer.CustomerID);
                        // Copies the card token, customer key and expiry columns from the joined
                        // CCToken row onto the grid row.
                        accountCustomer.Token1 = Convert.ToString(dsReport.Tables[0].Rows[i]["Token1"]);
                        accountCustomer.Token2 = Convert.ToString(dsReport.Tables[0].Rows[i]["Token2"]);
                        accountCustomer.CustomerKey = Convert.ToString(dsReport.Tables[0].Rows[i]["CustomerKey"]);
                        accountCustomer.ExpDate = Convert.ToString(dsReport.Tables[0].Rows[i]["Exp"]);
                        accountCustomer.AccountInfo = Convert.ToString(dsReport.Tables[0].Rows[i]["StrCom3"]);
                        // Short key of the first six characters of the street plus the zip code.
                        // For example, an address "abcdefgh" with zip Z gives "abcdef, Z", while
                        // an address of six characters or fewer is kept whole.
                        if (Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]).Length > 6)
                            accountCustomer.AddressZipcode = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]).Substring(0, 6) + ", " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                        else
                            accountCustomer.AddressZipcode = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]) + ", " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                        // Balance comes from getCustomerBalance, which formats with the invariant
                        // culture, so it is parsed back with the invariant culture too.
                        decimal thebalance = Convert.ToDecimal(accountCustomer.Balance, CultureInfo.InvariantCulture);
                        // cnt counts only positive balances, but decBalance sums every balance,
                        // credits included. For example, balances 10.00, 0.00 and -2.50 give the
                        // label "1/3" and a total of 7.50.
                        if (thebalance > 0)
                        {
                            cnt = cnt + 1;
                        }
                        decBalance = decBalance + thebalance;
                        // A billing address longer than three characters replaces both
                        // service-address lines built above; shorter values, including an empty
                        // one from DBNull, keep the service address.
                        BillingAddress = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingAddress"]);
                        BillingCity = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingCity"]);
                        BillingState = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingState"]);
                        BillingZipcode = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingZipcode"]);
                        if (BillingAddress.Length > 3)
                        {
                            accountCustomer.AddressLine1 = BillingAddress;
                            accountCustomer.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                        }

                        accountCustomers.Add(accountCustomer);
                    }
                    // Re-applied on every search that returns rows, so it also switches the grid
                    // back to customers after searchGroupAccount has bound it to groups.
                    BindingOperations.SetBinding(grdAccountCustomer, System.Windows.Controls.ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("AccountCustomers") { Source = AccountBatchCreditUI });
                }
                // Shows the number of positive balances over the number of rows returned.
                lblTotal.Content = cnt.ToString() + "/" + dsReport.Tables[0].Rows.Count.ToString();
                // The C format uses the current UI culture's currency symbol and separators,
                // unlike the invariant strings kept on each row.
                lblTotalAmount.Content = String.Format("Total: {0:C}", decBalance);

                connection.Close();
            }
            catch (Exception exy)
            {
                // Shows the full exception text. Rows added before the failure stay in the
                // collection, and the count and total labels are not updated.
                System.Windows.MessageBox.Show(exy.ToString());
                connection.Close();
            }
        }

        /// <summary>
        /// Builds the same rows from the GetPersonnalAccount stored procedure, but sets no token
        /// fields and no count or total labels. It has no try/catch, so query errors reach the
        /// caller.
        /// </summary>
        private void searchAllAccountCustomer_Stored()
        {
            SqlConnection connection = new SqlConnection(connectionString);
            connection.Open();
            SqlCommand comReport = new SqlCommand("GetPersonnalAccount", connection) { CommandType = CommandType.StoredProcedure };
            SqlDataAdapter daReport = new SqlDataAdapter(comReport);
            DataSet dsReport = new DataSet();
            daReport.Fill(dsReport);
            if (dsReport.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < dsReport.Tables[0].Rows.Count; i++)
                {
                    MainModule.Model.AccountCustomer accountCustomer = new MainModule.Model.AccountCustomer();
                    accountCustomer.CustomerID = Convert.ToInt32(dsReport.Tables[0].Rows[i]["ID"].ToString());
                    accountCustomer.Sel = true;
                    accountCustomer.CustomerName = " " + Convert.ToString(dsReport.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(dsReport.Tables[0].Rows[i]["FirstName"]);
                    accountCustomer.PhoneNo = "(" + dsReport.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + dsReport.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + dsReport.Tables[0].Rows[i]["PhoneLast"].ToString();
                    accountCustomer.AddressLine1 = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Address2"]); ;
                    accountCustomer.AddressLine2 = Convert.ToString(dsReport.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                    accountCustomer.Email = Convert.ToString(dsReport.Tables[0].Rows[i]["EMail"]);
                    getCustomerLastPayment(accountCustomer.CustomerID);
                    accountCustomer.LastPaidDate = Page_LastPaidDate;
                    accountCustomer.LastPayment = Page_LastPayment;
                    accountCustomer.Balance = getCustomerBalance(accountCustomer.CustomerID);
                    BillingAddress = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingAddress"]);
                    BillingCity = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingCity"]);
                    BillingState = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingState"]);
                    BillingZipcode = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingZipcode"]);
                    if (BillingAddress.Length > 3)
                    {
                        accountCustomer.AddressLine1 = BillingAddress;
                        accountCustomer.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                    }
                    accountCustomers.Add(accountCustomer);
                }
                BindingOperations.SetBinding(grdAccountCustomer, System.Windows.Controls.ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("AccountCustomers") { Source = AccountBatchCreditUI });
            }

        }

        /// <summary>
        /// Reads Customer alone with no token join, so active account customers without a card
        /// token are included too. It has no error handling.
        /// </summary>
        private void searchAllAccountCustomer_OLD()
        {
            SqlConnection connection = new SqlConnection(connectionString);
            SqlCommand comReport = new SqlCommand("Select * From Customer where Active = 'True' and Account = 1 order by lastname ", connection) { CommandType = CommandType.Text };
            SqlDataAdapter daReport = new SqlDataAdapter(comReport);
            DataSet dsReport = new DataSet();
            daReport.Fill(dsReport);
            if (dsReport.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < dsReport.Tables[0].Rows.Count; i++)
                {
                    MainModule.Model.AccountCustomer accountCustomer = new MainModule.Model.AccountCustomer();
                    accountCustomer.CustomerID = Convert.ToInt32(dsReport.Tables[0].Rows[i]["ID"].ToString());
                    accountCustomer.Sel = true;
                    accountCustomer.CustomerName = " " + Convert.ToString(dsReport.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(dsReport.Tables[0].Rows[i]["FirstName"]);
                    accountCustomer.PhoneNo = "(" + dsReport.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + dsReport.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + dsReport.Tables[0].Rows[i]["PhoneLast"].ToString();
                    accountCustomer.AddressLine1 = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Address2"]); ;
                    accountCustomer.AddressLine2 = Convert.ToString(dsReport.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                    accountCustomer.Email = Convert.ToString(dsReport.Tables[0].Rows[i]["EMail"]);
                    getCustomerLastPayment(accountCustomer.CustomerID);
                    accountCustomer.LastPaidDate = Page_LastPaidDate;
                    accountCustomer.LastPayment = Page_LastPayment;
                    accountCustomer.Balance = getCustomerBalance(accountCustomer.CustomerID);
                    BillingAddress = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingAddress"]);
                    BillingCity = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingCity"]);
                    BillingState = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingState"]);
                    BillingZipcode = Convert.ToString(dsReport.Tables[0].Rows[i]["BillingZipcode"]);
                    if (BillingAddress.Length > 3)
                    {
                        accountCustomer.AddressLine1 = BillingAddress;
                        accountCustomer.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                    }
                    accountCustomers.Add(accountCustomer);
                }
                BindingOperations.SetBinding(grdAccountCustomer, System.Windows.Controls.ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("AccountCustomers") { Source = AccountBatchCreditUI });
            }

        }
        private void searchOneAccountCustomer()
        {

        }
        /// <summary>
        /// Loads active groups into accountGroups and rebinds the shared grid to them. The group's
        /// ID is stored in the CustomerID property, so row handlers receive a group ID there.
        /// </summary>
        private void searchGroupAccount()
        {
            SqlConnection connection = new SqlConnection(connectionString);
            SqlCommand comReport = new SqlCommand("Select * From AccountGroup where Active = 'True'", connection) { CommandType = CommandType.Text };
            SqlDataAdapter daReport = new SqlDataAdapter(comReport);
            DataSet dsReport = new DataSet();
            daReport.Fill(dsReport);
            if (dsReport.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < dsReport.Tables[0].Rows.Count; i++)
                {
                    AccountGroup accountGroup = new AccountGroup();
                    // Every group row starts selected, like the customer rows.
                    accountGroup.Sel = true;
                    accountGroup.CustomerID = Convert.ToInt32(dsReport.Tables[0].Rows[i]["ID"].ToString());
                    accountGroup.GroupName = Convert.ToString(dsReport.Tables[0].Rows[i]["GroupName"]) == null ? "" : Convert.ToString(dsReport.Tables[0].Rows[i]["GroupName"]);
                    accountGroup.CustomerName = Convert.ToString(dsReport.Tables[0].Rows[i]["ContactPerson"]) == null ? "" : Convert.ToString(dsReport.Tables[0].Rows[i]["ContactPerson"]);
                    accountGroup.PhoneNo = Convert.ToString(dsReport.Tables[0].Rows[i]["PhoneNo"]) == null ? "" : Convert.ToString(dsReport.Tables[0].Rows[i]["PhoneNo"]);
                    accountGroup.AddressLine1 = Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]) == null ? "" : Convert.ToString(dsReport.Tables[0].Rows[i]["Address"]); ;
                    // City, state and zip are joined with single spaces, so missing parts leave
                    // extra spaces rather than failing.
                    accountGroup.AddressLine2 = Convert.ToString(dsReport.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(dsReport.Tables[0].Rows[i]["Zipcode"]);
                    accountGroup.Email = Convert.ToString(dsReport.Tables[0].Rows[i]["Email"]) == null ? "" : Convert.ToString(dsReport.Tables[0].Rows[i]["Email"]);
                    accountGroup.Balance = getGroupAccountBalance(accountGroup.CustomerID);
                    // Group payments are kept as Kinds 4 with the group's ID in ExtraInfo.
                    getGroupAccountLastPayment(accountGroup.CustomerID);
                    accountGroup.LastPaidDate = Page_LastPaidDate;
                    accountGroup.LastPayment = Page_LastPayment;
                    // ToUpper makes the match case-insensitive, so a group named "None" or "none"
                    // is skipped; its balance and payment lookups have still run.
                    if (accountGroup.GroupName.ToUpper() != "NONE")
                    {
                        accountGroups.Add(accountGroup);
                    }
                }
                BindingOperations.SetBinding(grdAccountCustomer, System.Windows.Controls.ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("AccountGroups") { Source = AccountBatchCreditUI });
            }

        }

        /// <summary>
        /// Returns true only when the customer has no active AccountInvoice rows at all. After a
        /// query failure it logs, shows a message and returns false.
        /// </summary>
        private bool checkNoAccountHistory(int parCustomerID)
        {
            bool parResult = false;
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                String strQuery = "Select * From AccountInvoice where Active = 'True' and CustomerID = @CustomerID";
                SqlCommand comReport = new SqlCommand(strQuery, connection)
                {
                    CommandType = CommandType.Text
                };
                comReport.Parameters.AddWithValue("@CustomerID", parCustomerID);
                SqlDataAdapter daReport = new SqlDataAdapter(comReport);
                DataSet dsReport = new DataSet();
                daReport.Fill(dsReport);
                if (dsReport.Tables[0].Rows.Count > 0)
                {
                    parResult = false;
                }
                else
                {
                    parResult = true;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
            }
            return parResult;
        }

        /// <summary>
        /// Sums the Balance of the customer's active invoices dated before the day after dpTo, and
        /// returns it as an invariant "0.00" string, or "0.00" after any failure.
        /// </summary>
        private string getCustomerBalance(int parCustomerID)
        {
            string parResult = "0.00";
            decimal parBalance;
            parBalance = 0;
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                string strQuery = "";
                // An option value of 0 dates invoices by CreateDate; any other value uses
                // DropDate.
                if (Options.DateForChargeAccount == 0)
                    strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate < @ToDate";
                else
                    strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and DropDate < @ToDate";
                SqlCommand comReport = new SqlCommand(strQuery, connection)
                {
                    CommandType = CommandType.Text
                };
                comReport.Parameters.AddWithValue("@CustomerID", parCustomerID);
                // Adding one day turns the picked date into an exclusive upper bound. For a To
                // date D at midnight, the limit is D+1 at midnight, so an invoice at 23:59 on D is
                // still counted.
                comReport.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daReport = new SqlDataAdapter(comReport);
                DataSet dsReport = new DataSet();
                daReport.Fill(dsReport);
                if (dsReport.Tables[0].Rows.Count > 0)
                {
                    // SUM returns NULL when no invoice matches. In that case the balance becomes
                    // the negated getCustomerPaymentTotal result, so a result of 25.00 gives
                    // "-25.00".
                    if (dsReport.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    {
                        parBalance = Convert.ToDecimal(dsReport.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else
                    {
                        parBalance = getCustomerPaymentTotal(parCustomerID) * -1;
                    }
                }
                else
                {
                    parBalance = getCustomerPaymentTotal(parCustomerID);
                }
                connection.Close();
                // Formatted with the invariant culture so the search loop and the "0.00"
                // comparisons in the selection helpers read it back consistently.
                parResult = parBalance.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + ex.Message.ToString());
                // Because this is called once per customer, a failure that repeats, such as an
                // empty dpTo, shows one message box per row.
                System.Windows.MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }
            return parResult;

        }
        /// <summary>
        /// Same as getCustomerBalance but runs the GetCustomerBalance stored procedure. When
        /// AmountDue is NULL, it uses the negated payment total only if the customer has no active
        /// invoice history, and zero otherwise.
        /// </summary>
        private string getCustomerBalance_Stored(int parCustomerID)
        {
            string parResult = "0.00";
            decimal parBalance;
            parBalance = 0;
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand comReport = new SqlCommand("GetCustomerBalance", connection) { CommandType = CommandType.StoredProcedure };
                comReport.Parameters.Add(new SqlParameter("@CustomerID", parCustomerID));
                // The upper bound is passed under the name @CreateDate, still as the day after the
                // To picker.
                comReport.Parameters.Add(new SqlParameter("@CreateDate", dpTo.SelectedDate.Value.AddDays(1)));
                SqlDataAdapter daReport = new SqlDataAdapter(comReport);
                DataSet dsReport = new DataSet();
                daReport.Fill(dsReport);
                if (dsReport.Tables[0].Rows.Count > 0)
                {
                    if (dsReport.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    {
                        parBalance = Convert.ToDecimal(dsReport.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else
                    {
                        if (checkNoAccountHistory(parCustomerID))
                            parBalance = getCustomerPaymentTotal(parCustomerID) * -1;
                        else
                            parBalance = 0;
                    }
                }
                else
                {
                    parBalance = getCustomerPaymentTotal(parCustomerID);
                }
                connection.Close();
                parResult = parBalance.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }
            return parResult;

        }
        /// <summary>
        /// Adds the invoices between From and To+1 to everything before From. The result equals all
        /// active invoices created before the day after To. BETWEEN includes both ends, so an
        /// invoice stamped exactly at midnight on To+1 also counts. For example, 5.00 in the period
        /// plus 12.00 earlier gives "17.00".
        /// </summary>
        private string getCustomerBalance_OLD(int parCustomerID)
        {
            decimal parBalance;
            parBalance = 0;
            SqlConnection connection = new SqlConnection(connectionString);
            String strQuery;
            strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate Between @FromDate AND @ToDate";
            SqlCommand comReport = new SqlCommand(strQuery, connection) { CommandType = CommandType.Text };
            comReport.Parameters.AddWithValue("@CustomerID", parCustomerID);
            comReport.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
            comReport.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
            SqlDataAdapter daReport = new SqlDataAdapter(comReport);
            DataSet dsReport = new DataSet();
            daReport.Fill(dsReport);
            if (dsReport.Tables[0].Rows.Count > 0)
            {
                if (dsReport.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    parBalance = Convert.ToDecimal(dsReport.Tables[0].Rows[0]["AmountDue"]);
                else
                    parBalance = 0;
            }
            else
            {
                // When the first query returns no row, this takes getCustomerPaymentTotal's value
                // unnegated; the earlier-balance sum below is still added to it.
                parBalance = getCustomerPaymentTotal(parCustomerID);
            }

            //Read Balance from backward
            strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate < @FromDate";
            comReport = new SqlCommand(strQuery, connection) { CommandType = CommandType.Text };
            comReport.Parameters.AddWithValue("@CustomerID", parCustomerID);
            comReport.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
            daReport = new SqlDataAdapter(comReport);
            dsReport = new DataSet();
            daReport.Fill(dsReport);
            if (dsReport.Tables[0].Rows.Count > 0)
            {
                if (dsReport.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    parBalance = parBalance + Convert.ToDecimal(dsReport.Tables[0].Rows[0]["AmountDue"]);
            }
            connection.Close();

            return parBalance.ToString("0.00", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Same contract as getCustomerLastPayment, but reads from the GetCustomerLastPayment
        /// stored procedure with Kinds passed as 3. The first row returned is taken as the latest
        /// payment.
        /// </summary>
        private void getCustomerLastPayment_Stored(int parCustomerID)
        {
            try
            {
                // The fields are reset before the query so that a customer with no payments, or a
                // failed query, never shows the previous customer's values.
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand incomeList = new SqlCommand("GetCustomerLastPayment", connection) { CommandType = CommandType.StoredProcedure };
                incomeList.Parameters.Add(new SqlParameter("@Kinds", 3));
                incomeList.Parameters.Add(new SqlParameter("@CustomerID", parCustomerID));
                SqlDataAdapter incomeAdapter = new SqlDataAdapter(incomeList);
                DataSet incomeSet = new DataSet();
                incomeAdapter.Fill(incomeSet);
                if (incomeSet.Tables[0].Rows.Count > 0)
                {
                    Page_LastPaidDate = Convert.ToDateTime(incomeSet.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    Page_LastPayment = Convert.ToDecimal(incomeSet.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    Page_LastPayment = "0.00";
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Account - getCustomerLastPayment() " + ex.ToString());
            }

        }

        /// <summary>
        /// Finds the newest Income row with PayType above 0 and Kinds equal to 3 whose ExtraInfo
        /// holds this customer's ID as text. It writes the results into Page_LastPaidDate and
        /// Page_LastPayment instead of returning them.
        /// </summary>
        private void getCustomerLastPayment(int parCustomerID)
        {
            try
            {
                // The reset comes first so that the caller reading the fields next sees an empty
                // date and "0.00" when no rows match or the query throws, instead of values left
                // from the previous customer.
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";
                SqlConnection connection = new SqlConnection(connectionString);
                // Sorting by PaidDate descending makes row 0 the most recent payment. Rows with
                // equal PaidDate come back in no fixed order, so either one may be shown.
                SqlCommand comLastPayment = new SqlCommand("Select * From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo order by PaidDate desc", connection) { CommandType = CommandType.Text };
                comLastPayment.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());
                SqlDataAdapter daLastPayment = new SqlDataAdapter(comLastPayment);
                DataSet dsLastPayment = new DataSet();
                daLastPayment.Fill(dsLastPayment);
                if (dsLastPayment.Tables[0].Rows.Count > 0)
                {
                    // The date is written as MM/dd/yyyy with the invariant culture and the amount
                    // with two decimals, so grid text does not depend on the machine's regional
                    // settings.
                    Page_LastPaidDate = Convert.ToDateTime(dsLastPayment.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    Page_LastPayment = Convert.ToDecimal(dsLastPayment.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    Page_LastPayment = "0.00";
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, and the caller still reads the reset values.
                System.Windows.MessageBox.Show("Account - getCustomerLastPayment() " + ex.ToString());
            }

        }
        #endregion
    }
}
