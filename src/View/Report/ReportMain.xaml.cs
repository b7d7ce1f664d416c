/*
 * Shows a report menu with three report groups (sales = 1, inventory = 2, customer = 3), picked
 * with toggle buttons, and up to twelve sub-buttons whose labels change with the group. The chosen
 * group is kept in Page_intCurretnGroup. Each btnSubNN click handler switches on that field, not
 * on the button label, builds the matching report view and passes it to
 * GlobalModules.JumpToWindow. Picking a group must set the field first, then clear the labels with
 * resetSubButton, then fill in the new ones. Several report views get the current group number in
 * their constructors.
 */
namespace MainModule.View.Report {
    using System;
    using Common;
    using MainModule.Drop;
    using MainModule.Report;
    using MainModule.Royal;
    using System.Windows;
    using System.Windows.Controls;
    using MainModule.View.Setup;

    /// <summary>
    /// Interaction logic for ReportMain.xaml
    /// </summary>
    public partial class ReportMain : UserControl
    {
        /// <summary>
        /// Starts at 1, so after the parameterless constructor, sub-button clicks are routed as the
        /// sales group even though setSalesButtonMenu is never called there.
        /// </summary>
        int Page_intCurretnGroup = 1;

        /// <summary>
        /// Read only by btnMain_Click. A value of 1 sends the Main button to MainR when
        /// Options.Version is not 0. Any other value sends it to SetupMain.
        /// </summary>
        public int FromScreen { get; set; }

        public ReportMain()
        {
            this.InitializeComponent();

            this.lblBusinessName.Text = BusinessInfo.BusinessName;

        }

        /// <summary>
        /// ParGroupButtonID 1, 2 or 3 checks the matching toggle and loads that group's labels. Any
        /// other value checks no toggle and leaves the group at its default of 1. Only the
        /// inventory path shows the second column here, because setInventoryButtonMenu calls
        /// ShowSecondColumn itself.
        /// </summary>
        public ReportMain(int ParGroupButtonID) {
            this.InitializeComponent();

            switch (ParGroupButtonID) {
                case 1:
                    this.btnSalesReport.IsChecked = true;
                    this.setSalesButtonMenu();
                    break;
                case 2:
                    this.btnInventoryReport.IsChecked = true;
                    this.setInventoryButtonMenu();
                    break;
                case 3:
                    this.btnCustomerReport.IsChecked = true;
                    this.setCustomerButtonMenu();
                    break;
                default:
                    break;
            }

            this.lblBusinessName.Text = BusinessInfo.BusinessName;


        }


        #region View Event

        private void btnSub01_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region control events

        #region page changer

        /// <summary>
        /// Goes to a new DropMain, whatever group is selected.
        /// </summary>
        private void btnDrop_Click(object sender, RoutedEventArgs e) {
            DropMain dropMain = new DropMain();
            GlobalModules.JumpToWindow(this, dropMain);
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            // Version 0 always goes to MainScreen, whatever FromScreen holds. For example, with
            // Version 2 and FromScreen 1 the target is MainR, and with Version 2 and FromScreen 0
            // it is SetupMain.
            if (Options.Version == 0) { GlobalModules.JumpToWindow<MainScreen>(this); }
            else if (this.FromScreen == 1) { GlobalModules.JumpToWindow<MainR>(this); }
            else { GlobalModules.JumpToWindow<SetupMain>(this); }
        }

        private void btnSub01_Click(object sender, RoutedEventArgs e) {

            switch (this.Page_intCurretnGroup) {
                case 1:

                    // Reads the third character of EmployeeAuthCodes. "0" makes the Income Summary
                    // click do nothing. No other sub-button checks this code. Substring throws if
                    // the string has fewer than three characters.
                    if (SettingInfo.EmployeeAuthCodes.Substring(2, 1) == "0")
                    {
                        return;
                    }

                    // A ZeroPayRate that converts to a value above 0 (for example "0.5") opens
                    // SalesSummaryZeropay. A value of 0 or below opens the plain SalesSummary.
                    // Both get the group number.
                    if (Convert.ToDecimal(Options.ZeroPayRate) > 0)
                    {
                        SalesSummaryZeropay salesSummary = new SalesSummaryZeropay(this.Page_intCurretnGroup);
                        GlobalModules.JumpToWindow(this, salesSummary);
                    }
                    else
                    {
                        SalesSummary salesSummary = new SalesSummary(this.Page_intCurretnGroup);
                        GlobalModules.JumpToWindow(this, salesSummary);
                    }
                    break;
                case 2:
                    InventoryByRackNo inventoryByRackNo = new InventoryByRackNo(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, inventoryByRackNo);
                    break;
                case 3:
                    CustomerNew customerNew = new CustomerNew(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, customerNew);
                    break;
                // Unknown group numbers do nothing. The same applies to every sub-button handler.
                default:
                    return;
            }
        }

