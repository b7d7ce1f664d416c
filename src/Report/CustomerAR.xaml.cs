/*
 * Lists customers whose Account value is above zero, with their balances, and prints the list as a
 * Letter-size PDF. When the control loads, getCustomerByNameDataFromDB reads the Customer table
 * and fills the reports collection. For each customer, getCustomerBalance builds a balance string
 * through up to three more queries: an invoice sum, an invoice history check and a payment total.
 * btnPrint_Click then walks that same collection and can keep only rows with a positive balance.
 * It draws the rows in Courier with page breaks and a grand total, saves the PDF in the working
 * directory and prints it. Every query uses the connection string built in the constructor, which
 * is set before Loaded fires.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Windows.Controls;
using System.Windows;
using MainModule.Common;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Collections.ObjectModel;
using MainModule.Royal;
using MainModule.Model;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for CustomerAR.xaml
    /// </summary>
    public partial class CustomerAR : UserControl
    {
        /// <summary>
        /// Builds the UI and then the connection string, so the string is ready before
        /// UserControl_Loaded runs any query.
        /// </summary>
        public CustomerAR()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Values above 900 select a ManagerR menu entry offset by 900; for example, 905 opens
        /// ManagerR with MenuSelection 5.
        /// </summary>
        public int FromScreen { get; set; }    
        private int Page_GroupButtonID = -1;
        private string connectionString = "";
        /// <summary>
        /// getCustomerByNameDataFromDB clears and refills this field, and btnPrint_Click reads the
        /// field directly, so a collection assigned through Reports is the one that gets printed.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        #region setDBConnetionInfoString
        private void setDBConnetionInfoString()
        {
            // The connection string is assembled from the shared DBConnectionInfo values when the
            // control is constructed, always against the TalneNo catalog. Data Source is
            // written as "address,port".
            this.connectionString = this.connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password 
                                                          + ";";
            this.connectionString = this.connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID
                                                          + ";";
            this.connectionString = this.connectionString + "Initial Catalog=TalneNo;";
            this.connectionString = this.connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress
                                                          + "," + MainModule.Common.DBConnectionInfo.portNo;
        }
        #endregion

        #region Return_To_pageSelectedIndex
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Values of 900 or less, including the default 0, go back to ReportMain(3).
            if (FromScreen > 900)
            {
                ManagerR JumpPage = new ManagerR();
                JumpPage.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, JumpPage);
            }
            else
            {
                MainModule.View.Report.ReportMain JumpPage = new MainModule.View.Report.ReportMain(3);
                GlobalModules.JumpToWindow(this, JumpPage);
            }          
        }
        #endregion

        #region  btnPrint_Click
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Running total of the Balance column for drawn rows only; rows left out by the
            // balance option are not added.
            decimal totalDue;
            totalDue = 0.00M;

            //Create a pdf document.
            PdfDocument doc = new PdfDocument();
            //Add a page.
            PdfMargins margin = new PdfMargins();
            PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
            // Zero centimetres converts to zero points, so the page has no top or left margin and
            // every position below is measured from the page corner.
            margin.Top = unitCvtr.ConvertUnits(0, Spire.Pdf.Graphics.PdfGraphicsUnit.Centimeter, Spire.Pdf.Graphics.PdfGraphicsUnit.Point);
            margin.Left = unitCvtr.ConvertUnits(0, Spire.Pdf.Graphics.PdfGraphicsUnit.Centimeter, Spire.Pdf.Graphics.PdfGraphicsUnit.Point);
            PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margin);
            // Vertical trace: the title is at 10, the business name and date at 35, a rule at 55,
            // the column headers at 65, a rule at 85 and the first data row at 100 after the
            // 15-point step.
            float y = 10;
            //write headers
            page.Canvas.DrawString("** A/R Customers **", font12B, PdfBrushes.Black, new PointF(230, y));


            y = y + 25;
            page.Canvas.DrawString(MainModule.Common.BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new PointF(30, y));

            // The invariant culture keeps the slashes in the date whatever the machine settings
            // are.
            page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, y));

            PdfPen PenP2 = new PdfPen(PdfBrushes.Black, 0.75f);
            y = y + 20;
            page.Canvas.DrawLine(PenP2, 30, y, 585, y);

            y = y + 10;
            page.Canvas.DrawString("Customer Name" , font12B, PdfBrushes.Black, new PointF(40, y));
            page.Canvas.DrawString("Phone No."     , font12B, PdfBrushes.Black, new PointF(200, y));
            page.Canvas.DrawString("Balance"       , font12B, PdfBrushes.Black, new PointF(300, y));
            page.Canvas.DrawString("Comment"       , font12B, PdfBrushes.Black, new PointF(450, y));

            y = y + 20;
            page.Canvas.DrawLine(PenP2, 30, y, 585, y);

            // lineCount starts at 1 and grows once per drawn row and once per page break, so a
            // break happens at 43, 86, 129 and so on. With every row drawn, the first page holds
            // 42 rows ending at y 715, and each later page also holds 42.
            int lineCount = 1;
           
            foreach (MainModule.Model.ReportTemplate sel in reports)
            {
                // This check runs before the filter is applied, so a skipped row that falls on a
                // break still starts a new page. Later pages use the same column header set
                // as the first page, while row positions stay the same.
                if ((lineCount % 43) == 0)
                {
                    // The new page starts its headers at y 65, like the first page's column
                    // headers, so the row for this pass lands at y 100.
                    page = doc.Pages.Add(PdfPageSize.Letter, margin);
                    y = 65f;
                    // write header part again
                    page.Canvas.DrawString("Customer Name", font12B, PdfBrushes.Black, new PointF(40, y));
                    page.Canvas.DrawString("Phone No.", font12B, PdfBrushes.Black, new PointF(200, y));
                    page.Canvas.DrawString("Balance", font12B, PdfBrushes.Black, new PointF(300, y));
                    page.Canvas.DrawString("Comment", font12B, PdfBrushes.Black, new PointF(450, y));
                    y = y + 20;
                    page.Canvas.DrawLine(PenP2, 30, y, 585, y);

                    // Counting the break itself moves lineCount past 43, so the next row does not
                    // start yet another page.
                    lineCount = lineCount + 1;

                    // With the balance option checked, only rows whose Balance is above zero are
                    // drawn and totalled; zero and negative balances are skipped.
                    if (rbBalanced.IsChecked == true)
                    {
                        // Column05 was written in the invariant "0.00" format, so this invariant
                        // parse reads it back; text not in numeric form makes Convert.ToDecimal
                        // throw FormatException.
                        if (Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture) > 0.00M)
                        {
                            y = y + 15;
                            // Names longer than 25 characters are cut and drawn in the smaller
                            // 10pt font, keeping 22 characters on a page-break row. A name of
                            // exactly 25 characters stays whole at 11pt.
                            if (sel.Column01.Length > 25)
                            {
                                page.Canvas.DrawString(sel.Column01.Substring(0, 22), font10B, PdfBrushes.Black, new PointF(40, y));
                            }
                            else
                            {
                                page.Canvas.DrawString(sel.Column01, font11B, PdfBrushes.Black, new PointF(40, y));
                            }
                            page.Canvas.DrawString(sel.Column02, font11B, PdfBrushes.Black, new PointF(200, y));
                            // PadLeft(8) right-aligns the amount in monospaced Courier, so "12.50"
                            // becomes "   12.50" and decimal points line up.
                            page.Canvas.DrawString(sel.Column05.PadLeft(8), font11B, PdfBrushes.Black, new PointF(290, y));
                            page.Canvas.DrawString(sel.Column06, font11B, PdfBrushes.Black, new PointF(360, y));
                            // Dashed separator drawn 8 points below the row's y position.
                            page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new PointF(30, y + 8));
                            lineCount = lineCount + 1;
                            totalDue = totalDue + Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture);
                        }                       
                    }
                    else
                    {
                        // Without the balance option every row is drawn and added to the total,
                        // including zero and negative balances.
                        y = y + 15;
                        if (sel.Column01.Length > 25)
                        {
                            page.Canvas.DrawString(sel.Column01.Substring(0, 22), font10B, PdfBrushes.Black, new PointF(40, y));
                        }
                        else
                        {
                            page.Canvas.DrawString(sel.Column01, font11B, PdfBrushes.Black, new PointF(40, y));
                        }
                        page.Canvas.DrawString(sel.Column02, font11B, PdfBrushes.Black, new PointF(200, y));
                        page.Canvas.DrawString(sel.Column05.PadLeft(8), font11B, PdfBrushes.Black, new PointF(290, y));
                        page.Canvas.DrawString(sel.Column06, font11B, PdfBrushes.Black, new PointF(360, y));
                        page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new PointF(30, y + 8));
                        lineCount = lineCount + 1;
                        totalDue = totalDue + Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture);
                    } 
                }
                else
                {
                    // Same filter and layout as the page-break branch, without adding a page.
                    if (rbBalanced.IsChecked == true)
                    {
                        if (Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture) > 0.00M)
                        {
                            y = y + 15;
                            if (sel.Column01.Length > 25)
                            {
                                // On rows that do not start a page, long names keep 24 characters
                                // at 10pt.
                                page.Canvas.DrawString(sel.Column01.Substring(0, 24), font10B, PdfBrushes.Black, new PointF(40, y));
                            }
                            else
                            {
                                page.Canvas.DrawString(sel.Column01, font11B, PdfBrushes.Black, new PointF(40, y));
                            }
                            page.Canvas.DrawString(sel.Column02, font11B, PdfBrushes.Black, new PointF(200, y));
                            page.Canvas.DrawString(sel.Column05.PadLeft(8), font11B, PdfBrushes.Black, new PointF(290, y));
                            page.Canvas.DrawString(sel.Column06, font11B, PdfBrushes.Black, new PointF(360, y));
                            page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new PointF(30, y + 8));
                            lineCount = lineCount + 1;
                            totalDue = totalDue + Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        y = y + 15;
                        if (sel.Column01.Length > 25)
                        {
                            page.Canvas.DrawString(sel.Column01.Substring(0, 24), font10B, PdfBrushes.Black, new PointF(40, y));
                        }
                        else
                        {
                            page.Canvas.DrawString(sel.Column01, font11B, PdfBrushes.Black, new PointF(40, y));
                        }
                        page.Canvas.DrawString(sel.Column02, font11B, PdfBrushes.Black, new PointF(200, y));
                        page.Canvas.DrawString(sel.Column05.PadLeft(8), font11B, PdfBrushes.Black, new PointF(290, y));
                        page.Canvas.DrawString(sel.Column06, font11B, PdfBrushes.Black, new PointF(360, y));
                        page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new PointF(30, y + 8));
                        lineCount = lineCount + 1;
                        totalDue = totalDue + Convert.ToDecimal(sel.Column05, CultureInfo.InvariantCulture);
                    }                    
                }

            }

            // The total goes 20 points below the last drawn row, on the last page; with no rows
            // drawn it sits at y 105 on the first page and shows zero.
            y = y + 20;
            page.Canvas.DrawString(" Total : ", font12B, PdfBrushes.Black, new PointF(180, y));
            // "{0:C}" uses the current culture's currency format, unlike the invariant parsing
            // above; PadLeft(9) only pads strings shorter than nine characters.
            page.Canvas.DrawString(string.Format("{0:C}", totalDue).PadLeft(9), font12B, PdfBrushes.Black, new PointF(270, y));

            // The PDF goes to the process working directory under a fixed name, so each print
            // replaces the previous file.
            string reportFileName = System.Environment.CurrentDirectory + "\\arCustomer.pdf";
          
            doc.SaveToFile(reportFileName);
            // Printing follows the save, so an exception from SaveToFile ends the handler before
            // anything is printed.
            doc.PrintDocument.Print(); 
        }
        #endregion

        #region UserControl_Loaded
        /// <summary>
        /// Reloads on every Loaded event; because the collection is cleared before refilling, a
        /// repeated load replaces rows instead of duplicating them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getCustomerByNameDataFromDB();
        }
        #endregion

        #region getCustomerByNameDataFromDB
        private void getCustomerByNameDataFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(this.connectionString);
                // Only customers with Account above zero are read, sorted by last name, which sets
                // the print order.
                SqlDataAdapter sda = new SqlDataAdapter("Select * From Customer where account > 0 order by lastname ", conn);
                sda.SelectCommand.CommandType = System.Data.CommandType.Text;
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds);

                // Clearing comes after Fill succeeds, so if the query throws, the previous rows
                // remain.
                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        // Rows without a last name are left out entirely, and their balances are
                        // never looked up.
                        if (dr["LastName"] != System.DBNull.Value)
                        {
                            MainModule.Model.ReportTemplate report = new MainModule.Model.ReportTemplate();

                            // The name starts with a space, then last name, comma, space and first
                            // name; that leading space counts toward the 25-character limit used
                            // when printing.
                            report.Column01 = " " + Convert.ToString(dr["LastName"])
                                              + ", " + Convert.ToString(dr["FirstName"]);
                            // Phone parts are joined with hyphens; Convert.ToString turns DBNull
                            // into an empty string, so all-null parts give "--".
                            report.Column02 = Convert.ToString(dr["PhoneArea"]) + "-" + Convert.ToString(dr["PhoneMid"]) + "-" + Convert.ToString(dr["PhoneLast"]);
                            report.Column03 = dr["CreatedDate"] == System.DBNull.Value ? "" : Convert.ToDateTime(dr["CreatedDate"]).ToString("MM/dd/yyyy");
                            // Account 1 is labelled Personal and 2 Group; any other positive value
                            // leaves Column04 unset.
                            if (Convert.ToInt16(dr["Account"]) == 1)
                            {
                                report.Column04 = "Personal";
                            }
                            else if (Convert.ToInt16(dr["Account"]) == 2)
                            {
                                report.Column04 = "Group";
                            }
                            // One to three extra queries run for each customer, each with its own
                            // connection object.
                            report.Column05 = getCustomerBalance(Convert.ToInt32(dr["ID"]));
                            report.Column06 = Convert.ToString(dr["StrCom3"]);

                            reports.Add(report);
                        }
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged to file and shown; the collection keeps whatever rows were
                // added before the failure.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        private string getCustomerBalance(int parCustomerID)
        {
            string return_Balance = "0.00";
            decimal balance;
            balance = 0.00M;

            try
            {
                // The cutoff is the first day of the current month, so only invoices created
                // before this month count toward the balance.
                DateTime today = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                // get account balance
                SqlConnection conn = new SqlConnection(this.connectionString);
                SqlDataAdapter sda = new SqlDataAdapter("Select SUM(Balance) as AmountDue From AccountInvoice " +
                                                        "where Active = 'True' and CustomerID = @CustomerID  and CreateDate < @CreateDate", conn);
                sda.SelectCommand.CommandType = System.Data.CommandType.Text;
                sda.SelectCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                sda.SelectCommand.Parameters.AddWithValue("@CreateDate", today);
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A null sum means no active invoice before the cutoff matched.
                    if (ds.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    {
                        balance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
                    }
                    else
                    {
                        // With no active invoices at all, the balance is the payment total
                        // negated: payments of 40.00 give -40.00. A customer whose invoices all
                        // fall in the current month gets 0.00.
                        if (checkNoAccountHistory(parCustomerID))
                        {
                            balance = getCustomerPaymentTotal(parCustomerID) * -1;
                        }
                        else
                        {
                            balance = 0.00M;
                        }
                    }
                }
                else
                {
                    // This branch uses the payment total without negation.
                    balance = getCustomerPaymentTotal(parCustomerID);
                }

                conn.Close();
                // The balance is formatted with the invariant culture, and btnPrint_Click reads it
                // back with the invariant culture too. For example, 1234.5 is stored as "1234.50".
                return_Balance = balance.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // On failure the initial "0.00" is returned, so the customer still prints with a
                // zero balance.
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
            }

            return return_Balance;
        }

        /// <summary>
        /// Returns true only when the query finds no active AccountInvoice row for the customer;
        /// unlike getCustomerBalance, no date cutoff applies.
        /// </summary>
        private bool checkNoAccountHistory(int parCustomerID)
        {
            bool noHistory = false;

            try
            {
                SqlConnection conn = new SqlConnection(this.connectionString);
                SqlDataAdapter sda = new SqlDataAdapter("Select * From AccountInvoice " +
                                                        "where Active = 'True' and CustomerID = @CustomerID", conn);
                sda.SelectCommand.CommandType = System.Data.CommandType.Text;
                sda.SelectCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    noHistory = false;
                }
                else
                {
                    noHistory = true;
                }
            }
            catch (Exception ex)
            {
                // On failure false is returned, which makes getCustomerBalance report 0.00 instead
                // of a negative balance.
                GlobalModules.writeMessageToFile(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - checkNoAccountHistory : " + ex.Message.ToString());
            }

            return noHistory;
        }

        /// <summary>
        /// Sums Amount over Income rows with PayType above zero and Kinds 3 whose ExtraInfo equals
        /// the customer ID.
        /// </summary>
        private decimal getCustomerPaymentTotal(int parCustomerID)
        {
            decimal totalAmount;
            totalAmount = 0.00M;
            try
            {
                SqlConnection conn = new SqlConnection(this.connectionString);
                SqlDataAdapter sda = new SqlDataAdapter("Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo", conn);
                sda.SelectCommand.CommandType = System.Data.CommandType.Text;
                // ExtraInfo is compared as text, so the ID is passed as its decimal string, for
                // example 17 as "17".
                sda.SelectCommand.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["totalAmount"] != DBNull.Value)
                    {
                        totalAmount = Convert.ToDecimal(ds.Tables[0].Rows[0]["totalAmount"]);
                    }
                    else
                    {
                        totalAmount = 0.00M;
                    }
                }
                else
                {
                    totalAmount = 0.00M;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other lookups, this one shows the full exception text without writing
                // to the log file, then returns 0.00.
                MessageBox.Show("Account - getCustomerPaymentTotal() " + ex.ToString());
            }

            return totalAmount;
        }
        #endregion

        /// <summary>
        /// Courier is monospaced, which the PadLeft alignment in btnPrint_Click relies on.
        /// </summary>
        Spire.Pdf.Graphics.PdfFont font8B = new PdfFont(PdfFontFamily.Courier, 8f, PdfFontStyle.Bold);
        Spire.Pdf.Graphics.PdfFont font10 = new PdfFont(PdfFontFamily.Courier, 10f);
        Spire.Pdf.Graphics.PdfFont font10B = new PdfFont(PdfFontFamily.Courier, 10f, PdfFontStyle.Bold);
        Spire.Pdf.Graphics.PdfFont font11 = new PdfFont(PdfFontFamily.Courier, 11f);
        Spire.Pdf.Graphics.PdfFont font11B = new PdfFont(PdfFontFamily.Courier, 11f, PdfFontStyle.Bold);
        Spire.Pdf.Graphics.PdfFont font12 = new PdfFont(PdfFontFamily.Courier, 12f);
        Spire.Pdf.Graphics.PdfFont font12B = new PdfFont(PdfFontFamily.Courier, 12f, PdfFontStyle.Bold);
        Spire.Pdf.Graphics.PdfFont font14B = new PdfFont(PdfFontFamily.Courier, 14f, PdfFontStyle.Bold);
        Spire.Pdf.Graphics.PdfFont font18 = new PdfFont(PdfFontFamily.Courier, 18f);
    }
}
