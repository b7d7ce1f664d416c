/*
 * Draws a billing statement PDF for one customer with Spire.Pdf, then saves it, or saves and
 * prints it, depending on parKinds. All layout uses fixed point coordinates: a business header and
 * the customer's address on the left, a bordered summary box on the right, then a table of rows
 * from the shared invoiceHistorys list after fillInvoiceHistorys is called with the customer ID.
 * Besides that list, it reads form state: the date pickers, customerName, the address lines, the
 * last-payment fields and the decBalance and decPastDue totals. Up to 30 rows go on the first
 * page. Longer histories continue on pages of 45 rows, and a final page holds the leftover rows
 * and the totals.
 */
namespace MainModule.Setup {
    using System;
    using MainModule.Common;
    using Spire.Pdf;
    using Spire.Pdf.Graphics;
    using System.Drawing;
    using System.Threading;
    using System.Globalization;
    using System.Windows.Controls;

    public partial class Account : UserControl
    {
        private void createStatementForOnePerson_0602_2017(int parCustomerID, int parKinds)
        {
            try
            {
                // Only Top and Left are set. Converting 0 cm gives 0 points, so the drawing
                // coordinates below are measured from the page's top-left corner.
                PdfDocument doc = new PdfDocument();
                PdfMargins margin = new PdfMargins();
                PdfUnitConvertor convertor = new PdfUnitConvertor();
                margin.Top = convertor.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margin.Left = convertor.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);

                PdfPageBase page = null;

                // page is reassigned on the short path when the totals move to a second page, so
                // later drawing through page goes to whichever page is current.
                page = doc.Pages.Add(PdfPageSize.Letter, margin);

                // startY steps down the left-hand header: 5, 39, 53, 65, then 165, 179 and 189 for
                // the customer block, and 239 and 247 for the tear-off note and dashed line.
                float startY = 5;
                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, startY));

                // Newlines become spaces so a multi-line business name is drawn on a single line.
                string strTitle = MainModule.Common.BusinessInfo.BusinessName.Replace('\n', ' ');
                startY = startY + 34;
                page.Canvas.DrawString(strTitle, font14B, PdfBrushes.Black, new PointF(30, startY));

