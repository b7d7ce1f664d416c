/*
 * Builds a one-customer account billing statement as a Letter-size PDF and saves it in the
 * Statements folder. It reads shared fields of the control (customerName, the address lines,
 * Page_LastPayment, Page_LastPaidDate, decBalance, decPastDue, the dpFrom and dpTo pickers and the
 * fonts) along with Common.BusinessInfo. It refills the shared invoiceHistorys list through
 * fillInvoiceHistorys before drawing any rows. Drawing runs down the page with a running y
 * coordinate in points: business header, a summary table at fixed positions, the customer address,
 * a tear-off line, the invoice rows, which can spill onto added pages, and then the totals block.
 * In each branch that draws the totals, the total due is also written onto the first page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Spire.Pdf;
using System.Drawing;
using System.Globalization;
using Spire.Pdf.Graphics;
using Twilio;
using System.Drawing.Printing;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Windows.Xps;
using static MainModule.Setup.Account;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for AccountBatchCredit.xaml
    /// </summary>
    public partial class AccountBatchCredit : UserControl
    {
        /// <summary>
        /// Takes the customer ID only to load that customer's invoice rows; the name, address and
        /// payment values drawn here come from fields that must already hold this customer's data
        /// when the method is called.
        /// </summary>
        private void createStatementForOnePersonAndEmail(int parCustomerID)
        {
            // Any exception stops the method before the file is saved, so a failed run leaves no
            // PDF for that customer. This includes a date picker with no selected date, whose
            // Value then throws.
            try
            {
                //Create a pdf document. 
                PdfDocument doc = new PdfDocument();


                //Create one page
                PdfMargins margins = new PdfMargins();
                // Only the top and left margins are set, both converted from 0 cm to points, so
                // the coordinates below are measured from the page corner.
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                margins.Top = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margins.Left = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margins);

                // y tracks the baseline of the next line in points. Here the header line sits at y
                // 5, the business name at 35, the address at 49 and the city line at 57.
                float y = 5;
                //write standard business name and address
                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, y));
                y += 30;
                page.Canvas.DrawString(Common.BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new PointF(30, y));
                y += 14;
                page.Canvas.DrawString(Common.BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(30, y));
                y += 8;
                page.Canvas.DrawString(Common.BusinessInfo.City + ", " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(30, y));
                // The 100-point gap leaves room for the summary table, so the customer name lands
                // at y 157 and the address lines at 171 and 181.
                y += 100;


                //Write Costomer Name & Address
                page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, y));
                y += 14;
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(75, y));
                y += 10;
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(75, y));


                // These labels use fixed coordinates, not y. Each sits 4 points below one of the
                // row lines drawn at 37, 57, 77 and so on.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(305, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(305, 81));

                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(305, 101));

                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(305, 141));

                // Seven horizontal lines spaced 20 points apart (37 to 157) make six rows. The
                // three vertical lines at x 295, 455 and 585 split them into a label column and a
                // value column.
                PdfPen myPen = new PdfPen(PdfBrushes.Black, (float)0.75);
                page.Canvas.DrawLine(myPen, 295, 37, 585, 37);
                page.Canvas.DrawLine(myPen, 295, 57, 585, 57);
                page.Canvas.DrawLine(myPen, 295, 77, 585, 77);
                page.Canvas.DrawLine(myPen, 295, 97, 585, 97);
                page.Canvas.DrawLine(myPen, 295, 117, 585, 117);
                page.Canvas.DrawLine(myPen, 295, 137, 585, 137);
                page.Canvas.DrawLine(myPen, 295, 157, 585, 157);

                page.Canvas.DrawLine(myPen, 295, 38, 295, 157);
                page.Canvas.DrawLine(myPen, 455, 38, 455, 157);
                page.Canvas.DrawLine(myPen, 585, 38, 585, 157);

                // The due date is always 15 days after the day the statement is made. A statement
                // made on the 1st shows a due date on the 16th.
                DateTime dtDue = DateTime.Today.AddDays(15);
                // The statement date uses the invariant MM/dd/yyyy format. The billing period on
                // the next line uses ToShortDateString, which follows the current culture.
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 42));

                // Both pickers must hold a date; otherwise SelectedDate.Value throws and the catch
                // below reports it.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString(), font10, PdfBrushes.Black, new PointF(460, 62));

                // The dollar sign is prefixed before padding so the amount right-aligns in nine
                // characters. For example, "12.50" becomes "$12.50", padded to "   $12.50".
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(485, 102));
                page.Canvas.DrawString(dtDue.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 142));



                // Starting from y 181 after the address, the tear-off note lands at 231 and the
                // dashed separator at 239.
                y += 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, new PointF(180, y));
                y += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(10, y));


                //Clear the old invoice list and build a new invoiceHistorys for this customer
                invoiceHistorys.Clear();
                // invoiceHistorys is reused from one customer to the next. Clearing it first keeps
                // earlier customers' rows off this statement.
                fillInvoiceHistorys(parCustomerID);




                //################################### Print invoice details

                //Paging :
                //-first page has a special header area and list is limited to 30
                //-second and subsequent pages have ful page for transactions = 45 records
                //-last page will leave footer space


                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 260));
                // The column headings sit at a fixed y of 260, with the rule under them at 280.
                // Rows then advance 15 points each from that rule.
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 260));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 260));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 260));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 260));
                page.Canvas.DrawLine(myPen, 35, 280, 570, 280);
                y = 280;
                // With no rows, the else branch draws the totals straight under the heading rule.
                if (invoiceHistorys.Count > 0)
                {
                    int i;

                    int numberOfPages = 1;

                    // Short lists fit on the first page. The totals follow them, or start a new page
                    // when they would pass the page bottom.
                    if (invoiceHistorys.Count < 31)
                    {
                        // At most 30 rows here, so y ends at most at 280 + 30 × 15 = 730.
                        for (i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory invHistory = (InvoiceHistory)invoiceHistorys[i];
                            y += 15;
                            page.Canvas.DrawString(invHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, y));
                            page.Canvas.DrawString(invHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, y));
                            page.Canvas.DrawString(invHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, y));
                            page.Canvas.DrawString(invHistory.Total, font12, PdfBrushes.Black, new PointF(390, y));
                            page.Canvas.DrawString(invHistory.Balance, font12, PdfBrushes.Black, new PointF(480, y));
                        }

                        // The totals block and its last line must end above the 792-point page
                        // height, or the block starts on a new page.
                        if (y + 115 > 792)
                        {
                            // The totals block adds 100 points of spacing to y, plus text height.
                            // For 30 rows, y is 730 and 730 + 115 = 845 exceeds 792, so the totals
                            // move to a fresh page starting at y 50. For 20 rows, y is 580 and 695
                            // fits, so they stay on the first page.
                            page = doc.Pages.Add(PdfPageSize.Letter, margins);
                            y = 50;
                        }
                        y += 20;
                        page.Canvas.DrawLine(myPen, 35, y, 570, y);

                        y += 15;
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                        y += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                        y += 30;
                        page.Canvas.DrawLine(myPen, 300, y, 570, y);

                        y += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));



                        string totalDueCompany = ("$" + ((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture))).PadLeft(9);

                        // doc.Pages[0] is used rather than page because page may now point to the
                        // added page, while the amount belongs in the first page's summary table.
                        doc.Pages[0].Canvas.DrawString(totalDueCompany, font12B, PdfBrushes.Black, new PointF(485, 171));



                    }
                    else
                    {
                        int j = 0;
                        // Rows beyond the first 30 are split into full pages of 45. For example,
                        // 100 rows give (100 − 30) / 45 = 1 and a remainder of 25; since 25 is not
                        // above 40, numberOfPages becomes 2.
                        numberOfPages = (invoiceHistorys.Count - 30) / 45;


                        int remainder = (invoiceHistorys.Count - 30) % 45;

                        if (remainder > 40)
                        {
                            numberOfPages = numberOfPages + 2;

                        }
                        else
                        {
                            numberOfPages = numberOfPages + 1;
                        }

                        // The first page takes 31 rows, indexes 0 through 30, ending at y 280 + 31
                        // × 15 = 745. j carries the next row index into the following pages.
                        for (i = 0; i < 31; i++)
                        {
                            InvoiceHistory invHistory = (InvoiceHistory)invoiceHistorys[j];
                            y += 15;
                            page.Canvas.DrawString(invHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, y));
                            page.Canvas.DrawString(invHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, y));
                            page.Canvas.DrawString(invHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, y));
                            page.Canvas.DrawString(invHistory.Total, font12, PdfBrushes.Black, new PointF(390, y));
                            page.Canvas.DrawString(invHistory.Balance, font12, PdfBrushes.Black, new PointF(480, y));

                            j++;
                        }

                        // k starts at 1 because the first page is already filled, so numberOfPages
                        // − 1 full pages are added. Each repeats the headings at y 50 and the rule
                        // at 70.
                        for (int k = 1; k < numberOfPages; k++)
                        {
                            PdfPageBase tPage = doc.Pages.Add(PdfPageSize.Letter, margins);


                            y = 50;
                            tPage.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, y));
                            tPage.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, y));
                            tPage.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, y));
                            tPage.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, y));
                            tPage.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, y));


                            y += 20;
                            tPage.Canvas.DrawLine(myPen, 35, y, 570, y);


                            // Forty-five rows from y 70 end at 70 + 45 × 15 = 745, matching the
                            // first page's last row.
                            for (i = 0; i < 45; i++)
                            {
                                InvoiceHistory invHistory = (InvoiceHistory)invoiceHistorys[j];
                                y += 15;
                                tPage.Canvas.DrawString(invHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, y));
                                tPage.Canvas.DrawString(invHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, y));
                                tPage.Canvas.DrawString(invHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, y));
                                tPage.Canvas.DrawString(invHistory.Total, font12, PdfBrushes.Black, new PointF(390, y));
                                tPage.Canvas.DrawString(invHistory.Balance, font12, PdfBrushes.Black, new PointF(480, y));

                                j++;
                            }
                        }

                        // Any rows left after the full pages go on one final page, together with
                        // the totals.
                        if (j < invoiceHistorys.Count)
                        {
                            PdfPageBase tPage = doc.Pages.Add(PdfPageSize.Letter, margins);


                            y = 50;
                            tPage.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, y));
                            tPage.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, y));
                            tPage.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, y));
                            tPage.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, y));
                            tPage.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, y));


                            y += 20;
                            tPage.Canvas.DrawLine(myPen, 35, y, 570, y);

                            // The loop draws remainder − 1 rows. In the 100-row example, j is 31 +
                            // 45 = 76 here, and 24 rows take indexes 76 through 99.
                            for (i = 0; i < remainder - 1; i++)
                            {
                                InvoiceHistory invHistory = (InvoiceHistory)invoiceHistorys[j];
                                y += 15;
                                tPage.Canvas.DrawString(invHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, y));
                                tPage.Canvas.DrawString(invHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, y));
                                tPage.Canvas.DrawString(invHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, y));
                                tPage.Canvas.DrawString(invHistory.Total, font12, PdfBrushes.Black, new PointF(390, y));
                                tPage.Canvas.DrawString(invHistory.Balance, font12, PdfBrushes.Black, new PointF(480, y));

                                j++;
                            }


                            y += 20;
                            tPage.Canvas.DrawLine(myPen, 35, y, 570, y);


                            y += 15;
                            tPage.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            tPage.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                            y += 15;
                            tPage.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            tPage.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                            y += 30;
                            tPage.Canvas.DrawLine(myPen, 300, y, 570, y);

                            y += 20;
                            tPage.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                            tPage.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                            // The total due is formatted the same way as in the short-list branch
                            // and written into the first page's summary table.
                            string totalDueCompany = ("$" + ((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture))).PadLeft(9);

                            doc.Pages[0].Canvas.DrawString(totalDueCompany, font12B, PdfBrushes.Black, new PointF(485, 171));
                        }


                    }
                }
                else
                {
                    //print grid trailer totals

                    y += 20;
                    // The spacing matches the other branches: rule at y 300, balance at 315, past
                    // due at 330, a short rule at 360 and total due at 380.
                    page.Canvas.DrawLine(myPen, 35, y, 570, y);

                    y += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                    y += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));


                    y += 30;
                    page.Canvas.DrawLine(myPen, 300, y, 570, y);

                    y += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, y));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, y));



                    string totalDueCompany = ("$" + ((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture))).PadLeft(9);

                    doc.Pages[0].Canvas.DrawString(totalDueCompany, font12B, PdfBrushes.Black, new PointF(485, 171));
                }

                // The file name is the statement date as month.day.year, a dash, and the trimmed
                // customer name. The path is relative, so the Statements folder is looked up under
                // the process's current directory.
                string sFilePath = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                doc.SaveToFile(sFilePath);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the user, and
                // the method returns without saving.
                MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
            }
        }
    }
}
