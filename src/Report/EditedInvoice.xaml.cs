/*
 * Lists invoices that were edited within a chosen range of edit dates beside their original
 * version, and prints the list on the invoice printer. The date pickers feed dtFrom and dtTo
 * through their change handlers. Each picker change or range button then reloads the shared
 * Reports collection: it queries the edited invoices, then for each one its version-0 row and,
 * when WFPcs is above 0, the summed item comments. Employees must be cached before the first load,
 * because every row resolves its drop and edit employee names from that list. Printing formats
 * only what the last load left in Reports.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.View.Report;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for EditedInvoice.xaml
    /// </summary>
    public partial class EditedInvoice : UserControl
    {
        /// <summary>
        /// Chooses where Return goes. A value above 900 opens ManagerR with the remainder as its
        /// menu selection, so 903 gives menu 3. Any other value returns to ReportMain(1).
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// The report's date range, kept in step with dpFrom and dpTo by their SelectedDateChanged
        /// handlers. Both hold DateTime.MinValue until a picker first changes.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        /// <summary>
        /// Built in the constructor from DBConnectionInfo and used by the report queries. The
        /// employee list uses DBConnectionInfo.dbConnectionString instead.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Holds one ReportTemplate per edited invoice from the last load. btnPrint_Click formats
        /// these rows.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get
            {
                return reports;
            }
            set
            {
                reports = value;
            }
        }

        /// <summary>
        /// Cached ID and first-word name of each employee, filled on load and searched by
        /// getEmployeeName.
        /// </summary>
        private List<Employee> employees = new List<Employee>();


        public EditedInvoice()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        ///  set Database Connetion Information String
        /// </summary>
        private void setDBConnetionInfoString()
        {
            // Appends password, user, the fixed TalneNo catalog and the server as ip,port, the
            // host-comma-port form SqlClient accepts for a TCP endpoint.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Employees are loaded first because setting the pickers below raises their change
            // handlers. Those handlers load the report, which resolves employee names from this
            // list.
            getEmployeesFromDB();

            setCalendarAsToday();
        }

        /// <summary>
        /// Set Calendar To Today
        /// </summary>
        void setCalendarAsToday()
        {
            // Trace when the pickers change: the dpFrom handler still sees dtTo at its MinValue
            // default, gets a negative range and skips loading. The dpTo handler then sees a
            // zero-day range and loads.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Each picker change may already reload through its handler. The explicit call below
            // loads with the final pair.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 01, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            getEditedInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;

            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            // DaysInMonth gives the month's last day, such as 30 for April, so the range covers
            // the whole month.
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));

            getEditedInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // Reads dtFrom, which the dpFrom handler has just set to the week's first day. The
            // range therefore spans seven days counted from it.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getEditedInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                ManagerR manager = new ManagerR();

                manager.MenuSelection = FromScreen - 900;

                GlobalModules.JumpToWindow(this, manager);
                return;
            }

            ReportMain reportMain = new ReportMain(1);

            GlobalModules.JumpToWindow(this, reportMain);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = (DatePicker)sender;
            DateTime? dtTemp = dp.SelectedDate;

            // A cleared From picker falls back to today's date at midnight.
            if (dtTemp == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = (DateTime)dtTemp;
            }

            // Loads only when the range is not reversed. A From later than To leaves the previous
            // rows in place.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getEditedInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DatePicker dp = (DatePicker)sender;
            DateTime? dtTemp = dp.SelectedDate;

            if (dtTemp == null)
            {
                // A cleared To picker means an open end, ten years ahead of now, including the
                // current time of day.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = (DateTime)dtTemp;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getEditedInvoiceDataFromDB();
            }
        }

        /// <summary>
        /// GetEditedInvoiceDataFromDB
        /// </summary>
        private void getEditedInvoiceDataFromDB()
        {
            try
            {
                SqlConnection sqlConn = new SqlConnection(connectionString);

                // Edited invoices are final, not voided rows with EditVersion above 0 whose
                // EditDate falls in the range, joined to Customer for the name columns. The
                // conditions sit in the ON clause, which for an inner join selects the same rows
                // as a WHERE.
                SqlCommand sqlCmd = new SqlCommand("select * from Invoice inner join Customer "
                + " on Invoice.Finalversion = 'True' and Invoice.EditVersion > 0 "
                + " and Voided = 'False' and invoice.CustomerID = Customer.ID "
                + " and ( EditDate Between @FromDate and @ToDate) "
                + " order by InvoiceNo "
                , sqlConn)
                { CommandType = CommandType.Text };
                sqlCmd.Parameters.AddWithValue("@FromDate", dtFrom);
                // One day is added because dtTo is a midnight date and BETWEEN is inclusive. For a
                // To of day D the bound becomes midnight of D+1, so edits at any time on D match.
                sqlCmd.Parameters.AddWithValue("@ToDate", dtTo.AddDays(1));

                SqlDataAdapter sqlDataAdap = new SqlDataAdapter(sqlCmd);

                DataSet dsDataSet = new DataSet();
                // Fill opens and closes the connection itself when it is closed, so no explicit
                // Open is needed.
                sqlDataAdap.Fill(dsDataSet);


                int intTotalWFPcs = 0;

                // Cleared before the rows are rebuilt. If a query fails partway, the rows added so
                // far stay in the collection.
                reports.Clear();

                if (dsDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTemp in dsDataSet.Tables[0].Rows)
                    {
                        // Reset for each invoice so that one invoice's total never carries into
                        // the next.
                        intTotalWFPcs = 0;

                        ReportTemplate report = new ReportTemplate();

                        //Query Original Data
                        SqlCommand sqlCmd1 = new SqlCommand("select * from Invoice "
                            + " where EditVersion = 0 "
                            + " and InvoiceNo = @InvoiceNo"
                            , sqlConn)
                        { CommandType = CommandType.Text };
                        // The original version is found by invoice number with EditVersion 0, and
                        // only its first row is read below.
                        sqlCmd1.Parameters.AddWithValue("@InvoiceNo", drTemp["InvoiceNo"]);

                        SqlDataAdapter sqlDataAdap1 = new SqlDataAdapter(sqlCmd1);

                        DataSet dsDataSet1 = new DataSet();
                        sqlDataAdap1.Fill(dsDataSet1);

                        // When no original version is found, the invoice is left out of the report.
                        if (dsDataSet1.Tables[0].Rows.Count > 0)
                        {
                            // Columns 01 to 10 hold: invoice number, customer, drop employee,
                            // original drop date, original pieces and amount, edit employee, edit
                            // date, and edited pieces and amount. Amounts use the invariant "0.00"
                            // format with a $ prefix, so 12.5 becomes $12.50.
                            report.Column01 = Convert.ToString(drTemp["InvoiceNo"]);
                            report.Column02 = " " + Convert.ToString(drTemp["LastName"]) + ", " + Convert.ToString(drTemp["FirstName"]);
                            // getEmployeeName throws when the ID matches no cached employee, which
                            // ends the whole load through the catch below.
                            report.Column03 = getEmployeeName(Convert.ToString(drTemp["DropEmpID"]));
                            report.Column04 = Convert.ToString(dsDataSet1.Tables[0].Rows[0]["DropDate"]); //Drop Date
                            report.Column05 = Convert.ToString(dsDataSet1.Tables[0].Rows[0]["Pieces"]); //Original Pcs
                            report.Column06 = "$" + Convert.ToDecimal(dsDataSet1.Tables[0].Rows[0]["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); //Original Amount
                            report.Column07 = getEmployeeName(Convert.ToString(drTemp["EditEmpID"]));
                            report.Column08 = Convert.ToString(drTemp["EditDate"]);
                            report.Column09 = Convert.ToString(drTemp["Pieces"]); //Edited Pcs
                            report.Column10 = "$" + Convert.ToDecimal(drTemp["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); //Edited amount
                        }


                        // When the edited invoice's WFPcs is above 0, Column09 is replaced by the
                        // sum of its items' Comment values cast to int, with an lb suffix. For
                        // example, comments 3 and 4 show 7lb. A Comment that SQL cannot cast to
                        // int makes the query fail.
                        if (Convert.ToInt16(drTemp["WFPcs"]) > 0)
                        {
                            SqlCommand sqlCmd2 = new SqlCommand("select " +
                            "Sum( cast(Comment as int) ) as WFTotal " +
                            "from InvoiceItem " +
                            "Where InvoiceID = @InvoiceID",
                            sqlConn)
                            { CommandType = CommandType.Text };
                            sqlCmd2.Parameters.AddWithValue("@InvoiceID", Convert.ToString(drTemp["ID"]));

                            SqlDataAdapter sqlDataAdap2 = new SqlDataAdapter(sqlCmd2);

                            DataSet dsDataSet2 = new DataSet();
                            sqlDataAdap2.Fill(dsDataSet2);

                            
                            // An aggregate query without grouping always returns exactly one row,
                            // whose total is NULL when no items match.
                            if (dsDataSet2.Tables[0].Rows.Count > 0 && dsDataSet2.Tables[0].Rows[0]["WFTotal"] != DBNull.Value)
                            {
                                // Convert.ToInt16 caps the total at 32767. A larger sum throws
                                // OverflowException and stops the load through the catch.
                                intTotalWFPcs = Convert.ToInt16(dsDataSet2.Tables[0].Rows[0]["WFTotal"]);
                            }
                            else
                            {
                                intTotalWFPcs = 0;
                            }

                            report.Column09 = intTotalWFPcs.ToString() + "lb";
                        }

                        // The same sum is taken for the original version, found by the original
                        // row's ID, and replaces Column05. The row-count check keeps this from
                        // indexing an empty result.
                        if (dsDataSet1.Tables[0].Rows.Count > 0 && Convert.ToInt16(dsDataSet1.Tables[0].Rows[0]["WFPcs"]) > 0)
                        {
                            SqlCommand sqlCmd3 = new SqlCommand("select " +
                            "Sum( cast(Comment as int) ) as WFTotal " +
                            "from InvoiceItem " +
                            "Where InvoiceID = @InvoiceID ",
                            sqlConn)
                            { CommandType = CommandType.Text };
                            sqlCmd3.Parameters.AddWithValue("@InvoiceID", Convert.ToString(dsDataSet1.Tables[0].Rows[0]["ID"]));

                            SqlDataAdapter sqlDataAdap3 = new SqlDataAdapter(sqlCmd3);

                            DataSet dsDataSet3 = new DataSet();
                            sqlDataAdap3.Fill(dsDataSet3);

                            
                            if (dsDataSet3.Tables[0].Rows.Count > 0 && dsDataSet3.Tables[0].Rows[0]["WFTotal"] != DBNull.Value)
                            {
                                intTotalWFPcs = Convert.ToInt16(dsDataSet3.Tables[0].Rows[0]["WFTotal"]);
                            }
                            else
                            {
                                intTotalWFPcs = 0;
                            }

                            report.Column05 = intTotalWFPcs.ToString() +"lb";
                        }


                        // Added last so that Column05 and Column09 already carry any lb totals.
                        if (dsDataSet1.Tables[0].Rows.Count > 0)
                            reports.Add(report);
                    }
                }

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                // Any failure ends the load, is written to the log file and is shown in a message
                // box.
                GlobalModules.writeMessageToFile("DropoffByItem-getEditedInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByItem-getEditedInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Get Employee's Name From EmpID
        /// </summary>
        /// <param name="parEmpID"></param>
        /// <returns></returns>
        string getEmployeeName(String parEmpID)
        {
            // Returns the first word of the first employee whose ID equals parEmpID converted to
            // short. Stored names are already first words, so the split leaves them whole. An
            // empty or non-numeric ID, or one missing from the list, throws to the caller.
            return employees.Where(employee => employee.ID == Convert.ToInt16(parEmpID)).ToList()[0].Name.Split(' ')[0];
        }

        /// <summary>
        /// Get Employee From DB
        /// </summary>
        private void getEmployeesFromDB()
        {
            try
            {
                // Uses the shared connection string from DBConnectionInfo rather than the one
                // built in this class.
                SqlConnection mySqlConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlDataAdapter sqlDAdap = new SqlDataAdapter(new SqlCommand("Select * From Employee", mySqlConnection)
                { CommandType = CommandType.Text });

                DataSet dsDataSet = new DataSet();
                sqlDAdap.Fill(dsDataSet);

                for (int i = 0; i < dsDataSet.Tables[0].Rows.Count; i++)
                {
                    Employee emp = new Employee();

                    emp.ID = Convert.ToInt16(dsDataSet.Tables[0].Rows[i]["ID"]);

                    // Only the part before the first space is kept, so a two-word name is stored
                    // as its first word.
                    String[] strSplit = dsDataSet.Tables[0].Rows[i]["Name"].ToString().Split(' ');

                    emp.Name = strSplit[0];

                    employees.Add(emp);
                }
            }
            catch (Exception ex)
            {
                // A failure leaves employees holding whatever rows were added before it. Later
                // lookups of the missing IDs then throw.
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            #region PrintString
            string strPrintString = "";
            string strTempString = "";
            string strRePrintString = "";

            // Escape sequences from RawPrinterHelper set centred double-width text for the title,
            // then right-aligned text for the date range.
            strPrintString = strPrintString + RawPrinterHelper.escClear;
            strPrintString = strPrintString + RawPrinterHelper.escCenter;
            strPrintString = strPrintString + RawPrinterHelper.escDoubleWidth;

            strPrintString = strPrintString + "* Modified Invoices *\n\n";

            strPrintString = strPrintString + RawPrinterHelper.escClear;
            strPrintString = strPrintString + RawPrinterHelper.escRight;
            strPrintString = strPrintString + RawPrinterHelper.escDoubleWidth;

            // The range prints in the current culture's short date form. dtTo is shown without the
            // extra day the query adds.
            strPrintString = strPrintString + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";

            strPrintString = strPrintString + RawPrinterHelper.escClear + " Inv No. Bef Pcs  Amount  Aft Pcs Amount   Date " + "\n";

            strPrintString = strPrintString + "================================================\n";
            string strTemp = "";
            for (int i = 0; i < reports.Count; i++)
            {
                strTemp = "";

                // Each line holds invoice number, original pieces and amount, and edited pieces
                // and amount, right-aligned by PadLeft. PadLeft never truncates, so a longer value
                // pushes the following columns right.
                strTemp = strTemp + reports[i].Column01.PadLeft(6) + " ";
                strTemp = strTemp + reports[i].Column05.PadLeft(7) + " ";
                strTemp = strTemp + reports[i].Column06.PadLeft(9) + " ";
                strTemp = strTemp + reports[i].Column09.PadLeft(6) + " ";
                strTemp = strTemp + reports[i].Column10.PadLeft(8) + " ";

                // The edit date is cut to its first two parts, split at '/', '.' or '-'.
                string[] strSplit = reports[i].Column08.Split('/', '.', '-');

                // The first two parts are rejoined with '/' whatever separator was found, so "4.9"
                // prints as "4/9", right-aligned in six characters.
                strTemp = strTemp + (strSplit[0]+"/" + strSplit[1]).PadLeft(6);

                strPrintString = strPrintString + strTemp + "\n";
            }


            strPrintString = strPrintString + "================================================\n\n";
            // The paper-cut command is wrapped in line feeds and sent after the report body.
            strRePrintString += "\n";
            strRePrintString += RawPrinterHelper.escCutPaperAfterFeed;
            strRePrintString += "\n";

            // strTempString is still empty here. The result is the body, three line feeds, the cut
            // command, then two line feeds.
            strTempString = strPrintString + "\n" + strTempString + "\n" + strRePrintString + "\n";

            // Sends the text raw to the printer named in SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strTempString);
            #endregion PrintString
        }



    }
}
