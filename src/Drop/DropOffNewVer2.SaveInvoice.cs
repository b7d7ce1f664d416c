/*
 * Writes one new drop-off invoice to SQL Server inside a single transaction: first an Invoice row
 * built from the slip totals and page fields, then an InvoiceItem row for each entry in slipItems,
 * and an InvoiceItemDetails row for each option attached to that item. Every command runs on the
 * same connection and transaction, so the commit at the end makes all rows visible together. Any
 * exception rolls back whatever was inserted, closes the connection, logs the message and shows it
 * in a message box. It reads class state (slip, slipItems, slipGuid, Page_invoiceNo,
 * Page_customerID, customer, strInvoiceMemo, connectionString), so those must be populated before
 * it is called. Only after a successful commit does it copy the customer ID and due date into
 * GlobalValue.
 */
using System;
using System.Windows;
using MainModule.Model;
using System.Data.SqlClient;
using System.Data;
using MainModule.Common;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        #region save invoice
        /// <summary>
        /// Takes no arguments and returns nothing, and the catch does not rethrow, so a failed save
        /// returns normally; the caller gets no result or exception, and the only signs of failure
        /// are the log line and the message box.
        /// </summary>
        private void saveInvoice()
        {
            // The connection and transaction are declared outside the try so the catch can test
            // them for null and clean up whichever of them was actually created.
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                // Opening happens inside the try, so a bad connection string or an unreachable
                // server also ends in the catch, with tran still null.
                conn = new SqlConnection(connectionString);
                conn.Open();
                // Starting the transaction before any insert lets the invoice, item and detail
                // rows be undone together if a later insert fails.
                tran = conn.BeginTransaction();
                SqlCommand sqlCmd = conn.CreateCommand();
                // SqlClient requires a command on a connection with a pending local transaction to
                // carry that transaction; without this assignment ExecuteNonQuery would throw
                // instead of inserting.
                sqlCmd.Transaction = tran;
                // The column list and the values list must stay in the same order, since SQL pairs
                // them by position; the @names are then matched to parameters by name, so adding a
                // column means editing both lists and adding a parameter.
                sqlCmd.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck,  PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided,  IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs,  SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService,  DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode, StrCom1 ) "
                                + " values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck,  @PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided,  @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs,  @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService,  @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode, @StrCom1 )";

                // Each parameter is declared with an explicit SqlDbType before any value is set;
                // SmallInt columns hold -32768 to 32767, so a piece count outside that range fails
                // at execution and rolls back the whole save.
                sqlCmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                sqlCmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                sqlCmd.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                sqlCmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Upcharge", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Discount", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Credit", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Tax", SqlDbType.Money);
                sqlCmd.Parameters.Add("@EnvCharge", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Amount", SqlDbType.Money);
                sqlCmd.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@DepositCash", SqlDbType.Money);
                sqlCmd.Parameters.Add("@DepositCheck", SqlDbType.Money);
                sqlCmd.Parameters.Add("@DepositCredit", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Balance", SqlDbType.Money);
                sqlCmd.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                sqlCmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                sqlCmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                sqlCmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                sqlCmd.Parameters.Add("@Sign", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@DropEmpID", SqlDbType.Int);
                sqlCmd.Parameters.Add("@DueDate", SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@Voided", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@IsHold", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@IsCharged", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@IsBilled", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                sqlCmd.Parameters.Add("@IsStorage", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@AccountBalance", SqlDbType.Money);
                sqlCmd.Parameters.Add("@IsTextService", SqlDbType.Bit);
                sqlCmd.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@POAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                sqlCmd.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);
                // StrCom1 is a 10-character VarChar and is filled from Page_SameDayAmount.
                sqlCmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);

                // slipGuid is the invoice key and is reused as InvoiceID on every item row, which
                // is how the item rows point back to this invoice.
                sqlCmd.Parameters["@ID"].Value = slipGuid;
                sqlCmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // A new invoice is written with EditVersion 0 and FinalVersion true.
                sqlCmd.Parameters["@EditVersion"].Value = 0;
                sqlCmd.Parameters["@FinalVersion"].Value = true;
                sqlCmd.Parameters["@CustomerID"].Value = Page_customerID;
                sqlCmd.Parameters["@Subtotal"].Value = slip.Subtotal;
                sqlCmd.Parameters["@Upcharge"].Value = slip.Upcharge;
                sqlCmd.Parameters["@Discount"].Value = slip.Discount;
                sqlCmd.Parameters["@Credit"].Value = slip.Credit;
                sqlCmd.Parameters["@Tax"].Value = slip.Tax;
                sqlCmd.Parameters["@EnvCharge"].Value = slip.EnvCharge;
                sqlCmd.Parameters["@Amount"].Value = slip.Amount;
                sqlCmd.Parameters["@DepositType"].Value = slip.DepositType;
                sqlCmd.Parameters["@DepositCash"].Value = slip.DepositCash;
                sqlCmd.Parameters["@DepositCheck"].Value = slip.DepositCheck;
                sqlCmd.Parameters["@DepositCredit"].Value = slip.DepositCredit;
                sqlCmd.Parameters["@Balance"].Value = slip.Balance;
                // The payment columns (PickupDiscount, PaymentType, PaymentCash, PaymentCheck,
                // PaymentCredit) and Sign are written as fixed zero or false values; only the
                // deposit columns carry amounts from the slip.
                sqlCmd.Parameters["@PickupDiscount"].Value = 0.00m;
                sqlCmd.Parameters["@PaymentType"].Value = 0;
                sqlCmd.Parameters["@PaymentCash"].Value = 0.00m;
                sqlCmd.Parameters["@PaymentCheck"].Value = 0.00m;
                sqlCmd.Parameters["@PaymentCredit"].Value = 0.00m;
                sqlCmd.Parameters["@Sign"].Value = false;
                sqlCmd.Parameters["@Pieces"].Value = slip.Pieces;
                // RemainPieces starts equal to Pieces, so a fresh invoice has all of its pieces
                // outstanding.
                sqlCmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                // DropDate uses the local machine clock at the moment this parameter is filled.
                sqlCmd.Parameters["@DropDate"].Value = DateTime.Now;
                sqlCmd.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // makeDueDateTime is called separately for DueDate, StorageDueDate and
                // GlobalValue.previousCustomerDueDate, so each of those values comes from its own
                // call.
                sqlCmd.Parameters["@DueDate"].Value = makeDueDateTime();
                sqlCmd.Parameters["@Voided"].Value = false;
                sqlCmd.Parameters["@IsHold"].Value = false;
                // Delivery is true when the customer's Delivery string is exactly "True" (ordinal,
                // case-sensitive) or the delivery toggle is checked; IsChecked is a nullable bool,
                // so a null state counts as unchecked. Example: Delivery "true" with the button
                // unchecked gives false.
                sqlCmd.Parameters["@IsDelivery"].Value = (customer.Delivery == "True" || btnDelivery.IsChecked == true);
                sqlCmd.Parameters["@IsCharged"].Value = false;
                sqlCmd.Parameters["@IsBilled"].Value = false;
                sqlCmd.Parameters["@IsQuickDrop"].Value = false;
                sqlCmd.Parameters["@QuickDropPcs"].Value = 0;
                sqlCmd.Parameters["@SplitPieces"].Value = 0;
                // InvoiceMemo is sent as NText, so its length is not capped by the parameter
                // declaration.
                sqlCmd.Parameters["@InvoiceMemo"].Value = strInvoiceMemo;
                sqlCmd.Parameters["@IsStorage"].Value = slip.IsStorage;
                sqlCmd.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                sqlCmd.Parameters["@AccountBalance"].Value = slip.AccountBalance;
                sqlCmd.Parameters["@IsTextService"].Value = slip.IsTextService;
                sqlCmd.Parameters["@DCPcs"].Value = slip.DCPcs;
                sqlCmd.Parameters["@LDPcs"].Value = slip.LDPcs;
                sqlCmd.Parameters["@ALPcs"].Value = slip.ALPcs;
                sqlCmd.Parameters["@POPcs"].Value = slip.POPcs;
                sqlCmd.Parameters["@OTPcs"].Value = slip.OTPcs;
                sqlCmd.Parameters["@ShirtPcs"].Value = slip.ShirtPcs;
                sqlCmd.Parameters["@DCAmt"].Value = slip.DCAmt;
                sqlCmd.Parameters["@LDAmt"].Value = slip.LDAmt;
                sqlCmd.Parameters["@ALAmt"].Value = slip.ALAmt;
                sqlCmd.Parameters["@POAmt"].Value = slip.POAmt;
                sqlCmd.Parameters["@OTAmt"].Value = slip.OTAmt;
                sqlCmd.Parameters["@ShirtAmt"].Value = slip.ShirtAmt;
                sqlCmd.Parameters["@InvoiceStatusCode"].Value = slip.InvoiceStatusCode;
                sqlCmd.Parameters["@StrCom1"].Value = Page_SameDayAmount;
                // The invoice row is inserted before any item row; all of them share the open
                // transaction, so nothing is committed yet.
                sqlCmd.ExecuteNonQuery();


                // Save the slip item information
                
                    foreach (SlipItem item in slipItems)
                    {
                        // Each line gets a new command on the same open connection and
                        // transaction. If a later item fails, the invoice row and earlier items
                        // are rolled back with the rest of the save.
                        SqlCommand cmdItem = conn.CreateCommand();
                        cmdItem.Transaction = tran;
                        cmdItem.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, "
                                            + " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, "
                                            + " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, "
                                            + " Payment,  PickupEmpID, CreateDate,  CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) "
                                            + " values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, "
                                            + " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, "
                                            + " @PickupEmpID, @CreateDate,  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";
                        // Because cmdItem is a fresh command for each item, its full parameter set
                        // is declared again on every pass of the loop.
                        cmdItem.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                        cmdItem.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                        cmdItem.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                        cmdItem.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@CategoryID", SqlDbType.Int);
                        cmdItem.Parameters.Add("@ItemID", SqlDbType.Int);
                        cmdItem.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                        cmdItem.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                        cmdItem.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@Subtotal", SqlDbType.Money);
                        cmdItem.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                        cmdItem.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                        cmdItem.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@Discount", SqlDbType.Money);
                        cmdItem.Parameters.Add("@Tax", SqlDbType.Money);
                        cmdItem.Parameters.Add("@FinalPrice", SqlDbType.Money);
                        cmdItem.Parameters.Add("@Payment", SqlDbType.Money);
                        cmdItem.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                        cmdItem.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                        cmdItem.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                        cmdItem.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                        cmdItem.Parameters.Add("@RemainPieces", SqlDbType.Int);
                        cmdItem.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                        cmdItem.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                        cmdItem.Parameters.Add("@IsSplit", SqlDbType.Bit);
                        cmdItem.Parameters.Add("@WorkCode", SqlDbType.Int);
                        cmdItem.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                        cmdItem.Parameters.Add("@Active", SqlDbType.Bit);

                        // The item row's key is the item's own ID; option rows later link through
                        // their own InvoiceItemID, not through this value, so the two must already
                        // agree for the details to point at this row.
                        cmdItem.Parameters["@ID"].Value = item.ID;
                        cmdItem.Parameters["@InvoiceID"].Value = slipGuid;
                        cmdItem.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                        cmdItem.Parameters["@SerialNo"].Value = item.SerialNo;
                        cmdItem.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                        // The CategoryID column is filled from the item's GroupID.
                        cmdItem.Parameters["@CategoryID"].Value = item.GroupID;
                        cmdItem.Parameters["@ItemID"].Value = item.ItemID;
                        cmdItem.Parameters["@ItemDescription"].Value = item.ItemDescription;
                        cmdItem.Parameters["@ItemCode"].Value = item.ItemCode;
                        cmdItem.Parameters["@Quantity"].Value = item.Quantity;
                        cmdItem.Parameters["@Pieces"].Value = item.Pieces;
                        cmdItem.Parameters["@Subtotal"].Value = item.Subtotal;
                        cmdItem.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                        cmdItem.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                        cmdItem.Parameters["@ALCode"].Value = item.ALCode;
                        cmdItem.Parameters["@Discount"].Value = item.Discount;
                        cmdItem.Parameters["@Tax"].Value = item.Tax;
                        cmdItem.Parameters["@FinalPrice"].Value = item.FinalPrice;
                        cmdItem.Parameters["@Payment"].Value = item.Payment;
                        // PickupEmpID is written as -1 at drop-off; no employee value is taken for
                        // it here.
                        cmdItem.Parameters["@PickupEmpID"].Value = -1;
                        // CreateDate is read from the clock for each item, so item rows can differ
                        // slightly from the invoice's DropDate and from each other.
                        cmdItem.Parameters["@CreateDate"].Value = DateTime.Now;
                        cmdItem.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                        // A null item comment is written as an empty string rather than sent as a
                        // null value.
                        cmdItem.Parameters["@Comment"].Value = (item.Comment == null) ? "" : item.Comment;
                        // RemainPieces mirrors Pieces as the invoice row does, though this
                        // parameter is declared Int rather than SmallInt.
                        cmdItem.Parameters["@RemainPieces"].Value = item.Pieces;
                        cmdItem.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                        cmdItem.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                        cmdItem.Parameters["@IsSplit"].Value = item.IsSplit;
                        cmdItem.Parameters["@WorkCode"].Value = item.WorkCode;
                        // The bIndex column receives the item's intButtonIndex.
                        cmdItem.Parameters["@bIndex"].Value = item.intButtonIndex;
                        cmdItem.Parameters["@Active"].Value = true;
                        cmdItem.ExecuteNonQuery();

                        // The Count test only skips an empty option list; foreach over an empty
                        // list would insert nothing either way.
                        if (item.listSlipItemOptions.Count > 0)
                        {
                            foreach (SlipItemOption itemOption in item.listSlipItemOptions)
                            {
                                // Each option gets its own command on the same connection and
                                // transaction, so a failing option insert also undoes the invoice
                                // and every earlier item.
                                SqlCommand cmdItemDetail = conn.CreateCommand();
                                cmdItemDetail.Transaction = tran;
                                cmdItemDetail.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID "
                                                          + ",Description ,Quantity ,Comment, "
                                                          + " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active) "
                                                          + " values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID "
                                                          + ",@Description ,@Quantity ,@Comment, "
                                                          + " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";
                                cmdItemDetail.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                                cmdItemDetail.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                                cmdItemDetail.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                                cmdItemDetail.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                                cmdItemDetail.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                                cmdItemDetail.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                                cmdItemDetail.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                                cmdItemDetail.Parameters.Add("@Subtotal", SqlDbType.Money);
                                cmdItemDetail.Parameters.Add("@IsStarch", SqlDbType.Bit);
                                cmdItemDetail.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                                cmdItemDetail.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                                cmdItemDetail.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                                cmdItemDetail.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                                cmdItemDetail.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                                cmdItemDetail.Parameters.Add("@Active", SqlDbType.Bit);

                                cmdItemDetail.Parameters["@InvoiceItemID"].Value = itemOption.InvoiceItemID;
                                cmdItemDetail.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                                // ItemSerialNo comes from the parent item, tying each detail row
                                // to the line it belongs to on this invoice.
                                cmdItemDetail.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                                cmdItemDetail.Parameters["@ItemOptionID"].Value = itemOption.ItemOptionID;
                                cmdItemDetail.Parameters["@Quantity"].Value = itemOption.Quantity;

                                // Descriptions longer than the 50-character Description column are
                                // split. Example: a 62-character description stores its first 50
                                // characters in Description and moves the remaining 12, a space
                                // and the option's Comment into Comment.
                                if (itemOption.Description.Length <= 50)
                                {
                                    cmdItemDetail.Parameters["@Description"].Value = itemOption.Description;
                                    // When the description fits, a null option comment is written
                                    // as an empty string.
                                    cmdItemDetail.Parameters["@Comment"].Value = (itemOption.Comment == null) ? "" : itemOption.Comment;
                                }
                                else if (itemOption.Description.Length > 50)
                                {
                                    cmdItemDetail.Parameters["@Description"].Value = itemOption.Description.Substring(0, 50);
                                    // In this branch a null Comment concatenates as empty in C#,
                                    // so the stored comment becomes the overflow text followed by
                                    // a trailing space.
                                    cmdItemDetail.Parameters["@Comment"].Value = itemOption.Description.Substring(50) + " " + itemOption.Comment;
                                }
                                // The option's Subtotal is written as Money, the same type the
                                // invoice and item subtotals use.
                                cmdItemDetail.Parameters["@Subtotal"].Value = itemOption.Subtotal;

                                cmdItemDetail.Parameters["@IsStarch"].Value = itemOption.IsStarch;
                                cmdItemDetail.Parameters["@IsAlteration"].Value = itemOption.IsAlteration;
                                // Unlike item rows, the detail row's CreateDate is taken from the
                                // option itself instead of the current clock.
                                cmdItemDetail.Parameters["@CreateDate"].Value = itemOption.CreateDate;
                                // The logged-in employee from SettingInfo is recorded on the
                                // detail row, as on the invoice and item rows.
                                cmdItemDetail.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                                cmdItemDetail.Parameters["@IsFuturePrice"].Value = itemOption.isFuturePrice;
                                cmdItemDetail.Parameters["@Pieces"].Value = itemOption.Pieces;
                                cmdItemDetail.Parameters["@Active"].Value = true;

                                // This insert runs once per option, still inside the shared
                                // transaction.
                                cmdItemDetail.ExecuteNonQuery();
                            }
                        }
                    }
                

                // If an insert throws, control jumps to the catch, which rolls back and closes the
                // connection instead.
                tran.Commit();
                // The connection is closed only after the commit has succeeded.
                conn.Close();
                // GlobalValue is updated only on this success path, so a failed save leaves the
                // previous customer ID and due date as they were.
                GlobalValue.PreviousCustomerID = customer.ID;
                GlobalValue.previousCustomerDueDate = makeDueDateTime();

            }
            catch (Exception e)
            {
                // tran is still null when the failure happened before BeginTransaction, for
                // example when Open threw.
                if (tran != null)
                {
                    // Any exception from Rollback itself, for example on a connection that is
                    // already broken, is swallowed so the close, log and message below still run.
                    try { tran.Rollback(); } catch { }
                }
                // conn is null only if the SqlConnection constructor threw; otherwise it is closed
                // whether or not the rollback succeeded.
                if (conn != null)
                    conn.Close();
                // The failure is logged with a fixed "Drop-Off : saveInvoice" prefix before the
                // same text is shown to the user.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + e.Message.ToString());
                // The message box blocks until it is dismissed, and the method then returns
                // without rethrowing, so code after the call runs as if the save had finished.
                MessageBox.Show("Drop-Off : saveInvoice " + e.Message.ToString());
            }
        }
        #endregion

    }
}
