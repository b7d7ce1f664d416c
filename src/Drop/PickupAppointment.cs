using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// A delivery pick-up appointment. Customers book them on the delivery cloud; the shop copies
    /// the open ones into its DeliveryAppointment table and marks them synced on the cloud.
    /// The program has no delivery cloud address or account set up, so every cloud call throws;
    /// the callers catch it (the request counter keeps its last text, the appointment screen
    /// shows the message).
    /// </summary>
    public class PickupAppointment
    {
        public int ID { get; set; }
        public int CloudApptID { get; set; }
        public int CustomerID { get; set; }
        public DateTime CloudCreateDate { get; set; }
        public DateTime AppointmentDate { get; set; }
        public string AppointmentTimeBegin { get; set; }
        public string AppointmentTimeEnd { get; set; }
        public int Status { get; set; }
        public string Memo { get; set; }

        public string AppointmentDateStr { get; set; }
        public string PhoneNo { get; set; }
        public string CustomerName { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// "open/total" count of today's delivery requests on the cloud.
        /// </summary>
        public string getDeliveryAppointCountFromCloud()
        {
            throw new InvalidOperationException("No delivery cloud service is set up.");
        }

        public List<PickupAppointment> getOpenAppointmentFromCloud()
        {
            throw new InvalidOperationException("No delivery cloud service is set up.");
        }

        /// <summary>
        /// Marks the given appointments with the status on the cloud.
        /// </summary>
        public void updateAppointmentSyncCloud(List<PickupAppointment> appointments, int status)
        {
            throw new InvalidOperationException("No delivery cloud service is set up.");
        }

        /// <summary>
        /// Writes each appointment into DeliveryAppointment unless a row with its CloudApptID is
        /// already there. Returns true when every appointment is stored.
        /// </summary>
        public bool saveOpenAppointmentToLocal(List<PickupAppointment> appointments)
        {
            if (appointments == null)
                return false;

            using (SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                con.Open();
                foreach (PickupAppointment pa in appointments)
                {
                    SqlCommand cmd = new SqlCommand("IF NOT EXISTS (Select ID From DeliveryAppointment where CloudApptID = @CloudApptID) "
                        + "Insert into DeliveryAppointment (CloudApptID, CustomerID, CloudCreateDate, LocalCreateDate, AppointmentDate, AppointmentTimeBegin, AppointmentTimeEnd, Status, Memo) "
                        + "values (@CloudApptID, @CustomerID, @CloudCreateDate, @LocalCreateDate, @AppointmentDate, @AppointmentTimeBegin, @AppointmentTimeEnd, @Status, @Memo)", con) { CommandType = CommandType.Text };
                    cmd.Parameters.Add("@CloudApptID", SqlDbType.Int).Value = pa.CloudApptID;
                    cmd.Parameters.Add("@CustomerID", SqlDbType.Int).Value = pa.CustomerID;
                    cmd.Parameters.Add("@CloudCreateDate", SqlDbType.DateTime).Value = pa.CloudCreateDate;
                    cmd.Parameters.Add("@LocalCreateDate", SqlDbType.DateTime).Value = DateTime.Now;
                    cmd.Parameters.Add("@AppointmentDate", SqlDbType.DateTime).Value = pa.AppointmentDate;
                    cmd.Parameters.Add("@AppointmentTimeBegin", SqlDbType.VarChar, 10).Value = pa.AppointmentTimeBegin ?? "";
                    cmd.Parameters.Add("@AppointmentTimeEnd", SqlDbType.VarChar, 10).Value = pa.AppointmentTimeEnd ?? "";
                    cmd.Parameters.Add("@Status", SqlDbType.Int).Value = pa.Status;
                    cmd.Parameters.Add("@Memo", SqlDbType.VarChar).Value = pa.Memo ?? "";
                    cmd.ExecuteNonQuery();
                }
            }
            return true;
        }
    }
}
