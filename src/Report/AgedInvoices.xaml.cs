/*
 * Lists invoices that are due by today but not yet picked up, and prints them on the receipt
 * printer. The constructor builds the connection string from DBConnectionInfo. When the control
 * loads, fillGrid runs the query and refills the shared reports collection, which the Reports
 * property exposes for binding. The Print button later reads that same collection, so it prints
 * whatever the last load produced. The Return button goes back to the main screen.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;
using MainModule.Common;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for AgedInvoices.xaml
    /// </summary>
    public partial class AgedInvoices : UserControl
    {
        /// <summary>
        /// Gets or sets the same field that fillGrid clears and refills, so a collection set here
        /// is the one the next load fills.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        /// <summary>
        /// MS SQL Connection String
        /// </summary>
        string connectionString = "";
        /// <summary>
        /// Reassigned in fillGrid, but the query filters on DateTime.Today, which it passes as a
        /// parameter.
        /// </summary>
        string strToday = DateTime.Now.ToShortDateString();
        ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public AgedInvoices()
        {
            InitializeComponent();
            // Must run before any load, because the builder appends to the field instead of
            // assigning it.
            setDBConnetionInfoString();
        }

        /// <summary>
        /// set database connection info string from DBConnectionInfo Class
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            // "host,port" in Data Source makes SqlClient connect over TCP to that port.
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            /// jump to MainScreen Window 
            GlobalModules.JumpToWindow<MainScreen>(this);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string invoicePrintStr = "";
            string kitchenPrintStr = "";
            string receiptPrintStr = "";

            // Resets the printer, centres the text and prints the business name in large
            // characters above the contact lines and the report title.
            invoicePrintStr = invoicePrintStr + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                              BusinessInfo.BusinessName.ToUpper() + "\n";
            invoicePrintStr = invoicePrintStr + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            invoicePrintStr = invoicePrintStr + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            invoicePrintStr = invoicePrintStr + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard) + "\n\n";
            invoicePrintStr = invoicePrintStr + RawPrinterHelper.escBigCharOn + "* AGED INVOICES *\n\n";
            
            // Each row is one space, the invoice number left-padded to 6, three spaces, the
            // customer trimmed or padded to 20, one space, then the due time. Longer invoice
            // numbers are not cut, so they shift the later columns to the right.
            invoicePrintStr = invoicePrintStr + RawPrinterHelper.escClear + " Inv No.      Customer            Due\n";
            invoicePrintStr = invoicePrintStr + "================================================\n";
            string tempStr = "";
            for (int i = 0; i < Reports.Count; i++)
            {
                tempStr = " ";
                tempStr = tempStr + Reports[i].Column02.PadLeft(6) + "   ";

                // A name of exactly 20 characters takes the Substring branch, which returns it
                // unchanged; a 25-character name keeps only its first 20.
                if (Reports[i].Column03.Length < 20)
                {
                    tempStr = tempStr + Reports[i].Column03.PadRight(20) + " ";
                }
                else
                {
                    tempStr = tempStr + (Reports[i].Column03.Substring(0, 20)).PadRight(20) + " ";
                }

                // The due text such as "03/07 2 PM" is already longer than 3 characters, so
                // PadLeft adds nothing.
                tempStr = tempStr + Reports[i].Column06.PadLeft(3);

                invoicePrintStr = invoicePrintStr + tempStr + "\n";
            }
            invoicePrintStr = invoicePrintStr + "================================================\n\n";
            kitchenPrintStr += "";
            receiptPrintStr += "\n";
            // The paper is cut only after the whole report has fed.
            receiptPrintStr += RawPrinterHelper.escCutPaperAfterFeed;
            receiptPrintStr += "\n";
            string allPrintStr = invoicePrintStr + "\n" + kitchenPrintStr + "\n" + receiptPrintStr + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, allPrintStr);
        }

        /// <summary>
        /// Loads the due, unpicked invoices into the report list
        /// </summary>
        private void fillGrid()
        {
            try
            {
                // Fill opens a closed connection and closes it again itself. The explicit Close
                // below is reached only when no exception occurs.
                SqlConnection myConnection = new SqlConnection(connectionString);
                string oString = "";
                strToday = DateTime.Now.ToShortDateString();

                // Filters sit in the inner join's ON clause, so they act like WHERE conditions. An
                // invoice whose DropEmpID has no Employee row is also dropped.
                oString = "Select * From Invoice inner join Customer on ( invoice.CustomerID = Customer.ID and Invoice.pickupDate is NULL and Invoice.FinalVersion = 'True' and Invoice.Voided='False' and Duedate <= @today) ";
                oString = oString + " inner join Employee on Invoice.DropEmpID = Employee.ID ";

                oString = oString + " Order by duedate ";
                SqlCommand cmd = new System.Data.SqlClient.SqlCommand(oString, myConnection);
                cmd.CommandType = System.Data.CommandType.Text;
                // Today is passed as a typed date value, so no culture text is involved; it
                // carries no time, so it is compared as midnight.
                cmd.Parameters.Add("@today", SqlDbType.DateTime).Value = DateTime.Today;
                SqlDataAdapter sqlDa = new SqlDataAdapter(cmd);
                DataSet myDataSet2 = new DataSet();
                sqlDa.Fill(myDataSet2);

                // Clearing first stops a second Loaded event from duplicating rows. If an
                // exception is thrown after this line, the list stays empty or only partly filled.
                reports.Clear();

                if (myDataSet2.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in myDataSet2.Tables[0].Rows)
                    {
                        ReportTemplate reportItem = new ReportTemplate();
                        reportItem.Column02 = Convert.ToString(row["InvoiceNo"]);
                        // The leading space counts toward the 20-character print width.
                        reportItem.Column03 = " " + Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                        reportItem.Column04 = Convert.ToString(row["Pieces"]);
                        // Invariant culture always gives a '.' separator: 12.5 becomes "$12.50".
                        reportItem.Column05 = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        // A due time of 14:00 on 7 March gives "03/07 2 PM". The "/" and AM/PM
                        // text follow the current culture.
                        reportItem.Column06 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd h tt").ToUpper();
                        reportItem.Column07 = Convert.ToString(row["Name"]);
                        reportItem.Column11 = Convert.ToString(row["PID"]); //Tag(DB ID)
                        reports.Add(reportItem);
                    }
                }
                myConnection.Close();
            }
            catch (Exception e)
            {
                // Failures are written to the log file and shown to the user, not rethrown.
                GlobalModules.writeMessageToFile("Unfinished-UserControl_Loaded() : " + e.Message.ToString());
                MessageBox.Show("Unfinished-UserControl_Loaded() : " + e.Message.ToString());
            }
        }

        private void AgedInvoicesUI_Loaded(object sender, RoutedEventArgs e)
        {
            // Reloads every time the control raises Loaded.
            fillGrid();
        }
    }
}
