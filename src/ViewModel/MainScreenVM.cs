/*
 * Drives the main menu screen: each navigation command takes the menu UserControl as its
 * parameter, hides it, and replaces its parent ContentControl's Content with a newly built section
 * view (Drop, Setup, Report, Marketing, Utility, or one of three report screens). The Drop path
 * first loads settings and discount data through GlobalModules. The Exit path only opens a modal
 * dialog. No state is kept between calls, and every target view is constructed anew each time its
 * command runs.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System.Windows.Input;

using System.Data.OleDb;

using System.Data.SqlClient;
using System.Windows;

using System.Windows.Controls;

using System.Net.Mail;


using MainModule.View;
using MainModule.Common;
using MainModule.View.Setup;

using System.Timers;


namespace MainModule.ViewModel
{
    /// <summary>
    /// klo pertama buat, ViewModel ini ialah untuk screen MainScreen
    /// </summary>
    public class MainScreenVM : BindableBase
    {
        /// <summary>
        /// Every command is a Prism DelegateCommand typed on UserControl, so the bound
        /// CommandParameter should be the view itself; the handler uses it both to hide that view
        /// and to reach its parent.
        /// </summary>
        public ICommand DropCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }
        public ICommand SetupCommand { get; private set; }
        public ICommand ReportCommand { get; private set; }
        public ICommand MarketingCommand { get; private set; }
        public ICommand UtilityCommand { get; private set; }
        public ICommand UnfinishedCommand { get; private set; }
        public ICommand ScheduleTodayCommand { get; private set; }
        public ICommand ScheduleTomorrowCommand { get; private set; }



        public MainScreenVM()
        {
            DropCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnDrop);
            ExitCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnExit);
            SetupCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnSetup);
            ReportCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnReport);
            MarketingCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnMarketing);
            UtilityCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnUtility);

            UnfinishedCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnUnfinished);
            ScheduleTodayCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnScheduleToday);
            ScheduleTomorrowCommand = new DelegateCommand<System.Windows.Controls.UserControl>(this.OnScheduleTomorrow);

            initializeGlobalVariable();
        }

        private void initializeGlobalVariable()
        {
        }

        
        /// <summary>
        /// Same swap pattern as the other handlers: a null userControl is skipped by CloseWindow,
        /// but the Parent access then throws, and a parent that is not a ContentControl makes the
        /// cast throw InvalidCastException.
        /// </summary>
        private void OnUnfinished(UserControl userControl)
        {
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new Report.MainUnfinished();
        }

        private void OnScheduleToday(UserControl userControl)
        {
            CloseWindow(userControl);

            ((ContentControl)userControl.Parent).Content = new Report.MainScheToday();
        }

        private void OnScheduleTomorrow(UserControl userControl)
        {
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new Report.MainScheTomorrow();
        }


        private void OnSetup(UserControl userControl)
        {
            CloseWindow(userControl);

            ((ContentControl)userControl.Parent).Content = new MainModule.View.Setup.SetupMain();
        }

        private void OnReport(UserControl userControl)
        {
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new MainModule.View.Report.ReportMain();
        }


        public void OnDrop(UserControl userControl)
        {
            #region get setting here
            // Settings, local settings and discount info are read before DropMain is constructed,
            // so they are already loaded when that view is built; moving these calls after the
            // swap would change that order.
            GlobalModules.getSettingValues();
            GlobalModules.getLocalSettingValues();
            GlobalModules.getDiscountInfo();
            #endregion
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new Drop.DropMain();


        }

        

        public void OnMarketing(UserControl userControl)
        {
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new Marketing.MarketingMain();
        }

      
        public void OnUtility(UserControl userControl)
        {
            CloseWindow(userControl);
            ((ContentControl)userControl.Parent).Content = new Utility.UtilityMain();
        }

        //shut down the computer
        public void OnExit(UserControl userControl)
        {
            // Opens the shutdown-option dialog modally; ShowDialog blocks until the dialog closes
            // and yields true, false or null.
            dlgShutdownOption achooseOption = new dlgShutdownOption();
            bool? resultOption = achooseOption.ShowDialog();

           

        }
        /// <summary>
        /// The getter returns Visibility.Hidden in every case and there is no setter, so bindings
        /// to it never see another value.
        /// </summary>
        public Visibility MainVisilibity
        {
            get { return Visibility.Hidden; }
           
        }
        #region general method
        /// <summary>
        /// Only hides the control, which stays in the visual tree until the caller replaces the
        /// parent's Content; a null argument is ignored.
        /// </summary>
        private void CloseWindow(UserControl userControl)
        {
            if (userControl != null)
            {
                userControl.Visibility = Visibility.Hidden;
            }

            
        }

      


        #endregion

    }
}
