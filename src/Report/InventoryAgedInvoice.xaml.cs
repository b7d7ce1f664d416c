/*
 * Lists final, non-voided invoices that have not been picked up and whose due date lies between
 * two day counts back from today, 30 and 60 by default. Each row shows rack numbers and days past
 * due, with totals. setFromToString turns the day counts in txtFrom and txtTo into yyyyMMdd
 * bounds. It must run before getAgedDataFromDB, whose query reads those strings, and load, Enter
 * in either box and Refresh all call the two in that order. The loader rebuilds Reports and the
 * three total boxes, and printing reformats what Reports holds.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for InventoryAgedInvoice.xaml
    /// </summary>
    public partial class InventoryAgedInvoice : UserControl
    {
        /// <summary>
        /// Defaults to -1 and is set only through the second constructor.
        /// </summary>
        private int Page_GroupButtonID = -1;

        private string connectionString = "";
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get
            {
                return reports;
            }
            set
            {
                reports = value;
            }
        }

        /// <summary>
        /// Query bounds in yyyyMMdd form: strFrom holds the newer date and strTo the older.
        /// </summary>
        private string strFrom;
        private string strTo;
        /// <summary>
        /// Totals of the last load, reset at its start and shown in the total text boxes.
        /// </summary>
        private int intTotalInv;
        private int intTotalPcs;
        private decimal decTotalAmt;

        public InventoryAgedInvoice()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }

        public InventoryAgedInvoice(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();

            setDBConnetionInfoString();
        }

        /// <summary>
        /// setDBConnetionInfoString
        /// </summary>
        private void setDBConnetionInfoString()
        {
            // Same connection string form as the report queries elsewhere: password, user, the
            // TalneNo catalog and ip,port.
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setFromToDays();
            setFromToString();
            getAgedDataFromDB();
        }

        /// <summary>
        /// setFromToDays
        /// </summary>
        private void setFromToDays()
        {
            // Default window: due dates from 30 up to 60 days back.
            txtFrom.Text = "30";
            txtTo.Text = "60";
        }

        /// <summary>
        /// setFromToString
        /// </summary>
        private void setFromToString()
        {
            short intFromDays;
            short intToDays;
            // Both values must parse as short. Otherwise a message is shown and the previous
            // bounds stay, so the caller's reload repeats the last window.
            if (!short.TryParse(txtFrom.Text, out intFromDays) || !short.TryParse(txtTo.Text, out intToDays))
            {
                MessageBox.Show("Please enter a whole number of days in From and To.");
                return;
            }
            // From N becomes the date N days before today, so 30 gives the date 30 days back.
            strFrom = DateTime.Now.AddDays(intFromDays * -1).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            // One extra day is subtracted so the To count is inclusive. To 60 gives the date 61
            // days back, and with From 30 the window runs from 61 to 30 days back. A From larger
            // than To makes a reversed BETWEEN, which matches no rows.
            strTo = DateTime.Now.AddDays((intToDays + 1) * -1).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            ReportMain reportMain = new ReportMain(2);

            GlobalModules.JumpToWindow(this, reportMain);
        }


        /// <summary>
        /// getAgedDataFromDB
        /// </summary>
        private void getAgedDataFromDB()
        {
            try
            {
                intTotalPcs = 0;
                decTotalAmt = 0;
                intTotalInv = 0;

                SqlConnection sqlConn = new SqlConnection(connectionString);

                // Not picked up means pickupDate is NULL. @DateTo comes first in BETWEEN because
                // it holds the older date.
                SqlCommand sqlCmd = new SqlCommand("select * from Invoice inner join customer on " +
                " ( Invoice.CustomerID = Customer.ID " +
                " ) and (Invoice.FinalVersion='True') and (Invoice.Voided='False') " +
                " and ( DUEDATE Between @DateTo and @DateFrom) " +
                " and ( Invoice.pickupDate is NULL ) " +
                " order by invoiceno"
                , sqlConn)
                { CommandType = CommandType.Text };
                // The dates are passed as yyyyMMdd strings, a form SQL Server reads the same under
                // any language setting.
                sqlCmd.Parameters.AddWithValue("@DateTo", strTo);
                sqlCmd.Parameters.AddWithValue("@DateFrom", strFrom);

                SqlDataAdapter sqlDataAdap = new SqlDataAdapter(sqlCmd);

                DataSet dsDataSet = new DataSet();
                sqlDataAdap.Fill(dsDataSet);

                reports.Clear();
                string strRackNo = "";

                if (dsDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTemp in dsDataSet.Tables[0].Rows)
                    {
                        //Query Rack Data
                        SqlCommand sqlCmd1 = new SqlCommand("Select * From Rack where InvoiceNo = @InvoiceNo"
                            , sqlConn)
                        { CommandType = CommandType.Text };
                        sqlCmd1.Parameters.AddWithValue("@InvoiceNo", drTemp["InvoiceNo"]);

                        SqlDataAdapter sqlDataAdap1 = new SqlDataAdapter(sqlCmd1);

                        DataSet dsDataSet1 = new DataSet();
                        sqlDataAdap1.Fill(dsDataSet1);



                        if (dsDataSet1.Tables[0].Rows.Count > 0)
                        {
                            strRackNo = "";

                            // Every rack row for the invoice is joined with spaces, and TrimStart
                            // drops the leading one, so racks 12 and 15 give "12 15". No rack rows
                            // give an empty string.
                            foreach (DataRow drTemp1 in dsDataSet1.Tables[0].Rows)
                            {
                                strRackNo = strRackNo + " " + drTemp1["RackNo"];
                            }

                            strRackNo = strRackNo.TrimStart();
                        }
                        else
                        {
                            strRackNo = "";
                        }

                        ReportTemplate report = new ReportTemplate();

                        report.Column01 = Convert.ToString(drTemp["InvoiceNo"]);
                        report.Column02 = " " + Convert.ToString(drTemp["LastName"]) + ", " + Convert.ToString(drTemp["FirstName"]);
                        DateTime dueDate = Convert.ToDateTime(drTemp["DueDate"]);
                        DateTime currDate = DateTime.Now;
                        // Days since the due date, rounded by Convert.ToInt16 to the nearest whole
                        // day, so 30.6 days shows 31. A due date in the future gives a negative
                        // count.
                        report.Column03 = Convert.ToString(Convert.ToInt16((currDate - dueDate).TotalDays)); //Aged Days
                        report.Column04 = Convert.ToDateTime(drTemp["DueDate"]).ToString("MM/dd/yyyy"); //Due Date
                        report.Column05 = strRackNo;
                        report.Column06 = Convert.ToString(drTemp["Pieces"]);
                        report.Column07 = "$" + Convert.ToDecimal(drTemp["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        report.Column11 = Convert.ToString(drTemp["PID"]);


                        // Pieces go through ToInt16, so a value above 32767 throws and ends the
                        // load.
                        intTotalPcs = intTotalPcs + Convert.ToInt16(drTemp["Pieces"]);
                        decTotalAmt = decTotalAmt + Convert.ToDecimal(drTemp["Amount"]);
                        intTotalInv++;


                        reports.Add(report);
                    }
                }


                // Totals are written only after every row succeeds. An exception skips these
                // lines, leaving the previous totals while Reports keeps the rows added so far.
                txtTotalInvs.Text = intTotalInv.ToString();
                txtTotalPcs.Text = intTotalPcs.ToString();
                txtTotalAmt.Text = "$" + decTotalAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);


                sqlConn.Close();
            }
            catch (Exception ex)
            {
                // A failure is written to the log file and shown in a message box.
                GlobalModules.writeMessageToFile("AgedInvoice-getAgedDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("AgedInvoice-getAgedDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void txtFrom_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter re-reads both day counts and reloads. Any other key is ignored.
            if (e.Key == Key.Return)
            {
                setFromToString();
                getAgedDataFromDB();
            }
        }

        private void txtTo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setFromToString();
                getAgedDataFromDB();
            }
        }

        /// <summary>
        /// btnPrint_Click
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            #region PrintString
            string strPrintString = "";
            string strTempString = "";
            string strRePrintString = "";

            // Header: business name in large print, then phone, address and the current time,
            // followed by the title.
            strPrintString = RawPrinterHelper.escClear;
            strPrintString = strPrintString + RawPrinterHelper.escCenter;
            strPrintString = strPrintString + RawPrinterHelper.escBigCharOn;
            strPrintString = strPrintString + BusinessInfo.BusinessName.ToUpper() + "\n";
            strPrintString = strPrintString + RawPrinterHelper.escBigCharOff;
            strPrintString = strPrintString + BusinessInfo.PhoneNo + "\n";
            strPrintString = strPrintString + RawPrinterHelper.escBigCharOff;
            strPrintString = strPrintString + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strPrintString = strPrintString + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strPrintString = strPrintString + "\n\n";

            strPrintString = strPrintString + RawPrinterHelper.escBigCharOn + "* AGED INVOICES *\n\n";

            strPrintString = strPrintString + RawPrinterHelper.escClear + " Inv No.  Aged Rack No.   Customer     Due\n";

            strPrintString = strPrintString + "================================================\n";
            string strTemp = "";

            decimal strTotalrow = 0;
            decimal strTotalAmt = 0;

            for (int i = 0; i < reports.Count; i++)
            {
                // Each line holds a leading space, the invoice number padded right to 6, aged days
                // right-aligned in 6, rack numbers and customer cut or padded to 6 and 12
                // characters, then the due date. Cutting keeps the fixed columns aligned.
                strTemp = " ";
                strTemp = strTemp + reports[i].Column01.PadRight(6) + " ";
                strTemp = strTemp + reports[i].Column03.PadLeft(6) + " ";

                if (reports[i].Column05.Length > 6)
                {
                    strTemp = strTemp + reports[i].Column05.Substring(0, 6) + "  ";
                }
                else
                {
                    strTemp = strTemp + reports[i].Column05.PadRight(6) + "  ";
                }

                // Column02 begins with a space, so that space counts toward the 12 characters.
                if (reports[i].Column02.Length > 12)
                {
                    strTemp = strTemp + reports[i].Column02.Substring(0, 12) + " ";
                }
                else
                {
                    strTemp = strTemp + reports[i].Column02.PadRight(12) + " ";
                }

                strTemp = strTemp + reports[i].Column04.PadLeft(11);

                strPrintString = strPrintString + strTemp + "\n";


                // Counts printed lines, so it ends equal to reports.Count.
                strTotalrow = strTotalrow + 1;
                // The amount is read back from Column07 by dropping the '$'. It was written with
                // the invariant culture, so parsing with the same culture restores it, and
                // "$12.50" adds 12.50.
                strTotalAmt = strTotalAmt + Convert.ToDecimal(reports[i].Column07.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            }
            strPrintString = strPrintString + "================================================\n\n";


            // Total line in double height: row count in 6 characters and the amount with $ in 10.
            strPrintString = strPrintString + RawPrinterHelper.escDoubleHeight + "                  Total :  " + strTotalrow.ToString().PadLeft(6) + ("$"+ strTotalAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);

            strRePrintString += "\n";
            strRePrintString += RawPrinterHelper.escCutPaperAfterFeed;
            strRePrintString += "\n";

            // strTempString is empty here, so the body is followed by line feeds and the paper-cut
            // block.
            strTempString = strPrintString + "\n" + strTempString + "\n" + strRePrintString + "\n";

            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strTempString);
            #endregion PrintString
        }


        /// <summary>
        /// btnRefresh_Click
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            setFromToString();
            getAgedDataFromDB();
        }
    }
}
