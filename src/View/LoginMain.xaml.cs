/*
 * Runs the login screen's startup work and its password keypad. The constructor loads settings
 * through GlobalModules and makes sure the local SQL Express service is running. It then builds a
 * TalneNo connection string into the connectionString field. Before anyone can log in, it walks
 * the database schema and creates any missing tables, columns, indexes and stored procedures. Most
 * schema steps first read a table's columns, indexes or table list and issue ALTER or CREATE only
 * when a marker is absent, so later startups skip that work; the three stored procedures are
 * re-altered every time. After loading, a Version 1 setup may jump straight to MainR; otherwise a
 * password is matched against active Employee rows, whose ID, authority codes and level go into
 * SettingInfo before navigating to MainScreen or MainR.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using MainModule.Setup;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Screen = System.Windows.Forms.Screen;
using UserControl = System.Windows.Controls.UserControl;

namespace MainModule.View
{
    public partial class LoginMain : UserControl
    {
        /// <summary>
        /// Screen selector read by bE_Click. The constructor sets it to 1, and only the value 1
        /// leads anywhere (MainScreen); 2 to 5 are accepted and do nothing.
        /// </summary>
        private int Page_ScreenPara;
        /// <summary>
        /// Built by setDBConnetionInfoString, which appends to the current value, so it stays empty
        /// until that call. checkMandatoryDBTables, checkIndexDBTables,
        /// updateEmployeePrivilegeCodes, checkCouponCountTable, createCouponCountTB,
        /// insertDiscountOptions and both employee lookups all connect with it and must run after
        /// it is built.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Does all startup work synchronously before the control is shown, and the order matters.
        /// Connection info is loaded first. The local string is built before any method that uses
        /// it. Tables and columns are brought up to date before employee rows are rewritten and
        /// before stored procedures that read zSetting and AccountInvoice are created. The default
        /// employee is looked up last.
        /// </summary>
        public LoginMain()
        {
            this.InitializeComponent();
            // Must come first: insertSettingValues and every method that connects through
            // DBConnectionInfo.dbConnectionString rely on the values loaded here.
            MainModule.Common.GlobalModules.getDBConntionInfo();
            // Runs before the first query, so a stopped local SQL Express service gets a start
            // request before the insert on the next line tries to connect.
            this.checkSqlServerRunning();
            // Adds a zSetting row with ID and OrderNo 163 in the Options group.
            // insertSettingValues swallows every exception, so on later startups, when the insert
            // fails, nothing is shown and startup continues.
            this.insertSettingValues("163", "163", "Options", "Check Racking", "0", "Log racking");
            MainModule.Common.GlobalModules.getSettingValues();
            MainModule.Common.GlobalModules.getDiscountInfo();
            MainModule.Common.GlobalModules.getMemoInfo();
            MainModule.Common.GlobalModules.getLocalSettingValues();
            MainModule.Common.GlobalModules.recordProgramStartTime();
            // Startup begins with an empty password, because Keypad_Clicked appends digits to
            // whatever is already in the box.
            this.txtPassword.Password = "";
            // Selects the MainScreen path that bE_Click takes.
            this.Page_ScreenPara = 1;
            // Builds connectionString once. Calling it again would append a second copy of every
            // key to the same string.
            this.setDBConnetionInfoString();
            // Table creation runs before the column checks; checkMandatoryDBTables then creates
            // CouponCount itself, between its own column steps.
            this.checkTableExists();
            this.checkMandatoryDBTables();
            this.checkIndexDBTables();
            // Runs after checkMandatoryDBTables has added the Employee columns, and rewrites short
            // or incomplete Authority codes before anyone can log in with them.
            this.updateEmployeePrivilegeCodes();
            // A business name with a line break shows on two lines. Only that case changes the
            // label's layout; the text is set the same way in both branches.
            if (!MainModule.Common.BusinessInfo.BusinessName.Contains<char>('\n'))
            {
                this.lblBusinessName.Text = MainModule.Common.BusinessInfo.BusinessName;
            }
            else
            {
                // Keeps the left, right and bottom margins and zeroes only the top margin, so a
                // two-line name has room above the label's normal position.
                this.lblBusinessName.Margin = new Thickness(this.lblBusinessName.Margin.Left, 0.0,
                    this.lblBusinessName.Margin.Right, this.lblBusinessName.Margin.Bottom);
                this.lblBusinessName.Text = MainModule.Common.BusinessInfo.BusinessName;
            }

            // Runs after the schema checks. Of the three procedures, zSettingInvoiceNo and
            // zSettingShirtNo update zSetting, and GetAccountBalance reads AccountInvoice.
            this.createSP();
            // When default-employee mode is on, EmployeeID is set here. UserControl_Loaded later
            // checks for -1 to decide whether Options.DefaultEmp is still needed.
            if (MainModule.Common.Options.UseDefaultEmp == 1)
            {
                Employee defaultEmployee = new Employee();
                MainModule.Common.SettingInfo.EmployeeID = defaultEmployee.getDefaultEmployee();
            }
        }

        /// <summary>
        /// Runs once the control is in the visual tree. It may open the customer display, and for
        /// Version 1 it may skip the password entirely; otherwise it leaves focus in the password
        /// box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Opens the second-screen form before any navigation below, so the form also appears
            // when the login screen is skipped.
            this.secondDisplay();
            if (MainModule.Common.Options.Version == 1)
            {
                // EmployeeID still -1 means no employee was chosen, not even by the
                // default-employee lookup in the constructor. Options.DefaultEmp is then used, its
                // authority and level are loaded, and the password step is skipped.
                if (MainModule.Common.SettingInfo.EmployeeID == -1)
                {
                    // Convert.ToInt32 throws on a DefaultEmp that is not numeric text. The
                    // exception is not caught in this handler.
                    MainModule.Common.SettingInfo.EmployeeID = Convert.ToInt32(MainModule.Common.Options.DefaultEmp);
                    // Fills in SettingInfo.EmployeeAuthCodes and EmpLevel for that ID. If no row
                    // matches, both keep their earlier values, and the jump to MainR still
                    // happens.
                    this.findEmployeeInDBwithID(MainModule.Common.Options.DefaultEmp);
                    MainR mainR = new MainR();
                    MainModule.Common.GlobalModules.JumpToWindow(this, mainR);
                }
                else if (!MainModule.Common.SettingInfo.checkPassword)
                {
                    // An employee is already set and the checkPassword setting is off, so MainR
                    // opens with the current SettingInfo values and without a password.
                    MainR mainR = new MainR();
                    MainModule.Common.GlobalModules.JumpToWindow(this, mainR);
                }
            }

            // Also runs after the jumps above, because JumpToWindow does not end this handler.
            this.txtPassword.Focus();
        }

        /// <summary>
        /// Opens frmSecondScreen maximized on the second monitor. It does this only once per
        /// process, and only when the option is 1 and more than one screen is attached.
        /// </summary>
        private void secondDisplay()
        {
            try
            {
                Screen[] allScreens = Screen.AllScreens;
                // Three guards: the SecondDisplay option must be 1, Screen.AllScreens must list at
                // least two monitors, and no form named frmSecondScreen may be open already. The
                // last guard stops repeated logins from stacking copies.
                if (MainModule.Common.Options.SecondDisplay != 1 || allScreens.Count<Screen>() <= 1 || (frmSecondScreen) System.Windows.Forms.Application.OpenForms["frmSecondScreen"] != null)
                    return;
                frmSecondScreen secondScreen = new frmSecondScreen();
                secondScreen.Show();
                // Screen.AllScreens[1] is the second monitor in the enumeration order, which need
                // not be the one to the right. The form is moved to that monitor's working area
                // after Show, then maximized so it fills that monitor.
                secondScreen.Location = Screen.AllScreens[1].WorkingArea.Location;
                secondScreen.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
            catch (Exception ex)
            {
                // Any failure, such as the form's constructor throwing, is shown and login
                // continues without the second screen.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns true when a stored procedure with this name exists in the database behind
        /// DBConnectionInfo.dbConnectionString. Each call opens and disposes its own connection.
        /// </summary>
        private bool existStoredProcedure(string spName)
        {
            bool exists = false;
            try
            {
                // sysobjects with type 'P' lists stored procedures. The name is matched exactly
                // through a parameter, so the name is never spliced into the SQL.
                string cmdText = "select * from sysobjects where type='P' and name= @name";
                using (SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString))
                {
                    sqlConnection.Open();
                    using (SqlCommand command = new SqlCommand(cmdText, sqlConnection))
                    {
                        // A null name is sent as an empty string, which matches no procedure and
                        // gives false.
                        command.Parameters.AddWithValue("@name", spName ?? "");
                        using (SqlDataReader sqlDataReader = command.ExecuteReader())
                        {
                            // The first row is enough; the loop stops there instead of reading any
                            // further rows.
                            while (sqlDataReader.Read())
                            {
                                exists = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A query or connection failure is reported as "not found", so createSP then tries
                // CREATE. If the procedure does exist, that CREATE fails and createSP's catch
                // shows the error.
                exists = false;
                System.Windows.MessageBox.Show(ex.Message);
            }

            return exists;
        }

        /// <summary>
        /// For each of three procedures, issues CREATE when the procedure is missing and ALTER when
        /// it is present. Every startup therefore reinstalls the bodies written here. One exception
        /// stops the remaining procedures, because all three share a single try.
        /// </summary>
        private void createSP()
        {
            try
            {
                // zSettingInvoiceNo adds 1 to the 'Invoice No' row of zSetting, returns the new
                // value as a result set through OUTPUT, and also reads it back into @Value. The
                // varchar Value has to convert to a number for the addition: a stored "4520"
                // becomes 4521.
                string invoiceNoProc =
                    "CREATE PROC [dbo].[zSettingInvoiceNo]\r\n@Value Varchar(50) Output\r\nAS\r\nBEGIN\r\n\tUpdate zSetting Set Value = Value + 1\r\n\tOutput Inserted.Value \r\n\tWHERE Description = 'Invoice No';\r\n\tSELECT @Value=Value From zSetting WHERE Description = 'Invoice No';\r\nEND";
                // The same counter logic as zSettingInvoiceNo, applied to the 'Shirt No' row of
                // zSetting.
                string shirtNoProc =
                    "CREATE PROC [dbo].[zSettingShirtNo]\r\n@Value Varchar(50) Output\r\nAS\r\nBEGIN\r\n\tUpdate zSetting Set Value = Value + 1\r\n\tOutput Inserted.Value \r\n\tWHERE Description = 'Shirt No';\r\n\tSELECT @Value=Value From zSetting WHERE Description = 'Shirt No';\r\nEND";
                // Sums Balance over the customer's active AccountInvoice rows whose CreateDate is
                // not after the current server time. With no such rows, SUM yields NULL in
                // AmountDue rather than 0.
                string accountBalanceProc =
                    "CREATE PROC [dbo].[GetAccountBalance]\r\n@CustomerID Int\r\nAS\r\nBEGIN\r\n\tSelect SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID\r\n    And CreateDate <= GETDATE()\r\nEND";
                // Holds one connection for the DDL. existStoredProcedure opens its own separate
                // connections for each check.
                SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                sqlConnection.Open();
                // CREATE is used only when the procedure is missing; running CREATE for an
                // existing procedure would fail.
                if (!this.existStoredProcedure("zSettingInvoiceNo"))
                {
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = invoiceNoProc;
                    sqlCommand.ExecuteNonQuery();
                }
                else
                {
                    // Turns the script into ALTER PROC. Replace swaps every "CREATE", but each
                    // script has only the leading one.
                    invoiceNoProc = invoiceNoProc.Replace("CREATE", "ALTER");
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = invoiceNoProc;
                    sqlCommand.ExecuteNonQuery();
                }

                if (!this.existStoredProcedure("zSettingShirtNo"))
                {
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = shirtNoProc;
                    sqlCommand.ExecuteNonQuery();
                }
                else
                {
                    shirtNoProc = shirtNoProc.Replace("CREATE", "ALTER");
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = shirtNoProc;
                    sqlCommand.ExecuteNonQuery();
                }

                if (!this.existStoredProcedure("GetAccountBalance"))
                {
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = accountBalanceProc;
                    sqlCommand.ExecuteNonQuery();
                }
                else
                {
                    // string.Replace is case-sensitive, so the column name CreateDate inside
                    // GetAccountBalance is left alone and only the CREATE keyword becomes ALTER.
                    accountBalanceProc = accountBalanceProc.Replace("CREATE", "ALTER");
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    sqlCommand.CommandText = accountBalanceProc;
                    sqlCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown and startup continues; procedures not yet reached in this
                // call stay as they were.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Asks for the local SQL Express service to be started when it exists and is stopped. When
        /// no service has that name, the server is assumed to be elsewhere and nothing happens.
        /// </summary>
        private void checkSqlServerRunning()
        {
            // The service name of a SQL Server instance named SQLEXPRESS on this machine.
            string myServiceName = "MSSQL$SQLEXPRESS";
            // Lists all services and returns early when none matches. This avoids constructing a
            // ServiceController for a service that does not exist.
            if (!ServiceController.GetServices().Any<ServiceController>(s =>
                s.ServiceName == myServiceName))
                return;
            ServiceController serviceController = new ServiceController(myServiceName);
            try
            {
                serviceController.Status.ToString();
            }
            catch (Exception)
            {
            }

            // Only a fully Stopped state triggers the start. Running, StartPending and paused
            // states all return here.
            if (!serviceController.Status.Equals(ServiceControllerStatus.Stopped))
                return;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // UseShellExecute with the "runas" verb asks Windows to run the batch elevated,
                // which can raise a consent prompt. Process.Start returns without waiting for the
                // batch to finish.
                startInfo.UseShellExecute = true;
                // startdb.bat is resolved inside the working directory C:\Global\.
                startInfo.FileName = "startdb.bat";
                startInfo.WorkingDirectory = "C:\\Global\\";
                startInfo.Verb = "runas";
                Process.Start(startInfo);
            }
            catch (Exception)
            {
                // Any exception from Process.Start shows this one message, including a missing
                // file or a declined elevation prompt.
                System.Windows.MessageBox.Show("Startdb Batch Not Exists");
            }
        }

        /// <summary>
        /// Appends password, user id, a fixed catalog and the data source to connectionString.
        /// Because it appends, it must run only once on an empty field.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            this.connectionString = this.connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password +
                                    ";";
            this.connectionString = this.connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID +
                                    ";";
            // The catalog is always TalneNo here, whatever database
            // DBConnectionInfo.dbConnectionString names. Methods using connectionString therefore
            // always work on TalneNo.
            this.connectionString += "Initial Catalog=TalneNo;";
            // Data Source joins address and port with a comma, the SqlClient form for an explicit
            // TCP port. For example, ipAddress "SRV" and portNo 1433 give "Data Source=SRV,1433".
            this.connectionString = this.connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo
                                        .ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Brings existing tables up to the column layout the program expects. Most steps fill a
        /// DataTable from a small SELECT, which creates the table's columns even when no rows come
        /// back. If a marker column is missing, one ALTER batch adds it together with its sibling
        /// columns. One try covers everything, so the first failure skips every later step.
        /// </summary>
        private void checkMandatoryDBTables()
        {
            try
            {
                // First step: InvoiceItem gets EnvCharge. connection1 opened here stays open until
                // the line that closes it near the end of the column steps; several later adapters
                // reuse it.
                DataTable dataTable1 = new DataTable();
                string cmdText1 = "select Top(5) * from InvoiceItem";
                SqlConnection connection1 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand1 = new SqlCommand(cmdText1, connection1);
                connection1.Open();
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter(selectCommand1);
                sqlDataAdapter1.Fill(dataTable1);
                sqlDataAdapter1.Dispose();
                // Columns.Contains checks the column names that Fill took from the result schema.
                // The row count does not matter, so the check also works on an empty table.
                if (!dataTable1.Columns.Contains("EnvCharge"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[InvoiceItem] ADD [EnvCharge] [money]  default 0 NOT NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable2 = new DataTable();
                string cmdText2 = "select Top(5) * from Invoice";
                SqlConnection connection2 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand2 = new SqlCommand(cmdText2, connection2);
                connection2.Open();
                SqlDataAdapter sqlDataAdapter2 = new SqlDataAdapter(selectCommand2);
                sqlDataAdapter2.Fill(dataTable2);
                connection2.Close();
                sqlDataAdapter2.Dispose();
                // IntCom1 stands for the whole group of eight Invoice columns in this batch. When
                // it is absent, IntCom1 to IntCom3 and StrCom1 to StrCom5 are all added. StrCom5
                // starts at varchar(20) and is widened to 50 further down.
                if (!dataTable2.Columns.Contains("IntCom1"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [IntCom1] [int]  default 0 NOT NULL; Alter TABLE [dbo].[Invoice] ADD [IntCom2] [int]  default 0 NOT NULL;Alter TABLE [dbo].[Invoice] ADD [IntCom3] [int]  default 0 NOT NULL;Alter TABLE [dbo].[Invoice] ADD [StrCom1] [varchar](10) default '' NOT NULL;Alter TABLE [dbo].[Invoice] ADD [StrCom2] [varchar](10) default '' NOT NULL;Alter TABLE [dbo].[Invoice] ADD [StrCom3] [varchar](10) default '' NOT NULL;Alter TABLE [dbo].[Invoice] ADD [StrCom4] [varchar](20) default '' NOT NULL;Alter TABLE [dbo].[Invoice] ADD [StrCom5] [varchar](20) default '' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable3 = new DataTable();
                string cmdText3 = "select * from ItemGroup";
                SqlConnection connection3 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand3 = new SqlCommand(cmdText3, connection3);
                connection3.Open();
                SqlDataAdapter sqlDataAdapter3 = new SqlDataAdapter(selectCommand3);
                sqlDataAdapter3.Fill(dataTable3);
                connection3.Close();
                sqlDataAdapter3.Dispose();
                // ItemGroup is read in full, without TOP, to learn its columns before EnvRate is
                // added.
                if (!dataTable3.Columns.Contains("EnvRate"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[ItemGroup] ADD [EnvRate] [real]  default 0 NOT NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable4 = new DataTable();
                string cmdText4 = "select Top(5) * from Invoice";
                SqlConnection connection4 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand4 = new SqlCommand(cmdText4, connection4);
                connection4.Open();
                SqlDataAdapter sqlDataAdapter4 = new SqlDataAdapter(selectCommand4);
                sqlDataAdapter4.Fill(dataTable4);
                connection4.Close();
                sqlDataAdapter4.Dispose();
                // WFPcs marks the pair WFPcs and WFAmt, which are added together in one batch.
                if (!dataTable4.Columns.Contains("WFPcs"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [WFPcs] [int]  default 0 NOT NULL; Alter TABLE [dbo].[Invoice] ADD [WFAmt] [money] default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // CouponCount is created here, in the middle of the column steps, when
                // INFORMATION_SCHEMA does not list it.
                if (!this.checkCouponCountTable())
                    this.createCouponCountTB();
                DataTable dataTable5 = new DataTable();
                string cmdText5 = "select Top(5) * from Invoice";
                SqlConnection connection5 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand5 = new SqlCommand(cmdText5, connection5);
                connection5.Open();
                SqlDataAdapter sqlDataAdapter5 = new SqlDataAdapter(selectCommand5);
                sqlDataAdapter5.Fill(dataTable5);
                connection5.Close();
                sqlDataAdapter5.Dispose();
                // DepositDate and DepositEmp are added as nullable columns. Existing rows get NULL
                // in both.
                if (!dataTable5.Columns.Contains("DepositDate"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [DepositDate] [datetime]  default NUll; Alter TABLE [dbo].[Invoice] ADD [DepositEmp] [int] default NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable6 = new DataTable();
                string cmdText6 = "select Top(5) * from Income";
                SqlConnection connection6 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand6 = new SqlCommand(cmdText6, connection6);
                connection6.Open();
                SqlDataAdapter sqlDataAdapter6 = new SqlDataAdapter(selectCommand6);
                sqlDataAdapter6.Fill(dataTable6);
                connection6.Close();
                sqlDataAdapter6.Dispose();
                // Adds three Income columns: iStrInt1 nullable, and iStrCom1 and iStrCom2 as NOT
                // NULL with empty-string defaults, so existing rows get ''.
                if (!dataTable6.Columns.Contains("iStrInt1"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Income] ADD [iStrInt1] [int] default NULL; Alter TABLE[dbo].[Income] ADD[iStrCom1][varchar](10) default '' NOT NULL; Alter TABLE [dbo].[Income] ADD [iStrCom2] [varchar](20) default '' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable7 = new DataTable();
                string cmdText7 = "select Top(5) * from WashFoldTr";
                SqlConnection connection7 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand7 = new SqlCommand(cmdText7, connection7);
                connection7.Open();
                SqlDataAdapter sqlDataAdapter7 = new SqlDataAdapter(selectCommand7);
                sqlDataAdapter7.Fill(dataTable7);
                connection7.Close();
                sqlDataAdapter7.Dispose();
                // The default -1 fills Emp04 on existing WashFoldTr rows and on new rows that omit
                // it.
                if (!dataTable7.Columns.Contains("Emp04"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[WashFoldTr] ADD [Emp04] [int] default -1 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable8 = new DataTable();
                string cmdText8 = "select * from Discount";
                SqlConnection connection8 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand8 = new SqlCommand(cmdText8, connection8);
                connection8.Open();
                SqlDataAdapter sqlDataAdapter8 = new SqlDataAdapter(selectCommand8);
                sqlDataAdapter8.Fill(dataTable8);
                connection8.Close();
                sqlDataAdapter8.Dispose();
                // MinAmount marks three Discount columns: MinAmount with default 0, plus iStrCom1
                // and iStrCom2.
                if (!dataTable8.Columns.Contains("MinAmount"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Discount] ADD [MinAmount] [money] default 0 Not NULL; Alter TABLE[dbo].[Discount] ADD[iStrCom1][varchar](10) default '' NOT NULL; Alter TABLE [dbo].[Discount] ADD [iStrCom2] [varchar](20) default '' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable9 = new DataTable();
                string cmdText9 = "select Top(1) * from Employee";
                SqlConnection connection9 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand9 = new SqlCommand(cmdText9, connection9);
                connection9.Open();
                SqlDataAdapter employeeAdapter = new SqlDataAdapter(selectCommand9);
                employeeAdapter.Fill(dataTable9);
                employeeAdapter.Dispose();
                // Adds StrCom2 and StrCom3 to Employee at varchar(20). The StrCom1 step below
                // guards these two names with COL_LENGTH, so a database that already passed this
                // step does not get them twice.
                if (!dataTable9.Columns.Contains("StrCom2"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE[dbo].[Employee] ADD[StrCom2][varchar](20) default '' NOT NULL; Alter TABLE[dbo].[Employee] ADD[StrCom3][varchar](20) default '' NOT NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // Runs when zSetting has no 'Invoice No' row. A starting number is derived from
                // the Invoice table, stored in a new row with ID 999, and the user is asked to
                // check it.
                if (!this.checkInvoiceNoRecord())
                {
                    string invoiceNo = this.getInvoiceNo();
                    // Stores getInvoiceNo's result as the counter that zSettingInvoiceNo
                    // increments. For example, a largest InvoiceNo of 4520 stores "4530"; an empty
                    // Invoice table stores "101". If getInvoiceNo failed, "-1" is stored.
                    this.insertSettingValues("999", "999", "Options", "Invoice No", invoiceNo, "");
                    new WindowOK()
                    {
                        StrInformation = "Please check Invoice Number!!!"
                    }.ShowDialog();
                }

                SqlConnection sqlConnection1 = new SqlConnection(this.connectionString);
                sqlConnection1.Open();
                // A SELECT with WHERE 1 = 0 returns no rows but still carries the column schema.
                // GetSchemaTable has one row per column, and Single picks the StrCom5 row to read
                // its ColumnSize. Single throws if StrCom5 is missing; the IntCom1 batch above
                // adds it before this point.
                int invoiceColumnSize = Enumerable.Single<DataRow>(DataTableExtensions.AsEnumerable(new SqlCommand(
                    "SELECT * FROM Invoice WHERE 1 = 0", sqlConnection1).ExecuteReader().GetSchemaTable()),
                    s =>
                        DataRowExtensions.Field<string>(s, "ColumnName") == "StrCom5").Field<int>("ColumnSize");
                sqlConnection1.Close();
                // Widens StrCom5 when its declared size is under 50. For example, the varchar(20)
                // added by the IntCom1 batch becomes varchar(50) NOT NULL; at 50 or more nothing
                // changes.
                if (invoiceColumnSize < 50)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ALTER COLUMN [StrCom5] [VarChar] (50) Not NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlConnection sqlConnection2 = new SqlConnection(this.connectionString);
                sqlConnection2.Open();
                int incomeColumnSize = Enumerable.Single<DataRow>(DataTableExtensions.AsEnumerable(new SqlCommand(
                    "SELECT * FROM Income WHERE 1 = 0", sqlConnection2).ExecuteReader().GetSchemaTable()),
                    s =>
                        DataRowExtensions.Field<string>(s, "ColumnName") == "ExtraInfo").Field<int>("ColumnSize");
                sqlConnection2.Close();
                // ExtraInfo on Income is widened to varchar(50) when its declared size is smaller.
                if (incomeColumnSize < 50)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Income] ALTER COLUMN [ExtraInfo] [VarChar] (50) ; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                int salesItemTableExists = 0;
                SqlConnection sqlConnection3 = new SqlConnection(this.connectionString);
                sqlConnection3.Open();
                try
                {
                    // The CASE returns 1 or 0, so the (int) cast matches the scalar type. If the
                    // query fails, the full exception is shown, the value stays 0, and the
                    // SalesInvoiceItem step below is skipped.
                    salesItemTableExists = (int) new SqlCommand(
                        "select case when exists((select '['+SCHEMA_NAME(schema_id)+'].['+name+']' As name FROM [TalneNo].sys.tables WHERE name = 'SalesInvoiceItem')) then 1 else 0 end",
                        sqlConnection3).ExecuteScalar();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                }

                sqlConnection3.Close();
                // SalesInvoiceItem is optional. Only when it exists does it get a Discount column
                // with default 0.
                if (salesItemTableExists == 1)
                {
                    SqlConnection connection10 = new SqlConnection(this.connectionString);
                    connection10.Open();
                    DataTable dataTable10 = new DataTable();
                    SqlDataAdapter sqlDataAdapter9 =
                        new SqlDataAdapter(new SqlCommand("select * from SalesInvoiceItem", connection10));
                    sqlDataAdapter9.Fill(dataTable10);
                    connection10.Close();
                    sqlDataAdapter9.Dispose();
                    if (!dataTable10.Columns.Contains("Discount"))
                    {
                        using (SqlCommand command = new SqlCommand(
                                   "Alter TABLE [dbo].[SalesInvoiceItem] ADD [Discount] [money] default 0 Not NULL; ",
                                   new SqlConnection(this.connectionString)))
                        {
                            command.Connection.Open();
                            command.ExecuteNonQuery();
                            command.Connection.Close();
                        }
                    }
                }

                DataTable dataTable11 = new DataTable();
                string cmdText10 = "select Top(1) * from Income";
                SqlConnection connection11 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand10 = new SqlCommand(cmdText10, connection11);
                connection11.Open();
                SqlDataAdapter sqlDataAdapter10 = new SqlDataAdapter(selectCommand10);
                sqlDataAdapter10.Fill(dataTable11);
                connection11.Close();
                sqlDataAdapter10.Dispose();
                // StationNo defaults to '01', so existing Income rows read as coming from station
                // 01.
                if (!dataTable11.Columns.Contains("StationNo"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Income] ADD [StationNo] [varchar](5) default '01' NOT NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable12 = new DataTable();
                string cmdText11 = "select Top(1) * from Employee";
                SqlConnection connection12 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand11 = new SqlCommand(cmdText11, connection12);
                connection12.Open();
                SqlDataAdapter sqlDataAdapter11 = new SqlDataAdapter(selectCommand11);
                sqlDataAdapter11.Fill(dataTable12);
                connection12.Close();
                sqlDataAdapter11.Dispose();
                if (!dataTable12.Columns.Contains("StrCom1"))
                {
                    // StrCom1 marks this Employee batch, which adds StrCom1, IntCom1 and IntCom2
                    // unconditionally. StrCom2 and StrCom3 are added only when COL_LENGTH reports
                    // them absent, because the step above may already have created them.
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE[dbo].[Employee] ADD[StrCom1][varchar](20) default '' NOT NULL; IF COL_LENGTH('dbo.Employee','StrCom2') IS NULL Alter TABLE[dbo].[Employee] ADD[StrCom2][varchar](10) default '' NOT NULL; IF COL_LENGTH('dbo.Employee','StrCom3') IS NULL Alter TABLE[dbo].[Employee] ADD[StrCom3][varchar](10) default '' NOT NULL; Alter TABLE[dbo].[Employee] ADD [IntCom1] [int] default 0 NOT NULL;Alter TABLE[dbo].[Employee] ADD [IntCom2] [int] default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable13 = new DataTable();
                string cmdText12 = "select Top(1) * from Invoice";
                SqlConnection connection13 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand12 = new SqlCommand(cmdText12, connection13);
                connection13.Open();
                SqlDataAdapter sqlDataAdapter12 = new SqlDataAdapter(selectCommand12);
                sqlDataAdapter12.Fill(dataTable13);
                connection13.Close();
                sqlDataAdapter12.Dispose();
                // The Invoice check alone gates ZeroPay on both tables. Income gets its ZeroPay
                // only in the same run as Invoice.
                if (!dataTable13.Columns.Contains("ZeroPay"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [ZeroPay] [money] default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }

                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Income] ADD [ZeroPay] [money] default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // This and the next adapters reuse connection1, which has been open since the
                // first step. Fill leaves an already-open connection open, and the later line
                // closes it.
                SqlDataAdapter sqlDataAdapter13 = new SqlDataAdapter(new SqlCommand(
                    "select Top(1) * from Invoice", connection1));
                dataTable1 = new DataTable();
                sqlDataAdapter13.Fill(dataTable1);
                sqlDataAdapter13.Dispose();
                if (!dataTable1.Columns.Contains("InvMemo"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [InvMemo] [Varchar](255) default '' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter14 = new SqlDataAdapter(new SqlCommand(
                    "select Top(1) * from Invoice", connection1));
                dataTable1 = new DataTable();
                sqlDataAdapter14.Fill(dataTable1);
                sqlDataAdapter14.Dispose();
                if (!dataTable1.Columns.Contains("Reward"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [Reward] [money] default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter15 = new SqlDataAdapter(new SqlCommand(
                    "select Top(1) * from Invoice", connection1));
                dataTable1 = new DataTable();
                sqlDataAdapter15.Fill(dataTable1);
                sqlDataAdapter15.Dispose();
                if (!dataTable1.Columns.Contains("PlantOutDate"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [PlantOutDate] [datetime] ;Alter TABLE [dbo].[Invoice] ADD [PlantInDate] [datetime] ;",
                               new SqlConnection(this.connectionString)))
                    {
                        // CommandTimeout 0 removes the client-side time limit. Adding columns to a
                        // large Invoice table can then run as long as it needs.
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter16 = new SqlDataAdapter(new SqlCommand(
                    "select Top(1) * from Invoice", connection1));
                dataTable1 = new DataTable();
                sqlDataAdapter16.Fill(dataTable1);
                sqlDataAdapter16.Dispose();
                if (!dataTable1.Columns.Contains("DepositZeroPay"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [DepositZeroPay] [money]  default 0 NOT NULL;Alter TABLE [dbo].[Invoice] ADD [PaymentZeroPay] [money]  default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // SalesInvoice is only touched when Options.Version is 1.
                if (MainModule.Common.Options.Version == 1)
                {
                    SqlDataAdapter sqlDataAdapter17 = new SqlDataAdapter(new SqlCommand(
                        "select Top(1) * from SalesInvoice", connection1));
                    dataTable1 = new DataTable();
                    sqlDataAdapter17.Fill(dataTable1);
                    sqlDataAdapter17.Dispose();
                    if (!dataTable1.Columns.Contains("ZeroPay"))
                    {
                        using (SqlCommand command = new SqlCommand(
                                   "Alter TABLE [dbo].[SalesInvoice] ADD [ZeroPay] [money] default 0 NOT NULL;",
                                   new SqlConnection(this.connectionString)))
                        {
                            command.CommandTimeout = 0;
                            command.Connection.Open();
                            command.ExecuteNonQuery();
                            command.Connection.Close();
                        }
                    }
                }

                SqlDataAdapter sqlDataAdapter18 = new SqlDataAdapter(new SqlCommand(
                    "select Top(1) * from Invoice", connection1));
                dataTable1 = new DataTable();
                sqlDataAdapter18.Fill(dataTable1);
                sqlDataAdapter18.Dispose();
                // Surcharge1 marks nine columns: three amounts and three status flags on Invoice,
                // and three amounts on Income. All are NOT NULL with default 0.
                if (!dataTable1.Columns.Contains("Surcharge1"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Invoice] ADD [Surcharge1][money]  default 0 NOT NULL;Alter TABLE [dbo].[Invoice] ADD [Surcharge2][money]  default 0 NOT NULL; Alter TABLE [dbo].[Invoice] ADD [Surcharge3][money]  default 0 NOT NULL; Alter TABLE [dbo].[Invoice] ADD [Surcharge1Status][int]  default 0 NOT NULL;Alter TABLE [dbo].[Invoice] ADD [Surcharge2Status][int]  default 0 NOT NULL; Alter TABLE [dbo].[Invoice] ADD [Surcharge3Status][int]  default 0 NOT NULL; Alter TABLE [dbo].[Income] ADD [Surcharge1] [money]  default 0 NOT NULL;Alter TABLE [dbo].[Income] ADD [Surcharge2] [money]  default 0 NOT NULL;Alter TABLE [dbo].[Income] ADD [Surcharge3] [money]  default 0 NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // Closes connection1, which the first step opened and the Invoice adapters above
                // reused.
                connection1.Close();
                SqlConnection sqlConnection4 = new SqlConnection(this.connectionString);
                sqlConnection4.Open();
                // Reads the declared size of Customer.StrCom3 through the same schema-table
                // lookup. Single throws if the column does not exist, which ends the remaining
                // steps through the catch.
                int customerColumnSize = Enumerable.Single<DataRow>(DataTableExtensions.AsEnumerable(new SqlCommand(
                    "SELECT * FROM Customer WHERE 1 = 0", sqlConnection4).ExecuteReader().GetSchemaTable()),
                    s =>
                        DataRowExtensions.Field<string>(s, "ColumnName") == "StrCom3").Field<int>("ColumnSize");
                sqlConnection4.Close();
                // Widens StrCom3 to varchar(100) when it is smaller. For example, a size of 20 is
                // altered and a size of 100 is left alone.
                if (customerColumnSize < 100)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Customer] ALTER COLUMN [StrCom3] [VarChar] (100) ; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable14 = new DataTable();
                string cmdText13 = "select * from Memo";
                SqlConnection connection14 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand13 = new SqlCommand(cmdText13, connection14);
                connection14.Open();
                SqlDataAdapter sqlDataAdapter19 = new SqlDataAdapter(selectCommand13);
                sqlDataAdapter19.Fill(dataTable14);
                connection14.Close();
                sqlDataAdapter19.Dispose();
                if (!dataTable14.Columns.Contains("DisplayOrder"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Memo] ADD [DisplayOrder] [int] default 0 Not NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable15 = new DataTable();
                string cmdText14 = "select * from CCTransactions";
                SqlConnection connection15 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand14 = new SqlCommand(cmdText14, connection15);
                connection15.Open();
                SqlDataAdapter sqlDataAdapter20 = new SqlDataAdapter(selectCommand14);
                sqlDataAdapter20.Fill(dataTable15);
                connection15.Close();
                sqlDataAdapter20.Dispose();
                // Adds MachineID with default '01' and two varchar(5) spare columns to
                // CCTransactions.
                if (!dataTable15.Columns.Contains("MachineID"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[CCTransactions] ADD [MachineID] [varchar](2) default '01' NOT NULL; Alter TABLE[dbo].[CCTransactions] ADD[iStrCom1][varchar](5) default '' NOT NULL; Alter TABLE [dbo].[CCTransactions] ADD [iStrCom2] [varchar](5) default '' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                DataTable dataTable16 = new DataTable();
                string cmdText15 = "select * from Customer";
                SqlConnection connection16 = new SqlConnection(this.connectionString);
                SqlCommand selectCommand15 = new SqlCommand(cmdText15, connection16);
                connection16.Open();
                SqlDataAdapter sqlDataAdapter21 = new SqlDataAdapter(selectCommand15);
                sqlDataAdapter21.Fill(dataTable16);
                connection16.Close();
                sqlDataAdapter21.Dispose();
                // CustCard marks the pair CustCard and Miles. Miles is text with default '0'.
                if (!dataTable16.Columns.Contains("CustCard"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Customer] ADD [CustCard] [varchar](15) default '' NOT NULL; Alter TABLE [dbo].[Customer] ADD [Miles] [varchar](10) default '0' NOT NULL;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                // From here on, checks run over a connection built from
                // DBConnectionInfo.dbConnectionString rather than the local connectionString.
                SqlConnection sqlConnection5 = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                sqlConnection5.Open();
                SqlDataAdapter sqlDataAdapter22 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT data_type FROM information_schema.columns WHERE table_name = 'WashFoldTr' AND column_name = 'Lb'",
                        sqlConnection5)
                    {
                        CommandType = CommandType.Text
                    });
                DataSet dataSet1 = new DataSet();
                sqlDataAdapter22.Fill(dataSet1);
                // information_schema reports data_type as a lowercase name such as "decimal". Any
                // other type, for example "int", converts Lb to decimal(18,2). If the column does
                // not exist, Rows[0] throws and the catch ends the method.
                if (Convert.ToString(dataSet1.Tables[0].Rows[0]["data_type"]) != "decimal")
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[WashFoldTr] ALTER COLUMN [Lb] [Decimal] (18,2) Not NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                dataTable16 = new DataTable();
                SqlDataAdapter sqlDataAdapter23 =
                    new SqlDataAdapter(new SqlCommand("select * from CashDrReset", sqlConnection5));
                sqlDataAdapter23.Fill(dataTable16);
                connection16.Close();
                sqlDataAdapter23.Dispose();
                // PickupCash marks the whole set of twenty CashDrReset columns: pickup, prepay,
                // sales, account, other and total amounts for cash, card and check, plus nullable
                // BeginDate and EndDate.
                if (!dataTable16.Columns.Contains("PickupCash"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[CashDrReset] ADD [PickupCash] [money] default 0 Not NULL; Alter TABLE [dbo].[CashDrReset] ADD [PickupCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [PickupCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [PrepayCash] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [PrepayCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [PrepayCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [SalesCash] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [SalesCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [SalesCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [AccountCash] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [AccountCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [AccountCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [OtherCash] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [OtherCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [OtherCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [TotalCash] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [TotalCard] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [TotalCheck] [money] default 0 Not NULL;Alter TABLE [dbo].[CashDrReset] ADD [BeginDate] [datetime]  default NUll;Alter TABLE [dbo].[CashDrReset] ADD [EndDate] [datetime]  default NUll;",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                dataTable16 = new DataTable();
                SqlDataAdapter sqlDataAdapter24 =
                    new SqlDataAdapter(new SqlCommand("select * from AccountInvoice", sqlConnection5));
                sqlDataAdapter24.Fill(dataTable16);
                connection16.Close();
                sqlDataAdapter24.Dispose();
                // PickupDate is added to AccountInvoice as a nullable datetime.
                if (!dataTable16.Columns.Contains("PickupDate"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[AccountInvoice] ADD [PickupDate] [datetime] default NULL; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter25 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT data_type,  CHARACTER_MAXIMUM_LENGTH FROM information_schema.columns WHERE table_name = 'Employee' AND column_name = 'StrCom2'",
                        sqlConnection5)
                    {
                        CommandType = CommandType.Text
                    });
                DataSet dataSet2 = new DataSet();
                sqlDataAdapter25.Fill(dataSet2);
                // CHARACTER_MAXIMUM_LENGTH gives Employee.StrCom2's declared length. Any value
                // other than 20 resets both StrCom2 and StrCom3 to varchar(20). This covers
                // databases where the COL_LENGTH branch above created them at varchar(10).
                if (Convert.ToInt16(dataSet2.Tables[0].Rows[0]["CHARACTER_MAXIMUM_LENGTH"]) != 20)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Employee] ALTER COLUMN [StrCom2] [VarChar](20) ; Alter TABLE [dbo].[Employee] ALTER COLUMN [StrCom3] [VarChar](20) ; ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter26 =
                    new SqlDataAdapter(new SqlCommand("select * from Employee", sqlConnection5)
                    {
                        CommandType = CommandType.Text
                    });
                sqlDataAdapter26.Fill(dataTable16);
                // HourlyWage marks two Employee columns: HourlyWage with default 0, and Memo as
                // ntext with an empty default.
                if (!dataTable16.Columns.Contains("HourlyWage"))
                {
                    using (SqlCommand command = new SqlCommand(
                               "Alter TABLE [dbo].[Employee] ADD [HourlyWage] [money] default 0 NOT NULL ; Alter TABLE [dbo].[Employee] ADD [Memo] [ntext] default '' NOT NULL;  ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                sqlConnection5.Close();
                SqlConnection sqlConnection6 = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                sqlConnection6.Open();
                SqlDataAdapter sqlDataAdapter27 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT COUNT(*) as index_count FROM sys.indexes WHERE object_id = OBJECT_ID('invoiceItem')  AND name = 'IX_CreateDate'",
                        sqlConnection6)
                    {
                        CommandType = CommandType.Text
                    });
                DataSet dataSet3 = new DataSet();
                sqlDataAdapter27.Fill(dataSet3);
                // COUNT(*) over sys.indexes for that table and index name is 0 or 1. Anything
                // other than 1 creates the index on invoiceItem.CreateDate.
                if (Convert.ToInt16(dataSet3.Tables[0].Rows[0]["index_count"]) != 1)
                {
                    using (SqlCommand command = new SqlCommand(
                               "CREATE INDEX IX_CreateDate ON invoiceItem(CreateDate);  ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter28 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT COUNT(*) as index_count FROM sys.indexes WHERE object_id = OBJECT_ID('invoice')  AND name = 'IX_DropDate'",
                        sqlConnection6)
                    {
                        CommandType = CommandType.Text
                    });
                dataSet3 = new DataSet();
                sqlDataAdapter28.Fill(dataSet3);
                if (Convert.ToInt16(dataSet3.Tables[0].Rows[0]["index_count"]) != 1)
                {
                    using (SqlCommand command = new SqlCommand(
                               "CREATE INDEX IX_DropDate ON invoice(DropDate);  ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter29 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT COUNT(*) as index_count FROM sys.indexes WHERE object_id = OBJECT_ID('invoice')  AND name = 'IX_InvoiceNo'",
                        sqlConnection6)
                    {
                        CommandType = CommandType.Text
                    });
                dataSet3 = new DataSet();
                sqlDataAdapter29.Fill(dataSet3);
                if (Convert.ToInt16(dataSet3.Tables[0].Rows[0]["index_count"]) != 1)
                {
                    using (SqlCommand command = new SqlCommand(
                               "CREATE INDEX IX_InvoiceNo ON invoice(InvoiceNo);  ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter30 =
                    new SqlDataAdapter(new SqlCommand(
                        "SELECT COUNT(*) as index_count FROM sys.indexes WHERE object_id = OBJECT_ID('invoiceItem')  AND name = 'IX_InvoiceNo'",
                        sqlConnection6)
                    {
                        CommandType = CommandType.Text
                    });
                dataSet3 = new DataSet();
                sqlDataAdapter30.Fill(dataSet3);
                if (Convert.ToInt16(dataSet3.Tables[0].Rows[0]["index_count"]) != 1)
                {
                    // Index names only need to be unique per table in SQL Server, so invoiceItem
                    // can have an IX_InvoiceNo alongside the one on invoice. This batch also
                    // creates IX_InvoiceID on invoiceItem, gated by the IX_InvoiceNo check alone.
                    using (SqlCommand command = new SqlCommand(
                               "CREATE INDEX IX_InvoiceNo ON invoiceItem(InvoiceNo); CREATE INDEX IX_InvoiceID ON invoiceItem(InvoiceID);  ",
                               new SqlConnection(this.connectionString)))
                    {
                        command.CommandTimeout = 0;
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                sqlConnection6.Close();
            }
            catch (Exception ex)
            {
                // Any failure in the chain stops all later steps and is shown once with a
                // "Database Error" prefix; startup then continues.
                System.Windows.MessageBox.Show(" Database Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Adds two nonclustered indexes on dbo.Invoice, on CustomerID and on DueDate, when
        /// sys.indexes has no row for the name. The check runs over the local connection string;
        /// each CREATE uses DBConnectionInfo.dbConnectionString.
        /// </summary>
        private void checkIndexDBTables()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(this.connectionString);
                sqlConnection.Open();
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter(
                    new SqlCommand(
                        "select * from sys.indexes where name = 'IX_CustomerID' AND object_id = OBJECT_ID('dbo.Invoice')",
                        sqlConnection)
                    {
                        CommandType = CommandType.Text
                    });
                DataSet dataSet1 = new DataSet();
                sqlDataAdapter1.Fill(dataSet1);
                sqlDataAdapter1.Dispose();
                // Zero rows means the index is missing. Any existing row, whatever its definition,
                // skips the CREATE.
                if (dataSet1.Tables[0].Rows.Count == 0)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Create Nonclustered Index IX_CustomerID  on Invoice(CustomerID) ",
                               new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }

                SqlDataAdapter sqlDataAdapter2 = new SqlDataAdapter(
                    new SqlCommand(
                        "select * from sys.indexes where name = 'IX_DueDate' AND object_id = OBJECT_ID('dbo.Invoice')",
                        sqlConnection)
                    {
                        CommandType = CommandType.Text
                    });
                dataSet1 = new DataSet();
                sqlDataAdapter2.Fill(dataSet1);
                sqlDataAdapter2.Dispose();
                if (dataSet1.Tables[0].Rows.Count == 0)
                {
                    using (SqlCommand command = new SqlCommand(
                               "Create Nonclustered Index IX_DueDate  on Invoice(DueDate) ",
                               new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString)))
                    {
                        command.Connection.Open();
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("checkIndexDBTables : " + ex.Message);
            }
        }

        /// <summary>
        /// Makes sure three tables exist. DiscountReserved is created and seeded with default
        /// buttons, ByPound is created empty, and DeliveryAppointment is created with its indexes.
        /// Each is created only when missing.
        /// </summary>
        private void checkTableExists()
        {
            try
            {
                // Seeding happens only in the same run that creates DiscountReserved, so later
                // edits to its rows are not overwritten.
                if (!this.checkDiscountOptionsTable())
                {
                    this.createDiscountOptionsTable();
                    this.insertDiscountOptions();
                }

                if (!this.checkByPoundTable())
                    this.createByPoundTable();
                new DataTable();
                SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                sqlConnection.Open();
                SqlCommand selectCommand = new SqlCommand(
                    "SELECT count(*) as Exist from INFORMATION_SCHEMA.TABLES where table_name = 'DeliveryAppointment'",
                    sqlConnection)
                {
                    CommandType = CommandType.Text
                };
                new SqlDataAdapter(selectCommand);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                sqlDataAdapter.Fill(dataSet);
                sqlDataAdapter.Dispose();
                // INFORMATION_SCHEMA's count comes back as text through ToString. Any value other
                // than "0" means the table exists and ends the method here.
                if (dataSet.Tables[0].Rows[0]["Exist"].ToString() != "0")
                    return;
                // A single batch creates DeliveryAppointment with an identity primary key on ID
                // and adds two nonclustered indexes, on AppointmentDate and on CloudApptID.
                using (SqlCommand command = new SqlCommand(" CREATE TABLE [dbo].[DeliveryAppointment](     [ID] [int] IDENTITY(1,1) NOT NULL,     [CloudApptID] [int] NULL,     [CustomerID] [int] NULL,     [CloudCreateDate] [datetime] NULL,     [LocalCreateDate] [datetime] NULL,     [AppointmentDate] [datetime] NULL,     [AppointmentTimeBegin] [varchar](10) NULL,     [AppointmentTimeEnd] [varchar](10) NULL,     [Status] [int] NULL,     [InvoicePID] [int] NULL,     [Memo] [varchar](max) NULL,     [CloudCancelDate] [datetime] NULL,     [LocalCancelDate] [datetime] NULL,     [LocalCancelEmpID] [int] NULL,     [StrExt01] [varchar](10) NULL,     [StrExt02] [varchar](20) NULL,     [IntExt01] [int] NULL,     [IntExt02] [int] NULL,  CONSTRAINT [PK_DeliveryAppointment] PRIMARY KEY CLUSTERED (     [ID] ASC )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY] ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY] CREATE NONCLUSTERED INDEX [IX_CreateDate] ON [dbo].[DeliveryAppointment]  (       [AppointmentDate] ASC  )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]  CREATE NONCLUSTERED INDEX [IX_CloudApptID] ON [dbo].[DeliveryAppointment] (       [CloudApptID] ASC  )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]  ",
                    new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString)))
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reports whether a DiscountReserved table exists. On an exception it shows the message
        /// and returns false, which makes checkTableExists try to create the table.
        /// </summary>
        private bool checkDiscountOptionsTable()
        {
            bool exists = false;
            string query = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='DiscountReserved'";
            try
            {
                string cmdText = string.Format(query, "DISPLAY_STAT");
                using (SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString))
                {
                    sqlConnection.Open();
                    // ExecuteScalar returns null when the query yields no row, so a non-null
                    // result means the table is listed.
                    using (SqlCommand command = new SqlCommand(cmdText, sqlConnection))
                        exists = command.ExecuteScalar() != null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }

            return exists;
        }

        /// <summary>
        /// Creates DiscountReserved with an identity primary key on ID. All other columns are
        /// nullable.
        /// </summary>
        private void createDiscountOptionsTable()
        {
            try
            {
                using (SqlCommand command = new SqlCommand(
                           "CREATE TABLE [dbo].[DiscountReserved]([ID] [int] IDENTITY(1,1) NOT NULL,[DiscountName] [varchar](50) NULL,[DiscountNo] [varchar](10) NULL, [ButtonIndex] [smallint] NULL, [Disable] [bit] NULL, [Basis] [smallint] NULL, [Kinds] [smallint] NULL, [Active] [bit] NULL, [ExtStr1] [varchar](20) NULL, [ExtStr2] [varchar](20) NULL, CONSTRAINT [PK_DiscountReserved] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]",
                           new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString)))
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }
        }

        private void insertDiscountOptions()
        {
            try
            {
                SqlConnection connection = new SqlConnection(this.connectionString);
                connection.Open();
                SqlCommand sqlCommand = connection.CreateCommand();
                // Seeds 16 rows in one batch. The Discount rows have Kinds 1 and the Coupon rows
                // have Kinds 2. Within each kind, the percentage rows have Basis 1 and the dollar
                // rows have Basis 2. ButtonIndex runs 1 to 8 in each kind. DiscountNo holds the
                // amount as text, for example '20' for both 'Discount 20%' and 'Coupon $20'.
                sqlCommand.CommandText =
                    "insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount 10%', '10', 1, 'false', 1, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount 20%', '20', 2, 'false', 1, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount 30%', '30', 3, 'false', 1, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount 50%', '50', 4, 'false', 1, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount $10', '10', 5, 'false', 2, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount $20', '20', 6, 'false', 2, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount $30', '30', 7, 'false', 2, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Discount $50', '50', 8, 'false', 2, 1, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon 10%', '10', 1, 'false', 1, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon 20%', '20', 2, 'false', 1, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon 30%', '30', 3, 'false', 1, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon 50%', '50', 4, 'false', 1, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon $10', '10', 5, 'false', 2, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon $20', '20', 6, 'false', 2, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon $30', '30', 7, 'false', 2, 2, 'true', '', '')insert into DiscountReserved ( DiscountName, DiscountNo, ButtonIndex, Disable, Basis, Kinds, Active, ExtStr1, ExtStr2)  values ( 'Coupon $50', '50', 8, 'false', 2, 2, 'true', '', '')";
                sqlCommand.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same existence check as checkDiscountOptionsTable, for the ByPound table.
        /// </summary>
        private bool checkByPoundTable()
        {
            bool exists = false;
            string query = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='ByPound'";
            try
            {
                string cmdText = string.Format(query, "DISPLAY_STAT");
                using (SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString))
                {
                    sqlConnection.Open();
                    using (SqlCommand command = new SqlCommand(cmdText, sqlConnection))
                        exists = command.ExecuteScalar() != null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }

            return exists;
        }

        /// <summary>
        /// Creates ByPound with NOT NULL description, barcode, unit weight, price, tax, tare and
        /// Active columns. Its two spare text columns are nullable.
        /// </summary>
        private void createByPoundTable()
        {
            try
            {
                using (SqlCommand command = new SqlCommand(
                           "CREATE TABLE [dbo].[ByPound]([ID] [int] IDENTITY(1,1) NOT NULL,[Description] [varchar](50) Not NULL,[Barcode] [varchar](50) Not NULL,[UnitLb] [Decimal] (18,3) Not NULL, [UnitPrice] [money] Not NULL, [Tax] [Decimal] (18,3) Not NULL, [Tare] [Decimal] (18,2) Not NULL, [ExtStr1] [varchar](20) NULL, [ExtStr2] [varchar](20) NULL, [Active] [bit] Not NULL, CONSTRAINT [PK_ByPound] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]",
                           new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString)))
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Inserts one zSetting row from string arguments. ID and OrderNo are declared Int, so
        /// "163" is converted to 163 when the command runs; text that does not convert throws.
        /// Every exception is swallowed, so callers never learn whether the row was added.
        /// </summary>
        private void insertSettingValues(
            string parID,
            string parOrderNo,
            string parGroupCode,
            string parDescription,
            string parValue,
            string parComment)
        {
            try
            {
                SqlConnection connection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                connection.Open();
                SqlCommand sqlCommand = connection.CreateCommand();
                sqlCommand.CommandText =
                    "insert into zSetting ( ID, OrderNo, GroupCode, Description, Value, Comment )  values (@ID, @OrderNo, @GroupCode, @Description, @Value, @Comment ) ";
                sqlCommand.Parameters.Add("@ID", SqlDbType.Int);
                sqlCommand.Parameters.Add("@OrderNo", SqlDbType.Int);
                sqlCommand.Parameters.Add("@GroupCode", SqlDbType.VarChar, 20);
                sqlCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                // Value is declared VarChar(50). For variable-length parameters, SqlParameter cuts
                // longer strings to the declared Size instead of failing.
                sqlCommand.Parameters.Add("@Value", SqlDbType.VarChar, 50);
                sqlCommand.Parameters.Add("@Comment", SqlDbType.NVarChar, 100);
                sqlCommand.Parameters["@ID"].Value = parID;
                sqlCommand.Parameters["@OrderNo"].Value = parOrderNo;
                sqlCommand.Parameters["@GroupCode"].Value = parGroupCode;
                sqlCommand.Parameters["@Description"].Value = parDescription;
                sqlCommand.Parameters["@Value"].Value = parValue;
                sqlCommand.Parameters["@Comment"].Value = parComment;
                sqlCommand.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Derives a starting invoice number as the largest Invoice.InvoiceNo plus 10, returned as
        /// text. For example, a maximum of 4520 gives "4530". An empty table gives "101", and a
        /// failure gives "-1". Fill opens and closes the connection itself.
        /// </summary>
        private string getInvoiceNo()
        {
            string invoiceNo = "-1";
            try
            {
                SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                SqlDataAdapter selectCommand = new SqlDataAdapter(new SqlCommand(
                    "Select Max(InvoiceNo) as MaxNo From Invoice;", sqlConnection)
                {
                    CommandType = CommandType.Text
                });
                DataSet dataSet = new DataSet();
                selectCommand.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // MAX over an empty table still returns one row, holding DBNull, which becomes
                    // the starting value "101". Convert.ToInt32 requires InvoiceNo values that
                    // convert to an int.
                    if (DBNull.Value.Equals(dataSet.Tables[0].Rows[0]["MaxNo"]))
                        invoiceNo = "101";
                    else
                        invoiceNo = (Convert.ToInt32(dataSet.Tables[0].Rows[0]["MaxNo"]) + 10).ToString();
                }
                else
                    invoiceNo = "101";

                sqlConnection.Close();
                return invoiceNo;
            }
            catch (Exception ex)
            {
                // The message and the log entry carry a fixed prefix naming another dialog's
                // method; only the exception text varies.
                MainModule.Common.GlobalModules.writeMessageToFile("dlgPrepayNew-getInvoiceNo() : " + ex.Message);
                System.Windows.MessageBox.Show("dlgPrepayNew-getInvoiceNo() : " + ex.Message);
            }

            return invoiceNo;
        }

        /// <summary>
        /// Reports whether a CouponCount table exists, over the local connection string. On failure
        /// it shows the message and returns false.
        /// </summary>
        private bool checkCouponCountTable()
        {
            bool exists = false;
            string query = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CouponCount'";
            try
            {
                string cmdText = string.Format(query, "DISPLAY_STAT");
                using (SqlConnection sqlConnection = new SqlConnection(this.connectionString))
                {
                    sqlConnection.Open();
                    using (SqlCommand command = new SqlCommand(cmdText, sqlConnection))
                        exists = command.ExecuteScalar() != null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - create CouponCount Table - " + ex.Message.ToString());
            }

            return exists;
        }

        /// <summary>
        /// Returns true when zSetting has at least one row described as 'Invoice No', whatever its
        /// Value. A failed query returns false after showing the exception.
        /// </summary>
        private bool checkInvoiceNoRecord()
        {
            bool exists = false;
            try
            {
                SqlConnection sqlConnection = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand(
                    "Select Value From zSetting Where Description = 'Invoice No'", sqlConnection)
                {
                    CommandType = CommandType.Text
                });
                DataSet dataSet = new DataSet();
                sqlDataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                    exists = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

            return exists;
        }

        /// <summary>
        /// Creates CouponCount with an identity primary key, required CustomerID and Counts, and
        /// Active defaulting to 1.
        /// </summary>
        private void createCouponCountTB()
        {
            try
            {
                using (SqlCommand command = new SqlCommand(
                           "CREATE TABLE [dbo].[CouponCount]([ID] [int] IDENTITY(1,1) NOT NULL,[CustomerID] [int] NOT NULL,[CreatedDate] [datetime] NULL,[Counts] [int] NOT NULL, [Ext01] [int] NULL, [Ext02] [varchar](20) NULL, [Active] [bit] DEFAULT 1, CONSTRAINT [PK_CouponCount] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]",
                           new SqlConnection(this.connectionString)))
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Repairs Authority codes of active employees, processed in ID order. A code shorter than
        /// 5 characters is replaced with a full default code. A level-0 employee whose ninth flag
        /// is off gets that flag turned on, unless the running module's file is newer than a fixed
        /// cutoff.
        /// </summary>
        private void updateEmployeePrivilegeCodes()
        {
            try
            {
                SqlConnection connection = new SqlConnection(this.connectionString);
                SqlDataAdapter selectCommand = new SqlDataAdapter(new SqlCommand(
                    "Select * From Employee where ( Active = 'True' ) order by ID;", connection)
                {
                    CommandType = CommandType.Text
                });
                DataSet dataSet = new DataSet();
                selectCommand.Fill(dataSet);
                connection.Close();
                // The adapter has already filled the rows and closed the connection; each update
                // below opens and closes the same connection again.
                for (int index = 0; index < dataSet.Tables[0].Rows.Count; ++index)
                {
                    Employee employee = new Employee();
                    employee.ID = Convert.ToInt32(dataSet.Tables[0].Rows[index]["ID"]);
                    employee.Authority = dataSet.Tables[0].Rows[index]["Authority"].ToString() ?? "";
                    employee.EmpLevel = Convert.ToInt16(dataSet.Tables[0].Rows[index]["EmpLevel"]);
                    // Codes shorter than 5 characters, including an empty or NULL Authority, get
                    // the 20-character default of eight 1s followed by twelve 0s.
                    if (employee.Authority.Length < 5)
                    {
                        string updateQuery = "Update Employee Set Authority = '11111111000000000000' where ID = " +
                                     employee.ID.ToString();
                        connection.Open();
                        new SqlCommand(updateQuery, connection).ExecuteNonQuery();
                        connection.Close();
                    }
                    else
                    {
                        // Compares the last write time of the running module's file with a fixed
                        // cutoff. A newer file skips the level-0 flag repair below for every
                        // employee.
                        if (System.IO.File.GetLastWriteTime(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName)
                            > new DateTime(2016, 9, 27))
                            continue;
                        // Index 8 is the ninth flag. A code of 5 to 8 characters makes Substring
                        // throw; the catch reports it, and the loop stops at that employee.
                        if (employee.EmpLevel == 0 && employee.Authority.Substring(8, 1) == "0")
                        {
                            string authority = employee.Authority;
                            // Replaces only the ninth character with "1". For example,
                            // "11111111000000000000" becomes "11111111100000000000". The new code
                            // goes to the database as a parameter.
                            authority = authority.Remove(8, 1);
                            authority = authority.Insert(8, "1");
                            SqlCommand updateCommand = new SqlCommand(
                                "Update Employee Set Authority = @Authority where ID = " + employee.ID.ToString(), connection);
                            updateCommand.Parameters.AddWithValue("@Authority", authority);
                            connection.Open();
                            updateCommand.ExecuteNonQuery();
                            connection.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Leaves the login screen for MainScreen when Page_ScreenPara is 1, which the constructor
        /// sets. Values 2 to 5 are handled and ignored.
        /// </summary>
        private void bE_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_ScreenPara)
            {
                case 1:
                    MainScreen mainScreen = new MainScreen();
                    MainModule.Common.GlobalModules.JumpToWindow(this, mainScreen);
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                    break;
            }
        }

        /// <summary>
        /// Handles every keypad button. Digits are appended to the password box; any other button
        /// content only refocuses the box. With CheckPWDEnter at 0, each press then tries to log in
        /// with the digits entered so far.
        /// </summary>
        private void Keypad_Clicked(object sender, RoutedEventArgs e)
        {
            string key = (sender as Button).Content.ToString();
            switch (key)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    // Only single digits 0 to 9 are appended; content such as a label with several
                    // characters matches no case and adds nothing.
                    this.txtPassword.Password = this.txtPassword.Password + key;
                    break;
            }

            this.txtPassword.SelectAll();
            this.txtPassword.Focus();
            // Any CheckPWDEnter value other than 0 waits for btnEnter_Click or the Enter key
            // before checking.
            if (MainModule.Common.Options.CheckPWDEnter != 0)
                return;
            this.checkPassword();
        }

        /// <summary>
        /// Clears the entered digits so typing starts over; no login attempt is made.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtPassword.Password = "";
            this.txtPassword.Focus();
        }

        /// <summary>
        /// Explicit login attempt, used when checking on every key press is turned off.
        /// </summary>
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            this.checkPassword();
        }

        /// <summary>
        /// Tries the current password against active employees. On a match it opens MainScreen for
        /// Version 0 and MainR for any other version. On a miss it prompts and clears only when
        /// CheckPWDEnter is 1, so in per-key mode the digits stay and typing continues.
        /// </summary>
        private void checkPassword()
        {
            if (this.findEmployeeInDB())
            {
                if (MainModule.Common.Options.Version == 0)
                {
                    MainScreen mainScreen = new MainScreen();
                    MainModule.Common.GlobalModules.JumpToWindow(this, mainScreen);
                }
                else
                {
                    MainR mainR = new MainR();
                    MainModule.Common.GlobalModules.JumpToWindow(this, mainR);
                }
            }
            else
            {
                // In per-key mode every incomplete password is a miss, so no prompt appears and
                // the box keeps its digits.
                if (MainModule.Common.Options.CheckPWDEnter != 1)
                    return;
                new WindowOK()
                {
                    StrInformation = "Please enter password again!"
                }.ShowDialog();
                this.txtPassword.Password = "";
            }
        }

        /// <summary>
        /// Looks up an active employee whose password equals the box's content. On a match it
        /// copies ID, Authority and EmpLevel into SettingInfo and returns true. No match or a
        /// failure returns false.
        /// </summary>
        private bool findEmployeeInDB()
        {
            bool isFound = false;
            try
            {
                SqlConnection selectConnection = new SqlConnection(this.connectionString);
                SqlCommand employeeCommand = new SqlCommand(
                    "Select * From Employee where ( password = @password ) and ( Active = 'True' ) ;", selectConnection)
                {
                    CommandType = CommandType.Text
                };
                // The password is passed as a parameter, so its text is never spliced into the
                // SQL; a null password is sent as an empty string.
                employeeCommand.Parameters.AddWithValue("@password", this.txtPassword.Password ?? "");
                SqlDataAdapter selectCommand = new SqlDataAdapter(employeeCommand);
                DataSet dataSet = new DataSet();
                selectCommand.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    isFound = true;
                    // With several active employees sharing one password, the first row returned
                    // supplies the values; the query has no ORDER BY.
                    MainModule.Common.SettingInfo.EmployeeID = Convert.ToInt32(dataSet.Tables[0].Rows[0]["ID"]);
                    MainModule.Common.SettingInfo.EmployeeAuthCodes =
                        Convert.ToString(dataSet.Tables[0].Rows[0]["AUthority"]);
                    MainModule.Common.SettingInfo.EmpLevel = Convert.ToInt16(dataSet.Tables[0].Rows[0]["EmpLevel"]);
                }

                selectConnection.Close();
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Login-findEmployeeInDB() : " + ex.Message);
                System.Windows.MessageBox.Show("Login-findEmployeeInDB() : " + ex.Message);
            }

            return isFound;
        }

        /// <summary>
        /// Loads Authority and EmpLevel for one employee ID into SettingInfo, without checking
        /// Active. SettingInfo.EmployeeID is not set here; the caller sets it.
        /// </summary>
        private void findEmployeeInDBwithID(string parID)
        {
            try
            {
                SqlConnection selectConnection = new SqlConnection(this.connectionString);
                SqlCommand employeeCommand = new SqlCommand(
                    "Select * From Employee where ( ID = @ID ) ;", selectConnection)
                {
                    CommandType = CommandType.Text
                };
                // parID is sent as a string parameter and SQL Server converts it to compare with
                // ID. A null parID becomes DBNull, which matches no row.
                employeeCommand.Parameters.AddWithValue("@ID", (object) parID ?? DBNull.Value);
                SqlDataAdapter selectCommand = new SqlDataAdapter(employeeCommand);
                DataSet dataSet = new DataSet();
                selectCommand.Fill(dataSet);
                // With no matching row, SettingInfo keeps whatever authority and level it held
                // before.
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    MainModule.Common.SettingInfo.EmployeeAuthCodes =
                        Convert.ToString(dataSet.Tables[0].Rows[0]["AUthority"]);
                    MainModule.Common.SettingInfo.EmpLevel = Convert.ToInt16(dataSet.Tables[0].Rows[0]["EmpLevel"]);
                }

                selectConnection.Close();
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Login-findEmployeeInDB() : " + ex.Message);
                System.Windows.MessageBox.Show("Login-findEmployeeInDB() : " + ex.Message);
            }
        }

        /// <summary>
        /// Ends the whole application rather than just closing this control.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Builds one raw print job and sends it to the invoice printer through RawPrinterHelper.
        /// The job is an escape-coded header with big characters around the title, a block of
        /// Hangul sample lines, ten "HELLO" lines, and a footer that feeds and cuts the paper.
        /// </summary>
        private void testPrint()
        {
            string header = "";
            string helloText = "";
            header = MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter +
                     MainModule.Common.RawPrinterHelper.escBigCharOn + "SAMPLE SHOP\n";
            header = header + MainModule.Common.RawPrinterHelper.escBigCharOff + "555-010-0199\n";
            header += DateTime.Now.ToString(MainModule.Common.GeneralFormat.dateTimeFormatStandard);
            header += "\n\n";
            header = header + MainModule.Common.RawPrinterHelper.escBigCharOn + " ** DROP OFF REPORT ** \n\n";
            // Each Hangul line is preceded by a size escape: big characters for the second line,
            // normal size for the rest.
            string koreanText = MainModule.Common.RawPrinterHelper.escClear + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOn + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            koreanText = koreanText + MainModule.Common.RawPrinterHelper.escBigCharOff + "한글테스트\n";
            // Only the Hangul block's length is measured and passed to PrintStringKorean, although
            // the job also carries the header, the HELLO lines and the footer.
            int length = koreanText.Length;
            for (int line = 0; line < 10; ++line)
                helloText += "HELLO\n";
            header = header + koreanText + helloText + "\n";
            string footer = MainModule.Common.RawPrinterHelper.escClear + "\n" +
                            MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;
            // Sends the header and the footer as one string to the printer named in
            // SettingInfo.InvoicePrinterName.
            MainModule.Common.RawPrinterHelper.PrintStringKorean(MainModule.Common.SettingInfo.InvoicePrinterName,
                header + footer, length);
        }

        /// <summary>
        /// Keyboard counterpart of the keypad. With CheckPWDEnter not 1, every key release tries to
        /// log in; with 1, only the Enter key does.
        /// </summary>
        private void txtPassword_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any key release counts here, including non-digit keys, so a matching password logs
            // in as soon as its last key is released.
            if (MainModule.Common.Options.CheckPWDEnter != 1)
            {
                this.checkPassword();
            }
            else
            {
                // KeyFromVirtualKey(13) converts the Win32 Return key code to its WPF Key value;
                // every other key is ignored in this mode.
                if (e.Key != KeyInterop.KeyFromVirtualKey(13))
                    return;
                this.checkPassword();
            }
        }
    }
}
