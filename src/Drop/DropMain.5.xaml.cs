using POSLink;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using zBrCustomerList;

using Twilio;
using Keyboard;

namespace MainModule.Drop
{
    public partial class DropMain : UserControl
    {

        private string getTodayShirtPcs()
        {

            string returnString = "";
            // Resets the group account to -1 each time the count is refreshed.
            Page_GroupAccountID = -1;

            SqlConnection con = new SqlConnection(connectionString);
            // Only final, non-voided invoices count, and only items with code 'L'. Dropdate is
            // cast to DATE, so a drop at any time of day matches today's date.
            SqlCommand cmd = new SqlCommand("Select Sum(InvoiceItem.Pieces) "
                + "as Total From InvoiceItem inner join Invoice on invoiceItem.invoiceid = invoice.id "
                + " and InvoiceItem.ItemCode = 'L' and invoice.voided = 'False' and invoice.finalVersion = 'True' and Cast( Invoice.DropDate as DATE) = @dropDate", con) { CommandType = System.Data.CommandType.Text };
            cmd.Parameters.Add("@dropDate", SqlDbType.Date).Value = DateTime.Today;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);


            if (ds.Tables[0].Rows.Count > 0)
            {
                returnString = ds.Tables[0].Rows[0]["Total"].ToString();
                // SUM returns one row with NULL when nothing matches, which ToString turns into an
                // empty string; this shows it as "0".
                if (returnString == "") returnString = "0";
            }

            con.Close();

            return returnString;
        }

        private void btnDeliveryRequest_Click(object sender, RoutedEventArgs e)
        {
            DeliveryAppointment deliveryAppt = new DeliveryAppointment();
            // ShowDialog blocks this screen until the appointment dialog is closed.
            deliveryAppt.ShowDialog();
        }

        private void be_Copy_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
