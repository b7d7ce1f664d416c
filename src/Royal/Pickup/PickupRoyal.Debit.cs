/*
 * Records a pickup of selected items without taking payment, and supports the pickup screen's
 * status flags and amount entry. processDebit first checks the invoices selected in grdInventory,
 * then groups the selected grdDetails rows into the shared invoicePayments list, one entry per
 * invoice. It lowers RemainPieces on the matching entries in the slipItems field and marks them
 * Updated. It then writes those slip items and every invoice entry to the database in one
 * transaction. getInvoiceStatus builds a short flag string from an invoice row. The two key
 * handlers keep Page_Card and Page_Check in step with their text boxes, and Enter raises btnPay's
 * Click.
 */
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using MainModule.Royal.Drop;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Spire.Pdf;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyal : System.Windows.Controls.UserControl
    {

        private delegate void myDelegate1();




        /// <summary>
        /// Releases the items selected in grdDetails without taking payment. It writes each changed
        /// slip item back to InvoiceItem with zero payment, then writes one Invoice row per invoice
        /// touched. Any exception is logged and shown, and the database writes are rolled back.
        /// </summary>
        private void processDebit()
        {
            try
            {
                // The list is rebuilt from the current selection on each call, so totals from an
                // earlier run can't carry over into the Invoice updates.
                this.invoicePayments.Clear();
                // Holds the piece count of the current detail row only; each row overwrites it.
                int pieces = 0;
                // Once any selected row is a partial pickup this stays true, and it is written to
                // every updated InvoiceItem row, not just to that row.
                bool isSplit = false;
                // Gathers space-prefixed invoice numbers, for example " 101 102".
                string invoiceno = "";

                // Any selected invoice with no pieces left cancels the whole operation before any
                // list or database change.
                for (int i = 0; i < this.grdInventory.SelectedItems.Count; i++)
                {
                    if (((GridPickupInvoice)this.grdInventory.SelectedItems[i]).RemainPieces == 0)
                    {
                        dlgOK w = new dlgOK { StrInformation = "Please unselect already picked up invoices." };
                        w.ShowDialog();
                        w.Dispose();
                        return;
                    }
                }

                // Check item does not been finished wash
                if (this.grdInventory.SelectedItems.Count > 0)
                {
                    // Every selected invoice with an InvoiceStatusCode above zero blocks the
                    // pickup; their InvoiceNoStatus texts are joined with spaces.
                    string invoiceNos = "";
                    for (int i = 0; i < this.grdInventory.SelectedItems.Count; i++)
                    {
                        GridPickupInvoice item = (GridPickupInvoice)this.grdInventory.SelectedItems[i];
                        if (item.InvoiceStatusCode > 0)
                        {
                            invoiceNos = invoiceNos + " " + item.InvoiceNoStatus;

                        }
                    }

                    if (invoiceNos != "")
                    {
                        // Drops the leading space from the joined text, so " 12 15" becomes "12
                        // 15" in the message.
                        invoiceNos = invoiceNos.TrimStart();
                        dlgOK w = new dlgOK { StrInformation = "Please Finish these invoices : " + invoiceNos };
                        w.ShowDialog();
                        return;
                    }

                }

                // The first detail row of each invoice creates its InvoicePayment. It starts with
                // zero payment and credit and the NoPymentYet type. It takes the invoice ID,
                // balance and remaining pieces from that row, so later rows of the same invoice
                // only add pieces.
                foreach (GridItem item in this.grdDetails.SelectedItems)
                {
                    InvoicePayment invoicePayment = this.invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);
                    if (invoicePayment == null)
                    {
                        invoicePayment = new InvoicePayment();
                        invoicePayment.InvoiceNo = item.InvoiceNo;
                        invoicePayment.Payment = 0;
                        invoicePayment.Credit = 0;
                        invoicePayment.ThisTimePieces = 0;
                        invoicePayment.PaymentType = (short)Common.Enums.PaymentType.NoPymentYet;
                        invoicePayment.ID = item.InvoiceID;
                        invoicePayment.Balance = item.InvoiceBalance;
                        invoicePayment.RemainPieces = item.InvoiceRemainPieces;

                        invoiceno = invoiceno + " " + item.InvoiceNo.ToString();

                        this.invoicePayments.Add(invoicePayment);
                        // The lookup returns the instance that was just added, so the code below
                        // updates the entry in the list.
                        invoicePayment = this.invoicePayments.Find(x => x.InvoiceNo == item.InvoiceNo);

                    }
                    // Pieces is text of the form "taken/total". For "2/5", pieces becomes 2 and
                    // the row counts as a split. For "3/3" it is not a split. Text without '/'
                    // makes pcs[1] throw, and the outer catch reports it.
                    string[] pcs = item.Pieces.Split('/');
                    // Convert.ToInt16 throws on non-numeric text or a value outside the Int16
                    // range.
                    pieces = System.Convert.ToInt16(pcs[0].Trim());
                    if (pcs[0].Trim() != pcs[1].Trim())
                    {
                        isSplit = true;
                        invoicePayment.Split = true;

                    }

                    // Only rows that match a slip item by ID reduce its remaining pieces and add
                    // to ThisTimePieces. Unmatched rows still create the invoice entry.
                    SlipItem slipItem = this.slipItems.Find(x => x.ID == item.ItemID);
                    if (slipItem != null)
                    {
                        slipItem.Updated = true;
                        // For example, 5 remaining minus 2 picked up leaves 3, which is written to
                        // InvoiceItem below.
                        slipItem.RemainPieces = slipItem.RemainPieces - pieces;
                        invoicePayment.ThisTimePieces = invoicePayment.ThisTimePieces + pieces;
                    }

                }

                // The query is deferred, so Count() and the foreach each evaluate it again. It
                // takes every slip item flagged Updated, in SerialNo order.
                var slipItems = this.slipItems.OrderBy(item => item.SerialNo).Where(item => item.Updated == true);

                // With no updated slip items, nothing is written, although invoicePayments has
                // already been rebuilt.
                if (slipItems.Count() > 0)
                {
                    // The connection has no using block. All updates run in one transaction,
                    // which is rolled back and the connection closed if any update fails.
                    SqlConnection conn = new SqlConnection(this.connectionString);
                    conn.Open();
                    SqlTransaction tran = conn.BeginTransaction();
                    try
                    {
                    // One command serves every slip item: its parameters are declared once and
                    // their values are reset on each pass.
                    SqlCommand command = conn.CreateCommand();
                    command.Transaction = tran;

                    command.CommandText = "update InvoiceItem SET Payment = @Payment, PickupDate =@PickupDate" +
                        ", PickupEmpID=@PickupEmpID,  RemainPieces=@RemainPieces, IsSplit=@IsSplit WHERE ID = @ID;";

                    command.Parameters.Add("@Payment", SqlDbType.Money);
                    command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command.Parameters.Add("@RemainPieces", SqlDbType.Int);
                    command.Parameters.Add("@IsSplit", SqlDbType.Bit);
                    command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);


                    foreach (SlipItem slipItem in slipItems)
                    {
                        command.Parameters["@ID"].Value = slipItem.ID;
                        // The same split flag goes to every row in this batch.
                        command.Parameters["@IsSplit"].Value = isSplit;
                        // The item's payment is written as zero, since this path takes no money.
                        command.Parameters["@Payment"].Value = 0;
                        // DateTime.Now is read on each pass, so rows in one batch can carry
                        // slightly different pickup times.
                        command.Parameters["@PickupDate"].Value = DateTime.Now;
                        command.Parameters["@PickupEmpID"].Value = Common.SettingInfo.EmployeeID;
                        command.Parameters["@RemainPieces"].Value = slipItem.RemainPieces;
                        command.ExecuteNonQuery();
                    }

                    // Update Invoice Payment
                    if (this.invoicePayments.Count > 0)
                    {
                        foreach (InvoicePayment payment in this.invoicePayments)
                        {
                            // The new remaining count is RemainPieces minus ThisTimePieces. The
                            // first branch runs only when some pieces were taken and some still
                            // remain. For example, 5 minus 2 leaves 3, so SplitPieces and
                            // SplitDate are also set. For 3 minus 3, or when no pieces were
                            // counted, the else branch runs.
                            if (payment.RemainPieces != (payment.RemainPieces - payment.ThisTimePieces) && (payment.RemainPieces - payment.ThisTimePieces) > 0)
                            {
                                SqlCommand cmdUpdateInvoicePayment = conn.CreateCommand();
                                cmdUpdateInvoicePayment.Transaction = tran;
                                // The payment columns are incremented by zero, which keeps their
                                // stored totals. Balance is overwritten with the value read from
                                // the grid row.
                                cmdUpdateInvoicePayment.CommandText = "update Invoice SET PaymentType=@PaymentType, PaymentCash= PaymentCash+@PaymentCash" +
                                    ", PaymentCheck= PaymentCheck+@PaymentCheck, Balance=@Balance, RemainPieces=@RemainPieces, IsCharged=@IsCharged" +
                                    ",  PaymentCredit=PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, SplitPieces=@SplitPieces" +
                                    ", SplitDate=@SplitDate WHERE ID = @ID;";

                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                cmdUpdateInvoicePayment.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@Balance", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                cmdUpdateInvoicePayment.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                cmdUpdateInvoicePayment.Parameters.Add("@SplitPieces", SqlDbType.SmallInt);
                                cmdUpdateInvoicePayment.Parameters.Add("@SplitDate", SqlDbType.DateTime);
                                cmdUpdateInvoicePayment.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                cmdUpdateInvoicePayment.Parameters.Add("@IsCharged", SqlDbType.Bit);

                                cmdUpdateInvoicePayment.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdUpdateInvoicePayment.Parameters["@PickupEmpID"].Value = Common.SettingInfo.EmployeeID;
                                // SplitPieces holds this call's count, for example 2, not the
                                // running total.
                                cmdUpdateInvoicePayment.Parameters["@SplitPieces"].Value = payment.ThisTimePieces;
                                cmdUpdateInvoicePayment.Parameters["@SplitDate"].Value = DateTime.Now;
                                cmdUpdateInvoicePayment.Parameters["@ID"].Value = payment.ID;
                                cmdUpdateInvoicePayment.Parameters["@PaymentType"].Value = payment.PaymentType;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCash"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCheck"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCredit"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@Balance"].Value = payment.Balance;
                                cmdUpdateInvoicePayment.Parameters["@RemainPieces"].Value = (payment.RemainPieces - payment.ThisTimePieces);
                                cmdUpdateInvoicePayment.Parameters["@IsCharged"].Value = false;

                                cmdUpdateInvoicePayment.ExecuteNonQuery();


                            }
                            else
                            {
                                // Covers a full pickup, where none remain, and an entry with no
                                // counted pieces, where RemainPieces is written back unchanged.
                                // The split columns are left untouched.
                                SqlCommand cmdUpdateInvoicePayment = conn.CreateCommand();
                                cmdUpdateInvoicePayment.Transaction = tran;
                                cmdUpdateInvoicePayment.CommandText = "update Invoice SET PaymentType=@PaymentType, PaymentCash=PaymentCash+@PaymentCash" +
                                    ", PaymentCheck=PaymentCheck+@PaymentCheck, Balance=@Balance, RemainPieces=@RemainPieces, IsCharged=@IsCharged" +
                                    ",  PaymentCredit= PaymentCredit+@PaymentCredit, PickupDate=@PickupDate, PickupEmpID=@PickupEmpID" +
                                    " WHERE ID = @ID;";

                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCash", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCheck", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@Balance", SqlDbType.Money);
                                cmdUpdateInvoicePayment.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                cmdUpdateInvoicePayment.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                cmdUpdateInvoicePayment.Parameters.Add("@RemainPieces", SqlDbType.Int);
                                cmdUpdateInvoicePayment.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                cmdUpdateInvoicePayment.Parameters.Add("@IsCharged", SqlDbType.Bit);

                                cmdUpdateInvoicePayment.Parameters["@PickupDate"].Value = DateTime.Now;
                                cmdUpdateInvoicePayment.Parameters["@PickupEmpID"].Value = Common.SettingInfo.EmployeeID;
                                cmdUpdateInvoicePayment.Parameters["@ID"].Value = payment.ID;
                                cmdUpdateInvoicePayment.Parameters["@PaymentType"].Value = payment.PaymentType;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCash"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCheck"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@PaymentCredit"].Value = 0;
                                cmdUpdateInvoicePayment.Parameters["@Balance"].Value = payment.Balance;
                                cmdUpdateInvoicePayment.Parameters["@RemainPieces"].Value = (payment.RemainPieces - payment.ThisTimePieces);
                                cmdUpdateInvoicePayment.Parameters["@IsCharged"].Value = false;

                                cmdUpdateInvoicePayment.ExecuteNonQuery();
                            }



                        }
                    }


                    // The commit happens only after every InvoiceItem and Invoice update has run,
                    // so either all of them apply or none do.
                    tran.Commit();
                    }
                    catch
                    {
                        // The rollback and close happen here, then the exception is rethrown so
                        // that the outer catch logs it and shows it.
                        tran.Rollback();
                        conn.Close();
                        throw;
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Validation, parsing and database errors all end here. The error is logged and
                // shown but not rethrown, so the caller sees a normal return.
                Common.GlobalModules.writeMessageToFile(" Pickup - processDebit() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - processDebit() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns four characters, each position a separate flag, starting as spaces. Position 0
        /// becomes 'P' when Balance is 0 and Subtotal is positive. Position 1 becomes 'O' when the
        /// rack number is empty and DueDate is before today. For example, Balance 0, Subtotal 20,
        /// rack "" and a DueDate of yesterday give "PO  ". Positions 2 and 3 stay spaces.
        /// </summary>
        private string getInvoiceStatus(DataRow parDR, string parRackNo)
        {
            string strRet = "    ";

            try
            {

                // A DBNull or non-numeric column throws here. The catch shows the error and
                // returns the flags set so far.
                if (Convert.ToDecimal(parDR["Balance"]) == 0 && Convert.ToDecimal(parDR["Subtotal"]) > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(strRet);
                    sb[0] = 'P';
                    strRet = sb.ToString();

                }

                // Only an empty string counts as no rack: a null parRackNo is not equal to "", so
                // it never sets this flag.
                if (parRackNo == "" && Convert.ToDateTime(parDR["DueDate"]) < DateTime.Today)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(strRet);
                    sb[1] = 'O';
                    strRet = sb.ToString();
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
            }

            return strRet;
        }

        /// <summary>
        /// On Enter the amount is converted strictly: text such as "$12.50" gives 12.50, and text
        /// that isn't a number throws a FormatException, which this handler doesn't catch.
        /// Page_Card is set before btnPay is raised, so the pay handler sees the final amount.
        /// </summary>
        private void lblCard_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (lblCard.Text != "")
                {
                    // The text is known to be non-empty here, so taking its first character can't
                    // fail.
                    if (lblCard.Text.Substring(0, 1) == "$")
                        Page_Card = Convert.ToDecimal(lblCard.Text.Substring(1));
                    else
                        Page_Card = Convert.ToDecimal(lblCard.Text);
                }
                else
                    Page_Card = 0;
                // RaiseEvent runs btnPay's Click handlers at once, on this thread, before this
                // handler returns.
                btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else
            {
                // On any other key a leading '$' is stripped, and text that is not a decimal
                // keeps the previous amount until it becomes valid.
                if (lblCard.Text != "")
                    Page_Card = parseAmount(lblCard.Text, Page_Card);
                else
                    Page_Card = 0;
            }
        }

        /// <summary>
        /// Mirrors lblCard_PreviewKeyUp for the check amount: a leading '$' is allowed, and Enter
        /// raises btnPay.
        /// </summary>
        private void lblCheck_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (lblCheck.Text != "")
                {
                    if (lblCheck.Text.Substring(0, 1) == "$")
                        Page_Check = Convert.ToDecimal(lblCheck.Text.Substring(1));
                    else
                        Page_Check = Convert.ToDecimal(lblCheck.Text);
                }
                else
                    Page_Check = 0;
                btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else
            {
                // Same tolerant parse as the card box: for example "$1a" keeps the previous
                // Page_Check, while "$40" sets it to 40.
                if (lblCheck.Text != "")
                    Page_Check = parseAmount(lblCheck.Text, Page_Check);
                else
                    Page_Check = 0;
            }
        }

        /// <summary>
        /// Removes one leading '$', then parses with decimal.TryParse. If parsing fails, current is
        /// returned unchanged. For example, a lone "$" leaves an empty string, which fails, so the
        /// earlier amount stays.
        /// </summary>
        private static decimal parseAmount(string text, decimal current)
        {
            decimal value;
            string amount = text.StartsWith("$") ? text.Substring(1) : text;
            return decimal.TryParse(amount, out value) ? value : current;
        }
    }
}
