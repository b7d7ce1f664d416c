/*
 * Records which rack an invoice hangs on. Enter in the invoice box moves to the rack box, and
 * Enter there presses Save. Save looks up the customer of the final, unvoided invoice, inserts an
 * active Rack row stamped with the current time and employee, then clears the boxes and reloads
 * the grid. The grid also loads when the screen opens.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Racking: an invoice number and the rack it is hung on are stored as an active Rack row
    /// for the invoice's customer. The pickup and history screens read these rows back. The list
    /// shows what was racked today.
    /// </summary>
    public partial class RackingR : UserControl
    {
        /// <summary>
        /// 1 when opened from the main screen; otherwise it was opened from the More screen.
        /// Return goes back to the screen it came from.
        /// </summary>
        public int FromScreen { get; set; }

        public RackingR()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            showTodayRacks();
            txtInvoiceNo.Focus();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
                GlobalModules.JumpToWindow<MainR>(this);
            else
                GlobalModules.JumpToWindow<MoreRoyal>(this);
        }

        private void txtInvoiceNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                txtRackNo.Focus();
        }

        private void txtRackNo_KeyUp(object sender, KeyEventArgs e)
        {
            // RaiseEvent runs btnSave_Click just as a mouse click would, so Enter and the button
            // share one path.
            if (e.Key == Key.Return)
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            int invoiceNo;
            string rackNo = txtRackNo.Text.Trim();
            // Invoice must parse as an int, and rack must be 1 to 20 characters after trimming,
            // matching the VarChar(20) parameter below. "  R12 " is stored as "R12".
            if (!int.TryParse(txtInvoiceNo.Text.Trim(), out invoiceNo) || rackNo == "" || rackNo.Length > 20)
            {
                lblMessage.Content = "Enter the invoice number and the rack number.";
                return;
            }

            try
            {
                using (SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    dbConnection.Open();
                    SqlCommand findCommand = new SqlCommand("Select top 1 CustomerID From Invoice where InvoiceNo = @InvoiceNo and Voided = 'False' and FinalVersion = 'True'", dbConnection);
                    findCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = invoiceNo;
                    object customerID = findCommand.ExecuteScalar();
                    // When no final, unvoided invoice has this number, only the message changes
                    // and nothing is inserted.
                    if (customerID == null || customerID == DBNull.Value)
                    {
                        lblMessage.Content = "Invoice " + invoiceNo + " is not found.";
                        return;
                    }

                    // Each save inserts a new row, so racking the same invoice twice leaves two
                    // active rows.
                    SqlCommand insertCommand = new SqlCommand("insert into Rack ( InvoiceNo, RackNo, RackedDate, RackedEmpID, CustomerID, Active ) values ( @InvoiceNo, @RackNo, @RackedDate, @RackedEmpID, @CustomerID, 'True' )", dbConnection);
                    insertCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int).Value = invoiceNo;
                    insertCommand.Parameters.Add("@RackNo", SqlDbType.VarChar, 20).Value = rackNo;
                    // Local DateTime.Now, compared in showTodayRacks against DateTime.Today, so a
                    // row saved now shows in today's list.
                    insertCommand.Parameters.Add("@RackedDate", SqlDbType.DateTime).Value = DateTime.Now;
                    insertCommand.Parameters.Add("@RackedEmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    insertCommand.Parameters.Add("@CustomerID", SqlDbType.Int).Value = Convert.ToInt32(customerID);
                    insertCommand.ExecuteNonQuery();
                }
                lblMessage.Content = "Invoice " + invoiceNo + " : " + rackNo;
                txtInvoiceNo.Text = "";
                txtRackNo.Text = "";
                txtInvoiceNo.Focus();
                showTodayRacks();
            }
            catch (Exception ex)
            {
                // The boxes are cleared only after a successful insert, so after an error the
                // typed values are still there to retry.
                GlobalModules.writeMessageToFile("RackingR : btnSave_Click " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void showTodayRacks()
        {
            try
            {
                // Lists rows for all customers from local midnight today onward, newest first.
                // Fill opens and closes the connection itself.
                SqlCommand selectCommand = new SqlCommand("Select InvoiceNo, RackNo, RackedDate From Rack where Active = 'True' and RackedDate >= @Today order by RackedDate desc", new SqlConnection(DBConnectionInfo.dbConnectionString));
                selectCommand.Parameters.Add("@Today", SqlDbType.DateTime).Value = DateTime.Today;
                DataTable racks = new DataTable();
                new SqlDataAdapter(selectCommand).Fill(racks);
                grdRacked.ItemsSource = racks.DefaultView;
            }
            catch (Exception ex)
            {
                // A load error is only logged, and the grid keeps what it showed before.
                GlobalModules.writeMessageToFile("RackingR : showTodayRacks " + ex.Message.ToString());
            }
        }
    }
}
