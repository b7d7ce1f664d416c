/*
 * A report screen lists unpicked, finished orders dropped within a chosen date range. The two date
 * pickers feed the dtFrom and dtTo fields through their change handlers, and each change that
 * leaves a non-negative range reruns the SQL query. The quick-range buttons set both pickers and
 * then query again. The query's rows are mapped into ReportTemplate items in the reports
 * collection, which is exposed through Reports for binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using MainModule.Model;
using MainModule.Common;
using MainModule.View.Report;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for InventoryByCustomer.xaml
    /// </summary>
    public partial class InventoryByCustomer : UserControl
    {
        /// <summary>
        /// Exposes the same collection the query clears and refills, so bound views see updates in
        /// place; assigning a new collection replaces the field the query writes to.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        private int Page_GroupButtonID = -1;
        /// <summary>
        /// Starts empty and is appended to once per constructor, so it must not be rebuilt on the
        /// same instance.
        /// </summary>
        private string connectionString = "";
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        /// <summary>
        /// dtFrom and dtTo are written only by the picker change handlers; dtTo holds its default
        /// minimum value until dpTo first reports a date.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        public InventoryByCustomer()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }
        public InventoryByCustomer(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }
        private void setDBConnetionInfoString()
        {
            // Credentials, host and port come from DBConnectionInfo, while the catalog name is
            // fixed.
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            // Builds the SQL Server data source as host and port separated by a comma.
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // Setting dpFrom first leaves dtTo at its minimum value, so that handler skips the
            // query; setting dpTo then yields a zero-day range, which runs it once.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Each assignment can fire its picker's change handler and reload, and the explicit
            // call below reloads once more with the final range.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getInventoryByCustomerDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            // DaysInMonth gives the last day, so a 30-day month ends on the 30th.
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
            getInventoryByCustomerDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Reads dtFrom, which dpFrom's change handler updates when the assignment above
            // changes the picker's date.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getInventoryByCustomerDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Replaces this control with a new ReportMain through GlobalModules.JumpToWindow.
            ReportMain reportMain = new ReportMain(2);
            GlobalModules.JumpToWindow(this,reportMain);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            Nullable<DateTime> date = dp.SelectedDate;

            if (!date.HasValue)
            {
                // A cleared From picker falls back to today at midnight.
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }
            // Zero days is allowed, so a single-day range still queries, while To before From
            // skips the query and leaves the old rows.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByCustomerDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = sender as DatePicker;
            Nullable<DateTime> date = dp.SelectedDate;

            if (!date.HasValue)
            {
                // A cleared To picker becomes ten years from now, which keeps the range
                // open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByCustomerDataFromDB();
            }

        }

        /// <summary>
        /// Rebuilds the list of finished, unvoided orders with no pickup date, dropped within the
        /// chosen range, sorted by invoice number. The Rack join is outer, so an order without a
        /// rack still appears with an empty rack number. On any failure the error is logged and
        /// shown, and the list keeps whatever state it had reached.
        /// </summary>
        private void getInventoryByCustomerDataFromDB()
        {
            try
            {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    // Rack.* and Invoice.* both carry InvoiceNo, so the alias InvoiceNumber gives
                    // the mapping below one unambiguous column.
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Select Customer.*, Rack.*, Invoice.*, Employee.*,  " +

                                                                                                    " Invoice.InvoiceNo as InvoiceNumber " +

                                                                                                    " From Invoice inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' )" +

                                                                                                    " inner join Employee on Invoice.DropEmpID = Employee.ID " +

                                                                                                    " left outer join Rack on Rack.InvoiceNo = Invoice.InvoiceNo " +

                                                                                                    " Where Invoice.DropDate Between @From and @To " +

                                                                                                    " Order by Invoice.InvoiceNo "

                                                                                                    , conn);
                    command.CommandType = System.Data.CommandType.Text;
                    // The pickers give midnight, so the upper bound is the day after To.
                    command.Parameters.AddWithValue("@From", dtFrom);
                    command.Parameters.AddWithValue("@To", dtTo.AddDays(1));

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(command);
                    System.Data.DataSet dSet = new System.Data.DataSet();
                    // Fill opens and closes the connection itself, and the result is a single
                    // table at index 0.
                    adapter.Fill(dSet);

                    // Clearing only after Fill succeeds means a failed query keeps the previous
                    // rows, while a failure inside the loop leaves a partial list.
                    reports.Clear();
                    if (dSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow drRow in dSet.Tables[0].Rows)
                        {
                            ReportTemplate rt = new ReportTemplate();
                            rt.Column01 = Convert.ToString(drRow["RackNo"]);
                            rt.Column02 = Convert.ToString(drRow["InvoiceNumber"]);
                            // Shows the name as " Last, First", with a leading space.
                            rt.Column03 = " " + Convert.ToString(drRow["LastName"]) + ", " + Convert.ToString(drRow["FirstName"]);
                            rt.Column04 = Convert.ToString(drRow["Pieces"]);
                            // Amount uses the invariant culture with two decimals, so 12.5 shows
                            // as "$12.50" under any locale.
                            rt.Column05 = "$" + Convert.ToDecimal(drRow["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            // A null DueDate makes Convert.ToDateTime throw, which ends the loop
                            // and goes to the catch block.
                            rt.Column06 = Convert.ToDateTime(drRow["DueDate"]).ToString("MM/dd/yyyy");
                            // Takes whichever joined column is named Name from the row.
                            rt.Column07 = Convert.ToString(drRow["Name"]);
                            rt.Column11 = Convert.ToString(drRow["PID"]);
                            reports.Add(rt);
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // The message is both written to file and shown in a dialog, prefixed with the
                // class and method name.
                GlobalModules.writeMessageToFile("InventoryByCustomer-getInventoryByCustomerDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByCustomer-getInventoryByCustomerDataFromDB() : " + ex.Message.ToString());
            }
        }
    }
}
