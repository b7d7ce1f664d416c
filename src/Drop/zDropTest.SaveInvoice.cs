/*
 * Saves the current drop-off slip as one invoice header row, one row per slip item and one row per
 * option on each item, all inside a single SQL transaction on a new connection. The header is
 * inserted first, then each item, with that item's options inserted right after it; Commit runs
 * only after the last insert succeeds. All values come from instance state shared with the rest of
 * the control (slipGuid, Page_invoiceNo, Page_customerID, slip, slipItems, customer) and from
 * SettingInfo.EmployeeID. Any exception is written to a log file and shown in a message box
 * instead of being thrown, and the connection is disposed on every path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Practices.Prism.Mvvm;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Speech.Synthesis;
using System.Drawing.Printing;
using zRCustomerList;

namespace MainModule.Drop
{
    /// <summary>
    /// zDropTest.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// save invoice
        /// </summary>
        private void saveInvoice()
        {

            // Declared outside the try so the finally block can still reach it; it stays null if
            // the constructor throws, which is why the finally checks for null.
            SqlConnection conn = null;
            try
            {
                // A new connection is opened on each save, so this method holds no connection
                // between calls and depends only on connectionString being set beforehand.
                conn = new SqlConnection(this.connectionString);
                conn.Open();
                // The header, item and option inserts all share this one transaction, so the
                // invoice is stored all or nothing. If any insert throws, Commit is never reached
                // and none of the rows from this call become permanent.
                var tran = conn.BeginTransaction();

                SqlCommand cmd = conn.CreateCommand();
                // On a connection with a pending transaction, SqlCommand refuses to execute unless
                // its Transaction property is that transaction, so every command created below
                // sets it too.
                cmd.Transaction = tran;
                // The column list and the values list must stay in the same order and have the
                // same count. Adding a column means adding it here, declaring its parameter and
                // giving it a value.
                cmd.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, "
                                   + "Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount, "
                                   + "DepositType, DepositCash, DepositCheck, DepositCredit, Balance, "
                                   + "PickupDiscount, PaymentType, PaymentCash, PaymentCheck, "
                                   + "PaymentCredit, Sign, Pieces, RemainPieces, DropDate, DropEmpID, DueDate, Voided, "
                                   + "IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, "
                                   + "SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, "
                                   + "DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode "
                                   + " ) "
                                + "values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, "
                                   + "@Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount, "
                                   + "@DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, "
                                   + "@PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, "
                                   + "@PaymentCredit, @Sign, @Pieces, @RemainPieces, @DropDate, @DropEmpID, @DueDate, @Voided, "
                                   + "@IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, "
                                   + "@SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, "
                                   + "@DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode "
                                   + " ) ";

                // Amount columns use SqlDbType.Money, counts use SmallInt, and flags use Bit. The
                // per-category amounts at the end use Decimal instead.
                cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                cmd.Parameters.Add("@EditVersion", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FinalVersion", SqlDbType.Bit);
                cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                cmd.Parameters.Add("@Upcharge", SqlDbType.Money);
                cmd.Parameters.Add("@Discount", SqlDbType.Money);
                cmd.Parameters.Add("@Credit", SqlDbType.Money);
                cmd.Parameters.Add("@Tax", SqlDbType.Money);
                cmd.Parameters.Add("@EnvCharge", SqlDbType.Money);
                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                cmd.Parameters.Add("@DepositType", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DepositCash", SqlDbType.Money);
                cmd.Parameters.Add("@DepositCheck", SqlDbType.Money);
                cmd.Parameters.Add("@DepositCredit", SqlDbType.Money);
                cmd.Parameters.Add("@Balance", SqlDbType.Money);
                cmd.Parameters.Add("@PickupDiscount", SqlDbType.Money);
                cmd.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                cmd.Parameters.Add("@PaymentCash", SqlDbType.Money);
                cmd.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                cmd.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                cmd.Parameters.Add("@Sign", SqlDbType.Bit);
                cmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                cmd.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@DropEmpID", SqlDbType.Int);
                cmd.Parameters.Add("@DueDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@Voided", SqlDbType.Bit);
                cmd.Parameters.Add("@IsHold", SqlDbType.Bit);
                cmd.Parameters.Add("@IsDelivery", SqlDbType.Bit);
                cmd.Parameters.Add("@IsCharged", SqlDbType.Bit);
                cmd.Parameters.Add("@IsBilled", SqlDbType.Bit);
                cmd.Parameters.Add("@IsQuickDrop", SqlDbType.Bit);
                cmd.Parameters.Add("@QuickDropPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                cmd.Parameters.Add("@InvoiceMemo", SqlDbType.NText);
                cmd.Parameters.Add("@IsStorage", SqlDbType.Bit);
                cmd.Parameters.Add("@StorageDueDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@AccountBalance", SqlDbType.Money);
                cmd.Parameters.Add("@IsTextService", SqlDbType.Bit);
                cmd.Parameters.Add("@DCPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@LDPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ALPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@POPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@OTPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ShirtPcs", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DCAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@LDAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@ALAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@POAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@OTAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@ShirtAmt", SqlDbType.Decimal);
                cmd.Parameters.Add("@InvoiceStatusCode", SqlDbType.SmallInt);

                // slipGuid is the invoice's primary key and is reused below as InvoiceID on every
                // item row, which is what links the items to this header.
                cmd.Parameters["@ID"].Value = this.slipGuid;
                cmd.Parameters["@InvoiceNo"].Value = this.Page_invoiceNo;
                // A newly saved invoice is written with edit version 0 and FinalVersion true.
                cmd.Parameters["@EditVersion"].Value = 0;
                cmd.Parameters["@FinalVersion"].Value = true;
                cmd.Parameters["@CustomerID"].Value = this.Page_customerID;
                cmd.Parameters["@Subtotal"].Value = this.slip.Subtotal;
                cmd.Parameters["@Upcharge"].Value = this.slip.Upcharge;
                cmd.Parameters["@Discount"].Value = this.slip.Discount;
                cmd.Parameters["@Credit"].Value = this.slip.Credit;
                cmd.Parameters["@Tax"].Value = this.slip.Tax;
                cmd.Parameters["@EnvCharge"].Value = this.slip.EnvCharge;
                cmd.Parameters["@Amount"].Value = this.slip.Amount;
                cmd.Parameters["@DepositType"].Value = this.slip.DepositType;
                cmd.Parameters["@DepositCash"].Value = this.slip.DepositCash;
                cmd.Parameters["@DepositCheck"].Value = this.slip.DepositCheck;
                cmd.Parameters["@DepositCredit"].Value = this.slip.DepositCredit;
                cmd.Parameters["@Balance"].Value = this.slip.Balance;
                // Pickup and payment columns start at zero or false. Only the deposit fields carry
                // amounts taken from the slip at drop-off.
                cmd.Parameters["@PickupDiscount"].Value = Decimal.Zero;
                cmd.Parameters["@PaymentType"].Value = 0;
                cmd.Parameters["@PaymentCash"].Value = Decimal.Zero;
                cmd.Parameters["@PaymentCheck"].Value = Decimal.Zero;
                cmd.Parameters["@PaymentCredit"].Value = Decimal.Zero;
                cmd.Parameters["@Sign"].Value = false;
                cmd.Parameters["@Pieces"].Value = this.slip.Pieces;
                // RemainPieces starts equal to Pieces. For example, a slip with 5 pieces is saved
                // with 5 remaining.
                cmd.Parameters["@RemainPieces"].Value = this.slip.Pieces;
                // The timestamp is taken when this line runs. Each item row below takes its own
                // DateTime.Now, so the times can differ slightly.
                cmd.Parameters["@DropDate"].Value = DateTime.Now;
                // EmployeeID also becomes CreateEmpID on every item and option row, so the whole
                // invoice is tagged with the same employee.
                cmd.Parameters["@DropEmpID"].Value = SettingInfo.EmployeeID;
                // StorageDueDate below calls the same helper, so both columns get the value
                // makeDueDateTime produces at the moment of each call.
                cmd.Parameters["@DueDate"].Value = makeDueDateTime();
                cmd.Parameters["@Voided"].Value = false;
                cmd.Parameters["@IsHold"].Value = false;
                // The comparison is exact and case-sensitive. A Delivery value of "True" gives
                // true, while "true", "1" or null give false. The extra conversion to 1 or 0 and
                // back leaves that result unchanged.
                cmd.Parameters["@IsDelivery"].Value = ((this.customer.Delivery == "True") ? 1 : 0) == 1 ? true : false; ;
                cmd.Parameters["@IsCharged"].Value = false;
                cmd.Parameters["@IsBilled"].Value = false;
                cmd.Parameters["@IsQuickDrop"].Value = false;
                cmd.Parameters["@QuickDropPcs"].Value = 0;
                cmd.Parameters["@SplitPieces"].Value = 0;
                // The memo is always saved empty here; no memo text from the slip is written.
                cmd.Parameters["@InvoiceMemo"].Value = "";
                cmd.Parameters["@IsStorage"].Value = this.slip.IsStorage;
                cmd.Parameters["@StorageDueDate"].Value = makeDueDateTime();
                cmd.Parameters["@AccountBalance"].Value = this.slip.AccountBalance;
                cmd.Parameters["@IsTextService"].Value = this.slip.IsTextService;
                cmd.Parameters["@DCPcs"].Value = this.slip.DCPcs;
                cmd.Parameters["@LDPcs"].Value = this.slip.LDPcs;
                cmd.Parameters["@ALPcs"].Value = this.slip.ALPcs;
                cmd.Parameters["@POPcs"].Value = this.slip.POPcs;
                cmd.Parameters["@OTPcs"].Value = this.slip.OTPcs;
                cmd.Parameters["@ShirtPcs"].Value = this.slip.ShirtPcs;
                cmd.Parameters["@DCAmt"].Value = this.slip.DCAmt;
                cmd.Parameters["@LDAmt"].Value = this.slip.LDAmt;
                cmd.Parameters["@ALAmt"].Value = this.slip.ALAmt;
                cmd.Parameters["@POAmt"].Value = this.slip.POAmt;
                cmd.Parameters["@OTAmt"].Value = this.slip.OTAmt;
                cmd.Parameters["@ShirtAmt"].Value = this.slip.ShirtAmt;
                cmd.Parameters["@InvoiceStatusCode"].Value = this.slip.InvoiceStatusCode;

                // The header must be inserted before the items, because the item rows that follow
                // refer to it through slipGuid and Page_invoiceNo.
                cmd.ExecuteNonQuery();

                // If slipItems is empty, only the header row is saved. Each item becomes one
                // InvoiceItem row, followed at once by its option rows.
                foreach (SlipItem item in this.slipItems)
                {
                    // Each item gets a fresh command, so its parameter collection is built from
                    // scratch rather than reusing the one from the previous item.
                    SqlCommand cmd1 = conn.CreateCommand();
                    cmd1.Transaction = tran;
                    // As with the header, the column and value lists must match one to one, and
                    // every name here needs a matching parameter below.
                    cmd1.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, "
                                                           + "CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, "
                                                           + "Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, "
                                                           + "Payment, "
                                                           + "PickupEmpID, CreateDate, "
                                                           + "CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)"
                                                 + "  values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, "
                                                           + "@Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment, "
                                                           + "@PickupEmpID, @CreateDate, "
                                                           + "@CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active )";

                    cmd1.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    cmd1.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    cmd1.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmd1.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@CategoryID", SqlDbType.Int);
                    cmd1.Parameters.Add("@ItemID", SqlDbType.Int);
                    // Because a size is given, at most 50 characters of the description and 4 of
                    // the item code are sent.
                    cmd1.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    cmd1.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    cmd1.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@Subtotal", SqlDbType.Money);
                    cmd1.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    cmd1.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    cmd1.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@Discount", SqlDbType.Money);
                    cmd1.Parameters.Add("@Tax", SqlDbType.Money);
                    cmd1.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    cmd1.Parameters.Add("@Payment", SqlDbType.Money);
                    cmd1.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    cmd1.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    cmd1.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    cmd1.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    // RemainPieces is declared as Int here, while Pieces is SmallInt. Both receive
                    // item.Pieces.
                    cmd1.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    cmd1.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    cmd1.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    cmd1.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    cmd1.Parameters.Add("@WorkCode", SqlDbType.Int);
                    cmd1.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@Active", SqlDbType.Bit);

                    // The item keeps the ID it already holds rather than getting a new one here.
                    // InvoiceNo is copied onto every row alongside the InvoiceID link.
                    cmd1.Parameters["@ID"].Value = item.ID;
                    cmd1.Parameters["@InvoiceID"].Value = this.slipGuid;
                    cmd1.Parameters["@InvoiceNo"].Value = this.Page_invoiceNo;
                    cmd1.Parameters["@SerialNo"].Value = item.SerialNo;
                    cmd1.Parameters["@SerialRefNo"].Value = item.SerialRefNo;
                    // The CategoryID column is filled from the item's GroupID.
                    cmd1.Parameters["@CategoryID"].Value = item.GroupID;
                    cmd1.Parameters["@ItemID"].Value = item.ItemID;
                    cmd1.Parameters["@ItemDescription"].Value = item.ItemDescription;
                    cmd1.Parameters["@ItemCode"].Value = item.ItemCode;
                    cmd1.Parameters["@Quantity"].Value = item.Quantity;
                    cmd1.Parameters["@Pieces"].Value = item.Pieces;
                    cmd1.Parameters["@Subtotal"].Value = item.Subtotal;
                    cmd1.Parameters["@SubtotalButAL"].Value = item.SubtotalButAL;
                    cmd1.Parameters["@SubtotalAL"].Value = item.SubtotalAL;
                    cmd1.Parameters["@ALCode"].Value = item.ALCode;
                    cmd1.Parameters["@Discount"].Value = item.Discount;
                    cmd1.Parameters["@Tax"].Value = item.Tax;
                    cmd1.Parameters["@FinalPrice"].Value = item.FinalPrice;
                    cmd1.Parameters["@Payment"].Value = item.Payment;
                    cmd1.Parameters["@PickupEmpID"].Value = -1;
                    // CreateDate is taken per item at insert time, unlike option rows, which store
                    // the option's own CreateDate.
                    cmd1.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmd1.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null item comment is stored as an empty string. For example, null becomes
                    // "", and "spot on collar" is stored unchanged up to the 50-character size.
                    cmd1.Parameters["@Comment"].Value = item.Comment == null ? "" : item.Comment;
                    // As in the header, each item starts with all of its pieces remaining.
                    cmd1.Parameters["@RemainPieces"].Value = item.Pieces;
                    cmd1.Parameters["@IsFuturePrice"].Value = item.IsFuturePrice;
                    cmd1.Parameters["@IsPictureTaken"].Value = item.IsPictureTaken;
                    cmd1.Parameters["@IsSplit"].Value = item.IsSplit;
                    cmd1.Parameters["@WorkCode"].Value = item.WorkCode;
                    // The bIndex column stores the item's intButtonIndex.
                    cmd1.Parameters["@bIndex"].Value = item.intButtonIndex;
                    cmd1.Parameters["@Active"].Value = true;

                    cmd1.ExecuteNonQuery();

                    // The loop below already does nothing on an empty list. A null
                    // listSlipItemOptions throws at Count and goes to the catch, with nothing
                    // committed.
                    if (item.listSlipItemOptions.Count > 0)
                    {

                        foreach (SlipItemOption option in item.listSlipItemOptions)
                        {
                            // Each option gets its own command, bound to the same transaction, so
                            // option rows are rolled back together with their item and header.
                            SqlCommand cmd2 = conn.CreateCommand();
                            cmd2.Transaction = tran;
                            // The option table has no ID column in this insert, so any key for
                            // these rows must come from the database. Rows are tied to their item
                            // through InvoiceItemID, InvoiceNo and ItemSerialNo.
                            cmd2.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment, "
                                             + " Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)"
                                             + "  values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment, "
                                             + " @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active )";

                            cmd2.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            cmd2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            cmd2.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            cmd2.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            cmd2.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            // Option comments are allowed up to 255 characters, while item
                            // comments are capped at 50.
                            cmd2.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            cmd2.Parameters.Add("@Subtotal", SqlDbType.Money);
                            cmd2.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            cmd2.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            cmd2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            cmd2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            cmd2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            cmd2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            cmd2.Parameters.Add("@Active", SqlDbType.Bit);

                            // The link to the parent item comes from the option's own
                            // InvoiceItemID. The serial number, by contrast, comes from the
                            // enclosing item.
                            cmd2.Parameters["@InvoiceItemID"].Value = option.InvoiceItemID;
                            cmd2.Parameters["@InvoiceNo"].Value = this.Page_invoiceNo;
                            cmd2.Parameters["@ItemSerialNo"].Value = item.SerialNo;
                            cmd2.Parameters["@ItemOptionID"].Value = option.ItemOptionID;
                            cmd2.Parameters["@Description"].Value = option.Description;
                            cmd2.Parameters["@Quantity"].Value = option.Quantity;
                            cmd2.Parameters["@Comment"].Value = option.Comment;
                            cmd2.Parameters["@Subtotal"].Value = option.Subtotal;
                            cmd2.Parameters["@IsStarch"].Value = option.IsStarch;
                            cmd2.Parameters["@IsAlteration"].Value = option.IsAlteration;
                            // The option keeps the creation time it already carries instead of the
                            // time of this save.
                            cmd2.Parameters["@CreateDate"].Value = option.CreateDate;
                            cmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmd2.Parameters["@IsFuturePrice"].Value = option.isFuturePrice;
                            cmd2.Parameters["@Pieces"].Value = option.Pieces;
                            // Every row written by this method, whether item or option, is
                            // inserted as active.
                            cmd2.Parameters["@Active"].Value = true;

                            cmd2.ExecuteNonQuery();
                        }
                    }
                }
                // The connection is also released in the finally block on every path.
                tran.Commit();
                // Close is reached only after a successful commit. On the error path the
                // connection is not closed here.
                conn.Close();
            }
            catch (Exception err)
            {
                // The exception is logged before the message box is shown, so the log entry is
                // written even though the box blocks until the user dismisses it.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + err.Message.ToString());
                // The method returns normally after this, so callers cannot tell from the call
                // itself whether the invoice was saved.
                MessageBox.Show("Drop-Off : saveInvoice " + err.Message.ToString());
            }
            finally
            {
                // Dispose runs after both success and failure. On success it follows Close, and on
                // failure it releases the connection along with its uncommitted transaction.
                if (conn != null) conn.Dispose();
            }
        }
    }
}
