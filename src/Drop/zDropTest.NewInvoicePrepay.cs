/*
 * Runs the prepay step of a drop-off screen and writes the new invoice to SQL Server.
 * btnPrepay_Click snapshots the slip items and the customer's five category discounts, then calls
 * calculatePrepayDiscount, which may raise those discounts and reprice the grid. It then opens a
 * prepay dialog with totals read back from the on-screen labels. On OK it takes an invoice number
 * from getInvoiceNo, records the deposit, spreads it over the items and opens the cash drawer. On
 * cancel it restores the snapshot. saveNEWInvoice reads the shared slip, slipItems, slipGuid and
 * Page_invoiceNo state and inserts invoice, item and option rows in one transaction.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace MainModule.Drop
{
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Inserts one Invoice row, then one InvoiceItem row for each entry in slipItems, then one
        /// InvoiceItemDetails row for each option of that item. All commands share one connection
        /// and one transaction, so either every row lands or none does. The header must go first
        /// because each item row points back to it through slipGuid, and each option row points to
        /// its item.
        /// </summary>
        private void saveNEWInvoice()
        {
            SqlConnection conn = null;
            try
            {
                // The connection is opened here and disposed in finally, on both the success path
                // and the error path.
                conn = new SqlConnection(connectionString);
                conn.Open();
                // Every command created below must have its Transaction set to tran. SqlClient
                // rejects a command that runs on a connection with a pending local transaction
                // when the command is not enlisted in that transaction.
                var tran = conn.BeginTransaction();
                SqlCommand cmd = conn.CreateCommand();
                cmd.Transaction = tran;
                // The column list and the values list are matched by position, so a column added
                // to one list must be added at the same place in the other, and a parameter must
                // be declared and assigned below.
                cmd.CommandText = "insert into Invoice (ID, InvoiceNo, EditVersion, FinalVersion, CustomerID, Subtotal, Upcharge, Discount, Credit, Tax, EnvCharge,Amount,  DepositType, DepositCash, DepositCheck, DepositCredit, Balance, PickupDiscount, PaymentType, PaymentCash, PaymentCheck,  PaymentCredit, Sign, Pieces,  RemainPieces,DropDate, DropEmpID, EditDate, EditEmpID, DueDate, Voided,  IsHold, IsDelivery, IsCharged, IsBilled, IsQuickDrop, QuickDropPcs,  SplitPieces, InvoiceMemo, IsStorage, StorageDueDate, AccountBalance, IsTextService,  DCPcs, LDPcs, ALPcs, POPcs, OTPcs, ShirtPcs, DCAmt, LDAmt, ALAmt, POAmt, OTAmt, ShirtAmt, InvoiceStatusCode )" +
                                 "   values ( @ID, @InvoiceNo, @EditVersion, @FinalVersion, @CustomerID, @Subtotal, @Upcharge, @Discount, @Credit, @Tax, @EnvCharge,@Amount,  @DepositType, @DepositCash, @DepositCheck, @DepositCredit, @Balance, @PickupDiscount, @PaymentType, @PaymentCash, @PaymentCheck,  @PaymentCredit, @Sign, @Pieces, @RemainPieces,  @DropDate, @DropEmpID, @EditDate, @EditEmpID, @DueDate, @Voided,  @IsHold, @IsDelivery, @IsCharged, @IsBilled, @IsQuickDrop, @QuickDropPcs,  @SplitPieces, @InvoiceMemo, @IsStorage, @StorageDueDate, @AccountBalance, @IsTextService,  @DCPcs, @LDPcs, @ALPcs, @POPcs, @OTPcs, @ShirtPcs, @DCAmt, @LDAmt, @ALAmt, @POAmt, @OTAmt, @ShirtAmt, @InvoiceStatusCode )";

                // Parameters are declared with explicit SQL types first and given values
                // afterwards. Amounts go in as Money, except the per-category amounts, which use
                // Decimal. Piece counts use SmallInt, so a count above 32767 would fail on
                // conversion.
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

                // The same slipGuid becomes the invoice ID here and the InvoiceID of every item
                // row below, and that shared value is what links them.
                cmd.Parameters["@ID"].Value = slipGuid;
                cmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                // The version is one past OLDEditVersion. For example, an OLDEditVersion of 0
                // gives a row with EditVersion 1, which is also marked as the final version.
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
                // All pickup and payment fields start at zero, and Sign starts as false. Money
                // collected by the prepay dialog is held in the Deposit fields set above, not
                // here.
                cmd.Parameters["@PickupDiscount"].Value = 0.0M;
                cmd.Parameters["@PaymentType"].Value = 0;
                cmd.Parameters["@PaymentCash"].Value = 0.0M;
                cmd.Parameters["@PaymentCheck"].Value = 0.0M;
                cmd.Parameters["@PaymentCredit"].Value = 0.0M;
                cmd.Parameters["@Sign"].Value = false;
                // RemainPieces starts equal to Pieces, so a new invoice has every piece still
                // outstanding.
                cmd.Parameters["@Pieces"].Value = slip.Pieces;
                cmd.Parameters["@RemainPieces"].Value = slip.Pieces;
                cmd.Parameters["@DropDate"].Value = slip.DropDate;
                cmd.Parameters["@DropEmpID"].Value = slip.DropEmpID;
                // makeDueDateTime() is called once here and again for StorageDueDate, so both
                // columns take whatever each call returns.
                cmd.Parameters["@DueDate"].Value = makeDueDateTime();
                // EditDate comes from the local clock at the moment of saving, while DropDate
                // comes from the slip.
                cmd.Parameters["@EditDate"].Value = DateTime.Now;
                cmd.Parameters["@EditEmpID"].Value = SettingInfo.EmployeeID;
                cmd.Parameters["@Voided"].Value = false;
                cmd.Parameters["@IsHold"].Value = false;
                // Delivery is true only when customer.Delivery is exactly the string "True". Any
                // other text, including "true" or an empty string, stores false.
                cmd.Parameters["@IsDelivery"].Value = customer.Delivery == "True" ? true : false;
                cmd.Parameters["@IsCharged"].Value = false;
                cmd.Parameters["@IsBilled"].Value = false;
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
                // The header is inserted first, before any item, and nothing is committed yet.
                cmd.ExecuteNonQuery();

                // Each item gets its own command with a fresh parameter set. Reusing cmd2 across
                // iterations would mean adding the same parameter names twice.
                foreach (SlipItem itemInfo in slipItems)
                {
                    SqlCommand cmd2 = conn.CreateCommand();
                    cmd2.Transaction = tran;
                    cmd2.CommandText = "insert into InvoiceItem ( ID, InvoiceID, InvoiceNo, SerialNo, SerialRefNo,  CategoryID, ItemID, ItemDescription, ItemCode, Quantity, Pieces,  Subtotal, SubtotalButAL, SubtotalAL, ALCode, Discount, Tax, FinalPrice,  Payment,  PickupEmpID, CreateDate,  CreateEmpID, Comment, RemainPieces, IsFuturePrice, IsPictureTaken, IsSplit, WorkCode, bIndex, Active)   values ( @ID, @InvoiceID, @InvoiceNo, @SerialNo, @SerialRefNo, @CategoryID, @ItemID, @ItemDescription, @ItemCode, @Quantity, @Pieces,  @Subtotal, @SubtotalButAL, @SubtotalAL, @ALCode, @Discount, @Tax, @FinalPrice, @Payment,  @PickupEmpID, @CreateDate,  @CreateEmpID, @Comment, @RemainPieces, @IsFuturePrice, @IsPictureTaken, @IsSplit, @WorkCode, @bIndex, @Active  )";
                    cmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    cmd2.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    cmd2.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                    cmd2.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@SerialRefNo", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@CategoryID", SqlDbType.Int);
                    cmd2.Parameters.Add("@ItemID", SqlDbType.Int);
                    cmd2.Parameters.Add("@ItemDescription", SqlDbType.VarChar, 50);
                    cmd2.Parameters.Add("@ItemCode", SqlDbType.VarChar, 4);
                    cmd2.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Subtotal", SqlDbType.Money);
                    cmd2.Parameters.Add("@SubtotalButAL", SqlDbType.Money);
                    cmd2.Parameters.Add("@SubtotalAL", SqlDbType.Money);
                    cmd2.Parameters.Add("@ALCode", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Discount", SqlDbType.Money);
                    cmd2.Parameters.Add("@Tax", SqlDbType.Money);
                    cmd2.Parameters.Add("@FinalPrice", SqlDbType.Money);
                    cmd2.Parameters.Add("@Payment", SqlDbType.Money);
                    cmd2.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    cmd2.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    cmd2.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    cmd2.Parameters.Add("@Comment", SqlDbType.VarChar, 50);
                    cmd2.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    cmd2.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                    cmd2.Parameters.Add("@IsPictureTaken", SqlDbType.Bit);
                    cmd2.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    cmd2.Parameters.Add("@WorkCode", SqlDbType.Int);
                    cmd2.Parameters.Add("@bIndex", SqlDbType.SmallInt);
                    cmd2.Parameters.Add("@Active", SqlDbType.Bit);

                    // The item row keeps the Guid already held by the SlipItem. Option rows later
                    // use their own InvoiceItemID value to point at an item.
                    cmd2.Parameters["@ID"].Value = itemInfo.ID;
                    cmd2.Parameters["@InvoiceID"].Value = slipGuid;
                    cmd2.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                    cmd2.Parameters["@SerialNo"].Value = itemInfo.SerialNo;
                    cmd2.Parameters["@SerialRefNo"].Value = itemInfo.SerialRefNo;
                    // The CategoryID column is filled from the item's GroupID.
                    cmd2.Parameters["@CategoryID"].Value = itemInfo.GroupID;
                    cmd2.Parameters["@ItemID"].Value = itemInfo.ItemID;
                    cmd2.Parameters["@ItemDescription"].Value = itemInfo.ItemDescription;
                    cmd2.Parameters["@ItemCode"].Value = itemInfo.ItemCode;
                    cmd2.Parameters["@Quantity"].Value = itemInfo.Quantity;
                    cmd2.Parameters["@Pieces"].Value = itemInfo.Pieces;

                    cmd2.Parameters["@Subtotal"].Value = itemInfo.Subtotal;
                    cmd2.Parameters["@SubtotalButAL"].Value = itemInfo.SubtotalButAL;
                    cmd2.Parameters["@SubtotalAL"].Value = itemInfo.SubtotalAL;
                    cmd2.Parameters["@ALCode"].Value = itemInfo.ALCode;
                    cmd2.Parameters["@Discount"].Value = itemInfo.Discount;
                    cmd2.Parameters["@Tax"].Value = itemInfo.Tax;
                    cmd2.Parameters["@FinalPrice"].Value = itemInfo.FinalPrice;
                    // Payment here is the share of the deposit that btnPrepay_Click gave this
                    // item. It is zero unless that step ran.
                    cmd2.Parameters["@Payment"].Value = itemInfo.Payment;
                    // Every new item row gets a pickup employee of -1, because no pickup has
                    // happened at creation.
                    cmd2.Parameters["@PickupEmpID"].Value = -1;
                    cmd2.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmd2.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    // A null comment is stored as an empty string. The option Comment below is
                    // passed through with no such fallback.
                    cmd2.Parameters["@Comment"].Value = itemInfo.Comment ?? "";
                    // As on the invoice header, the remaining pieces start equal to the item's
                    // full piece count.
                    cmd2.Parameters["@RemainPieces"].Value = itemInfo.Pieces;
                    cmd2.Parameters["@IsFuturePrice"].Value = itemInfo.IsFuturePrice;
                    cmd2.Parameters["@IsPictureTaken"].Value = itemInfo.IsPictureTaken;
                    cmd2.Parameters["@IsSplit"].Value = itemInfo.IsSplit;
                    cmd2.Parameters["@WorkCode"].Value = itemInfo.WorkCode;
                    // The bIndex column is filled from the item's intButtonIndex.
                    cmd2.Parameters["@bIndex"].Value = itemInfo.intButtonIndex;
                    cmd2.Parameters["@Active"].Value = true;
                    cmd2.ExecuteNonQuery();

                    // The option insert runs only for items that have at least one entry in
                    // listSlipItemOptions.
                    if (itemInfo.listSlipItemOptions.Count > 0)
                    {
                        foreach (SlipItemOption itemOption in itemInfo.listSlipItemOptions)
                        {
                            SqlCommand cmd3 = conn.CreateCommand();
                            cmd3.Transaction = tran;
                            cmd3.CommandText = "insert into InvoiceItemDetails ( InvoiceItemID, InvoiceNo, ItemSerialNo, ItemOptionID ,Description ,Quantity ,Comment,  Subtotal ,IsStarch, IsAlteration ,CreateDate ,CreateEmpID ,IsFuturePrice ,Pieces, Active)" +
                                                                    "   values ( @InvoiceItemID, @InvoiceNo, @ItemSerialNo, @ItemOptionID ,@Description ,@Quantity ,@Comment,  @Subtotal ,@IsStarch, @IsAlteration ,@CreateDate ,@CreateEmpID ,@IsFuturePrice ,@Pieces, @Active  )";
                            cmd3.Parameters.Add("@InvoiceItemID", SqlDbType.UniqueIdentifier);
                            cmd3.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                            cmd3.Parameters.Add("@ItemSerialNo", SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                            cmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd3.Parameters.Add("@Quantity", SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@Comment", SqlDbType.VarChar, 255);
                            cmd3.Parameters.Add("@Subtotal", SqlDbType.Money);
                            cmd3.Parameters.Add("@IsStarch", SqlDbType.Bit);
                            cmd3.Parameters.Add("@IsAlteration", SqlDbType.Bit);
                            cmd3.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            cmd3.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            cmd3.Parameters.Add("@IsFuturePrice", SqlDbType.Bit);
                            cmd3.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                            cmd3.Parameters.Add("@Active", SqlDbType.Bit);


                            // The item link comes from the option's own InvoiceItemID, while the
                            // serial number comes from the parent item. The two are not checked
                            // against each other here.
                            cmd3.Parameters["@InvoiceItemID"].Value = itemOption.InvoiceItemID;
                            cmd3.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                            cmd3.Parameters["@ItemSerialNo"].Value = itemInfo.SerialNo;
                            cmd3.Parameters["@ItemOptionID"].Value = itemOption.ItemOptionID;
                            cmd3.Parameters["@Description"].Value = itemOption.Description;
                            cmd3.Parameters["@Quantity"].Value = itemOption.Quantity;
                            cmd3.Parameters["@Comment"].Value = itemOption.Comment;
                            cmd3.Parameters["@Subtotal"].Value = itemOption.Subtotal;
                            cmd3.Parameters["@IsStarch"].Value = itemOption.IsStarch;
                            cmd3.Parameters["@IsAlteration"].Value = itemOption.IsAlteration;
                            // Unlike item rows, which use DateTime.Now, option rows keep the
                            // CreateDate already stored on the option.
                            cmd3.Parameters["@CreateDate"].Value = itemOption.CreateDate;
                            cmd3.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            cmd3.Parameters["@IsFuturePrice"].Value = itemOption.isFuturePrice;
                            cmd3.Parameters["@Pieces"].Value = itemOption.Pieces;
                            cmd3.Parameters["@Active"].Value = true;

                            cmd3.ExecuteNonQuery();

                        }
                    }
                }

                // Commit is reached only if every insert succeeded. If any ExecuteNonQuery throws,
                // control jumps to catch without committing. Disposing the connection in finally
                // then ends the pending transaction without committing it, so no partial invoice
                // remains.
                tran.Commit();
                conn.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the method then returns normally. A caller
                // cannot tell from the return that the save failed.
                GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
            finally
            {
                // conn is null here only if the SqlConnection constructor itself threw.
                if (conn != null) conn.Dispose();
            }
        }

        /// <summary>
        /// Returns the next free invoice number for a new drop-off, or the current Page_invoiceNo
        /// in edit, hold or quick mode. For example, if the highest stored number is 1500, it
        /// returns 1501. With an empty Invoice table it returns 101. If the query throws, the error
        /// is reported and the initial value 0 is returned.
        /// </summary>
        private int getInvoiceNo()
        {
            int no = 0;
            try
            {

                // A new number is only read from the database when none of the three modes is set.
                // Otherwise the invoice already has a number, and that number is kept.
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode)
                {
                    SqlConnection conn = new SqlConnection(connectionString);
                    // All invoice numbers are read in descending order, but only the first row is
                    // used, so the result is the current maximum.
                    SqlCommand cmd = new SqlCommand("Select InvoiceNo From Invoice order by InvoiceNo Desc;", conn);
                    cmd.CommandType = CommandType.Text;
                    SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
                    DataSet dataSet = new DataSet();
                    // Fill opens the closed connection for the query and closes it again
                    // afterwards.
                    dataAdapter.Fill(dataSet);
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        no = Convert.ToInt32(dataSet.Tables[0].Rows[0]["InvoiceNo"]);
                        no++;
                    }
                    else
                    {
                        no = 101;
                    }
                    conn.Close();

                }
                else
                {

                    no = Page_invoiceNo;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
            }
            return no;
        }

        /// <summary>
        /// Shows the calendar dialog, seeded from the due-date labels and Page_DueDateTime, and
        /// copies its results back on OK. If the dialog is cancelled, the labels, Page_DueDateTime
        /// and slip.IsStorage stay unchanged.
        /// </summary>
        private void btnDueDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgCalendar dlgDueDate2 = new dlgCalendar();
                // The last two characters of the time label are taken as the AM/PM marker, and the
                // rest as the time. For example, "10:30AM" gives DueAMPM "AM" and DueTime "10:30".
                // A label shorter than two characters makes Substring throw, which the catch below
                // reports.
                dlgDueDate2.DueAMPM = lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2);
                dlgDueDate2.DueTime = lblDueTime.Content.ToString().Substring(0, lblDueTime.Content.ToString().Length - 2);
                dlgDueDate2.DueDay = lblDueDay.Content.ToString();
                dlgDueDate2.DueDate = lblDueDate.Content.ToString();
                dlgDueDate2.DueYear = Page_DueDateTime.Year;
                dlgDueDate2.DueDateTime = Page_DueDateTime;
                dlgDueDate2.ShowDialog();
                // The dialog reports its result through the Windows Forms DialogResult enum, so
                // the result is compared with that type and not a WPF bool.
                if (dlgDueDate2.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    lblDueDay.Content = dlgDueDate2.DueDay;
                    lblDueDate.Content = dlgDueDate2.DueDate;
                    // The time label is rebuilt in the same time-then-marker form that was split
                    // apart above, so the next click can parse it again.
                    lblDueTime.Content = dlgDueDate2.DueTime + dlgDueDate2.DueAMPM;
                    Page_DueDateTime = dlgDueDate2.DueDateTime;
                    // The storage flag chosen in the dialog goes onto the slip, where
                    // saveNEWInvoice later reads it as IsStorage.
                    slip.IsStorage = dlgDueDate2.boStorage;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Decides whether the prepay discount applies today, then raises each of the customer's
        /// five category discounts to its prepay rate where that rate is higher. It appends the
        /// raised category codes to discountCategory, and leaves discountPercent holding the rate
        /// of the last category it raised. Discounts are never lowered here.
        /// </summary>
        private void calculatePrepayDiscount()
        {
            bool boToday = false;
            // The everyday flag overrides the per-weekday flags. When it is off, only the flag for
            // the current weekday counts.
            if (Discount.boEveryday)
            {
                boToday = true;
            }
            else
            {
                // DayOfWeek.ToString() returns the English enum names regardless of the current
                // culture, so these case labels always match one of the seven days.
                switch (DateTime.Now.DayOfWeek.ToString())
                {
                    case "Sunday":
                        if (Discount.boSunday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Monday":
                        if (Discount.boMonday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Tuesday":
                        if (Discount.boTuesday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Wednesday":
                        if (Discount.boWednesday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Thursday":
                        if (Discount.boThursday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Friday":
                        if (Discount.boFriday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                    case "Saturday":
                        if (Discount.boSaturday)
                        {
                            boToday = true;
                        }
                        else
                        {
                            boToday = false;
                        }
                        break;
                }
            }
            // Nothing changes unless prepay discounting is on and today qualifies. In that case
            // the customer discounts, the grid and the counts are left as they were.
            if (boPrepayDiscount)
            {
                if (boToday)
                {
                    // Each category is compared on its own. For example, with DiscountDC 5 and
                    // DCPrepay 10, DC becomes 10, " DC" is appended and discountPercent becomes
                    // "10". If LD is then raised to 15 as well, discountPercent ends as "15".
                    if (Discount.DCPrepay > customer.DiscountDC)
                    {
                        customer.DiscountDC = Discount.DCPrepay;
                        discountCategory += " DC";
                        discountPercent = customer.DiscountDC.ToString();
                    }
                    if (Discount.LDPrepay > customer.DiscountLD)
                    {
                        customer.DiscountLD = Discount.LDPrepay;
                        discountCategory += " LD";
                        discountPercent = customer.DiscountLD.ToString();
                    }
                    if (Discount.POPrepay > customer.DiscountPO)
                    {
                        customer.DiscountPO = Discount.POPrepay;
                        discountCategory += " PO";
                        discountPercent = customer.DiscountPO.ToString();
                    }
                    if (Discount.ALPrepay > customer.DiscountAL)
                    {
                        customer.DiscountAL = Discount.ALPrepay;
                        discountCategory += " AL";
                        discountPercent = customer.DiscountAL.ToString();
                    }
                    if (Discount.OTPrepay > customer.DiscountOT)
                    {
                        customer.DiscountOT = Discount.OTPrepay;
                        discountCategory += " OT";
                        discountPercent = customer.DiscountOT.ToString();
                    }
                    // The codes are appended with a leading space, so trimming turns " DC LD" into
                    // "DC LD" for display.
                    discountCategory = discountCategory.TrimStart(); //Remove first blank space
                    // The grid is repriced only when at least one category discount is above zero.
                    // resetCount still runs either way.
                    if ((customer.DiscountDC + customer.DiscountLD + customer.DiscountAL + customer.DiscountPO + customer.DiscountOT) > 0)
                    {
                        reOrganizeInVoiceDiscountPercentAndGrid();

                    }
                    resetCount();
                }
            }
        }

        private void resetDiscount()
        {
        }

        /// <summary>
        /// Runs the prepay dialog for the current slip, applying the prepay discount first so the
        /// dialog shows discounted totals. On OK it records the deposit, allocates it to items and
        /// fires the print button. On cancel it puts back the discounts and items exactly as they
        /// were before the click.
        /// </summary>
        private void btnPrepay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deep copies are taken before any repricing. The cancel branch can then replace
                // the changed items with their original values instead of undoing each change.
                List<SlipItem> slipItemOrg = new List<SlipItem>();
                for (int i = 0; i < slipItems.Count; i++)
                {
                    slipItemOrg.Add(CloneClass.CloneObject<SlipItem>(slipItems[i]));
                }

                // The five category discounts are saved because calculatePrepayDiscount may raise
                // them on the shared customer object.
                var oldDiscountDC = customer.DiscountDC;
                var oldDiscountLD = customer.DiscountLD;
                var oldDiscountPO = customer.DiscountPO;
                var oldDiscountAL = customer.DiscountAL;
                var oldDiscountOT = customer.DiscountOT;
                // The discount must be applied before the labels are read below, so the dialog
                // shows the repriced subtotal, discount, tax and total.
                calculatePrepayDiscount();
                decimal decDeposit = 0.00M;
                var dlgPrePay = new dlgPrePayNew();
                reOrganizeSlipObject();
                dlgPrePay.CustomerID = Page_customerID;
                dlgPrePay.CustomerName = customer.LastName + ", " + customer.FirstName;
                // The amounts are parsed from the label text with the current culture. A label
                // that does not parse throws, and the catch below reports it.
                dlgPrePay.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString());
                dlgPrePay.Discount = Convert.ToDecimal(lblDiscount.Content.ToString());
                dlgPrePay.Tax = Convert.ToDecimal(lblTax.Content.ToString());
                // The first character of the total label is dropped before parsing. For example,
                // "$45.20" becomes "45.20".
                dlgPrePay.Total = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1));
                dlgPrePay.Credit = 0.00M;
                dlgPrePay.DiscountNumber = discountPercent;
                dlgPrePay.DiscountItem = discountCategory;
                dlgPrePay.ShowDialog();
                if (dlgPrePay.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // An invoice number is taken only once the payment is accepted, so a cancelled
                    // prepay does not fetch one.
                    Page_invoiceNo = getInvoiceNo();
                    saveDepositToIncomTB(dlgPrePay.Total, Page_invoiceNo, dlgPrePay.PayType, dlgPrePay.Cash, dlgPrePay.CreditCard, dlgPrePay.Check);
                    decDeposit = dlgPrePay.Deposit;
                    slip.DepositType = dlgPrePay.PayType;
                    slip.DepositCash = dlgPrePay.Cash;
                    slip.DepositCredit = dlgPrePay.CreditCard;
                    slip.DepositCheck = dlgPrePay.Check;
                    // The deposit pays items in list order. Each item is paid in full while the
                    // deposit covers it, the first item it cannot cover gets the remainder, and
                    // every later item gets zero. For example, a deposit of 30 over items priced
                    // 12, 25 and 8 gives payments of 12, 18 and 0.
                    foreach (SlipItem itemInfo in slipItems)
                    {
                        if (decDeposit >= itemInfo.FinalPrice)
                        {
                            itemInfo.Payment = itemInfo.FinalPrice;
                            decDeposit -= itemInfo.FinalPrice;
                        }
                        else
                        {
                            itemInfo.Payment = decDeposit;
                            decDeposit = 0.00M;
                        }
                    }
                    // The balance is taken from the dialog as reported, not worked out from the
                    // deposit allocation above.
                    slip.Balance = dlgPrePay.Balance;
                    string prtName = SettingInfo.InvoicePrinterName;
                    string strText = "";
                    // The drawer command is sent as raw text to the invoice printer, which opens
                    // the cash drawer before printing.
                    strText = strText + RawPrinterHelper.escDrawer;
                    RawPrinterHelper.PrintString(prtName, strText);
                    // Raising the Click event runs the print button's handlers at once, on this
                    // thread, before this method returns.
                    btnPrint.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                }
                else
                {
                    // On cancel, every category discount is set back to its value before the
                    // prepay. The item clones are then restored and the grid is repriced.
                    customer.DiscountDC = oldDiscountDC;
                    customer.DiscountLD = oldDiscountLD;
                    customer.DiscountPO = oldDiscountPO;
                    customer.DiscountAL = oldDiscountAL;
                    customer.DiscountOT = oldDiscountOT;
                    for (int i = 0; i < slipItems.Count; i++)
                    {
                        // Each slot gets a fresh clone, not the snapshot object itself, so later
                        // edits to the items cannot change slipItemOrg.
                        slipItems[i] = CloneClass.CloneObject<SlipItem>(slipItemOrg[i]);
                    }
                    reOrganizeInVoiceDiscountPercentAndGrid();
                    resetCount();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the dialog, the deposit save or the allocation is logged and
                // shown. Changes already made to the customer and the items before the failure are
                // not rolled back here.
                GlobalModules.writeMessageToFile("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnPrepay_Click() : " + ex.Message.ToString());
            }
        }
    }
}
