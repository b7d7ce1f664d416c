/*
 * Backs a manager menu screen whose category buttons refill a grid of twelve detail buttons, btn1
 * to btn12, with captions and visibility, under a title label. A press on a detail button is
 * dispatched by its exact caption text to a private opener. Each opener either hands a new report
 * or setup screen to GlobalModules.JumpToWindow, tagged with a numeric FromScreen code, or opens a
 * modal dialog. The category layout methods and the MenuDetail_Click switch share the caption
 * strings, so the two must change together. MenuSelection, read when the control loads, picks
 * which category is shown first by raising that category button's Click event.
 */
using MainModule.Common;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MainModule.Royal
{
    /// <summary>
    /// Interaction logic for ManagerR.xaml
    /// </summary>
    public partial class ManagerR : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Read on each Loaded event to choose the starting category by tens: 0 to 19 Sales, 20s
        /// Customer, 30s Invoice, and so on up to the 80s for System Setup. It must be set before
        /// the control loads for the choice to apply, and its default of 0 opens Sales.
        /// </summary>
        public int MenuSelection { get; set; }
        public ManagerR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the setup login before going back to MainR, so a later visit does not keep the
        /// alternate setup dialogs that systemSetting and stationSetting choose by that login.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Common.SettingInfo.EmployeeForSetupLogin = "";
            MainModule.Common.GlobalModules.JumpToWindow<MainR>(this);
        }

        /// <summary>
        /// Unlike the other sales summary openers, this passes code 912 through the SalesSummary
        /// constructor instead of setting FromScreen after creation.
        /// </summary>
        private void btnSalesSummaryB_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.SalesSummary frmSalesSummary = new MainModule.Report.SalesSummary(912);
            GlobalModules.JumpToWindow(this, frmSalesSummary);
        }
        /// <summary>
        /// Picks one of three summary screens. Business model 10 uses a Royal summary, with the
        /// Zeropay variant when a zero-pay rate is set. Any other model uses the generic
        /// SalesSummary. All three carry code 912.
        /// </summary>
        private void salesSummary()
        {
            if (Options.BusinessModel == 10)
            {
                // A rate of "0" or a blank rate selects the plain Royal summary. A null rate
                // passes both inequality tests and so selects the Zeropay variant.
                if (Options.ZeroPayRate != "" && Options.ZeroPayRate != "0")
                {
                    MainModule.Report.SalesSummaryRoyalZeropay frmSalesSummary = new MainModule.Report.SalesSummaryRoyalZeropay();
                    frmSalesSummary.FromScreen = 912;
                    GlobalModules.JumpToWindow(this, frmSalesSummary);
                }
                else
                {
                    MainModule.Report.SalesSummaryRoyal frmSalesSummary = new MainModule.Report.SalesSummaryRoyal();
                    frmSalesSummary.FromScreen = 912;
                    GlobalModules.JumpToWindow(this, frmSalesSummary);
                }
            }
            else
            {
                MainModule.Report.SalesSummary frmSalesSummary = new MainModule.Report.SalesSummary();
                frmSalesSummary.FromScreen = 912;
                GlobalModules.JumpToWindow(this, frmSalesSummary);
            }
        }
        /// <summary>
        /// Opens the same InvoiceDropoff screen as dropoffInvoice, but under code 913 instead of
        /// 931.
        /// </summary>
        private void dropoff()
        {
            MainModule.Report.InvoiceDropoff frmSalesInvoices = new MainModule.Report.InvoiceDropoff();
            frmSalesInvoices.FromScreen = 913;
            GlobalModules.JumpToWindow(this, frmSalesInvoices);
        }

        /// <summary>
        /// Opens the same InvoicePickup screen as pickupInvoice, but under code 914 instead of 934.
        /// </summary>
        private void pickup()
        {
            MainModule.Report.InvoicePickup frmSalesPickup = new MainModule.Report.InvoicePickup();
            frmSalesPickup.FromScreen = 914;
            GlobalModules.JumpToWindow(this, frmSalesPickup);
        }

        /// <summary>
        /// Reached from the "INCOME\nDETAILS" caption. Several sales-category screens share code
        /// 915: income details, sales by category, cash drawer reset, wash and fold, sales items
        /// and both tax reports.
        /// </summary>
        private void incomeSummary()
        {
            MainModule.Report.SalesIncomeDetails frmIncomeDetails = new MainModule.Report.SalesIncomeDetails();
            frmIncomeDetails.FromScreen = 915;
            GlobalModules.JumpToWindow(this, frmIncomeDetails);
        }

        private void salesByCategory()
        {
            MainModule.Report.SalesByCategory frmSalesByCategory = new MainModule.Report.SalesByCategory();
            frmSalesByCategory.FromScreen = 915;
            GlobalModules.JumpToWindow(this, frmSalesByCategory);
        }

        /// <summary>
        /// Uses code 912, the same code as the income summary.
        /// </summary>
        private void invoiceHistory()
        {
            MainModule.Report.InvoiceHistory frmInvoiceHistory = new MainModule.Report.InvoiceHistory();
            frmInvoiceHistory.FromScreen = 912;
            GlobalModules.JumpToWindow(this, frmInvoiceHistory);
        }

        /// <summary>
        /// Sets no FromScreen, so the screen keeps whatever value its own code starts with.
        /// </summary>
        private void incomeByEmployee()
        {
            MainModule.Report.SalesSummary02 frmSalesSummary02 = new MainModule.Report.SalesSummary02();
            GlobalModules.JumpToWindow(this, frmSalesSummary02);
        }

        private void cashdrawerReset()
        {
            MainModule.Report.CashDrawerReset frmCashDrawerReset = new MainModule.Report.CashDrawerReset();
            frmCashDrawerReset.FromScreen = 915;
            GlobalModules.JumpToWindow(this, frmCashDrawerReset);
        }
        private void washAndFold()
        {
            MainModule.Report.WashAndFold frmwashFold = new MainModule.Report.WashAndFold();
            frmwashFold.FromScreen = 915;
            GlobalModules.JumpToWindow(this, frmwashFold);
        }

        /// <summary>
        /// ShowDialog is modal: this screen stays in place and the call returns only once the
        /// dialog closes. The other dialog openers below behave the same way.
        /// </summary>
        private void salesItemManager()
        {
            MainModule.Royal.SaleItemsFolder.dlgManager frmDlgManager = new MainModule.Royal.SaleItemsFolder.dlgManager();
            frmDlgManager.ShowDialog();
        }

        /// <summary>
        /// Decides whether any item group carries an environmental rate. It loads every ItemGroup
        /// row and returns true at the first row whose EnvRate is above zero. An empty table, no
        /// positive rate, or any exception gives false.
        /// </summary>
        private bool checkEnv()
        {
            bool result=false;
            try
            {
                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlCommand dbCommand = new SqlCommand("Select * From ItemGroup;", dbConnection);
                dbCommand.CommandType = CommandType.Text;

                SqlDataAdapter dbAdapter = new SqlDataAdapter(dbCommand);
                System.Data.DataSet dbDataSet = new System.Data.DataSet();

                // Fill opens the connection itself and closes it again when it was closed
                // beforehand, so the code never calls Open.
                dbAdapter.Fill(dbDataSet);
                if (dbDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dbDataSet.Tables[0].Rows.Count; i++)
                    {
                        // Convert.ToDecimal accepts numeric columns and numeric strings. A DBNull
                        // value or a missing EnvRate column throws and ends the scan through the
                        // catch. For example, rows with rates 0, 0 and 1.5 return true on the
                        // third row.
                        if (Convert.ToDecimal(dbDataSet.Tables[0].Rows[i]["EnvRate"]) > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is shown to the user, then execution falls through to
                // return false, so a failed query opens the plain TaxReport.
                MessageBox.Show(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Runs a database query on every press and uses its result to choose between the
        /// environmental tax report and the plain one. Both carry code 915.
        /// </summary>
        private void Tax()
        {            
            if (checkEnv() == true)
            {
                MainModule.Report.TaxEnvReport frmReport = new MainModule.Report.TaxEnvReport();
                frmReport.FromScreen = 915;
                GlobalModules.JumpToWindow(this, frmReport);                
            }
            else
            {
                MainModule.Report.TaxReport frmReport = new MainModule.Report.TaxReport();
                frmReport.FromScreen = 915;
                GlobalModules.JumpToWindow(this, frmReport);
            }
            
        }

        /// <summary>
        /// Opens the WinForms tax setup dialog positioned over the WPF main window rather than
        /// centred by Windows.
        /// </summary>
        private void TaxEnv()
        {
            MainModule.Setup.dlgTaxSetup frmDlgTaxSetup = new MainModule.Setup.dlgTaxSetup();
            // Without the Manual start position, WinForms ignores the Left and Top values set
            // next.
            frmDlgTaxSetup.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            // The casts truncate the window's double coordinates. A main window at Left 250.7
            // places the dialog at 350, 100 pixels to the right, with the same top edge.
            frmDlgTaxSetup.Left = (int)Application.Current.MainWindow.Left + 100;
            frmDlgTaxSetup.Top = (int)Application.Current.MainWindow.Top;
            frmDlgTaxSetup.ShowDialog();
        }
        private void salesItems()
        {
            MainModule.Report.SalesItemsNew frmReport = new MainModule.Report.SalesItemsNew();
            frmReport.FromScreen = 915;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// The customer openers use codes 921 to 926 in button order. Their last two digits fall in
        /// the same tens band, 20s, that UserControl_Loaded maps to the Customer category, as the
        /// other groups' codes do for theirs.
        /// </summary>
        private void customerByName()
        {
            MainModule.Report.CustomerByName frmReport = new MainModule.Report.CustomerByName();
            frmReport.FromScreen = 921;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void newCustomer()
        {
            MainModule.Report.CustomerNew frmReport = new MainModule.Report.CustomerNew();
            frmReport.FromScreen = 922;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void customerTop100()
        {
            MainModule.Report.CustomerTop100 frmReport = new MainModule.Report.CustomerTop100();
            frmReport.FromScreen = 923;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void inactiveCustomer()
        {
            MainModule.Report.CustomerInactive frmReport = new MainModule.Report.CustomerInactive();
            frmReport.FromScreen = 924;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void chargeCustomer()
        {
            MainModule.Report.CustomerAR frmReport = new MainModule.Report.CustomerAR();
            frmReport.FromScreen = 925;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void deliveryCustomer()
        {
            MainModule.Report.CustomerDelivery frmReport = new MainModule.Report.CustomerDelivery();
            frmReport.FromScreen = 926;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// The invoice-category openers use codes 931 to 938.
        /// </summary>
        private void dropoffInvoice()
        {
            MainModule.Report.InvoiceDropoff frmSalesInvoices = new MainModule.Report.InvoiceDropoff();
            frmSalesInvoices.FromScreen = 931;
            GlobalModules.JumpToWindow(this, frmSalesInvoices);
        }
        private void dropoffByGroup()
        {
            MainModule.Report.DropoffByGroup frmReport = new MainModule.Report.DropoffByGroup();
            frmReport.FromScreen = 932;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void dropoffByItem()
        {
            MainModule.Report.DropoffByItem frmReport = new MainModule.Report.DropoffByItem();
            frmReport.FromScreen = 933;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void pickupInvoice()
        {
            MainModule.Report.InvoicePickup frmReport = new MainModule.Report.InvoicePickup();
            frmReport.FromScreen = 934;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void editInvoice()
        {
            MainModule.Report.ModifiedInvoice frmReport = new MainModule.Report.ModifiedInvoice();
            frmReport.FromScreen = 935;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// Reached from the " CASHOUT\nCANCELLED" caption. It shares code 936 with voidInvoice.
        /// </summary>
        private void unpickupInvoice()
        {
            MainModule.Report.SalesCashoutCorrect frmReport = new MainModule.Report.SalesCashoutCorrect();
            frmReport.FromScreen = 936;
            GlobalModules.JumpToWindow(this, frmReport);
        }

        private void voidInvoice()
        {
            MainModule.Report.VoidInvoice frmReport = new MainModule.Report.VoidInvoice();
            frmReport.FromScreen = 936;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void prepayInvoice()
        {
            MainModule.Report.salesPrepaidInvoices frmReport = new MainModule.Report.salesPrepaidInvoices();
            frmReport.FromScreen = 937;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void Inventory()
        {
            MainModule.Report.InventoryRoyal frmReport = new MainModule.Report.InventoryRoyal();
            frmReport.FromScreen = 938;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// ItemPriceR is shown as a full screen under code 941. The other item-price entries open
        /// as modal dialogs.
        /// </summary>
        private void itemPriceRoyal()
        {
            MainModule.Royal.Manager.ItemPriceR frmReport = new MainModule.Royal.Manager.ItemPriceR ();
            frmReport.FromScreen = 941;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// Opens the upcharge editor modally with no FromScreen code.
        /// </summary>
        private void upchargeRoyal()
        {
            MainModule.Royal.Manager.dlgUpchargeR frmDlgUp = new MainModule.Royal.Manager.dlgUpchargeR();
            frmDlgUp.ShowDialog();
        }
        private void WashFold()
        {
            MainModule.Setup.dlgWashNFold frmReport = new MainModule.Setup.dlgWashNFold();
            frmReport.ShowDialog();
        }
        /// <summary>
        /// The employee screens use codes 951 and 952.
        /// </summary>
        private void employeeInfo()
        {
            MainModule.Setup.EmployeeSetup frmReport = new MainModule.Setup.EmployeeSetup();
            frmReport.FromScreen = 951;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void timecard()
        {
            MainModule.View.TimeCardMain frmReport = new View.TimeCardMain();
            frmReport.FromScreen = 952;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// The marketing screens use codes 961 to 963.
        /// </summary>
        private void textToBirthday()
        {
            Marketing.Birthday frmReport = new Marketing.Birthday();
            frmReport.FromScreen = 961;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void textToNewCustomer()
        {
            Marketing.NewCustomer frmReport = new Marketing.NewCustomer();
            frmReport.FromScreen = 962;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        private void printCoupon()
        {
            Marketing.Coupon frmReport = new Marketing.Coupon();
            frmReport.FromScreen = 963;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// Code 971 is the only code in the charge-account band.
        /// </summary>
        private void chargeAccountMain()
        {
            MainModule.Setup.Account frmReport = new MainModule.Setup.Account();
            frmReport.FromScreen = 971;
            GlobalModules.JumpToWindow(this, frmReport);
        }
        /// <summary>
        /// The login set for setup is compared exactly and case-sensitively against two names. A
        /// match opens dlgChangeSettings, and any other value, including the blank left by
        /// btnMain_Click, opens SetupGeneral.
        /// </summary>
        private void systemSetting()
        {
            if (SettingInfo.EmployeeForSetupLogin == "tech9" || SettingInfo.EmployeeForSetupLogin == "tech21")
            {
                MainModule.Setup.dlgChangeSettings frmDlgSetup = new MainModule.Setup.dlgChangeSettings();
                frmDlgSetup.ShowDialog();
            }
            else
            {
                MainModule.Setup.SetupGeneral frmDlgSetup = new MainModule.Setup.SetupGeneral();
                frmDlgSetup.ShowDialog();
            }
        }
        private void printerSetting()
        {
            MainModule.Setup.dlgChangeSettingsPrinter frmDlgSetup = new MainModule.Setup.dlgChangeSettingsPrinter();
            frmDlgSetup.ShowDialog();
        }
        /// <summary>
        /// Uses the same two-name login test as systemSetting to choose between the new station
        /// settings dialog and SetupStation.
        /// </summary>
        private void stationSetting()
        {
            if (SettingInfo.EmployeeForSetupLogin == "tech9" || SettingInfo.EmployeeForSetupLogin == "tech21")
            {
                MainModule.Setup.dlgChangeSettingStationNew frmDlgSetup = new MainModule.Setup.dlgChangeSettingStationNew();
                frmDlgSetup.ShowDialog();
            }
            else
            {
                MainModule.Setup.SetupStation frmDlgSetup = new MainModule.Setup.SetupStation();
                frmDlgSetup.ShowDialog();
            }
        }
        private void rearrangeMenu()
        {
            MainModule.View.dlgMenuArrange frmDlg = new MainModule.View.dlgMenuArrange();
            frmDlg.ShowDialog();
        }
        private void printBarcode()
        {
            MainModule.Setup.dlgPrintBarcode frmDlg = new MainModule.Setup.dlgPrintBarcode();
             frmDlg.ShowDialog();
        }
        /// <summary>
        /// Reached from the "  DELETE\nDATABASE" caption and opens dlgShrinkDB modally.
        /// </summary>
        private void deleteDatabase()
        {
            MainModule.Royal.Manager.dlgShrinkDB frmDlg = new MainModule.Royal.Manager.dlgShrinkDB();
            frmDlg.ShowDialog();
        }

        /// <summary>
        /// Handles every detail button. It dispatches on the caption text, so a button's action is
        /// whatever caption its category method last put on it.
        /// </summary>
        private void MenuDetail_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button. Any other sender makes the as-cast yield null and the
            // Content access throw.
            string menuTitle = (sender as Button).Content.ToString();

            // Unlike Menu_Click, the caption is neither trimmed nor upper-cased, so each label
            // must equal the text set in the category methods character for character. For
            // example, btn5 in sales() is "      SALES  \nBY CATEGORY", with six leading and two
            // trailing spaces.
            switch (menuTitle)
            {

                case "  INCOME\nSUMMARY":
                    salesSummary();
                    break;
                case "DROP OFF":
                    dropoff();
                    break;
                case "PICKUP":
                    pickup();
                    break;
                case "INCOME\nDETAILS":
                    incomeSummary();
                    break;
                case "INCOME by\nEMPLOYEE":
                    incomeByEmployee();
                    break;
                case "INVOICE\nHISTORY":
                    invoiceHistory();
                    break;
                case "CASHDRAWER\n      RESET":
                    cashdrawerReset();
                    break;
                case "WASH & FOLD":
                    washAndFold();
                    break;
                case "SALES ITEMS":
                    salesItems();
                    break;
                case "      SALES  \nBY CATEGORY":
                    salesByCategory();
                    break;
                case "TAX":
                    Tax();
                    break;
                case "CUSTOMER\n      LIST":
                    customerByName();
                    break;
                case "     NEW\nCUSTOMER ":
                    newCustomer();
                    break;
                case "   TOP 100\nCUSTOMER ":
                    customerTop100();
                    break;
                case " INACTIVE\nCUSTOMER":
                    inactiveCustomer();
                    break;
                case "  CHARGE\nCUSTOMER":
                    chargeCustomer();
                    break;
                case " DELIVERY\nCUSTOMER":
                    deliveryCustomer();
                    break;
                case "DROPOFF\n INVOICE":
                    dropoffInvoice();
                    break;
                case " DROPOFF\nBY GROUP":
                    dropoffByGroup();
                    break;
                case "DROPOFF\n BY ITEM":
                    dropoffByItem();
                    break;
                case " PICKUP\nINVOICE":
                    pickupInvoice();
                    break;
                case " CASHOUT\nCANCELLED":
                    unpickupInvoice();
                    break;
                case "MODIFY\nINVOICE":
                    editInvoice();
                    break;
                case "  VOID\nINVOICE":
                    voidInvoice();
                    break;
                case "PREPAID\nINVOICE":
                    prepayInvoice();
                    break;
                case "INVENTORY LIST":
                    Inventory();
                    break;
                case "ITEM PRICE":
                    itemPriceRoyal();
                    break;
                case " UPCHARGE\n    PRICE":
                    upchargeRoyal();
                    break;
                // This caption spans three lines, so it has two embedded line breaks, matching
                // btn3 in itemPrice().
                case "WASH\n  and\n FOLD":
                    WashFold();
                    break;
                case "SALES ITEM\n MANAGER":
                    salesItemManager();
                    break;
                case "TAX/ENV":
                    TaxEnv();
                    break;
                case "EMPLOYEE\n    INFO":
                    employeeInfo();
                    break;
                case "TIMECARD":
                    timecard();
                    break;
                case "  TEXT TO\n BIRTHDAY\nCUSTOMER":
                    textToBirthday();
                    break;
                case "  TEXT TO\n     NEW\nCUSTOMER":
                    textToNewCustomer();
                    break;
                case "  PRINT\nCOUPON":
                    printCoupon();
                    break;
                case " CHARGE\nACCOUNT":
                    chargeAccountMain();
                    break;
                case "SYSTEM\n SETUP":
                    systemSetting();
                    break;
                case "PRINTER":
                    printerSetting();
                    break;
                case "STATION\n  SETUP":
                    stationSetting();
                    break;
                case "REARANGE\n    MENU":
                    rearrangeMenu();
                    break;
                case " PRINT\nBARCODE":
                    printBarcode();
                    break;
                case "  DELETE\nDATABASE":
                    deleteDatabase();
                    break;
                // Blank captions and any caption without a case do nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a category button's caption to the method that lays out the detail grid. An
        /// unmatched caption leaves the grid and title as they were.
        /// </summary>
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            // The caption is trimmed and upper-cased before matching, so spacing or case changes
            // in the XAML category buttons still match. Inner text is not changed: "SYSTEM&#x0a;
            // SETUP" becomes "SYSTEM\n SETUP" with its space after the line break, which the case
            // label must keep.
            string menuTitle = (sender as Button).Content.ToString().Trim().ToUpper();

            switch (menuTitle)
            {
                case "SALES":
                    sales();
                    break;
                case "CUSTOMER":
                    customer();
                    break;
                // The category caption reads "INVOICE\nDETAILS", while invoice() titles the grid
                // just "INVOICE".
                case "INVOICE\nDETAILS":
                    invoice();
                    break;
                // "ITEM PRICE" is also a detail caption in MenuDetail_Click. The two handlers are
                // separate, so the same text leads to a layout change here and to the ItemPriceR
                // screen there.
                case "ITEM PRICE":
                    itemPrice();
                    break;
                case "EMPLOYEE":
                    employee();
                    break;
                case "MARKETING":
                    marketting();
                    break;
                case "CHARGE\nACCOUNT":
                    chargeAccount();
                    break;
                case "SYSTEM\n SETUP":
                    systemSetup();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Sets btn1 and btn2 to blank captions, which MenuDetail_Click ignores. It gives btn3 to
        /// btn9 drop-off and pickup captions that do match its cases, and leaves btn10 to btn12
        /// untouched.
        /// </summary>
        private void blankButtonContent()
        {
            btn1.Content = "";
            btn2.Content = "";
            btn3.Content = "DROP OFF";
            btn4.Content = "PICKUP";
            btn5.Content = "PICKUP";
            btn6.Content = "PICKUP";
            btn7.Content = "PICKUP";
            btn8.Content = "PICKUP";
            btn9.Content = "PICKUP";
        }
        /// <summary>
        /// Hides all twelve detail buttons and leaves their captions as they were.
        /// </summary>
        private void blankButtonVisible()
        {
            btn1.Visibility = Visibility.Hidden;
            btn2.Visibility = Visibility.Hidden;
            btn3.Visibility = Visibility.Hidden;
            btn4.Visibility = Visibility.Hidden;
            btn5.Visibility = Visibility.Hidden;
            btn6.Visibility = Visibility.Hidden;
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Shows ten sales entries on btn1 to btn10 and hides the last two.
        /// </summary>
        private void sales()
        {
            lblTitle.Content = "SALES";
            // Visibility is reset first because an earlier category may have hidden buttons this
            // one needs. Going from Employee, which hides btn3 to btn12, to Sales would otherwise
            // leave most sales entries invisible.
            makeEveryButtonVisible();
            btn1.Content = "  INCOME\nSUMMARY";
            btn2.Content = "DROP OFF";
            btn3.Content = "WASH & FOLD";
            btn4.Content = "INCOME\nDETAILS";
            btn5.Content = "      SALES  \nBY CATEGORY";
            btn6.Content = "INVOICE\nHISTORY";
            btn7.Content = "PICKUP";
            btn8.Content = "SALES ITEMS";
            btn9.Content = "CASHDRAWER\n      RESET";
            btn10.Content = "TAX";
            // Hidden buttons keep their old captions. That is harmless only because they cannot be
            // clicked while hidden.
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Six customer entries on btn1 to btn6, with the other six hidden.
        /// </summary>
        private void customer()
        {
            lblTitle.Content = "CUSTOMER";
            makeEveryButtonVisible();
            btn1.Content = "CUSTOMER\n      LIST";
            btn2.Content = "     NEW\nCUSTOMER ";
            btn3.Content = "   TOP 100\nCUSTOMER ";
            btn4.Content = " INACTIVE\nCUSTOMER";
            btn5.Content = "  CHARGE\nCUSTOMER";
            btn6.Content = " DELIVERY\nCUSTOMER";
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Nine invoice entries on btn1 to btn9, with btn10 to btn12 hidden.
        /// </summary>
        private void invoice()
        {
            lblTitle.Content = "INVOICE";
            makeEveryButtonVisible();
            btn1.Content = "DROPOFF\n INVOICE";
            btn2.Content = " DROPOFF\nBY GROUP";
            btn3.Content = "DROPOFF\n BY ITEM";
            btn4.Content = " CASHOUT\nCANCELLED";
            btn5.Content = "MODIFY\nINVOICE";
            btn6.Content = "  VOID\nINVOICE";
            btn7.Content = " PICKUP\nINVOICE";
            btn8.Content = "PREPAID\nINVOICE";
            btn9.Content = "INVENTORY LIST";
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Five item-price entries on btn1 to btn5, with the remaining seven hidden.
        /// </summary>
        private void itemPrice()
        {
            lblTitle.Content = "ITEM PRICE";
            makeEveryButtonVisible();
            btn1.Content = "ITEM PRICE";
            btn2.Content = " UPCHARGE\n    PRICE";
            btn3.Content = "WASH\n  and\n FOLD";
            btn4.Content = "SALES ITEM\n MANAGER";
            btn5.Content = "TAX/ENV";
            btn6.Visibility = Visibility.Hidden;
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Two employee entries on btn1 and btn2, with ten hidden.
        /// </summary>
        private void employee()
        {
            lblTitle.Content = "EMPLOYEE";
            makeEveryButtonVisible();
            btn1.Content = "EMPLOYEE\n    INFO";
            btn2.Content = "TIMECARD";
            btn3.Visibility = Visibility.Hidden;
            btn4.Visibility = Visibility.Hidden;
            btn5.Visibility = Visibility.Hidden;
            btn6.Visibility = Visibility.Hidden;
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Three marketing entries on btn1 to btn3. Their captions run over three lines.
        /// </summary>
        private void marketting()
        {
            lblTitle.Content = "MARKETING";
            makeEveryButtonVisible();
            btn1.Content = "  TEXT TO\n BIRTHDAY\nCUSTOMER";
            btn2.Content = "  TEXT TO\n     NEW\nCUSTOMER";
            btn3.Content = "  PRINT\nCOUPON";
            btn4.Visibility = Visibility.Hidden;
            btn5.Visibility = Visibility.Hidden;
            btn6.Visibility = Visibility.Hidden;
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// A single entry on btn1, with the other eleven hidden.
        /// </summary>
        private void chargeAccount()
        {
            lblTitle.Content = "CHARGE ACCOUNT";
            makeEveryButtonVisible();
            btn1.Content = " CHARGE\nACCOUNT";
            btn2.Visibility = Visibility.Hidden;
            btn3.Visibility = Visibility.Hidden;
            btn4.Visibility = Visibility.Hidden;
            btn5.Visibility = Visibility.Hidden;
            btn6.Visibility = Visibility.Hidden;
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Six setup entries on btn1 to btn6, with btn7 to btn12 hidden.
        /// </summary>
        private void systemSetup()
        {
            lblTitle.Content = "SYSTEM SETUP";
            makeEveryButtonVisible();
            btn1.Content = "SYSTEM\n SETUP";
            btn2.Content = "PRINTER";
            btn3.Content = "STATION\n  SETUP";
            btn4.Content = "REARANGE\n    MENU";
            btn5.Content = " PRINT\nBARCODE";
            btn6.Content = "  DELETE\nDATABASE";
            btn7.Visibility = Visibility.Hidden;
            btn8.Visibility = Visibility.Hidden;
            btn9.Visibility = Visibility.Hidden;
            btn10.Visibility = Visibility.Hidden;
            btn11.Visibility = Visibility.Hidden;
            btn12.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Raising the routed Click event runs the handlers a real press on that category button
        /// would, so the first layout goes through the same path as a user click. Each time Loaded
        /// fires, the selection is applied again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            switch (MenuSelection)
            {
                // Arms are tested in order and the first match wins. After 0, the "< 20" arm also
                // takes negative values. For example, MenuSelection 34 skips the first three arms
                // and raises btnInvoice's Click.
                case 0:
                    this.btnSales.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case  int n when(MenuSelection < 20):
                    this.btnSales.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (20 <= MenuSelection && MenuSelection < 30):
                    this.btnCustomer.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (30 <= MenuSelection && MenuSelection < 40):
                    this.btnInvoice.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (40 <= MenuSelection && MenuSelection < 50):
                    this.btnPriceItem.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (50 <= MenuSelection && MenuSelection < 60):
                    this.btnEmployee.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (60 <= MenuSelection && MenuSelection < 70):
                    this.btnMarketing.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (70 <= MenuSelection && MenuSelection < 80):
                    this.btnCharge.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                case int n when (80 <= MenuSelection && MenuSelection < 90):
                    this.btnSystem.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    break;
                // A value of 90 or more raises nothing, leaving the title and grid as the XAML
                // defines them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets all twelve buttons to Visible. Each category method calls this first and then
        /// hides the ones it does not use.
        /// </summary>
        private void makeEveryButtonVisible() {
            btn1.Visibility = Visibility.Visible;
            btn2.Visibility = Visibility.Visible;
            btn3.Visibility = Visibility.Visible;
            btn4.Visibility = Visibility.Visible;
            btn5.Visibility = Visibility.Visible;
            btn6.Visibility = Visibility.Visible;
            btn7.Visibility = Visibility.Visible;
            btn8.Visibility = Visibility.Visible;
            btn9.Visibility = Visibility.Visible;
            btn10.Visibility = Visibility.Visible;
            btn11.Visibility = Visibility.Visible;
            btn12.Visibility = Visibility.Visible;
        }
    }
}
