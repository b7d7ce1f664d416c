/*
 * Shows a time-card screen of up to 21 employee buttons, each with a name and an "in ~ out" time
 * line, and sends a pressed button to the clock-in/out screen. On load it binds the 21 XAML
 * button, name and time controls into panel records, reads active employees ordered by name, and
 * reads their punches from the last 30 days. It then folds each employee's newest punches into
 * ClockIn, ClockOut and ClockKinds and writes them into the panels by position. The employees list
 * and employeePanels share indexes, and a 1900-01-01 date stands for "no time" throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Data.SqlClient;
using Spire.Pdf;
using Spire.Pdf.Graphics;

using MainModule.Model;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// TimeCardMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TimeCardMain : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Code of the calling screen; it is handed on to TimeCardNew and decides where
        /// btnMain_Click returns, with values above 900 carrying a manager menu number.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Active employees in name order; after displayEmpToPanel, index i matches
        /// employeePanels[i], which EmployeeButton_Clicked relies on when it reads ClockKinds and
        /// ClockIn.
        /// </summary>
        public List<Employee> employees = new List<Employee>();
        string EmpPrivileges = "11111100000000000000";
        int Page_EmployeeLevel = 0;
        int Page_EmployeeID = -1;

        /// <summary>
        /// One entry per row of the history query, reusing Employee as a row holder: ID is the
        /// employee id, ClockIn holds the row's ClockDate whether it was an in or an out punch, and
        /// ClockKinds is 0, 1 or 2.
        /// </summary>
        List<Employee> timeHistorys = new List<Employee>();
        /// <summary>
        /// Filled by initializeButtons in control order, so entry 0 wraps btnEmployee1 and entry 20
        /// wraps btnEmployee21.
        /// </summary>
        List<TimecardEmployeePanel> employeePanels = new List<TimecardEmployeePanel>();

        public TimeCardMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: panels must exist before displayEmpToPanel writes into them, and both
        /// reads must finish before reorganizeEmpList merges the history into employees.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            initializeButtons();
            readEmpFromDB();
            readEmpTimeHistoryFromDB();

            reorganizeEmpList();

            displayEmpToPanel();
        }

        /// <summary>
        /// Resets each of the 21 button, name and time controls to a blank state and wraps them in
        /// a TimecardEmployeePanel, appended in number order. EmpID -1 marks a panel with no
        /// employee; panels beyond the employee count keep this state.
        /// </summary>
        void initializeButtons()
        {
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();

            // Default background for every button; displayEmpToPanel switches a button to another
            // color only when its employee is clocked in.
            btnEmployee1.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name1.Text = "";
            Time1.Text = "";
            TimecardEmployeePanel emp1 = new TimecardEmployeePanel();
            emp1.EmpButton = btnEmployee1;
            emp1.EmpName = Name1;
            emp1.InOutTime = Time1;
            emp1.EmpPassword = "";
            emp1.EmpID = -1;
            employeePanels.Add(emp1);

            btnEmployee2.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name2.Text = "";
            Time2.Text = "";
            TimecardEmployeePanel emp2 = new TimecardEmployeePanel();
            emp2.EmpButton = btnEmployee2;
            emp2.EmpName = Name2;
            emp2.InOutTime = Time2;
            emp2.EmpPassword = "";
            emp2.EmpID = -1;
            employeePanels.Add(emp2);

            btnEmployee3.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name3.Text = "";
            Time3.Text = "";
            TimecardEmployeePanel emp3 = new TimecardEmployeePanel();
            emp3.EmpButton = btnEmployee3;
            emp3.EmpName = Name3;
            emp3.InOutTime = Time3;
            emp3.EmpPassword = "";
            emp3.EmpID = -1;
            employeePanels.Add(emp3);

            btnEmployee4.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name4.Text = "";
            Time4.Text = "";
            TimecardEmployeePanel emp4 = new TimecardEmployeePanel();
            emp4.EmpButton = btnEmployee4;
            emp4.EmpName = Name4;
            emp4.InOutTime = Time4;
            emp4.EmpPassword = "";
            emp4.EmpID = -1;
            employeePanels.Add(emp4);

            btnEmployee5.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name5.Text = "";
            Time5.Text = "";
            TimecardEmployeePanel emp5 = new TimecardEmployeePanel();
            emp5.EmpButton = btnEmployee5;
            emp5.EmpName = Name5;
            emp5.InOutTime = Time5;
            emp5.EmpPassword = "";
            emp5.EmpID = -1;
            employeePanels.Add(emp5);

            btnEmployee6.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name6.Text = "";
            Time6.Text = "";
            TimecardEmployeePanel emp6 = new TimecardEmployeePanel();
            emp6.EmpButton = btnEmployee6;
            emp6.EmpName = Name6;
            emp6.InOutTime = Time6;
            emp6.EmpPassword = "";
            emp6.EmpID = -1;
            employeePanels.Add(emp6);

            btnEmployee7.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name7.Text = "";
            Time7.Text = "";
            TimecardEmployeePanel emp7 = new TimecardEmployeePanel();
            emp7.EmpButton = btnEmployee7;
            emp7.EmpName = Name7;
            emp7.InOutTime = Time7;
            emp7.EmpPassword = "";
            emp7.EmpID = -1;
            employeePanels.Add(emp7);

            btnEmployee8.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name8.Text = "";
            Time8.Text = "";
            TimecardEmployeePanel emp8 = new TimecardEmployeePanel();
            emp8.EmpButton = btnEmployee8;
            emp8.EmpName = Name8;
            emp8.InOutTime = Time8;
            emp8.EmpPassword = "";
            emp8.EmpID = -1;
            employeePanels.Add(emp8);

            btnEmployee9.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name9.Text = "";
            Time9.Text = "";
            TimecardEmployeePanel emp9 = new TimecardEmployeePanel();
            emp9.EmpButton = btnEmployee9;
            emp9.EmpName = Name9;
            emp9.InOutTime = Time9;
            emp9.EmpPassword = "";
            emp9.EmpID = -1;
            employeePanels.Add(emp9);

            btnEmployee10.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name10.Text = "";
            Time10.Text = "";
            TimecardEmployeePanel emp10 = new TimecardEmployeePanel();
            emp10.EmpButton = btnEmployee10;
            emp10.EmpName = Name10;
            emp10.InOutTime = Time10;
            emp10.EmpPassword = "";
            emp10.EmpID = -1;
            employeePanels.Add(emp10);

            btnEmployee11.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name11.Text = "";
            Time11.Text = "";
            TimecardEmployeePanel emp11 = new TimecardEmployeePanel();
            emp11.EmpButton = btnEmployee11;
            emp11.EmpName = Name11;
            emp11.InOutTime = Time11;
            emp11.EmpPassword = "";
            emp11.EmpID = -1;
            employeePanels.Add(emp11);

            btnEmployee12.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name12.Text = "";
            Time12.Text = "";
            TimecardEmployeePanel emp12 = new TimecardEmployeePanel();
            emp12.EmpButton = btnEmployee12;
            emp12.EmpName = Name12;
            emp12.InOutTime = Time12;
            emp12.EmpPassword = "";
            emp12.EmpID = -1;
            employeePanels.Add(emp12);

            btnEmployee13.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name13.Text = "";
            Time13.Text = "";
            TimecardEmployeePanel emp13 = new TimecardEmployeePanel();
            emp13.EmpButton = btnEmployee13;
            emp13.EmpName = Name13;
            emp13.InOutTime = Time13;
            emp13.EmpPassword = "";
            emp13.EmpID = -1;
            employeePanels.Add(emp13);

            btnEmployee14.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name14.Text = "";
            Time14.Text = "";
            TimecardEmployeePanel emp14 = new TimecardEmployeePanel();
            emp14.EmpButton = btnEmployee14;
            emp14.EmpName = Name14;
            emp14.InOutTime = Time14;
            emp14.EmpPassword = "";
            emp14.EmpID = -1;
            employeePanels.Add(emp14);

            btnEmployee15.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name15.Text = "";
            Time15.Text = "";
            TimecardEmployeePanel emp15 = new TimecardEmployeePanel();
            emp15.EmpButton = btnEmployee15;
            emp15.EmpName = Name15;
            emp15.InOutTime = Time15;
            emp15.EmpPassword = "";
            emp15.EmpID = -1;
            employeePanels.Add(emp15);

            btnEmployee16.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name16.Text = "";
            Time16.Text = "";
            TimecardEmployeePanel emp16 = new TimecardEmployeePanel();
            emp16.EmpButton = btnEmployee16;
            emp16.EmpName = Name16;
            emp16.InOutTime = Time16;
            emp16.EmpPassword = "";
            emp16.EmpID = -1;
            employeePanels.Add(emp16);

            btnEmployee17.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name17.Text = "";
            Time17.Text = "";
            TimecardEmployeePanel emp17 = new TimecardEmployeePanel();
            emp17.EmpButton = btnEmployee17;
            emp17.EmpName = Name17;
            emp17.InOutTime = Time17;
            emp17.EmpPassword = "";
            emp17.EmpID = -1;
            employeePanels.Add(emp17);

            btnEmployee18.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name18.Text = "";
            Time18.Text = "";
            TimecardEmployeePanel emp18 = new TimecardEmployeePanel();
            emp18.EmpButton = btnEmployee18;
            emp18.EmpName = Name18;
            emp18.InOutTime = Time18;
            emp18.EmpPassword = "";
            emp18.EmpID = -1;
            employeePanels.Add(emp18);

            btnEmployee19.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name19.Text = "";
            Time19.Text = "";
            TimecardEmployeePanel emp19 = new TimecardEmployeePanel();
            emp19.EmpButton = btnEmployee19;
            emp19.EmpName = Name19;
            emp19.InOutTime = Time19;
            emp19.EmpPassword = "";
            emp19.EmpID = -1;
            employeePanels.Add(emp19);

            btnEmployee20.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name20.Text = "";
            Time20.Text = "";
            TimecardEmployeePanel emp20 = new TimecardEmployeePanel();
            emp20.EmpButton = btnEmployee20;
            emp20.EmpName = Name20;
            emp20.InOutTime = Time20;
            emp20.EmpPassword = "";
            emp20.EmpID = -1;
            employeePanels.Add(emp20);

            btnEmployee21.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFF06464");
            Name21.Text = "";
            Time21.Text = "";
            TimecardEmployeePanel emp21 = new TimecardEmployeePanel();
            emp21.EmpButton = btnEmployee21;
            emp21.EmpName = Name21;
            emp21.InOutTime = Time21;
            emp21.EmpPassword = "";
            emp21.EmpID = -1;
            // This makes 21 entries; the index arithmetic in EmployeeButton_Clicked depends on
            // entry n-1 holding the button whose name ends in n.
            employeePanels.Add(emp21);

        }

        /// <summary>
        /// Reloads employees from the Employee table; clearing first keeps a repeated load from
        /// duplicating entries. On any exception the message is logged and shown, and rows added
        /// before the failure stay in the list.
        /// </summary>
        void readEmpFromDB()
        {
            try
            {
                employees.Clear();

                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                int iEmpLevel = SettingInfo.EmpLevel;
                // Only active employees with EmpLevel 1 or higher are read, sorted by Name; this
                // sort is the order in which they occupy the panels.
                SqlCommand cmd = new SqlCommand("Select * From Employee where ( Active = 'True' ) and EmpLevel >= 1 order by Name;", conn);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adapt = new SqlDataAdapter(cmd);


                DataSet ds = new DataSet();
                adapt.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Employee emp = new Employee();

                    emp.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                    emp.Name = ds.Tables[0].Rows[i]["Name"].ToString() ?? "";
                    emp.Password = ds.Tables[0].Rows[i]["Password"].ToString() ?? "";
                    emp.EmpLevel = Convert.ToInt16(ds.Tables[0].Rows[i]["EmpLevel"]);
                    emp.Authority = ds.Tables[0].Rows[i]["Authority"].ToString() ?? "";
                    // Both times start at the 1900 sentinel, which displayEmpToPanel treats as no
                    // time; reorganizeEmpList overwrites them only from history rows.
                    emp.ClockIn = new DateTime(1900, 1, 1, 0, 0, 0);
                    emp.ClockOut = new DateTime(1900, 1, 1, 0, 0, 0);

                    employees.Add(emp);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads every employee row joined to its time-card punches dated after 30 days before now,
        /// one result row per punch. The left outer join keeps an employee with no matching punch
        /// as a single row whose history columns are null.
        /// </summary>
        void readEmpTimeHistoryFromDB()
        {
            try
            {
                timeHistorys.Clear();

                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                int iEmpLevel = SettingInfo.EmpLevel;
                string cmdStr = " select timecardhistory.id as TimeCardID, * from employee " +
                                             " left outer join timecardhistory on Employee.Active = 'true' " +
                                                       " and employee.id = timecardhistory.userid and timecardhistory.ClockDate > @ClockDate";
                SqlCommand cmd = new SqlCommand(cmdStr, conn);
                cmd.CommandType = CommandType.Text;
                // The cutoff comes from the local clock at load time, so a punch older than 30
                // days counts as no history at all.
                cmd.Parameters.AddWithValue("@ClockDate", DateTime.Now.AddDays(-30));
                SqlDataAdapter adapt = new SqlDataAdapter(cmd);


                DataSet ds = new DataSet();
                adapt.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Employee emp = new Employee();

                    emp.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);

                    // A null InOrOut comes from the join finding no punch: the row gets the
                    // sentinel time and kind 0.
                    if (DBNull.Value.Equals(ds.Tables[0].Rows[i]["InOrOut"] ))
                    {
                        emp.ClockIn = new DateTime(1900, 1, 1, 0, 0, 0);
                        emp.ClockKinds = 0;
                    } else if (Convert.ToInt16(ds.Tables[0].Rows[i]["InOrOut"]) == 1)
                    {
                        emp.ClockIn = Convert.ToDateTime(ds.Tables[0].Rows[i]["ClockDate"]);
                        emp.ClockKinds = 1;
                    } else
                    {
                        emp.ClockIn = Convert.ToDateTime(ds.Tables[0].Rows[i]["ClockDate"]);
                        emp.ClockKinds = 2;
                    }

                    timeHistorys.Add(emp);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Employee-getEmployeesListFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets each employee's ClockIn, ClockOut and ClockKinds from their history rows, sorted
        /// newest first by the time stored in ClockIn. Only the newest row and, after an out punch,
        /// the next older row are used.
        /// </summary>
        void reorganizeEmpList()
        {
            for (int i = 0; i < employees.Count; i++)
            {
                List<Employee> lstEmpHisory = new List<Employee>();
                lstEmpHisory = timeHistorys.Where(history => history.ID == employees[i].ID).OrderByDescending(history => history.ClockIn).ToList();

                if (lstEmpHisory.Count() != 0)
                {
                    // A single row is either one punch or the kind-0 placeholder from the join.
                    // The placeholder falls into the else branch: ClockOut gets its 1900 sentinel
                    // and ClockKinds becomes 2, so the display shows both sides blank.
                    if (lstEmpHisory.Count() == 1)
                    {
                        if (lstEmpHisory[0].ClockKinds == 1)
                        {
                            employees[i].ClockIn = lstEmpHisory[0].ClockIn;
                            employees[i].ClockKinds = 1;
                        } 
                        else
                        {
                            employees[i].ClockOut = lstEmpHisory[0].ClockIn;
                            employees[i].ClockKinds = 2;
                        }
                    } 
                    else
                    {
                        // Newest row is an in punch: the employee is clocked in, ClockOut keeps
                        // its sentinel, and older rows are not looked at.
                        if (lstEmpHisory[0].ClockKinds == 1)
                        {
                            employees[i].ClockIn = lstEmpHisory[0].ClockIn;
                            employees[i].ClockKinds = 1;
                        }
                        else
                        {
                            // Newest row is an out punch: it becomes ClockOut and the next older
                            // row's time becomes ClockIn, whatever that row's kind. Example: rows
                            // at 17:00 (out) and 09:00 (in) give ClockIn 09:00, ClockOut 17:00,
                            // ClockKinds 2.
                            employees[i].ClockOut = lstEmpHisory[0].ClockIn;
                            employees[i].ClockIn = lstEmpHisory[1].ClockIn;
                            employees[i].ClockKinds = 2;
                        }
                        
                    }

                }
            }
        }

        /// <summary>
        /// Copies name, id and password of employee i into panel i. The time text is the in time
        /// right-aligned in 20 characters, then " ~ ", then the out time left-aligned in 20; a
        /// sentinel date becomes blanks. An exception stops the loop and is shown, leaving later
        /// panels blank.
        /// </summary>
        void displayEmpToPanel()
        {
            try
            {
                // Only 21 panels exist, so employees beyond the 21st get no panel.
                for (int i = 0; i < employees.Count && i < employeePanels.Count; i++)
                {
                    employeePanels[i].EmpName.Text = employees[i].Name;
                    employeePanels[i].EmpID = employees[i].ID;
                    employeePanels[i].EmpPassword = employees[i].Password;

                    string strinout = "";
                    if (employees[i].ClockIn.Year == 1900)
                    {
                        strinout = "".PadLeft(20) + " ~ ";
                    }
                    else
                    {
                        strinout = (employees[i].ClockIn.ToShortDateString() + " " + employees[i].ClockIn.ToShortTimeString()).PadLeft(20) + " ~ ";
                    }

                    if (employees[i].ClockOut.Year == 1900)
                    {
                        strinout = strinout + (" ".PadRight(20));

                        // A real in time with no out time means the employee is clocked in, and
                        // only then is the button recolored. Example: ClockKinds 1 from
                        // reorganizeEmpList leaves ClockOut at 1900, so this branch runs.
                        if (employees[i].ClockIn.Year != 1900)
                        {
                            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
                            employeePanels[i].EmpButton.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFA8F971");
                        }
                    }
                    else
                    {
                        strinout = strinout + (employees[i].ClockOut.ToShortDateString() + " " + employees[i].ClockOut.ToShortTimeString()).PadRight(20); 
                    }
                    employeePanels[i].InOutTime.Text = strinout;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the clock-in/out screen for the employee behind the pressed button, passing id,
        /// name, password, current ClockKinds, in time and FromScreen. Any exception is shown in
        /// full in a message box.
        /// </summary>
        private void EmployeeButton_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The 11 characters of "btnEmployee" are skipped to get the button number:
                // btnEmployee7 yields 7, and the decrement gives index 6, which addresses both
                // employeePanels and employees.
                int index = Convert.ToInt16((sender as System.Windows.Controls.Button).Name.ToString().Substring(11));
                index--;
                // Panels left at -1 by initializeButtons have no employee, so clicks on them do
                // nothing.
                if (employeePanels[index].EmpID != -1)
                {
                    TimeCardNew timecardNew = new TimeCardNew();
                    timecardNew.EmpID = employeePanels[index].EmpID;
                    timecardNew.EmpName = employeePanels[index].EmpName.Text;
                    timecardNew.EmpPassword = employeePanels[index].EmpPassword;
                    timecardNew.CurrentStatus = employees[index].ClockKinds;
                    // The in time goes over as text from DateTime.ToString, so it uses the current
                    // culture's format and is the 1900 sentinel when the employee has no in punch.
                    timecardNew.InDateTime = employees[index].ClockIn.ToString();
                    timecardNew.FromScreen = FromScreen;
                    GlobalModules.JumpToWindow(this, timecardNew);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            
        }

        /// <summary>
        /// Chooses the screen to return to from FromScreen. Example: 903 opens ManagerR with
        /// MenuSelection 3; 1 goes to MoreRoyal, 101 to MainScreen, and any other value to MainR.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                Royal.ManagerR managerMenu = new Royal.ManagerR();
                managerMenu.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerMenu);
                return;
            }
            else if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
            else if (FromScreen == 101)
            {
                GlobalModules.JumpToWindow<MainScreen>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<MainModule.Royal.MainR>(this);
            }
        }

        /// <summary>
        /// Shows a CheckEmployee dialog modally with checkKinds 1 and checkEmpLevel 1; unless its
        /// DialogResult text is "Cancel", the time-card management dialog is then opened modally.
        /// </summary>
        private void btnManagement_Click(object sender, RoutedEventArgs e)
        {
            CheckEmployee checkEmp = new CheckEmployee();
            checkEmp.checkKinds = 1;
            checkEmp.checkEmpLevel = 1;
            checkEmp.ShowDialog();

            if (checkEmp.DialogResult == "Cancel")
            { return; }

            dlgTimecardManagement timecardManagement = new dlgTimecardManagement();
            timecardManagement.ShowDialog();
        }
    }
}
