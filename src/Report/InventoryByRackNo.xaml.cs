/*
 * Shows a report of invoices that were dropped off within a chosen date range and not yet picked
 * up, listed by rack number, and can print that list on a receipt printer. The date pickers and
 * the This Week, This Month and This Year buttons set the range. The pickers' change handlers copy
 * the picked dates into dtFrom and dtTo, and getInventoryByRackDataFromDB reads those fields to
 * refill the reports collection from SQL Server. btnPrint_Click then reads the string columns
 * stored in that collection to build a 48-column text layout that is sent to the invoice printer.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;


namespace MainModule.Report
{   
    public partial class InventoryByRackNo : UserControl
    {
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private int Page_GroupButtonID = -1;
        private DateTime dtFrom;
        private DateTime dtTo;

        /// <summary>
        /// Starts empty so that setDBConnetionInfoString, called once from each constructor, builds
        /// exactly one connection string by appending to it.
        /// </summary>
        private string connectionString = "";
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public InventoryByRackNo()
        {
            InitializeComponent();
            setDBConnetionInfoString();           
        }

        public InventoryByRackNo(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        //--------------------------------------------------------------------
        private void setDBConnetionInfoString()
        {
            // Password, user and server come from DBConnectionInfo; the catalog is fixed. Data
            // Source uses SQL Server's "host,port" form.
            connectionString = connectionString + @"Password=" + MainModule.Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + @"User Id=" + MainModule.Common.DBConnectionInfo.userID + ";";
            connectionString += @"Initial Catalog=TalneNo;";
            connectionString = connectionString + @"Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }
        //--------------------------------------------------------------------
        private void setCalendarAsToday() 
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }
        //--------------------------------------------------------------------
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            DateTime date = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(date.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(date.Year, 12, 31);

            // The range is from January 1 to December 31 of the current year.
            getInventoryByRackDataFromDB();
        }
        //--------------------------------------------------------------------
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime date = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(date.Year, date.Month, 1);
            // DaysInMonth gives the last day of the month, for example 29 for February in a leap
            // year.
            dpTo.SelectedDate = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));

            getInventoryByRackDataFromDB();
        }
        //--------------------------------------------------------------------
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom is the field that dpFrom_SelectedDateChanged keeps in step with the From
            // picker, so To becomes six days after the start of the week.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getInventoryByRackDataFromDB();
        }
        //--------------------------------------------------------------------
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            ReportMain reportMain = new ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }
        //--------------------------------------------------------------------
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            // A cleared From picker is treated as today.
            if (date == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = (DateTime)date;

            // The query runs only when To is on or after From. When setCalendarAsToday sets From
            // first, dtTo may still hold its default DateTime.MinValue. The difference is then
            // negative, so nothing is queried until To is also set.
            if ((dtTo - dtFrom).TotalDays >= 0)
                getInventoryByRackDataFromDB();
        }
        //--------------------------------------------------------------------
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            // A cleared To picker becomes ten years from now, which leaves the upper end of the
            // range effectively open.
            if (date == null)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = (DateTime)date;

            if ((dtTo - dtFrom).TotalDays >= 0)
                getInventoryByRackDataFromDB();
        }
        //--------------------------------------------------------------------
        private void getInventoryByRackDataFromDB()
        {
            try
            {
                SqlConnection con = new SqlConnection(connectionString);

                string strQuery;

                // InvoiceNo exists in both Rack and Invoice, so it is aliased as InvoiceNumber to
                // get a column name the row reader can use without ambiguity.
                strQuery = "Select Customer.*, Rack.*, Invoice.*, Employee.*,  Invoice.InvoiceNo as InvoiceNumber ";
                strQuery += " From Invoice";
                // The join keeps only invoices that are not picked up, that are the final version
                // and that are not voided.
                strQuery += " inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' ) ";
                strQuery += " inner join Employee on Invoice.DropEmpID = Employee.ID ";
                // The left outer join keeps invoices that have no rack row; their RackNo then
                // reads as an empty string through Convert.ToString.
                strQuery += " left outer join Rack on Rack.InvoiceNo = Invoice.InvoiceNo ";
                strQuery += " Where Invoice.DropDate Between @From and @To ";
                strQuery += " Order by Invoice.InvoiceNo ";

                SqlCommand cmd = new SqlCommand(strQuery, con);
                cmd.CommandType = CommandType.Text;
                // The pickers give midnight, so the upper bound is the day after To.
                cmd.Parameters.AddWithValue("@From", dtFrom);
                cmd.Parameters.AddWithValue("@To", dtTo.AddDays(1));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                // The collection is cleared before the rows are added, so each query replaces the
                // earlier results instead of adding to them.
                reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate rt = new ReportTemplate();

                        // A rack number stored with a "%r" prefix is shown without it, so "%r12"
                        // becomes "12". A bare "%r" is only two characters long and is kept as it
                        // is.
                        if (Convert.ToString(dr["RackNo"]).Length > 2 && Convert.ToString(dr["RackNo"]).Substring(0, 2) == "%r")
                        {
                            rt.Column01 = Convert.ToString(dr["RackNo"]).Substring(2);
                        }
                        else
                        {
                            rt.Column01 = Convert.ToString(dr["RackNo"]);
                        }

                        rt.Column02 = Convert.ToString(dr["InvoiceNumber"]);
                        // The name is written as " Last, First" with a leading space.
                        rt.Column03 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                        rt.Column04 = Convert.ToString(dr["Pieces"]);
                        // The amount is stored as "$" plus an invariant two-decimal number, for
                        // example "$12.50". btnPrint_Click depends on this format, because it
                        // removes the "$" and parses the number back to build the total.
                        rt.Column05 = "$" + Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // The due date is ten characters long and is padded to eleven in the
                        // printed line.
                        rt.Column06 = Convert.ToDateTime(dr["DueDate"]).ToString("MM/dd/yyyy");
                        rt.Column07 = Convert.ToString(dr["Name"]);
                        rt.Column11 = Convert.ToString(dr["PID"]);

                        reports.Add(rt);
                    }
                }

                con.Close();

            }
            catch (Exception ex)
            {
                // Any failure while querying or converting is written to the log file and shown to
                // the user; the collection may already be cleared at that point.
                GlobalModules.writeMessageToFile("InventoryByRackNo-getInventoryByRackDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByRackNo-getInventoryByRackDataFromDB() : " + ex.Message.ToString());
            }
        }
        //--------------------------------------------------------------------
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strHeader = "";
            string strMiddle = "";
            string strFooter = "";

            // 1) Make Header area 
            strHeader = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strHeader = strHeader + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strHeader += System.DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strHeader += "\n\n";

            
            strHeader = strHeader + RawPrinterHelper.escBigCharOn + "* BY RACK NO. *\n\n";
            // The column titles line up with the row layout built in the loop below.
            strHeader = strHeader + RawPrinterHelper.escClear + " Rack No. Inv No.   Customer    Amount    Due\n";
            strHeader += "================================================\n"; // 48 columns 

            string printLine = "";
            
            decimal dTotalAmount = 0;
            decimal dTotalInvoice = 0;

            for ( int i = 0; i < reports.Count; i++ )
            {
                // Each row takes 48 characters: a leading space (1), the rack number with a space
                // (7), the invoice number with a space (7), the name with a space (13), the amount
                // (9) and the due date (11).
                printLine = " ";
                // Column01 : Rack No
                if (reports[i].Column01.Length > 6)
                {
                    // Rack numbers longer than six characters are cut to six, and shorter ones are
                    // padded so the columns stay aligned.
                    printLine = printLine + reports[i].Column01.Substring(0, 6) + " ";
                }
                else
                {
                    printLine = printLine + reports[i].Column01.PadRight(6) + " ";
                }

                // Column02 : Inv No
                printLine = printLine + reports[i].Column02.PadLeft(6) + " ";

                // Column03 : Name
                if (reports[i].Column03.Length > 12)
                {
                    printLine = printLine + reports[i].Column03.Substring(0, 12) + " ";
                }
                else
                {
                    printLine = printLine + reports[i].Column03.PadRight(12) + " ";
                }

                // Column05 : Amount
                printLine += reports[i].Column05.PadLeft(9);

                // Column06 : Due Date
                printLine += reports[i].Column06.PadLeft(11);

                strMiddle = strMiddle + printLine + "\n";

                dTotalInvoice++;
                // Substring(1) removes the "$" added in getInventoryByRackDataFromDB, so "$12.50"
                // adds 12.50 to the total.
                dTotalAmount += Convert.ToDecimal(reports[i].Column05.Substring(1), CultureInfo.InvariantCulture);

            }

            strMiddle = strMiddle + "================================================\n\n";
            // The total line prints the invoice count right-aligned in 6 characters and "$" plus
            // the summed amount right-aligned in 10, in double height.
            strMiddle = strMiddle + RawPrinterHelper.escDoubleHeight + "                  Total :  " + dTotalInvoice.ToString().PadLeft(6) + 
                                                                        ("$" + dTotalAmount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

            // 2) Make Footer area
            strFooter += "\n";
            // The paper is cut after the feed, so the newlines that follow the printed text come
            // out before the cut.
            strFooter += RawPrinterHelper.escCutPaperAfterFeed;
            strFooter += "\n";


            // 3) Merge all partitions 
            String strPrintString = strHeader + strMiddle + "\n" + "\n" + strFooter + "\n";

            // 4) print to Thermal or Non-thermal printer
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strPrintString);
            

        }
    }
}
