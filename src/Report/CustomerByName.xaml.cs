/*
 * Builds a customer spending report into the Reports collection and a customer-count label. When
 * the control loads, getCustomerByNameDataFromDB first adds one row per customer with final,
 * unvoided invoices, ranked by total spend. It then appends active customers who have no such
 * invoices. After that, getTotalNo fills lblTotal from a separate count. Both queries use the
 * connection string that each constructor builds once, after InitializeComponent.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    public partial class CustomerByName : UserControl
    {
        /// <summary>
        /// Chooses where Return goes: a value above 900 opens the manager screen at menu FromScreen
        /// - 900, so 903 selects menu 3; any other value, including the default 0, opens the report
        /// menu built with 3.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Set only by the one-argument constructor; it stays -1 when the parameterless constructor
        /// is used.
        /// </summary>
        private int Page_GroupButtonID = -1;

        /// <summary>
        /// Starts empty because setDBConnetionInfoString appends every key to it, so that method
        /// must run only once per instance.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// The setter swaps the backing collection, and the loader clears and refills whatever
        /// collection reports holds when it runs.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports { get { return reports; } set { reports = value; } }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public CustomerByName()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        public CustomerByName(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// Produces a SQL Server string with password, user id, a fixed catalog and a data source
        /// that joins the address and port with a comma, the host,port form SQL Server clients
        /// accept.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

        }

        /// <summary>
        /// Rows load before the total. Each method opens its own connection and catches its own
        /// errors, so a failure in one still lets the other run.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getCustomerByNameDataFromDB();
            getTotalNo();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                Royal.ManagerR managerR = new Royal.ManagerR();
                managerR.MenuSelection = (FromScreen - 900);
                GlobalModules.JumpToWindow(this, managerR);
            }
            else
            {
                ReportMain reportMain = new ReportMain(3);
                GlobalModules.JumpToWindow(this, reportMain);
            }
        }

        /// <summary>
        /// Fills reports from two queries on one connection object; each Fill opens the connection
        /// itself when it is closed and closes it again, so no explicit Open is needed.
        /// </summary>
        private void getCustomerByNameDataFromDB()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                // Groups final, unvoided invoices by customer and pulls name, phone, dates and
                // birthday through correlated subqueries. It ranks by summed Amount with RANK,
                // which gives ties the same number and skips the next: totals 500, 300, 300, 100
                // rank 1, 2, 2, 4. Under SQL Server's default null concatenation, a missing
                // customer row or a NULL FirstName or LastName makes the name column NULL, and the
                // loop below drops that group.
                SqlDataAdapter adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand(@"Select (select  (LastName + ', ' + FirstName) from customer where customer.ID = Invoice.CustomerID) as LastName " +
                                                                  ",(select  (PhoneArea + '-' + PhoneMid + '-' + PhoneLast) from customer where customer.ID = Invoice.CustomerID) as PhoneArea " +
                                                                  ",(select  CreatedDate from customer where customer.ID = Invoice.CustomerID) as CreatedDate " +
                                                                  ",(select  LastVisit from customer where customer.ID = Invoice.CustomerID) as LastVisit " +
                                                                  ",(select  (BirthMonth + '/' + BirthDay) from customer where customer.ID = Invoice.CustomerID) as BirthMonth " +
                                                                  ", Sum(Invoice.Amount) as TotalAmt, Rank() Over ( Order by Sum(Invoice.Amount) desc ) as Rank " +
                                                                    ", Count(*) as Count " +
                                                                  "From Invoice where Invoice.FinalVersion = 'True' and Invoice.Voided = 'False'  Group By Invoice.CustomerID order by Rank ", Conn) { CommandType = CommandType.Text }
                };

                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // Clearing happens only after the first Fill succeeds, so if that query throws,
                // the previous rows stay on screen.
                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["LastName"] != System.DBNull.Value)
                        {
                            ReportTemplate reportTemplate = new ReportTemplate();
                            reportTemplate.Column01 = " " + Convert.ToString(dr["LastName"]);
                            reportTemplate.Column02 = Convert.ToString(dr["PhoneArea"]);
                            reportTemplate.Column03 = dr["CreatedDate"] == System.DBNull.Value ? "" : Convert.ToDateTime(dr["CreatedDate"]).ToString("MM/dd/yyyy");
                            reportTemplate.Column04 = Convert.ToString(dr["Count"]);
                            // Invariant culture fixes the decimal point and two decimals, so a
                            // total of 1234.5 shows as "$1234.50" under any machine locale.
                            reportTemplate.Column05 = "$" + Convert.ToDecimal(dr["TotalAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                            // A customer with invoices but no LastVisit gets a blank column.
                            reportTemplate.Column06 = dr["LastVisit"] == System.DBNull.Value ? "" : Convert.ToDateTime(dr["LastVisit"]).ToString("MM/dd/yyyy");
                            reportTemplate.Column07 = Convert.ToString(dr["BirthMonth"]);
                            reportTemplate.Column08 = Convert.ToString(dr["Rank"]);
                            
                            reports.Add(reportTemplate);
                        }
                    }
                }

                // Customers with no final, unvoided invoices all share this number, one past the
                // count of ranked rows; it is not their position in the list. With 40 ranked
                // customers, every such customer shows rank 41.
                int iCnt = reports.Count + 1;

                //---------- no invoice data
                adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand(@" select * from Customer where ID in (select ID from Customer where Active = 1 ) " +
                                                                  " and ID not in ( select CustomerID from Invoice where Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' )", Conn) { CommandType = CommandType.Text }
                };

                // A fresh DataSet makes Tables[0] the second result: active customers (Active = 1)
                // with no final, unvoided invoice. Filling the old set would add these rows to the
                // first query's table instead.
                ds = new DataSet();
                adapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["LastName"] != System.DBNull.Value)
                        {
                            ReportTemplate reportTemplate = new ReportTemplate();
                            // Name and phone are joined in C# here, and Convert.ToString turns a
                            // NULL part into an empty string. A customer with no FirstName is
                            // therefore still listed here, ending in ", ", while in the ranked
                            // section such a row is dropped.
                            reportTemplate.Column01 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                            reportTemplate.Column02 = Convert.ToString(dr["PhoneArea"]) + "-" + Convert.ToString(dr["PhoneMid"]) + "-" + Convert.ToString(dr["PhoneLast"]);
                            reportTemplate.Column03 = dr["CreatedDate"] == System.DBNull.Value ? "" : Convert.ToDateTime(dr["CreatedDate"]).ToString("MM/dd/yyyy");
                            reportTemplate.Column04 = "0";
                            reportTemplate.Column05 = "$0.00";
                            // No counted invoice gives a visit date here, so the column stays
                            // blank rather than holding a placeholder date.
                            reportTemplate.Column06 = "";
                            // Builds the birthday in the same month/day shape that the first query
                            // returns in its BirthMonth column.
                            reportTemplate.Column07 = Convert.ToString(dr["BirthMonth"]) + "/" + Convert.ToString(dr["BirthDay"]);
                            reportTemplate.Column08 = iCnt.ToString();

                            reports.Add(reportTemplate);
                        }
                    }
                }

                Conn.Close();

            }
            catch (Exception ex)
            {
                // A failure in either query is logged to file and shown in a message box. Rows
                // added before the failure stay in the list, so the unranked section may be
                // missing.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Counts every row in Customer with no Active, invoice or name filter, so the label can
        /// exceed the number of report rows, for instance when inactive customers exist.
        /// </summary>
        private void getTotalNo()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand(@"Select Count(*) as Total from Customer ", Conn) { CommandType = CommandType.Text }
                };

                DataSet ds = new DataSet();
                adapter.Fill(ds);
                
                // COUNT(*) returns one row even for an empty table, so a successful query always
                // sets the label, e.g. "Total : 0 Customers".
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lblTotal.Content = "Total : " + Convert.ToString(ds.Tables[0].Rows[0]["Total"]) + " Customers";
                }

                Conn.Close();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

    }
}
