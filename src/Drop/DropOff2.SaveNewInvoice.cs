/*
 * Saves a new drop-off invoice to SQL Server and supports the drop-off screen with invoice
 * numbering, due-date selection and prepay discounts. saveNEWInvoice writes the invoice from slip,
 * the items in slipItems and each item's options inside one transaction, using Page_invoiceNo and
 * slipGuid as the shared keys that tie the three tables together. getInvoiceNo draws a number from
 * a counter row in zSetting, and getInvoiceNo_0531_2016 derives one from the highest stored
 * invoice number; outside a plain new drop with no number yet, both return Page_invoiceNo
 * unchanged. btnDueDate_Click updates Page_DueDateTime and slip.IsStorage from a calendar dialog,
 * and calculatePrepayDiscount raises the customer's category discount rates in place before the
 * invoice grid is recomputed.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace MainModule.Drop
{
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {
        public string DisplayChange { get; set; }
        /// <summary>
        /// Writes one Invoice row, then one InvoiceItem row for each entry in slipItems and one
        /// InvoiceItemDetails row for each option of that item, all over one connection and the
        /// transaction tran. Every command must have its Transaction set to tran, because SqlClient
        /// refuses to run a command on a connection with a pending local transaction unless the
        /// command is enlisted in it.
        /// </summary>
        private void saveNEWInvoice()
        {
            // Declared outside the try so the finally block can dispose it even when Open or a
            // later step throws; it stays null if the constructor itself throws, hence the null
            // check there.
            SqlConnection SqlCon = null;
            try
            {
                SqlCon = new SqlConnection(connectionString);
                SqlCon.Open();
                // The transaction begins before any insert, and none of the rows written below are
                // kept unless Commit is reached at the end.
                var tran = SqlCon.BeginTransaction();
                SqlCommand cmd = SqlCon.CreateCommand();
                cmd.Transaction = tran;

                // SQL Server pairs the column list with the values list by position, while the
                // parameters are bound by name. Adding a column therefore means editing the column
                // list, the values list, a Parameters.Add call and a value assignment, keeping the
                // two lists in the same order.
                cmd.CommandText = "insert into Invoice " +
                  "(ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge," +
               "Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck, " +
                " PaymentCredit, Sign, Pieces, " +
                " RemainPieces,DropDate, DropEmpID, EditDate, EditEmpID, DueDate, Voided, " +
               " IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs, " +
               " SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService, " +
                  " DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode" +

                  ")" +
                  "  values" +
                  " ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge," +
               "@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck, " +
                " @PaymentCredit, @Sign, @Pieces, @RemainPieces,  @DropDate, @DropEmpID, @EditDate, @EditEmpID, @DueDate, @Voided, " +
               " @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs, " +
               " @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService, " +
               " @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode"
               + " )";



                // Each parameter is declared with an explicit SqlDbType rather than inferred from
                // its value, so @EditVersion is sent as smallint and the amounts as money whatever
                // .NET type the slip property has.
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

                // slipGuid is the invoice key; the same value is written as InvoiceID on every
                // item row below, which is how the items are tied to this invoice.
                cmd.Parameters["@ID"].Value = slipGuid;
                cmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // The saved row gets the next edit version after OLDEditVersion; for example, an
                // OLDEditVersion of 0 stores 1. FinalVersion is set true on this row.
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
                // A new invoice is stored with nothing paid at pickup: the pickup discount and all
                // payment amounts are zero, PaymentType is 0 and Sign is false. Only the deposit
                // fields carry money, and they are copied from slip.
                cmd.Parameters["@PickupDiscount"].Value = 0.0m;
                cmd.Parameters["@PaymentType"].Value = 0;
                cmd.Parameters["@PaymentCash"].Value = 0.0m;
                cmd.Parameters["@PaymentCheck"].Value = 0.0m;
                cmd.Parameters["@PaymentCredit"].Value = 0.0m;
                cmd.Parameters["@Sign"].Value = false;
                // RemainPieces starts equal to Pieces, so a drop of 5 pieces stores Pieces 5 and
                // RemainPieces 5.
                cmd.Parameters["@Pieces"].Value = slip.Pieces;
                cmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                cmd.Parameters["@DropDate"].Value = slip.DropDate;
                cmd.Parameters["@DropEmpID"].Value = slip.DropEmpID;
                // DueDate and StorageDueDate are each filled by their own call to makeDueDateTime,
                // and EditDate comes from the local clock at save time.
                cmd.Parameters["@DueDate"].Value = makeDueDateTime();
                cmd.Parameters["@EditDate"].Value = DateTime.Now;
                cmd.Parameters["@EditEmpID"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@Voided"].Value = false;
                cmd.Parameters["@IsHold"].Value = false;
                // Delivery is set when the customer's Delivery text equals "True" exactly, with a
                // case-sensitive comparison, or when the delivery toggle is checked. A null
                // IsChecked counts as not checked.
                cmd.Parameters["@IsDelivery"].Value = (customer.Delivery == "True" || this.btnDelivery.IsChecked == true) ? true : false;
                cmd.Parameters["@IsCharged"].Value = false;
                cmd.Parameters["@IsBilled"].Value = false;

                // An invoice saved through this path has zero quick-drop and split counts and an
                // empty memo.
                cmd.Parameters["@IsQuickDrop"].Value = false;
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

                // All inserts run in one transaction, so nothing is kept in the tables if a later
                // item or option insert throws.
                cmd.ExecuteNonQuery();


                // Items are inserted in the order of slipItems, each with a fresh command; an
                // empty list leaves only the invoice row.
                foreach (SlipItem si in this.slipItems)
                {
                    SqlCommand icmd = SqlCon.CreateCommand();
                    icmd.Transaction = tran;

                    // The same positional pairing of columns and values applies here as in the
                    // invoice insert above.
                    icmd.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo, " +
                   " CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces, " +
                   " Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice, " +
                   " Payment,  PickupEmpID, CreateDate, " +
                   " CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, " +
                    " IsSplit, WorkCode, bIndex, Active" +
                   " )" +
                   "  values" +
                   " ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo," +
                   " @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces, " +
                   " @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, " +
                   " @Payment,  @PickupEmpID, @CreateDate, " +
                   " @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, " +
                   " @IsSplit, @WorkCode, @bIndex, @Active " +
                   " )";

                    icmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    icmd.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    icmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    icmd.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@CategoryID", SqlDbType.Int);
                    icmd.Parameters.Add("@ItemID", SqlDbType.Int);
                    // These VarChar parameters carry a size, so a longer description, code or
                    // comment is cut to 50, 4 or 50 characters before it is sent.
                    icmd.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    icmd.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    icmd.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                    icmd.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    icmd.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    icmd.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@Discount", SqlDbType.Money);
                    icmd.Parameters.Add("@Tax", SqlDbType.Money);
                    icmd.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    icmd.Parameters.Add("@Payment", SqlDbType.Money);
                    icmd.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    icmd.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    icmd.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    icmd.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    icmd.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    icmd.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    icmd.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    icmd.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    icmd.Parameters.Add("@WorkCode", SqlDbType.Int);
                    icmd.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    icmd.Parameters.Add("@Active", SqlDbType.Bit);

                    // The item keeps its own key from si.ID, while InvoiceID and InvoiceNo repeat
                    // the invoice's values, so an item row can be matched to its invoice by either
                    // one.
                    icmd.Parameters["@ID"].Value = si.ID;
                    icmd.Parameters["@InvoiceID"].Value = slipGuid;
                    icmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    icmd.Parameters["@SerialNo"].Value = si.SerialNo;
                    icmd.Parameters["@SerialRefNo"].Value = si.SerialRefNo;
                    // The CategoryID column takes the item's GroupID.
                    icmd.Parameters["@CategoryID"].Value = si.GroupID;
                    icmd.Parameters["@ItemID"].Value = si.ItemID;
                    icmd.Parameters["@ItemDescription"].Value = si.ItemDescription;
                    icmd.Parameters["@ItemCode"].Value = si.ItemCode;
                    icmd.Parameters["@Quantity"].Value = si.Quantity;
                    icmd.Parameters["@Pieces"].Value = si.Pieces;
                    icmd.Parameters["@Subtotal"].Value = si.Subtotal;
                    icmd.Parameters["@SubtotalButAL"].Value = si.SubtotalButAL;
                    icmd.Parameters["@SubtotalAL"].Value = si.SubtotalAL;
                    icmd.Parameters["@ALCode"].Value = si.ALCode;
                    icmd.Parameters["@Discount"].Value = si.Discount;
                    icmd.Parameters["@Tax"].Value = si.Tax;
                    icmd.Parameters["@FinalPrice"].Value = si.FinalPrice;
                    icmd.Parameters["@Payment"].Value = si.Payment;
                    // PickupEmpID is stored as -1 at drop-off. CreateDate is read from the clock
                    // separately for each item, so items in one save can differ slightly in time.
                    icmd.Parameters["@PickupEmpID"].Value = -1;
                    icmd.Parameters["@CreateDate"].Value = DateTime.Now;
                    icmd.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null item comment is stored as an empty string rather than passed on as a
                    // null Value.
                    icmd.Parameters["@Comment"].Value = (si.Comment == null) ? "" : si.Comment;
                    // RemainPieces again starts at the item's Pieces. bIndex takes intButtonIndex,
                    // and Active is always true for rows written here.
                    icmd.Parameters["@RemainPieces"].Value = si.Pieces;
                    icmd.Parameters["@IsFuturePrice"].Value = si.IsFuturePrice;
                    icmd.Parameters["@IsPictureTaken"].Value = si.IsPictureTaken;
                    icmd.Parameters["@IsSplit"].Value = si.IsSplit;
                    icmd.Parameters["@WorkCode"].Value = si.WorkCode;
                    icmd.Parameters["@bIndex"].Value = si.intButtonIndex;
                    icmd.Parameters["@Active"].Value = true;

                    icmd.ExecuteNonQuery();


                    // Options are inserted right after their item row, inside the same
                    // transaction. listSlipItemOptions must not be null, because its Count is read
                    // before the loop runs.
                    if (si.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption op in si.listSlipItemOptions)
                        {
                            SqlCommand IOcmd = SqlCon.CreateCommand();
                            IOcmd.Transaction = tran;

                            IOcmd.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID " +
                                ",Description ,Quantity ,Comment,  Subtotal " +
                                ",IsStarch, IsAlteration " +
                                ",CreateDate ,CreateEmpID  " +
                                ",IsFuturePrice " +
                                ",Pieces, Active" +
                                 " )" +
                                 "  values" +
                                 " ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID " +
                                 ",@Description ,@Quantity ,@Comment,  @Subtotal " +
                                 ",@IsStarch, @IsAlteration " +
                                 ",@CreateDate ,@CreateEmpID  " +
                                  ",@IsFuturePrice " +
                                 ",@Pieces, @Active " +
                                 " )";

                            // Item Details
                            IOcmd.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            // Each option row is tied to its item through op.InvoiceItemID and the
                            // item's SerialNo, and to the invoice through Page_invoiceNo. Unlike
                            // item rows, its CreateDate comes from the option itself rather than
                            // from the clock.
                            IOcmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            IOcmd.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            IOcmd.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            IOcmd.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            IOcmd.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            IOcmd.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            IOcmd.Parameters.Add("@Subtotal", SqlDbType.Money);
                            IOcmd.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            IOcmd.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            IOcmd.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            IOcmd.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            IOcmd.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            IOcmd.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            IOcmd.Parameters.Add("@Active", SqlDbType.Bit);

                            IOcmd.Parameters["@InvoiceItemID"].Value = op.InvoiceItemID;
                            IOcmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            IOcmd.Parameters["@ItemSerialNo"].Value = si.SerialNo;
                            IOcmd.Parameters["@ItemOptionID"].Value = op.ItemOptionID;
                            IOcmd.Parameters["@Description"].Value = op.Description;
                            IOcmd.Parameters["@Quantity"].Value = op.Quantity;
                            IOcmd.Parameters["@Comment"].Value = op.Comment;
                            IOcmd.Parameters["@Subtotal"].Value = op.Subtotal;
                            IOcmd.Parameters["@IsStarch"].Value = op.IsStarch;
                            IOcmd.Parameters["@IsAlteration"].Value = op.IsAlteration;
                            IOcmd.Parameters["@CreateDate"].Value = op.CreateDate;
                            IOcmd.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            IOcmd.Parameters["@IsFuturePrice"].Value = op.isFuturePrice;
                            IOcmd.Parameters["@Pieces"].Value = op.Pieces;
                            IOcmd.Parameters["@Active"].Value = true;

                            IOcmd.ExecuteNonQuery();

                        }

                    }
                }

                // Commit runs only when every insert above has succeeded. If any insert throws,
                // control jumps to the catch without committing, and disposing the connection in
                // the finally ends the pending transaction without keeping its rows.
                tran.Commit();
                SqlCon.Close();

            }
            catch (Exception ex)
            {
                // Errors are logged and shown, then rethrown so the caller does not carry on as
                // though the save finished.
                GlobalModules.writeMessageToFile("Drop-Off : saveNewInvoice " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : saveNewInvoice " + ex.Message.ToString());
                // throw; rethrows the same exception with its stack trace intact, and the finally
                // block still disposes the connection as the exception leaves the method.
                throw;
            }
            finally
            {
                if (SqlCon != null) SqlCon.Dispose();
            }

        }

        /// <summary>
        /// Returns the invoice number for the screen. It takes a fresh number from the zSetting
        /// counter when the page is a plain new drop with no number yet, and otherwise returns the
        /// number already held in Page_invoiceNo.
        /// </summary>
        private int getInvoiceNo()
        {
            int intInvoiceNo = 0;

            // One statement raises the stored number and returns the new value, so two screens
            // cannot read the same value and hand out the same number.
            String sql = "Update zSetting Set Value = Value + 1 Output Inserted.Value Where Description = 'Invoice No'";

            try
            {
                // A -1 in Page_invoiceNo marks that no number has been assigned. In edit, hold or
                // quick mode no new number is drawn, so a -1 held in those modes is returned as it
                // is.
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode && Page_invoiceNo == -1)
                {
                    // The counter uses DBConnectionInfo.dbConnectionString, while the save uses
                    // the connectionString field. Fill opens the closed connection itself and
                    // closes it again when done, so the connection is not left open after the
                    // call.
                    SqlConnection myConnection0 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    SqlDataAdapter myCommand0 = new SqlDataAdapter(new SqlCommand(sql, myConnection0)
                    { CommandType = CommandType.Text });
                    DataSet ds0 = new DataSet();
                    myCommand0.Fill(ds0);

                    if (ds0.Tables[0].Rows.Count > 0)
                    {
                        // The setting is stored as text and converted here. For example, a stored
                        // "1500" is raised to "1501", and 1501 is returned.
                        intInvoiceNo = Convert.ToInt32(ds0.Tables[0].Rows[0]["Value"]);
                    }
                    else
                    {
                        // With no 'Invoice No' setting row, numbering starts at 101. The UPDATE
                        // above matches no row in that case, so nothing is stored and the next
                        // call again returns 101.
                        intInvoiceNo = 101;
                    }

                    myConnection0.Close();
                }
                else
                {
                    intInvoiceNo = Page_invoiceNo;
                }
            }
            catch (Exception ex)
            {
                // On failure the method still returns intInvoiceNo, which is then 0.
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
            }

            return intInvoiceNo;

        }
        /// <summary>
        /// Derives the next number from the Invoice table instead of the counter. It reads the
        /// InvoiceNo column sorted in descending order, takes the first row as the highest and adds
        /// one. For example, with invoices 1499 and 1500 stored it returns 1501, and with no
        /// invoices it returns 101.
        /// </summary>
        private int getInvoiceNo_0531_2016()
        {
            int intInvoiceNo = 0;

            try
            {

                // This is the same mode and -1 guard as in getInvoiceNo; in every other case the
                // stored Page_invoiceNo is returned.
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode && Page_invoiceNo == -1)
                {

                    // Only the first row of the sorted result is used.
                    String sql = "Select InvoiceNo From Invoice order by InvoiceNo Desc ;";

                    SqlConnection myConnection1 = new SqlConnection(connectionString);

                    SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sql, myConnection1)
                    {
                        CommandType = System.Data.CommandType.Text
                    });

                    DataSet ds = new DataSet();

                    myCommand.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToInt32 throws on a NULL InvoiceNo. That exception, like any SQL
                        // error, goes to the catch, and the method then returns 0.
                        intInvoiceNo = Convert.ToInt32(ds.Tables[0].Rows[0]["InvoiceNo"]);

                        intInvoiceNo++;
                    }
                    else
                    {
                        intInvoiceNo = 101;
                    }
                    myConnection1.Close();
                }
                else
                {
                    intInvoiceNo = Page_invoiceNo;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
            }

            return intInvoiceNo;

        }

        /// <summary>
        /// Opens the calendar dialog seeded from the three due-date labels and Page_DueDateTime. On
        /// OK it copies the chosen day, date, time and storage choice back into the labels,
        /// Page_DueDateTime and slip.IsStorage.
        /// </summary>
        private void btnDueDate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                dlgCalendar DueDate = new dlgCalendar();
                // The time label holds the time followed by a two-letter AM or PM suffix. For
                // "10:30PM", the last two characters give DueAMPM "PM" and the rest gives DueTime
                // "10:30". A label shorter than two characters makes Substring throw, which the
                // catch then logs and shows.
                DueDate.DueAMPM = lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2);             // PM
                DueDate.DueTime = lblDueTime.Content.ToString().Substring(0, lblDueTime.Content.ToString().Length - 2);
                DueDate.DueDay = lblDueDay.Content.ToString();                                                                              // Mon
                DueDate.DueDate = lblDueDate.Content.ToString();
                DueDate.DueYear = Page_DueDateTime.Year;
                DueDate.DueDateTime = Page_DueDateTime;

                DueDate.ShowDialog();

                // Any result other than OK, such as closing the dialog, leaves the labels,
                // Page_DueDateTime and slip unchanged.
                if (DueDate.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    lblDueDay.Content = DueDate.DueDay;
                    lblDueDate.Content = DueDate.DueDate;
                    // The time and suffix are joined back without a space, which is the form the
                    // parsing above expects the next time the dialog opens.
                    lblDueTime.Content = DueDate.DueTime + DueDate.DueAMPM;
                    Page_DueDateTime = DueDate.DueDateTime;
                    slip.IsStorage = DueDate.boStorage;

                    // Same-day is decided by comparing the short date strings of the chosen date
                    // and of today, so the time of day is ignored. The surcharge is recomputed
                    // only when both same-day settings are positive.
                    if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
                    {
                        if (Common.Options.SameDayOption > 0 && Common.Options.SameDaySurchargeValue > 0)
                        {
                            reOrganizeInVoiceSurchargePercentAndGrid();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Decides whether today allows a prepay discount. When prepay applies, it raises each of
        /// the customer's category discounts to the prepay rate where that rate is higher, then
        /// redraws the invoice discounts and counts.
        /// </summary>
        private void calculatePrepayDiscount()
        {
            try
            {
                bool canAllowDiscount = false;
                // decCurrentDiscountAmt is cleared on every call, before any check, even when no
                // discount ends up being allowed.
                this.decCurrentDiscountAmt = 0.0m;
                // boEveryday overrides the weekday flags; otherwise the flag for the current local
                // weekday decides. DayOfWeek.ToString returns the enum member names, so these
                // cases match under any culture.
                if (Common.Discount.boEveryday) canAllowDiscount = true;
                else
                {
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Common.Discount.boSunday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;
                        case "Monday":
                            if (Common.Discount.boMonday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;
                        case "Tuesday":
                            if (Common.Discount.boTuesday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;
                        case "Wednesday":
                            if (Common.Discount.boWednesday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;

                        case "Thursday":
                            if (Common.Discount.boThursday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;

                        case "Friday":
                            if (Common.Discount.boFriday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;

                        case "Saturday":
                            if (Common.Discount.boSaturday)
                                canAllowDiscount = true;
                            else
                                canAllowDiscount = false;
                            break;
                    }
                }

                // Nothing below runs unless boPrepayDiscount is set and today is allowed.
                if (this.boPrepayDiscount)
                {
                    if (canAllowDiscount)
                    {
                        // Each category is raised only when its prepay rate is strictly higher, so
                        // a customer already at or above that rate keeps it, and the customer
                        // object is changed in place. For example, with DC 5, LD 0 and both prepay
                        // rates at 10, DC and LD both become 10 and " DC LD" is appended to
                        // discountCategory. discountPrepayPercent ends as "10" from LD, because
                        // each raise overwrites it, so the check order DC, LD, PO, AL, OT decides
                        // which rate is kept last.
                        if (Common.Discount.DCPrepay > customer.DiscountDC)
                        {
                            customer.DiscountDC = Common.Discount.DCPrepay;
                            this.discountCategory += " DC";
                            this.discountPrepayPercent = this.customer.DiscountDC.ToString();
                        }
                        if (Common.Discount.LDPrepay > customer.DiscountLD)
                        {
                            customer.DiscountLD = Common.Discount.LDPrepay;
                            this.discountCategory += " LD";
                            this.discountPrepayPercent = this.customer.DiscountLD.ToString();
                        }
                        if (Common.Discount.POPrepay > customer.DiscountPO)
                        {
                            customer.DiscountPO = Common.Discount.POPrepay;
                            this.discountCategory += " PO";
                            this.discountPrepayPercent = this.customer.DiscountPO.ToString();
                        }
                        if (Common.Discount.ALPrepay > customer.DiscountAL)
                        {
                            customer.DiscountAL = Common.Discount.ALPrepay;
                            this.discountCategory += " AL";
                            this.discountPrepayPercent = this.customer.DiscountAL.ToString();
                        }
                        if (Common.Discount.OTPrepay > customer.DiscountOT)
                        {
                            customer.DiscountOT = Common.Discount.OTPrepay;
                            this.discountCategory += " OT";
                            this.discountPrepayPercent = this.customer.DiscountOT.ToString();
                        }
                        // TrimStart removes the leading space that each appended code carries; in
                        // the example above, with an empty discountCategory to begin with, " DC
                        // LD" becomes "DC LD".
                        this.discountCategory = this.discountCategory.TrimStart();

                        // The grid is reorganised when any category discount is positive, whether
                        // it was raised here or was already set on the customer. resetCount runs
                        // every time this branch is entered.
                        if (customer.DiscountDC + customer.DiscountLD + customer.DiscountAL + customer.DiscountPO + customer.DiscountOT > 0)
                        {
                            reOrganizeInVoiceDiscountPercentAndGrid();
                        }

                        resetCount();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only shown in a message box. Unlike the other methods, they are
                // not written to the log file, and the exception is not rethrown.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

    }
}
