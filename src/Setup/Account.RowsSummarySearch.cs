/*
 * Builds and prints a PDF summary of account customers with a positive balance, finds a customer
 * in the grid by phone digits or by name, and opens the batch credit screen for a chosen date
 * range. All of these read the rows of grdAccountCustomer, and the search scans the
 * accountCustomers list. The search then applies the index it found to the grid, so the code
 * expects both to list the same customers in the same order. Search runs from either the Enter key
 * in txtSearch or the search button, with the same matching and scrolling.
 */
using MainModule.Common;
using MainModule.Model;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MainModule.ViewModel;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for Account.xaml
    /// </summary>
    public partial class Account : UserControl
    {
        #region Events
        /// <summary>
        /// Invoice or payment history row, with its amounts, counts and dates kept as display
        /// strings rather than numbers.
        /// </summary>
        public class InvoiceHistory
        {
            public int customerID { get; set; }
            public int TracsactionID { get; set; }
            public string invoiceNo { get; set; }
            public string DropDate { get; set; }
            public string PickupDate { get; set; }
            public string Pieces { get; set; }
            public string Total { get; set; }
            public string Balance { get; set; }
            public int InvoiceOrPayment { get; set; }
            public string CreateDate { get; set; }
        }

        /// <summary>
        /// One account group row with its contact details and balance as strings; when rbGroup is
        /// checked, the summary print casts each grid item to this type.
        /// </summary>
        public class AccountGroup
        {
            public int CustomerID { get; set; }
            public bool Sel { get; set; }
            public string GroupName { get; set; }
            public string CustomerName { get; set; }
            public string PhoneNo { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string Email { get; set; }
            public string Balance { get; set; }
            public string LastPaidDate { get; set; }
            public string LastPayment { get; set; }

        }

        /// <summary>
        /// Member line within an account group, with invoice, piece count and money values kept as
        /// strings.
        /// </summary>
        public class AccountGroupMember
        {
            public int MemberID { get; set; }
            public string Name { get; set; }
            public string InvoiceNo { get; set; }
            public string Pieces { get; set; }
            public string Date { get; set; }
            public string Total { get; set; }
            public string Balance { get; set; }
        }


        /// <summary>
        /// Draws one header and then one line per grid customer whose balance parses above zero,
        /// adds those balances into a total, saves the PDF and prints it. An empty grid returns
        /// before any document is made. A failure such as a non-numeric balance aborts the print,
        /// and the catch logs it and shows it.
        /// </summary>
        private void btnPrintSummary_Click(object sender, RoutedEventArgs e)
        {
            // Running total of only the balances that were printed, drawn at the bottom as the
            // grand total.
            decimal dAmount = (decimal)0.00;

            try
            {
                if (grdAccountCustomer.Items.Count < 1)
                    return;
                if (rbIndividual.IsChecked == true)
                {

                    PdfDocument doc = new PdfDocument();
                    PdfMargins margin = new PdfMargins();
                    PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                    // Zero top and left margins make every coordinate below count from the page's
                    // top-left corner in points; Letter is 612 points wide, so rules from 30 to
                    // 585 span nearly the full width.
                    margin.Top = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                    margin.Left = unitCvtr.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                    PdfPageBase page = doc.Pages.Add(PdfPageSize.Letter, margin);

                    // Vertical cursor in points, moved down before each element is drawn. On the
                    // first page the title sits at 10, the business name and date at 35, a rule at
                    // 65, the column headings at 75, a rule at 95, and the first customer row at
                    // 110.
                    float Location = 10;

                    page.Canvas.DrawString("** Account Billing Summary **", font12B, PdfBrushes.Black, new System.Drawing.PointF(200, Location));
                    Location += 25;

                    page.Canvas.DrawString(BusinessInfo.BusinessName, font14B, PdfBrushes.Black, new System.Drawing.PointF(30, Location));

                    DateTime date10days = DateTime.Today;
                    // Invariant culture with a fixed pattern keeps the slashes whatever the
                    // machine's regional settings are.
                    page.Canvas.DrawString(date10days.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), font12B, PdfBrushes.Black, new System.Drawing.PointF(485, Location));

                    PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
                    Location += 30;
                    page.Canvas.DrawLine(pen, 30, Location, 585, Location);

                    Location += 10;
                    page.Canvas.DrawString("Customer Name", font12B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                    page.Canvas.DrawString("Phone No.", font12B, PdfBrushes.Black, new System.Drawing.PointF(200, Location));
                    page.Canvas.DrawString("Last Paid Date", font12B, PdfBrushes.Black, new System.Drawing.PointF(290, Location));
                    page.Canvas.DrawString("Last Payment", font12B, PdfBrushes.Black, new System.Drawing.PointF(400, Location));
                    page.Canvas.DrawString("Balance", font12B, PdfBrushes.Black, new System.Drawing.PointF(510, Location));

                    Location += 20;
                    page.Canvas.DrawLine(pen, 30, Location, 585, Location);
                    // Counter that advances once per printed row and once more at each page break;
                    // rows with no positive balance do not move it. Starting at 1, it reaches 43
                    // after 42 printed rows. The next item then starts page two and pushes it to
                    // 44, and the next break comes at 86, so each page holds 42 rows.
                    int i = 1;
                    // Every grid item is cast to AccountCustomer, so any other row type throws
                    // InvalidCastException and ends up in the catch.
                    foreach (AccountCustomer intem in grdAccountCustomer.Items)
                    {

                        // The item that lands on a multiple of 43 opens the new page, and it is
                        // drawn on that page only if its own balance is positive.
                        if ((i % 43) == 0)
                        {
                            page = doc.Pages.Add(PdfPageSize.Letter, margin);

                            // Continuation pages carry no title or business name. Their headings
                            // sit at 65, the rule at 85, and the first row at 100.
                            Location = 65;
                            page.Canvas.DrawString("Customer Name", font12B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                            page.Canvas.DrawString("Phone No.", font12B, PdfBrushes.Black, new System.Drawing.PointF(200, Location));
                            page.Canvas.DrawString("Last Paid Date", font12B, PdfBrushes.Black, new System.Drawing.PointF(290, Location));
                            page.Canvas.DrawString("Last Payment", font12B, PdfBrushes.Black, new System.Drawing.PointF(400, Location));
                            page.Canvas.DrawString("Balance", font12B, PdfBrushes.Black, new System.Drawing.PointF(510, Location));

                            Location += 20;
                            page.Canvas.DrawLine(pen, 30, Location, 585, Location);
                            // Counting the break itself keeps i off the multiple of 43, so the
                            // next item does not open a second page.
                            i++;
                            // Convert.ToDecimal turns a null string into 0, so such a row is
                            // skipped; text that is not numeric throws FormatException instead.
                            if (System.Convert.ToDecimal(intem.Balance, CultureInfo.InvariantCulture) > 0)
                            {
                                Location += 15;
                                // On a page's first row, a name over 23 characters is cut to 22
                                // and drawn in the smaller bold font so it stays clear of the
                                // phone column at x 200.
                                if (intem.CustomerName.Length > 23)
                                {
                                    page.Canvas.DrawString(intem.CustomerName.ToString().Substring(0, 22), font10B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                                }
                                else
                                {
                                    page.Canvas.DrawString(intem.CustomerName.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                                }
                                page.Canvas.DrawString(intem.PhoneNo.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(200, Location));
                                page.Canvas.DrawString(intem.LastPaidDate.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(305, Location));
                                page.Canvas.DrawString(intem.LastPayment.ToString().PadRight(7), font11B, PdfBrushes.Black, new System.Drawing.PointF(420, Location));
                                page.Canvas.DrawString(intem.Balance.ToString().PadRight(7), font11B, PdfBrushes.Black, new System.Drawing.PointF(510, Location));
                                dAmount += (System.Convert.ToDecimal(intem.Balance, CultureInfo.InvariantCulture));
                                // The dashed text is drawn 8 points below the row's top edge and
                                // serves as the row's separator.
                                page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new System.Drawing.PointF(30, Location + 8));
                                i++;
                            }
                        }
                        else if (System.Convert.ToDecimal(intem.Balance, CultureInfo.InvariantCulture) > 0)
                        {
                            Location += 15;
                            // A name over 25 characters is cut to 24 and drawn in font10B; shorter
                            // names keep font11B.
                            if (intem.CustomerName.Length > 25)
                            {
                                page.Canvas.DrawString(intem.CustomerName.ToString().Substring(0, 24), font10B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                            }
                            else
                            {
                                page.Canvas.DrawString(intem.CustomerName.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(40, Location));
                            }
                            page.Canvas.DrawString(intem.PhoneNo.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(200, Location));
                            page.Canvas.DrawString(intem.LastPaidDate.ToString(), font11B, PdfBrushes.Black, new System.Drawing.PointF(305, Location));
                            // PadLeft(7) right-aligns short amounts inside seven characters, so
                            // "12.50" becomes "  12.50" and lines up with longer values.
                            page.Canvas.DrawString(intem.LastPayment.ToString().PadLeft(7), font11B, PdfBrushes.Black, new System.Drawing.PointF(420, Location));
                            page.Canvas.DrawString(intem.Balance.ToString().PadLeft(7), font11B, PdfBrushes.Black, new System.Drawing.PointF(510, Location));
                            dAmount += (System.Convert.ToDecimal(intem.Balance, CultureInfo.InvariantCulture));
                            page.Canvas.DrawString("-------------------------------------------------------------------------------------------", font10, PdfBrushes.Black, new System.Drawing.PointF(30, Location + 8));
                            i++;
                        }
                    }

                    // The total line is drawn 20 points below the last row on the current page.
                    Location += 20;
                    page.Canvas.DrawString(" Total : ", font12B, PdfBrushes.Black, new System.Drawing.PointF(400, Location));
                    // The {0:C} format uses the current culture's currency, unlike the invariant
                    // parsing above. Under en-US, 1234.5 gives "$1,234.50", which is already nine
                    // characters, so PadLeft(9) adds nothing.
                    page.Canvas.DrawString((string.Format("{0:C}", dAmount)).PadLeft(9), font12B, PdfBrushes.Black, new System.Drawing.PointF(490, Location));

                    string sPathBack = Environment.CurrentDirectory;
                    // The file is written under the process's current working directory, not the
                    // executable's folder. The screen makes the Statements subfolder there when
                    // it opens. Each run overwrites summary.pdf.
                    string sFileName = sPathBack + @"\Statements\summary.pdf";

                    // The document is saved to disk first, and then the same in-memory document is
                    // sent to the printer.
                    doc.SaveToFile(sFileName);
                    doc.PrintDocument.Print();
                }
                else if (rbGroup.IsChecked == true)
                {
                    foreach (var item in grdAccountCustomer.Items)
                    {
                        AccountGroup accountGroup = (AccountGroup)item;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is both written to the log file and shown, each prefixed with the
                // method name so the two can be matched.
                GlobalModules.writeMessageToFile("Account-btnPrintSummary_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Account-btnPrintSummary_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The checkbox state after the click picks the helper; an indeterminate (null) IsChecked
        /// goes to unselectCheckMark.
        /// </summary>
        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            if (cbSelect.IsChecked == true)
            {
                selectCheckMark();
            }
            else
            {
                unselectCheckMark();
            }
        }

        /// <summary>
        /// Runs the search only when Enter is released in the search box; other keys do nothing.
        /// </summary>
        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Any exception is swallowed with no message, which ends the search and leaves the
            // grid selection as it was. For example, a PhoneNo too short for the Substring
            // positions throws here.
            try
            {
                // -1 means no match yet; it stays -1 when no customer qualifies, and the grid is
                // then left untouched.
                int selectedRow = -1;
                if (e.Key == Key.Return)
                {


                    // Numeric input is matched against fixed positions in PhoneNo, which reads
                    // "(AAA) MMM-LLLL". Substring(10) is the last four digits, Substring(6, 3) the
                    // middle three, and Substring(1, 3) the area code. Only inputs of length 4, 7
                    // or 10 are compared. For example, 7 digits are matched against
                    // Substring(6, 3) + Substring(10). Any other length finds nothing.
                    if (GlobalModules.isNumeric(txtSearch.Text, NumberStyles.Number))
                    {

                        // The scan goes in list order and stops at the first match, so when
                        // several customers share the digits, the earliest one wins.
                        for (int i = 0; i < accountCustomers.Count; i++)
                        {
                            if (txtSearch.Text.Length == 4)
                            {
                                if ((accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                                {
                                    selectedRow = i;
                                    break;
                                }
                            }
                            else if (txtSearch.Text.Length == 7)
                            {
                                if ((accountCustomers[i].PhoneNo).Substring(6, 3) + (accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                                {
                                    selectedRow = i;
                                    break;
                                }

                            }
                            else if (txtSearch.Text.Length == 10)
                            {
                                if ((accountCustomers[i].PhoneNo).Substring(1, 3) + (accountCustomers[i].PhoneNo).Substring(6, 3) + (accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                                {
                                    selectedRow = i;
                                    break;
                                }

                            }

                        }

                    }
                    else
                    {

                        for (int i = 0; i < accountCustomers.Count; i++)
                        {


                            // Upper-casing both sides makes the name match case-insensitive, and
                            // Contains finds the text anywhere in the name, so "ann" matches
                            // "JOANNE".
                            if ((accountCustomers[i].CustomerName).ToUpper().Contains(txtSearch.Text.ToUpper()))
                            {
                                selectedRow = i;
                                break;
                            }
                        }


                    }
                    if (selectedRow != -1)
                    {
                        // The index found in accountCustomers is applied directly to the grid.
                        // UpdateLayout lets the selected row's container exist before scrolling.
                        grdAccountCustomer.SelectedIndex = selectedRow;
                        grdAccountCustomer.UpdateLayout();
                        // When seven more rows follow, the code scrolls to the match and then to
                        // the row seven below it, so the match sits higher with context visible
                        // beneath. For example, a match at 10 scrolls to 10 and then to 17; a
                        // match near the end scrolls only to itself.
                        if ((selectedRow + 7) < AccountCustomers.Count)
                        {
                            grdAccountCustomer.ScrollIntoView(grdAccountCustomer.SelectedItem);
                            grdAccountCustomer.ScrollIntoView(grdAccountCustomer.Items[selectedRow + 7]);
                        }
                        else
                        {
                            grdAccountCustomer.ScrollIntoView(grdAccountCustomer.SelectedItem);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs the same phone-or-name search and scroll as pressing Enter, but with no key check,
        /// and it swallows failures the same way.
        /// </summary>
        private void btnCustomerSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int selectedRow = -1;


                if (GlobalModules.isNumeric(txtSearch.Text, NumberStyles.Number))
                {

                    for (int i = 0; i < accountCustomers.Count; i++)
                    {
                        if (txtSearch.Text.Length == 4)
                        {
                            if ((accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                            {
                                selectedRow = i;
                                break;
                            }
                        }
                        else if (txtSearch.Text.Length == 7)
                        {
                            if ((accountCustomers[i].PhoneNo).Substring(6, 3) + (accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                            {
                                selectedRow = i;
                                break;
                            }

                        }
                        else if (txtSearch.Text.Length == 10)
                        {
                            if ((accountCustomers[i].PhoneNo).Substring(1, 3) + (accountCustomers[i].PhoneNo).Substring(6, 3) + (accountCustomers[i].PhoneNo).Substring(10) == txtSearch.Text)
                            {
                                selectedRow = i;
                                break;
                            }

                        }

                    }

                }
                else
                {

                    for (int i = 0; i < accountCustomers.Count; i++)
                    {


                        if ((accountCustomers[i].CustomerName).ToUpper().Contains(txtSearch.Text.ToUpper()))
                        {
                            selectedRow = i;
                            break;
                        }
                    }


                }
                if (selectedRow != -1)
                {
                    grdAccountCustomer.SelectedIndex = selectedRow;
                    grdAccountCustomer.UpdateLayout();
                    if ((selectedRow + 7) < AccountCustomers.Count)
                    {
                        grdAccountCustomer.ScrollIntoView(grdAccountCustomer.SelectedItem);
                        grdAccountCustomer.ScrollIntoView(grdAccountCustomer.Items[selectedRow + 7]);
                    }
                    else
                    {
                        grdAccountCustomer.ScrollIntoView(grdAccountCustomer.SelectedItem);
                    }
                }
            }
            catch (Exception)
            {

            }

        }
        #endregion

        private void txtSearch_MouseDown(object sender, MouseButtonEventArgs e) { }

        private void txtSearch_GotFocus(object sender, RoutedEventArgs e) { }

        /// <summary>
        /// Selecting all text on each left press lets a new query replace the old one without
        /// clearing the box by hand.
        /// </summary>
        private void txtSearch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            txtSearch.SelectAll();
        }

        /// <summary>
        /// Nothing happens unless both date pickers have a date, since an empty SelectedDate cannot
        /// be cast to DateTime. The chosen range goes to the batch screen as its from and to
        /// dates.
        /// </summary>
        private void btnBatchCreditCard_Click(object sender, RoutedEventArgs e)
        {
            if (dpFrom.SelectedDate == null || dpTo.SelectedDate == null) return;
            var accountBatchCredit = new AccountBatchCredit();
            accountBatchCredit.gFromDate = (DateTime)dpFrom.SelectedDate;
            accountBatchCredit.gToDate = (DateTime)dpTo.SelectedDate;
            GlobalModules.JumpToWindow(this, accountBatchCredit);
        }
    }
}
