/*
 * Handles the print button on the drop-off screen. It recalculates totals and the discount, checks
 * the piece count, and prints the ticket and an optional tag. In prepay hold mode it then returns
 * straight to a fresh drop-off screen; otherwise a return dialog decides which screen comes next.
 * When the slip uses customer credit, updateCredit records the usage in the Credit table and
 * lowers the customer's stored credit before any navigation. updateCustomerInfo then stamps the
 * last-visit time. Each database method opens its own connection from connectionString, and
 * failures are logged and shown in a message box rather than rethrown.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data.SqlClient;
using System.Resources;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using System.Net.Sockets;
using System.Linq;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Recalculation runs first, then the piece checks, printing, credit update and navigation.
        /// Everything sits in one try, so an exception skips the remaining steps and is logged and
        /// shown here instead of reaching the caller.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                collectDCAmount();
                // The discount is dropped when the dry-clean total is below
                // Common.Discount.MinAmount, unless boExceptDiscount is set. With a minimum of 20,
                // a total of 15 resets it, while a total of exactly 20 keeps it because the
                // comparison is strict.
                if (DryCleanTotalAmtForDiscount < Common.Discount.MinAmount && boExceptDiscount == false)
                    resetDiscount();

                checkEnvironmetalCharge();
                reOrganizeSlipObject();
                reOrderingItemGroup();

                // The piece total is compared as text, so only the exact string "0" blocks
                // printing. The handler returns before any printing or database change.
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK form = new dlgOK
                    {
                        StrInformation = "You didn't select any items!"
                    };
                    form.ShowDialog();
                    return;
                }

                // In quick mode the piece count entered up front is compared with the current
                // total. Convert.ToInt16 throws on non-numeric text or values above 32767, which
                // lands in the catch. Answering No stops before printing.
                if (Page_boQuickMode == true && Page_intQuickTotalPcs != Convert.ToInt16(lblTotalPcs.Content.ToString()))
                {
                    dlgYesNo questionForm = new dlgYesNo
                    {
                        MyQuestion = "Original No of Piceces : " + Page_intQuickTotalPcs.ToString() + "        Do you still want to proceed ?"
                    };
                    questionForm.ShowDialog();
                    if (questionForm.DialogResult == System.Windows.Forms.DialogResult.No)
                        return;
                }

                // Print Tag
                if (PrinterName.Contains("T20"))
                {
                    // Names containing T20, T88 or Jolimark all use Print_T20Series. Contains is
                    // case-sensitive, and a name matching none of them skips ticket printing while
                    // the rest of the handler still runs.
                    Print_T20Series();
                }
                else if (PrinterName.Contains("T88"))
                {
                    Print_T20Series();
                }
                else if (PrinterName.Contains("Jolimark"))
                {
                    Print_T20Series();
                }

                // Star 700 Tag Print
                if (SettingInfo.TagPrinterOption != "0")
                    if (btnNoTag.IsChecked == false)
                        Print_Star700Tag();

                // The invoice number is appended with a leading space to
                // GlobalValue.PrepayHoldInvoices, building a space-separated list. The new
                // DropOff2 for the same customer carries invoicesForPickup forward.
                if (GlobalValue.boPrepayHold == true)
                {
                    // Credit history and the customer balance change only when the slip actually
                    // uses a positive credit amount.
                    if (slip.Credit > 0)
                        updateCredit();

                    Common.GlobalValue.PrepayHoldInvoices = GlobalValue.PrepayHoldInvoices + " " + Page_invoiceNo.ToString();
                    // The history line is the three phone parts joined without separators, then "
                    // : Last, First".
                    Common.GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                    var drop = new DropOff2(Page_customerID)
                    {
                        InvoicesForPickup = this.invoicesForPickup
                    };
                    GlobalModules.JumpToWindow(this, drop);
                }
                else
                {
                    // Prepaid
                    if (slip.Credit > 0)
                        updateCredit();

                    // Only an OK result navigates. ButtonChoice 0 goes to Login when checkPassword
                    // is set, otherwise to DropMain. Choice 2 opens PickupNewVer2 and choice 1 a
                    // fresh DropOff2. Any other value or a non-OK result leaves this screen in
                    // place.
                    dlgDropReturn dropFrom = new dlgDropReturn();
                    dropFrom.strChargeBalance = StrChargeBalance;
                    dropFrom.DisplayChange = DisplayChange;
                    dropFrom.ShowDialog();
                    if (dropFrom.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dropFrom.ButtonChoice == 0)
                        {
                            if (SettingInfo.checkPassword == true)
                            {
                                var pWindow = new Login(1);
                                Common.GlobalModules.JumpToWindow(this, pWindow);
                            }
                            else
                            {
                                var pWindow = new DropMain(Page_customerID, 1);
                                GlobalModules.JumpToWindow(this, pWindow);
                            }
                        }
                        else if (dropFrom.ButtonChoice == 2)
                        {
                            var new_order_from_ticket = new PickupNewVer2(Page_customerID)
                            {
                                StrChargeBalance = this.StrChargeBalance,
                                CustomerName = this.lblCustomerInfo.Content.ToString()
                            };
                            // strCustInfo becomes a two-character flag: the first character is 1
                            // if the option label contains 'D', the second is 1 if it contains
                            // 'A'. For example, "DA" gives "11" and "A" alone gives "01".
                            string strCustInfo = "";
                            if (lblCustomerOption.Content.ToString().Contains('D'))
                                strCustInfo = "1";
                            else
                                strCustInfo = "0";
                            if (lblCustomerOption.Content.ToString().Contains('A'))
                                strCustInfo += "1";
                            else
                                strCustInfo += "0";
                            new_order_from_ticket.StrCustomerInfo = strCustInfo;
                            Common.GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                            Common.GlobalModules.JumpToWindow(this, new_order_from_ticket);
                        }
                        else if (dropFrom.ButtonChoice == 1)
                        {
                            Common.GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                            var drop = new DropOff2(Page_customerID);
                            GlobalModules.JumpToWindow(this, drop);
                        }
                    }
                }
                // This runs on both paths after the navigation calls return, so the last visit is
                // stamped even when the return dialog was cancelled.
                updateCustomerInfo();

            }
            catch (Exception ex)
            {
                // The method name prefixes both the logged text and the message box so the source
                // of the error can be told apart.
                GlobalModules.writeMessageToFile("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Inserts a credit-usage row, then rewrites Customer.Credit, both from the same value
        /// customer.Credit minus slip.Credit. A stored credit of 50 with 12.5 used gives a Balance
        /// of 37.5 in the row and 37.5 as the new customer credit.
        /// </summary>
        void updateCredit()
        {
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                cnn.Open();
                SqlCommand myCommand = cnn.CreateCommand();
                myCommand.CommandText = "insert into Credit " +
                                        "( CustomerID, Amount, Used, Balance, Reason, CreatedDate, EmpID, Type, StrCom1 ) " +
                                        " values " +
                                        "(@CustomerID, @Amount, @Used, @Balance, @Reason, @CreatedDate, @EmpID, @Type, @StrCom1 ) ";
                myCommand.Parameters.Add("@CustomerID", System.Data.SqlDbType.Int);
                myCommand.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                myCommand.Parameters.Add("@Used", System.Data.SqlDbType.Money);
                myCommand.Parameters.Add("@Balance", System.Data.SqlDbType.Money);
                myCommand.Parameters.Add("@Reason", System.Data.SqlDbType.VarChar, 50);
                myCommand.Parameters.Add("@CreatedDate", System.Data.SqlDbType.DateTime);
                myCommand.Parameters.Add("@EmpID", System.Data.SqlDbType.Int);
                myCommand.Parameters.Add("@Type", System.Data.SqlDbType.Int);
                myCommand.Parameters.Add("@StrCom1", System.Data.SqlDbType.VarChar, 40);

                myCommand.Parameters["@CustomerID"].Value = Page_customerID;
                myCommand.Parameters["@Amount"].Value = customer.Credit;
                myCommand.Parameters["@Used"].Value = slip.Credit;
                myCommand.Parameters["@Balance"].Value = Convert.ToDecimal(customer.Credit) - slip.Credit;
                myCommand.Parameters["@Reason"].Value = "Used in prepay";
                myCommand.Parameters["@CreatedDate"].Value = DateTime.Now;
                myCommand.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                myCommand.Parameters["@Type"].Value = 10;
                // The invoice number goes into StrCom1 so the credit row can be matched to this
                // invoice.
                myCommand.Parameters["@StrCom1"].Value = Page_invoiceNo;
                myCommand.ExecuteNonQuery();

                // The same command is reused, so the insert parameters stay attached alongside the
                // two new ones. The update text references only @Credit and @CustID.
                myCommand.CommandText = "Update Customer set Credit=@Credit Where ID = @CustID ";
                myCommand.Parameters.Add("@Credit", System.Data.SqlDbType.Money);
                myCommand.Parameters.Add("@CustID", System.Data.SqlDbType.Int);
                myCommand.Parameters["@Credit"].Value = Convert.ToDecimal(customer.Credit) - slip.Credit;
                myCommand.Parameters["@CustID"].Value = Page_customerID;
                myCommand.ExecuteNonQuery();
                cnn.Close();
            }

            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("updateCredit() : " + ex.Message.ToString());
                MessageBox.Show("updateCredit() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets LastVisit to the local DateTime.Now for Page_customerID on its own connection.
        /// Errors are logged and shown, and the caller continues.
        /// </summary>
        void updateCustomerInfo()
        {
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                cnn.Open();
                SqlCommand myCommand = cnn.CreateCommand();
                myCommand.CommandText = "Update Customer set LastVisit=@LastVisit Where ID = @CustID ";
                myCommand.Parameters.Add("@LastVisit", System.Data.SqlDbType.DateTime);
                myCommand.Parameters.Add("@CustID", System.Data.SqlDbType.Int);

                myCommand.Parameters["@LastVisit"].Value = DateTime.Now;
                myCommand.Parameters["@CustID"].Value = Page_customerID;
                myCommand.ExecuteNonQuery();
                cnn.Close();
            }

            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("updateCustomerInfo() : " + ex.Message.ToString());
                MessageBox.Show("updateCustomerInfo() : " + ex.Message.ToString());
            }
        }
    }
}
