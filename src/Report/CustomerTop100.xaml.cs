/*
 * Lists the customers with the highest total invoice subtotals over the past year, limited to the
 * count chosen in cboHowMany, and prints the list as a receipt. The query runs when the control
 * loads and again on every selection change of the combo box. Each run reads the chosen count,
 * asks the database for that many ranked customers and refills the shared reports collection. The
 * print button formats whatever reports holds at that moment.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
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
    public partial class CustomerTop100 : UserControl
    {
        int Page_GroupButtonID = -1;
        public int FromScreen { get; set; }
        /// <summary>
        /// Starts empty and is built by appending, so setDBConnetionInfoString must run exactly
        /// once per instance or the keys would be repeated.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Cleared and refilled only by a query that completes, and read by the print button.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports { get { return this.reports; } set { this.reports = value; } }

        public CustomerTop100()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        public CustomerTop100(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If nothing is selected yet, the query method returns at once without touching the
            // list.
            getTop100CustomerDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Example: FromScreen 905 opens the manager screen with MenuSelection 5.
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

        private void getTop100CustomerDataFromDB()
        {
            try
            {
                // Text still holds the previous item during SelectionChanged, so the count is read
                // from the selected item instead.
                object selectedCount = cboHowMany.SelectedItem is ComboBoxItem ? ((ComboBoxItem)cboHowMany.SelectedItem).Content : cboHowMany.SelectedItem;
                // A null selection converts to an empty string, so an empty combo box or a
                // non-numeric entry returns early and keeps the previous rows.
                string cboStr = Convert.ToString(selectedCount).Trim();
                if (cboStr == "")
                {
                    return;
                }
                int howMany;
                if (!int.TryParse(cboStr, out howMany))
                {
                    return;
                }
                // Midnight today one year back; on 29 February, AddYears(-1) gives 28 February.
                // DropDate must be strictly later than this.
                DateTime PastDate = DateTime.Today.AddYears(-1);

                var myConnection = new SqlConnection(connectionString);
                // RANK is computed across all customers in the window before TOP cuts the list, so
                // ranks are global. TOP has no WITH TIES, so ties at the cut-off are split. Asking
                // for 3 with totals 90, 80, 80, 80 (ranks 1, 2, 2, 2) returns only two of the
                // three rank-2 customers, and which two is not fixed. Totals use Invoice.Subtotal.
                var mySqlDataAdapter = new SqlDataAdapter(
                    "Select TOP(@HowMany) " +
                    "(select  (LastName + ', ' + FirstName) from customer where customer.ID = Invoice.CustomerID) as LastName ," +
                    "(select  (PhoneArea + '-' + PhoneMid + '-' + PhoneLast) from customer where customer.ID = Invoice.CustomerID) as PhoneArea ," +
                    "(select  CreatedDate from customer where customer.ID = Invoice.CustomerID) as CreatedDate ," +
                    "(select  LastVisit from customer where customer.ID = Invoice.CustomerID) as LastVisit ," +
                    "(select  (BirthMonth + '/' + BirthDay) from customer where customer.ID = Invoice.CustomerID) as BirthMonth ," +
                    "Sum(Invoice.Subtotal) as TotalAmt, " +
                    "Rank() Over ( Order by Sum(Invoice.Subtotal) desc ) as Rank , " +
                    "Count(*) as Count " +
                    "From Invoice where Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and DropDate > @PastDate " +
                    "Group By Invoice.CustomerID " +
                    "Order By Rank " +
                    " ", myConnection);

                mySqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                // Passed as an int. Zero gives an empty result, and a negative number makes SQL
                // Server reject the TOP value, which lands in the catch below.
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@HowMany", howMany);
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@PastDate", PastDate);
                var myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);

                // Runs only after Fill succeeds, so a failed query keeps the old list.
                reports.Clear();

                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in myDataSet.Tables[0].Rows)
                    {
                        ReportTemplate data = new ReportTemplate();

                        // A group whose customer row is missing gets a NULL name and is skipped,
                        // so the list can be shorter than the requested count and ranks can show
                        // gaps.
                        if (row["LastName"] != DBNull.Value)
                        {
                            data.Column01 = " " + Convert.ToString(row["LastName"]);
                            data.Column02 = Convert.ToString(row["PhoneArea"]);
                            // The query does not filter on CreatedDate, so a NULL value is shown
                            // blank instead of being converted.
                            data.Column03 = row["CreatedDate"] == DBNull.Value ? "" : Convert.ToDateTime(row["CreatedDate"]).ToString("MM/dd/yyyy");
                            data.Column04 = Convert.ToString(row["Count"]);
                            // Invariant culture keeps a dot as separator, so 1234.5 prints as
                            // "$1234.50".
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
                // The error is logged and shown, and the list keeps its previous rows.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String xDoc = "";
            String yDoc = "";
            String zDoc = "";
            // Builds a receipt-printer document from RawPrinterHelper escape sequences: business
            // header, print time, a fixed title, the one-year cutoff and a column table.
            xDoc = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            xDoc += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            xDoc += "\n\n";
            xDoc += RawPrinterHelper.escBigCharOn + "* TOP 100 CUSTOMERS *\n";
            // Recomputed from today's date at print time rather than taken from the query.
            DateTime PastDate = DateTime.Today.AddYears(-1);
            xDoc += "Since : " + PastDate.ToShortDateString() + "\n";
            xDoc += RawPrinterHelper.escClear + "   Customer      Phone No.    No Inv.     Amount\n";
            xDoc += "================================================\n";

            String tmpDate = "";
            for (int i = 0; i < reports.Count; i++)
            {
                // Row layout when fields fit: the name cut or padded to 13 (Column01 already
                // begins with a space), a space, the phone right-aligned in 13, a space, the
                // invoice count in 7, a space and the amount in 11, 47 characters in all. Example:
                // a count of "12" becomes five spaces plus "12".
                tmpDate = "";
                if (reports[i].Column01.Length > 13)
                {
                    tmpDate = tmpDate + reports[i].Column01.Substring(0, 13) + " ";
                }
                else
                {
                    tmpDate = tmpDate + reports[i].Column01.PadRight(13) + " ";
                }
                tmpDate = tmpDate + reports[i].Column02.PadLeft(13) + " ";
                tmpDate = tmpDate + reports[i].Column04.PadLeft(7) + " ";
                tmpDate = tmpDate + reports[i].Column05.PadLeft(11);
                xDoc += tmpDate + "\n";
            }

            // No total line follows; the footer only feeds and cuts.
            xDoc += "================================================\n\n";
            // Feed after footer
            zDoc += "\n";
            // The cut command follows a line feed, so the paper is cut below the table.
            zDoc += RawPrinterHelper.escCutPaperAfterFeed;
            // The pieces are then joined with newlines, and yDoc stays empty, adding just a blank
            // line. The string, escape codes included, goes to the printer named as the invoice
            // printer.
            zDoc += "\n";

            // Merge String
            String totalString = (xDoc + "\n" + yDoc + "\n" + zDoc + "\n");

            //Print to printer
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, totalString);
        }

        private void cboHowMany_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on every selection change; the query method reads the count from SelectedItem.
            getTop100CustomerDataFromDB();
        }
    }
}
