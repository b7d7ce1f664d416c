/*
 * Gates navigation behind an employee password typed on an on-screen keypad or a keyboard.
 * checkPassword looks up an active Employee row with a matching password. On a match,
 * findEmployeeInDB copies that row's ID, authority codes, level and cash drawer into the shared
 * SettingInfo, then checkAlreadyLogin records a clock-in in TimecardHistory unless the employee's
 * newest active entry shows them already clocked in. After a successful lookup, FromScreen picks
 * the screen to open, and Cancel uses the same value to pick where to go back to.
 * Options.CheckPWDEnter decides whether the password is checked on every key or only on Enter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MainModule.Common;
using MainModule.Royal.More;

namespace MainModule.Drop
{
    /// <summary>
    /// Login.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Login : UserControl
    {
        /// <summary>
        /// Screen code passed to the int constructor; only bE_Click reads it, while the password
        /// and cancel paths branch on FromScreen instead.
        /// </summary>
        int Page_ScreenPara = 0;
        string connectionString = "";
        /// <summary>
        /// Set by the caller after construction; checkPassword and btnCancel_Click branch on it,
        /// e.g. 23 opens PickupSearch on success and MainR on cancel, and an unlisted value falls
        /// back to DropMain or MainScreen.
        /// </summary>
        public int FromScreen {get; set;}
        
        /// <summary>
        /// Leaves Page_ScreenPara at 0, so bE_Click does nothing, and builds no connection string.
        /// </summary>
        public Login()
        {
            InitializeComponent();
        }
        public Login( int intPara)
        {
            InitializeComponent();

            txtPassword.Password = "";

            Page_ScreenPara = intPara;
            setDBConnetionInfoString();
            // UserControl_Loaded sets the same text again and adjusts the margin when the name
            // spans lines.
            lblBusinessName.Text = BusinessInfo.BusinessName;
        }            
        /// <summary>
        /// Appends to connectionString rather than assigning, so it relies on the empty initial
        /// value and on being called once, as the int constructor does. The result has the form
        /// Password=...;User Id=...;Initial Catalog=TalneNo;Data Source=host,port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }
        private void bE_Click(object sender, RoutedEventArgs e)
        {
            // Page_ScreenPara 1, 21 and 51 each open a new screen; 0 from the parameterless
            // constructor and any other value leave the user on this one.
            switch (Page_ScreenPara)
            {
                case 1:
                    DropMain DM = new DropMain();
                    GlobalModules.JumpToWindow(this, DM);
                    break;
                case 21:
                    MainModule.Royal.Drop.DropSearch DS = new Royal.Drop.DropSearch();
                    GlobalModules.JumpToWindow(this, DS);
                    break;
                case 51:
                    MainModule.Royal.More.ExpenseRegister ER = new Royal.More.ExpenseRegister();
                    ER.FromScreen = 1;
                    GlobalModules.JumpToWindow(this, ER);
                    break;
                default : break;
            }
        }
        private void Keypad_Clicked(object sender, RoutedEventArgs e)
        {
            // Every keypad button shares this handler, so the button caption identifies the key;
            // the cast assumes the sender is a Button.
            var buttonNo = (sender as Button).Content.ToString();

            switch (buttonNo)
            {
                // Only single digits are appended; any other caption falls through and just
                // reselects and refocuses the box.
                case "1": case "2": case "3" : case "4" : case"5":
                case "6" : case "7" : case "8" : case "9" : case "0":

                    txtPassword.Password = txtPassword.Password + buttonNo;
                    break ;
                default : break;
            }
            txtPassword.SelectAll();
            txtPassword.Focus();
            // In mode 0 the password is checked after every press, so typing 1, 2, 3 tests "1",
            // then "12", then "123", and the first entry that matches an active employee logs in.
            if (Options.CheckPWDEnter == 0 )
            {
                checkPassword();
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPassword.Password = "";
            txtPassword.Focus();
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            checkPassword();
        }
        /// <summary>
        /// Navigates only on a match. On a miss in mode 1 the user is told and the box is cleared;
        /// in mode 0 nothing happens, so further digits extend the current entry.
        /// </summary>
        private void checkPassword()
        {          
            bool boFind = findEmployeeInDB();
            if (boFind == true )
            {
                if (FromScreen == 1)
                {
                    GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
                }
                else if (FromScreen == 21)
                {
                    MainModule.Royal.Drop.DropSearch DS = new Royal.Drop.DropSearch();
                    GlobalModules.JumpToWindow(this, DS);
                }
                else if (FromScreen == 22)
                {
                    // Sets the shared wash-and-fold flag before opening DropSearch; the FromScreen
                    // 21 branch opens the same screen without touching it.
                    MainModule.Common.Options.boWashAndFold = true;
                    GlobalModules.JumpToWindow<MainModule.Royal.Drop.DropSearch>(this);
                }
                else if (FromScreen == 23)
                {
                    MainModule.Royal.Pickup.PickupSearch PS = new Royal.Pickup.PickupSearch();
                    GlobalModules.JumpToWindow(this, PS);
                }
                else if (FromScreen == 24)
                {
                    MainModule.Royal.SaleItemsFolder.SaleItemsMain SM = new Royal.SaleItemsFolder.SaleItemsMain();
                    GlobalModules.JumpToWindow(this, SM);
                }
                else if (FromScreen == 26)
                {
                    MainModule.Royal.More.SearchCustomer SC = new Royal.More.SearchCustomer();
                    SC.FromScreen = 99;
                    GlobalModules.JumpToWindow(this, SC);
                }
                else if (FromScreen == 51)
                {
                    MainModule.Royal.More.ExpenseRegister ER = new Royal.More.ExpenseRegister();
                    ER.FromScreen = 1;
                    GlobalModules.JumpToWindow(this, ER);
                }
                else if (FromScreen == 52)
                {
                    MainModule.View.TagAssign TA = new View.TagAssign();
                    TA.FromScreen = 1;
                    GlobalModules.JumpToWindow(this, TA );
                   
                }
                else if (FromScreen == 53 )
                {
                    // EmpLevel was just loaded for the matched employee; a level above 1 stays on
                    // this screen with no message and keeps the typed password.
                    if ( SettingInfo.EmpLevel <= 1 )
                    {
                        MainModule.Royal.More.CustomerCredit cm = new Royal.More.CustomerCredit();
                        cm.FromScreen = 1;
                        GlobalModules.JumpToWindow(this, cm);
                    }
                }
                else
                {

                    DropMain DM = new DropMain();
                    GlobalModules.JumpToWindow(this, DM);
                }

            }
            else if ( Options.CheckPWDEnter == 1 )
            {
                Common.dlgOK dOK = new Common.dlgOK();
                dOK.StrInformation = "Please enter password again!";
                dOK.ShowDialog();

                txtPassword.Password = "";
            }
        }
       
        /// <summary>
        /// Returns true when at least one active employee has the typed password; if several match,
        /// only the first row's values go into SettingInfo. Errors are written to the log file and
        /// shown in a message box. The clock-in check runs only after a match.
        /// </summary>
        private bool findEmployeeInDB()
        {
            bool boFind = false;
            try
            {
                SqlConnection DBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
 
                string strSQL = "Select * From Employee where ( password = @Password ) and ( Active = 'True' ) ;";

                SqlCommand DBCommand = new SqlCommand(strSQL, DBConnection);
                DBCommand.CommandType = CommandType.Text;
                // The password is passed as a parameter, so its text is never spliced into the
                // SQL.
                DBCommand.Parameters.AddWithValue("@Password", txtPassword.Password);

                SqlDataAdapter DataAdapter = new SqlDataAdapter(DBCommand);
                DataSet DS = new DataSet("Emp");
                // Fill opens and closes the connection itself when it is closed, which is why no
                // Open call precedes it.
                DataAdapter.Fill(DS);
                int iCount = DS.Tables[0].Rows.Count;
                
                if (iCount > 0)
                {
                    boFind = true;
                    SettingInfo.EmployeeID = Convert.ToInt32(DS.Tables[0].Rows[0]["ID"]);
                    SettingInfo.EmployeeAuthCodes = Convert.ToString(DS.Tables[0].Rows[0]["Authority"]);
                    SettingInfo.EmpLevel = Convert.ToInt16(DS.Tables[0].Rows[0]["EmpLevel"]);
                    SettingInfo.EmployeeCashdrawer = Convert.ToString(DS.Tables[0].Rows[0]["StrCom1"]);
                }
                DBConnection.Close();               
                if (boFind)
                {
                   checkAlreadyLogin();                   
                }
            }
            catch (Exception ex)
            {

                GlobalModules.writeMessageToFile("Login-findEmployeeInDB() : " + ex.Message.ToString());
                MessageBox.Show("Login-findEmployeeInDB() : " + ex.Message.ToString());
            }
            return boFind;
         }
        /// <summary>
        /// Clocks the employee in when no active time card row exists for them, or when their
        /// newest row has InOrOut 2; e.g. a newest row with 1 means already clocked in, and nothing
        /// is written.
        /// </summary>
        private void checkAlreadyLogin()
        {
            try            {

                SqlConnection DBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                int levelID = SettingInfo.EmpLevel;

                string strSQL = " select * from timecardhistory where Active = 'true' "
                         + " and userid = @UserID "
                         + " order by clockDate DESC ";
               
                SqlCommand DBCommand = new SqlCommand(strSQL, DBConnection);
                DBCommand.CommandType = CommandType.Text;                
                DBCommand.Parameters.Add("@UserID", SqlDbType.Int).Value = SettingInfo.EmployeeID;

                SqlDataAdapter DataAdapter = new SqlDataAdapter(DBCommand);
                DataSet DS = new DataSet("TimeCard");
                DataAdapter.Fill(DS);
                int iCount = DS.Tables[0].Rows.Count;

                if (iCount > 0)
                {
                    // Rows are ordered by clockDate descending, so row 0 is the employee's latest
                    // entry.
                    if (DS.Tables[0].Rows[0]["InOrOut"].ToString() == "2" ) //if clocked out.
                    {
                      doAutomaticLogin();
                    }
                }
                else
                {
                    doAutomaticLogin();
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {

                GlobalModules.writeMessageToFile("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
                MessageBox.Show("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Inserts an active TimecardHistory row for SettingInfo.EmployeeID with InOrOut 1 and the
        /// current local time. Unlike the adapter reads, ExecuteNonQuery needs the explicit Open.
        /// </summary>
        private void doAutomaticLogin()
        {
            try
            {
                SqlConnection DBConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                DBConnection.Open();

                SqlCommand DBCommand = DBConnection.CreateCommand();
                DBCommand.CommandText = "insert into TimecardHistory " +
                    " ( UserID, ClockDate , InOrOut, Active )  values ( @UserID, @ClockDate , @InOrOut,  @Active)";

                DBCommand.Parameters.Add("@UserID", SqlDbType.Int);
                DBCommand.Parameters.Add("@ClockDate", SqlDbType.DateTime);
                DBCommand.Parameters.Add("@InOrOut", SqlDbType.SmallInt);                
                DBCommand.Parameters.Add("@Active", SqlDbType.Bit);

                DBCommand.Parameters["@UserID"].Value = SettingInfo.EmployeeID;
                DBCommand.Parameters["@ClockDate"].Value = DateTime.Now;
                DBCommand.Parameters["@InOrOut"].Value = 1;
                DBCommand.Parameters["@Active"].Value = true;
               
                DBCommand.ExecuteNonQuery();
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" btnIn_Click() - " + ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the checkPassword branches: 1 returns to MoreRoyal; 21, 22, 23, 24 and 26
            // return to MainR; 51 to 53 open a new MoreRoyal; any other value goes to MainScreen.
            if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
            else if (FromScreen == 21 || FromScreen == 22 || FromScreen == 23
                || FromScreen == 24 || FromScreen == 26)
            {
                GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);                
            }
            else if ( FromScreen == 51 )
            {
                MainModule.Royal.More.MoreRoyal MR = new Royal.More.MoreRoyal();
                GlobalModules.JumpToWindow(this, MR);
            }
            else if ( FromScreen == 52 )
            {
                MainModule.Royal.More.MoreRoyal MR = new Royal.More.MoreRoyal();
                GlobalModules.JumpToWindow(this, MR);
            }
            else if ( FromScreen == 53 )
            {
                MainModule.Royal.More.MoreRoyal MR = new Royal.More.MoreRoyal();
                GlobalModules.JumpToWindow(this, MR);
            }
            else
            {

                GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
            }

        }

        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // Mode 0 checks on every key release, including keys that leave the text unchanged;
            // other modes wait for Enter. Keypad clicks trigger their own check in Keypad_Clicked.
            if (Options.CheckPWDEnter == 0)
            {
                checkPassword();
            }
            else
            {
                if (e.Key == Key.Return)
                {
                    checkPassword();                    
                }
            }           
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtPassword.Focus();           

            // Both branches set the same text; a name containing a line break also gets a top
            // margin of 0, keeping the other three sides.
            if (BusinessInfo.BusinessName.Contains('\n') == false)
            {//No New Line
                lblBusinessName.Text = BusinessInfo.BusinessName;
            }
            else
            {
                lblBusinessName.Margin = new Thickness(lblBusinessName.Margin.Left, 0, lblBusinessName.Margin.Right, lblBusinessName.Margin.Bottom);
                lblBusinessName.Text = BusinessInfo.BusinessName;
            }
           
        }
    }
}
