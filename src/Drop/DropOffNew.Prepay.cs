/*
 * Runs the prepay step of a drop-off invoice inside a partial WPF page class. The prepay button
 * first applies any day-based prepay discount and snapshots the slip and its items. It then opens
 * a payment dialog. On confirmation it records deposits, spreads the paid amount over the items,
 * settles picked-up or listed earlier invoices, opens the cash drawer and starts printing. On
 * cancel it restores the snapshot and the backed-up discount percentages. Helpers update earlier
 * invoices in SQL, load the customer's newest active card token, finish and reprint the current
 * invoice, edit the due date and open a combined pickup screen, all through shared page fields
 * such as slip, slipItems, customer and Page_invoiceNo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DropOffNew
    {
        /// <summary>
        /// Set from the prepay dialog only after a confirmed payment. A cancelled dialog leaves the
        /// previous value in place.
        /// </summary>
        public string DisplayChange { get; set; }

        #region Drop-Off Pre-Pay Button Clicked

        /// <summary>
        /// Flow: discount, snapshot, dialog, then either apply the payment and print, or roll back.
        /// Any exception jumps to the catch at the end, and steps already done before it stay in
        /// effect.
        /// </summary>
        private void btnPrepay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared on every click so invoice entries from an earlier prepay cannot be
                // settled again if the dialog supplies none.
                InvoiceNosList = new List<string>();

                // The discount shown before calculatePrepayDiscount changes it. The cancel path
                // puts this value back into decCurrentDiscountAmt and both discount labels. The
                // label must hold a plain number with a '.' separator, because it is parsed with
                // the invariant culture.
                decimal deccurrent = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);

                // May raise category percentages and redraw the grid, so the subtotal, discount
                // and total labels read below already include the prepay discount.
                calculatePrepayDiscount();

                decimal decPrepayBalance = 0;

                List<SlipItem> slipItemOld = new List<SlipItem>();

                // The snapshot is taken after the discount is applied. Restoring it later brings
                // the items back as priced at this point. The restore loops index by position, so
                // they assume slipItems still has this many entries.
                for (int x = 0; x < slipItems.Count; x++)
                {
                    slipItemOld.Add(MainModule.Common.CloneClass.DeepClone<SlipItem>(slipItems[x]));
                }

                Slip slipOld = new Slip();
                slipOld = MainModule.Common.CloneClass.DeepClone<Slip>(slip);

                // Two-character flag for the dialog. The first character is '1' when the option
                // label contains 'D', and the second is '1' when it contains 'A'. For example,
                // "DA" gives "11", "A" gives "01" and an empty label gives "00".
                string box = "";
                if (lblCustomerOption.Content.ToString().Contains('D'))
                {
                    box = "1";
                }
                else
                {
                    box = "0";
                }
                if (lblCustomerOption.Content.ToString().Contains('A'))
                {
                    box += "1";
                }
                else
                {
                    box += "0";
                }

                PrepayNew prepayDialog = new PrepayNew();

                prepayDialog.SelectedCustomer = customer;
                prepayDialog.CustomerInfo = box;
                prepayDialog.CustomerProfileId = customerProfileId;
                prepayDialog.CustomerPaymentProfileId = customerPaymentProfileId;
                prepayDialog.CustomerShippingProfileID = customerShippingProfileID;
                prepayDialog.CardExpDate = CardExpDate;
                prepayDialog.Token = tokenNo;
                // The first four amounts are parsed with the invariant culture. Total is parsed
                // with the current culture after the dollar sign is stripped.
                prepayDialog.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture);
                prepayDialog.Discount = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                prepayDialog.Upcharge = Convert.ToDecimal(lblMisc.Content.ToString(), CultureInfo.InvariantCulture);
                prepayDialog.Tax = Convert.ToDecimal(lblTax.Content.ToString(), CultureInfo.InvariantCulture);
                prepayDialog.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Replace("$", ""));
                if (Common.Options.PrepayHold == 1)
                {
                    prepayDialog.Credit = Convert.ToDecimal(customer.Credit, CultureInfo.InvariantCulture);
                }
                else
                {
                    prepayDialog.Credit = Convert.ToDecimal(customer.Credit, CultureInfo.InvariantCulture);
                }
                prepayDialog.boEditInvoice = Page_boEditMode;
                prepayDialog.InvoiceNo = Page_invoiceNo.ToString();
                prepayDialog.DiscountNumber = discountPrepayPercent;
                prepayDialog.DiscountItem = discountCategory;
                // The pickup amount comes only from the first pending pickup invoice's
                // PickupGrandTotal. The numbers of all pending invoices are joined with spaces.
                // For example, invoices 101 and 205 build " 101 205", which is trimmed to "101
                // 205". A null starting value concatenates as empty.
                if (invoicesForPickup.Count > 0)
                {
                    prepayDialog.PickupAmt = invoicesForPickup[0].PickupGrandTotal;
                    for (int y = 0; y < invoicesForPickup.Count; y++)
                    {
                        prepayDialog.PickupInvoiceNos = prepayDialog.PickupInvoiceNos + " " + invoicesForPickup[y].InvoiceNo;
                    }
                    prepayDialog.PickupInvoiceNos = prepayDialog.PickupInvoiceNos.TrimStart();
                }
                else
                {
                    prepayDialog.PickupAmt = 0;
                }
                // An earlier prepaid amount is passed only when an existing invoice is being
                // edited.
                if (Page_boEditMode)
                {
                    prepayDialog.PrepaidPrev = Page_PrepaidAmount;
                }
                else
                {
                    prepayDialog.PrepaidPrev = 0;
                }
                // calculatePrepayDiscount zeroed this field, so it is reloaded here from the label
                // that now shows the discount.
                decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);

                prepayDialog.ShowDialog();
                // ShowDialog blocks until the dialog closes, so every value read below is final.
                if (prepayDialog.DialogResult == true)
                {
                    // Captured before the credit logic below adjusts it.
                    decimal decDialogBalance = prepayDialog.Balance;

                    InvoiceNosList = prepayDialog.InvoiceNosList;
                    DisplayChange = prepayDialog.DisplayChange;

                    // With a hold list present, the dialog total is replaced by the last hold's
                    // amount. That whole amount is then assigned to the field of the chosen pay
                    // type: 1 cash, 2 card, 3 check. Other pay types leave all three fields as the
                    // dialog set them.
                    if (Common.GlobalValue.PrepayHoldList != null)
                    {
                        prepayDialog.Total = Common.GlobalValue.PrepayHoldList.LastOrDefault().HoldAmount;

                        switch (prepayDialog.PayType)
                        {
                            case 1:
                                prepayDialog.Cash = prepayDialog.Total;
                                break;
                            case 2:
                                prepayDialog.CreditCard = prepayDialog.Total;
                                break;
                            case 3:
                                prepayDialog.Check = prepayDialog.Total;
                                break;
                        }
                    }
                    else
                    {
                        // A deposit below the total withdraws a percentage prepay discount. The
                        // category percentages are set to zero rather than restored from backup,
                        // the items go back to the snapshot, and the grid and counts are rebuilt.
                        // The amount-based discount branch never sets discountPrepayPercent, so
                        // that branch is only withdrawn here if the field was already non-empty.
                        if (prepayDialog.Deposit < prepayDialog.Total)
                        {
                            if (discountPrepayPercent != "")
                            {
                                customer.DiscountDC = 0;
                                customer.DiscountLD = 0;
                                customer.DiscountPO = 0;
                                customer.DiscountAL = 0;
                                customer.DiscountOT = 0;
                                customer.DiscountShirt = 0;

                                for (int x = 0; x < slipItems.Count; x++)
                                {
                                    slipItems[x] = MainModule.Common.CloneClass.CloneObject<SlipItem>(slipItemOld[x]);
                                }

                                reOrganizeInVoiceDiscountPercentAndGrid();
                                resetCount();
                            }
                        }

                        // For a final hold transaction, the full total is booked on the chosen pay
                        // type, with the same mapping as above.
                        if (prepayDialog.boHoldPrepayFinalTr)
                        {
                            switch (prepayDialog.PayType)
                            {
                                case 1:
                                    prepayDialog.Cash = prepayDialog.Total;
                                    break;
                                case 2:
                                    prepayDialog.CreditCard = prepayDialog.Total;
                                    break;
                                case 3:
                                    prepayDialog.Check = prepayDialog.Total;
                                    break;
                            }
                        }
                        // Runs only when no hold list exists.
                        GlobalPrepayValueReset();
                    }

                    // Adopts the invoice number from the dialog unless it is "-1" or empty. A
                    // non-numeric value throws in Convert.ToInt32 and ends in the catch.
                    if (prepayDialog.InvoiceNo != "-1" && !string.IsNullOrEmpty(prepayDialog.InvoiceNo))
                    {
                        Page_invoiceNo = Convert.ToInt32(prepayDialog.InvoiceNo);
                    }

                    // Settles the pending pickup invoices with this payment, but only when there
                    // is a positive pickup amount, the total is not negative and the payment is
                    // not a hold.
                    if (prepayDialog.PickupAmt > 0 && prepayDialog.Total >= 0 && !prepayDialog.boHoldPrepay)
                    {
                        makePickupPayWithPrepay(prepayDialog.PickupAmt, prepayDialog.PayType);
                    }

                    // Each listed earlier invoice is settled in full first. Deposit is then set
                    // equal to Total, so the slip balance computed further down comes out as zero.
                    if (prepayDialog.boPaywithPickup && InvoiceNosList != null && InvoiceNosList.Count > 0)
                    {
                        makePrepayWithPickup(prepayDialog.PayType);

                        prepayDialog.Deposit = prepayDialog.Total;

                        switch (prepayDialog.PayType)
                        {
                            case 1:
                                prepayDialog.Cash = prepayDialog.Total;
                                break;
                            case 2:
                                prepayDialog.CreditCard = prepayDialog.Total;
                                break;
                            case 3:
                                prepayDialog.Check = prepayDialog.Total;
                                break;
                        }
                    }

                    // Card payments are not written to the income table when card integration is
                    // set to "1". Every other case is recorded with kind 1, meaning prepay;
                    // makePrepayWithPickup uses kind 2.
                    if (!(prepayDialog.CreditCard > 0 && Common.SettingInfo.CCIntegration == "1"))
                    {
                        saveDepositToIncomTB(prepayDialog.Total, Page_invoiceNo,
                            prepayDialog.PayType,
                            prepayDialog.Cash,
                            prepayDialog.CreditCard,
                            prepayDialog.Check,
                            prepayDialog.Zeropay, 1); //1 : prepay, 2: pickup with prepay
                    }

                    // When credit is in play, only the cash, card and check amounts count as paid.
                    // For example, credit 10 with cash 20 gives 20. Without credit the dialog's
                    // Deposit is used.
                    if (prepayDialog.Credit > 0) // credit
                    {
                        decimal decPrepay = prepayDialog.Cash + prepayDialog.CreditCard + prepayDialog.Check;
                        decPrepayBalance = decPrepay;
                    }
                    else
                    {
                        decPrepayBalance = prepayDialog.Deposit;
                    }

                    // In edit mode, the paid amount is added to the invoice's running prepaid
                    // total.
                    if (Page_boEditMode)
                    {
                        Page_PrepaidAmount = Page_PrepaidAmount + decPrepayBalance;
                    }
                    slip.Credit = prepayDialog.Credit;

                    // Applies customer credit to items only when the dialog reports a positive
                    // balance and the credit is positive. If credit equals the balance, every item
                    // is marked fully paid.
                    if (decDialogBalance > 0)
                    {
                        if (slip.Credit > 0)
                        {
                            if (prepayDialog.Credit == decDialogBalance)
                            {
                                slip.Credit = prepayDialog.Credit;
                                decDialogBalance = 0;
                                foreach (SlipItem s in slipItems)
                                {
                                    s.Payment = s.FinalPrice;
                                }
                            }
                            else
                            {
                                // Otherwise the credit is spread over the items in list order. An
                                // item whose FinalPrice is below the remaining credit is paid in
                                // full. The first item that is not below it receives the rest. For
                                // example, credit 15 over prices 10 and 8 pays 10, then adds 5 to
                                // the second item. The comparison uses FinalPrice, not the amount
                                // still unpaid.
                                slip.Credit = prepayDialog.Credit;

                                decDialogBalance = decDialogBalance - slip.Credit;
                                decimal decCredit = slip.Credit;
                                foreach (SlipItem s in slipItems)
                                {
                                    if (decCredit > s.FinalPrice)
                                    {
                                        s.Payment = s.FinalPrice;
                                        decCredit = decCredit - s.FinalPrice;
                                    }
                                    else
                                    {
                                        s.Payment = s.Payment + decCredit;
                                        decCredit = 0;
                                    }
                                }
                            }
                        }
                    }

                    // Deposit amounts add to what the slip already holds, which matters in edit
                    // mode. The pay type and Zeropay are replaced.
                    slip.DepositType = prepayDialog.PayType;
                    slip.DepositCash = slip.DepositCash + prepayDialog.Cash;
                    slip.DepositCredit = slip.DepositCredit + prepayDialog.CreditCard;
                    slip.DepositCheck = slip.DepositCheck + prepayDialog.Check;
                    slip.DepositZeropay = prepayDialog.Zeropay;


                    // Spreads the paid amount over the items in list order, filling each item's
                    // unpaid part (FinalPrice minus Payment). For example, 25 over unpaid parts 10
                    // and 20 pays the first in full and adds 15 to the second. Once the amount
                    // reaches zero, later items receive nothing.
                    foreach (SlipItem s in slipItems)
                    {
                        if (decPrepayBalance >= (s.FinalPrice - s.Payment))
                        {
                            decPrepayBalance = decPrepayBalance - (s.FinalPrice - s.Payment);
                            s.Payment = s.FinalPrice;
                        }
                        else
                        {
                            s.Payment = s.Payment + decPrepayBalance;
                            decPrepayBalance = 0;
                        }
                    }

                    // The balance is whatever the deposit does not cover. It is zero after the
                    // pay-with-pickup path, because that path set Deposit equal to Total.
                    slip.Balance = (prepayDialog.Total - prepayDialog.Deposit);


                    //FinalProcess
                    if (string.IsNullOrEmpty(Common.SettingInfo.InvoicePrinterName))
                    {
                        ReceiptPrinter printer = new ReceiptPrinter(Common.SettingInfo.InvoicePrinterName);
                        Common.SettingInfo.InvoicePrinterName = printer.ReceiptPrintDialog.PrintQueue.FullName;
                    }
                    // The drawer is driven through the invoice printer. The device must be opened
                    // before the drawer is triggered, and it is closed afterwards.
                    UsbCashDrawer usbCashDrawer = new UsbCashDrawer(Common.SettingInfo.InvoicePrinterName);
                    usbCashDrawer.OpenDevice();
                    usbCashDrawer.OpenCashDrawer();
                    usbCashDrawer.CloseDevice();


                    // Raising Click runs the print button's handler at once, so printing uses the
                    // slip and items exactly as updated above.
                    btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                else
                {
                    // Cancel path. The percent mode is set and the grid rebuilt. The backed-up
                    // percentages then go to both the customer and the page fields. Those backups
                    // are written by calculatePrepayDiscount only on a discount day, so on other
                    // days they hold whatever was stored earlier.
                    customer.DiscountPercentOrAmount = 1;
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    customer.DiscountDC = Page_DiscountDC = customer.DiscountDC_Backup;
                    customer.DiscountLD = Page_DiscountLD = customer.DiscountLD_Backup;
                    customer.DiscountPO = Page_DiscountPO = customer.DiscountPO_Backup;
                    customer.DiscountAL = Page_DiscountAL = customer.DiscountAL_Backup;
                    customer.DiscountOT = Page_DiscountOT = customer.DiscountOT_Backup;
                    customer.DiscountShirt = Page_DiscountShirt = customer.DiscountShirt_Backup;
                    decCurrentDiscountAmt = deccurrent;

                    // Both discount labels show the pre-click amount with two decimals and a '.'
                    // separator.
                    lblDiscount2.Content = lblDiscount.Content = deccurrent.ToString("0.00", CultureInfo.InvariantCulture);

                    // Replaces the slip and each item with deep copies of the snapshot, so the
                    // snapshot itself stays unshared.
                    slip = MainModule.Common.CloneClass.DeepClone<Slip>(slipOld);
                    for (int x = 0; x < slipItems.Count; x++)
                    {
                        slipItems[x] = MainModule.Common.CloneClass.DeepClone<SlipItem>(slipItemOld[x]);
                    }
                    reOrganizeInvoiceGrid();
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown. Changes made before the failure,
                // including database writes, are not undone.
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Settles each listed earlier invoice in full with the given pay type. Each entry has the
        /// form "guid@price@invoiceNo". Part 0 must parse as a Guid, part 1 as a decimal and part 2
        /// as an int, or the exception stops the remaining entries and is passed to the caller.
        /// </summary>
        private void makePrepayWithPickup(int payType)
        {
            // One connection serves every entry. Each entry runs two updates and then an income
            // record, with no transaction around them, so entries processed before a failure keep
            // their changes.
            SqlConnection connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();

                for (int x = 0; x < InvoiceNosList.Count; x++)
                {
                    string[] arrInvoice = InvoiceNosList[x].Split('@');

                    string invoiceID = arrInvoice[0];
                    // The price is kept as text and parsed with the current culture each time it
                    // is used.
                    string invoicePrice = arrInvoice[1];

                    SqlCommand command = connection.CreateCommand();
                    // Adds this payment to the running payment columns. It sets the balance and
                    // remaining pieces to zero, stamps the pickup time and employee, and appends a
                    // marker to StrCom4.
                    command.CommandText = "update Invoice SET PaymentType=@PaymentType, " +
                                            "PaymentCash=PaymentCash+@PaymentCash, " +
                                            "PaymentCheck=PaymentCheck+@PaymentCheck, " +
                                            "Balance=@Balance, " +
                                            "Credit=Credit+@Credit, " +
                                            "RemainPieces=@RemainPieces,  " +
                                            "PaymentCredit= PaymentCredit+@PaymentCredit, " +
                                            "PickupDate=@PickupDate, " +
                                            "PickupEmpID=@PickupEmpID, " +
                                            "StrCom4=StrCom4+@StrCom4 " +
                                            "WHERE ID = @ID;";
                    command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                    command.Parameters.Add("@PaymentCash", SqlDbType.Money);
                    command.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                    command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                    command.Parameters.Add("@Balance", SqlDbType.Money);
                    command.Parameters.Add("@Credit", SqlDbType.Money);
                    command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                    command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);

                    command.Parameters["@PickupDate"].Value = DateTime.Now;
                    command.Parameters["@PickupEmpID"].Value = Common.SettingInfo.EmployeeID;
                    command.Parameters["@ID"].Value = new Guid(invoiceID);

                    command.Parameters["@PaymentType"].Value = payType;

                    // Every amount starts at zero, so only the column of the given pay type grows.
                    // A pay type outside 1–3 adds no amount but still zeroes the balance and marks
                    // the invoice picked up.
                    command.Parameters["@PaymentCash"].Value = 0;
                    command.Parameters["@PaymentCheck"].Value = 0;
                    command.Parameters["@PaymentCredit"].Value = 0;
                    command.Parameters["@Balance"].Value = 0;
                    command.Parameters["@RemainPieces"].Value = 0;

                    command.Parameters["@StrCom4"].Value = "PrepayWithPickup";
                    command.Parameters["@Credit"].Value = 0;

                    decimal decCash = 0, decCredit = 0, decCheck = 0, decZeropay = 0;

                    switch (payType)
                    {
                        case 1:
                            command.Parameters["@PaymentCash"].Value = decCash = Convert.ToDecimal(invoicePrice);
                            break;
                        case 2:
                            command.Parameters["@PaymentCredit"].Value = decCredit = Convert.ToDecimal(invoicePrice);
                            break;
                        case 3:
                            command.Parameters["@PaymentCheck"].Value = decCheck = Convert.ToDecimal(invoicePrice);
                            break;
                        default:
                            break;
                    }

                    command.ExecuteNonQuery();

                    // Marks every item of that invoice as paid by adding its own FinalPrice to
                    // Payment, with the same pickup stamp.
                    SqlCommand command1 = connection.CreateCommand();
                    command1.CommandText = "update InvoiceItem SET Payment = Payment + FinalPrice, " +
                                            "PickupDate =@PickupDate, " +
                                            "PickupEmpID=@PickupEmpID, " +
                                            "RemainPieces=@RemainPieces " +
                                            "WHERE InvoiceID = @ID;";
                    command1.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    command1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command1.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    command1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    command1.Parameters["@ID"].Value = new Guid(invoiceID);
                    command1.Parameters["@PickupDate"].Value = DateTime.Now;
                    command1.Parameters["@PickupEmpID"].Value = Common.SettingInfo.EmployeeID;
                    command1.Parameters["@RemainPieces"].Value = 0;
                    command1.ExecuteNonQuery();

                    // Records income with kind 2, using the invoice number from the third part.
                    // decZeropay is always zero here.
                    saveDepositToIncomTB(Convert.ToDecimal(invoicePrice), Convert.ToInt32(arrInvoice[2]), payType, decCash, decCredit, decCheck, decZeropay, 2);
                }
            }
            finally
            {
                // An error still reaches the caller, whose catch then skips marking the deposit
                // paid and recording the income.
                connection.Close();
            }
        }

        /// <summary>
        /// Looks up the customer's active card tokens, newest first, and uses only the first row.
        /// When a row exists it sets the customer key, the two token fields and the expiry page
        /// fields, and returns the trimmed payment token. With no row, those fields keep their
        /// previous values and "" is returned. The data adapter opens the connection for the fill
        /// itself.
        /// </summary>
        private string getTokenNo()
        {
            string TokenNo = "";
            SqlConnection connection = new SqlConnection(connectionString);

            SqlCommand command = new SqlCommand("Select * From CCToken where ( CustomerID = " + Page_customerID.ToString() + ") and ( Active = 'True' ) order by CreatedDate Desc;", connection);
            command.CommandType = CommandType.Text;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                customerProfileId = Convert.ToString(ds.Tables[0].Rows[0]["CustomerKey"]);
                customerPaymentProfileId = Convert.ToString(ds.Tables[0].Rows[0]["Token1"]);
                customerShippingProfileID = Convert.ToString(ds.Tables[0].Rows[0]["Token2"]);
                cardExpDate = Convert.ToString(ds.Tables[0].Rows[0]["Exp"]);
                TokenNo = customerPaymentProfileId;
            }
            connection.Close();
            return TokenNo.Trim();
        }

        /// <summary>
        /// The order matters. The slip object is rebuilt first. A new invoice number is then taken,
        /// so Page_invoiceNo already holds it when the invoice is saved and the prepay invoice
        /// number is updated. The reprint flag is set before the print click is raised.
        /// </summary>
        private void finishCurrentInvoice()
        {
            reOrganizeSlipObject();

            Page_invoiceNo = getInvoiceNo();
            slip.DropDate = DateTime.Now;

            saveNEWInvoice();
            updatePrepayInvoiceNo();

            Page_boReprint = true;
            btnPrint.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }


        /// <summary>
        /// Opens the calendar dialog pre-filled from the labels and writes the chosen values back
        /// only when it returns OK. The dialog reports through a Windows Forms DialogResult.
        /// </summary>
        private void btnDueDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgCalendar dueDateDialog = new dlgCalendar();

                // The last two characters of the due-time label are taken as AM/PM and the rest as
                // the time. For example, "10:30AM" splits into "AM" and "10:30". A label shorter
                // than two characters throws into the catch.
                dueDateDialog.DueAMPM = lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2);
                dueDateDialog.DueTime = lblDueTime.Content.ToString().Substring(0, lblDueTime.Content.ToString().Length - 2);
                dueDateDialog.DueDay = lblDueDay.Content.ToString();
                dueDateDialog.DueDate = lblDueDate.Content.ToString();
                dueDateDialog.DueYear = Page_DueDateTime.Year;
                dueDateDialog.DueDateTime = Page_DueDateTime;

                dueDateDialog.ShowDialog();

                if (dueDateDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    lblDueDay.Content = dueDateDialog.DueDay;
                    lblDueDate.Content = dueDateDialog.DueDate;
                    lblDueTime.Content = dueDateDialog.DueTime + dueDateDialog.DueAMPM;

                    Page_DueDateTime = dueDateDialog.DueDateTime;

                    slip.IsStorage = dueDateDialog.boStorage;
                    // Short-date strings are compared so only the date part counts. The grid is
                    // recomputed only when the due date is today and both the same-day option and
                    // its surcharge value are above zero.
                    if (Page_DueDateTime.ToShortDateString() == System.DateTime.Today.ToShortDateString() && Common.Options.SameDayOption > 0 && Common.Options.SameDaySurchargeValue > 0)
                    {
                        reOrganizeInvoiceGrid();
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Applies the configured prepay discount, but only when prepay discounting is on and today
        /// is a discount day. In edit mode the slip's drop date is used instead of today.
        /// decCurrentDiscountAmt is zeroed on every call, even when nothing is applied. Errors are
        /// shown in a message box but not logged.
        /// </summary>
        private void calculatePrepayDiscount()
        {
            try
            {
                bool boDiscountDay = false;
                decCurrentDiscountAmt = 0;

                DateTime dt = Page_boEditMode ? slip.DropDate : DateTime.Now;

                // The everyday flag overrides the per-weekday flags. Otherwise the flag for dt's
                // day decides.
                if (MainModule.Common.Discount.boEveryday)
                {
                    boDiscountDay = true;
                }
                else
                {
                    switch (dt.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (MainModule.Common.Discount.boSunday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Monday":
                            if (MainModule.Common.Discount.boMonday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Tuesday":
                            if (MainModule.Common.Discount.boTuesday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Wednesday":
                            if (MainModule.Common.Discount.boWednesday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Thursday":
                            if (MainModule.Common.Discount.boThursday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Friday":
                            if (MainModule.Common.Discount.boFriday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                        case "Saturday":
                            if (MainModule.Common.Discount.boSaturday) boDiscountDay = true; else boDiscountDay = false;
                            break;
                    }
                }

                if (boPrepayDiscount)
                {
                    if (boDiscountDay)
                    {
                        // Backs up the current percentages, including WF, before raising them. The
                        // cancel path in btnPrepay_Click restores from these copies.
                        customer.DiscountDC_Backup = customer.DiscountDC;
                        customer.DiscountLD_Backup = customer.DiscountLD;
                        customer.DiscountPO_Backup = customer.DiscountPO;
                        customer.DiscountOT_Backup = customer.DiscountOT;
                        customer.DiscountAL_Backup = customer.DiscountAL;
                        customer.DiscountShirt_Backup = customer.DiscountShirt;
                        customer.DiscountWF_Backup = customer.DiscountWF;

                        // If the customer already has any fixed-amount discount, each category
                        // amount is raised to the prepay percent of that category's slip amount
                        // when this is larger. For example, DCPrepay 10 and slip.DCAmt 50 give
                        // 5.00, which replaces a DiscountDCAmt of 3. This branch leaves
                        // discountPrepayPercent unchanged.
                        if ((customer.DiscountDCAmt + customer.DiscountLDAmt + customer.DiscountPOAmt + customer.DiscountOTAmt + customer.DiscountALAmt) > 0)
                        {
                            if ((MainModule.Common.Discount.DCPrepay * 0.01M) * slip.DCAmt > customer.DiscountDCAmt)
                            {
                                customer.DiscountDCAmt = ((MainModule.Common.Discount.DCPrepay * 0.01M) * slip.DCAmt);
                                // discountCategory is not cleared in this method, so codes are
                                // appended to whatever it already holds before the leading space
                                // is trimmed.
                                discountCategory += " DC";
                            }
                            if ((MainModule.Common.Discount.LDPrepay * 0.01M) * slip.LDAmt > customer.DiscountLDAmt)
                            {
                                customer.DiscountLDAmt = ((MainModule.Common.Discount.LDPrepay * 0.01M) * slip.LDAmt);
                                discountCategory += " LD";
                            }
                            if ((MainModule.Common.Discount.POPrepay * 0.01M) * slip.POAmt > customer.DiscountPOAmt)
                            {
                                customer.DiscountPOAmt = ((MainModule.Common.Discount.POPrepay * 0.01M) * slip.POAmt);
                                discountCategory += " PO";
                            }
                            if ((MainModule.Common.Discount.ALPrepay * 0.01M) * slip.ALAmt > customer.DiscountALAmt)
                            {
                                customer.DiscountALAmt = ((MainModule.Common.Discount.ALPrepay * 0.01M) * slip.ALAmt);
                                discountCategory += " AL";
                            }
                            if ((MainModule.Common.Discount.OTPrepay * 0.01M) * slip.OTAmt > customer.DiscountOTAmt)
                            {
                                customer.DiscountOTAmt = ((MainModule.Common.Discount.OTPrepay * 0.01M) * slip.OTAmt);
                                discountCategory += " OT";
                            }
                            discountCategory = discountCategory.TrimStart();
                        }
                        else
                        {
                            // Otherwise each percentage is raised to its prepay percent when that
                            // is larger. discountPrepayPercent ends up holding the value of the
                            // last category raised, checked in the order DC, LD, PO, AL, OT,
                            // shirt.
                            if (MainModule.Common.Discount.DCPrepay > customer.DiscountDC)
                            {
                                customer.DiscountDC = MainModule.Common.Discount.DCPrepay;
                                discountCategory += " DC";
                                discountPrepayPercent = customer.DiscountDC.ToString();
                            }
                            if (MainModule.Common.Discount.LDPrepay > customer.DiscountLD)
                            {
                                customer.DiscountLD = MainModule.Common.Discount.LDPrepay;
                                discountCategory += " LD";
                                discountPrepayPercent = customer.DiscountLD.ToString();
                            }
                            if (MainModule.Common.Discount.POPrepay > customer.DiscountPO)
                            {
                                customer.DiscountPO = MainModule.Common.Discount.POPrepay;
                                discountCategory += " PO";
                                discountPrepayPercent = customer.DiscountPO.ToString();
                            }
                            if (MainModule.Common.Discount.ALPrepay > customer.DiscountAL)
                            {
                                customer.DiscountAL = MainModule.Common.Discount.ALPrepay;
                                discountCategory += " AL";
                                discountPrepayPercent = customer.DiscountAL.ToString();
                            }
                            if (MainModule.Common.Discount.OTPrepay > customer.DiscountOT)
                            {
                                customer.DiscountOT = MainModule.Common.Discount.OTPrepay;
                                discountCategory += " OT";
                                discountPrepayPercent = customer.DiscountOT.ToString();
                            }
                            if (MainModule.Common.Discount.ShirtPrepay > customer.DiscountShirt)
                            {
                                customer.DiscountShirt = MainModule.Common.Discount.ShirtPrepay;
                                discountCategory += " SH";
                                discountPrepayPercent = customer.DiscountShirt.ToString();
                            }
                            discountCategory = discountCategory.TrimStart();
                            // The page fields and the grid are updated only when one of the five
                            // non-shirt percentages is above zero. A shirt-only discount is not
                            // pushed to the grid here.
                            if ((customer.DiscountDC + customer.DiscountLD + customer.DiscountAL + customer.DiscountPO + customer.DiscountOT) > 0)
                            {
                                Page_DiscountDC = customer.DiscountDC;
                                Page_DiscountLD = customer.DiscountLD;
                                Page_DiscountPO = customer.DiscountPO;
                                Page_DiscountAL = customer.DiscountAL;
                                Page_DiscountOT = customer.DiscountOT;
                                customer.DiscountPercentOrAmount = 1;
                                reOrganizeInVoiceDiscountPercentAndGrid();
                            }
                        }
                        // Runs after either branch, whenever a discount day applied.
                        resetCount();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the pickup screen so earlier invoices can be picked up together with this prepay.
        /// The invoice is finished only when the screen returns true with AmountFromPickup at or
        /// below zero. A positive amount returns without finishing. Any other result just shows a
        /// message.
        /// </summary>
        private void showPickupScreen(decimal parPrepayBalance)
        {
            // Same two-character option flag as in btnPrepay_Click: 'D' sets the first character
            // and 'A' the second.
            string box = "";
            try
            {
                if (lblCustomerOption.Content.ToString().Contains('D'))
                {
                    box = "1";
                }
                else
                {
                    box = "0";
                }
                if (lblCustomerOption.Content.ToString().Contains('A'))
                {
                    box += "1";
                }
                else
                {
                    box += "0";
                }

                PickupNewVer2 pickupNew = new PickupNewVer2(customer.ID);
                pickupNew.PrepayAmount = parPrepayBalance;
                pickupNew.CustomerName = customer.LastName + " " + customer.FirstName;
                pickupNew.CustomerCredit = customer.Credit;
                pickupNew.GroupAccountID = customer.GroupAccountID;
                pickupNew.StrCustomerInfo = box;
                pickupNew.StrChargeBalance = customer.AccountBalance;
                pickupNew.CustomerAddress = customer.Address;
                // The phone is formatted as area-mid-last joined by hyphens.
                pickupNew.CustomerPhoneNo = customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                pickupNew.MsgFromPrepay = "Pickup Together";

                // Hosts the pickup control in a borderless, topmost 1024×760 window centred on
                // screen. The window's DialogResult carries the outcome.
                Window dialog = new Window { Title = "PickupNewVer2", Content = pickupNew, Height = 760, Width = 1024, WindowStyle = WindowStyle.None, Topmost = true, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                dialog.ShowDialog();

                bool? result = dialog.DialogResult;
                if (result == true)
                {
                    if (pickupNew.AmountFromPickup <= 0)
                    {
                        finishCurrentInvoice();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("False");
                }
            }
            catch (Exception ex)
            {
                // Only the message text is shown, and nothing is logged.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