        /// <summary>
        /// In the sales group the report views on buttons 02–05 are built without a group argument.
        /// The inventory and customer views on these buttons get one, except the views on button
        /// 05.
        /// </summary>
        private void btnSub02_Click(object sender, RoutedEventArgs e) {

            switch (this.Page_intCurretnGroup) {
                case 1:
                    DropoffByItem dropoffByItem = new DropoffByItem();
                    GlobalModules.JumpToWindow(this, dropoffByItem);
                    break;
                case 2:
                    InventoryByInvoiceNo inventoryByInvoiceNo = new InventoryByInvoiceNo(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, inventoryByInvoiceNo);
                    break;
                case 3:
                    CustomerByName customerByName = new CustomerByName(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, customerByName);
                    break;
                default:
                    return;
            }
        }

        private void btnSub03_Click(object sender, RoutedEventArgs e) {
            switch (this.Page_intCurretnGroup) {
                case 1:
                    DropoffByGroup dropoffByGroup = new DropoffByGroup();
                    GlobalModules.JumpToWindow(this, dropoffByGroup);
                    break;
                case 2:
                    InventoryByCustomer inventoryByCustomer = new InventoryByCustomer(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, inventoryByCustomer);
                    break;
                case 3:
                    CustomerTop100 customerTop100 = new CustomerTop100(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, customerTop100);
                    break;
                default:
                    return;
            }
        }

