/*
 * Spends a customer's store credit on the selected pickup rows and runs the rest of a pickup
 * payment: balancing the payment amounts, the card dialog, the payment call, the cash drawer,
 * change, the visit counter, the receipt and the next screen. adjustCredit uses up credit row by
 * row. It keeps the invoicePayments entries and every gridItems row of the same invoice in step.
 * It then saves the slipItems flagged Updated and the invoice totals, and logs the credit use
 * against the customer. The pay handler reads and adjusts the shared Page_* amounts, calls
 * PaymentProcess or processChargeAccount, and calls finalReturnOption last because that leaves the
 * screen. Database writes open their own SqlConnection on connectionString and run without a
 * transaction.
 */
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Takes credit for each selected detail row in turn, in selection order, until the credit
        /// runs out. Example: credit 30 with rows priced 20 and 15. Row one is paid in full
        /// (Payment 20, Upcharge -20, 10 left). Row two gets Payment 10 and Upcharge -10, and shows
        /// FinalPrice minus 10. Any later rows are left unchanged.
        /// </summary>
        private void adjustCredit()
        {
            try
            {
                // This is a working copy, so Page_Credit itself is not reduced here.
                decimal creditLeft = Page_Credit;
                decimal rowPrice;
                rowPrice = 0M;
                string invoiceNos = "";
                foreach (GridItem selectedItem in grdDetails.SelectedItems)
                {
                    // Entries are keyed by InvoiceNo, so several rows of one invoice share a
                    // single running Credit and Balance.
                    InvoicePayment invoicePayment = invoicePayments.Find((InvoicePayment x) => x.InvoiceNo == selectedItem.InvoiceNo);
                    if (invoicePayment == null)
                    {
                        // A new entry starts from the invoice values the row carries. It is added
                        // before the credit check below, so invoices whose rows get no credit
                        // still gain an entry.
                        invoicePayment = new InvoicePayment();
                        invoicePayment.InvoiceNo = selectedItem.InvoiceNo;
                        invoicePayment.Credit = selectedItem.InvoiceCredit;
                        invoicePayment.ID = selectedItem.InvoiceID;
                        invoicePayment.Balance = selectedItem.InvoiceBalance;
                        invoicePayment.DropDate = selectedItem.InvoiceDropDate;
                        invoicePayment.TotalPieces = selectedItem.InvoiceTotalPieces;
                        invoicePayments.Add(invoicePayment);
                        invoicePayment = invoicePayments.Find((InvoicePayment x) => x.InvoiceNo == selectedItem.InvoiceNo);
                    }
                    // Only the first line of the price text is parsed, using the current culture.
                    // Text that is not a number throws. The outer catch then reports it, and
                    // nothing is written, because all database writes come after this loop.
                    rowPrice = Convert.ToDecimal(selectedItem.Price.Split('\n')[0].Trim());
                    // Rows with no matching slip item, or rows reached after the credit is used
                    // up, are skipped.
                    SlipItem slipItem = slipItems.Find((SlipItem x) => x.ID == selectedItem.ItemID);
                    if (slipItem != null && creditLeft > decimal.Zero)
                    {
                        // The Updated flag is what selects this item for the InvoiceItem update
                        // below.
                        slipItem.Updated = true;
                        if (creditLeft >= rowPrice)
                        {
                            creditLeft -= rowPrice;
                            // The covered amount is stored twice: as a negative Upcharge and as a
                            // positive Payment.
                            slipItem.Upcharge = rowPrice * decimal.MinusOne;
                            slipItem.Payment = rowPrice;
                            selectedItem.Price = decimal.Zero.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            invoicePayment.Credit += rowPrice;
                            invoicePayment.Balance -= rowPrice;
                            (from x in gridItems
                                where x.InvoiceNo == invoicePayment.InvoiceNo
                                select x).ToList().ForEach(delegate (GridItem i)
                                {
                                    // Every grid row of this invoice, selected or not, gets the
                                    // new invoice totals.
                                    i.InvoiceBalance = invoicePayment.Balance;
                                    i.InvoiceCredit = invoicePayment.Credit;
                                });
                            rowPrice = 0M;
                        }
                        else
                        {
                            // Partial cover: all of the remaining credit goes to this row.
                            slipItem.Upcharge = creditLeft * decimal.MinusOne;
                            slipItem.Payment = creditLeft;
                            // The remaining price shown on screen comes from the slip item's
                            // FinalPrice, not from the parsed row text.
                            selectedItem.Price = (slipItem.FinalPrice - slipItem.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            invoicePayment.Credit += creditLeft;
                            invoicePayment.Balance -= creditLeft;
                            (from x in gridItems
                                where x.InvoiceNo == invoicePayment.InvoiceNo
                                select x).ToList().ForEach(delegate (GridItem i)
                                {
                                    i.InvoiceBalance = invoicePayment.Balance;
                                    i.InvoiceCredit = invoicePayment.Credit;
                                });
                            rowPrice = 0M;
                            // With credit at zero, the creditLeft > 0 test skips every later row.
                            creditLeft = 0M;
                        }
                    }
                }
                invoiceNos = "";
                // This query is deferred, so Count() and the foreach each evaluate it again. Items
                // are written in SerialNo order.
                var updatedItems = from item in slipItems
                    orderby item.SerialNo
                    where item.Updated
                    select item;
                // If no item was updated, the InvoiceItem and Invoice writes are skipped and
                // invoiceNos stays empty, but the credit log below still runs.
                if (updatedItems.Count() > 0)
                {
                    SqlConnection sqlConnection = new SqlConnection(connectionString);
                    sqlConnection.Open();
                    SqlCommand sqlCommand = sqlConnection.CreateCommand();
                    // One command is reused for all items. Only the parameter values change on
                    // each pass.
                    sqlCommand.CommandText = "update InvoiceItem SET  Upcharge=@Upcharge, Payment=@Payment WHERE ID = @ID;";
                    sqlCommand.Parameters.Add("@Upcharge", SqlDbType.Money);
                    sqlCommand.Parameters.Add("@Payment", SqlDbType.Money);
                    sqlCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    foreach (SlipItem item in updatedItems)
                    {
                        sqlCommand.Parameters["@Upcharge"].Value = item.Upcharge;
                        sqlCommand.Parameters["@ID"].Value = item.ID;
                        sqlCommand.Parameters["@Payment"].Value = item.Payment;
                        sqlCommand.ExecuteNonQuery();
                    }
                    if (invoicePayments.Count > 0)
                    {
                        // This walks every entry in invoicePayments, which this method adds to but
                        // never clears.
                        foreach (InvoicePayment invoicePayment2 in invoicePayments)
                        {
                            // Invoice numbers are joined with no separator between them.
                            invoiceNos += invoicePayment2.InvoiceNo;
                            SqlCommand sqlCommand2 = sqlConnection.CreateCommand();
                            sqlCommand2.CommandText = "update Invoice SET Credit=@Credit, Balance=@Balance WHERE ID = @ID;";
                            sqlCommand2.Parameters.Add("@Balance", SqlDbType.Money);
                            sqlCommand2.Parameters.Add("@Credit", SqlDbType.Money);
                            sqlCommand2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                            // The stored Balance is the running Balance minus the entry's Payment
                            // field. Entries created in this method never set Payment.
                            sqlCommand2.Parameters["@Balance"].Value = invoicePayment2.Balance - invoicePayment2.Payment;
                            sqlCommand2.Parameters["@Credit"].Value = invoicePayment2.Credit;
                            sqlCommand2.Parameters["@ID"].Value = invoicePayment2.ID;
                            sqlCommand2.ExecuteNonQuery();
                        }
                    }
                    sqlConnection.Close();
                }
                try
                {
                    // This keeps the text within the 40-character @StrCom1 parameter. A
                    // 45-character string is cut to its first 39 characters.
                    if (invoiceNos.Length > 40)
                    {
                        invoiceNos = invoiceNos.Substring(0, 39);
                    }
                    // The amount used is read from the displayed label with "$" stripped, not from
                    // creditLeft, so the log matches what the screen showed.
                    decimal creditUsed = Convert.ToDecimal(lblCredit.Text.Replace("$", ""));
                    SqlConnection sqlConnection2 = new SqlConnection(connectionString);
                    sqlConnection2.Open();
                    SqlCommand sqlCommand3 = sqlConnection2.CreateCommand();
                    sqlCommand3.CommandText = "insert into Credit ( CustomerID, Amount, Used, Balance, Reason, CreatedDate, EmpID, Type, StrCom1 )  values (@CustomerID, @Amount, @Used, @Balance, @Reason, @CreatedDate, @EmpID, @Type, @StrCom1 ) ";
                    sqlCommand3.Parameters.Add("@CustomerID", SqlDbType.Int);
                    sqlCommand3.Parameters.Add("@Amount", SqlDbType.Money);
                    sqlCommand3.Parameters.Add("@Used", SqlDbType.Money);
                    sqlCommand3.Parameters.Add("@Balance", SqlDbType.Money);
                    sqlCommand3.Parameters.Add("@Reason", SqlDbType.VarChar, 50);
                    sqlCommand3.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                    sqlCommand3.Parameters.Add("@EmpID", SqlDbType.Int);
                    sqlCommand3.Parameters.Add("@Type", SqlDbType.Int);
                    sqlCommand3.Parameters.Add("@StrCom1", SqlDbType.VarChar, 40);
                    sqlCommand3.Parameters["@CustomerID"].Value = CustomerID;
                    // Amount is the customer's credit before use, and Balance is that amount minus
                    // what was used. Example: Credit 50 and a label of $30.00 give Used 30 and
                    // Balance 20, and Customer.Credit is then set to 20.
                    sqlCommand3.Parameters["@Amount"].Value = Convert.ToDecimal(customer.Credit);
                    sqlCommand3.Parameters["@Used"].Value = creditUsed;
                    sqlCommand3.Parameters["@Balance"].Value = Convert.ToDecimal(customer.Credit) - creditUsed;
                    sqlCommand3.Parameters["@Reason"].Value = "Used in pickup";
                    sqlCommand3.Parameters["@CreatedDate"].Value = DateTime.Now;
                    sqlCommand3.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                    sqlCommand3.Parameters["@Type"].Value = 11;
                    sqlCommand3.Parameters["@StrCom1"].Value = invoiceNos;
                    sqlCommand3.ExecuteNonQuery();
                    // The command keeps its earlier parameters. The new statement only references
                    // @Credit and @CustID.
                    sqlCommand3.CommandText = "Update Customer set Credit=@Credit Where ID = @CustID ";
                    sqlCommand3.Parameters.Add("@Credit", SqlDbType.Money);
                    sqlCommand3.Parameters.Add("@CustID", SqlDbType.Int);
                    sqlCommand3.Parameters["@Credit"].Value = Convert.ToDecimal(customer.Credit) - creditUsed;
                    sqlCommand3.Parameters["@CustID"].Value = CustomerID;
                    sqlCommand3.ExecuteNonQuery();
                    sqlConnection2.Close();
                }
                catch (Exception ex)
                {
                    // A failure here is logged and shown, but InvoiceItem and Invoice updates that
                    // already ran stay in place.
                    GlobalModules.writeMessageToFile("updateCredit() : " + ex.Message.ToString());
                    System.Windows.MessageBox.Show("updateCredit() : " + ex.Message.ToString());
                }
            }
            catch (Exception ex2)
            {
                // The outer catch shows the full exception text, including the stack trace.
                System.Windows.MessageBox.Show(ex2.ToString());
            }
        }

        private void btnPay_Click_OLD(object sender, RoutedEventArgs e)
        {
            // Page_boWashFold is refreshed before anything is paid.
            checkWashNFold();
            if (grdInventory.SelectedItems.Count == 0)
            {
                return;
            }
            // A payment type is required only when an amount is due. A zero amount due can proceed
            // with no type chosen.
            if (btnCard.IsChecked == false && btnCash.IsChecked == false && btnCheck.IsChecked == false && btnCharge.IsChecked == false && Page_AmountDue > decimal.Zero)
            {
                new dlgOK
                {
                    StrInformation = "PLease select payment type first!"
                }.ShowDialog();
                return;
            }
            // A negative cash amount is folded into card, or else into check. Example: Cash -5 and
            // Card 40 become Card 35 and Cash 0. If neither card nor check is positive, the cash
            // stays negative.
            if (Page_Cash < decimal.Zero)
            {
                if (Page_Card > decimal.Zero)
                {
                    Page_Card += Page_Cash;
                    Page_Cash = 0M;
                }
                else if (Page_Check > decimal.Zero)
                {
                    Page_Check += Page_Cash;
                    Page_Cash = 0M;
                }
            }
            // A negative card amount is folded into cash, or else into check, the same way.
            if (Page_Card < decimal.Zero)
            {
                if (Page_Cash > decimal.Zero)
                {
                    Page_Cash += Page_Card;
                    Page_Card = 0M;
                }
                else if (Page_Check > decimal.Zero)
                {
                    Page_Check += Page_Card;
                    Page_Card = 0M;
                }
            }
            // The total is taken after the rebalancing above and includes the charge amount.
            decimal payment = Page_Cash + Page_Check + Page_Card + Page_Charge;
            // The card terminal path runs only when CCIntegration is "1" and there is a card
            // amount.
            if (Page_Card > decimal.Zero && SettingInfo.CCIntegration == "1")
            {
                if (!Options.edcLicense)
                {
                    new dlgOK
                    {
                        StrInformation = "EDC License is not registered."
                    }.ShowDialog();
                    return;
                }
                // For any other SP30CommType, no dialog is shown here and the payment continues.
                if (SettingInfo.SP30CommType == "1")
                {
                    // Total is the card label with its first character dropped. InvoiceNos comes
                    // from the selected inventory rows.
                    dlgPaymentSP30 obj = new dlgPaymentSP30
                    {
                        TokenNo = tokenNo,
                        CustomerProfileId = customerProfileId,
                        CustomerPaymentProfileId = customerPaymentProfileId,
                        CustomerShippingProfileID = customerShippingProfileID,
                        CardExpDate = cardExpDate,
                        Total = lblCard.Text.Substring(1),
                        PickupAmt = decimal.Zero,
                        PrepayOrPickup = 2,
                        CustomerName = customer.LastName + ", " + customer.FirstName,
                        CustomerID = customerID,
                        AccountInfo = "",
                        AddressZipcode = "",
                        InvoiceNos = getInvoiceNos()
                    };
                    obj.ShowDialog();
                    // Closing the dialog without OK stops the whole payment before anything is
                    // saved.
                    if (obj.DialogResult != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            try
            {
                // The label is expected to hold two counts separated by '/'. Without a '/',
                // array[1] throws and the catch below reports it, with no payment processed.
                string[] array = lblTotalPcs.Content.ToString().Split('/');
                // The second character of StrCustomerInfo picks charge-account mode 1 or 2. It
                // applies only when no cash, card or check was entered, and mode 2 also needs
                // groupAccountID above zero.
                if (StrCustomerInfo.Substring(1, 1) == "1" && Page_Cash + Page_Card + Page_Check == decimal.Zero)
                {
                    processChargeAccount(1);
                }
                else if (StrCustomerInfo.Substring(1, 1) == "2" && groupAccountID > 0 && Page_Cash + Page_Card + Page_Check == decimal.Zero)
                {
                    processChargeAccount(2);
                }
                else if (array[0].Trim() == array[1].Trim())
                {
                    if (Page_Cash + Page_Card + Page_Check >= Page_AmountDue - Page_Discount)
                    {
                        PaymentProcess(Page_AmountDue, payment, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                    else if (Page_Cash + Page_Card + Page_Check < Page_AmountDue)
                    {
                        PaymentProcess(Page_AmountDue, payment, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                    }
                }
                else if (Page_Cash + Page_Card + Page_Check >= Page_AmountDue)
                {
                    PaymentProcess(Page_AmountDue, payment, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                }
                else if (Page_Cash + Page_Card + Page_Check < Page_AmountDue)
                {
                    PaymentProcess(Page_AmountDue, payment, getPayType(), Page_Cash, Page_Card, Page_Check, Page_Credit);
                }
                // A picture is taken only when the option is 1 and a camera is found.
                if (Options.WebCamera == 1 && cameraExist())
                {
                    takeDropPicture();
                }
                // The drawer opens only for a positive amount due. It goes to the employee's
                // drawer printer when both employee settings are on, and to PrinterName otherwise.
                if (Page_AmountDue > decimal.Zero)
                {
                    string drawerCommand = "";
                    drawerCommand += RawPrinterHelper.escDrawer;
                    if (Options.REmployeeCashdrawer == 1 && SettingInfo.checkPassword)
                    {
                        RawPrinterHelper.SendStringToPrinter(SettingInfo.EmployeeCashdrawer, drawerCommand);
                    }
                    else
                    {
                        RawPrinterHelper.SendStringToPrinter(PrinterName, drawerCommand);
                    }
                }
                // Change is Cash minus (Due - Card - Check - Credit - Discount). Example: Due 50,
                // Credit 10 and Cash 60 give change 20. When the return-screen option is not 0,
                // the dialog in finalReturnOption shows the change instead.
                if (Page_Cash > Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount && Options.RPickupReturnScreen == 0)
                {
                    new dlgOK
                    {
                        StrInformation = "Change : $" + (Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount)).ToString("0.00", CultureInfo.InvariantCulture)
                    }.ShowDialog();
                }
                // The visit counter is updated only for a positive amount due with a coupon count
                // method set. updateCustomerVisitTimes then checks for wash-and-fold items itself.
                if (Page_AmountDue > decimal.Zero && Options.CouponCountMethod != "0")
                {
                    updateCustomerVisitTimes();
                }
                if (chkAutoReceipt.IsChecked == true)
                {
                    printReceipt();
                }
                GlobalModules.writeHistoryToFile(20, "Pickup  - Total : " + lblAmount.Text.PadLeft(8) + " => " + lblCash.Text.PadLeft(8) + " / " + lblCard.Text.PadLeft(8) + " / " + lblCheck.Text.PadLeft(8) + lblCharge.Text.ToString().PadLeft(8) + " " + CustomerID + " : " + CustomerName);
                GlobalModules.writeCustomerID(customer.ID.ToString(), 2);
                // This runs last because it navigates away from this control.
                finalReturnOption();
            }
            catch (Exception ex)
            {
                // An exception here skips the remaining steps. Steps already done, such as the
                // payment call or the drawer, are not undone.
                System.Windows.MessageBox.Show(" r - pickup - Pay_Clicked - " + ex.ToString());
            }
        }

        /// <summary>
        /// Builds one raw printer string from the RawPrinterHelper escape codes: a centred business
        /// header, a right-aligned date and time, left lines indented five spaces, then a feed and
        /// a paper cut. It is sent to PrinterName.
        /// </summary>
        private void printReceipt()
        {
            string indent = "     ";
            string timePadding = "     ";
            string receipt = "";
            receipt = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            receipt = receipt + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            receipt = receipt + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n\n";
            // Amount Recvd is Cash + Card + Check only. Credit and charge amounts are not
            // included.
            receipt = receipt + RawPrinterHelper.escClear + RawPrinterHelper.escRight + $"{DateTime.Now:d}" + " " + $"{DateTime.Now:T}" + timePadding + "\n\n" + RawPrinterHelper.escLeft + indent + "Name         : " + lblName.Content.ToString() + "\n" + RawPrinterHelper.escLeft + indent + "Invoice No   : " + strInvoiceNos.TrimStart() + "\n" + RawPrinterHelper.escLeft + indent + "Amount Recvd : $" + (Page_Cash + Page_Card + Page_Check).ToString("0.00", CultureInfo.InvariantCulture) + "\n" + "\n" + RawPrinterHelper.escCenter + "Thank you for your business.\n";
            receipt += "\n\n\n\n";
            receipt += RawPrinterHelper.escCutPaperAfterFeed;
            receipt += "\n\n\n";
            RawPrinterHelper.PrintString(PrinterName, receipt);
        }

        /// <summary>
        /// With return-screen option 0, goes to PickupSearch for the same customer. Otherwise it
        /// shows the return dialog and logs the change. On OK, choice 0 goes to MainR and choice 1
        /// opens drop-off for this customer. Any other result stays on this screen.
        /// </summary>
        private void finalReturnOption()
        {
            try
            {
                if (Options.RPickupReturnScreen == 0)
                {
                    PickupSearch pickupSearch = new PickupSearch();
                    pickupSearch.Page_SameCustomerID = customerID;
                    GlobalModules.JumpToWindow(this, pickupSearch);
                }
                else
                {
                    dlgPickupReturnRoyal dlgPickupReturnRoyal = new dlgPickupReturnRoyal();
                    dlgPickupReturnRoyal.InvoiceNos = strInvoiceNos;
                    dlgPickupReturnRoyal.CustomerName = lblName.Content.ToString();
                    dlgPickupReturnRoyal.CustomerID = customerID;
                    dlgPickupReturnRoyal.TotalAmount = Page_AmountDue.ToString("0.00", CultureInfo.InvariantCulture);
                    // This is the same change formula the pay handler uses for its change message.
                    decimal change = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
                    dlgPickupReturnRoyal.DisplayChange = change.ToString("0.00", CultureInfo.InvariantCulture);
                    dlgPickupReturnRoyal.ShowDialog();
                    GlobalModules.writeHistoryToFile(20, "@@@Pickup  - Total : " + lblAmount.Text.PadLeft(8) + " => Cash Paid :" + lblCash.Text.PadLeft(8) + " / Cash Change :" + change.ToString("0.00", CultureInfo.InvariantCulture) + " Invoice# : " + strInvoiceNos);
                    if (dlgPickupReturnRoyal.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dlgPickupReturnRoyal.ButtonChoice == 0)
                        {
                            if (SettingInfo.checkPassword)
                            {
                                dlgPickupReturnRoyal.Dispose();
                                GlobalModules.JumpToWindow<MainR>(this);
                            }
                            else
                            {
                                dlgPickupReturnRoyal.Dispose();
                                GlobalModules.JumpToWindow<MainR>(this);
                            }
                        }
                        else if (dlgPickupReturnRoyal.ButtonChoice == 1)
                        {
                            dlgPickupReturnRoyal.Dispose();
                            // If CustomerID cannot convert to an int, the throw is caught and
                            // shown below.
                            Drop.DropOffRoyal c = new Drop.DropOffRoyal(Convert.ToInt32(CustomerID));
                            GlobalModules.JumpToWindow(this, c);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Sets Page_boWashFold when an item with code "W" appears before the first description
        /// containing "FREE". Reaching a FREE row ends the scan. Example: [W, FREE] gives true,
        /// while [FREE, W] gives false.
        /// </summary>
        private void checkWashNFold()
        {
            try
            {
                // The flag is reset first, so a null or empty grid leaves it false.
                Page_boWashFold = false;
                if (gridItems == null || gridItems.Count == 0)
                {
                    return;
                }
                for (int i = 0; i < gridItems.Count; i++)
                {
                    if (gridItems[i].Description.ToUpper().Contains("FREE"))
                    {
                        return;
                    }
                    if (gridItems[i].ItemCode == "W")
                    {
                        Page_boWashFold = true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Adds one to the customer's IntCom2 column, but only when checkWashNFold finds a "W"
        /// item. Failures are logged and shown, not thrown.
        /// </summary>
        private void updateCustomerVisitTimes()
        {
            try
            {
                checkWashNFold();
                if (!Page_boWashFold)
                {
                    return;
                }
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                sqlConnection.Open();
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = "update Customer SET IntCom2 = IntCom2+1 where ID = @ID;";
                sqlCommand.Parameters.Add("@ID", SqlDbType.Int);
                sqlCommand.Parameters["@ID"].Value = customerID;
                sqlCommand.ExecuteNonQuery();
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        private void writeHistoryNreturn(string parAuthCode)
        {
        }

        /// <summary>
        /// Joins the first line of each selected row's InvoiceNoStatus with single spaces. Example:
        /// "1001\n…" and "1002\n…" give "1001 1002". An empty selection gives "", and a selected
        /// item that is not a GridPickupInvoice throws on the cast.
        /// </summary>
        private string getInvoiceNos()
        {
            string invoiceNos = "";
            for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
            {
                string[] lines = ((GridPickupInvoice)grdInventory.SelectedItems[i]).InvoiceNoStatus.Split('\n');
                invoiceNos = invoiceNos + " " + lines[0];
            }
            invoiceNos = invoiceNos.TrimStart();
            return invoiceNos;
        }
    }
}
