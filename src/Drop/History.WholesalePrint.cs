/*
 * Builds plain-text receipts for one customer and sends them to a raw printer, and handles a few
 * small buttons and labels on the history view. Each report is one string: RawPrinterHelper
 * control codes, the BusinessInfo header, the date range from dpFrom and dpTo, and the customer
 * name from lblName, followed by rows and totals. print48Col reads its rows from
 * gridPickupInvoices. The two wholesale handlers query InvoiceItem joined with Invoice for
 * customerID over connectionString. Every report ends with blank feeds, then the paper-cut code,
 * and goes to PrinterName through a single PrintString call. The last-week button fills the
 * pickers with a Monday to Saturday range, which fits the six day columns of the wholesale report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MainModule.Common;
using MainModule.Model;
using System.Globalization;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class History : UserControl
    {
        /// <summary>
        /// Prints the rows already loaded in gridPickupInvoices as one invoice or history list,
        /// with a total at the bottom. It runs no query. Any exception along the way, from a
        /// picker, a parse or the printer, is shown in full in a message box, and nothing is
        /// printed.
        /// </summary>
        private void print48Col()
        {
            try
            {
                string cfgPrnString = "";
                string cfgPrn2String = "";
                string cfgPrn3String = "";
                // The header is the business name centred in big characters, then the phone number
                // and address in normal size.
                cfgPrnString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                                                                                    BusinessInfo.BusinessName.ToUpper() + "\n";
                cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " +
                                                                        BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

                // This stamp is the current time of printing, not the report range.
                cfgPrnString += System.DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
                cfgPrnString += "\n\n";

                // The name is upper-cased before the comparison, so the stored casing does not
                // matter. A match selects the bill-to layout with a date range. Any other name
                // gets the history heading with the customer name in big characters.
                if (BusinessInfo.BusinessName.ToUpper() == "HARBOR VALET")
                {
                    cfgPrnString = cfgPrnString + RawPrinterHelper.escLeft + "Bill To: " + lblName.Content.ToString().ToUpper();
                    cfgPrnString += "\n\n";
                    // Both pickers must hold a date here. Reading Value on an empty picker throws
                    // InvalidOperationException, which the catch below turns into a message box.
                    cfgPrnString = cfgPrnString + "From: " + dpFrom.SelectedDate.Value.ToShortDateString() +
                        " To: " + dpTo.SelectedDate.Value.ToShortDateString();
                    cfgPrnString += "\n";
                    cfgPrnString += "================================================\n";
                }
                else
                {
                    cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
                    cfgPrnString = cfgPrnString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
                    cfgPrnString += "\n\n";
                }
                cfgPrnString = cfgPrnString + RawPrinterHelper.escClear + "   Invoice No.   Drop Date    Pieces    Amount \n";
                cfgPrnString += "================================================\n";

                string strData = "";
                string[] strPart, strPart1, strPart2, strPart3;
                decimal totalAmt = 0;
                decimal totalPcs = 0;
                decimal SubTotalAmt = 0;
                decimal SubTotalPcs = 0;

                // Each grid field can hold several lines joined by '\n'. Only the first line of
                // each field is printed and summed, so a second line such as a status or a due
                // date never reaches paper.
                for (var i = 0; i < gridPickupInvoices.Count; i++)
                {
                    strData = "";
                    strPart = gridPickupInvoices[i].InvoiceNoStatus.Split('\n');
                    // Column widths are 10, 10, 7 and 10, with spacers of 4, 3 and 3. For example,
                    // invoice "1234" becomes six spaces followed by "1234". PadLeft never
                    // truncates, so a longer value pushes the columns after it to the right.
                    strData += strPart[0].PadLeft(10) + "    ";        
                    strPart1 = gridPickupInvoices[i].DropDateDueDate.Split('\n');
                    strData += strPart1[0].PadLeft(10) + "   ";
                    strPart2 = gridPickupInvoices[i].PiecesRemaining.Split('\n');
                    strData += strPart2[0].PadLeft(7) + "   ";
                    strPart3 = gridPickupInvoices[i].AmountBalance.Split('\n');
                    strData += strPart3[0].PadLeft(10);

                    // Pieces must be integer text and the amount must be decimal text in the
                    // current culture. Otherwise a FormatException jumps to the catch and nothing
                    // prints. The SubTotal variables hold only the current row before it is added
                    // to the running totals.
                    SubTotalPcs = Convert.ToInt32(strPart2[0]);
                    SubTotalAmt = Convert.ToDecimal(strPart3[0]);

                    totalPcs += SubTotalPcs;
                    totalAmt += SubTotalAmt;

                    cfgPrnString = cfgPrnString + strData + "\n";
                }
                cfgPrnString = cfgPrnString + "================================================\n";

                if (BusinessInfo.BusinessName.ToUpper() == "HARBOR VALET")
                {
                    // This layout prints the number of grid rows, not the piece total. The amount
                    // uses the invariant culture with two decimals, so 1234.5 prints as "1234.50",
                    // padded to 13.
                    cfgPrnString = cfgPrnString + "  Total Transaction : " + RawPrinterHelper.escRight +
                                          gridPickupInvoices.Count.ToString().PadLeft(13) + "\n";
                    cfgPrnString = cfgPrnString + "         Amount Due : " + RawPrinterHelper.escRight +
                                          totalAmt.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13) + "\n";
                    cfgPrnString += "================================================\n";
                    cfgPrnString += "Please Make Check Payable To\n";
                    cfgPrnString += "<< Harbor Valet >>.\n";
                    cfgPrnString += "Thank you.\n";
                }
                else
                {
                    // This total line has no newline of its own. The final assembly below adds one
                    // before the feed lines.
                    cfgPrnString = cfgPrnString + RawPrinterHelper.escDoubleHeight + "                  Total :" + totalPcs.ToString().PadLeft(9) +
                              totalAmt.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13);
                }


                // The final string is the body, then "\n", "\n", "\n", the cut code and "\n"
                // again. The blank lines feed paper before the cut.
                cfgPrn2String += "\n";
                cfgPrn3String += RawPrinterHelper.escCutPaperAfterFeed;
                cfgPrn3String += "\n";

                cfgPrnString = cfgPrnString + "\n" + cfgPrn2String + "\n" + cfgPrn3String + "\n";

                RawPrinterHelper.PrintString(PrinterName, cfgPrnString);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the credit history dialog for the customer currently shown on this view.
        /// </summary>
        private void btnCreditHistory_Click(object sender, RoutedEventArgs e)
        {
            dlgCreditHistory dlgCreditHistory = new dlgCreditHistory();
            dlgCreditHistory.CustomerID = customerID;
            // ShowDialog is modal, so this handler does not return until the dialog is closed.
            dlgCreditHistory.ShowDialog();
        }

        /// <summary>
        /// The label takes CustomerCredit once, when it loads. Nothing in these handlers refreshes
        /// it later.
        /// </summary>
        private void lblCredit_Loaded(object sender, RoutedEventArgs e)
        {
            lblCredit.Content = CustomerCredit;
        }

        /// <summary>
        /// Prints a per-item, per-day grid of pieces and amounts for the chosen range, plus a grand
        /// total. The range must be at most 7 days.
        /// </summary>
        private void btnPrintWholesale_Click(object sender, RoutedEventArgs e)
        {
            string cfgPrnString = "";  // Print Header
            string cfgPrn2String = ""; // NulPrinter
            string cfgPrn3String = ""; // Cut Paper

            int iDays = 0;
            // The whole-day difference between the two pickers, plus one for the end day itself,
            // sets how many day columns are printed. Any time of day is truncated, so Monday to
            // Saturday gives 6 and fills the Monday to Saturday columns. Above 7, or with either
            // picker empty, the handler returns before anything is printed, with no message.
            if (!dpFrom.SelectedDate.HasValue || !dpTo.SelectedDate.HasValue) return;
            iDays = (int)(dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays + 1;
            if (iDays > 7) return;

            // The header block matches print48Col, followed by the range in double height and the
            // customer name.
            cfgPrnString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                                                                                BusinessInfo.BusinessName.ToUpper() + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " +
                                                                    BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

            cfgPrnString += System.DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            cfgPrnString += "\n\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escDoubleHeight + dpFrom.SelectedDate.Value.ToShortDateString() +
                    " - " + dpTo.SelectedDate.Value.ToShortDateString() + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
            cfgPrnString += "\n";
            // The weekday labels are fixed text. Column d is simply dpFrom plus d days, so the
            // labels only line up when dpFrom is a Monday, as the last-week button sets it.
            cfgPrnString = cfgPrnString + RawPrinterHelper.escClear + "              Mon   Tue   Wed   Thu   Fri   Sat\n";
            cfgPrnString += "================================================\n";

            // The totals are declared outside the try. A failed query therefore still leaves a
            // total line to print.
            decimal totalAmt = 0;
            int totalPcs = 0;

            // These lists run in parallel: index p in both is the same item, and the same index is
            // row p of the arrays below.
            var lstItemIDs = new List<int>();
            var lstItemNames = new List<string>();

            try
            {
                SqlConnection sqlConnection1 = new SqlConnection(connectionString);
                SqlCommand cmd1;
                SqlDataAdapter da1 = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                string sqlString;

                #region Get Item List

                // This is the first of five item queries, one per item code, each otherwise the
                // same. Items join the lists in the order D, L, O, p, A, and inside each code by
                // ascending piece total. ItemPieceTotal is used only for that ordering.
                sqlString = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription, " +
                        " Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'D' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemID, ItemCode, ItemDescription order by ItemPieceTotal";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                // The upper bound is the day after the To date, and BETWEEN is inclusive at both
                // ends. For a To date of Saturday, drops up to Sunday 00:00 count, so any time on
                // Saturday is covered.
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                // Fill opens the connection itself when it is closed, and closes it again
                // afterwards.
                da1.Fill(ds1);

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        lstItemIDs.Add(Convert.ToInt32(item["ItemID"]));
                        lstItemNames.Add(Convert.ToString(item["ItemDescription"]));
                    }
                }

                // Code 'L' items are appended after the 'D' items.
                sqlString = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription, " +
                        " Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'L' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                da1.Fill(ds1);

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        lstItemIDs.Add(Convert.ToInt32(item["ItemID"]));
                        lstItemNames.Add(Convert.ToString(item["ItemDescription"]));
                    }
                }

                sqlString = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription, " +
                        " Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'O' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                da1.Fill(ds1);

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        lstItemIDs.Add(Convert.ToInt32(item["ItemID"]));
                        lstItemNames.Add(Convert.ToString(item["ItemDescription"]));
                    }
                }

                // The code here is a lower-case 'p'. Whether it also matches 'P' rows depends on
                // the collation of the column.
                sqlString = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription, " +
                        " Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'p' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                da1.Fill(ds1);

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        lstItemIDs.Add(Convert.ToInt32(item["ItemID"]));
                        lstItemNames.Add(Convert.ToString(item["ItemDescription"]));
                    }
                }

                // Code 'A' items come last, so they print at the bottom of the report.
                sqlString = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription, " +
                        " Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'A' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                da1.Fill(ds1);

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        lstItemIDs.Add(Convert.ToInt32(item["ItemID"]));
                        lstItemNames.Add(Convert.ToString(item["ItemDescription"]));
                    }
                }
                #endregion

                #region Calculate

                // Both arrays are items by days and start at zero, so a day with no rows prints 0
                // pieces and $0.
                int[,] intOrderPcs = new int[lstItemIDs.Count(), iDays];
                decimal[,] decOrderTotal = new decimal[lstItemIDs.Count(), iDays];

                // This loop makes one database round trip per item per day. For example, 5 items
                // over 6 days run 30 queries.
                for (var p = 0; p < lstItemIDs.Count(); p++)
                {
                    for (var d = 0; d < iDays; d++)
                    {
                        // This query filters on ItemID only, with no item code. It sums all of
                        // that item's lines for this customer within the one-day window.
                        sqlString = "select sum(InvoiceItem.Pieces) as TotalPcs, sum(InvoiceItem.FinalPrice) as TotalAmt " +
                               " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                               " and Invoice.ID = InvoiceItem.InvoiceID " +
                               " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemID = @ItemID" +
                               " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                               " group by ItemID ";

                        cmd1 = new SqlCommand(sqlString, sqlConnection1)
                        {
                            CommandType = CommandType.Text
                        };
                        cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                        cmd1.Parameters.AddWithValue("@ItemID", lstItemIDs[p]);
                        // Day d covers dpFrom plus d days at 00:00, up to the next midnight. With
                        // a Monday start, d = 2 spans Wednesday 00:00 to Thursday 00:00.
                        cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value.AddDays(d));
                        cmd1.Parameters.AddWithValue("@ToDate", dpFrom.SelectedDate.Value.AddDays(d + 1));
                        da1 = new SqlDataAdapter(cmd1);
                        ds1 = new DataSet();
                        da1.Fill(ds1);

                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            // A piece sum above 32767 makes Convert.ToInt16 throw
                            // OverflowException, and a null sum throws InvalidCastException.
                            // Either one ends the loop in the catch below.
                            intOrderPcs[p, d] = Convert.ToInt16(ds1.Tables[0].Rows[0]["TotalPcs"]);
                            decOrderTotal[p, d] = Convert.ToDecimal(ds1.Tables[0].Rows[0]["TotalAmt"]);
                        }
                    }
                }

                #endregion

                #region Print Out

                string strData1 = "";
                string strData2 = "";

                if (lstItemIDs.Count() > 0)
                {
                    for (var p = 0; p < lstItemIDs.Count(); p++)
                    {
                        // Names take exactly 11 characters. For example, "Comforter King" becomes
                        // "Comforter K", and a short name is padded with spaces.
                        if (lstItemNames[p].Length > 11)
                            strData1 = lstItemNames[p].Substring(0, 11);
                        else strData1 = lstItemNames[p].PadRight(11);

                        // Eleven spaces place the amount line directly under the day cells of the
                        // pieces line.
                        strData2 = "           ";

                        for (var d = 0; d < iDays; d++)
                        {
                            strData1 += intOrderPcs[p, d].ToString().PadLeft(6);                 
                            // The per-day amount is rounded to whole units and padded to 6, so
                            // 12.40 prints as "   $12". The totals below add the unrounded values.
                            strData2 += ("$" + decOrderTotal[p, d].ToString("0", CultureInfo.InvariantCulture)).PadLeft(6);

                            totalPcs = totalPcs + intOrderPcs[p, d];
                            totalAmt = totalAmt + decOrderTotal[p, d];
                        }

                        // Each item takes two printed lines: pieces per day, then amounts per day.
                        cfgPrnString = cfgPrnString + strData1 + "\n" + strData2 + "\n";
                    }
                }

                #endregion

                sqlConnection1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged and shown, but execution continues. The report then prints
                // with whatever rows and totals were gathered before the failure.
                GlobalModules.writeMessageToFile("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
            }

            cfgPrnString = cfgPrnString + "================================================\n\n";
            // The grand total groups thousands, so 1234.5 prints as "$1,234.50", right-aligned in
            // 12 characters.
            cfgPrnString = cfgPrnString + RawPrinterHelper.escDoubleHeight + "            Total :" + totalPcs.ToString().PadLeft(7) +
                     ("$" + totalAmt.ToString("#,###0.00", CultureInfo.InvariantCulture)).PadLeft(12);

            cfgPrn2String += "\n";
            cfgPrn3String += RawPrinterHelper.escCutPaperAfterFeed;
            cfgPrn3String += "\n";

            cfgPrnString = cfgPrnString + "\n" + cfgPrn2String + "\n" + cfgPrn3String + "\n";

            RawPrinterHelper.PrintString(PrinterName, cfgPrnString);
        }

        /// <summary>
        /// Prints one line per item description for the whole range, across all item codes, sorted
        /// by amount with the largest first, plus a total.
        /// </summary>
        private void btnPrintWholesale_Click_OLD(object sender, RoutedEventArgs e)
        {
            string cfgPrnString = "";  // Print Header
            string cfgPrn2String = ""; // NulPrinter
            string cfgPrn3String = ""; // Cut Paper

            // Both pickers must hold a date. This read happens before the try, so an empty picker
            // throws InvalidOperationException out of the handler.
            cfgPrnString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn +
                                                                                BusinessInfo.BusinessName.ToUpper() + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " +
                                                                    BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

            cfgPrnString += System.DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            cfgPrnString += "\n\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escDoubleHeight + dpFrom.SelectedDate.Value.ToShortDateString() +
                    " - " + dpTo.SelectedDate.Value.ToShortDateString() + "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
            cfgPrnString += "\n";
            cfgPrnString = cfgPrnString + RawPrinterHelper.escClear + "\n";
            cfgPrnString += "================================================\n";

            decimal totalAmt = 0;
            int totalPcs = 0;

            try
            {
                SqlConnection sqlConnection1 = new SqlConnection(connectionString);
                SqlCommand cmd1;
                SqlDataAdapter da1 = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                string sqlString;

                // Rows are grouped by description alone, so lines that share a description merge
                // into one row even when their item IDs differ.
                sqlString = "select InvoiceItem.ItemDescription, sum(InvoiceItem.Pieces) as ItemTotalCount, sum(InvoiceItem.FinalPrice) as ItemTotalAmount " +
                        " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID" +
                        " and Invoice.ID = InvoiceItem.InvoiceID " +
                        " and Invoice.FinalVersion = 'True' and Voided = 'False' " +
                        " and ( Invoice.DropDate Between @FromDate and @ToDate) " +
                        " group by ItemDescription order by ItemTotalAmount desc ";

                cmd1 = new SqlCommand(sqlString, sqlConnection1)
                {
                    CommandType = CommandType.Text
                };
                cmd1.Parameters.AddWithValue("@CustomerID", customerID);
                cmd1.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
                cmd1.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));
                da1 = new SqlDataAdapter(cmd1);
                ds1 = new DataSet();
                da1.Fill(ds1);

                int counts = 0;
                decimal amts = 0;
                string strData = "";

                if (ds1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in ds1.Tables[0].Rows)
                    {
                        ReportTemplate RprtStat = new ReportTemplate();
                        // The description is padded to 15 characters after three leading spaces,
                        // but not truncated. A longer name widens that line.
                        RprtStat.Column01 = "   " + Convert.ToString(item["ItemDescription"]).PadRight(15);

                        counts = Convert.ToInt32(item["ItemTotalCount"]);
                        RprtStat.Column02 = counts.ToString().PadLeft(7);

                        amts = Convert.ToDecimal(item["ItemTotalAmount"]);
                        // The amount has two decimals in the invariant culture and is padded to
                        // 11, so 8.5 prints as six spaces followed by "$8.50".
                        RprtStat.Column04 = ("$" + amts.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(11);

                        totalPcs = totalPcs + counts;
                        totalAmt = totalAmt + amts;

                        // The printed line is the description, the count and the amount, separated
                        // by single spaces.
                        strData = RprtStat.Column01 + " " + RprtStat.Column02 + " " + RprtStat.Column04;
                        cfgPrnString = cfgPrnString + strData + "\n";
                    }
                }

                sqlConnection1.Close();
            }
            catch (Exception ex)
            {
                // As in the handler above, the report still prints after an error, with the
                // partial totals.
                GlobalModules.writeMessageToFile("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
            }

            cfgPrnString = cfgPrnString + "================================================\n\n";
            // This total uses "0.00", so it has no thousands separators.
            cfgPrnString = cfgPrnString + RawPrinterHelper.escDoubleHeight + "            Total :" + totalPcs.ToString().PadLeft(7) +
                     ("$" + totalAmt.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(12);

            cfgPrn2String += "\n";
            cfgPrn3String += RawPrinterHelper.escCutPaperAfterFeed;
            cfgPrn3String += "\n";

            cfgPrnString = cfgPrnString + "\n" + cfgPrn2String + "\n" + cfgPrn3String + "\n";

            RawPrinterHelper.PrintString(PrinterName, cfgPrnString);
        }

        /// <summary>
        /// Sets the pickers to the Monday through Saturday of the most recent full week before this
        /// one.
        /// </summary>
        private void btnSetLastWeek_Click(object sender, RoutedEventArgs e)
        {
            DayOfWeek weekStart = DayOfWeek.Sunday;
            DateTime fromDate = DateTime.Today;

            // Steps back one day at a time to the latest Sunday. When today is Sunday, the loop
            // does not run.
            while (fromDate.DayOfWeek != weekStart)
            {
                fromDate = fromDate.AddDays(-1);
            }

            // Despite the names, toDate holds the Monday and goes to dpFrom, while prvFromDate
            // holds the Saturday and goes to dpTo. On a Wednesday, the Sunday is 3 days back, so
            // the range runs from 9 days back to 4 days back, which is 6 days.
            DateTime toDate = fromDate.AddDays(-6);
            DateTime prvFromDate = fromDate.AddDays(-1);

            this.dpFrom.SelectedDate = toDate;
            this.dpTo.SelectedDate = prvFromDate;
        }
    }
}