        private void btnSub04_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_intCurretnGroup)
            {
                case 1:
                    EditedInvoice editedInvoice = new EditedInvoice();
                    GlobalModules.JumpToWindow(this, editedInvoice);
                    break;
                case 2:
                    InventoryAgedInvoice inventoryAgedInvoice = new InventoryAgedInvoice(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, inventoryAgedInvoice);
                    break;
                case 3:
                    CustomerInactive customerInactive = new CustomerInactive(this.Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, customerInactive);
                    break;
                default:
                    return;
            }
        }

        private void btnSub05_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_intCurretnGroup)
            {
                case 1:
                    VoidInvoice voidInvoice = new VoidInvoice();
                    GlobalModules.JumpToWindow(this, voidInvoice);
                    break;
                case 2:
                    InventoryRackHistory inventoryRackHistory = new InventoryRackHistory();
                    GlobalModules.JumpToWindow(this, inventoryRackHistory);
                    break;
                case 3:
                    CustomerDelivery customerHSDelivery = new CustomerDelivery();
                    GlobalModules.JumpToWindow(this, customerHSDelivery);
                    break;
                default:
                    return;
            }
        }

        #endregion

        /// <summary>
        /// Unchecks the other two toggles by hand, because each toggle is independent. Shows the
        /// second column before relabelling, since the customer group uses btnSub07.
        /// </summary>
        private void btnCustomerReport_Click(object sender, RoutedEventArgs e) {
            this.btnSalesReport.IsChecked = false;
            this.btnInventoryReport.IsChecked = false;

            this.ShowSecondColumn();

            this.setCustomerButtonMenu();

        }

        /// <summary>
        /// Sets the group before clearing labels. Customer labels fill 01–07, so 08–12 stay blank.
        /// Blank buttons can still be clicked, but handlers 08–12 do nothing for group 3.
        /// </summary>
        private void setCustomerButtonMenu() {
            this.Page_intCurretnGroup = 3;
            this.resetSubButton();


            this.btnSub01.Content = "New Customer";
            this.btnSub02.Content = "Customer By Name";
            this.btnSub03.Content = "Top 100 Customers";
            this.btnSub04.Content = "Inactive Customers";
            this.btnSub05.Content = "Delivery Customers";
            this.btnSub06.Content = "A/R Customers";
            this.btnSub07.Content = "Delivery Manifest";
        }

        /// <summary>
        /// Calls ShowSecondColumn, and setInventoryButtonMenu calls it again. The second call has
        /// no extra effect.
        /// </summary>
        private void btnInventoryReport_Click(object sender, RoutedEventArgs e) {
            this.btnSalesReport.IsChecked = false;
            this.btnCustomerReport.IsChecked = false;

            this.ShowSecondColumn();

            this.setInventoryButtonMenu();
        }

        /// <summary>
        /// Clears all twelve labels so that text from the last group cannot stay behind. For
        /// example, going from inventory (11 labels) to customer (7 labels) blanks btnSub08 to
        /// btnSub11. Only Content changes; visibility is left alone.
        /// </summary>
        private void resetSubButton() {
            this.btnSub01.Content = "";
            this.btnSub02.Content = "";
            this.btnSub03.Content = "";
            this.btnSub04.Content = "";
            this.btnSub05.Content = "";
            this.btnSub06.Content = "";
            this.btnSub07.Content = "";
            this.btnSub08.Content = "";
            this.btnSub09.Content = "";
            this.btnSub10.Content = "";
            this.btnSub11.Content = "";
            this.btnSub12.Content = "";
        }


        /// <summary>
        /// Shows the second column itself, so the constructor path also shows it. Labels fill
        /// 01–11, and btnSub12 stays blank.
        /// </summary>
        private void setInventoryButtonMenu() {
            this.Page_intCurretnGroup = 2;
            this.resetSubButton();
            this.ShowSecondColumn();
            this.btnSub01.Content = "By Rack No.";
            this.btnSub02.Content = "By Invoice No.";
            this.btnSub03.Content = "By Customer";
            this.btnSub04.Content = "Aged Invoice";
            this.btnSub05.Content = "Rack History";
            this.btnSub06.Content = "Send Text";
            this.btnSub07.Content = "Dry Cleaning";
            this.btnSub08.Content = "Laundry";
            this.btnSub09.Content = "Shirt";
            this.btnSub10.Content = "Alteration";
            this.btnSub11.Content = "Others";
        }


        /// <summary>
        /// Unlike the other two group clicks, this does not call ShowSecondColumn. The second
        /// column keeps whatever visibility it had before.
        /// </summary>
        private void btnSalesReport_Click(object sender, RoutedEventArgs e) {
            this.btnInventoryReport.IsChecked = false;
            this.btnCustomerReport.IsChecked = false;

            this.setSalesButtonMenu();
        }

        /// <summary>
        /// Sales labels fill 01–08. Buttons 09–12 are blank and their handlers do nothing for group
        /// 1.
        /// </summary>
        private void setSalesButtonMenu() {

            this.Page_intCurretnGroup = 1;

            this.resetSubButton();

            this.btnSub01.Content = "Income Summary";
            this.btnSub02.Content = "Dropoff by Item";
            this.btnSub03.Content = "Dropoff by Group";
            this.btnSub04.Content = "Edited Invoices";
            this.btnSub05.Content = "Voided Invoices";
            this.btnSub06.Content = "Prepaid Invoices";
            this.btnSub07.Content = "Income Details";
            this.btnSub08.Content = "Tax Report";




        }

        /// <summary>
        /// Sixth sub-button: prepaid invoices for sales, text sending for inventory, A/R customers
        /// for customer. None of these views gets the group number.
        /// </summary>
        private void btnSub06_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_intCurretnGroup)
            {
                case 1:
                    salesPrepaidInvoices salesPrepaidInvoices = new salesPrepaidInvoices();
                    GlobalModules.JumpToWindow(this, salesPrepaidInvoices);
                    break;
                case 2:
                    SendTextReadyPeriod sendTextReadyPeriod = new SendTextReadyPeriod();
                    GlobalModules.JumpToWindow(this , sendTextReadyPeriod);
                    break;
                case 3:
                    CustomerAR customerAR = new CustomerAR();
                    GlobalModules.JumpToWindow(this, customerAR);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Only the sales view here gets the group number. The inventory and customer views are
        /// built without arguments.
        /// </summary>
        private void btnSub07_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_intCurretnGroup)
            {
                case 1:
                    SalesDetails salesDetails = new SalesDetails(Page_intCurretnGroup);
                    GlobalModules.JumpToWindow(this, salesDetails);
                    break;
                case 2:
                    ProductionDC productionDC = new ProductionDC();
                    GlobalModules.JumpToWindow(this, productionDC);
                    break;
                case 3:
                    DeliveryManifest deliveryManifest = new DeliveryManifest();
                    GlobalModules.JumpToWindow(this, deliveryManifest);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Only sales and inventory navigate here. Group 3, or any other value, matches no
        /// navigating case and the click does nothing.
        /// </summary>
        private void btnSub08_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Page_intCurretnGroup)
            {
                case 1:
                    TaxReport taxReport = new TaxReport();
                    GlobalModules.JumpToWindow(this, taxReport);
                    break;
                case 2:
                    ProductionLD productionLD = new ProductionLD();
                    GlobalModules.JumpToWindow(this, productionLD);
                    break;
                case 3:
                    break;
             }
        }

        /// <summary>
        /// Only inventory (group 2) navigates, to ProductionShirt. Groups 1 and 3 break straight
        /// away.
        /// </summary>
        private void btnSub09_Click(object sender, RoutedEventArgs e) {
            switch (this.Page_intCurretnGroup) {
                case 1:
                    break;
                case 2:
                    ProductionShirt productionShirt = new ProductionShirt();
                    GlobalModules.JumpToWindow(this, productionShirt);
                    break;
                case 3:
                    break;
            }
        }

        /// <summary>
        /// Only inventory (group 2) navigates, to ProductionAL. Every other group does nothing.
        /// </summary>
        private void btnSub10_Click(object sender, RoutedEventArgs e) {
            switch (this.Page_intCurretnGroup) {
                case 1:
                    break;
                case 2:
                    ProductionAL productionAL = new ProductionAL();
                    GlobalModules.JumpToWindow(this, productionAL);
                    break;
                case 3:
                    break;
            }

        }

        /// <summary>
        /// Only inventory (group 2) navigates, to ProductionOthers. Every other group does nothing.
        /// </summary>
        private void btnSub11_Click(object sender, RoutedEventArgs e) {
            switch (this.Page_intCurretnGroup) {
                case 1:
                    break;
                case 2:
                    ProductionOthers productionOthers = new ProductionOthers();
                    GlobalModules.JumpToWindow(this, productionOthers);
                    break;
                case 3:
                    break;
            }
        }

        /// <summary>
        /// Does nothing in every group, which matches btnSub12 having no label in any group.
        /// </summary>
        private void btnSub12_Click(object sender, RoutedEventArgs e) {

        }
        #endregion

        #region self functions

        /// <summary>
        /// Hidden keeps each button's layout space in WPF, unlike Collapsed, so the first column
        /// does not shift.
        /// </summary>
        private void HideSecondColumn()
        {
            this.btnSub07.Visibility = Visibility.Hidden;
            this.btnSub08.Visibility = Visibility.Hidden;
            this.btnSub09.Visibility = Visibility.Hidden;
            this.btnSub10.Visibility = Visibility.Hidden;
            this.btnSub11.Visibility = Visibility.Hidden;
            this.btnSub12.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Makes buttons 07–12 visible whether or not they have labels. Blank ones show as empty
        /// buttons.
        /// </summary>
        private void ShowSecondColumn()
        {
            this.btnSub07.Visibility = Visibility.Visible;
            this.btnSub08.Visibility = Visibility.Visible;
            this.btnSub09.Visibility = Visibility.Visible;
            this.btnSub10.Visibility = Visibility.Visible;
            this.btnSub11.Visibility = Visibility.Visible;
            this.btnSub12.Visibility = Visibility.Visible;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            

        }

        /// <summary>
        /// The Checked handlers are empty. Setting IsChecked in the constructor or in the click
        /// handlers therefore only changes the toggle state; it does not re-run any menu setup.
        /// </summary>
        private void btnInventoryReport_Checked(object sender, RoutedEventArgs e) {
        }

        private void btnSalesReport_Checked(object sender, RoutedEventArgs e) {

        }

        private void btnCustomerReport_Checked(object sender, RoutedEventArgs e) {

        }

        private void btnCustomerReport_Checked_1(object sender, RoutedEventArgs e) {

        }
    }
}
