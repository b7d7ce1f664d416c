/*
 * Supplies the number a drop-off ticket is saved under, taken from a counter held in the zSetting
 * table. getInvoiceNo first reuses a number already drawn for a card prepayment. Otherwise it
 * draws a new invoice or shirt number from a stored procedure. In edit, hold or quick mode it
 * returns Page_invoiceNo unchanged. The other two methods draw from the same counter using inline
 * SQL. Each method logs and shows any exception, and returns 0 if it fails before a number is set.
 */
using AuthorizeNet;
using MainModule.Common;
using MainModule.Model;
using Microsoft.Win32;
using Spire.Pdf;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing.Printing;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Reads the counter, adds one and writes the result back over a second connection. For
        /// example, a stored 250 yields 251.
        /// </summary>
        private int getInvoiceNo_OLD0()
        {
            int getValue = 0;

            try
            {
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode)
                {
                    // This connection is never opened here; SqlDataAdapter.Fill opens and closes
                    // it itself.
                    SqlConnection nConnection0 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    SqlDataAdapter nAdapter0 = new SqlDataAdapter(
                        new SqlCommand("Select Value From zSetting Where Description = 'Invoice No'", nConnection0) { CommandType = CommandType.Text });
                    DataSet ds0 = new DataSet();
                    nAdapter0.Fill(ds0);

                    if (ds0.Tables[0].Rows.Count > 0)
                    {
                        getValue = Convert.ToInt32(ds0.Tables[0].Rows[0]["Value"]) + 1;
                    }
                    else
                    {
                        // With no 'Invoice No' row, numbering starts at 101. The UPDATE below then
                        // matches no row, so nothing is stored.
                        getValue = 101;
                    }

                    //Update Value
                    SqlConnection nConnection1 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    nConnection1.Open();
                    SqlCommand myCommand1 = nConnection1.CreateCommand();
                    myCommand1.CommandText = "Update zSetting Set Value = @Value where Description = 'Invoice No'";
                    // The number is written as text, the same form that Convert.ToInt32 reads back
                    // above.
                    myCommand1.Parameters.AddWithValue("@Value", getValue.ToString());
                    myCommand1.ExecuteNonQuery();

                    nConnection0.Close();
                    nConnection1.Close();
                }
                else
                {
                    getValue = Page_invoiceNo;
                }

            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + err.Message.ToString());

                MessageBox.Show("Drop Off-getInvoiceNo() : " + err.Message.ToString());
            }

            return getValue;
        }

        private int getInvoiceNo()
        {
            int getValue = 0;

            try
            {
                // The number already drawn for the card prepayment (processDeposit) is used once,
                // so the ticket is saved under the number the card was charged for.
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode && Page_DepositInvoiceNo > 0 && !(bLaundrySeperate && Options.ShirtNo != "0"))
                {
                    // Clearing Page_DepositInvoiceNo makes the deposit number single-use, so the
                    // next call draws from the stored procedure. The shirt-number case is excluded
                    // from this branch, so such a ticket still takes a shirt number.
                    getValue = Page_invoiceNo = Page_DepositInvoiceNo;
                    Page_DepositInvoiceNo = 0;
                }
                else if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode)
                {
                    SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    myConnection.Open();

                    SqlCommand nCommand = new SqlCommand();
                    nCommand.Connection = myConnection;
                    nCommand.CommandType = CommandType.StoredProcedure;

                    if (bLaundrySeperate && Options.ShirtNo != "0")
                        nCommand.CommandText = "zSettingShirtNo";
                    else
                        nCommand.CommandText = "zSettingInvoiceNo";

                    // The procedure returns the number through a VarChar(50) output parameter, so
                    // the text is converted to int. A null or non-numeric value throws into the
                    // catch, and 0 is returned.
                    nCommand.Parameters.Add("@Value", SqlDbType.VarChar, 50);
                    nCommand.Parameters["@Value"].Direction = ParameterDirection.Output;
                    nCommand.ExecuteNonQuery();
                    var result = Convert.ToInt32(nCommand.Parameters["@Value"].Value);

                    // Page_invoiceNo keeps the drawn number, so a later call in edit, hold or
                    // quick mode returns it.
                    getValue = Page_invoiceNo = result;
                    myConnection.Close();
                }
                else
                {
                    getValue = Page_invoiceNo;
                }

            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + err.Message.ToString());

                MessageBox.Show("Drop Off-getInvoiceNo() : " + err.Message.ToString());
            }

            return getValue;
        }


        private int getInvoiceNo_OLD()
        {
            int getValue = 0;
            try
            {
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode)
                {
                    SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    myConnection.Open();

                    // The UPDATE increments the counter and, through OUTPUT into a table variable,
                    // returns the value it wrote; for example, 250 becomes 251 and 251 is
                    // returned. With no matching row, ExecuteScalar returns null and the (int)
                    // cast throws into the catch.
                    int result =(int) new SqlCommand(
                        " DECLARE @TmpTable TABLE(Value INT) " +
                        " UPDATE zSetting SET Value = Value + 1 " +
                        " OUTPUT Inserted.Value INTO @TmpTable where Description = 'Invoice No' " +
                        " select Value from @TmpTable", myConnection) {CommandType = CommandType.Text }.ExecuteScalar();

                    getValue = Page_invoiceNo = result;
                    myConnection.Close();
                }
                else
                {
                    getValue = Page_invoiceNo;
                }

            }
            catch (Exception err)
            {

                GlobalModules.writeMessageToFile("DropOffRoyal-getInvoiceNo() : " + err.Message.ToString());

                MessageBox.Show("Drop Off-getInvoiceNo() : " + err.Message.ToString());
            }

            return getValue;
        }

    }
}
