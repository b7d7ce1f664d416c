/*
 * Saves the current drop-off ticket as a held invoice and handles the ticket's discount button.
 * saveHoldInvoice writes one Invoice row keyed by slipGuid, then one InvoiceItem row for each
 * entry in slipItems, then one InvoiceItemDetails row for each option under that item, all on one
 * connection and one transaction. btnDiscount_Click runs the discount dialog and copies its
 * percent or dollar values into the page's Page_Discount fields and
 * customer.DiscountPercentOrAmount before rebuilding the grid. removeTotalDiscount clears item
 * discounts and recomputes their tax and final price. treatRounding snaps an amount to a tenth, or
 * to the nearest 0.05 when the cent digit is 5.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// New Drop-Off 2019.09.18 
    /// For Synchronized Invoice
    /// </summary>
    public partial class DropOffNew : UserControl
    {
		void saveHoldInvoice()
        {
            // Declared outside the try so the catch block can reach the transaction. If opening
            // the connection or beginning the transaction throws, tran stays null and the catch
            // skips the rollback.
            System.Data.SqlClient.SqlTransaction tran = null;
            try
            {
                // The inserts share one transaction, so a failure partway rolls back the rows
                // already written, and the error is logged, shown and passed on to the caller.
                System.Data.SqlClient.SqlConnection scn = new System.Data.SqlClient.SqlConnection(connectionString);
                scn.Open();
                tran = scn.BeginTransaction();

                System.Data.SqlClient.SqlCommand sqlCmd1 = scn.CreateCommand();
                sqlCmd1.Transaction = tran;
                // Writes the header row. It has to go in before the items, because every item row
                // carries slipGuid as its InvoiceID and Page_invoiceNo as its InvoiceNo.
                sqlCmd1.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge," +
                                                            "Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, " +
                                                            " PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided, " +
                                                            " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, " +
                                                            " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                                                            " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode )  " +
                                                            " values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge," +
                                                            "@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, " +
                                                            " @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided, " +
                                                            " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, " +
                                                            " @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, " +
                                                            " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode )";
                sqlCmd1.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                sqlCmd1.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                sqlCmd1.Parameters.Add("@EditVersion", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@FinalVersion", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int); 
                sqlCmd1.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Upcharge", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@EnvCharge", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@DepositType", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@DepositCash", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@DepositCheck", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@DepositCredit", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@PickupDiscount", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@PaymentType", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@PaymentCash", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@PaymentCheck", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@PaymentCredit", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@Sign", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@RemainPieces", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@DropDate", System.Data.SqlDbType.DateTime);
                sqlCmd1.Parameters.Add("@DropEmpID", System.Data.SqlDbType.Int);
                sqlCmd1.Parameters.Add("@DueDate", System.Data.SqlDbType.DateTime);
                sqlCmd1.Parameters.Add("@Voided", System.Data.SqlDbType.Bit); 
                sqlCmd1.Parameters.Add("@IsHold", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@IsDelivery", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@IsCharged", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@IsBilled", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@IsQuickDrop", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@QuickDropPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@SplitPieces", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@InvoiceMemo", System.Data.SqlDbType.NText);
                sqlCmd1.Parameters.Add("@IsStorage", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@StorageDueDate", System.Data.SqlDbType.DateTime);
                sqlCmd1.Parameters.Add("@AccountBalance", System.Data.SqlDbType.Money);
                sqlCmd1.Parameters.Add("@IsTextService", System.Data.SqlDbType.Bit);
                sqlCmd1.Parameters.Add("@DCPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@LDPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@ALPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@POPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@OTPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@ShirtPcs", System.Data.SqlDbType.SmallInt);
                sqlCmd1.Parameters.Add("@DCAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@LDAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@ALAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@POAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@OTAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@ShirtAmt", System.Data.SqlDbType.Decimal);
                sqlCmd1.Parameters.Add("@InvoiceStatusCode", System.Data.SqlDbType.SmallInt);
                // The new hold has EditVersion 0 and FinalVersion true. All payment and
                // pickup-discount fields are zero with PaymentType 0, and Sign is false, so the
                // held ticket starts with nothing paid.
                sqlCmd1.Parameters["@ID"].Value = slipGuid;
                sqlCmd1.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                sqlCmd1.Parameters["@EditVersion"].Value = 0;
                sqlCmd1.Parameters["@FinalVersion"].Value = true;
                sqlCmd1.Parameters["@CustomerID"].Value = Page_customerID;
                sqlCmd1.Parameters["@Subtotal"].Value = slip.Subtotal;
                sqlCmd1.Parameters["@Upcharge"].Value = slip.Upcharge;
                sqlCmd1.Parameters["@Discount"].Value = slip.Discount;
                sqlCmd1.Parameters["@Credit"].Value = slip.Credit;
                sqlCmd1.Parameters["@Tax"].Value = slip.Tax;
                sqlCmd1.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                sqlCmd1.Parameters["@Amount"].Value = slip.Amount;
                sqlCmd1.Parameters["@DepositType"].Value = slip.DepositType;
                sqlCmd1.Parameters["@DepositCash"].Value = slip.DepositCash;
                sqlCmd1.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                sqlCmd1.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                sqlCmd1.Parameters["@Balance"].Value = slip.Balance;
                sqlCmd1.Parameters["@PickupDiscount"].Value = 0m;
                sqlCmd1.Parameters["@PaymentType"].Value = 0;
                sqlCmd1.Parameters["@PaymentCash"].Value = 0m;
                sqlCmd1.Parameters["@PaymentCheck"].Value = 0m;
                sqlCmd1.Parameters["@PaymentCredit"].Value = 0m;
                sqlCmd1.Parameters["@Sign"].Value = false;
                sqlCmd1.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces. For example, a 7-piece slip is stored with
                // 7 remaining.
                sqlCmd1.Parameters["@RemainPieces"].Value = slip.Pieces;
                sqlCmd1.Parameters["@DropDate"].Value = DateTime.Now;
                // The invoice's drop employee is the logged-in employee, as on the item and option
                // rows.
                sqlCmd1.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // makeDueDateTime is called again for StorageDueDate below, so both columns get
                // the same due-date computation whether or not IsStorage is set.
                sqlCmd1.Parameters["@DueDate"].Value = makeDueDateTime();
                sqlCmd1.Parameters["@Voided"].Value = false; 
                // IsHold is set true here. This flag is what marks the row as a held ticket rather
                // than a plain drop.
                sqlCmd1.Parameters["@IsHold"].Value = true;
                // IsDelivery is true only when customer.Delivery is exactly the string "True".
                // "true", "False" or a null value all store false, because string equality is
                // case-sensitive and a null string compares unequal without throwing.
                sqlCmd1.Parameters["@IsDelivery"].Value = customer.Delivery == "True" ? true : false; 
                sqlCmd1.Parameters["@IsCharged"].Value = false;
                sqlCmd1.Parameters["@IsBilled"].Value = false;
                sqlCmd1.Parameters["@IsQuickDrop"].Value = false;
                sqlCmd1.Parameters["@QuickDropPcs"].Value = 0;
                sqlCmd1.Parameters["@SplitPieces"].Value = 0;
                sqlCmd1.Parameters["@InvoiceMemo"].Value = strInvoiceMemo;
                // IsStorage comes from the slip, while StorageDueDate on the next line after it is
                // filled in either way.
                sqlCmd1.Parameters["@IsStorage"].Value = slip.IsStorage;
                sqlCmd1.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                sqlCmd1.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                sqlCmd1.Parameters["@IsTextService"].Value = slip.IsTextService;
                sqlCmd1.Parameters["@DCPcs"].Value = slip.DCPcs;
                sqlCmd1.Parameters["@LDPcs"].Value = slip.LDPcs;
                sqlCmd1.Parameters["@ALPcs"].Value = slip.ALPcs;
                sqlCmd1.Parameters["@POPcs"].Value = slip.POPcs;
                sqlCmd1.Parameters["@OTPcs"].Value = slip.OTPcs;
                sqlCmd1.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                sqlCmd1.Parameters["@DCAmt"].Value = slip.DCAmt;
                sqlCmd1.Parameters["@LDAmt"].Value = slip.LDAmt;
                sqlCmd1.Parameters["@ALAmt"].Value = slip.ALAmt;
                sqlCmd1.Parameters["@POAmt"].Value = slip.POAmt;
                sqlCmd1.Parameters["@OTAmt"].Value = slip.OTAmt;
                sqlCmd1.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                sqlCmd1.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;

                sqlCmd1.ExecuteNonQuery();


                // A new command with freshly added parameters is built for each item, all on the
                // same transaction. If slipItems is empty, only the header row is written and
                // committed.
                foreach (SlipItem si in slipItems)
                {
                    System.Data.SqlClient.SqlCommand sqlCmd2 = scn.CreateCommand();
                    sqlCmd2.Transaction = tran;

                    sqlCmd2.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, " +
                                                                    " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, " +
                                                                    " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, " +
                                                                    " Payment,  PickupEmpID, CreateDate,  CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)  " +
                                                                    " values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, " +
                                                                    " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, " +
                                                                    " @PickupEmpID, @CreateDate,  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";
                    sqlCmd2.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier);
                    sqlCmd2.Parameters.Add("@InvoiceID", System.Data.SqlDbType.UniqueIdentifier);
                    sqlCmd2.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@SerialNo", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@SerialRefNo", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@CategoryID", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@ItemID", System.Data.SqlDbType.Int);
                    // Description is declared as VarChar 50 and ItemCode as VarChar 4. Because a
                    // size is declared, SqlClient sends at most that many characters of a longer
                    // value.
                    sqlCmd2.Parameters.Add("@ItemDescription", System.Data.SqlDbType.VarChar, 50);
                    sqlCmd2.Parameters.Add("@ItemCode", System.Data.SqlDbType.VarChar, 4);
                    sqlCmd2.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@SubtotalButAL", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@SubtotalAL", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@ALCode", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@Discount", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@Tax", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@FinalPrice", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@Payment", System.Data.SqlDbType.Money);
                    sqlCmd2.Parameters.Add("@PickupEmpID", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                    sqlCmd2.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 50);
                    sqlCmd2.Parameters.Add("@RemainPieces", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                    sqlCmd2.Parameters.Add("@IsPictureTaken", System.Data.SqlDbType.Bit);
                    sqlCmd2.Parameters.Add("@IsSplit", System.Data.SqlDbType.Bit);
                    sqlCmd2.Parameters.Add("@WorkCode", System.Data.SqlDbType.Int);
                    sqlCmd2.Parameters.Add("@bIndex", System.Data.SqlDbType.SmallInt);
                    sqlCmd2.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                    sqlCmd2.Parameters["@ID"].Value = si.ID;
                    sqlCmd2.Parameters["@InvoiceID"].Value = slipGuid;
                    sqlCmd2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    sqlCmd2.Parameters["@SerialNo"].Value = si.SerialNo;
                    sqlCmd2.Parameters["@SerialRefNo"].Value = si.SerialRefNo;
                    // The CategoryID column is filled from the item's GroupID.
                    sqlCmd2.Parameters["@CategoryID"].Value = si.GroupID;
                    sqlCmd2.Parameters["@ItemID"].Value = si.ItemID;
                    sqlCmd2.Parameters["@ItemDescription"].Value = si.ItemDescription;
                    sqlCmd2.Parameters["@ItemCode"].Value = si.ItemCode;
                    sqlCmd2.Parameters["@Quantity"].Value = si.Quantity;
                    sqlCmd2.Parameters["@Pieces"].Value = si.Pieces;
                    sqlCmd2.Parameters["@Subtotal"].Value = si.Subtotal;
                    sqlCmd2.Parameters["@SubtotalButAL"].Value = si.SubtotalButAL;
                    sqlCmd2.Parameters["@SubtotalAL"].Value = si.SubtotalAL;
                    sqlCmd2.Parameters["@ALCode"].Value = si.ALCode;
                    sqlCmd2.Parameters["@Discount"].Value = si.Discount;
                    sqlCmd2.Parameters["@Tax"].Value = si.Tax;
                    sqlCmd2.Parameters["@FinalPrice"].Value = si.FinalPrice;
                    sqlCmd2.Parameters["@Payment"].Value = si.Payment;
                    // Each new item row gets -1 as PickupEmpID, the current time as CreateDate,
                    // and the logged-in employee as CreateEmpID. Its RemainPieces equals its
                    // Pieces, and Active is true.
                    sqlCmd2.Parameters["@PickupEmpID"].Value = -1;
                    sqlCmd2.Parameters["@CreateDate"].Value = DateTime.Now;
                    sqlCmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null comment is stored as an empty string rather than passed as a null
                    // value.
                    sqlCmd2.Parameters["@Comment"].Value = si.Comment == null ? "" : si.Comment;
                    sqlCmd2.Parameters["@RemainPieces"].Value = si.Pieces;
                    sqlCmd2.Parameters["@IsFuturePrice"].Value = si.IsFuturePrice;
                    sqlCmd2.Parameters["@IsPictureTaken"].Value = si.IsPictureTaken;
                    sqlCmd2.Parameters["@IsSplit"].Value = si.IsSplit;
                    sqlCmd2.Parameters["@WorkCode"].Value = si.WorkCode;
                    sqlCmd2.Parameters["@bIndex"].Value = si.intButtonIndex;
                    sqlCmd2.Parameters["@Active"].Value = true;
                    sqlCmd2.ExecuteNonQuery();

                    // listSlipItemOptions must not be null, because Count is read before the loop.
                    if (si.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption sio in si.listSlipItemOptions)
                        {
                            // Each option row is written right after its item row, on the same
                            // transaction.
                            System.Data.SqlClient.SqlCommand sqlCmd3 = scn.CreateCommand();
                            sqlCmd3.Transaction = tran;

                            sqlCmd3.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, " +
                                                                                " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)  " +
                                                                                " values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, " +
                                                                                " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";
                            sqlCmd3.Parameters.Add("@InvoiceItemID", System.Data.SqlDbType.UniqueIdentifier);
                            sqlCmd3.Parameters.Add("@InvoiceNo", System.Data.SqlDbType.Int);
                            sqlCmd3.Parameters.Add("@ItemSerialNo", System.Data.SqlDbType.SmallInt);
                            sqlCmd3.Parameters.Add("@ItemOptionID", System.Data.SqlDbType.Int);
                            sqlCmd3.Parameters.Add("@Description", System.Data.SqlDbType.VarChar, 50);
                            sqlCmd3.Parameters.Add("@Quantity", System.Data.SqlDbType.SmallInt);
                            sqlCmd3.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 255);
                            sqlCmd3.Parameters.Add("@Subtotal", System.Data.SqlDbType.Money);
                            sqlCmd3.Parameters.Add("@IsStarch", System.Data.SqlDbType.Bit);
                            sqlCmd3.Parameters.Add("@IsAlteration", System.Data.SqlDbType.Bit);
                            sqlCmd3.Parameters.Add("@CreateDate", System.Data.SqlDbType.DateTime);
                            sqlCmd3.Parameters.Add("@CreateEmpID", System.Data.SqlDbType.Int);
                            sqlCmd3.Parameters.Add("@IsFuturePrice", System.Data.SqlDbType.Bit);
                            sqlCmd3.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                            sqlCmd3.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                            // The item link comes from the option's own InvoiceItemID rather than
                            // from si.ID. The serial number, though, is taken from the enclosing
                            // item.
                            sqlCmd3.Parameters["@InvoiceItemID"].Value = sio.InvoiceItemID;
                            sqlCmd3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            sqlCmd3.Parameters["@ItemSerialNo"].Value = si.SerialNo;
                            sqlCmd3.Parameters["@ItemOptionID"].Value = sio.ItemOptionID;
                            // Keeps the Description column within 50 characters by moving any
                            // overflow into Comment. For example, a 62-character description
                            // stores its first 50 characters as Description, and Comment becomes
                            // the last 12 characters, a space, and the option's comment. A null
                            // comment then adds nothing after the space. Description itself must
                            // not be null here.
                            if (sio.Description.Length <= 50)
                            {
                                sqlCmd3.Parameters["@Description"].Value = sio.Description;
                                sqlCmd3.Parameters["@Comment"].Value = sio.Comment;
                            }
                            else if (sio.Description.Length > 50)
                            {
                                // The tail moved into Comment is limited by the Comment
                                // parameter's 255-character size, together with the option's own
                                // comment.
                                sqlCmd3.Parameters["@Description"].Value = sio.Description.Substring(0, 50);
                                sqlCmd3.Parameters["@Comment"].Value = sio.Description.Substring(50) + " " + sio.Comment;
                            }
                            sqlCmd3.Parameters["@Quantity"].Value = sio.Quantity;
                            sqlCmd3.Parameters["@Subtotal"].Value = sio.Subtotal;
                            sqlCmd3.Parameters["@IsStarch"].Value = sio.IsStarch;
                            sqlCmd3.Parameters["@IsAlteration"].Value = sio.IsAlteration;
                            // Unlike the item rows, which stamp DateTime.Now, option rows keep the
                            // CreateDate already held on the option.
                            sqlCmd3.Parameters["@CreateDate"].Value = sio.CreateDate;
                            sqlCmd3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            sqlCmd3.Parameters["@IsFuturePrice"].Value = sio.isFuturePrice;
                            sqlCmd3.Parameters["@Pieces"].Value = sio.Pieces;
                            sqlCmd3.Parameters["@Active"].Value = true;
                            sqlCmd3.ExecuteNonQuery();
                        }
                    }

                }

                // Nothing written above becomes permanent until this commit. The connection is
                // then closed on the success path.
                tran.Commit();
                scn.Close();
            }
            catch (Exception sqlEx)
            {
                if (tran != null)
                {
                    // The connection is read from the transaction before Rollback, because
                    // SqlTransaction.Connection returns null once the transaction has completed,
                    // and it is still needed for closing.
                    System.Data.SqlClient.SqlConnection tranScn = tran.Connection;
                    // A failure during rollback is swallowed, so the original exception is the one
                    // that gets logged, shown and rethrown.
                    try { tran.Rollback(); } catch (Exception) { }
                    if (tranScn != null) tranScn.Close();
                }
                // Errors are both logged to the file and shown to the user, and then passed on,
                // so the caller does not go on as if the ticket were held.
                GlobalModules.writeMessageToFile("Drop-Off : saveHoldInvoice " + sqlEx.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveHoldInvoice " + sqlEx.Message.ToString());
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }

        }

        #region Discount

        /// <summary>
        /// Opens the discount dialog and applies its result to the page's discount state and grid.
        /// Errors are logged and shown but not passed on, unlike saveHoldInvoice.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e) 
        {
            try
            {
                // Discounts are blocked for low employee levels, and the method returns without
                // any message. For example, with blockDiscount 3, an employee at level 2 or 3 is
                // blocked and level 4 is allowed. With blockDiscount 0 nobody is blocked.
                if (Options.blockDiscount >= 1 && SettingInfo.EmpLevel <= Options.blockDiscount)
                {
                    return;
                }

                // Both values are reset before the dialog opens. A cancelled dialog therefore
                // leaves the mode at 0 and boExceptDiscount false, because boExceptDiscount is
                // only set true on OK.
                customer.DiscountPercentOrAmount = 0;
                boExceptDiscount = false;
                
                dlgDropDiscount dialog = new dlgDropDiscount();
                dialog.ShowDialog();

                decimal totalAmt = 0;

                if (dialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Applies changes only when at least one dialog value is non-zero. An OK with
                    // all values zero changes nothing except setting boExceptDiscount.
                    if (dialog.RemoveDiscount != 0 || dialog.Total != 0 || dialog.TotalAmt != 0
                        || (dialog.DiscountDC + dialog.DiscountLD + dialog.DiscountPO + dialog.DiscountAL + dialog.DiscountOT) != 0
                        || (dialog.DiscountDCAmt + dialog.DiscountLDAmt + dialog.DiscountPOAmt + dialog.DiscountALAmt + dialog.DiscountOTAmt) != 0)
                    {

                        if (dialog.RemoveDiscount == 0)
                        {
                            // The category percents are stored before the mode is checked, so they
                            // are kept in both percent and dollar mode.
                            Page_DiscountDC = dialog.DiscountDC;
                            Page_DiscountLD = dialog.DiscountLD;
                            Page_DiscountPO = dialog.DiscountPO;
                            Page_DiscountAL = dialog.DiscountAL;
                            Page_DiscountOT = dialog.DiscountOT;
                            int TotalDiscount = dialog.Total;
                            totalAmt = dialog.TotalAmt;

                            // PercentOrAmount 1 is percent mode, which also recounts through
                            // resetCount; 2 is dollar mode, which copies the per-category flags
                            // (1 = the group shares the amount) and the amount to spread. Any
                            // other value stores the percents but does not regrid.
                            if (dialog.PercentOrAmount == 1) // %
                            {
                                customer.DiscountPercentOrAmount = 1;
                                TotalDiscount = dialog.Total;
                                reOrganizeInvoiceGrid();
                                resetCount();
                            }
                            else if (dialog.PercentOrAmount == 2) // $
                            {
                                customer.DiscountPercentOrAmount = 2;
                                // Dollar mode stores each category's flag and TotalAmt as
                                // Page_DiscountDollarAmount. The grid is rebuilt without calling
                                // resetCount.
                                Page_DiscountDCAmt = dialog.DiscountDCAmt;
                                Page_DiscountLDAmt = dialog.DiscountLDAmt;
                                Page_DiscountPOAmt = dialog.DiscountPOAmt;
                                Page_DiscountALAmt = dialog.DiscountALAmt;
                                Page_DiscountOTAmt = dialog.DiscountOTAmt;
                                Page_DiscountDollarAmount = totalAmt;
                                reOrganizeInvoiceGrid();
                            }
                        }
                        else
                        {
                            // Removal clears both discount labels and the five percent fields,
                            // then strips item-level discounts before regridding. The dollar-mode
                            // Page fields are not changed here, and
                            // customer.DiscountPercentOrAmount stays at the 0 set above.
                            lblDiscount.Content = lblDiscount2.Content = "0.00";
                            Page_DiscountDC = 0;
                            Page_DiscountLD = 0;
                            Page_DiscountPO = 0;
                            Page_DiscountAL = 0;
                            Page_DiscountOT = 0;

                            removeTotalDiscount();
                            reOrganizeInvoiceGrid();
                        }
                    }
                    boExceptDiscount = true; // Discount dialog을 프로그램으로 처리한 것을 표시함
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnDiscount_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the discount on every item with a positive Discount and rebuilds its Subtotal,
        /// Tax and FinalPrice. Items with no discount, or with an ItemCode other than D, L, A, P or
        /// O, are left as they are.
        /// </summary>
        void removeTotalDiscount()
        {
            foreach (SlipItem item in slipItems)
            {
                if (item.Discount > 0)
                {
                    // Each code uses a fixed slot in itemCategories for its tax rate: D uses 0, L
                    // uses 1, A uses 2, P uses 3 and O uses 4. itemCategories must therefore hold
                    // at least five entries.
                    if (item.ItemCode == "D")
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        // The tax is SubtotalButAL times TaxRate percent, rounded to cents. For
                        // example, 10.00 at rate 8 gives 0.80, so FinalPrice is SubtotalAL + 10.00
                        // + 0.80. Math.Round on a decimal rounds a midpoint to even, so 0.825
                        // becomes 0.82.
                        decimal iTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                        iTax = Math.Round(iTax, 2);
                        item.Tax = iTax;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + iTax;
                    }
                    else if (item.ItemCode == "L")
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal iTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                        iTax = Math.Round(iTax, 2);
                        item.Tax = iTax;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + iTax;
                    }
                    else if (item.ItemCode == "A")
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        // Unlike the other codes, the A branch taxes the SubtotalAL part. For
                        // example, a SubtotalAL of 20.00 at rate 5 gives a tax of 1.00, added to
                        // both subtotals in FinalPrice.
                        decimal iTax = item.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                        iTax = Math.Round(iTax, 2);
                        item.Tax = iTax;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + iTax;
                    }
                    else if (item.ItemCode == "P")
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal iTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                        iTax = Math.Round(iTax, 2);
                        item.Tax = iTax;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + iTax;
                    }
                    else if (item.ItemCode == "O")
                    {
                        item.Discount = 0;
                        item.Subtotal = item.SubtotalButAL + item.SubtotalAL;
                        decimal iTax = item.SubtotalButAL * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                        iTax = Math.Round(iTax, 2);
                        item.Tax = iTax;
                        item.FinalPrice = item.SubtotalAL + item.SubtotalButAL + iTax;
                    }
                }
            }
        }

        /// <summary>
        /// Rounds an amount using only its cent digit. The amount is first formatted to two
        /// decimals with the invariant culture, so the decimal point is always a dot. A cent digit
        /// of 0 to 4 is dropped, 5 is kept, and 6 to 9 rounds up a tenth. For example, 12.34
        /// becomes 12.30, 12.35 stays 12.35, and 12.37 becomes 12.40.
        /// </summary>
        decimal treatRounding(decimal parItemDiscount)
        {
            decimal parItemTotalTax;
            parItemTotalTax = 0;
            string tmpTotalTax = parItemDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            int tmpTotalTaxlen = 0;
            // The last character of the formatted string is always a digit, because the format
            // always ends in two decimals. That means the parse cannot fail.
            tmpTotalTaxlen = Convert.ToInt16(tmpTotalTax.Substring(tmpTotalTax.Length - 1, 1));
            if (tmpTotalTaxlen >= 0 && tmpTotalTaxlen <= 4)
            {
                tmpTotalTax = tmpTotalTax.Substring(0, tmpTotalTax.Length - 1);
                tmpTotalTax += "0";
                parItemTotalTax = Convert.ToDecimal(tmpTotalTax, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (tmpTotalTaxlen == 5)
            {
                parItemTotalTax = Convert.ToDecimal(tmpTotalTax, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (tmpTotalTaxlen >= 6 && tmpTotalTaxlen <= 9)
            {
                tmpTotalTax = tmpTotalTax.Substring(0, tmpTotalTax.Length - 1);
                tmpTotalTax += "0";
                // After the last digit is replaced with 0, 0.10 is added, so 12.37 becomes 12.30 +
                // 0.10 = 12.40. A carry such as 12.96 goes to 13.00 correctly, because the
                // addition is done on the decimal value rather than on the string.
                parItemTotalTax = Convert.ToDecimal(tmpTotalTax, System.Globalization.CultureInfo.InvariantCulture) + 0.10m;
            }
            return parItemTotalTax;
        }
        #endregion

    }
}
