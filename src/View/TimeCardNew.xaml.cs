/*
 * Clock-in/clock-out screen for one employee, whose id, name, password, current clock status and
 * the time of the last clock-in are set on it before it loads. The PIN is typed with the keypad
 * buttons or the keyboard, and checkUser compares it with EmpPassword before it enables the In or
 * the Out button. Each clock action inserts one TimecardHistory row and then leaves the screen. A
 * clock-out can first open an employee sales summary. FromScreen is carried through to whichever
 * screen comes next, so the caller's origin is kept.
 */
using MainModule.Common;
using MainModule.Report;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace MainModule.View
{
    /// <summary>
    /// Interaction logic for TimeCardNew.xaml
    /// </summary>
    public partial class TimeCardNew : UserControl
    {
        /// <summary>
        /// Clock-in time as text, parsed only when the sales summary is built on clock-out.
        /// </summary>
        public string InDateTime { get; set; }
        /// <summary>
        /// Compared with TimeClockStatus values in checkUser to decide which clock button to
        /// enable.
        /// </summary>
        public int CurrentStatus { get; set; }
        public int EmpID { get; set; }
        /// <summary>
        /// Plain-text value that the typed PIN must equal exactly.
        /// </summary>
        public string EmpPassword { get; set; }
        public string EmpName { get; set;  }
        int Page_CurrentUserID;
        DispatcherTimer timer;

        /// <summary>
        /// When it equals FromScreen_LikeToilet, that value is handed on to the next screen; any
        /// other value returns to a default TimeCardMain.
        /// </summary>
        public int FromScreen { get; set; }

        public TimeCardNew()
        {
            InitializeComponent();
            // Stops the clock timer when the control leaves the visual tree, so its ticks no
            // longer update a detached label.
            this.Unloaded += delegate
            {
                if (timer != null)
                {
                    timer.Stop();
                }
            };
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            lblEmpName.Content = "   " + EmpName;

            // Loaded can fire again if the control is re-added, so any earlier timer is stopped
            // before a new one replaces it.
            if (timer != null)
            {
                timer.Stop();
            }
            // This DispatcherTimer constructor starts the timer at once, so lblTime is refreshed
            // every second on this control's dispatcher.
            timer = new DispatcherTimer(new TimeSpan(0, 0, 0, 1), DispatcherPriority.Normal, delegate
            {
                lblTime.Content = DateTime.Now.ToString("HH:mm:ss");
            }, this.Dispatcher);

            setDate();
            txtPassword.Focus();
        }

        private void setDate()
        {
            lblDate.Content = System.DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// Leaves without recording anything, using the same routing as ReturnToTimeMain.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == (int)GlobalFromKey.FromScreen_LikeToilet)
            {
                TimeCardMain MainView = new TimeCardMain();
                MainView.FromScreen = (int)GlobalFromKey.FromScreen_LikeToilet;
                GlobalModules.JumpToWindow(this, MainView );
            }
            else
            {
                GlobalModules.JumpToWindow<TimeCardMain>(this);
            }
           
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            checkUser();
        }

        private void btnIn_Click(object sender, RoutedEventArgs e)
        {
            // An exception at any step shows a message and keeps this screen open.
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = @"insert into TimecardHistory ( UserID, ClockDate , InOrOut, Active ) " +
                                                                       	   "values ( @UserID, @ClockDate , @InOrOut,  @Active)";

                command.Parameters.Add("@UserID", SqlDbType.Int);
                command.Parameters.Add("@ClockDate", SqlDbType.DateTime);
                command.Parameters.Add("@InOrOut", SqlDbType.SmallInt);
                command.Parameters.Add("@Active", SqlDbType.Bit);


                command.Parameters["@UserID"].Value = EmpID;
                command.Parameters["@ClockDate"].Value = System.DateTime.Now;
                // 1 marks a clock-in row; btnOut_Click writes 2 for a clock-out.
                command.Parameters["@InOrOut"].Value = 1;//clocin
                command.Parameters["@Active"].Value = true;



                command.ExecuteNonQuery();
                conn.Close();

                // Records the clocked-in employee in the shared settings, which only clock-in
                // does.
                SettingInfo.EmployeeID = EmpID;

                ReturnToTimeMain();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" btnIn_Click() - " + ex.ToString());
            }
        }

        /// <summary>
        /// With FromScreen_LikeToilet, a new TimeCardMain is given that origin. Otherwise the
        /// generic jump opens a default TimeCardMain.
        /// </summary>
        private void ReturnToTimeMain()
        {
            if(FromScreen == (int)GlobalFromKey.FromScreen_LikeToilet)
            {
                TimeCardMain MainView = new TimeCardMain();
                MainView.FromScreen = (int)GlobalFromKey.FromScreen_LikeToilet;
                GlobalModules.JumpToWindow(this, MainView);
            }
            else
            {
                GlobalModules.JumpToWindow<TimeCardMain>(this);
            }
        }

        private void btnOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = @"insert into TimecardHistory ( UserID, ClockDate , InOrOut, Active ) " +
                                                                       	   "values ( @UserID, @ClockDate , @InOrOut,  @Active)";

                command.Parameters.Add("@UserID", SqlDbType.Int);
                command.Parameters.Add("@ClockDate", SqlDbType.DateTime);
                command.Parameters.Add("@InOrOut", SqlDbType.SmallInt);
                command.Parameters.Add("@Active", SqlDbType.Bit);


                command.Parameters["@UserID"].Value = EmpID;
                command.Parameters["@ClockDate"].Value = System.DateTime.Now;
                command.Parameters["@InOrOut"].Value = 2;//clocout
                command.Parameters["@Active"].Value = true;



                command.ExecuteNonQuery();
                // The clock-out row is already stored at this point, so a failure in ShowSummary
                // below is reported by this method's catch but does not undo the insert.
                conn.Close();


                // The summary is shown only when both the report box is ticked and the ShowSummary
                // option is On. Every other combination goes straight back to TimeCardMain.
                if (cbReport.IsChecked == true)
                {
                    if (Options.ShowSummary == (int)OnOff.On)
                    {
                        ShowSummary();
                    }
                    else
                    {
                        ReturnToTimeMain();
                    }
                }
                else
                {
                    ReturnToTimeMain();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" btnOut_Click() - " + ex.ToString());
            }
        }

        /// <summary>
        /// Both business-model branches build a SalesSummaryRoyalEmp from the employee fields and
        /// the clock-in time, with the current time as clock-out. FromScreen_LikeToilet is passed
        /// on; any other origin becomes FromScreen_TimeClock.
        /// </summary>
        private void ShowSummary()
        {
            if (Options.BusinessModel == (int)POSCategory.Grocery)
            {
                SalesSummaryRoyalEmp SalesSummary = new SalesSummaryRoyalEmp();

                SalesSummary.EmployeeID = EmpID;
                SalesSummary.EmployeeName = EmpName;
                // A null InDateTime converts to DateTime.MinValue, while text that cannot be
                // parsed throws a FormatException, which is caught in btnOut_Click.
                SalesSummary.ClockIn = Convert.ToDateTime(InDateTime);
                SalesSummary.ClockOut = System.DateTime.Now;

                if (FromScreen == (int)GlobalFromKey.FromScreen_LikeToilet)
                {
                    SalesSummary.FromScreen = (int)GlobalFromKey.FromScreen_LikeToilet;
                }
                else
                { 
                SalesSummary.FromScreen = (int)GlobalFromKey.FromScreen_TimeClock;
                }

                GlobalModules.JumpToWindow(this, SalesSummary);
            }
            else
            {
                SalesSummaryRoyalEmp SalesSummary = new SalesSummaryRoyalEmp();

                SalesSummary.EmployeeID = EmpID;
                SalesSummary.EmployeeName = EmpName;
                SalesSummary.ClockIn = Convert.ToDateTime(InDateTime);
                SalesSummary.ClockOut = System.DateTime.Now;


                if (FromScreen == (int)GlobalFromKey.FromScreen_LikeToilet)
                {
                    SalesSummary.FromScreen = (int)GlobalFromKey.FromScreen_LikeToilet;
                }
                else
                {
                    SalesSummary.FromScreen = (int)GlobalFromKey.FromScreen_TimeClock;
                }

                GlobalModules.JumpToWindow(this, SalesSummary);

            }
        }

        private void Number_Clicked(object sender, RoutedEventArgs e)
        {
            try {
                // The digit comes from the button's name after its first three characters, e.g. a
                // button named "btn7" appends "7". A name shorter than three characters or a
                // sender that is not a Button throws, and the catch shows the message.
                string tag = (sender as Button).Name.ToString().Substring(3);
                // text box append the value of the button clicked
                txtPassword.Password += tag;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Number_Clicked : " + ex.Message.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Disabling both clock buttons means the PIN must be checked again before any clock
            // action.
            txtPassword.Password = "";
            btnIn.IsEnabled = false;
            btnOut.IsEnabled = false;
            txtPassword.Focus();
        }

        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter checks the PIN, the same as pressing the login button.
                if (e.Key == Key.Return)
                {
                    checkUser();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" txtPassword_KeyUp() - " + ex.ToString());
            }
        }

        private void checkUser()
        {
            try
            {
                // On a mismatch the field is cleared and focused again, and the clock buttons are
                // left as they are.
                if (txtPassword.Password != EmpPassword)
                {
                    MessageBox.Show("Wrong password. Please try again.");
                    txtPassword.Password = "";
                    txtPassword.Focus();
                }
                else
                {
                    lblEmpName.Content = "    Hi " + EmpName + " !";

                    // A clocked-in employee may only clock out, and a clocked-out or neutral one
                    // may only clock in. Any other status leaves both buttons in their current
                    // state.
                    if (CurrentStatus == (int)TimeClockStatus.ClockIn)
                    {
                        btnOut.IsEnabled = true;
                        btnIn.IsEnabled = false;
                    }

                    if (CurrentStatus == (int)TimeClockStatus.ClockOut || CurrentStatus == (int)TimeClockStatus.Neutral)
                    {
                        btnOut.IsEnabled = false;
                        btnIn.IsEnabled = true;

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" checkUser() - " + ex.ToString());
            }
        }
    }
}
