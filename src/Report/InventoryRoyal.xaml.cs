/*
 * Lists invoices dropped off within the chosen days that still wait for pickup (final, not voided,
 * no pickup date). Each row shows rack, customer, pieces, amount, drop and due dates, a one-letter
 * work type, and the prepaid and unpaid parts, and the prepaid, unpaid and total amounts are
 * summed. The date pickers and range buttons set dtFrom and dtTo, and a reload runs only when To
 * is not before From. Each load refills Reports and the three total fields, and the Print button
 * turns these into a fixed-width receipt without querying the database again. Queries use a
 * connection string this screen builds itself from DBConnectionInfo.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View;
using MainModule.View.Report;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Report
{
    /// <summary>
    /// InventoryRoyal.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InventoryRoyal : UserControl
    {
        #region Custom Property ---- Navigation 
        /// <summary>
        /// Read by Return only when Options.Version is not 0; there, only 938 leads anywhere, to
        /// ManagerR with menu 38.
        /// </summary>
        public int FromScreen { get; set; }
        #endregion

        private int Page_GroupButtonID = -1;
        /// <summary>
        /// Filled by setDBConnetionInfoString, which appends to it, so it must start empty.
        /// </summary>
        private string connectionString = "";

        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set
            {
                reports = value;
            }
        }

        /// <summary>
        /// Totals of the last load. decDeposit sums the cash, check and credit deposits, decTotal
        /// sums the invoice amounts, and decNonDeposit is their difference. Print uses decDeposit
        /// and decNonDeposit as they stand.
        /// </summary>
        decimal decDeposit, decNonDeposit, decTotal;
        /// <summary>
        /// dtTo starts at DateTime.MinValue, so the From change made on load does not load until To
        /// is set too.
        /// </summary>
        DateTime dtFrom, dtTo;


        public InventoryRoyal()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        public InventoryRoyal(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Appends password, user, a fixed catalog and the server address with port. Calling it
        /// again would repeat every key, so each constructor calls it exactly once.
        /// </summary>
        void setDBConnetionInfoString()
        {
            #region Setting DB Connection String
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
            #endregion
        }

        #region Loaded Event
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        void setCalendarAsToday()
        {
            // Both handlers store today's date, and the To handler's range check then passes and
            // loads today's drop-offs.
            dpFrom.SelectedDate = DateTime.Now.Date; dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getInventoryByInvoiceDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            dpTo.SelectedDate = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
            getInventoryByInvoiceDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom was just updated by the From picker's handler, so To becomes six days after
            // the first day of the current week.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            // Reloads with both dates in place, which also covers a picker whose value did not
            // change and so raised no change event.
            getInventoryByInvoiceDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Version 0 returns to ReportMain with 2. Otherwise only FromScreen 938 returns, to
            // ManagerR with MenuSelection 38, and any other value leaves this screen shown.
            if(Options.Version == 0)
            {
                ReportMain reportMain = new ReportMain(2);
                GlobalModules.JumpToWindow(this, reportMain);
            }
            else if(FromScreen == 938)
            {
                Royal.ManagerR reportMain = new Royal.ManagerR();
                reportMain.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, reportMain);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                // A cleared From picker falls back to today.
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = date.Value;
            }

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByInvoiceDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? date = (sender as DatePicker).SelectedDate;
            if (date == null)
            {
                // A cleared To picker stretches the range to ten years from now, so every drop-off
                // from From onward is listed.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = date.Value;
            }

            // Loads only when To is on or after From: From 05/10 with To 05/09 gives -1 day and
            // keeps the old rows.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByInvoiceDataFromDB();
            }
        }
        #endregion

        private void getInventoryByInvoiceDataFromDB()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    // Select * returns an InvoiceNo from both Invoice and Rack, so the invoice's
                    // own number is read through the InvoiceNumber alias. The left join keeps
                    // invoices with no rack, whose RackNo becomes an empty string. Otherwise it
                    // yields one row per matching Rack row, and each such row adds to the totals.
                    SqlCommand command = new SqlCommand("Select *, Invoice.InvoiceNo as InvoiceNumber From ( Invoice Inner Join Customer ON Customer.ID = Invoice.CustomerID  ) "
                                                        + " LEFT JOIN Rack On Rack.InvoiceNo = Invoice.InvoiceNo "
                                                        + " Where Invoice.DropDate Between @dateFrom and @dateTo "
                                                        + "and (Invoice.FinalVersion='True') and (Invoice.Voided='False') and ( Invoice.pickupDate is NULL ) "
                                                        + " Order by Invoice.InvoiceNo Desc ", connection);

                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@dateFrom", dtFrom);
                    // The upper bound is the day after To, so drop-offs at any time on the To day
                    // are included.
                    command.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1));

                    SqlDataAdapter adapter = new SqlDataAdapter(command);

                    // Fill the DataSet.
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);

                    reports.Clear();

                    // Totals restart at zero on each load so they describe only the rows listed
                    // now; with no rows they show 0.00.
                    decDeposit = decTotal = decNonDeposit = 0;

                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drItem in dataSet.Tables[0].Rows)
                        {
                            ReportTemplate report = new ReportTemplate();
                            report.Column01 = Convert.ToString(drItem["RackNo"]);
                            report.Column02 = Convert.ToString(drItem["InvoiceNumber"]);
                            report.Column03 = " " + Convert.ToString(drItem["LastName"]) + ", " + Convert.ToString(drItem["FirstName"]);
                            report.Column04 = Convert.ToString(drItem["Pieces"]);
                            report.Column05 = "$" + Convert.ToDecimal(drItem["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                            report.Column06 = Convert.ToDateTime(drItem["DropDate"]).ToString("MM/dd/yyyy");
                            report.Column07 = Convert.ToDateTime(drItem["DueDate"]).ToString("MM/dd/yyyy");
                            int iDC, iLD, iShirt, iAL, iPO, iOT, iWF;

                            iDC = Convert.ToInt32(drItem["DCPCS"]);
                            iLD = Convert.ToInt32(drItem["LDPCS"]);
                            iShirt = Convert.ToInt32(drItem["ShirtPCS"]);
                            iAL = Convert.ToInt32(drItem["ALPCS"]);
                            iPO = Convert.ToInt32(drItem["POPCS"]);
                            iOT = Convert.ToInt32(drItem["OTPCS"]);
                            iWF = Convert.ToInt32(drItem["WFPCS"]);

                            // One letter sums up the work. Departments are tested in the order dry
                            // clean, wash and fold, shirts, press only, others, laundry. The first
                            // one with pieces gives its letter (D, W, S, P, O, L) when it is the
                            // only department with pieces, and M otherwise. Alteration has no
                            // letter of its own, so an alteration-only invoice and one with no
                            // pieces both get M. For example, 3 dry clean only gives D, 2 shirts
                            // plus 1 laundry gives M, and 4 wash and fold only gives W.
                            string sBuffer = "";
                            if (iDC > 0)
                            {
                                if (iLD + iShirt + iAL + iPO + iOT + iWF == 0)
                                {
                                    sBuffer = "D";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else if (iWF > 0)
                            {
                                if (iDC + iLD + iShirt + iAL + iPO + iOT == 0)
                                {
                                    sBuffer = "W";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else if (iShirt > 0)
                            {
                                if (iDC + iLD + iAL + iPO + iOT + iWF == 0)
                                {
                                    sBuffer = "S";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else if (iPO > 0)
                            {
                                if (iDC + iLD + iAL + iShirt + iOT + iWF == 0)
                                {
                                    sBuffer = "P";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else if (iOT > 0)
                            {
                                if (iDC + iLD + iAL + iShirt + iPO + iWF == 0)
                                {
                                    sBuffer = "O";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else if (iLD > 0)
                            {
                                if (iDC + iOT + iAL + iShirt + iPO + iWF == 0)
                                {
                                    sBuffer = "L";
                                }
                                else
                                {
                                    sBuffer = "M";
                                }
                            }
                            else
                            {
                                sBuffer = "M";
                            }



                            report.Column08 = sBuffer;
                            // Prepaid is the cash, check and credit deposits added together, and
                            // Column10 is Amount minus that sum. Amount 30.00 with deposits 10.00,
                            // 0.00 and 5.00 shows "$15.00" in both columns.
                            report.Column09 = "$" + (Convert.ToDecimal(drItem["DepositCash"]) + Convert.ToDecimal(drItem["DepositCheck"]) + Convert.ToDecimal(drItem["DepositCredit"])).ToString("0.00", CultureInfo.InvariantCulture);
                            report.Column10 = "$" + (Convert.ToDecimal(drItem["Amount"]) - (Convert.ToDecimal(drItem["DepositCash"]) + Convert.ToDecimal(drItem["DepositCheck"]) + Convert.ToDecimal(drItem["DepositCredit"]))).ToString("0.00", CultureInfo.InvariantCulture);
                            report.Column11 = Convert.ToString(drItem["PID"]);
                            
                            reports.Add(report);

                            //총 prepaid 금액을 계산
                            decDeposit += (Convert.ToDecimal(drItem["DepositCash"]) + Convert.ToDecimal(drItem["DepositCheck"]) + Convert.ToDecimal(drItem["DepositCredit"]));
                            decTotal += Convert.ToDecimal(drItem["Amount"]);
                            decNonDeposit += (Convert.ToDecimal(drItem["Amount"]) - (Convert.ToDecimal(drItem["DepositCash"]) + Convert.ToDecimal(drItem["DepositCheck"]) + Convert.ToDecimal(drItem["DepositCredit"])));
                        }
                    }
                    connection.Close();

                    // The labels show the totals in invariant format without a dollar sign.
                    lPrepaid.Content = decDeposit.ToString("0.00", CultureInfo.InvariantCulture);
                    lTotal.Content = decTotal.ToString("0.00", CultureInfo.InvariantCulture);
                    lNonPrepaid.Content = decNonDeposit.ToString("0.00", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown. The grid keeps the rows it held
                // when the error occurred, and the total labels keep their earlier values.
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getInventoryByInvoiceDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getInventoryByInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string receiptBodyString = string.Empty;
            string receiptHeaderString = string.Empty;
            string receiptFooterString = string.Empty;

            #region Header Part
            receiptHeaderString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn;
            receiptHeaderString += BusinessInfo.BusinessName.ToUpper() + "\n";
            receiptHeaderString += RawPrinterHelper.escBigCharOff;
            receiptHeaderString += BusinessInfo.PhoneNo + "\n";
            receiptHeaderString += RawPrinterHelper.escBigCharOff;
            receiptHeaderString += BusinessInfo.Address + ", " +
                                    BusinessInfo.City + " " +
                                    BusinessInfo.State + " " +
                                    BusinessInfo.Zipcode + "\n";

            receiptHeaderString += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            receiptHeaderString += "\n\n";
            receiptHeaderString += RawPrinterHelper.escBigCharOn;
            receiptHeaderString += "* BY INVOICE NO. *\n\n";
            receiptHeaderString += RawPrinterHelper.escClear;
            // The column heads follow the printed order, which differs from the grid: invoice,
            // rack, customer, amount, due date.
            receiptHeaderString += " Inv No. Rack No.   Customer    Amount    Due\n";
            receiptHeaderString += "================================================\n";
            #endregion


            #region Content Part
            decimal total = 0;
            decimal LineCount = 0;
            string line = "";
            for (int inx = 0; inx < reports.Count; inx++)
            {
                line = " ";
                // The receipt columns are fixed width to fit the 48-character rule lines: 1
                // leading space, then invoice 6+1, rack 6+1, customer 12+1, amount 9 and due date
                // 11. Longer rack and customer text is cut, shorter text is padded.
                line += reports[inx].Column02.PadLeft(6) + " ";

                if(reports[inx].Column01.Length > 6)
                {
                    line += reports[inx].Column01.Substring(0, 6) + " ";
                }
                else
                {
                    line += reports[inx].Column01.PadRight(6) + " ";
                }

                if (reports[inx].Column03.Length > 12)
                {
                    line += reports[inx].Column03.Substring(0, 12) + " ";
                }
                else
                {
                    line += reports[inx].Column03.PadRight(12) + " ";
                }

                line += reports[inx].Column05.PadLeft(9);
                
                line += reports[inx].Column07.PadLeft(11);


                // Rows are added to receiptHeaderString, so they print between the column heads
                // and the footer; receiptBodyString adds only a blank line when the parts are
                // joined.
                receiptHeaderString += line + "\n";

                LineCount++;
                // Column05 is "$" plus an invariant amount, so dropping its first character parses
                // back to the value: "$15.00" adds 15.00. This total is summed from the grid rows,
                // while Prepaid and Balance below come from the load's fields.
                total = total + Convert.ToDecimal(reports[inx].Column05.Substring(1), CultureInfo.InvariantCulture);
            }
            #endregion

            #region Footer Part
            receiptHeaderString += "================================================\n\n";
            receiptHeaderString += RawPrinterHelper.escDoubleHeight;
            // Footer amounts are right-aligned in a 10-character field after a 6-character count
            // field, which only the Total line fills. For example, 12 rows summing 340.50 print "
            // 12" followed by "   $340.50".
            receiptHeaderString += "                Prepaid :  " + "".PadLeft(6) + ("$" + decDeposit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
            receiptHeaderString += RawPrinterHelper.escDoubleHeight;
            receiptHeaderString += "                Balance :  " + "".PadLeft(6) + ("$" + decNonDeposit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
            receiptHeaderString += RawPrinterHelper.escDoubleHeight;
            receiptHeaderString += "                  Total :  " + LineCount.ToString().PadLeft(6) + ("$" + total.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
            receiptFooterString += "\n";
            receiptFooterString += RawPrinterHelper.escCutPaperAfterFeed;
            receiptFooterString += "\n";
            #endregion

            string sendString = receiptHeaderString + "\n" + receiptBodyString + "\n" + receiptFooterString + "\n";
            // The whole text, escape codes included, is sent as raw data to the invoice printer.
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, sendString);
        }
    }
}
