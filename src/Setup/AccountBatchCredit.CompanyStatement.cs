/*
 * Builds a letter-size PDF account statement for one customer group with Spire.Pdf, records the
 * customer picked in the grid, and loads that customer's invoices and past-due total from SQL
 * Server. The statement method only reads shared fields: the addressee fields, the last-payment
 * text, decBalance, decPastDue and the dpFrom/dpTo dates. The grid handler writes customerName,
 * the address lines and customerID, and fillInvoiceHistorys writes decTotalAmt, decBalance and
 * decPastDue, so those fields must be set before a statement is drawn. The statement method fills
 * accountGroupMembers itself, through fillAccountGroupMembers, before drawing the invoice rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Speech.Synthesis;
using MainModule.Common;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Drawing;
using System.Globalization;
using static MainModule.Setup.Account;

namespace MainModule.Setup
{
    public partial class AccountBatchCredit : UserControl
    {
        #region << Detail View >>

        /// <summary>
        /// Draws the statement on one or more Letter pages and then saves, prints or previews it
        /// according to parKinds. The page count grows only when rows or the closing totals pass
        /// fixed y limits. The Amount Due cell on page one stays empty until the totals are drawn,
        /// and it is then written back onto the first page.
        /// </summary>
        private void createStatementForOneCompany(int parCustomerID, int parKinds)
        {
            try
            {
                PdfDocument doc = new PdfDocument();
                PdfMargins margins = new PdfMargins();
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();

                // Only the top and left margins are set, both to zero, converted from centimetres
                // to points, so the fixed x and y coordinates below are measured from the page's
                // top-left corner.
                margins.Top = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margins.Left = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);

                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margins);
                // y is the running vertical position in points from the top; each block is drawn
                // at y and then y is advanced by the height that block needs.
                float y = 5;

                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, y));

                y = y + 30;
                page.Canvas.DrawString(BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new PointF(30, y));
                y = y + 14;
                page.Canvas.DrawString(BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(30, y));
                y = y + 8;
                page.Canvas.DrawString(BusinessInfo.City + ", " + BusinessInfo.State + " " + BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(30, y));

                // The addressee block starts 100 points below the city line: 5 + 30 + 14 + 8 = 57,
                // so the group name lands at 157. With a customer name, the address lines follow
                // at 185 and 195; without one, they follow at 171 and 181.
                y = y + 100;
                page.Canvas.DrawString(groupName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, y));
                if (!string.IsNullOrEmpty(customerName))
                {
                    y = y + 14;
                    page.Canvas.DrawString(customerName, font14B, PdfBrushes.Black, new PointF(75, y));
                }
                y = y + 14;
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(75, y));
                y = y + 10;
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(75, y));

                // The summary box on the right uses fixed coordinates that do not depend on y.
                // Labels sit 4 points below each ruled line, one row every 20 points from 37 to
                // 157.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(305, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(305, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(305, 101));
                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(305, 141));

                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                // Seven horizontal rules make six rows. The three vertical rules at 295, 455 and
                // 585 split them into a label column and a value column.
                page.Canvas.DrawLine(pen, 295, 37, 585, 37);
                page.Canvas.DrawLine(pen, 295, 57, 585, 57);
                page.Canvas.DrawLine(pen, 295, 77, 585, 77);
                page.Canvas.DrawLine(pen, 295, 97, 585, 97);
                page.Canvas.DrawLine(pen, 295, 117, 585, 117);
                page.Canvas.DrawLine(pen, 295, 137, 585, 137);
                page.Canvas.DrawLine(pen, 295, 157, 585, 157);
                page.Canvas.DrawLine(pen, 295, 38, 295, 157);
                page.Canvas.DrawLine(pen, 455, 38, 455, 157);
                page.Canvas.DrawLine(pen, 585, 38, 585, 157);

                // The due date is today plus 15 days, printed in the Due Date row at y 142.
                DateTime date10 = DateTime.Today.AddDays(15);

                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 42));
                // If either date picker has no selection, SelectedDate.Value throws, the catch
                // below shows the message, and no file is saved.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToString("MM/dd/yy") + " - " + dpTo.SelectedDate.Value.ToString("MM/dd/yy"), font10, PdfBrushes.Black, new PointF(460, 62));
                // PadLeft(9) right-aligns the amount in nine characters, so "$12.50" becomes "
                // $12.50". The Amount Due row at y 122 is skipped here and filled once the totals
                // are known.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(485, 102));
                page.Canvas.DrawString(date10.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 142));

                // With a customer name, y reaches 195 + 50 = 245 for the return note, and the
                // dashed tear line is drawn 8 points lower.
                y = y + 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, new PointF(180, y));
                y = y + 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(10, y));

                // Clearing first keeps members from an earlier statement out of this one, since
                // fillAccountGroupMembers fills the shared list.
                accountGroupMembers.Clear();
                fillAccountGroupMembers(parCustomerID);

                // The invoice table always starts at 260, however tall the addressee block was.
                // Its header rule sits at 280.
                y = 260;
                page.Canvas.DrawString("Customer Name", font10B, PdfBrushes.Black, new PointF(40, y));
                page.Canvas.DrawString("Invoice No", font10B, PdfBrushes.Black, new PointF(170, y));
                page.Canvas.DrawString("Date", font10B, PdfBrushes.Black, new PointF(300, y));
                page.Canvas.DrawString("Pcs", font10B, PdfBrushes.Black, new PointF(380, y));
                page.Canvas.DrawString("Total", font10B, PdfBrushes.Black, new PointF(440, y));
                page.Canvas.DrawString("Balance", font10B, PdfBrushes.Black, new PointF(500, y));
                y = y + 20;
                page.Canvas.DrawLine(pen, 35, y, 570, y);

                // strCustomerName holds the last name printed so repeated names are not printed
                // again. g is the page number, and d counts the members still to come after the
                // current one.
                string strCustomerName = "";
                int g = 1;
                int d = 0;

                if (accountGroupMembers.Count > 0)
                {
                    for (int i = 0; i < accountGroupMembers.Count; i++)
                    {
                        AccountGroupMember accountGroupMember = accountGroupMembers[i];
                        // A change of name starts a new block that prints the name beside its
                        // first invoice. Further members with the same name print only the invoice
                        // columns, 15 points lower. This grouping works only if entries with the
                        // same name are adjacent in the list; otherwise the name is printed again.
                        if (!(strCustomerName == accountGroupMember.Name))
                        {

                            // The first block gets a 10-point gap under the header rule. Each
                            // later block gets a dashed separator with 10 points above and below
                            // it, so a name change costs 20 points.
                            if (i == 0)
                            {
                                y = y + 10;                                
                            }
                            else 
                            {
                                y = y + 10;
                                page.Canvas.DrawString("---------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(170, y));
                                y = y + 10;
                            }

                            page.Canvas.DrawString(accountGroupMember.Name, font10, PdfBrushes.Black, new PointF(40, y));
                            page.Canvas.DrawString(accountGroupMember.InvoiceNo, font10, PdfBrushes.Black, new PointF(180, y));
                            page.Canvas.DrawString(accountGroupMember.Date, font10, PdfBrushes.Black, new PointF(285, y));
                            page.Canvas.DrawString(accountGroupMember.Pieces, font10, PdfBrushes.Black, new PointF(385, y));
                            page.Canvas.DrawString(accountGroupMember.Total, font10, PdfBrushes.Black, new PointF(430, y));
                            page.Canvas.DrawString(accountGroupMember.Balance, font10, PdfBrushes.Black, new PointF(500, y));
                            strCustomerName = accountGroupMember.Name;
                        }
                        else
                        {
                            y = y + 15;
                            page.Canvas.DrawString(accountGroupMember.InvoiceNo, font10, PdfBrushes.Black, new PointF(180, y));
                            page.Canvas.DrawString(accountGroupMember.Date, font10, PdfBrushes.Black, new PointF(285, y));
                            page.Canvas.DrawString(accountGroupMember.Pieces, font10, PdfBrushes.Black, new PointF(385, y));
                            page.Canvas.DrawString(accountGroupMember.Total, font10, PdfBrushes.Black, new PointF(430, y));
                            page.Canvas.DrawString(accountGroupMember.Balance, font10, PdfBrushes.Black, new PointF(500, y));
                            strCustomerName = accountGroupMember.Name;
                        }

                        // With 5 members, i = 4 gives d = 0, which marks the last row, the point
                        // at which the totals are drawn.
                        d = accountGroupMembers.Count - i - 1;
                        // The totals block needs about 100 points below the last row: 20 + 15 + 15
                        // + 30 + 20. Past 640 it moves to a new page, which gets a page number but
                        // no column header; at or above 640 it ends by about 740 on the 792-point
                        // Letter page.
                        if (d == 0 && y >640)
                        {
                            g = g + 1;
                            // Pages after the first are numbered from g = 2. The first page
                            // carries no page number.
                            page = doc.Pages.Add(PdfPageSize.Letter, margins);
                            y = 5;
                            page.Canvas.DrawString("Page : " + g.ToString(), font10, PdfBrushes.Black, new PointF(470, y));
                            y = y + 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);
                            y = y + 15;
                            page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            y = y + 15;
                            page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            y = y + 30;
                            page.Canvas.DrawLine(pen, 300, y, 570, y);
                            y = y + 20;
                            page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            // Amount Due is past due plus the period balance; 120.00 + 30.50 gives
                            // "$150.50", padded to "  $150.50". Pages[0] is used because the
                            // summary box is on the first page, whichever page is current.
                            string strAmount = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            doc.Pages[0].Canvas.DrawString(strAmount, font12B, PdfBrushes.Black, new PointF(485, 122));
                        }
                        else if (d == 0 && y <= 640)
                        {
                            y = y + 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);
                            y = y + 15;
                            page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            y = y + 15;
                            page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            y = y + 30;
                            page.Canvas.DrawLine(pen, 300, y, 570, y);
                            y = y + 20;
                            page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                            string strAmount = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            doc.Pages[0].Canvas.DrawString(strAmount, font12B, PdfBrushes.Black, new PointF(485, 122));
                        }

                        // With rows still to come and y past 700, a new numbered page is started
                        // and the column header repeated. The header rule then sits at 45, and the
                        // next row of the same customer lands at 60.
                        if (d >= 1 && y > 700)
                        {
                            g = g + 1;
                            page = doc.Pages.Add(PdfPageSize.Letter, margins);
                            y = 5;
                            page.Canvas.DrawString("Page : " + g.ToString(), font10, PdfBrushes.Black, new PointF(470, y));
                            y = y + 20;

                            page.Canvas.DrawString("Customer Name", font10B, PdfBrushes.Black, new PointF(40, y));
                            page.Canvas.DrawString("Invoice No", font10B, PdfBrushes.Black, new PointF(170, y));
                            page.Canvas.DrawString("Date", font10B, PdfBrushes.Black, new PointF(300, y));
                            page.Canvas.DrawString("Pcs", font10B, PdfBrushes.Black, new PointF(380, y));
                            page.Canvas.DrawString("Total", font10B, PdfBrushes.Black, new PointF(440, y));
                            page.Canvas.DrawString("Balance", font10B, PdfBrushes.Black, new PointF(500, y));

                            y = y + 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);
                        }
                    }
                }
                else
                {
                    y = y + 20;
                    page.Canvas.DrawLine(pen, 35, y, 570, y);
                    y = y + 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                    y = y + 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                    y = y + 30;
                    page.Canvas.DrawLine(pen, 300, y, 570, y);
                    y = y + 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));
                    string strAmount = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                    doc.Pages[0].Canvas.DrawString(strAmount, font12B, PdfBrushes.Black, new PointF(485, 122));
                }

                // parKinds 1 writes statement.pdf in the current directory, replacing any earlier
                // one. 2 saves a dated copy and sends it to the printer. 3 only saves the dated
                // copy. Any other value draws the document but saves nothing.
                string fileName = "";
                //for print Preview
                if (parKinds == 1)
                {
                    fileName = Environment.CurrentDirectory + "\\statement.pdf";
                    doc.SaveToFile(fileName);    
                }
                //for print And Email
                else if (parKinds == 2)
                {
                    // The relative Statements folder resolves against the process's current
                    // directory. The dots in MM.dd.yyyy keep slashes out of the file name. A null
                    // customerName makes Trim throw, and that is caught below.
                    fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                    doc.SaveToFile(fileName);
                    doc.PrintDocument.Print();
                }
                //for making statement pdf
                else if (parKinds == 3)
                {
                    fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                    doc.SaveToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                // Any failure while drawing, saving or printing ends here, showing the full
                // exception text with its stack trace; a partly drawn document is not saved.
                MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
            }
        }

        #endregion

        #region << Events >>

        /// <summary>
        /// SelectedIndex is negative when nothing is selected, and returning then leaves the
        /// previous customer's fields as they were.
        /// </summary>
        private void grdAccountCustomer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (grdAccountCustomer.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                // Only the first selected item is used. If it is not an AccountCustomer, the cast
                // throws and the error is logged and shown.
                var temp = grdAccountCustomer.SelectedItems[0];
                Model.AccountCustomer customer = (Model.AccountCustomer)temp;

                addressLine1 = customer.AddressLine1;
                addressLine2 = customer.AddressLine2;
                customerName = customer.CustomerName;
                customerID = customer.CustomerID;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Account - grdAccountCustomer_SelectionChanged : " + ex.Message.ToString());
                MessageBox.Show(" Account - grdAccountCustomer_SelectionChanged : " + ex.Message.ToString());
            }
        }

        #endregion

        #region << Fill Functions >>
        
        /// <summary>
        /// Reads the customer's active invoices between the From and To dates into invoiceHistorys
        /// and sums their totals and balances. A second query sums the balances dated before the
        /// From date into decPastDue. Options.DateForChargeAccount picks whether CreateDate (0) or
        /// DropDate (anything else) is used for filtering, ordering and the shown PickupDate.
        /// </summary>
        private void fillInvoiceHistorys(int parCustomerID)
        {
            try
            {
                // The connection is never opened here; SqlDataAdapter.Fill opens a closed
                // connection for the query and closes it again.
                SqlConnection thisConnection = new SqlConnection(this.connectionString);
                string strQuery = "";

                if (Options.DateForChargeAccount == 0)
                {
                    strQuery = "Select * From AccountInvoice where  Active = 'True' and  CustomerID = @CustomerID  and CreateDate Between @DateFrom AND @DateTo order by CreateDate";
                }
                else
                {
                    strQuery = "Select * From AccountInvoice where  Active = 'True' and  CustomerID = @CustomerID  and DropDate Between @DateFrom AND @DateTo order by DropDate";
                }

                SqlCommand thisCommand = new SqlCommand(strQuery, thisConnection);
                thisCommand.CommandType = CommandType.Text;
                thisCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
                thisCommand.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                // Between is inclusive, so the bound is one second before the midnight after the To
                // date. For example, a To date of 03/31 becomes 03/31 23:59:59, so invoices timed
                // during 03/31 fall inside the range and one stamped 04/01 00:00 does not.
                thisCommand.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1).AddSeconds(-1));
                SqlDataAdapter thisAdapter = new SqlDataAdapter(thisCommand);

                DataSet _dataSet = new DataSet();
                thisAdapter.Fill(_dataSet);

                // Only the totals are reset. invoiceHistorys is not cleared, so rows are appended
                // to whatever the list already holds, and a caller that wants this customer alone
                // must clear it first.
                decTotalAmt = 0;
                decBalance = 0;

                if (_dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < _dataSet.Tables[0].Rows.Count; i++)
                    {
                        InvoiceHistory InvoiceHistory = new InvoiceHistory();

                        InvoiceHistory.customerID = Convert.ToInt32(_dataSet.Tables[0].Rows[i]["customerID"]);
                        InvoiceHistory.invoiceNo = Convert.ToString(_dataSet.Tables[0].Rows[i]["inVoiceNo"]) ?? "";
                        InvoiceHistory.DropDate = Convert.ToDateTime(_dataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ?? "";
                        // Balance is shown with two decimals in eight characters, so 12.5 becomes
                        // "   12.50".
                        InvoiceHistory.Balance = Convert.ToDecimal(_dataSet.Tables[0].Rows[i]["Balance"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) ?? "";

                        if (Options.DateForChargeAccount == 0)
                        {
                            InvoiceHistory.PickupDate = Convert.ToDateTime(_dataSet.Tables[0].Rows[i]["CreateDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ?? "";
                        }
                        else
                        {
                            InvoiceHistory.PickupDate = Convert.ToDateTime(_dataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ?? "";
                        }

                        // Pieces is taken from the Comment1 column and padded to two characters,
                        // so "3" becomes " 3".
                        InvoiceHistory.Pieces = Convert.ToString(_dataSet.Tables[0].Rows[i]["Comment1"]).PadLeft(2) ?? "";
                        InvoiceHistory.Total = Convert.ToDecimal(_dataSet.Tables[0].Rows[i]["TotalAmount"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) ?? "";

                        // The sums use the raw decimal values, so formatting does not affect them.
                        // A DBNull in TotalAmount or Balance makes Convert.ToDecimal throw; rows
                        // added before that point stay in the list and the sums stay partial.
                        decTotalAmt += Convert.ToDecimal(_dataSet.Tables[0].Rows[i]["TotalAmount"]);
                        decBalance += Convert.ToDecimal(_dataSet.Tables[0].Rows[i]["Balance"]);
                        invoiceHistorys.Add(InvoiceHistory);
                    }
                }

                //Query Past due Amount                
                strQuery = "";

                // Past due covers only active invoices dated strictly before the From date, while
                // decBalance covers From through To. The statement adds the two for Total Due, so
                // invoices dated after To are counted in neither.
                if (Options.DateForChargeAccount == 0)
                {
                    strQuery = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  CustomerID = @CustomerID and CreateDate < @DateFrom";
                }
                else
                {
                    strQuery = "Select SUM(Balance) as PastDue From AccountInvoice where Active = 'True' and  CustomerID = @CustomerID and DropDate < @DateFrom";
                }

                SqlCommand thisCommand3 = new SqlCommand(strQuery, thisConnection);
                thisCommand3.CommandType = CommandType.Text;
                thisCommand3.Parameters.AddWithValue("@CustomerID", parCustomerID);
                thisCommand3.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                SqlDataAdapter thisAdapter3 = new SqlDataAdapter(thisCommand3);
                DataSet _dataSet3 = new DataSet();
                thisAdapter3.Fill(_dataSet3);
                decPastDue = 0;

                if (_dataSet3.Tables[0].Rows.Count > 0)
                {
                    // SUM over no matching rows still returns one row, holding NULL, and that is
                    // mapped to zero.
                    if (_dataSet3.Tables[0].Rows[0]["PastDue"] != System.DBNull.Value)
                    {
                        decPastDue = Convert.ToDecimal(_dataSet3.Tables[0].Rows[0]["PastDue"]);
                    }
                    else
                    {
                        decPastDue = 0;
                    }
                }

                thisConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown. Any decimal field not reset
                // before the failure keeps its earlier value, so a failure in the first query
                // leaves decPastDue from the previous customer.
                GlobalModules.writeMessageToFile(" Account - fillInvoiceHistorys : " + ex.Message.ToString());
                MessageBox.Show(" Account - fillInvoiceHistorys : " + ex.Message.ToString());
            }
        }

        #endregion
    }
}
