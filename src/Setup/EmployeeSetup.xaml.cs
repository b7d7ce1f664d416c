/*
 * Runs an employee maintenance screen: it reads active employees from the database into a list,
 * shows their names in a list box, and fills an edit form when one is picked. The list box and the
 * employees list are rebuilt together, so a list box index always points at the same employee.
 * Saving either inserts a new row or updates the selected one, depending on booNewMode and
 * Page_EmployeeID, and then writes the default-employee setting. Deleting marks the row inactive
 * instead of removing it. The connection string is built once in the Loaded handler, before any
 * database call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Setup;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.Windows.Input;
using MainModule.Royal;

namespace MainModule.Setup
{
    public partial class EmployeeSetup : UserControl
    {
        /// <summary>
        /// Starts empty and is filled by setDBConnetionInfoString when the control loads; every
        /// query here uses it, so no database call works before Loaded has run.
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// Code of the caller screen, used both to choose the employee filter and to pick where
        /// Return goes; 951 shows all levels, and values above 900 return to ManagerR.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Employees in database order; element i matches list box item i, because both are cleared
        /// and refilled together.
        /// </summary>
        public List<Employee> employees;
        /// <summary>
        /// True while the form describes an employee not yet saved; Save then inserts instead of
        /// updating.
        /// </summary>
        bool booNewMode = true;
        string EmpPrivileges = "11111100000000000000";
        /// <summary>
        /// ID of the default employee as shown on this screen, or -1 for none; the stored option
        /// uses "0" for none.
        /// </summary>
        int DefaultEmpID = -1;
        /// <summary>
        /// ID of the employee loaded into the form, or -1 when nothing is selected; Update and
        /// Delete use it in their WHERE clause.
        /// </summary>
        int Page_EmployeeID = -1;
        int Page_EmployeeLevel = -1;

        public EmployeeSetup()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: the connection string must exist before the query runs, and the list
            // must be loaded before the list box is filled from it.
            employees = new List<Employee>();
            setDBConnetionInfoString();
            getEmployeesListFromDB();
            setListBox();
            booNewMode = true;

            // The stored option holds the default employee as text, with "0" meaning none; for
            // example "0" gives -1 and "12" gives 12.
            if (MainModule.Common.Options.DefaultEmp == "0")
            {
                DefaultEmpID = -1;
            }
            else
            {
                DefaultEmpID = Convert.ToInt32(MainModule.Common.Options.DefaultEmp);
            }
            // The cash drawer name field is shown only when this option is 1; Hidden keeps its
            // layout space.
            if (MainModule.Common.Options.REmployeeCashdrawer == 1)
            {
                lblCashdrawerName.Visibility = Visibility.Visible;
                txtCashdrawerName.Visibility = Visibility.Visible;
            }
            else
            {
                lblCashdrawerName.Visibility = Visibility.Hidden;
                txtCashdrawerName.Visibility = Visibility.Hidden;
            }
            Page_EmployeeLevel = -1;
        }

        /// <summary>
        /// Builds a SQL Server connection string from the shared connection settings; the server
        /// and port are joined with a comma, for example host,1433.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Rebuilds the employees list and empties the list box, so callers must run setListBox
        /// afterwards to show the names again. Errors are logged and shown, not thrown, so the list
        /// can be left partly filled.
        /// </summary>
        private void getEmployeesListFromDB()
        {
            try
            {
                // Both are cleared here so that the list and the list box indexes stay aligned
                // after the refill.
                employees.Clear();
                lbEmployees.Items.Clear();

                SqlConnection sqlConn = new SqlConnection(connectionString);
                string strSQL = "";
                int intEmployeeLevel = -1;

                // Only employees whose level is above this value are loaded. With 951 the value is
                // -1 and every level shows. Otherwise the signed-in employee's level is used, so a
                // level 1 user sees levels 2 and 3 only. Level 0 is turned into -1, so level 0
                // users see everyone, other level 0 employees included.
                if (FromScreen == 951)
                {
                    intEmployeeLevel = -1;
                }
                else
                {
                    intEmployeeLevel = SettingInfo.EmpLevel;
                    if (intEmployeeLevel == 0)
                    {
                        intEmployeeLevel = -1;
                    }
                }
                //Getting employee list from database. It needs to be refreshed whenever needed.
                strSQL = "Select * From Employee where ( Active = 'True' ) and EmpLevel > " + intEmployeeLevel.ToString() + "  order by ID;";
                // The adapter opens and closes the connection itself during Fill, so no Open call
                // is needed here.
                SqlCommand cmd = new SqlCommand(strSQL, sqlConn);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds);

                // Copies each row into an Employee; StrCom1 holds the cash drawer name, and
                // StrCom2 and StrCom3 fill the driver number and ID boxes on the form.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Employee c = new Employee();
                    c.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                    c.Name = ds.Tables[0].Rows[i]["Name"].ToString() ?? "";
                    c.Password = ds.Tables[0].Rows[i]["Password"].ToString() ?? "";
                    c.EmpLevel = Convert.ToInt16(ds.Tables[0].Rows[i]["EmpLevel"]);
                    c.Authority = ds.Tables[0].Rows[i]["Authority"].ToString() ?? "";
                    c.CashdrawerName = ds.Tables[0].Rows[i]["StrCom1"].ToString() ?? "";
                    c.Phone = ds.Tables[0].Rows[i]["PhoneNo"].ToString() ?? "";
                    c.Address = ds.Tables[0].Rows[i]["Address"].ToString() ?? "";
                    c.City = ds.Tables[0].Rows[i]["City"].ToString() ?? "";
                    c.State = ds.Tables[0].Rows[i]["State"].ToString() ?? "";
                    c.Zipcode = ds.Tables[0].Rows[i]["Zipcode"].ToString() ?? "";
                    c.HourlyWage = Convert.ToDecimal(ds.Tables[0].Rows[i]["HourlyWage"]);
                    c.Memo = ds.Tables[0].Rows[i]["Memo"].ToString() ?? "";
                    // A missing birthday becomes 1 Jan 2001, so the form always has a month, day
                    // and year to show.
                    if(ds.Tables[0].Rows[i]["Birthday"] == System.DBNull.Value)
                    {
                        c.Birthday = new DateTime(2001, 1, 1);
                    }
                    else
                    {
                        c.Birthday = Convert.ToDateTime(ds.Tables[0].Rows[i]["Birthday"]);
                    }
                    c.StrCom2 = ds.Tables[0].Rows[i]["StrCom2"].ToString() ?? "";
                    c.StrCom3 = ds.Tables[0].Rows[i]["StrCom3"].ToString() ?? "";

                    employees.Add(c);
                }
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                // Both logs the message to file and shows it to the user; the method then returns
                // normally.
                GlobalModules.writeMessageToFile("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
                MessageBox.Show("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
            }
        }
        
        /// <summary>
        /// Appends names in list order without clearing, so it depends on getEmployeesListFromDB
        /// having just cleared the box.
        /// </summary>
        private void setListBox()
        {
            foreach (Employee emp in employees)
            {
                lbEmployees.Items.Add(emp.Name);
            }
        }

        #region btnActions
        /// <summary>
        /// Switches the form to add mode: it clears the fields, sets the birthday to 1/1/0001,
        /// selects Cashier, and sets Page_EmployeeID to -1 so that no update or delete targets an
        /// old row.
        /// </summary>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            txtName.Text = "";
            txtPassword.Text = "";

            txtAddress.Text = "";
            txtCity.Text = "";
            txtState.Text = "";
            txtZipcode.Text = "";

            txtDriverNo.Text = "";
            txtID.Text = "";
            txtPhoneNo.Text = "";
            this.cboMonth.Text = "1";
            this.cboDay.Text = "1";
            this.txtYear.Text = "0001";

            // Set before the selection is cleared so that the form no longer points at the
            // previous employee.
            Page_EmployeeID = -1;
            this.lblSave.Content = "Add";
            rbtnCashier.IsChecked = true;
            
            txtCashdrawerName.Text = "";
            // Clearing the selection raises SelectionChanged with index -1, which returns at once,
            // so add mode stays in effect.
            lbEmployees.SelectedItem = null;
            
            this.booNewMode = true;
            enableRadioButtons();
            txtName.Focus();
        }

        /// <summary>
        /// Validates the name and password, then inserts or updates, then writes the
        /// default-employee setting. Empty name or password stops everything, including the
        /// default-employee step.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (txtName.Text == "")
            {
                WindowOK w = new WindowOK(); w.StrInformation = "Name cannot be empty."; w.ShowDialog();
                return;
            }
            if(txtPassword.Text == "")
            {
                WindowOK w = new WindowOK(); w.StrInformation = "Password cannot be empty."; w.ShowDialog();
                return;
            }
            // An empty wage is stored as 0.00 instead of sending empty text to the money
            // parameter.
            if (txtHourlyWage.Text == "")
            {
                txtHourlyWage.Text = "0.00";
            }

            // In add mode a new row is inserted only if no active employee already uses the same
            // password. Updates skip this check.
            if (booNewMode == true)
            {
                // Passwords serve as the lookup key for active employees here, so a duplicate
                // blocks the insert and shows a message.
                if (!alreadyExists())
                {
                    SaveNewEmp();

                    WindowOK w = new WindowOK(); w.StrInformation = "Saved."; w.ShowDialog();

                }
                else
                {
                    WindowOK w = new WindowOK(); w.StrInformation = "Same Password Already Exists!"; w.ShowDialog();
                }
            }
            else
            {
                UpdateEmp();
                WindowOK w = new WindowOK(); w.StrInformation = "Updated."; w.ShowDialog();
            }
            // Runs after both branches, even when a duplicate password blocked the insert. If a
            // default is chosen, its ID is written, for example 12 gives "12". If none is chosen
            // but the option still names someone, it is reset to "0". When both already say none,
            // nothing is written.
            if (DefaultEmpID > -1)
            {
                updateDefaultEmployee();
                MainModule.Common.Options.DefaultEmp = DefaultEmpID.ToString();
            }
            else if (MainModule.Common.Options.DefaultEmp != "0")
            {
                updateDefaultEmployee();
                MainModule.Common.Options.DefaultEmp = "0";
            }
        }

        /// <summary>
        /// Writes the default employee ID, or "0" for none, into the zSetting row whose Description
        /// is 'Default Employee', then reloads the list and list box.
        /// </summary>
        private void updateDefaultEmployee()
        {

            try
            {
                SqlConnection con = new SqlConnection(connectionString);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // Authority is worked out from the checkboxes before the update so it can refresh
                // the signed-in user's codes afterwards.
                string Authority = getAuthorityCodes();
                cmd.CommandText = "update zSetting SET Value = @Value WHERE Description = 'Default Employee'";

                cmd.Parameters.Add("@Value", SqlDbType.VarChar, 50);
                cmd.Parameters["@Value"].Value = DefaultEmpID > -1 ? DefaultEmpID.ToString() : "0";

                cmd.ExecuteNonQuery();
                con.Close();
                getEmployeesListFromDB();
                setListBox();
                // If the employee in the form is the one signed in, that user's session authority
                // codes take the values of the current checkboxes.
                if (SettingInfo.EmployeeID == Page_EmployeeID)
                {
                    SettingInfo.EmployeeAuthCodes = Authority;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-updateEmp() : " + ex.Message.ToString());
                MessageBox.Show("Employee-updateEmp() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns true when any active employee already has the password typed in the form. It has
        /// no try block, so a database error reaches the caller.
        /// </summary>
        private bool alreadyExists()
        {
            bool a = false;
            SqlConnection sqlConn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Employee where Active = 'true' And Password = @Password ", sqlConn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Password", this.txtPassword.Text);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();

            da.Fill(ds);

            // Any matching row, one or more, counts as a duplicate.
            if (ds.Tables[0].Rows.Count > 0)
            {
                a = true;
            }
            else
            {
                a = false;
            }
            return a;
        }

        /// <summary>
        /// Inserts a new active employee from the form, then reloads the list and list box.
        /// Authority comes from the role, not from the checkboxes.
        /// </summary>
        private void SaveNewEmp()
        {
            try
            {
                SqlConnection con = new SqlConnection(connectionString);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // FirstName and LastName are sent as empty strings and Wage as 0; the hourly wage
                // goes into HourlyWage.
                cmd.CommandText = "insert into Employee ( Name, Password, Authority, Emplevel, FirstName, LastName, Address, City, State, Zipcode, PhoneNo, Birthday, Wage, CreateDate, InactiveDate, Active, StrCom1, StrCom2, StrCom3, HourlyWage, Memo) "
                    + " values ( @Name, @Password,  @Authority,  @Emplevel,  @FirstName,  @LastName,  @Address,  @City,  @State,  @Zipcode,  @PhoneNo,  @Birthday,  @Wage,  @CreateDate,  @InactiveDate,  @Active, @StrCom1, @StrCom2, @StrCom3, @HourlyWage, @Memo) ";

                cmd.Parameters.Add("@Name", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Password", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@Authority", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@EmpLevel", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FirstName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@LastName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@Address", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@City", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@State", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@Zipcode", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 15);
                cmd.Parameters.Add("@Birthday", SqlDbType.Date);
                cmd.Parameters.Add("@wage", SqlDbType.Money);
                cmd.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@InactiveDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@Active", SqlDbType.Bit);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom3", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@HourlyWage", SqlDbType.Money);
                cmd.Parameters.Add("@Memo", SqlDbType.NText);
                cmd.Parameters["@Name"].Value = txtName.Text;
                cmd.Parameters["@Password"].Value = txtPassword.Text;
                // Owners get a fixed code with the first nine flags set; every other role gets the
                // same default that getAuthorityCodes starts from.
                if (rbtnOwner.IsChecked == true)
                {
                    cmd.Parameters["@Authority"].Value = "11111111100000000000";
                }
                else
                {
                    cmd.Parameters["@Authority"].Value = "11111101000000000000";
                }
                // Level comes from the role radio buttons: 0 owner, 1 general manager, 2 manager,
                // 3 cashier.
                cmd.Parameters["@EmpLevel"].Value = getEmpLevel();
                cmd.Parameters["@FirstName"].Value = "";
                cmd.Parameters["@LastName"].Value = "";
                cmd.Parameters["@Address"].Value = txtAddress.Text;
                cmd.Parameters["@City"].Value = txtCity.Text;
                cmd.Parameters["@State"].Value = txtState.Text;
                cmd.Parameters["@Zipcode"].Value = txtZipcode.Text;
                // Dashes are removed before storing, so 555-123-4567 is saved as 5551234567; the
                // selection handler puts them back for display.
                cmd.Parameters["@PhoneNo"].Value = txtPhoneNo.Text.Replace("-", "");
                // The birthday is sent as month/day/year text, for example 3/7/1990, and converted
                // by the Date parameter.
                cmd.Parameters["@Birthday"].Value = cboMonth.Text + "/" + cboDay.Text + "/" + txtYear.Text;
                cmd.Parameters["@wage"].Value = 0;
                // Both dates are set to now on insert; the Active flag, not InactiveDate, decides
                // if the row is listed.
                cmd.Parameters["@CreateDate"].Value = DateTime.Now;
                cmd.Parameters["@InactiveDate"].Value = DateTime.Now;
                cmd.Parameters["@Active"].Value = true;
                cmd.Parameters["@StrCom1"].Value = txtCashdrawerName.Text;
                cmd.Parameters["@StrCom2"].Value = txtDriverNo.Text;
                cmd.Parameters["@StrCom3"].Value = txtID.Text;
                // The wage text, made 0.00 by Save when empty, is handed to the Money parameter
                // for conversion.
                cmd.Parameters["@HourlyWage"].Value = txtHourlyWage.Text;
                cmd.Parameters["@Memo"].Value = txtMemo.Text;

                cmd.ExecuteNonQuery();

                con.Close();

                // Reloads from the database so the new employee appears with its database ID in
                // the list.
                getEmployeesListFromDB();
                setListBox();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-SaveNewEmp() : " + ex.Message.ToString());
                MessageBox.Show("Employee-SaveNewEmp() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the checked role button to a level; with none checked it returns 2, the same as
        /// Manager.
        /// </summary>
        private int getEmpLevel()
        {
            int empLevel = 2;
            if (rbtnOwner.IsChecked == true)
            {
                empLevel = 0;
            }
            else if (rbtnGeneralManager.IsChecked == true)
            {
                empLevel = 1;
            }
            else if (rbtnManager.IsChecked == true)
            {
                empLevel = 2;
            }
            else if (rbtnCashier.IsChecked == true)
            {
                empLevel = 3;
            }
            return empLevel;
        }

        /// <summary>
        /// Overwrites every editable column of the row whose ID is Page_EmployeeID with the form
        /// values, and sets Active to true.
        /// </summary>
        private void UpdateEmp()
        {
            try
            {
                SqlConnection con = new SqlConnection(connectionString);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // Unlike the insert, an update stores the authority flags from the checkboxes.
                string Authority = getAuthorityCodes();
                // The WHERE clause uses Page_EmployeeID; with -1 no row matches.
                cmd.CommandText = "Update Employee "
                        + " set Name=@Name , Password=@Password , Authority=@Authority , Emplevel=@Emplevel , FirstName=@FirstName , LastName=@LastName , Address=@Address , City=@City , State=@State , Zipcode=@Zipcode , PhoneNo=@PhoneNo , Birthday=@Birthday , Wage=@Wage , Active=@Active, StrCom1=@StrCom1, StrCom2=@StrCom2, StrCom3=@StrCom3, HourlyWage=@HourlyWage, Memo=@Memo "
                        + " where ID =  " + Page_EmployeeID.ToString() + ";";

                cmd.Parameters.Add("@Name", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Password", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@Authority", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@EmpLevel", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FirstName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@LastName", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@Address", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@City", SqlDbType.VarChar, 30);
                cmd.Parameters.Add("@State", SqlDbType.VarChar, 2);
                cmd.Parameters.Add("@Zipcode", SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 15);
                cmd.Parameters.Add("@Birthday", SqlDbType.Date);
                cmd.Parameters.Add("@wage", SqlDbType.Money);
                cmd.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@InactiveDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@Active", SqlDbType.Bit);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@StrCom3", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@HourlyWage", SqlDbType.Money);
                cmd.Parameters.Add("@Memo", SqlDbType.NText);

                cmd.Parameters["@Name"].Value = txtName.Text;
                cmd.Parameters["@Password"].Value = txtPassword.Text;
                cmd.Parameters["@Authority"].Value = Authority;
                cmd.Parameters["@EmpLevel"].Value = getEmpLevel();
                cmd.Parameters["@FirstName"].Value = "";
                cmd.Parameters["@LastName"].Value = "";
                cmd.Parameters["@Address"].Value = txtAddress.Text;
                cmd.Parameters["@City"].Value = txtCity.Text;
                cmd.Parameters["@State"].Value = txtState.Text;
                cmd.Parameters["@Zipcode"].Value = txtZipcode.Text;
                cmd.Parameters["@PhoneNo"].Value = txtPhoneNo.Text.Replace("-","");
                cmd.Parameters["@Birthday"].Value = cboMonth.Text + "/" + cboDay.Text + "/" + txtYear.Text;
                cmd.Parameters["@wage"].Value = 0;
                cmd.Parameters["@CreateDate"].Value = DateTime.Now;
                cmd.Parameters["@InactiveDate"].Value = DateTime.Now;
                // CreateDate and InactiveDate get values but are not in the SET list, so they do
                // not change the row.
                cmd.Parameters["@Active"].Value = true;
                cmd.Parameters["@StrCom1"].Value = txtCashdrawerName.Text;
                cmd.Parameters["@StrCom2"].Value = txtDriverNo.Text;
                cmd.Parameters["@StrCom3"].Value = txtID.Text;
                cmd.Parameters["@HourlyWage"].Value = txtHourlyWage.Text;
                cmd.Parameters["@Memo"].Value = txtMemo.Text;

                cmd.ExecuteNonQuery();

                con.Close();

                // Reloading clears the list box selection, so the form keeps the values but the
                // list shows no highlight.
                getEmployeesListFromDB();
                setListBox();
                // Keeps the signed-in user's session rights in step when they edit their own
                // record.
                if (SettingInfo.EmployeeID == Page_EmployeeID)
                {
                    SettingInfo.EmployeeAuthCodes = Authority;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-updateEmp() : " + ex.Message.ToString());
                MessageBox.Show("Employee-updateEmp() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the 20-character authority string. It starts from a default and replaces
        /// positions 0 to 8 one at a time, each with "1" or "0" from one checkbox; positions 9 to
        /// 19 stay as in the default. The position order must match the reads in
        /// lbEmployees_SelectionChanged.
        /// </summary>
        private string getAuthorityCodes()
        {
            string Authority = "11111101000000000000";
            if (cbEditInv.IsChecked == true)
            {
                // Remove then Insert replaces one character and keeps the length at 20; for
                // example an unchecked box turns position 0 from "1" to "0".
                Authority = Authority.Remove(0, 1);
                Authority = Authority.Insert(0, "1");
            }
            else
            {
                Authority = Authority.Remove(0, 1);
                Authority = Authority.Insert(0, "0");
            }
            if (cbVoidInv.IsChecked == true)
            {
                Authority = Authority.Remove(1, 1);
                Authority = Authority.Insert(1, "1");
            }
            else
            {
                Authority = Authority.Remove(1, 1);
                Authority = Authority.Insert(1, "0");
            }
            if (cbDailySummary.IsChecked == true)
            {
                Authority = Authority.Remove(2, 1);
                Authority = Authority.Insert(2, "1");
            }
            else
            {
                Authority = Authority.Remove(2, 1);
                Authority = Authority.Insert(2, "0");
            }

            if (cbIncomeSummary.IsChecked == true)
            {
                Authority = Authority.Remove(3, 1);
                Authority = Authority.Insert(3, "1");
            }
            else
            {
                Authority = Authority.Remove(3, 1);
                Authority = Authority.Insert(3, "0");
            }
            if (cbManagerScr.IsChecked == true)
            {
                Authority = Authority.Remove(4, 1);
                Authority = Authority.Insert(4, "1");
            }
            else
            {
                Authority = Authority.Remove(4, 1);
                Authority = Authority.Insert(4, "0");
            }
            if (cbUnPickup.IsChecked == true)
            {
                Authority = Authority.Remove(5, 1);
                Authority = Authority.Insert(5, "1");
            }
            else
            {
                Authority = Authority.Remove(5, 1);
                Authority = Authority.Insert(5, "0");
            }
            if (cbPriviledge.IsChecked == true)
            {
                Authority = Authority.Remove(6, 1);
                Authority = Authority.Insert(6, "1");
            }
            else
            {
                Authority = Authority.Remove(6, 1);
                Authority = Authority.Insert(6, "0");
            }
            if (cbWeekMonthYearly.IsChecked == true)
            {
                Authority = Authority.Remove(7, 1);
                Authority = Authority.Insert(7, "1");
            }
            else
            {
                Authority = Authority.Remove(7, 1);
                Authority = Authority.Insert(7, "0");
            }
            if (cbReport.IsChecked == true)
            {
                Authority = Authority.Remove(8, 1);
                Authority = Authority.Insert(8, "1");
            }
            else
            {
                Authority = Authority.Remove(8, 1);
                Authority = Authority.Insert(8, "0");
            }   
            return Authority;
        }

        /// <summary>
        /// Marks the selected employee inactive after confirmation, then reloads the list and
        /// returns the form to add mode.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Counts level 0 employees in the loaded list; when only one exists and the form
                // shows the owner role, deletion is refused.
                int OwnerCount = employees.FindAll(x => x.EmpLevel == 0).Count();
                if (Page_EmployeeID == -1)
                {

                    WindowOK w = new WindowOK(); w.StrInformation = "Select an employee first."; w.ShowDialog();
                    return;
                }
                // rbtnOwner reflects the selected employee's level, set by the selection handler,
                // unless the user changed it later.
                if (OwnerCount == 1)
                {
                    if (rbtnOwner.IsChecked == true)
                    {
                        WindowOK w = new WindowOK(); w.StrInformation = "You can not delete an owner."; w.ShowDialog();
                        return;
                    }
                }
                WindowYesNo wy = new WindowYesNo();
                wy.MyQuestion = "Do you want to delete this employee ? ";
                wy.ShowDialog();
                // Only the exact answer "Yes" goes ahead; any other result cancels without
                // changes.
                if (wy.DialogResult != "Yes")
                {
                    return;
                }

                SqlConnection con = new SqlConnection(connectionString);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // A soft delete: the row stays, Active becomes false and InactiveDate is now, so
                // the next list query leaves it out.
                cmd.CommandText = "Update Employee "
                        + " set InactiveDate=@InactiveDate , Active=@Active "
                        + " where ID =  " + Page_EmployeeID.ToString() + ";";

                cmd.Parameters.Add("@InactiveDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@Active", SqlDbType.Bit);
                cmd.Parameters["@InactiveDate"].Value = DateTime.Now;
                cmd.Parameters["@Active"].Value = false;

                cmd.ExecuteNonQuery();

                con.Close();

                // After reloading, only the name, password and cash drawer fields are cleared;
                // Page_EmployeeID -1 stops a second delete or update from hitting the same row.
                getEmployeesListFromDB();
                setListBox();
                txtName.Text = "";
                txtPassword.Text = "";
                txtCashdrawerName.Text = "";
                Page_EmployeeID = -1;
                booNewMode = true;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Employee-btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Goes back to the screen this one was opened from, using FromScreen to decide.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                //Manager Screen
                ManagerR ms = new ManagerR();
                // Above 900 the offset picks the manager menu entry; for example 951 gives
                // MenuSelection 51.
                ms.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, ms);
            }
            else
            {
                GlobalModules.JumpToWindow<SetupMain>(this);
            }
        }

        /// <summary>
        /// Locks the non-owner roles so the only owner cannot be changed to another level;
        /// rbtnOwner itself stays enabled.
        /// </summary>
        private void disableRadioButtons()
        {
            rbtnGeneralManager.IsEnabled = false;
            rbtnManager.IsEnabled = false;
            rbtnCashier.IsEnabled = false;
        }

        /// <summary>
        /// Unlocks the three non-owner role buttons; rbtnOwner is not touched.
        /// </summary>
        private void enableRadioButtons()
        {
            rbtnGeneralManager.IsEnabled = true;
            rbtnManager.IsEnabled = true;
            rbtnCashier.IsEnabled = true;
        }

        #endregion

        #region controls
        
        /// <summary>
        /// Fills the form from the picked employee and switches Save to update mode. The list box
        /// index is used directly as the index into employees, which holds because both are built
        /// in the same order.
        /// </summary>
        private void lbEmployees_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, as from the New button or a reload, gives -1 and leaves the
            // form and mode as they are.
            if (this.lbEmployees.SelectedIndex < 0)
            {
                return;
            }
            booNewMode = false;
            lblSave.Content = "Update";
            if (this.lbEmployees.SelectedIndex >= 0)
            {
                Employee emp = employees[this.lbEmployees.SelectedIndex];
                txtName.Text = emp.Name;
                txtPassword.Text = emp.Password;

                txtAddress.Text = emp.Address;
                txtCity.Text = emp.City;
                txtState.Text = emp.State;
                txtZipcode.Text = emp.Zipcode;
                // Phones longer than six characters are shown in 3-3-rest groups, for example
                // 5551234567 becomes 555-123-4567; shorter ones are shown unchanged.
                if(emp.Phone.Length > 6)
                {
                    txtPhoneNo.Text = emp.Phone.Substring(0, 3) + "-" + emp.Phone.Substring(3, 3) + "-" + emp.Phone.Substring(6);
                }
                else
                {
                    txtPhoneNo.Text = emp.Phone;
                }
                
                txtDriverNo.Text = emp.StrCom2;
                txtID.Text = emp.StrCom3;
                cboMonth.Text = emp.Birthday.Month.ToString();
                cboDay.Text = emp.Birthday.Day.ToString();
                txtYear.Text = emp.Birthday.Year.ToString();
                // The invariant culture always uses a dot as decimal sign, for example 12.5 shows
                // as 12.50.
                txtHourlyWage.Text = emp.HourlyWage.ToString("0.00", CultureInfo.InvariantCulture);
                txtMemo.Text = emp.Memo;

                txtCashdrawerName.Text = emp.CashdrawerName;
                
                // Stores the ID and level so Update, Delete and the default-employee checkbox act
                // on this employee.
                Page_EmployeeID = emp.ID;
                Page_EmployeeLevel = emp.EmpLevel;

                // If this is the only level 0 employee, the other role buttons are locked so the
                // last owner cannot be demoted here.
                int OwnerCount = employees.FindAll(x => x.EmpLevel == 0).Count();
                switch (emp.EmpLevel)
                {
                    // Levels outside 0 to 3 match no case, so the role buttons keep their previous
                    // state.
                    case 0: rbtnOwner.IsChecked = true;
                        if (OwnerCount == 1)
                        {
                            disableRadioButtons();
                        }
                        else
                        {
                            enableRadioButtons();
                        }
                        break;
                    case 1: rbtnGeneralManager.IsChecked = true;
                        enableRadioButtons();
                        break;
                    case 2: rbtnManager.IsChecked = true;
                        enableRadioButtons();
                        break;
                    case 3: rbtnCashier.IsChecked = true;
                        enableRadioButtons();
                        break;
                }

                // The checkbox shows whether this employee is the default as currently held on
                // screen, which may not be saved yet.
                if(emp.ID == DefaultEmpID)
                {
                    cbDefaultEmp.IsChecked = true;
                }
                else
                {
                    cbDefaultEmp.IsChecked = false;
                }

                // Reads flags 0 to 8 of the authority string into the checkboxes, in the same
                // order getAuthorityCodes writes them; a string shorter than nine characters would
                // throw here.
                if(emp.Authority.Substring(0,1) == "1")
                {
                    cbEditInv.IsChecked = true;
                }
                else
                {
                    cbEditInv.IsChecked = false;
                }
                if (emp.Authority.Substring(1, 1) == "1")
                {
                    cbVoidInv.IsChecked = true;
                }
                else
                {
                    cbVoidInv.IsChecked = false;
                }
                if (emp.Authority.Substring(2, 1) == "1")
                {
                    cbDailySummary.IsChecked = true;
                }
                else
                {
                    cbDailySummary.IsChecked = false;
                }
                if (emp.Authority.Substring(3, 1) == "1")
                {
                    cbIncomeSummary.IsChecked = true;
                }
                else
                {
                    cbIncomeSummary.IsChecked = false;
                }
                if (emp.Authority.Substring(4, 1) == "1")
                {
                    cbManagerScr.IsChecked = true;
                }
                else
                {
                    cbManagerScr.IsChecked = false;
                }
                if (emp.Authority.Substring(5, 1) == "1")
                {
                    cbUnPickup.IsChecked = true;
                }
                else
                {
                    cbUnPickup.IsChecked = false;
                }
                if (emp.Authority.Substring(6, 1) == "1")
                {
                    cbPriviledge.IsChecked = true;
                }
                else
                {
                    cbPriviledge.IsChecked = false;
                }
                if (emp.Authority.Substring(7, 1) == "1")
                {
                    cbWeekMonthYearly.IsChecked = true;
                }
                else
                {
                    cbWeekMonthYearly.IsChecked = false;
                }

                if (emp.Authority.Substring(8, 1) == "1")
                {
                    cbReport.IsChecked = true;
                }
                else
                {
                    cbReport.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Controls which tabs the signed-in user may open, using their level and authority codes.
        /// </summary>
        private void tbEmployee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Users above level 2, such as cashiers at level 3, are always sent back to the first
            // tab.
            if (SettingInfo.EmpLevel > 2)
            {
                tbEmployee.SelectedIndex = 0;
            }
            // The Others tab stays open for level 0 users or when flag 6 of the user's authority
            // codes is "1"; otherwise it is deselected.
            if (tiOthers.IsSelected == true)
            {
                if (SettingInfo.EmpLevel == 0)
                {
                    tiOthers.IsSelected = true;
                }
                else
                {
                    // Flag 6 is the same position that cbPriviledge controls in getAuthorityCodes.
                    if (SettingInfo.EmployeeAuthCodes.Substring(6, 1) == "1")
                    {
                        tiOthers.IsSelected = true;
                    }
                    else
                    {
                        tiOthers.IsSelected = false;
                    }
                }
            }
            else if(tiGeneral.IsSelected == true)
            {
                // Leaving the General tab selected moves keyboard focus to the Return button.
                btnReturn.Focus();
            }
        }

        /// <summary>
        /// Only changes DefaultEmpID in memory; it is written to the database on the next Save.
        /// </summary>
        private void cbDefaultEmp_Click(object sender, RoutedEventArgs e)
        {
            if(cbDefaultEmp.IsChecked == true)
            {
                // In add mode Page_EmployeeID is -1, so checking the box there still leaves no
                // default.
                this.DefaultEmpID = Page_EmployeeID;
            }
            else
            {
                this.DefaultEmpID = -1;
            }
        }
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Maps a text box name to its caption; unknown names give an empty string.
        /// </summary>
        private string getLabel(string parTextBoxName)
        {
            string strmyLabel = "";

            try
            {
                // The Zipcode entry reuses the "State(XXXXX)" caption text as written.
                switch (parTextBoxName)
                {
                    case "txtName":
                        strmyLabel = "Employee Name";
                        break;
                    case "txtPassword":
                        strmyLabel = "Password";
                        break;
                    case "txtAddress":
                        strmyLabel = "Address";
                        break;
                    case "txtCity":
                        strmyLabel = "City";
                        break;
                    case "txtPhoneNo":
                        strmyLabel = "Phone No.";
                        break;
                    case "txtState":
                        strmyLabel = "State(XX)";
                        break;
                    case "txtZipcode":
                        strmyLabel = "State(XXXXX)";
                        break;
                    case "txtID":
                        strmyLabel = "ID No.";
                        break;
                    case "txtDriverNo":
                        strmyLabel = "Driver Lic. No.";
                        break;
                    case "txtYear":
                        strmyLabel = "Year(XXXX)";
                        break;
                    default:
                        strmyLabel = "";
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return strmyLabel;
        }
        /// <summary>
        /// Looks up the caption of the clicked text box with getLabel; nothing else is done with
        /// the result.
        /// </summary>
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // When the business name contains a certain name, checked in upper case, the
                // lookup is skipped.
                if(MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("BRIGHTSTAR LAUNDRY"))
                    return;  

                // The cast assumes the handler is attached only to TextBox controls; any other
                // sender throws, which the catch shows as a message.
                string strmyName = ((TextBox)sender).Name;
                string strmyLabel = ((TextBox)sender).Text;
                strmyLabel = getLabel(strmyName);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
