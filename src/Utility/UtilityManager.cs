/*
 * Runs one-off database maintenance from a password-gated screen: it creates or alters tables,
 * seeds zSetting rows, rewrites and copies data between tables and from Access files, and edits a
 * few SMS settings. The schema and migration handlers each open short-lived SqlConnections from
 * the connectionString field that the constructor builds, run DDL or parameterized DML, and report
 * success or the exception text in a message box. Most table-creation handlers call a check method
 * that queries INFORMATION_SCHEMA.TABLES, and they call the matching create method only when no
 * row comes back. The settings part loads zSetting into the settings list on load and pushes
 * chosen values into controls while bSetValueDone is false, so the change handlers ignore them. It
 * then flags entries Updated as the user edits and writes only flagged entries back on save.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Setup;
using MainModule.View;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Utility
{
    /// <summary>
    /// UtilityManager.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UtilityManager : UserControl
    {
        /// <summary>
        /// Starts empty and is filled by setDBConnetionInfoString from the constructor. The schema
        /// and migration handlers read it, while the settings handlers use
        /// DBConnectionInfo.dbConnectionString instead. Several handlers build local strings by
        /// appending further keys to a copy of it.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Holds the result of the latest checkAccountPaymentTable call made by
        /// btnCreateTables_Click, which picks createAccountPayment when it is false and
        /// alterAccountPayment when it is true.
        /// </summary>
        bool booAccountPayment = false;
        /// <summary>
        /// Holds the latest checkHolidaysTable result from btnCreateTablesHolidays_Click; when it
        /// is true, the handler neither creates the table nor inserts the three seed rows.
        /// </summary>
        bool booHolidays = false;
        /// <summary>
        /// Change-tracking guard: while it is false, CheckBoxClicked, PasswordBox_TextChanged and
        /// textBox_TextChanged return at once. This keeps the control changes made by setValues
        /// during load from being recorded as user edits in settings.
        /// </summary>
        bool bSetValueDone = false;

        /// <summary>
        /// In-memory copy of the zSetting rows other than GroupCode 'Printer', in OrderNo order.
        /// Handlers find entries by their OrderNo string and set Updated to "1" on edit, and
        /// btnSave_Click writes back only the entries flagged that way.
        /// </summary>
        private List<Setting> settings = new List<Setting>();
        private List<MainModule.Model.CustomerSimply> customers = new List<MainModule.Model.CustomerSimply>();

        /// <summary>
        /// Filled by btnTemp1_Click with the ID and description of each SalesItem row. It is never
        /// cleared, so each further click appends another full copy of the rows.
        /// </summary>
        private List<SalesItemNew> salesITems = new List<SalesItemNew>();

        public UtilityManager()
        {
            InitializeComponent();

            // Only assembles text. No connection is opened in the constructor, so a wrong address
            // or password first shows up when a handler opens a connection, and it lands in that
            // handler's catch.
            setDBConnetionInfoString();
        }

        /// <summary>
        /// The connection string is built once, from the constructor, and always targets the
        /// TalneNo catalog on the configured address and port, e.g. "Data Source=host,port".
        /// </summary>
        private void setDBConnetionInfoString()
        {
            // Keys are joined with ';', and the Data Source key is left without a trailing
            // separator. That is why the local connection strings built later start by adding ';'
            // before appending their own keys.
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        #region UI Events ...................
        //Create Account Payment Table on DB
        private void btnCreateTables_Click(object sender, RoutedEventArgs e)
        {
            // Chooses between creating and extending AccountInvoice, so the same button serves a
            // database without the table and one that already has it.
            try
            {
                // checkAccountPaymentTable also returns false when its own query fails, after
                // showing an error. A failed check therefore leads into createAccountPayment
                // rather than alterAccountPayment.
                booAccountPayment = checkAccountPaymentTable();
                if (!booAccountPayment)
                    createAccountPayment();
                else
                    alterAccountPayment();

                // Shown whenever the chosen method returns. createAccountPayment and
                // alterAccountPayment catch and report their own exceptions, so an error box from
                // them can be followed by this one, and the outer catch sees only exceptions
                // raised outside them.
                System.Windows.MessageBox.Show("Successfully Created");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Existence test shared in shape by the other check methods. ExecuteScalar returns the
        /// first column of the first row, or null when the query yields no rows, so any row for the
        /// name gives true. A connection or query failure is shown, and the method returns false.
        /// </summary>
        private bool checkAccountPaymentTable()
        {
            bool Result = false;

            // Matches on TABLE_NAME alone, so a table named AccountInvoice in any schema of the
            // catalog counts as present.
            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='AccountInvoice'";
            try
            {
                // The using block disposes the connection when the block exits, including when
                // ExecuteScalar throws, before the outer catch runs.
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        // Null means no INFORMATION_SCHEMA row, so the table does not exist; the
                        // returned value 1 is not used otherwise.
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - check Table - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Creates AccountInvoice, then adds a default of 1 for Active in a second command. The
        /// order matters because the constraint needs the table to exist. If the CREATE throws,
        /// control jumps to the catch and the ALTER is not attempted.
        /// </summary>
        private void createAccountPayment()
        {

            try
            {
                // Active is declared NOT NULL without an inline default, so until the constraint
                // below exists every insert must supply Active. IntCom1 to IntCom3 default to 0,
                // and the clustered primary key is on the identity ID.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[AccountInvoice]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[CustomerID] [int] NOT NULL,"
                            + "[InvoiceNo] [int] NOT NULL, "
                            + "[TotalAmount] [money] NOT NULL,"
                            + "[Paid] [money] NOT NULL,"
                            + "[Balance] [money] NOT NULL,"
                            + "[DropDate] [datetime] NOT NULL,"
                            + "[CreateDate] [datetime] NOT NULL,"
                            + "[CreateEmp] [int] NOT NULL,"
                            + "[Comment1] [varchar](20) NULL, "
                            + "[Comment2] [varchar](20) NULL, "
                            + "[Comment3] [varchar](20) NULL, "
                            + "[IntCom1] [int]  default 0 NOT NULL, "
                            + "[IntCom2] [int]  default 0 NOT NULL,"
                            + "[IntCom3] [int]  default 0 NOT NULL,"
                            + "[Active] [bit] NOT NULL,"
                        + "CONSTRAINT [PK_AccountInvoice] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        +") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    // The command owns a connection created inline, so it is opened through
                    // cmd.Connection and closed explicitly; the using statement disposes only the
                    // command.
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

                // Once DF_AccountInvoice_Active_1 exists, inserts that leave out Active store 1.
                using (SqlCommand cmd = new SqlCommand("ALTER TABLE [dbo].[AccountInvoice] ADD  CONSTRAINT [DF_AccountInvoice_Active_1]   DEFAULT ((1)) FOR [Active]",
                        new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Used when AccountInvoice already exists. It adds GroupID, which
        /// moveInvoiceToGroupAccount fills, and adds IntCom1 and IntCom2 when they are absent. All
        /// the statements travel as one batch over a single connection.
        /// </summary>
        private void alterAccountPayment()
        {

            try
            {
                // GroupID is always added. IntCom1 and IntCom2 are added only when COL_LENGTH
                // finds them missing, since they are already part of a freshly created
                // AccountInvoice table.
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[AccountInvoice] ADD  [GroupID] [int]  default -1 NOT NULL; IF COL_LENGTH('dbo.AccountInvoice','IntCom1') IS NULL Alter TABLE [dbo].[AccountInvoice] ADD [IntCom1] [int]  default 0 NOT NULL; IF COL_LENGTH('dbo.AccountInvoice','IntCom2') IS NULL Alter TABLE [dbo].[AccountInvoice] ADD [IntCom2] [int]  default 0 NOT NULL;",
                    new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error alter Table - " + ex.Message.ToString());
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Routes back by Options.Version: 0 opens MainScreen, 1 opens MainR, and any other value
        /// leaves this screen in place.
        /// </summary>
        private void returnClicked()
        {
            if (MainModule.Common.Options.Version == 0)
                GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
            else if (MainModule.Common.Options.Version == 1)
                GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
        }

        /// <summary>
        /// Password gate that runs when the grid loads. The dialog is shown modally; anything other
        /// than an OK result sends the user back to the main window for the current
        /// Options.Version, while OK keeps this screen open.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // dlgCheckPassword reports through the Windows Forms DialogResult type, so the
            // comparison below uses System.Windows.Forms.DialogResult.OK rather than a WPF bool.
            System.Windows.Forms.DialogResult result;

            dlgCheckPassword dlg = new dlgCheckPassword();
            // ShowDialog blocks this handler until the dialog closes. Its result is then read from
            // the DialogResult property rather than from the return value.
            dlg.ShowDialog();
            result = dlg.DialogResult;
            if (result != System.Windows.Forms.DialogResult.OK)
            {
                // Same routing as returnClicked, repeated inline.
                if (MainModule.Common.Options.Version == 0)
                    GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
                else if (MainModule.Common.Options.Version == 1)
                    GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
            }
        }

        /// <summary>
        /// Seeds zSetting with default rows for a long list of IDs, pausing at modal "1/2", "2/2"
        /// and "Done" boxes. insertSettingValues catches every exception without reporting it, so a
        /// row that cannot be inserted is skipped silently and the sequence carries on with the
        /// next one.
        /// </summary>
        private void btnUpdateSetting_Click(object sender, RoutedEventArgs e)
        {

            // Runs first so the Value column is varchar(100), matching the @Value parameter size
            // that insertSettingValues declares. If the ALTER fails, its error box appears and the
            // inserts still go ahead.
            btnAlterSetting();

            // The arguments are ID, OrderNo, GroupCode, Description, the default Value and a
            // Comment listing the allowed values. ID and OrderNo get the same string, and both are
            // sent as integers.
            insertSettingValues("33", "33", "SW", "Source", "c:\\Global\\", "0");
            insertSettingValues("34", "34", "SW", "Destination", "c:\\Backup\\", "0");

            // getSettingFromDB filters out rows with GroupCode "Printer", so settings 35 and 38
            // never reach this screen's settings list.
            insertSettingValues("35", "35", "Printer", "Invoice Type", "0", "0:Default, 1:Elite");
            insertSettingValues("36", "36", "Option", "SMS Racking", "0", "0:No SMS, 1:In Summary, 2:Automatic");

            insertSettingValues("37", "37", "Option", "Data Transfer", "0", "0:No Transfer, 1:Transfer ");
            insertSettingValues("38", "38", "Printer", "Tag for Edit", "0", "0:No Tags, 1:Printing ");
            insertSettingValues("39", "39", "Option", "Keyboard", "0", "0:ABCD, 1:QWER ");
            insertSettingValues("40", "40", "Option", "Name Search", "0", "0:Hide, 1:Visible ");
            insertSettingValues("41", "41", "Option", "Phone No on Inv", "0", "0:(***) ***-1234, 1:(111) 222-3333 ");
            insertSettingValues("42", "42", "Option", "Total on Inv", "0", "0:Only Total, 1:DC total, LD total ");
            insertSettingValues("43", "43", "Option", "Print Business Hours", "1", "0:No Print, 1:Print ");
            insertSettingValues("44", "44", "Option", "Print Employee ID", "1", "0:No Print, 1:Print ");
            insertSettingValues("45", "45", "SW", "Comm Type", "1", "1:TCP/IP,   2:Serial");
            insertSettingValues("46", "46", "SW", "Destination IP", "10.1.10.40", "IP address for Terminal");
            insertSettingValues("47", "47", "SW", "Destination Port", "10009", "Port for Terminal ");
            insertSettingValues("48", "48", "SW", "TimeOut", "10000", "MS");
            insertSettingValues("49", "49", "SW", "BaudRate", "9600", "MS");
            insertSettingValues("50", "50", "SW", "SerialPort", "1", "1:COM1, 2:COM2, 3:COM#");
            insertSettingValues("51", "51", "SW", "CreditCard Integration", "0", "0:No, 1:SP30");
            insertSettingValues("52", "52", "SW", "Merchat ID", "1", "0:No, 1:SP30");

            insertSettingValues("53", "53", "SW", "Condition Message1", "Price Does not Include Repairs", "Message1 for Alteration");
            insertSettingValues("54", "54", "SW", "Condition Message2", "", "Message2 for Alteration");
            insertSettingValues("55", "55", "SW", "Condition Message3", "", "Message3 for Alteration");
            insertSettingValues("56", "56", "SW", "Print Alteration Conditions", "0", "0:No Prt Alt Msg  1:Prt Alt Msg");

            insertSettingValues("57", "57", "Options", "Version", "0", "0:Global");

            insertSettingValues("58", "58", "Options", "Print Top Ready", "0", "0:Not Print 1:ddd");
            insertSettingValues("59", "59", "Options", "Default Starch", "1", "0:No, 1:Light, 2:Medium, 3:Heavy, 4:Ext Hvy");
            insertSettingValues("60", "60", "Options", "Same Day Option", "0", "0:No, 1:% per Total, 2:Amount per Piece, 3:Amount to Total");
            insertSettingValues("61", "61", "Options", "Same Day Surcharge", "0", "0:No,  Others : % or Amount");
            insertSettingValues("62", "62", "Options", "Indivisual as Default", "0", "0:Merge,  1:Individual");
            insertSettingValues("63", "63", "Options", "Print One Option", "0", "0:Not Available,  1:Available");
            insertSettingValues("64", "64", "Options", "No of HouseHold Invoices", "0", "0:Default ");
            insertSettingValues("65", "65", "Options", "Copied for Delivery", "0", "X:No of copies ");
            insertSettingValues("66", "66", "Options", "Edited Date", "0", "0:Real Date 1:Original Date ");
            insertSettingValues("67", "67", "Options", "Default Payment Type", "1", "1:Cash 2:CC 3:Check ");
            insertSettingValues("68", "68", "Options", "Default Option Panel", "0", "0:Default, 1:Fabric, 2:Color, 3:Full Upcharge ");
            insertSettingValues("69", "69", "Options", "Auto Rack Print", "0", "0:No Print, 1:Print ");
            insertSettingValues("70", "70", "Options", "Endline 1", "We're not responsible for articles", "");
            insertSettingValues("71", "71", "Options", "Endline 2", "not claim within 90 days.", "");
            insertSettingValues("72", "72", "Options", "Endline 3", "", "");
            insertSettingValues("73", "73", "Options", "Blank Lines for Customer", "3", "How many blank lines for Customer Copy?");
            insertSettingValues("74", "74", "Options", "Blank Lines for Store", "3", "How many blank lines for Store Copy?");
            insertSettingValues("75", "75", "Options", "Pickup Direct", "0", "0: No Direct Pickup, 1:Direct Scan Pickup");
            insertSettingValues("76", "76", "Options", "No Of Shirt Box Invoices", "0", "0: No Box Inv., 1:Print Box Inv.");
            insertSettingValues("77", "77", "Options", "Prepay Hold", "0", "0: No Prepay Hold., 1:Prepay Hold");
            insertSettingValues("78", "78", "Options", "Conveyor", "0", "0: No Automatic, 1:ACF");
            insertSettingValues("79", "79", "Options", "Conveyor Folder", @"C:\Global", "0");
            insertSettingValues("80", "80", "Options", "Block Discount", "0", "0:No Block  1:Block with Password");
            insertSettingValues("81", "81", "Options", "Only Wash and Fold", "0", "1:Block Drop Pickup 0:No Block");
            insertSettingValues("82", "82", "Options", "Voice Function", "0", "0:No Voice, 1:Racking Only");
            insertSettingValues("83", "83", "Options", "Show Prepay Details", "0", "0:Hide Details, 1:Show Details");
            insertSettingValues("84", "84", "Options", "Quick Button", "0", "0:Quick Button, 1:Account");
            insertSettingValues("85", "85", "Options", "Env Charge", "0", "7 == 7%");
            insertSettingValues("86", "86", "Options", "Env Option", "0", "0: No,  90:FL exception AL");
            insertSettingValues("87", "87", "Options", "CC2 Company", "0", "1 : Sure ");
            insertSettingValues("88", "88", "Options", "CC2 Username", "0", "");
            insertSettingValues("89", "89", "Options", "CC2 Password", "0", "");
            insertSettingValues("90", "90", "Options", "CC2 VendorNo", "0", "");
            insertSettingValues("91", "91", "Options", "Default Employee", "0", "0:Do Default Password(Owner)");
            insertSettingValues("92", "92", "Options", "Print Income", "0", "1:Type 2 Button");
            insertSettingValues("93", "93", "Options", "Business Model", "0", "0:Typical DC,  10:Sales Item");
            insertSettingValues("94", "94", "Options", "Rounding", "0", "0:Exact,  1:0 or 5");
            insertSettingValues("95", "95", "Options", "Check PWD Enter", "1", "0:No Enter,  1:Press Enter");
            insertSettingValues("96", "96", "Options", "Void Edit Drawer DelCustomer", "3333333333", "Possible Level");
            insertSettingValues("97", "97", "Options", "Popup Time", "0", "0:Not Popup, 1:Popup");
            insertSettingValues("98", "98", "Options", "Including DropEmp for Wash & Fold By Emp", "0", "0:Not Include, 1:Include");

            insertSettingValues("99", "99", "Options", "Seperate Invoice", "0000", "1: LD ,2:HH, 3:AL, 4:WF");

            insertSettingValues("100", "100", "Options", "Scale Port No", "0", "0:No Port, S1:Com1, S2:Com2 .. ");
            insertSettingValues("101", "101", "Options", "Print Rack Slip", "0", "0:No Print 1:Print");

            insertSettingValues("102", "102", "Options", "Date for Charge Account", "0", "0:PickupDate(Default) 1:DropDate");
            insertSettingValues("103", "103", "Options", "Voice for Ready Day", "0", "0:No Speak 1:Speak");

            insertSettingValues("104", "104", "Options", "Print With DryCleaning", "0", "0:Not Print  1:Print");
            insertSettingValues("105", "105", "Options", "Big Letter for DropDate", "0", "0:under Buz addr  1:Under Name");
            insertSettingValues("106", "106", "Options", "Summary Password", "0", "0:Not Check  XX:Code");
            insertSettingValues("107", "107", "Options", "Void Password", "0", "0:Not Check  XX:Code");
            insertSettingValues("108", "108", "Options", "Edit Password", "0", "0:Not Check  XX:Code");
            insertSettingValues("109", "109", "Options", "OpenDrawer Password", "0", "0:Not Check  XX:Code");
            insertSettingValues("110", "110", "Options", "Shirt Invoice Items", "0", "0:Only Shirt  1:Every Laundry");
            insertSettingValues("111", "111", "Options", "Price at Invoice", "0", "0:Show  1:Hide C Copy,  11:Hide C but Total,  2:Hide All Copies");
            insertSettingValues("112", "112", "Options", "Tag Options", "0", "0:All  1:DC Only,  2:LD Only");
            insertSettingValues("113", "113", "Options", "Press Only Method", "0", "0:Default  1:PriceGroupPO");
            insertSettingValues("114", "114", "Options", "Print Phone in Shirt Inv", "0", "0:No P#+Addr,  1:P#, 2:Addr, 3:P#+Addr");
            insertSettingValues("115", "115", "Options", "Reprint Default Copy", "2", "1: Customer Copy,  2:Stopy Copy");
            // The modal box halts the sequence until dismissed, marking how far the inserts have
            // got; "2/2" and "Done" below work the same way.
            System.Windows.MessageBox.Show("1/2");
            insertSettingValues("116", "116", "Options", "Pay Return Button", "1", "0: Hide,  1:Show");
            insertSettingValues("117", "117", "Options", "Web Camera", "0", "0: No,  1:AutoDrop&Pick");
            insertSettingValues("118", "118", "Options", "Months For Pictures", "2", "x Months");
            insertSettingValues("119", "119", "Options", "Tag Space", "0", "0:No Space in Invoice, 1:Space");
            insertSettingValues("120", "120", "Options", "Wash Fold Button", "0", "0:Wash and Fold, 1:Kids");
            insertSettingValues("121", "121", "Options", "Payable To", "", "Charge Statement Payable");
            insertSettingValues("122", "122", "Options", "Manual Tag", "00", "00:No Auto,XXXX, 11:Auto,C-X-XXX");
            insertSettingValues("123", "123", "Options", "Tracking Cashdrawer", "0", "0:No Tracking, 1:By Station");
            insertSettingValues("124", "124", "Options", "Popup Note", "1", "0:No Popup, 1:Popup");
            insertSettingValues("125", "125", "Options", "Creditcard Receipt", "2", "0:No Receipt, 1:1 Copy, 2:2 Copies");
            insertSettingValues("126", "126", "Options", "Scale Company", "0", "0:No, Saltner, AND");
            insertSettingValues("127", "127", "Options", "Press Only Option", "0", "0:Old style, 1:Hot button");
            insertSettingValues("128", "128", "Options", "Scale Weight Way", "2", "0:Exact, 1:Round Off, 2:Round Up");
            insertSettingValues("129", "129", "Options", "Option Click Force", "0", "0:No Click, 1:Must Click");
            insertSettingValues("130", "130", "Options", "Automatic Pickup Receipt", "0", "0:No Print, 1:Print");
            insertSettingValues("131", "131", "Options", "Shirt Tag", "1", "0:No Print, 1:Print");
            insertSettingValues("132", "132", "Options", "Logo", "1", "0:No Logo, 1:Logo+Name, 2:Logo Only");
            insertSettingValues("133", "133", "Options", "EndLine3 Location", "0", "0:Bottom, 1:Top");
            insertSettingValues("134", "134", "Options", "Card Receipt Print", "0", "0:Pos Printer, 1:Terminal");
            insertSettingValues("135", "135", "Options", "Scale Entry Disable", "0", "0:Not Block, 1:Block");
            insertSettingValues("136", "136", "Options", "Billing Option", "1", "0:DropDate, 1:PickupDate");
            insertSettingValues("137", "137", "Options", "Zero Pay", "0.00", "0:No Zero Pay, X.XX:Surcharge Rate");
            insertSettingValues("138", "138", "Options", "Second Display", "0", "0:No 2nd Display, 1:2nd Display");
            insertSettingValues("139", "139", "Options", "Text Color 2ndDisp", "0", "0:Black, 1:White");
            insertSettingValues("140", "140", "Options", "Top Message 2ndDisp", "", "");
            insertSettingValues("141", "141", "Options", "Bottom Message 2ndDisp", "", "");
            insertSettingValues("142", "142", "Options", "Customer Picture Folder", "", "");
            insertSettingValues("143", "143", "Options", "Clouding Host Addr", "", "");
            insertSettingValues("144", "144", "Options", "Clouding Username", "", "");
            insertSettingValues("145", "145", "Options", "Clouding Passcode", "", "");
            insertSettingValues("146", "146", "Options", "Clouding Storecode", "", "");
            insertSettingValues("147", "147", "Options", "Clouding Delivery", "0", "");
            insertSettingValues("148", "148", "Options", "Default Employee ID", "1", "");
            insertSettingValues("149", "149", "Options", "Set Default Employee", "0", "");
            insertSettingValues("150", "150", "Options", "Weight Accumulation Way", "0", "");
            insertSettingValues("151", "151", "Options", "Invoice Option2", "0", "");
            insertSettingValues("152", "152", "Options", "Zeropay Description", "Zeropay", ""); 

            // Rows 153 to 161 back the SMS controls on this screen. setValues reads 153, 154, 155,
            // 156 and 161, and btnSave_Click encrypts non-empty values of 154 and 155 before
            // writing them.
            insertSettingValues("153", "153", "Options", "UsePremiumSMS", "0", "UsePremiumSMS");
            insertSettingValues("154", "154", "Options", "SMS_SID", "", "SMS_SID");
            insertSettingValues("155", "155", "Options", "SMS_AuthToken", "", "SMS_AuthToken");
            insertSettingValues("156", "156", "Options", "SMS_SenderPhoneNo", "", "SMS_SenderPhoneNo");
            insertSettingValues("157", "157", "Options", "UseTextReceipt", "0", "UseTextReceipt");
            // Dates and counters are stored as text like every other Value. This string is written
            // as given, and nothing in this class parses it.
            insertSettingValues("158", "158", "Options", "SMS_StartDate", "1/1/2000", "UseTextReceipt");
            insertSettingValues("159", "159", "Options", "SMS_LastUsedDate", "1/1/2000", "UseTextReceipt");
            insertSettingValues("160", "160", "Options", "SMS_Count", "0", "UseTextReceipt");
            insertSettingValues("161", "161", "Options", "SMS_MessageLimit", "2000", "UseTextReceipt");

            System.Windows.MessageBox.Show("2/2");
            //===========================================Royal==============================================
            insertSettingValues("500", "500", "Options", "R:Business Phone No", "0", "0:No, ex)XXX-XXX-XXXX");
            insertSettingValues("501", "501", "Options", "R:Pickup Retrun Screen", "0", "0:No 1:Show");
            insertSettingValues("502", "502", "Options", "R:Alteration Popup", "0", "0:No 1:Popup Options");
            insertSettingValues("503", "503", "Options", "R:Print Emp Report", "1", "0:Hide Print 1:Not Hide");
            insertSettingValues("504", "504", "Options", "R:Seperate Reprot WF & Drop", "1", "0:No Seperate 1:Seperate");
            insertSettingValues("505", "505", "Options", "R:Print Receipt SalesItems", "1", "0:No Print 1:Defalult Print");
            // No row with ID 506 is inserted here; the IDs go from 505 to 507.
            insertSettingValues("507", "507", "Options", "R:Employee Cashdrawer", "0", "0:No Assign, 1:Assign Cashdrawer");
            insertSettingValues("508", "508", "Options", "R:Pickup Without Pay", "0", "0:Not Hide, 1:Hide");

            // Colour values are stored as eight-digit hexadecimal text, some with and some without
            // a leading '#'. The Value and Comment receive the same text.
            insertSettingValues("601", "601", "Options", "Fabric Color", @"#FF9CC8F5", @"#FF9CC8F5");
            insertSettingValues("602", "602", "Options", "Color Color", @"#FFFFFFFF", @"#FFFFFFFF");
            insertSettingValues("603", "603", "Options", "Upcharge Color", @"FFF3F380", "FFF3F380");
            insertSettingValues("604", "604", "Options", "Others Color", @"FFB5F5A4", "FFB5F5A4");
            insertSettingValues("605", "605", "Options", "Alteration Color", @"#FFF7C6C1", @"#FFF7C6C1");
            
            insertSettingValues("801", "801", "Options", "Coupon Count Method", "0", "A10: A-Count, 10 Times");

            insertSettingValues("900", "900", "Options", "Demo String", "", "Scale");

            // The Menu and Manage rows hold small integer codes as text. The menu defaults differ
            // per slot, while every Manage slot from 921 to 931 defaults to "4".
            insertSettingValues("901", "901", "Options", "Menu C1", "0", "");
            insertSettingValues("902", "902", "Options", "Menu C2", "9", "");
            insertSettingValues("903", "903", "Options", "Menu C3", "1", "");
            insertSettingValues("904", "904", "Options", "Menu L1", "2", "");
            insertSettingValues("905", "905", "Options", "Menu L2", "3", "");
            insertSettingValues("906", "906", "Options", "Menu L3", "4", "");
            insertSettingValues("907", "907", "Options", "Menu L4", "5", "");
            insertSettingValues("908", "908", "Options", "Menu R1", "-1", "");
            insertSettingValues("909", "909", "Options", "Menu R2", "-1", "");
            insertSettingValues("910", "910", "Options", "Menu R3", "-1", "");
            insertSettingValues("911", "911", "Options", "Menu R4", "10", "");

            insertSettingValues("921", "921", "Options", "Manage C1", "4", "");
            insertSettingValues("922", "922", "Options", "Manage C2", "4", "");
            insertSettingValues("923", "923", "Options", "Manage C3", "4", "");
            insertSettingValues("924", "924", "Options", "Manage L1", "4", "");
            insertSettingValues("925", "925", "Options", "Manage L2", "4", "");
            insertSettingValues("926", "926", "Options", "Manage L3", "4", "");
            insertSettingValues("927", "927", "Options", "Manage L4", "4", "");
            insertSettingValues("928", "928", "Options", "Manage R1", "4", "");
            insertSettingValues("929", "929", "Options", "Manage R2", "4", "");
            insertSettingValues("930", "930", "Options", "Manage R3", "4", "");
            insertSettingValues("931", "931", "Options", "Manage R4", "4", "");

            // Wash Fold Button is inserted twice, as ID 120 and as ID 941, with the same default
            // "0"; each is a separate row.
            insertSettingValues("941", "941", "Options", "Wash Fold Button", "0", "0:Wash Fold, 1:Kids");

            insertSettingValues("998", "998", "Options", "Shirt No", "0", "Shirt Invoice No");

            // The final "Done" box is followed by a dlgOK reminder, whose text is set through
            // StrInformation before ShowDialog displays it.
            System.Windows.MessageBox.Show("Done");
            dlgOK dlg2 = new dlgOK();
            dlg2.StrInformation = "Please check EDC License";
            dlg2.ShowDialog();
        }

        /// <summary>
        /// Inserts one zSetting row on its own connection. Parameters are typed: ID and OrderNo as
        /// Int, GroupCode, Description and Value as VarChar, and Comment as NVarChar. SqlClient
        /// converts the string arguments when the command runs, so a non-numeric ID would fail at
        /// ExecuteNonQuery and be swallowed by the catch below.
        /// </summary>
        private void insertSettingValues(string parID, string parOrderNo, string parGroupCode, string parDescription, string parValue, string parComment)
        {
            // Created outside the try so that the catch can close it whether Open or
            // ExecuteNonQuery failed.
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "insert into zSetting ( ID, OrderNo, GroupCode, Description, Value, Comment )  " +
                       " values (@ID, @OrderNo, @GroupCode, @Description, @Value, @Comment ) ";

                cmd.Parameters.Add("@ID", SqlDbType.Int);
                cmd.Parameters.Add("@OrderNo", SqlDbType.Int);
                cmd.Parameters.Add("@GroupCode", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@Value", SqlDbType.VarChar, 100);
                // Comment is the only NVarChar parameter, so it can carry characters outside the
                // code page used for the VarChar ones.
                cmd.Parameters.Add("@Comment", SqlDbType.NVarChar, 100);

                // String values are assigned to Int parameters, and the conversion to integers
                // happens when the command executes; for example, "33" is sent as 33.
                cmd.Parameters["@ID"].Value = parID;
                cmd.Parameters["@OrderNo"].Value = parOrderNo;
                cmd.Parameters["@GroupCode"].Value = parGroupCode;
                cmd.Parameters["@Description"].Value = parDescription;
                cmd.Parameters["@Value"].Value = parValue;
                cmd.Parameters["@Comment"].Value = parComment;

                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception)
            {
                // Any failure ends here without a message, and the caller continues as if the row
                // had been inserted.
                conn.Close();
            }
        }

        /// <summary>
        /// Resets IsCharged on every Invoice row, since the UPDATE has no WHERE clause. SQL Server
        /// converts the string 'False' to bit 0.
        /// </summary>
        private void btnUpdateIsCharged_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                connCentral.Open();
                SqlCommand cmdCentral = connCentral.CreateCommand();

                cmdCentral.CommandText = "Update Invoice set IsCharged = 'False' ";
                cmdCentral.ExecuteNonQuery();

                connCentral.Close();

                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        } 

        /// <summary>
        /// Adds eight Customer columns in one batch, then retries seven of them one by one, each in
        /// its own try. A retry for a column that already exists ends in its catch with an error
        /// box, and the next retry still runs. VIP appears only in the batch.
        /// </summary>
        private void btnAlterCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [VIP] [int]  default 0 NOT NULL;"
                            + "Alter TABLE [dbo].[Customer] ADD [IntCom1] [int]  default 0 NOT NULL; "
                            + "Alter TABLE [dbo].[Customer] ADD [IntCom2] [int]  default 0 NOT NULL;"
                            + "Alter TABLE [dbo].[Customer] ADD [IntCom3] [int]  default 0 NOT NULL;"
                            + "Alter TABLE [dbo].[Customer] ADD [StrCom1] [varchar](20) default '' NOT NULL;"
                            + "Alter TABLE [dbo].[Customer] ADD [StrCom2] [varchar](20) default '' NOT NULL;"
                            + "Alter TABLE [dbo].[Customer] ADD [Wholesale] [Bit] default 'False';"
                            + "Alter TABLE [dbo].[Customer] ADD [StrCom3] [varchar](30) default '' NOT NULL;",
                             new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                // Runs whether the batch above succeeded or failed, so a column the batch could
                // not add still gets its own attempt.
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [IntCom1] [int]  default 0 NOT NULL; ", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [IntCom2] [int]  default 0 NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [IntCom3] [int]  default 0 NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [StrCom1] [varchar](20) default '' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [StrCom2] [varchar](20) default '' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                // Here Wholesale is declared NOT NULL with default 'False'. When the column is
                // added, SQL Server fills existing rows with that default as bit 0.
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [Wholesale] [Bit] default 'False' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [StrCom3] [varchar](30) default '' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

                // The closing "Done!" appears only when this last ALTER, for StrCom3, succeeds.
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Adds both Credit columns in a single ALTER TABLE statement, so they are added together
        /// or, on failure, not at all. NOT NULL with a '' default fills existing rows with empty
        /// strings.
        /// </summary>
        private void btnAlterCredit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Credit] ADD  [StrCom1] [varchar](40) default '' NOT NULL, "
                                    + "[StrCom2] [varchar](20) default '' NOT NULL "
                    , new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Credit Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Takes no event arguments and is called from btnUpdateSetting_Click. It widens
        /// zSetting.Value to varchar(100) and reports a failure without throwing, so the caller
        /// continues.
        /// </summary>
        private void btnAlterSetting()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE[dbo].[zSetting] " +
                        "ALTER COLUMN[Value][VarChar](100) ; ", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Setting Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resizes seven AccountGroup columns and adds Email in one batch. The sizes set here, for
        /// example 2 characters for State and 8 for Zipcode, cap what later inserts and updates can
        /// store.
        /// </summary>
        private void btnAlterAccountGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [GroupName] [varchar](20) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [PhoneNo] [varchar](15) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [ContactPerson] [varchar](30);" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [Address] [varchar](30) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [City] [varchar](30) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [State] [varchar](2) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ALter Column [Zipcode] [varchar](8) ;" +
                    "Alter TABLE [dbo].[AccountGroup]  " +
                    "ADD [Email] [varchar](40) default '' NOT NULL ;"
                        , new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Credit Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Creates Holidays and seeds three fixed-date rows only when the table is missing, so
        /// repeated clicks do not duplicate the seeds. createHolidays reports its own failure and
        /// returns normally, so the inserts and the success box still follow a failed create.
        /// </summary>
        private void btnCreateTablesHolidays_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                booHolidays = checkHolidaysTable();

                if (!booHolidays)
                {
                    createHolidays();

                    // The date is month/day text without a year, stored in a char(10) column, so
                    // it is right-padded with spaces to ten characters.
                    insertHolidays("New Year's Day", "01/01", "");
                    insertHolidays("Indenpence Day", "07/04", "");
                    insertHolidays("Christmas Day", "12/25", "");

                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same existence test as checkAccountPaymentTable, for the Holidays table. A failed query
        /// is reported and yields false, which makes the caller try to create the table.
        /// </summary>
        private bool checkHolidaysTable()
        {
            bool Result = false;

            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='Holidays'";
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkHolidaysTable - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// HolidayDate is char(10) text rather than a date type, which is why insertHolidays passes
        /// month/day strings with no year.
        /// </summary>
        private void createHolidays()
        {

            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[Holidays]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[Description] [varchar](30) NOT NULL,"
                            + "[HolidayDate] [char] (10) NOT NULL,"
                            + "[Comment] [varchar](30) NULL, "
                        + "CONSTRAINT [PK_Holidays] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same existence test, for CCTransactions; btnCreateTablesCreditCardTrasactions_Click uses
        /// it to decide whether to create the table.
        /// </summary>
        private bool checkCCTransactionsTable()
        {
            bool Result = false;

            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CCTransactions'";
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkCCTransactionsTable - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Apart from the identity ID, only TrDate, Amount, Name, BogusNum and ExpDate are NOT
        /// NULL, so an insert must supply those five and may leave out the rest.
        /// </summary>
        private void createCCTransactions()
        {

            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CCTransactions]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[TrDate] [DateTime] NOT NULL,"
                            + "[Amount] [money] NOT NULL,"
                            + "[Name] [varchar](30) NOT NULL,"
                            + "[BogusNum] [varchar](4) NOT NULL,"
                            + "[ExpDate] [varchar](6) NOT NULL,"
                            + "[AuthCode] [varchar](15) NULL, "
                            + "[RefNum] [varchar](5) NULL, "
                            + "[Message] [varchar](20) NULL, "
                            + "[Comment] [varchar](20) NULL, "
                            + "[Kinds] [int] NULL, "
                            + "[InvoiceNos] [varchar](20) NULL, "
                        + "CONSTRAINT [PK_CCTransactions] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Inserts one Holidays row on a new connection and shows any error with the full exception
        /// text. The holidays handler calls it three times in a row, so each failing insert
        /// produces its own box.
        /// </summary>
        private void insertHolidays(string parDescription, string parDate, string parComment)
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "insert into Holidays ( Description, HolidayDate, Comment )  " +
                       " values (@Description, @HolidayDate, @Comment ) ";

                cmd.Parameters.Add("@Description", SqlDbType.VarChar, 30);
                // Char is declared without a size, so SqlClient takes the size from the assigned
                // value, for example 5 for a month/day string.
                cmd.Parameters.Add("@HolidayDate", SqlDbType.Char);
                cmd.Parameters.Add("@Comment", SqlDbType.NVarChar, 30);
                cmd.Parameters["@Description"].Value = parDescription;
                cmd.Parameters["@HolidayDate"].Value = parDate;
                cmd.Parameters["@Comment"].Value = parComment;

                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Creates CCTransactions only when checkCCTransactionsTable finds no table.
        /// createCCTransactions swallows its own errors, so "Created Sucessfully" is shown even
        /// when the CREATE failed and was reported.
        /// </summary>
        private void btnCreateTablesCreditCardTrasactions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkCCTransactionsTable())
                {
                    createCCTransactions();
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Uses SalesCategory as the marker for all four sales tables, so the outcome depends on
        /// that one table alone.
        /// </summary>
        private void btnCreateTablesSalesItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkSaleItemsTable())
                {
                    createSaleItems();
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Checks only for SalesCategory, although createSaleItems makes four tables. If
        /// SalesCategory exists, none of them is created; if it is missing, all four CREATEs are
        /// attempted.
        /// </summary>
        private bool checkSaleItemsTable()
        {
            bool Result = false;

            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='SalesCategory'";
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkSaleItemsTable - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Four CREATE TABLE commands run in order inside one try. The first one that throws, for
        /// example because its table already exists, jumps to the catch, and the remaining tables
        /// are not created.
        /// </summary>
        private void createSaleItems()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesCategory]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[Description] [varchar](50) NULL,"
                            + "[TaxRate] [real] NULL,"
                            + "[DisplayOrder] [int] NULL,"
                            + "[ColorCode] [varchar](10) NULL,"
                            + "[Active] [bit] NULL, "
                        + "CONSTRAINT [PK_SalesCategory] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

                // SalesInvoice is keyed by a uniqueidentifier with no default, so every insert has
                // to supply its own Guid.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesInvoice]"
                            + "([ID] [uniqueidentifier] NOT NULL,"
                            + "[ReceiptNo] [varchar](10) NULL,"
                            + "[EmployeeID] [int] NULL,"
                            + "[TrDate] [datetime] NULL,"
                            + "[Subtotal] [money] NULL,"
                            + "[Discount] [money] NULL, "
                            + "[Tax] [money] NULL, "
                            + "[Credit] [money] NULL, "
                            + "[Amount] [money] NULL, "
                            + "[Paytype] [int] NULL, "
                            + "[PayCash] [money] NULL, "
                            + "[PayCard] [money] NULL, "
                            + "[PayCheck] [money] NULL, "
                            + "[PayCredit] [money] NULL, "
                            + "[Void] [bit] NULL, "
                            + "[VoidEmpID] [int] NULL, "
                        + "CONSTRAINT [PK_SalesInvoice] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

                // SalesInvoiceItem.InvoiceID holds the parent SalesInvoice ID. btnTemp1_Click
                // fills both ID columns, creating ID with Guid.NewGuid and copying InvoiceID from
                // the SalesInvoice row.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesInvoiceItem]"
                            + "([ID] [uniqueidentifier] NOT NULL,"
                            + "[InvoiceID] [uniqueidentifier] NULL,"
                            + "[ReceiptNo] [varchar](10) NULL,"
                            + "[SerialNo] [int] NULL,"
                            + "[Description] [varchar](50) NULL,"
                            + "[UnitPiece] [int] NULL, "
                            + "[UnitPrice] [money] NULL, "
                            + "[Quantity] [int] NULL, "
                            + "[TotalPieces] [int] NULL, "
                            + "[TotalAmount] [money] NULL, "
                            + "[ItemID] [int] NULL, "
                            + "[Ext02] [int] NULL, "

                        + "CONSTRAINT [PK_SalesInvoiceItem] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

                // In SalesItem only Supplier is NOT NULL besides the identity ID, so inserts may
                // leave every other column null but must give Supplier.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesItem]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[Description] [varchar](50) NULL,"
                            + "[UPC] [varchar](20) NULL,"
                            + "[ItemNumber] [varchar](20) NULL,"
                            + "[SalesCategory] [int] NULL,"
                            + "[SalesPrice] [money] NULL, "
                            + "[TaxRate] [real] NULL, "
                            + "[Price1] [money] NULL, "
                            + "[Price2] [money] NULL, "
                            + "[Price3] [money] NULL, "
                            + "[Price4] [money] NULL, "
                            + "[Price5] [money] NULL, "
                            + "[CostPrice] [money] NULL, "
                            + "[StockLevel] [int] NULL, "
                            + "[MinStockLevel] [int] NULL, "
                            + "[Manufacturer] [int] NULL, "
                            + "[Supplier] [int] NOT NULL, "
                            + "[DisplayOrder] [int] NULL, "
                            + "[Active] [bit] NULL, "

                        + "CONSTRAINT [PK_SalesItem] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Creates TimecardHistory only when checkTimecardTable returns false. That also happens
        /// after a failed check, which is reported first.
        /// </summary>
        private void btnCreateTableTimecard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkTimecardTable())
                {
                    createTimecard();
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        private bool checkTimecardTable()
        {
            bool Result = false;

            // INFORMATION_SCHEMA names are compared under the catalog's collation, so this
            // spelling finds TimecardHistory when the collation is case-insensitive.
            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='Timecardhistory'";
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkTimecardTable - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// The clock date and time are stored in separate columns, ClockDate as datetime and
        /// ClockTime as time(7). InOrOut is a smallint, and every column except ID is nullable.
        /// </summary>
        private void createTimecard()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[TimecardHistory]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[UserID] [int] NULL,"
                            + "[ClockDate] [datetime] NULL,"
                            + "[ClockTime] [time](7) NULL,"
                            + "[InOrOut] [smallint] NULL,"
                            + "[Ext01] [int] NULL,"
                            + "[Ext02] [varchar](20) NULL, "
                            + "[Active] [bit] NULL, "
                        + "CONSTRAINT [PK_TimecardHistory] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create TimecardHistory - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same create-if-missing pattern, applied to CCToken.
        /// </summary>
        private void btnCreateTableToken_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkTokenTable())
                {
                    createCCToken();
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        private bool checkTokenTable()
        {
            bool Result = false;

            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CCToken'";
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkCCToken - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Active defaults to 1 but stays nullable. The varchar widths, for example 4 for Last and
        /// 5 for Zip, cap what inserts can store.
        /// </summary>
        private void createCCToken()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CCToken]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[CustomerID] [int] NULL,"
                            + "[CustomerKey] [varchar](10) NULL,"
                            + "[Name] [varchar](20) NULL, "
                            + "[Token1] [varchar](10) NULL,"
                            + "[Token2] [varchar](10) NULL,"
                            + "[Last] [varchar](4) NULL,"
                            + "[Exp] [varchar](8) NULL,"
                            + "[CVV] [varchar](5) NULL,"
                            + "[Street] [varchar](7) NULL,"
                            + "[Zip] [varchar](5) NULL,"
                            + "[Ext01] [varchar](10) NULL, "
                            + "[Ext02] [varchar](20) NULL, "
                            + "[CreatedDate] [datetime] NULL,"
                            + "[Active] [bit] DEFAULT 1, "
                        + "CONSTRAINT [PK_CCToken] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same create-if-missing pattern; checkCashDrResetTable and createCCCashDrReset both
        /// target the CashDrReset table.
        /// </summary>
        private void btnCashDrawerReset_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (!checkCashDrResetTable())
                {
                    createCCCashDrReset();
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + ex.Message.ToString());
            }
        }

        private bool checkCashDrResetTable()
        {
            bool Result = false;

            string StrSql = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CashDrReset'";

            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sql = string.Format(StrSql, "DISPLAY_STAT");
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        var res = cmd.ExecuteScalar();
                        Result = (res == null) ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error - checkCashDrResetTable - " + ex.Message.ToString());
            }

            return Result;
        }

        /// <summary>
        /// BeginBalance and EndBalance are NOT NULL with a default of 0, so a row inserted without
        /// balances starts at 0 for both.
        /// </summary>
        private void createCCCashDrReset()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CashDrReset]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[CreatedDate] [datetime] NULL,"
                            + "[EmpID] [int] NULL,"
                            + "[BeginBalance] [money] default 0 NOT NULL,"
                            + "[EndBalance] [money] default 0 NOT NULL,"
                            + "[Ext01] [varchar](10) NULL, "
                            + "[Ext02] [varchar](10) NULL, "
                            + "[Active] [bit] DEFAULT 1, "
                        + "CONSTRAINT [PK_CashDrReset] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Creates WashFoldTr without an existence check, so a second click fails in the CREATE and
        /// shows its error. The closing message sits outside the try and is shown in both cases.
        /// </summary>
        private void btnWashFoldTr_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[WashFoldTr]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[InvoiceNo] [int] NULL,"
                            + "[CustomerID] [int] NULL,"
                            + "[Lb] [int] NULL,"
                            + "[Amount] [Money] NULL,"
                            + "[CoinCost] [Money] NULL,"
                            + "[DropDate] [datetime] NULL,"
                            + "[DropEmp] [int] NULL,"
                            + "[PickupDate] [datetime] NULL, "
                            + "[PickupEmp] [int] NULL, "
                            + "[Emp02] [int] NULL, "
                            + "[Emp03] [int] NULL, "
                            + "[Emp04] [int] NULL, "
                            + "[StrCom1] [varchar](10) NULL, "
                            + "[StrCom2] [varchar](10) NULL, "
                            + "[IntCom1] int, "
                            + "[IntCom2] int, "

                            + "[Active] [bit] DEFAULT 1, "
                        + "CONSTRAINT [PK_WashFoldTr] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }

            System.Windows.MessageBox.Show("Created WashFoldTr Table");
        }

        /// <summary>
        /// Copies each final, non-voided Invoice with WFPcs = 0 into WashFoldTr, one insert per
        /// invoice. It keeps InvoiceNo, CustomerID, Amount, DropDate and DropEmpID and fills the
        /// other columns with fixed defaults. Nothing checks for rows already in WashFoldTr, so
        /// running it again inserts each invoice again.
        /// </summary>
        private void btnTemp_Click_01(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                SqlDataAdapter dataAdapterInvoice2 = new SqlDataAdapter(new SqlCommand("Select * From Invoice "
                                + "where ( Voided = 'False' ) and FinalVersion = 'True' and WFPcs = 0 "
                        , connCentral)
                { CommandType = CommandType.Text });

                DataSet dataSetInvoice2 = new DataSet();
                // Fill opens the closed connCentral itself and closes it again when it finishes,
                // which is why connCentral is never opened explicitly. The whole result set is
                // held in memory before the inserts start.
                dataAdapterInvoice2.Fill(dataSetInvoice2);

                // A second connection is opened once and shared by every insert in the loop,
                // instead of one connection per row.
                SqlConnection connCentral2 = new SqlConnection(connectionString);
                connCentral2.Open();

                for (int i = 0; i < dataSetInvoice2.Tables[0].Rows.Count; i++)
                {
                    // Creating a new command per row means the sixteen parameters are declared
                    // afresh for each invoice.
                    SqlCommand cmdCentral2 = connCentral2.CreateCommand();

                    cmdCentral2.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, Emp04, StrCom1, StrCom2, IntCom1, IntCom2 )  " +
                            "Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @Emp04, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";

                    cmdCentral2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Lb", SqlDbType.Int);     
                    cmdCentral2.Parameters.Add("@Amount", SqlDbType.Money);   
                    cmdCentral2.Parameters.Add("@CoinCost", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@DropDate", SqlDbType.DateTime);
                    cmdCentral2.Parameters.Add("@DropEmp", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    cmdCentral2.Parameters.Add("@PickupEmp", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp02", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp03", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp04", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                    cmdCentral2.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                    cmdCentral2.Parameters.Add("@IntCom1", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@IntCom2", SqlDbType.Int);

                    // InvoiceNo, CustomerID and DropEmp are read as strings and converted to Int
                    // when the command runs; for example, "1045" is sent as 1045. An empty string
                    // would fail the conversion and stop the loop in the catch.
                    cmdCentral2.Parameters["@InvoiceNo"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["InvoiceNo"]);
                    cmdCentral2.Parameters["@CustomerID"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["CustomerID"]);
                    cmdCentral2.Parameters["@Lb"].Value = 0;
                    cmdCentral2.Parameters["@Amount"].Value = Convert.ToDecimal(dataSetInvoice2.Tables[0].Rows[i]["Amount"]);
                    // The parameter is declared Int, so 0.0m is sent as 0.
                    cmdCentral2.Parameters["@CoinCost"].Value = 0.0m;
                    cmdCentral2.Parameters["@DropDate"].Value = Convert.ToDateTime(dataSetInvoice2.Tables[0].Rows[i]["DropDate"]);
                    cmdCentral2.Parameters["@DropEmp"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["DropEmpID"]);
                    // DBNull.Value sends SQL NULL. Assigning a C# null instead would leave the
                    // parameter without a value, and the insert would fail.
                    cmdCentral2.Parameters["@PickupDate"].Value = System.DBNull.Value;
                    cmdCentral2.Parameters["@PickupEmp"].Value = System.DBNull.Value;
                    // Emp02 to Emp04 are written as -1 rather than NULL, while IntCom1 and IntCom2
                    // get 0 and StrCom1 and StrCom2 get empty strings.
                    cmdCentral2.Parameters["@Emp02"].Value = -1;
                    cmdCentral2.Parameters["@Emp03"].Value = -1;
                    cmdCentral2.Parameters["@Emp04"].Value = -1;
                    cmdCentral2.Parameters["@StrCom1"].Value = "";
                    cmdCentral2.Parameters["@StrCom2"].Value = "";
                    cmdCentral2.Parameters["@IntCom1"].Value = 0;
                    cmdCentral2.Parameters["@IntCom2"].Value = 0;
                   cmdCentral2.ExecuteNonQuery();
                }

                // Inserts made before any exception stay in WashFoldTr, because no transaction
                // wraps the loop.
                connCentral.Close();
                connCentral2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Performs the same copy as btnTemp_Click_01, line for line; running both inserts each
        /// qualifying invoice twice.
        /// </summary>
        private void btnTemp_Click_0707(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                SqlDataAdapter dataAdapterInvoice2 = new SqlDataAdapter(new SqlCommand("Select * From Invoice "
                                + "where ( Voided = 'False' ) and FinalVersion = 'True' and WFPcs = 0 "
                        , connCentral)
                { CommandType = CommandType.Text });

                DataSet dataSetInvoice2 = new DataSet();
                dataAdapterInvoice2.Fill(dataSetInvoice2);

                SqlConnection connCentral2 = new SqlConnection(connectionString);
                connCentral2.Open();

                for (int i = 0; i < dataSetInvoice2.Tables[0].Rows.Count; i++)
                {
                    SqlCommand cmdCentral2 = connCentral2.CreateCommand();

                    cmdCentral2.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, Emp04, StrCom1, StrCom2, IntCom1, IntCom2 )  " +
                            "Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @Emp04, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";

                    cmdCentral2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Lb", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Amount", SqlDbType.Money);
                    cmdCentral2.Parameters.Add("@CoinCost", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@DropDate", SqlDbType.DateTime);
                    cmdCentral2.Parameters.Add("@DropEmp", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    cmdCentral2.Parameters.Add("@PickupEmp", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp02", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp03", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@Emp04", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                    cmdCentral2.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                    cmdCentral2.Parameters.Add("@IntCom1", SqlDbType.Int);
                    cmdCentral2.Parameters.Add("@IntCom2", SqlDbType.Int);

                    cmdCentral2.Parameters["@InvoiceNo"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["InvoiceNo"]);
                    cmdCentral2.Parameters["@CustomerID"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["CustomerID"]);
                    cmdCentral2.Parameters["@Lb"].Value = 0;
                    cmdCentral2.Parameters["@Amount"].Value = Convert.ToDecimal(dataSetInvoice2.Tables[0].Rows[i]["Amount"]);
                    cmdCentral2.Parameters["@CoinCost"].Value = 0.0m;
                    cmdCentral2.Parameters["@DropDate"].Value = Convert.ToDateTime(dataSetInvoice2.Tables[0].Rows[i]["DropDate"]);
                    cmdCentral2.Parameters["@DropEmp"].Value = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["DropEmpID"]);
                    cmdCentral2.Parameters["@PickupDate"].Value = System.DBNull.Value;
                    cmdCentral2.Parameters["@PickupEmp"].Value = System.DBNull.Value;
                    cmdCentral2.Parameters["@Emp02"].Value = -1;
                    cmdCentral2.Parameters["@Emp03"].Value = -1;
                    cmdCentral2.Parameters["@Emp04"].Value = -1;
                    cmdCentral2.Parameters["@StrCom1"].Value = "";
                    cmdCentral2.Parameters["@StrCom2"].Value = "";
                    cmdCentral2.Parameters["@IntCom1"].Value = 0;
                    cmdCentral2.Parameters["@IntCom2"].Value = 0;
                    cmdCentral2.ExecuteNonQuery();
                }

                connCentral.Close();
                connCentral2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// For WashFoldTr rows dropped after a fixed cutoff date, looks up the matching final,
        /// non-voided Invoice and raises WashFoldTr.Amount to the invoice Amount when it is lower.
        /// For example, a WashFoldTr amount of 12.00 against an invoice of 15.50 becomes 15.50,
        /// while 20.00 against 15.50 stays 20.00. A row with no matching invoice is left alone.
        /// </summary>
        private void btnTemp_Click_0925(object sender, RoutedEventArgs e)
        {

            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                // The date literal is compared with a datetime column, so SQL Server converts it
                // using the session's language and date-format settings.
                SqlDataAdapter dataAdapterInvoice2 = new SqlDataAdapter(new SqlCommand("Select * From WashFoldTr "
                                + "where DropDate > '6/30/2017' "

                        , connCentral)
                { CommandType = CommandType.Text });

                DataSet dataSetInvoice2 = new DataSet();
                dataAdapterInvoice2.Fill(dataSetInvoice2);

                SqlConnection connCentral2 = new SqlConnection(connectionString);
                connCentral2.Open();

                // dataSetInvoice and orgAmount are reused across iterations, and dataSetInvoice is
                // replaced by a new DataSet for each row.
                DataSet dataSetInvoice;
                decimal orgAmount;
                orgAmount = 0.0m;

                string StrSql = "";

                for (int i = 0; i < dataSetInvoice2.Tables[0].Rows.Count; i++)
                {
                    // StrSql holds the current invoice number as text, not SQL. AddWithValue sends
                    // it as a string parameter, which SQL Server compares with the InvoiceNo
                    // column.
                    StrSql = Convert.ToString(dataSetInvoice2.Tables[0].Rows[i]["InvoiceNo"]);

                    SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From Invoice "
                                + "Where FinalVersion = 'True' "
                                + "And Voided = 'False' "
                                + "And InvoiceNo = @InvoiceNo"

                        , connCentral2)
                    { CommandType = CommandType.Text });
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@InvoiceNo", StrSql);

                    dataSetInvoice = new DataSet();
                    dataAdapter.Fill(dataSetInvoice);
                    // When several invoices match, only the first row is read.
                    if (dataSetInvoice.Tables[0].Rows.Count > 0)
                    {
                        decimal wfAmount;
                        wfAmount = Convert.ToDecimal(dataSetInvoice2.Tables[0].Rows[i]["Amount"]);
                        orgAmount = Convert.ToDecimal(dataSetInvoice.Tables[0].Rows[0]["Amount"]);
                        if (wfAmount < orgAmount)
                        {
                            SqlCommand cmdCentral2 = connCentral2.CreateCommand();
                            // The UPDATE matches on InvoiceNo alone, so every WashFoldTr row with
                            // that invoice number receives the raised amount, not just the row
                            // being examined.
                            cmdCentral2.CommandText = "update WashFoldTr  Set Amount = @Amount Where InvoiceNo = @InvoiceNo";
                            cmdCentral2.Parameters.AddWithValue("@Amount", orgAmount);
                            cmdCentral2.Parameters.AddWithValue("@InvoiceNo", StrSql);
                            cmdCentral2.ExecuteNonQuery();
                        }
                    }
                }
                connCentral.Close();
                connCentral2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// For each customer, counts the final, non-voided invoices with depositType above 0. The
        /// count is stored in Customer.IntCom2 when it is 7 or less, or when it is 8 or 9 and
        /// LastVisit is before a fixed cutoff date. For example, 5 invoices sets IntCom2 to 5; 9
        /// invoices with a recent LastVisit, or 12 invoices, leaves the customer unchanged.
        /// </summary>
        private void btnTemp_Click_1012(object sender, RoutedEventArgs e)
        {

            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From customer "
                        , connCentral)
                { CommandType = CommandType.Text });

                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                SqlConnection connCentral2 = new SqlConnection(connectionString);
                connCentral2.Open();

                DataSet dataSetInvoice;
                string StrSql = "";
               int count = 0;

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    StrSql = Convert.ToString(dataSet.Tables[0].Rows[i]["id"]);

                    // COUNT(*) always yields one row, so Rows[0] below exists even for a customer
                    // with no invoices, whose count is 0.
                    SqlDataAdapter dataAdapter2 = new SqlDataAdapter(new SqlCommand("Select count(*) as InvoiceCount From Invoice "
                                + "Where FinalVersion = 'True' "
                                + "And Voided = 'False' "
                                + "And depositTYpe > 0 "
                                + "and  invoice.customerid = @CustomerID"

                        , connCentral2)
                    { CommandType = CommandType.Text });
                    dataAdapter2.SelectCommand.Parameters.AddWithValue("@CustomerID", StrSql);

                    dataSetInvoice = new DataSet();
                    dataAdapter2.Fill(dataSetInvoice);
                    // Convert.ToInt16 limits the count to 32767. A larger count throws
                    // OverflowException, which ends the whole loop in the catch.
                    int invoiceCount = Convert.ToInt16(dataSetInvoice.Tables[0].Rows[0]["InvoiceCount"]);

                    // The || short-circuits, so LastVisit is read only for counts of 8 or 9. A
                    // null LastVisit on such a customer makes Convert.ToDateTime throw and stops
                    // the loop, and the earlier updates are kept.
                    if (invoiceCount <= 7 ||
                        (invoiceCount > 7 && invoiceCount < 10 && Convert.ToDateTime(dataSet.Tables[0].Rows[i]["LastVisit"]) < Convert.ToDateTime("9/20/2017") ))
                    {
                        SqlCommand cmdCentral2 = connCentral2.CreateCommand();
                        cmdCentral2.CommandText = "update customer  Set IntCom2 = @IntCom2 Where id = @ID";
                        cmdCentral2.Parameters.AddWithValue("@IntCom2", Convert.ToInt16(dataSetInvoice.Tables[0].Rows[0]["InvoiceCount"]));
                        cmdCentral2.Parameters.AddWithValue("@ID", StrSql);
                        cmdCentral2.ExecuteNonQuery();
                        count++;
                    }
                }

                connCentral.Close();
                connCentral2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }


        }

        /// <summary>
        /// Copies CustCard values from the CustPlus table of an Access database into Customer,
        /// matching on CustomerID. One command with two declared parameters is reused for every
        /// row, with only its values changing. Access rows whose CustomerID has no SQL match update
        /// nothing and raise no error.
        /// </summary>
        private void btnTemp_Click_Win_VipCard(object sender, RoutedEventArgs e)
        {

            try
            {
                int NoOfCustomers = 0;
                string filePath = @"C:\Global\Data\cleaner.mdb";

                SqlConnection conn2 = new SqlConnection(connectionString);
                conn2.Open();
                SqlCommand cmd = conn2.CreateCommand();

                string strPass = "Jet OLEDB:Database Password=ACCESS_DB_PASSWORD";

                // Opens the Access file through the ACE OLE DB provider, which has to be
                // installed. The "Jet OLEDB:Database Password" key supplies the file's database
                // password.
                OleDbConnection conn = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filePath + ";" + strPass);
                conn.Open();

                // Reads every CustPlus row into memory in one Fill before any update runs.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from CustPlus", conn);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                SqlCommand cmd2 = new SqlCommand();
                SqlConnection conn3 = new SqlConnection(connectionString);
                conn3.Open();
                cmd2 = conn3.CreateCommand();

                // Because the parameters are declared once outside the loop and only their Value
                // is set inside, the same command can be executed for each row.
                cmd2.CommandText = "Update Customer Set CustCard = @CustCard Where CustomerID = @CustomerID  ";
                cmd2.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmd2.Parameters.Add("@CustCard", SqlDbType.VarChar, 15);
               
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    NoOfCustomers = dataSet.Tables[0].Rows.Count;

                    for (int i = 0; i < NoOfCustomers; i++)
                    {
                        string atempCustomerID = dataSet.Tables[0].Rows[i]["CustomerID"].ToString();
                        string atempCustCard = dataSet.Tables[0].Rows[i]["CustCard"].ToString();
                        string atempCustMilage = dataSet.Tables[0].Rows[i]["CustMilage"].ToString();

                        // CustomerID is read as text and converted to Int on execution, and
                        // CustCard is sent as VarChar(15).
                        cmd2.Parameters["@CustomerID"].Value = atempCustomerID;
                        cmd2.Parameters["@CustCard"].Value = atempCustCard;

                        cmd2.ExecuteNonQuery();
                    }

                    // "Done" appears only when the Access query returned at least one row; an
                    // empty result closes the connections without a message.
                    System.Windows.MessageBox.Show("Done");
                }

                conn.Close();
                conn2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Same Access-to-SQL pattern. It copies each customer's Percentage into
        /// Customer.DiscountDC, matched on CustomerID.
        /// </summary>
        private void btnTemp_Click_0109(object sender, RoutedEventArgs e)
        {

            try
            {
                int NoOfCustomers = 0;
                string filePath = @"C:\Global\Data\cleaner.mdb";

                SqlConnection conn2 = new SqlConnection(connectionString);
                conn2.Open();
                SqlCommand cmd = conn2.CreateCommand();

                string strPass = "Jet OLEDB:Database Password=ACCESS_DB_PASSWORD";

                OleDbConnection conn = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filePath + ";" + strPass);
                conn.Open();

                // Only rows with a percentage above 0 are fetched, so customers whose Access
                // percentage is 0 keep their current DiscountDC.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from CUstomers where percentage > 0", conn);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                SqlCommand cmd2 = new SqlCommand();
                SqlConnection conn3 = new SqlConnection(connectionString);
                conn3.Open();
                cmd2 = conn3.CreateCommand();

                cmd2.CommandText = "Update Customer Set DiscountDC = @DiscountDC Where CustomerID = @CustomerID  ";
                cmd2.Parameters.Add("@CustomerID", SqlDbType.Int);
                // DiscountDC is sent as SmallInt, so values must fit its range of -32768 to 32767.
                cmd2.Parameters.Add("@DiscountDC", SqlDbType.SmallInt);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    NoOfCustomers = dataSet.Tables[0].Rows.Count;

                    for (int i = 0; i < NoOfCustomers; i++)
                    {
                        string atempCustomerID = dataSet.Tables[0].Rows[i]["CustomerID"].ToString();
                        // Percentage goes through ToString and Convert.ToInt32, so a whole number
                        // such as "15" becomes 15. A fractional text such as "12.5" throws
                        // FormatException and ends the loop in the catch, leaving the earlier rows
                        // updated.
                        int atempCustDisR = Convert.ToInt32(dataSet.Tables[0].Rows[i]["Percentage"].ToString());

                        cmd2.Parameters["@CustomerID"].Value = atempCustomerID;
                        cmd2.Parameters["@DiscountDC"].Value = atempCustDisR;

                        cmd2.ExecuteNonQuery();
                    }

                    System.Windows.MessageBox.Show("Done");
                }

                conn.Close();
                conn2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Opens dlgCompare modally; nothing is read from it afterwards.
        /// </summary>
        private void btnCompare_Click(object sender, RoutedEventArgs e)
        {


            dlgCompare dlg = new dlgCompare();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Adds Description1 and Description2 in one batch, both NOT NULL with an empty-string
        /// default, so existing customers get '' in each.
        /// </summary>
        private void btnAlterCustomerDescription_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [Description1] [varchar](50) default '' NOT NULL;Alter TABLE [dbo].[Customer] ADD [Description2] [varchar](50) default '' NOT NULL;",
                             new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Creates TagAssign without an existence check, like btnWashFoldTr_Click. A repeat click
        /// shows the CREATE error, and the closing message outside the try appears either way.
        /// </summary>
        private void btnTagAssign_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[TagAssign]"
                            + "([ID] [int] IDENTITY(1,1) NOT NULL,"
                            + "[InvoicePID] [int] NULL,"
                            + "[InvoiceNo] [int] NULL,"
                            + "[TagColor] [varchar](20) NULL,"
                            + "[TagNo] [varchar](50) NULL,"
                            + "[CreateDate] [datetime] NULL,"
                            + "[CreateEmp] [int] NULL, "
                            + "[StrCom1] [varchar](10) NULL, "
                            + "[StrCom2] [varchar](20) NULL, "
                            + "[Active] [bit] DEFAULT 1, "
                        + "CONSTRAINT [PK_TagAssign] PRIMARY KEY CLUSTERED "
                        + "([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]"
                        + ") ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + ex.Message.ToString());
            }

            System.Windows.MessageBox.Show("Created TagAssign Table");
        }

        /// <summary>
        /// Sets each active customer's LastVisit to the DropDate of that customer's most recent
        /// final invoice. Voided invoices are not filtered out here, and customers without a final
        /// invoice keep their current LastVisit. "Done" is outside the try and shows even after an
        /// error.
        /// </summary>
        private void btnUpdateLastVisit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From Customer where Active = 'true'", connCentral) { CommandType = CommandType.Text });

                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {                        
                        // A separate connection is created per customer for the invoice query, and
                        // Fill opens and closes it itself.
                        SqlConnection connCentral3 = new SqlConnection(connectionString);
                        // Sorting by DropDate descending puts the latest invoice in Rows[0], which
                        // is the only row read below.
                        SqlDataAdapter dataAdapter3 = new SqlDataAdapter(new SqlCommand("Select * From invoice where ( FinalVersion = 'True') and CustomerID = @CustomerID order by DropDate desc", connCentral3) { CommandType = CommandType.Text });
                        dataAdapter3.SelectCommand.Parameters.AddWithValue("@CustomerID", dataSet.Tables[0].Rows[i]["ID"]);

                        DataSet dataSet3 = new DataSet();
                        dataAdapter3.Fill(dataSet3);

                        if (dataSet3.Tables[0].Rows.Count > 0)
                        {
                            SqlConnection connCentral2 = new SqlConnection(connectionString);
                            connCentral2.Open();
                            SqlCommand cmdCentral1 = connCentral2.CreateCommand();
                            cmdCentral1.CommandText = "Update Customer set LastVisit=@LastVisit Where ID = @CustID ";
                            cmdCentral1.Parameters.Add("@LastVisit", SqlDbType.DateTime);
                            cmdCentral1.Parameters.Add("@CustID", SqlDbType.Int);
                            // CustID is taken from the invoice row, which the query guarantees
                            // equals the customer's own ID.
                            cmdCentral1.Parameters["@LastVisit"].Value = Convert.ToDateTime(dataSet3.Tables[0].Rows[0]["DropDate"]);
                            cmdCentral1.Parameters["@CustID"].Value = Convert.ToInt32(dataSet3.Tables[0].Rows[0]["CustomerID"]);
                            cmdCentral1.ExecuteNonQuery();
                            connCentral2.Close();
                        }
                        connCentral3.Close();
                    }
                }

                connCentral.Close();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            System.Windows.MessageBox.Show("Done");
        }

        private void btnTemp_Click(object sender, RoutedEventArgs e)
        {
            // The button runs moveAddressToCustomer only.
            moveAddressToCustomer();
        }

        /// <summary>
        /// For each AccountGroup, finds the customers with account = 2 in that billing group and
        /// inserts one AccountInvoice row for each of their picked-up, final, non-voided invoices.
        /// There is no try/catch, so any exception propagates to the caller, and nothing checks for
        /// existing AccountInvoice rows, so a second run duplicates every row. It inserts GroupID,
        /// which createAccountPayment does not create and alterAccountPayment adds.
        /// </summary>
        private void moveInvoiceToGroupAccount()
        {

            SqlConnection connCentral = new SqlConnection(connectionString);
            // connCentral is never opened explicitly. Each Fill on it opens and closes it, so it
            // serves the three nested queries in turn.
            SqlDataAdapter dataAdapterAccountGroup = new SqlDataAdapter(new SqlCommand("Select * From AccountGroup ", connCentral) { CommandType = CommandType.Text });

            DataSet dataSetAccountGroup = new DataSet();
            dataAdapterAccountGroup.Fill(dataSetAccountGroup);

            if (dataSetAccountGroup.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dataSetAccountGroup.Tables[0].Rows.Count; i++)
                {
                    SqlDataAdapter dataAdapterCustomer = new SqlDataAdapter(new SqlCommand("Select * From customer where account = 2 and billingGroupID = @GroupID", connCentral) { CommandType = CommandType.Text });
                    dataAdapterCustomer.SelectCommand.Parameters.AddWithValue("@GroupID", dataSetAccountGroup.Tables[0].Rows[i]["ID"].ToString());

                    DataSet dataSetCustomer = new DataSet();
                    dataAdapterCustomer.Fill(dataSetCustomer);

                    if (dataSetCustomer.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < dataSetCustomer.Tables[0].Rows.Count; j++)
                        {
                            SqlDataAdapter dataAdapterInvoice = new SqlDataAdapter(new SqlCommand("Select * From Invoice where  pickupdate is not null and FinalVersion = 'True' and  Voided = 'False' and CustomerID = @CustomerID", connCentral) { CommandType = CommandType.Text });
                            dataAdapterInvoice.SelectCommand.Parameters.AddWithValue("@CustomerID", dataSetCustomer.Tables[0].Rows[j]["ID"].ToString());

                            DataSet dataSetInvoice = new DataSet();
                            dataAdapterInvoice.Fill(dataSetInvoice);

                            if (dataSetInvoice.Tables[0].Rows.Count > 0)
                            {
                                for (int w = 0; w < dataSetInvoice.Tables[0].Rows.Count; w++)
                                {
                                    // Each insert opens its own connection and closes it right
                                    // after, one round trip per invoice.
                                    SqlConnection conn = new SqlConnection(connectionString);
                                    conn.Open();

                                    SqlCommand cmd = conn.CreateCommand();
                                    cmd.CommandText = "insert into AccountInvoice ( CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID,  Active  )  " +
                                           " values (  @CustomerID, @InvoiceNo, @TotalAmount, @Paid, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, @Comment2, @Comment3, @GroupID,  @Active  )";

                                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                                    cmd.Parameters.Add("@TotalAmount", SqlDbType.Decimal);
                                    cmd.Parameters.Add("@Paid", SqlDbType.Decimal);
                                    cmd.Parameters.Add("@Balance", SqlDbType.Decimal);
                                    cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                                    cmd.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                                    cmd.Parameters.Add("@CreateEmp", SqlDbType.Int);
                                    cmd.Parameters.Add("@Comment1", SqlDbType.VarChar, 20);
                                    cmd.Parameters.Add("@Comment2", SqlDbType.VarChar, 20);
                                    cmd.Parameters.Add("@Comment3", SqlDbType.VarChar, 20);
                                    cmd.Parameters.Add("@GroupID", SqlDbType.Int);
                                    cmd.Parameters.Add("@Active", SqlDbType.Bit);

                                    cmd.Parameters["@CustomerID"].Value = dataSetInvoice.Tables[0].Rows[w]["CustomerID"].ToString();
                                    cmd.Parameters["@InvoiceNo"].Value = dataSetInvoice.Tables[0].Rows[w]["InvoiceNo"].ToString();
                                    // Amounts and dates are passed as strings and converted to the
                                    // parameter types when the command runs. Balance starts equal
                                    // to the amount because Paid is 0, so an invoice of 42.50
                                    // yields TotalAmount 42.50, Paid 0 and Balance 42.50.
                                    cmd.Parameters["@TotalAmount"].Value = dataSetInvoice.Tables[0].Rows[w]["Amount"].ToString();
                                    cmd.Parameters["@Paid"].Value = 0.0m;
                                    cmd.Parameters["@Balance"].Value = dataSetInvoice.Tables[0].Rows[w]["Amount"].ToString();
                                    cmd.Parameters["@DropDate"].Value = dataSetInvoice.Tables[0].Rows[w]["DropDate"].ToString();
                                    // CreateDate takes the invoice's PickupDate, which the query
                                    // guarantees is not null, and CreateEmp is fixed at 1.
                                    cmd.Parameters["@CreateDate"].Value = dataSetInvoice.Tables[0].Rows[w]["PickupDate"].ToString();
                                    cmd.Parameters["@CreateEmp"].Value = 1;
                                    // Comment1, a varchar(20) column, holds the invoice's Pieces
                                    // value as text; Comment2 and Comment3 are left empty.
                                    cmd.Parameters["@Comment1"].Value = dataSetInvoice.Tables[0].Rows[w]["Pieces"].ToString();
                                    cmd.Parameters["@Comment2"].Value = "";
                                    cmd.Parameters["@Comment3"].Value = "";
                                    cmd.Parameters["@GroupID"].Value = dataSetAccountGroup.Tables[0].Rows[i]["ID"].ToString();
                                    cmd.Parameters["@Active"].Value = true;
                                    cmd.ExecuteNonQuery();

                                    conn.Close();
                                }
                            }
                        }
                    }
                }
            }

            connCentral.Close();

            System.Windows.MessageBox.Show("Done");
        }

        /// <summary>
        /// Scans every Invoice, loads its items, and appends "10TIMES FREE" to the invoice's
        /// InvoiceMemo when any item description contains "FREE" in any letter case. Exceptions are
        /// not caught here and propagate to the caller. A second run appends the marker again.
        /// </summary>
        private void update10TimeFree()
        {
            SqlConnection connCentral = new SqlConnection(connectionString);
            SqlDataAdapter dataAdapterInvoice = new SqlDataAdapter(new SqlCommand("Select * From Invoice ", connCentral) { CommandType = CommandType.Text });

            DataSet dataSetInvoice = new DataSet();
            dataAdapterInvoice.Fill(dataSetInvoice);
            Guid ggTempid;
            bool tempHave = false;
            string tempMemo = "";
            if (dataSetInvoice.Tables[0].Rows.Count > 0)
            {
                for (int t = 0; t < dataSetInvoice.Tables[0].Rows.Count; t++)
                {
                    // The ID column text is parsed into a Guid, which then serves as the InvoiceID
                    // parameter of the item query and the ID parameter of the update.
                    ggTempid = new Guid(dataSetInvoice.Tables[0].Rows[t]["ID"].ToString());
                    tempMemo = dataSetInvoice.Tables[0].Rows[t]["InvoiceMemo"].ToString();
                    DataSet dataSetItem;
                    SqlDataAdapter dataAdapterItem = new SqlDataAdapter(new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID ) "
                        , connCentral)
                    { CommandType = CommandType.Text });
                    dataAdapterItem.SelectCommand.Parameters.AddWithValue("@InvoiceID", ggTempid);

                    dataSetItem = new DataSet();
                    dataAdapterItem.Fill(dataSetItem);
                    // Reset for each invoice so one invoice's match does not carry over to the
                    // next.
                    tempHave = false;
                    for (int i = 0; i < dataSetItem.Tables[0].Rows.Count; i++)
                    {
                        MainModule.Model.SlipItem anInputSlipItems = new SlipItem();
                        // ToUpper makes the test case-insensitive, and Contains matches anywhere
                        // in the text, so "Free Press" and "CAREFREE" both match. The loop breaks
                        // at the first hit.
                        if (dataSetItem.Tables[0].Rows[i]["ItemDescription"].ToString().ToUpper().Contains("FREE"))
                        {
                            tempHave = true;
                            break;
                        }
                    }
                    if (tempHave)
                    {
                        // The marker is appended with no separator: a memo "Rush" becomes
                        // "Rush10TIMES FREE", and an empty memo becomes just the marker.
                        tempMemo += "10TIMES FREE";
                        SqlConnection conn3 = new SqlConnection(connectionString);
                        conn3.Open();

                        SqlCommand cmdCentral = conn3.CreateCommand();
                        cmdCentral.CommandText = "Update Invoice set InvoiceMemo = @InvoiceMemo where ID = @ID";
                        cmdCentral.Parameters.AddWithValue("@InvoiceMemo", tempMemo);
                        cmdCentral.Parameters.AddWithValue("@ID", ggTempid);
                        cmdCentral.ExecuteNonQuery();
                        conn3.Close();
                    }                    
                }
            }

            connCentral.Close();

            System.Windows.MessageBox.Show("Done");
        }

        /// <summary>
        /// Reads the customers marked DELI = 'Y' from an Access import file. For each one, it sets
        /// Delivery and Address on the SQL Customer row that matches both LastName and MemberID,
        /// with MemberID compared against the Access CUSTNO. A row with no match updates nothing.
        /// </summary>
        private void moveAddressToCustomer()
        {
            // Declared outside the try so the catch can prefix the error text with the CUSTNO that
            // was being processed when the failure happened.
            string brcNo = "";
            try
            {
                int NoOfCustomers = 0;
                int mokmok = 0;

                // Appends keys to a copy of connectionString. When a connection string repeats a
                // keyword the last value wins, so these appended keys replace the configured
                // password, user, catalog and data source. The leading ';' closes the Data Source
                // entry that setDBConnetionInfoString leaves unterminated.
                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=DB_PASSWORD;";
                localConnectionString += "User Id=DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local)" + ",18033";

                SqlConnection conn2;
                SqlCommand cmd = new SqlCommand();

                conn2 = new SqlConnection(localConnectionString);
                conn2.Open();
                cmd = conn2.CreateCommand();

                // This Access file is opened without a database password, unlike the .mdb files
                // the other Access handlers use.
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\import.accdb");
                conn.Open();
                System.Data.OleDb.OleDbDataAdapter dataAdapter6 = new System.Data.OleDb.OleDbDataAdapter("Select * from customer where DELI = 'Y'", conn);
                DataSet dataSet = new DataSet();
                dataAdapter6.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    NoOfCustomers = dataSet.Tables[0].Rows.Count;

                    for (int i = 0; i < NoOfCustomers; i++)
                    {
                        mokmok = i + 1;
                        brcNo = dataSet.Tables[0].Rows[i]["CUSTNO"].ToString();
                        // The same command text and command object serve every row; only the
                        // parameters change.
                        cmd.CommandText = "update customer  Set Delivery = 'True' ,  Address = @Address Where  LastName = @LastName AND  MemberID = @MemberID";
                        // AddWithValue appends new entries instead of replacing ones with the same
                        // name, so Clear removes the previous row's parameters before the three
                        // are added again.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Address", dataSet.Tables[0].Rows[i]["ADDRESS"].ToString());
                        cmd.Parameters.AddWithValue("@LastName", dataSet.Tables[0].Rows[i]["LNAME"].ToString());
                        cmd.Parameters.AddWithValue("@MemberID", dataSet.Tables[0].Rows[i]["CUSTNO"].ToString());
                        cmd.ExecuteNonQuery();
                    }

                    System.Windows.MessageBox.Show("Done");
                }

                conn.Close(); 
                conn2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(brcNo + "--->" + ex.ToString());
            }
        }

        /// <summary>
        /// Empties fifteen tables and deletes the Employee rows whose emplevel is not 0, all in one
        /// batch, without asking for confirmation. Tables that are not listed, such as zSetting,
        /// AccountInvoice and Holidays, keep their data.
        /// </summary>
        private void btnClearDB_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same override as in moveAddressToCustomer: the appended keys replace the
                // configured ones, so the deletes run against the local instance and port given
                // here rather than the configured server.
                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=DB_PASSWORD;";
                localConnectionString += "User Id=DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local)" + ",18033";

                using (SqlCommand cmd = new SqlCommand("delete from income;delete from invoice; delete from invoiceItem;delete from invoiceItemDetails;delete from CCToken;delete from CCTransactions;delete from Customer;delete from Employee where emplevel <> 0;delete from Names;delete from Rack;delete from SalesInvoice;delete from SalesInvoiceItem;delete from SearchHistory;delete from TagAssign;delete from WashFoldTr;delete from TimecardHistory;",
                                 new SqlConnection(localConnectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + ex.Message.ToString());
            }
        }

        //아이템 변경
        private void btnTemp1_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds SalesInvoiceItem rows for the SalesInvoice receipts in a fixed ReceiptNo
            // range, using the ExpenseItems table of an Access file. It matches
            // ExpenseItems.SalesID to ReceiptNo and takes the rows with DelFlag 'N' in Seq order.
            // Before that, it loads every SalesItem ID and description into salesITems.
            try
            {
                // Same local-override connection string as in btnClearDB_Click.
                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=DB_PASSWORD;";
                localConnectionString += "User Id=DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local)" + ",18033";

                SqlConnection connCentral11 = new SqlConnection(localConnectionString);
                connCentral11.Open();
                SqlDataAdapter dataAdapter11 = new SqlDataAdapter(new SqlCommand("Select * From SalesItem ", connCentral11) { CommandType = CommandType.Text });

                DataSet dataSet11 = new DataSet();
                dataAdapter11.Fill(dataSet11);

                if (dataSet11.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet11.Tables[0].Rows.Count; i++)
                    {
                        SalesItemNew aSalesItem = new SalesItemNew();
                        aSalesItem.SalesItemID = Convert.ToString(dataSet11.Tables[0].Rows[i]["ID"]);
                        aSalesItem.SalesItemDesc = Convert.ToString(dataSet11.Tables[0].Rows[i]["Description"]);
                        salesITems.Add(aSalesItem);
                    }
                }
                connCentral11.Close();


                // The same four keys are appended a second time. Since the last value of a
                // repeated keyword wins, the target stays the same as for connCentral11.
                localConnectionString += ";Password=DB_PASSWORD;";
                localConnectionString += "User Id=DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local)" + ",18033";

                SqlConnection connCentral2 = new SqlConnection(localConnectionString);
                connCentral2.Open();
                // Both bounds are inclusive, and ordering by receipt number makes the inserts
                // follow receipt order.
                SqlDataAdapter dataAdapter2 = new SqlDataAdapter(new SqlCommand("Select * From SalesInvoice  where ReceiptNo >= 56181 and ReceiptNo <= 68634 order by receiptno asc", connCentral2) { CommandType = CommandType.Text });

                DataSet dataSet2 = new DataSet();
                dataAdapter2.Fill(dataSet2);

                // One command with its twelve parameters is declared once on connCentral2, which
                // stays open, and only the parameter values change per item row.
                SqlCommand cmdCentral;
                cmdCentral = connCentral2.CreateCommand();
                cmdCentral.CommandText = "insert into SalesInvoiceItem ( ID, InvoiceID, ReceiptNo, SerialNo, Description, UnitPiece, UnitPrice, Quantity,  TotalPieces, TotalAmount,  ItemID, Ext02 )  " +
                          " values ( @ID, @InvoiceID, @ReceiptNo, @SerialNo, @Description, @UnitPiece, @UnitPrice, @Quantity,  @TotalPieces, @TotalAmount,  @ItemID, @Ext02  )";
                cmdCentral.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                cmdCentral.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                cmdCentral.Parameters.Add("@ReceiptNo", SqlDbType.Int);
                cmdCentral.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                cmdCentral.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                cmdCentral.Parameters.Add("@UnitPiece", SqlDbType.Int);
                cmdCentral.Parameters.Add("@UnitPrice", SqlDbType.Money);
                cmdCentral.Parameters.Add("@Quantity", SqlDbType.Int);
                cmdCentral.Parameters.Add("@TotalPieces", SqlDbType.Int);
                cmdCentral.Parameters.Add("@TotalAmount", SqlDbType.Money);
                cmdCentral.Parameters.Add("@ItemID", SqlDbType.Int);
                cmdCentral.Parameters.Add("@Ext02", SqlDbType.Int);

                // The Access file is opened only when the receipt range returned rows.
                if (dataSet2.Tables[0].Rows.Count > 0)
                {
                    string strPass = "Jet OLEDB:Database Password=ACCESS_DB_PASSWORD";
                    System.Data.OleDb.OleDbConnection conn4 = new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\clean.mdb;" + strPass);
                    conn4.Open();

                    for (int i = 0; i < dataSet2.Tables[0].Rows.Count; i++)
                    {
                        // OLE DB binds '?' placeholders by position, so the "@SalesID" name passed
                        // below is ignored and only the order of the added parameters matters.
                        System.Data.OleDb.OleDbDataAdapter dataAdapter3 = new System.Data.OleDb.OleDbDataAdapter("Select * from ExpenseItems where DelFlag = 'N' and SalesID = ? order by Seq asc", conn4);
                        dataAdapter3.SelectCommand.Parameters.AddWithValue("@SalesID", Convert.ToInt32(dataSet2.Tables[0].Rows[i]["ReceiptNo"]));
                        DataSet dataSet3 = new DataSet();
                        dataAdapter3.Fill(dataSet3);

                        if (dataSet3.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < dataSet3.Tables[0].Rows.Count; j++)
                            {
                                Guid newGuid;
                                // Each copied item gets a fresh Guid as its ID, since
                                // SalesInvoiceItem.ID has no default.
                                newGuid = Guid.NewGuid();

                                cmdCentral.Parameters["@ID"].Value = newGuid;
                                cmdCentral.Parameters["@InvoiceID"].Value = new Guid(dataSet2.Tables[0].Rows[i]["ID"].ToString());
                                cmdCentral.Parameters["@ReceiptNo"].Value = Convert.ToInt32(dataSet2.Tables[0].Rows[i]["ReceiptNo"]);
                                cmdCentral.Parameters["@SerialNo"].Value = Convert.ToInt32(dataSet3.Tables[0].Rows[j]["Seq"]);
                                cmdCentral.Parameters["@Description"].Value = Convert.ToString(dataSet3.Tables[0].Rows[j]["ItemName"]);
                                // UnitPiece, Quantity and TotalPieces all take ItemQty, and
                                // UnitPrice and TotalAmount both take ItemPrice. For ItemQty 3 and
                                // ItemPrice 4.00, the row stores 3, 3, 3, 4.00 and 4.00.
                                cmdCentral.Parameters["@UnitPiece"].Value = Convert.ToInt32(dataSet3.Tables[0].Rows[j]["ItemQty"]);
                                cmdCentral.Parameters["@UnitPrice"].Value = Convert.ToDecimal(dataSet3.Tables[0].Rows[j]["ItemPrice"]);
                                cmdCentral.Parameters["@Quantity"].Value = Convert.ToInt32(dataSet3.Tables[0].Rows[j]["ItemQty"]);
                                cmdCentral.Parameters["@TotalPieces"].Value = Convert.ToInt32(dataSet3.Tables[0].Rows[j]["ItemQty"]);
                                cmdCentral.Parameters["@TotalAmount"].Value = Convert.ToDecimal(dataSet3.Tables[0].Rows[j]["ItemPrice"]);
                                // ItemID is fixed at -1 and Ext02 at 0 for every copied item.
                                cmdCentral.Parameters["@ItemID"].Value = -1;
                                cmdCentral.Parameters["@Ext02"].Value = 0;
                                cmdCentral.ExecuteNonQuery();
                            }
                        }
                    }
                    conn4.Close();
                }

                connCentral2.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("DropMain - getRealCustomerID : " + ex.Message.ToString());
            }

            // Outside the try, so "Done" also follows the error box when something failed.
            System.Windows.MessageBox.Show("Done");
        }

        private void btnTemp2_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Finds the Item rows whose itemid occurs more than once and, walking them in itemid
        /// order, adds 10000 to the itemid of each row at an odd index. With itemid 5 on IDs 11 and
        /// 12, index 1 (ID 12) becomes 10005. The alternation runs across the whole list, so with
        /// itemid 5 three times and itemid 7 twice, indexes 1 and 3 change: one row of 5 and the
        /// first row of 7.
        /// </summary>
        private void btnUpdate(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connCentral = new SqlConnection(connectionString);
                // The inner query lists the itemids with COUNT(*) > 1, and the join returns every
                // Item row that carries one of them. Rows that share an itemid have no defined
                // order among themselves.
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT\r\n    y.id,y.itemid\r\n    FROM item y\r\n        INNER JOIN(SELECT\r\n                        itemid, COUNT(*) AS CountOf\r\n                        FROM item\r\n                        GROUP BY itemid\r\n                        HAVING COUNT(*)> 1\r\n                    ) dt ON y.itemid = dt.ItemID\r\n                    order by itemid", connCentral) { CommandType = CommandType.Text });

                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        if ((i % 2) == 1)
                        {
                            SqlConnection connCentral1 = new SqlConnection(connectionString);
                            connCentral1.Open();
                            SqlCommand cmdCentral1 = connCentral1.CreateCommand();
                            // Uses a new connection per update; the +10000 shift moves the row out
                            // of its group of duplicates.
                            cmdCentral1.CommandText = "Update Item set itemid=itemid+10000 Where ID = @ID";
                            cmdCentral1.Parameters.AddWithValue("@ID", Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]));
                            cmdCentral1.ExecuteNonQuery();
                            connCentral1.Close();
                        }
                    }
                }

                connCentral.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            System.Windows.MessageBox.Show("Done");
        }

        #endregion

        #region Setting ...................
        /// <summary>
        /// Leaves the screen without saving, so unsaved settings edits exist only in this control's
        /// settings list.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            returnClicked();
        }

        /// <summary>
        /// Records a checkbox change in the matching settings entry; only chkUsePremiumSMS is
        /// mapped, to OrderNo 153. Any other checkbox leaves aSetting as the fresh Setting created
        /// above, which is not in settings, so the change is not saved.
        /// </summary>
        private void CheckBoxClicked(object sender, RoutedEventArgs e)
        {
            if (!bSetValueDone)
                return;

            System.Windows.Controls.CheckBox aCtl = sender as System.Windows.Controls.CheckBox;
            string ctlName = aCtl.Name;
            MainModule.Setup.Setting aSetting = new MainModule.Setup.Setting();

            try
            {
                switch (ctlName)
                {
                    case "chkUsePremiumSMS":
                        // Find returns null when no zSetting row with OrderNo 153 was loaded. The
                        // next line then throws NullReferenceException, which the catch shows as a
                        // message.
                        aSetting = settings.Find(x => x.OrderNo == "153");
                        break;
                }

                aSetting.Updated = "1";
                // IsChecked is a nullable bool, so an indeterminate (null) state stores "0" just
                // like unchecked.
                if (aCtl.IsChecked == true)
                    aSetting.SetValue = "1";
                else
                    aSetting.SetValue = "0";
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The order matters: settings must be loaded before setValues reads them, and
        /// bSetValueDone turns true only after setValues, so the control changes it causes are not
        /// flagged Updated.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getSettingFromDB();
            bSetValueDone = false;
            setValues();
            bSetValueDone = true;
        }

        /// <summary>
        /// Loads the zSetting rows other than GroupCode 'Printer' into settings through
        /// DBConnectionInfo.dbConnectionString rather than connectionString. The list is cleared
        /// only after Fill succeeds, so a failed query leaves the previous contents in place; the
        /// error is logged to a file and shown.
        /// </summary>
        private void getSettingFromDB()
        {
            try
            {
                SqlConnection dataConn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From zSetting where groupcode <> 'Printer' order by OrderNo;", dataConn) { CommandType = CommandType.Text });

                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                settings.Clear();

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    Setting aSetting;
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        aSetting = new Setting();
                        aSetting.ID = Convert.ToString(dataSet.Tables[0].Rows[i]["ID"]);
                        aSetting.Description = Convert.ToString(dataSet.Tables[0].Rows[i]["Description"]);
                        aSetting.GroupCode = Convert.ToString(dataSet.Tables[0].Rows[i]["GroupCode"]);
                        aSetting.SetValue = Convert.ToString(dataSet.Tables[0].Rows[i]["Value"]);
                        aSetting.Comment = Convert.ToString(dataSet.Tables[0].Rows[i]["Comment"]);
                        aSetting.OrderNo = Convert.ToString(dataSet.Tables[0].Rows[i]["OrderNo"]);
                        // Every loaded entry starts out not Updated, so btnSave_Click writes
                        // nothing until a handler flags an entry.
                        aSetting.Updated = "0";

                        // Values 144 and 145 are stored encrypted and are decrypted here;
                        // btnSave_Click encrypts them again before writing. An empty value is left
                        // unchanged in both directions.
                        switch (aSetting.OrderNo)
                        {
                            case "144":
                            case "145":
                                if (aSetting.SetValue != "")
                                    aSetting.SetValue = MainModule.Common.CommonModule.DecryptString(aSetting.SetValue);
                                break;
                        }

                        settings.Add(aSetting);
                    }
                }
                dataConn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeSetting - getSettingFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("dlgChangeSetting - getSettingFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies selected settings into controls: 153 to the checkbox, 154 and 155 to password
        /// boxes, 156 to the phone text box and 161 to the message-count combo box. A value outside
        /// the handled cases, such as "3" for 153 or "3000" for 161, leaves the control as it was.
        /// </summary>
        private void setValues()
        {
            try
            {
                foreach (Setting aSetting in settings)
                {
                    switch (aSetting.OrderNo)
                    {
                        case "153":
                            switch (aSetting.SetValue)
                            {
                                case "0":
                                    chkUsePremiumSMS.IsChecked = false;
                                    break;
                                case "1":
                                    chkUsePremiumSMS.IsChecked = true;
                                    break;
                            }
                            break;
                        case "154":
                            txtSID.Password = aSetting.SetValue;
                            break;
                        case "155":
                            txtAuthToken.Password = aSetting.SetValue;
                            break;
                        case "156":
                            txtSenderPhoneNo.Text = aSetting.SetValue;
                            break;
                        case "161":
                            switch (aSetting.SetValue)
                            {
                                // Combo index 0 stands for "2000" and index 1 for "4500".
                                // comboBox_SelectionChanged stores the selected item's Content, so
                                // these values round-trip only when the items' texts are these
                                // numbers.
                                case "2000":
                                    cboMessageCount.SelectedIndex = 0;
                                    break;
                                case "4500":
                                    cboMessageCount.SelectedIndex = 1;
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens PopupKeyboardWindow in password mode, prefilled with the box's current password.
        /// The edited text is written back only when ReturnValue is true, and writing it raises the
        /// PasswordBox's PasswordChanged event.
        /// </summary>
        private void ExcuteFocused_Password2(object sender, RoutedEventArgs e)
        {
            try
            {
                string aCtlName = ((PasswordBox)sender).Name;
                string aText = ((PasswordBox)sender).Password;

                PopupKeyboardWindow aPopup = new PopupKeyboardWindow();
                aPopup.inputText = aText;
                aPopup.BPassword = true;
                aPopup.Options = 1;
                aPopup.ShowDialog();

                if (aPopup.ReturnValue)
                    ((PasswordBox)sender).Password = aPopup.inputText;

                // Focusable is set before Focus because Focus does nothing on a non-focusable
                // element. Moving focus to btnClose takes it out of the edited box.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Text-box version of the popup keyboard: the same flow without password mode, with the
        /// popup title taken from getLabel.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string aCtlName = ((TextBox)sender).Name;
                string aText = ((TextBox)sender).Text;
                string aLabel = getLabel(aCtlName);
                PopupKeyboardWindow aPopup = new PopupKeyboardWindow();
                aPopup.inputText = aText;
                aPopup.inputTitle = aLabel;
                aPopup.Options = 1;
                aPopup.ShowDialog();

                if (aPopup.ReturnValue)
                    ((TextBox)sender).Text = aPopup.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Records a password-box change: txtSID maps to OrderNo 154 and txtAuthToken to 155, and
        /// the new password becomes that entry's SetValue, with Updated set to "1". An unmatched
        /// name updates only the detached Setting created above.
        /// </summary>
        private void PasswordBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (!bSetValueDone)
                return;

            PasswordBox aCtl = sender as PasswordBox;
            string ctlName = aCtl.Name;
            Setting aSetting = new MainModule.Setup.Setting();

            try
            {
                switch (ctlName)
                {
                    case "txtSID":
                        aSetting = settings.Find(x => x.OrderNo == "154");
                        break;
                    case "txtAuthToken":
                        aSetting = settings.Find(x => x.OrderNo == "155");
                        break;
                }
                aSetting.Updated = "1";
                aSetting.SetValue = aCtl.Password;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Records txtSenderPhoneNo edits in the OrderNo 156 entry. Like the other change handlers,
        /// it returns early while bSetValueDone is false, so text set by setValues is not flagged.
        /// </summary>
        private void textBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!bSetValueDone)
                return;

            System.Windows.Controls.TextBox aCtl = sender as System.Windows.Controls.TextBox;
            string ctlName = aCtl.Name;
            Setting aSetting = new MainModule.Setup.Setting();

            try
            {
                switch (ctlName)
                {
                    case "txtSenderPhoneNo":
                        aSetting = settings.Find(x => x.OrderNo == "156");
                        break;
                }

                aSetting.Updated = "1";
                aSetting.SetValue = aCtl.Text;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes each entry flagged Updated "1" to zSetting by ID, one connection per row.
        /// Non-empty values of 144, 145, 154 and 155 are encrypted with CommonModule.EncryptString
        /// first, and every other entry is written as plain text. After all rows, a confirmation
        /// dialog appears and GlobalModules.getSettingValues_Manager is called.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    if (settings[i].Updated == "1")
                    {
                        SqlConnection dataConn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                        dataConn.Open();
                        SqlCommand dataCommand = dataConn.CreateCommand();
                        dataCommand.CommandText = "Update zSetting set Value=@Value where ID = @ID";
                        dataCommand.Parameters.Add("@Value", SqlDbType.VarChar, 100);
                        dataCommand.Parameters.AddWithValue("@ID", settings[i].ID);

                        switch (settings[i].OrderNo)
                        {
                            case "144":
                            case "145":
                                if (settings[i].SetValue != "")
                                    dataCommand.Parameters["@Value"].Value = MainModule.Common.CommonModule.EncryptString(settings[i].SetValue);
                                break;
                            case "154":
                                if (settings[i].SetValue != "")
                                    dataCommand.Parameters["@Value"].Value = MainModule.Common.CommonModule.EncryptString(settings[i].SetValue);
                                break;
                            case "155":
                                if (settings[i].SetValue != "")
                                    dataCommand.Parameters["@Value"].Value = MainModule.Common.CommonModule.EncryptString(settings[i].SetValue);
                                break;
                            default:
                                dataCommand.Parameters["@Value"].Value = settings[i].SetValue;
                                break;
                        }
                        dataCommand.ExecuteNonQuery();
                        dataConn.Close();
                    }
                }

                WindowOK aOk = new WindowOK();
                aOk.StrInformation = "Updated";
                aOk.ShowDialog();
                // Reached only when every flagged row was written. An exception from any update
                // skips both the dialog and this call, and the rows written before it stay
                // written.
                GlobalModules.getSettingValues_Manager();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private string getLabel(string parTextBoxName)
        {
            string Result = "";

            try
            {
                    Result = "";
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// Stores the text of the selected combo item for cboMessageCount in the OrderNo 161 entry
        /// and flags it Updated. The cast assumes the item is a ListBoxItem; any other item type,
        /// or no selection, throws and ends in the catch message.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox aCtl = sender as System.Windows.Controls.ComboBox;
            string ctlName = aCtl.Name;
            Setting aSetting = new MainModule.Setup.Setting();

            try
            {
                switch (ctlName)
                {
                    case "cboMessageCount":
                        aSetting = settings.Find(x => x.OrderNo == "161");
                        System.Windows.Controls.ListBoxItem anItem = (System.Windows.Controls.ListBoxItem)aCtl.SelectedItem;
                        // Content is converted with ToString, so an item whose content is 4500
                        // stores the text "4500".
                        aSetting.SetValue = anItem.Content.ToString();
                        break;
                }
                aSetting.Updated = "1";
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
