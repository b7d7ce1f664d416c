/*
 * Builds a receipt of one customer's invoice history for the dates in dpFrom and dpTo and sends it
 * to PrinterName as raw text with RawPrinterHelper escape codes. The grid handler first collects
 * item IDs in item-code groups D, L, O, p and A, then runs one query per item per day to fill a
 * pieces-and-amount grid. After that it prints each item as two lines and appends grand totals and
 * a paper cut. The summary handler prints one line per item description for the whole range. The
 * last-week handler fills both pickers, which the print handlers read along with lblName,
 * customerID and connectionString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;

using MainModule.Common;
using MainModule.Model;
using System.Windows.Media.Animation;
using System.Globalization;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for HistoryR.xaml
    /// </summary>
    public partial class HistoryR : UserControl
    {
        /// <summary>
        /// Prints at most seven day columns per item. Each item gets a pieces line and a dollars
        /// line, followed by one grand total line. If the range check fails, nothing is sent to the
        /// printer.
        /// </summary>
        private void btnPrintWholesale_Click(object sender, RoutedEventArgs e)
        {
            string strPrint = "";
            string strPrintPart2 = "";
            string printerString = "";

            int daysHistory = 0;
            // Inclusive day count. For example, Mon 1st to Sat 6th is 5 days apart, plus 1 gives 6
            // columns. The cast drops any fractional day. With either picker empty nothing is
            // printed.
            if (!dpFrom.SelectedDate.HasValue || !dpTo.SelectedDate.HasValue) return;
            daysHistory = (int)(dpTo.SelectedDate.Value - dpFrom.SelectedDate.Value).TotalDays + 1;
            // A range longer than seven days returns silently, with no message and no printout.
            if(daysHistory > 7)  //Limitation, printing only for days = or less than 7
            {
                return;
            }


            // The header is centered, with the business name in big characters, then the phone
            // number and the address line in normal size.
            strPrint = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.Address  + ", " +
                            BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";

            // The print time comes from the clock, not from the pickers, so reprints of the same
            // range show different stamps.
            strPrint = strPrint + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strPrint = strPrint + "\n\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight +  dpFrom.SelectedDate.Value.ToShortDateString()  + " - " +
                                             dpTo.SelectedDate.Value.ToShortDateString() + "\n";
            // Switches to left alignment for the customer name taken from lblName, which must
            // already hold content.
            strPrint = strPrint + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
            strPrint = strPrint + "\n";
            // The day labels are fixed text, while the data columns start at dpFrom's weekday. The
            // 14 leading spaces are the 11-character description area plus 3, so each label ends
            // where a 6-wide PadLeft cell ends: "   Mon" fills characters 11 to 16.
            strPrint = strPrint + RawPrinterHelper.escClear + "              Mon   Tue   Wed   Thu   Fri   Sat\n";
            strPrint = strPrint + "================================================\n";


            // These totals are summed over every grid cell. If the database work throws, they stay
            // at whatever was reached, and the total line is still printed.
            decimal totalAmount = 0.00m;
            int totalPieces = 0;

            // These two lists run in parallel, so index i in both is the same grid row. Their
            // order is the print order: code group D first, then L, O, p and A.
            List<int> itemIDs = new List<int>();
            List<string> itemsDescription = new List<string>();

            try
            {
                // The connection is never opened explicitly; SqlDataAdapter.Fill opens a closed
                // connection and closes it again after each call.
                SqlConnection conn = new SqlConnection(connectionString);

                //get number of items with item code D
                string queryGetNumberOfItems = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription,  Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                    " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                    " and Invoice.ID = InvoiceItem.InvoiceID " +
                    " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'D' " +
                    " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                    " group by ItemID, ItemCode, ItemDescription order by ItemPieceTotal";
                // The customer filter sits in the join condition, and only final, non-voided
                // invoices count. Rows are grouped per ItemID, ItemCode and ItemDescription and
                // come back in ascending piece total. An ID with two descriptions therefore yields
                // two rows, and each row is later queried by ID alone.
                SqlCommand cmdGetNumberOfItems = new SqlCommand(queryGetNumberOfItems, conn) { CommandType = CommandType.Text};
                cmdGetNumberOfItems.Parameters.AddWithValue("@CustomerID", customerID);
                cmdGetNumberOfItems.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                // One day is added to dpTo so BETWEEN covers drops on the last chosen day. For
                // example, From the 1st to the 6th becomes 1st 00:00 through 7th 00:00 inclusive.
                cmdGetNumberOfItems.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daGetNumberOfItems = new SqlDataAdapter(cmdGetNumberOfItems);
                DataSet dsGetNumberOfItems = new DataSet();
                daGetNumberOfItems.Fill(dsGetNumberOfItems);
                // An empty group adds nothing. Within a group, rows keep the query's ascending
                // piece-total order.
                if (dsGetNumberOfItems.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drGetNumberOfItems in dsGetNumberOfItems.Tables[0].Rows)
                    {
                        itemIDs.Add(Convert.ToInt32(drGetNumberOfItems["ItemID"]));
                        itemsDescription.Add(Convert.ToString(drGetNumberOfItems["ItemDescription"]));
                    }
                }
                //get number of items with item code L
                string queryGetNumberOfItems2 = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription,  Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                   " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                   " and Invoice.ID = InvoiceItem.InvoiceID " +
                   " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'L' " +
                   " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                   " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";
                SqlCommand cmdGetNumberOfItems2 = new SqlCommand(queryGetNumberOfItems2, conn) { CommandType = CommandType.Text };
                cmdGetNumberOfItems2.Parameters.AddWithValue("@CustomerID", customerID);
                cmdGetNumberOfItems2.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                cmdGetNumberOfItems2.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daGetNumberOfItems2 = new SqlDataAdapter(cmdGetNumberOfItems2);
                // A new DataSet is made before each Fill so the previous group's rows are not read
                // again as Tables[0].
                dsGetNumberOfItems = new DataSet();
                daGetNumberOfItems2.Fill(dsGetNumberOfItems);
                if (dsGetNumberOfItems.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drGetNumberOfItems in dsGetNumberOfItems.Tables[0].Rows)
                    {
                        itemIDs.Add(Convert.ToInt32(drGetNumberOfItems["ItemID"]));
                        itemsDescription.Add(Convert.ToString(drGetNumberOfItems["ItemDescription"]));
                    }
                }
                //get number of items with item code O
                string queryGetNumberOfItems3 = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription,  Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                   " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                   " and Invoice.ID = InvoiceItem.InvoiceID " +
                   " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'O' " +
                   " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                   " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";
                SqlCommand cmdGetNumberOfItems3 = new SqlCommand(queryGetNumberOfItems3, conn) { CommandType = CommandType.Text };
                cmdGetNumberOfItems3.Parameters.AddWithValue("@CustomerID", customerID);
                cmdGetNumberOfItems3.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                cmdGetNumberOfItems3.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daGetNumberOfItems3 = new SqlDataAdapter(cmdGetNumberOfItems3);
                dsGetNumberOfItems = new DataSet();
                daGetNumberOfItems3.Fill(dsGetNumberOfItems);
                if (dsGetNumberOfItems.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drGetNumberOfItems in dsGetNumberOfItems.Tables[0].Rows)
                    {
                        itemIDs.Add(Convert.ToInt32(drGetNumberOfItems["ItemID"]));
                        itemsDescription.Add(Convert.ToString(drGetNumberOfItems["ItemDescription"]));
                    }
                }
                //get number of items with item code p
                string queryGetNumberOfItems4 = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription,  Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                   " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                   " and Invoice.ID = InvoiceItem.InvoiceID " +
                   " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'p' " +
                   " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                   " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";
                // Whether lowercase 'p' also matches 'P' is decided by the database column's
                // collation.
                SqlCommand cmdGetNumberOfItems4 = new SqlCommand(queryGetNumberOfItems4, conn) { CommandType = CommandType.Text };
                cmdGetNumberOfItems4.Parameters.AddWithValue("@CustomerID", customerID);
                cmdGetNumberOfItems4.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                cmdGetNumberOfItems4.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daGetNumberOfItems4 = new SqlDataAdapter(cmdGetNumberOfItems4);
                dsGetNumberOfItems = new DataSet();
                daGetNumberOfItems4.Fill(dsGetNumberOfItems);
                if (dsGetNumberOfItems.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drGetNumberOfItems in dsGetNumberOfItems.Tables[0].Rows)
                    {
                        itemIDs.Add(Convert.ToInt32(drGetNumberOfItems["ItemID"]));
                        itemsDescription.Add(Convert.ToString(drGetNumberOfItems["ItemDescription"]));
                    }
                }
                //get number of items with item code A
                string queryGetNumberOfItems5 = "select InvoiceItem.ItemID, InvoiceItem.ItemCode, InvoiceItem.ItemDescription,  Sum(InvoiceItem.Pieces) as ItemPieceTotal " +
                    " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                    " and Invoice.ID = InvoiceItem.InvoiceID " +
                    " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' and InvoiceItem.ItemCode = 'A' " +
                    " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                    " group by ItemID, ItemCode, ItemDescription  order by ItemPieceTotal";
                SqlCommand cmdGetNumberOfItems5 = new SqlCommand(queryGetNumberOfItems5, conn) { CommandType = CommandType.Text };
                cmdGetNumberOfItems5.Parameters.AddWithValue("@CustomerID", customerID);
                cmdGetNumberOfItems5.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                cmdGetNumberOfItems5.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter daGetNumberOfItems5 = new SqlDataAdapter(cmdGetNumberOfItems5);
                dsGetNumberOfItems = new DataSet();
                daGetNumberOfItems5.Fill(dsGetNumberOfItems);
                if (dsGetNumberOfItems.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drGetNumberOfItems in dsGetNumberOfItems.Tables[0].Rows)
                    {
                        itemIDs.Add(Convert.ToInt32(drGetNumberOfItems["ItemID"]));
                        itemsDescription.Add(Convert.ToString(drGetNumberOfItems["ItemDescription"]));
                    }
                }

                // Rows are items and columns are days from dpFrom. Both arrays start at zero, so a
                // day with no sales prints 0 and $0.
                int[,] itemNoOfPieces = new int[itemIDs.Count(), daysHistory];
                decimal[,] itemPrice = new decimal[itemIDs.Count(), daysHistory];

                //iterate rows = no of items
                for (int eItemIndex = 0; eItemIndex < itemIDs.Count(); eItemIndex++)
                {
                    //iterate columns = # of date for each items
                    for (int eDateIndex = 0; eDateIndex < daysHistory; eDateIndex++)
                    {
                        // This cell query has no ItemCode filter, so it sums every final,
                        // non-voided line for that ItemID on that day. It runs once per cell: for
                        // example, 10 items over 6 days means 60 round trips.
                        string queryGetHistoryStat = "select sum(InvoiceItem.Pieces) as TotalPcs, sum(InvoiceItem.FinalPrice) as TotalAmt " +
                                " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                                " and Invoice.ID = InvoiceItem.InvoiceID " +
                                " and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' " +
                                " and InvoiceItem.ItemID = @ItemID " +
                                " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                                " group by ItemID ";
                        SqlCommand cmdGetHistoryStat = new SqlCommand(queryGetHistoryStat, conn) { CommandType = CommandType.Text };
                        cmdGetHistoryStat.Parameters.AddWithValue("@CustomerID", customerID);
                        cmdGetHistoryStat.Parameters.AddWithValue("@ItemID", itemIDs[eItemIndex]);
                        // Cell eDateIndex covers dpFrom + eDateIndex through dpFrom + eDateIndex +
                        // 1. For example, with From the 1st, index 2 queries the 3rd 00:00 to the
                        // 4th 00:00, both ends included by BETWEEN.
                        cmdGetHistoryStat.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value.AddDays(eDateIndex));
                        cmdGetHistoryStat.Parameters.AddWithValue("@DateTo", dpFrom.SelectedDate.Value.AddDays(eDateIndex + 1));
                        SqlDataAdapter daGetHistoryStat = new SqlDataAdapter(cmdGetHistoryStat);
                        DataSet dsGetHistoryStat = new DataSet();
                        daGetHistoryStat.Fill(dsGetHistoryStat);
                        // With GROUP BY ItemID and one ID in the filter, there is at most one row;
                        // no row leaves the cell at zero.
                        if (dsGetHistoryStat.Tables[0].Rows.Count > 0)
                        {
                            // The piece sum goes through Convert.ToInt16, so a day total above
                            // 32767 throws. The exception lands in the catch below and stops the
                            // rest of the grid.
                            itemNoOfPieces[eItemIndex, eDateIndex] = Convert.ToInt16(dsGetHistoryStat.Tables[0].Rows[0]["TotalPcs"]);
                            itemPrice[eItemIndex, eDateIndex] = Convert.ToDecimal(dsGetHistoryStat.Tables[0].Rows[0]["TotalAmt"]);
                        }
                    }
                }
                
                //Format and Print Table like this.......

                //OOO          Mon   Tue   Wed   Thu   Fri    Sat

                string printLineP1 = "";
                string printLineP2 = "";

                // With no matching items, only the header, the rule lines and a zero total are
                // printed.
                if ( itemIDs.Count() > 0  )
                {
                    for (int eItemIndex = 0; eItemIndex < itemIDs.Count(); eItemIndex++)
                    {
                        // The description is cut or padded to exactly 11 characters so cells line
                        // up under the day labels. For example, "Shirt" becomes "Shirt" plus six
                        // spaces.
                        if(itemsDescription[eItemIndex].Length > 11)
                        {
                            printLineP1 = itemsDescription[eItemIndex].Substring(0, 11);
                        }else
                        {
                            printLineP1 =itemsDescription[eItemIndex].PadRight(11);
                        }
                        // The dollars line starts with 11 spaces so each amount sits directly
                        // under its piece count.
                        printLineP2 = "           ";

                        for (int eDateIndex = 0; eDateIndex < daysHistory; eDateIndex++)
                        {
                            // Each cell is right-aligned in 6 characters. A longer value is not
                            // cut, so it pushes the rest of that line to the right.
                            printLineP1 += itemNoOfPieces[eItemIndex, eDateIndex].ToString().PadLeft(6);
                            // The "0" format rounds to whole dollars with no decimals. For
                            // example, 12.60 prints as "   $13".
                            printLineP2 += ("$" + itemPrice[eItemIndex, eDateIndex].ToString("0", CultureInfo.InvariantCulture)).PadLeft(6);
                            // The grand totals add the exact cell values, so the printed total can
                            // differ from the sum of the rounded cells.
                            totalPieces += itemNoOfPieces[eItemIndex, eDateIndex];
                            totalAmount += itemPrice[eItemIndex, eDateIndex];
                        }

                        strPrint = strPrint + printLineP1 + "\n" + printLineP2 + "\n";
                    }
                }
                // Close is reached only when no exception occurred.
                conn.Close();
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown in a dialog. Printing then
                // continues with whatever rows were added before the failure.
                GlobalModules.writeMessageToFile("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
            }

            strPrint = strPrint + "================================================\n\n";
            // Pieces are padded to 7 characters, and the amount uses two decimals with thousands
            // separators, padded to 12. For example, 1234.5 prints as "   $1,234.50".
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + "            Total :" + totalPieces.ToString().PadLeft(7) +
                                               ("$" + totalAmount.ToString("#,###0.00", CultureInfo.InvariantCulture)).PadLeft(12);

            // The paper-cut code sits between two line feeds at the very end of the job.
            printerString = printerString + "\n";
            printerString = printerString + RawPrinterHelper.escCutPaperAfterFeed;
            printerString = printerString + "\n";
            // strPrintPart2 is never filled in this handler, so it only adds an extra blank line.
            string printText = strPrint + "\n" + strPrintPart2 + "\n" + printerString + "\n";
            RawPrinterHelper.PrintString(PrinterName, printText);
        }

        /// <summary>
        /// Prints a single summary line per item description for the whole picked range, with no
        /// day columns and no seven-day limit. It uses the same header, total line and paper cut as
        /// the grid handler.
        /// </summary>
        private void btnPrintWholesale_Click_OLD(object sender, RoutedEventArgs e)
        {
            string strPrint = "";
            string strPrintPart2 = "";
            string printerString = "";

            strPrint = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOff + BusinessInfo.Address  + ", " +
                            BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";


            strPrint = strPrint + DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            strPrint = strPrint + "\n\n";
            strPrint = strPrint + RawPrinterHelper.escBigCharOn + " *** HISTORY REPORT *** \n\n";
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight +  dpFrom.SelectedDate.Value.ToShortDateString()  + " - " +
                                             dpTo.SelectedDate.Value.ToShortDateString() + "\n";
            strPrint = strPrint + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + lblName.Content.ToString().ToUpper();
            strPrint = strPrint + "\n";
            // escClear precedes a plain line break here, where the grid handler prints the day
            // labels.
            strPrint = strPrint + RawPrinterHelper.escClear + "\n";
            strPrint = strPrint + "================================================\n";


            decimal totalAmount = 0.00m;
            int totalPieces = 0;


            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                // Grouping by description alone merges different items that share a description.
                // The lines are printed from highest to lowest total amount.
                string query = "select InvoiceItem.ItemDescription, sum(InvoiceItem.Pieces) as ItemTotalCount, sum(InvoiceItem.FinalPrice) as ItemTotalAmount " +
                    " from InvoiceItem inner join Invoice on Invoice.CustomerID = @CustomerID " +
                    " and Invoice.ID = InvoiceItem.InvoiceID " +
                    " and Invoice.FinalVersion = 'True' and Voided = 'False' " +
                    " and ( Invoice.DropDate Between @DateFrom and @DateTo) " +
                    " group by ItemDescription order by ItemTotalAmount desc ";
                SqlCommand cmd = new SqlCommand(query, conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@CustomerID", customerID);
                cmd.Parameters.AddWithValue("@DateFrom", dpFrom.SelectedDate.Value);
                // One day is added to dpTo so the whole last day is included, the same as in the
                // grid handler.
                cmd.Parameters.AddWithValue("@DateTo", dpTo.SelectedDate.Value.AddDays(1));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                int rCount = 0;
                decimal dAmount = 0.00m;
                string combineString = "";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate drop = new ReportTemplate();
                        // The description is padded to 15 characters after three spaces but never
                        // cut, so a longer one shifts the count and amount to the right.
                        drop.Column01 = "   " + Convert.ToString(dr["ItemDescription"]).PadRight(15);
                        rCount = Convert.ToInt32(dr["ItemTotalCount"]);
                        drop.Column02 = rCount.ToString().PadLeft(7);

                        dAmount = Convert.ToDecimal(dr["ItemTotalAmount"]);
                        // The amount keeps two decimals, right-aligned in 11 characters. For
                        // example, 45.5 prints as "     $45.50".
                        drop.Column04 = ("$" + dAmount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(11);
                        totalPieces += rCount;
                        totalAmount += dAmount;
                        // Only columns 01, 02 and 04 of the template go into the printed line,
                        // joined by single spaces.
                        combineString = drop.Column01 + " " + drop.Column02 + " " + drop.Column04;
                        strPrint = strPrint + combineString + "\n";
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("DropoffByItem-getDropoffByItemDataFromDB() : " + ex.Message.ToString());
            }

            strPrint = strPrint + "================================================\n\n";
            // Unlike the grid handler, this total has no thousands separator. For example, 1234.5
            // prints as "$1234.50".
            strPrint = strPrint + RawPrinterHelper.escDoubleHeight + "            Total :" + totalPieces.ToString().PadLeft(7)+
                                                 ("$" + totalAmount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(12);

            printerString = printerString + "\n";
            printerString = printerString + RawPrinterHelper.escCutPaperAfterFeed;
            printerString = printerString + "\n";
            string printText = strPrint + "\n" + strPrintPart2 + "\n" + printerString + "\n";
            RawPrinterHelper.PrintString(PrinterName, printText);
        }


        /// <summary>
        /// Sets the pickers to Monday through Saturday of the week before the most recent Sunday.
        /// This six-day span passes the grid handler's seven-day limit.
        /// </summary>
        private void btnSetLastWeek_Click(object sender, RoutedEventArgs e)
        {
            DayOfWeek sBeginningOfWeek = DayOfWeek.Sunday;

            DateTime lastSunday = DateTime.Today;
            // Steps back one day at a time to the nearest Sunday on or before today. When today is
            // already Sunday, the loop does not run.
            while (lastSunday.DayOfWeek != sBeginningOfWeek)
            {
                lastSunday = lastSunday.AddDays(-1);
            }

            // For example, if today is Wednesday the 10th, lastSunday is the 7th, so the range
            // runs from Monday the 1st to Saturday the 6th.
            DateTime weekStart = lastSunday.AddDays(-6);
            DateTime weekEnd = lastSunday.AddDays(-1);


            dpFrom.SelectedDate = weekStart;
            dpTo.SelectedDate = weekEnd;
        }
    }
}
