using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Finishing a drop-off from the Print button: the ticket is checked, saved and printed by the
    /// printer routine, the held prepayments, the store credit used and the visit are recorded,
    /// the tags follow, and the return dialog says where the staff go next.
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        private void printNoSeperate()
        {
            try
            {
                collectDCAmount();
                // The discount is dropped when the dry-clean total is under the minimum, unless
                // the order is exempt.
                if (DryCleanTotalAmtForDiscount < Discount.MinAmount && boExceptDiscount == false)
                    resetDiscount();

                checkEnvironmentalCharge();
                reOrganizeSlipObject();
                reOrderingItemGroup();

                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK form = new dlgOK
                    {
                        StrInformation = "You didn't select any items!"
                    };
                    form.ShowDialog();
                    return;
                }

                // In quick mode the counted pieces are compared with the number entered up front.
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

                // The printer routine saves the invoice and prints its copies.
                if (PrinterName.Contains("T20") || PrinterName.Contains("T88") || PrinterName.Contains("Jolimark"))
                {
                    Print_T20Series();
                }

                // A reprint has printed its copies and tags and gone back to History; a cancelled
                // copies dialog has saved nothing.
                if (Page_boReprint || Page_boCopiesCancelled)
                    return;

                updatePrepayInvoiceNo();
                // The credit the loaded invoice already carries was taken when it was saved.
                if (slip.Credit > 0 && slip.Credit != Page_PrepaidCredit)
                    updateCredit();
                updateCustomerInfo();

                if (SettingInfo.TagPrinterOption != "0")
                    if (btnNoTag.IsChecked == false)
                        Print_Star700Tag();

                // In prepay-hold mode a new drop-off starts at once for the same customer, and the
                // invoice number joins the list of held invoices.
                if (GlobalValue.boPrepayHold == true)
                {
                    GlobalValue.PrepayHoldInvoices = GlobalValue.PrepayHoldInvoices + " " + Page_invoiceNo.ToString();
                    GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                    DropOffNew drop = new DropOffNew(Page_customerID)
                    {
                        InvoicesForPickup = this.InvoicesForPickup
                    };
                    GlobalModules.JumpToWindow(this, drop);
                    return;
                }

                // Choice 0 goes to login or the drop main screen, 1 starts a new drop-off for the
                // customer and 2 opens the pickup screen.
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
                            Login login = new Login(1);
                            GlobalModules.JumpToWindow(this, login);
                        }
                        else
                        {
                            DropMain dropMain = new DropMain(Page_customerID, 1);
                            GlobalModules.JumpToWindow(this, dropMain);
                        }
                    }
                    else if (dropFrom.ButtonChoice == 1)
                    {
                        GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                        DropOffNew drop = new DropOffNew(Page_customerID);
                        GlobalModules.JumpToWindow(this, drop);
                    }
                    else if (dropFrom.ButtonChoice == 2)
                    {
                        GlobalModules.writeHistoryToFile(1, customer.PhoneArea + customer.PhoneMid + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName);
                        btnPickupFromDropOff_Click(this, new RoutedEventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-printNoSeperate() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-printNoSeperate() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Options.SeperateInvoice marks the groups (LD, HH, AL, WF) that get a ticket of their
        /// own. This screen keeps one invoice per order: its printer routine prints the laundry,
        /// shirt and household copies of that invoice (Options.NoOfShirtCopies, NoOfHHCopies), so
        /// the order is finished as one invoice.
        /// </summary>
        private void PrintSeperate()
        {
            printNoSeperate();
        }

        /// <summary>
        /// Records the store credit this ticket used (a Credit row) and takes it off the
        /// customer's credit.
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
                myCommand.Parameters.AddWithValue("@CustomerID", Page_customerID);
                myCommand.Parameters.AddWithValue("@Amount", Convert.ToDecimal(customer.Credit, System.Globalization.CultureInfo.InvariantCulture));
                myCommand.Parameters.AddWithValue("@Used", slip.Credit);
                myCommand.Parameters.AddWithValue("@Balance", Convert.ToDecimal(customer.Credit, System.Globalization.CultureInfo.InvariantCulture) - slip.Credit);
                myCommand.Parameters.AddWithValue("@Reason", "Used in prepay");
                myCommand.Parameters.AddWithValue("@CreatedDate", DateTime.Now);
                myCommand.Parameters.AddWithValue("@EmpID", SettingInfo.EmployeeID);
                myCommand.Parameters.AddWithValue("@Type", 10);
                myCommand.Parameters.AddWithValue("@StrCom1", Page_invoiceNo.ToString());
                myCommand.ExecuteNonQuery();

                myCommand.CommandText = "Update Customer set Credit=@Credit Where ID = @CustID ";
                myCommand.Parameters.AddWithValue("@Credit", Convert.ToDecimal(customer.Credit, System.Globalization.CultureInfo.InvariantCulture) - slip.Credit);
                myCommand.Parameters.AddWithValue("@CustID", Page_customerID);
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
        /// Stamps the customer's LastVisit with the time of this drop-off.
        /// </summary>
        void updateCustomerInfo()
        {
            try
            {
                SqlConnection cnn = new SqlConnection(connectionString);
                cnn.Open();
                SqlCommand myCommand = cnn.CreateCommand();
                myCommand.CommandText = "Update Customer set LastVisit=@LastVisit Where ID = @CustID ";
                myCommand.Parameters.AddWithValue("@LastVisit", DateTime.Now);
                myCommand.Parameters.AddWithValue("@CustID", Page_customerID);
                myCommand.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("updateCustomerInfo() : " + ex.Message.ToString());
                MessageBox.Show("updateCustomerInfo() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Once the invoice is saved, the prepayments held for it that carry no invoice number yet
        /// ("-1" or empty) get its number, so a cancel reverses the right invoice.
        /// </summary>
        private void updatePrepayInvoiceNo()
        {
            if (GlobalValue.PrepayHoldList == null)
                return;

            foreach (PrepayHold hold in GlobalValue.PrepayHoldList)
            {
                if (string.IsNullOrEmpty(hold.HoldInvoice) || hold.HoldInvoice == "-1")
                    hold.HoldInvoice = Page_invoiceNo.ToString();
            }
        }
    }
}
