/*
 * Lays out a customer's account statement as a Letter PDF with Spire.Pdf, then saves it, saves and
 * prints it, or drops it, depending on a mode number. It reads state kept elsewhere in the partial
 * class: the customer name and address strings, the billing-period date pickers, the last-payment
 * strings, the balance and past-due decimals, the font fields and the invoiceHistorys list, which
 * it clears and refills before drawing the table. Positions are absolute points tracked by running
 * y and addX counters. The table picks one of three layouts by row count, and the Amount Due cell
 * on page one is filled only after the totals are drawn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using MainModule.Common;
using System.Windows.Threading;
using System.Threading;
using Spire.Pdf.Graphics;
using System.Drawing;
using Spire.Pdf;
using System.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Globalization;
using Microsoft.Win32;
using static MainModule.Setup.Account;

namespace MainModule.Setup
{
    public partial class AccountBatchCredit : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// parCustomerID selects whose invoice rows fillInvoiceHistorys loads. parKinds picks the
        /// output: 1 writes statement.pdf in the current directory, 2 writes a dated file under
        /// Statements and prints it, 3 writes that dated file only, and any other value builds the
        /// document without saving it. Any exception, including one from a date picker with no
        /// date, ends in a message box rather than reaching the caller.
        /// </summary>
        private void createStatementForOnePerson(int parCustomerID, int parKinds)
        {
            try
            {
                // The whole statement is built in memory in this document, and nothing reaches
                // disk until the save at the end.
                PdfDocument doc = new PdfDocument();

                PdfMargins margins = new PdfMargins();
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                // Zero inches converts to zero points, so the top and left margins are 0 and every
                // coordinate below is measured from the page's top-left corner.
                margins.Top = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
                margins.Left = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
                // page starts as the first page. The Amount Due cell is later written through
                // doc.Pages[0], so it lands on this page even after more pages are added.
                PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margins);

                //Y position is 5 for header - 1
                float y = 5, addY = 10;

                // The title sits at a fixed x of 360 and y of 5. The y counter then steps down
                // from there through the business and customer blocks.
                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, y));

                // Newlines in the stored business name become spaces, so the name is one line of
                // text at x 30.
                string businessName = MainModule.Common.BusinessInfo.BusinessName.Replace('\n', ' ');
                // From y = 5 this steps to 39 for the business name, then 53 for the address, and
                // 65 for the city, state and zip line (14, then addY + 2 = 12).
                y += 34;
                page.Canvas.DrawString(businessName, font14B, PdfBrushes.Black, new PointF(30, y));
                y += 14;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(30, y));
                y += addY + 2;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.City + ", " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(30, y));

                // A 100-point gap comes before the customer block: the name at 165, the first
                // address line at 179 and the second at 189.
                y += 100;
                // Leading spaces are removed so the name starts at x 75, like the address lines
                // below it.
                page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, y));
                y += 14;
                page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(75, y));
                y += addY;
                page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(75, y));

                // The summary box on the right uses fixed y positions, not the y counter. Each of
                // the six labels sits 4 points below one of the horizontal rules drawn next, one
                // per 20-point row from 37 to 157.
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(305, 41));
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(305, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(305, 101));
                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(305, 141));
                // This 0.75-point pen is shared by every rule on every page of the statement.
                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                page.Canvas.DrawLine(pen, 295, 37, 585, 37);
                page.Canvas.DrawLine(pen, 295, 57, 585, 57);
                page.Canvas.DrawLine(pen, 295, 77, 585, 77);
                page.Canvas.DrawLine(pen, 295, 97, 585, 97);
                page.Canvas.DrawLine(pen, 295, 117, 585, 117);
                page.Canvas.DrawLine(pen, 295, 137, 585, 137);
                page.Canvas.DrawLine(pen, 295, 157, 585, 157);

                // Three verticals close the box: the left edge at 295, a divider at 455 between
                // labels and values, and the right edge at 585.
                page.Canvas.DrawLine(pen, 295, 38, 295, 157);
                page.Canvas.DrawLine(pen, 455, 38, 455, 157);
                page.Canvas.DrawLine(pen, 585, 38, 585, 157);

                // The due date is today plus 15 days, whatever billing period is selected.
                DateTime daDue = DateTime.Today.AddDays(15);
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 42));
                // SelectedDate.Value throws when either picker has no date, which sends control to
                // the catch block before anything is saved. No culture is passed here, so '/'
                // becomes the current culture's date separator.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToString("MM/dd/yy") + " - " + dpTo.SelectedDate.Value.ToString("MM/dd/yy"), font10, PdfBrushes.Black, new PointF(460, 62));
                // PadLeft(9) prefixes spaces up to nine characters, so "$12.50" becomes three
                // spaces followed by "$12.50".
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(485, 102));
                // The Amount Due row between these values is left empty for now. It is filled at y
                // 122 once the totals have been laid out.
                page.Canvas.DrawString(daDue.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 142));

                // Continuing from y 189, the return note is drawn at 239 and the dashed tear line
                // at 247, just above the fixed table header at 260.
                y += 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, new PointF(180, y));
                y += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(10, y));

                // invoiceHistorys is a shared field, so it is emptied before fillInvoiceHistorys
                // loads this customer's rows. The row count then picks one of the three layouts
                // below.
                invoiceHistorys.Clear();
                fillInvoiceHistorys(parCustomerID);

                // These header x positions (40, 150, 310, 390, 490) are repeated on each
                // continuation page and paired with row cells at 70, 180, 320, 390 and 480.
                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 260));
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 260));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 260));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 260));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 260));

                page.Canvas.DrawLine(pen, 35, 280, 570, 280);

                // addX is the vertical position of the current row. It starts at the header rule
                // at 280, and each row adds 15 before drawing, so the first row sits at 295.
                float addX = 280;
                if (invoiceHistorys.Count > 0)
                {
                    // With fewer than 31 rows, the whole table fits on the first page.
                    if (invoiceHistorys.Count < 31)
                    {
                        for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory components = invoiceHistorys[i];
                            addX += 15;
                            // An invoiceNo of "-1" marks a balance-forward row. It gets a label
                            // instead of a number, starts further left at x 30, and shows " 0"
                            // pieces.
                            if (components.invoiceNo == "-1")
                            {
                                page.Canvas.DrawString("Balance Forward", font12, PdfBrushes.Black, new PointF(30, addX));
                                page.Canvas.DrawString(components.PickupDate, font12, PdfBrushes.Black, new PointF(180, addX));
                                page.Canvas.DrawString(" 0", font12, PdfBrushes.Black, new PointF(320, addX));
                                page.Canvas.DrawString(components.Total, font12, PdfBrushes.Black, new PointF(390, addX));
                                page.Canvas.DrawString(components.Balance, font12, PdfBrushes.Black, new PointF(480, addX));
                            }
                            else
                            {
                                page.Canvas.DrawString(components.invoiceNo, font12, PdfBrushes.Black, new PointF(70, addX));
                                page.Canvas.DrawString(components.PickupDate, font12, PdfBrushes.Black, new PointF(180, addX));
                                page.Canvas.DrawString(components.Pieces, font12, PdfBrushes.Black, new PointF(320, addX));
                                page.Canvas.DrawString(components.Total, font12, PdfBrushes.Black, new PointF(390, addX));
                                page.Canvas.DrawString(components.Balance, font12, PdfBrushes.Black, new PointF(480, addX));
                            }
                        }
                        // When the totals would run past the page bottom, they go on a new page.
                        if (addX > 670)
                        {
                            // Because page is reassigned, the totals below go onto this new page
                            // from y 50. With 27 rows addX reaches 280 + 27 × 15 = 685, which
                            // triggers the move, while 26 rows (670) keep the totals on the first
                            // page.
                            page = doc.Pages.Add(PdfPageSize.Letter, margins);
                            addX = 50;
                        }
                        // The totals block takes 100 points below the last row: a rule at +20,
                        // Billing Period Balance at +15, Past Due at +15, a short rule at +30 and
                        // Total Due at +20. From 670 it ends at 770, inside the 792-point Letter
                        // page.
                        addX += 20;
                        page.Canvas.DrawLine(pen, 35, addX, 570, addX);
                        addX += 15;
                        // PadLeft(30) adds leading spaces up to 30 characters. The 25-character
                        // Billing Period Balance label gets 5 spaces and Past Due gets 19, which
                        // pushes the shorter labels right, toward the amounts at x 475.
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                        addX += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                        addX += 30;
                        page.Canvas.DrawLine(pen, 300, addX, 570, addX);
                        addX += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                        // Total Due is the sum of the two decimal fields, not a value read from
                        // any row. PadLeft(8) turns 123.45 into "  123.45".
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));

                        string moneyStr1 = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                        // This fills the Amount Due cell on the first page, at y 122 in the row
                        // between the rules at 117 and 137, with the same total plus a dollar
                        // sign.
                        doc.Pages[0].Canvas.DrawString(moneyStr1, font12B, PdfBrushes.Black, new PointF(485, 122));
                    }
                    else
                    {
                        // index is the next unread row. It carries across the first page, the full
                        // pages and the final page, so each row is taken once.
                        int index = 0;
                        // Rows past the first page's 30 are split into 45-row pages. For example,
                        // 100 rows leave 70 extra, so addLineCount = 1 and remainHistory = 25.
                        int addLineCount = (invoiceHistorys.Count - 30) / 45;
                        int remainHistory = (invoiceHistorys.Count - 30) % 45;

                        // A remainder above 40 counts one more full page, so those rows land on a
                        // continuation page and the final page holds only the totals. Otherwise
                        // one page is added. For 100 rows addLineCount becomes 2; for 116 rows (86
                        // extra, one full page, remainder 41) it becomes 3.
                        if (remainHistory > 40)
                        {
                            addLineCount += 2;
                        }
                        else
                        {
                            addLineCount += 1;
                        }

                        // The first page takes 31 rows, ending at 280 + 31 × 15 = 745, and index
                        // is 31 afterwards. These rows are drawn with their stored invoiceNo and
                        // Pieces, without the balance-forward label used in the shorter layout.
                        for (int i = 0; i < 31; i++)
                        {
                            InvoiceHistory component = invoiceHistorys[index++];
                            addX += 15;
                            page.Canvas.DrawString(component.invoiceNo, font12, PdfBrushes.Black, new PointF(70, addX));
                            page.Canvas.DrawString(component.PickupDate, font12, PdfBrushes.Black, new PointF(180, addX));
                            page.Canvas.DrawString(component.Pieces, font12, PdfBrushes.Black, new PointF(320, addX));
                            page.Canvas.DrawString(component.Total, font12, PdfBrushes.Black, new PointF(390, addX));
                            page.Canvas.DrawString(component.Balance, font12, PdfBrushes.Black, new PointF(480, addX));
                        }

                        // Starts at 1, so addLineCount - 1 full continuation pages are added, each
                        // with its own header and up to 45 rows.
                        for (int i = 1; i < addLineCount; i++)
                        {
                            // Each continuation page repeats the header at y 50 with its rule at
                            // 70. Forty-five rows then end at 70 + 45 × 15 = 745, the same bottom
                            // as the first page.
                            PdfPageBase page1 = doc.Pages.Add(PdfPageSize.Letter, margins);
                            addX = 50;
                            page1.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, addX));
                            page1.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, addX));
                            page1.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, addX));
                            page1.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, addX));
                            page1.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, addX));
                            addX += 20;
                            page1.Canvas.DrawLine(pen, 35, addX, 570, addX);

                            // The index < Count test ends a page early when rows run out. With 116
                            // rows, the second continuation page takes only 40.
                            for (int j = 0; j < 45 && index < invoiceHistorys.Count; j++)
                            {
                                InvoiceHistory component = invoiceHistorys[index++];
                                addX += 15;
                                page1.Canvas.DrawString(component.invoiceNo, font12, PdfBrushes.Black, new PointF(70, addX));
                                page1.Canvas.DrawString(component.PickupDate, font12, PdfBrushes.Black, new PointF(180, addX));
                                page1.Canvas.DrawString(component.Pieces, font12, PdfBrushes.Black, new PointF(320, addX));
                                page1.Canvas.DrawString(component.Total, font12, PdfBrushes.Black, new PointF(390, addX));
                                page1.Canvas.DrawString(component.Balance, font12, PdfBrushes.Black, new PointF(480, addX));
                            }
                        }

                        // Every increment of index is bounded by Count, so this test holds after
                        // the loops above and the final page with the totals is added.
                        if (index <= invoiceHistorys.Count)
                        {
                            PdfPageBase page2 = doc.Pages.Add(PdfPageSize.Letter, margins);
                            addX = 50;
                            page2.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, addX));
                            page2.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, addX));
                            page2.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, addX));
                            page2.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, addX));
                            page2.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, addX));
                            addX += 20;
                            page2.Canvas.DrawLine(pen, 35, addX, 570, addX);

                            // The last page draws up to remainHistory - 1 rows, starting from where
                            // index stopped after the full pages.
                            for (int j = 0; j < remainHistory - 1 && index < invoiceHistorys.Count; j++)
                            {
                                // For 100 rows, index arrives here at 76, and the loop draws rows
                                // 76 through 99, which is the end of the list.
                                InvoiceHistory component = invoiceHistorys[index++];
                                addX += 15;
                                page2.Canvas.DrawString(component.invoiceNo, font12, PdfBrushes.Black, new PointF(70, addX));
                                page2.Canvas.DrawString(component.PickupDate, font12, PdfBrushes.Black, new PointF(180, addX));
                                page2.Canvas.DrawString(component.Pieces, font12, PdfBrushes.Black, new PointF(320, addX));
                                page2.Canvas.DrawString(component.Total, font12, PdfBrushes.Black, new PointF(390, addX));
                                page2.Canvas.DrawString(component.Balance, font12, PdfBrushes.Black, new PointF(480, addX));
                            }
                            // The totals follow the last row drawn, or the header rule at 70 when
                            // no rows remain, using the same 100-point block as the shorter
                            // layout.
                            addX += 20;
                            page2.Canvas.DrawLine(pen, 35, addX, 570, addX);
                            addX += 15;
                            page2.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                            page2.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                            addX += 15;
                            page2.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                            page2.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                            addX += 30;
                            page2.Canvas.DrawLine(pen, 300, addX, 570, addX);
                            addX += 20;
                            page2.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                            page2.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));

                            string moneyStr2 = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            // As in the other layouts, the combined total goes into the Amount Due
                            // cell on the first page, not on page2.
                            doc.Pages[0].Canvas.DrawString(moneyStr2, font12B, PdfBrushes.Black, new PointF(485, 122));
                        }
                    }
                }
                else
                {
                    // With no invoice rows, the totals follow the header rule directly, starting
                    // 20 points below 280, all on the first page.
                    addX += 20;
                    page.Canvas.DrawLine(pen, 35, addX, 570, addX);
                    addX += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                    addX += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));
                    addX += 30;
                    page.Canvas.DrawLine(pen, 300, addX, 570, addX);
                    addX += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, addX));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, addX));

                    string moneyStr = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                    doc.Pages[0].Canvas.DrawString(moneyStr, font12B, PdfBrushes.Black, new PointF(485, 122));
                }

                // path stays empty for a parKinds value outside 1 to 3, and the document is then
                // neither saved nor printed.
                string path = "";

                switch (parKinds)
                {
                    case 1:
                        // Mode 1 uses one fixed name in the current directory for every customer.
                        path = Environment.CurrentDirectory + "\\statement.pdf";
                        doc.SaveToFile(path);
                        break;
                    case 2:
                        // The path is relative to the current directory, where the screen makes its
                        // "Statements" folder. The customer's trimmed name becomes part of the file
                        // name, and the date uses dots because slashes cannot appear in a file
                        // name.
                        path = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", System.Globalization.CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        doc.SaveToFile(path);
                        // This blocks the calling thread for three seconds between the save and
                        // the print.
                        Thread.Sleep(3000);
                        // The print comes from the document object through its PrintDocument,
                        // using that object's current printer settings.
                        doc.PrintDocument.Print();
                        break;
                    case 3:
                        // Mode 3 builds the same dated path as mode 2, so two statements for the
                        // same customer on the same day share one file name.
                        path = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", System.Globalization.CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        doc.SaveToFile(path);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // The message shows the method name and the full exception text with its stack
                // trace, and the void method returns without telling the caller that it failed.
                System.Windows.MessageBox.Show("Account - createStatementForOnePerson() " + e.ToString());
            }
        }
    }
}
