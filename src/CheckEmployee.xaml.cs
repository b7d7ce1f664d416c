/*
 * Password dialog that guards actions in the main module. The caller sets checkEmpLevel to choose
 * between a fixed option password (codes 900–903 and 999) and a lookup against active rows of the
 * Employee table. The outcome is reported through the string DialogResult as "OK" or "Cancel".
 * Digits come from an on-screen keypad or the keyboard. Depending on Common.Options.CheckPWDEnter,
 * each entry either waits for Enter or is checked at once. A matched employee also stores their
 * level and authority codes in Common.SettingInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule
{
    /// <summary>
    /// CheckEmployee.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckEmployee : Window
    {
        public int checkKinds { get; set; }
        /// <summary>
        /// Required level or option code. Lower employee levels carry more authority, because a
        /// match passes when the employee's level is at most this value.
        /// </summary>
        public int checkEmpLevel { get; set; }
        public int EmpID { get; set; }
        /// <summary>
        /// Holds the string outcome, "OK" or "Cancel", and hides Window's own bool? DialogResult.
        /// It stays null when no branch matches, and the window then remains open.
        /// </summary>
        public string DialogResult { get; set; }

        public CheckEmployee()
        {
            InitializeComponent();
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The value 9 means no employee was found, so an employee whose stored level is 9
                // is handled the same as no match.
                int empLevel = 9;

                if (txtPassword.Password == "")
                {
                    DialogResult = "Cancel";
                    this.Close();
                }

                //매니저 통과비밀번호 (Correction, summary, etc)
                if (this.checkEmpLevel == 900)
                {
                    // Each option code compares the entry against the configured password for that
                    // action, and the fixed master value is also accepted.
                    if (txtPassword.Password == Common.Options.SummaryPassword.ToString() || txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        this.Close();
                    }
                }

                //Void 비밀번호
                else if (this.checkEmpLevel == 901)
                {
                    if (txtPassword.Password == Common.Options.VoidPassword.ToString() || txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        this.Close();
                    }
                }

                //Edit 비밀번호 
                else if (this.checkEmpLevel == 902)
                {
                    if (txtPassword.Password == Common.Options.EditPassword.ToString() || txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        this.Close();
                    }
                }

                //OpenDrawer 비밀번호
                else if (this.checkEmpLevel == 903)
                {
                    if (txtPassword.Password == Common.Options.OpenDrawerPassword.ToString() || txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        this.Close();
                    }
                }

                else if (this.checkEmpLevel == 999)
                {
                    // Code 999 accepts only the master value.
                    if (txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        this.Close();
                    }
                }

                else
                {
                    // Any other code is a required employee level. The entered password is passed
                    // as a parameter and matched against active employees.
                    SqlConnection cmdconn = new SqlConnection(Common.DBConnectionInfo.dbConnectionString);
                    SqlCommand sqlcmd = new SqlCommand("Select * From Employee where Active = 'True' and Password = @Password", cmdconn);
                    sqlcmd.CommandType = CommandType.Text;
                    sqlcmd.Parameters.AddWithValue("@Password", txtPassword.Password);
                    SqlDataAdapter sqladpt = new SqlDataAdapter(sqlcmd);
                    DataSet dstbl = new DataSet();
                    sqladpt.Fill(dstbl);
                    if (dstbl.Tables[0].Rows.Count > 0)
                    {
                        // If several active employees share the password, only the first returned
                        // row is used.
                        empLevel = Convert.ToInt16(dstbl.Tables[0].Rows[0]["EmpLevel"]);
                        EmpID = Convert.ToInt16(dstbl.Tables[0].Rows[0]["ID"]);

                        //EmployeeLog  Save 2020-04-13 no007
                        Common.SettingInfo.EmpLevel = Convert.ToInt16(dstbl.Tables[0].Rows[0]["EmpLevel"]);
                        Common.SettingInfo.EmployeeAuthCodes = Convert.ToString(dstbl.Tables[0].Rows[0]["Authority"]);
                    }
                    cmdconn.Close();

                    if (empLevel != 9)
                    {
                        // Example: with a required level of 3, an employee at level 2 gets OK and
                        // an employee at level 5 gets Cancel.
                        if (empLevel <= checkEmpLevel)
                        {
                            DialogResult = "OK";
                            this.Close();
                        }
                        else
                        {
                            DialogResult = "Cancel";
                            this.Close();
                        }
                    }
                    //Master Password for Setup
                    if (txtPassword.Password == "<SETUP_PASSWORD>" || txtPassword.Password == "<MASTER_PASSWORD>")
                    {
                        DialogResult = "OK";
                        Common.SettingInfo.EmpLevel = 0;
                        Common.SettingInfo.EmployeeForSetupLogin = txtPassword.Password;
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("dlgAddItem-getCategoryFromDB() : " + ex.Message.ToString());
            }
        }

        private void Keypad_Clicked(object sender, RoutedEventArgs e)
        {
            string tag = null;
            try
            {
                // The digit is the button's name without its first character, so a button named b7
                // appends 7.
                tag = (sender as Button).Name.ToString().Substring(1);
                txtPassword.Password = txtPassword.Password + tag;
                // With CheckPWDEnter set to 0, every key press submits, so the dialog closes as
                // soon as the entered digits match.
                if (Common.Options.CheckPWDEnter == 0) btnEnter.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Number_Clicked : " + ex.Message.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPassword.Password = "";
            txtPassword.Focus(); //2021-07-12 ADD
        }

        private void CheckEmployeeUI_Loaded(object sender, RoutedEventArgs e)
        {
            txtPassword.Focus();
        }

        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // With CheckPWDEnter set to 1, only Return submits. Otherwise every key release
            // submits the current password.
            if (Common.Options.CheckPWDEnter == 1)
            {
                if (e.Key == Key.Return)
                {
                    btnEnter.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    return;
                }
            }
            else
            {
                btnEnter.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
    }
}
