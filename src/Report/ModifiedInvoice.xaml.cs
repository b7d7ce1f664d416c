/*
 * Lists invoices that were edited after being finalized within a chosen date range, each next to
 * its original version, and prints the pairs on the receipt printer. On load it reads the employee
 * list, sets both date pickers to today and raises the This Week click. The preset buttons set the
 * pickers and call getEditedInvoiceDataFromDB, and the picker handlers copy the picked dates into
 * dtFrom and dtTo and call it too. That method clears reportsAfter and reportsBefore and refills
 * them with one edited and one original entry per invoice, in invoice-number order. btnPrint_Click
 * reads both collections by the same index and prints two lines per invoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Microsoft.Reporting.WinForms;
using System.Data;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using MainModule.Model;
using MainModule.Common;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for ModifiedInvoice.xaml
    /// </summary>
    public partial class ModifiedInvoice : UserControl
    {
        /// <summary>
        /// Chooses the screen btnReturn_Click goes back to: values above 900 select a ManagerR menu
        /// entry, and anything else returns to ReportMain.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Built once by the constructor and used by every invoice query; the employee list uses
        /// DBConnectionInfo.dbConnectionString instead.
        /// </summary>
        private string connectionString = "";
        
        private ObservableCollection<ReportTemplate> reportsBefore = new ObservableCollection<ReportTemplate>(); //Report DataGrid - Data Source
        /// <summary>
        /// Holds the EditVersion 0 row of each listed invoice. getEditedInvoiceDataFromDB clears
        /// and refills whatever instance the field holds, so assigning a new collection here sends
        /// later loads into it.
        /// </summary>
        public ObservableCollection<ReportTemplate> ReportsBefore  // property
        {
            get { return reportsBefore; }
            set { reportsBefore = value; }
        }
        private ObservableCollection<ReportTemplate> reportsAfter = new ObservableCollection<ReportTemplate>(); //Report DataGrid - Data Source
        /// <summary>
        /// Holds the edited row of each invoice, kept at the same index as its original in
        /// ReportsBefore.
        /// </summary>
        public ObservableCollection<ReportTemplate> ReportsAfter  // property
        {
            get { return reportsAfter; }
            set { reportsAfter = value; }
        }

        /// <summary>
        /// While dtTo still holds its default DateTime.MinValue, the difference checked in the
        /// picker handlers is negative, so no query runs until an end date is set.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;

        /// <summary>
        /// Filled by getEmployeesFromDB with each employee's ID and the first word of the name;
        /// getEmployeeName searches it.
        /// </summary>
        List<Employee> employees = new List<Employee>();


        public ModifiedInvoice()
        {
            InitializeComponent();
            
            // setDBConnetionInfoString appends to connectionString, so it must run only once per
            // instance, as it does here.
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Builds a SQL Server connection string from DBConnectionInfo with a fixed catalog; Data
        /// Source takes the form address,port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=" + "TalneNo" + ";";

            connectionString = connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo; ;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getEmployeesFromDB();

            // Setting both pickers to today first gives the handlers a valid range, then the This
            // Week click replaces it with the current week.
            setCalendarAsToday();
            // Raising the Click event runs the handler attached to btnThisWeek, so the screen
            // opens on the current week without the button being pressed.
            btnThisWeek.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            // Covers January 1 to December 31 of the current year; the query adds a day to the end
            // date, so all of December 31 is included.
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            getEditedInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime now = DateTime.Now;  

            dpFrom.SelectedDate = new DateTime(now.Year, now.Month, 1); ;
            // DaysInMonth gives the last day, e.g. 29 for February 2024 and 30 for April.
            dpTo.SelectedDate = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));

            getEditedInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek(); ;
            // Uses the dtFrom field rather than the picker value, so the end date is six days
            // after whatever dtFrom holds when this line runs.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getEditedInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Codes above 900 carry a ManagerR menu index offset by 900, e.g. 903 opens ManagerR
            // with MenuSelection 3; 900 and below, including the default 0, go to ReportMain.
            if (FromScreen > 900)
            {
                Royal.ManagerR managerRoyal = new Royal.ManagerR();
                managerRoyal.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerRoyal);
            }
            else
            {
                View.Report.ReportMain reportMain = new View.Report.ReportMain(1);
                GlobalModules.JumpToWindow(this, reportMain);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared start picker falls back to today.
            DateTime? selecteda = (sender as DatePicker).SelectedDate;
            if (!selecteda.HasValue) {
                dtFrom = DateTime.Now.Date;
            } else {
                dtFrom = selecteda.Value;
            }

            // Queries only when the end is on or after the start; from 3/10 to 3/9 gives -1 days,
            // so the grids keep the previous result.
            if ((dtTo - dtFrom).TotalDays >= 0) {
                getEditedInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selecteda = (sender as DatePicker).SelectedDate;
            if (!selecteda.HasValue) {
                // A cleared end picker becomes ten years from now, keeping the current time of
                // day, which leaves the range effectively open-ended.
                dtTo = DateTime.Now.AddYears(10);
            }
            else {
                dtTo = selecteda.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0) {
                getEditedInvoiceDataFromDB();
            }
        }

        /// <summary>
        /// The first query lists finalized, non-voided invoices with EditVersion above 0 whose
        /// EditDate is in range, joined to Customer and to the Employee who edited them. For each
        /// one, a second query finds the row with the same InvoiceNo and EditVersion 0, joined to
        /// Employee by DropEmpID, and the two rows become one entry in each collection.
        /// </summary>
        private void getEditedInvoiceDataFromDB()
        {
            try {
                // The same connection serves every query here; SqlDataAdapter.Fill opens a closed
                // connection and closes it again after each fill.
                SqlConnection sqlCon = new SqlConnection(connectionString);
                SqlCommand sqlCmd = new SqlCommand("select * from " +
                                                    "Invoice inner join Customer " +
                                                    " on Invoice.Finalversion = 'True' " +
                                                    " and Invoice.EditVersion > 0 " +
                                                    " and Voided = 'False' " +
                                                    " and invoice.CustomerID = Customer.ID " +
                                                    " and ( EditDate Between @DateFrom and @DateTo) "+
                                                    " inner join Employee " +
                                                    " on Employee.id = invoice.editempid " +
                                                    " order by InvoiceNo ", sqlCon);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@DateFrom", dtFrom);
                // Adding a day makes the whole end date count: with dtTo at 3/9 00:00 the bound is
                // 3/10 00:00, so an edit at 3/9 11:59 PM is included. BETWEEN is inclusive, so an
                // edit at exactly 3/10 00:00 is included as well.
                sqlCmd.Parameters.AddWithValue("@DateTo", dtTo.AddDays(1));
                SqlDataAdapter sqlda = new SqlDataAdapter(sqlCmd);
                DataSet data = new DataSet();
                sqlda.Fill(data);

                int qty = 0;

                // Both lists are cleared before the loop, so after an error they hold only the
                // pairs added before it.
                reportsAfter.Clear();
                reportsBefore.Clear();

                if (data.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        // qty carries the weight total between the two lookups below, so it is
                        // reset for each invoice.
                        qty = 0;
                        ReportTemplate rpa = new ReportTemplate();
                        ReportTemplate rpb = new ReportTemplate();

                        SqlCommand sqlCmd2 = new SqlCommand("select * from " +
                                                    "Invoice inner join Employee " +
                                                    " on Employee.ID = Invoice.DropEmpID " +
                                                    " and  EditVersion = 0 " +
                                                    " and InvoiceNo = @InvoiceNo", sqlCon);
                        sqlCmd2.CommandType = CommandType.Text;
                        // If several EditVersion 0 rows share the number, only the first one
                        // returned is used below.
                        sqlCmd2.Parameters.AddWithValue("@InvoiceNo", row["InvoiceNo"]);
                        SqlDataAdapter sqlda2 = new SqlDataAdapter(sqlCmd2);
                        DataSet data2 = new DataSet();
                        sqlda2.Fill(data2);

                        // rpa and rpb are added as a pair, and only when the original is found, so
                        // index i in both collections always refers to the same invoice.
                        // btnPrint_Click depends on that pairing.
                        if (data2.Tables[0].Rows.Count > 0)
                        {
                            rpa.Column01 = Convert.ToString(row["InvoiceNo"]);
                            // A type is W, D, L or A when exactly that one piece count is positive
                            // and the other three are zero. Anything else gives M, including all
                            // four being zero or two kinds mixed, e.g. WFPcs 2 with DCPcs 1.
                            if (Convert.ToInt16(row["WFPcs"]) > 0 &&
                                Convert.ToInt16(row["DCPcs"]) == 0 &&
                                Convert.ToInt16(row["LDPcs"]) == 0 &&
                                Convert.ToInt16(row["ALPcs"]) == 0)
                            {
                                rpa.Column02 = "W";
                            }
                            else if (Convert.ToInt16(row["DCPcs"]) > 0 &&
                                    Convert.ToInt16(row["WFPcs"]) == 0 &&
                                    Convert.ToInt16(row["LDPcs"]) == 0 &&
                                    Convert.ToInt16(row["ALPcs"]) == 0)
                            {
                                rpa.Column02 = "D";
                            }
                            else if (Convert.ToInt16(row["LDPcs"]) > 0 &&
                                    Convert.ToInt16(row["DCPcs"]) == 0 &&
                                    Convert.ToInt16(row["WFPcs"]) == 0 &&
                                    Convert.ToInt16(row["ALPcs"]) == 0)
                            {
                                rpa.Column02 = "L";
                            }
                            else if (Convert.ToInt16(row["ALPcs"]) > 0 &&
                                    Convert.ToInt16(row["DCPcs"]) == 0 &&
                                    Convert.ToInt16(row["LDPcs"]) == 0 &&
                                    Convert.ToInt16(row["WFPcs"]) == 0)
                            {
                                rpa.Column02 = "A";
                            }
                            else
                            {
                                rpa.Column02 = "M";
                            }
                            rpa.Column03 = Convert.ToString(row["Name"]);
                            DateTime date = Convert.ToDateTime(row["EditDate"]);
                            // Gives M/d/yy plus 12-hour time, e.g. 3/9/24 02:15 PM; btnPrint_Click
                            // later splits this text to keep only the month and day.
                            rpa.Column04 = string.Format("{0:M/d/yy}", date) + " " + string.Format("{0:hh:mm tt}", date); 
                            rpa.Column05 = Convert.ToString(row["Pieces"]);
                            rpa.Column06 = Convert.ToDecimal(row["Amount"]).ToString("C");
                            // The deposit is the sum of cash, credit and check deposits, e.g. 10 +
                            // 5 + 0 gives $15.00.
                            decimal dp = (Convert.ToDecimal(row["DepositCash"]) + Convert.ToDecimal(row["DepositCredit"]) + Convert.ToDecimal(row["DepositCheck"]));
                            rpa.Column07 = dp.ToString("C");
                            rpa.Column08 = Convert.ToString(row["LastName"])+", "+Convert.ToString(row["FirstName"]);

                            rpa.Column09 = Convert.ToDecimal(row["Discount"]).ToString("C");
                            rpa.Column10 = Convert.ToString(row["DCPcs"]);
                            rpa.Column11 = Convert.ToDecimal(row["DCAmt"]).ToString("C");
                            rpa.Column12 = Convert.ToString(row["WFPcs"]);
                            rpa.Column13 = Convert.ToDecimal(row["WFAmt"]).ToString("C");

                            date = Convert.ToDateTime(row["DueDate"]);
                            rpa.Column14 = string.Format("{0:M/d/yy}", date) + " " + string.Format("{0:hh:mm tt}", date);  

                            // The original entry is filled the same way from the EditVersion 0
                            // row, except that its date is DropDate rather than EditDate, and
                            // Column08 and Column14 come from the edited row.
                            rpb.Column01 = Convert.ToString(row["InvoiceNo"]);
                            if (Convert.ToInt16(data2.Tables[0].Rows[0]["WFPcs"]) > 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["DCPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["LDPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["ALPcs"]) == 0)
                            {
                                rpb.Column02 = "W";
                            }
                            else if (Convert.ToInt16(data2.Tables[0].Rows[0]["DCPcs"]) > 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["WFPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["LDPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["ALPcs"]) == 0)
                            {
                                rpb.Column02 = "D";
                            }
                            else if (Convert.ToInt16(data2.Tables[0].Rows[0]["LDPcs"]) > 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["DCPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["WFPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["ALPcs"]) == 0)
                            {
                                rpb.Column02 = "L";
                            }
                            else if (Convert.ToInt16(data2.Tables[0].Rows[0]["ALPcs"]) > 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["DCPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["LDPcs"]) == 0 &&
                                Convert.ToInt16(data2.Tables[0].Rows[0]["WFPcs"]) == 0)
                            {
                                rpb.Column02 = "A";
                            }
                            else
                            {
                                rpb.Column02 = "M";
                            }
                            rpb.Column03 = Convert.ToString(data2.Tables[0].Rows[0]["Name"]);
                            date = Convert.ToDateTime(data2.Tables[0].Rows[0]["DropDate"]);
                            rpb.Column04 = string.Format("{0:M/d/yy}", date) + " " + string.Format("{0:hh:mm tt}", date);
                            rpb.Column05 = Convert.ToString(data2.Tables[0].Rows[0]["Pieces"]);
                            rpb.Column06 = Convert.ToDecimal(data2.Tables[0].Rows[0]["Amount"]).ToString("C");
                            dp = (Convert.ToDecimal(data2.Tables[0].Rows[0]["DepositCash"]) + Convert.ToDecimal(data2.Tables[0].Rows[0]["DepositCredit"]) + Convert.ToDecimal(data2.Tables[0].Rows[0]["DepositCheck"]));
                            rpb.Column07 = dp.ToString("C");
                            rpb.Column08 = Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);

                            rpb.Column09 = Convert.ToDecimal(data2.Tables[0].Rows[0]["Discount"]).ToString("C");
                            rpb.Column10 = Convert.ToString(data2.Tables[0].Rows[0]["DCPcs"]);
                            rpb.Column11 = Convert.ToDecimal(data2.Tables[0].Rows[0]["DCAmt"]).ToString("C");
                            rpb.Column12 = Convert.ToString(data2.Tables[0].Rows[0]["WFPcs"]);
                            rpb.Column13 = Convert.ToDecimal(data2.Tables[0].Rows[0]["WFAmt"]).ToString("C");

                            date = Convert.ToDateTime(row["DueDate"]);
                            rpb.Column14 = string.Format("{0:M/d/yy}", date) + " " + string.Format("{0:hh:mm tt}", date);
                        }

                        // For invoices with WF pieces, the pieces column and Column12 are replaced
                        // by a weight. The weight is the sum of the InvoiceItem Comment values
                        // cast to int, shown with an lb suffix, e.g. items of 12 and 8 give 20lb.
                        if ( Convert.ToInt16(row["WFPcs"]) > 0)
                        {
                            SqlDataAdapter sqlda3 = new SqlDataAdapter(new SqlCommand("select Sum( cast(Comment as int) ) as WFTotal from " +
                                                                            "InvoiceItem " +
                                                                            "Where InvoiceID = @InvoiceID", sqlCon));
                            sqlda3.SelectCommand.CommandType = CommandType.Text;
                            sqlda3.SelectCommand.Parameters.AddWithValue("@InvoiceID", row["ID"]);
                            DataSet data3 = new DataSet();
                            sqlda3.Fill(data3);

                            // SUM over no rows returns NULL, so an invoice without items shows
                            // 0lb. Convert.ToInt16 throws above 32767, which ends the whole load
                            // through the catch below.
                            if (data3.Tables[0].Rows.Count > 0 && data3.Tables[0].Rows[0]["WFTotal"] != DBNull.Value)
                            {
                                qty = Convert.ToInt16(data3.Tables[0].Rows[0]["WFTotal"]);
                            }
                            else
                            {
                                qty = 0;
                            }
                            rpa.Column05 = qty.ToString() + "lb";
                            rpa.Column12 = qty.ToString() + "lb";
                        }

                        // Runs the same weight lookup for the original by its own invoice ID, so
                        // the two lines can show different weights.
                        if (data2.Tables[0].Rows.Count > 0 && Convert.ToInt16(data2.Tables[0].Rows[0]["WFPcs"]) > 0)
                        {
                            SqlDataAdapter sqlda3 = new SqlDataAdapter(new SqlCommand("select Sum( cast(Comment as int) ) as WFTotal from " +
                                                                            "InvoiceItem " +
                                                                            "Where InvoiceID = @InvoiceID ", sqlCon));
                            sqlda3.SelectCommand.CommandType = CommandType.Text;
                            sqlda3.SelectCommand.Parameters.AddWithValue("@InvoiceID", data2.Tables[0].Rows[0]["ID"]);
                            DataSet data3 = new DataSet();
                            sqlda3.Fill(data3);

                            if (data3.Tables[0].Rows.Count > 0 && data3.Tables[0].Rows[0]["WFTotal"] != DBNull.Value)
                            {
                                qty = Convert.ToInt16(data3.Tables[0].Rows[0]["WFTotal"]);
                            }
                            else
                            {
                                qty = 0;
                            }
                            rpb.Column05 = qty.ToString() + "lb";
                            rpb.Column12 = qty.ToString() + "lb";
                        }
                        if (data2.Tables[0].Rows.Count > 0)
                        {
                            // The outer rows arrive ordered by InvoiceNo, so both collections are
                            // in invoice-number order.
                            reportsAfter.Add(rpa);
                            reportsBefore.Add(rpb);
                        }
                    }
                }
                sqlCon.Close();
            }
            catch (Exception ex)
            {
                // Any failure in a query or conversion is logged to file and shown in a message
                // box, and is not rethrown.
                GlobalModules.writeMessageToFile("DropoffByItem-getEditedInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByItem-getEditedInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private string getEmployeeName(string parEmpID)
        {
            // Returns the first word of the name of the first employee with the given ID. A
            // non-numeric ID makes Convert.ToInt16 throw and an unknown ID makes the [0] index
            // throw; neither is caught here.
            string ret = (employees.Where(employee => employee.ID == Convert.ToInt16(parEmpID)).ToList())[0].Name.Split(' ')[0];

            return ret;
        }

        /// <summary>
        /// Appends one Employee per row without clearing the list first, so each call adds the full
        /// set again. Name keeps only the text before the first space.
        /// </summary>
        private void getEmployeesFromDB()
        {
            try {
                SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand sqlCmd = new SqlCommand("Select * From Employee", sqlCon);
                sqlCmd.CommandType = CommandType.Text;
                SqlDataAdapter sqlda = new SqlDataAdapter(sqlCmd);
                DataSet data = new DataSet();
                sqlda.Fill(data);
                for (int i = 0; i < data.Tables[0].Rows.Count; i++)
                {
                    Employee employee = new Employee();
                    employee.ID = Convert.ToInt16(data.Tables[0].Rows[i]["ID"]);
                    var stringArray = data.Tables[0].Rows[i]["Name"].ToString().Split(' ');
                    employee.Name = stringArray[0];

                    employees.Add(employee);
                }
            }

            catch(Exception ex)
            {
                // Errors are logged and shown, and the list keeps the employees read before the
                // failure.
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Builds one raw string with printer escape codes and sends it to the invoice printer. It
        /// holds a title, the date range, a two-line header, and then two lines per invoice, edited
        /// first and original second.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strPrint = "";
            string strCompanyName = "";
            string strBottom = "";

            strPrint = strPrint + RawPrinterHelper.escClear +RawPrinterHelper.escCenter + RawPrinterHelper.escDoubleWidth + "* Modified Invoices *\n\n";
            // The dates come from dtFrom and dtTo, which hold a value even when a picker is cleared.
            // The range printed is the one selected, not the extra day sent to the query.
            strPrint = strPrint + RawPrinterHelper.escClear + RawPrinterHelper.escRight + RawPrinterHelper.escDoubleWidth + dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString() + "\n";
            // The two header lines match the two printed rows: edit date and employee for the
            // edited version, drop date and employee for the original.
            strPrint = strPrint + RawPrinterHelper.escClear + "Inv No. Type  Pcs  Amount  Deposit  Edit  Emp \n        Type  Pcs  Amount  Deposit  Drop  Emp \n";
            strPrint += "================================================\n";

            // Iterates reportsAfter and indexes reportsBefore with the same i, which relies on the
            // pairing kept by getEditedInvoiceDataFromDB.
            for (int i = 0; i < reportsAfter.Count; i++)
            {
                string strRow1 = "";
                // Fixed widths line the columns up under the header: invoice number 6, type 2,
                // pieces or weight 5, amount and deposit 9 each. A value wider than its column,
                // such as a ten-character currency amount, pushes the rest of the row right.
                strRow1 += reportsAfter[i].Column01.PadLeft(6) + " ";
                strRow1 += reportsAfter[i].Column02.PadLeft(2) +" ";
                strRow1 += reportsAfter[i].Column05.PadLeft(5) + " ";
                strRow1 += reportsAfter[i].Column06.PadLeft(9) + " ";
                strRow1 += reportsAfter[i].Column07.PadLeft(9) + " ";
                // Column04 looks like 3/9/24 02:15 PM; splitting gives 3, 9 and 24 02:15 PM, and
                // the first two parts rebuild 3/9, padded to 5. The '/' in the M/d/yy format
                // becomes the culture's date separator, which is why '.' and '-' are also split
                // on.
                var dtArray = reportsAfter[i].Column04.Split('/', '.', '-');
                strRow1 += (dtArray[0] + "/" + dtArray[1]).PadLeft(5) + " ";
                // Names longer than seven characters are cut to their first six, so an
                // eight-letter name prints six letters. A name of exactly seven prints whole, and
                // shorter names are not padded.
                if (reportsAfter[i].Column03.Length > 7)
                {
                    strRow1 += reportsAfter[i].Column03.Substring(0, 6).PadLeft(6);
                }
                else
                {
                    strRow1 += reportsAfter[i].Column03;
                }

                string strRow2 = "";
                // Seven spaces fill the width of the invoice number and its separator, so the
                // original's columns line up under the edited row's.
                strRow2 += "       " ;
                strRow2 += reportsBefore[i].Column02.PadLeft(2) +" ";
                strRow2 += reportsBefore[i].Column05.PadLeft(5) + " ";
                strRow2 += reportsBefore[i].Column06.PadLeft(9) + " ";
                strRow2 += reportsBefore[i].Column07.PadLeft(9) + " ";
                dtArray = reportsBefore[i].Column04.Split('/', '.', '-');
                strRow2 += (dtArray[0] + "/" + dtArray[1]).PadLeft(5) + " ";
                if (reportsBefore[i].Column03.Length > 7)
                {
                    strRow2 += reportsBefore[i].Column03.Substring(0, 6).PadLeft(6);
                }
                else
                {
                    strRow2 += reportsBefore[i].Column03;
                }
                strPrint += strRow1 + "\n" + strRow2 + "\n";
            }
            strPrint += "================================================\n\n";

            strBottom += "\n";
            // The cut command follows a line feed, and another line feed follows the cut.
            strBottom += RawPrinterHelper.escCutPaperAfterFeed;
            strBottom += "\n";


            strPrint = strPrint + "\n" + strCompanyName + "\n" + strBottom + "\n" ;
            // PrintString sends the assembled text, escape codes included, to the printer named in
            // SettingInfo.InvoicePrinterName.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strPrint);

        }
    }
}
