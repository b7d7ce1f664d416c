/*
 * Lists invoices racked between two chosen days that are final, not voided and not yet picked up,
 * for customers with text service on. It sends each selected customer a ready-for-pickup SMS
 * through Twilio. The date pickers keep dtFrom and dtTo and reload Reports through
 * getReadyDataFromDB whenever the range is not reversed. Each row's Column99 flag starts true only
 * for a 10-digit cell number, and btnSend_Click reads it to decide whom to text. Sending checks
 * and then updates the monthly usage count kept in Options and in the zSetting table.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Report
{
    /// <summary>
    /// The invoices racked in the chosen days and not yet picked up, for customers who take
    /// text messages; Send Text tells the checked ones that their order is ready.
    /// </summary>
    public partial class SendTextReadyPeriod : UserControl
    {
        /// <summary>
        /// The range as whole days; the To day is inclusive because the query adds one day. Both
        /// are DateTime.MinValue until a picker sets them.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        public ObservableCollection<ReportTemplate> Reports
        {
            get { return this.reports; }
            set { this.reports = value; }
        }
        /// <summary>
        /// Rows bound to the grid; btnSend_Click reads Column01, Column03 and Column99 from these
        /// same items.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public SendTextReadyPeriod()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            View.Report.ReportMain reportMain = new View.Report.ReportMain(2);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            dtFrom = dpFrom.SelectedDate.HasValue ? dpFrom.SelectedDate.Value.Date : DateTime.Now.Date;
            // During the first load From is set while dtTo is still MinValue, so the negative
            // difference skips the query until To is set. A reversed range also leaves the list
            // unchanged.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getReadyDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            dtTo = dpTo.SelectedDate.HasValue ? dpTo.SelectedDate.Value.Date : DateTime.Now.Date;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getReadyDataFromDB();
            }
        }

        private void getReadyDataFromDB()
        {
            try
            {
                // Cleared before the query, so a failed load leaves the list empty.
                reports.Clear();
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // The inner joins drop racks that have no matching final, unvoided, unpicked
                // invoice or whose customer does not take texts; only active racks count.
                SqlCommand cmd = new SqlCommand("Select Invoice.InvoiceNo, Customer.FirstName, Customer.LastName, Customer.CellPhoneAreaCode, Customer.CellPhoneMid, Customer.CellPhoneLast, Rack.RackNo, Rack.RackedDate "
                    + " From Rack inner join Invoice on Rack.InvoiceNo = Invoice.InvoiceNo and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and Invoice.PickupDate is NULL "
                    + " inner join Customer on Invoice.CustomerID = Customer.ID and Customer.TextService = 'True' "
                    + " where Rack.Active = 'True' and Rack.RackedDate >= @FromDate and Rack.RackedDate < @ToDate Order by Invoice.InvoiceNo", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dtFrom;
                // Half-open range: RackedDate < To + 1 day takes in the whole last day.
                cmd.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                conn.Close();

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The three stored phone parts are joined with no separators, so 3, 3 and 4
                    // digits give 10. A NULL part reads as empty and shortens the number.
                    string cellPhone = Convert.ToString(row["CellPhoneAreaCode"]) + Convert.ToString(row["CellPhoneMid"]) + Convert.ToString(row["CellPhoneLast"]);
                    reports.Add(new ReportTemplate()
                    {
                        Column01 = Convert.ToString(row["InvoiceNo"]),
                        Column02 = Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"]),
                        Column03 = cellPhone,
                        Column04 = Convert.ToString(row["RackNo"]),
                        Column05 = Convert.ToDateTime(row["RackedDate"]).ToString("MM/dd/yy HH:mm"),
                        // Only a full 10-digit cell number can be texted.
                        Column99 = cellPhone.Length == 10
                    });
                }
                // The count includes rows that cannot be texted.
                txtCount.Text = reports.Count.ToString() + " Invoices";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SendTextReadyPeriod-getReadyDataFromDB() : " + ex.Message);
                MessageBox.Show("SendTextReadyPeriod-getReadyDataFromDB() : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends one message per checked invoice when premium SMS is on. The messages count
        /// against the monthly limit like the other text screens: the stored count starts again
        /// once a month has passed since it was last used.
        /// </summary>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // With premium SMS off, the button does nothing.
            if (Options.UsePremiumSMS != "1")
            {
                return;
            }

            // The selected rows are counted first so the limit check uses the number about to be
            // sent.
            int iGrpCount = 0;
            foreach (ReportTemplate item in reports)
            {
                if (item.Column99) { iGrpCount++; }
            }
            if (iGrpCount == 0)
            {
                WindowOK windowOk = new WindowOK();
                windowOk.StrInformation = "Please select invoices first.";
                windowOk.ShowDialog();
                return;
            }

            // The zeroed value is what gets stored after sending, so a new period starts counting
            // from this send.
            int iSoFarCount = Convert.ToInt32(Options.SMS_Count);
            if (GlobalModules.GetMonthDifference(Convert.ToDateTime(Options.SMS_LastUsedDate), DateTime.Now) > 0)
            {
                iSoFarCount = 0;
            }
            // Example: with a limit of 500, 480 used and 25 selected gives 505, so nothing is sent
            // and the window shows Used 480 Left 20.
            if (iGrpCount + iSoFarCount > Options.SMS_MessageLimit)
            {
                WindowOK window = new WindowOK();
                window.StrInformation = "You are exceeding the usage limit. " + iGrpCount.ToString() + "\n";
                window.StrInformation = window.StrInformation + "Used : " + iSoFarCount.ToString() + " Left : " + (Options.SMS_MessageLimit - iSoFarCount).ToString();
                window.ShowDialog();
                return;
            }

            int iTotalNo = 0;
            try
            {
                ServicePointManager.Expect100Continue = true;
                // TLS 1.2 is set process-wide before the Twilio client is set up, and it applies
                // to the HTTPS calls the client makes.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                Twilio.TwilioClient.Init(Options.SMS_SID, Options.SMS_AuthToken);
                // The +1 prefix turns the stored 10-digit sender and customer numbers into full
                // international numbers.
                var From = new Twilio.Types.PhoneNumber("+1" + Options.SMS_SenderPhoneNo);

                foreach (ReportTemplate item in reports)
                {
                    if (!item.Column99) { continue; }
                    // A failure for one number does not stop the others; only the messages
                    // created are counted.
                    try
                    {
                        // Column01 holds the invoice number and Column03 the joined cell number
                        // from the load.
                        string StrBody = BusinessInfo.BusinessName + " : Your order #" + item.Column01 + " is ready for pickup.";
                        Twilio.Rest.Api.V2010.Account.MessageResource.Create(new Twilio.Types.PhoneNumber("+1" + item.Column03), null, From, null, StrBody, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                        // Counted only after Create returns without throwing.
                        iTotalNo++;
                    }
                    catch (Exception)
                    {
                    }
                }

                WindowOK wok = new WindowOK();
                wok.StrInformation = "Complete for " + iTotalNo.ToString() + " Customers.";
                wok.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SendTextReadyPeriod-btnSend_Click() : " + ex.Message);
                MessageBox.Show("SendTextReadyPeriod-btnSend_Click() : " + ex.Message);
            }

            try
            {
                // This runs even when sending stopped early. It stores the period count plus the
                // messages actually created, with today as the last-use date; for example, 480
                // used and 23 created stores 503.
                Options.SMS_Count = (iSoFarCount + iTotalNo).ToString();
                Options.SMS_LastUsedDate = DateTime.Now.ToShortDateString();
                SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);
                sqlCon.Open();
                SqlCommand sqlCmd = sqlCon.CreateCommand();
                sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_LastUsedDate'";
                sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_LastUsedDate);
                sqlCmd.ExecuteNonQuery();
                sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_Count'";
                // The same command updates both setting rows. Parameters must be cleared before
                // @Value is added again, since a second parameter with the same name would be
                // rejected.
                sqlCmd.Parameters.Clear();
                sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_Count);
                sqlCmd.ExecuteNonQuery();
                sqlCon.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SendTextReadyPeriod-btnSend_Click() : " + ex.Message);
                MessageBox.Show("SendTextReadyPeriod-btnSend_Click() : " + ex.Message);
            }
        }
    }
}
