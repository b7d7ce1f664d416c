using System;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Model
{
    /// <summary>
    /// One row of the Employee table, with the clock-in state the time card screen keeps for it.
    /// The default employee is the one kept in zSetting 148 ("Default Employee ID") between runs.
    /// </summary>
    public class Employee
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int EmpLevel { get; set; }
        public string Authority { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public decimal HourlyWage { get; set; }
        public string Memo { get; set; }
        public DateTime Birthday { get; set; }
        public string CashdrawerName { get; set; }
        public string StrCom2 { get; set; }
        public string StrCom3 { get; set; }
        public DateTime ClockIn { get; set; }
        public DateTime ClockOut { get; set; }
        public int ClockKinds { get; set; }

        /// <summary>
        /// Returns the employee ID stored in setting 148, or -1 when the setting is missing, not a
        /// number or cannot be read.
        /// </summary>
        public int getDefaultEmployee()
        {
            int employeeID = -1;
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select Value From zSetting Where Description = @Description", sqlConn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Description", "Default Employee ID");
                    sqlConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value != null && value != DBNull.Value)
                        employeeID = Convert.ToInt32(value);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-getDefaultEmployee() : " + ex.Message);
                employeeID = -1;
            }
            return employeeID;
        }

        /// <summary>
        /// Stores the employee now signed in (SettingInfo.EmployeeID) in setting 148, so the next
        /// start signs in as that employee.
        /// </summary>
        public void saveDefaultEmployee()
        {
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Update zSetting Set Value = @Value Where Description = @Description", sqlConn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Value", SettingInfo.EmployeeID.ToString());
                    cmd.Parameters.AddWithValue("@Description", "Default Employee ID");
                    sqlConn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-saveDefaultEmployee() : " + ex.Message);
            }
        }
    }
}
