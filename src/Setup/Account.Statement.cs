/*
 * Builds a one-customer account statement as a Letter-size PDF with Spire.Pdf, then writes it,
 * writes and prints it, or discards it, depending on a mode number. Business details come from
 * Common.BusinessInfo and Options; the customer address, the two date pickers, last-payment text,
 * balance and past-due amounts and the invoice list come from members of the Account control. Page
 * one holds the business header, the customer block, a six-row summary grid, a tear-off line and
 * the invoice table. Longer lists spill onto continuation pages of up to 45 rows, with the totals
 * on the last page. Any exception is caught and shown in a message box.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;
using System.Drawing;
using System.Threading;
using System.Windows.Media.Effects;
using Spire.Pdf.Graphics;
using Spire.Pdf;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for Account.xaml
    /// </summary>
    public partial class Account : UserControl
    {
        /// <summary>
        /// Draws every element at fixed point coordinates. The y variable tracks the left-hand
        /// header and address block, while the summary grid and the invoice table use absolute
        /// positions. parKinds decides what happens to the finished document: 1 writes
        /// statement.pdf, 2 writes a dated file and prints, and 3 writes the dated file only. Any
        /// other value builds the document and then drops it.
        /// </summary>
        private void createStatementForOnePerson(int parCustomerID, int parKinds)
        {
            // Everything, including the file write and the printing, runs inside this try, so a
            // failure at any step ends in the message box instead of reaching the caller.
            try
            {
                //parKinds
                //1 Preview Only
                //2 Preview and Print
                //3 Preview and Save
                PdfDocument pdf = new PdfDocument();
                PdfMargins margin = new PdfMargins();
                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                // Converting 0 cm gives 0 points, so the page has no top or left margin and each
                // coordinate below is an offset from the paper's top-left corner.
                margin.Top = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margin.Left = unitCvtr.ConvertUnits(0.0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                // A Letter page is 612 by 792 points; that height is what limits the row counts
                // and the totals placement further down.
                PdfPageBase page = pdf.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);

                // y is a running baseline for the left-hand header: the title lands at 39, the
                // address at 53, the city line at 65 and the phone at 85.
                float y = 5;
                page.Canvas.DrawString("Account Billing Invoice", font10, PdfBrushes.Black, new PointF(360, y));

                // Newlines in the business name become spaces, so a multi-line name prints as one
                // line of title text.
                string title = Common.BusinessInfo.BusinessName.Replace('\n', ' ');

                y = y + 34;
                page.Canvas.DrawString(title, font14B, PdfBrushes.Black, new PointF(30, y));

                y = y + 14;
                page.Canvas.DrawString(Common.BusinessInfo.Address, font10, PdfBrushes.Black, new PointF(30, y));
                y = y + 12;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.City + ", " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode, font10, PdfBrushes.Black, new PointF(30, y));

                y = y + 20;
                page.Canvas.DrawString("Phone # : " + MainModule.Common.BusinessInfo.PhoneNo, font10, PdfBrushes.Black, new PointF(30, y));

                // The two-address layout is used only when the ship-to line is longer than five
                // characters and differs from the main address line; an empty or short ship-to
                // line takes the else branch. Both branches add the same 104 points to y (80 + 14
                // + 10), ending at 189, so the tear-off text below lands at the same height either
                // way.
                if (shipToAddressLine1.Length > 5 && addressLine1 != shipToAddressLine1)
                {

                    y += 80f;
                    page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, y));
                    y += 14f;
                    page.Canvas.DrawString(shipToAddressLine1, font12, PdfBrushes.Black, new PointF(75, y));
                    y += 10f;
                    page.Canvas.DrawString(shipToAddressLine2, font12, PdfBrushes.Black, new PointF(75, y));
                    // Drawn at y - 14 (175), close to the first address line at 179, but in the
                    // right-hand column at x 300.
                    page.Canvas.DrawString("Ship To : " + addressLine1, font12, PdfBrushes.Black, new PointF(300, y - 14));
                    page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(373, y));
                }
                else
                {
                    y += 80f;
                    page.Canvas.DrawString(customerName.TrimStart(), font14B, PdfBrushes.Black, new PointF(75, y));
                    y += 14f;
                    page.Canvas.DrawString(addressLine1, font12, PdfBrushes.Black, new PointF(75, y));
                    y += 10f;
                    page.Canvas.DrawString(addressLine2, font12, PdfBrushes.Black, new PointF(75, y));
                }



                //draw pay
                page.Canvas.DrawString("Date ", font12B, PdfBrushes.Black, new PointF(305, 41));
                // Labels sit in the grid's left column at x 305, one every 20 points starting with
                // Date at 41, each 4 points below the rule above it.
                page.Canvas.DrawString("Billing Period ", font12B, PdfBrushes.Black, new PointF(305, 61));
                page.Canvas.DrawString("Last Payment Amt", font12B, PdfBrushes.Black, new PointF(305, 81));
                page.Canvas.DrawString("Last Payment Date ", font12B, PdfBrushes.Black, new PointF(305, 101));
                page.Canvas.DrawString("Amount Due ", font12B, PdfBrushes.Black, new PointF(305, 121));
                page.Canvas.DrawString("Due Date ", font12B, PdfBrushes.Black, new PointF(305, 141));

                // This 0.75-point pen draws the summary grid. Seven horizontal rules from 37 to
                // 157, spaced 20 points apart, bound six rows, and vertical lines at 295, 455 and
                // 585 split them into a label column and a value column.
                PdfPen linepen = new PdfPen(PdfBrushes.Black, 0.75f);
                page.Canvas.DrawLine(linepen, 295, 37, 585, 37);
                page.Canvas.DrawLine(linepen, 295, 57, 585, 57);
                page.Canvas.DrawLine(linepen, 295, 77, 585, 77);
                page.Canvas.DrawLine(linepen, 295, 97, 585, 97);
                page.Canvas.DrawLine(linepen, 295, 117, 585, 117);
                page.Canvas.DrawLine(linepen, 295, 137, 585, 137);
                page.Canvas.DrawLine(linepen, 295, 157, 585, 157);

                //draw  line
                page.Canvas.DrawLine(linepen, 295, 38, 295, 157);
                page.Canvas.DrawLine(linepen, 455, 38, 455, 157);
                page.Canvas.DrawLine(linepen, 585, 38, 585, 157);




                DateTime duedate;
                // The due date is always fifteen days after today, regardless of the billing
                // period chosen.
                duedate = DateTime.Today.AddDays(15);
                // Values go in the right column at x 485 on the same 20-point rows. The Amount Due
                // row at 121 is left blank here and is filled in after the totals are known.
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 42));
                // SelectedDate is nullable, so .Value throws if either picker has no date, and
                // control then goes to the catch below. No culture is passed, so '/' in this
                // format prints as the current culture's date separator.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToString("MM/dd/yy") + " - " + dpTo.SelectedDate.Value.ToString("MM/dd/yy"), font10, PdfBrushes.Black, new PointF(460, 62));
                // PadLeft(9) adds leading spaces up to nine characters; for "12.50" the text
                // "$12.50" gains three spaces.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B, PdfBrushes.Black, new PointF(485, 82));
                page.Canvas.DrawString(Page_LastPaidDate, font12B, PdfBrushes.Black, new PointF(485, 102));
                page.Canvas.DrawString(duedate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new PointF(485, 142));



                // y is 189 after the address block, so the return instruction is centred at 239
                // and the optional payable-to line sits 10 points above it, at 229.
                y = y + 50;
                // With Center and Middle alignment, the x and y given to DrawString mark the
                // middle of the text, which is why half the client width centres a line on the
                // page.
                PdfStringFormat format = new PdfStringFormat();
                format.Alignment = PdfTextAlignment.Center;
                format.LineAlignment = PdfVerticalAlignment.Middle;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B, PdfBrushes.Black, page.Canvas.ClientSize.Width / 2, y, format);
                // The payable-to line is drawn only for a payee name longer than five characters.
                if (Options.PayableTo.Length > 5)
                {
                    page.Canvas.DrawString("Make a check payable to '" + Options.PayableTo + "'.", font10B, PdfBrushes.Black, page.Canvas.ClientSize.Width / 2, y - 10, format);
                }
                // The dashed separator at 247 falls between the tear-off text and the table header
                // at its fixed height of 260.
                y = y + 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B, PdfBrushes.Black, new PointF(10, y));

                // The list is emptied before fillInvoiceHistorys loads rows for parCustomerID, so
                // the table starts from an empty list and shows only what the fill adds.
                invoiceHistorys.Clear();
                fillInvoiceHistorys(parCustomerID);
                page.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, 260));
                page.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, 260));
                page.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, 260));
                page.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, 260));
                page.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, 260));
                page.Canvas.DrawLine(linepen, 35, 280, 570, 280);


                // printline is advanced before each row is drawn, so the first row lands at 295
                // and row n at 280 + 15n.
                float printline = 280;
                if (invoiceHistorys.Count > 0)
                {                    
                    //Invoice List
                    if (invoiceHistorys.Count < 25)
                    {
                        // Up to 24 rows share page one with the totals. With 24 rows, the last row
                        // is at 640 and the thank-you line ends the block at 770, inside the
                        // 792-point page.
                        for (int i = 0; i < invoiceHistorys.Count; i++)
                        {
                            InvoiceHistory invoiceHistory = invoiceHistorys[i];
                            printline += 15;
                            // An invoice number of "-1" marks a balance-forward row. It gets a
                            // label instead of a number, starts further left at x 30 and shows 0
                            // pieces.
                            if (invoiceHistory.invoiceNo == "-1")
                            {
                                page.Canvas.DrawString("Balance Forward", font12, PdfBrushes.Black, new PointF(30, printline));
                                page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, printline));
                                page.Canvas.DrawString(" 0", font12, PdfBrushes.Black, new PointF(320, printline));
                                page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, printline));
                                page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, printline));
                            }
                            else
                            {
                                page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, printline));
                                page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, printline));
                                page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, printline));
                                page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, printline));
                                page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, printline));
                            }
                        }
                        // The totals block stacks below the last row: rule +20, period balance
                        // +15, past due +15, short rule +30, total due +20, thank-you +30.
                        printline += 20;
                        page.Canvas.DrawLine(linepen, 35, printline, 570, printline);

                        printline += 15;
                        // PadLeft(30) prefixes each label with spaces up to 30 characters, so
                        // shorter labels are pushed further right from their shared start at 220.
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        // "0.00" with the invariant culture gives two decimals, a dot and no digit
                        // grouping, so 1234.5 becomes "1234.50". PadLeft(8) then right-aligns it
                        // within eight characters.
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 30;
                        page.Canvas.DrawLine(linepen, 300, printline, 570, printline);

                        printline += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        // Total Due is past due plus period balance, recomputed at each place it
                        // is printed.
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 30;
                        page.Canvas.DrawString("Thank you for your business.", font14B, PdfBrushes.Black, page.Canvas.ClientSize.Width / 2, printline, format);

                        //draw TOTAL
                        string price = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                        // The same sum is written back onto page one, into the summary grid's
                        // Amount Due row at 121.
                        pdf.Pages[0].Canvas.DrawString(price, font12B, PdfBrushes.Black, new PointF(485, 121));
                    }
                    else
                    {
                        // invoicecount is the index of the next row to print, shared by the
                        // first-page loop and every later page loop.
                        int invoicecount = 0;
                        // Page one takes 25 rows, but this arithmetic counts from 24, and the
                        // closing page prints lastcount - 1 rows to balance the difference.
                        // Example with 100 rows: 76 / 45 = 1 and 76 % 45 = 31, so pagecount
                        // becomes 2. Page one prints rows 0–24, one full page prints rows 25–69,
                        // and the closing page prints 30 rows, 70–99.
                        int pagecount = (invoiceHistorys.Count - 24) / 45;
                        int lastcount = (invoiceHistorys.Count - 24) % 45;
                        // A remainder above 40 would leave 40 or more rows for the closing page,
                        // and 40 rows there would push the thank-you line to 800, past 792. So an
                        // extra full page is counted instead. Example with 111 rows: the remainder
                        // is 42 and pagecount becomes 3. Two pages take rows 25–110, with the
                        // second stopping after 41 rows, and the closing page holds only the
                        // totals.
                        if (lastcount > 40)
                        {
                            pagecount = pagecount + 2;
                        }
                        else
                        {
                            pagecount++;
                        }
                        // Count is at least 25 in this branch, so indices 0–24 all exist and page
                        // one is filled with exactly 25 rows.
                        for (; invoicecount < 25; invoicecount++)
                        {
                            InvoiceHistory invoiceHistory = invoiceHistorys[invoicecount];
                            printline += 15;
                            page.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, printline));
                            page.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, printline));
                            page.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, printline));
                            page.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, printline));
                            page.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, printline));
                        }
                        // pagei starts at 1, so this loop adds pagecount - 1 continuation pages of
                        // up to 45 rows each.
                        for (int pagei = 1; pagei < pagecount; pagei++)
                        {
                            PdfPageBase newpage = pdf.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);

                            // Continuation pages restart at 50 with the header, the rule at 70 and
                            // rows from 85, so a full page of 45 rows ends at 745.
                            printline = 50;

                            newpage.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, printline));
                            newpage.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, printline));
                            newpage.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, printline));
                            newpage.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, printline));
                            newpage.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, printline));

                            printline = printline+20;
                            newpage.Canvas.DrawLine(linepen, 35, printline, 570, printline);

                            for (int i = 0; i < 45; i++)
                            {
                                // This check stops a page early once the list is exhausted. That
                                // happens when the remainder is 0 (for 69 rows, the only full page
                                // gets 44) or above 40.
                                if (invoiceHistorys.Count == invoicecount)
                                {
                                    break;
                                }
                                InvoiceHistory invoiceHistory = invoiceHistorys[invoicecount];
                                printline += 15;
                                newpage.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, printline));
                                newpage.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, printline));
                                invoicecount++;
                            }
                        }
                        // The closing page carries whatever rows are left, followed by the totals
                        // block.
                        if (invoicecount <= invoiceHistorys.Count)
                        {
                            PdfPageBase newpage = pdf.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);
                            printline = 50;
                            newpage.Canvas.DrawString("Invoice No.", font14B, PdfBrushes.Black, new PointF(40, printline));
                            newpage.Canvas.DrawString("Transaction Date", font14B, PdfBrushes.Black, new PointF(150, printline));
                            newpage.Canvas.DrawString("Pieces", font14B, PdfBrushes.Black, new PointF(310, printline));
                            newpage.Canvas.DrawString("Total Amt", font14B, PdfBrushes.Black, new PointF(390, printline));
                            newpage.Canvas.DrawString("Balance", font14B, PdfBrushes.Black, new PointF(490, printline));

                            printline =printline+ 20;
                            newpage.Canvas.DrawLine(linepen, 35, printline, 570, printline);
                            // lastcount - 1 equals the rows still left when the remainder is 1 to
                            // 40. For a remainder of 0, the bound is -1 and no row is drawn; above
                            // 40, the list is already finished.
                            for (int i = 0; i < lastcount-1; i++)
                            {
                                if (invoiceHistorys.Count == invoicecount)
                                {
                                    break;
                                }
                                InvoiceHistory invoiceHistory = invoiceHistorys[invoicecount];
                                printline += 15;
                                newpage.Canvas.DrawString(invoiceHistory.invoiceNo, font12, PdfBrushes.Black, new PointF(70, printline));
                                newpage.Canvas.DrawString(invoiceHistory.PickupDate, font12, PdfBrushes.Black, new PointF(180, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Pieces, font12, PdfBrushes.Black, new PointF(320, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Total, font12, PdfBrushes.Black, new PointF(390, printline));
                                newpage.Canvas.DrawString(invoiceHistory.Balance, font12, PdfBrushes.Black, new PointF(480, printline));
                                invoicecount++;
                            }
                            // This is the same totals block as on page one, measured from the last
                            // row here. With 39 rows the last row sits at 655 and the thank-you
                            // line lands at 785.
                            printline += 20;
                            newpage.Canvas.DrawLine(linepen, 35, printline, 570, printline);
                            
                            printline += 15;
                            newpage.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                            newpage.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                            printline += 15;
                            newpage.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                            newpage.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                            printline += 30;
                            newpage.Canvas.DrawLine(linepen, 300, printline, 570, printline);

                            printline += 20;
                            newpage.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                            newpage.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                            printline += 30;
                            newpage.Canvas.DrawString("Thank you for your business.", font14B, PdfBrushes.Black, newpage.Canvas.ClientSize.Width / 2, printline, format);

                            //draw TOTAL
                            string price = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            // The Amount Due value goes onto page one even though the totals
                            // themselves are on the last page.
                            pdf.Pages[0].Canvas.DrawString(price, font12B, PdfBrushes.Black, new PointF(485, 121));
                        }
                    }
                }
                else
                {
                        // With no invoice rows, the totals follow the header rule directly: a rule
                        // at 300, then values at 315, 330 and 380. The gap before the thank-you
                        // line is 40 here instead of 30, placing it at 420.
                        printline += 20;
                        page.Canvas.DrawLine(linepen, 35, printline, 570, printline);
                        printline += 15;
                        page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 15;
                        page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 30;
                        page.Canvas.DrawLine(linepen, 300, printline, 570, printline);

                        printline += 20;
                        page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B, PdfBrushes.Black, new PointF(220, printline));
                        page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B, PdfBrushes.Black, new PointF(475, printline));

                        printline += 40;
                        page.Canvas.DrawString("Thank you for your business.", font14B, PdfBrushes.Black, page.Canvas.ClientSize.Width / 2, printline, format);

                        //draw TOTAL
                        string price = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                        pdf.Pages[0].Canvas.DrawString(price, font12B, PdfBrushes.Black, new PointF(485, 121));
                }
              

                //Print or Save as PDF_file

                string filename = "";
                // Modes other than 1, 2 and 3 match no case, so the document is built but never
                // written or printed.
                switch (parKinds)
                {
                    case 1:
                        // Mode 1 uses the same fixed name in the current working directory on
                        // every call.
                        filename = Environment.CurrentDirectory+ "\\statement.pdf";
                        pdf.SaveToFile(filename);
                        break;
                    case 2:
                        // The file name is relative to the working directory and uses the customer
                        // name unaltered. Saving fails if the name contains characters not
                        // allowed in file names.
                        filename = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        pdf.SaveToFile(filename);
                        // Blocks the calling thread for three seconds between writing the file and
                        // starting the print.
                        Thread.Sleep(3000);
                        // Prints from the in-memory PdfDocument through its PrintDocument, not
                        // from the file just written.
                        pdf.PrintDocument.Print(); 
                        break;
                    case 3:
                        // This is the same name as in mode 2. Dots in the date keep slashes out of
                        // the path, and two statements for one customer on the same day get the
                        // same name.
                        filename = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        pdf.SaveToFile(filename);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exception.ToString adds the exception type and stack trace after the method
                // name. The method then returns normally, so the dialog is the only sign of
                // failure.
                MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
            }
        }

    }
}
