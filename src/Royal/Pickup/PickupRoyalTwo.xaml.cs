/*
 * Code-behind for a pickup screen that loads a customer's invoice items, shows rack numbers and
 * totals for the selected invoices, takes payment across tender types, and prints a rack-number
 * slip. getInvoiceDetailsFromDB fills slipItems with each invoice's items and their active
 * options, which the selection handler then checks before it refreshes the rack label and the
 * details. A change in the details selection runs setTotalPcsTotalAmount, which sets
 * Page_AmountDue. The cash, card, check and charge toggles each fill their own amount with
 * whatever part of Page_AmountDue the other tenders, discount and credit leave. Page_Cursor
 * records which tender is active.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal.More;
using MainModule.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
    {
        #region - Database Related -

        /// <summary>
        /// Rebuilds slipItems from the database, one InvoiceItem query per invoice row and one
        /// InvoiceItemDetails query per item found. Row i of grdInventory is matched to
        /// gridPickupInvoices[i], so both must list the same invoices in the same order. Any
        /// failure, such as a DBNull in a numeric column (Convert.ToInt32 throws on DBNull, while
        /// Convert.ToString returns an empty string), is logged and shown. slipItems then keeps
        /// only the items added before the failure.
        /// </summary>
        private void getInvoiceDetailsFromDB()
        {
            try
            {
                // Clearing first means that reloading replaces the list rather than adding
                // duplicate items for invoices already loaded.
                slipItems.Clear();
                if (grdInventory.Items.Count > 0)
                {
                    for (int i = 0; i < grdInventory.Items.Count; i++)
                    {
                        // Uses the shared conNew connection. SqlDataAdapter.Fill opens a closed
                        // connection and closes it again, so no explicit Open is needed here.
                        SqlCommand invoiceItemCommand = new SqlCommand("Select * From InvoiceItem " +
                                             "where ( InvoiceID = @InvoiceID);", conNew)
                        { CommandType = CommandType.Text };
                        // The Guid is passed as its string form and compared against the InvoiceID
                        // column.
                        invoiceItemCommand.Parameters.AddWithValue("@InvoiceID", gridPickupInvoices[i].InvoiceGuid.ToString());
                        SqlDataAdapter da = new SqlDataAdapter(invoiceItemCommand);

                        DataSet ds = new DataSet();
                        da.Fill(ds);

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
                            {
                                SlipItem slipItem = new SlipItem();
                                // The key columns are parsed through their string form, so a value
                                // that is not a valid Guid throws and ends the whole load.
                                slipItem.ID = new Guid(ds.Tables[0].Rows[k]["ID"].ToString());
                                slipItem.InvoiceID = new Guid(ds.Tables[0].Rows[k]["InvoiceID"].ToString());
                                slipItem.InvoiceNo = Convert.ToString(ds.Tables[0].Rows[k]["InvoiceNo"]);
                                slipItem.ItemDescription = Convert.ToString(ds.Tables[0].Rows[k]["ItemDescription"]);
                                slipItem.ItemCode = Convert.ToString(ds.Tables[0].Rows[k]["ItemCode"]);
                                slipItem.Quantity = Convert.ToInt32(ds.Tables[0].Rows[k]["Quantity"]);
                                slipItem.Pieces = Convert.ToInt32(ds.Tables[0].Rows[k]["Pieces"]);
                                slipItem.Subtotal = Convert.ToDecimal(ds.Tables[0].Rows[k]["Subtotal"]);
                                slipItem.SubtotalButAL = Convert.ToDecimal(ds.Tables[0].Rows[k]["SubtotalButAL"]);
                                slipItem.SubtotalAL = Convert.ToDecimal(ds.Tables[0].Rows[k]["SubtotalAL"]);
                                slipItem.ALCode = Convert.ToInt32(ds.Tables[0].Rows[k]["ALCode"]);
                                slipItem.Discount = Convert.ToDecimal(ds.Tables[0].Rows[k]["Discount"]);
                                slipItem.FinalPrice = Convert.ToDecimal(ds.Tables[0].Rows[k]["FinalPrice"]);
                                slipItem.Tax = Convert.ToDecimal(ds.Tables[0].Rows[k]["Tax"]);
                                slipItem.SerialNo = Convert.ToInt16(ds.Tables[0].Rows[k]["SerialNo"]);
                                slipItem.Payment = Convert.ToDecimal(ds.Tables[0].Rows[k]["Payment"]);
                                slipItem.PickupEmpID = Convert.ToInt32(ds.Tables[0].Rows[k]["PickupEmpID"]);
                                slipItem.RemainPieces = Convert.ToInt32(ds.Tables[0].Rows[k]["RemainPieces"]);
                                slipItem.IsFuturePrice = Convert.ToBoolean(ds.Tables[0].Rows[k]["IsFuturePrice"]);
                                slipItem.IsPictureTaken = Convert.ToBoolean(ds.Tables[0].Rows[k]["IsPictureTaken"]);
                                slipItem.IsSplit = Convert.ToBoolean(ds.Tables[0].Rows[k]["IsSplit"]);
                                slipItem.WorkCode = Convert.ToInt32(ds.Tables[0].Rows[k]["WorkCode"]);
                                // Freshly loaded items start as not updated, so only edits made on
                                // this screen mark an item as changed.
                                slipItem.Updated = false;
                                slipItem.listSlipItemOptions = new List<SlipItemOption>();

                                // Only option rows with Active = 'True' are loaded. Inactive
                                // options never reach listSlipItemOptions.
                                SqlCommand itemDetailsCommand = new SqlCommand("Select * From InvoiceItemDetails " +
                                                     "where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';", conNew)
                                { CommandType = CommandType.Text };
                                itemDetailsCommand.Parameters.AddWithValue("@InvoiceItemId", slipItem.ID.ToString());
                                SqlDataAdapter daa = new SqlDataAdapter(itemDetailsCommand);

                                DataSet dss = new DataSet();
                                daa.Fill(dss);
                                for (int j = 0; j < dss.Tables[0].Rows.Count; j++)
                                {
                                    SlipItemOption slipOption = new SlipItemOption();
                                    // Each option is linked to its item by the item's ID rather
                                    // than by a column from the row, so the link does not depend
                                    // on how InvoiceItemDetails stores the key.
                                    slipOption.InvoiceItemID = slipItem.ID;
                                    slipOption.ItemSerialNo = Convert.ToInt32(dss.Tables[0].Rows[j]["ItemSerialNo"]);
                                    slipOption.ItemOptionID = Convert.ToInt32(dss.Tables[0].Rows[j]["ItemOptionID"]);
                                    slipOption.Description = Convert.ToString(dss.Tables[0].Rows[j]["Description"]);
                                    slipOption.Quantity = Convert.ToInt32(dss.Tables[0].Rows[j]["Quantity"]);
                                    slipOption.Comment = Convert.ToString(dss.Tables[0].Rows[j]["Comment"]);
                                    slipOption.Subtotal = Convert.ToDecimal(dss.Tables[0].Rows[j]["Subtotal"]);
                                    slipOption.IsStarch = Convert.ToBoolean(dss.Tables[0].Rows[j]["IsStarch"]);
                                    slipOption.IsAlteration = Convert.ToBoolean(dss.Tables[0].Rows[j]["IsAlteration"]);
                                    slipOption.CreateDate = Convert.ToDateTime(dss.Tables[0].Rows[j]["CreateDate"]);
                                    slipOption.CreateEmpID = Convert.ToInt32(dss.Tables[0].Rows[j]["CreateEmpID"]);
                                    slipOption.isFuturePrice = Convert.ToBoolean(dss.Tables[0].Rows[j]["IsFuturePrice"]);
                                    slipOption.Pieces = Convert.ToInt32(dss.Tables[0].Rows[j]["Pieces"]);

                                    slipItem.listSlipItemOptions.Add(slipOption);
                                }
                                // An item is added only after all of its options are attached. An
                                // exception in the option loop therefore leaves that item out of
                                // slipItems.
                                slipItems.Add(slipItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("PickUp - getInvoiceDetailsFromDB() : " + ex.Message.ToString()); MessageBox.Show("PickUp - getInvoiceDetailsFromDB() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Builds the SQL Server connection string from DBConnectionInfo that getRackNos opens.
        /// Each part is appended to whatever connectionString already holds, so the result is well
        /// formed only when connectionString is empty at the time of the call.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += @"Password=" + DBConnectionInfo.password + ";";
            connectionString += @"User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Returns the active rack numbers for one invoice as a single '/'-separated string,
        /// breaking the line after the third rack. With racks A, B, C, D, E the loop builds
        /// "/A/B/C/\nD/E" and the leading slash is then removed, giving "A/B/C/\nD/E". With no rack
        /// rows the result is "". On an error the message is logged and shown, and the partly built
        /// string is returned.
        /// </summary>
        private string getRackNos(string parInvoiceNo)
        {
            string retVal = "";

            try
            {
                // The connection is private to this call. Fill opens and closes it, so the Close
                // call afterwards does nothing more once Fill has returned.
                SqlConnection dataConnection = new SqlConnection(connectionString);

                SqlCommand rackCommand = new SqlCommand("SELECT *  " +
                                                   "From Rack Where InvoiceNo = @InvoiceNo and Active = 'True' ", dataConnection)
                { CommandType = CommandType.Text };
                // A null invoice number is sent as DBNull. In SQL, "= NULL" matches no row, so the
                // method returns "".
                rackCommand.Parameters.AddWithValue("@InvoiceNo", (object)parInvoiceNo ?? DBNull.Value);
                SqlDataAdapter da = new SqlDataAdapter(rackCommand);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // The third rack (i == 2) ends with "/" and a line break. The fourth (i ==
                        // 3) is therefore written without a leading slash, so the second line
                        // starts cleanly. From the fifth rack on, each is prefixed with "/" again.
                        if (i == 2)
                        {
                            retVal = retVal + "/" + ds.Tables[0].Rows[i]["RackNo"].ToString() + "/" + "\n";
                        }
                        else if (i == 3)
                        {
                            retVal = retVal + ds.Tables[0].Rows[i]["RackNo"].ToString();
                        }
                        else
                        {
                            retVal = retVal + "/" + ds.Tables[0].Rows[i]["RackNo"].ToString();
                        }
                    }

                    // Every path except i == 3 prefixes a slash, and the first row always takes
                    // that path. This check therefore always removes the leading slash when at
                    // least one row exists.
                    if (retVal.Substring(0, 1) == "/")
                    {
                        retVal = retVal.Remove(0, 1);
                    }
                }
                dataConnection.Close();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("RackEntry - getRackNos() : " + ex.Message.ToString()); MessageBox.Show("RackEntry - getRackNos() : " + ex.Message.ToString()); }

            return retVal;
        }

        #endregion

        #region - Button Click -

        /// <summary>
        /// Toggling cash on unchecks charge and fills cash with the remainder of the amount due.
        /// For example, due 50.00 with card 20.00 and no check, discount or credit gives 30.00.
        /// Unlike card and check, this remainder is not clamped at zero. Toggling off resets cash
        /// to 0 and clears the active tender.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e)
        {
            if (btnCash.IsChecked == true)
            {
                // Charge cannot be combined with cash, card or check, so turning on any of those
                // three turns charge off and zeroes its label.
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;

                lblCash.Visibility = Visibility.Visible;

                Page_Cash = Page_AmountDue - Page_Card - Page_Check - Page_Discount - Page_Credit;
                lblCash.Text = string.Format("{0:C2}", Page_Cash);
                // Selecting the formatted amount and focusing it lets the next typed value replace
                // the suggested figure.
                lblCash.SelectAll();
                lblCash.Focus();

                // Page_Cursor codes the active tender: 1 cash, 2 card, 3 check, 4 charge, 0 none.
                // txtPay is cleared so that entry for the new tender starts empty.
                Page_Cursor = 1;
                txtPay.Text = "";
            }
            else
            {
                lblCash.Visibility = Visibility.Hidden;
                lblCash.Text = "0.00";
                Page_Cash = 0;
                Page_Cursor = 0;
            }
        }

        /// <summary>
        /// Works like the cash toggle but subtracts the cash already entered, for example due 30.00
        /// with cash 40.00 gives -10.00. A negative remainder is clamped to 0.00, so card never
        /// shows a negative amount.
        /// </summary>
        private void btnCard_Click(object sender, RoutedEventArgs e)
        {
            if (btnCard.IsChecked == true)
            {
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;

                lblCard.Visibility = Visibility.Visible;

                Page_Card = Page_AmountDue - Page_Cash - Page_Check - Page_Discount - Page_Credit;
                if (Page_Card < 0)
                {
                    Page_Card = 0;
                }
                lblCard.Text = string.Format("{0:C2}", Page_Card);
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
                lblCard.Text = "0.00";
            }
        }

        /// <summary>
        /// Works like the card toggle, including the clamp at zero, and also asks for a check
        /// number through a modal on-screen keyboard. The keyboard opens with the current number as
        /// its starting text.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            if (btnCheck.IsChecked == true)
            {
                btnCharge.IsChecked = false;
                lblCharge.Text = "0.00";
                lblCharge.Visibility = Visibility.Hidden;

                lblCheck.Visibility = Visibility.Visible;

                Page_Check = Page_AmountDue - Page_Card - Page_Cash - Page_Discount - Page_Credit;
                if (Page_Check < 0)
                {
                    Page_Check = 0;
                }

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.inputText = lblCheckNo.Content.ToString();
                keyboard.inputTitle = "Check Number";
                keyboard.Options = 1;
                keyboard.ShowDialog();
                // A cancelled keyboard blanks the check number, but the check amount is still
                // filled and shown.
                if (keyboard.ReturnValue)
                {
                    lblCheckNo.Content = keyboard.inputText.ToString();
                }
                else
                {
                    lblCheckNo.Content = "";
                }

                lblCheck.Text = string.Format("{0:C2}", Page_Check);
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
                lblCheckNo.Content = "";
                lblCheck.Text = "0.00";
            }
        }

        /// <summary>
        /// Charge replaces the other tenders: cash, check and card are zeroed, unchecked and
        /// hidden, and charge takes the amount due minus credit only. Discount is not subtracted
        /// here. For example, due 80.00 with credit 10.00 gives 70.00.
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
                Page_Charge = Page_AmountDue - Page_Credit;
                lblCharge.Text = string.Format("{0:C2}", Page_Charge);

                Page_Cursor = 4;
                txtPay.Text = "";
            }
            else
            {
                lblCharge.Visibility = Visibility.Hidden;
                lblCharge.Text = "0.00";
                Page_Charge = 0;
                Page_Cursor = 0;
            }
        }

        /// <summary>
        /// Toggles the discount panel. When hidden it is moved 311 units further down with a
        /// negative bottom margin, so it sits below the visible area instead of only being
        /// invisible.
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
                grdDiscount.Margin = new Thickness(337, 464 + 311, 0, -265);
                grdDiscount.Visibility = Visibility.Hidden;
                txtPay.Text = "";
            }
        }

        /// <summary>
        /// Pages the invoice grid up. The grid's inner ScrollViewer is looked up on first use and
        /// cached in _scrollViewer. If it is not found yet, for example before the grid is
        /// rendered, the click does nothing and the next click tries the lookup again.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                }
                if (_scrollViewer == null) return;
                _scrollViewer.PageUp();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnUp_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnUp_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// The same lazy ScrollViewer lookup as btnUp_Click, paging down instead.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                }
                if (_scrollViewer == null) return;
                _scrollViewer.PageDown();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnDown_Click_1() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnDown_Click_1() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// When the camera option is on and a camera exists, the webcam is stopped before leaving
        /// so the device is not left running. The search screen gets the customer ID through
        /// Page_SameCustomerID.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (Options.WebCamera == 1 && cameraExist())
            {
                webcam.Stop();
            }
            PickupSearch pickupSearch = new PickupSearch();
            pickupSearch.Page_SameCustomerID = customerID;
            GlobalModules.JumpToWindow(this, pickupSearch);
        }

        /// <summary>
        /// Opens the history screen for the current customer. The phone number is joined from its
        /// three parts with no separators, and the address is formatted as "street city, state
        /// zip".
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            HistoryR historyR = new HistoryR(customer.ID);
            historyR.CustomerName = customer.LastName + "," + customer.FirstName;
            historyR.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
            historyR.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
            historyR.CustomerCredit = customerCredit;
            historyR.InvoiceNo = "";
            historyR.FromScreen = 3;
            GlobalModules.JumpToWindow(this, historyR);
        }

        /// <summary>
        /// Prints a rack-number slip for the selected invoices on the invoice printer, as a raw
        /// string with printer escape codes. Each invoice number is the first line of its
        /// InvoiceNoStatus. Invoices with an empty RackNo are skipped. A multi-line rack string,
        /// such as the one getRackNos builds, prints its first line after the invoice number and
        /// each further line indented beneath it.
        /// </summary>
        private void btnPrintRackNos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<MainModule.Drop.RackNoList> rackNoLists = new List<MainModule.Drop.RackNoList>();

                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    MainModule.Drop.RackNoList rackNoList = new MainModule.Drop.RackNoList();
                    GridPickupInvoice selItem = (GridPickupInvoice)grdInventory.SelectedItems[i];
                    string[] selInvNoSta = selItem.InvoiceNoStatus.Split('\n');
                    rackNoList.InvoiceNo = selInvNoSta[0];
                    rackNoList.RackNos = selItem.RackNo;
                    rackNoLists.Add(rackNoList);
                    // The list is re-sorted after every addition, so the final order is by rack
                    // string, not by selection order.
                    rackNoLists = rackNoLists.OrderBy(r => r.RackNos).ToList();
                }

                string printer = SettingInfo.InvoicePrinterName;
                string custName = "";
                custName = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Rack Numbers\n";
                custName = custName + "\n\n";
                custName = custName + RawPrinterHelper.escDoubleHeight + CustomerName + "  (" + customer.PhoneArea + ")" + customer.PhoneMid + customer.PhoneLast;
                custName = custName + "\n";
                custName = custName + RawPrinterHelper.escDoubleHeight + customer.Address;
                custName = custName + "\n";
                // The column header is printed left-aligned. The formatting is then cleared and
                // large characters are turned on for the body lines that follow.
                custName = custName + RawPrinterHelper.escLeft + "      Inv No     Rack No  \n";
                custName = custName + RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn;

                string temp = "";
                foreach (MainModule.Drop.RackNoList item in rackNoLists)
                {
                    if (item.RackNos != "")
                    {
                        custName = custName + "   " + item.InvoiceNo + " : ";
                        
                        string[] rackItem = item.RackNos.Split('\n');
                        if (rackItem.Length == 1)
                        {
                            custName = custName + rackItem[0] + "\n";
                        }
                        else if (rackItem.Length > 1)
                        {
                            custName = custName + rackItem[0] + "\n";
                            // Extra rack lines are indented by ten spaces so they sit under the
                            // first line. Each ends with its own line break.
                            for (int i = 1; i < rackItem.Length; i++)
                            {
                                temp = "          " + rackItem[i] + "\n";
                                custName = custName + temp;
                            }
                        }
                    }
                }
                // The trailing line feeds and the cut command let the paper feed past the last
                // line before it is cut.
                custName += "\n";
                custName = custName + RawPrinterHelper.escCutPaperAfterFeed;
                custName += "\n\n";

                RawPrinterHelper.PrintString(printer, custName);
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Clears the invoice selection and blanks the piece and amount labels, then runs
        /// copyAmountToChargeField so the charge field follows the now empty amount.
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
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnSelectNone_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnSelectNone_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Selects every invoice row. Any selection-changed handler on the grid then runs its
        /// checks against all rows at once.
        /// </summary>
        private void brnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdInventory.SelectAll();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - brnSelectAll_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - brnSelectAll_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Pages the details grid up, caching its ScrollViewer in _scrollViewerDetail in the same
        /// lazy way as btnUp_Click.
        /// </summary>
        private void btnUp_Details_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewerDetail == null)
                {
                    _scrollViewerDetail = GlobalModules.GetVisualChild<ScrollViewer>(grdDetails);
                }
                if (_scrollViewerDetail == null) return;
                _scrollViewerDetail.PageUp();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnUp_Details_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnUp_Details_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Pages the details grid down, using the same cached _scrollViewerDetail lookup.
        /// </summary>
        private void btnDown_Details_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewerDetail == null)
                {
                    _scrollViewerDetail = GlobalModules.GetVisualChild<ScrollViewer>(grdDetails);
                }
                if (_scrollViewerDetail == null) return;
                _scrollViewerDetail.PageDown();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnDown_Details_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnDown_Details_Click() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Adds to the selection every invoice that has a rack number. gridPickupInvoices[i] is
        /// assumed to be the row at grdInventory.Items[i], so the two lists must stay in the same
        /// order. Rows already selected stay selected.
        /// </summary>
        private void btnSelectReady_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < gridPickupInvoices.Count; i++)
                {
                    if (gridPickupInvoices[i].RackNo != "")
                    {
                        object x = grdInventory.Items[i];
                        grdInventory.SelectedItems.Add(x);
                    }
                }
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - btnSelectReady_Click() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - btnSelectReady_Click() : " + ex.Message.ToString()); }
        }

        #endregion

        #region - Selection Changed -

        /// <summary>
        /// Totals are recomputed only when the details grid has rows. With no rows, the labels keep
        /// their last values.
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
                    grdDetails.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - grdDetails_SelectionChanged() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - grdDetails_SelectionChanged() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Computes "selected / total" pieces and amounts from the details grid, shows them, and
        /// sets Page_AmountDue to the selected amount. A price may carry an extra amount as
        /// "&lt;base&gt;&lt;one character&gt;A:&lt;extra&gt;". For example, "12.50 A:3.00" splits
        /// on 'A' into "12.50 " and ":3.00", is trimmed to 12.50 and 3.00, and adds 15.50. Pieces
        /// are read as "x/y". The total uses y, and the selected count uses x taken from the last
        /// line, so "...\n2/3" adds 2 and 3.
        /// </summary>
        private void setTotalPcsTotalAmount()
        {
            try
            {
                decimal price;
                price = 0;
                decimal price1;
                price1 = 0;
                int pcs;
                pcs = 0;
                int pcs1;
                pcs1 = 0;
                foreach (GridItem newgrditem in grdDetails.Items)
                {
                    if (!newgrditem.Price.Contains("A:"))
                    {
                        price = price + Convert.ToDecimal(newgrditem.Price);
                    }
                    else
                    {
                        // Split on 'A' assumes no other 'A' in the price text. Remove drops the
                        // one separator character before "A:", and the second Remove drops the ':'
                        // before the extra amount.
                        string[] temparr = newgrditem.Price.Split('A');
                        temparr[0] = temparr[0].Remove(temparr[0].Length - 1).TrimStart();
                        temparr[1] = temparr[1].Remove(0, 1);
                        price = price + Convert.ToDecimal(temparr[0]) + Convert.ToDecimal(temparr[1]);
                    }
                    string[] newgridpcs = newgrditem.Pieces.Split('/');
                    pcs = pcs + Convert.ToInt16(newgridpcs[1]);
                }

                foreach (GridItem selgrditem in grdDetails.SelectedItems)
                {
                    if (!selgrditem.Price.Contains("A:"))
                    {
                        price1 = price1 + Convert.ToDecimal(selgrditem.Price);
                    }
                    else
                    {
                        string[] temparr = selgrditem.Price.Split('A');
                        temparr[0] = temparr[0].Remove(temparr[0].Length - 1).TrimStart();
                        temparr[1] = temparr[1].Remove(0, 1);
                        price1 = price1 + Convert.ToDecimal(temparr[0]) + Convert.ToDecimal(temparr[1]);
                    }
                    string[] selgridpcs = selgrditem.Pieces.Split('/');
                    selgridpcs[0] = selgridpcs[0].Split('\n').LastOrDefault();
                    pcs1 = pcs1 + Convert.ToInt16(selgridpcs[0]);
                }
                lblTotalPcs.Content = pcs1.ToString() + " / " + pcs.ToString();

                // Sums the stored Amount of each selected invoice and keeps the invoice number of
                // the first selected row, which is parsed from the first line of InvoiceNoStatus.
                decimal subAmount = 0;
                int custInvNo = 0;
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice gridItem2 = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        subAmount += gridItem2.Amount;

                        string[] invNoSta = gridItem2.InvoiceNoStatus.Split('\n');
                        if (i == 0)
                        {
                            custInvNo = Convert.ToInt32(invNoSta[0]);
                        }
                    }
                }
                lblTotalPcs.Content = pcs1.ToString() + " / " + pcs.ToString();

                // For one business name and an invoice number at or below the threshold in this
                // condition, the displayed and due amounts come from the invoices' stored Amount
                // totals instead of the item prices summed above.
                if (BusinessInfo.BusinessName.ToUpper().Contains("A 1 DRY CLEANERS") && custInvNo <= 257176)
                {
                    lblTotalAmount.Content = subAmount.ToString("0.00", CultureInfo.InvariantCulture) + " / " + subAmount.ToString("0.00", CultureInfo.InvariantCulture);
                    price1 = subAmount;
                }
                else
                {
                    lblTotalAmount.Content = price1.ToString("0.00", CultureInfo.InvariantCulture) + " / " + price.ToString("0.00", CultureInfo.InvariantCulture);
                }

                lblPcs.Text = pcs1.ToString();

                lblAmount.Text = price1.ToString("0.00", CultureInfo.InvariantCulture);
                // copyAmountToChargeField runs before Page_AmountDue is updated below. If it reads
                // Page_AmountDue, it sees the value from the previous selection.
                copyAmountToChargeField();

                Page_AmountDue = price1;
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - setTotalPcsTotalAmount() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - setTotalPcsTotalAmount() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Variant of the selection handler that refuses to refresh when any selected invoice has
        /// status code 1 or 2. It shows all of their InvoiceNoStatus texts in one dialog and
        /// returns, leaving the rack label and details as they were while the rows stay selected.
        /// </summary>
        private void grdInventory_SelectionChanged_NEW(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdInventory.SelectedItems.Count > 0)
                {
                    string selInvNoSta = "";
                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice gridItem = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        if (gridItem.InvoiceStatusCode == 1 || gridItem.InvoiceStatusCode == 2)
                        {
                            selInvNoSta = selInvNoSta + " " + gridItem.InvoiceNoStatus;
                        }
                    }
                    if (selInvNoSta != "")
                    {
                        selInvNoSta = selInvNoSta.TrimStart();
                        new dlgOK() { StrInformation = "Please Finish these invoices : " + selInvNoSta }.ShowDialog();
                        return;
                    }
                }
                showRackNos();
                showDetails();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// For each selected invoice, a Storage notice is shown when needed, but processing
        /// continues. The invoice's loaded slip items are then checked in SerialNo order. The first
        /// item whose description contains "PRICE LATER" with a FinalPrice of 0 shows a notice and
        /// returns before the rack label and details are refreshed. This check depends on slipItems
        /// having been loaded by getInvoiceDetailsFromDB.
        /// </summary>
        private void grdInventory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdInventory.SelectedItems.Count > 0)
                {
                    for (int a = 0; a < grdInventory.SelectedItems.Count; a++)
                    {
                        GridPickupInvoice selItem = (GridPickupInvoice)grdInventory.SelectedItems[a];
                        if (selItem.IsStorage)
                        {
                            new dlgOK() { StrInformation = "Storage!" }.ShowDialog();
                        }

                        string invoiceGuid = (selItem).InvoiceGuid.ToString();

                        // Items are matched by the invoice Guid's string form. An invoice with no
                        // loaded items passes the check.
                        IEnumerable<SlipItem> item = slipItems.OrderBy(item1 => item1.SerialNo).Where(item1 => item1.InvoiceID.ToString() == invoiceGuid);

                        if (item.Count() > 0)
                        {
                            foreach (SlipItem x in item)
                            {
                                if ((x.ItemDescription.ToUpper().Contains("PRICE LATER")) && (x.FinalPrice == 0))
                                {
                                    new dlgOK() { StrInformation = "Please Finish this invoice : " + x.InvoiceNo }.ShowDialog();
                                    return;
                                }
                            }
                        }
                    }
                }
                showRackNos();
                showDetails();
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Shows the distinct rack numbers of the selected invoices, with "STORAGE" added for
        /// storage invoices, wrapped into lines. Line breaks inside rack strings become '/' and
        /// duplicates are removed. For example, racks A12, B34, C56, D78 reach running lengths 3,
        /// 6, 9, then 12. The fourth exceeds 10, so it starts a new line and the count resets to 0,
        /// giving "A12/B34/C56\nD78". With no selection, the label stays empty.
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
                        GridPickupInvoice gridItem2 = (GridPickupInvoice)grdInventory.SelectedItems[i];
                        lblRackNos.Content = lblRackNos.Content?.ToString() + "/" + gridItem2.RackNo;
                        if (gridItem2.IsStorage)
                        {
                            lblRackNos.Content = lblRackNos.Content?.ToString() + "/" + "STORAGE";
                        }
                    }

                    // Remove(0, 1) drops the slash placed before the first rack. An empty RackNo
                    // yields an empty entry, which is later written as a doubled slash.
                    string[] lblStr = lblRackNos.Content.ToString().Replace('\n', '/').Remove(0, 1).Split(new char[] { '/' }).Distinct().ToArray();

                    string allItems = "";
                    int counter = 0;
                    for (int i = 0; i < lblStr.Count(); i++)
                    {
                        if (lblStr[i] != "\n")
                        {
                            counter = counter + lblStr[i].Length;
                            // The counter is reset to 0 rather than to the length of the wrapped
                            // entry, so the next line can hold slightly more than 10 characters.
                            if (counter > 10)
                            {
                                allItems = allItems + "\n" + lblStr[i];
                                counter = 0;
                            }
                            else
                            {
                                allItems = allItems + "/" + lblStr[i];
                            }
                        }
                    }
                    // Removes the leading separator, which is "/" or, when the first entry alone
                    // exceeds 10 characters, a line break. Replacing "//" then collapses the slash
                    // pair left by an empty rack entry.
                    allItems = allItems.Remove(0, 1);
                    allItems = allItems.Replace("//", "/");

                    lblRackNos.Content = allItems;
                }
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile(" Pickup - showRackNos() : " + ex.Message.ToString()); MessageBox.Show(" Pickup - showRackNos() : " + ex.Message.ToString()); }
        }
        
        #endregion
    }
}
