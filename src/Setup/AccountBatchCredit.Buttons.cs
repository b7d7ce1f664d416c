/*
 * Runs the buttons and check boxes of the account batch credit screen. It loads group invoices and
 * their past-due total, builds statements to show, print or email, prints a balance summary PDF,
 * opens the payment and pay-history dialogs, and charges a customer's stored card profile through
 * Authorize.Net. Most handlers take customers from grdAccountCustomer, either the selected row or
 * every item. Before each createStatementForOnePerson call they copy the address, name and
 * last-payment values into shared fields. The date range comes from dpFrom and dpTo, and their
 * SelectedDate.Value is read directly, so both pickers need a date before these handlers run.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Data;
using System.Drawing;
using System.Globalization;

using System.Data.SqlClient;
using System.Net.Mail;
using System.Net;

using MainModule.Model;
using MainModule.Common;
using System.ServiceProcess;

using Spire.Pdf;
using Spire.Pdf.Graphics;

using AuthorizeNet.Api.Controllers.Bases;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using static MainModule.Setup.Account;


namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for AccountBatchCredit.xaml
    /// </summary>
    public partial class AccountBatchCredit : UserControl
    {
        /// <summary>
        /// Reads the active invoices whose GroupID equals parCustomerID and whose date falls in the
        /// picker range, ordered by last name and then date. Each row becomes an AccountGroupMember
        /// that is appended to accountGroupMembers. The method also sums TotalAmount and Balance
        /// into decTotalAmt and decBalance, and sets decPastDue from a second query. Any exception
        /// is logged and shown, and the method returns normally, so the totals hold whatever was
        /// reached before the error.
        /// </summary>
        private void fillAccountGroupMembers(int parCustomerID)
        {
            try
            {
                //******************************** find all members of the group of parCustomerID ********************************************
                SqlConnection conn = new SqlConnection(connectionString);
                string strSQLComm = "";
                 // Options.DateForChargeAccount picks the date column used for filtering and
                 // sorting: 0 uses CreateDate, and any other value uses DropDate. The past-due
                 // query below makes the same choice.
                 if(MainModule.Common.Options.DateForChargeAccount == 0)
                    strSQLComm = "Select AccountInvoice.* , Customer.Lastname, Customer.FirstName  " +
                                     "From AccountInvoice inner join Customer on AccountInvoice.CustomerID = Customer.ID" +
                                     " where   AccountInvoice.Active = 'True' and  GroupID = @GroupID" +
                                     "  and AccountInvoice.CreateDate Between @DateFrom AND @DateTo" +
                                     " order by Customer.LastName, AccountInvoice.CreateDate " ;
                else
                     strSQLComm = "Select AccountInvoice.* , Customer.Lastname, Customer.FirstName  " +
                                     "From AccountInvoice inner join Customer on AccountInvoice.CustomerID = Customer.ID" +
                                     " where   AccountInvoice.Active = 'True' and  GroupID = @GroupID" +
                                     "  and AccountInvoice.DropDate Between @DateFrom AND @DateTo" +
                                     " order by Customer.LastName, AccountInvoice.DropDate " ;

                // Both queries pass the group ID and dates as parameters, not as text joined into
                // the SQL.
                SqlCommand command = new SqlCommand(strSQLComm, conn) { CommandType = CommandType.Text };
                command.Parameters.AddWithValue("@GroupID", parCustomerID);
                command.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                // One day is added to the To date so invoices stamped with a time on the last
                // selected day still fall inside BETWEEN. For example, a To date of the 10th
                // becomes midnight on the 11th.
                command.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();
                // SqlDataAdapter.Fill opens the connection if it is closed and closes it again
                // afterwards, so no explicit Open is needed here.
                dataAdapter.Fill(dataSet);

                // The totals restart at zero on every call, but accountGroupMembers is only
                // appended to here, so calling again adds rows to whatever the list already holds.
                decTotalAmt = 0;
                decBalance = 0;
                   
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        AccountGroupMember member = new AccountGroupMember();
                        member.MemberID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["CustomerID"]);
                        member.Name = Convert.ToString(dataSet.Tables[0].Rows[i]["FirstName"]) + " " + dataSet.Tables[0].Rows[i]["LastName"].ToString();
                        // The shown date is CreateDate in both modes, even when the rows were
                        // chosen and ordered by DropDate.
                        member.Date = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["CreateDate"]).ToShortDateString();
                        // Padding lines the columns up in fixed width: invoice number to 6
                        // characters, Comment1 (pieces) to 2, and amounts to 7. A total of 12.5
                        // becomes "12.50" and then "  12.50". The invariant culture keeps a dot as
                        // the decimal mark.
                        member.InvoiceNo = Convert.ToString(dataSet.Tables[0].Rows[i]["InvoiceNo"]).PadLeft(6);
                        member.Pieces = Convert.ToString(dataSet.Tables[0].Rows[i]["Comment1"]).PadLeft(2);
                        member.Total = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7);
                        member.Balance = Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7);

                        // The running totals add the raw decimal values, not the rounded strings
                        // shown in the row.
                        decTotalAmt = decTotalAmt + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["TotalAmount"]);
                        decBalance = decBalance + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Balance"]);

                        accountGroupMembers.Add(member);
                    }
                    
                }

                // Past due is the sum of Balance over the group's active invoices dated before the
                // From date, with no lower bound, using the same date column as the main query.
                string strComm = "";
                 if(MainModule.Common.Options.DateForChargeAccount == 0)
                    strComm = "Select SUM(Balance) as PastDue From AccountInvoice " +
                        "where Active = 'True' and  GroupID = @GroupID and CreateDate < @DateFrom"; 
                 else
                     strComm = "Select SUM(Balance) as PastDue From AccountInvoice " +
                        "where Active = 'True' and  GroupID = @GroupID and DropDate < @DateFrom";
                
                SqlCommand command1 = new SqlCommand(strComm, conn) { CommandType = CommandType.Text };
                command1.Parameters.AddWithValue("@GroupID", parCustomerID);
                command1.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                SqlDataAdapter dataAdapter1 = new SqlDataAdapter(command1);
                DataSet dataSet1 = new DataSet();
                dataAdapter1.Fill(dataSet1);

                decPastDue = 0;
                if (dataSet1.Tables[0].Rows.Count > 0)
                {
                    // SUM over no matching rows still returns one row holding NULL, so the DBNull
                    // check turns "nothing past due" into 0 instead of a conversion error.
                    if(dataSet1.Tables[0].Rows[0]["PastDue"] != DBNull.Value)
                        decPastDue = Convert.ToDecimal(dataSet1.Tables[0].Rows[0]["PastDue"]);
                    else
                        decPastDue = 0;
                }
                conn.Close();
            }
            catch(Exception ex)
            {
                // The error goes both to the log file and to a message box, and it is not
                // rethrown.
                GlobalModules.writeMessageToFile(" Account - fillInvoiceHistorys : " + ex.Message.ToString());
                MessageBox.Show(" Account - fillInvoiceHistorys : " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// Builds the statement for the selected customer with mode 1 and opens it in dlgStatement,
        /// together with the customer's name, email and the date range, so it can be viewed there.
        /// </summary>
        private void btnStatement_Click(object sender, RoutedEventArgs e)
        {
            // The dialog loads statement.pdf from the current directory, so
            // createStatementForOnePerson with mode 1 is expected to write that file before
            // LoadFile2 runs.
            string strFileName = Environment.CurrentDirectory + "\\statement.pdf";

            // With no row selected there is nothing to build, so the handler returns silently.
            if (grdAccountCustomer.SelectedItems.Count < 1)
                return;

            // SelectedIndex gives the first selected row, so with several rows selected only that
            // one is used.
            AccountCustomer person1 = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];
            addressLine1 = person1.AddressLine1;
            addressLine2 = person1.AddressLine2;
            customerName = person1.CustomerName;

            // The shared address, name and last-payment fields are assigned just before
            // createStatementForOnePerson, in the same order the print and email handlers use.
            Page_LastPaidDate = person1.LastPaidDate;
            Page_LastPayment = person1.LastPayment;
            createStatementForOnePerson(person1.CustomerID, 1);

            dlgStatement dlgState1 = new dlgStatement();
            dlgState1.CustomerName = customerName;
            dlgState1.Email = person1.Email;
            dlgState1.StrFrom = dpFrom.SelectedDate.Value.ToShortDateString();
            dlgState1.strTo = dpTo.SelectedDate.Value.ToShortDateString();
            dlgState1.LoadFile2(strFileName);
            dlgState1.ShowDialog();
        }

        /// <summary>
        /// Prints a statement (mode 2) for every listed customer whose balance is above zero. Zero
        /// and negative balances are skipped. Balance is a string and is parsed with the invariant
        /// culture.
        /// </summary>
        private void btnPrintStatement_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.Items.Count < 1)
                return;

            foreach(AccountCustomer person in grdAccountCustomer.Items)
            {
                if( Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture) > 0)
                {
                    addressLine1 = person.AddressLine1;
                    addressLine2 = person.AddressLine2;
                    customerName = person.CustomerName;

                    Page_LastPaidDate = person.LastPaidDate;
                    Page_LastPayment = person.LastPayment;
                    createStatementForOnePerson(person.CustomerID, 2);
                }
                
            }
               ;
        }

        /// <summary>
        /// Because this method is async void, the caller gets control back at the await and cannot
        /// wait for the delay to finish.
        /// </summary>
        private async void myDelay(int parTime)
        {
            await Task.Delay(parTime);
        }

        /// <summary>
        /// Opens the payment dialog for the selected customer, prefilled with the balance due, ID,
        /// name, account info and zip code. If the dialog closes with OK, the search runs again.
        /// </summary>
        private void btnPayment_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.SelectedItems.Count < 1)
                return;

            AccountCustomer person = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];
            dlgAccountPayment dlgPay = new dlgAccountPayment();

            dlgPay.AmtDue = Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture);
            dlgPay.CustomerID = person.CustomerID;
            dlgPay.CustomerName = person.CustomerName;
            dlgPay.AccountInfo = person.AccountInfo;
            dlgPay.AddressZipcode = person.AddressZipcode;

            // AccountKinds is set to 1 here and in the pay-history dialog below.
            dlgPay.AccountKinds = 1;

            dlgPay.ShowDialog();

            // DialogResult is compared with the Windows Forms enum, so dlgAccountPayment is a
            // Windows Forms dialog shown modally from this WPF control.
            if (dlgPay.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Raising Click on btnSearch runs its handlers as if the button had been pressed,
                // so the search repeats after a payment is taken.
                btnSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void btnViewPayHistory_Click(object sender, RoutedEventArgs e)
        {
            // A SelectedIndex of -1 means no row is selected.
            if (grdAccountCustomer.SelectedIndex < 0)
                return;

            AccountCustomer customer = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];            
            dlgAccountPayHistory dlgPayHis = new dlgAccountPayHistory();
            dlgPayHis.CustomerID = customer.CustomerID;
            dlgPayHis.AccountKinds = 1;
            dlgPayHis.ShowDialog();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// For each row whose Sel box is checked, builds a statement (mode 3) and emails it when
        /// the address contains '@'. The statement is still built for rows without a usable
        /// address. "Done!" appears at the end whatever happened to each email, because
        /// sendStatementEmail catches and reports its own errors.
        /// </summary>
        private void btnEmailStatement_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.Items.Count < 1)
                return;

            foreach (AccountCustomer person in grdAccountCustomer.Items)
            {
                if (person.Sel)
                {
                    addressLine1 = person.AddressLine1;
                    addressLine2 = person.AddressLine2;
                    customerName = person.CustomerName;

                    Page_LastPaidDate = person.LastPaidDate;
                    Page_LastPayment = person.LastPayment;
                    createStatementForOnePerson(person.CustomerID, 3);

                    if( person.Email.Contains('@'))
                        sendStatementEmail(customerName, person.Email);
                }
            }

            MessageBox.Show("Done!");
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends one HTML email to parEmail with the date range in the subject, a short greeting
        /// signed with the business name, and the customer's statement PDF attached. Sender,
        /// server, port and password come from EmailInfo. Any failure, including a missing
        /// attachment file, is logged and shown, not thrown.
        /// </summary>
        private void sendStatementEmail(string strCustomerName, string parEmail)
        {

            try
            {
                MailMessage mail = new MailMessage();
                mail.To.Add(parEmail);
                mail.From = new System.Net.Mail.MailAddress(EmailInfo.SenderEmail);
                mail.Subject = "Account Statement for "
                     + dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString();
                // IsBodyHtml is set below, so the <br> tags in the body show as line breaks.
                mail.Body = " Hello " + strCustomerName + ", <br><br>";
                mail.Body = mail.Body + " Attached is a copy of your statement. <br>";
                mail.Body = mail.Body + " We appreciate your business. <br><br>";
                mail.Body = mail.Body + " Thank you. <br>";
                mail.Body = mail.Body + BusinessInfo.BusinessName;
                mail.IsBodyHtml = true;

                SmtpClient smtp = new SmtpClient();
                smtp.Host = EmailInfo.SMTPserver;
                smtp.EnableSsl = true;
                // SMTPport is held as text and converted here, so a value that is not a number
                // throws and ends up in the catch below.
                smtp.Port = Convert.ToInt32(EmailInfo.SMTPport);

                // The attachment path is relative to the current directory and named from today's
                // date in MM.dd.yyyy form plus the trimmed customer name. A matching PDF must
                // already exist there from the same day under the same name.
                Attachment Attachment = new Attachment("Statements\\" + 
                    DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-"
                    + strCustomerName.Trim() + ".pdf");
                mail.Attachments.Add(Attachment);

                // The server login uses the sender address as its user name together with the
                // stored email password.
                NetworkCredential NetworkCred = new NetworkCredential();
                NetworkCred.UserName = EmailInfo.SenderEmail;
                NetworkCred.Password = EmailInfo.EmailPassword;

                smtp.Credentials = NetworkCred;
                smtp.Send(mail);
                // Disposing the attachments releases the open handle on the PDF file after
                // sending.
                mail.Attachments.Dispose();
            }
            catch(Exception ex)
            {
                GlobalModules.writeMessageToFile("Account-sendStatementEmail() : " + ex.Message.ToString());
                MessageBox.Show("Account-sendStatementEmail() : " + ex.Message.ToString());
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Checks Sel on every customer in accountCustomers whose email contains '@' and clears it
        /// on all the others, so a following email run reaches only addresses that can receive
        /// mail.
        /// </summary>
        private void btnEmailsOnly(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < accountCustomers.Count; i++)
            {
                if (accountCustomers[i].Email.Contains('@'))
                    accountCustomers[i].Sel = true;
                else
                    accountCustomers[i].Sel = false;
            }
        }

        /// <summary>
        /// Sets Sel on every entry in accountCustomers, whatever its email.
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

        private void rbIndividual_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void rbGroup_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void rbGroup_Checked_1(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Builds a Letter-size PDF listing each customer with a positive balance: name, phone,
        /// last paid date, last payment and balance. It repeats the column header on each new page
        /// and ends with a currency total. The file is saved under Statements and sent to the
        /// printer. Any error is logged and shown.
        /// </summary>
        private void btnPrintSummary_Click(object sender, RoutedEventArgs e)
        {
            // This local decTotalAmt hides the field of the same name, so the summary total does
            // not change the value set by fillAccountGroupMembers.
            decimal decTotalAmt;
            decTotalAmt = 0;

            try
            {
                if (grdAccountCustomer.Items.Count < 1)
                    return;

                //------------ create account customer list for summary printing --------------------
                PdfDocument doc = new PdfDocument();
                PdfMargins margins = new PdfMargins();
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                // Zero top and left margins put drawing coordinates at the page edge. A Letter
                // page is 612 points wide, and the ruled lines run from x 30 to x 585.
                margins.Top = unitCvtr.ConvertUnits(0, PdfGraphicsUnit.Millimeter, PdfGraphicsUnit.Point);
                margins.Left = unitCvtr.ConvertUnits(0, PdfGraphicsUnit.Millimeter, PdfGraphicsUnit.Point);

                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margins);
                // y is the vertical drawing position in points, moved down before each heading,
                // line and row.
                float y = 10;

                page.Canvas.DrawString("** Account Billing Summary **", font12B, new PdfSolidBrush(Color.Black), 200, y);

                y = y + 25;
                page.Canvas.DrawString(BusinessInfo.BusinessName, font14B, new PdfSolidBrush(Color.Black), 30, y);
                DateTime Today30 = DateTime.Today.AddDays(15);
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, new PdfSolidBrush(Color.Black), 485, y);

                PdfPen linePen = new PdfPen(Color.Black, 0.75f);

                y = y + 30;
                page.Canvas.DrawLine(linePen, 30, y, 585, y);

                y = y + 10;
                page.Canvas.DrawString("Customer Name", font12B, new PdfSolidBrush(Color.Black), 40, y);
                page.Canvas.DrawString("Phone No.", font12B, new PdfSolidBrush(Color.Black), 200, y);
                page.Canvas.DrawString("Last Paid Date", font12B, new PdfSolidBrush(Color.Black), 290, y);
                page.Canvas.DrawString("Last Payment", font12B, new PdfSolidBrush(Color.Black), 400, y);
                page.Canvas.DrawString("Balance", font12B, new PdfSolidBrush(Color.Black), 510, y);
                y = y + 20;
                page.Canvas.DrawLine(linePen, 30, y, 585, y);

                // rows starts at 1 and grows by one for each printed customer. After 42 printed
                // rows it reaches 43, and the next customer starts a new page whose header sits at
                // y 65. rows is then increased to 44 at once, so the same count cannot trigger
                // another page break. The next break comes at 86.
                int rows = 1;
                foreach (AccountCustomer person in grdAccountCustomer.Items)
                {
                    // A customer with a zero or negative balance leaves rows unchanged outside the
                    // page-break branch. That customer can still trigger a new page when the count
                    // is already a multiple of 43.
                    if (rows % 43 == 0)   //======     =======       ==========  start a new page  ===========
                    {
                        page = doc.Pages.Add(PdfPageSize.Letter, margins);
                        y = 65;

                        page.Canvas.DrawString("Customer Name", font12B, new PdfSolidBrush(Color.Black), 40, y);
                        page.Canvas.DrawString("Phone No.", font12B, new PdfSolidBrush(Color.Black), 200, y);
                        page.Canvas.DrawString("Last Paid Date", font12B, new PdfSolidBrush(Color.Black), 290, y);
                        page.Canvas.DrawString("Last Payment", font12B, new PdfSolidBrush(Color.Black), 400, y);
                        page.Canvas.DrawString("Balance", font12B, new PdfSolidBrush(Color.Black), 510, y);
                        y = y + 20;
                        page.Canvas.DrawLine(linePen, 30, y, 585, y);

                        // This step runs whether or not the customer on the break is printed, and
                        // it moves the count past the multiple of 43.
                        rows++;
                        if (Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture) > 0)
                        {
                            y = y + 15;
                            // Long names are cut to 22 characters and drawn in the smaller font10B
                            // so they end before the phone column at x 200.
                            if (person.CustomerName.Length > 23) 
                                page.Canvas.DrawString(person.CustomerName.Substring(0, 22), font10B, new PdfSolidBrush(Color.Black), 40, y);
                            else
                                page.Canvas.DrawString(person.CustomerName, font11B, new PdfSolidBrush(Color.Black), 40, y);

                            page.Canvas.DrawString(person.PhoneNo, font11B, new PdfSolidBrush(Color.Black), 200, y);
                            page.Canvas.DrawString(person.LastPaidDate, font11B, new PdfSolidBrush(Color.Black), 305, y);
                            page.Canvas.DrawString(person.LastPayment.PadRight(7), font11B, new PdfSolidBrush(Color.Black), 420, y);
                            page.Canvas.DrawString(person.Balance.PadRight(7), font11B, new PdfSolidBrush(Color.Black), 510, y);

                            // Only balances that are actually printed are added to the summary
                            // total.
                            decTotalAmt = decTotalAmt + Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture);

                            // A dashed line is drawn 8 points below each printed row as a
                            // separator.
                            page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10,
                                 new PdfSolidBrush(Color.Black), 30, y + 8);
                            rows++;
                        }
                    }
                    else
                    {
                        if (Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture) > 0)
                        {
                            y = y + 15;
                            // On ordinary rows, names longer than 25 characters are cut to 24 and
                            // drawn in font10B.
                            if (person.CustomerName.Length > 25)                    
                                page.Canvas.DrawString(person.CustomerName.Substring(0, 24), font10B, new PdfSolidBrush(Color.Black), 40, y);
                            else
                                page.Canvas.DrawString(person.CustomerName, font11B, new PdfSolidBrush(Color.Black), 40, y);
                            
                            page.Canvas.DrawString(person.PhoneNo, font11B, new PdfSolidBrush(Color.Black), 200, y);
                            page.Canvas.DrawString(person.LastPaidDate, font11B, new PdfSolidBrush(Color.Black), 305, y);
                            page.Canvas.DrawString(person.LastPayment.PadLeft(7), font11B, new PdfSolidBrush(Color.Black), 420, y);
                            page.Canvas.DrawString(person.Balance.PadLeft(7), font11B, new PdfSolidBrush(Color.Black), 510, y);

                            decTotalAmt = decTotalAmt + Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture);

                            page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10,
                                 new PdfSolidBrush(Color.Black), 30, y + 8);
                            rows++;
                        }
                    }
                }

                // The total is drawn 20 points below the last row, on whichever page was added
                // last.
                y = y + 20;
                page.Canvas.DrawString(" Total : ", font12B, new PdfSolidBrush(Color.Black), 400, y);
                // {0:C} formats the total using the currency format of the current culture, then
                // pads it to 9 characters.
                page.Canvas.DrawString(string.Format("{0:C}", decTotalAmt).PadLeft(9), font12B, new PdfSolidBrush(Color.Black), 490, y);

                // The summary file is overwritten on each run, into the Statements folder under the
                // current directory that the screen makes when it opens.
                string strFileName = Environment.CurrentDirectory + "\\Statements\\summary.pdf";
                doc.SaveToFile(strFileName);


                // PrintDocument.Print sends the finished document to the default printer without
                // showing a dialog.
                doc.PrintDocument.Print();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Account-btnPrintSummary_Click() : " + ex.Message.ToString());
                MessageBox.Show("Account-btnPrintSummary_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The header check box marks or clears every row through selectCheckMark or
        /// unselectCheckMark, depending on its new state.
        /// </summary>
        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            if (cbSelect.IsChecked == true)
            {
                selectCheckMark();
            }
            else
            {
                unselectCheckMark();
            }
        }

        /// <summary>
        /// AuthCode and Last4 receive the authorization code and last four card digits of an
        /// approved charge in btnOneCustomer_Click.
        /// </summary>
        public string AuthCode { get; set; }
        public bool Approval { get; set; }
        public string Last4 { get; set; }

        /// <summary>
        /// Charges the full balance of exactly one selected customer to the card profile saved for
        /// them at Authorize.Net. If no row or more than one row is selected, it shows a dlgOK
        /// message and stops.
        /// </summary>
        private void btnOneCustomer_Click(object sender, RoutedEventArgs e)
        {
            if (grdAccountCustomer.SelectedItems.Count < 1)
            {
                dlgOK OKdlg = new dlgOK();
                OKdlg.StrInformation = "You didn't select any customer.";
                OKdlg.ShowDialog();

                return;
            }

            if (grdAccountCustomer.SelectedItems.Count > 1)
            {
                dlgOK OKdlg = new dlgOK();
                OKdlg.StrInformation = "You can select only one customer.";
                OKdlg.ShowDialog();

                return;
            }

            AccountCustomer person = (AccountCustomer)grdAccountCustomer.Items[grdAccountCustomer.SelectedIndex];


            // RunEnvironment and MerchantAuthentication are static settings on ApiOperationBase.
            // They point at the production gateway and use the login name and transaction key from
            // Options, and they apply to any controller created afterwards.
            ApiOperationBase<ANetApiRequest, ANetApiResponse>.RunEnvironment = AuthorizeNet.Environment.PRODUCTION;

            // define the merchant information (authentication / transaction id)
            ApiOperationBase<ANetApiRequest, ANetApiResponse>.MerchantAuthentication = new merchantAuthenticationType()
            {
                name = Options.CC2Username,
                ItemElementName = ItemChoiceType.transactionKey,
                Item = Options.CC2Password,
            };

            // The card is identified by the gateway's customer profile ID (CustomerKey) and
            // payment profile ID (Token1), not by card numbers held here.
            var profileToCharge = new customerProfilePaymentType();
            profileToCharge.customerProfileId = person.CustomerKey;
            profileToCharge.paymentProfile = new paymentProfile { paymentProfileId = person.Token1 };

            // An authCaptureTransaction authorizes and captures in one request. The amount is the
            // whole balance string, parsed with the invariant culture.
            var transactionRequest = new transactionRequestType
            {
                transactionType = transactionTypeEnum.authCaptureTransaction.ToString(),    // charge the card
                amount = Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture),
                profile = profileToCharge
            };

            var request = new createTransactionRequest { transactionRequest = transactionRequest };

            // instantiate the controller that will call the service
            var controller = new createTransactionController(request);
            // Execute calls the gateway synchronously, so the UI thread waits here until the
            // response arrives.
            controller.Execute();

            // get the response from the service (errors contained if any)
            var response = controller.GetApiResponse();
            //validate
            if (response != null)
            {
                // An Ok result code with transaction messages present is handled as approved. An
                // Ok result without transaction messages is treated as a failed transaction, and
                // its first error is shown if one exists.
                if (response.messages.resultCode == messageTypeEnum.Ok)
                {
                    if (response.transactionResponse.messages != null)
                    {
                        AuthCode = response.transactionResponse.authCode;
                        var tranId = response.transactionResponse.transId;
                        // The response carries a masked account number, and its last four
                        // characters become Last4; for example, "XXXX1111" gives "1111".
                        Last4 = response.transactionResponse.accountNumber.Substring(response.transactionResponse.accountNumber.Length - 4);
                        var expireDate = person.ExpDate;
                        var cardType = response.transactionResponse.accountType;

                        // After approval, steps run in this order: saveTrToDB logs the gateway
                        // result, saveDepositToIncomTB records the income, then
                        // getBalancedInvoices and updateAccountInvoice apply the charged balance
                        // to the invoices.
                        saveTrToDB(Last4, expireDate, AuthCode, tranId, "OK", "APPROVAL", "11", "Account Pay",
                            person.CustomerName, person.Balance);

                        // save payDeposit
                        decimal decAmount = Convert.ToDecimal(person.Balance, CultureInfo.InvariantCulture); ;
                        string strPayType = "Account Pay";
                        // The whole amount goes into the adult column, with child and senior set
                        // to zero. The pay type is "Account Pay" and the pay kind is 2.
                        int nPayKind = 2;
                        decimal decChild = 0;
                        decimal decAdult = decAmount;
                        decimal decSenior = 0;

                        // The deposit stores the authorization code as its account number and the
                        // customer ID, as a string, as its pay ID.
                        string payAccountNo = AuthCode;
                        int nPayID = person.CustomerID;
                        saveDepositToIncomTB(decAmount, strPayType, nPayKind, decChild, decAdult, decSenior, payAccountNo, nPayID.ToString());

                        //-------------- update account invoice after credit pay -----------------
                        nPayID = person.CustomerID;
                        // getBalancedInvoices receives the customer ID just before
                        // updateAccountInvoice receives the same balance string that was charged.
                        getBalancedInvoices(nPayID.ToString());
                        updateAccountInvoice(person.Balance);

                        dlgOK OKdlg = new dlgOK();
                        OKdlg.StrInformation = "Processed Successfully.";
                        OKdlg.ShowDialog();
                    }
                    else
                    {
                        // Only the first entry of the errors list is shown, with its code and
                        // text.
                        string strErrorMessage = "Failed Transaction.\n";
                        if (response.transactionResponse.errors != null)
                        {
                            strErrorMessage = strErrorMessage + "Error Code: " + response.transactionResponse.errors[0].errorCode + "\n";
                            strErrorMessage = strErrorMessage + "Error message: " + response.transactionResponse.errors[0].errorText + "\n";
                        }

                        MessageBox.Show(strErrorMessage);
                    }
                }
                else
                {
                    // When the overall result is not Ok, the first transaction error is shown if
                    // one exists. Otherwise the first top-level gateway message is shown instead.
                    string strErrorMessage = "Failed Transaction.\n";
                    if (response.transactionResponse != null && response.transactionResponse.errors != null)
                    {
                        strErrorMessage = strErrorMessage + "Error Code: " + response.transactionResponse.errors[0].errorCode + "\n";
                        strErrorMessage = strErrorMessage + "Error message: " + response.transactionResponse.errors[0].errorText + "\n";
                    }
                    else
                    {
                        strErrorMessage = strErrorMessage + "Error Code: " + response.messages.message[0].code + "\n";
                        strErrorMessage = strErrorMessage + "Error message: " + response.messages.message[0].text + "\n";
                    }

                    MessageBox.Show(strErrorMessage);
                }
            }
            else
            {
                // A null response means the controller got no usable reply, so no payment is
                // recorded.
                MessageBox.Show("Null Response.");
            }
        }

    }
}
