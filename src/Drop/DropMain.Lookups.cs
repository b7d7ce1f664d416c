/*
 * Database lookups and button handlers for the DropMain control. Each lookup opens a connection
 * from connectionString, fills a DataSet with a parameterized query, reads the first row and
 * returns a display string. The lookups cover today's piece count for item code 'L', a customer's
 * last visit date, and the customer's open account balance. The delivery request button shows a
 * modal appointment dialog.
 */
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

namespace MainModule.Drop
{
    public partial class DropMain : UserControl
    {

        private string getTodayShirtPcs()
        {

            string returnString = "";
            // Every call resets Page_GroupAccountID to -1, so reading this count also clears that
            // page state.
            Page_GroupAccountID = -1;

            SqlConnection con = new SqlConnection(connectionString);
            // All filters sit in the join condition. The cast to DATE compares DropDate by
            // calendar day, so a drop made this afternoon still matches DateTime.Today, which is
            // midnight.
            SqlCommand cmd = new SqlCommand("Select Sum(InvoiceItem.Pieces) "
                + "as Total From InvoiceItem inner join Invoice on invoiceItem.invoiceid = invoice.id "
                + " and InvoiceItem.ItemCode = 'L' and invoice.voided = 'False' and invoice.finalVersion = 'True' and Cast( Invoice.DropDate as DATE) = @dropDate", con) { CommandType = System.Data.CommandType.Text };
            cmd.Parameters.Add("@dropDate", SqlDbType.Date).Value = DateTime.Today;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);


            // SUM without GROUP BY returns one row even when nothing matches, with Total as NULL.
            // That DBNull turns into "" and then into "0".
            if (ds.Tables[0].Rows.Count > 0)
            {
                returnString = ds.Tables[0].Rows[0]["Total"].ToString();
                if (returnString == "") returnString = "0";
            }

            con.Close();

            return returnString;
        }

        /// <summary>
        /// The customer's last visit (Customer.LastVisit) as MM/dd/yyyy, looked up by the
        /// customer number; empty when there is none.
        /// </summary>
        private string getLastVisit(int parCustomerID)
        {
            string returnString = "";

            SqlConnection con = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select LastVisit From Customer where CustomerID = @CustomerID", con) { CommandType = System.Data.CommandType.Text };
            cmd.Parameters.Add("@CustomerID", SqlDbType.Int).Value = parCustomerID;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);

            // No customer row, or a NULL LastVisit, leaves the result empty.
            if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["LastVisit"] != DBNull.Value)
            {
                // In a custom format, "/" is replaced by the current culture's date separator.
                returnString = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastVisit"]).ToString("MM/dd/yyyy");
            }

            con.Close();

            return returnString;
        }

        /// <summary>
        /// What the customer owes on account: the sum of the open balances of the customer's
        /// active account invoices, as 0.00.
        /// </summary>
        private string getCustomerBalance(int parCustomerID)
        {
            decimal decBalance = 0;

            SqlConnection con = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID", con) { CommandType = System.Data.CommandType.Text };
            cmd.Parameters.Add("@CustomerID", SqlDbType.Int).Value = parCustomerID;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);

            // With no active invoices SUM yields NULL, so the balance stays 0 and the method
            // returns "0.00".
            if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
            {
                decBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
            }

            con.Close();

            // The invariant culture keeps a period as the decimal point. For example, 12.5 becomes
            // "12.50".
            return decBalance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void btnDeliveryRequest_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes, and its result is not used.
            DeliveryAppointment deliveryAppt = new DeliveryAppointment();
            deliveryAppt.ShowDialog();
        }

        private void be_Copy_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
