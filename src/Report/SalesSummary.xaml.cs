/*
 * Builds a money summary for a day range. getIncomeDataFromDB sums Income rows into pickup,
 * prepay, account and other buckets, each split by cash, card and check. getDropOffDataFromDB sums
 * the items of invoices dropped off in the range by service, together with discount and tax. Both
 * write their results straight into labels, and the print paths read those labels back instead of
 * querying again. btnPrint_Click copies them into a one-row IncomeSummary list for the RDLC
 * report, which ReportIncomeSummary_RenderingComplete prints, and btnThermal_Click lays them out
 * as text for the receipt printer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using MainModule.Common;

namespace MainModule.Report
{
    /// <summary>
    /// Income Summary: the payments taken in the chosen days (pickup, prepay, account and others,
    /// each by cash, card and check) and the drop-offs of those days by service.
    /// </summary>
    public partial class SalesSummary : UserControl
    {
        /// <summary>
        /// Both start at DateTime's default (year 1), and getDataFromDB relies on that to wait
        /// until both pickers have set them; the queries end at midnight after dtTo.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        /// <summary>
        /// Set by the int constructor only for values above 900; otherwise it stays 0 unless a
        /// caller sets it.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Set by the constructor that takes a group button ID (a number above 900 there is the
        /// manager screen it came from, kept in FromScreen); Return then goes back to the report
        /// main screen.
        /// </summary>
        private int Page_GroupButtonID = -1; // -1 = not using GroupButtonID

        /// <summary>
        /// The zero-pay variant shows the zero-pay fees taken with the card payments.
        /// </summary>
        protected bool boZeropay = false;

        /// <summary>
        /// Data source for the printed report; setObjectForPrint keeps it at exactly one row.
        /// </summary>
        private List<IncomeSummary> incomeSummarys = new List<IncomeSummary>();

        public SalesSummary()
        {
            InitializeComponent();
        }

        public SalesSummary(int parGroupButtonID)
        {
            // e.g. 905 sets FromScreen to 905 and leaves Page_GroupButtonID at -1, while 3 sets
            // Page_GroupButtonID to 3; passing -1 behaves like the parameterless constructor.
            if (parGroupButtonID > 900)
            {
                FromScreen = parGroupButtonID;
            }
            else
            {
                Page_GroupButtonID = parGroupButtonID;
            }
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (boZeropay)
            {
                // The zero pay controls are made visible only here and are never hidden again by
                // this code.
                txtZeropay.Text = Options.ZeroPayName;
                txtZeropay.Visibility = Visibility.Visible;
                lblZeropay_CC.Visibility = Visibility.Visible;
            }
            // Setting the pickers raises their SelectedDateChanged handlers, which fill dtFrom and
            // dtTo and load the figures.
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
            // Loads even when the pickers already held today and so raised no change event; when
            // they did change, this repeats the same load.
            getDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // FromScreen 1 returns to MainR, values above 900 to ManagerR with the menu selection
            // FromScreen minus 900; otherwise the report main screen when opened from it, else
            // drop summary.
            if (FromScreen == 1)
            {
                MainModule.Royal.MainR tMainR = new MainModule.Royal.MainR();
                GlobalModules.JumpToWindow(this, tMainR);
            }
            else if (FromScreen > 900)
            {
                MainModule.Royal.ManagerR tManagerR = new MainModule.Royal.ManagerR();
                // e.g. FromScreen 905 opens ManagerR with MenuSelection 5.
                tManagerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, tManagerR);
            }
            else if (Page_GroupButtonID == -1)
            {
                Drop.Summary.DropSummary tDropSummary = new Drop.Summary.DropSummary();
                GlobalModules.JumpToWindow(this, tDropSummary);
            }
            else
            {
                View.Report.ReportMain tReportMain = new View.Report.ReportMain(1);
                GlobalModules.JumpToWindow(this, tReportMain);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? tDate = dpFrom.SelectedDate;
            dtFrom = tDate.HasValue ? tDate.Value.Date : DateTime.Now.Date;
            // The first picker set on load meets a year-1 dtTo here, so the span is negative and
            // nothing loads. Later, From the 10th with To the 8th gives -2 days and the old
            // figures stay.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? tDate = dpTo.SelectedDate;
            // A cleared To date falls back to today.
            dtTo = tDate.HasValue ? tDate.Value.Date : DateTime.Now.Date;
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getDataFromDB();
            }
        }

        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = DateTime.Now.Date;
            dpTo.SelectedDate = DateTime.Now.Date;
            // Called again because a picker already on today raises no change event.
            getDataFromDB();
        }

        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = GlobalModules.FirstDayOfCurrentWeek();
            // dtFrom already holds the new week start, set by dpFrom's handler on the line before,
            // so the range covers seven days inclusive.
            dpTo.SelectedDate = dtFrom.AddDays(6);
            getDataFromDB();
        }

        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime now = DateTime.Now;
            dpFrom.SelectedDate = new DateTime(now.Year, now.Month, 1);
            // DaysInMonth gives the month's last day, e.g. 30 for April.
            dpTo.SelectedDate = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));
            getDataFromDB();
        }

        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);
            getDataFromDB();
        }

        private void getDataFromDB()
        {
            // The pickers start unset (year 1) until both have raised SelectedDateChanged.
            if (dtFrom < new DateTime(2000, 1, 1) || dtTo < new DateTime(2000, 1, 1))
            {
                // Skipped while either date is still year 1, which happens while only one picker
                // has fired its handler.
                return;
            }
            // Each load has its own try/catch, so if one fails the other still updates its labels.
            getIncomeDataFromDB();
            getDropOffDataFromDB();
        }

        /// <summary>
        /// Income rows paid from the first day 00:00 up to the end of the last day. Kinds 1 is a
        /// prepayment, 2 and 5 (partial) a pickup, 3 and 4 an account payment, 19 a sale item;
        /// 11 is an adjustment from the cash drawer screen that goes to prepay (iStrInt1 1),
        /// pickup (iStrInt1 2) or, without iStrInt1, to others.
        /// </summary>
        private void getIncomeDataFromDB()
        {
            // Every bucket starts at zero on each call, so the labels show only the current range.
            decimal PrepayCash = 0, PrepayCC = 0, PrepayCheck = 0;
            decimal PickupCash = 0, PickupCC = 0, PickupCheck = 0;
            decimal AccountCash = 0, AccountCC = 0, AccountCheck = 0;
            decimal OthersCash = 0, OthersCC = 0, OthersCheck = 0;
            decimal Zeropay = 0;

            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // PaidDate below midnight after dtTo includes the whole last day; rows with a
                // PayType of 0 or less are left out.
                SqlCommand sqlCmd = new SqlCommand("Select * From Income where PayType > 0 and PaidDate >= @BeginDate and PaidDate < @EndDate", conn);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.Add("@BeginDate", SqlDbType.DateTime).Value = dtFrom;
                sqlCmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter sda = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                foreach (DataRow drow in ds.Tables[0].Rows)
                {
                    // A NULL in PayCash, PayCreditCard, PayCheck or Kinds makes Convert throw,
                    // which ends the whole pass in the catch and leaves every income label as it
                    // was.
                    decimal payCash = Convert.ToDecimal(drow["PayCash"]);
                    decimal payCC = Convert.ToDecimal(drow["PayCreditCard"]);
                    decimal payCheck = Convert.ToDecimal(drow["PayCheck"]);
                    int kinds = Convert.ToInt16(drow["Kinds"]);

                    if (kinds == 11 && !DBNull.Value.Equals(drow["iStrInt1"]))
                    {
                        // An adjustment booked to prepay or pickup counts there.
                        int iTo = Convert.ToInt32(drow["iStrInt1"]);
                        // e.g. kinds 11 with iStrInt1 2 counts as a pickup, with iStrInt1 7 the
                        // row is skipped completely, and with NULL it stays 11 and lands in
                        // others.
                        if (iTo == 1) { kinds = 1; }
                        else if (iTo == 2) { kinds = 2; }
                        else { continue; }
                    }

                    switch (kinds)
                    {
                        case 1:
                            PrepayCash += payCash; PrepayCC += payCC; PrepayCheck += payCheck;
                            break;
                        case 2:
                        case 5:
                            PickupCash += payCash; PickupCC += payCC; PickupCheck += payCheck;
                            break;
                        case 3:
                        case 4:
                            AccountCash += payCash; AccountCC += payCC; AccountCheck += payCheck;
                            break;
                        // Kinds 11 reaches this case only when iStrInt1 is NULL.
                        case 11:
                        case 19:
                            OthersCash += payCash; OthersCC += payCC; OthersCheck += payCheck;
                            break;
                        default:
                            // Register in/out (201, 202) and other kinds are no income.
                            continue;
                    }
                    // Only rows that landed in a bucket reach this line, so a skipped row's
                    // ZeroPay is not counted either; the zero pay sum is left out of every total.
                    Zeropay += Convert.ToDecimal(drow["ZeroPay"]);
                }
                conn.Close();

                lblPickup_Cash.Content = PickupCash.ToString("C");
                lblPickup_CC.Content = PickupCC.ToString("C");
                lblPickup_Check.Content = PickupCheck.ToString("C");
                // Each row total adds its three payment methods; e.g. cash 10, card 20 and check 5
                // give 35.00.
                lblPickup_Total.Content = (PickupCash + PickupCC + PickupCheck).ToString("C");

                lblPrepay_Cash.Content = PrepayCash.ToString("C");
                lblPrepay_CC.Content = PrepayCC.ToString("C");
                lblPrepay_Check.Content = PrepayCheck.ToString("C");
                lblPrepay_Total.Content = (PrepayCash + PrepayCC + PrepayCheck).ToString("C");

                lblAccount_Cash.Content = AccountCash.ToString("C");
                lblAccount_CC.Content = AccountCC.ToString("C");
                lblAccount_Check.Content = AccountCheck.ToString("C");
                lblAccount_Total.Content = (AccountCash + AccountCC + AccountCheck).ToString("C");

                lblOthers_Cash.Content = OthersCash.ToString("C");
                lblOthers_CC.Content = OthersCC.ToString("C");
                lblOthers_Check.Content = OthersCheck.ToString("C");
                lblOthers_Total.Content = (OthersCash + OthersCC + OthersCheck).ToString("C");

                lblZeropay_CC.Content = Zeropay.ToString("C");

                // Column totals add the four buckets for each method, and lblTotal_Total and
                // lblGrandTotal receive the same sum.
                decimal TotalCash = PickupCash + PrepayCash + AccountCash + OthersCash;
                decimal TotalCC = PickupCC + PrepayCC + AccountCC + OthersCC;
                decimal TotalCheck = PickupCheck + PrepayCheck + AccountCheck + OthersCheck;
                lblTotal_Cash.Content = TotalCash.ToString("C");
                lblTotal_CC.Content = TotalCC.ToString("C");
                lblTotal_Check.Content = TotalCheck.ToString("C");
                lblTotal_Total.Content = (TotalCash + TotalCC + TotalCheck).ToString("C");
                lblGrandTotal.Content = (TotalCash + TotalCC + TotalCheck).ToString("C");
            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the labels keep whatever the previous load
                // wrote.
                GlobalModules.writeMessageToFile("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("IncomeSummary-getIncomeDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Items of the final, not voided invoices dropped off in the chosen days, by the first
        /// letter of ItemCode: D dry clean, L laundry, P press only, A alteration, anything else
        /// others. A two-letter A code is an alteration on another service: SubTotalButAL goes to
        /// that service and SubTotalAL to alteration.
        /// </summary>
        private void getDropOffDataFromDB()
        {
            decimal DCAmt = 0, LDAmt = 0, ALAmt = 0, POAmt = 0, OTAmt = 0, Discount = 0, Tax = 0;
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0;
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Items are chosen by their invoice's DropDate in the range rather than by
                // payment, so these figures can differ from the income above.
                SqlCommand sqlCmd = new SqlCommand("Select InvoiceItem.* From InvoiceItem inner join Invoice on InvoiceItem.InvoiceID = Invoice.ID and Invoice.Voided = 'False' and Invoice.FinalVersion = 'True' and Invoice.DropDate >= @BeginDate and Invoice.DropDate < @EndDate", conn);
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.Add("@BeginDate", SqlDbType.DateTime).Value = dtFrom;
                sqlCmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter sda = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A NULL ItemCode becomes an empty string and counts as others; a NULL
                    // SubTotal or Pieces makes Convert throw into the catch.
                    string itemCode = Convert.ToString(row["ItemCode"]);
                    decimal subTotal = Convert.ToDecimal(row["SubTotal"]);
                    int pieces = Convert.ToInt32(row["Pieces"]);
                    string kind = itemCode.Length > 0 ? itemCode.Substring(0, 1) : "";

                    // e.g. "AD" with SubTotalAL 5, SubTotalButAL 20 and 2 pieces adds 5 to
                    // alteration, and adds 20 and 2 pieces to dry clean. For "AA" only SubTotalAL
                    // is counted, with its pieces under alteration. Codes longer than two letters
                    // that start with A take the else branch and count their SubTotal as
                    // alteration.
                    if (kind == "A" && itemCode.Length == 2)
                    {
                        decimal amtAL = Convert.ToDecimal(row["SubTotalAL"]);
                        decimal amtButAL = Convert.ToDecimal(row["SubTotalButAL"]);
                        ALAmt += amtAL;
                        switch (itemCode.Substring(1, 1))
                        {
                            case "A": ALPcs += pieces; break;
                            case "D": DCAmt += amtButAL; DCPcs += pieces; break;
                            case "L": LDAmt += amtButAL; LDPcs += pieces; break;
                            case "P": POAmt += amtButAL; POPcs += pieces; break;
                            default: OTAmt += amtButAL; OTPcs += pieces; break;
                        }
                    }
                    else
                    {
                        switch (kind)
                        {
                            case "D": DCAmt += subTotal; DCPcs += pieces; break;
                            case "L": LDAmt += subTotal; LDPcs += pieces; break;
                            case "P": POAmt += subTotal; POPcs += pieces; break;
                            case "A": ALAmt += subTotal; ALPcs += pieces; break;
                            default: OTAmt += subTotal; OTPcs += pieces; break;
                        }
                    }
                    // Discount and tax are summed for every item, whatever its service.
                    Discount += Convert.ToDecimal(row["Discount"]);
                    Tax += Convert.ToDecimal(row["Tax"]);
                }
                conn.Close();

                lblDCAmt_Drop.Content = DCAmt.ToString("C");
                lblLDAmt_Drop.Content = LDAmt.ToString("C");
                lblALAmt_Drop.Content = ALAmt.ToString("C");
                lblPOAmt_Drop.Content = POAmt.ToString("C");
                lblOTAmt_Drop.Content = OTAmt.ToString("C");
                lblDiscount_Drop.Content = Discount.ToString("C");
                lblTax_Drop.Content = Tax.ToString("C");
                // e.g. services totalling 100 with discount 10 and tax 8 give 98.00.
                lblTotalAmt_Drop.Content = (DCAmt + LDAmt + ALAmt + POAmt + OTAmt - Discount + Tax).ToString("C");

                lblDCPcs_Drop.Content = DCPcs.ToString();
                lblLDPcs_Drop.Content = LDPcs.ToString();
                lblALPcs_Drop.Content = ALPcs.ToString();
                lblPOPcs_Drop.Content = POPcs.ToString();
                lblOTPcs_Drop.Content = OTPcs.ToString();
                // Pieces add up the five services, and a two-letter A item's pieces count once,
                // under the service its second letter names.
                lblTotalPcs_Drop.Content = (DCPcs + LDPcs + ALPcs + POPcs + OTPcs).ToString();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("IncomeSummary-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("IncomeSummary-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            setObjectForPrint();
            // The data sources are cleared first so that repeated prints do not stack them; the
            // name IncomeSummaryDS must match the dataset name in the RDLC.
            ReportIncomeSummary.LocalReport.DataSources.Clear();
            ReportIncomeSummary.LocalReport.DataSources.Add(new ReportDataSource("IncomeSummaryDS", incomeSummarys));
            ReportIncomeSummary.LocalReport.ReportEmbeddedResource = "MainModule.Report.rptIncomeSummary.rdlc";
            // Once rendering finishes, ReportIncomeSummary_RenderingComplete does the actual
            // printing.
            ReportIncomeSummary.RefreshReport();
        }

        /// <summary>
        /// The figures on the screen, as the one row the printed report shows.
        /// </summary>
        private void setObjectForPrint()
        {
            // Reads the labels, so it prints what the last load showed; each label's Content must
            // already be set, because ToString is called on it directly.
            IncomeSummary tReportData = new IncomeSummary();
            tReportData.strPickup_Cash = lblPickup_Cash.Content.ToString();
            tReportData.strPickup_CC = lblPickup_CC.Content.ToString();
            tReportData.strPickup_Check = lblPickup_Check.Content.ToString();
            tReportData.strPickup_Total = lblPickup_Total.Content.ToString();
            tReportData.strPrepay_Cash = lblPrepay_Cash.Content.ToString();
            tReportData.strPrepay_CC = lblPrepay_CC.Content.ToString();
            tReportData.strPrepay_Check = lblPrepay_Check.Content.ToString();
            tReportData.strPrepay_Total = lblPrepay_Total.Content.ToString();
            tReportData.strAccount_Cash = lblAccount_Cash.Content.ToString();
            tReportData.strAccount_CC = lblAccount_CC.Content.ToString();
            tReportData.strAccount_Check = lblAccount_Check.Content.ToString();
            tReportData.strAccount_Total = lblAccount_Total.Content.ToString();
            tReportData.strOthers_Cash = lblOthers_Cash.Content.ToString();
            tReportData.strOthers_CC = lblOthers_CC.Content.ToString();
            tReportData.strOthers_Check = lblOthers_Check.Content.ToString();
            tReportData.strOthers_Total = lblOthers_Total.Content.ToString();
            tReportData.strTotal_Cash = lblTotal_Cash.Content.ToString();
            tReportData.strTotal_CC = lblTotal_CC.Content.ToString();
            tReportData.strTotal_Check = lblTotal_Check.Content.ToString();
            tReportData.strGrandTotal = lblGrandTotal.Content.ToString();
            // The period comes from dtFrom and dtTo, not from the pickers' text.
            tReportData.strPeriod = String.Format("{0:MM/dd/yy}", dtFrom) + " - " + String.Format("{0:MM/dd/yy}", dtTo);
            tReportData.strDCAmt_Drop = lblDCAmt_Drop.Content.ToString();
            tReportData.strLDAmt_Drop = lblLDAmt_Drop.Content.ToString();
            tReportData.strALAmt_Drop = lblALAmt_Drop.Content.ToString();
            tReportData.strPOAmt_Drop = lblPOAmt_Drop.Content.ToString();
            tReportData.strOTAmt_Drop = lblOTAmt_Drop.Content.ToString();
            tReportData.strDiscount_Drop = lblDiscount_Drop.Content.ToString();
            tReportData.strTax_Drop = lblTax_Drop.Content.ToString();
            tReportData.strTotalAmt_Drop = lblTotalAmt_Drop.Content.ToString();
            tReportData.strDCPcs_Drop = lblDCPcs_Drop.Content.ToString();
            tReportData.strLDPcs_Drop = lblLDPcs_Drop.Content.ToString();
            tReportData.strALPcs_Drop = lblALPcs_Drop.Content.ToString();
            tReportData.strPOPcs_Drop = lblPOPcs_Drop.Content.ToString();
            tReportData.strOTPcs_Drop = lblOTPcs_Drop.Content.ToString();
            tReportData.strTotalPcs_Drop = lblTotalPcs_Drop.Content.ToString();
            // Cleared so that the report always has exactly one row.
            incomeSummarys.Clear();
            incomeSummarys.Add(tReportData);
        }

        private void ReportIncomeSummary_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            // Renders the viewer's LocalReport again as EMF pages and sends them to the default
            // printer rather than to SettingInfo.InvoicePrinterName.
            ReportPrint reportPrint = new ReportPrint();
            reportPrint.Export(this.ReportIncomeSummary.LocalReport);
        }

        private void btnThermal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strPrint = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Income Summary\n";
                strPrint += RawPrinterHelper.escClear + RawPrinterHelper.escCenter + String.Format("{0:MM/dd/yy}", dtFrom) + " - " + String.Format("{0:MM/dd/yy}", dtTo) + "\n\n";
                // The payment table is 48 characters wide: 8 for the title and 10 for each of the
                // four amounts, matching the dash lines.
                strPrint += RawPrinterHelper.escClear + "             Cash      Card     Check     Total\n";
                strPrint += "------------------------------------------------\n";
                strPrint += thermalLine("Pickup", lblPickup_Cash, lblPickup_CC, lblPickup_Check, lblPickup_Total);
                strPrint += thermalLine("Prepay", lblPrepay_Cash, lblPrepay_CC, lblPrepay_Check, lblPrepay_Total);
                strPrint += thermalLine("Account", lblAccount_Cash, lblAccount_CC, lblAccount_Check, lblAccount_Total);
                strPrint += thermalLine("Others", lblOthers_Cash, lblOthers_CC, lblOthers_Check, lblOthers_Total);
                strPrint += "------------------------------------------------\n";
                strPrint += thermalLine("Total", lblTotal_Cash, lblTotal_CC, lblTotal_Check, lblTotal_Total);
                if (boZeropay)
                {
                    // Printed only with boZeropay, as the name padded to 8 followed by the amount
                    // right-aligned in 10.
                    strPrint += Options.ZeroPayName.PadRight(8) + Convert.ToString(lblZeropay_CC.Content).PadLeft(10) + "\n";
                }
                strPrint += "\n";
                strPrint += "Drop Off             Pcs      Amount\n";
                strPrint += "------------------------------------------------\n";
                // Drop-off lines use an 11-character title, pieces right-aligned in 10 and the
                // amount in 12; PadLeft never cuts, so a longer value widens its line.
                strPrint += "Dry Clean  " + Convert.ToString(lblDCPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblDCAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Laundry    " + Convert.ToString(lblLDPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblLDAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Alteration " + Convert.ToString(lblALPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblALAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Press Only " + Convert.ToString(lblPOPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblPOAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Others     " + Convert.ToString(lblOTPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblOTAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Discount   " + "".PadLeft(10) + Convert.ToString(lblDiscount_Drop.Content).PadLeft(12) + "\n";
                strPrint += "Tax        " + "".PadLeft(10) + Convert.ToString(lblTax_Drop.Content).PadLeft(12) + "\n";
                strPrint += "------------------------------------------------\n";
                strPrint += "Total      " + Convert.ToString(lblTotalPcs_Drop.Content).PadLeft(10) + Convert.ToString(lblTotalAmt_Drop.Content).PadLeft(12) + "\n";
                strPrint += "\n\n\n\n\n\n";
                strPrint += RawPrinterHelper.escCutPaperAfterFeed;

                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, strPrint);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the printer call, is logged and shown.
                GlobalModules.writeMessageToFile("IncomeSummary-btnThermal_Click() : " + ex.Message.ToString());
                MessageBox.Show("IncomeSummary-btnThermal_Click() : " + ex.Message.ToString());
            }
        }

        private string thermalLine(string title, Label cash, Label cc, Label check, Label total)
        {
            // e.g. "Pickup" with $10.00, $20.00, $0.00 and $30.00 gives "Pickup" padded to 8, then
            // each amount right-aligned in 10, for a 48-character line.
            return title.PadRight(8)
                + Convert.ToString(cash.Content).PadLeft(10)
                + Convert.ToString(cc.Content).PadLeft(10)
                + Convert.ToString(check.Content).PadLeft(10)
                + Convert.ToString(total.Content).PadLeft(10) + "\n";
        }
    }
}
