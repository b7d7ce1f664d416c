/*
 * Runs the pickup screen for one customer's invoices. It loads each listed invoice's items and
 * active option rows from SQL Server into slipItems. When invoices are selected, it refuses to go
 * on while any are unfinished; otherwise it lists their rack numbers and totals the selected and
 * listed pieces and amounts, and that total becomes Page_AmountDue. The cash, card, check and
 * charge toggles split Page_AmountDue among the Page_* tender fields, and Page_Cursor records
 * which tender is active. The selection checks that read slipItems only work once
 * getInvoiceDetailsFromDB has filled slipItems from the invoices already in the grid.
 */
using MainModule.Common;
using MainModule.Model;
using POSLink;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WebCam_Capture;
using static MainModule.Common.GlobalModules;

namespace MainModule.Royal.Pickup
{
    /// <summary>
    /// Interaction logic for PickupRoyal.xaml
    /// </summary>
    public partial class PickupRoyal : UserControl, INotifyPropertyChanged
    {
        #region "Functions"
        /// <summary>
        /// Builds slipItems, the in-memory copy of every item on the listed invoices, with each
        /// item's option rows attached. Both queries run on the shared conNew connection. slipItems
        /// is only added to, never cleared here, so a second call adds every item again. The first
        /// row that fails to convert (for example a null in a numeric or Guid column) ends the
        /// whole load. Items added before that point stay in slipItems, and the error is logged and
        /// shown.
        /// </summary>
        private void getInvoiceDetailsFromDB()
        {
            try
            {
                if (grdInventory.Items.Count > 0)
                {
                    // The loop count comes from grdInventory's rows, but the invoice Guid for each
                    // index is read from gridPickupInvoices, so both are taken to hold the
                    // invoices in the same order.
                    for (int i = 0; i < grdInventory.Items.Count; i++)
                    {
                        string query_GetSlipItems = "Select * From InvoiceItem where ( InvoiceID = @InvoiceID);";
                        SqlCommand cmd_GetSlipItems = new SqlCommand(query_GetSlipItems, conNew);
                        cmd_GetSlipItems.CommandType = CommandType.Text;
                        cmd_GetSlipItems.Parameters.AddWithValue("@InvoiceID", gridPickupInvoices[i].InvoiceGuid.ToString());
                        SqlDataAdapter da_GetSlipItems = new SqlDataAdapter(cmd_GetSlipItems);
                        DataSet ds_GetSlipItems = new DataSet();
                        da_GetSlipItems.Fill(ds_GetSlipItems);

                        if (ds_GetSlipItems.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < ds_GetSlipItems.Tables[0].Rows.Count; j++)
                            {
                                SlipItem si = new SlipItem();

                                si.ID = new Guid(ds_GetSlipItems.Tables[0].Rows[j]["ID"].ToString());
                                si.InvoiceID = new Guid(ds_GetSlipItems.Tables[0].Rows[j]["InvoiceID"].ToString());
                                si.InvoiceNo = Convert.ToString(ds_GetSlipItems.Tables[0].Rows[j]["InvoiceNo"]);
                                si.ItemDescription = Convert.ToString(ds_GetSlipItems.Tables[0].Rows[j]["ItemDescription"]);
                                si.ItemCode = Convert.ToString(ds_GetSlipItems.Tables[0].Rows[j]["ItemCode"]);
                                si.Quantity = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["Quantity"]);

                                si.Pieces = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["Pieces"]);
                                si.Subtotal = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["Subtotal"]);
                                si.SubtotalButAL = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["SubtotalButAL"]);
                                si.SubtotalAL = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["SubtotalAL"]);
                                si.ALCode = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["ALCode"]);
                                si.Discount = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["Discount"]);
                                si.FinalPrice = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["FinalPrice"]);
                                si.Tax = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["Tax"]);

                                si.SerialNo = Convert.ToInt16(ds_GetSlipItems.Tables[0].Rows[j]["SerialNo"]);
                                si.Payment = Convert.ToDecimal(ds_GetSlipItems.Tables[0].Rows[j]["Payment"]);
                                si.PickupEmpID = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["PickupEmpID"]);
                                si.RemainPieces = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["RemainPieces"]);
                                si.IsFuturePrice = Convert.ToBoolean(ds_GetSlipItems.Tables[0].Rows[j]["IsFuturePrice"]);

                                si.IsPictureTaken = Convert.ToBoolean(ds_GetSlipItems.Tables[0].Rows[j]["IsPictureTaken"]);
                                si.IsSplit = Convert.ToBoolean(ds_GetSlipItems.Tables[0].Rows[j]["IsSplit"]);
                                si.WorkCode = Convert.ToInt32(ds_GetSlipItems.Tables[0].Rows[j]["WorkCode"]);
                                // Updated starts false so that an item loaded from the database is
                                // marked as not yet changed on this screen.
                                si.Updated = false;

                                si.listSlipItemOptions = new List<SlipItemOption>();

                                // Only option rows marked Active = 'True' are loaded, so inactive
                                // options never reach listSlipItemOptions.
                                string query_GetInvoiceDetailItems = "Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';";
                                SqlCommand cmd_GetInvoiceDetailItems = new SqlCommand(query_GetInvoiceDetailItems, conNew);
                                cmd_GetInvoiceDetailItems.CommandType = CommandType.Text;
                                cmd_GetInvoiceDetailItems.Parameters.AddWithValue("@InvoiceItemId", si.ID.ToString());
                                SqlDataAdapter da_GetInvoiceDetailItems = new SqlDataAdapter(cmd_GetInvoiceDetailItems);
                                DataSet ds_GetInvoiceDetailItems = new DataSet();
                                da_GetInvoiceDetailItems.Fill(ds_GetInvoiceDetailItems);

                                for (int k = 0; k < ds_GetInvoiceDetailItems.Tables[0].Rows.Count; k++)
                                {
                                    SlipItemOption sio = new SlipItemOption();
                                    // Each option is linked to its parent through the item's own
                                    // ID rather than through a value read from the detail row.
                                    sio.InvoiceItemID = si.ID;
                                    sio.ItemSerialNo = Convert.ToInt32(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["ItemSerialNo"]);
                                    sio.ItemOptionID = Convert.ToInt32(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["ItemOptionID"]);
                                    sio.Description = Convert.ToString(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["Description"]);
                                    sio.Quantity = Convert.ToInt32(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["Quantity"]);
                                    sio.Comment = Convert.ToString(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["Comment"]);
                                    sio.Subtotal = Convert.ToDecimal(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["Subtotal"]);
                                    sio.IsStarch = Convert.ToBoolean(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["IsStarch"]);
                                    sio.IsAlteration = Convert.ToBoolean(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["IsAlteration"]);
                                    sio.CreateDate = Convert.ToDateTime(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["CreateDate"]);
                                    sio.CreateEmpID = Convert.ToInt32(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["CreateEmpID"]);
                                    sio.isFuturePrice = Convert.ToBoolean(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["IsFuturePrice"]);
                                    sio.Pieces = Convert.ToInt32(ds_GetInvoiceDetailItems.Tables[0].Rows[k]["Pieces"]);

                                    si.listSlipItemOptions.Add(sio);
                                }
                                // An item is added only after all its options are attached, so any
                                // SlipItem in slipItems already has its complete option list.
                                slipItems.Add(si);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("PickUp - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
                MessageBox.Show("PickUp - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Appends to whatever connectionString already holds, so it must run once, on an empty
        /// string. The catalog is always TalneNo.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            /// Set connection string
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            // SQL Server reads a Data Source written as host,port as a TCP address with an
            // explicit port. No trailing semicolon is added because this is the last key.
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo + "";
        }

        /// <summary>
        /// Returns the active rack numbers for one invoice as a single display string. The third
        /// rack ends the first line and the fourth starts the second. For rows R1..R5 the loop
        /// builds "/R1/R2/R3/\nR4/R5", and the leading slash is then dropped, giving
        /// "R1/R2/R3/\nR4/R5". If there are no rows, or the query fails, the result is an empty
        /// string.
        /// </summary>
        private string getRackNos(string parInvoiceNo)
        {
            string rackNos = "";

            try
            {
                /// Get rack nos from the server
                SqlConnection con = new SqlConnection(connectionString);

                string query_GetRackNos = "SELECT *  From Rack Where InvoiceNo = @InvoiceNo and Active = 'True' ";
                SqlCommand cmd_GetRackNos = new SqlCommand(query_GetRackNos, con);
                cmd_GetRackNos.CommandType = CommandType.Text;
                // A null invoice number is sent as DBNull so that the parameter still has a value.
                cmd_GetRackNos.Parameters.AddWithValue("@InvoiceNo", (object)parInvoiceNo ?? DBNull.Value);
                SqlDataAdapter da_GetRackNos = new SqlDataAdapter(cmd_GetRackNos);
                DataSet ds_GetRackNos = new DataSet();
                // Fill opens the closed connection for the query and closes it again afterwards,
                // so the explicit Close below has nothing left to do on success.
                da_GetRackNos.Fill(ds_GetRackNos);

                if (ds_GetRackNos.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_GetRackNos.Tables[0].Rows.Count; i++)
                    {
                        // Index 2 adds a slash and a line break after its rack. Index 3 then skips
                        // its leading slash, so the second line starts with a rack number rather
                        // than a slash.
                        if (i == 2)
                        {
                            rackNos = rackNos + "/" + ds_GetRackNos.Tables[0].Rows[i]["RackNo"].ToString() + "/" + "\n";
                        }
                        else if (i == 3)
                        {
                            rackNos = rackNos + ds_GetRackNos.Tables[0].Rows[i]["RackNo"].ToString();
                        }
                        else
                        {
                            rackNos = rackNos + "/" + ds_GetRackNos.Tables[0].Rows[i]["RackNo"].ToString();
                        }
                    }

                    // Only the first rack gets a stray leading slash, because every other entry's
                    // slash separates it from the one before.
                    if (rackNos.Substring(0, 1) == "/")
                    {
                        rackNos = rackNos.Remove(0, 1);
                    }
                }
                con.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("RackEntry - getRackNos() : " + ex.Message.ToString());
                MessageBox.Show("RackEntry - getRackNos() : " + ex.Message.ToString());
            }
            return rackNos;
        }
        #endregion

        #region Event Handling For Payment Buttons

        /// <summary>
        /// Turning Cash on clears Charge and fills Cash with whatever Card, Check and Discount have
        /// not already covered. For example, with 50.00 due, 20.00 on card and 5.00 discount, Cash
        /// becomes 25.00. Turning it off sets Cash back to zero and leaves no tender active.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e)
        {
            if (btnCash.IsChecked == true)
            {
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;
                lblCash.Visibility = Visibility.Visible;

                Page_Cash = Page_AmountDue - Page_Card - Page_Check - Page_Discount;

                lblCash.Text = String.Format("{0:C2}", Page_Cash);
                // The amount is selected and focused so that typing replaces it straight away.
                lblCash.SelectAll();
                lblCash.Focus();

                // Page_Cursor marks the active tender: 1 cash, 2 card, 3 check, 4 charge, 0 none.
                // txtPay is emptied each time the active tender changes.
                Page_Cursor = 1;
                txtPay.Text = "";
            }
            else
            {
                lblCash.Visibility = Visibility.Hidden;
                Page_Cash = 0;
                Page_Cursor = 0;
            }
        }

        private void btnCard_Click(object sender, RoutedEventArgs e)
        {
            if (btnCard.IsChecked == true)
            {
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;
                lblCard.Visibility = Visibility.Visible;

                // Card takes the amount not yet covered by Cash, Check and Discount, and is
                // floored at zero. If the other tenders already cover the bill, Card shows 0.00.
                Page_Card = Page_AmountDue - Page_Cash - Page_Check - Page_Discount;

                if (Page_Card < 0)
                {
                    Page_Card = 0;

                }

                lblCard.Text = String.Format("{0:C2}", Page_Card);
                lblCard.SelectAll();
                lblCard.Focus();

                Page_Cursor = 2;
                txtPay.Text = "";
            }
            else
            {
                lblCard.Visibility = Visibility.Hidden;
                Page_Card = 0;
                Page_Cursor = 0;
            }
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            if (btnCheck.IsChecked == true)
            {
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;
                lblCheck.Visibility = Visibility.Visible;

                // Check is worked out the same way as Card, from the remainder after Card, Cash
                // and Discount, and is also floored at zero.
                Page_Check = Page_AmountDue - Page_Card - Page_Cash - Page_Discount;

                if (Page_Check < 0)
                {
                    Page_Check = 0;

                }

                lblCheck.Text = String.Format("{0:C2}", Page_Check);
                lblCheck.SelectAll();
                lblCheck.Focus();

                Page_Cursor = 3;
                txtPay.Text = "";
            }
            else
            {
                lblCheck.Visibility = Visibility.Hidden;
                Page_Check = 0;
                Page_Cursor = 0;
            }
        }

        /// <summary>
        /// Charge cannot be combined with other tenders. Turning it on zeroes and unticks Cash,
        /// Check and Card, then puts the whole amount due on Charge, without taking Discount off.
        /// </summary>
        private void btnCharge_Click(object sender, RoutedEventArgs e)
        {
            if (btnCharge.IsChecked == true)
            {
                Page_Cash = 0;
                Page_Check = 0;
                Page_Card = 0;

                btnCash.IsChecked = false;
                btnCheck.IsChecked = false;
                btnCard.IsChecked = false;

                lblCash.Visibility = Visibility.Hidden;
                lblCheck.Visibility = Visibility.Hidden;
                lblCard.Visibility = Visibility.Hidden;

                lblCharge.Visibility = Visibility.Visible;
                Page_Charge = Page_AmountDue;
                lblCharge.Text = String.Format("{0:C2}", Page_Charge);

                Page_Cursor = 4;
                txtPay.Text = "";
            }
            else
            {
                lblCharge.Visibility = Visibility.Hidden;
                Page_Charge = 0;
                Page_Cursor = 0;
            }
        }

        /// <summary>
        /// The discount panel is shown or hidden by moving it as well as by changing its
        /// visibility. Its top margin of 464 places it on screen, while 775 together with a -265
        /// bottom margin moves it down out of the layout. The pay entry is cleared both ways.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            if (grdDiscount.Visibility == Visibility.Hidden)
            {
                grdDiscount.Margin = new Thickness(337, 464, 0, 0);
                grdDiscount.Visibility = Visibility.Visible;
                txtPay.Text = "";
            }
            else
            {
                grdDiscount.Margin = new Thickness(337, 775, 0, -265);
                grdDiscount.Visibility = Visibility.Hidden;
                txtPay.Text = "";
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid's inner ScrollViewer is found once and cached. If it is not in the
                // visual tree yet, the click does nothing and the lookup is tried again on the
                // next click.
                if (_scrollViewer == null) _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                if (_scrollViewer == null) return;

                _scrollViewer.PageUp();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnUp_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnUp_Click() : " + ex.Message.ToString());
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null) _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                if (_scrollViewer == null) return;

                _scrollViewer.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnDown_Click_1() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnDown_Click_1() : " + ex.Message.ToString());
            }
        }

        #endregion


        /// <summary>
        /// When the webcam option is on and a camera is present, capture is stopped before leaving
        /// the screen. The search screen is then given this customer's ID.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (Options.WebCamera == 1)
            {
                if (cameraExist())
                {
                    webcam.Stop();
                }
            }
            PickupSearch pickupSearch = new PickupSearch();
            pickupSearch.Page_SameCustomerID = customerID;
            GlobalModules.JumpToWindow(this, pickupSearch);
        }

        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.History history = new MainModule.Drop.History(this.CustomerID);
            history.CustomerName = lblName.Content.ToString();
            history.CustomerPhoneNo = this.customerPhoneNo;
            history.CustomerAddress = this.customerAddress;
            history.CustomerCredit = this.customerCredit;
            // FromScreen is set to 3 so that the history screen can tell which screen opened it.
            history.FromScreen = 3;
            GlobalModules.JumpToWindow(this, history);
        }


        /// <summary>
        /// Prints a rack ticket for the selected invoices on the invoice printer as raw text. The
        /// ticket has a heading, the customer's name, phone and address, then one entry per invoice
        /// with rack numbers. Invoices with an empty rack string are left out. Any failure is
        /// logged and shown, and nothing is printed.
        /// </summary>
        private void btnPrintRackNos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<MainModule.Drop.RackNoList> lstRack = new List<MainModule.Drop.RackNoList>();
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    MainModule.Drop.RackNoList rl = new MainModule.Drop.RackNoList();
                    GridPickupInvoice gi =(GridPickupInvoice)grdInventory.SelectedItems[i];
  

                    // InvoiceNoStatus holds the invoice number on its first line, so only that
                    // line is printed.
                    string[] tmp = gi.InvoiceNoStatus.Split('\n');
                    rl.InvoiceNo = tmp[0];
                    rl.RackNos = gi.RackNo;
                    lstRack.Add(rl);


                    // The list is sorted after every added row, so it ends up ordered by the rack
                    // string. This is string order, so "10" comes before "9".
                    lstRack = lstRack.OrderBy(r => r.RackNos).ToList();
                }

                //Print Rack Number
                string output = SettingInfo.InvoicePrinterName;
                string message = "";
                message = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Rack Numbers\n";
                message = message + "\n\n";
                message = message + RawPrinterHelper.escDoubleHeight + CustomerName + "  (" + customer.PhoneArea + ")" + customer.PhoneMid + customer.PhoneLast;
                message = message + "\n";
                message = message + RawPrinterHelper.escDoubleHeight + customer.Address;
                message = message + "\n";
                message = message + RawPrinterHelper.escLeft + "      Inv No     Rack No  \n";
                message = message + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn;

                string fivePrintSpace = "";

                foreach (MainModule.Drop.RackNoList r in lstRack)
                {
                    if (r.RackNos != "")
                    {
                        message = message + "   " + r.InvoiceNo + " : ";
                        // A rack string with several lines, such as the ones getRackNos builds,
                        // prints its first line after the invoice number and each later line on
                        // its own line below.
                        string[] rackNos = r.RackNos.Split('\n');

                        #region
                        if (rackNos.Length == 1)
                        {
                            message = message + rackNos[0] + "\n";
                        }
                        else if (rackNos.Length > 1)
                        {
                            message = message + rackNos[0] + "\n";

                            // Rack lines after the first are indented by ten spaces. Each ends
                            // with its own line break.
                            for (int j = 1; j < rackNos.Length; j++)
                            {
                                fivePrintSpace = "          " + rackNos[j] + "\n";
                                message = message + fivePrintSpace;
                            }
                        }
                        #endregion
                    }
                }

                message = message + "\n";

                // The paper-cut command is added before the last two line feeds.
                message = message + RawPrinterHelper.escCutPaperAfterFeed;
                message = message + "\n\n";
                RawPrinterHelper.PrintString(output, message);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the selection and the totals labels. It then runs copyAmountToChargeField so that
        /// the charge field follows the now-empty selection.
        /// </summary>
        private void btnSelectNone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdInventory.UnselectAll();

                lblTotalAmount.Content = "";
                lblTotalPcs.Content = "";
                lblPcs.Text = "";
                lblAmount.Text = "";

                copyAmountToChargeField();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnSelectNone_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnSelectNone_Click() : " + ex.Message.ToString());
            }
        }

        private void brnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdInventory.SelectAll();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - brnSelectAll_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - brnSelectAll_Click() : " + ex.Message.ToString());
            }
        }

        private void btnUp_Details_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewerDetail == null) _scrollViewerDetail = GlobalModules.GetVisualChild<ScrollViewer>(grdDetails);
                if (_scrollViewerDetail == null) return;

                _scrollViewerDetail.PageUp();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnUp_Details_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnUp_Details_Click() : " + ex.Message.ToString());
            }
        }

        private void btnDown_Details_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewerDetail == null) _scrollViewerDetail = GlobalModules.GetVisualChild<ScrollViewer>(grdDetails);
                if (_scrollViewerDetail == null) return;

                _scrollViewerDetail.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnDown_Details_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnDown_Details_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects every invoice that already has a rack number. The index into gridPickupInvoices
        /// is used to pick the matching row from grdInventory.Items, so both lists are taken to be
        /// in the same order. Rows that are already selected stay selected.
        /// </summary>
        private void btnSelectReady_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < gridPickupInvoices.Count; i++)
                {
                    if (gridPickupInvoices[i].RackNo != "")
                    {
                        int index = i;
                        var value = grdInventory.Items[index];
                        grdInventory.SelectedItems.Add(value);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnSelectReady_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnSelectReady_Click() : " + ex.Message.ToString());
            }
        }

        #region New SelectionChange Codes

        /// <summary>
        /// Totals are worked out again only when the detail grid has rows. The white background is
        /// also set only then.
        /// </summary>
        private void grdDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdDetails.Items.Count > 0)
                {
                    setTotalPcsTotalAmount();
                }

                if (grdDetails.Items.Count != 0)
                {
                    SolidColorBrush noneColor = new SolidColorBrush(Colors.White);
                    grdDetails.Background = noneColor;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdDetails_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdDetails_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Recomputes the pieces and amount figures from the detail grid and the selected invoices,
        /// then sets Page_AmountDue. The labels show the selected value first and the full value
        /// second. Note that total_amount and total_pcs cover all detail rows, while
        /// total_AmountAll and total_PcsAll cover only the selected rows. Any parse failure stops
        /// the update, and the error is logged and shown.
        /// </summary>
        private void setTotalPcsTotalAmount()
        {
            try
            {
                decimal total_amount = 0;
                decimal total_AmountAll = 0;
                int total_pcs = 0;
                int total_PcsAll = 0;

                foreach (GridItem gi in grdDetails.Items)
                {
                    // A price is either a plain number or two amounts joined by "A:". For "12.50
                    // A:3.00", splitting on 'A' gives "12.50 " and ":3.00". The last character of
                    // the first part and the first character of the second part are removed,
                    // leaving 12.50 and 3.00, which together add 15.50.
                    if (!gi.Price.Contains("A:"))
                    {
                        total_amount = total_amount + Convert.ToDecimal(gi.Price);
                    }
                    else
                    {
                        string[] tmpAmount = gi.Price.Split('A');
                        tmpAmount[0] = tmpAmount[0].Remove(tmpAmount[0].Length - 1).TrimStart();
                        tmpAmount[1] = tmpAmount[1].Remove(0, 1);

                        total_amount = total_amount + Convert.ToDecimal(tmpAmount[0]) + Convert.ToDecimal(tmpAmount[1]);
                    }

                    // Pieces is written as "x/y". The total over all rows adds y, so "2/3" adds 3.
                    string[] tmpPcs = gi.Pieces.Split('/');
                    total_pcs = total_pcs + Convert.ToInt16(tmpPcs[1]);
                }

                foreach (GridItem gi in grdDetails.SelectedItems)
                {
                    if (!gi.Price.Contains("A:"))
                    {
                        total_AmountAll = total_AmountAll + Convert.ToDecimal(gi.Price);
                    }
                    else
                    {
                        string[] tmpAmount = gi.Price.Split('A');
                        tmpAmount[0] = tmpAmount[0].Remove(tmpAmount[0].Length - 1).TrimStart();
                        tmpAmount[1] = tmpAmount[1].Remove(0, 1);

                        total_AmountAll = total_AmountAll + Convert.ToDecimal(tmpAmount[0]) + Convert.ToDecimal(tmpAmount[1]);
                    }

                    string[] tmpPcs = gi.Pieces.Split('/');
                    // For selected rows the part before the slash is used. If it spans several
                    // lines only the last line counts, so "2/3" adds 2.
                    tmpPcs[0] = tmpPcs[0].Split('\n').LastOrDefault();
                    total_PcsAll = total_PcsAll + Convert.ToInt16(tmpPcs[0]);
                }


                decimal amount = 0;
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    GridPickupInvoice selectGridItem = (GridPickupInvoice)grdInventory.SelectedItems[i];
                    amount = amount + selectGridItem.Amount;
                }

                lblTotalPcs.Content = total_PcsAll.ToString() + " / " + total_pcs.ToString();

                // When the first invoice number is at or below this cutoff, both halves of the
                // amount label show the summed Amount of the selected invoices. Above it, the
                // label shows the selected detail total and then the all-rows detail total.
                if (Convert.ToInt32(invoiceNos[0]) <= 257176)
                {
                    lblTotalAmount.Content = amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " / " + amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    lblTotalAmount.Content = total_AmountAll.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " / " + total_amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
                lblPcs.Text = total_PcsAll.ToString();
                lblAmount.Text = total_AmountAll.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                // copyAmountToChargeField runs before Page_AmountDue is set from the label's first
                // half. Page_AmountDue becomes the selected figure shown before the slash.
                copyAmountToChargeField();
                Page_AmountDue = Convert.ToDecimal(lblTotalAmount.Content.ToString().Split('/').FirstOrDefault());
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - setTotalPcsTotalAmount() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - setTotalPcsTotalAmount() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Blocks the selection while any selected invoice has status code 1 or 2. All such
        /// invoices are listed in one dialog, and the handler returns without refreshing the rack
        /// numbers or details. With no selection, or none blocked, it refreshes both.
        /// </summary>
        private void grdInventory_SelectionChanged_NEW(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdInventory.SelectedItems.Count > 0)
                {
                    string notReady = "";
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice gridPickupInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];

                        if (gridPickupInvoice.InvoiceStatusCode == 1 || gridPickupInvoice.InvoiceStatusCode == 2)
                        {
                            notReady = notReady + " " + gridPickupInvoice.InvoiceNoStatus;
                        }
                    }

                    if (notReady != "")
                    {
                        notReady = notReady.TrimStart();
                        dlgOK dOK = new dlgOK();
                        dOK.StrInformation = "Please Finish these invoices : " + notReady;
                        dOK.ShowDialog();
                        return;
                    }
                }

                showRackNos();
                showDetails();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Blocks the selection while a selected invoice has an item whose description contains
        /// "PRICE LATER" in any case and whose final price is still 0. This check depends on
        /// slipItems having been loaded by getInvoiceDetailsFromDB. The first such item found shows
        /// a dialog and ends the handler, so the rack numbers and details are left as they were.
        /// </summary>
        private void grdInventory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice gridPickupInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        string invoiceGuid = gridPickupInvoice.InvoiceGuid.ToString();
                        var slipItemsOrderBy =slipItems.OrderBy(item => item.SerialNo);
                        // Invoice IDs are compared as strings against the selected row's Guid. The
                        // ordering by SerialNo decides which unpriced item is reported first.
                        var slipItem = slipItemsOrderBy.Where(item => item.InvoiceID.ToString() == invoiceGuid);

                        if (slipItem.Count() > 0)
                        {
                            foreach (SlipItem si in slipItem)
                            {
                                if (si.ItemDescription.ToUpper().Contains("PRICE LATER"))
                                {
                                    if (si.FinalPrice == 0)
                                    {
                                        dlgOK dOK = new dlgOK();
                                        dOK.StrInformation = "Please Finish this invoice : " + si.InvoiceNo;
                                        dOK.ShowDialog();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                showRackNos();
                showDetails();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Collects the rack numbers of all selected invoices, removes duplicates, and wraps them
        /// for the label. With nothing selected the label is left empty.
        /// </summary>
        private void showRackNos()
        {
            try
            {
                lblRackNos.Content = "";
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice gridPickupInvoice = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        lblRackNos.Content = lblRackNos.Content?.ToString() + "/" + gridPickupInvoice.RackNo;

                    }

                    // Line breaks inside a rack string become slashes, so racks from every invoice
                    // are split into one flat list. The leading slash added by the first append is
                    // dropped before splitting, and Distinct keeps the first copy of each rack.
                    string[] rackNos = lblRackNos.Content.ToString().Replace('\n', '/').Remove(0, 1).Split('/').Distinct().ToArray();

                    string strRackNos = "";
                    int calNewLine = 0;
                    for (int i = 0; i < rackNos.Count(); i++)
                    {
                        if (rackNos[i] != "\n")
                        {
                            // The counter adds up rack lengths on the current line. When it passes
                            // 10 the rack starts a new line and the counter goes back to 0,
                            // without counting that rack. For "A12", "B7", "C100", "D5" the totals
                            // are 3, 5 and 9, then 11, so D5 wraps: "A12/B7/C100\nD5".
                            calNewLine = calNewLine + rackNos[i].Length;
                            if (calNewLine > 10)
                            {
                                strRackNos = strRackNos + "\n" + rackNos[i];
                                calNewLine = 0;
                            }
                            else
                            {
                                strRackNos = strRackNos + "/" + rackNos[i];
                            }
                        }
                    }

                    // Every entry was prefixed with "/" or "\n", so the first character is always
                    // a separator and is removed. An empty entry adds a second slash next to the
                    // first, and the Replace merges the pair back into one.
                    strRackNos = strRackNos.Remove(0, 1);
                    strRackNos = strRackNos.Replace("//", "/");

                    lblRackNos.Content = strRackNos;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - showRackNos() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - showRackNos() : " + ex.Message.ToString());
            }
        }

        #endregion
    }
}
