/*
 * Handles the pickup screen's buttons: it loads invoice items and their options into slipItems,
 * scrolls and selects invoices in grdInventory, prints a rack-number slip and records pickups and
 * payments in SQL Server. The no-pay path runs processDebit, which subtracts the pieces of the
 * items selected in grdDetails from the matching slipItems and writes new remaining-piece counts
 * to InvoiceItem and Invoice. It only touches items already in slipItems, so
 * getInvoiceDetailsFromDB must have filled that list first. The pay path goes from
 * btnPayOnly_Click to processPay, which picks an account charge, PayOnlyProcessSimple or
 * PaymentProcessSimple from the tender fields (decCash, decCreditcard, decCheck, decCredit,
 * decAccount) set elsewhere in the class. Both paths end in closePickupTogether when the screen is
 * hosted in "Pickup Together" mode, and otherwise ask dlgPickupReturn where to go next.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Data;
using System.Data.SqlClient;

using MainModule.Common;
using MainModule.Model;




namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for Pickup.xaml
    /// </summary>
    public partial class PickupNewVer2 : UserControl
    {

        /// <summary>
        /// Walks grdInventory by row index and reads the InvoiceItem rows of the invoice at the
        /// same index in gridPickupInvoices, so the grid and that list must hold the same invoices
        /// in the same order. Each row becomes a SlipItem carrying its active InvoiceItemDetails
        /// rows as options, and is appended to slipItems. The list is not cleared first, so a
        /// second call adds the same items again.
        /// </summary>
        private void getInvoiceDetailsFromDB()
        {
            try
            {
                // No Open call is needed here, because SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again afterwards.
                string strConn = DBConnectionInfo.dbConnectionString;
                SqlConnection conDataBase = new SqlConnection(strConn);

                if (grdInventory.Items.Count > 0)
                {
                    // The bound comes from the grid's item count, but the invoice Guid comes from
                    // gridPickupInvoices[i], so a shorter list throws on the index and the catch
                    // below ends the whole load.
                    for (int i = 0; i < grdInventory.Items.Count; i++)
                    {
                        //one invoice
                        SqlDataAdapter sda = new SqlDataAdapter("Select * From InvoiceItem where ( InvoiceID = @InvoiceID );", conDataBase);
                        sda.SelectCommand.CommandType = CommandType.Text;
                        // The invoice Guid is passed as text and compared against the InvoiceID
                        // column.
                        sda.SelectCommand.Parameters.AddWithValue("@InvoiceID", gridPickupInvoices[i].InvoiceGuid.ToString());
                        DataSet ds1 = new DataSet();
                        sda.Fill(ds1);

                        // An invoice with no item rows adds nothing and the loop moves on to the
                        // next invoice.
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < ds1.Tables[0].Rows.Count; j++)
                            {
                                SlipItem item = new SlipItem();

                                // new Guid throws on text that is not a Guid, and Convert.ToInt32,
                                // ToDecimal, ToBoolean and ToDateTime throw on a DBNull column,
                                // while Convert.ToString turns DBNull into an empty string. Any
                                // such throw stops the load in the catch, and items already added
                                // stay in slipItems.
                                item.ID = new Guid(ds1.Tables[0].Rows[j]["ID"].ToString());
                                item.InvoiceID = new Guid(ds1.Tables[0].Rows[j]["InvoiceID"].ToString());
                                item.InvoiceNo = Convert.ToString(ds1.Tables[0].Rows[j]["InvoiceNo"]);
                                item.ItemDescription = Convert.ToString(ds1.Tables[0].Rows[j]["ItemDescription"]);
                                item.ItemCode = Convert.ToString(ds1.Tables[0].Rows[j]["ItemCode"]);
                                item.Quantity = Convert.ToInt32(ds1.Tables[0].Rows[j]["Quantity"]);
                                item.Pieces = Convert.ToInt32(ds1.Tables[0].Rows[j]["Pieces"]);
                                item.Subtotal = Convert.ToDecimal(ds1.Tables[0].Rows[j]["Subtotal"]);
                                item.SubtotalButAL = Convert.ToDecimal(ds1.Tables[0].Rows[j]["SubtotalButAL"]);
                                item.SubtotalAL = Convert.ToDecimal(ds1.Tables[0].Rows[j]["SubtotalAL"]);
                                item.ALCode = Convert.ToInt32(ds1.Tables[0].Rows[j]["ALCode"]);
                                item.Discount = Convert.ToDecimal(ds1.Tables[0].Rows[j]["Discount"]);
                                item.FinalPrice = Convert.ToDecimal(ds1.Tables[0].Rows[j]["FinalPrice"]);
                                item.Tax = Convert.ToDecimal(ds1.Tables[0].Rows[j]["Tax"]);
                                item.SerialNo = Convert.ToInt16(ds1.Tables[0].Rows[j]["SerialNo"]);
                                item.Payment = Convert.ToDecimal(ds1.Tables[0].Rows[j]["Payment"]);
                                item.PickupEmpID = Convert.ToInt32(ds1.Tables[0].Rows[j]["PickupEmpID"]);
                                item.RemainPieces = Convert.ToInt32(ds1.Tables[0].Rows[j]["RemainPieces"]);
                                item.IsFuturePrice = Convert.ToBoolean(ds1.Tables[0].Rows[j]["IsFuturePrice"]);
                                item.IsPictureTaken = Convert.ToBoolean(ds1.Tables[0].Rows[j]["IsPictureTaken"]);
                                item.IsSplit = Convert.ToBoolean(ds1.Tables[0].Rows[j]["IsSplit"]);
                                item.WorkCode = Convert.ToInt32(ds1.Tables[0].Rows[j]["WorkCode"]);
                                // Updated starts false; processDebit sets it true for the items it
                                // takes pieces from, and only those items are written back.
                                item.Updated = false;
                                item.listSlipItemOptions = new List<SlipItemOption>();

                                // Only option rows whose Active flag is set are loaded, and each
                                // one is queried by the item's own ID.
                                SqlDataAdapter sda1 = new SqlDataAdapter("Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId ) and Active = 'True';", conDataBase);
                                sda1.SelectCommand.CommandType = CommandType.Text;
                                sda1.SelectCommand.Parameters.AddWithValue("@InvoiceItemId", item.ID.ToString());
                                DataSet ds12 = new DataSet();
                                sda1.Fill(ds12);
                                // An item without active options keeps the empty list created
                                // above.
                                for (int k = 0; k < ds12.Tables[0].Rows.Count; k++)
                                {
                                    SlipItemOption itemOption = new SlipItemOption();
                                    itemOption.InvoiceItemID = item.ID;
                                    itemOption.ItemSerialNo = Convert.ToInt32(ds12.Tables[0].Rows[k]["ItemSerialNo"]);
                                    itemOption.ItemOptionID = Convert.ToInt32(ds12.Tables[0].Rows[k]["ItemOptionID"]);
                                    itemOption.Description = Convert.ToString(ds12.Tables[0].Rows[k]["Description"]);
                                    itemOption.Quantity = Convert.ToInt32(ds12.Tables[0].Rows[k]["Quantity"]);
                                    itemOption.Comment = Convert.ToString(ds12.Tables[0].Rows[k]["Comment"]);
                                    itemOption.Subtotal = Convert.ToDecimal(ds12.Tables[0].Rows[k]["Subtotal"]);
                                    itemOption.IsStarch = Convert.ToBoolean(ds12.Tables[0].Rows[k]["IsStarch"]);
                                    itemOption.IsAlteration = Convert.ToBoolean(ds12.Tables[0].Rows[k]["IsAlteration"]);
                                    itemOption.CreateDate = Convert.ToDateTime(ds12.Tables[0].Rows[k]["CreateDate"]);
                                    itemOption.CreateEmpID = Convert.ToInt32(ds12.Tables[0].Rows[k]["CreateEmpID"]);
                                    itemOption.isFuturePrice = Convert.ToBoolean(ds12.Tables[0].Rows[k]["IsFuturePrice"]);
                                    itemOption.Pieces = Convert.ToInt32(ds12.Tables[0].Rows[k]["Pieces"]);


                                    item.listSlipItemOptions.Add(itemOption);
                                }
                                // The item is added only after its options are attached, so every
                                // item in slipItems carries its full option list.
                                slipItems.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                // Failures are logged and shown, not rethrown, so the caller carries on with
                // whatever slipItems holds.
                GlobalModules.writeMessageToFile("PickUp - getInvoiceDetailsFromDB() : " + _e.Message.ToString());
                MessageBox.Show("PickUp - getInvoiceDetailsFromDB() : " + _e.Message.ToString());
            }
        }

        /// <summary>
        /// Reads the newest active CCToken row for customerID and copies its CustomerKey, Token1,
        /// Token2 and Exp columns into customerProfileId, customerPaymentProfileId,
        /// customerShippingProfileID and cardExpDate. It returns the trimmed payment-profile value,
        /// or an empty string when no row matches, in which case the four fields keep whatever they
        /// held before.
        /// </summary>
        private string getTokenNo()
        {
            string tokenNo = "";
            string strConn = DBConnectionInfo.dbConnectionString;
            SqlConnection conDataBase = new SqlConnection(strConn);

            // Ordering by CreatedDate descending makes row 0 the most recent active token for the
            // customer.
            string strSQLitem = "Select * From CCToken where " + " ( CustomerID = @CustomerID ) and ( Active = 'True' ) order by CreatedDate Desc;";

            SqlDataAdapter sda = new SqlDataAdapter(strSQLitem, conDataBase);
            sda.SelectCommand.CommandType = CommandType.Text;
            sda.SelectCommand.Parameters.AddWithValue("@CustomerID", customerID);

            DataSet ds1 = new DataSet();
            sda.Fill(ds1);
            if (ds1.Tables[0].Rows.Count > 0)
            {
                customerProfileId = Convert.ToString(ds1.Tables[0].Rows[0]["CustomerKey"]);
                customerPaymentProfileId = Convert.ToString(ds1.Tables[0].Rows[0]["Token1"]);
                customerShippingProfileID = Convert.ToString(ds1.Tables[0].Rows[0]["Token2"]);
                cardExpDate = Convert.ToString(ds1.Tables[0].Rows[0]["Exp"]);
                tokenNo = customerPaymentProfileId;
            }
            conDataBase.Close();
            // Trim removes any padding stored in the Token1 column before the value is handed
            // back.
            return tokenNo.Trim();
        }

        /// <summary>
        /// Looks up the ScrollViewer inside grdInventory on first use and keeps it in _scrollViewer
        /// for later clicks of either arrow button. If the grid has no ScrollViewer yet, the click
        /// does nothing and the lookup is tried again next time.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                if (_scrollViewer == null)
                    return;
                // PageUp moves the list back by one visible page of rows.
                _scrollViewer.PageUp();
            }
            catch (Exception _e)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - btnUp_Click() : " + _e.Message.ToString());
                MessageBox.Show(_e.Message.ToString());
            }
        }

        /// <summary>
        /// Uses the same cached ScrollViewer as btnUp_Click and moves the list forward by one
        /// visible page.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
                if (_scrollViewer == null)
                    return;
                _scrollViewer.PageDown();
            }
            catch (Exception _e)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - btnUp_Click() : " + _e.Message.ToString());
                MessageBox.Show(_e.Message.ToString());
            }
        }

        /// <summary>
        /// Ready means the invoice has a rack number: any RackNo other than an empty string counts,
        /// a null one included. gridPickupInvoices[i] is matched with grdInventory.Items[i] by
        /// position, so the selection is only right while both keep the same order.
        /// </summary>
        private void btnSelectReady_Click(object sender, RoutedEventArgs e)
        {
            //Select all ready to pickup invoices
            try
            {
                // Clearing first leaves only the ready invoices selected, not the ready ones added
                // to an earlier selection.
                grdInventory.UnselectAll();

                for (int i = 0; i < gridPickupInvoices.Count; i++)
                {
                    if (gridPickupInvoices[i].RackNo != "")
                    {
                        object item = grdInventory.Items[i];
                        grdInventory.SelectedItems.Add(item);
                    }
                }
            }
            catch (Exception _e)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - btnSelectReady_Click() : " + _e.Message.ToString());
                MessageBox.Show(_e.Message.ToString());
            }
        }

        private void brnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            //Select all invoices
            try
            {
                grdInventory.SelectAll();
            }
            catch (Exception _e)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - brnSelectAll_Click() : " + _e.Message.ToString());
                MessageBox.Show(_e.Message.ToString());
            }
        }

        /// <summary>
        /// The amount due is recalculated right after clearing, so the total on screen drops to
        /// match an empty selection.
        /// </summary>
        private void btnSelectNone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdInventory.UnselectAll();
                reCalculateAmountDue();
            }
            catch (Exception _e)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - btnSelectNone_Click() : " + _e.Message.ToString());
                MessageBox.Show(_e.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the History screen for this customer, passing the name shown in lblName and the
        /// stored phone, address and credit. A null label content throws here, and the catch shows
        /// the full exception text.
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                History history = new History(CustomerID);
                history.CustomerName = lblName.Content.ToString();
                history.CustomerPhoneNo = customerPhoneNo;
                history.CustomerAddress = customerAddress;
                history.CustomerCredit = customerCredit;
                GlobalModules.JumpToWindow(this, history);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }


        private void btnPrintPickupList_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Prints one slip on the invoice printer listing each selected invoice with its rack
        /// numbers and its piece counts. Invoices are ordered by rack text, and invoices without a
        /// rack number are left off the slip.
        /// </summary>
        private void btnPrintRackNos_Click(object sender, RoutedEventArgs e)
        {
            //Print rack numbers
            try
            {
                List<RackNoList> rackNoLists = new List<RackNoList>();

                string strPrinterName;
                string strData;
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    RackNoList itemRackNoList = new RackNoList();
                    MainModule.Model.GridPickupInvoice item = (MainModule.Model.GridPickupInvoice)grdInventory.SelectedItems[i];
                    // InvoiceNoStatus holds the invoice number on its first line and the status
                    // after it, so element 0 is the number alone. A value without a newline is
                    // used whole.
                    string[] strInvoiceNoStatus = item.InvoiceNoStatus.Split('\n');


                    itemRackNoList.InvoiceNo = strInvoiceNoStatus[0];
                    itemRackNoList.RackNos = item.RackNo;
                    // The counts are shown in brackets, for example DCPCS 3 and ShirtPCS 5 give
                    // "(D:3,S:5)".
                    itemRackNoList.DCShirtCounts = "(D:" + item.DCPCS + ",S:" + item.ShirtPCS + ")";
                    rackNoLists.Add(itemRackNoList);
                    // The list is re-sorted after each add, so it ends ordered by RackNos as text:
                    // "10" sorts before "9" because the comparison goes character by character.
                    rackNoLists = rackNoLists.OrderBy(r => r.RackNos).ToList();
                }

                // The rack slip goes to the same printer as invoices.
                strPrinterName = SettingInfo.InvoicePrinterName;

                //Print
                strData = "";

                // The title is centered and in large characters; the codes stay in force until
                // later codes change them.
                strData = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Rack Numbers\n";

                strData += "\n\n";
                
                // The customer name is printed once under the title, in double height.
                strData += RawPrinterHelper.escDoubleHeight + CustomerName;
                strData += "\n";
                // The column heading switches back to left alignment, and the line after it clears
                // the formatting and turns large characters back on for the entries.
                strData += RawPrinterHelper.escLeft + "  Inv No         Rack No  \n";
                strData += RawPrinterHelper.escClear + RawPrinterHelper.escBigCharOn;

                string strRackNoOneline = "";
                foreach (RackNoList item in rackNoLists)
                {
                    // An invoice with an empty RackNos string is skipped completely, so neither
                    // its number nor its counts appear.
                    if (item.RackNos != "")
                    {
                        strData += RawPrinterHelper.escBigCharOn + item.InvoiceNo + " : ";
                        // One invoice can sit on several racks, stored one per line in RackNos.
                        string[] strRackNos = item.RackNos.Split('\n');

                        
                        // A single rack prints on the invoice line, for example "1234 : R5". The
                        // counts go on the next, indented line in smaller double-height type.
                        if (strRackNos.Length == 1)
                        {
                            strData += strRackNos[0] + "\n        " + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escDoubleHeight + item.DCShirtCounts + "\n";
                        }
                        else if (strRackNos.Length > 1)
                        {
                            // With several racks, the first prints on the invoice line and each
                            // later one on its own indented line followed by the counts. For
                            // example, "R1\nR2\nR3" prints R1 beside the number, then R2 and R3
                            // each with the counts. An empty last part therefore gives an indented
                            // line holding only the counts.
                            if (strRackNos[1].Length > 0)
                            {
                                strData += strRackNos[0] + "\n";
                                for (int j = 1; j < strRackNos.Length; j++)
                                {
                                    strRackNoOneline = "        " + strRackNos[j] + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escDoubleHeight + item.DCShirtCounts + "\n";
                                    strData += strRackNoOneline;
                                }
                            } else
                            {
                                // When the text after the first newline is empty, as in "R1\n",
                                // only R1 is printed and no counts line follows.
                                strData += strRackNos[0] + "\n";
                            }
                            
                            
                        }
                    }
                }

                



                strData += "\n";
                // The paper is fed and cut after the list, and the trailing newlines come after
                // the cut code.
                strData += RawPrinterHelper.escCutPaperAfterFeed;
                strData += "\n\n";

                // The whole string, control codes included, is sent to the printer in one call.
                RawPrinterHelper.PrintString(strPrinterName, strData);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - btnPrintRackNos_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Picks up the selected invoices without taking any money: processDebit records the pieces
        /// taken. Then the screen either returns to its opener in "Pickup Together" mode or asks
        /// where to go next.
        /// </summary>
        private void btnPickupWithoutPay_Click(object sender, RoutedEventArgs e)
        {
            //Pickup without pay
            try
            {
                processDebit();

                // Nothing is paid, so nothing is collected for the drop-off.
                if (closePickupTogether(0, (int)PaymentTypes.No_Payment))
                    return;

                dlgPickupReturn dlgPickupReturn = new dlgPickupReturn();
                dlgPickupReturn.ShowDialog();
                if (dlgPickupReturn.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Choice 0 goes to the login screen when SettingInfo.checkPassword is set, and
                    // otherwise straight to DropMain for this customer. Choice 1 logs the customer
                    // and opens a new drop-off; any other choice or result leaves this screen in
                    // place.
                    if (dlgPickupReturn.ButtonChoice == 0)
                    {

                        if (SettingInfo.checkPassword)
                        {
                            Login a1 = new Login(1);
                            GlobalModules.JumpToWindow(this, a1);
                        }
                        else
                        {
                            DropMain window1 = new DropMain(customerID, 1);
                            GlobalModules.JumpToWindow(this, window1);
                        }

                    }
                    else if (dlgPickupReturn.ButtonChoice == 1)
                    {
                        GlobalModules.writeHistoryToFile(2, customerPhoneNo + " : " + customerName);
                        DropOffNew dropOffNew = new DropOffNew(customerID);
                        GlobalModules.JumpToWindow(this, dropOffNew);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

       
        /// <summary>
        /// Rebuilds invoicePayments from the items selected in grdDetails, one record per invoice
        /// number, and subtracts each item's picked pieces from its SlipItem. It then writes the
        /// new counts to InvoiceItem and Invoice with PaymentType left at No_Payment. It stops
        /// before any write when a selected invoice in grdInventory has a status code above zero.
        /// </summary>
        private void processDebit()
        {
            try
            {
                // Clearing first stops records from an earlier run being counted again.
                invoicePayments.Clear();

                int paymentPieces = 0;
                // isSplit is a single flag for the whole run: once any item is partly picked up,
                // every updated item is written with IsSplit true.
                bool isSplit = false;
                string strInvoicenNos = "";

                //Check status before process
                if (grdInventory.SelectedItems.Count > 0)
                {
                    string strOldStatusMessage = "";

                    for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                    {
                        MainModule.Model.GridPickupInvoice invoice = (MainModule.Model.GridPickupInvoice)grdInventory.SelectedItems[i];
                        // A status code above zero puts the invoice's number and status into the
                        // alert text, and the loop collects every such invoice before the alert is
                        // shown.
                        if (invoice.InvoiceStatusCode > 0)
                        {
                            //old invoice
                            strOldStatusMessage = strOldStatusMessage + " " + invoice.InvoiceNoStatus;
                        }
                    }

                    // The alert lists all such invoices, and the return leaves the database and
                    // slipItems unchanged.
                    if (strOldStatusMessage != "")
                    {
                        strOldStatusMessage = strOldStatusMessage.TrimStart();
                        dlgOK alert = new dlgOK();
                        alert.StrInformation = "Please Finish these invoices : " + strOldStatusMessage;
                        alert.ShowDialog();
                        return;
                    }
                }

                //build itemPaymentRecords
                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    // The first selected item of an invoice creates that invoice's record with the
                    // balance and remaining pieces shown on the item; later items of the same
                    // invoice add to the same record.
                    InvoicePayment invoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);

                    if (invoicePayment == null)
                    {
                        invoicePayment = new InvoicePayment();
                        invoicePayment.InvoiceNo = item.InvoiceNo;
                        invoicePayment.Payment = 0;
                        invoicePayment.Credit = 0;
                        invoicePayment.ThisTimePieces = 0;
                        invoicePayment.PaymentType = (Int16)PaymentTypes.No_Payment;
                        invoicePayment.ID = item.InvoiceID;
                        invoicePayment.Balance = item.InvoiceBalance;
                        invoicePayment.RemainPieces = item.InvoiceRemainPieces;

                        strInvoicenNos = strInvoicenNos + " " + item.InvoiceNo.ToString();

                        invoicePayments.Add(invoicePayment);
                        invoicePayment = invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    }


                    // The text after the first newline of Pieces is read as "picked/total". For
                    // example "2/3" gives 2 pieces now and marks a split because 2 differs from 3.
                    // Text without a newline or a slash throws here, and the catch ends the run
                    // before anything is written.
                    string[] piecesInfo = item.Pieces.Split('\n')[1].Split('/');
                    paymentPieces = Convert.ToInt16(piecesInfo[0].Trim());
                    if (piecesInfo[0].Trim() != piecesInfo[1].Trim())
                    {
                        isSplit = true;
                        invoicePayment.Split = true;
                    }


                    // Items are matched to slipItems by ID. An item missing from slipItems still
                    // creates its invoice record but adds no pieces to it.
                    SlipItem slipItem = slipItems.Find(x => x.ID == item.ItemID);

                    if (slipItem != null)
                    {
                        // ThisTimePieces adds up across the invoice's items, so items of 2 and 1
                        // pieces give 3 for that invoice.
                        invoicePayment.ThisTimePieces = invoicePayment.ThisTimePieces + paymentPieces;
                        slipItem.Updated = true;
                        slipItem.RemainPieces = slipItem.RemainPieces - paymentPieces;
                    }


                } //update slipitems finished

                // The query is deferred: it is run again by Count and by the foreach, and both see
                // the Updated flags set above, in SerialNo order.
                var slipItemsSelected = from item in slipItems.OrderBy(item => item.SerialNo)
                                        where item.Updated == true
                                        select item;

                // record the payments in database
                if (slipItemsSelected.Count() > 0)
                {
                    // One opened connection serves all the updates below, and nothing is written
                    // unless at least one item was updated.
                    string strConn = DBConnectionInfo.dbConnectionString;
                    SqlConnection conDataBase = new SqlConnection(strConn);

                    conDataBase.Open();

                    // A single command is reused for every item, with only its parameter values
                    // changed each time.
                    SqlCommand cmdItem = conDataBase.CreateCommand();

                    //update slipitems in database
                    cmdItem.CommandText = "update InvoiceItem SET Payment = @Payment, PickupDate =@PickupDate, PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";
                    cmdItem.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmdItem.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                    cmdItem.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                    cmdItem.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                    cmdItem.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    cmdItem.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                    foreach (SlipItem item in slipItemsSelected)
                    {
                        cmdItem.Parameters["@ID"].Value = item.ID;
                        cmdItem.Parameters["@IsSplit"].Value = isSplit;
                        // The item's Payment column is set to 0 on this path, and its pickup date
                        // and employee are stamped.
                        cmdItem.Parameters["@Payment"].Value = 0;
                        cmdItem.Parameters["@PickupDate"].Value = DateTime.Now;
                        cmdItem.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                        // RemainPieces is the value after this run's subtraction; for example 3
                        // remaining and 2 picked writes 1.
                        cmdItem.Parameters["@RemainPieces"].Value = item.RemainPieces;


                        cmdItem.ExecuteNonQuery();
                    }

                    //update invoices in database
                    if (invoicePayments.Count > 0)
                    {

                        foreach (InvoicePayment invoice in invoicePayments)
                        {
                            // A difference means a partial pickup, which also records SplitPieces
                            // and SplitDate. For example, 5 remaining and 3 picked writes
                            // RemainPieces 2 and SplitPieces 3. Equal counts take the other branch
                            // and write RemainPieces 0.
                            if (invoice.RemainPieces != invoice.ThisTimePieces)
                            {
                                SqlCommand cmdPayment = conDataBase.CreateCommand();

                                cmdPayment.CommandText = "update Invoice SET PaymentType=@PaymentType,  RemainPieces=@RemainPieces,   PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces, SplitDate=@SplitDate WHERE ID = @ID;";
                                cmdPayment.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmdPayment.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                                cmdPayment.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmdPayment.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmdPayment.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                                cmdPayment.Parameters.Add("@SplitDate", System.Data.SqlDbType.DateTime);
                                cmdPayment.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                                // PaymentType is the No_Payment value given when the record was
                                // created.
                                cmdPayment.Parameters["@PaymentType"].Value = invoice.PaymentType;
                                cmdPayment.Parameters["@RemainPieces"].Value = invoice.RemainPieces - invoice.ThisTimePieces;
                                cmdPayment.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdPayment.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                cmdPayment.Parameters["@SplitPieces"].Value = invoice.ThisTimePieces;
                                cmdPayment.Parameters["@SplitDate"].Value = DateTime.Now;
                                cmdPayment.Parameters["@ID"].Value = invoice.ID;


                                cmdPayment.ExecuteNonQuery();
                            }
                            else
                            {
                                SqlCommand cmdPayment = conDataBase.CreateCommand();
                                cmdPayment.CommandText = "update Invoice SET PaymentType=@PaymentType, RemainPieces=@RemainPieces,  PickupDate=@PickupDate, PickupEmpID=@PickupEmpID WHERE ID = @ID;";
                                cmdPayment.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                                cmdPayment.Parameters.Add("@PickupDate", System.Data.SqlDbType.DateTime);
                                cmdPayment.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                                cmdPayment.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                                cmdPayment.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                                cmdPayment.Parameters["@PaymentType"].Value = invoice.PaymentType;
                                cmdPayment.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdPayment.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                cmdPayment.Parameters["@RemainPieces"].Value = invoice.RemainPieces - invoice.ThisTimePieces;
                                cmdPayment.Parameters["@ID"].Value = invoice.ID;

                                cmdPayment.ExecuteNonQuery();
                            }
                        }
                    }

                    // These updates are not wrapped in a transaction, so a failure partway leaves
                    // the rows already updated in place, and the catch only logs and shows the
                    // message.
                    conDataBase.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - processDebit() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - processDebit() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Allows a zero tender only when nothing is due. An invoice must be selected before
        /// payment goes ahead. The Pay button comes here too: it also picks the invoices up.
        /// </summary>
        private void btnPayOnly_Click(object sender, RoutedEventArgs e)
        {
            if (decAmountDue > 0 && decTendered == 0)
            {
                dlgOK dlgOK = new dlgOK();
                dlgOK.StrInformation = "Please enter an amount";
                dlgOK.ShowDialog();
                return;
            }

            if (grdInventory.SelectedItems.Count == 0)
            {
                dlgOK dlgOK = new dlgOK();
                dlgOK.StrInformation = "Please select an invoice";
                dlgOK.ShowDialog();
                return;
            }

            // The sender is compared by reference with btnPay, so any other sender runs as "Pay
            // Only".
            processPay(sender == btnPay ? "Pay" : "Pay Only");

        }

        /// <summary>
        /// Records the payment of the selected invoices with the tenders on screen ("Pay Only"
        /// leaves the pieces on hand, "Pay" picks them up and stamps the customer's visit). An
        /// account tender instead charges the invoices to the customer's account and picks them
        /// up: the second character of strCustomerInfo, 1 or 2, picks the individual or the group
        /// account. Then writes the credit used and asks where to go next as after a pickup.
        /// </summary>
        private void processPay(string parWhatButton)
        {
            try
            {
                // An account amount takes priority over the button pressed. Substring throws when
                // strCustomerInfo is shorter than two characters, and Convert.ToInt32 throws on a
                // non-digit; either way the catch shows the error and nothing after this step
                // runs.
                if (decAccount > 0)
                {
                    processChargeAccount(Convert.ToInt32(strCustomerInfo.Substring(1, 1)));
                }
                else if (parWhatButton == "Pay Only")
                {
                    PayOnlyProcessSimple(decAmountDue, decTendered, getPayType(), decCash, decCreditcard, decCheck, decCredit, Page_CheckNo, decZeroPay, decDiscount);
                }
                else if (parWhatButton == "Pay")
                {
                    PaymentProcessSimple(parWhatButton, decAmountDue, decTendered, getPayType(), decCash, decCreditcard, decCheck, decCredit, Page_CheckNo, decZeroPay, decDiscount);
                }

                // The visit is stamped whenever the Pay button was used, including after an
                // account charge.
                if (parWhatButton == "Pay")
                {
                    updateCustomerInfo();
                }

                // The customer's credit is written only when some credit was applied to this
                // payment.
                if (decCredit > 0)
                {
                    updateCredit();
                }

                // The drop-off part collected here is recorded by the calling screen.
                if (closePickupTogether(decDropoffPay, getPayType()))
                    return;

                // The same next-screen choice as a pickup without pay: 0 goes to login or
                // DropMain, 1 starts a new drop-off for the customer.
                dlgPickupReturn dlgPickupReturn = new dlgPickupReturn();
                dlgPickupReturn.ShowDialog();
                if (dlgPickupReturn.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (dlgPickupReturn.ButtonChoice == 0)
                    {
                        if (SettingInfo.checkPassword)
                        {
                            Login a1 = new Login(1);
                            GlobalModules.JumpToWindow(this, a1);
                        }
                        else
                        {
                            DropMain window1 = new DropMain(customerID, 1);
                            GlobalModules.JumpToWindow(this, window1);
                        }
                    }
                    else if (dlgPickupReturn.ButtonChoice == 1)
                    {
                        GlobalModules.writeHistoryToFile(2, customerPhoneNo + " : " + customerName);
                        DropOffNew dropOffNew = new DropOffNew(customerID);
                        GlobalModules.JumpToWindow(this, dropOffNew);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - processPay() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - processPay() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// In the "Pickup Together" mode this screen is the content of a window opened by the
        /// drop-off or prepay screen. The pickup then ends by handing back the drop-off amount
        /// collected here and its pay type and closing that window with a true result. Returns
        /// false in any other mode.
        /// </summary>
        private bool closePickupTogether(decimal parAmount, int parPayType)
        {
            if (MsgFromPrepay != "Pickup Together")
                return false;

            // The amount and pay type are left on the control as its result values.
            AmountFromPickup = parAmount;
            PayTypePickup = parPayType;
            // Both the control's own DialogResult and the host window's are set; setting it on a
            // window opened with ShowDialog closes that window.
            DialogResult = true;
            Window.GetWindow(this).DialogResult = true;
            return true;
        }

        /// <summary>
        /// Maps the tender amounts to one PaymentTypes value. Cash, card and check together give
        /// Multi_Payment, two of them give the matching pair and one gives its single type. For
        /// example cash 20, card 10 and check 0 give Cash_CreditCard, and all three at zero give 0.
        /// An account amount overrides the result, and decCredit plays no part.
        /// </summary>
        private int getPayType()
        {
            int payType = 0;
            if (decCash > 0)
            {
                if (decCreditcard > 0)
                {
                    if (decCheck > 0)
                    {
                        payType = (int)PaymentTypes.Multi_Payment;
                    }
                    else
                    {
                        payType = (int)PaymentTypes.Cash_CreditCard;
                    }
                }
                else if (decCreditcard == 0)
                {
                    if (decCheck > 0)
                    {
                        payType = (int)PaymentTypes.Cash_Check;
                    }
                    else
                    {
                        payType = (int)PaymentTypes.Cash;
                    }
                }
            }
            else if (decCreditcard > 0)
            {
                if (decCheck > 0)
                {
                    payType = (int)PaymentTypes.CreditCard_Check;
                }
                else
                {
                    payType = (int)PaymentTypes.CreditCard;
                }
            }
            else if (decCheck > 0)
            {
                payType = (int)PaymentTypes.Check;
            }

            // The && skips the Substring call when there is no account amount. A second character
            // other than "1" or "2" keeps the tender-based type.
            if (decAccount > 0 && strCustomerInfo.Substring(1, 1) == "1")
            {
                // Sales on store account
                payType = (int)PaymentTypes.Store_Account;
            }

            if (decAccount > 0 && strCustomerInfo.Substring(1, 1) == "2")
            {
                //sales on invoice account
                payType = (int)PaymentTypes.Invoice_Account;
            }



            return payType;
        }


        /// <summary>
        /// For each selected invoice, adds the tender to the deposit columns, sets Balance to 0 and
        /// writes Amount as the balance less any discount. It records an income row unless an
        /// integrated card payment handles it, then adds each selected grdDetails item's price to
        /// that item's Payment. The discount and the credit are used up by the invoices in
        /// selection order.
        /// </summary>
        private void PayOnlyProcessSimple(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit, string parCheckNo, decimal parZeroPay, Decimal parDiscount = 0)
        {
            try
            {
                invoicePayments.Clear();
                // tmpDiscount holds the part of the discount applied to the current invoice, so
                // the deposit amount can leave it out.
                decimal tmpDiscount = 0;

                // record the payments in database
                string strConn = DBConnectionInfo.dbConnectionString;
                SqlConnection conDataBase = new SqlConnection(strConn);

                conDataBase.Open();
                foreach (GridPickupInvoice item in grdInventory.SelectedItems)
                {
                    SqlCommand cmdPayment = conDataBase.CreateCommand();

                    // Deposit, Discount and StrCom4 are added to the stored values, while
                    // DepositType, Balance, Amount and ZeroPay replace them.
                    cmdPayment.CommandText = "update Invoice SET DepositType=@DepositType, DepositCash=DepositCash+@DepositCash, DepositCheck=DepositCheck+@DepositCheck, DepositCredit= DepositCredit+@DepositCredit, Balance=@Balance, Discount=Discount+@Discount, Amount = @Amount,  StrCom4=StrCom4+@StrCom4, ZeroPay=@ZeroPay   WHERE ID = @ID;";
                    cmdPayment.Parameters.Add("@DepositType", System.Data.SqlDbType.SmallInt);
                    cmdPayment.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@DepositCash", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@DepositCheck", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@DepositCredit", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                    cmdPayment.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                    cmdPayment.Parameters.Add("@StrCom4", System.Data.SqlDbType.VarChar, 20);
                    cmdPayment.Parameters.Add("@ZeroPay", System.Data.SqlDbType.Money);

                    cmdPayment.Parameters["@ID"].Value = item.InvoiceGuid;
                    cmdPayment.Parameters["@Credit"].Value = 0;

                    cmdPayment.Parameters["@DepositType"].Value = parPayType;
                    cmdPayment.Parameters["@DepositCash"].Value = 0;
                    cmdPayment.Parameters["@DepositCheck"].Value = 0;
                    cmdPayment.Parameters["@DepositCredit"].Value = 0;
                    cmdPayment.Parameters["@Balance"].Value = 0;
                    cmdPayment.Parameters["@ZeroPay"].Value = item.ZeroPay;

                    // The whole discount goes to the first invoice whose balance exceeds it. For
                    // example, a discount of 5 over balances 30 and 20 writes Amount 25 with
                    // Discount 5, then Amount 20 with Discount 0. A balance of 4 takes no discount
                    // and the 5 passes on to the next invoice.
                    if (item.Balance > parDiscount)
                    {
                        cmdPayment.Parameters["@Amount"].Value = item.Balance - parDiscount;
                        cmdPayment.Parameters["@Discount"].Value = parDiscount;
                        tmpDiscount = parDiscount;
                        parDiscount = 0;
                    }
                    else
                    {
                        cmdPayment.Parameters["@Amount"].Value = item.Balance;
                        cmdPayment.Parameters["@Discount"].Value = 0;
                        tmpDiscount = 0;
                    }

                    // The check number is appended to StrCom4 with a " C#" prefix, even when no
                    // check is used.
                    cmdPayment.Parameters["@StrCom4"].Value = " C#" + parCheckNo;

                    decimal decCreditTemp = 0;
                    // Credit is spread across invoices in order. For example, credit 25 over
                    // balances 20 and 30 covers all of the first (5 left) and 5 of the second.
                    if (parCredit > 0)
                    {
                        if (item.Balance > parCredit)
                        {
                            cmdPayment.Parameters["@Credit"].Value = parCredit;
                            decCreditTemp = parCredit;
                            parCredit = 0;
                        }
                        else
                        {
                            cmdPayment.Parameters["@Credit"].Value = item.Balance;
                            decCreditTemp = item.Balance;
                            parCredit -= item.Balance;
                        }
                    }
                    else
                    {
                        cmdPayment.Parameters["@Credit"].Value = 0;
                    }

                    decimal decPayCash = 0;
                    decimal decPayCard = 0;
                    decimal decPayCheck = 0;
                    // Only the three single-tender types put an amount in a deposit column: the
                    // balance less credit and discount. For example, balance 30, credit 5 and
                    // discount 5 deposit 20 in cash. Combined types and 0 leave all three deposits
                    // at 0.
                    switch (parPayType)
                    {
                        case (Int16)PaymentTypes.Cash:
                            cmdPayment.Parameters["@DepositCash"].Value = decPayCash = item.Balance - decCreditTemp - tmpDiscount;
                            break;
                        case (Int16)PaymentTypes.CreditCard:
                            cmdPayment.Parameters["@DepositCredit"].Value = decPayCard = item.Balance - decCreditTemp - tmpDiscount;
                            break;
                        case (Int16)PaymentTypes.Check:
                            cmdPayment.Parameters["@DepositCheck"].Value = decPayCheck = item.Balance - decCreditTemp - tmpDiscount;
                            break;
                        default:
                            break;
                    }


                    cmdPayment.ExecuteNonQuery();

                    // CardAuthCode is set to "1" and an income row is written for every tender
                    // except a card amount while SettingInfo.CCIntegration is "1".
                    if (!(parCard > 0 && SettingInfo.CCIntegration == "1"))
                    {
                        CardAuthCode = "1";
                        savePayToIncomTB(item.Balance - decCreditTemp - tmpDiscount, item.InvoiceNoStatus.Trim(), parPayType, decPayCash, decPayCard, decPayCheck, CardAuthCode, item.ZeroPay);
                    }


                }

                // Each selected detail item gets its full grid price added to Payment, apart from
                // the discount and credit worked out per invoice above.
                foreach (GridItem gridItem in grdDetails.SelectedItems)
                {
                    SqlCommand cmdItem = conDataBase.CreateCommand();

                    //update slipitems in database
                    cmdItem.CommandText = "update InvoiceItem SET Payment = Payment + @Payment WHERE ID = @ID;";
                    cmdItem.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmdItem.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);

                    cmdItem.Parameters["@ID"].Value = gridItem.ItemID;
                    cmdItem.Parameters["@Payment"].Value = gridItem.Price;
                    cmdItem.ExecuteNonQuery();
                }


                // No transaction wraps these updates, so on a failure the rows already written
                // stay, and the catch logs and shows the message.
                conDataBase.Close();


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - PaymentProcess() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - PaymentProcess() : " + ex.Message.ToString());
            }
        }


        void btnDiscountS_Click(object sender, RoutedEventArgs e)
        {

        }

        void btnCouponS_Click(object sender, RoutedEventArgs e)
        {

        }

        void btnPercentOff_Click(object sender, RoutedEventArgs e)
        {

        }

        void btnDollarOff_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
