/*
 * Loads a charge account's invoices and past-due sum for a date range, and handles the buttons
 * that build, show, print and email statements and record payments. fillInvoiceHistorys and
 * fillAccountGroupMembers run the same two queries, one for a single customer and one for a group,
 * and write into the shared fields decTotalAmt, decBalance and decPastDue. The statement buttons
 * copy the chosen row's address, name and last-payment values into class fields just before each
 * createStatementForOnePerson or createStatementForOneCompany call, so each call sees that row's
 * values. Common.Options.DateForChargeAccount decides, in every query and display column, whether
 * an invoice is dated by CreateDate or by DropDate. Which grid row type is in use, AccountCustomer
 * or AccountGroup, follows rbIndividual and rbGroup, and each handler casts grid items to match
 * the checked button.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using MessageBox = System.Windows.MessageBox;

using MainModule.Common;
using MainModule.Model;
using System.Net.Mail;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace MainModule.Setup
{
    public partial class Account : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs two queries for one customer. The first appends one InvoiceHistory per active
        /// invoice in the dpFrom–dpTo range to invoiceHistorys, and sums TotalAmount into
        /// decTotalAmt and Balance into decBalance. The second sums the balances of active invoices
        /// dated before dpFrom into decPastDue. Both date pickers must hold a value. Reading
        /// SelectedDate.Value with no date chosen throws, and the catch at the end reports it.
        /// </summary>
        private void fillInvoiceHistorys(int parCustomerID)
        {
            try
            {

                // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                // connection and closes it again, so both Fill calls below can share it.
                SqlConnection conn = new SqlConnection(connectionString);

                SqlDataAdapter sqlAdapter;
                DataSet dataSet;

                string SqlStatement = "";

                // A value of 0 filters and orders by CreateDate, and any other value uses
                // DropDate. The same test is repeated for PickupDate and for the past-due query,
                // so all three use the same date column.
                if (Common.Options.DateForChargeAccount == 0)
                {
                    SqlStatement = "Select * From AccountInvoice where  Active = 'True' and  CustomerID = @CustomerID  and CreateDate Between @FromDate AND @ToDate order by CreateDate";
                }
                else
                {
                    SqlStatement = "Select * From AccountInvoice where  Active = 'True' and  CustomerID = @CustomerID  and DropDate Between @FromDate AND @ToDate order by DropDate";
                }
                var cmd1Accounts = new SqlCommand(SqlStatement, conn) { CommandType = CommandType.Text };
                cmd1Accounts.Parameters.Add("@CustomerID", SqlDbType.Int).Value = parCustomerID;
                cmd1Accounts.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dpFrom.SelectedDate.Value;
                // Between is inclusive at both ends, so the upper bound is moved to one second before
                // midnight after the chosen end date. That way invoices stamped with any time on that
                // last day are included. For example, an end date of the 31st becomes the 31st at
                // 23:59:59, and a row stamped exactly at the next midnight is left out.
                cmd1Accounts.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dpTo.SelectedDate.Value.AddDays(1).AddSeconds(-1);

                sqlAdapter = new SqlDataAdapter(cmd1Accounts);

                dataSet = new DataSet();
                sqlAdapter.Fill(dataSet);

                // The totals are reset before the loop so that they cover only this query's rows.
                // If no invoice matches, both stay 0.
                decTotalAmt = 0;
                decBalance = 0;

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {

                        InvoiceHistory InvoiceHistory1 = new InvoiceHistory();

                        InvoiceHistory1.customerID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["customerID"]);
                        InvoiceHistory1.invoiceNo = Convert.ToString(dataSet.Tables[0].Rows[i]["inVoiceNo"]).ToString() ?? "";
                        // The date is written with invariant culture as two-digit month, two-digit
                        // day and four-digit year, separated by slashes, whatever the machine's
                        // regional settings are.
                        InvoiceHistory1.DropDate = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        // Amounts are formatted to two decimals and left-padded to 8 characters so
                        // that they right-align in fixed-width output. For example, 12.5 becomes
                        // "12.50", which is padded to "   12.50". PadLeft never truncates, so
                        // wider values run past 8 characters.
                        InvoiceHistory1.Balance = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) ?? "";

                        if (Common.Options.DateForChargeAccount == 0)
                        {
                            InvoiceHistory1.PickupDate = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["CreateDate"]).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        }
                        else
                        {
                            InvoiceHistory1.PickupDate = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        }
                        // Pieces comes from the Comment1 column, padded to 2 characters. For
                        // example, "3" becomes " 3".
                        InvoiceHistory1.Pieces = Convert.ToString(dataSet.Tables[0].Rows[i]["Comment1"]).PadLeft(2) ?? "";
                        InvoiceHistory1.Total = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) ?? "";
                        // The sums add the raw column values, not the rounded strings. A NULL
                        // TotalAmount or Balance makes Convert.ToDecimal throw, and the catch
                        // reports it.
                        decTotalAmt = decTotalAmt + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]);
                        decBalance = decBalance + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]);

                        invoiceHistorys.Add(InvoiceHistory1);
                    }

                }

                string strTemp;

                strTemp = "";


                // Past due covers active invoices dated strictly before @FromDate in the same date
                // column. An invoice stamped exactly at the start of the from date therefore
                // counts in the range, not as past due.
                if (Common.Options.DateForChargeAccount == 0)
                {
                    strTemp = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  CustomerID = @CustomerID and CreateDate < @FromDate";
                }
                else
                {
                    strTemp = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  CustomerID = @CustomerID and DropDate < @FromDate";
                }
                var cmd2 = new SqlCommand(strTemp, conn) { CommandType = CommandType.Text };
                cmd2.Parameters.Add("@CustomerID", SqlDbType.Int).Value = parCustomerID;
                cmd2.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dpFrom.SelectedDate.Value;

                sqlAdapter = new SqlDataAdapter(cmd2);

                DataSet dataSet2 = new DataSet();
                sqlAdapter.Fill(dataSet2);

                decPastDue = 0;

                // SUM over no matching rows still returns one row, holding NULL. The DBNull test
                // is what turns a customer with no earlier invoices into a past due of 0.
                if (dataSet2.Tables[0].Rows.Count > 0)
                {

                    if (dataSet2.Tables[0].Rows[0]["PastDue"] != DBNull.Value)
                    {
                        decPastDue = Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["PastDue"]);
                    }
                    else
                    {
                        decPastDue = 0;
                    }

                }

                conn.Close();

            }
            catch (Exception Ex)
            {
                // The error is written to the log file first and then shown, and both carry the
                // same prefix naming this method.
                GlobalModules.writeMessageToFile(" Account - fillInvoiceHistorys : " + Ex.Message.ToString());
                MessageBox.Show(" Account - fillInvoiceHistorys : " + Ex.Message.ToString());
            }
        }


        private void fillAccountGroupMembers(int parCustomerID)
        {
            try
            {

                SqlConnection conn = new SqlConnection(connectionString);

                SqlDataAdapter sqlAdapter;
                DataSet dataSet;

                string SqlStatement = "";

                if (Common.Options.DateForChargeAccount == 0)
                {
                    SqlStatement = "Select AccountInvoice.* , Customer.Lastname, Customer.FirstName  From AccountInvoice inner join Customer on AccountInvoice.CustomerID = Customer.ID where   AccountInvoice.Active = 'True' and  GroupID = @GroupID  and AccountInvoice.CreateDate Between @FromDate AND @ToDate order by Customer.ID, AccountInvoice.CreateDate ";
                }
                else
                {
                    SqlStatement = "Select AccountInvoice.* , Customer.Lastname, Customer.FirstName  From AccountInvoice inner join Customer on AccountInvoice.CustomerID = Customer.ID where   AccountInvoice.Active = 'True' and  GroupID = @GroupID  and AccountInvoice.DropDate Between @FromDate AND @ToDate order by Customer.ID, AccountInvoice.DropDate ";
                }
                var cmd1Accounts = new SqlCommand(SqlStatement, conn) { CommandType = CommandType.Text };
                cmd1Accounts.Parameters.Add("@GroupID", SqlDbType.Int).Value = parCustomerID;
                cmd1Accounts.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dpFrom.SelectedDate.Value;
                // As in the individual query, this bound stops one second before the next
                // midnight. An end date of the 31st becomes the 31st at 23:59:59, so a row stamped
                // exactly at the next midnight is left out.
                cmd1Accounts.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = dpTo.SelectedDate.Value.AddDays(1).AddSeconds(-1);

                sqlAdapter = new SqlDataAdapter(cmd1Accounts);

                dataSet = new DataSet();
                sqlAdapter.Fill(dataSet);

                decTotalAmt = 0;
                decBalance = 0;

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {

                        AccountGroupMember AccountGroupMember1 = new AccountGroupMember();

                        AccountGroupMember1.MemberID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        // Convert.ToString turns a NULL name into an empty string. A missing first
                        // name therefore leaves the name starting with a space.
                        AccountGroupMember1.Name = Convert.ToString(dataSet.Tables[0].Rows[i]["FirstName"]) + " " + Convert.ToString(dataSet.Tables[0].Rows[i]["LastName"]);
                        if (Common.Options.DateForChargeAccount == 0)
                        {
                            // Unlike the individual list, the date here uses ToShortDateString, so
                            // its format follows the current culture.
                            AccountGroupMember1.Date = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["CreateDate"]).ToShortDateString();
                        }
                        else
                        {
                            AccountGroupMember1.Date = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["DropDate"]).ToShortDateString();
                        }
                        // The invoice number is padded to 6 characters and the amounts below to 7.
                        // For example, 1234.5 becomes "1234.50", which is exactly 7 characters, so
                        // larger amounts lose their alignment.
                        AccountGroupMember1.InvoiceNo = Convert.ToString(dataSet.Tables[0].Rows[i]["InvoiceNo"]).PadLeft(6);
                        AccountGroupMember1.Pieces = Convert.ToString(dataSet.Tables[0].Rows[i]["Comment1"]).PadLeft(2);
                        AccountGroupMember1.Total = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(7);
                        AccountGroupMember1.Balance = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(7);

                        decTotalAmt = decTotalAmt + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]);
                        decBalance = decBalance + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]);

                        accountGroupMembers.Add(AccountGroupMember1);
                    }

                }

                string strTemp;

                strTemp = "";


                if (Common.Options.DateForChargeAccount == 0)
                {
                    // GroupID is read from AccountInvoice itself here, with no join. The past-due
                    // sum therefore counts every active group invoice dated before @FromDate.
                    strTemp = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  GroupID = @GroupID and CreateDate < @FromDate";
                }
                else
                {
                    strTemp = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  GroupID = @GroupID and DropDate < @FromDate";
                }
                var cmd2 = new SqlCommand(strTemp, conn) { CommandType = CommandType.Text };
                cmd2.Parameters.Add("@GroupID", SqlDbType.Int).Value = parCustomerID;
                cmd2.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = dpFrom.SelectedDate.Value;

                sqlAdapter = new SqlDataAdapter(cmd2);

                DataSet dataSet2 = new DataSet();
                sqlAdapter.Fill(dataSet2);

                decPastDue = 0;

                if (dataSet2.Tables[0].Rows.Count > 0)
                {

                    if (dataSet2.Tables[0].Rows[0]["PastDue"] != DBNull.Value)
                    {
                        decPastDue = Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["PastDue"]);
                    }
                    else
                    {
                        decPastDue = 0;
                    }

                }

                conn.Close();

            }
            catch (Exception Ex)
            {
                // The log and message text is the same string used in fillInvoiceHistorys, so log
                // entries from the two methods look identical.
                GlobalModules.writeMessageToFile(" Account - fillInvoiceHistorys : " + Ex.Message.ToString());
                MessageBox.Show(" Account - fillInvoiceHistorys : " + Ex.Message.ToString());
            }
        }


        /// <summary>
        /// Needs a selected grid row, and does nothing if neither radio button is checked. It
        /// copies the row's values into the shared fields and builds the statement with mode 1. It
        /// then opens dlgStatement on statement.pdf in the process's current directory. The cast
        /// assumes the grid holds the row type that matches the checked radio button, and a
        /// mismatch throws an InvalidCastException that this handler does not catch.
        /// </summary>
        private void btnStatement_Click(object sender, RoutedEventArgs e)
        {
            string statementPath = System.Environment.CurrentDirectory + "\\statement.pdf";

            if (grdAccountCustomer.SelectedItems.Count < 1) return;

            if (rbIndividual.IsChecked == true)
            {
                // Items[SelectedIndex] gives the first selected row when several are selected.
                AccountCustomer customer = (AccountCustomer) grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                addressLine1 = customer.AddressLine1;
                addressLine2 = customer.AddressLine2;
                customerName = customer.CustomerName;
                Page_LastPaidDate = customer.LastPaidDate;
                Page_LastPayment = customer.LastPayment;

                createStatementForOnePerson(customer.CustomerID, 1);

                dlgStatement s1 = new dlgStatement();
                
                s1.CustomerName = customerName;
                s1.Email = customer.Email;
                s1.StrFrom = dpFrom.SelectedDate.Value.ToShortDateString();
                s1.strTo = dpTo.SelectedDate.Value.ToShortDateString();
                s1.LoadFile2(statementPath);
                s1.ShowDialog();
            }
            else if (rbGroup.IsChecked == true)
            {
                AccountGroup group = (AccountGroup)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                // The group branch also sets customerID and groupName. The dialog is titled with
                // the group name, not the contact's name.
                customerID = group.CustomerID;   
                addressLine1 = group.AddressLine1;
                addressLine2 = group.AddressLine2;
                customerName = group.CustomerName;
                groupName = group.GroupName;
                Page_LastPaidDate = group.LastPaidDate;
                Page_LastPayment = group.LastPayment;

                createStatementForOneCompany(group.CustomerID, 1);

                dlgStatement s = new dlgStatement();
                s.CustomerName = groupName;
                s.Email = group.Email;
                s.StrFrom = dpFrom.SelectedDate.Value.ToShortDateString();
                s.strTo = dpTo.SelectedDate.Value.ToShortDateString();
                s.LoadFile2(statementPath);
                s.ShowDialog();
            }
        }

        /// <summary>
        /// Walks every row in the grid and builds a statement with mode 2 for each one. Individual
        /// customers are included only when their Balance, converted with invariant culture, is
        /// above 0, so zero and credit balances are skipped. Groups are all included, whatever
        /// their balance.
        /// </summary>
        private void btnPrintStatement_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.Items.Count < 1) return;

            if (rbIndividual.IsChecked == true)
            {
                foreach (AccountCustomer customer in grdAccountCustomer.Items)
                {
                    if (Convert.ToDecimal(customer.Balance, System.Globalization.CultureInfo.InvariantCulture) > 0)
                    {
                        addressLine1 = customer.AddressLine1;
                        addressLine2 = customer.AddressLine2;
                        customerName = customer.CustomerName;
                        Page_LastPaidDate = customer.LastPaidDate;
                        Page_LastPayment = customer.LastPayment;
                        // Only the individual branch sets the ship-to address lines. In the group
                        // branch these fields keep whatever values they held before.
                        shipToAddressLine1 = customer.ShipToAddressLine1 ;
                        shipToAddressLine2= customer.ShipToAddressLine2;

                        createStatementForOnePerson(customer.CustomerID, 2);

                    }
                }
            }
            else if (rbGroup.IsChecked == true)
            {
                foreach (AccountGroup group in grdAccountCustomer.Items)
                {
                    customerID = group.CustomerID;                                   
                    addressLine1 = group.AddressLine1;
                    addressLine2 = group.AddressLine2;
                    customerName = group.CustomerName;
                    groupName = group.GroupName;
                    Page_LastPaidDate = group.LastPaidDate;
                    Page_LastPayment = group.LastPayment;

                    createStatementForOneCompany(group.CustomerID, 2);

                }
            }

        }

        /// <summary>
        /// Because the method is async void, the caller gets control back at the await. Calling it
        /// does not pause the caller for parTime milliseconds.
        /// </summary>
        private async void myDelay(int parTime)
        {
            await Task.Delay(parTime);

        }

        /// <summary>
        /// Opens the payment dialog for the selected row, with the row's Balance as the amount due.
        /// AccountKinds is 1 for an individual and 2 for a group. The individual branch also passes
        /// AccountInfo and AddressZipcode, and the group branch passes the group name as
        /// CustomerName.
        /// </summary>
        private void btnPayment_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.SelectedItems.Count < 1) return;

            if (rbIndividual.IsChecked == true)
            {
                AccountCustomer customer = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                dlgAccountPayment dlgAccountPayment1 = new dlgAccountPayment();
                dlgAccountPayment1.AmtDue = Convert.ToDecimal( customer.Balance, System.Globalization.CultureInfo.InvariantCulture);
                dlgAccountPayment1.CustomerID = customer.CustomerID;
                dlgAccountPayment1.CustomerName = customer.CustomerName;
                dlgAccountPayment1.AccountInfo = customer.AccountInfo;
                dlgAccountPayment1.AddressZipcode = customer.AddressZipcode;

                dlgAccountPayment1.AccountKinds = 1;

                dlgAccountPayment1.ShowDialog();

                // DialogResult is compared with the Windows Forms enum, so dlgAccountPayment is a
                // Forms dialog. On OK, a Click is raised on btnSearch so that its handlers run
                // again and reload the grid with the new balance.
                if (dlgAccountPayment1.DialogResult == System.Windows.Forms.DialogResult.OK)
                {

                    btnSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                }
            }
            else if (rbGroup.IsChecked == true)
            {
                AccountGroup group = (AccountGroup)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                dlgAccountPayment dlgAccountPayment1 = new dlgAccountPayment();
                dlgAccountPayment1.AmtDue = Convert.ToDecimal(group.Balance, System.Globalization.CultureInfo.InvariantCulture);
                dlgAccountPayment1.CustomerID = group.CustomerID;
                dlgAccountPayment1.CustomerName = group.GroupName;
                dlgAccountPayment1.AccountKinds = 2;

                dlgAccountPayment1.ShowDialog();

                if (dlgAccountPayment1.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    btnSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            }
        }

        /// <summary>
        /// Shows the payment history for the selected row. AccountKinds uses the same 1 and 2
        /// values as the payment dialog. A SelectedIndex below 0 means no row is selected, and the
        /// handler returns.
        /// </summary>
        private void btnViewPayHistory_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.SelectedIndex < 0) return;

            if (rbIndividual.IsChecked == true)
            {
                AccountCustomer customer = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                dlgAccountPayHistory dlgAccountPayHistory1 = new dlgAccountPayHistory();
                dlgAccountPayHistory1.CustomerID = customer.CustomerID;
                dlgAccountPayHistory1.AccountKinds = 1;
                dlgAccountPayHistory1.ShowDialog();

            }
            else if (rbGroup.IsChecked == true)
            {
                AccountGroup group = (AccountGroup)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];

                dlgAccountPayHistory dlgAccountPayHistory1 = new dlgAccountPayHistory();
                dlgAccountPayHistory1.CustomerID = group.CustomerID;
                dlgAccountPayHistory1.AccountKinds = 2;
                dlgAccountPayHistory1.ShowDialog();
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// For each grid row whose Sel is true, builds a statement with mode 3 and mails it if the
        /// address contains '@'. The statement is still built for rows without '@'.
        /// sendStatementEmail catches its own errors, so "Done!" appears even when some sends
        /// failed.
        /// </summary>
        private void btnEmailStatement_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.Items.Count < 1) return;

            if (rbIndividual.IsChecked == true)
            {
                foreach (AccountCustomer customer in grdAccountCustomer.Items)
                {
                    if (customer.Sel)
                    {

                        addressLine1 = customer.AddressLine1;
                        addressLine2 = customer.AddressLine2;
                        customerName = customer.CustomerName;
                        Page_LastPaidDate = customer.LastPaidDate;
                        Page_LastPayment = customer.LastPayment;

                        createStatementForOnePerson(customer.CustomerID, 3);

                        if (customer.Email.Contains('@'))
                        {
                            // customerName is passed because sendStatementEmail builds both the
                            // greeting and the attachment file name from it.
                            sendStatementEmail(customerName, customer.Email);
                        }
                    }

                }


            }
            else if (rbGroup.IsChecked == true)
            {
                foreach (AccountGroup group in grdAccountCustomer.Items)
                {
                    if (group.Sel)
                    {
                        customerID = group.CustomerID;
                        addressLine1 = group.AddressLine1;
                        addressLine2 = group.AddressLine2;
                        customerName = group.CustomerName;
                        groupName = group.GroupName;
                        Page_LastPaidDate = group.LastPaidDate;
                        Page_LastPayment = group.LastPayment;

                        createStatementForOneCompany(group.CustomerID, 3);

                        if (group.Email.Contains('@'))
                        {
                            // The group branch also passes customerName, not groupName. The
                            // attachment is therefore looked up under the contact's name.
                            sendStatementEmail(customerName, group.Email);
                        }
                    }
                }
            }

            MessageBox.Show("Done!");


        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends one HTML email to parEmail over an SSL connection to the SMTP server and port from
        /// EmailInfo, logging in with the sender address and password. The subject shows the
        /// dpFrom–dpTo range. Any failure, such as a bad port string, a missing attachment file or
        /// an SMTP error, is logged and shown once per recipient, and is not passed on to the
        /// caller.
        /// </summary>
        private void sendStatementEmail(string strCustomerName, string parEmail)
        {
            try
            {
                MailMessage message = new MailMessage();
                message.To.Add(parEmail);
                message.From = new MailAddress(EmailInfo.SenderEmail);
                message.Subject = "Account Statement for " + dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString();
                message.Body = " Hello " + strCustomerName + ", <br><br>";
                message.Body = message.Body + " Attached is a copy of your statement. <br>";
                message.Body = message.Body + " We appreciate your business. <br><br>";
                message.Body = message.Body + " Thank you. <br>";
                message.Body = message.Body + BusinessInfo.BusinessName;
                message.IsBodyHtml = true;

                SmtpClient client = new System.Net.Mail.SmtpClient();
                client.Host = EmailInfo.SMTPserver;
                client.EnableSsl = true;
                
                // SMTPport is held as text. A non-numeric value makes Convert.ToInt32 throw a
                // FormatException, which the catch below reports.
                client.Port = Convert.ToInt32(EmailInfo.SMTPport);

                // The file name is today's date in invariant MM.dd.yyyy form, a dash, the trimmed
                // name and .pdf, inside the Statements folder relative to the current directory.
                // The Attachment constructor opens the file, so a missing file throws here.
                Attachment attachment = new Attachment("Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", System.Globalization.CultureInfo.InvariantCulture) + "-" + strCustomerName.Trim() + ".pdf");
                message.Attachments.Add(attachment);

                NetworkCredential NetworkCred = new NetworkCredential();
                NetworkCred.UserName = EmailInfo.SenderEmail;
                NetworkCred.Password = EmailInfo.EmailPassword;
                client.Credentials = NetworkCred;

                client.Send(message);
                // Disposing the attachments closes the PDF's file stream, so the file is not kept
                // open after sending.
                message.Attachments.Dispose();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("Account-sendStatementEmail() : " + Ex.Message.ToString());
                MessageBox.Show("Account-sendStatementEmail() : " + Ex.Message.ToString());
            }

        }



        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }




        /// <summary>
        /// Selects exactly the customers in accountCustomers whose email contains '@' and clears
        /// the rest. It works on accountCustomers, not on the grid items, so group rows are not
        /// affected.
        /// </summary>
        private void btnEmailsOnly(object sender, RoutedEventArgs e)
        {

            for(int i=0; i< accountCustomers.Count;  i++)
            {
                if (accountCustomers[i].Email.Contains('@'))
                {
                    accountCustomers[i].Sel = true;
                }
                else
                {
                    accountCustomers[i].Sel = false;
                }
            }

        }

        /// <summary>
        /// Sets Sel on every entry in accountCustomers. Nothing is cleared, and group rows are not
        /// touched.
        /// </summary>
        private void btnSelectAll(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < accountCustomers.Count; i++)
            {
                accountCustomers[i].Sel = true;
            }
        }


        private void btnGroupUp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnGroupDown_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnGroupSelectAll(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// These radio-button handlers do nothing. The other handlers read rbIndividual.IsChecked
        /// and rbGroup.IsChecked when the button is clicked.
        /// </summary>
        private void rbIndividual_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rbGroup_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rbGroup_Checked_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
