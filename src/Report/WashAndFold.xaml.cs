/*
 * Shows one row per active wash-and-fold drop-off invoice within a chosen date range, with pound
 * and dollar totals, and lets the user reassign the employees on a drop-off or print the list on a
 * receipt printer. Loading fills the shared employee list used by five combo boxes, then queries
 * the drop-offs; date pickers, period buttons and the employee filter each rebuild the Invoices
 * collection through getDropOffDataFromDBandGridDisplay. dtFrom and dtTo are written only by the
 * date picker handlers and read by that query, so dates must go through the pickers.
 * Double-clicking a row stores its transaction ID in TrID for the edit panel's update, which
 * writes back and reloads with no employee filter.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Report
{
    public partial class WashAndFold : System.Windows.Controls.UserControl
    {
        // Properties.
        public int FromScreen { get; set; }

        // Fields.
        private string connectionString = "";
        /// <summary>
        /// Lower and upper query bounds; the date picker handlers keep these in step with the
        /// pickers, falling back to today when a picker is cleared.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Read once in the constructor from the settings; btnPrint_Click sends the receipt to this
        /// printer.
        /// </summary>
        private string PrinterName = "";
        /// <summary>
        /// Index 0 is always a blank entry with ID -1 that stands for all employees, followed by
        /// the active employees ordered by name.
        /// </summary>
        public List<Model.Employee> employees = new List<Model.Employee>();
        /// <summary>
        /// Both totals are reset and rebuilt on every query; the amount total becomes a commission
        /// share when one employee is selected.
        /// </summary>
        private decimal poundTotal;
        private decimal amountTotal;
        /// <summary>
        /// Rebuilt in place rather than replaced, so anything holding the Invoices reference keeps
        /// seeing the current rows.
        /// </summary>
        private ObservableCollection<Model.Invoice> invoices = new ObservableCollection<Model.Invoice>();
        public ObservableCollection<Model.Invoice> Invoices
        {
            get => invoices;
            set => invoices = value;
        }

        /// <summary>
        /// Transaction row ID of the last double-clicked invoice; btnUpdate_Click updates this row,
        /// and -1 means none has been picked yet.
        /// </summary>
        private int TrID = -1;

        public WashAndFold()
        {
            // The connection string and printer name are built here so they are ready before
            // Loaded runs any query.
            InitializeComponent();
            setDBConnetionInfoString();
            PrinterName = SettingInfo.InvoicePrinterName;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the pickers raises their SelectedDateChanged handlers, which fill dtFrom and
            // dtTo before the query below reads them.
            setCalendarAsToday();

            employees = new List<Model.Employee>();

            setEmployees();

            // getEmpID(0) returns -1, so the first load lists drop-offs for all employees.
            getDropOffDataFromDBandGridDisplay(getEmpID(0));

            // The edit panel stays hidden until a grid row is double-clicked.
            grdModify.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Loads active employees into the shared list and binds the same list to the filter box
        /// and the four edit boxes, showing Name and selecting by ID.
        /// </summary>
        private void setEmployees()
        {
            try
            {
                // Clearing first keeps repeated calls from duplicating entries.
                employees.Clear();
                cboxEmployee.Items.Clear();

                SqlConnection conn = new SqlConnection(connectionString);

                SqlCommand comm = new SqlCommand("Select * From Employee where ( Active = 'True' )   order by Name;", conn);

                comm.CommandType = CommandType.Text;
                SqlDataAdapter adapter = new SqlDataAdapter(comm);

                DataSet ds = new DataSet();
                adapter.Fill(ds);

                // The placeholder with ID -1 and an empty name is the all-employees choice;
                // recollectForSelectedEmp treats index 0 or value -1 as no filter.
                Model.Employee empAll = new Model.Employee();
                empAll.ID = -1;
                empAll.Name = "";
                employees.Add(empAll);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Model.Employee item = new Model.Employee();
                    item.ID = Convert.ToInt16(ds.Tables[0].Rows[i]["ID"]);
                    item.Name = ds.Tables[0].Rows[i]["Name"].ToString();
                    employees.Add(item);
                }
                conn.Close();

                // The list is filled before ItemsSource is assigned, because a plain List does not
                // notify bound controls of later additions.
                cboxEmployee.ItemsSource = employees;
                cboxEmployee.DisplayMemberPath = "Name";
                cboxEmployee.SelectedValuePath = "ID";

                cboxDropEmp.ItemsSource = employees;
                cboxDropEmp.DisplayMemberPath = "Name";
                cboxDropEmp.SelectedValuePath = "ID";

                cboxEmp2.ItemsSource = employees;
                cboxEmp2.DisplayMemberPath = "Name";
                cboxEmp2.SelectedValuePath = "ID";

                cboxEmp3.ItemsSource = employees;
                cboxEmp3.DisplayMemberPath = "Name";
                cboxEmp3.SelectedValuePath = "ID";

                cboxEmp4.ItemsSource = employees;
                cboxEmp4.DisplayMemberPath = "Name";
                cboxEmp4.SelectedValuePath = "ID";

                // Only when opened from screen 1 for a business whose name contains the given text
                // are the period buttons hidden and the pickers limited to the last 14 days.
                if (FromScreen == 1)
                {
                    if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                    {
                        btnThisWeek.Visibility = Visibility.Hidden;
                        btnThisMonth.Visibility = Visibility.Hidden;
                        btnThisYear.Visibility = Visibility.Hidden;

                        // This limits which dates the calendar offers; dpFrom_SelectedDateChanged
                        // also clamps a typed earlier date.
                        dpFrom.DisplayDateStart = DateTime.Today.AddDays(-14);
                        dpTo.DisplayDateStart = DateTime.Today.AddDays(-14);
                    }
                }
                    
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the boxes keep whatever was bound before the
                // failure.
                GlobalModules.writeMessageToFile("Employee-setEmployees() : " + ex.Message.ToString());
                MessageBox.Show("Employee-setEmployees() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Appends to the current value, so it is meant to run once, as the constructor does; the
        /// database name is fixed and the server is given as address comma port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Only the date part is kept, so a range starts at midnight.
        /// </summary>
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Rebuilds the invoice list and totals for the picked dates; parKinds is the employee
        /// filter, where 0 or -1 means all employees and any other value is an employee ID.
        /// </summary>
        private void getDropOffDataFromDBandGridDisplay(int parKinds)
        {
            try
            {
                invoices.Clear();

                DateTime dto = Convert.ToDateTime(dpFrom.SelectedDate);

                string sql = "";

                SqlConnection conn = new SqlConnection(connectionString);

                // Every query keeps only the highest-ID WashFoldTr row per invoice number, and
                // only if that row is active, so a drop-off edited several times shows once, as
                // its latest version.
                if (parKinds == 0 || parKinds == -1)            // ALL
                {
                    // No employee condition here; @EmpID is still added below but this text does
                    // not use it.
                    sql = " SELECT a.*, c.* FROM WashFoldTr a " +
                            " INNER JOIN " +
                            " ( " +
                                " SELECT MAX(ID) as NewID " +
                                " FROM WashFoldTr " +
                                " GROUP BY InvoiceNO " +
                            " ) AS b " +
                            " ON b.NewID = a.ID and a.Active = 'True' " +
                            " INNER JOIN Customer c " +
                            " ON c.ID = a.CustomerID " +

                            " WHERE DropDate Between @DateFrom and @DateTo and " +
                                   " InvoiceNo > 0 " +
                            " ORDER BY a.DropDate ASC";
                }
                else
                {
                    // With the option at 0, the drop-off employee alone does not make a row match;
                    // with any other value, it does.
                    if (Options.IncludingDropEmp == 0)          // 0: Do not include drop employee  1: Include drop employee in report.
                    {
                        sql = " SELECT a.*, c.* FROM WashFoldTr a " +
                            " INNER JOIN " +
                            " ( " +
                                " SELECT MAX(ID) as NewID " +
                                " FROM WashFoldTr " +
                                " GROUP BY InvoiceNO " +
                            " ) AS b " +
                            " ON b.NewID = a.ID and a.Active = 'True' " +
                            " INNER JOIN Customer c " +
                            " ON c.ID = a.CustomerID " +
                            " WHERE ( DropDate Between @DateFrom and @DateTo) and " +
                                    " ( InvoiceNo > 0 )  " +
                                    " AND (  Emp02 = @EmpID or Emp03 = @EmpID or Emp04 = @EmpID) " +
                            " ORDER BY a.DropDate ASC";
                    }
                    else
                    {
                        sql = " SELECT a.*, c.* FROM WashFoldTr a " +
                           " INNER JOIN " +
                           " ( " +
                               " SELECT MAX(ID) as NewID " +
                               " FROM WashFoldTr " +
                               " GROUP BY InvoiceNO " +
                           " ) AS b " +
                           " ON b.NewID = a.ID and a.Active = 'True' " +
                           " INNER JOIN Customer c " +
                           " ON c.ID = a.CustomerID " +
                           " WHERE ( DropDate Between @DateFrom and @DateTo) and " +
                                   " ( InvoiceNo > 0 )  " +
                                   " AND (  DropEmp = @EmpID or Emp02 = @EmpID or Emp03 = @EmpID or Emp04 = @EmpID) " +
                           " ORDER BY a.DropDate ASC";
                    }
                }
                SqlCommand comm = new SqlCommand(sql, conn);

                // Taken from the fields, not the pickers, so the picker handlers must have run
                // first.
                comm.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = dtFrom;
                // One day is added so the whole last day counts: a To date of 03/05 gives an upper
                // bound of 03/06 00:00, and BETWEEN includes that exact instant too.
                comm.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                // For the all-employees query this parameter is sent but not referenced.
                comm.Parameters.Add("@EmpID", SqlDbType.Int).Value = parKinds;

                comm.CommandType = CommandType.Text;
                SqlDataAdapter adapter = new SqlDataAdapter(comm);
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                // Totals are reset even when no rows come back, so the labels then show 0 and
                // $0.00.
                amountTotal = 0;
                poundTotal = 0;
                if(ds.Tables[0].Rows.Count > 0)
                {
                    foreach(DataRow dr in ds.Tables[0].Rows)
                    {
                        // One extra query per row; a row is kept only when a matching final,
                        // non-voided Invoice record exists.
                        if(checkValidInvoid(Convert.ToInt32(dr["InvoiceNo"])) == true)
                        {
                            Model.Invoice invoice = new Model.Invoice();

                            invoice.ID = Convert.ToInt32(dr["ID"]);
                            invoice.InvoiceNum = Convert.ToInt32(dr["InvoiceNo"]);
                            invoice.CustomerName = Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                            invoice.PhoneNo = Convert.ToString(dr["PhoneArea"]) + " " + Convert.ToString(dr["PhoneMid"]) + " " + Convert.ToString(dr["PhoneLast"]);
                            invoice.Pound = Convert.ToInt16(dr["lb"]);
                            invoice.Amount_STR = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                            invoice.Date1 = Convert.ToDateTime(dr["DropDate"]).ToString("MM/dd/yyyy");
                            invoice.DropEmpID = Convert.ToInt16(dr["DropEmp"]);
                            invoice.DropDate = Convert.ToDateTime(dr["DropDate"]);
                            invoice.Amount = Convert.ToDecimal(dr["Amount"]);
                            invoice.DropTime = Convert.ToDateTime(dr["DropDate"]).ToShortTimeString();
                            invoice.Visit = Convert.ToInt16(dr["IntCom2"]);
                            invoice.CoinCost = Convert.ToDecimal(dr["CoinCost"]);


                            // Pounds are summed for every kept row, whatever the employee filter,
                            // so the pound total is never split by role.
                            poundTotal += Convert.ToInt16(dr["lb"]);

                            // PickupDate and PickupEmpID are set only when the pickup date is
                            // null; otherwise they keep the Invoice model's defaults.
                            if (dr["PickupDate"].Equals(DBNull.Value) == true )
                            {
                                invoice.PickupDate = new DateTime(1900, 1, 1);
                                invoice.PickupEmpID = -1;
                            }

                            // Names are looked up one at a time; an ID with no active Employee row
                            // gives an empty name.
                            invoice.EmployeeName = getEmpName(Convert.ToInt16(dr["DropEmp"]));

                            int emp02 = Convert.ToInt16(dr["Emp02"]);
                            int emp03 = Convert.ToInt16(dr["Emp03"]);
                            int emp04 = Convert.ToInt16(dr["Emp04"]);

                            invoice.Emp2ID = emp02;
                            invoice.Emp3ID = emp03;
                            invoice.Emp4ID = emp04;

                            // With no filter, the full amount of each row is added and all three
                            // role names are filled.
                            if (parKinds == 0 || parKinds == -1)
                            {
                                amountTotal += Convert.ToDecimal(dr["Amount"]);

                                invoice.Emp2 = getEmpName(emp02);
                                invoice.Emp3 = getEmpName(emp03);
                                invoice.Emp4 = getEmpName(emp04);
                            }
                            else 
                            {
                                // With one employee selected, the total is that employee's share:
                                // 40% as Emp02, 5% as Emp03 and 55% as Emp04, added up for each
                                // role they hold; a $20.00 row where they are Emp02 and Emp04 adds
                                // 8.00 + 11.00 = 19.00. A row with all three roles at -1 adds its
                                // full amount, and a row matched only as drop-off employee while
                                // roles are set adds nothing.
                                if (emp02 != -1 || emp03 != -1 || emp04 != -1)
                                {
                                    if (emp02 != -1)
                                    {
                                        invoice.Emp2 = getEmpName(emp02);
                                        if (emp02 == parKinds)
                                        {
                                            amountTotal += Convert.ToDecimal(dr["Amount"]) * 0.40m;
                                        }
                                    }
                                    else
                                        invoice.Emp2 = "";

                                    if (emp03 != -1)
                                    {
                                        invoice.Emp3 = getEmpName(emp03);
                                        if (emp03 == parKinds)
                                        {
                                            amountTotal += Convert.ToDecimal(dr["Amount"]) * 0.05m;
                                        }
                                    }
                                    else
                                        invoice.Emp3 = "";

                                    if (emp04 != -1)
                                    {
                                        invoice.Emp4 = getEmpName(emp04);
                                        if (emp04 == parKinds)
                                        {
                                            amountTotal += Convert.ToDecimal(dr["Amount"]) * 0.55m;
                                        }
                                    }
                                    else
                                        invoice.Emp4 = "";
                                }
                                else
                                    amountTotal += Convert.ToDecimal(dr["Amount"]);
                            }
                            invoices.Add(invoice);
                        }
                    }
                }
                conn.Close();
                // The labels are written after the loop; btnPrint_Click later reads these labels
                // for the printed totals.
                lblPound.Content = poundTotal.ToString();
                lblAmount.Content = "$" + amountTotal.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns whether the invoice number has a final, non-voided Invoice row; on a query error
        /// the message is shown and the result stays true, so the row is kept.
        /// </summary>
        private bool checkValidInvoid(int parInvoiceNo)
        {
            bool valid = true;

            try
            {
                SqlConnection conn = new SqlConnection(connectionString);

                SqlCommand comm = new SqlCommand("Select* From Invoice where InvoiceNo = @InvoiceNo"
                    + " and FinalVersion = 'true' and Voided = 'false' ", conn);
                comm.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = parInvoiceNo;

                comm.CommandType = CommandType.Text;
                SqlDataAdapter adapter = new SqlDataAdapter(comm);
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                // Any number of matching rows counts as valid; only zero rows makes it invalid.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    valid = true;
                }
                else
                {
                    valid = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return valid;
        }
        /// <summary>
        /// Returns the active employee's name for the ID, or an empty string when no active row
        /// matches; exceptions are not caught here and pass to the caller.
        /// </summary>
        private string getEmpName(int EmpID)
        {
            string empName = "";
            SqlConnection conn = new SqlConnection(connectionString);

            SqlCommand comm = new SqlCommand("select * from Employee Where Active = 'True' and ID = @ID", conn);
            comm.Parameters.Add("@ID", SqlDbType.Int).Value = EmpID;

            comm.CommandType = CommandType.Text;
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            DataSet ds = new DataSet();
            adapter.Fill(ds);

            // Only the first matching row is used.
            if (ds.Tables[0].Rows.Count > 0)
            {
                empName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
            }
            else
                empName = "";

            return empName;
        }

        /// <summary>
        /// Stores the new start date, applies the 14-day limit where it is set, and reloads when
        /// the range is not reversed.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            if (!dt.HasValue) { dtFrom = DateTime.Now.Date; }
            else { dtFrom = dt.Value; }

            if (FromScreen == 1)
            {
                if (BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                {
                    // TimeSpan.Days truncates, so only a start at least a full day before now
                    // minus 14 days is clamped: a date 15 days back at midnight gives -14 and is
                    // clamped, one 14 days back at midnight gives 0 and stays.
                    if ((dtFrom - DateTime.Now.AddDays(-14)).Days < 0)
                    {
                        dtFrom = DateTime.Now.AddDays(-14);
                        dpFrom.SelectedDate = dtFrom;
                    }
                }
            }
            
            double diffDays = (dtTo - dtFrom).TotalDays;

            // Skips reloading while the filter box has no SelectedValuePath, which setEmployees
            // assigns; this covers the picker events raised before the employees are loaded.
            if (cboxEmployee.SelectedValuePath == "")
                return;

            // A start after the end leaves the list as it is; equal dates still query one full day
            // because of the added day.
            if (diffDays >= 0)
            {
                invoices.Clear();

                getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
            }

        }

        /// <summary>
        /// Same as the start handler but for the end date, with no 14-day clamp.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = (sender as DatePicker).SelectedDate;

            if (!dt.HasValue) { dtTo = DateTime.Now.Date; }
            else { dtTo = dt.Value; }

            double diffDays = (dtTo - dtFrom).TotalDays;

            if (cboxEmployee.SelectedValuePath == "")
                return;

            if (diffDays >= 0)
            {
                invoices.Clear();

                getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
            }

        }

        /// <summary>
        /// Values above 900 return to the manager window with menu choice FromScreen minus 900, so
        /// 903 opens choice 3; value 1 returns to the More screen, and any other value does
        /// nothing.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                Royal.ManagerR w1 = new Royal.ManagerR();
                w1.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, w1);
            }
            else if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<Royal.More.MoreRoyal>(this);
            }
        }

        /// <summary>
        /// Builds one raw text string with the printer helper's control codes and sends it in a
        /// single call; rows come from the current Invoices collection and totals from the labels.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string printData = "";
            string creditData = "";
            string tail = "";

            // Centered large title, followed by the period right-aligned at normal size.
            printData = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Wash & Fold Report\n\n";

            string period = string.Format("{0:MM/dd/yy}", dpFrom.SelectedDate) + " - " + string.Format("{0:MM/dd/yy}", dpTo.SelectedDate);
            printData = printData + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Period : " + period + "\n\n";

            // An empty name, as for the blank all entry, prints as All.
            string emp = getEmpName(Convert.ToInt16(cboxEmployee.SelectedValue));

            if (emp == "")
                emp = "All";

            printData = printData + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escRight + "Emp : " + emp + "\n\n";

            printData = printData + RawPrinterHelper.escClear + "Inv No. DDate  lbs  Amount  Dr  Wash   Dry  Fold\n";
            printData += "================================================\n";
            string temp = "";

            for (int i = 0; i < invoices.Count; i++)
            {
                temp = "";
                // Fixed-width columns line up under the header: invoice 6 plus a space, date 7,
                // pounds 4, amount 7 plus two spaces.
                temp = invoices[i].InvoiceNum.ToString().PadLeft(6) + " ";
                temp += invoices[i].DropDate.ToString("MM/dd/yy").PadLeft(7);
                temp += invoices[i].Pound.ToString().PadLeft(4);
                temp += invoices[i].Amount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "  ";

                string drop = getEmpName(invoices[i].DropEmpID);
                string emp2 = getEmpName(invoices[i].Emp2ID);
                string emp3 = getEmpName(invoices[i].Emp3ID);
                string emp4 = getEmpName(invoices[i].Emp4ID);

                // The drop column gets 3 letters and the other roles get 4, so Sample prints as
                // Sam under Dr and Samp under Wash.
                if (drop.Length > 3)
                    drop = drop.Substring(0, 3);

                if (emp2.Length > 3)
                    emp2 = emp2.Substring(0, 4);

                if (emp3.Length > 3)
                    emp3 = emp3.Substring(0, 4);

                if (emp4.Length > 3)
                    emp4 = emp4.Substring(0, 4);

                // Names shorter than the column are padded on the left to keep the table aligned.
                string tem1 = drop.PadLeft(3) + " " + emp2.PadLeft(4) + "  " + emp3.PadLeft(4) + "  " + emp4.PadLeft(4);

                temp += tem1;

                printData = printData + temp + "\n";
            }
            printData += "================================================\n\n";

            // Double-height totals line taken from the on-screen labels, so it matches the last
            // query.
            printData = printData + RawPrinterHelper.escDoubleHeight + "             Total :  " + lblPound.Content.ToString().PadLeft(6) + lblAmount.Content.ToString().PadLeft(10);


            // The cut command sits between line feeds so the paper is cut after the last printed
            // line.
            creditData += "\n";
            creditData += RawPrinterHelper.escCutPaperAfterFeed;
            creditData += "\n";

            string CompleteString = printData + "\n" + tail + "\n" + creditData + "\n";

            RawPrinterHelper.PrintString(PrinterName, CompleteString);
        }

        /// <summary>
        /// Sets the pickers to the first and last day of the current month; their change handlers
        /// update dtFrom and dtTo before the reload below.
        /// </summary>
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            // DaysInMonth gives the real last day, so February ends on the 28th or 29th.
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));

            invoices.Clear();

            getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
        }

        /// <summary>
        /// Sets the range to January 1 through December 31 of the current year and reloads.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            invoices.Clear();

            getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
        }

        /// <summary>
        /// Covers seven days from the week start given by FirstDayOfCurrentWeek.
        /// </summary>
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom already holds the new start here because setting dpFrom raised its handler
            // first; the end is six days after it, seven days inclusive.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            invoices.Clear();

            getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
        }

        private void cbEmployee_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Loads the double-clicked invoice into the edit panel, remembers its row ID in TrID and
        /// shows the panel just below the click.
        /// </summary>
        private void grdInvoice_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdInvoice.SelectedItems.Count > 0)
                {
                    Model.Invoice invoice = (Model.Invoice)grdInvoice.SelectedItems[0];

                    txtVisit.Text = invoice.Visit.ToString();
                    txtCoinCost.Text = invoice.CoinCost.ToString("0.00", CultureInfo.InvariantCulture);

                    // The edit boxes select by ID because setEmployees set their SelectedValuePath
                    // to ID.
                    cboxDropEmp.SelectedValue = invoice.DropEmpID;

                    if (invoice.Emp2 != "-1")
                        cboxEmp2.SelectedValue = Convert.ToInt16(invoice.Emp2ID);

                    if (invoice.Emp3 != "-1")
                        cboxEmp3.SelectedValue = Convert.ToInt16(invoice.Emp3ID);

                    if (invoice.Emp4 != "-1")
                        cboxEmp4.SelectedValue = Convert.ToInt16(invoice.Emp4ID);

                    // btnUpdate_Click updates this row, the latest WashFoldTr version of the
                    // invoice.
                    TrID = Convert.ToInt32(invoice.ID);

                    grdModify.Visibility = Visibility.Visible;
                    Point p = e.GetPosition(this);
                    double X = p.X;
                    double Y = p.Y;
                    // Left edge fixed at 200, top 20 pixels below the click point within this
                    // control.
                    grdModify.Margin = new Thickness(200, Y + 20, 0, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes the edit panel's employees, coin cost and visit count to the row in TrID, then
        /// reloads the list and hides the panel.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "update WashFoldTr set DropEmp=@DropEmp, Emp02=@Emp02, Emp03=@Emp03, Emp04=@Emp04, CoinCost=@CoinCost, IntCom2=@IntCom2" +
                                    "  Where ID = @ID";

                comm.Parameters.Add("@DropEmp", System.Data.SqlDbType.Int);
                comm.Parameters.Add("@Emp02", System.Data.SqlDbType.Int);
                comm.Parameters.Add("@Emp03", System.Data.SqlDbType.Int);
                comm.Parameters.Add("@Emp04", System.Data.SqlDbType.Int);
                comm.Parameters.Add("@CoinCost", System.Data.SqlDbType.Decimal);
                comm.Parameters.Add("@IntCom2", System.Data.SqlDbType.Int);
                comm.Parameters.Add("@ID", System.Data.SqlDbType.Int);

                // getEmpID reads the four edit boxes; a box with no selection converts to 0.
                comm.Parameters["@DropEmp"].Value = getEmpID(1);        // Drop Employee.
                comm.Parameters["@Emp02"].Value = getEmpID(2);
                comm.Parameters["@Emp03"].Value = getEmpID(3);
                comm.Parameters["@Emp04"].Value = getEmpID(4);
                // The text is sent as is and converted to the parameter type when the command
                // runs; text that does not convert throws and is shown in the catch below.
                comm.Parameters["@CoinCost"].Value = txtCoinCost.Text;
                comm.Parameters["@IntCom2"].Value = txtVisit.Text;
                comm.Parameters["@ID"].Value = TrID;
                comm.ExecuteNonQuery();
                conn.Close();

                invoices.Clear();

                // Reloads with -1, which shows all employees whatever the filter box shows.
                getDropOffDataFromDBandGridDisplay(getEmpID(0));

                grdModify.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a role selector to an employee ID: 0 always gives -1 for all employees, 1 to 4 read
        /// the drop box and the Emp2 to Emp4 boxes, and other values also give -1.
        /// </summary>
        private int getEmpID(int parKinds)              // parKinds == 0:All  1: Drop employee  2: Emp2  3: Emp3:   4: Emp4
        {
            int empID = -1;

            try
            {
                switch (parKinds)
                {
                    case 0:
                        empID = -1;
                        break;
                    case 1:                                   // Drop Employee..
                        // Convert.ToInt16 turns a null SelectedValue into 0, so an empty box
                        // yields 0, not -1.
                        empID = Convert.ToInt16(cboxDropEmp.SelectedValue);
                        break;
                    case 2:
                        empID = Convert.ToInt16(cboxEmp2.SelectedValue);
                        break;
                    case 3:
                        empID = Convert.ToInt16(cboxEmp3.SelectedValue);
                        break;
                    case 4:
                        empID = Convert.ToInt16(cboxEmp4.SelectedValue);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return empID;
        }

        /// <summary>
        /// Reloads for the newly chosen employee, once the box has items.
        /// </summary>
        private void cboxEmployee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            Model.Employee emp = (Model.Employee)cb.SelectedItem;

            if (cb.Items.Count <= 0)
                return;

            recollectForSelectedEmp();
        }

        /// <summary>
        /// Chooses the filter for the reload: the first entry, no selection or a value of -1 all
        /// mean every employee, and anything else is an employee ID.
        /// </summary>
        private void recollectForSelectedEmp()
        {
            // Index 0 is the blank all entry placed first by setEmployees.
            if (cboxEmployee.SelectedIndex == 0)                // ALL
            {
                getDropOffDataFromDBandGridDisplay(getEmpID(0));
            }
            else
            {
                if ((Model.Employee)cboxEmployee.SelectedItem == null)
                {
                    getDropOffDataFromDBandGridDisplay(-1);
                }
                else
                {
                    if (Convert.ToInt16(cboxEmployee.SelectedValue) == -1)
                    {
                        getDropOffDataFromDBandGridDisplay(-1);
                    }
                    else
                    {
                        getDropOffDataFromDBandGridDisplay(Convert.ToInt16(cboxEmployee.SelectedValue));
                    }
                }
            }
        }

        /// <summary>
        /// Closes the edit panel without saving; TrID keeps the last picked row.
        /// </summary>
        private void btnCancelA_Click(object sender, RoutedEventArgs e)
        {
            grdModify.Visibility = Visibility.Hidden;
        }
    }
}
