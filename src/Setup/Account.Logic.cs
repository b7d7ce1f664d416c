/*
 * Builds a one-customer billing statement as a Letter-size PDF with Spire.Pdf and saves it to a
 * relative path. It draws the business and customer header and a boxed summary table first. Then
 * it lays the invoice rows under column headings, moving to new pages when they run out of room,
 * and ends with a totals block. Besides the date pickers, it reads the fonts, customer and
 * business fields, last-payment strings, decBalance and decPastDue as they already stand on the
 * class. Only the invoiceHistorys list is rebuilt here, and that happens before any row is drawn.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

using MainModule.Common;

using Spire.Pdf;
using Spire.Pdf.Graphics;

namespace MainModule.Setup
{
    /// <summary>
    /// Account.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Account : UserControl
    {
        #region MyRegion
        /// <summary>
        /// Both dpFrom and dpTo need a selected date. SelectedDate is nullable, and reading .Value
        /// with no date throws InvalidOperationException. The catch block at the end then reports
        /// it, and no file is written.
        /// </summary>
        private void createStatementForOnePerson_OLD()
        {
            try
            {
                PdfDocument doc = new PdfDocument();

                // Coordinates below are in points measured from the page's top-left corner, with y
                // growing downward. A Letter page is 612 by 792 points. Only Top and Left are set,
                // and converting 0 inches gives 0 points.
                PdfMargins margin = new PdfMargins();
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                margin.Top = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
                margin.Left = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);

                // Every later page is added with this same size and margin, so the same x
                // positions line up on all pages.
                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margin);


                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, 360, 5);
                page.Canvas.DrawString(BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new PointF(5, 20));
                page.Canvas.DrawString(BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(5, 34));
                page.Canvas.DrawString(BusinessInfo.City + ", " + BusinessInfo.State + " " + BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(5, 42));

                // A null customerName throws NullReferenceException at TrimStart, which lands in
                // the catch block below.
                page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(60, 80));
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(60, 94));
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(60, 104));


                // The labels sit 20 points apart, starting at y = 41. Each one is 4 points below
                // the horizontal rule drawn above its row.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(290, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(290, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(290, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(290, 101));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(290, 121));

                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.750f);
                // Six rules from y = 37 to 137, 20 points apart, bound five rows. The vertical
                // lines at x = 280, 440 and 570 split them into a label column and a value column.
                page.Canvas.DrawLine(pen, 280, 37, 570, 37);
                page.Canvas.DrawLine(pen, 280, 57, 570, 57);
                page.Canvas.DrawLine(pen, 280, 77, 570, 77);
                page.Canvas.DrawLine(pen, 280, 97, 570, 97);
                page.Canvas.DrawLine(pen, 280, 117, 570, 117);
                page.Canvas.DrawLine(pen, 280, 137, 570, 137);

                page.Canvas.DrawLine(pen, 280, 38, 280, 137);
                page.Canvas.DrawLine(pen, 440, 38, 440, 137);
                page.Canvas.DrawLine(pen, 570, 38, 570, 137);

                // invoiceHistorys is a class field. It is emptied and then filled for customerID
                // here, and every row count and index used below reads it after this call.
                invoiceHistorys.Clear();
                fillInvoiceHistorys(customerID);

                // The due date is always 15 days after today's date, whatever billing period is
                // chosen.
                DateTime dueDate = DateTime.Today.AddDays(15);

                // The invariant culture keeps this date as MM/dd/yyyy with slashes. The billing
                // period on the next line uses ToShortDateString, which follows the current
                // culture.
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(470, 42));
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToShortDateString() + " - " + dpTo.SelectedDate.Value.ToShortDateString(), font10, PdfBrushes.Black, new PointF(445, 62));
                // Page_LastPayment is drawn on the row labelled Last Payment Amt and
                // Page_LastPaidDate on the Last Payment Date row, following the y positions of the
                // labels above.
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(470, 102));
                // Page_LastPayment is printed as the string it already is, with only a dollar sign
                // in front.
                page.Canvas.DrawString("$" + Page_LastPayment, font12B, PdfBrushes.Black, new PointF(490, 82));
                page.Canvas.DrawString(dueDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(470, 122));

                // The headings sit at y = 220. The data columns below are drawn at their own x
                // offsets, for example invoice numbers at 70 under a heading at 40.
                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 220));
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 220));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 220));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 220));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 220));

                page.Canvas.DrawLine(pen, 35, 240, 570, 240);
                // ypoint starts at the rule under the headings. Each row adds 15 before drawing,
                // so the first row lands at y = 255.
                float ypoint = 240;


                if (invoiceHistorys.Count > 0)
                {
                    // Fewer than 33 invoices fit on the first page under the header table at y =
                    // 240. Each row adds 15 points, so 32 rows end at y = 720, and the totals move
                    // to a new page when they would pass the page bottom.
                    if (invoiceHistorys.Count < 33)
                    {
                        // This branch is for 1 to 32 invoices. All of them go on the first page,
                        // ending at y = 240 + 15 × count.
                        for (int k = 0; k < invoiceHistorys.Count; k++)
                        {
                            InvoiceHistory invoiceHistory = invoiceHistorys[k];
                            ypoint = ypoint + 15;
                            page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, ypoint));
                            page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, ypoint));
                        }

                        // The totals block and its last line must end above the 792-point page
                        // height, or the block starts on a new page.
                        if (ypoint + 115 > 792)
                        {
                            // Worked cases: 29 rows end at 675, and 675 + 115 = 790 still fits. 30
                            // rows end at 690, and 805 is over 792, so the totals start at y = 50
                            // on a fresh page.
                            page = doc.Pages.Add(PdfPageSize.Letter, margin);
                            ypoint = 50;
                        }

                        // The totals block steps down 20 to a rule, then 15 to the balance, 15 to
                        // past due, 30 to a short rule and 20 to the total. That is 100 points in
                        // all, starting from ypoint.
                        ypoint = ypoint + 20;
                        page.Canvas.DrawLine(pen, 35, ypoint, 570, ypoint); ypoint = ypoint + 15;
                        // PadLeft(30) fills each label out to 30 characters with leading spaces.
                        // PadLeft(8) does the same for the amounts, pushing shorter text to the
                        // right.
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                        ypoint = ypoint + 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                        ypoint = ypoint + 30;
                        page.Canvas.DrawLine(pen, 300, ypoint, 570, ypoint);
                        ypoint = ypoint + 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                        // The total due is decPastDue plus decBalance, formatted with two decimals
                        // and a '.' separator. For example, 12.5 + 100 prints as "  112.50".
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));

                    }
                    else
                    {
                        int j = 0;
                        // Invoices beyond the first 32 are counted in pages of 45. With 100
                        // invoices, 68 / 45 gives 1 and the remainder is 23. A remainder over 40
                        // adds two pages, otherwise one, so 100 invoices give nPage = 2.
                        int nPage = (invoiceHistorys.Count - 32) / 45;
                        int remain = (invoiceHistorys.Count - 32) % 45;

                        if (remain > 40)
                        nPage += 2;
                        else
                        nPage++;


                        // The first page takes 33 rows, indexes 0 to 32, ending at y = 735. This
                        // leaves j at 33 for the loops that follow.
                        for (; j < 33; j++)
                        {
                            InvoiceHistory invoiceHistory = invoiceHistorys[j];
                            ypoint = ypoint + 15;
                            page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, ypoint));
                            page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, ypoint));
                            page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, ypoint));
                        }

                        // This starts at 1 because the first page already exists. It adds nPage -
                        // 1 pages of up to 45 rows, stopping at the end of the list, and j carries
                        // on from where the first page stopped.
                        for (int k = 1; k < nPage; k++)
                        {
                            // Each extra page repeats the column headings at y = 50 and the rule
                            // at 70. Its rows then start at 85.
                            page = doc.Pages.Add(PdfPageSize.Letter, margin);

                            ypoint = 50;
                            page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, ypoint));
                            page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, ypoint));
                            page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, ypoint));
                            page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, ypoint));
                            page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, ypoint));

                            ypoint = ypoint + 20;
                            page.Canvas.DrawLine(pen, 35, ypoint, 570, ypoint);

                            // The j < invoiceHistorys.Count test stops early at the end of the
                            // list. With 118 invoices, nPage is 3: two pages take j from 33 to 78
                            // and then to 118.
                            for (int l = 0; l < 45 && j < invoiceHistorys.Count; l++)
                            {
                                InvoiceHistory invoiceHistory = invoiceHistorys[j];
                                ypoint = ypoint + 15;
                                page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, ypoint));
                                page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, ypoint));

                                j++;
                            }
                        }

                        // The tail page takes any invoices left after the full pages and always
                        // carries the totals.
                        if (j <= invoiceHistorys.Count)
                        {
                            // j never passes invoiceHistorys.Count, since every loop that raises
                            // it also checks it. So this test always holds and the tail page is
                            // always added. With 118 invoices it holds no rows, only headings and
                            // totals.
                            page = doc.Pages.Add(PdfPageSize.Letter, margin);

                            ypoint = 50;
                            page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, ypoint));
                            page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, ypoint));
                            page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, ypoint));
                            page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, ypoint));
                            page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, ypoint));

                            ypoint = ypoint + 20;
                            page.Canvas.DrawLine(pen, 35, ypoint, 570, ypoint);

                            // This prints up to remain - 1 rows, stopping at the end of the list.
                            // With 100 invoices that is 22 rows, taking j from 78 to 100, which is
                            // the end of the list.
                            for (int l = 0; l < remain - 1 && j < invoiceHistorys.Count; l++)
                            {
                                InvoiceHistory invoiceHistory = invoiceHistorys[j];
                                ypoint = ypoint + 15;
                                page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, ypoint));
                                page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, ypoint));
                                page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, ypoint));

                                j++;
                            }

                            // These are the same totals as on the short path, starting 20 points
                            // below the last row on the tail page.
                            ypoint = ypoint + 20;
                            page.Canvas.DrawLine(pen, 35, ypoint, 570, ypoint); ypoint = ypoint + 15;
                            page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                            page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                            ypoint = ypoint + 15;
                            page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                            page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                            ypoint = ypoint + 30;
                            page.Canvas.DrawLine(pen, 300, ypoint, 570, ypoint);
                            ypoint = ypoint + 20;
                            page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                            page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                        }
                    }

                }
                else
                {
                    // With no invoices, the totals follow straight after the heading rule at y =
                    // 240 on the first page, with no rows between.
                    ypoint = ypoint + 20;
                    page.Canvas.DrawLine(pen, 35, ypoint, 570, ypoint); ypoint = ypoint + 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                    ypoint = ypoint + 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                    ypoint = ypoint + 30;
                    page.Canvas.DrawLine(pen, 300, ypoint, 570, ypoint);
                    ypoint = ypoint + 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, ypoint));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, ypoint));
                }

                // The path is relative, so it resolves two folders above the process's current
                // working directory.
                string file = "..\\..\\statement.pdf";
                doc.SaveToFile(file);

            }
            catch (Exception ex)
            {
                // Any exception in building or saving comes here, including a null field, an
                // unselected date or an I/O error on save. It shows the full exception text in a
                // message box, and the method then returns normally.
                MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
            }
        }
        #endregion
    }
}
