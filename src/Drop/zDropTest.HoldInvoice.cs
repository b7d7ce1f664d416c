/*
 * Handles three actions on the drop-off slip that is being built: attaching a memo to a slip line,
 * saving the whole slip as a held invoice, and applying discounts chosen in a dialog. The memo
 * path edits one SlipItem in slipItems in memory and recomputes its money fields, then refreshes
 * the grid and counters. The hold path rebuilds the slip object, refuses an empty slip, takes an
 * invoice number, and writes Invoice, InvoiceItem and InvoiceItemDetails rows before jumping to
 * DropMain. The discount path copies rates from a dialog onto customer and passes recalculation to
 * the percent or amount routine. Each handler logs and shows its own exceptions, and
 * saveHoldInvoice also rethrows so its caller stops.
 */
using MainModule.Common;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.MessageBox;
using MainModule.Model;
using combobox = System.Windows.Controls.ComboBox;
using button = System.Windows.Controls.Button;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        #region Memo Function
        
        /// <summary>
        /// Attaches the text in strItemMemo to one slip line as a zero-priced option and recomputes
        /// that line's money fields from its current totals. The caller must set strItemMemo first,
        /// because a null memo makes Contains throw, which ends in the catch. The option's
        /// InvoiceItemID is taken from currentSLipItemGUid, and saveHoldInvoice later writes that
        /// value as the detail row's InvoiceItemID.
        /// </summary>
        private void MemoSelected()
        {
            try
            {
                // This is the key used to look for an option already on the line. It stays 0, so
                // the search further down matches options whose ItemOptionID is 0, not the -1 that
                // the memo receives.
                int intItemOptionID = 0;
                // dbItemPiece stays 0, and it is the amount the last-line branch adds to Subtotal
                // and SubtotalButAL, so that branch adds nothing to them.
                decimal dbItemPiece;
                dbItemPiece = 0;
                SlipItemOption newItemOption = null;
                if (newItemOption == null)
                {
                    // Every memo option has zero quantity, price, pieces and subtotal, so adding
                    // one leaves the amount due the same; the line's derived fields are still
                    // recomputed below.
                    newItemOption = new SlipItemOption();
                    newItemOption.InvoiceItemID = currentSLipItemGUid;
                    newItemOption.UpchargeGroupCode = "MO";
                    newItemOption.Description = strItemMemo;
                    // ItemOptionID -1 is the value saveHoldInvoice stores in the detail row.
                    // UpchargeGroupCode "MO" is kept only in memory, because saveHoldInvoice does
                    // not write that column.
                    newItemOption.ItemOptionID = -1;
                    newItemOption.Comment = "";
                    // The match is case-sensitive, so a memo reading "starch" or "STARCH" leaves
                    // IsStarch false. The flag is saved in the IsStarch column of the detail row.
                    if (strItemMemo.Contains("Starch"))
                    {
                        newItemOption.IsStarch = true;
                    }
                    else
                    {
                        newItemOption.IsStarch = false;
                    }
                    newItemOption.UnitPiece = 0;
                    newItemOption.UnitPrice = 0;
                    newItemOption.Quantity = 0;
                    // CreateDate is fixed here and saved unchanged, so the memo's detail row
                    // carries the time the memo was added, not the time of the hold.
                    newItemOption.CreateDate = DateTime.Now;
                    // This value is kept only in memory: saveHoldInvoice writes the employee who
                    // saves the hold, not this field.
                    newItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    newItemOption.isFuturePrice = false;

                    newItemOption.Pieces = 0;
                    newItemOption.Subtotal = 0;
                }

                // Both branches do the same arithmetic and differ only in the line they edit: the
                // last line when the current grid index is the final one, otherwise slipItems at
                // dgInvoice.SelectedIndex. A SelectedIndex of -1, meaning no selection, makes the
                // indexer throw, and the catch reports it.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    // With slipItems empty, this branch still runs when the index is -1; lastItem
                    // is then null and the next line throws into the catch.
                    SlipItem lastItem = slipItems.LastOrDefault();
                    lastItem.Subtotal = lastItem.Subtotal + dbItemPiece;
                    lastItem.SubtotalButAL = lastItem.SubtotalButAL + dbItemPiece;
                    lastItem.Pieces = lastItem.Pieces + newItemOption.Pieces;
                    // The discount is the rate times the new option's subtotal, which is 0 for a
                    // memo, so Discount is unchanged even though getDicsountRate is still called.
                    decimal discount = getDicsountRate() * newItemOption.Subtotal;
                    lastItem.Discount = lastItem.Discount + discount;
                    // FinalPrice is rebuilt from the line's totals, not adjusted by a difference:
                    // Subtotal minus Discount here, then plus the whole accumulated Tax a few
                    // lines down. For example, Subtotal 20.00, Discount 2.00 and Tax 1.49 give
                    // 18.00 + 1.49 = 19.49.
                    lastItem.FinalPrice = lastItem.Subtotal - lastItem.Discount;
                    // intButtonIndex is 1-based; a line with no button (0) takes a zero rate. A
                    // TaxRate of 8.25 becomes a multiplier of 0.0825.
                    Page_currentItemTaxRate = lastItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[lastItem.intButtonIndex - 1].TaxRate) * 0.01M;

                    // The rate above is stored in the shared Page_currentItemTaxRate field, so
                    // that field keeps this line's rate after the method returns. Tax grows only
                    // by the new option's taxable part, its subtotal less its discount. Both are 0
                    // for a memo, so Tax is only rounded again.
                    lastItem.Tax = lastItem.Tax + (newItemOption.Subtotal - discount) * Page_currentItemTaxRate;
                    // Tax is rounded to cents before it is added, so FinalPrice includes the
                    // rounded figure, and the second rounding keeps FinalPrice at two places.
                    lastItem.Tax = Math.Round(lastItem.Tax, 2);
                    lastItem.FinalPrice = lastItem.FinalPrice + lastItem.Tax;
                    lastItem.FinalPrice = Math.Round(lastItem.FinalPrice, 2);

                    // If an option with the lookup ID 0 already exists on the line, it receives
                    // the memo's zero Quantity and Subtotal, and the memo text is not added.
                    // Otherwise the memo is appended, so repeated memos on one line each add their
                    // own entry.
                    if (lastItem.listSlipItemOptions.Count == 0)
                    {
                        lastItem.listSlipItemOptions.Add(newItemOption);
                    }
                    else
                    {
                        // If several options share that ID, FirstOrDefault picks the earliest in
                        // list order.
                        SlipItemOption lastOption = lastItem.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();

                        if (lastOption == null)
                        {
                            lastItem.listSlipItemOptions.Add(newItemOption);
                        }
                        else
                        {
                            // Only Quantity and Subtotal are copied onto the existing option; its
                            // Description, Comment and flags stay as they were.
                            lastOption.Quantity = newItemOption.Quantity;
                            lastOption.Subtotal = newItemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    // This reads the grid's SelectedIndex directly, so it relies on the grid rows
                    // being in the same order as slipItems.
                    SlipItem datasourceFocusItem = slipItems[dgInvoice.SelectedIndex];
                    // This branch adds the new option's Subtotal rather than dbItemPiece. Both are
                    // 0 for a memo, so the two branches produce the same totals.
                    datasourceFocusItem.Subtotal = datasourceFocusItem.Subtotal + newItemOption.Subtotal;
                    datasourceFocusItem.SubtotalButAL = datasourceFocusItem.SubtotalButAL + newItemOption.Subtotal;
                    datasourceFocusItem.Pieces = datasourceFocusItem.Pieces + newItemOption.Pieces;
                    decimal discount = getDicsountRate() * newItemOption.Subtotal;
                    datasourceFocusItem.Discount = datasourceFocusItem.Discount + discount;
                    datasourceFocusItem.FinalPrice = datasourceFocusItem.Subtotal - datasourceFocusItem.Discount;
                    // The rate lookup is the same as in the other branch: a button index of zero
                    // gives a zero rate, and an index past the end of itemButtons throws into the
                    // catch.
                    Page_currentItemTaxRate = datasourceFocusItem.intButtonIndex == 0 ? 0 : Convert.ToDecimal(itemButtons[datasourceFocusItem.intButtonIndex - 1].TaxRate) * 0.01M;
                    datasourceFocusItem.Tax = datasourceFocusItem.Tax + (newItemOption.Subtotal - discount) * Page_currentItemTaxRate;
                    datasourceFocusItem.Tax = Math.Round(datasourceFocusItem.Tax, 2);
                    datasourceFocusItem.FinalPrice = datasourceFocusItem.FinalPrice + datasourceFocusItem.Tax;
                    datasourceFocusItem.FinalPrice = Math.Round(datasourceFocusItem.FinalPrice, 2);

                    if (datasourceFocusItem.listSlipItemOptions.Count == 0)
                    {
                        datasourceFocusItem.listSlipItemOptions.Add(newItemOption);
                    }
                    else
                    {
                        SlipItemOption lastOption = datasourceFocusItem.listSlipItemOptions.Where(x => x.ItemOptionID == intItemOptionID).FirstOrDefault();

                        if (lastOption == null)
                        {
                            datasourceFocusItem.listSlipItemOptions.Add(newItemOption);
                        }
                        else
                        {
                            lastOption.Quantity = newItemOption.Quantity;
                            lastOption.Subtotal = newItemOption.Subtotal;
                        }

                    }
                }
                // Both refresh calls come after the line edits and are skipped if any step above
                // throws. In that case the line may already hold some new values while the grid
                // and counters still show the old ones.
                reOrganizeInVoiceGrid();
                resetCount();
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown, but not rethrown, so the caller
                // carries on as if the memo had been handled.
                GlobalModules.writeMessageToFile("Drop Off - MemoSelected : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - MemoSelected : " + ex.Message.ToString());
            }
        }

        #endregion Memo Function
        #region Button Function
        /// <summary>
        /// Saves the slip as a held invoice and then moves to DropMain. It returns at once, with no
        /// message, while Page_boEditMode or Page_boHoldMode is set.
        /// </summary>
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Page_boEditMode || Page_boHoldMode)
                    return;

                // reOrganizeSlipObject runs first so that the label check and the save both see
                // its result; saveHoldInvoice copies slip's fields as they stand at that point.
                reOrganizeSlipObject();

                // The empty check reads the label text, not slipItems. Only the exact text "0"
                // stops the save with a dialog; an empty label or any other text lets it go ahead.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK opCheck = new dlgOK();
                    opCheck.StrInformation = "You didn't select any items!";
                    opCheck.ShowDialog();
                    return;
                }
                // The number is fetched only after the checks pass and is kept in Page_invoiceNo,
                // which saveHoldInvoice writes into every row it inserts.
                Page_invoiceNo = getInvoiceNo();
                // saveHoldInvoice reports its own errors and then rethrows, so navigation below
                // happens only when the save succeeded.
                saveHoldInvoice();
                // Page_customerID and the literal 1 are passed to the DropMain constructor as
                // given, and JumpToWindow moves from this control to the new window.
                DropMain window = new DropMain(Page_customerID,1);
                GlobalModules.JumpToWindow(this, window);
            }
            catch (Exception ex)
            {
                // This also catches the exception rethrown by saveHoldInvoice, so a failed save
                // shows two messages, one from each method, and the user stays on this control.
                GlobalModules.writeMessageToFile("Drop Off - btnHold_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnHold_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes one Invoice row, then one InvoiceItem row per slip item, then one
        /// InvoiceItemDetails row per option. Everything runs on a single connection in one
        /// transaction. A failure partway rolls back the rows already inserted and is passed on.
        /// </summary>
        private void saveHoldInvoice()
        {
            // These are declared outside the try so the catch can roll back and close whatever was
            // opened before a failure. Either may still be null if creating or opening the
            // connection failed.
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                conn = new SqlConnection(connectionString);
                conn.Open();
                // Each command created below is given tran, because SqlClient refuses to run a
                // command on a connection with a pending local transaction unless the command is
                // enlisted in it.
                tran = conn.BeginTransaction();
                #region [ Export Invoice ]
                SqlCommand cmd = conn.CreateCommand();
                cmd.Transaction = tran;
                cmd.CommandText = "insert into Invoice " +
                                        "(ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, " +
                                        "Discount, Credit, Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, " +
                                        "PickupDiscount, PaymentType, PaymentCash, PaymentCheck,  PaymentCredit, Sign, Pieces, RemainPieces, " +
                                        "DropDate, DropEmpID, DueDate, Voided,  IsHold, IsDelivery, IsCharged, " +
                                        "IsBilled, IsQuickDrop, QuickDropPcs,  SplitPieces, InvoiceMemo, " +
                                        "IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                                         "DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt , InvoiceStatusCode )  " +
                                    "values ( " +
                                        "@ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, " +
                                        "@Discount, @Credit, @Tax, @EnvCharge,@Amount, @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, " +
                                        "@PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck,  @PaymentCredit, @Sign, @Pieces, @RemainPieces, " +
                                        "@DropDate, @DropEmpID, @DueDate, @Voided,  @IsHold, @IsDelivery, @IsCharged, " +
                                        "@IsBilled, @IsQuickDrop, @QuickDropPcs,  @SplitPieces, @InvoiceMemo, " +
                                        "@IsStorage, @StorageDueDate, @AccountBalance, @IsTextService,  " +
                                        "@DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode  )";

                // Parameters are declared with their SQL types first and filled in afterwards.
                // SmallInt parameters need values from -32768 to 32767, or the conversion fails at
                // execute time and the whole save rolls back.
                cmd.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                cmd.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@EditVersion", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@FinalVersion", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Upcharge", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@EnvCharge", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@DepositType", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@DepositCash", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@DepositCheck", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@DepositCredit", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@PickupDiscount", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Sign", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@DropDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@DropEmpID", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@DueDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@Voided", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@IsHold", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@IsDelivery", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@IsCharged", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@IsBilled", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@IsQuickDrop", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@QuickDropPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@InvoiceMemo", System.Data.SqlDbType.NText);
                cmd.Parameters.Add("@IsStorage", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@StorageDueDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@AccountBalance", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@IsTextService", System.Data.SqlDbType.Bit);
                cmd.Parameters.Add("@DCPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@LDPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@ALPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@POPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@OTPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@ShirtPcs", System.Data.SqlDbType.SmallInt);
                cmd.Parameters.Add("@DCAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@LDAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@ALAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@POAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@OTAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@ShirtAmt", System.Data.SqlDbType.Decimal);
                cmd.Parameters.Add("@InvoiceStatusCode", System.Data.SqlDbType.SmallInt);


                // slipGuid is the invoice's key, and it is repeated as InvoiceID on every item row
                // so the item rows point back to this invoice.
                cmd.Parameters["@ID"].Value = slipGuid;
                cmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // A new hold is saved as version 0 marked final, with IsHold true below and no
                // pickup payment: PickupDiscount, PaymentType and the three Payment amounts are
                // zero and Sign is false.
                cmd.Parameters["@EditVersion"].Value = 0;
                cmd.Parameters["@FinalVersion"].Value = true;
                cmd.Parameters["@CustomerID"].Value = Page_customerID;
                cmd.Parameters["@Subtotal"].Value = slip.Subtotal;
                cmd.Parameters["@Upcharge"].Value = slip.Upcharge;
                cmd.Parameters["@Discount"].Value = slip.Discount;
                cmd.Parameters["@Credit"].Value = slip.Credit;
                cmd.Parameters["@Tax"].Value = slip.Tax;
                cmd.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                cmd.Parameters["@Amount"].Value = slip.Amount;
                cmd.Parameters["@DepositType"].Value = slip.DepositType;
                cmd.Parameters["@DepositCash"].Value = slip.DepositCash;
                cmd.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                cmd.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                cmd.Parameters["@Balance"].Value = slip.Balance;
                cmd.Parameters["@PickupDiscount"].Value = 0m;
                cmd.Parameters["@PaymentType"].Value = 0;
                cmd.Parameters["@PaymentCash"].Value = 0m;
                cmd.Parameters["@PaymentCheck"].Value = 0m;
                cmd.Parameters["@PaymentCredit"].Value = 0m;
                cmd.Parameters["@Sign"].Value = false;
                cmd.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces, and each item row is given the same
                // starting value.
                cmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                // DropDate is the time of saving, not the time the slip was started.
                cmd.Parameters["@DropDate"].Value = DateTime.Now;
                cmd.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // DueDate and StorageDueDate both take the result of makeDueDateTime, which is
                // called separately for each.
                cmd.Parameters["@DueDate"].Value = makeDueDateTime();
                cmd.Parameters["@Voided"].Value = false;
                cmd.Parameters["@IsHold"].Value = true;
                // Delivery is stored on customer as text, and only the exact string "True" sets
                // the flag, so "true", "1" or null all save false.
                cmd.Parameters["@IsDelivery"].Value = customer.Delivery == "True" ? true : false;
                cmd.Parameters["@IsCharged"].Value = false;
                cmd.Parameters["@IsBilled"].Value = false;
                cmd.Parameters["@IsQuickDrop"].Value = false;
                cmd.Parameters["@QuickDropPcs"].Value = 0;
                cmd.Parameters["@SplitPieces"].Value = 0;
                // A null memo is sent as an empty string, because SqlClient treats a parameter
                // whose Value is null, rather than DBNull, as not supplied, and the insert fails.
                cmd.Parameters["@InvoiceMemo"].Value = strInvoiceMemo == null ? "" : strInvoiceMemo;
                cmd.Parameters["@IsStorage"].Value = slip.IsStorage;
                cmd.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                cmd.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                cmd.Parameters["@IsTextService"].Value = slip.IsTextService;
                cmd.Parameters["@DCPcs"].Value = slip.DCPcs;
                cmd.Parameters["@LDPcs"].Value = slip.LDPcs;
                cmd.Parameters["@ALPcs"].Value = slip.ALPcs;
                cmd.Parameters["@POPcs"].Value = slip.POPcs;
                cmd.Parameters["@OTPcs"].Value = slip.OTPcs;
                cmd.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                cmd.Parameters["@DCAmt"].Value = slip.DCAmt;
                cmd.Parameters["@LDAmt"].Value = slip.LDAmt;
                cmd.Parameters["@ALAmt"].Value = slip.ALAmt;
                cmd.Parameters["@POAmt"].Value = slip.POAmt;
                cmd.Parameters["@OTAmt"].Value = slip.OTAmt;
                cmd.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                cmd.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                cmd.ExecuteNonQuery();
                #endregion [ Export Invoice ]
                #region [ Export Invoice Items ]
                // One InvoiceItem row is inserted per entry in slipItems, in list order, with a
                // fresh SqlCommand and parameter set for each row.
                foreach (SlipItem item in slipItems)
                {
                    SqlCommand cmdSlipItem = conn.CreateCommand();
                    cmdSlipItem.Transaction = tran;
                    cmdSlipItem.CommandText = "insert into InvoiceItem " +
                                                "( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, " +
                                                " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, " +
                                                " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, " +
                                                " Payment, " +
                                                " PickupEmpID, CreateDate, " +
                                                " CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) "+
                                            " values ( "+
                                                "@ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, " +
                                                " @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, " +
                                                " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, " +
                                                " @PickupEmpID, @CreateDate, " +
                                                " @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active "+
                                                " )";
                    cmdSlipItem.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                    cmdSlipItem.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                    cmdSlipItem.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@SerialNo", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@SerialRefNo", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@CategoryID", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@ItemID", System.Data.SqlDbType.Int);
                    // ItemDescription and Comment are VarChar(50) and ItemCode is VarChar(4); a
                    // longer string is cut to that size when it is sent.
                    cmdSlipItem.Parameters.Add("@ItemDescription", System.Data.SqlDbType.VarChar, 50);
                    cmdSlipItem.Parameters.Add("@ItemCode", System.Data.SqlDbType.VarChar, 4);
                    cmdSlipItem.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@SubtotalButAL", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@SubtotalAL", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@ALCode", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@FinalPrice", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    cmdSlipItem.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                    cmdSlipItem.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 50);
                    cmdSlipItem.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                    cmdSlipItem.Parameters.Add("@IsPictureTaken", System.Data.SqlDbType.Bit);
                    cmdSlipItem.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    cmdSlipItem.Parameters.Add("@WorkCode", System.Data.SqlDbType.Int);
                    cmdSlipItem.Parameters.Add("@bIndex", System.Data.SqlDbType.SmallInt);
                    cmdSlipItem.Parameters.Add("@Active", System.Data.SqlDbType.Bit);

                    // item.ID is the key of the InvoiceItem row, while the detail rows below are
                    // linked through option.InvoiceItemID.
                    cmdSlipItem.Parameters["@ID"].Value = item.ID;
                    cmdSlipItem.Parameters["@InvoiceID"].Value = slipGuid;
                    cmdSlipItem.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    cmdSlipItem.Parameters["@SerialNo"].Value = item.SerialNo;
                    cmdSlipItem.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    // The item's GroupID is stored in the CategoryID column.
                    cmdSlipItem.Parameters["@CategoryID"].Value = item.GroupID;
                    cmdSlipItem.Parameters["@ItemID"].Value = item.ItemID;
                    cmdSlipItem.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    cmdSlipItem.Parameters["@ItemCode"].Value = item.ItemCode;
                    cmdSlipItem.Parameters["@Quantity"].Value = item.Quantity;
                    cmdSlipItem.Parameters["@Pieces"].Value = item.Pieces;
                    cmdSlipItem.Parameters["@Subtotal"].Value = item.Subtotal;
                    cmdSlipItem.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    cmdSlipItem.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    cmdSlipItem.Parameters["@ALCode"].Value = item.ALCode;
                    cmdSlipItem.Parameters["@Discount"].Value = item.Discount;
                    cmdSlipItem.Parameters["@Tax"].Value = item.Tax;
                    cmdSlipItem.Parameters["@FinalPrice"].Value = item.FinalPrice;
                    cmdSlipItem.Parameters["@Payment"].Value = item.Payment;
                    cmdSlipItem.Parameters["@PickupEmpID"].Value = -1;
                    // Item rows take the save time as CreateDate, whereas option rows keep the
                    // CreateDate set when each option was made.
                    cmdSlipItem.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmdSlipItem.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    cmdSlipItem.Parameters["@Comment"].Value = item.Comment ?? "";
                    cmdSlipItem.Parameters["@RemainPieces"].Value = item.Pieces;
                    cmdSlipItem.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    cmdSlipItem.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    cmdSlipItem.Parameters["@IsSplit"].Value = item.IsSplit;
                    cmdSlipItem.Parameters["@WorkCode"].Value = item.WorkCode;
                    // The same 1-based button index that MemoSelected uses to look up the tax rate
                    // is saved as bIndex.
                    cmdSlipItem.Parameters["@bIndex"].Value = item.intButtonIndex;
                    cmdSlipItem.Parameters["@Active"].Value = true;

                    cmdSlipItem.ExecuteNonQuery();
                    #region [ Export Invoice Item Options ]
                    // Options are inserted right after their parent item, inside the same loop and
                    // transaction, so the item row already exists when its details are written.
                    if (item.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption option in item.listSlipItemOptions)
                        {
                            SqlCommand cmdSlipItemOption = conn.CreateCommand();
                            cmdSlipItemOption.Transaction = tran;
                            cmdSlipItemOption.CommandText =
                                        "insert into InvoiceItemDetails " +
                                                "( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ," +
                                                "Description ," +
                                                "Quantity ," +
                                                "Comment, " +
                                                "Subtotal ," +
                                                "IsStarch, IsAlteration ," +
                                                "CreateDate ," +
                                                "CreateEmpID ," +
                                                "IsFuturePrice ," +
                                                "Pieces, Active" +
                                                ") " +
                                            "values ( " +
                                                "@InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ," +
                                                "@Description ," +
                                                "@Quantity ," +
                                                "@Comment, " +
                                                "@Subtotal ," +
                                                "@IsStarch, @IsAlteration ," +
                                                "@CreateDate ," +
                                                "@CreateEmpID ," +
                                                "@IsFuturePrice ," +
                                                "@Pieces, @Active" +
                                                " )";

                            cmdSlipItemOption.Parameters.Add("@InvoiceItemID", System.Data.SqlDbType.UniqueIdentifier);
                            cmdSlipItemOption.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                            cmdSlipItemOption.Parameters.Add("@ItemSerialNo", System.Data.SqlDbType.SmallInt);
                            cmdSlipItemOption.Parameters.Add("@ItemOptionID", System.Data.SqlDbType.Int);
                            cmdSlipItemOption.Parameters.Add("@Description", System.Data.SqlDbType.VarChar, 50);
                            cmdSlipItemOption.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                            cmdSlipItemOption.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 255);
                            cmdSlipItemOption.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                            cmdSlipItemOption.Parameters.Add("@IsStarch", System.Data.SqlDbType.Bit);
                            cmdSlipItemOption.Parameters.Add("@IsAlteration", System.Data.SqlDbType.Bit);
                            cmdSlipItemOption.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                            cmdSlipItemOption.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                            cmdSlipItemOption.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                            cmdSlipItemOption.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                            cmdSlipItemOption.Parameters.Add("@Active", System.Data.SqlDbType.Bit);

                            // ItemSerialNo comes from the parent item's SerialNo and InvoiceNo
                            // from Page_invoiceNo; the description, quantity, subtotal and flags
                            // come from the option as held in memory.
                            cmdSlipItemOption.Parameters["@InvoiceItemID"].Value = option.InvoiceItemID;
                            cmdSlipItemOption.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            cmdSlipItemOption.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            cmdSlipItemOption.Parameters["@ItemOptionID"].Value = option.ItemOptionID;
                            cmdSlipItemOption.Parameters["@Description"].Value = option.Description;
                            cmdSlipItemOption.Parameters["@Quantity"].Value = option.Quantity;
                            cmdSlipItemOption.Parameters["@Comment"].Value = option.Comment;
                            cmdSlipItemOption.Parameters["@Subtotal"].Value = option.Subtotal;
                            cmdSlipItemOption.Parameters["@IsStarch"].Value = option.IsStarch;
                            cmdSlipItemOption.Parameters["@IsAlteration"].Value = option.IsAlteration;
                            cmdSlipItemOption.Parameters["@CreateDate"].Value = option.CreateDate;
                            // CreateEmpID is the employee saving the hold, not the option's own
                            // CreateEmpID, while CreateDate above keeps the option's value.
                            cmdSlipItemOption.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmdSlipItemOption.Parameters["@IsFuturePrice"].Value = option.isFuturePrice;
                            cmdSlipItemOption.Parameters["@Pieces"].Value = option.Pieces;
                            cmdSlipItemOption.Parameters["@Active"].Value = true;

                            cmdSlipItemOption.ExecuteNonQuery();
                        }
                    }
                    #endregion [ Export Invoice Item Options ]
                }
                #endregion
                // Commit runs only after every row has been inserted, and the connection is closed
                // afterwards; neither step runs if an insert throws.
                tran.Commit();
                conn.Close();
            }
            catch (Exception ex)
            {
                // The message is logged and shown before the rollback happens, and throw then
                // passes the original exception on with its stack trace intact.
                GlobalModules.writeMessageToFile("Drop-Off : saveHoldInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveHoldInvoice " + ex.Message.ToString());
                // tran is null when the failure came before BeginTransaction, and in that case
                // there is nothing to roll back.
                if (tran != null)
                    tran.Rollback();
                if (conn != null)
                    conn.Close();
                throw;
            }
        }
        #endregion Button Function

        #region Discount Function
        /// <summary>
        /// Opens the drop discount dialog and, on OK, copies its rates onto customer and
        /// recalculates the slip. The result is compared with the Windows Forms DialogResult, not
        /// WPF's bool?.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgDropDiscount dlgCheckNo = new dlgDropDiscount();
                dlgCheckNo.ShowDialog();
                int intticketcount =0;
                decimal decTicketAmount =0;
                // With any result other than OK, the customer's rates and the slip are left
                // unchanged.
                if (dlgCheckNo.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Rates are copied for DC, LD, PO, AL and OT; there is no shirt rate here,
                    // although the invoice stores shirt pieces and amounts.
                    customer.DiscountDC = dlgCheckNo.DiscountDC;
                    customer.DiscountLD = dlgCheckNo.DiscountLD;
                    customer.DiscountPO = dlgCheckNo.DiscountPO;
                    customer.DiscountAL = dlgCheckNo.DiscountAL;
                    customer.DiscountOT = dlgCheckNo.DiscountOT;

                    // The ticket count and total amount are used only by the amount path; the
                    // percent path ignores them.
                    intticketcount= dlgCheckNo.Total;
                    decTicketAmount = dlgCheckNo.TotalAmt;

                    // A value of 1 recalculates from the rates now on customer and then refreshes
                    // the counts. A value of 2 applies the ticket count and amount and does not
                    // call resetCount here. Any other value keeps the copied rates but
                    // recalculates nothing.
                    if (dlgCheckNo.PercentOrAmount == 1)
                    {
                        reOrganizeInVoiceDiscountPercentAndGrid();
                        resetCount();
                    }
                    else if (dlgCheckNo.PercentOrAmount == 2)
                    {
                        reOrganizeInVoiceDiscountAmountAndGrid(intticketcount,decTicketAmount);
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown, and any rates already copied
                // onto customer before the failure stay in place.
                GlobalModules.writeMessageToFile("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
            }
        }
        #endregion Discount Function
    }
}
