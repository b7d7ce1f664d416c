/*
 * Provides a touch-screen register for cash income and expense entries in the Income table, where
 * Kinds 201 means income and 202 means expense. Changing either date picker reloads the grid
 * through getExpenseDataFromDB, which fills the Reports collection one row per entry. Insert,
 * update and delete each write to the database and then reload the grid. Update and delete act on
 * selectedID, which is set when a grid row is selected. The on-screen keyboard types into
 * _currentTextbox, which is the text box that last lost keyboard focus.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for ExpenseRegister.xaml
    /// </summary>

    public partial class ExpenseRegister : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// When this is 1, the Main button goes back to MoreRoyal; any other value leaves that
        /// button with nothing to do.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Target of the on-screen keyboard, Clear and Enter buttons. It stays null until some text
        /// box has lost focus at least once.
        /// </summary>
        private TextBox _currentTextbox = null;
        /// <summary>
        /// Range bounds for the grid query. Both start at DateTime.MinValue until the pickers raise
        /// their change events.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        private List<CustomerSimply> customers;

        /// <summary>
        /// Bound to the grid. All methods here read and write the backing field, so a collection
        /// assigned through this setter becomes the one they fill.
        /// </summary>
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
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        private string selectedID = "-1";

        public ExpenseRegister()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keyboard option 1 swaps the default keypad for the QWERTY grid and moves it into place.
        /// Setting both pickers to today raises their change events, and those events load the
        /// grid.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if(MainModule.Common.Options.Keyboard == 1)
            {
                grdKeyboard.Visibility = Visibility.Hidden;
                grdKeyboardQWER.Visibility = Visibility.Visible;
                grdKeyboardQWER.Margin = new Thickness(16, 510, 0, 0);
            }
            setCalendarAsToday();
            txtDate.Text = DateTime.Today.ToString("MM/dd/yy");
            txtEmployee.Text = getEmployeeName(MainModule.Common.SettingInfo.EmployeeID.ToString());
            clearInputEntry();
        }

        private void clearInputEntry()
        {
            txtAmt.Text = "";
            txtReason.Text = "";

            txtAmt.Focus();
        }

        private void setCalendarAsToday()
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Returns only the first space-separated word of the employee's Name; for example, "Ann
        /// Lee" gives "Ann". It returns "" when no row matches or when the query throws, after
        /// logging and showing the error. The grid loader calls this once for every row, plus once
        /// more for each deleted row.
        /// </summary>
        private string getEmployeeName(string parEmpID)
        {
            string strName = "";

            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand cmd = new SqlCommand("Select * From Employee where ID=@ID", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ID", parEmpID);

                SqlDataAdapter ds = new SqlDataAdapter(cmd);
                DataSet dsCur = new DataSet();
                ds.Fill(dsCur);

                if (dsCur.Tables[0].Rows.Count > 0)
                {
                    // Split(' ')[0] always has an element, so an empty name gives "" and not an
                    // exception.
                    strName = dsCur.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                }
                else
                {
                    strName = "";
                }
                conn.Close();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }


            return strName;
        }
     

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            if(FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
        }
        /// <summary>
        /// Each button's caption picks the action. A caret at position 0 counts as "append at end",
        /// not "insert at start": typing with the caret at 0 adds to the end, and "&lt;-" with the
        /// caret at 0 removes the last character. Any exception, including a null target box, is
        /// logged and shown.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {

            try
            {
                String content = (sender as System.Windows.Controls.Button).Content.ToString();
                switch (content)
                {
                    case "A":
                    case "B":
                    case "C":
                    case "D":
                    case "E":
                    case "F":
                    case "G":
                    case "H":
                    case "I":
                    case "J":
                    case "K":
                    case "L":
                    case "M":
                    case "N":
                    case "O":
                    case "P":
                    case "Q":
                    case "R":
                    case "S":
                    case "T":
                    case "U":
                    case "V":
                    case "W":
                    case "X":
                    case "Y":
                    case "Z":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "0":
                    case "-":
                    case ":":
                    case ".":
                    case "/":
                        // Letters, digits and punctuation captions are inserted exactly as the
                        // caption reads; the named keys below (Space, Slash, Dot) map a word
                        // caption to its character.
                        if (_currentTextbox.SelectionStart == 0)
                            _currentTextbox.Text += content;
                        else
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, content);

                        break;
                    case "Space":
                        if (_currentTextbox.SelectionStart == 0)
                            _currentTextbox.Text += " ";
                        else
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, " ");
                        break;
                    case "Slash":
                        if (_currentTextbox.SelectionStart == 0)
                            _currentTextbox.Text += "/";
                        else
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, "/");
                        break;
                    case "Dot":
                        if (_currentTextbox.SelectionStart == 0)
                            _currentTextbox.Text += ".";
                        else
                            _currentTextbox.Text = _currentTextbox.Text.Insert(_currentTextbox.SelectionStart, ".");
                        break;
                    case "DEL":
                        // Deletes the character after the caret. Nothing happens when the caret is
                        // at the start or past the last character; for example, text "12.5" with
                        // the caret at 2 becomes "125".
                        if(!(_currentTextbox.SelectionStart == 0 || _currentTextbox.Text.Length == _currentTextbox.SelectionStart))
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart, 1);
                        }
                        break;
                    // With text "12.5" and the caret at 3, this removes index 2 (the dot) and
                    // gives "125".
                    case "<-":
                        if (_currentTextbox.SelectionStart == 0 && _currentTextbox.Text.Length > 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.Text.Length - 1);
                        }else if(_currentTextbox.Text.Length > 0)
                        {
                            _currentTextbox.Text = _currentTextbox.Text.Remove(_currentTextbox.SelectionStart -1, 1);
                        }

                        break;
                    case "Clear":
                        _currentTextbox.Text = "";
                        break;

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
                MessageBox.Show("R - PickupMain - Keyboard_Clicked : " + ex.Message.ToString());
            }
        }

        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            _currentTextbox.Text = "";
        }

        /// <summary>
        /// Recording the box as it loses focus means that, once an on-screen key takes focus, the
        /// box the user was typing in is still the keyboard's target.
        /// </summary>
        private void TextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _currentTextbox = e.Source as TextBox;
        }

        /// <summary>
        /// A cleared From picker falls back to today. The query runs only when To is on or after
        /// From. On load From changes first while dtTo is still its minimum, so the difference is
        /// negative and only the To change triggers the load.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            dtFrom = (DateTime)(date == null ? DateTime.Now.Date : date);

            TimeSpan diff = dtTo - dtFrom;
            if (diff.TotalDays >= 0)
            {
                getExpenseDataFromDB();
            }
        }

        /// <summary>
        /// A cleared To picker becomes ten years from now, so the range is open-ended in practice.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            dtTo = (DateTime)(date == null ? DateTime.Now.AddYears(10) : date); ;

            TimeSpan diff = dtTo - dtFrom;

            if (diff.TotalDays >= 0)
            {
                getExpenseDataFromDB();
            }

        }

        /// <summary>
        /// Rebuilds Reports from every Income row of Kinds 201 or 202 whose PaidDate falls in the
        /// picked range, oldest first. Rows marked deleted are still included and show who deleted
        /// them and when. The collection is cleared only after the query succeeds, so a failed
        /// query leaves the previous rows on screen.
        /// </summary>
        private void getExpenseDataFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand cmd = new SqlCommand("Select * From Income  Where PaidDate Between @From and @To and ( Kinds = 201 or Kinds = 202  )  Order by PaidDate ASC ", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@From", SqlDbType.DateTime).Value = dtFrom;
                // Adding one day makes the To day inclusive: From and To both on day D query from
                // D 00:00 through D+1 00:00, which catches entries made at any time on D.
                cmd.Parameters.Add("@To", SqlDbType.DateTime).Value = dtTo.AddDays(1);

                SqlDataAdapter ds = new SqlDataAdapter(cmd);
                DataSet dsCur = new DataSet();
                ds.Fill(dsCur);

                reports.Clear();
                if (dsCur.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow R in dsCur.Tables[0].Rows)
                    {
                        ReportTemplate report = new ReportTemplate();
                        // Column01 holds the row ID, which the selection handler copies into
                        // selectedID for update and delete.
                        report.Column01 = Convert.ToString(R["ID"]); 
                        report.Column02 = Convert.ToDateTime(R["PaidDate"]).ToString("MM/dd/yy");
                        report.Column03 = getEmployeeName(Convert.ToString(R["EmpID"]));
                        report.Column04 = Convert.ToDecimal(R["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        // Any Kinds value besides 201 and 202 gets an empty type. The query's
                        // filter means only those two values reach this point.
                        if(Convert.ToInt16(R["Kinds"]) == 201)
                        {
                            report.Column05 = "Income";
                        }else if(Convert.ToInt16(R["Kinds"]) == 202)
                        {
                            report.Column05 = "Expense";
                        }
                        else
                        {
                            report.Column05 = "";
                        }

                        report.Column06 = Convert.ToString(R["ExtraInfo"]);
                        // iStrInt1 and iStrCom2 are the delete marker written by btnDelete_Click.
                        // An unmarked row has whatever is in iStrCom2 appended to its reason. A
                        // marked row shows the deleting employee's first name and the deletion
                        // date in Column07 and Column08.
                        if (R["iStrInt1"] == System.DBNull.Value)
                        {
                            report.Column07 = "";
                            report.Column08 = "";

                            report.Column06 = report.Column06 + Convert.ToString(R["iStrCom2"]);
                        }
                        else
                        {
                            report.Column07 = getEmployeeName(Convert.ToString(R["iStrInt1"]));
                            // The stored text is parsed back with the current culture, so it has
                            // to be in a form Convert.ToDateTime accepts, like the short date and
                            // time string that btnDelete_Click writes.
                            report.Column08 = Convert.ToDateTime(Convert.ToString(R["iStrCom2"])).ToString("MM/dd/yy");
                        }
                        

                        reports.Add(report);
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Enter moves focus between the two input boxes, based on which one the keyboard last
        /// targeted.
        /// </summary>
        private void bEnter_Click(object sender, RoutedEventArgs e)
        {
            if (_currentTextbox.Name.ToString() == "txtAmt")
            {
                txtReason.Focus();
            }else if(_currentTextbox.Name.ToString() == "txtReason")
            {
                txtAmt.Focus();
            }
        }

        /// <summary>
        /// Checks only that both boxes are non-empty. Whether the amount is a valid number is found
        /// out later, when the insert runs. The form is cleared and the grid reloaded even if the
        /// insert failed and showed an error.
        /// </summary>
        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {
            if (txtAmt.Text == "")
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please Enter an Amount.";
                dlg.ShowDialog();
                txtAmt.Focus();
                return;
            }
            if (txtReason.Text == "")
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please Enter the Reason.";
                dlg.ShowDialog();
                txtReason.Focus();
                return;
            }
            insertExpenseInfo();
            clearInputEntry();
            getExpenseDataFromDB();
        }

        /// <summary>
        /// Writes one cash Income row. When neither radio button is checked, the entry is saved as
        /// income (201) with an empty iStrCom1 label.
        /// </summary>
        private void insertExpenseInfo()
        {
            try
            {
                int kindsFlag = 201;  // 201 : Income    202 : Expense
                string strIncomeORExpense = "";
                if(rbIncome.IsChecked == true)
                {
                    kindsFlag = 201;
                    strIncomeORExpense = "Income";
                }else if(rbExpense.IsChecked == true)
                {
                    kindsFlag = 202;
                    strIncomeORExpense = "Expense";
                }

                DateTime stDate;
                DateTime.TryParseExact(txtDate.Text, "MM/dd/yy", CultureInfo.CurrentCulture, DateTimeStyles.None, out stDate);

                string connectionString = DBConnectionInfo.dbConnectionString;

                SqlConnection myConnection = new SqlConnection(connectionString);
                myConnection.Open();

                SqlCommand myCommand1 = myConnection.CreateCommand();
                myCommand1.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, iStrCom1, ExtraInfo, StationNo ) " +
                    "  values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @iStrCom1, @ExtraInfo, @StationNo " +
                      " )";
                myCommand1.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50);
                myCommand1.Parameters.Add("@Amount", SqlDbType.Decimal);
                myCommand1.Parameters.Add("@PayCash", SqlDbType.Decimal);
                myCommand1.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                myCommand1.Parameters.Add("@PayCreditCard", SqlDbType.Decimal);
                myCommand1.Parameters.Add("@PaidDate", SqlDbType.DateTime);
                myCommand1.Parameters.Add("@EmpID", SqlDbType.Int);
                myCommand1.Parameters.Add("@Kinds", SqlDbType.SmallInt);
                myCommand1.Parameters.Add("@PayType", SqlDbType.SmallInt);
                myCommand1.Parameters.Add("@iStrCom1", SqlDbType.VarChar,10);
                myCommand1.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 20);
                myCommand1.Parameters.Add("@StationNo", SqlDbType.VarChar, 5);
                
                // Every manual entry gets the same fixed InvoiceNo. The whole amount goes to
                // PayCash, and the check and card parts are zero, which matches PayType 1.
                myCommand1.Parameters["@InvoiceNo"].Value = "1000000";
                // The amount text is passed to a Decimal parameter, so text that doesn't convert
                // fails at ExecuteNonQuery and lands in the catch.
                myCommand1.Parameters["@Amount"].Value = txtAmt.Text;
                myCommand1.Parameters["@PayCash"].Value = txtAmt.Text;
                myCommand1.Parameters["@payCreditCard"].Value = 0m;
                myCommand1.Parameters["@payCheck"].Value = 0m;
                // PaidDate is the current moment, not the text in txtDate, so the entry appears
                // under today's date in the grid.
                myCommand1.Parameters["@PaidDate"].Value = DateTime.Now;
                myCommand1.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                myCommand1.Parameters["@Kinds"].Value = kindsFlag;
                myCommand1.Parameters["@PayType"].Value = 1;  // 1: Cash
                myCommand1.Parameters["@iStrCom1"].Value = strIncomeORExpense;
                myCommand1.Parameters["@ExtraInfo"].Value = txtReason.Text;  
                
                myCommand1.Parameters["@StationNo"].Value = localSettingInfo.machineID;

                myCommand1.ExecuteNonQuery();
                myConnection.Close();

            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-SaveNewEmp() : " + ex.Message.ToString());
                MessageBox.Show("Employee-SaveNewEmp() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The selected index is used directly as an index into reports, which works only while the
        /// grid shows the collection in the same order. Any type text other than "Income" selects
        /// the Expense radio button.
        /// </summary>
        private void grdExpense_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdExpense.SelectedItems.Count > 0)
                {
                    selectedID = reports[grdExpense.SelectedIndex].Column01;
                    txtAmt.Text = reports[grdExpense.SelectedIndex].Column04;

                    txtReason.Text = reports[grdExpense.SelectedIndex].Column06;
                    if(reports[grdExpense.SelectedIndex].Column05 == "Income")
                    {
                        rbIncome.IsChecked = true;
                        rbExpense.IsChecked = false;
                    }
                    else
                    {
                        rbIncome.IsChecked = false;
                        rbExpense.IsChecked = true;
                    }

                }

            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Uses the same empty-field checks as insert. Unlike insert, it leaves the input boxes
        /// filled after saving.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtAmt.Text == "")
                {
                    dlgOK dlg = new dlgOK();
                    dlg.StrInformation = "Please Enter an Amount.";
                    dlg.ShowDialog();
                    txtAmt.Focus();
                    return;
                }
                if (txtReason.Text == "")
                {
                    dlgOK dlg = new dlgOK();
                    dlg.StrInformation = "Please Enter the Reason.";
                    dlg.ShowDialog();
                    txtReason.Focus();
                    return;
                }

                updateExpenseInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Overwrites amount and reason on the selected row, and also stamps it with the current
        /// employee and the current time as PaidDate, so an edited entry moves to today in the
        /// grid. Kinds isn't in the SET list, so changing the radio buttons doesn't change a saved
        /// entry's type.
        /// </summary>
        private void updateExpenseInfo()
        {
            try
            {
                string connectionString = DBConnectionInfo.dbConnectionString;
                SqlConnection myConnection = new SqlConnection(connectionString);

                myConnection.Open();

                SqlCommand myCommand1 = myConnection.CreateCommand();

                myCommand1.CommandText = "Update Income set Amount = @Amount, ExtraInfo = @ExtraInfo, EmpID = @EmpID,  PaidDate = @PaidDate where ID =  @ID;";
                myCommand1.Parameters.Add("@Amount", SqlDbType.Decimal).Value = txtAmt.Text;
                myCommand1.Parameters.AddWithValue("@ExtraInfo", txtReason.Text);
                myCommand1.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                myCommand1.Parameters.Add("@PaidDate", SqlDbType.DateTime).Value = DateTime.Now;
                myCommand1.Parameters.AddWithValue("@ID", selectedID);
                myCommand1.ExecuteNonQuery();

                myConnection.Close();
                getExpenseDataFromDB();

            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Employee-btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears only the amount and reason; selectedID and the radio buttons keep their values.
        /// </summary>
        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            clearInputEntry();
        }

        /// <summary>
        /// Marks the selected row as deleted by storing the current employee in iStrInt1 and the
        /// current short date and time as text in iStrCom2. The row stays in the table and in the
        /// grid. It runs with no confirmation and no check that a row was selected.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string connectionString = DBConnectionInfo.dbConnectionString;
                SqlConnection myConnection = new SqlConnection(connectionString);

                myConnection.Open();

                SqlCommand myCommand1 = myConnection.CreateCommand();

                myCommand1.CommandText = @"Update Income set iStrInt1 = @EmpID,  iStrCom2 = @DeletedAt where ID =  @ID;";
                myCommand1.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                myCommand1.Parameters.AddWithValue("@DeletedAt", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                myCommand1.Parameters.AddWithValue("@ID", selectedID);

                myCommand1.ExecuteNonQuery();

                myConnection.Close();
                getExpenseDataFromDB();

            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Employee-btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the sale-item return dialog and reloads the grid only when it closes with OK.
        /// </summary>
        private void btnSalesItem_Click(object sender, RoutedEventArgs e)
        {
            dlgSaleItemsReturn dlg = new dlgSaleItemsReturn();
            dlg.ShowDialog();
            if(dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                getExpenseDataFromDB();
            }
        }
    }
}
