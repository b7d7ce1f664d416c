/*
 * Runs a clock-in and clock-out screen. An employee builds a password on the on-screen keypad,
 * then presses Enter or the login button, and checkUser looks up an active Employee row. A match
 * stores the employee ID in Page_CurrentUserID, and every later query, insert and dialog uses that
 * ID. getInOutHistoryForToday reads the newest TimecardHistory rows to fill Historys and decide
 * whether In or Out is enabled. The In and Out handlers insert a row, reload the history, and then
 * either navigate away or refresh again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MainModule.Model;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;
using MainModule.Royal;

namespace MainModule.View
{
    /// <summary>
    /// Interaction logic for TimeCard.xaml
    /// </summary>
    public partial class TimeCard : UserControl
    {
        #region Variable

        /// <summary>
        /// Exposes the rows shown for the current employee. The methods here clear and add through
        /// the backing field, so a collection assigned through this setter is the one they change.
        /// </summary>
        public ObservableCollection<TimeHistory> Historys
        {
            get { return historys; }
            set { historys = value;}
        }
        ObservableCollection<TimeHistory> historys = new ObservableCollection<TimeHistory>();

        /// <summary>
        /// Stays 0 until checkUser finds a match, and it is not reset by btnClear_Click.
        /// </summary>
        int Page_CurrentUserID;

        /// <summary>
        /// Both fields start at this fixed date and are only assigned when the newest history row
        /// is an Out.
        /// </summary>
        DateTime inDateTime = Convert.ToDateTime("1/1/2000");
        DateTime outDateTime = Convert.ToDateTime("1/1/2000");

        #endregion
        public TimeCard()
        {
            InitializeComponent();

            // This DispatcherTimer constructor starts the timer at once and runs the callback on
            // this control's dispatcher every second, so the label can be updated without
            // marshalling. Only the time is refreshed; the date label is set once on load.
            new DispatcherTimer(new TimeSpan(0, 0, 0, 1), DispatcherPriority.Normal, delegate
            {
                lblTime.Content = (DateTime.Now.ToString("HH:mm:ss"));
            }, this.Dispatcher);
        }

        #region Method

        //init date
        private void setDate()
        {
            // Uses the current culture's short date format.
            lblDate.Content = DateTime.Now.ToShortDateString();
        }


        //clear txtbox and label button
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the entry state is reset. Page_CurrentUserID and the Summary and View buttons
            // keep whatever the last login left.
            txtPassword.Password = "";
            lblName.Content = "Please enter your password!";
            historys.Clear();
            btnIn.IsEnabled = false;
            btnOut.IsEnabled = false;
            txtPassword.Focus();
        }

        //Password typing
        private void Number_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The digit comes from the button's name with its first three characters dropped,
                // so a button named btn7 would append 7. A name shorter than three characters
                // throws, and the catch reports it.
                string Number = (sender as Button).Name.ToString().Substring(3);
                txtPassword.Password = txtPassword.Password + Number;

            }
            catch (Exception er)
            {
                MessageBox.Show("Number_Clicked : " + er.Message.ToString());
            }
        }

        //check password
        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Return triggers a lookup; every other key release is ignored.
                if (e.Key == Key.Return)
                {
                    checkUser();
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(" txtPassword_KeyUp() - " + er.ToString());
            }
        }

        //check user and get today's time card history
        private void checkUser()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The password is the only credential, and inactive employees are excluded. If
                // several active rows share a password, the first row returned is used.
                SqlCommand cmd = new SqlCommand("Select * From Employee where password = @Password and Active='True';", Conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@Password", txtPassword.Password);
                SqlDataAdapter adpter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill opens the closed connection and closes it again, so the Conn.Close call
                // below finds it already closed.
                adpter.Fill(ds);

                if (ds.Tables[0].Rows.Count < 1)
                {
                    MessageBox.Show("Wrong password. Please try again.");
                    txtPassword.Password = "";
                    txtPassword.Focus();
                }
                else
                {
                    lblName.Content = "Hi! " + Convert.ToString(ds.Tables[0].Rows[0]["Name"]);

                    // Setting the ID here is what scopes the history query, the inserts and the My
                    // History dialog to this employee.
                    Page_CurrentUserID = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);

                    // The password box is cleared on success as well as on failure, so the next
                    // person starts from empty.
                    txtPassword.Password = "";

                    // An EmpLevel of 0 is the only value that enables the summary report.
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["EmpLevel"]) == 0)   // Admin , View Summary Button Enable
                    {
                        btnSummary.IsEnabled = true;
                    }
                    else
                    {
                        btnSummary.IsEnabled = false;
                    }
                    btnViewButton.IsEnabled = true;

                    // Loads the history and sets the In and Out buttons for the employee who just
                    // matched.
                    getInOutHistoryForToday();
                }
                Conn.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(" checkUser() - " + ex.ToString());
            }
        }

        //get the latest time card history
        private void getInOutHistoryForToday()
        {
            try
            {
                // Everything is cleared and both buttons are disabled first, so if the query or
                // parsing throws, neither action stays available.
                historys.Clear();
                btnIn.IsEnabled = false;
                btnOut.IsEnabled = false;

                SqlConnection Conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                //InOrOut : In = 1, Out = 2
                SqlDataAdapter adpter = new SqlDataAdapter(new SqlCommand("Select * From TimecardHistory where UserID = " + Page_CurrentUserID.ToString() + " and Active = 'True' order by ClockDate Desc", Conn) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();
                adpter.Fill(ds);

                // Tracks the state of the newest row: -1 means no recognised row, 0 means the
                // newest row is an In, and 1 means it is an Out paired with the row before it.
                int saveVal = -1;

                if (ds.Tables[0].Rows.Count < 1)
                {
                    // With no history at all, the only allowed action is clocking in.
                    btnIn.IsEnabled = true;
                }
                else
                {
                    TimeHistory data = new TimeHistory();
                    // If the newest punch is an In, only its time is shown and the employee is
                    // treated as clocked in.
                    if (Convert.ToInt16(ds.Tables[0].Rows[0]["InOrOut"]) == 1)
                    {
                        data.TimeIn = Convert.ToDateTime(ds.Tables[0].Rows[0]["ClockDate"]).ToShortDateString() + " " + Convert.ToDateTime(ds.Tables[0].Rows[0]["ClockDate"]).ToShortTimeString();
                        saveVal = 0;
                    }
                    else if (Convert.ToInt16(ds.Tables[0].Rows[0]["InOrOut"]) == 2)
                    {
                        data.TimeOut = Convert.ToDateTime(ds.Tables[0].Rows[0]["ClockDate"]).ToShortDateString() + " " + Convert.ToDateTime(ds.Tables[0].Rows[0]["ClockDate"]).ToShortTimeString();
                        // If the newest punch is an Out, the row below it supplies the In time for
                        // the displayed pair. For example, with rows of Out at 17:00 and In at
                        // 09:00, one entry shows both times.
                        data.TimeIn = Convert.ToDateTime(ds.Tables[0].Rows[1]["ClockDate"]).ToShortDateString() + " " + Convert.ToDateTime(ds.Tables[0].Rows[1]["ClockDate"]).ToShortTimeString();
                        saveVal = 1;

                        // inDateTime takes row 0 and outDateTime takes row 1.
                        inDateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["ClockDate"]);
                        outDateTime = Convert.ToDateTime(ds.Tables[0].Rows[1]["ClockDate"]);
                        
                    }

                    if (saveVal == 1)
                    {
                        historys.Add(data);
                        // The reset to -1 makes the next branch take its else path, which enables
                        // In after a completed pair.
                        data = new TimeHistory();
                        saveVal = -1;
                    }

                    if (saveVal == 0)
                    {
                        historys.Add(data);

                        // An open In is the only case that enables Out.
                        btnOut.IsEnabled = true;
                    }
                    else
                    {
                        // This also runs when InOrOut holds a value other than 1 or 2; in that
                        // case nothing is added to the list.
                        btnIn.IsEnabled = true;
                    }
                }


                Conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" getInOutHistoryForToday() - " + ex.ToString());
            }
        }

        //timecard in click
        private void btnIn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "insert into TimecardHistory ( " +
                                                                "   UserID, " +
                                                                "   ClockDate , " +
                                                                "   InOrOut, "  +
                                                                "   Active " +
                                                            " )  values ( " +
                                                                "  @UserID, " +
                                                                "   @ClockDate , " +
                                                                "   @InOrOut, "+
                                                                "   @Active" +
                                                            " )";
                command.Parameters.Add("@UserID", SqlDbType.Int);
                command.Parameters.Add("@ClockDate", SqlDbType.DateTime);
                command.Parameters.Add("@InOrOut", SqlDbType.SmallInt);
                command.Parameters.Add("@Active", SqlDbType.Bit);

                command.Parameters["@UserID"].Value = Page_CurrentUserID;
                // The punch time comes from this machine's local clock, not from the database
                // server.
                command.Parameters["@ClockDate"].Value = DateTime.Now;
                // 1 marks a clock-in, matching the value that getInOutHistoryForToday checks.
                command.Parameters["@InOrOut"].Value = 1;
                command.Parameters["@Active"].Value = true;
                command.ExecuteNonQuery();
                conn.Close();

                // The list is reloaded before navigating so the buttons reflect the new In punch.
                getInOutHistoryForToday();

                // After a clock-in, GlobalModules.JumpToWindow is called with MainR and this
                // control.
                ReturnToRoyaMain();
            }
            catch(Exception ex)
            {
                MessageBox.Show(" btnIn_Click() - " + ex.ToString());
            }
        }

        //timecard out click
        private void btnOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "insert into TimecardHistory ( " +
                                                                "   UserID, " +
                                                                "   ClockDate , " +
                                                                "   InOrOut, " +
                                                                "   Active " +
                                                            " )  values ( " +
                                                                "  @UserID, " +
                                                                "   @ClockDate , " +
                                                                "   @InOrOut, " +
                                                                "   @Active" +
                                                            " )";
                command.Parameters.Add("@UserID", SqlDbType.Int);
                command.Parameters.Add("@ClockDate", SqlDbType.DateTime);
                command.Parameters.Add("@InOrOut", SqlDbType.SmallInt);
                command.Parameters.Add("@Active", SqlDbType.Bit);

                command.Parameters["@UserID"].Value = Page_CurrentUserID;
                command.Parameters["@ClockDate"].Value = DateTime.Now;
                // 2 marks a clock-out. getInOutHistoryForToday pairs it with the row before it.
                command.Parameters["@InOrOut"].Value = 2;
                command.Parameters["@Active"].Value = true;
                command.ExecuteNonQuery();
                conn.Close();

                getInOutHistoryForToday();

                // gotoDailyReport only calls getInOutHistoryForToday, so the history is queried
                // twice after a clock-out and the screen stays open.
                gotoDailyReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" btnIn_Click() - " + ex.ToString());
            }
        }

        //Login button
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            checkUser();
        }

        //open my time card
        private void btnViewButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives whatever ID is stored. Before any successful login that is 0.
            dlgMyHistory dlg = new dlgMyHistory(Page_CurrentUserID);
            dlg.ShowDialog();
        }

        #endregion

        private void TimeCardUI_Loaded(object sender, RoutedEventArgs e)
        {
            // The date is set once per load and does not roll over at midnight while the screen
            // stays open.
            setDate();
            txtPassword.Focus();
        }

        //Return
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Leaves without changing any time card data.
            ReturnToRoyaMain();
        }

        //Go to Royal Main
        private void ReturnToRoyaMain()
        {
            GlobalModules.JumpToWindow<MainR>(this);
        }

        //Refresh time card history
        private void gotoDailyReport()
        {
            getInOutHistoryForToday();
        }

        private void btnSummary_Click(object sender, RoutedEventArgs e)
        {
            // The report is opened modally. checkUser enables this button only for employees whose
            // EmpLevel is 0.
            dlgTimeCardReport dlg = new dlgTimeCardReport();
            dlg.ShowDialog();
        }
    }
}
