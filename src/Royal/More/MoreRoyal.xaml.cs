/*
 * A menu of navigation buttons. Most click handlers create the screen they lead to, may set a
 * FromScreen number or a Parent string on it, and pass this control and the new screen to
 * GlobalModules.JumpToWindow. The tag-assign, expense-register and credit handlers first check
 * SettingInfo.checkPassword. When it is set, they open a Login screen built with a numeric code
 * instead of their own target. The handlers share no state, and each one sets its properties
 * before the jump so the values are in place when the screen is handed over.
 */
using MainModule.Common;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for MoreRoyal.xaml
    /// </summary>
    public partial class MoreRoyal : UserControl
    {
        public MoreRoyal()
        {
            InitializeComponent();
        }

        #region Event

        /// <summary>
        /// The generic overload gets only the type MainR, not a prepared instance, so nothing can
        /// be set on the destination first. The Racking and SearchRack buttons use the same form.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainR>(this);
        }
        private void PasswordButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSignOut_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSignIn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnRacking_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<RackingR>(this);
        }

        private void btnSearchRack_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<SearchRackR>(this);
        }

        private void btnInvoiceHistory_Click(object sender, RoutedEventArgs e)
        {
            // SearchCustomer needs FromScreen set to 1 before it is passed on, which is why the
            // instance is built here rather than through the generic overload.
            SearchCustomer instance = new SearchCustomer();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }
        #endregion

        private void btnTodaySummary_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.Summary.DropSummary drop = new MainModule.Drop.Summary.DropSummary();
            // Parent takes this control's class name as a string, not a reference to the control.
            drop.Parent = "MoreRoyal";
            GlobalModules.JumpToWindow(this, drop);
        }

        private void btnDailyReport_Click(object sender, RoutedEventArgs e)
        {
            // SalesSummary is opened with no property set, like SalesDropSummary and ShirtInOut
            // further down.
            MainModule.Report.SalesSummary rpt = new MainModule.Report.SalesSummary();
            GlobalModules.JumpToWindow(this, rpt);
        }

        private void btnReadySMS_Click(object sender, RoutedEventArgs e)
        {
            // The same SendTextReady screen is also opened by btnSendText_Click. This button sets
            // Parent to "MoreRoyal" while that one sets FromScreen to 1, so the two reach one
            // screen with different settings.
            MainModule.Drop.SendTextReady sms = new MainModule.Drop.SendTextReady();
            sms.Parent = "MoreRoyal";
            GlobalModules.JumpToWindow(this, sms);
        }

        private void btnBirthSMS_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Marketing.Birthday instance = new MainModule.Marketing.Birthday();
            instance.Parent= "MoreRoyal";
            GlobalModules.JumpToWindow(this, instance);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnRackSearch_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.InventoryRackHistory instance = new MainModule.Report.InventoryRackHistory();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnPassword_Click(object sender, RoutedEventArgs e)
        {
            // This Login is built with the parameterless constructor and FromScreen 1. The
            // password-gated handlers below instead pass their code to both the constructor and
            // FromScreen.
            MainModule.Drop.Login login = new MainModule.Drop.Login();
            login.FromScreen = 1;
            GlobalModules.JumpToWindow(this, login);
        }

        private void btnTimeCard_Click(object sender, RoutedEventArgs e)
        {
            MainModule.View.TimeCardMain login = new MainModule.View.TimeCardMain();
            login.FromScreen = 1;
            GlobalModules.JumpToWindow(this, login);
        }

        private void btnSendText_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.SendTextReady sms = new MainModule.Drop.SendTextReady();
            sms.FromScreen = 1;
            GlobalModules.JumpToWindow(this, sms);
        }

        private void btnCardHistory_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.CreditCardReport instance = new MainModule.Report.CreditCardReport();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }
        private void btnIncomeDetails_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.SalesIncomeDetails instance = new MainModule.Report.SalesIncomeDetails();
            // Income details is the one destination here given FromScreen 2 rather than the 1 most
            // handlers set.
            instance.FromScreen = 2;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnSendDelivery_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.SendTextDelivery instance = new MainModule.Drop.SendTextDelivery();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);

        }

        private void btnWashFold_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.WashAndFold instance = new MainModule.Report.WashAndFold();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnSalesItem_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.SalesItemsNewEmp instance = new MainModule.Report.SalesItemsNewEmp();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnTagAssign_Click(object sender, RoutedEventArgs e)
        {
            // With the check on, TagAssign is never created. A Login is built with 52 as its
            // constructor argument and its FromScreen, and the return ends the handler so the
            // direct jump below runs only when the check is off.
            if (SettingInfo.checkPassword)
            {
                MainModule.Drop.Login instance = new MainModule.Drop.Login(52);
                instance.FromScreen = 52;
                GlobalModules.JumpToWindow(this, instance);
                return;
            }
            
            // Reached only when SettingInfo.checkPassword is false; FromScreen 1 matches the
            // ungated handlers.
            MainModule.View.TagAssign instance1 = new MainModule.View.TagAssign();
            instance1.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance1);
            
        }

        private void btnExpenseReg_Click(object sender, RoutedEventArgs e)
        {
            // Same gate as btnTagAssign_Click but with code 51. Removing the return would open the
            // Login and then ExpenseRegister straight after it.
            if (SettingInfo.checkPassword)
            {
                MainModule.Drop.Login instance = new MainModule.Drop.Login(51);
                instance.FromScreen = 51;
                GlobalModules.JumpToWindow(this, instance);
                return;
            }
            ExpenseRegister instance1 = new ExpenseRegister();
            instance1.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance1);
        }

        private void btnCredit_Click(object sender, RoutedEventArgs e)
        {
            // Same gate with code 53; CustomerCredit is only opened directly when the password
            // check is off.
            if (SettingInfo.checkPassword)
            {
                MainModule.Drop.Login instance =new MainModule.Drop.Login(53);
                instance.FromScreen = 53;
                GlobalModules.JumpToWindow(this, instance);
                return;
            }
            CustomerCredit instance1 = new CustomerCredit();
            instance1.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance1);
        }

        private void btnDailyDropSummary_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.SalesDropSummary instance = new MainModule.Report.SalesDropSummary();
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnCashDrReset_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Report.CashDrawerReset instance = new MainModule.Report.CashDrawerReset();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnShirtOutIn_Click(object sender, RoutedEventArgs e)
        {
            ShirtInOut instance = new ShirtInOut();
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnTodayDelivery_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.Summary.TodayDelivery instance = new MainModule.Drop.Summary.TodayDelivery();
            // TodayDelivery gets FromScreen 99, a value no other handler in this control uses.
            instance.FromScreen = 99;
            GlobalModules.JumpToWindow(this, instance);
        }

        private void btnScheduledInvoice_Click(object sender, RoutedEventArgs e)
        {
            // InvoiceScheduled follows the common pattern: build the screen, set FromScreen to 1,
            // then jump.
            MainModule.Report.InvoiceScheduled instance = new MainModule.Report.InvoiceScheduled();
            instance.FromScreen = 1;
            GlobalModules.JumpToWindow(this, instance);
        }
    }
}
