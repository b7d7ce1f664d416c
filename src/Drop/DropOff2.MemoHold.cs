/*
 * Builds a drop-off ticket's lines and saves it as a held invoice. The Redo and Memo buttons
 * change the line being edited, which is the last row of slipItems when Page_intCurrentGridIndex
 * points at it and otherwise the row selected in dgInvoice. Memo text from a dialog becomes a
 * zero-priced "MO" option on that line. Any amounts the option adds go through the page discount
 * rate, optional rounding and the line's button tax rate before reOrganizeInVoiceGrid and
 * resetCount refresh the screen. Hold writes the invoice, its items and their options to SQL
 * Server in one transaction, then moves to DropMain for the same customer.
 */
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static MainModule.Common.GlobalModules;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Marks the current line as a redo: it keeps the line's pieces, quantity and options but
        /// clears every money field, so the line adds nothing to the ticket total.
        /// </summary>
        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Chooses the target line. When the grid index is on the last row, LastOrDefault
                // is used; on an empty list this yields null, and the next line throws a
                // NullReferenceException that the catch below reports.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem x = slipItems.LastOrDefault();

                    // The suffix is appended, not set, so pressing Redo twice gives "Shirt - REDO
                    // - REDO".
                    x.ItemDescription += " - REDO";
                    x.Subtotal = 0;
                    x.SubtotalButAL = 0;
                    x.Discount = 0;
                    x.FinalPrice = 0;
                    x.Tax = 0;

                    x.FinalPrice += x.Tax;
                }
                else
                {
                    // Uses the grid selection rather than Page_intCurrentGridIndex; with no
                    // selection (SelectedIndex -1) the indexer throws ArgumentOutOfRangeException,
                    // which is logged and shown below.
                    SlipItem x = slipItems[dgInvoice.SelectedIndex];

                    x.ItemDescription += " - REDO";
                    x.Subtotal = 0;
                    x.SubtotalButAL = 0;
                    x.Discount = 0;
                    x.FinalPrice = 0;
                    x.Tax = 0;
                    x.FinalPrice = 0;
                }
                // The grid is rebuilt before the counts are reset so the zeroed amounts and new
                // description show at once.
                reOrganizeInVoiceGrid();
                resetCount();

            }
            catch (Exception ex)
            {
                writeMessageToFile("Drop-Off : btnRedo_Click() " + ex.Message);
                MessageBox.Show("Drop-Off : btnRedo_Click() " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the memo dialog and applies its result. The invoice memo is appended to the
        /// ticket, and a non-empty item memo is attached to the current line through MemoSelected.
        /// </summary>
        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ShowDialog blocks until the dialog closes; its result is read as a Windows Forms
                // DialogResult, not a WPF bool.
                dlgMemo dlgMemo = new dlgMemo();
                dlgMemo.ShowDialog();

                if (dlgMemo.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    //successed
                    strItemMemo = dlgMemo.StrItemMemo == null ? "" : dlgMemo.StrItemMemo;
                    // Invoice memos accumulate with no separator: "A" then "B" gives "AB". A null
                    // StrInvoiceMemo adds nothing, because string concatenation treats null as
                    // empty.
                    strInvoiceMemo += dlgMemo.StrInvoiceMemo;
                }

                // strItemMemo keeps its value from an earlier call when the dialog is not OK, so
                // that case stops here as well as an empty value.
                if (dlgMemo.DialogResult != System.Windows.Forms.DialogResult.OK || strItemMemo == "")  // memo cancel button
                    return;

                // MemoSelected reads strItemMemo, so that field must be set before this call.
                MemoSelected();
            }
            catch (Exception ex)
            {
                writeMessageToFile("Drop-Off : btnMemo_Click() " + ex.Message);
                MessageBox.Show("Drop-Off : btnMemo_Click() " + ex.Message);
            }
        }

        /// <summary>
        /// Turns strItemMemo into a SlipItemOption on the current line and updates that line's
        /// subtotal, discount, tax and final price by whatever the option adds. A memo already on
        /// the line with the same text is merged instead of added again.
        /// </summary>
        private void MemoSelected()
        {
            try
            {
                // rowSub is 0 and is not changed in this method, so the last-row branch adds 0 to
                // the subtotals.
                decimal rowSub = 0;
                // The variable is null on entry, so the block below runs on every call and builds
                // a fresh option each time.
                SlipItemOption SlipItemOption = null;

                if (SlipItemOption == null)
                {

                    SlipItemOption = new SlipItemOption();
                    // Links the option to the item by currentSLipItemGUid; saveHoldInvoice later
                    // writes this value as InvoiceItemID for the detail row.
                    SlipItemOption.InvoiceItemID = currentSLipItemGUid;

                    // "MO" is the group code for these memo options, and ItemOptionID -1 is stored
                    // in the detail row as given.
                    SlipItemOption.UpchargeGroupCode = "MO";
                    SlipItemOption.Description = strItemMemo;
                    SlipItemOption.ItemOptionID = -1;
                    SlipItemOption.Comment = "";

                    // Contains is case-sensitive, so "Starch" sets IsStarch but "starch" or
                    // "STARCH" does not.
                    if (strItemMemo.Contains("Starch"))
                        SlipItemOption.IsStarch = true;
                    else
                        SlipItemOption.IsStarch = false;

                    // With price, pieces and subtotal all 0 and quantity 1, the option itself adds
                    // no money or pieces; the arithmetic below then yields a discount and tax
                    // change of 0.
                    SlipItemOption.UnitPiece = 0;
                    SlipItemOption.UnitPrice = 0;
                    SlipItemOption.Quantity = 1;
                    SlipItemOption.CreateDate = DateTime.Now;
                    SlipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    SlipItemOption.isFuturePrice = false;
                    SlipItemOption.Pieces = 0;
                    SlipItemOption.Subtotal = 0;
                }

                // Same line choice as btnRedo_Click: the last row when the grid index is on it,
                // otherwise the selected row.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    SlipItem x = slipItems.LastOrDefault();
                    // Here the line grows by rowSub, while the other branch adds the option's
                    // Subtotal; with both at 0 the two branches give the same totals.
                    x.Subtotal += rowSub;
                    x.SubtotalButAL += rowSub;
                    x.Pieces += SlipItemOption.Pieces;

                    // Discount for the added amount is the page rate times the option subtotal,
                    // e.g. a rate of 0.1 on 12.35 gives 1.235.
                    decimal DiscountRate = getDicsountRate() * SlipItemOption.Subtotal;
                    // FormatNumber with 2 digits turns the value into text with two decimals,
                    // which Convert.ToDecimal reads back, e.g. 1.235 becomes about 1.24 or 1.23
                    // depending on the rounding FormatNumber applies.
                    DiscountRate = Convert.ToDecimal(Strings.FormatNumber(DiscountRate, 2, Microsoft.VisualBasic.TriState.UseDefault,
                                            Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));

                    // When Options.Rounding is 1, treatRounding is applied to the discount after
                    // the two-decimal step.
                    if (Options.Rounding == 1) // Option rounding 
                    {
                        DiscountRate = treatRounding(DiscountRate);
                    }

                    // The discount accumulates on the line, so each memo adds its own share.
                    x.Discount += DiscountRate;
                    // Final price is rebuilt from the line totals, not incremented, so the tax is
                    // added again just below.
                    x.FinalPrice = x.Subtotal - x.Discount;

                    // The line's button index is 1-based into itemButtons and TaxRate is a
                    // percent, e.g. button 3 with TaxRate 8.875 gives 0.08875; index 0 means no
                    // tax.
                    Page_currentItemTaxRate = x.intButtonIndex > 0 ? Convert.ToDecimal(itemButtons[x.intButtonIndex - 1].TaxRate) * 0.01m : 0m;
                    // Only the new net amount is taxed and added to the existing tax, e.g. (10 -
                    // 1) * 0.08875 = 0.79875 added to x.Tax.
                    x.Tax = x.Tax + ((SlipItemOption.Subtotal - DiscountRate) * Page_currentItemTaxRate);
                    // Math.Round with no mode rounds half to even, so 0.125 becomes 0.12 and 0.135
                    // becomes 0.14.
                    x.Tax = System.Math.Round(x.Tax, 2);
                    // Final price is subtotal minus discount plus tax, e.g. 20 - 2 + 1.60 = 19.60,
                    // then rounded to cents.
                    x.FinalPrice += x.Tax;
                    x.FinalPrice = System.Math.Round(x.FinalPrice, 2);


                    // An empty option list takes the new option directly.
                    if (x.listSlipItemOptions.Count == 0)
                    {
                        x.listSlipItemOptions.Add(SlipItemOption);
                    }
                    else // if the item has any slipitemoptions
                    {
                        // Matches on the exact memo text; the first match is used.
                        SlipItemOption foundSIO = x.listSlipItemOptions.Where(o => o.Description == strItemMemo).FirstOrDefault();

                        if (foundSIO == null)
                        {
                            // No option with this text yet, so the new one is appended.
                            x.listSlipItemOptions.Add(SlipItemOption);
                        }
                        else
                        {
                            // On a duplicate the new option object is dropped and its quantity and
                            // subtotal fold into the existing one, e.g. quantity 1 plus 1 gives 2.
                            foundSIO.Quantity = foundSIO.Quantity + SlipItemOption.Quantity;
                            foundSIO.Subtotal = foundSIO.Subtotal + SlipItemOption.Subtotal;
                        }
                    }

                }
                else
                {
                    // Throws ArgumentOutOfRangeException when nothing is selected; the catch below
                    // logs and shows it.
                    SlipItem x = slipItems[dgInvoice.SelectedIndex];
                    x.Subtotal += SlipItemOption.Subtotal;
                    x.SubtotalButAL += SlipItemOption.Subtotal;
                    x.Pieces += SlipItemOption.Pieces;

                    // Same discount, rounding and tax steps as the last-row branch, so changes to
                    // one branch need the same change in the other.
                    decimal DiscountRate = getDicsountRate() * SlipItemOption.Subtotal;
                    DiscountRate = Convert.ToDecimal(Strings.FormatNumber(DiscountRate, 2, Microsoft.VisualBasic.TriState.UseDefault,
                                            Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));

                    if (Options.Rounding == 1) // Option rounding 
                    {
                        DiscountRate = treatRounding(DiscountRate);
                    }

                    x.Discount += DiscountRate;
                    x.FinalPrice = x.Subtotal - x.Discount;

                    // Same 1-based button lookup as above; the TaxRate is a percent scaled by
                    // 0.01.
                    Page_currentItemTaxRate = x.intButtonIndex > 0 ? Convert.ToDecimal(itemButtons[x.intButtonIndex - 1].TaxRate) * 0.01m : 0m;
                    x.Tax = x.Tax + ((SlipItemOption.Subtotal - DiscountRate) * Page_currentItemTaxRate);
                    x.Tax = System.Math.Round(x.Tax, 2);
                    x.FinalPrice += x.Tax;
                    x.FinalPrice = System.Math.Round(x.FinalPrice, 2);


                    if (x.listSlipItemOptions.Count == 0)
                    {
                        x.listSlipItemOptions.Add(SlipItemOption);
                    }
                    else // if the item has any slipitemoptions
                    {
                        // Same text-based merge as above, keyed on Description.
                        SlipItemOption foundSIO = x.listSlipItemOptions.Where(o => o.Description == strItemMemo).FirstOrDefault();

                        if (foundSIO == null)
                        {
                            x.listSlipItemOptions.Add(SlipItemOption);
                        }
                        else
                        {
                            foundSIO.Quantity = foundSIO.Quantity + SlipItemOption.Quantity;
                            foundSIO.Subtotal = foundSIO.Subtotal + SlipItemOption.Subtotal;
                        }
                    }

                }

                // Runs for both branches so the grid and counters reflect the updated line.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, so the caller continues after a
                // failed memo.
                writeMessageToFile("Drop Off - MemoSelected : " + ex.Message);
                MessageBox.Show("Drop Off - MemoSelected : " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the ticket as a held invoice and leaves the screen. It does nothing when the page
        /// is in edit or hold mode, and it stops with a message when no pieces are counted.
        /// </summary>
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A ticket already being edited or held is not saved again from here.
                if (Page_boEditMode == false && Page_boHoldMode == false)
                {
                    // saveHoldInvoice reads the slip object's totals, so the slip is reorganized
                    // before anything is written.
                    reOrganizeSlipObject();

                    // The check compares the label text, so it depends on the label showing
                    // exactly "0" for an empty ticket.
                    if (lblTotalPcs.Content.ToString() == "0")
                    {
                        MainModule.Common.dlgOK dlgOKMsg = new Common.dlgOK();
                        dlgOKMsg.StrInformation = "You didn't select any items!";
                        dlgOKMsg.ShowDialog();
                        return;
                    }

                    // The invoice number is set before the save because the Invoice, InvoiceItem
                    // and detail rows all take Page_invoiceNo.
                    Page_invoiceNo = getInvoiceNo();

                    // saveHoldInvoice reports its own errors and then rethrows, so the screen
                    // moves on to DropMain only when the save succeeded.
                    saveHoldInvoice();

                    // Opens DropMain for the same customer with 1 as its second argument.
                    DropMain dropMain = new DropMain(Page_customerID, 1);
                    GlobalModules.JumpToWindow(this, dropMain);
                }
            }
            catch (Exception ex)
            {
                // After a failed save this shows a second message, since saveHoldInvoice has
                // already shown its own before rethrowing.
                writeMessageToFile("Drop Off - btnHold_Click : " + ex.Message);
                MessageBox.Show("Drop Off - btnHold_Click : " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the held ticket as one Invoice row, then one InvoiceItem row per line, then one
        /// InvoiceItemDetails row per line option. All inserts run in one transaction, so a
        /// failure part way rolls back the rows already written and is passed on to the caller.
        /// </summary>
        private void saveHoldInvoice()
        {
            // Both start as null so the catch can tell whether the connection was made or the
            // transaction begun before the failure.
            SqlConnection Conn = null;
            SqlTransaction tran = null;
            try
            {
                Conn = new SqlConnection(connectionString);
                Conn.Open();
                // Every command below is enlisted in this transaction; a command on this
                // connection without it would throw while the transaction is open.
                tran = Conn.BeginTransaction();

                // Column and parameter lists must stay in the same order and count; adding a
                // column means a parameter name here, a type and a value below.
                SqlCommand DataCmd = Conn.CreateCommand();
                DataCmd.Transaction = tran;
                DataCmd.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge," +
                        "Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, " +
                        " PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided, " +
                        " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, " +
                        " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                        " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode " +
                        " )" +
                         "  values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount, " +
                         " @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, " +
                          " @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided, " +
                         " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, " +
                         " @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, " +
                         " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode " +
                        " )";

                // SmallInt parameters hold -32768 to 32767, so piece counts and versions above
                // that fail the insert and roll back the whole save.
                DataCmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                DataCmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                DataCmd.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                DataCmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                DataCmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                DataCmd.Parameters.Add("@Upcharge", SqlDbType.Money);
                DataCmd.Parameters.Add("@Discount", SqlDbType.Money);
                DataCmd.Parameters.Add("@Credit", SqlDbType.Money);
                DataCmd.Parameters.Add("@Tax", SqlDbType.Money);
                DataCmd.Parameters.Add("@EnvCharge", SqlDbType.Money);
                DataCmd.Parameters.Add("@Amount", SqlDbType.Money);
                DataCmd.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@DepositCash", SqlDbType.Money);
                DataCmd.Parameters.Add("@DepositCheck", SqlDbType.Money);
                DataCmd.Parameters.Add("@DepositCredit", SqlDbType.Money);
                DataCmd.Parameters.Add("@Balance", SqlDbType.Money);
                DataCmd.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                DataCmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                DataCmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                DataCmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                DataCmd.Parameters.Add("@Sign", SqlDbType.Bit);
                DataCmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                DataCmd.Parameters.Add("@DropEmpID", SqlDbType.Int);
                DataCmd.Parameters.Add("@DueDate", SqlDbType.DateTime);
                DataCmd.Parameters.Add("@Voided", SqlDbType.Bit);
                DataCmd.Parameters.Add("@IsHold", SqlDbType.Bit);
                DataCmd.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                DataCmd.Parameters.Add("@IsCharged", SqlDbType.Bit);
                DataCmd.Parameters.Add("@IsBilled", SqlDbType.Bit);
                DataCmd.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                DataCmd.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                DataCmd.Parameters.Add("@IsStorage", SqlDbType.Bit);
                DataCmd.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                DataCmd.Parameters.Add("@AccountBalance", SqlDbType.Money);
                DataCmd.Parameters.Add("@IsTextService", SqlDbType.Bit);
                DataCmd.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                DataCmd.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@POAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                DataCmd.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);

                // slipGuid becomes the Invoice ID and is reused as InvoiceID for each item row,
                // which ties the rows together.
                DataCmd.Parameters["@ID"].Value = slipGuid;
                DataCmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // A held invoice starts at edit version 0 and is marked as the final version.
                DataCmd.Parameters["@EditVersion"].Value = 0;
                DataCmd.Parameters["@FinalVersion"].Value = true;
                DataCmd.Parameters["@CustomerID"].Value = Page_customerID;
                DataCmd.Parameters["@Subtotal"].Value = slip.Subtotal;
                DataCmd.Parameters["@Upcharge"].Value = slip.Upcharge;
                DataCmd.Parameters["@Discount"].Value = slip.Discount;
                DataCmd.Parameters["@Credit"].Value = slip.Credit;
                DataCmd.Parameters["@Tax"].Value = slip.Tax;
                DataCmd.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                DataCmd.Parameters["@Amount"].Value = slip.Amount;
                DataCmd.Parameters["@DepositType"].Value = slip.DepositType;
                DataCmd.Parameters["@DepositCash"].Value = slip.DepositCash;
                DataCmd.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                DataCmd.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                DataCmd.Parameters["@Balance"].Value = slip.Balance;
                // No pickup discount or payment exists at hold time, so these are fixed at zero
                // and PaymentType at 0.
                DataCmd.Parameters["@PickupDiscount"].Value = 0m;
                DataCmd.Parameters["@PaymentType"].Value = 0;
                DataCmd.Parameters["@PaymentCash"].Value = 0m;
                DataCmd.Parameters["@PaymentCheck"].Value = 0m;
                DataCmd.Parameters["@PaymentCredit"].Value = 0m;
                // Sign is always false when the invoice is first held.
                DataCmd.Parameters["@Sign"].Value = false;
                DataCmd.Parameters["@Pieces"].Value = slip.Pieces;
                // All pieces are still to be picked up, so remaining pieces equals total pieces.
                DataCmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                DataCmd.Parameters["@DropDate"].Value = DateTime.Now;
                DataCmd.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // makeDueDateTime is called here and again for StorageDueDate; both columns take
                // its result.
                DataCmd.Parameters["@DueDate"].Value = makeDueDateTime();
                DataCmd.Parameters["@Voided"].Value = false;
                // IsHold true is what marks this invoice as held rather than a completed drop-off.
                DataCmd.Parameters["@IsHold"].Value = true;
                // customer.Delivery is a string; only the exact text "True" sets the flag, so
                // "true" or "1" store false.
                DataCmd.Parameters["@IsDelivery"].Value = customer.Delivery == "True";
                DataCmd.Parameters["@IsCharged"].Value = false;
                DataCmd.Parameters["@IsBilled"].Value = false;
                DataCmd.Parameters["@IsQuickDrop"].Value = false;
                DataCmd.Parameters["@QuickDropPcs"].Value = 0;
                DataCmd.Parameters["@SplitPieces"].Value = 0;
                // A null memo would leave the parameter without a value, so it is sent as an empty
                // string.
                DataCmd.Parameters["@InvoiceMemo"].Value = strInvoiceMemo == null ? "" : strInvoiceMemo;
                DataCmd.Parameters["@IsStorage"].Value = slip.IsStorage;
                DataCmd.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                DataCmd.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                DataCmd.Parameters["@IsTextService"].Value = slip.IsTextService;
                DataCmd.Parameters["@DCPcs"].Value = slip.DCPcs;
                DataCmd.Parameters["@LDPcs"].Value = slip.LDPcs;
                DataCmd.Parameters["@ALPcs"].Value = slip.ALPcs;
                DataCmd.Parameters["@POPcs"].Value = slip.POPcs;
                DataCmd.Parameters["@OTPcs"].Value = slip.OTPcs;
                DataCmd.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                DataCmd.Parameters["@DCAmt"].Value = slip.DCAmt;
                DataCmd.Parameters["@LDAmt"].Value = slip.LDAmt;
                DataCmd.Parameters["@ALAmt"].Value = slip.ALAmt;
                DataCmd.Parameters["@POAmt"].Value = slip.POAmt;
                DataCmd.Parameters["@OTAmt"].Value = slip.OTAmt;
                DataCmd.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                DataCmd.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;

                // The invoice row is inserted first because item and detail rows carry its ID and
                // number.
                DataCmd.ExecuteNonQuery();


                // One InvoiceItem row per slip line, in list order.
                foreach (var itemRow in slipItems)
                {
                    // Each row gets its own command with its own parameter set.
                    SqlCommand DataCmd2 = Conn.CreateCommand();
                    DataCmd2.Transaction = tran;
                    DataCmd2.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, " +
                                " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, " +
                                " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, " +
                                " Payment, " +
                                " PickupEmpID, CreateDate, " +
                                " CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active ) " +
                               "  values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, " +
                                " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, " +
                                "  @PickupEmpID, @CreateDate, " +
                                "  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  ) ";

                    DataCmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    DataCmd2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    DataCmd2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@CategoryID", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@ItemID", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    DataCmd2.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    DataCmd2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@Subtotal", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@Discount", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@Tax", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@Payment", SqlDbType.Money);
                    DataCmd2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    DataCmd2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    DataCmd2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    DataCmd2.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    DataCmd2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    DataCmd2.Parameters.Add("@WorkCode", SqlDbType.Int);
                    DataCmd2.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    DataCmd2.Parameters.Add("@Active", SqlDbType.Bit);

                    // The item's own ID is written as given; detail rows reference items through
                    // their InvoiceItemID.
                    DataCmd2.Parameters["@ID"].Value = itemRow.ID;
                    DataCmd2.Parameters["@InvoiceID"].Value = slipGuid;
                    DataCmd2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    DataCmd2.Parameters["@SerialNo"].Value = itemRow.SerialNo;
                    DataCmd2.Parameters["@SerialRefNo"].Value = itemRow.SerialRefNo;
                    // The item's GroupID is stored in the CategoryID column.
                    DataCmd2.Parameters["@CategoryID"].Value = itemRow.GroupID;
                    DataCmd2.Parameters["@ItemID"].Value = itemRow.ItemID;
                    DataCmd2.Parameters["@ItemDescription"].Value = itemRow.ItemDescription;
                    DataCmd2.Parameters["@ItemCode"].Value = itemRow.ItemCode;
                    DataCmd2.Parameters["@Quantity"].Value = itemRow.Quantity;
                    DataCmd2.Parameters["@Pieces"].Value = itemRow.Pieces;
                    DataCmd2.Parameters["@Subtotal"].Value = itemRow.Subtotal;
                    DataCmd2.Parameters["@SubtotalButAL"].Value = itemRow.SubtotalButAL;
                    DataCmd2.Parameters["@SubtotalAL"].Value = itemRow.SubtotalAL;
                    DataCmd2.Parameters["@ALCode"].Value = itemRow.ALCode;
                    DataCmd2.Parameters["@Discount"].Value = itemRow.Discount;

                    DataCmd2.Parameters["@Tax"].Value = itemRow.Tax;
                    DataCmd2.Parameters["@FinalPrice"].Value = itemRow.FinalPrice;
                    DataCmd2.Parameters["@Payment"].Value = itemRow.Payment;
                    // PickupEmpID is -1 because no one has picked the item up yet.
                    DataCmd2.Parameters["@PickupEmpID"].Value = -1;
                    DataCmd2.Parameters["@CreateDate"].Value = DateTime.Now;
                    DataCmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // ADO.NET needs DBNull.Value rather than a C# null for a parameter value, so a
                    // null comment is stored as an empty string instead.
                    DataCmd2.Parameters["@Comment"].Value = itemRow.Comment == null ? "" : itemRow.Comment;
                    // As on the invoice, remaining pieces start equal to the line's pieces.
                    DataCmd2.Parameters["@RemainPieces"].Value = itemRow.Pieces;
                    DataCmd2.Parameters["@IsFuturePrice"].Value = itemRow.IsFuturePrice;
                    DataCmd2.Parameters["@IsPictureTaken"].Value = itemRow.IsPictureTaken;
                    DataCmd2.Parameters["@IsSplit"].Value = itemRow.IsSplit;
                    DataCmd2.Parameters["@WorkCode"].Value = itemRow.WorkCode;
                    // bIndex stores the same button index that MemoSelected uses to look up the
                    // tax rate.
                    DataCmd2.Parameters["@bIndex"].Value = itemRow.intButtonIndex;
                    DataCmd2.Parameters["@Active"].Value = true;
                    DataCmd2.ExecuteNonQuery();


                    // Lines with no options write no detail rows.
                    if (itemRow.listSlipItemOptions.Count > 0)
                    {
                        foreach (var itemRow2 in itemRow.listSlipItemOptions)
                        {
                            SqlCommand DataCmd3 = Conn.CreateCommand();
                            DataCmd3.Transaction = tran;
                            // One InvoiceItemDetails row per option, inside the same transaction
                            // as its item.
                            DataCmd3.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ," +
                                " Description ,Quantity ,Comment, " +
                                " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active) " +
                               "  values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, " +
                                " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  ) ";


                            DataCmd3.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            DataCmd3.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            DataCmd3.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            DataCmd3.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            DataCmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            DataCmd3.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            DataCmd3.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            DataCmd3.Parameters.Add("@Subtotal", SqlDbType.Money);
                            DataCmd3.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            DataCmd3.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            DataCmd3.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            DataCmd3.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            DataCmd3.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            DataCmd3.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            DataCmd3.Parameters.Add("@Active", SqlDbType.Bit);


                            // Memo options carry the currentSLipItemGUid set when they were
                            // created.
                            DataCmd3.Parameters["@InvoiceItemID"].Value = itemRow2.InvoiceItemID;
                            DataCmd3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            // The detail row is keyed to its parent item's serial number, not a
                            // value from the option.
                            DataCmd3.Parameters["@ItemSerialNo"].Value = itemRow.SerialNo;
                            DataCmd3.Parameters["@ItemOptionID"].Value = itemRow2.ItemOptionID;
                            DataCmd3.Parameters["@Description"].Value = itemRow2.Description;
                            DataCmd3.Parameters["@Quantity"].Value = itemRow2.Quantity;
                            // Memo options are created with Comment set to "", so they always pass
                            // a value here.
                            DataCmd3.Parameters["@Comment"].Value = itemRow2.Comment;
                            DataCmd3.Parameters["@Subtotal"].Value = itemRow2.Subtotal;
                            DataCmd3.Parameters["@IsStarch"].Value = itemRow2.IsStarch;
                            DataCmd3.Parameters["@IsAlteration"].Value = itemRow2.IsAlteration;
                            DataCmd3.Parameters["@CreateDate"].Value = itemRow2.CreateDate;
                            // The current employee is recorded, not the option's own CreateEmpID.
                            DataCmd3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            DataCmd3.Parameters["@IsFuturePrice"].Value = itemRow2.isFuturePrice;
                            DataCmd3.Parameters["@Pieces"].Value = itemRow2.Pieces;
                            DataCmd3.Parameters["@Active"].Value = true;

                            DataCmd3.ExecuteNonQuery();
                        }
                    }
                }

                // The transaction is committed and the connection closed on success; when an
                // insert throws, the catch below rolls back and closes it.
                tran.Commit();
                // Closing here returns the connection to the pool after a successful save.
                Conn.Close();


            }
            catch (Exception ex)
            {
                writeMessageToFile("Drop-Off : saveHoldInvoice " + ex.Message);
                MessageBox.Show("Drop-Off : saveHoldInvoice " + ex.Message);
                // Rolls back every row written so far; tran is null when the failure came before
                // BeginTransaction.
                if (tran != null)
                    tran.Rollback();
                if (Conn != null)
                    Conn.Close();
                // Rethrowing lets btnHold_Click skip the jump to DropMain, leaving the ticket on
                // screen.
                throw;
            }
        }
    }
}
