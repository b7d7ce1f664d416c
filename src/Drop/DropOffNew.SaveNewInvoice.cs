/*
 * Saves a drop-off invoice and hands out invoice numbers. saveNEWInvoice opens one connection and
 * one transaction, inserts the invoice header row, then one InvoiceItem row per slip item and one
 * InvoiceItemDetails row per item option, and commits only after every insert has run. The item
 * and option rows reuse the header's slipGuid and Page_invoiceNo, so both must already be set
 * before the save starts. The getInvoiceNo variants each return Page_invoiceNo unchanged in edit,
 * hold or quick mode; otherwise they derive a new number from the zSetting table or the Invoice
 * table. The three variants that read zSetting or Invoice have their own logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MainModule.Model;
using MainModule.Common;
using System.Data;
using System.Data.SqlClient;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    /// 
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Writes the current slip, its items and their options as new rows in a single
        /// transaction. On any exception it rolls back whatever was inserted, logs the message and
        /// shows it in a message box, and returns normally. The caller cannot tell success from
        /// failure by a return value.
        /// </summary>
        private void saveNEWInvoice()
        {
            #region InvoiceTable

            // Declared outside the try so the catch block can still reach the transaction, and
            // through it the connection, to roll back.
            SqlTransaction tran = null;
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                cnn.Open();
                // The header, item and option inserts all share this transaction. A failure on the
                // last option row therefore undoes the header row too.
                tran = cnn.BeginTransaction();

                SqlCommand cmd = cnn.CreateCommand();
                // SqlClient refuses to run a command on a connection with a pending local
                // transaction unless the command is enlisted, so every command created below sets
                // Transaction the same way.
                cmd.Transaction = tran;

                cmd.CommandText = "insert into Invoice " +
                    "(ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge," +
                    "Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, " +
                    " PaymentCredit, Sign, Pieces, " +
                    " RemainPieces," +
                    "DropDate, DropEmpID, EditDate, EditEmpID, DueDate, Voided, " +
                    " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, " +
                    " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                    " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode, PickupDate, PickupEmpID, StrCom1, IntCom1, IntCom2, IntCom3, " +
                    " DepositZeroPay, PaymentZeroPay " +
                    " )" +
                    "values " +
                    "( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge," +
                    "@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, " +
                    " @PaymentCredit, @Sign, @Pieces,@RemainPieces,  @DropDate, @DropEmpID, @EditDate, @EditEmpID, @DueDate, @Voided, " +
                    " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, " +
                    " @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, " +
                    " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode, @PickupDate, @PickupEmpID, @StrCom1, @IntCom1, @IntCom2, @IntCom3, " +
                    " @DepositZeroPay, @PaymentZeroPay " +
                    " )";

                // Parameters are bound by name, so the order they are added in need not match the
                // column list. Each name used in the SQL text still needs a parameter here with a
                // matching type.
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
                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                cmd.Parameters.Add("@DueDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@EditDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@EditEmpID", SqlDbType.Int);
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
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom2", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom3", SqlDbType.Int);
               
                cmd.Parameters.Add("@DepositZeroPay", SqlDbType.Decimal);
                cmd.Parameters.Add("@PaymentZeroPay", SqlDbType.Decimal);


                // slipGuid becomes the header's key, and each item row stores it again as
                // InvoiceID. This links item rows to this header.
                cmd.Parameters["@ID"].Value = slipGuid;
                cmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // Each save writes the next edit version after OLDEditVersion and marks it final.
                // For example, an OLDEditVersion of 2 stores 3.
                cmd.Parameters["@EditVersion"].Value = OLDEditVersion + 1;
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
                // A new save always starts with no pickup discount and no signature, whatever the
                // slip holds.
                cmd.Parameters["@PickupDiscount"].Value = 0m;
                cmd.Parameters["@Sign"].Value = false;
                cmd.Parameters["@Pieces"].Value = slip.Pieces;
                cmd.Parameters["@DropDate"].Value = slip.DropDate;
                cmd.Parameters["@DropEmpID"].Value = slip.DropEmpID;

                // A pickup date within the last five years counts as a real pickup. An older or
                // default value, such as DateTime.MinValue, takes the else branch and is stored as
                // not picked up.
                if (slip.PickupDate > DateTime.Now.AddYears(-5)) // if pickupped, apply pickup data
                {
                    cmd.Parameters["@PickupDate"].Value = slip.PickupDate;
                    cmd.Parameters["@PickupEmpID"].Value = slip.PickupEmpID;
                    cmd.Parameters["@PaymentType"].Value = slip.PaymentType;
                    cmd.Parameters["@PaymentCash"].Value = slip.PaymentCash;
                    cmd.Parameters["@PaymentCheck"].Value = slip.PaymentCheck;
                    cmd.Parameters["@PaymentCredit"].Value = slip.PaymentCredit;
                    // The slip's own remaining count is trusted only for a picked-up invoice.
                    cmd.Parameters["@RemainPieces"].Value = slip.RemainPieces;
                }
                else
                {
                    // When not picked up, every dropped piece is still remaining, payment fields
                    // are zeroed, and pickup date and employee are stored as NULL rather than as
                    // the slip's placeholder values.
                    cmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                    cmd.Parameters["@PaymentType"].Value = 0;
                    cmd.Parameters["@PaymentCash"].Value = 0m;
                    cmd.Parameters["@PaymentCheck"].Value = 0m;
                    cmd.Parameters["@PaymentCredit"].Value = 0m;
                    cmd.Parameters["@PickupDate"].Value = System.DBNull.Value;
                    cmd.Parameters["@PickupEmpID"].Value = System.DBNull.Value;
                }

                cmd.Parameters["@DueDate"].Value = makeDueDateTime();
                cmd.Parameters["@EditDate"].Value = DateTime.Now;
                cmd.Parameters["@EditEmpID"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@Voided"].Value = false;
                cmd.Parameters["@IsHold"].Value = false;
                // Delivery is set when the customer record's Delivery string equals "True"
                // exactly, or when the delivery toggle is checked. A null IsChecked counts as
                // unchecked.
                cmd.Parameters["@IsDelivery"].Value = customer.Delivery == "True" || btnDelivery.IsChecked == true ? true : false;
                cmd.Parameters["@IsCharged"].Value = false;
                cmd.Parameters["@IsBilled"].Value = false;
                cmd.Parameters["@IsQuickDrop"].Value = false;
                // Quick-drop, split and memo fields are reset to zero or empty on every save
                // rather than taken from the slip.
                cmd.Parameters["@QuickDropPcs"].Value = 0;
                cmd.Parameters["@SplitPieces"].Value = 0;
                cmd.Parameters["@InvoiceMemo"].Value = "";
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
                // StrCom1 carries Page_SameDayAmount, and the parameter is sized to 10 characters.
                cmd.Parameters["@StrCom1"].Value = Page_SameDayAmount; 
                cmd.Parameters["@IntCom1"].Value = slip.IntCom1;
                cmd.Parameters["@IntCom2"].Value = slip.IntCom2;
                cmd.Parameters["@IntCom3"].Value = slip.IntCom3;
                cmd.Parameters["@StrCom4"].Value = slip.InvoiceType();

                cmd.Parameters["@DepositZeroPay"].Value = slip.DepositZeropay;
                cmd.Parameters["@PaymentZeroPay"].Value = slip.PaymentZeropay;


                // The header is inserted before any item so that the item rows written next can
                // carry its ID and number.
                cmd.ExecuteNonQuery();
                #endregion InvoiceTable



                #region InvoiceItemTable

                // Each item gets a fresh command. Reusing one command would mean adding the same
                // parameter names again on every pass.
                foreach (SlipItem si in slipItems)
                {
                    SqlCommand command = cnn.CreateCommand();
                    command.Transaction = tran;

                    command.CommandText = "insert into InvoiceItem " +
                        "( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, " +
                        " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces,  " +
                        " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice,  " +
                        " Payment, " +
                        " PickupEmpID, " +
                        " CreateDate, " +
                        " CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active) " + 
                        "  values " +
                        "( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces,  " +
                        " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment,  " +
                        " @PickupEmpID, @CreateDate,  " +
                        " @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active " +
                        " )";

                    command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    command.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    command.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    command.Parameters.Add("@CategoryID", SqlDbType.Int);
                    command.Parameters.Add("@ItemID", SqlDbType.Int);
                    command.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    command.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    command.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    command.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    command.Parameters.Add("@Subtotal", SqlDbType.Money);
                    command.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    command.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    command.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    command.Parameters.Add("@Discount", SqlDbType.Money);
                    command.Parameters.Add("@Tax", SqlDbType.Money);
                    command.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    command.Parameters.Add("@Payment", SqlDbType.Money);
                    command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    command.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    command.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    command.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    command.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    command.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    command.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    command.Parameters.Add("@WorkCode", SqlDbType.Int);
                    command.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    command.Parameters.Add("@Active", SqlDbType.Bit);

                    command.Parameters["@ID"].Value = si.ID;
                    command.Parameters["@InvoiceID"].Value = slipGuid;
                    command.Parameters["@InvoiceNo"].Value = Page_invoiceNo;    
                    command.Parameters["@SerialNo"].Value = si.SerialNo;
                    command.Parameters["@SerialRefNo"].Value = si.SerialRefNo;
                    // The item's GroupID is stored in the CategoryID column.
                    command.Parameters["@CategoryID"].Value = si.GroupID;
                    command.Parameters["@ItemID"].Value = si.ItemID;
                    command.Parameters["@ItemDescription"].Value = si.ItemDescription;
                    command.Parameters["@ItemCode"].Value = si.ItemCode;
                    command.Parameters["@Quantity"].Value = si.Quantity;
                    command.Parameters["@Pieces"].Value = si.Pieces;
                    command.Parameters["@Subtotal"].Value = si.Subtotal;
                    command.Parameters["@SubtotalButAL"].Value = si.SubtotalButAL;
                    command.Parameters["@SubtotalAL"].Value = si.SubtotalAL;
                    command.Parameters["@ALCode"].Value = si.ALCode;
                    command.Parameters["@Discount"].Value = si.Discount;
                    command.Parameters["@Tax"].Value = si.Tax;
                    command.Parameters["@FinalPrice"].Value = si.FinalPrice;
                    command.Parameters["@Payment"].Value = si.Payment;
                    // Item rows get a fixed -1 here, unlike the header, which uses NULL for an
                    // invoice that has not been picked up.
                    command.Parameters["@PickupEmpID"].Value = -1;
                    // Each item's create time is read at its own insert, so items in one save can
                    // differ slightly in CreateDate.
                    command.Parameters["@CreateDate"].Value = DateTime.Now;
                    command.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    command.Parameters["@Comment"].Value = si.Comment ?? "";
                    // A new item row starts with all of its pieces remaining, regardless of the
                    // header's pickup state.
                    command.Parameters["@RemainPieces"].Value = si.Pieces;
                    command.Parameters["@IsFuturePrice"].Value = si.IsFuturePrice;
                    command.Parameters["@IsPictureTaken"].Value = si.IsPictureTaken;
                    command.Parameters["@IsSplit"].Value = si.IsSplit;
                    command.Parameters["@WorkCode"].Value = si.WorkCode;
                    command.Parameters["@bIndex"].Value = si.intButtonIndex;
                    command.Parameters["@Active"].Value = true;
                    command.ExecuteNonQuery();



                    #region InvoiceItemDetail

                    // Options are inserted right after their parent item, inside the same
                    // transaction. Accessing Count requires listSlipItemOptions to be non-null, or
                    // the whole save rolls back.
                    if (si.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption sio in si.listSlipItemOptions)
                        {
                            // A fresh command per option, for the same reason as the per-item
                            // command.
                            SqlCommand cmdOption = cnn.CreateCommand();
                            cmdOption.Transaction = tran;

                            cmdOption.CommandText = "insert into InvoiceItemDetails " +
                                "( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID " +
                                ",Description " +
                                ",Quantity " +
                                ",Comment, " +
                                " Subtotal " +
                                ",IsStarch, IsAlteration " +
                                ",CreateDate " +
                                ",CreateEmpID " +
                                ",IsFuturePrice " +
                                ",Pieces, Active) " +
                                "  values " +
                                "( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID " +
                                ",@Description " +
                                ",@Quantity " +
                                ",@Comment, " +
                                " @Subtotal " +
                                ",@IsStarch, @IsAlteration " +
                                ",@CreateDate " +
                                ",@CreateEmpID " +
                                ",@IsFuturePrice " +
                                ",@Pieces, @Active " +
                                " )";

                            cmdOption.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            cmdOption.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            cmdOption.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            cmdOption.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            cmdOption.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmdOption.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            cmdOption.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            cmdOption.Parameters.Add("@Subtotal", SqlDbType.Money);
                            cmdOption.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            cmdOption.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            cmdOption.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            cmdOption.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            cmdOption.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            cmdOption.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            cmdOption.Parameters.Add("@Active", SqlDbType.Bit);

                            // The option's own InvoiceItemID is used, while ItemSerialNo is copied
                            // from the parent item being looped over.
                            cmdOption.Parameters["@InvoiceItemID"].Value = sio.InvoiceItemID;
                            cmdOption.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            cmdOption.Parameters["@ItemSerialNo"].Value = si.SerialNo;
                            cmdOption.Parameters["@ItemOptionID"].Value = sio.ItemOptionID;
                            cmdOption.Parameters["@Quantity"].Value = sio.Quantity;

                            // Reading Length requires Description to be non-null. If it is null,
                            // the exception rolls back the whole save.
                            if (sio.Description.Length <= 50) // description above 50 characters continues in the comment
                            {
                                cmdOption.Parameters["@Description"].Value = sio.Description;
                                cmdOption.Parameters["@Comment"].Value = sio.Comment;
                            }
                            else if (sio.Description.Length > 50)
                            {
                                // The Description parameter holds 50 characters, so longer text is
                                // split. For example, a 62-character description stores its first
                                // 50 characters here, and the remaining 12, a space and the option
                                // comment go into Comment. A null comment leaves just the 12
                                // characters and a trailing space.
                                cmdOption.Parameters["@Description"].Value = sio.Description.Substring(0, 50);
                                cmdOption.Parameters["@Comment"].Value = sio.Description.Substring(50) + " " + sio.Comment;
                            }

                            cmdOption.Parameters["@Subtotal"].Value = sio.Subtotal;
                            cmdOption.Parameters["@IsStarch"].Value = sio.IsStarch;
                            cmdOption.Parameters["@IsAlteration"].Value = sio.IsAlteration;
                            // Unlike item rows, options keep the CreateDate already on the option
                            // object instead of the current time.
                            cmdOption.Parameters["@CreateDate"].Value = sio.CreateDate;
                            cmdOption.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmdOption.Parameters["@IsFuturePrice"].Value = sio.isFuturePrice;
                            cmdOption.Parameters["@Pieces"].Value = sio.Pieces;
                            cmdOption.Parameters["@Active"].Value = true;
                            cmdOption.ExecuteNonQuery();
                        }
                    }

                    #endregion

                }
                #endregion InvoiceItemTable


                // The rows are committed only when every insert has run.
                tran.Commit();
                // Closing after the commit releases the connection on the success path. The catch
                // closes it on the failure path.
                cnn.Close();
            }catch(Exception error)
            {
                // The message goes both to the log file and to the screen. Rows inserted before
                // the failure are rolled back here.
                try
                {
                    // A committed or rolled-back SqlTransaction reports a null Connection. If the
                    // failure came after Commit, or before BeginTransaction assigned tran, no
                    // rollback is attempted.
                    if (tran != null && tran.Connection != null)
                    {
                        // The connection is captured first because Rollback clears
                        // tran.Connection, and it is still needed to close afterward.
                        SqlConnection tranCnn = tran.Connection;
                        tran.Rollback();
                        tranCnn.Close();
                    }
                }
                catch (Exception rollbackError)
                {
                    // A rollback failure is logged on its own line. The original error is then
                    // still logged and shown below.
                    GlobalModules.writeMessageToFile("Drop-Off : saveNewInvoice rollback " + rollbackError.Message.ToString());
                }
                // The same text is written to the log file and shown to the user.
                GlobalModules.writeMessageToFile("Drop-Off : saveNewInvoice " + error.Message.ToString());
                MessageBox.Show("Drop-Off : saveNewInvoice " + error.Message.ToString());
            }
        }

        /// <summary>
        /// Gets the next invoice number by incrementing the "Invoice No" row in zSetting and
        /// reading the result back in one statement. In edit, hold or quick mode it returns the
        /// current Page_invoiceNo instead. On any error it logs, shows a message and returns 0,
        /// leaving Page_invoiceNo unchanged.
        /// </summary>
        private int getInvoiceNo_ADO()
        {
            int intReturn = 0;

            try
            {
                // Only a brand-new drop-off draws a fresh number. Editing, holding or quick mode
                // keep the number already on the page.
                if (!this.Page_boEditMode && !this.Page_boHoldMode && !this.Page_boQuickMode  )
                {
                    SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    cnn.Open();
                    // The increment and the read happen in one UPDATE with OUTPUT. Another caller
                    // therefore cannot read the same value between them. For example, a stored
                    // Value of 1500 becomes 1501, and 1501 is returned.
                    string query = " UPDATE zSetting SET Value = Value + 1  OUTPUT Inserted.Value  WHERE Description = 'Invoice No' ";
                    SqlCommand CMD = new SqlCommand(query, cnn) { CommandType = CommandType.Text };
                    // The cast requires the returned Value to be a string. The string is then
                    // parsed to an int.
                    int newInvoiceNo =  System.Convert.ToInt32((string)CMD.ExecuteScalar());

                    // The new number is stored on the page and returned, so later calls in edit or
                    // hold mode reuse it.
                    intReturn = Page_invoiceNo = newInvoiceNo;
                    cnn.Close();
                }
                else
                {
                    intReturn = Page_invoiceNo;
                }
            }
            catch (Exception error)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + error.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + error.Message.ToString());
            }

            return intReturn;
        }
    
        /// <summary>
        /// Gets the next invoice number from the zSettingInvoiceNo stored procedure's output
        /// parameter. Like the other variants, it keeps Page_invoiceNo in edit, hold or quick mode
        /// and returns 0 after logging any error.
        /// </summary>
        private int getInvoiceNo()
        {
            int intReturn = 0;

            try
            {
                if (!this.Page_boEditMode && !this.Page_boHoldMode && !this.Page_boQuickMode)
                {
                    SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    cnn.Open();

                    // The procedure is called with a single varchar(50) parameter, which becomes
                    // output-only on the next line, so nothing is passed in.
                    SqlCommand CMD = new SqlCommand()
                    {
                        Connection = cnn,
                        CommandType = CommandType.StoredProcedure,
                        CommandText = "zSettingInvoiceNo",
                        Parameters = { { "@Value", SqlDbType.VarChar, 50 } } //Creates a stored procedure SQL Server Command Object
                    };

                    // The direction must be set before execution, or the procedure's value is not
                    // read back into the parameter.
                    CMD.Parameters["@Value"].Direction = ParameterDirection.Output; //Set the parameter direction to Output

                     CMD.ExecuteNonQuery(); //Execute the SP

                    // The output text is converted to an int after the call completes. For
                    // example, "1501" gives 1501.
                    int newInvoiceNo = System.Convert.ToInt32(CMD.Parameters["@Value"].Value);

                    // As in the other variants, the number is kept on the page for later edit or
                    // hold calls and also returned.
                    intReturn = Page_invoiceNo = newInvoiceNo;

                  
                    cnn.Close();
                }
                else
                {
                    intReturn = Page_invoiceNo;
                }
            }
            catch (Exception error)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + error.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + error.Message.ToString());
            }

            return intReturn;
        }

        /// <summary>
        /// Reads the "Invoice No" value from zSetting, adds one, and writes the result back as text
        /// using a second connection. This runs only for a new drop-off whose Page_invoiceNo is
        /// still -1. In every other case it returns the page's current number.
        /// </summary>
        private int getInvoiceNo_0312_2017()
        {
            int intReturn = 0;

           

            try
            {
                // Beyond the mode checks, this variant also requires Page_invoiceNo to be -1, so a
                // number already assigned on this page is kept.
                if (!this.Page_boEditMode && !this.Page_boHoldMode && !this.Page_boQuickMode  && Page_invoiceNo == -1) 
                {
                    
                    SqlConnection cnn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("Select Value From zSetting Where Description = 'Invoice No'",
                                                                            cnn) { CommandType = CommandType.Text });


                    //Fill the DataSet
                    DataSet dataSet = new DataSet();
                    // Fill opens the closed connection itself and closes it again afterward, so
                    // cnn is not opened explicitly.
                    da.Fill(dataSet);
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        // For example, a stored "1500" yields 1501.
                        intReturn = Convert.ToInt32(dataSet.Tables[0].Rows[0]["Value"])+1;
                    }
                    else
                    {
                        // With no "Invoice No" row, numbering starts at 101.
                        intReturn = 101;
                    }


                    SqlConnection cn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    cn.Open(); 
                    SqlCommand cmd = cn.CreateCommand();
                    cmd.CommandText = "Update zSetting Set Value = @Value where Description = 'Invoice No'";
                    // The number is written back as a string, matching the string form that the
                    // other variants read from Value.
                    cmd.Parameters.AddWithValue("@Value", intReturn.ToString());
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                    cn.Close();
                }
                else
                {
                    intReturn = this.Page_invoiceNo;
                }
            }
            catch (Exception error)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + error.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + error.Message.ToString());
                }

            return intReturn;
        }

        /// <summary>
        /// Derives the next invoice number from the Invoice table rather than zSetting, by taking
        /// the highest InvoiceNo and adding one. Like the zSetting-reading variant above, it runs
        /// only for a new drop-off with Page_invoiceNo of -1, and it does not store the result on
        /// the page.
        /// </summary>
        private int getInvoiceNo_0531_2016()
        {
            int intReturn = 0;

            try
            {
                if (!this.Page_boEditMode && !this.Page_boHoldMode && !this.Page_boQuickMode  && this.Page_invoiceNo == -1) 
                {
                   
                    SqlConnection cnn = new SqlConnection(connectionString);
                    // Ordering descending puts the largest existing number in the first row, which
                    // is the only row used.
                    SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("Select InvoiceNo From Invoice order by InvoiceNo Desc ;",
                                                                            cnn) { CommandType = CommandType.Text });


                    //Fill the DataSet
                    DataSet dataSet = new DataSet();
                    da.Fill(dataSet);
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        // For example, if the highest invoice is 2040, this returns 2041.
                        intReturn =Convert.ToInt32(dataSet.Tables[0].Rows[0]["InvoiceNo"]);
                        intReturn++;
                    }
                    else
                    {
                        // An empty Invoice table starts numbering at 101.
                        intReturn = 101;
                    }
                    // Fill has already opened and closed the connection by this point.
                    cnn.Close();
                }
                else
                {
                    intReturn = this.Page_invoiceNo;
                }
            }
            catch (Exception error)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + error.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + error.Message.ToString());
            }

            return intReturn;
        }
    }
}
