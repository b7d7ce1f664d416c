/*
 * Builds a one-or-more-page Letter-size PDF account statement for the selected customer or group,
 * then shows, prints or saves it, along with the grid selection handler that picks which customer
 * it is for. The selection handler copies the chosen row's name, address and ID into shared
 * fields, and createStatementForOneCompany later reads those fields together with the date
 * pickers, payment fields and balance fields to draw the page. The statement is drawn top-down
 * with a running y coordinate in points: a remittance header, a detail table grouped by customer
 * name with subtotals, and a closing balance summary. The Amount Due cell in the header box is
 * filled in last, on the first page, by whichever ending branch runs.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Drawing;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for Account.xaml
    /// </summary>
    public partial class Account : UserControl
    {
        #region [ FUNCTIONS ]

        #region [ PRINT FUNCTIONS ]
        /// <summary>
        /// Draws the statement for parCustomerID and handles it according to parKinds, which is
        /// compared against GlobalVariables.statementKinds (view, printSave, save); any other value
        /// builds the document but neither saves nor prints it. Any exception anywhere, such as a
        /// null date picker value or an unparsable balance, is caught at the end and shown in a
        /// message box, and in that case nothing is saved or printed.
        /// </summary>
        private void createStatementForOneCompany(int parCustomerID, int parKinds) // parKinds : 1 - View, 2 - print and save, 3 - save
        {
            try
            {
                PdfDocument statementDoc = new PdfDocument();

                PdfMargins margin = new PdfMargins();
                PdfUnitConvertor unitConverter = new PdfUnitConvertor();
                // Zero top and left margins, so every PointF below is measured from the physical
                // page corner.
                margin.Top = unitConverter.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margin.Left = unitConverter.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);

                // Create one page
                PdfPageBase page = statementDoc.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);
                
                // y is the running vertical position in points; each block adds its line spacing
                // before drawing. Traced with a customer name present: 5, 35, 49, 57, then 157 for
                // the group name, 171 for the customer name, 185 and 195 for the address lines.
                float y = 5;
                page.Canvas.DrawString("Account Billing Invoice", font10,
                        PdfBrushes.Black, new PointF(360f, y));               

                y += 30;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.BusinessName, font14B
                        , PdfBrushes.Black, new PointF(30f, y));

                y += 14;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.Address, font10
                        , PdfBrushes.Black, new PointF(30f, y));

                y += 8;
                page.Canvas.DrawString(MainModule.Common.BusinessInfo.City + ", " +
                        MainModule.Common.BusinessInfo.State + " " +
                        MainModule.Common.BusinessInfo.Zipcode
                        , font10, PdfBrushes.Black, new PointF(30f, y));

                y +=100;
                // groupName is not set by the selection handler, so it keeps whatever value other
                // code assigned. TrimStart removes leading spaces only.
                page.Canvas.DrawString(groupName.TrimStart(), font14B,
                       PdfBrushes.Black, new PointF(75f, y));
                // The customer-name line, and its 14-point step, is skipped when the name is
                // empty, so the address lines move up by 14 points.
                if(!string.IsNullOrEmpty(customerName))
                {
                    y += 14;
                    page.Canvas.DrawString(customerName, font14B,
                        PdfBrushes.Black, new PointF(75f, y));
                }                
                y += 14;
                page.Canvas.DrawString(addressLine1, font12,
                        PdfBrushes.Black, new PointF(75f, y));
                y += 10;
                page.Canvas.DrawString(addressLine2, font12,
                        PdfBrushes.Black, new PointF(75f, y));

                // The header box labels use fixed coordinates, not y, so they stay in place
                // however tall the address block becomes. Each label sits 4 points below one of
                // the horizontal rules drawn next.
                page.Canvas.DrawString("Date ", font12B,
                        PdfBrushes.Black, new PointF(305f, 41f));
                page.Canvas.DrawString("Billing Period ", font12B,
                        PdfBrushes.Black, new PointF(305f, 61f));
                page.Canvas.DrawString("Last Payment Amt", font12B,
                        PdfBrushes.Black, new PointF(305f , 81f));
                page.Canvas.DrawString("Last Payment Date ", font12B,
                        PdfBrushes.Black, new PointF(305f , 101f));
                page.Canvas.DrawString("Amount Due ", font12B,
                        PdfBrushes.Black, new PointF(305f , 121f));
                page.Canvas.DrawString("Due Date ", font12B,
                        PdfBrushes.Black, new PointF(305f , 141f));                

                PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                // Seven rules 20 points apart (37 to 157) and three verticals at 295, 455 and 585
                // form a six-row, two-column box. The values below are drawn at x 485, or 460 for
                // the wider billing period, inside the right column.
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

                // The due date is always 15 days after the day the statement is generated, not
                // after the billing period end.
                DateTime dueDate = DateTime.Today.AddDays(15);
                page.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B,
                       PdfBrushes.Black, new PointF(485f, 42f));
                // SelectedDate.Value throws when either picker has no date, which aborts the whole
                // statement through the catch block.
                page.Canvas.DrawString(dpFrom.SelectedDate.Value.ToString("MM/dd/yy") + " - " +
                    dpTo.SelectedDate.Value.ToString("MM/dd/yy"), font10,
                       PdfBrushes.Black, new PointF(460f, 62f));

                // PadLeft(9) adds leading spaces to reach nine characters. For example, "$12.50"
                // is six characters and gets three spaces.
                page.Canvas.DrawString(("$" + Page_LastPayment).PadLeft(9), font12B,
                       PdfBrushes.Black, new PointF(485f, 82f));
                page.Canvas.DrawString((Page_LastPaidDate), font12B,
                       PdfBrushes.Black, new PointF(485f, 102f));
                // No Amount Due value is drawn here; the row at y 122 is filled once the summary
                // is drawn in one of the ending branches.
                page.Canvas.DrawString(dueDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), font12B,
                       PdfBrushes.Black, new PointF(485f, 142f));

                // From y 195, this places the tear-off note at 245 and the dashed cut line at 253.
                y += 50;
                page.Canvas.DrawString("Please return this portion with the payment.", font8B,
                       PdfBrushes.Black, new PointF(180f, y));
                y += 8;
                page.Canvas.DrawString("--------------------------------------------------------------------------------------------------", font10B,
                       PdfBrushes.Black, new PointF(10f, y));

                ////////////////////////////////////////////////

                //////////////////////////////
                // print detail items

                accountGroupMembers.Clear();
                // The list is cleared first so that rows from an earlier statement are not
                // repeated. The loop below reads accountGroupMembers after this call.
                fillAccountGroupMembers(parCustomerID);

                // The table starts at a fixed y of 260, regardless of where the header ended.
                // After the column titles and rule, rows begin from y 280.
                y = 260f;
                page.Canvas.DrawString("Customer Name", font10B,
                        PdfBrushes.Black, new PointF(40f, y));
                page.Canvas.DrawString("Invoice No", font10B,
                        PdfBrushes.Black, new PointF(170f, y));
                page.Canvas.DrawString("Date", font10B,
                        PdfBrushes.Black, new PointF(300f, y));
                page.Canvas.DrawString("Pcs", font10B,
                        PdfBrushes.Black, new PointF(380f, y));
                page.Canvas.DrawString("Total", font10B,
                        PdfBrushes.Black, new PointF(440f, y));
                page.Canvas.DrawString("Balance", font10B,
                        PdfBrushes.Black, new PointF(500f, y));
                
                y += 20;
                page.Canvas.DrawLine(pen, 35, y, 570, y);

                

                // preCustomerID holds the Name of the previous row and drives the grouping. Rows
                // are grouped only when equal names are adjacent, so the list order determines the
                // groups. sum is the running balance subtotal of the current group.
                string preCustomerID = "";
                int pageCount = 1;
                int lineCount = 0;
                decimal sum = 0;
                if (accountGroupMembers.Count > 0)
                {
                    for (int i = 0; i < accountGroupMembers.Count; i++)
                    {
                        AccountGroupMember accountGroupMember = accountGroupMembers[i];
                        // A new group starts when the name changes. Example with balances A 10.00,
                        // A 5.50, B 3.00: row 0 prints name A and sets sum to 10.00, row 1 adds
                        // 5.50 to reach 15.50, row 2 prints "Total 15.50", a dashed separator and
                        // name B, then resets sum to 3.00.
                        if (preCustomerID != accountGroupMember.Name)
                        {
                            // The first group needs only a 10-point gap below the header rule.
                            // Later groups first close the previous group with its subtotal and a
                            // separator.
                            if (i == 0)
                            {
                                y += 10;
                            }
                            else
                            {
                                y += 15;
                                page.Canvas.DrawString("Total", font10,
                                        PdfBrushes.Black, new PointF(445f, y));
                                page.Canvas.DrawString((sum.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(7), font10,
                                        PdfBrushes.Black, new PointF(500f, y));
                                y += 10;
                                page.Canvas.DrawString("---------------------------------------------------------------", font10B,
                                        PdfBrushes.Black, new PointF(170f, y));
                                y += 10;
                            }
                            page.Canvas.DrawString(accountGroupMember.Name, font10,
                                        PdfBrushes.Black, new PointF(40f, y));

                            // The first row of a group is drawn 15 points below the name line.
                            // Later rows of the same group only step down 15 points with no name.
                            y += 15;
                            page.Canvas.DrawString(accountGroupMember.InvoiceNo, font10,
                                      PdfBrushes.Black, new PointF(180f, y));
                            page.Canvas.DrawString(accountGroupMember.Date, font10,
                                      PdfBrushes.Black, new PointF(285f, y));
                            page.Canvas.DrawString(accountGroupMember.Pieces, font10,
                                      PdfBrushes.Black, new PointF(385f, y));
                            page.Canvas.DrawString(accountGroupMember.Total, font10,
                                      PdfBrushes.Black, new PointF(430f, y));
                            page.Canvas.DrawString(accountGroupMember.Balance, font10,
                                      PdfBrushes.Black, new PointF(500f, y));
                            preCustomerID = accountGroupMember.Name;
                            // The subtotal restarts from this row's balance rather than adding to
                            // it. Convert.ToDecimal with the invariant culture expects a period as
                            // the decimal separator; text it cannot parse throws a
                            // FormatException.
                            sum = Convert.ToDecimal(accountGroupMember.Balance, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            y += 15;
                            page.Canvas.DrawString(accountGroupMember.InvoiceNo, font10,
                                      PdfBrushes.Black, new PointF(180f, y));
                            page.Canvas.DrawString(accountGroupMember.Date, font10,
                                      PdfBrushes.Black, new PointF(285f, y));
                            page.Canvas.DrawString(accountGroupMember.Pieces, font10,
                                      PdfBrushes.Black, new PointF(385f, y));
                            page.Canvas.DrawString(accountGroupMember.Total, font10,
                                      PdfBrushes.Black, new PointF(430f, y));
                            page.Canvas.DrawString(accountGroupMember.Balance, font10,
                                      PdfBrushes.Black, new PointF(500f, y));
                            preCustomerID = accountGroupMember.Name;
                            sum += Convert.ToDecimal(accountGroupMember.Balance, CultureInfo.InvariantCulture);
                        }
                        // lineCount is the number of rows still to come after this one, so 0 means
                        // this is the last row and the final subtotal and summary must be drawn
                        // now.
                        lineCount = (accountGroupMembers.Count - i - 1);
                        // On the last row, if y is already past 640 the closing summary (about 100
                        // points tall) is moved to a fresh page. The last group's subtotal is
                        // still printed on the current page first.
                        if (lineCount == 0 && y > 640)
                        {
                            y += 15;
                            page.Canvas.DrawString("Total", font10,
                                        PdfBrushes.Black, new PointF(445f, y));
                            page.Canvas.DrawString((sum.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(7), font10,
                                    PdfBrushes.Black, new PointF(500f, y));
                            pageCount++;
                            // The continuation page has no column titles, only a page number,
                            // because no more rows follow.
                            page = statementDoc.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);
                            y = 5;
                            page.Canvas.DrawString("Page : " + pageCount.ToString(), font10,
                                    PdfBrushes.Black, new PointF(470f, y));

                            y += 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);

                            y += 15;
                            page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));
                            y += 15;
                            page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));

                            y += 30;
                            page.Canvas.DrawLine(pen, 300, y, 570, y);
                            y += 20;
                            page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));

                            // The grand total is past due plus billing period balance, and it is
                            // written into the Amount Due cell of the first page, not the current
                            // one. Example: 40.00 and 25.50 give "  $65.50".
                            string totalDue = ("$" + ( decPastDue + decBalance ).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            statementDoc.Pages[0].Canvas.DrawString(totalDue , font12B,
                                   PdfBrushes.Black, new PointF(485f, 122f));
                        }
                        else if (lineCount == 0 && y <= 640)
                        {
                            y += 15;
                            page.Canvas.DrawString("Total", font10,
                                        PdfBrushes.Black, new PointF(445f, y));
                            page.Canvas.DrawString((sum.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(7), font10,
                                    PdfBrushes.Black, new PointF(500f, y));

                            y += 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);

                            y += 15;
                            page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));
                            y += 15;
                            page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));

                            y += 30;
                            page.Canvas.DrawLine(pen, 300, y, 570, y);
                            y += 20;
                            page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B,
                                        PdfBrushes.Black, new PointF(220f, y));
                            page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                                    PdfBrushes.Black, new PointF(475f, y));

                            string totalDue = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                            statementDoc.Pages[0].Canvas.DrawString(totalDue, font12B,
                                   PdfBrushes.Black, new PointF(485f, 122f));
                        }

                        // The break for remaining rows uses a threshold of 700, higher than the
                        // 640 used for the summary, because only rows follow. This check runs
                        // after the summary branches, so it never fires on the last row.
                        if (lineCount >= 1 && y > 700)
                        {
                            pageCount++;
                            page = statementDoc.Pages.Add(Spire.Pdf.PdfPageSize.Letter, margin);
                            y = 5;
                            page.Canvas.DrawString("Page : " + pageCount.ToString(), font10,
                                    PdfBrushes.Black, new PointF(470f, y));

                            // The continuation page repeats the column titles at y 25 and the rule
                            // at 45. The next row adds its own step below that rule, but the next
                            // group's subtotal is not carried into a new name line on this page.
                            y += 20;                            
                            page.Canvas.DrawString("Customer Name", font10B,
                                        PdfBrushes.Black, new PointF(40f, y));
                            page.Canvas.DrawString("Invoice No", font10B,
                                    PdfBrushes.Black, new PointF(170f, y));
                            page.Canvas.DrawString("Date", font10B,
                                    PdfBrushes.Black, new PointF(300f, y));
                            page.Canvas.DrawString("Pcs", font10B,
                                    PdfBrushes.Black, new PointF(380f, y));
                            page.Canvas.DrawString("Total", font10B,
                                    PdfBrushes.Black, new PointF(440f, y));
                            page.Canvas.DrawString("Balance", font10B,
                                    PdfBrushes.Black, new PointF(500f, y));

                            y += 20;
                            page.Canvas.DrawLine(pen, 35, y, 570, y);
                        }

                    }
                }
                else
                {
                    y += 20;
                    page.Canvas.DrawLine(pen, 35, y, 570, y);

                    y += 15;
                    page.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), font14B,
                                PdfBrushes.Black, new PointF(220f, y));
                    page.Canvas.DrawString(decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                            PdfBrushes.Black, new PointF(475f, y));
                    y += 15;
                    page.Canvas.DrawString("Past Due : ".PadLeft(30), font14B,
                                PdfBrushes.Black, new PointF(220f, y));
                    page.Canvas.DrawString(decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                            PdfBrushes.Black, new PointF(475f, y));

                    y += 30;
                    page.Canvas.DrawLine(pen, 300, y, 570, y);
                    y += 20;
                    page.Canvas.DrawString("Total Due : ".PadLeft(30), font14B,
                                PdfBrushes.Black, new PointF(220f, y));
                    page.Canvas.DrawString((decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), font14B,
                            PdfBrushes.Black, new PointF(475f, y));

                    string totalDue = ("$" + (decPastDue + decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
                    statementDoc.Pages[0].Canvas.DrawString(totalDue, font12B,
                           PdfBrushes.Black, new PointF(485f, 122f));
                }


                ////////////////////////////////////////////////////////
                //file save and print

                string fileName;
                // The view case writes statement.pdf into the process's current directory, so each
                // view targets the same file. The other two cases use a path relative to the
                // working directory under a Statements folder.
                switch (parKinds)
                {
                    case (int)GlobalVariables.statementKinds.view:// view(screen)
                        fileName = Environment.CurrentDirectory + "\\statement.pdf";
                        statementDoc.SaveToFile(fileName);
                        break;
                    case (int)GlobalVariables.statementKinds.printSave:// print and save
                        // The file name combines today's date and the trimmed customer name, so a
                        // second statement for the same customer on the same day uses the same
                        // path. A null customerName throws here, before anything is saved.
                        fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture)+"-" + customerName.Trim() + ".pdf";
                        statementDoc.SaveToFile(fileName);
                        // Printing happens only after the file has been saved. If the save throws,
                        // nothing is printed.
                        statementDoc.PrintDocument.Print();
                        break;
                    case (int)GlobalVariables.statementKinds.save:
                        fileName = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + customerName.Trim() + ".pdf";
                        statementDoc.SaveToFile(fileName);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - createStatementForOnePerson() " + ex.ToString());
            }
        }

        #endregion

        #endregion

        #region [ EVENT FUNTIONS ]

        /// <summary>
        /// Copies the selected row's details into the fields that the statement drawing reads, so a
        /// row must be selected before a statement is created. The type of the selected item
        /// depends on which radio button is checked.
        /// </summary>
        private void grdAccountCustomer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared, for example while the grid is
            // reloaded, and the handler then leaves the fields unchanged.
            if (grdAccountCustomer.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                DataGridRow dr = (DataGridRow)grdAccountCustomer.ItemContainerGenerator.ContainerFromIndex(1);
                if (rbIndividual.IsChecked == true)
                {
                    // In individual mode the item must be an AccountCustomer, or the cast throws
                    // and is reported by the catch block. The ship-to fields are set only in this
                    // mode.
                    MainModule.Model.AccountCustomer accountCustomer = (MainModule.Model.AccountCustomer)grdAccountCustomer.SelectedItems[0];
                    addressLine1 = accountCustomer.AddressLine1;
                    addressLine2 = accountCustomer.AddressLine2;
                    customerName = accountCustomer.CustomerName;
                    customerID = accountCustomer.CustomerID;
                    shipToAddressLine1 = accountCustomer.ShipToAddressLine1;
                    shipToAddressLine2 = accountCustomer.ShipToAddressLine2;
                }
                else if (rbGroup.IsChecked == true)
                {
                    // In group mode the group name is stored in customerName, so it is drawn as
                    // the name line and used in saved file names. The ship-to fields keep the
                    // values from the last individual selection.
                    AccountGroup accountGroup = (AccountGroup)grdAccountCustomer.SelectedItems[0];
                    addressLine1 = accountGroup.AddressLine1;
                    addressLine2 = accountGroup.AddressLine2;
                    customerName = accountGroup.GroupName;
                    customerID = accountGroup.CustomerID;
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log file first and then shown to the user, with the
                // same text in both.
                GlobalModules.writeMessageToFile(" Account - grdAccountCustomer_SelectionChanged : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Account - grdAccountCustomer_SelectionChanged : " + ex.Message.ToString());
            }
        }

        #endregion
    }
}
