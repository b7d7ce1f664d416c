/*
 * Part of the AccountBatchCredit screen: it reads account figures from the database, scrolls the
 * customer grid, returns to the Account screen and draws a one-customer PDF account billing
 * invoice with Spire.Pdf. The queries are parameterized SQL against the Income and AccountInvoice
 * tables, and the dpFrom and dpTo date pickers bound the billing period.
 * getGroupAccountLastPayment writes the shared Page_LastPaidDate and Page_LastPayment fields,
 * getCustomerPaymentTotal resets them, and the PDF method only reads them, so whichever of these
 * runs last before the PDF method decides what it prints. The PDF method also reads customer,
 * address, balance and font fields that it never sets itself.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using System.Data;
using System.Data.SqlClient;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Drawing;
using static MainModule.Setup.Account;

namespace MainModule.Setup
{
    public partial class AccountBatchCredit : UserControl
    {
        // Customer Payment
        private decimal getCustomerPaymentTotal(int parCustomerID)
        {
            // Stays 0 when the query throws: the catch only shows the error, and the method still
            // returns this value.
            decimal returnValue = 0;
            try 
              {
                // Clears the shared last-payment fields and never sets them again here, so the PDF
                // shows an empty date and 0.00 unless getGroupAccountLastPayment runs after this
                // method.
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";


                SqlConnection dbConn = new SqlConnection(connectionString);

                // Sums the Amount of Income rows with PayType above 0 and Kinds 3 whose ExtraInfo
                // text equals the customer ID, which is why the ID is sent as a string, for
                // example 42 becomes "42".
                SqlDataAdapter da = new SqlDataAdapter
                    ("Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo", dbConn);
                    da.SelectCommand.CommandType = CommandType.Text;
                    da.SelectCommand.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again when done, so no
                // explicit Open is needed.
                da.Fill(ds);

                // A SUM without GROUP BY returns one row even when nothing matches, with a NULL
                // total, so the DBNull test is what turns "no payments" into 0.
                if (ds.Tables[0].Rows.Count > 0)
                    {
                        if (ds.Tables[0].Rows[0]["totalAmount"] != System.DBNull.Value)
                            returnValue = Convert.ToDecimal(ds.Tables[0].Rows[0]["totalAmount"]);
                        else
                            returnValue = 0;
                    }
                else
                {
                    returnValue = 0;
                }
              }
              catch(Exception ex)
              {
                MessageBox.Show("Account - getCustomerPaymentTotal() " + ex.ToString());
              }
            return returnValue;

        }
        // Group Account Balance
        private string getGroupAccountBalance(int parCustomerID)
        {
            // Returns text formatted to two decimals, not a number; "0.00" is the result when
            // nothing matches.
            string returnValue = "0.00";

            SqlConnection dbConn = new SqlConnection(connectionString);

            string strSQL = "";

            // The global option picks the date column that the period filters on: 0 filters on
            // CreateDate, any other value on DropDate.
            if (MainModule.Common.Options.DateForChargeAccount == 0)
            {
                strSQL = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and GroupID = @GroupID"
                                 + "  and CreateDate Between @FromDate AND @ToDate";
            }
            else
            {
                strSQL = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and GroupID = @GroupID"
                                 + "  and DropDate Between @FromDate AND @ToDate";
            }

            // Not wrapped in try, so a database error or a missing date selection propagates to
            // the caller.
            SqlDataAdapter da = new SqlDataAdapter(strSQL, dbConn);
            da.SelectCommand.CommandType = CommandType.Text;
            // GroupID is bound as an int, unlike the string-typed ExtraInfo lookups in the Income
            // queries.
            da.SelectCommand.Parameters.AddWithValue("@GroupID", parCustomerID);
            // SelectedDate.Value throws when the picker has no date. The date is sent as text in
            // the current culture's format and converted by the server.
            da.SelectCommand.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value.ToString());
            // Adds one day to the To date so that invoices stamped later on the last selected day
            // still fall inside BETWEEN; a To date at midnight becomes midnight of the next day.
            da.SelectCommand.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1).ToString());
            DataSet ds = new DataSet();
            da.Fill(ds);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // A NULL sum from an empty period stays "0.00"; otherwise the value is formatted
                // invariantly, for example 1234.5 becomes "1234.50".
                if (ds.Tables[0].Rows[0]["AmountDue"] != System.DBNull.Value)
                    returnValue = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]).ToString("0.00", CultureInfo.InvariantCulture);
                else
                    returnValue = "0.00";
            }
            else
            {
                returnValue = "0.00";
            }

            dbConn.Close();

            return returnValue;

        }
        // Group Account Last Payment Amount
        private void getGroupAccountLastPayment(int parCustomerID)
        {
            // Reset first, so a customer with no matching payment leaves an empty date and 0.00
            // for the PDF.
            Page_LastPaidDate = "";
            Page_LastPayment = "0.00";

            SqlConnection dbConn = new SqlConnection(connectionString);

            // Kinds 4 payments for the ID, newest PaidDate first, so row 0 is the most recent
            // payment and the other rows are ignored.
            SqlDataAdapter da = new SqlDataAdapter
                ("Select * From Income where PayType > 0 and Kinds = 4 and ExtraInfo = @ExtraInfo" +
                    " order by PaidDate Desc", dbConn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());
            DataSet ds = new DataSet();
            da.Fill(ds);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // Formatted as two-digit month, two-digit day and four-digit year, independent of
                // the machine's culture.
                Page_LastPaidDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                Page_LastPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
            {
                Page_LastPayment = "0.00";
            }
        }

        #region [ User Event ]
        /// <summary>
        /// Finds the grid's inner ScrollViewer on first use, caches it in _scrollViewer, and
        /// scrolls one viewport up.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = MainModule.Common.GlobalModules.GetVisualChild<ScrollViewer>(grdAccountCustomer);
                }

                // While the grid has no ScrollViewer, the click does nothing and the field stays
                // null, so the lookup is retried on the next click.
                if (_scrollViewer == null) return;
                _scrollViewer.PageUp();
            }
            catch (Exception ex)
            {
                // Errors are written to the log file and also shown to the user.
                GlobalModules.writeMessageToFile(" DropMain - btnUp_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnUp_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same lazy lookup and cache as btnUp_Click, but scrolls one viewport down.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = MainModule.Common.GlobalModules.GetVisualChild<ScrollViewer>(grdAccountCustomer);
                }

                if (_scrollViewer == null) return;
                _scrollViewer.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnDown_Click : " + ex.Message.ToString());
                MessageBox.Show(" DropMain - btnDown_Click : " + ex.Message.ToString());
            }
        }

        private void grdInventory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion

        private void txtSearchBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Navigates back by handing a new Account control to JumpToWindow in place of this one.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            Account ac = new Account();
            GlobalModules.JumpToWindow(this, ac);
        }

        /// <summary>
        /// Coordinates are in points on a Letter page that is 612 points wide and 792 points tall.
        /// Rows are placed with a running y cursor, page breaks are computed from fixed row counts,
        /// and the finished document goes to one fixed file.
        /// </summary>
        private void createStatementForOnePerson_OLD()
        {

          try{
            PdfDocument doc = new PdfDocument();
            PdfMargins margin = new PdfMargins();
            PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
            // Zero margins make every drawing coordinate measured from the page edge; converting 0
            // inches gives 0 points.
            margin.Top = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            margin.Left = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            // Add page
            PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margin);



            // One thin black pen is shared by every rule and box line in the document.
            PdfPen pen1 = new PdfPen(PdfBrushes.Black, 0.75f);

            string PDF_Filename;

            page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, 5));

            page.Canvas.DrawString(MainModule.Common.BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new PointF(5, 20 + 0));
            page.Canvas.DrawString(MainModule.Common.BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(5, 20 + 14));
            page.Canvas.DrawString(MainModule.Common.BusinessInfo.City + ", " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(5, 20 + 22));

            // TrimStart drops leading spaces from the stored name before drawing.
            page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(60, 80 + 0));
            page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(60, 80 + 14));
            page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(60, 80 + 24));

            // Labels sit at x 290 in 20-point steps, and their values are drawn later at x 445 to
            // 490 on the same rows.
            page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(290, 80 - 39));
            page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(290, 80 - 19));
            page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(290, 80 + 1));
            page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(290, 80 + 21));
            page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(290, 80 + 41));

            // Six horizontal rules from y 37 to y 137, 20 points apart, bound the five label rows.
            page.Canvas.DrawLine(pen1, 280, 80 - 43, 570, 80 - 43);
            page.Canvas.DrawLine(pen1, 280, 80 - 23, 570, 80 - 23);
            page.Canvas.DrawLine(pen1, 280, 80 - 3, 570, 80 - 3);
            page.Canvas.DrawLine(pen1, 280, 80 + 17, 570, 80 + 17);
            page.Canvas.DrawLine(pen1, 280, 80 + 37, 570, 80 + 37);
            page.Canvas.DrawLine(pen1, 280, 80 + 57, 570, 80 + 57);

            // Three vertical rules at x 280, 440 and 570 split the box into a label column and a
            // value column.
            page.Canvas.DrawLine(pen1, 280, 80 - 42, 280, 80 + 57);
            page.Canvas.DrawLine(pen1, 440, 80 - 42, 440, 80 + 57);
            page.Canvas.DrawLine(pen1, 570, 80 - 42, 570, 80 + 57);

            //****** Customer's History Invoice Information Printing in PDF FILE

            invoiceHistorys.Clear();
            // The list is cleared first, so after the fill it holds only the current customerID's
            // history.
            fillInvoiceHistorys(customerID);

            // The due date is always 15 days after today, whatever billing period is selected.
            DateTime Page_DueDate = DateTime.Now.Date.AddDays(15);
            page.Canvas.DrawString(System.DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(470, 42));
            // The period uses the current culture's short date format, unlike the invariant
            // MM/dd/yyyy dates beside it.
            page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString(), font10, PdfBrushes.Black, new PointF(445, 62));
            // These shared fields are read as they are; this method does not query the last
            // payment itself.
            page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(470, 82));
            page.Canvas.DrawString("$" + Page_LastPayment, font12B, PdfBrushes.Black, new PointF(490, 102));
            page.Canvas.DrawString(Page_DueDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(470, 122));


            // Table header at y 220 with its rule at y 240; rows start 15 points below the rule.
            page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 220));
            page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 220));
            page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 220));
            page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 220));
            page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 220));

            page.Canvas.DrawLine(pen1, 35, 240, 570, 240);

            // Running y cursor; every invoice row adds 15 points.
            float Page_Y_Position = 240;

            if (invoiceHistorys.Count > 0)
            {
                // Up to 32 invoices fit under the header, and the totals follow them or start a
                // new page when they would pass the page bottom.
                if(invoiceHistorys.Count < 33)
                    {
                    // With 32 rows the last row lands at 240 + 32 × 15 = 720.
                    for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory data = invoiceHistorys[i];
                            Page_Y_Position = Page_Y_Position + 15;
                            page.Canvas.DrawString(data.invoiceNo, font12, PdfBrushes.Black, new PointF(70, Page_Y_Position));
                            page.Canvas.DrawString(data.PickupDate, font12, PdfBrushes.Black, new PointF(180, Page_Y_Position));
                            page.Canvas.DrawString(data.Pieces, font12, PdfBrushes.Black, new PointF(320, Page_Y_Position));
                            page.Canvas.DrawString(data.Total, font12, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                            page.Canvas.DrawString(data.Balance, font12, PdfBrushes.Black, new PointF(480, Page_Y_Position));
                         }
                    // The totals block and its last line must end above the 792-point page
                    // height, or the block starts on a new page.
                    if (Page_Y_Position + 115 > 792)
                    {
                        // The break starts at 30 rows: 240 + 30 × 15 + 115 = 805 > 792, while 29
                        // rows give 790 and stay on the page. On a new page the cursor restarts at
                        // y 50.
                        page = doc.Pages.Add(PdfPageSize.Letter, margin);
                        Page_Y_Position = 50;
                    }
                    // The totals block adds 20 + 15 + 15 + 30 + 20 = 100 points below the last
                    // row; the 115 in the check leaves room for the Total Due text itself.
                    Page_Y_Position = Page_Y_Position + 20;
                    page.Canvas.DrawLine(pen1, 35, Page_Y_Position, 570, Page_Y_Position);
                    Page_Y_Position = Page_Y_Position + 15;
                    // Labels are padded to 30 characters and amounts to 8 with leading spaces,
                    // pushing shorter text to the right.
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));
                            
                    Page_Y_Position = Page_Y_Position + 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

                    Page_Y_Position = Page_Y_Position + 30;
                    page.Canvas.DrawLine(pen1, 300, Page_Y_Position, 570, Page_Y_Position);

                    Page_Y_Position = Page_Y_Position + 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    // Total due is past due plus period balance, for example 120.00 + 35.50 prints
                    // "155.50".
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

                }
                else
                {
                    // index walks invoiceHistorys across every page so each row is drawn once, in
                    // list order.
                    int index = 0;
                    // Pages are counted for the rows after the first 32, at 45 per page. With 100
                    // invoices, 68 / 45 = 1 and 68 % 45 = 23, so TotalPages becomes 2; with 118
                    // the remainder is 41, over 40, so TotalPages becomes 3.
                    int TotalPages = (invoiceHistorys.Count-32) / 45;
                    int lastPage = (invoiceHistorys.Count-32) % 45;

                    if(lastPage > 40) TotalPages = TotalPages + 2;
                    else TotalPages = TotalPages + 1;

                    // Draws indexes 0 to 32, which is 33 rows, so the last row lands at 240 + 33 ×
                    // 15 = 735.
                    while(index < 33)
                        {
                            InvoiceHistory data = invoiceHistorys[index];
                            Page_Y_Position = Page_Y_Position + 15;
                            page.Canvas.DrawString(data.invoiceNo, font12, PdfBrushes.Black, new PointF(70, Page_Y_Position));
                            page.Canvas.DrawString(data.PickupDate, font12, PdfBrushes.Black, new PointF(180, Page_Y_Position));
                            page.Canvas.DrawString(data.Pieces, font12, PdfBrushes.Black, new PointF(320, Page_Y_Position));
                            page.Canvas.DrawString(data.Total, font12, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                            page.Canvas.DrawString(data.Balance, font12, PdfBrushes.Black, new PointF(480, Page_Y_Position));
                            index++;
                        }
                
                    // The loop starts at 1 because the first page is already drawn. Each pass adds
                    // a page holding up to 45 rows taken from index onward. With 100 invoices
                    // one such page holds rows 33 to 77.
                    for(int i = 1; i < TotalPages; i++)
                        {
                            // Each continuation page repeats the column header at y 50 with its
                            // rule at y 70.
                            PdfPageBase page1 = doc.Pages.Add(PdfPageSize.Letter, margin);
                            Page_Y_Position = 50;
                            page1.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, Page_Y_Position));
                            page1.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, Page_Y_Position));
                            page1.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, Page_Y_Position));
                            page1.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                            page1.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, Page_Y_Position));

                            Page_Y_Position = Page_Y_Position + 20;
                            page1.Canvas.DrawLine(pen1, 35, Page_Y_Position, 570, Page_Y_Position);

                            // Stops at 45 rows or at the end of the list, whichever comes first;
                            // 45 rows end at y 70 + 675 = 745.
                            for(int j = 0; j < 45 && index < invoiceHistorys.Count; j++)
                                {
                                    InvoiceHistory data = invoiceHistorys[index];
                                    Page_Y_Position = Page_Y_Position + 15;
                                    page1.Canvas.DrawString(data.invoiceNo, font12, PdfBrushes.Black, new PointF(70, Page_Y_Position));
                                    page1.Canvas.DrawString(data.PickupDate, font12, PdfBrushes.Black, new PointF(180, Page_Y_Position));
                                    page1.Canvas.DrawString(data.Pieces, font12, PdfBrushes.Black, new PointF(320, Page_Y_Position));
                                    page1.Canvas.DrawString(data.Total, font12, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                                    page1.Canvas.DrawString(data.Balance, font12, PdfBrushes.Black, new PointF(480, Page_Y_Position));
                                    index++;
                                }
                        }
                    // The totals block is drawn only here, on the closing page, together with any
                    // rows still left after the full pages.
                    if(index <= invoiceHistorys.Count)
                    {

                        // The closing page gets a fresh page, repeating the header at y 50 and the
                        // rule at y 70.
                        PdfPageBase page2 = doc.Pages.Add(PdfPageSize.Letter, margin);
                        Page_Y_Position = 50;
                        page2.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, Page_Y_Position));
                        page2.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, Page_Y_Position));
                        page2.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, Page_Y_Position));
                        page2.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                        page2.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, Page_Y_Position));

                        Page_Y_Position = Page_Y_Position + 20;
                        page2.Canvas.DrawLine(pen1, 35, Page_Y_Position, 570, Page_Y_Position);

                        // The row count is capped at lastPage - 1 and by the rows left. With 100
                        // invoices that is 22 rows, indexes 78 to 99, which reaches the end of the
                        // list.
                        for(int j = 0; j < lastPage-1 && index < invoiceHistorys.Count; j++)
                        {
                            InvoiceHistory data = invoiceHistorys[index];
                            Page_Y_Position = Page_Y_Position + 15;
                            page2.Canvas.DrawString(data.invoiceNo, font12, PdfBrushes.Black, new PointF(70, Page_Y_Position));
                            page2.Canvas.DrawString(data.PickupDate, font12, PdfBrushes.Black, new PointF(180, Page_Y_Position));
                            page2.Canvas.DrawString(data.Pieces, font12, PdfBrushes.Black, new PointF(320, Page_Y_Position));
                            page2.Canvas.DrawString(data.Total, font12, PdfBrushes.Black, new PointF(390, Page_Y_Position));
                            page2.Canvas.DrawString(data.Balance, font12, PdfBrushes.Black, new PointF(480, Page_Y_Position));
                            index++;
                        }
                        

                        // Same totals layout and offsets as the single-page path, measured from
                        // the last row on this page.
                        Page_Y_Position = Page_Y_Position + 20;
                        page2.Canvas.DrawLine(pen1, 35, Page_Y_Position, 570, Page_Y_Position);

                        Page_Y_Position = Page_Y_Position + 15;
                        page2.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                        page2.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

                        Page_Y_Position = Page_Y_Position + 15;
                        page2.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                        page2.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

                        Page_Y_Position = Page_Y_Position + 30;
                        page2.Canvas.DrawLine(pen1, 300, Page_Y_Position, 570, Page_Y_Position);

                        Page_Y_Position = Page_Y_Position + 20;
                        page2.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                        page2.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));
                    }

                }
            }
            else
            {

                    // With no invoices the totals follow the header rule directly, starting at y
                    // 260.
                    Page_Y_Position = Page_Y_Position + 20;
                    page.Canvas.DrawLine(pen1, 35, Page_Y_Position, 570, Page_Y_Position);
                    Page_Y_Position = Page_Y_Position + 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));
                            
                    Page_Y_Position = Page_Y_Position + 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

                    Page_Y_Position = Page_Y_Position + 30;
                    page.Canvas.DrawLine(pen1, 300, Page_Y_Position, 570, Page_Y_Position);

                    Page_Y_Position = Page_Y_Position + 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, Page_Y_Position));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, Page_Y_Position));

            }

            // A relative path, resolved against the process's current directory two folders up, so
            // every run writes to the same file name.
            PDF_Filename = @"..\..\statement.pdf";
            doc.SaveToFile(PDF_Filename);
          }
          catch(Exception ex)
          {
            // Any failure while drawing or saving is shown in a message box, and no file is
            // written past the failing step.
            MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
          }



        }
    }
}
