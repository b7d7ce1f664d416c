using System;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Royal.More
{
    public partial class HistoryR
    {
        /// <summary>
        /// An invoice is free when one of its items has "FREE" in its description, the same mark
        /// the drop-off and pickup screens use to leave a visit uncounted.
        /// </summary>
        private bool checkFree(string parInvoiceGuid)
        {
            try
            {
                using (SqlConnection openCon = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select count(*) From InvoiceItem where InvoiceID = @InvoiceID and upper(ItemDescription) like '%FREE%';", openCon) { CommandType = CommandType.Text };
                    cmd.Parameters.AddWithValue("@InvoiceID", parInvoiceGuid);
                    openCon.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("History : checkFree() " + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shows how many of the listed invoices are free ones.
        /// </summary>
        private void displayFreeTimesMark()
        {
            int freeTimes = 0;
            for (int i = 0; i < gridPickupInvoices.Count; i++)
            {
                if (checkFree(gridPickupInvoices[i].InvoiceGuid.ToString()))
                    freeTimes++;
            }
            lblFreeTimes.Content = "FREE : " + freeTimes;
        }
    }
}
