/*
 * Code-behind for a WPF charge-account screen that fills one DataGrid with either active account
 * customers or account groups, each with its last payment and outstanding balance. On load and on
 * each search the rows are rebuilt from SQL Server: each customer row gets its balance from
 * getCustomerBalance, which sums active AccountInvoice balances dated before the day after the To
 * date picker and uses the negated payment total when there are none. Last-payment data comes
 * through the shared fields Page_LastPaidDate and Page_LastPayment, so each row copies them right
 * after its getCustomerLastPayment call. The grid's ItemsSource is rebound to AccountCustomers or
 * AccountGroups by mode, and footer labels show how many customers owe money and the summed
 * balance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Data.SqlClient;
using MainModule.Common;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Threading;
using System.Media;
using MainModule.Model;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Globalization;
using Twilio;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Twilio.Exceptions;


namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for Account.xaml
    /// </summary>
    public partial class Account : UserControl
    {
        #region common

        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Starts empty because setConnectionStrings appends to it with +=; a second call would
        /// append a second copy of every setting.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Last payment date and amount as text, copied onto each grid row right after
        /// getCustomerLastPayment runs for that row; they hold whichever customer or group was
        /// looked up most recently.
        /// </summary>
        private string Page_LastPaidDate = "";
        private string Page_LastPayment = "";
        /// <summary>
        /// Both default to today and are replaced in the constructor by setDefaultPeriodDate.
        /// </summary>
        private DateTime dtPeriodFrom = DateTime.Today;
        private DateTime dtPeriodTo = DateTime.Today;
        private decimal decTotalAmt = 0;
        private decimal decBalance = 0;
        private decimal decPastDue = 0;
        private string customerName = "";
        private string addressLine1 = "";
        private string addressLine2 = "";
        List<InvoiceHistory> invoiceHistorys = new List<InvoiceHistory>();
        List<AccountGroupMember> accountGroupMembers = new List<AccountGroupMember>();
        private string groupName = "";
        private string shipToName = "";
        private string shipToAddressLine1 = "";
        private string shipToAddressLine2 = "";
        /// <summary>
        /// Billing address parts of the row most recently read by a search loop; after the loop
        /// they hold the last customer row's values.
        /// </summary>
        private string BillingAddress = "";
        private string BillingCity = "";
        private string BillingState = "";
        private string BillingZipcode = "";
        private int customerID = 0;
        /// <summary>
        /// Courier PDF fonts in fixed sizes and styles, created once per control instance.
        /// </summary>
        private PdfFont font8B = new PdfFont(PdfFontFamily.Courier, 8f, PdfFontStyle.Bold);
        private PdfFont font10 = new PdfFont(PdfFontFamily.Courier, 10f);
        private PdfFont font10B = new PdfFont(PdfFontFamily.Courier, 10f, PdfFontStyle.Bold);
        private PdfFont font11 = new PdfFont(PdfFontFamily.Courier, 11f);
        private PdfFont font11B = new PdfFont(PdfFontFamily.Courier, 11f, PdfFontStyle.Bold);
        private PdfFont font12 = new PdfFont(PdfFontFamily.Courier, 12f);
        private PdfFont font12B = new PdfFont(PdfFontFamily.Courier, 12f, PdfFontStyle.Bold);
        private PdfFont font14B = new PdfFont(PdfFontFamily.Courier, 14f, PdfFontStyle.Bold);
        private PdfFont font18 = new PdfFont(PdfFontFamily.Courier, 18f);


        public int FromScreen { get; set; }
        public int ReturnCustomerID { get; set; }

        ObservableCollection<AccountCustomer> accountCustomers = new ObservableCollection<AccountCustomer>();
        /// <summary>
        /// The grid binds by the path AccountCustomers; the search methods clear and refill this
        /// same instance, so rows appear through the collection's change notifications rather than
        /// through the setter.
        /// </summary>
        public ObservableCollection<AccountCustomer> AccountCustomers
        {
            get
            {
                return accountCustomers;
            }
            set
            {
                accountCustomers = value;
            }
        }

        ObservableCollection<AccountGroup> accountGroups = new ObservableCollection<AccountGroup>();
        /// <summary>
        /// Bound by the path AccountGroups when group mode is searched; filled by
        /// searchGroupAccount.
        /// </summary>
        public ObservableCollection<AccountGroup> AccountGroups
        {
            get
            {
                return accountGroups;
            }
            set
            {
                accountGroups = value;
            }
        }


        #endregion

        #region Window

        public Account()
        {
            InitializeComponent();

            // Must run before any query, since every SQL method here builds its connection from
            // connectionString.
            setConnectionStrings();
            setDefaultPeriodDate();
            // Relative path, so the folder is created under the process's current directory;
            // CreateDirectory leaves an existing folder as it is.
            System.IO.Directory.CreateDirectory("Statements"); // the statements are saved here
        }

        private void AccountBilling_Loaded(object sender, RoutedEventArgs e)
        {
            // The To date must be set before the search below, because getCustomerBalance reads
            // dpTo.SelectedDate.Value for every row; with no date it would log and show an error
            // for each customer and return 0.00.
            this.dpTo.SelectedDate = DateTime.Now.Date;
            DateTime today = DateTime.Today;
            DateTime month = new DateTime(today.Year, today.Month, 1);
            // From is day 1 of the previous month; for a January date AddMonths(-1) rolls back to
            // December of the prior year.
            this.dpFrom.SelectedDate = month.AddMonths(-1).Date;
            rbIndividual.IsChecked = true;
            // Clear listing
            this.accountCustomers.Clear();
            this.searchAllAccountCustomer();
            rbIndividual.IsChecked = true;
            this.cbSelect.IsChecked = false;
            // Runs after the search so the freshly built rows, which all start with Sel true, lose
            // their checkmark when their balance text is exactly 0.00.
            unselectCheckMark();

            txtSearchBox.Text = "";
            txtSearch.Text = "";
            this.btnEmailStatement.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clears Sel only on rows whose Balance string equals 0.00; the string match works because
        /// getCustomerBalance formats balances with the invariant 0.00 pattern and returns 0.00
        /// when its query fails.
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
        /// Puts the checkmark back on the 0.00 rows only; rows with any other balance keep their
        /// current Sel.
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
        /// SQL Server connection string with a fixed catalog; Data Source uses the host,port form
        /// so the server is reached on DBConnectionInfo.portNo.
        /// </summary>
        private void setConnectionStrings()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// For a date in month M the period runs from day 1 of M-1 to day 1 of M; the value named
        /// lastDayOfTheMonth is the first day of the current month, not the last day of the
        /// previous one.
        /// </summary>
        private void setDefaultPeriodDate()
        {
            DateTime today = DateTime.Today;
            DateTime month = new DateTime(today.Year, today.Month, 1);
            DateTime firstDayOfTheMonth = month.AddMonths(-1);
            DateTime lastDayOfTheMonth = month;
            this.dtPeriodFrom = firstDayOfTheMonth;
            this.dtPeriodTo = lastDayOfTheMonth;

        }
        #endregion

        #region button events

        /// <summary>
        /// Search button handler: reloads the grid in the mode chosen by the radio buttons.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clear listing
            accountCustomers.Clear();
            // Both lists are emptied whatever the mode, so the grid shows nothing left over even
            // when the new query returns no rows and the binding is not changed.
            accountGroups.Clear();

            if (rbIndividual.IsChecked == true)
            {
                // An empty search box lists every active account customer; any text goes to
                // searchOneAccountCustomer instead.
                if (this.txtSearchBox.Text == "")
                {
                    this.searchAllAccountCustomer();
                }
                else
                {
                    this.searchOneAccountCustomer();
                }
            }
            else if (rbGroup.IsChecked == true)
            {
                // If neither radio button is checked nothing is loaded and the grid stays empty.
                this.searchGroupAccount();
            }
        }

        /// <summary>
        /// Builds the same rows and footer labels as searchAllAccountCustomer, except that the
        /// balance text is parsed with the current culture and a billing address replaces the main
        /// address lines instead of the ship-to lines.
        /// </summary>
        private void searchAllAccountCustomer_OLD3()
        {
            SqlConnection myConnection = new SqlConnection(this.connectionString);
            decimal totalAmt = 0;
            int countAmt = 0;
            try
            {
                SqlCommand myCommand = new SqlCommand("Select * From Customer where Active = 'True' and Account = 1 order by lastname ", myConnection);
                myCommand.CommandType = CommandType.Text;
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        AccountCustomer ac = new AccountCustomer();
                        ac.CustomerID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"].ToString());
                        ac.Sel = true;
                        ac.CustomerName = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["FirstName"]);

                        ac.PhoneNo = "(" + myDataSet.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + myDataSet.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + myDataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        ac.AddressLine1 = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Address2"]);
                        ac.AddressLine2 = Convert.ToString(myDataSet.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        ac.Email = Convert.ToString(myDataSet.Tables[0].Rows[i]["EMail"]);
                        ac.ShipToAddressLine1 = ac.AddressLine1;
                        ac.ShipToAddressLine2 = ac.AddressLine2;
                        getCustomerLastPayment(ac.CustomerID);
                        ac.LastPaidDate = Page_LastPaidDate;
                        ac.LastPayment = Page_LastPayment;
                        ac.Balance = getCustomerBalance(ac.CustomerID);
                        ac.AccountInfo = Convert.ToString(myDataSet.Tables[0].Rows[i]["StrCom3"]);

                        if (Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]).Length > 6)
                        {
                            ac.AddressZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]).Substring(0, 6) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        }
                        else
                        {
                            ac.AddressZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        }

                        decimal amt = 0;
                        amt = Convert.ToDecimal(ac.Balance);

                        if (amt > 0)
                        {
                            countAmt = countAmt + 1;
                        }

                        totalAmt += amt;

                        //invoice address
                        BillingAddress = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingAddress"]);
                        BillingCity = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingCity"]);
                        BillingState = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingState"]);
                        BillingZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingZipcode"]);

                        // A billing address longer than five characters overwrites the main
                        // address lines here, so the ship-to lines keep the main address.
                        if (BillingAddress.Length > 5)
                        {
                            ac.AddressLine1 = BillingAddress;
                            ac.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                        }



                        // Add row to the observable collection
                        accountCustomers.Add(ac);
                    }
                    this.grdAccountCustomer.SetBinding(DataGrid.ItemsSourceProperty, new Binding("AccountCustomers") { Source = AccountBilling });
                }
                this.lblTotal.Content = countAmt.ToString() + "/" + myDataSet.Tables[0].Rows.Count.ToString();
                this.lblTotalAmount.Content = string.Format("Total: {0:C}", totalAmt);
                myConnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                myConnection.Close();
            }
        }

        /// <summary>
        /// Loads every active customer with Account = 1, ordered by last name, into
        /// accountCustomers and updates the footer labels; each row triggers its own
        /// getCustomerLastPayment and getCustomerBalance calls, so database calls grow with the
        /// customer count.
        /// </summary>
        private void searchAllAccountCustomer()
        {
            // The connection is not opened here; SqlDataAdapter.Fill opens a closed connection and
            // closes it again itself.
            SqlConnection myConnection = new SqlConnection(this.connectionString);
            decimal totalAmt = 0;
            int countAmt = 0;
            try
            {
                SqlCommand myCommand = new SqlCommand("Select * From Customer where Active = 'True' and Account = 1 order by lastname ", myConnection);
                myCommand.CommandType = CommandType.Text;
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet);

                // With no rows the binding is left as it was and the labels read 0/0 and a zero
                // total.
                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        AccountCustomer ac = new AccountCustomer();
                        // Convert.ToInt32 on the ID text throws for DBNull or non-numeric text,
                        // which ends the loop in the catch below.
                        ac.CustomerID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"].ToString());
                        // Every row starts selected; the Loaded handler then calls
                        // unselectCheckMark to clear the zero-balance ones.
                        ac.Sel = true;
                        // The leading space is part of the stored text, giving " Last, First".
                        ac.CustomerName = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["FirstName"]);

                        // Phone parts are joined as (area) mid-last; DBNull parts become empty
                        // text, leaving "() -" when all three are missing.
                        ac.PhoneNo = "(" + myDataSet.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + myDataSet.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + myDataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                        // Empty Address2, City, State or Zipcode parts still leave their joining
                        // spaces in the text.
                        ac.AddressLine1 = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Address2"]);
                        ac.AddressLine2 = Convert.ToString(myDataSet.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        ac.Email = Convert.ToString(myDataSet.Tables[0].Rows[i]["EMail"]);

                        // Ship-to lines start as a copy of the main address and are swapped for
                        // the billing address further down when one is on file.
                        ac.ShipToAddressLine1 = ac.AddressLine1;
                        ac.ShipToAddressLine2 = ac.AddressLine2;
                        // The shared page fields are copied on the next two lines, before any
                        // other lookup can overwrite them.
                        getCustomerLastPayment(ac.CustomerID);
                        ac.LastPaidDate = Page_LastPaidDate;
                        ac.LastPayment = Page_LastPayment;
                        // Balance arrives as invariant text with two decimals, e.g. 125.5 becomes
                        // 125.50; the checkmark methods compare against this text.
                        ac.Balance = getCustomerBalance(ac.CustomerID);
                        ac.AccountInfo = Convert.ToString(myDataSet.Tables[0].Rows[i]["StrCom3"]);

                        // AddressZipcode keeps at most six characters of the street line: an
                        // 11-character Address is cut to its first 6, then ", " and the zipcode
                        // are added; a short or empty Address is used whole.
                        if (Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]).Length > 6)
                        {
                            ac.AddressZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]).Substring(0, 6) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        }
                        else
                        {
                            ac.AddressZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                        }

                        decimal amt = 0;
                        // Parsed with the invariant culture to match the format getCustomerBalance
                        // writes, so a comma-decimal culture reads the same value.
                        amt = Convert.ToDecimal(ac.Balance, CultureInfo.InvariantCulture);

                        // Only positive balances count toward the first number of the label; zero
                        // and negative (credit) balances still enter the total below.
                        if (amt > 0)
                        {
                            countAmt = countAmt + 1;
                        }

                        // Credits reduce the total: balances of 100.00 and -20.00 give 80.00,
                        // shown in the current culture's currency format.
                        totalAmt += amt;

                        //invoice address
                        BillingAddress = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingAddress"]);
                        BillingCity = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingCity"]);
                        BillingState = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingState"]);
                        BillingZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingZipcode"]);

                        // A billing address longer than five characters counts as present; shorter
                        // or empty values (DBNull reads as empty text) leave the ship-to lines as
                        // the main address.
                        if (BillingAddress.Length > 5)
                        {
                            ac.ShipToAddressLine1 = BillingAddress;
                            ac.ShipToAddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                        }



                        // Add row to the observable collection
                        accountCustomers.Add(ac);
                    }
                    // The grid is shared with group mode, so its ItemsSource is rebound to this
                    // list on each successful load, with the element AccountBilling as the binding
                    // source.
                    this.grdAccountCustomer.SetBinding(DataGrid.ItemsSourceProperty, new Binding("AccountCustomers") { Source = AccountBilling });
                }
                // Shows positive-balance customers over all customers read, e.g. 3/10 when 3 of 10
                // rows owe money.
                this.lblTotal.Content = countAmt.ToString() + "/" + myDataSet.Tables[0].Rows.Count.ToString();
                this.lblTotalAmount.Content = string.Format("Total: {0:C}", totalAmt);
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, is shown; rows added before the failure
                // stay in the list and the labels keep their previous values.
                MessageBox.Show(ex.ToString());
                myConnection.Close();
            }
        }

        /// <summary>
        /// Builds customer rows from the GetPersonnalAccount stored procedure; it sets no ship-to,
        /// AccountInfo or AddressZipcode values, updates no footer labels, and any exception
        /// propagates to the caller.
        /// </summary>
        private void searchAllAccountCustomer_Stored()
        {
            SqlConnection myConnection = new SqlConnection(this.connectionString);

            myConnection.Open();
            SqlCommand myCommand = new SqlCommand("GetPersonnalAccount", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            DataSet myDataSet = new DataSet();
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    AccountCustomer ac = new AccountCustomer();
                    ac.CustomerID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"].ToString());
                    ac.Sel = true;
                    ac.CustomerName = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["FirstName"]);

                    ac.PhoneNo = "(" + myDataSet.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + myDataSet.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + myDataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                    ac.AddressLine1 = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Address2"]);
                    ac.AddressLine2 = Convert.ToString(myDataSet.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                    ac.Email = Convert.ToString(myDataSet.Tables[0].Rows[i]["EMail"]);
                    // The shared last-payment fields are copied right after this call, as in the
                    // other search methods.
                    getCustomerLastPayment(ac.CustomerID);
                    ac.LastPaidDate = Page_LastPaidDate;
                    ac.LastPayment = Page_LastPayment;
                    ac.Balance = getCustomerBalance(ac.CustomerID);

                    //invoice address
                    BillingAddress = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingAddress"]);
                    BillingCity = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingCity"]);
                    BillingState = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingState"]);
                    BillingZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingZipcode"]);

                    // A billing address longer than three characters replaces the main address
                    // lines; DBNull reads as empty text, so the main address then stays.
                    if (BillingAddress.Length > 3)
                    {
                        ac.AddressLine1 = BillingAddress;
                        ac.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                    }

                    // Add row to the observable collection
                    accountCustomers.Add(ac);
                }
                this.grdAccountCustomer.SetBinding(DataGrid.ItemsSourceProperty, new Binding("AccountCustomers") { Source = AccountBilling });
            }
        }
        /// <summary>
        /// Same row mapping as searchAllAccountCustomer_Stored but from the plain Customer query;
        /// exceptions propagate to the caller and no footer labels are updated.
        /// </summary>
        private void searchAllAccountCustomer_OLD2()
        {
            SqlConnection myConnection = new SqlConnection(this.connectionString);


            SqlCommand myCommand = new SqlCommand("Select * From Customer where Active = 'True' and Account = 1 order by lastname ", myConnection);
            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            DataSet myDataSet = new DataSet();
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    AccountCustomer ac = new AccountCustomer();
                    ac.CustomerID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"].ToString());
                    ac.Sel = true;
                    ac.CustomerName = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["FirstName"]);

                    ac.PhoneNo = "(" + myDataSet.Tables[0].Rows[i]["PhoneArea"].ToString() + ") " + myDataSet.Tables[0].Rows[i]["PhoneMid"].ToString() + "-" + myDataSet.Tables[0].Rows[i]["PhoneLast"].ToString();
                    ac.AddressLine1 = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Address2"]);
                    ac.AddressLine2 = Convert.ToString(myDataSet.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                    ac.Email = Convert.ToString(myDataSet.Tables[0].Rows[i]["EMail"]);
                    getCustomerLastPayment(ac.CustomerID);
                    ac.LastPaidDate = Page_LastPaidDate;
                    ac.LastPayment = Page_LastPayment;
                    ac.Balance = getCustomerBalance(ac.CustomerID);

                    //invoice address
                    BillingAddress = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingAddress"]);
                    BillingCity = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingCity"]);
                    BillingState = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingState"]);
                    BillingZipcode = Convert.ToString(myDataSet.Tables[0].Rows[i]["BillingZipcode"]);

                    if (BillingAddress.Length > 3)
                    {
                        ac.AddressLine1 = BillingAddress;
                        ac.AddressLine2 = BillingCity + " " + BillingState + " " + BillingZipcode;
                    }

                    // Add row to the observable collection
                    accountCustomers.Add(ac);
                }
                this.grdAccountCustomer.SetBinding(DataGrid.ItemsSourceProperty, new Binding("AccountCustomers") { Source = AccountBilling });
            }
        }
        private void searchOneAccountCustomer()
        {

        }

        /// <summary>
        /// Lists active AccountGroup rows, leaving out any named NONE, and rebinds the shared grid
        /// to AccountGroups; there is no try/catch, so a query failure propagates to
        /// btnSearch_Click.
        /// </summary>
        private void searchGroupAccount()
        {
            SqlConnection myConnection = new SqlConnection(this.connectionString);

            SqlCommand myCommand = new SqlCommand("Select * From AccountGroup where Active = 'True'", myConnection);
            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            DataSet myDataSet = new DataSet();
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    AccountGroup ag = new AccountGroup();
                    ag.Sel = true;
                    // Holds the group's ID, not a customer's, and is what the payment and balance
                    // lookups below receive.
                    ag.CustomerID = Convert.ToInt32(myDataSet.Tables[0].Rows[i]["ID"].ToString());
                    ag.GroupName = Convert.ToString(myDataSet.Tables[0].Rows[i]["GroupName"]) ?? "";
                    ag.CustomerName = Convert.ToString(myDataSet.Tables[0].Rows[i]["ContactPerson"]) ?? "";
                    ag.PhoneNo = Convert.ToString(myDataSet.Tables[0].Rows[i]["PhoneNo"]) ?? "";
                    ag.AddressLine1 = Convert.ToString(myDataSet.Tables[0].Rows[i]["Address"]) ?? "";
                    // DBNull columns become empty text through Convert.ToString, so a missing
                    // city, state or zipcode leaves extra spaces in this line.
                    ag.AddressLine2 = Convert.ToString(myDataSet.Tables[0].Rows[i]["City"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["State"]) + " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["Zipcode"]);
                    ag.Email = Convert.ToString(myDataSet.Tables[0].Rows[i]["Email"]) ?? "";

                    // Group mode is checked here, so the lookup reads the group's own payments
                    // (Kinds 4, ExtraInfo holding the group ID).
                    getCustomerLastPayment(ag.CustomerID);

                    ag.LastPaidDate = Page_LastPaidDate;
                    ag.LastPayment = Page_LastPayment;
                    // Balance comes from getGroupBalance with the group ID rather than from
                    // getCustomerBalance.
                    ag.Balance = getGroupBalance(ag.CustomerID);

                    // The comparison ignores case, so none, None and NONE are all left out; such
                    // rows are still queried for payment and balance before being dropped.
                    if (ag.GroupName.ToUpper() != "NONE")
                    {
                        accountGroups.Add(ag);
                    }
                }
                // Rebinding happens only when at least one active group row exists; otherwise the
                // grid keeps its previous binding to an already cleared list.
                this.grdAccountCustomer.SetBinding(DataGrid.ItemsSourceProperty, new Binding("AccountGroups") { Source = AccountBilling });
            }
        }

        /// <summary>
        /// Returns true when the customer has no active AccountInvoice row; on a query error it
        /// logs, shows the message and returns false, the same answer as having history.
        /// </summary>
        private Boolean checkNoAccountHistory(int parCustomerID)
        {
            bool result = false;
            try
            {
                // Fill opens and closes the connection itself; whole rows are selected only to
                // count them.
                SqlConnection myConnection = new SqlConnection(this.connectionString);

                SqlCommand myCommand = new SqlCommand("Select * From AccountInvoice where Active = 'True' and CustomerID = @CustomerID", myConnection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Returns the amount due as invariant two-decimal text, summing Balance over the
        /// customer's active AccountInvoice rows dated before the day after the To date. A null sum
        /// (no matching invoices) gives the negated payment total, e.g. payments of 40.00 give
        /// -40.00, a credit. Any failure, including an empty To date, is logged, shown and returns
        /// 0.00.
        /// </summary>
        private string getCustomerBalance(int parCustomerID)
        {
            string result = "0.00";
            decimal amt = 0;
            try
            {
                SqlConnection myConnection = new SqlConnection(this.connectionString);

                String sqlQuery = "";
                // Options.DateForChargeAccount picks the date column: 0 filters on CreateDate, any
                // other value on DropDate.
                if (Options.DateForChargeAccount == 0)
                {
                    sqlQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID" +
                                "  and CreateDate < @ToDate";
                }
                else
                {
                    sqlQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID" +
                                "  and DropDate < @ToDate";
                }
                // Adding a day and comparing with < includes all of the selected To day: with To
                // on day D the bound is midnight starting D+1, so an invoice at 23:59 on D is
                // counted.
                DateTime toDate = dpTo.SelectedDate.Value.AddDays(1);
                SqlCommand myCommand = new SqlCommand(sqlQuery, myConnection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                myCommand.Parameters.AddWithValue("@ToDate", toDate);
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet);

                // A SUM without GROUP BY returns one row, so the AmountDue null test is the usual
                // path; null there means no active invoices before the bound.
                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    if (myDataSet.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    {
                        amt = Convert.ToDecimal(myDataSet.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else
                    {
                        amt = getCustomerPaymentTotal(parCustomerID) * -1;
                    }
                }
                else
                {
                    // Reached only when no row comes back; here the payment total keeps its sign.
                    amt = getCustomerPaymentTotal(parCustomerID);
                }
                myConnection.Close();

                // InvariantCulture keeps the dot separator so callers can parse it back with the
                // invariant culture and compare it to the literal 0.00.
                result = amt.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }
            return result;
        }

        private string getCustomerBalance_Stored(int parCustomerID)
        {
            string result = "0.00";
            decimal amt = 0;
            try
            {
                SqlConnection myConnection = new SqlConnection(this.connectionString);
                myConnection.Open();
                SqlCommand myCommand = new SqlCommand("GetCustomerBalance", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@CustomerID", parCustomerID));
                myCommand.Parameters.Add(new SqlParameter("@CreateDate", this.dpTo.SelectedDate.Value.AddDays(1)));

                SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    if (myDataSet.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    {
                        amt = Convert.ToDecimal(myDataSet.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else
                    {
                        // Separates a customer with no active invoices, whose payments count as a
                        // credit, from one that has invoices, whose result is zero; each null sum
                        // costs one extra query.
                        if (checkNoAccountHistory(parCustomerID))
                        {
                            amt = getCustomerPaymentTotal(parCustomerID) * -1;
                        }
                        else
                        {
                            amt = 0;
                        }
                    }
                }
                else
                {
                    amt = getCustomerPaymentTotal(parCustomerID);
                }
                myConnection.Close();

                result = amt.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }
            return result;
        }
        #endregion
    }
}
