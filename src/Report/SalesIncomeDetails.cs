/*
 * Shows a WPF screen that lists income records paid within a chosen date-and-time range, for one
 * employee or for all, with a total, and can print the same list to a receipt printer. The date
 * pickers, the six hour, minute and second text boxes and the employee combo box all trigger
 * getDropOffDataFromDBandGridDisplay. That method reads dtFrom, dtTo and the selection, queries
 * the Income table, and refills the bound reports collection and the total labels. The print
 * routines read back the rows already in reports instead of querying again, so they print what the
 * grid last showed. On load the pickers are set before the employee list exists, so the queries
 * they start return early until setEmployees fills the combo box.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Royal;

namespace MainModule.Report
{
    public partial class SalesIncomeDetails : UserControl
    {
        /// <summary>
        /// Items of the combo box: a first entry with ID -1 for all employees, then the active
        /// employees by name. setEmployees rebuilds it.
        /// </summary>
        public System.Collections.Generic.List<Employee> employees = new System.Collections.Generic.List<Employee>();  

        /// <summary>
        /// Start and end of the query range. They hold DateTime.MinValue until a picker's change
        /// event gives them a date, and the time boxes then supply the hour, minute and second.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        private String connectionString = "";
        /// <summary>
        /// Tells btnReturn_Click which screen to go back to. A value of 2 also makes the load
        /// handler require an employee check and lock the combo box to that employee.
        /// </summary>
        public  int FromScreen { get; set; }
        private string PrinterName = "";
        public SalesIncomeDetails()
        {
            InitializeComponent();
            PrinterName = SettingInfo.InvoicePrinterName;
        }
        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the pickers raises their change events, which set dtFrom and dtTo. The
            // queries those events start return at once because the combo box has no items yet.
            setCalendarAsToday();
            employees = new List<Model.Employee>();
            setEmployees();
            // First real query. It covers all employees because no employee is selected yet.
            getDropOffDataFromDBandGridDisplay();
            if (FromScreen == 2)
            {
                // Opens the employee check dialog with level 3. On OK the screen is restricted to
                // the employee the dialog returns; otherwise a Return click is raised so the
                // screen navigates back.
                CheckEmployee checkEmp = new CheckEmployee();
                checkEmp.checkEmpLevel = 3;
                checkEmp.ShowDialog();
                if (checkEmp.DialogResult  == "OK")
                {
                    // Setting SelectedValue raises cboxEmployee_SelectionChanged, which runs the
                    // query for this employee. The next line runs it once more with the same
                    // selection.
                    cboxEmployee.SelectedValue = checkEmp.EmpID;
                    getDropOffDataFromDBandGridDisplay();
                    cboxEmployee.IsEnabled = false;
                }
                else
                {
                    btnReturn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                    return;
                }
            }
        }
        /// <summary>
        /// Loads active employees, ordered by name, into employees and binds them to the combo box,
        /// so SelectedValue is an employee ID and index 0 is the all-employees entry. On any
        /// failure the error is logged and shown, and ItemsSource is not set. The combo box then
        /// stays empty, and later queries stop at the item-count check.
        /// </summary>
        private void setEmployees()
        {
            try
            {
                employees.Clear();
                cboxEmployee.Items.Clear();
                SqlCommand cmd;
                SqlDataAdapter dAdapter;
                DataSet dSet;
                int i;
                Model.Employee  _employee ;


                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);

                cmd = new SqlCommand("Select * From Employee where ( Active = 'True' )   order by Name;", cnn);
                cmd.CommandType = CommandType.Text;
                dAdapter = new SqlDataAdapter(cmd);
                dSet = new DataSet();
                dAdapter.Fill(dSet);

                // The sentinel entry goes first so that SelectedIndex 0 means all employees. Its
                // ID -1 is the value getDropOffDataFromDBandGridDisplay treats as no filter.
                _employee  = new Employee();
                _employee .ID = -1;
                _employee .Name = "*** ALL EMPLOYEES ***";
                employees.Add(_employee );

                for (i = 0; i < dSet.Tables[0].Rows.Count; i++)
                {
                    // Convert.ToInt16 throws OverflowException for an ID above 32767, which sends
                    // control to the catch block below.
                    _employee  = new Model.Employee
                    {
                        ID = Convert.ToInt16(dSet.Tables[0].Rows[i]["ID"]),
                        Name = dSet.Tables[0].Rows[i]["Name"].ToString() ?? "",
                    };
                    employees.Add(_employee );
                }


                cnn.Close();

                cboxEmployee.ItemsSource = employees;
                cboxEmployee.DisplayMemberPath = "Name";
                cboxEmployee.SelectedValuePath = "ID";
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Employee-setEmployees() : " + Ex.Message.ToString());
                MessageBox.Show("Employee-setEmployees() : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the grid rows for the current range and employee. It combines the picker dates
        /// with the time boxes, runs one of two parameterized queries, turns each row into a
        /// ReportTemplate, and writes the summed amount to lblTotal and the row count to
        /// lblNoInvoice. Errors, including time boxes that are not numbers, are logged and shown in
        /// a message box.
        /// </summary>
        private void getDropOffDataFromDBandGridDisplay()
        {
            int selectedEmpID = -1;

            // Guards against calls that arrive before the combo box exists or before setEmployees
            // has filled it, as the picker and text box events do at start-up.
            if (cboxEmployee == null) return;
            if (cboxEmployee.Items.Count == 0) return;

            decimal yTotal = 0;

            try
            {
                // Index 0 is the all-employees entry and -1 means nothing is selected. Both leave
                // selectedEmpID at -1, so no employee condition is added.
                if (cboxEmployee.SelectedIndex <= 0)
                {
                    selectedEmpID = -1;
                }else
                {
                    selectedEmpID = Convert.ToInt16(cboxEmployee.SelectedValue);
                }

                reports.Clear();

                string stmt = "";

                SqlCommand cmd;
                SqlDataAdapter dAdapter;
                DataSet dSet;

                Model.ReportTemplate _reportTemplate;
                SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Rebuilt from the time boxes here because the combo box path does not go through
                // setRangeFromTimeBoxes. Text that is not a valid time throws into the catch
                // block.
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));

                // Stops here while dtFrom or dtTo is still DateTime.MinValue, that is, before any
                // picker has set a date. reports has already been cleared above, while the labels
                // keep their previous text.
                if (dtFrom < (new DateTime(2000, 01, 01)) || dtTo < (new DateTime(2000, 01, 01)))
                    return;


                if (selectedEmpID > -1)
                {
                    // BETWEEN includes both ends, so a row paid exactly at dtTo is listed. The
                    // left outer join keeps income rows that have no matching employee; their Name
                    // comes back as DBNull. PID gives the income ID its own column name beside the
                    // columns from Income.*.
                    stmt = "Select Income.ID as PID, Employee.Name,  Income.* From Income left outer JOIN Employee ON (income.EmpID = Employee.ID)  Where " 
                        + " PaidDate Between @dtFrom and @dtTo "
                        + " and income.Kinds != 19 and income.kinds > 0 and paytype > 0 "
                        + " and EmpID = @empID"
                        + " order by PaidDate";
                }
                else
                {
                    // Same query without the EmpID condition. Both versions leave out rows whose
                    // Kinds is 19 or not above 0, and rows whose paytype is not above 0.
                    stmt = "Select Income.ID as PID, Employee.Name,  Income.* From Income left outer JOIN Employee ON (income.EmpID = Employee.ID)  Where " 
                        + " PaidDate Between @dtFrom and @dtTo "
                        + " and income.Kinds != 19 AND income.kinds > 0 and paytype > 0  order by PaidDate";

                }

                cmd = new SqlCommand(stmt, cnn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dtTo", dtTo);
                // The @empID parameter is added only when the statement above refers to it.
                if (selectedEmpID > -1)
                {
                    cmd.Parameters.AddWithValue("@empID", selectedEmpID);
                }
                dAdapter = new SqlDataAdapter(cmd);
                dSet = new DataSet();
                dAdapter.Fill(dSet);



                reports.Clear();
                yTotal = 0;
                decimal rowTotal = 0;

                if (dSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow r in dSet.Tables[0].Rows)
                    {
                        _reportTemplate = new Model.ReportTemplate();
                        _reportTemplate.Column01 = Convert.ToString(r["PID"]);
                        _reportTemplate.Column02 = Convert.ToString(r["InvoiceNo"]);
                        // Splits PaidDate into a date with a two-digit year and a short time in
                        // the current culture. The print routines pad both to fixed widths.
                        _reportTemplate.Column03 = Convert.ToDateTime(r["PaidDate"]).ToString("MM/dd/yy");
                        _reportTemplate.Column04 = Convert.ToDateTime(r["PaidDate"]).ToShortTimeString();

                        // The amount is the sum of the three payment columns, and a DBNull in any
                        // of them throws into the catch block. A row whose iStrCom1 is "Expense"
                        // is shown with a leading minus and subtracted from the total. For
                        // example, PayCash 10, PayCheck 0 and PayCreditCard 5.25 give 15.25; an
                        // expense row shows "-$15.25" and adds -15.25.
                        rowTotal = Convert.ToDecimal(r["PayCash"]) + Convert.ToDecimal(r["PayCheck"]) + Convert.ToDecimal(r["PayCreditCard"]);
                        if (r["iStrCom1"].ToString() == "Expense")
                        {
                            // Formatted with the invariant culture so the print routines can strip
                            // the dollar sign and parse the text back: "-$15.25" becomes "-15.25".
                            _reportTemplate.Column05 = "-$" + rowTotal.ToString("0.00", CultureInfo.InvariantCulture);
                            rowTotal = rowTotal * (-1);
                        }
                        else
                        {
                            _reportTemplate.Column05 = "$" + rowTotal.ToString("0.00", CultureInfo.InvariantCulture);
                        }

                        _reportTemplate.Column06 = convertPayType(Convert.ToString(r["PayType"]));
                        _reportTemplate.Column07 = convertKinds(Convert.ToString(r["Kinds"]), Convert.ToString(r["PayType"]));
                        // Convert.ToString turns a DBNull name from the outer join into an empty
                        // string.
                        _reportTemplate.Column08 = Convert.ToString(r["Name"]);
                        _reportTemplate.Column09 = Convert.ToString(r["StationNo"]);
                        yTotal = yTotal + rowTotal;

                        reports.Add(_reportTemplate);
                    }

                }

                // Unlike Column05, the total uses the current culture's currency format.
                lblTotal.Content =   yTotal.ToString("C");
                lblNoInvoice.Content = reports.Count();

                cnn.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + Ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + Ex.Message.ToString());
            }
        }


        /// <summary>
        /// Maps the PayType text "1", "2" and "3" to Cash, Card and Check. Any other value,
        /// including the empty string Convert.ToString gives for DBNull, returns an empty string.
        /// </summary>
        private string convertPayType(string parPaytype)
        {
            string paytypestring = "";
            switch (parPaytype)
            {
                case "1":
                    paytypestring = "Cash";
                    break;
                case "2":
                    paytypestring = "Card";
                    break;
                case "3":
                    paytypestring = "Check";
                    break;
                default:
                    paytypestring = "";
                    break;
            }
            return paytypestring;
        }
        /// <summary>
        /// Maps the Kinds code to a label. Code "2" reads P-Pickup when the pay type is "0" and
        /// Pickup otherwise. An unknown code gives an empty string, which the print routines follow
        /// with five spaces.
        /// </summary>
        private string convertKinds(string parKinds, string parPayType)
        {
            string kindsString = "";
            switch (parKinds)
            {
                case "1":
                    kindsString = "Prepay";
                    break;
                case "2":
                    if (parPayType == "0")
                    {
                        kindsString = "P-Pickup";
                    }
                    else
                    {
                        kindsString = "Pickup";
                    }
                    break;
                case "3":
                    kindsString = "Charge";
                    break;
                case "11":
                    kindsString = "Unpickup";
                    break;
                case "201":
                    kindsString = "Income";
                    break;
                case "202":
                    kindsString = "Expense";
                    break;
                default:
                    kindsString = "";
                    break;
            }
            return kindsString;
        }

        /// <summary>
        /// A cleared picker falls back to today at midnight, and the time boxes then set the time
        /// of day. The query runs only when dtTo is not earlier than dtFrom. With both dates equal,
        /// From 09:00:00 and To 08:00:00 give a negative span, so the grid keeps its previous rows.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            if (!date.HasValue)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }

            // Bad text in a time box skips the query instead of letting
            // getDropOffDataFromDBandGridDisplay throw.
            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                reports.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as dpFrom_SelectedDateChanged, for the end of the range.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            if (!date.HasValue)
            {
                dtTo = DateTime.Now.Date;
            }
            else
            {
                dtTo = date.Value;
            }

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                reports.Clear();
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Navigates back to the screen given by FromScreen. Values 1 and 2 open fixed screens.
        /// Values above 900 open ManagerR with the remainder as its menu selection, so 903 selects
        /// menu 3. Any other value leaves this screen open.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
            {
                var Drop = new Drop.Summary.DropSummary();
                GlobalModules.JumpToWindow(this, Drop);
            }
            else if (FromScreen == 2)    //from Rmore
            {
                var _my = new MainModule.Royal.More.MoreRoyal();
                GlobalModules.JumpToWindow(this, _my);
            }
            else if (FromScreen > 900)    //from RManager
            {
                var _my = new ManagerR();
                _my.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, _my);
            }
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime currentDate = DateTime.Now;
            // Setting each picker raises its change event, which may already run a query. The
            // explicit call below runs it once both dates are set.
            dpFrom.SelectedDate = new DateTime(currentDate.Year, currentDate.Month, 1);
            // DaysInMonth gives the month's last day, for example 29 for February in a leap year.
            dpTo.SelectedDate = new DateTime(currentDate.Year, currentDate.Month, DateTime.DaysInMonth(currentDate.Year, currentDate.Month));

            reports.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            reports.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom is read after the assignment above. When the date changed, its change event
            // has already reset dtFrom to the week's first day with the From boxes' time; when it
            // did not change, dtFrom already holds that date. The end of the range is six days
            // later.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            reports.Clear();
            getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Formats the rows in reports for a 48-column receipt printer, using RawPrinterHelper
        /// escape strings, and sends them to SettingInfo.InvoicePrinterName. The row count and
        /// total are recomputed from the Column05 text. A picker with no date, or a bad time box,
        /// throws into the catch block, which shows the exception.
        /// </summary>
        private void print48Cols()
        {
            string strText = "";
            string strBarCode = "";
            string strFinal = "";
            try
            {
                System.DateTime dFrom = new DateTime(dpFrom.SelectedDate.Value.Year, dpFrom.SelectedDate.Value.Month, dpFrom.SelectedDate.Value.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                System.DateTime dTo = new DateTime(dpTo.SelectedDate.Value.Year, dpTo.SelectedDate.Value.Month, dpTo.SelectedDate.Value.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                // For each end of the range the period shows month/day/two-digit year and a
                // 12-hour time followed by AM or PM.
                string sPeriod = String.Format("{0:M/d/yy}", dFrom) + " " + String.Format("{0:hh:mm tt}", dFrom) + " - " + String.Format("{0:M/dd/yy}", dTo) + " " + String.Format("{0:hh:mm tt}", dTo);

                strText += RawPrinterHelper.escBigCharOff + "\n";
                strText += RawPrinterHelper.escCenter + "Period : " + sPeriod + "\n";

                // Both a missing selection and the all-employees entry at index 0 print as ALL.
                MainModule.Model.Employee selectedItem = (MainModule.Model.Employee)cboxEmployee.SelectedItem;
                string EmpName = "";
                if (selectedItem == null)
                {
                    EmpName = "ALL";
                }
                else if (cboxEmployee.SelectedIndex == 0)
                {
                    EmpName = "ALL";
                }
                else
                {
                    EmpName = selectedItem.Name;
                }

                strText += RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "Employee : " + EmpName + "\n";
                strText += "\n";
                strText += RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "* INCOME DETAILS *\n\n";
                strText += RawPrinterHelper.escClear + "   Date     Time       Amt  Type  Kinds  Inv. \n";
                strText += "================================================\n";

                string sTemp = "";
                decimal yTotal = 0;
                int invCount = 0;

                for (int i = 0; i < reports.Count; i++)
                {
                    // Each line is a leading space, then date 8, time 8, amount 8 and pay type 5,
                    // each followed by a space. Next come the kind, which takes 5 characters
                    // including its space, and the invoice 6 plus a space: 46 characters in all.
                    // PadLeft and PadRight never shorten a value, so a longer time or amount
                    // widens the line.
                    sTemp = " ";
                    sTemp += reports[i].Column03.PadLeft(8) + " ";
                    sTemp += reports[i].Column04.PadLeft(8) + " ";
                    sTemp += reports[i].Column05.PadLeft(8) + " ";
                    sTemp += reports[i].Column06.PadRight(5) + " ";
                    // Kind labels longer than five characters are cut to four characters plus a
                    // space, so P-Pickup prints as P-Pi and Expense as Expe. Shorter labels are
                    // followed by five spaces.
                    if (reports[i].Column07.ToString().Length > 5)
                    {
                        sTemp += reports[i].Column07.Substring(0, 4) + " ";
                    }
                    else
                    {
                        sTemp += reports[i].Column07 + "     ";
                    }

                    // Invoice numbers longer than six characters keep only their first six;
                    // shorter ones are right-aligned in six.
                    if (reports[i].Column02.Length > 6)
                    {
                        sTemp += reports[i].Column02.Substring(0, 6).PadLeft(6) + " ";
                    }
                    else
                    {
                        sTemp += reports[i].Column02.PadLeft(6) + " ";
                    }


                    strText += sTemp + "\n";
                    invCount = invCount + 1;
                    // The total is parsed back from the displayed amount with the dollar sign
                    // removed, so expense rows subtract as they do in the grid.
                    yTotal = yTotal + Convert.ToDecimal(reports[i].Column05.Replace("$", ""), CultureInfo.InvariantCulture);
                }
                strText += "================================================\n\n";
                strText += RawPrinterHelper.escDoubleHeight + "                  Total :  " + invCount.ToString().PadLeft(6) + ("$" + yTotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);

                strBarCode += "\n";
                strBarCode += RawPrinterHelper.escCutPaperAfterFeed;
                strBarCode += "\n";
                strFinal = strText + "\n" + "\n" + strBarCode + "\n";
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strFinal);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }
        /// <summary>
        /// Prints the same report as print48Cols, laid out for a 42-column printer. The title comes
        /// before the period, and the time format has no space before AM or PM. Each line drops the
        /// leading space and narrows time and amount to 7, which fills exactly 42 characters when
        /// no value is wider than its slot.
        /// </summary>
        private void print42Cols()
        {
            string strText = "";
            string strBarCode = "";
            string strFinal = "";
            try
            {
                strText += RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "* INCOME DETAILS *\n\n";
                System.DateTime dFrom = new DateTime(dpFrom.SelectedDate.Value.Year, dpFrom.SelectedDate.Value.Month, dpFrom.SelectedDate.Value.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                System.DateTime dTo = new DateTime(dpTo.SelectedDate.Value.Year, dpTo.SelectedDate.Value.Month, dpTo.SelectedDate.Value.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                string sPeriod = String.Format("{0:M/d/yy}", dFrom) + " " + String.Format("{0:hh:mmtt}", dFrom) + " - " + String.Format("{0:M/dd/yy}", dTo) + " " + String.Format("{0:hh:mmtt}", dTo);

                strText += RawPrinterHelper.escBigCharOff + "\n";
                strText += RawPrinterHelper.escCenter + "Period : " + sPeriod + "\n";

                MainModule.Model.Employee selectedItem = (MainModule.Model.Employee)cboxEmployee.SelectedItem;
                string EmpName = "";
                if (selectedItem == null)
                {
                    EmpName = "ALL";
                }
                else if (cboxEmployee.SelectedIndex == 0)
                {
                    EmpName = "ALL";
                }
                else
                {
                    EmpName = selectedItem.Name;
                }
                strText += RawPrinterHelper.escDoubleWidth + RawPrinterHelper.escRight + "Employee : " + EmpName + "\n";
                strText += "\n";

                strText += RawPrinterHelper.escClear + "  Date     Time     Amt  Type Kinds   Inv.\n";
                strText += "==========================================\n";

                string sTemp = "";
                decimal yTotal = 0;
                int invCount = 0;

                for (int i = 0; i < reports.Count; i++)
                {
                    sTemp = "";
                    sTemp += reports[i].Column03.PadLeft(8) + " ";
                    sTemp += reports[i].Column04.PadLeft(7) + " ";
                    sTemp += reports[i].Column05.PadLeft(7) + " ";
                    sTemp += reports[i].Column06.PadRight(5) + " ";
                    if (reports[i].Column07.ToString().Length > 5)
                    {
                        sTemp += reports[i].Column07.Substring(0, 4) + " ";
                    }
                    else
                    {
                        sTemp += reports[i].Column07 + "     ";
                    }
                    if (reports[i].Column02.Length > 6)
                    {
                        sTemp += reports[i].Column02.Substring(0, 6).PadLeft(6);
                    }
                    else
                    {
                        sTemp += reports[i].Column02.PadLeft(6);
                    }
                    strText += sTemp + "\n";
                    invCount = invCount + 1;
                    yTotal = yTotal + Convert.ToDecimal(reports[i].Column05.Replace("$", ""), CultureInfo.InvariantCulture);
                }
                strText += "==========================================\n\n";
                strText += RawPrinterHelper.escDoubleHeight + "                Total :  " + invCount.ToString().PadLeft(6) + ("$" + yTotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);


                strBarCode += "\n";
                strBarCode += RawPrinterHelper.escCutPaperAfterFeed;
                strBarCode += "\n";
                strFinal = strText + "\n" + "\n" + strBarCode + "\n";
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strFinal);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }



        /// <summary>
        /// Chooses the layout from SettingInfo.InvoicePrinterCols. Any value other than "42" or
        /// "48" prints nothing.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string sPrintCols = SettingInfo.InvoicePrinterCols;
            switch (sPrintCols)
            {
                case "42":
                    print42Cols();
                    break;
                case "48":
                    print48Cols();
                    break;
            }
        }

        /// <summary>
        /// Selecting all the text on click means the next keystroke replaces the whole value. The
        /// five handlers below do the same for their own boxes.
        /// </summary>
        private void txtFromHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromHour.SelectAll();
            txtFromHour.Focus();
        }

        private void txtFromMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromMin.SelectAll();
            txtFromMin.Focus();
        }

        private void txtFromSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtFromSec.SelectAll();
            txtFromSec.Focus();
        }

        private void txtToHour_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToHour.SelectAll();
            txtToHour.Focus();
        }

        private void txtToMin_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToMin.SelectAll();
            txtToMin.Focus();
        }

        private void txtToSec_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtToSec.SelectAll();
            txtToSec.Focus();
        }

        /// <summary>
        /// Applies the six time boxes to the dates already in dtFrom and dtTo. It returns false for
        /// text that is not a number, that is beyond the range of a short, or that is not a valid
        /// time, such as hour 24 or minute 60. If only the To boxes are bad, dtFrom has already
        /// taken its new time when false comes back.
        /// </summary>
        private bool setRangeFromTimeBoxes()
        {
            try
            {
                dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, Convert.ToInt16(txtFromHour.Text), Convert.ToInt16(txtFromMin.Text), Convert.ToInt16(txtFromSec.Text));
                dtTo = new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, Convert.ToInt16(txtToHour.Text), Convert.ToInt16(txtToMin.Text), Convert.ToInt16(txtToSec.Text));
                return true;
            }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
            catch (ArgumentOutOfRangeException) { return false; }
        }

        /// <summary>
        /// The null checks cover events that arrive before all six boxes exist. Empty text, as
        /// while a box is being retyped, skips the query.
        /// </summary>
        private void txtFromHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Same steps as txtFromHour_TextChanged. A change to any of the six boxes requeries once
        /// all six hold a valid time and the range is not reversed.
        /// </summary>
        private void txtFromMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        private void txtFromSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }


        private void txtToHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        private void txtToMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }

        private void txtToSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFromHour == null || txtFromMin == null || txtFromSec == null || txtToHour == null || txtToMin == null || txtToSec == null)
                return;

            if (txtFromHour.Text == "" || txtFromMin.Text == "" || txtFromSec.Text == "" || txtToHour.Text == "" || txtToMin.Text == "" || txtToSec.Text == "")
                return;

            if (!setRangeFromTimeBoxes()) return;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDropOffDataFromDBandGridDisplay();
            }
        }
        /// <summary>
        /// Collection the grid binds to. Because it is an ObservableCollection, the Clear and Add
        /// calls in getDropOffDataFromDBandGridDisplay update the view as they happen.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        private ObservableCollection<Model.ReportTemplate> reports =  new ObservableCollection<Model.ReportTemplate>();




        /// <summary>
        /// Returns when nothing is selected. Otherwise it requeries for the chosen employee, or for
        /// everyone when the first entry is chosen.
        /// </summary>
        private void cboxEmployee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).SelectedItem as MainModule.Model.Employee == null) return;
            getDropOffDataFromDBandGridDisplay();
        }
    }
}