                startY = startY + 14;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(30, startY));
                startY = startY + 12;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.City + ", " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(30, startY));

                startY = startY + 100;
                // Leading spaces are stripped from the customer name here. The file name built
                // further down uses Trim, which strips both ends.
                page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, startY));
                startY = startY + 14;
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(75, startY));
                startY = startY + 10;
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(75, startY));

                // The labels sit at fixed y values 4 points below each horizontal rule drawn next,
                // so each label falls inside one of the six 20-point rows of the box.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(305, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(305, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(305, 101));
                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(305, 141));

                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                // Seven rules 20 points apart, from y 37 to 157, make six rows. The vertical rules
                // at x 295, 455 and 585 split them into a label column and a value column.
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

                // The due date is always 15 days after today, whatever billing period the pickers
                // hold.
                DateTime duedate = DateTime.Today.AddDays(15);

                // The value cells are left empty for the Amount Due row, at y 122. That cell is
                // filled at the end of whichever branch draws the totals.
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 42));
                // SelectedDate.Value throws if either picker has no date, and the catch below
                // reports it. This format has no invariant culture, so the current culture's date
                // separator replaces the slash.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToString("MM/dd/yy") + " - " + dpTo.SelectedDate.Value.ToString("MM/dd/yy"), font10, PdfBrushes.Black, new PointF(460, 62));
                // PadLeft(9) adds leading spaces up to nine characters, so "$12.50" (six
                // characters) gets three spaces in front.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(485, 102));
                page.Canvas.DrawString(duedate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 142));

                startY += 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, new PointF(180, startY));

                startY += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(10, startY));

                // invoiceHistorys is a field shared with fillInvoiceHistorys. It is emptied before
                // the refill, and every row and count below is read from it.
                invoiceHistorys.Clear();
                fillInvoiceHistorys(parCustomerID);

                // Column headings sit at y 260 and the table rule at 280. The row x positions
                // below line up under these headings.
                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 260));
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 260));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 260));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 260));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 260));

                page.Canvas.DrawLine(pen, 35, 280, 570, 280);

                // nowPos starts on the table rule, and each row adds 15 first, so the first row is
                // drawn at y 295.
                float nowPos = 280;
                // With no rows, the else branch at the end draws the totals directly under the
                // table rule.
                if (invoiceHistorys.Count > 0)
                {
                    // With 1 to 30 rows, every row fits on page one: 30 rows put the last one at
                    // 280 + 15 × 30 = 730.
                    if (invoiceHistorys.Count < 31)
                    {
                        for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory history = invoiceHistorys[i];
                            nowPos += 15;

                            // A row whose invoiceNo is "-1" is printed as a Balance Forward line,
                            // shifted left to x 30 and with " 0" in the Pieces column instead of
                            // the row's Pieces value.
                            if (history.invoiceNo == "-1")
                            {
                                page.Canvas.DrawString("Balance Forward", font12, PdfBrushes.Black, new PointF(30, nowPos));
                                page.Canvas.DrawString(history.PickupDate, font12, PdfBrushes.Black, new PointF(180, nowPos));
                                page.Canvas.DrawString(" 0", font12, PdfBrushes.Black, new PointF(320, nowPos));
                                page.Canvas.DrawString(history.Total, font12, PdfBrushes.Black, new PointF(390, nowPos));
                                page.Canvas.DrawString(history.Balance, font12, PdfBrushes.Black, new PointF(480, nowPos));
                            }
                            else
                            {
                                page.Canvas.DrawString(history.invoiceNo, font12, PdfBrushes.Black, new PointF(70, nowPos));
                                page.Canvas.DrawString(history.PickupDate, font12, PdfBrushes.Black, new PointF(180, nowPos));
                                page.Canvas.DrawString(history.Pieces, font12, PdfBrushes.Black, new PointF(320, nowPos));
                                page.Canvas.DrawString(history.Total, font12, PdfBrushes.Black, new PointF(390, nowPos));
                                page.Canvas.DrawString(history.Balance, font12, PdfBrushes.Black, new PointF(480, nowPos));
                            }
                        }
                        // Past 26 rows the totals block goes to a new page starting at y 50. With
                        // 27 rows the last row is at 685, and the totals would otherwise run from
                        // 705 down to 790.
                        if (invoiceHistorys.Count > 26)
                        {
                            page = doc.Pages.Add(PdfPageSize.Letter, margin);
                            nowPos = 50;
                        }
                        // The totals block takes 100 points below the last row: rule at +20,
                        // balance at +35, past due at +50, a short rule at +80 and Total Due at
                        // +100.
                        nowPos += 20;
                        page.Canvas.DrawLine(pen, 35, nowPos, 570, nowPos);

                        nowPos += 15;
                        // PadLeft(30) pads the 25-character label with 5 leading spaces. "Past Due
                        // : " gets 19 and "Total Due : " gets 18.
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                        // Amounts use the invariant "0.00" format and are padded to 8 characters,
                        // so 12.5 is drawn as "   12.50".
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                        nowPos += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                        nowPos += 30;
                        page.Canvas.DrawLine(pen, 300, nowPos, 570, nowPos);

                        nowPos += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                        // Total Due is the sum of decPastDue and decBalance. The table rows are
                        // not added up here.
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                        string strTotal = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                        // The Total Due is written again into the Amount Due cell of the first
                        // page's header box, at y = 122. This is always doc.Pages[0], even when
                        // the totals block itself lands on a later page.
                        doc.Pages[0].Canvas.DrawString(strTotal, font12B, PdfBrushes.Black, new PointF(485, 122));
                    }
                    else
                    {
                        int j = 0;
                        // Rows past the first 30 are split into whole 45-row pages and a leftover.
                        // With 75 rows: 45 / 45 = 1 full page and remainder 0. With 31 rows: 0
                        // full pages and remainder 1.
                        int pageCnt = ((invoiceHistorys.Count - 30) / 45);
                        int remainder = ((invoiceHistorys.Count - 30) % 45);


                        // pageCnt is then raised by 1, and the loop below adds pageCnt - 1 full
                        // pages. With 100 rows pageCnt becomes 2, so one 45-row page follows page
                        // one and then the remainder page.
                        if (remainder > 40)
                        {
                            // Both branches add 1, so pageCnt always ends one above the quotient,
                            // whatever the remainder.
                            pageCnt++;
                        }
                        else
                        {
                            pageCnt++;
                        }


                        // This loop always draws exactly 30 rows on page one, leaving j at 30. It
                        // is reached only when there are at least 31 rows, so the index stays in
                        // range. Rows here are drawn without the "-1" Balance Forward check used
                        // on the short path.
                        for (; j < 30; j++)
                        {
                            InvoiceHistory curP = invoiceHistorys[j];

                            nowPos += 15;
                            page.Canvas.DrawString(curP.invoiceNo, font12, PdfBrushes.Black, new PointF(70, nowPos));
                            page.Canvas.DrawString(curP.PickupDate, font12, PdfBrushes.Black, new PointF(180, nowPos));
                            page.Canvas.DrawString(curP.Pieces, font12, PdfBrushes.Black, new PointF(320, nowPos));
                            page.Canvas.DrawString(curP.Total, font12, PdfBrushes.Black, new PointF(390, nowPos));
                            page.Canvas.DrawString(curP.Balance, font12, PdfBrushes.Black, new PointF(480, nowPos));
                        }

                        // Runs pageCnt - 1 times, which equals the number of whole 45-row pages.
                        // With 31 to 74 rows it does not run at all.
                        for (int pi = 1; pi < pageCnt; pi++)
                        {
                            // Each continuation page repeats the column headings at y 50 and the
                            // rule at 70, so its rows start at 85 and the 45th lands at 85 + 15 ×
                            // 44 = 745.
                            PdfPageBase page2 = doc.Pages.Add(PdfPageSize.Letter, margin);

                            nowPos = 50;

                            page2.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, nowPos));
                            page2.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, nowPos));
                            page2.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, nowPos));
                            page2.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, nowPos));
                            page2.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, nowPos));

                            nowPos += 20;
                            page2.Canvas.DrawLine(pen, 35, nowPos, 570, nowPos);

                            // This loop takes 45 consecutive rows starting at the shared j and
                            // leaves j pointing at the first row after them.
                            for (int i = 0; i < 45; i++)
                            {
                                InvoiceHistory history = invoiceHistorys[j];

                                nowPos += 15;

                                page2.Canvas.DrawString(history.invoiceNo, font12, PdfBrushes.Black, new PointF(70, nowPos));
                                page2.Canvas.DrawString(history.PickupDate, font12, PdfBrushes.Black, new PointF(180, nowPos));
                                page2.Canvas.DrawString(history.Pieces, font12, PdfBrushes.Black, new PointF(320, nowPos));
                                page2.Canvas.DrawString(history.Total, font12, PdfBrushes.Black, new PointF(390, nowPos));
                                page2.Canvas.DrawString(history.Balance, font12, PdfBrushes.Black, new PointF(480, nowPos));

                                j++;
                            }
                        }

                        // The closing totals are drawn on a last page added after the full
                        // pages, below any rows that are left.
                        if (j <= invoiceHistorys.Count)
                        {
                            PdfPageBase page2 = doc.Pages.Add(PdfPageSize.Letter, margin);

                            nowPos = 50;

                            page2.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, nowPos));
                            page2.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, nowPos));
                            page2.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, nowPos));
                            page2.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, nowPos));
                            page2.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, nowPos));

                            nowPos += 20;

                            page2.Canvas.DrawLine(pen, 35, nowPos, 570, nowPos);

                            // This loop runs remainder times, starting from the shared j, and
                            // draws the rows the earlier loops left.
                            for (int i = 0; i < remainder; i++)
                            {
                                // Across all three loops, j walks every row exactly once. With 100
                                // rows, it covers 0–29 on page one, 30–74 on page two and 75–99
                                // here.
                                InvoiceHistory history = invoiceHistorys[j];

                                nowPos += 15;

                                page2.Canvas.DrawString(history.invoiceNo, font12, PdfBrushes.Black, new PointF(70, nowPos));
                                page2.Canvas.DrawString(history.PickupDate, font12, PdfBrushes.Black, new PointF(180, nowPos));
                                page2.Canvas.DrawString(history.Pieces, font12, PdfBrushes.Black, new PointF(320, nowPos));
                                page2.Canvas.DrawString(history.Total, font12, PdfBrushes.Black, new PointF(390, nowPos));
                                page2.Canvas.DrawString(history.Balance, font12, PdfBrushes.Black, new PointF(480, nowPos));

                                j++;
                            }

                            // A final page with more than 40 rows pushes the totals to yet another
                            // page. With exactly 40 rows the last row is at 85 + 15 × 39 = 670,
                            // and Total Due is drawn at 770.
                            if (remainder > 40)
                            {
                                page2 = doc.Pages.Add(PdfPageSize.Letter, margin);
                                nowPos = 50;
                            }

                            nowPos += 20;

                            page2.Canvas.DrawLine(pen, 35, nowPos, 570, nowPos);

                            nowPos += 15;
                            page2.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                            page2.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                            nowPos += 15;
                            page2.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                            page2.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                            nowPos += 30;
                            page2.Canvas.DrawLine(pen, 300, nowPos, 570, nowPos);

                            nowPos += 20;
                            page2.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                            page2.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                            string strTotal = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            // The final page is never page 0 here, so this write always lands on a
                            // different page from the totals block.
                            doc.Pages[0].Canvas.DrawString(strTotal, font12B, PdfBrushes.Black, new PointF(485, 122));
                        }
                    }
                }
                else
                {
                    // On this path nowPos is still 280, so the rule goes at 300 and Total Due at
                    // 380 on the first page.
                    nowPos += 20;
                    page.Canvas.DrawLine(pen, 35, nowPos, 570, nowPos);

                    nowPos += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                    nowPos += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                    nowPos += 30;
                    page.Canvas.DrawLine(pen, 300, nowPos, 570, nowPos);

                    nowPos += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, nowPos));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, nowPos));

                    string strTotal = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                    // With no rows, the Amount Due cell still shows decPastDue plus decBalance.
                    doc.Pages[0].Canvas.DrawString(strTotal, font12B, PdfBrushes.Black, new PointF(485, 122));
                }

                string fileName = "";
                // 1 writes statement.pdf in the current directory. 2 writes a dated file under
                // Statements and prints it. 3 writes the dated file only. Any other value draws
                // the document but saves nothing.
                switch (parKinds)
                {
                    case 1:
                        fileName = Environment.CurrentDirectory + "\\statement.pdf";
                        doc.SaveToFile(fileName);
                        break;
                    case 2:
                        // The path is relative, so it resolves against the process's current
                        // directory. The name is today's date in MM.dd.yyyy form, a dash, the
                        // trimmed customer name and ".pdf".
                        fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        doc.SaveToFile(fileName);
                        // Blocks the calling thread for three seconds between saving and sending
                        // the document to the printer.
                        Thread.Sleep(3000);
                        doc.PrintDocument.Print();
                        break;
                    case 3:
                        fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        doc.SaveToFile(fileName);
                        break;
                }
            }
            catch (Exception ez)
            {
                // Any exception from the drawing, the date pickers, the save or the print ends
                // here. The message box shows the full ToString, which includes the exception type
                // and stack trace. Nothing is rethrown.
                System.Windows.MessageBox.Show("Account - createStatementForOnePerson() " + ez.ToString());
            }
        }
    }
}
