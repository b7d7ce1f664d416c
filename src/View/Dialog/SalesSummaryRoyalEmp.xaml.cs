/*
 * Shows an employee's clock-out summary for the span from ClockIn to ClockOut. When the control
 * loads, it fills the name and period labels, then runs three aggregate queries on one connection:
 * invoices dropped off (count and amount), invoices picked up (count), and Income rows (cash,
 * check and card totals plus their sum). EmployeeID, EmployeeName, ClockIn and ClockOut must be
 * set before the control is loaded, because the Loaded handler reads them. The Return button goes
 * back to a new time clock screen and passes FromScreen along.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.View;

namespace MainModule.Report
{
    /// <summary>
    /// The summary an employee sees at clock-out: the invoices dropped off and picked up by the
    /// employee and the payments the employee took, from ClockIn to ClockOut.
    /// </summary>
    public partial class SalesSummaryRoyalEmp : UserControl
    {
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public DateTime ClockIn { get; set; }
        public DateTime ClockOut { get; set; }
        /// <summary>
        /// Read only by btnReturn_Click. Any value other than FromScreen_LikeToilet leaves the new
        /// time clock's FromScreen unset.
        /// </summary>
        public int FromScreen { get; set; }

        public SalesSummaryRoyalEmp()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            lblEmpName.Text = EmployeeName;
            lblPeriod.Text = ClockIn.ToShortDateString() + " " + ClockIn.ToShortTimeString() + "  -  " + ClockOut.ToShortDateString() + " " + ClockOut.ToShortTimeString();
            getDataFromDB();
        }

        private void getDataFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    // Count(*) with IsNull(Sum(...), 0) always yields exactly one row, even when
                    // nothing matches, so Read() is called without checking its result. A Voided
                    // of NULL counts as not voided, and BETWEEN also includes invoices stamped
                    // exactly at ClockIn or ClockOut.
                    SqlCommand cmd = new SqlCommand("Select Count(*) as Cnt, IsNull(Sum(Amount), 0) as Amt From Invoice where FinalVersion = 'True' and (Voided is null or Voided = 'False') and DropEmpID = @EmpID and DropDate between @ClockIn and @ClockOut", conn);
                    addParameters(cmd);
                    // The using block closes the reader before the next command runs on the same
                    // connection, since a SqlConnection allows only one open reader unless MARS is
                    // enabled.
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        reader.Read();
                        txtDropCount.Text = Convert.ToString(reader["Cnt"]);
                        txtDropAmount.Text = Convert.ToDecimal(reader["Amt"]).ToString("C");
                    }

                    // Each new SqlCommand starts with no parameters, so addParameters is called
                    // again for every query.
                    cmd = new SqlCommand("Select Count(*) as Cnt From Invoice where FinalVersion = 'True' and (Voided is null or Voided = 'False') and PickupEmpID = @EmpID and PickupDate between @ClockIn and @ClockOut", conn);
                    addParameters(cmd);
                    // ExecuteScalar returns the single Count value. Pick-ups are counted only,
                    // with no amount.
                    txtPickupCount.Text = Convert.ToString(cmd.ExecuteScalar());

                    cmd = new SqlCommand("Select IsNull(Sum(PayCash), 0) as Cash, IsNull(Sum(PayCheck), 0) as Chk, IsNull(Sum(PayCreditCard), 0) as Card From Income where EmpID = @EmpID and PaidDate between @ClockIn and @ClockOut", conn);
                    addParameters(cmd);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        reader.Read();
                        decimal cash = Convert.ToDecimal(reader["Cash"]);
                        decimal check = Convert.ToDecimal(reader["Chk"]);
                        decimal card = Convert.ToDecimal(reader["Card"]);
                        txtCash.Text = cash.ToString("C");
                        txtCheck.Text = check.ToString("C");
                        txtCreditCard.Text = card.ToString("C");
                        // Total is the sum of the three kinds; for example, 40.00 cash, 0 check
                        // and 25.50 card shows 65.50 in the current culture's currency format.
                        txtTotal.Text = (cash + check + card).ToString("C");
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure skips the remaining queries, and boxes already filled keep their
                // values.
                GlobalModules.writeMessageToFile("SalesSummaryRoyalEmp-getDataFromDB() : " + ex.Message);
                MessageBox.Show("SalesSummaryRoyalEmp-getDataFromDB() : " + ex.Message);
            }
        }

        private void addParameters(SqlCommand cmd)
        {
            // Shared by all three queries, which name the same three parameters.
            cmd.Parameters.Add("@EmpID", SqlDbType.Int).Value = EmployeeID;
            cmd.Parameters.Add("@ClockIn", SqlDbType.DateTime).Value = ClockIn;
            cmd.Parameters.Add("@ClockOut", SqlDbType.DateTime).Value = ClockOut;
        }

        /// <summary>
        /// Back to the time clock, which is told it was opened from the main screen when this
        /// summary was.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            TimeCardMain timeCardMain = new TimeCardMain();
            if (FromScreen == (int)GlobalFromKey.FromScreen_LikeToilet)
            {
                timeCardMain.FromScreen = (int)GlobalFromKey.FromScreen_LikeToilet;
            }
            GlobalModules.JumpToWindow(this, timeCardMain);
        }
    }
}
