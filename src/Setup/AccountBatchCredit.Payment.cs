/*
 * Records a batch card payment against a customer's account and pays it into that customer's open
 * account invoices. getBalancedInvoices fills the shared balancedInvoices table, and
 * updateAccountInvoice reads it by row position, so the table must be loaded for the same customer
 * before the update runs. saveTrToDB and saveDepositToIncomTB each write one row for the same
 * charge. Every method opens its own connection, and none of them shares a transaction with the
 * others. Errors are logged and shown but not rethrown, so the caller carries on even after a
 * failed write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;

namespace MainModule.Setup
{
    public partial class AccountBatchCredit : UserControl
    {
        /// <summary>
        /// The open invoices (ID, Balance) of the customer being charged, oldest first.
        /// </summary>
        private DataTable balancedInvoices = new DataTable();

        /// <summary>
        /// Records the card transaction in CCTransactions.
        /// </summary>
        private void saveTrToDB(string parLast4, string parExpDate, string parAuthCode, string parTransID, string parRefNum,
            string parMessage, string parKinds, string parComment, string parName, string parAmount)
        {
            try
            {
                // Disposing the connection at the end of the using block closes it, even when the
                // insert throws.
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "insert into CCTransactions ( TrDate, Amount, Name, BogusNum, ExpDate, AuthCode, RefNum, Message, Comment, Kinds, InvoiceNos )" +
                                      "  values ( @TrDate, @Amount, @Name, @BogusNum, @ExpDate, @AuthCode, @RefNum, @Message, @Comment, @Kinds, @InvoiceNos )";
                    // The transaction time is taken from the local clock at the moment of saving,
                    // not from the terminal's response.
                    cmd.Parameters.Add("@TrDate", SqlDbType.DateTime).Value = DateTime.Now;
                    // With the invariant culture, "12.50" parses as 12.50 on any machine, but
                    // "12,50" parses as 1250, because a comma is read as a group separator.
                    cmd.Parameters.Add("@Amount", SqlDbType.Money).Value = Convert.ToDecimal(parAmount, System.Globalization.CultureInfo.InvariantCulture);
                    cmd.Parameters.Add("@Name", SqlDbType.VarChar, 30).Value = parName;
                    // The last four card digits are stored in BogusNum; the declared size of 4
                    // caps what is sent.
                    cmd.Parameters.Add("@BogusNum", SqlDbType.VarChar, 4).Value = parLast4;
                    // A null expiry date is stored as an empty string instead of a database null.
                    cmd.Parameters.Add("@ExpDate", SqlDbType.VarChar, 6).Value = parExpDate ?? "";
                    cmd.Parameters.Add("@AuthCode", SqlDbType.VarChar, 15).Value = parAuthCode;
                    cmd.Parameters.Add("@RefNum", SqlDbType.VarChar, 5).Value = parRefNum;
                    cmd.Parameters.Add("@Message", SqlDbType.VarChar, 20).Value = parMessage;
                    cmd.Parameters.Add("@Comment", SqlDbType.VarChar, 20).Value = parComment;
                    // Kinds is parsed with the current culture, and a non-numeric value throws
                    // here, before any row is written.
                    cmd.Parameters.Add("@Kinds", SqlDbType.Int).Value = Convert.ToInt32(parKinds);
                    // The transaction ID goes into the InvoiceNos column.
                    cmd.Parameters.Add("@InvoiceNos", SqlDbType.VarChar, 20).Value = parTransID;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The error is logged first, so the message box does not block the log entry.
                GlobalModules.writeMessageToFile("AccountBatchCredit - saveTrToDB() : " + ex.Message.ToString());
                MessageBox.Show("AccountBatchCredit - saveTrToDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Saves the account payment ("Account Pay") in Income as a payment of the customer's account
        /// (Kinds 3, the customer ID in ExtraInfo), paid by parPayKind (2: card); the three parts
        /// make the card amount and the authorization code is kept in iStrCom2.
        /// </summary>
        private void saveDepositToIncomTB(decimal parAmount, string parPayType, int parPayKind, decimal parChild, decimal parAdult,
            decimal parSenior, string parPayAccountNo, string parPayID)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "insert into Income ( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, iStrCom2, StationNo )" +
                                      "  values ( @InvoiceNo, @Amount, 0, 0, @PayCreditCard, @PaidDate, @EmpID, 3, @PayType, @ExtraInfo, @iStrCom2, @StationNo )";
                    // InvoiceNo is left empty because the payment is booked against the account,
                    // not against one invoice.
                    cmd.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50).Value = "";
                    cmd.Parameters.Add("@Amount", SqlDbType.Money).Value = parAmount;
                    // The card amount is the sum of the three parts, so 10 + 20 + 5 stores 35
                    // here, independent of @Amount.
                    cmd.Parameters.Add("@PayCreditCard", SqlDbType.Money).Value = parChild + parAdult + parSenior;
                    cmd.Parameters.Add("@PaidDate", SqlDbType.DateTime).Value = DateTime.Now;
                    cmd.Parameters.Add("@EmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    cmd.Parameters.Add("@PayType", SqlDbType.SmallInt).Value = parPayKind;
                    // The customer ID in ExtraInfo links this Kinds 3 row to the account.
                    cmd.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 50).Value = parPayID;
                    cmd.Parameters.Add("@iStrCom2", SqlDbType.VarChar, 20).Value = parPayAccountNo ?? "";
                    cmd.Parameters.Add("@StationNo", SqlDbType.VarChar, 5).Value = localSettingInfo.machineID;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("AccountBatchCredit - saveDepositToIncomTB() : " + ex.Message.ToString());
                MessageBox.Show("AccountBatchCredit - saveDepositToIncomTB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the customer's open account invoices, oldest first.
        /// </summary>
        private void getBalancedInvoices(string parCustomerID)
        {
            // The table is replaced before the query, so a failed load leaves it empty rather than
            // holding the previous customer's rows, and the later update then pays nothing.
            balancedInvoices = new DataTable();
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    // Ordering by ID after CreateDate keeps invoices with the same date in a fixed
                    // order.
                    SqlCommand cmd = new SqlCommand("Select ID, Balance From AccountInvoice where Active = 'True' and Balance > 0 and CustomerID = @CustomerID order by CreateDate, ID", conn);
                    cmd.Parameters.AddWithValue("@CustomerID", Convert.ToInt32(parCustomerID));
                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    new SqlDataAdapter(cmd).Fill(balancedInvoices);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("AccountBatchCredit - getBalancedInvoices() : " + ex.Message.ToString());
                MessageBox.Show("AccountBatchCredit - getBalancedInvoices() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pays the charged amount into the invoices getBalancedInvoices loaded, oldest first.
        /// </summary>
        private void updateAccountInvoice(string parAmount)
        {
            try
            {
                // Balances are collected in row order, so entry i of the result belongs to row i
                // of balancedInvoices.
                List<decimal> balances = new List<decimal>();
                foreach (DataRow row in balancedInvoices.Rows)
                    balances.Add(Convert.ToDecimal(row["Balance"]));
                decimal[] paid = dlgAccountPayment.SpreadPayment(Convert.ToDecimal(parAmount, System.Globalization.CultureInfo.InvariantCulture), balances);

                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    for (int i = 0; i < paid.Length; i++)
                    {
                        // A zero share leaves that invoice untouched, so no update is issued for
                        // it.
                        if (paid[i] <= 0) continue;
                        // The update adds to Paid and subtracts from Balance in the database
                        // instead of writing back the loaded values.
                        SqlCommand cmd = new SqlCommand("Update AccountInvoice set Paid = Paid + @Pay, Balance = Balance - @Pay where ID = @ID", conn);
                        cmd.Parameters.Add("@Pay", SqlDbType.Money).Value = paid[i];
                        cmd.Parameters.AddWithValue("@ID", balancedInvoices.Rows[i]["ID"]);
                        // Each update commits on its own, so a failure partway leaves the earlier
                        // invoices paid.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("AccountBatchCredit - updateAccountInvoice() : " + ex.Message.ToString());
                MessageBox.Show("AccountBatchCredit - updateAccountInvoice() : " + ex.Message.ToString());
            }
        }
    }
}
