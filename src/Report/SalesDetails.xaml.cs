/*
 * Shows and prints the income records paid within a date range, turning numeric pay-type and kind
 * codes into labels. The date pickers update dtFrom and dtTo through their change handlers. The
 * query reads those fields rather than the pickers, so they must be in step before
 * getIncomeDetailsFromDB runs. The loader refills the shared reports collection, and
 * btnPrint_Click reformats those strings for a receipt printer. The constructor argument only
 * decides where the Return button navigates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

using System.Collections.ObjectModel;

using MainModule.Model;
using MainModule.Common;


namespace MainModule.Report
{
    public partial class SalesDetails : UserControl
    {
        #region Variables

        /// <summary>
        /// These are the query bounds for getIncomeDetailsFromDB, set only by the picker handlers.
        /// dtTo starts at DateTime.MinValue, so no handler query runs until dpTo has changed once.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        private string connectionString = "";

        /// <summary>
        /// Stays -1 when the parameterless constructor is used, which sends Return to the drop
        /// summary. Any other value sends Return to the report menu.
        /// </summary>
        private int Page_GroupButtonID = -1;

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

        #endregion

        #region Initialize
        public SalesDetails()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        public SalesDetails(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;

            InitializeComponent();
            setDBConnetionInfoString();
        }

        #endregion

        #region Method

        /// <summary>
        /// Appends to connectionString, so it must run only once per instance; each constructor
        /// calls it exactly once.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";

            connectionString += "User Id=" + DBConnectionInfo.userID + ";";

            connectionString += "Initial Catalog=TalneNo;";

            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

        }

        #endregion


        #region Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();

            // The dpTo handler may already have loaded today's rows when the pickers were set.
            // This call loads them again with dtFrom and dtTo both set.
            getIncomeDetailsFromDB();
        }

        private void setCalendarAsToday()
        {
            // From is set first. Its handler sees dtTo at MinValue and skips the query, then the
            // To handler finds a zero-day range and loads.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
        }        

        /// <summary>
        /// Clears reports before the try, then queries Income for rows with PayType above zero and
        /// PaidDate in range, mapping each row to display strings. Any failure is logged and shown
        /// in a message box, leaving whatever rows were added before it.
        /// </summary>
        private void getIncomeDetailsFromDB()
        {
            reports.Clear(); 

            try
            {
                DateTime fromDate = Convert.ToDateTime(dpFrom.SelectedDate);
                DateTime toDate = Convert.ToDateTime(dpTo.SelectedDate);

                using (SqlConnection dbConn = new SqlConnection(connectionString))
                {

                    SqlCommand dbCmd = new SqlCommand("Select * From Income where PayType > 0 and PaidDate Between @fromDate and @toDate order by PaidDate", dbConn) { CommandType = CommandType.Text };
                    dbCmd.Parameters.AddWithValue("@fromDate", dtFrom);
                    // @toDate is the day after dtTo because BETWEEN is inclusive: with To on the
                    // 10th, payments up to midnight of the 11th are included. When To is cleared,
                    // dtTo is ten years ahead and the end stays open.
                    dbCmd.Parameters.AddWithValue("@toDate", dtTo.AddDays(1));

                    SqlDataAdapter dbAdapter = new SqlDataAdapter(dbCmd);

                    DataSet dbSet = new DataSet();
                    dbAdapter.Fill(dbSet);

                    // Show Data in grdInvoice

                    if (dbSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow rowdr in dbSet.Tables[0].Rows)
                        {
                            ReportTemplate reportTemplateData = new ReportTemplate();

                            DateTime PaidDate = Convert.ToDateTime(rowdr["PaidDate"]); ;
                            // Date and time are joined with a space, using the current culture's
                            // short-date and long-time patterns. btnPrint_Click splits on spaces
                            // and keeps the first piece to print the date alone, which assumes the
                            // short-date pattern has no space of its own.
                            reportTemplateData.Column01 = String.Format("{0:d}", PaidDate) + " " + String.Format("{0:T}", PaidDate);
                            reportTemplateData.Column02 = "$" + Convert.ToDecimal(rowdr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);

                            int intPlasticType = Convert.ToInt16(rowdr["PayType"]);
                            // PayType codes 1 to 3 get labels. Any other positive code leaves the
                            // column empty.
                            switch (intPlasticType)
                            {
                                case 1:
                                    reportTemplateData.Column03 = "Cash";
                                    break;
                                case 2:
                                    reportTemplateData.Column03 = "Credit Card";
                                    break;
                                case 3:
                                    reportTemplateData.Column03 = "Check";
                                    break;
                                default:
                                    reportTemplateData.Column03 = "";
                                    break;
                            }

                            int kind = Convert.ToInt16(rowdr["Kinds"]);
                            // Codes 3 and 4 both show as Account. An unlisted code is shown as its
                            // number, so a code of 7 shows as "7".
                            switch (kind)
                            {
                                case 1:
                                    reportTemplateData.Column04 = "Prepay";
                                    break;
                                case 2:
                                    reportTemplateData.Column04 = "Pickup";
                                    break;
                                case 3:
                                    reportTemplateData.Column04 = "Account";
                                    break;
                                case 4:
                                    reportTemplateData.Column04 = "Account";
                                    break;
                                case 5:
                                    reportTemplateData.Column04 = "Paid for Credit";
                                    break;
                                case 11:
                                    reportTemplateData.Column04 = "Unpickup";
                                    break;                                
                                default:
                                    reportTemplateData.Column04 = Convert.ToInt16(rowdr["Kinds"]).ToString();
                                    break;
                            }
                            
                            // Convert.ToString turns a database null into an empty string, leaving
                            // just the leading space.
                            reportTemplateData.Column05 = " " + Convert.ToString(rowdr["ExtraInfo"]);

                            reportTemplateData.Column06 = Convert.ToString(rowdr["InvoiceNo"]);

                            reports.Add(reportTemplateData);
                        }                       

                    }
                    
                    dbConn.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());

                MessageBox.Show("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
            }            
        }         

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // This reads dtFrom after the dpFrom handler has updated it, so To becomes six days
            // after the week's first day. Those handler runs may already reload, and the call
            // below loads once more.
            dpTo.SelectedDate = dtFrom.AddDays(6);

            getIncomeDetailsFromDB();
        }


        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if(Page_GroupButtonID == -1)
            {
                MainModule.Drop.Summary.DropSummary dropSummary = new MainModule.Drop.Summary.DropSummary();
                GlobalModules.JumpToWindow(this, dropSummary);
            }
            else
            {
                MainModule.View.Report.ReportMain reportMain = new View.Report.ReportMain(1);
                GlobalModules.JumpToWindow(this, reportMain);
            }

        }

        /// <summary>
        /// Formats the current reports rows into one printer payload and sends it to the invoice
        /// printer. Nothing is queried again and no totals are printed.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            string strItem = "";
            string feedData = "";

            strData = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";

            strData += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strData += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            strData += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strData += "\n\n";

            strData += RawPrinterHelper.escBigCharOn + "* INCOME DETAILS *\n\n";
            strData += RawPrinterHelper.escClear + "   Date   Amount    Type   Kinds   Invoice #      \n";

            strData += "================================================\n";

            strItem = "";

            for (int i = 0; i < reports.Count; i++)
            {
                // Row layout is the date right-aligned in 10, the amount in 8, then type and kind
                // left-aligned in 6 and 8, then the invoice number cut to 12 characters. Padding
                // never shortens, so a longer value such as the kind "Paid for Credit" pushes the
                // rest of the row right.
                strItem = " ";

                string[] dateTime = reports[i].Column01.Split(' ');
                strItem += dateTime[0].PadLeft(10);
                strItem += reports[i].Column02.PadLeft(8);
                strItem += " ";
                
                // "Credit Card" is shortened to "CC" to fit the 6-character type slot. The other
                // labels, and the empty label, are padded as they are.
                if (reports[i].Column03 == "Credit Card")
                {
                    strItem += "CC".PadRight(6);
                }
                else
                {
                    strItem += reports[i].Column03.PadRight(6);
                }

                strItem += " ";
                strItem += reports[i].Column04.PadRight(8);

                strItem += " ";
                if (reports[i].Column06.Length > 12)
                {
                    strItem += reports[i].Column06.Substring(0, 12);
                }
                else
                {
                    strItem += reports[i].Column06;
                }

                strData += strItem + "\n";
            }

            strData += "================================================\n\n";

            feedData += "\n";
            feedData += RawPrinterHelper.escCutPaperAfterFeed;
            feedData += "\n";

            // The payload ends with blank lines and the cut sequence, so the cut follows the whole
            // list.
            string payload = strData + "\n" + "\n" + feedData + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, payload);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? strDt = (sender as DatePicker).SelectedDate;

            // A cleared From picker counts as today. The reload runs only when To is not before
            // From, so a From later than To leaves the list unchanged until one of the dates is
            // changed.
            if (strDt == null)
                dtFrom = DateTime.Now.Date;
            else
                dtFrom = strDt.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDetailsFromDB();
            }

        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? strDt = (sender as DatePicker).SelectedDate;

            // A cleared To picker becomes ten years from now, which keeps the range valid and the
            // end open.
            if (strDt == null)
                dtTo = DateTime.Now.AddYears(10);
            else
                dtTo = strDt.Value;

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getIncomeDetailsFromDB();
            }

        }

        

        #endregion      
        
        
    }
}
