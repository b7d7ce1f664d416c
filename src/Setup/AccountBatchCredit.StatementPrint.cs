/*
 * Builds a one-customer account statement as a Letter-size PDF with Spire.Pdf, saves it under a
 * Statements folder and sends it to print. The single method first draws a remittance header:
 * business and customer addresses, a boxed summary of dates and amounts, and a tear-off line. It
 * then draws an invoice table from the invoiceHistorys list, which it clears and refills for the
 * given customer ID, followed by balance, past-due and total-due lines. Customer name, address
 * lines, last payment, balances, fonts and the dpFrom/dpTo pickers are read from members of the
 * class, so they must already hold this customer's values. Short lists fit on one page; longer
 * lists spill onto continuation pages and a closing page that carries the totals.
 */
using System;
using System.Linq;
using System.IO.Ports;
using System.Drawing;

using System.Windows;
using System.Windows.Controls;


using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Globalization;
using System.Speech.Synthesis;
using static MainModule.Setup.Account;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for AccountBatchCredit.xaml
    /// </summary>
    public partial class AccountBatchCredit : UserControl
    {
        /// <summary>
        /// Returns nothing. parCustomerID is used only to refill invoiceHistorys, and every other
        /// printed value comes from class members. Any exception thrown while drawing, saving or
        /// printing is caught at the bottom and reported in a message box instead of reaching the
        /// caller.
        /// </summary>
        private void createStatementForOnePersonAndPrint(int parCustomerID) {
            try
            {
                PdfDocument doc = new PdfDocument();

                // Zero converts to zero in any unit, so both margins end up at 0 and every
                // coordinate below is measured from the page's top-left corner.
                PdfMargins margin = new PdfMargins();
                PdfUnitConvertor convert = new PdfUnitConvertor();
                margin.Top = convert.ConvertUnits(0.0f, PdfGraphicsUnit.Point, PdfGraphicsUnit.Pixel);
                margin.Left = convert.ConvertUnits(0.0f, PdfGraphicsUnit.Point, PdfGraphicsUnit.Pixel);

                // PdfPageSize.Letter is 612 by 792 in the canvas units used here, so 792 is the
                // lowest y a line can reach on any page this method adds.
                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margin);

                //--------------------------------------------------------------------------------------- Page 1
                //Page Header Draw
                float y = 5f;
                // y tracks the left-hand address block: 5 for this title, then 35, 49 and 57 for
                // the business lines.
                page.Canvas.DrawString("Account Billing Invoice", this.font10, PdfBrushes.Black, new PointF(360f, y));

                y += 30f;
                page.Canvas.DrawString(Common.BusinessInfo.BusinessName, this.font14B, PdfBrushes.Black, new PointF(30f, y));

                y += 14f;
                page.Canvas.DrawString(Common.BusinessInfo.Address, this.font10, PdfBrushes.Black, new PointF(30f, y));
                y += 8f;
                page.Canvas.DrawString(Common.BusinessInfo.City + ", " + Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode, this.font10, PdfBrushes.Black, new PointF(30f, y));
               
                // The customer block starts at 157 and continues at 171 and 181. This places it
                // below the summary box on the right, whose lowest rule is at 157.
                y += 100f;
                page.Canvas.DrawString(customerName.TrimStart(), this.font14B, PdfBrushes.Black, new PointF(75f, y));
                y += 14f;
                page.Canvas.DrawString(addressLine1, this.font12, PdfBrushes.Black, new PointF(75f, y));
 
                y += 10f;
                page.Canvas.DrawString(addressLine2, this.font12, PdfBrushes.Black, new PointF(75f, y));

                // These six labels use fixed y values 20 apart, from 41 to 141. Each sits 4 below
                // one of the horizontal rules drawn at 37 to 157, so each label falls inside its
                // own cell.
                page.Canvas.DrawString("Date ", this.font12B, PdfBrushes.Black, new PointF(305f, 41f));
                page.Canvas.DrawString("Billing Period ", this.font12B, PdfBrushes.Black, new PointF(305f, 61f));
                page.Canvas.DrawString("Last Payment Amt", this.font12B, PdfBrushes.Black, new PointF(305f, 81f));
                page.Canvas.DrawString("Last Payment Date ", this.font12B, PdfBrushes.Black, new PointF(305f, 101f));
                page.Canvas.DrawString("Amount Due ", this.font12B, PdfBrushes.Black, new PointF(305f, 121f));
                page.Canvas.DrawString("Due Date ", this.font12B, PdfBrushes.Black, new PointF(305f, 141f));

                // A single 0.75-wide pen is shared by every rule in the document, including the
                // table and totals lines on later pages.
                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);

                //header left rule
                page.Canvas.DrawLine(pen, 295, 37, 585, 37);
                page.Canvas.DrawLine(pen, 295, 57, 585, 57);
                page.Canvas.DrawLine(pen, 295, 77, 585, 77);
                page.Canvas.DrawLine(pen, 295, 97, 585, 97);
                page.Canvas.DrawLine(pen, 295, 117, 585, 117);
                page.Canvas.DrawLine(pen, 295, 137, 585, 137);
                page.Canvas.DrawLine(pen, 295, 157, 585, 157);

                //header

                page.Canvas.DrawLine(pen, 295, 38, 295, 157);
                // The vertical rules at 295, 455 and 585 split the box into a label column and a
                // value column. Values are drawn from x 460 to 485, just right of 455.
                page.Canvas.DrawLine(pen, 455, 38, 455, 157);
                page.Canvas.DrawLine(pen, 585, 38, 585, 157);


              

                // The due date is always fifteen days after the day the statement is produced,
                // whatever the billing period is.
                DateTime dueDate = DateTime.Today.AddDays(15);

                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), this.font12B, PdfBrushes.Black, new PointF(485f, 42f));
                // SelectedDate is nullable. If either picker has no date, .Value throws
                // InvalidOperationException and the whole statement ends in the catch block. The
                // period uses the current culture's short date, unlike the invariant MM/dd/yyyy
                // used for the date and the due date.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString(), this.font10, PdfBrushes.Black, new PointF(460f, 62f));
                // PadLeft(9) adds leading spaces to shorter amounts so they start further right.
                // For example, "$12.50" gets three spaces.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), this.font12B, PdfBrushes.Black, new PointF(485f, 82f));
                page.Canvas.DrawString(Page_LastPaidDate, this.font12B, PdfBrushes.Black, new PointF(485f, 102f));
                page.Canvas.DrawString(dueDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), this.font12B, PdfBrushes.Black, new PointF(485f, 142f));

                //Separator
                y += 50f;
                // y is 181 + 50 = 231 here, and the dashed tear-off line follows at 239, above the
                // table header at 260.
                page.Canvas.DrawString("Please return this portion with the payment.", this.font8B, PdfBrushes.Black, new PointF(180, y));
                y += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", this.font10B, PdfBrushes.Black, new PointF(10, y));

                //---------------------------------------------------------------------------------------

                invoiceHistorys.Clear();
                // invoiceHistorys is a class-level list reused across calls, so it is cleared
                // first. Otherwise rows from a previous customer would be printed on this
                // statement.
                fillInvoiceHistorys(parCustomerID);
                page.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new PointF(40f, 260));
                page.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new PointF(150f, 260));
                page.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new PointF(310f, 260));
                page.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new PointF(390f, 260));
                page.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new PointF(490f, 260));

                page.Canvas.DrawLine(pen, 35, 280, 570, 280);


                // intBPCounter starts on the header rule at 280. Each row adds 15 before drawing,
                // so the first row sits at 295.
                float intBPCounter = 280;

                string strP1;
                
                if (invoiceHistorys.Count > 0)
                {
                    // Fewer than 27 invoices leave room for the totals below the rows on the first
                    // page, so everything, including the totals, stays on one page.
                    if (invoiceHistorys.Count < 27)
                    {
                        // With the largest single-page count of 26 rows, the last row lands at 280
                        // + 26 × 15 = 670. The totals block then adds 20, 15, 15, 30 and 20,
                        // ending at 770, which is still above the 792 page bottom.
                        for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory tmpItem = invoiceHistorys[i];

                            intBPCounter += 15f;

                            page.Canvas.DrawString(tmpItem.invoiceNo, this.font12, PdfBrushes.Black, new PointF(70, intBPCounter));
                            page.Canvas.DrawString(tmpItem.PickupDate, this.font12, PdfBrushes.Black, new PointF(180, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Pieces, this.font12, PdfBrushes.Black, new PointF(320, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Total, this.font12, PdfBrushes.Black, new PointF(390, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Balance, this.font12, PdfBrushes.Black, new PointF(480, intBPCounter));
                        }

                        intBPCounter += 20;
                        page.Canvas.DrawLine(pen, 35, intBPCounter, 570, intBPCounter);
                        intBPCounter += 15;
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));
                        intBPCounter += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));
                        intBPCounter += 30;
                        page.Canvas.DrawLine(pen, 300, intBPCounter, 570, intBPCounter);
                        intBPCounter += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));

                        // The total due is also written into the header box on the first page,
                        // with a leading dollar sign and padded to 9 characters like the
                        // last-payment amount.
                        strP1 = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                        doc.Pages[0].Canvas.DrawString(strP1, this.font12B, PdfBrushes.Black, new PointF(485, 171));
                    }
                    else
                    {
                        int itemCount = 0;
                        // Integer division in C# truncates toward zero, so 27 to 29 invoices give
                        // shiftPage 0 and a negative remainder, and the else branch makes
                        // shiftPage 1. For 75 invoices, 45 / 45 = 1 with remainder 0, so shiftPage
                        // is 2: one continuation page of 45 rows and a closing page. For 71, the
                        // remainder is 41, so shiftPage is also 2.
                        int shiftPage = (invoiceHistorys.Count - 30) / 45;
                        int intRemainder = (invoiceHistorys.Count - 30) % 45;

                        // A remainder over 40 counts as one extra page. Such a remainder is placed
                        // on a further continuation page, on the assumption that the closing page
                        // would have no room left for the totals block below its rows.
                        if (intRemainder > 40)
                            shiftPage = shiftPage + 2;
                        else
                            shiftPage ++;

                        // This loop draws at most indices 0 to 29, which is 30 rows, on the first
                        // page. Every later page continues from the index where it stops.
                        for (; itemCount < 30 && itemCount < invoiceHistorys.Count; itemCount++)
                        {
                            InvoiceHistory tmpItem = invoiceHistorys[itemCount];

                            // Thirty rows at 15 apart put the last first-page row at 280 + 450 =
                            // 730. The totals are never drawn on this page in the multi-page
                            // branch.
                            intBPCounter += 15f;

                            page.Canvas.DrawString(tmpItem.invoiceNo, this.font12, PdfBrushes.Black, new PointF(70, intBPCounter));
                            page.Canvas.DrawString(tmpItem.PickupDate, this.font12, PdfBrushes.Black, new PointF(180, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Pieces, this.font12, PdfBrushes.Black, new PointF(320, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Total, this.font12, PdfBrushes.Black, new PointF(390, intBPCounter));
                            page.Canvas.DrawString(tmpItem.Balance, this.font12, PdfBrushes.Black, new PointF(480, intBPCounter));
                        }

                        // The loop starts at 1, so it adds shiftPage - 1 continuation pages of up
                        // to 45 rows each, stopping when the rows run out.
                        for (int i = 1; i < shiftPage; i++)
                        {
                            // Each continuation page repeats the column headers at 50 with a rule
                            // at 70. Its up to 45 rows run from 85 to 745, and itemCount carries
                            // over so no row is drawn twice.
                            PdfPageBase pageNew = doc.Pages.Add(PdfPageSize.Letter, margin);

                            y = 50;
                            pageNew.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new PointF(40f, 50));
                            pageNew.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new PointF(150f, 50));
                            pageNew.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new PointF(310f, 50));
                            pageNew.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new PointF(390f, 50));
                            pageNew.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new PointF(490f, 50));

                            y += 20;
                            pageNew.Canvas.DrawLine(pen, 35, y, 570, y);

                            // Both conditions matter: j caps the page at 45 rows, and the
                            // itemCount check stops early when the list runs out. For 71 invoices,
                            // this page holds only 41 rows.
                            for (int j = 0; j < 45 && itemCount < invoiceHistorys.Count; j++)
                            {
                                InvoiceHistory tmpItem = invoiceHistorys[itemCount];

                                y += 15f;

                                pageNew.Canvas.DrawString(tmpItem.invoiceNo, this.font12, PdfBrushes.Black, new PointF(70, y));
                                pageNew.Canvas.DrawString(tmpItem.PickupDate, this.font12, PdfBrushes.Black, new PointF(180, y));
                                pageNew.Canvas.DrawString(tmpItem.Pieces, this.font12, PdfBrushes.Black, new PointF(320, y));
                                pageNew.Canvas.DrawString(tmpItem.Total, this.font12, PdfBrushes.Black, new PointF(390, y));
                                pageNew.Canvas.DrawString(tmpItem.Balance, this.font12, PdfBrushes.Black, new PointF(480, y));

                                itemCount++;
                            }
                        }

                        // The totals for the multi-page case are drawn only inside this block. It
                        // runs even when every row has already been placed.
                        if (itemCount <= invoiceHistorys.Count)
                        {
                            // itemCount never passes the list count, so this page is always added
                            // in this branch. For 28, 30, 71 or 75 invoices it shows only the
                            // column headers and the totals.
                            PdfPageBase pageNew = doc.Pages.Add(PdfPageSize.Letter, margin);

                            y = 50;
                            pageNew.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new PointF(40f, y));
                            pageNew.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new PointF(150f, y));
                            pageNew.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new PointF(310f, y));
                            pageNew.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new PointF(390f, y));
                            pageNew.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new PointF(490f, y));

                            y += 20;
                            pageNew.Canvas.DrawLine(pen, 35, y, 570, y);

                            // The closing page draws the rows that are left. With 100 invoices that
                            // is 30 + 45 + 25 = 100, which ends exactly at the last index.
                            for (int i = 0; itemCount < invoiceHistorys.Count; i++)
                            {
                                // This loop has no per-page cap, and i is not used. The page
                                // arithmetic above leaves at most 40 rows for it: 40 rows end at
                                // 70 + 600 = 670, and the totals then end at 770.
                                InvoiceHistory tmpItem = invoiceHistorys[itemCount];

                                y += 15f;

                                pageNew.Canvas.DrawString(tmpItem.invoiceNo, this.font12, PdfBrushes.Black, new PointF(70, y));
                                pageNew.Canvas.DrawString(tmpItem.PickupDate, this.font12, PdfBrushes.Black, new PointF(180, y));
                                pageNew.Canvas.DrawString(tmpItem.Pieces, this.font12, PdfBrushes.Black, new PointF(320, y));
                                pageNew.Canvas.DrawString(tmpItem.Total, this.font12, PdfBrushes.Black, new PointF(390, y));
                                pageNew.Canvas.DrawString(tmpItem.Balance, this.font12, PdfBrushes.Black, new PointF(480, y));

                                itemCount++;
                            }

                            // The totals block sits 20 below the last drawn row or below the
                            // header rule, and it spans 100 units to the Total Due line.
                            y += 20;
                            pageNew.Canvas.DrawLine(pen, 35, y, 570, y);
                            y += 15;
                            pageNew.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, y));
                            pageNew.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, y));
                            y += 15;
                            pageNew.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, y));
                            pageNew.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, y));
                            y += 30;
                            pageNew.Canvas.DrawLine(pen, 300, y, 570, y);
                            y += 20;
                            pageNew.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, y));
                            pageNew.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, y));

                            strP1 = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                            // doc.Pages[0] rather than pageNew is used here, so the amount lands
                            // in the first page's summary box even though the totals were computed
                            // on the closing page.
                            doc.Pages[0].Canvas.DrawString(strP1, this.font12B, PdfBrushes.Black, new PointF(485, 171));
                        }
                    }
                }
                else
                {
                    // With no invoices, no rows are drawn and the totals follow the header rule
                    // directly. The rule is at 300, the two lines are at 315 and 330, the second
                    // rule is at 360 and Total Due is at 380.
                    intBPCounter += 20f;
                    page.Canvas.DrawLine(pen, 35, intBPCounter, 570, intBPCounter);
                    intBPCounter += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));
                    intBPCounter += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));
                    intBPCounter += 30;
                    page.Canvas.DrawLine(pen, 300, intBPCounter, 570, intBPCounter);
                    intBPCounter += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new PointF(220, intBPCounter));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new PointF(475, intBPCounter));

                    // Even an empty list still fills the header's amount from decPastDue +
                    // decBalance, so that value reflects the balance fields and not the invoice
                    // rows.
                    strP1 = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                    doc.Pages[0].Canvas.DrawString(strP1, this.font12B, PdfBrushes.Black, new PointF(485, 171));
                }

                
                // The path is relative, so it resolves against the process's current directory.
                // The date uses dots because a slash in MM/dd/yyyy would be read as a directory
                // separator. Two statements for the same trimmed name on the same day get the same
                // file name.
                String outputFile = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                // Saving comes before printing, so if the save throws, nothing is printed.
                doc.SaveToFile(outputFile);

             
                // The same in-memory document is printed through its PrintDocument, so the
                // printout matches what was just saved.
                doc.PrintDocument.Print();
            }
            catch (Exception le)
            {

                // The message includes the full exception text. The method then returns normally,
                // and a page may or may not have been saved or printed depending on where the
                // failure happened.
                MessageBox.Show("Account - createStatementForOnePerson() " + le.ToString());
            }
        }
    }
}
