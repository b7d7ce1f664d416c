using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Model
{
    /// <summary>
    /// A delivery pickup appointment a customer booked online, and its row in the local
    /// DeliveryAppointment table. The online booking service is outside this program: no
    /// connection to it is made here, so the calls that fetch from it or report to it find no
    /// appointments and change nothing.
    /// </summary>
    public class PickupAppointment
    {
        public int CustomerID { get; set; }
        public DateTime AppointmentDate { get; set; }
        public string AppointmentDateStr { get; set; }
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// The open appointments waiting at the booking service: none, as it is not reached.
        /// </summary>
        public List<PickupAppointment> getOpenAppointmentFromCloud()
        {
            return new List<PickupAppointment>();
        }

        /// <summary>
        /// New and open appointment counts at the booking service, as "new/open" for the main
        /// screen's button: "0/0", as the service is not reached.
        /// </summary>
        public string getDeliveryAppointCountFromCloud()
        {
            return "0/0";
        }

        /// <summary>
        /// Marks the appointments as taken over at the booking service: nothing to do, as the
        /// service is not reached.
        /// </summary>
        public void updateAppointmentSyncCloud(List<PickupAppointment> appointments, int status)
        {
        }

        /// <summary>
        /// Saves each appointment as a new row of DeliveryAppointment. Returns true when every
        /// row was written; a failure stops at that appointment and returns false.
        /// </summary>
        public bool saveOpenAppointmentToLocal(List<PickupAppointment> appointments)
        {
            using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                try
                {
                    sqlConn.Open();
                    foreach (PickupAppointment appointment in appointments)
                    {
                        SqlCommand cmd = new SqlCommand("Insert Into DeliveryAppointment ( CustomerID, LocalCreateDate, AppointmentDate ) Values ( @CustomerID, @LocalCreateDate, @AppointmentDate )", sqlConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@CustomerID", appointment.CustomerID);
                        cmd.Parameters.AddWithValue("@LocalCreateDate", DateTime.Now);
                        cmd.Parameters.AddWithValue("@AppointmentDate", appointment.AppointmentDate);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("PickupAppointment-saveOpenAppointmentToLocal() : " + ex.Message);
                    return false;
                }
            }
            return true;
        }
    }
}
