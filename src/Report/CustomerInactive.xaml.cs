/*
 * Lists customers whose last visit falls before a chosen date, with invoice count, total spend and
 * spend rank, into the Reports collection. On load the date picker is set to seven days ago. That
 * raises SelectedDateChanged, which stores the date in dtFrom and runs the query, and every later
 * date change reruns it. The connection string is built once in each constructor, after
 * InitializeComponent.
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
    public partial class CustomerInactive : UserControl
    {
        /// <summary>
        /// Above 900 opens the manager screen at menu FromScreen - 900; any other value opens the
        /// report menu built with 3.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Set only by the one-argument constructor; it stays -1 otherwise.
        /// </summary>
        private int Page_GroupButtonID = -1;
        /// <summary>
        /// The visit cutoff, written only by the date handler right before each query, so the query
        /// always uses the date just chosen.
        /// </summary>
        private DateTime dtFrom;
        
        /// <summary>
        /// Built by appending in setDBConnetionInfoString, so that method must run only once per
        /// instance.
        /// </summary>
        private string connectionString = "";
        public ObservableCollection<ReportTemplate> Reports { get { return reports; } set { reports = value; } }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public CustomerInactive()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        public CustomerInactive(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();

            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // Setting the date raises dpFrom_SelectedDateChanged, which loads the report; nothing
            // else loads it at startup.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-7);

        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            var dtp = sender as DatePicker;
            DateTime? date = dtp.SelectedDate;

            // A cleared picker falls back to midnight today, so customers whose last visit was
            // before today are listed.
            if (!date.HasValue)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = date.Value;

            getInactiveCustomerDataFromDB();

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
        /// Reloads reports with customers who have final, unvoided invoices and a LastVisit before
        /// dtFrom.
        /// </summary>
        private void getInactiveCustomerDataFromDB()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                // The filter runs before grouping, so RANK orders spend only among the matched
                // customers, and rank 1 is the top spender of this list. A NULL LastVisit never
                // compares as less than the cutoff, and a customer with no counted invoice forms
                // no group, so neither appears.
                SqlDataAdapter adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand(@"Select (select  (LastName + ', ' + FirstName) from customer where customer.ID = Invoice.CustomerID) as LastName " +
                                                                  ",(select  (PhoneArea + '-' + PhoneMid + '-' + PhoneLast) from customer where customer.ID = Invoice.CustomerID) as PhoneArea " +
                                                                  ",(select  CreatedDate from customer where customer.ID = Invoice.CustomerID) as CreatedDate " +
                                                                  ",(select  LastVisit from customer where customer.ID = Invoice.CustomerID) as LastVisit " +
                                                                  ",(select  (BirthMonth + '/' + BirthDay) from customer where customer.ID = Invoice.CustomerID) as BirthMonth " +
                                                                  ", Sum(Invoice.Amount) as TotalAmt, Rank() Over ( Order by Sum(Invoice.Amount) desc ) as Rank " +
                                                                  ", Count(*) as Count " +
                                                                  "From Invoice where Invoice.CustomerID = ANY " +
                                                                  "( select ID from Customer where LastVisit < @LastVisitBefore ) " +
                                                                  "And Invoice.FinalVersion = 'True' and Invoice.Voided = 'False'   Group By Invoice.CustomerID order by Rank ", Conn) { CommandType = CommandType.Text }
                };
                // dtFrom is passed as a DateTime parameter, so the comparison is made on dates
                // rather than on text.
                adapter.SelectCommand.Parameters.AddWithValue("@LastVisitBefore", dtFrom);

                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // Cleared only after Fill succeeds, so a failed query leaves the previous list on
                // screen.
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
                            // Invariant culture fixes the format, so a total of 1234.5 shows as
                            // "$1234.50" under any locale.
                            reportTemplate.Column05 = "$" + Convert.ToDecimal(dr["TotalAmt"]).ToString("0.00", CultureInfo.InvariantCulture); ;
                            // No DBNull check is needed, because every listed customer matched
                            // LastVisit < cutoff, which a NULL cannot satisfy.
                            reportTemplate.Column06 = Convert.ToDateTime(dr["LastVisit"]).ToString("MM/dd/yyyy");
                            reportTemplate.Column07 = Convert.ToString(dr["BirthMonth"]);
                            reportTemplate.Column08 = Convert.ToString(dr["Rank"]);
                            
                            reports.Add(reportTemplate);
                        }
                    }
                }

                Conn.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged to file and shown in a message box; rows added before the
                // failure stay in the list.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
