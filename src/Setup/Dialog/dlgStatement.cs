/*
 * Shows a statement file in an embedded browser under a title made of the customer and period, and
 * can send the file as a mail attachment over SMTP or pass it to the shell's print verb. The
 * caller sets CustomerName, Email, StrFrom and strTo and calls LoadFile2 before the form loads,
 * because the Load handler reads them once to build the title, enable Email and navigate. The
 * email and print handlers later reuse the same path and properties. Failures in sending or
 * printing are logged to file and shown in a message box rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Shows one account statement PDF, and can email it to the customer or print it.
    /// </summary>
    public partial class dlgStatement : Form
    {
        public string CustomerName { get; set; }
        public string Email { get; set; }
        public string StrFrom { get; set; }
        public string strTo { get; set; }

        /// <summary>
        /// Stays empty until LoadFile2 runs; File.Exists is false for an empty path, so the Load
        /// handler then navigates nowhere.
        /// </summary>
        private string statementFile = "";

        public dlgStatement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The statement file to show; a relative path is taken from the current directory.
        /// </summary>
        public void LoadFile2(string parFileName)
        {
            // Path.GetFullPath resolves against the current directory at the time of this call, so
            // a later change of working directory does not change the file the dialog uses.
            statementFile = Path.GetFullPath(parFileName);
        }

        private void dlgStatement_Load(object sender, EventArgs e)
        {
            // The title is the name, three spaces, then From, a spaced dash and To.
            lblTitle.Text = CustomerName + "   " + StrFrom + " - " + strTo;
            // The only address check is a non-empty value that contains '@'. Any other value
            // leaves Email disabled, so btnEmail_Click is not reached with a blank address.
            btnEmail.Enabled = !string.IsNullOrEmpty(Email) && Email.Contains("@");
            // A missing file is not reported here; the browser simply stays blank.
            if (File.Exists(statementFile))
                browserStatement.Navigate(statementFile);
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            try
            {
                MailMessage message = new MailMessage();
                message.To.Add(Email);
                message.From = new MailAddress(EmailInfo.SenderEmail);
                message.Subject = "Account Statement for " + StrFrom + " - " + strTo;
                // The body is HTML (IsBodyHtml below), so the <br> tags make the line breaks, and
                // the business name closes the message.
                message.Body = " Hello " + CustomerName + ", <br><br>";
                message.Body = message.Body + " Attached is a copy of your statement. <br>";
                message.Body = message.Body + " We appreciate your business. <br><br>";
                message.Body = message.Body + " Thank you. <br>";
                message.Body = message.Body + BusinessInfo.BusinessName;
                message.IsBodyHtml = true;
                // The attachment reads the statement file itself. Disposing the attachments after
                // Send releases that file.
                message.Attachments.Add(new Attachment(statementFile));

                // Host, port, sender account and password all come from EmailInfo. The port is
                // stored as text, and a value Convert.ToInt32 cannot read throws into the catch
                // below before anything is sent.
                SmtpClient client = new SmtpClient();
                client.Host = EmailInfo.SMTPserver;
                client.EnableSsl = true;
                client.Port = Convert.ToInt32(EmailInfo.SMTPport);
                client.Credentials = new NetworkCredential(EmailInfo.SenderEmail, EmailInfo.EmailPassword);
                client.Send(message);
                message.Attachments.Dispose();

                // The confirmation appears only after Send returns without an exception.
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Sent.";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgStatement - btnEmail_Click() : " + ex.Message);
                MessageBox.Show("dlgStatement - btnEmail_Click() : " + ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // With UseShellExecute and the "print" verb, the program registered for the file's
                // type does the printing. No printer choice is offered, and a file type without a
                // print verb throws into the catch.
                Process.Start(new ProcessStartInfo(statementFile) { Verb = "print", UseShellExecute = true });
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgStatement - btnPrint_Click() : " + ex.Message);
                MessageBox.Show("dlgStatement - btnPrint_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
