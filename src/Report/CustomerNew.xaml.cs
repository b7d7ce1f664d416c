/*
 * Shows the customers created after a chosen date who have final, non-voided invoices, with each
 * one's invoice count, invoice total and rank by total, and prints that list as a receipt. The
 * constructor builds the connection string once. On load the date picker is set to a week ago, and
 * each change of that date stores it in dtFrom and reruns the query, which refills the shared
 * reports collection. The print button only reads reports and dtFrom, so it prints whatever the
 * last successful query left.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using Microsoft.Reporting.WinForms;
using Spire.Pdf;
using zRCustomerList;
using Color = System.Windows.Media.Color;
using ListViewItem = System.Windows.Controls.ListViewItem;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Drawing.Size;
using ToolTip = System.Windows.Controls.ToolTip;

namespace MainModule.Report
{
    public partial class CustomerNew : UserControl
    {
        /// <summary>
        /// Set only by the parameterised constructor and stays -1 otherwise.
        /// </summary>
        int Page_GroupButtonID = -1;
        /// <summary>
        /// Values above 900 send Return to the manager screen with the excess as its menu
        /// selection; anything else goes to the report menu.
        /// </summary>
        public int FromScreen { get; set; }
        /// <summary>
        /// Starts empty and is built by appending, so setDBConnetionInfoString must run exactly
        /// once per instance or the keys would be repeated.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Holds one ReportTemplate per listed customer. Each successful query clears and refills
        /// it, and the print button reads it.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports { get { return this.reports; } set { this.reports = value; } }
        DateTime dtFrom;

        public CustomerNew()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        public CustomerNew(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            // Builds a SQL Server connection string from the shared DBConnectionInfo values,
            // always against the TalneNo catalog, with the port joined to the host by a comma as
            // the Data Source syntax expects.
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        private void setCalendarAsToday()
        {
            // Keeps the current time of day, so a load at 15:00 sets the cutoff to 15:00 seven
            // days back. Assigning the date raises SelectedDateChanged, which runs the query.
            dpFrom.SelectedDate = DateTime.Now.AddDays(-7);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;

            // A cleared picker falls back to midnight today, which lists only customers created
            // later today.
            if (date == null)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = (DateTime)date;
            }

            // Fetch data from DB
            getNewCustomerDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Example: FromScreen 903 opens the manager screen with MenuSelection 3.
            if (FromScreen > 900)
            {
                ManagerR managerR;
                managerR = new ManagerR();
                managerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, managerR);
            }
            else
            { 
                View.Report.ReportMain reportMain = new View.Report.ReportMain(3);
                GlobalModules.JumpToWindow(this, reportMain);
            }
        }

        private void getNewCustomerDataFromDB()
        {
            try
            {
                var myConnection = new SqlConnection(connectionString);
                // Groups final, non-voided invoices per customer. Correlated subqueries pull the
                // name, phone, dates and birthday from Customer, and Sum and Count give the total
                // amount and the number of invoices. RANK orders customers by total, so equal
                // totals share a rank: totals 50, 50, 30 give ranks 1, 1, 3. Rank is computed
                // before the final ORDER BY on the name alias, so it reflects amount, not list
                // position. Customers with a NULL CreatedDate fail the > test and never appear.
                var mySqlDataAdapter = new SqlDataAdapter(
                    "Select " +
                    "(select  (LastName + ', ' + FirstName) from customer where customer.ID = Invoice.CustomerID) as LastName ," +
                    "(select  (PhoneArea + '-' + PhoneMid + '-' + PhoneLast) from customer where customer.ID = Invoice.CustomerID) as PhoneArea ," +
                    "(select  CreatedDate from customer where customer.ID = Invoice.CustomerID) as CreatedDate ," +
                    "(select  LastVisit from customer where customer.ID = Invoice.CustomerID) as LastVisit ," +
                    "(select  (BirthMonth + '/' + BirthDay) from customer where customer.ID = Invoice.CustomerID) as BirthMonth ," +
                    "Sum(Invoice.Amount) as TotalAmt, " +
                    "Rank() Over ( Order by Sum(Invoice.Amount) desc ) as Rank , " +
                    "Count(*) as Count " +
                    "From Invoice where Invoice.CustomerID = ANY ( select ID from Customer where CreatedDate > @FromDate ) And Invoice.FinalVersion = 'True' and Invoice.Voided = 'False'   " +
                    "Group By Invoice.CustomerID order by LastName " +
                    " ", myConnection);

                mySqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                // dtFrom goes as a typed parameter, so no date text formatting is involved.
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@FromDate", dtFrom);
                var myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);

                // Cleared only after Fill succeeds; a failing query jumps to the catch and leaves
                // the previous list in place.
                reports.Clear();

                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in myDataSet.Tables[0].Rows)
                    {
                        ReportTemplate data = new ReportTemplate();

                        // Skips invoices whose CustomerID has no customer row (or a null name);
                        // a null LastVisit is shown blank.
                        if (row["LastName"] != DBNull.Value)
                        {
                            data.Column01 = " " + Convert.ToString(row["LastName"]);
                            data.Column02 = Convert.ToString(row["PhoneArea"]);
                            // No DBNull check is needed here because the WHERE clause already
                            // drops customers without a CreatedDate.
                            data.Column03 = Convert.ToDateTime(row["CreatedDate"]).ToString("MM/dd/yyyy");
                            data.Column04 = Convert.ToString(row["Count"]);
                            // Invariant culture keeps a dot as decimal separator, so a total of
                            // 12.5 becomes "$12.50".
                            data.Column05 = "$" + Convert.ToDecimal(row["TotalAmt"]).ToString("0.00", CultureInfo.InvariantCulture);
                            data.Column06 = row["LastVisit"] == DBNull.Value ? "" : Convert.ToDateTime(row["LastVisit"]).ToString("MM/dd/yyyy");
                            data.Column07 = Convert.ToString(row["BirthMonth"]);
                            data.Column08 = Convert.ToString(row["Rank"]);

                            reports.Add(data);
                        }
                    }
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, then the method returns and the list keeps its
                // earlier rows.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String xDoc = "";
            String yDoc = "";
            String zDoc = "";
            // Builds a receipt-printer text document from RawPrinterHelper escape sequences: the
            // centred large business name, contact lines, print time, title and cutoff date, then
            // a column table.
            xDoc = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            xDoc += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            xDoc += "\n\n";
            xDoc += RawPrinterHelper.escBigCharOn + "** NEW CUSTOMERS **\n";
            // Shows the picker's date, or dtFrom when the picker is empty.
            xDoc += "Since : " + (dpFrom.SelectedDate ?? dtFrom).ToShortDateString() +  "\n";
            xDoc += RawPrinterHelper.escClear + "   Customer      Phone No.     Since     Amount\n";
            xDoc += "================================================\n";

            String tmpDate = "";
            decimal totalCount = 0;
            for (int i = 0; i < reports.Count; i++)
            {
                // When fields fit, each row is 48 characters: a space, the name cut or padded to
                // 13, then the phone right-aligned in 13, the created date in 11 and the amount in
                // 7. Column01 already starts with a space, so " Smith, John" (12 characters) is
                // padded to 13. PadLeft never truncates, so an amount of eight or more characters
                // such as "$1234.56" widens the row.
                tmpDate = " ";
                if (reports[i].Column01.Length > 13)
                {
                    tmpDate = tmpDate + reports[i].Column01.Substring(0, 13) + " ";
                }
                else
                {
                    tmpDate = tmpDate + reports[i].Column01.PadRight(13) + " ";
                }
                tmpDate = tmpDate + reports[i].Column02.PadLeft(13) + " ";
                tmpDate = tmpDate + reports[i].Column03.PadLeft(11) + " ";
                tmpDate = tmpDate + reports[i].Column05.PadLeft(7);


                xDoc += tmpDate + "\n";
                // Counts printed rows, so the Total line equals reports.Count.
                totalCount++;
            }

            xDoc += "================================================\n\n";
            xDoc += RawPrinterHelper.escDoubleHeight + "                       Total :  " + totalCount.ToString().PadLeft(6);

            // Feed after footer
            zDoc += "\n";
            // Feeds a line and then sends the cut command, so the paper is cut below the total.
            zDoc += RawPrinterHelper.escCutPaperAfterFeed;
            // The pieces are then joined with newlines, and yDoc stays empty, adding just a blank
            // line. The whole string, escape codes included, goes to the printer named as the
            // invoice printer.
            zDoc += "\n";

            // Merge String
            String totalString = (xDoc + "\n" + yDoc + "\n" + zDoc + "\n");

            //Print to printer
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, totalString);
        }
    }
}
