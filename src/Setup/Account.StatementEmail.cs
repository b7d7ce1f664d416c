/*
 * Builds a Letter-size PDF statement for one customer with Spire.Pdf and saves it to the
 * Statements folder. The header, address block and summary box come from the business settings and
 * from this control's fields: customer name and address lines, last payment, the dpFrom/dpTo
 * billing period, and the balance and past-due amounts. The invoice rows come from the shared
 * invoiceHistorys list, which the method refills through fillInvoiceHistorys and then lays out
 * over one or more pages depending on how many rows there are. The Amount Due cell on page one is
 * written last, once the total is known.
 */
using MainModule.Common;
using Microsoft.WindowsAPICodePack.Dialogs;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Setup
{
    public partial class Account : UserControl
    {
        #region Generate Statement For One Person & Email
        /// <summary>
        /// The parameter is passed only to fillInvoiceHistorys. Every other value on the statement
        /// is read from this control's fields, so the caller has to set them for the same customer
        /// beforehand.
        /// </summary>
        private void createStatementForOnePersonAndEmail(int parCustomerID)
        {
            // Every step, including the final save, runs inside this try. An exception at any step
            // skips the save and ends in the message box below.
            try
            {
                PdfDocument doc = new PdfDocument();

                // Set the top and left margin of the PDF document.
                PdfMargins margins = new PdfMargins();
                PdfUnitConvertor unitConvertor = new PdfUnitConvertor();
                // Zero inches converts to zero points. With zero top and left margins, every
                // coordinate below is in points from the page's top-left corner, and a Letter page
                // is 612 by 792 points.
                margins.Top = unitConvertor.ConvertUnits(0, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
                margins.Left = unitConvertor.ConvertUnits(0, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);

                // Create a page with predefine size and margins
                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margins);

                // y is a running cursor for the left-hand header only. It places the title at 5,
                // the business name at 35, the street at 49 and the city line at 57, then the
                // customer name at 157 and its address lines at 171 and 181.
                float y = 5;
                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new System.Drawing.PointF(360, y));
                y += 30;
                page.Canvas.DrawString(BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new System.Drawing.PointF(30, y));
                y += 14;
                page.Canvas.DrawString(BusinessInfo.Address, font10, PdfBrushes.Black, new System.Drawing.PointF(30, y));
                y += 8;
                page.Canvas.DrawString(BusinessInfo.City + ", " + BusinessInfo.State + " " + BusinessInfo.Zipcode, font10, PdfBrushes.Black, new System.Drawing.PointF(30, y));
                y += 100;
                // TrimStart removes leading spaces only from the printed name. The file name at
                // the end trims both ends.
                page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new System.Drawing.PointF(75, y));
                y += 14;
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new System.Drawing.PointF(75, y));
                y += 10;
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new System.Drawing.PointF(75, y));

                // The summary box on the right uses fixed coordinates, not y. Its six label rows
                // sit 20 points apart, from 41 to 141, each just below one of the rules drawn
                // next.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 101));
                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new System.Drawing.PointF(305, 141));
                // One 0.75-point pen draws every rule in the document, on all pages.
                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                // Seven horizontal rules from 37 to 157, 20 points apart, bound the six rows. The
                // vertical rules at 295, 455 and 585 close the left side, split labels from values
                // and close the right side.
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
                // The due date is always 15 days after the day the statement is run, whatever
                // billing period the pickers hold.
                DateTime dtDueDate = DateTime.Today.AddDays(15);
                // The date and the due date use a fixed MM/dd/yyyy format with the invariant
                // culture, while the billing period below uses the current culture's short date
                // pattern.
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 42));
                // SelectedDate.Value throws InvalidOperationException when either picker has no
                // date selected. That exception lands in the catch below, and no statement is
                // saved.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString(), font10, PdfBrushes.Black, new System.Drawing.PointF(460, 62));
                // PadLeft(9) adds leading spaces to shorter strings, so "$12.50" gains three,
                // which shifts smaller amounts to the right within the cell.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 102));
                // The Amount Due row at 121 gets no value here because the total is known only
                // after the invoice section. Each branch below writes it onto page one at the same
                // spot.
                page.Canvas.DrawString(dtDueDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 142));
                // y becomes 231 for the return-slip note and 239 for the dashed line, which
                // separates the slip from the invoice table below it.
                y += 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, new System.Drawing.PointF(180, y));
                y += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new System.Drawing.PointF(10, y));

                // invoiceHistorys is a field filled by fillInvoiceHistorys, so it is emptied first
                // and rows from an earlier statement are not carried into this one.
                invoiceHistorys.Clear();
                fillInvoiceHistorys(parCustomerID);

                // Page one's column headings sit at the fixed height 260 with their rule at 280.
                // Later pages repeat the same headings at 50 with the rule at 70.
                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new System.Drawing.PointF(40, 260));
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new System.Drawing.PointF(150, 260));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new System.Drawing.PointF(310, 260));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new System.Drawing.PointF(390, 260));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new System.Drawing.PointF(490, 260));

                page.Canvas.DrawLine(pen, 35, 280, 570, 280);

                // y1 is the table cursor. Each row first moves it down 15 points, so the first row
                // lands at 295.
                float y1 = 280;

                #region Print all pages
                // There are three layouts. With no invoices, the totals go right under the
                // headings. With 1 to 30 invoices, the rows go on page one. With 31 or more, the
                // rows spread over full pages and a closing page.
                if (invoiceHistorys.Count > 0)
                {
                    // Up to 30 invoices fit on the first page, and the totals block follows them on
                    // a new page when it would pass the page bottom. The last row ends at
                    // 280 + 30 * 15 = 730, and the totals add 100 more points.
                    if (invoiceHistorys.Count < 31)
                    {
                        InvoiceHistory invoiceHistoryCur;
                        for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            invoiceHistoryCur = invoiceHistorys[i];

                            // The n-th row lands at 280 + 15n, so 26 rows end at 670 and 27 rows
                            // end at 685.
                            y1 += 15;
                            page.Canvas.DrawString(invoiceHistoryCur.invoiceNo, font12, PdfBrushes.Black, new System.Drawing.PointF(70, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.PickupDate, font12, PdfBrushes.Black, new System.Drawing.PointF(180, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Pieces, font12, PdfBrushes.Black, new System.Drawing.PointF(320, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Total, font12, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Balance, font12, PdfBrushes.Black, new System.Drawing.PointF(480, y1));
                        }

                        // The totals block and its last line must end above the 792-point page
                        // height, or the block starts on a new page.
                        if (y1 + 115 > 792)
                        {
                            // The move happens when y1 is above 677, which is 27 to 30 rows. Only
                            // the totals go to the fresh page, starting 50 points down with no
                            // column headings.
                            page = doc.Pages.Add(PdfPageSize.Letter, margins);
                            y1 = 50;
                        }

                        // The totals block is a rule 20 below the last row, then Billing Period
                        // Balance and Past Due 15 points apart, a short rule 30 lower and Total
                        // Due 20 below that. With 10 rows these land at 450, 465, 480, 510 and
                        // 530.
                        y1 += 20;
                        page.Canvas.DrawLine(pen, 35, y1, 570, y1);
                        y1 += 15;
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                        // decBalance and decPastDue are read here, not computed. The invariant
                        // "0.00" format always gives two decimals with a period, and the result is
                        // padded to eight characters.
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                        y1 += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                        y1 += 30;

                        page.Canvas.DrawLine(pen, 300, y1, 570, y1);
                        y1 += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                        // Total Due is the sum of those two fields, not a sum of the printed
                        // invoice rows.
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));

                        string strDue = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                        // doc.Pages[0] is used rather than page because page may now be the
                        // overflow page. This fills the empty Amount Due cell on the first page,
                        // level with its label.
                        doc.Pages[0].Canvas.DrawString(strDue, font12B, 
                            PdfBrushes.Black, new System.Drawing.PointF(485, 122));
                    }
                    else
                    {
                        // invoiceNoIndex is the next list position to print. It carries across the
                        // first page, the full pages and the closing page.
                        int invoiceNoIndex = 0;
                        // Rows beyond the first 30 are split into q pages of 45 and a remainder r.
                        // For example, 100 rows leaves 70, so q = 1 and r = 25, giving a count of
                        // 2: one full page and the closing page.
                        int pageCount_InvoiceHistory = (invoiceHistorys.Count - 30) / 45;
                        int _28n = (invoiceHistorys.Count - 30) % 45;
                        // A remainder above 40 adds one more page to the count. That page holds
                        // the remaining rows, up to 45, before the closing page.
                        if (_28n > 40)
                            pageCount_InvoiceHistory += 2;
                        else
                            pageCount_InvoiceHistory += 1;

                        // This loop prints indices 0 to 30, so page one carries 31 rows and its
                        // last row sits at 745. The list has at least 31 rows in this branch, so
                        // index 30 exists.
                        while (invoiceNoIndex < 31)
                        {
                            InvoiceHistory invoiceHistoryCur = invoiceHistorys[invoiceNoIndex];

                            y1 += 15;
                            page.Canvas.DrawString(invoiceHistoryCur.invoiceNo, font12, PdfBrushes.Black, new System.Drawing.PointF(70, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.PickupDate, font12, PdfBrushes.Black, new System.Drawing.PointF(180, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Pieces, font12, PdfBrushes.Black, new System.Drawing.PointF(320, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Total, font12, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                            page.Canvas.DrawString(invoiceHistoryCur.Balance, font12, PdfBrushes.Black, new System.Drawing.PointF(480, y1));
                            invoiceNoIndex++;
                        }

                        // The count includes the closing page, so this loop runs count - 1 times.
                        // Each pass adds a page of up to 45 rows, with no totals on it.
                        if (pageCount_InvoiceHistory > 1)
                        {
                            // Continuing the 100-row example: page one ends at index 31, the one
                            // full page prints indices 31 to 75, and the closing page prints r - 1
                            // = 24 more, reaching 100. Because page one took 31 rows, one more
                            // than the 30 the split assumes, the closing page needs one fewer than
                            // r. Checked for r of 0, 1 to 40, and above 40, every row gets
                            // printed.
                            for (int i = 1; i < pageCount_InvoiceHistory; i++)
                            {
                                PdfPageBase pageFull = doc.Pages.Add(PdfPageSize.Letter, margins);

                                // Each full page draws its own headings at 50 and its rule at 70,
                                // so its 45 rows run from 85 to 745.
                                y1 = 50;
                                pageFull.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new System.Drawing.PointF(40, y1));
                                pageFull.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new System.Drawing.PointF(150, y1));
                                pageFull.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new System.Drawing.PointF(310, y1));
                                pageFull.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                                pageFull.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new System.Drawing.PointF(490, y1));

                                y1 += 20;
                                pageFull.Canvas.DrawLine(pen, 35, y1, 570, y1);

                                // The second condition stops the page when the list runs out. For
                                // 75 rows (q = 1, r = 0), this page prints 44 rows, and the
                                // closing page shows only the totals.
                                for (int j = 0; j < 45 && invoiceNoIndex < invoiceHistorys.Count; j++)
                                {
                                    InvoiceHistory invoiceHistoryCur = invoiceHistorys[invoiceNoIndex];
                                    y1 += 15;
                                    pageFull.Canvas.DrawString(invoiceHistoryCur.invoiceNo, font12, PdfBrushes.Black, new System.Drawing.PointF(70, y1));
                                    pageFull.Canvas.DrawString(invoiceHistoryCur.PickupDate, font12, PdfBrushes.Black, new System.Drawing.PointF(180, y1));
                                    pageFull.Canvas.DrawString(invoiceHistoryCur.Pieces, font12, PdfBrushes.Black, new System.Drawing.PointF(320, y1));
                                    pageFull.Canvas.DrawString(invoiceHistoryCur.Total, font12, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                                    pageFull.Canvas.DrawString(invoiceHistoryCur.Balance, font12, PdfBrushes.Black, new System.Drawing.PointF(480, y1));
                                    invoiceNoIndex++;
                                }
                            }
                        }

                        // Totals are printed only here, on the closing page. The closing page is
                        // drawn even when no rows remain, so the totals always appear.
                        if (invoiceNoIndex <= invoiceHistorys.Count)
                        {
                            // When r is above 40, the closing page also has no rows. For 71 rows,
                            // q = 0 and r = 41, so one full page prints indices 31 to 70 and this
                            // page holds only headings and totals.
                            PdfPageBase pageFull = doc.Pages.Add(PdfPageSize.Letter, margins);

                            y1 = 50;
                            pageFull.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new System.Drawing.PointF(40, y1));
                            pageFull.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new System.Drawing.PointF(150, y1));
                            pageFull.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new System.Drawing.PointF(310, y1));
                            pageFull.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                            pageFull.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new System.Drawing.PointF(490, y1));

                            y1 += 20;
                            pageFull.Canvas.DrawLine(pen, 35, y1, 570, y1);

                            // This prints at most _28n - 1 rows, so the list index stops at the
                            // list's end.
                            for (int i = 0; i < _28n - 1 && invoiceNoIndex < invoiceHistorys.Count; i++)
                            {
                                // With r at most 40, this page gets at most 39 rows, ending by
                                // 655. That leaves room for the 100-point totals block, which ends
                                // by 755.
                                InvoiceHistory invoiceHistoryCur = invoiceHistorys[invoiceNoIndex];
                                y1 += 15;
                                pageFull.Canvas.DrawString(invoiceHistoryCur.invoiceNo, font12, PdfBrushes.Black, new System.Drawing.PointF(70, y1));
                                pageFull.Canvas.DrawString(invoiceHistoryCur.PickupDate, font12, PdfBrushes.Black, new System.Drawing.PointF(180, y1));
                                pageFull.Canvas.DrawString(invoiceHistoryCur.Pieces, font12, PdfBrushes.Black, new System.Drawing.PointF(320, y1));
                                pageFull.Canvas.DrawString(invoiceHistoryCur.Total, font12, PdfBrushes.Black, new System.Drawing.PointF(390, y1));
                                pageFull.Canvas.DrawString(invoiceHistoryCur.Balance, font12, PdfBrushes.Black, new System.Drawing.PointF(480, y1));
                                invoiceNoIndex++;
                            }

                            // The totals use the same layout as in the short-list branch, measured
                            // from the last row on this page, or from the rule at 70 when no rows
                            // were printed.
                            y1 += 20;
                            pageFull.Canvas.DrawLine(pen, 35, y1, 570, y1);
                            y1 += 15;
                            pageFull.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                            pageFull.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                            y1 += 15;
                            pageFull.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                            pageFull.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                            y1 += 30;

                            pageFull.Canvas.DrawLine(pen, 300, y1, 570, y1);
                            y1 += 20;
                            pageFull.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                            pageFull.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));

                            string strDue = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                            // As in the short-list branch, the total goes into the Amount Due cell
                            // on page one, not on this closing page.
                            doc.Pages[0].Canvas.DrawString(strDue, font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 122));
                        }
                    }
                }
                else
                {
                    // With no invoices, the totals sit under the headings on page one: the rule at
                    // 300, the balance at 315, past due at 330, the short rule at 360 and Total
                    // Due at 380.
                    y1 += 20;
                    page.Canvas.DrawLine(pen, 35, y1, 570, y1);
                    y1 += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                    y1 += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));
                    y1 += 30;

                    page.Canvas.DrawLine(pen, 300, y1, 570, y1);
                    y1 += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new System.Drawing.PointF(220, y1));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new System.Drawing.PointF(475, y1));

                    string strDue = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);

                    // Fills page one's Amount Due cell, which in this case is on the only page.
                    doc.Pages[0].Canvas.DrawString(strDue, font12B, PdfBrushes.Black, new System.Drawing.PointF(485, 122));
                }
                #endregion

                // Save the pdf document.
                String fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                // The path is relative to the process's current directory, where the constructor
                // makes the Statements folder. The file is named with the date first, for example
                // 03.01.2024-Name.pdf.
                doc.SaveToFile(fileName);
            }
            catch (Exception err)
            {
                // err.ToString() includes the exception type, message and stack trace. Because the
                // save is the last step in the try, a failure before it leaves no statement file.
                MessageBox.Show("Account - createStatementForOnePerson() " + err.ToString());
            }
        }
        #endregion
    }
}
