/*
 * Runs one-off schema and data maintenance on the SQL Server database from a password-gated
 * screen: each button creates or alters a table, seeds zSetting, or copies and recomputes values
 * between tables and from local database files read through OLE DB. The connectionString field is
 * built once in the constructor, and nearly every step opens a new SqlConnection from it, while a
 * few handlers append overriding keys to a local copy. The create buttons pair a check method,
 * which asks INFORMATION_SCHEMA.TABLES for the table name, with a create method that runs only
 * when the check returns false. Errors are mostly caught per step and shown in a message box, so
 * one failing step lets later steps continue. Grid_Loaded shows the password dialog first and
 * decides whether the screen goes on to UtilityManager or returns to the main screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using MainModule.Common;
using MainModule.Model;
namespace MainModule.Utility
{
    /// <summary>
    /// Interaction logic for UtilityMain.xaml
    /// </summary>
    /// 
    public partial class UtilityMain : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Built once in the constructor from DBConnectionInfo. Handlers that need other keys
        /// append them to a local copy, so this string does not change afterwards.
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// Each flag holds a table check result for one click only. btnCreateTables_Click sets
        /// booAccountPayment and btnCreateTablesHolidays_Click sets booHolidays just before
        /// branching on it.
        /// </summary>
        bool booAccountPayment, booHolidays;
        List<CustomerSimply> customers = new List<CustomerSimply>();
        /// <summary>
        /// btnTemp1_Click appends one SalesItemNew per SalesItem row here and nothing in this class
        /// clears the list. It lives as long as this control, so a second click adds a second copy
        /// of every item.
        /// </summary>
        List<SalesItemNew> salesITems = new List<SalesItemNew>();
        public UtilityMain()
        {
            // InitializeComponent must run first so the XAML elements and handlers such as
            // Grid_Loaded are wired. The connection string is then built before the constructor
            // returns, so it is ready before any button can be clicked.
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Appends to connectionString rather than assigning it, so calling this a second time
        /// would duplicate every key. When keys repeat in a SqlClient connection string the last
        /// value wins, which is why the local copies other handlers append to take effect.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            // The port follows the host after a comma, the SqlClient form for a TCP port, and no
            // semicolon closes the string. That is why every handler that appends more keys to a
            // copy starts with ";".
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Runs the AccountInvoice check, then either builds the table from scratch or upgrades the
        /// existing one, so the same button serves a new database and an older one.
        /// </summary>
        private void btnCreateTables_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // checkAccountPaymentTable returns false both when the table is absent and when
                // the check itself fails. A failed check therefore leads into
                // createAccountPayment, whose CREATE errors out if the table is in fact present.
                booAccountPayment = checkAccountPaymentTable();

                if (!booAccountPayment)
                {
                    createAccountPayment();
                }
                else
                {
                    alterAccountPayment();
                }
                // Both branch methods catch and report their own exceptions, so this success box
                // appears even after they have shown an error. The outer catch only sees failures
                // raised outside those methods.
                System.Windows.MessageBox.Show("Successfully Created");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }

        }

        /// <summary>
        /// Answers whether a table named AccountInvoice exists by asking INFORMATION_SCHEMA.TABLES
        /// in the catalog the connection string opens. AccountInvoice is the table the create and
        /// alter methods below work on.
        /// </summary>
        private bool checkAccountPaymentTable()
        {
            bool b = false;




            // The filter is on TABLE_NAME alone, so a table of that name under any schema in the
            // catalog counts as present.
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='AccountInvoice'";
            try
            {

                // The query text holds no {0} item, so string.Format returns it unchanged and the
                // extra argument has no effect. The same line recurs in every check method below.
                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row comes back. A present table gives 1 and true; an absent one gives
                        // null and false.
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }


            }
            catch (Exception err)
            {
                // The error is shown and b stays false, so any connection or query failure is
                // reported to the caller as "table absent".
                System.Windows.MessageBox.Show(" Error - check Table - " + err.Message.ToString());
            }


            return b;
        }
        /// <summary>
        /// Creates AccountInvoice with an identity ID primary key, the amount columns TotalAmount,
        /// Paid and Balance, two dates, the creating employee, three text and three int spare
        /// columns, and Active. A second statement then adds the default for Active.
        /// </summary>
        private void createAccountPayment()
        {
            try
            {
                // IntCom1 to IntCom3 are NOT NULL with default 0, so inserts that leave them out
                // still succeed. Active is NOT NULL with no default in this statement, which is
                // why the second command adds one.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[AccountInvoice]([ID] [int] IDENTITY(1,1) NOT NULL,[CustomerID] [int] NOT NULL,[InvoiceNo] [int] NOT NULL, [TotalAmount] [money] NOT NULL,[Paid] [money] NOT NULL,[Balance] [money] NOT NULL,[DropDate] [datetime] NOT NULL,[CreateDate] [datetime] NOT NULL,[CreateEmp] [int] NOT NULL,[Comment1] [varchar](20) NULL, [Comment2] [varchar](20) NULL, [Comment3] [varchar](20) NULL, [IntCom1] [int]  default 0 NOT NULL, [IntCom2] [int]  default 0 NOT NULL,[IntCom3] [int]  default 0 NOT NULL,[Active] [bit] NOT NULL,CONSTRAINT [PK_AccountInvoice] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    // Each command gets a new, unopened SqlConnection, so it must be opened
                    // through cmd.Connection before ExecuteNonQuery. The using block disposes the
                    // command, and Close here releases the connection.
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }


                // Runs only when the CREATE above did not throw, since an exception jumps straight
                // to the catch and skips this ALTER.
                using (SqlCommand cmd = new SqlCommand("ALTER TABLE [dbo].[AccountInvoice] ADD  CONSTRAINT [DF_AccountInvoice_Active_1]   DEFAULT ((1)) FOR [Active]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }

        }

        /// <summary>
        /// Adds GroupID, and adds IntCom1 and IntCom2 only when the table lacks them.
        /// createAccountPayment already creates IntCom1 and IntCom2, so on a table built by that
        /// method only GroupID is added.
        /// </summary>
        private void alterAccountPayment()
        {
            try
            {
                // GroupID is added as NOT NULL with default -1, so every existing row is filled
                // with -1. COL_LENGTH returns NULL for a missing column, and that is the condition
                // the two IF tests rely on; existing rows then get 0 in each added column.
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[AccountInvoice] ADD  [GroupID] [int]  default -1 NOT NULL; IF COL_LENGTH('dbo.AccountInvoice','IntCom1') IS NULL Alter TABLE [dbo].[AccountInvoice] ADD [IntCom1] [int]  default 0 NOT NULL; IF COL_LENGTH('dbo.AccountInvoice','IntCom2') IS NULL Alter TABLE [dbo].[AccountInvoice] ADD [IntCom2] [int]  default 0 NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                // Any failure of the batch is reported here and not rethrown, for example GroupID
                // already existing from an earlier run. btnCreateTables_Click therefore still
                // shows its success box.
                System.Windows.MessageBox.Show(" Error alter Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Options.Version picks the main screen: 0 goes to MainScreen and 1 goes to MainR. Any
        /// other value leaves this control on screen, and the click does nothing.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {

            if (Common.Options.Version == 0)
            {
                GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
            }
            else if (Common.Options.Version == 1)
            {
                GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
            }


        }

        /// <summary>
        /// Gates the whole utility screen. The password dialog opens as soon as the grid loads, and
        /// only an OK result whose Kinds is 99 moves on to UtilityManager.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            dlgCheckPassword dlgCheck = new dlgCheckPassword();
            dlgCheck.ShowDialog();
            // The result is compared with the Windows Forms DialogResult enum, not a WPF nullable
            // bool, so dlgCheckPassword reports its outcome through the Forms result type.
            if (dlgCheck.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // An OK result with any Kinds other than 99 matches neither branch, so the user
                // stays on this control.
                if (dlgCheck.Kinds == 99)
                {
                    GlobalModules.JumpToWindow<UtilityManager>(this);
                }
            }
            else
            {

                // A cancelled password dialog sends the user back to the main screen chosen by
                // Options.Version, the same choice btnReturn_Click makes.
                if (Common.Options.Version == 0)
                {
                    GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
                }
                else if (Common.Options.Version == 1)
                {
                    GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
                }

            }



        }

        /// <summary>
        /// Seeds zSetting with the default rows. It first widens the Value column, then inserts one
        /// row per setting, each through insertSettingValues on its own connection.
        /// </summary>
        private void btnUpdateSetting_Click(object sender, RoutedEventArgs e)
        {
            // Must run before the inserts so Value can hold strings up to 100 characters, the
            // length the @Value parameter is declared with.
            btnAlterSetting();

            // ID and OrderNo always get the same number, passed as strings and converted to int by
            // the Int-typed parameters. GroupCode groups the rows, Value holds the default, and
            // Comment holds the legend of allowed values.
            insertSettingValues("33", "33", "SW", "Source", "c:\\Global\\", "0");
            insertSettingValues("34", "34", "SW", "Destination", "c:\\Backup\\", "0");
            // The legend pairs each code with its meaning in code:meaning form, so a Value of "0"
            // here matches the "0:Default" entry. Most later rows follow the same layout.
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
            insertSettingValues("79", "79", "Options", "Conveyor Folder", "C:\\Global", "0");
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
            // The box is modal, so the inserts pause until it is dismissed. The operator thus sees
            // that the first part of the seeding has finished.
            System.Windows.MessageBox.Show("1/2");
            insertSettingValues("116", "116", "Options", "Pay Return Button", "1", "0: Hide,  1:Show");
            insertSettingValues("117", "117", "Options", "Web Camera", "0", "0: No,  1:AutoDrop&Pick");
            insertSettingValues("118", "118", "Options", "Months For Pictures", "2", "x Months");
            insertSettingValues("119", "119", "Options", "Tag Space", "0", "0:No Space in Invoice, 1:Space");
            insertSettingValues("120", "120", "Options", "Wash Fold Button", "0", "0:Wash and Fold, 1:Kids");


            // An empty Value is stored as an empty string, not NULL, because the parameter
            // receives "".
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

            insertSettingValues("153", "153", "Options", "UsePremiumSMS", "0", "UsePremiumSMS");
            insertSettingValues("154", "154", "Options", "SMS_SID", "", "SMS_SID");
            insertSettingValues("155", "155", "Options", "SMS_AuthToken", "", "SMS_AuthToken");
            insertSettingValues("156", "156", "Options", "SMS_SenderPhoneNo", "", "SMS_SenderPhoneNo");
            insertSettingValues("157", "157", "Options", "UseTextReceipt", "0", "UseTextReceipt");
            insertSettingValues("158", "158", "Options", "SMS_StartDate", "1/1/2000", "UseTextReceipt");
            insertSettingValues("159", "159", "Options", "SMS_LastUsedDate", "1/1/2000", "UseTextReceipt");
            insertSettingValues("160", "160", "Options", "SMS_Count", "0", "UseTextReceipt");
            insertSettingValues("161", "161", "Options", "SMS_MessageLimit", "2000", "UseTextReceipt");

            insertSettingValues("162", "162", "Options", "Ask_How_Many_Invoices", "0", "Ask_How_Many_Invoices");

            System.Windows.MessageBox.Show("2/2");

            //Royal
            insertSettingValues("500", "500", "Options", "R:Business Phone No", "0", "0:No, ex)XXX-XXX-XXXX");
            // Rows from 500 up carry descriptions prefixed with "R:". This method inserts no row
            // with ID 506.
            insertSettingValues("501", "501", "Options", "R:Pickup Retrun Screen", "0", "0:No 1:Show");
            insertSettingValues("502", "502", "Options", "R:Alteration Popup", "0", "0:No 1:Popup Options");
            insertSettingValues("503", "503", "Options", "R:Print Emp Report", "1", "0:Hide Print 1:Not Hide");
            insertSettingValues("504", "504", "Options", "R:Seperate Reprot WF & Drop", "1", "0:No Seperate 1:Seperate");
            insertSettingValues("505", "505", "Options", "R:Print Receipt SalesItems", "1", "0:No Print 1:Defalult Print");
            insertSettingValues("507", "507", "Options", "R:Employee Cashdrawer", "0", "0:No Assign, 1:Assign Cashdrawer");
            insertSettingValues("508", "508", "Options", "R:Pickup Without Pay", "0", "0:Not Hide, 1:Hide");


            //Option Color Panel
            insertSettingValues("601", "601", "Options", "Fabric Color", "#FF9CC8F5", "#FF9CC8F5");
            // The color rows pass the same string as Value and Comment, so Comment starts out
            // repeating the default color.
            insertSettingValues("602", "602", "Options", "Color Color", "#FFFFFFFF", "#FFFFFFFF");
            insertSettingValues("603", "603", "Options", "Upcharge Color", "FFF3F380", "FFF3F380");
            insertSettingValues("604", "604", "Options", "Others Color", "FFB5F5A4", "FFB5F5A4");
            insertSettingValues("605", "605", "Options", "Alteration Color", "#FFF7C6C1", "#FFF7C6C1");

            // Rush Service
            insertSettingValues("606", "606", "Options", "R:Rush Days", "0", "");
            // Rush Days and Rush Rate start at "0" and Rush Description at a fixed label. All
            // three share the "R:" prefix of the block above.
            insertSettingValues("607", "607", "Options", "R:Rush Rate", "0", "");
            insertSettingValues("608", "608", "Options", "R:Rush Description", "Express Service", "");

            insertSettingValues("801", "801", "Options", "Coupon Count Method", "0", "A10: A-Count, 10 Times");
            // demo

            insertSettingValues("900", "900", "Options", "Demo String", "", "Scale");
            // The Menu rows store integer codes as text, -1 included, and insertSettingValues
            // passes them unchanged into the varchar Value column.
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


            // All eleven Manage rows, IDs 921 to 931, start with the value "4".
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
            // IDs 941 and 120 share the description "Wash Fold Button" but have different legends,
            // so only ID tells the two rows apart.
            insertSettingValues("941", "941", "Options", "Wash Fold Button", "0", "0:Wash Fold, 1:Kids");

            insertSettingValues("998", "998", "Options", "Shirt No", "0", "Shirt Invoice No");



            // insertSettingValues reports nothing, so this completion box appears even when some
            // inserts were dropped.
            System.Windows.MessageBox.Show("Done");
            MainModule.Common.dlgOK dlgSav = new Common.dlgOK();
            dlgSav.StrInformation = "Please check EDC License";
            dlgSav.ShowDialog();
            return;

        }

        /// <summary>
        /// Inserts one zSetting row with a parameterized command on a fresh connection per call. It
        /// is the only insert path btnUpdateSetting_Click uses.
        /// </summary>
        private void insertSettingValues(string parID, string parOrderNo, string parGroupCode, string parDescription, string parValue, string parComment)
        {
            // The connection is created outside the try so the catch can close it when Open or
            // ExecuteNonQuery throws.
            SqlConnection connectionData = new SqlConnection(connectionString);
            try
            {

                connectionData.Open();
                SqlCommand cmdData = connectionData.CreateCommand();
                cmdData.CommandText = "insert into zSetting ( ID, OrderNo, GroupCode, Description, Value, Comment )  values (@ID, @OrderNo, @GroupCode, @Description, @Value, @Comment ) ";

                cmdData.Parameters.Add("@ID", SqlDbType.Int);
                cmdData.Parameters.Add("@OrderNo", SqlDbType.Int);
                // For variable-length types the declared Size caps what is sent. A GroupCode over
                // 20, a Description over 50, or a Value or Comment over 100 characters is cut to
                // that length, not rejected.
                cmdData.Parameters.Add("@GroupCode", SqlDbType.VarChar, 20);
                cmdData.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                cmdData.Parameters.Add("@Value", SqlDbType.VarChar, 100);
                cmdData.Parameters.Add("@Comment", SqlDbType.NVarChar, 100);


                // The string ID is converted to int only when the command runs, so a non-numeric
                // string throws there and ends in the catch.
                cmdData.Parameters["@ID"].Value = parID;
                cmdData.Parameters["@OrderNo"].Value = parOrderNo;
                cmdData.Parameters["@GroupCode"].Value = parGroupCode;
                cmdData.Parameters["@Description"].Value = parDescription;
                cmdData.Parameters["@Value"].Value = parValue;
                cmdData.Parameters["@Comment"].Value = parComment;
                cmdData.ExecuteNonQuery();

                connectionData.Close();

            }
            catch (Exception err)
            {
                // The exception is dropped without any message, so a row the database rejects is
                // skipped silently and the caller goes on with the next setting.
                connectionData.Close();
            }
        }

        /// <summary>
        /// Resets IsCharged to False on every Invoice row. The UPDATE has no WHERE clause, so the
        /// whole table changes in one statement.
        /// </summary>
        private void btnUpdateIsCharged_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The connection is opened and closed by hand, and "Done!" appears only when the
                // update finishes without an exception.
                SqlConnection connectionData = new SqlConnection(connectionString);
                connectionData.Open();
                SqlCommand cmdData = connectionData.CreateCommand();
                cmdData.CommandText = "Update Invoice set IsCharged = 'False' ";
                cmdData.ExecuteNonQuery();
                connectionData.Close();
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                // err.ToString() shows the full exception with its stack trace, unlike the
                // Message-only boxes in the table methods.
                System.Windows.MessageBox.Show(err.ToString());
            }



        }

        /// <summary>
        /// Adds the extended Customer columns in two passes: first one batch with all of them, then
        /// one try per column. A column that already exists only fails its own step, while the rest
        /// are still attempted.
        /// </summary>
        private void btnAlterCustomer_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // VIP is added only in this batch and has no single-column retry below. Wholesale
                // here has no NOT NULL, while its retry further down declares NOT NULL.
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [VIP] [int]  default 0 NOT NULL;Alter TABLE [dbo].[Customer] ADD [IntCom1] [int]  default 0 NOT NULL; Alter TABLE [dbo].[Customer] ADD [IntCom2] [int]  default 0 NOT NULL;Alter TABLE [dbo].[Customer] ADD [IntCom3] [int]  default 0 NOT NULL;Alter TABLE [dbo].[Customer] ADD [StrCom1] [varchar](20) default '' NOT NULL;Alter TABLE [dbo].[Customer] ADD [StrCom2] [varchar](20) default '' NOT NULL;Alter TABLE [dbo].[Customer] ADD [Wholesale] [Bit] default 'False';Alter TABLE [dbo].[Customer] ADD [StrCom3] [varchar](30) default '' NOT NULL;", new SqlConnection(connectionString)))

                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                // This "Done!" means only that the combined batch succeeded. The per-column steps
                // below each report their own errors.
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                // Once the batch has added every column, each single-column step below targets a
                // column that exists and shows its own error box. A full run can therefore end in
                // several error boxes even though all the columns are in place.
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [IntCom1] [int]  default 0 NOT NULL; ", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [Wholesale] [Bit] default 'False' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [StrCom3] [varchar](30) default '' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                // This second "Done!" appears only if the last step, StrCom3, succeeded.
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }


        }

        /// <summary>
        /// A single ALTER statement adds both Credit columns, so they are added together or not at
        /// all. NOT NULL with '' defaults gives existing rows empty strings.
        /// </summary>
        private void btnAlterCredit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Credit] ADD  [StrCom1] [varchar](40) default '' NOT NULL, [StrCom2] [varchar](20) default '' NOT NULL ", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Credit Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// A helper with no event parameters that btnUpdateSetting_Click calls first. When it
        /// fails, the error is shown but the seeding still goes on.
        /// </summary>
        private void btnAlterSetting()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE[dbo].[zSetting] ALTER COLUMN[Value][VarChar](100) ; ", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Setting Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Resizes seven AccountGroup text columns and adds Email. An existing value longer than a
        /// new size makes SQL Server reject that ALTER COLUMN; with no transaction, the statements
        /// run before it stay applied.
        /// </summary>
        private void btnAlterAccountGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[AccountGroup]  ALter Column [GroupName] [varchar](20) ;Alter TABLE [dbo].[AccountGroup]  ALter Column [PhoneNo] [varchar](15) ;Alter TABLE [dbo].[AccountGroup]  ALter Column [ContactPerson] [varchar](30);Alter TABLE [dbo].[AccountGroup]  ALter Column [Address] [varchar](30) ;Alter TABLE [dbo].[AccountGroup]  ALter Column [City] [varchar](30) ;Alter TABLE [dbo].[AccountGroup]  ALter Column [State] [varchar](2) ;Alter TABLE [dbo].[AccountGroup]  ALter Column [Zipcode] [varchar](8) ;Alter TABLE [dbo].[AccountGroup]  ADD [Email] [varchar](40) default '' NOT NULL ;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Credit Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Holidays is created and seeded only when the check finds no table. Repeated clicks
        /// report "Already Exist" and never add duplicate holiday rows.
        /// </summary>
        private void btnCreateTablesHolidays_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                booHolidays = checkHolidaysTable();
                if (!booHolidays)
                {
                    createHolidays();

                    // Dates are stored as "MM/DD" text without a year. HolidayDate is char(10), so
                    // "01/01" is padded with trailing spaces to ten characters.
                    insertHolidays("New Year's Day", "01/01", "");
                    insertHolidays("Indenpence Day", "07/04", "");
                    insertHolidays("Christmas Day", "12/25", "");
                    // The success box follows the inserts. insertHolidays shows its own error for
                    // each failed row and does not stop the others.
                    System.Windows.MessageBox.Show("Created Sucessfully");
                }
                else
                {
                    System.Windows.MessageBox.Show("Already Exist");
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// The same check as checkAccountPaymentTable, for a table named Holidays. A failed query
        /// returns false and sends the caller into createHolidays.
        /// </summary>
        private bool checkHolidaysTable()
        {
            bool b = false;
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='Holidays'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkHolidaysTable - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// ID is an identity column, which is why insertHolidays supplies only Description,
        /// HolidayDate and Comment.
        /// </summary>
        private void createHolidays()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[Holidays]([ID] [int] IDENTITY(1,1) NOT NULL,[Description] [varchar](30) NOT NULL,[HolidayDate] [char] (10) NOT NULL,[Comment] [varchar](30) NULL, CONSTRAINT [PK_Holidays] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }

        }

        /// <summary>
        /// Checks for CCTransactions in the same way. btnCreateTablesCreditCardTrasactions_Click
        /// creates the table only when this returns false.
        /// </summary>
        private bool checkCCTransactionsTable()
        {
            bool b = false;
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CCTransactions'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkCCTransactionsTable - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// Creates CCTransactions with an identity key. TrDate, Amount, Name, BogusNum and ExpDate
        /// are NOT NULL, so an insert must supply all five; the remaining columns accept NULL.
        /// </summary>
        private void createCCTransactions()
        {
            try
            {

                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CCTransactions]([ID] [int] IDENTITY(1,1) NOT NULL,[TrDate] [DateTime] NOT NULL,[Amount] [money] NOT NULL,[Name] [varchar](30) NOT NULL,[BogusNum] [varchar](4) NOT NULL,[ExpDate] [varchar](6) NOT NULL,[AuthCode] [varchar](15) NULL, [RefNum] [varchar](5) NULL, [Message] [varchar](20) NULL, [Comment] [varchar](20) NULL, [Kinds] [int] NULL, [InvoiceNos] [varchar](20) NULL, CONSTRAINT [PK_CCTransactions] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }
        /// <summary>
        /// Inserts one holiday row on its own connection. A failure shows the full exception and
        /// returns, so the caller continues with the next holiday.
        /// </summary>
        private void insertHolidays(string parDescription, string parDate, string parComment)
        {
            try
            {
                SqlConnection connectionData = new SqlConnection(connectionString);
                connectionData.Open();
                SqlCommand cmdData = connectionData.CreateCommand();
                cmdData.CommandText = "insert into Holidays ( Description, HolidayDate, Comment )  values (@Description, @HolidayDate, @Comment ) ";

                cmdData.Parameters.Add("@Description", SqlDbType.VarChar, 30);
                // Char is declared with no size, so SqlClient takes the size from the value: five
                // characters for "01/01".
                cmdData.Parameters.Add("@HolidayDate", SqlDbType.Char);
                cmdData.Parameters.Add("@Comment", SqlDbType.NVarChar, 30);


                cmdData.Parameters["@Description"].Value = parDescription;
                cmdData.Parameters["@HolidayDate"].Value = parDate;
                cmdData.Parameters["@Comment"].Value = parComment;

                cmdData.ExecuteNonQuery();

                connectionData.Close();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }

        }

        /// <summary>
        /// The same guard as the Holidays button, for CCTransactions. No rows are seeded.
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Only SalesCategory is checked, so when it exists the button reports "Already Exist"
        /// whether or not the other three sales tables are there.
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// The presence of SalesCategory is taken to stand for all four tables createSaleItems
        /// builds.
        /// </summary>
        private bool checkSaleItemsTable()
        {
            bool b = false;
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='SalesCategory'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkSaleItemsTable - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// Creates SalesCategory, SalesInvoice, SalesInvoiceItem and SalesItem in that order inside
        /// one try. A failure stops the remaining creates and leaves the tables already made, so a
        /// later click stops at the SalesCategory check.
        /// </summary>
        private void createSaleItems()
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesCategory]([ID] [int] IDENTITY(1,1) NOT NULL,[Description] [varchar](50) NULL,[TaxRate] [real] NULL,[DisplayOrder] [int] NULL,[ColorCode] [varchar](10) NULL,[Active] [bit] NULL, CONSTRAINT [PK_SalesCategory] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                // The ID columns of SalesInvoice and SalesInvoiceItem are uniqueidentifier with no
                // default, so every insert must supply a Guid. btnTemp1_Click does this with
                // Guid.NewGuid.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesInvoice]([ID] [uniqueidentifier] NOT NULL,[ReceiptNo] [varchar](10) NULL,[EmployeeID] [int] NULL,[TrDate] [datetime] NULL,[Subtotal] [money] NULL,[Discount] [money] NULL, [Tax] [money] NULL, [Credit] [money] NULL, [Amount] [money] NULL, [Paytype] [int] NULL, [PayCash] [money] NULL, [PayCard] [money] NULL, [PayCheck] [money] NULL, [PayCredit] [money] NULL, [Void] [bit] NULL, [VoidEmpID] [int] NULL, CONSTRAINT [PK_SalesInvoice] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                // InvoiceID holds the ID of the parent SalesInvoice row; btnTemp1_Click fills it
                // from SalesInvoice.ID and copies ReceiptNo from the same row.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesInvoiceItem]([ID] [uniqueidentifier] NOT NULL,[InvoiceID] [uniqueidentifier] NULL,[ReceiptNo] [varchar](10) NULL,[SerialNo] [int] NULL,[Description] [varchar](50) NULL,[UnitPiece] [int] NULL, [UnitPrice] [money] NULL, [Quantity] [int] NULL, [TotalPieces] [int] NULL, [TotalAmount] [money] NULL, [ItemID] [int] NULL, [Ext02] [int] NULL, CONSTRAINT [PK_SalesInvoiceItem] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                // Supplier is the only NOT NULL column besides ID and has no default, so every
                // insert into SalesItem has to give it a value.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[SalesItem]([ID] [int] IDENTITY(1,1) NOT NULL,[Description] [varchar](50) NULL,[UPC] [varchar](20) NULL,[ItemNumber] [varchar](20) NULL,[SalesCategory] [int] NULL,[SalesPrice] [money] NULL, [TaxRate] [real] NULL, [Price1] [money] NULL, [Price2] [money] NULL, [Price3] [money] NULL, [Price4] [money] NULL, [Price5] [money] NULL, [CostPrice] [money] NULL, [StockLevel] [int] NULL, [MinStockLevel] [int] NULL, [Manufacturer] [int] NULL, [Supplier] [int] NOT NULL, [DisplayOrder] [int] NULL, [Active] [bit] NULL, CONSTRAINT [PK_SalesItem] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// The same check-then-create flow, for the time card history table.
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }


        }

        private bool checkTimecardTable()
        {
            bool b = false;
            // The check looks for "Timecardhistory" while createTimecard names the table
            // "TimecardHistory". The lookup matches only when the catalog collation ignores case.
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='Timecardhistory'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkTimecardTable - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// ClockDate and ClockTime are separate columns. time(7) holds the time of day at
        /// 100-nanosecond precision, and InOrOut is a smallint.
        /// </summary>
        private void createTimecard()
        {
            try
            {

                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[TimecardHistory]([ID] [int] IDENTITY(1,1) NOT NULL,[UserID] [int] NULL,[ClockDate] [datetime] NULL,[ClockTime] [time](7) NULL,[InOrOut] [smallint] NULL,[Ext01] [int] NULL,[Ext02] [varchar](20) NULL, [Active] [bit] NULL, CONSTRAINT [PK_TimecardHistory] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create TimecardHistory - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// The same check-then-create flow, for CCToken.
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        private bool checkTokenTable()
        {
            bool b = false;
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CCToken'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkCCToken - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// Active defaults to 1 when an insert leaves it out. Every other column besides ID accepts
        /// NULL.
        /// </summary>
        private void createCCToken()
        {
            try
            {

                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CCToken]([ID] [int] IDENTITY(1,1) NOT NULL,[CustomerID] [int] NULL,[CustomerKey] [varchar](10) NULL,[Name] [varchar](20) NULL, [Token1] [varchar](10) NULL,[Token2] [varchar](10) NULL,[Last] [varchar](4) NULL,[Exp] [varchar](8) NULL,[CVV] [varchar](5) NULL,[Street] [varchar](7) NULL,[Zip] [varchar](5) NULL,[Ext01] [varchar](10) NULL, [Ext02] [varchar](20) NULL, [CreatedDate] [datetime] NULL,[Active] [bit] DEFAULT 1, CONSTRAINT [PK_CCToken] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// The same check-then-create flow, for CashDrReset.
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
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create Table - " + err.Message.ToString());
            }
        }

        private bool checkCashDrResetTable()
        {
            bool b = false;
            string checkTable = "select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME='CashDrReset'";
            try
            {

                string q = string.Format(checkTable, "DISPLAY_STAT");
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (SqlCommand command = new SqlCommand(q, con))
                    {
                        b = (command.ExecuteScalar() != null) ? true : false;
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error - checkCashDrResetTable - " + err.Message.ToString());
            }
            return b;
        }

        /// <summary>
        /// BeginBalance and EndBalance are NOT NULL with default 0, so a row inserted without them
        /// starts with both at zero. Active defaults to 1.
        /// </summary>
        private void createCCCashDrReset()
        {
            try
            {

                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[CashDrReset]([ID] [int] IDENTITY(1,1) NOT NULL,[CreatedDate] [datetime] NULL,[EmpID] [int] NULL,[BeginBalance] [money] default 0 NOT NULL,[EndBalance] [money] default 0 NOT NULL,[Ext01] [varchar](10) NULL, [Ext02] [varchar](10) NULL, [Active] [bit] DEFAULT 1, CONSTRAINT [PK_CashDrReset] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Creates WashFoldTr without any existence check. On a second click the CREATE fails
        /// inside the try, and the box after the catch still reports the table as created.
        /// </summary>
        private void btnWashFoldTr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IntCom1 and IntCom2 are plain nullable int columns here; the copy handlers below
                // fill them with 0.
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[WashFoldTr]([ID] [int] IDENTITY(1,1) NOT NULL,[InvoiceNo] [int] NULL,[CustomerID] [int] NULL,[Lb] [int] NULL,[Amount] [Money] NULL,[CoinCost] [Money] NULL,[DropDate] [datetime] NULL,[DropEmp] [int] NULL,[PickupDate] [datetime] NULL, [PickupEmp] [int] NULL, [Emp02] [int] NULL, [Emp03] [int] NULL, [Emp04] [int] NULL, [StrCom1] [varchar](10) NULL, [StrCom2] [varchar](10) NULL, [IntCom1] int, [IntCom2] int, [Active] [bit] DEFAULT 1, CONSTRAINT [PK_WashFoldTr] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + err.Message.ToString());
            }
            System.Windows.MessageBox.Show("Created WashFoldTr Table");
           
        }

        /// <summary>
        /// It copies every final, unvoided invoice with WFPcs = 0 into WashFoldTr, once per click,
        /// so each rerun duplicates all the rows.
        /// </summary>
        private void btnTemp_Click_01(object sender, RoutedEventArgs e)
        {
            try
            {

                // The SqlDataAdapter opens this closed connection for Fill and closes it again, so
                // the read needs no Open call. The second connection below stays open for all the
                // inserts.
                SqlConnection connectionData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From Invoice where ( Voided = 'False' ) and FinalVersion = 'True' and WFPcs = 0 ", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                // One command per invoice row is built on the shared open connection, each with
                // the full set of sixteen parameters.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, Emp04, StrCom1, StrCom2, IntCom1, IntCom2 )  Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @Emp04, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";

                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmd.Parameters.Add("@Lb", SqlDbType.Int);
                    cmd.Parameters.Add("@Amount", SqlDbType.Money);
                    cmd.Parameters.Add("@CoinCost", SqlDbType.Int);
                    cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                    cmd.Parameters.Add("@DropEmp", SqlDbType.Int);
                    cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    cmd.Parameters.Add("@PickupEmp", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp02", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp03", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp04", SqlDbType.Int);
                    cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                    cmd.Parameters.Add("@IntCom2", SqlDbType.Int);


                    // InvoiceNo, CustomerID and DropEmpID are passed as strings and converted by
                    // the Int parameters at execution. Amount and DropDate are converted here, so
                    // a NULL in either throws and ends the loop, leaving the earlier rows already
                    // inserted.
                    cmd.Parameters["@InvoiceNo"].Value = Convert.ToString(ds.Tables[0].Rows[i]["InvoiceNo"]);
                    cmd.Parameters["@CustomerID"].Value = Convert.ToString(ds.Tables[0].Rows[i]["CustomerID"]);
                    // Lb and CoinCost start at 0, and PickupDate and PickupEmp are NULL. Each
                    // copied row therefore carries only the invoice's number, customer, amount,
                    // drop date and drop employee.
                    cmd.Parameters["@Lb"].Value = 0;
                    cmd.Parameters["@Amount"].Value = Convert.ToDecimal(ds.Tables[0].Rows[i]["Amount"]);
                    cmd.Parameters["@CoinCost"].Value = 0;
                    cmd.Parameters["@DropDate"].Value = Convert.ToDateTime(ds.Tables[0].Rows[i]["DropDate"]);
                    cmd.Parameters["@DropEmp"].Value = Convert.ToString(ds.Tables[0].Rows[i]["DropEmpID"]);
                    cmd.Parameters["@PickupDate"].Value = DBNull.Value;
                    cmd.Parameters["@PickupEmp"].Value = DBNull.Value;
                    // Emp02 to Emp04 get -1, StrCom1 and StrCom2 get empty strings, and IntCom1
                    // and IntCom2 get 0, the same for every row.
                    cmd.Parameters["@Emp02"].Value = -1;
                    cmd.Parameters["@Emp03"].Value = -1;
                    cmd.Parameters["@Emp04"].Value = -1;
                    cmd.Parameters["@StrCom1"].Value = "";
                    cmd.Parameters["@StrCom2"].Value = "";
                    cmd.Parameters["@IntCom1"].Value = 0;
                    cmd.Parameters["@IntCom2"].Value = 0;
                    cmd.ExecuteNonQuery();
                }
                connectionData.Close();
                connection.Close();
            }
            catch (Exception err)
            {
                // The catch covers the whole loop, so an exception mid-run leaves the rows
                // inserted so far in WashFoldTr and shows the full exception.
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Same body as btnTemp_Click_01. Rerunning it inserts a
        /// second WashFoldTr row for every matching invoice.
        /// </summary>
        private void btnTemp_Click_0707(object sender, RoutedEventArgs e)
        {
            try
            {

                SqlConnection connectionData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From Invoice where ( Voided = 'False' ) and FinalVersion = 'True' and WFPcs = 0 ", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, Emp04, StrCom1, StrCom2, IntCom1, IntCom2 )  Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @Emp04, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";

                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmd.Parameters.Add("@Lb", SqlDbType.Int);
                    cmd.Parameters.Add("@Amount", SqlDbType.Money);
                    cmd.Parameters.Add("@CoinCost", SqlDbType.Int);
                    cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                    cmd.Parameters.Add("@DropEmp", SqlDbType.Int);
                    cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    cmd.Parameters.Add("@PickupEmp", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp02", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp03", SqlDbType.Int);
                    cmd.Parameters.Add("@Emp04", SqlDbType.Int);
                    cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                    cmd.Parameters.Add("@IntCom2", SqlDbType.Int);


                    cmd.Parameters["@InvoiceNo"].Value = Convert.ToString(ds.Tables[0].Rows[i]["InvoiceNo"]);
                    cmd.Parameters["@CustomerID"].Value = Convert.ToString(ds.Tables[0].Rows[i]["CustomerID"]);
                    cmd.Parameters["@Lb"].Value = 0;
                    cmd.Parameters["@Amount"].Value = Convert.ToDecimal(ds.Tables[0].Rows[i]["Amount"]);
                    cmd.Parameters["@CoinCost"].Value = 0;
                    cmd.Parameters["@DropDate"].Value = Convert.ToDateTime(ds.Tables[0].Rows[i]["DropDate"]);
                    cmd.Parameters["@DropEmp"].Value = Convert.ToString(ds.Tables[0].Rows[i]["DropEmpID"]);
                    cmd.Parameters["@PickupDate"].Value = DBNull.Value;
                    cmd.Parameters["@PickupEmp"].Value = DBNull.Value;
                    cmd.Parameters["@Emp02"].Value = -1;
                    cmd.Parameters["@Emp03"].Value = -1;
                    cmd.Parameters["@Emp04"].Value = -1;
                    cmd.Parameters["@StrCom1"].Value = "";
                    cmd.Parameters["@StrCom2"].Value = "";
                    cmd.Parameters["@IntCom1"].Value = 0;
                    cmd.Parameters["@IntCom2"].Value = 0;
                    // No transaction is open, so each insert commits on its own. An exception
                    // stops the loop and keeps the rows already written.
                    cmd.ExecuteNonQuery();
                }
                connectionData.Close();
                connection.Close();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Raises WashFoldTr amounts to the matching invoice total. Each WashFoldTr row dropped
        /// after a fixed cutoff is checked against its final, unvoided invoice.
        /// </summary>
        private void btnTemp_Click_0925(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connectionData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                // The cutoff is a date literal inside the query text, parsed by SQL Server under
                // the session's date format settings.
                adapter.SelectCommand = new SqlCommand("Select * From WashFoldTr where DropDate > '6/30/2017' ", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet foldTr = new DataSet();
                adapter.Fill(foldTr);

                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                DataSet inv;
                decimal decAmount = 0;
                string strInvNo = "";

                for (int i = 0; i < foldTr.Tables[0].Rows.Count; i++)
                {
                    strInvNo = Convert.ToString(foldTr.Tables[0].Rows[i]["InvoiceNo"]);
                    SqlDataAdapter adapterInv = new SqlDataAdapter();
                    // The invoice lookup runs on the open connection and filters by InvoiceNo. If
                    // several final, unvoided rows share that number, Rows[0] is whichever the
                    // server returns first, since the query has no ORDER BY.
                    adapterInv.SelectCommand = new SqlCommand("Select * From Invoice Where FinalVersion = 'True' And Voided = 'False' And InvoiceNo = @InvoiceNo", connection);
                    adapterInv.SelectCommand.Parameters.AddWithValue("@InvoiceNo", strInvNo);
                    adapterInv.SelectCommand.CommandType = CommandType.Text;
                    inv = new DataSet();
                    adapterInv.Fill(inv);


                    // A WashFoldTr row with no matching final, unvoided invoice is left as it is.
                    if (inv.Tables[0].Rows.Count > 0)
                    {
                        decimal dd = Convert.ToDecimal(foldTr.Tables[0].Rows[i]["Amount"]);
                        decAmount = Convert.ToDecimal(inv.Tables[0].Rows[0]["Amount"]);
                        // Amounts are only ever raised. With 12.00 in WashFoldTr and 15.50 on the
                        // invoice the row becomes 15.50, while 20.00 against 15.50 stays 20.00.
                        if (dd < decAmount)
                        {
                            SqlCommand cmd = connection.CreateCommand();
                            // The update matches on InvoiceNo, not on the WashFoldTr ID. Every
                            // WashFoldTr row with that number gets the new amount, including
                            // duplicates and rows dropped before the cutoff.
                            cmd.CommandText = "update WashFoldTr  Set Amount = @Amount Where InvoiceNo = @InvoiceNo";
                            cmd.Parameters.AddWithValue("@Amount", decAmount);
                            cmd.Parameters.AddWithValue("@InvoiceNo", strInvNo);
                            cmd.ExecuteNonQuery();
                        }

                    }

                }
                connectionData.Close();
                connection.Close();

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Writes into Customer.IntCom2 how many final, unvoided invoices with depositType above
        /// zero each customer has, for customers whose count is low.
        /// </summary>
        private void btnTemp_Click_1012(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection connectionData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From customer ", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet cust = new DataSet();
                adapter.Fill(cust);

                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                DataSet ds;
                string strCust = "";
                int i04 = 0;
                for (int i = 0; i < cust.Tables[0].Rows.Count; i++)
                {
                    strCust = Convert.ToString(cust.Tables[0].Rows[i]["id"]);
                    SqlDataAdapter adapter04 = new SqlDataAdapter();
                    // count(*) returns exactly one row even for a customer with no invoices, so
                    // Rows[0] below is always present and holds 0 in that case.
                    adapter04.SelectCommand = new SqlCommand("Select count(*) as InvoiceCount From Invoice Where FinalVersion = 'True' And Voided = 'False' And depositTYpe > 0 and  invoice.customerid = @CustomerID", connection);
                    adapter04.SelectCommand.Parameters.AddWithValue("@CustomerID", strCust);
                    adapter04.SelectCommand.CommandType = CommandType.Text;
                    ds = new DataSet();
                    adapter04.Fill(ds);

                    // Convert.ToInt16 limits the count to 32767. A larger count throws
                    // OverflowException and ends the run.
                    int ii = Convert.ToInt16(ds.Tables[0].Rows[0]["InvoiceCount"]);
                    // Counts of 7 or less are always written, counts of 8 or 9 only when LastVisit
                    // is before a fixed cutoff, and 10 or more never. With 5 invoices IntCom2
                    // becomes 5; with 9 and a later LastVisit it is left as it was. LastVisit is
                    // read only for counts 8 and 9, so a NULL LastVisit throws only there.
                    if (ii <= 7 || (ii > 7 && ii < 10 && Convert.ToDateTime(cust.Tables[0].Rows[i]["LastVisit"]) < Convert.ToDateTime("9/20/2017")))
                    {
                        SqlCommand cmd = connection.CreateCommand();
                        cmd.CommandText = "update customer  Set IntCom2 = @IntCom2 Where id = @ID";
                        cmd.Parameters.AddWithValue("@IntCom2", Convert.ToInt16(ds.Tables[0].Rows[0]["InvoiceCount"]));
                        cmd.Parameters.AddWithValue("@ID", strCust);
                        cmd.ExecuteNonQuery();
                        i04++;
                    }
                }

                connectionData.Close();
                connection.Close();

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Copies card numbers from a local OLE DB database into Customer.CustCard, matching rows
        /// on CustomerID.
        /// </summary>
        private void btnTemp_Click_Win_VipCard(object sender, RoutedEventArgs e)
        {
            try
            {
                int iCnt = 0;
                SqlConnection conData = new SqlConnection(connectionString);
                conData.Open();
                SqlCommand cmdData = conData.CreateCommand();



                string cs = "Jet OLEDB:Database Password=YOUR_ACCESS_DB_PASSWORD";
                using (OleDbConnection conx = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\cleaner.mdb;" + cs))
                {
                    conx.Open();
                    OleDbDataAdapter adapterCust = new OleDbDataAdapter("Select * from CustPlus", conx);
                    DataSet dsCust = new DataSet();
                    adapterCust.Fill(dsCust);


                    // One command is prepared once and reused for every source row; only its two
                    // parameter values change per row.
                    SqlCommand cmd = new SqlCommand();
                    SqlConnection connection = new SqlConnection(connectionString);
                    connection.Open();
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "Update Customer Set CustCard = @CustCard Where CustomerID = @CustomerID  ";
                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmd.Parameters.Add("@CustCard", SqlDbType.VarChar, 15);

                    if (dsCust.Tables[0].Rows.Count > 0)
                    {
                        iCnt = dsCust.Tables[0].Rows.Count;
                        for (int i = 0; i < iCnt; i++)
                        {
                            // DBNull.ToString() gives "", so a NULL CustomerID becomes an empty
                            // string that the Int parameter cannot convert. ExecuteNonQuery then
                            // throws, and the loop stops with the earlier updates kept.
                            string Cid = dsCust.Tables[0].Rows[i]["CustomerID"].ToString() ?? "";
                            string CustCard = dsCust.Tables[0].Rows[i]["CustCard"].ToString();
                            string CustMilage = dsCust.Tables[0].Rows[i]["CustMilage"].ToString();
                            cmd.Parameters["@CustomerID"].Value = Cid;
                            cmd.Parameters["@CustCard"].Value = CustCard;
                            // A source row whose CustomerID matches no Customer row updates
                            // nothing and raises no error. CustCard values over 15 characters are
                            // cut to 15 by the parameter size.
                            cmd.ExecuteNonQuery();
                        }
                        // "Done" appears only when the source table had rows. An empty source ends
                        // without any message.
                        System.Windows.MessageBox.Show("Done");
                    }
                    conx.Close();
                    conData.Close();
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Copies discount percentages from the source database's customer table into
        /// Customer.DiscountDC, only for rows whose percentage is above zero.
        /// </summary>
        private void btnTemp_Click_0109(object sender, RoutedEventArgs e)
        {
            try
            {
                int iCnt = 0;
                SqlConnection conData = new SqlConnection(connectionString);
                conData.Open();
                SqlCommand cmdData = conData.CreateCommand();



                string cs = "Jet OLEDB:Database Password=YOUR_ACCESS_DB_PASSWORD";
                using (OleDbConnection conx = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\cleaner.mdb;" + cs))
                {
                    conx.Open();
                    OleDbDataAdapter adapterCust = new OleDbDataAdapter("Select * from CUstomers where percentage > 0", conx);
                    DataSet dsCust = new DataSet();
                    adapterCust.Fill(dsCust);


                    SqlCommand cmd = new SqlCommand();
                    SqlConnection connection = new SqlConnection(connectionString);
                    connection.Open();
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "Update Customer Set DiscountDC = @DiscountDC Where CustomerID = @CustomerID  ";
                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                    cmd.Parameters.Add("@DiscountDC", SqlDbType.SmallInt);

                    if (dsCust.Tables[0].Rows.Count > 0)
                    {
                        iCnt = dsCust.Tables[0].Rows.Count;
                        for (int i = 0; i < iCnt; i++)
                        {
                            string Cid = dsCust.Tables[0].Rows[i]["CustomerID"].ToString() ?? "";
                            // Percentage goes through ToString and Convert.ToInt32, so "15"
                            // becomes 15. Fractional text such as "12.5" throws FormatException
                            // and stops the loop.
                            int discount = Convert.ToInt32(dsCust.Tables[0].Rows[i]["Percentage"].ToString());
                            cmd.Parameters["@CustomerID"].Value = Cid;
                            // DiscountDC is sent as SmallInt, so a value above 32767 fails when
                            // the command runs.
                            cmd.Parameters["@DiscountDC"].Value = discount;
                            cmd.ExecuteNonQuery();
                        }
                        System.Windows.MessageBox.Show("Done");
                    }
                    conx.Close();
                    conData.Close();
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Opens the comparison dialog modally; this handler waits until the dialog closes.
        /// </summary>
        private void btnCompare_Click(object sender, RoutedEventArgs e)
        {
            Setup.dlgCompare dlgSet = new Setup.dlgCompare();
            dlgSet.ShowDialog();
        }

        /// <summary>
        /// Adds Description1 and Description2 as NOT NULL with '' defaults, so existing customers
        /// get empty strings. A second click fails on the first ALTER because the column already
        /// exists.
        /// </summary>
        private void btnAlterCustomerDescription_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("Alter TABLE [dbo].[Customer] ADD [Description1] [varchar](50) default '' NOT NULL;Alter TABLE [dbo].[Customer] ADD [Description2] [varchar](50) default '' NOT NULL;", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// No existence check is made. A second click fails inside the try, and the box after the
        /// catch still reports the table as created.
        /// </summary>
        private void btnTagAssign_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("CREATE TABLE [dbo].[TagAssign]([ID] [int] IDENTITY(1,1) NOT NULL,[InvoicePID] [int] NULL,[InvoiceNo] [int] NULL,[TagColor] [varchar](20) NULL,[TagNo] [varchar](50) NULL,[CreateDate] [datetime] NULL,[CreateEmp] [int] NULL, [StrCom1] [varchar](10) NULL, [StrCom2] [varchar](20) NULL, [Active] [bit] DEFAULT 1, CONSTRAINT [PK_TagAssign] PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]", new SqlConnection(connectionString)))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Create CCToken - " + err.Message.ToString());
            }
            System.Windows.MessageBox.Show("Created TagAssign Table");
        }

        /// <summary>
        /// Sets each active customer's LastVisit to the drop date of their most recent final
        /// invoice.
        /// </summary>
        private void btnUpdateLastVisit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection conData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("Select * From Customer where Active = 'true'", conData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet cust = new DataSet();
                adapter.Fill(cust);
                if (cust.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < cust.Tables[0].Rows.Count; i++)
                    {

                        SqlConnection connectionData = new SqlConnection(connectionString);
                        SqlDataAdapter adapter04 = new SqlDataAdapter();
                        // Voided invoices are not filtered out. Ordering by DropDate descending
                        // puts the newest first, so Rows[0] is the latest drop; ties come back in
                        // no set order.
                        adapter04.SelectCommand = new SqlCommand("Select * From invoice where ( FinalVersion = 'True') and CustomerID = @CustomerID order by DropDate desc", connectionData);
                        adapter04.SelectCommand.Parameters.AddWithValue("@CustomerID", cust.Tables[0].Rows[i]["ID"]);
                        adapter04.SelectCommand.CommandType = CommandType.Text;
                        DataSet inv = new DataSet();
                        adapter04.Fill(inv);
                        // Customers with no final invoice keep their current LastVisit.
                        if (inv.Tables[0].Rows.Count > 0)
                        {
                            SqlConnection connection = new SqlConnection(connectionString);
                            connection.Open();
                            SqlCommand cmd = connection.CreateCommand();
                            cmd.CommandText = "Update Customer set LastVisit=@LastVisit Where ID = @CustID ";

 
                            cmd.Parameters.Add("@LastVisit", SqlDbType.DateTime);
                            cmd.Parameters.Add("@CustID", SqlDbType.Int);

                       

                            cmd.Parameters["@LastVisit"].Value = Convert.ToDateTime(inv.Tables[0].Rows[0]["DropDate"]);
                            // CustID comes from the invoice row's CustomerID, which equals the
                            // customer ID used in the query.
                            cmd.Parameters["@CustID"].Value = Convert.ToInt32(inv.Tables[0].Rows[0]["CustomerID"]);

                            cmd.ExecuteNonQuery();
                            connection.Close();
                        }

                        // Fill already opened and closed this connection, so this Close has
                        // nothing left to do.
                        connectionData.Close();                   }
                }
                conData.Close();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
            // This box is outside the try, so "Done" also follows the error box when the run
            // fails.
            System.Windows.MessageBox.Show("Done");
        }

        /// <summary>
        /// The only action of this button is moveAddressToCustomer.
        /// </summary>
        private void btnTemp_Click(object sender, RoutedEventArgs e)
        {
            moveAddressToCustomer();


        }

        /// <summary>
        /// Builds AccountInvoice rows for group accounts. For every AccountGroup, every customer
        /// with account = 2 in that billing group, and every picked-up, final, unvoided invoice of
        /// that customer, one row is inserted.
        /// </summary>
        private void moveInvoiceToGroupAccount()
        {
            SqlConnection connectionData = new SqlConnection(connectionString);
            SqlDataAdapter adapter = new SqlDataAdapter();
            // Every adapter in this method shares connectionData, which Fill opens and closes per
            // query, while each insert gets a connection of its own.
            adapter.SelectCommand = new SqlCommand("Select * From AccountGroup ", connectionData);
            adapter.SelectCommand.CommandType = CommandType.Text;
            DataSet group = new DataSet();
            adapter.Fill(group);

            // There is no try block, so an exception here propagates to the caller of this method.
            if (group.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < group.Tables[0].Rows.Count; i++)
                {
                    SqlDataAdapter adapterCust = new SqlDataAdapter();
                    adapterCust.SelectCommand = new SqlCommand("Select * From customer where account = 2 and billingGroupID = @GroupID", connectionData);
                    adapterCust.SelectCommand.Parameters.AddWithValue("@GroupID", group.Tables[0].Rows[i]["ID"].ToString());
                    adapterCust.SelectCommand.CommandType = CommandType.Text;
                    DataSet cust = new DataSet();
                    adapterCust.Fill(cust);

                    if (cust.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < cust.Tables[0].Rows.Count; j++)
                        {
                            SqlDataAdapter adapterInv = new SqlDataAdapter();
                            adapterInv.SelectCommand = new SqlCommand("Select * From Invoice where  pickupdate is not null and FinalVersion = 'True' and  Voided = 'False' and CustomerID = @CustomerID", connectionData);
                            adapterInv.SelectCommand.Parameters.AddWithValue("@CustomerID", cust.Tables[0].Rows[j]["ID"].ToString());
                            adapterInv.SelectCommand.CommandType = CommandType.Text;
                            DataSet inv = new DataSet();
                            adapterInv.Fill(inv);

                            if (inv.Tables[0].Rows.Count > 0)
                            {

                                for (int k = 0; k < inv.Tables[0].Rows.Count; k++)
                                {
                                    SqlConnection connection = new SqlConnection(connectionString);
                                    connection.Open();
                                    SqlCommand cmdData = connection.CreateCommand();
                                    cmdData.CommandText = "insert into AccountInvoice ( CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID,  Active  )   values (  @CustomerID, @InvoiceNo, @TotalAmount, @Paid, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, @Comment2, @Comment3, @GroupID,  @Active  )";

                                    cmdData.Parameters.Add("@CustomerID", SqlDbType.Int);
                                    cmdData.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                                    cmdData.Parameters.Add("@TotalAmount", SqlDbType.Decimal);
                                    cmdData.Parameters.Add("@Paid", SqlDbType.Decimal);
                                    cmdData.Parameters.Add("@Balance", SqlDbType.Decimal);
                                    cmdData.Parameters.Add("@DropDate", SqlDbType.DateTime);
                                    cmdData.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                                    cmdData.Parameters.Add("@CreateEmp", SqlDbType.Int);
                                    cmdData.Parameters.Add("@Comment1", SqlDbType.VarChar, 20);
                                    cmdData.Parameters.Add("@Comment2", SqlDbType.VarChar, 20);
                                    cmdData.Parameters.Add("@Comment3", SqlDbType.VarChar, 20);
                                    cmdData.Parameters.Add("@GroupID", SqlDbType.Int);
                                    cmdData.Parameters.Add("@Active", SqlDbType.Bit);


                                    // Values are passed as strings and converted to each parameter
                                    // type at execution. An invoice with Amount 42.50 becomes
                                    // TotalAmount 42.50, Paid 0 and Balance 42.50, so the new row
                                    // starts fully unpaid.
                                    cmdData.Parameters["@CustomerID"].Value = inv.Tables[0].Rows[k]["CustomerID"].ToString();
                                    cmdData.Parameters["@InvoiceNo"].Value = inv.Tables[0].Rows[k]["InvoiceNo"].ToString();
                                    cmdData.Parameters["@TotalAmount"].Value = inv.Tables[0].Rows[k]["Amount"].ToString();
                                    cmdData.Parameters["@Paid"].Value = 0;
                                    cmdData.Parameters["@Balance"].Value = inv.Tables[0].Rows[k]["Amount"].ToString();
                                    cmdData.Parameters["@DropDate"].Value = inv.Tables[0].Rows[k]["DropDate"].ToString();
                                    // CreateDate takes the pickup date. The query only returns
                                    // invoices with a pickup date, so the source value is never
                                    // NULL here.
                                    cmdData.Parameters["@CreateDate"].Value = inv.Tables[0].Rows[k]["PickupDate"].ToString();
                                    cmdData.Parameters["@CreateEmp"].Value = 1;
                                    // Comment1 holds the piece count as text, cut to 20 characters
                                    // by the parameter size. CreateEmp is fixed at 1.
                                    cmdData.Parameters["@Comment1"].Value = inv.Tables[0].Rows[k]["Pieces"].ToString();
                                    cmdData.Parameters["@Comment2"].Value = "";
                                    cmdData.Parameters["@Comment3"].Value = "";
                                    cmdData.Parameters["@GroupID"].Value = group.Tables[0].Rows[i]["ID"].ToString();
                                    cmdData.Parameters["@Active"].Value = true;

                                    // Nothing checks for an existing AccountInvoice row, so
                                    // running this again inserts each invoice a second time.
                                    cmdData.ExecuteNonQuery();
                                    connection.Close();
                                }
                            }

                        }
                    }
                }
            }




            connectionData.Close();


            System.Windows.MessageBox.Show("Done");

        }

        /// <summary>
        /// Appends "10TIMES FREE" to the memo of every invoice that has an item whose description
        /// contains FREE in any letter case.
        /// </summary>
        private void update10TimeFree()
        {
            SqlConnection connectionData = new SqlConnection(connectionString);
            SqlDataAdapter adapter = new SqlDataAdapter();
            // All Invoice rows are read, non-final and voided ones included.
            adapter.SelectCommand = new SqlCommand("Select * From Invoice ", connectionData);
            adapter.SelectCommand.CommandType = CommandType.Text;
            DataSet inv = new DataSet();
            adapter.Fill(inv);
            Guid uID;
            bool has10TimesFree = false;
            string strMemo = "";

            if (inv.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < inv.Tables[0].Rows.Count; i++)
                {
                    // new Guid throws FormatException when ID is not in GUID form. That ends the
                    // method, since it has no try.
                    uID = new Guid(inv.Tables[0].Rows[i]["ID"].ToString());
                    strMemo = inv.Tables[0].Rows[i]["InvoiceMemo"].ToString();

                    DataSet ds;
                    SqlDataAdapter adapterItem = new SqlDataAdapter();
                    adapterItem.SelectCommand = new SqlCommand("Select * From InvoiceItem where ( InvoiceID = @InvoiceID) ", connectionData);
                    adapterItem.SelectCommand.Parameters.AddWithValue("@InvoiceID", uID.ToString());
                    adapterItem.SelectCommand.CommandType = CommandType.Text;
                    ds = new DataSet();
                    adapterItem.Fill(ds);
                    has10TimesFree = false;
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        SlipItem item = new SlipItem();
                        // ToUpper makes the match case-insensitive, so "free", "Free" and "FREE"
                        // all count, as does any word containing those letters. The first match
                        // ends the item scan.
                        if (ds.Tables[0].Rows[j]["ItemDescription"].ToString().ToUpper().Contains("FREE"))
                        {
                            has10TimesFree = true;
                            break;
                        }
                    }
                    if (has10TimesFree)
                    {
                        // The text is appended without a separator: a memo "Rush" becomes
                        // "Rush10TIMES FREE", and a second run appends it again.
                        strMemo += "10TIMES FREE";
                        SqlConnection connection = new SqlConnection(connectionString);
                        connection.Open();
                        SqlCommand cmdData = connection.CreateCommand();
                        cmdData.CommandText = "Update Invoice set InvoiceMemo = @InvoiceMemo where ID = @ID";
                        cmdData.Parameters.AddWithValue("@InvoiceMemo", strMemo);
                        cmdData.Parameters.AddWithValue("@ID", uID.ToString());
                        cmdData.ExecuteNonQuery();
                        connection.Close();
                    }

                }
            }

            connectionData.Close();


            System.Windows.MessageBox.Show("Done");
        }

        /// <summary>
        /// Copies delivery addresses from a local database file into Customer. Each source customer
        /// marked DELI = 'Y' sets Delivery to True and Address on the Customer rows with the same
        /// LastName and MemberID.
        /// </summary>
        private void moveAddressToCustomer()
        {
            // cid is declared outside the try so the catch can put the CUSTNO of the row being
            // processed in front of the error text.
            string cid = "";
            try
            {
                int temp = 0;
                int cnt = 0;
                // These keys override the earlier ones because the last duplicate wins. They go
                // into a local copy so the field, and every later action, keeps its own server.
                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=YOUR_DB_PASSWORD;";
                localConnectionString += "User Id=YOUR_DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local),18033";
                SqlConnection connection;
                SqlCommand cmd = new SqlCommand();

                connection = new SqlConnection(localConnectionString);
                connection.Open();
                cmd = connection.CreateCommand();
                // Every Customer row matching both LastName and MemberID is updated. A row that
                // matches only one of them is left alone.
                cmd.CommandText = "update customer  Set Delivery = 'True' ,  Address = @Address Where  LastName = @LastName AND  MemberID = @MemberID";
                // VarChar parameters without a size take their size from each value, so addresses
                // of any length are sent whole.
                cmd.Parameters.Add("@Address", SqlDbType.VarChar);
                cmd.Parameters.Add("@LastName", SqlDbType.VarChar);
                cmd.Parameters.Add("@MemberID", SqlDbType.VarChar);
                using (OleDbConnection conx = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\pribedex.accdb"))
                {
                    conx.Open();
                    OleDbDataAdapter adapterCust = new OleDbDataAdapter("Select * from customer where DELI = 'Y'", conx);
                    DataSet dsCust = new DataSet();
                    adapterCust.Fill(dsCust);
                    if (dsCust.Tables[0].Rows.Count > 0)
                    {
                        cnt = dsCust.Tables[0].Rows.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            temp++;
                            // cid is set before the parameters, so an error on this row reports
                            // this row's CUSTNO.
                            cid = dsCust.Tables[0].Rows[i]["CUSTNO"].ToString();
                            cmd.Parameters["@Address"].Value = dsCust.Tables[0].Rows[i]["ADDRESS"].ToString();
                            cmd.Parameters["@LastName"].Value = dsCust.Tables[0].Rows[i]["LNAME"].ToString();
                            cmd.Parameters["@MemberID"].Value = dsCust.Tables[0].Rows[i]["CUSTNO"].ToString();
                            cmd.ExecuteNonQuery();

                        }
                        // "Done" shows only when the source query returned rows.
                        System.Windows.MessageBox.Show("Done");
                    }
                    conx.Close();
                    connection.Close();
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(cid + "--->" + err.ToString());
            }
        }


        /// <summary>
        /// Empties the transactional tables in one batch, keeping employees whose emplevel is 0 and
        /// leaving all other tables untouched.
        /// </summary>
        private void btnClearDB_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // These appends override the connection keys for this call only; the field keeps
                // its own server for the rest of the session.
                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=YOUR_DB_PASSWORD;";
                localConnectionString += "User Id=YOUR_DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local),18033";

                // The deletes run in the listed order without a transaction, so each commits on
                // its own and a failure partway leaves the earlier tables emptied. The Employee
                // filter keeps rows where emplevel is 0 and also rows where it is NULL, since NULL
                // <> 0 is not true.
                using (SqlCommand cmd = new SqlCommand("delete from income;"
                                                      +"delete from invoice; "
                                                      +"delete from invoiceItem;"
                                                      +"delete from invoiceItemDetails;"
                                                      +"delete from CCToken;"
                                                      +"delete from CCTransactions;"
                                                      +"delete from Customer;"
                                                      +"delete from Employee where emplevel <> 0;"
                                                      +"delete from Names;"
                                                      +"delete from Rack;"
                                                      +"delete from SalesInvoice;"
                                                      +"delete from SalesInvoiceItem;"
                                                      +"delete from SearchHistory;"
                                                      +"delete from TagAssign;"
                                                      +"delete from WashFoldTr;"
                                                      + "delete from TimecardHistory;", new SqlConnection(localConnectionString)))

                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
                System.Windows.MessageBox.Show("Done!");
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(" Error Alter Customer Table - " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds SalesInvoiceItem rows for a fixed ReceiptNo range from the ExpenseItems table
        /// in a local database file. It first loads the SalesItem list into salesITems.
        /// </summary>
        private void btnTemp1_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                string localConnectionString = connectionString + ";";
                localConnectionString += "Password=YOUR_DB_PASSWORD;";
                localConnectionString += "User Id=YOUR_DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local),18033";


                SqlConnection connectionSalesItem = new SqlConnection(localConnectionString);
                connectionSalesItem.Open();
                SqlDataAdapter adapterSalesItem = new SqlDataAdapter();
                adapterSalesItem.SelectCommand = new SqlCommand("Select * From SalesItem ", connectionSalesItem);
                adapterSalesItem.SelectCommand.CommandType = CommandType.Text;
                DataSet ds0 = new DataSet();
                adapterSalesItem.Fill(ds0);
                if (ds0.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds0.Tables[0].Rows.Count; i++)
                    {
                        SalesItemNew salesItem = new SalesItemNew();
                        salesItem.SalesItemID = Convert.ToString(ds0.Tables[0].Rows[i]["ID"]);
                        salesItem.SalesItemDesc = Convert.ToString(ds0.Tables[0].Rows[i]["Description"]);

                        salesITems.Add(salesItem);
                    }
                }
                connectionSalesItem.Close();



                // These keys are appended a second time. The last copy of each key wins, so the
                // string still targets the same server and catalog as before.
                localConnectionString += ";Password=YOUR_DB_PASSWORD;";
                localConnectionString += "User Id=YOUR_DB_USER;";
                localConnectionString += "Initial Catalog=TalneNo;";
                localConnectionString += "Data Source=(local),18033";

                SqlConnection connectionData = new SqlConnection(localConnectionString);
                connectionData.Open();

                SqlDataAdapter adapter = new SqlDataAdapter();
                // ReceiptNo is varchar(10) in the table createSaleItems builds, so comparing it
                // with integers makes SQL Server convert each value to int. A ReceiptNo that is
                // not a whole number makes the query fail. Both bounds are inclusive.
                adapter.SelectCommand = new SqlCommand("Select * From SalesInvoice  where ReceiptNo >= 56181 and ReceiptNo <= 68634 order by receiptno asc", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                adapter.Fill(ds);


                // One insert command is prepared with all twelve parameters and reused for every
                // item; only the values change.
                SqlCommand cmdData = connectionData.CreateCommand();
                cmdData.CommandText = "insert into SalesInvoiceItem ( ID, InvoiceID, ReceiptNo, SerialNo, Description, UnitPiece, UnitPrice, Quantity,  TotalPieces, TotalAmount,  ItemID, Ext02 )   values ( @ID, @InvoiceID, @ReceiptNo, @SerialNo, @Description, @UnitPiece, @UnitPrice, @Quantity,  @TotalPieces, @TotalAmount,  @ItemID, @Ext02  )";
                cmdData.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                cmdData.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                cmdData.Parameters.Add("@ReceiptNo", SqlDbType.Int);
                cmdData.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                cmdData.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                cmdData.Parameters.Add("@UnitPiece", SqlDbType.Int);
                cmdData.Parameters.Add("@UnitPrice", SqlDbType.Money);
                cmdData.Parameters.Add("@Quantity", SqlDbType.Int);
                cmdData.Parameters.Add("@TotalPieces", SqlDbType.Int);
                cmdData.Parameters.Add("@TotalAmount", SqlDbType.Money);
                cmdData.Parameters.Add("@ItemID", SqlDbType.Int);
                cmdData.Parameters.Add("@Ext02", SqlDbType.Int);


                if (ds.Tables[0].Rows.Count > 0)
                {
                    string cs = "Jet OLEDB:Database Password=YOUR_ACCESS_DB_PASSWORD";
                    using (OleDbConnection conx = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\Global\Data\clean.mdb;" + cs))
                    {
                        conx.Open();

                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // OLE DB uses positional ? markers, so the name @SalesID is ignored
                            // and only the order in which parameters are added counts.
                            OleDbCommand cmdExpenseItems = new OleDbCommand("Select * from ExpenseItems where DelFlag = 'N' and SalesID = ? order by Seq asc", conx);
                            cmdExpenseItems.Parameters.AddWithValue("@SalesID", Convert.ToInt32(ds.Tables[0].Rows[i]["ReceiptNo"]));
                            OleDbDataAdapter adapterExpenseItems = new OleDbDataAdapter(cmdExpenseItems);
                            DataSet dsExpenseItems = new DataSet();
                            adapterExpenseItems.Fill(dsExpenseItems);


                            // Items are taken in Seq order, and each item's Seq becomes its
                            // SerialNo. Rows whose DelFlag is anything other than 'N' are left
                            // out.
                            if (dsExpenseItems.Tables[0].Rows.Count > 0)
                            {
                                for (int j = 0; j < dsExpenseItems.Tables[0].Rows.Count; j++)
                                {

                                    // Each item gets a new Guid ID, because the table has no
                                    // default for it. InvoiceID is the ID of the SalesInvoice row
                                    // being read.
                                    Guid uID = Guid.NewGuid();
                                    cmdData.Parameters["@ID"].Value = uID;
                                    cmdData.Parameters["@InvoiceID"].Value = new Guid(ds.Tables[0].Rows[i]["ID"].ToString());
                                    cmdData.Parameters["@ReceiptNo"].Value = Convert.ToInt32(ds.Tables[0].Rows[i]["ReceiptNo"]);
                                    cmdData.Parameters["@SerialNo"].Value = Convert.ToInt32(dsExpenseItems.Tables[0].Rows[j]["Seq"]);
                                    cmdData.Parameters["@Description"].Value = Convert.ToString(dsExpenseItems.Tables[0].Rows[j]["ItemName"]);
                                    // ItemQty fills UnitPiece, Quantity and TotalPieces, and
                                    // ItemPrice fills both UnitPrice and TotalAmount. An item with
                                    // quantity 3 and price 2.50 is stored as Quantity 3, UnitPrice
                                    // 2.50 and TotalAmount 2.50.
                                    cmdData.Parameters["@UnitPiece"].Value = Convert.ToInt32(dsExpenseItems.Tables[0].Rows[j]["ItemQty"]);
                                    cmdData.Parameters["@UnitPrice"].Value = Convert.ToDecimal(dsExpenseItems.Tables[0].Rows[j]["ItemPrice"]);
                                    cmdData.Parameters["@Quantity"].Value = Convert.ToInt32(dsExpenseItems.Tables[0].Rows[j]["ItemQty"]);
                                    cmdData.Parameters["@TotalPieces"].Value = Convert.ToInt32(dsExpenseItems.Tables[0].Rows[j]["ItemQty"]);
                                    cmdData.Parameters["@TotalAmount"].Value = Convert.ToDecimal(dsExpenseItems.Tables[0].Rows[j]["ItemPrice"]);
                                    // ItemID is -1 and Ext02 is 0 for every copied item.
                                    cmdData.Parameters["@ItemID"].Value = -1;
                                    cmdData.Parameters["@Ext02"].Value = 0;
                                    cmdData.ExecuteNonQuery();
                                }

                            }


                        }

                        conx.Close();
                    }
                }
                connectionData.Close();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show("DropMain - getRealCustomerID : " + err.Message.ToString());
            }
            // This box is outside the try, so it shows after an error box as well.
            System.Windows.MessageBox.Show("Done");
        }

        private void btnTemp2_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Separates duplicate Item.itemid values by adding 10000 to every second row of the
        /// duplicate list.
        /// </summary>
        private void btnUpdate(object sender, RoutedEventArgs e)
        {
            try
            {

                SqlConnection connectionData = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();
                // The derived table dt finds itemid values used more than once. The join returns
                // every Item row carrying one of them, sorted by itemid.
                adapter.SelectCommand = new SqlCommand("SELECT" +
"\r\n    y.id,y.itemid" +
"\r\n    FROM item y" +
"\r\n        INNER JOIN(SELECT" +
"\r\n                        itemid, COUNT(*) AS CountOf" +
"\r\n                        FROM item" +
"\r\n                        GROUP BY itemid" +
"\r\n                        HAVING COUNT(*)> 1" +
"\r\n                    ) dt ON y.itemid = dt.ItemID" +
"\r\n                    order by itemid", connectionData);
                adapter.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                   for (int i=0;i< ds.Tables[0].Rows.Count;i++)
                    {
                        // Parity runs over the whole list, not per itemid. Two rows with itemid 5
                        // at indexes 0 and 1 end as 5 and 10005. Three rows at 0, 1 and 2 leave
                        // two rows at 5, and the next group then starts at an odd index, so its
                        // first row is the one moved.
                        if (i%2 ==1)
                        {
                            SqlConnection connection = new SqlConnection(connectionString);
                            connection.Open();
                            SqlCommand cmd = connection.CreateCommand();
                            // Which row of a group is moved depends on the server's order, since
                            // the query sorts only by itemid. The update targets that row by its
                            // ID.
                            cmd.CommandText = "Update Item set itemid=itemid+10000 Where ID = @ID";
                            cmd.Parameters.AddWithValue("@ID", Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]));
                            cmd.ExecuteNonQuery();
                            connection.Close();
                        }


                    }

                }

                connectionData.Close();


            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
            System.Windows.MessageBox.Show("Done");
        }
    }
}
