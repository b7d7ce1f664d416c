/*
 * Shows a summary of today's drop-offs. When the control loads, it reads the line items of each
 * non-voided, final invoice whose DropDate falls in the window described below. It sums their
 * subtotals and pieces into six service categories, picked by the first letter of ItemCode. It
 * then writes those totals, the discount, the tax and a grand total into labels. Rows come back
 * ordered by InvoiceNo, which is how dropCount counts invoices. Any exception is logged to a file
 * and shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using System.Data.SqlClient;
using System.Data;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for SalesDropSummary.xaml
    /// </summary>
    public partial class SalesDropSummary : UserControl
    {
        /// <summary>
        /// Number of distinct invoices found by the last run of getDropOffDataFromDB, which resets
        /// it to zero before recounting.
        /// </summary>
        int dropCount = 0;
        public SalesDropSummary()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Recomputes the totals each time the Loaded event fires, so the figures reflect the
        /// database at that moment rather than at construction.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getDropOffDataFromDB();
        }

        /// <summary>
        /// Creates a new MoreRoyal view and passes it, with this control, to
        /// GlobalModules.JumpToWindow to switch the display.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Royal.More.MoreRoyal more = new MainModule.Royal.More.MoreRoyal();
            GlobalModules.JumpToWindow(this, more);
        }

        /// <summary>
        /// Queries the rows, folds each one into running totals held in locals, then formats them
        /// into the labels. The totals start at zero on every call, so a second call recomputes
        /// from scratch instead of adding to earlier figures.
        /// </summary>
        private void getDropOffDataFromDB() {
            decimal DCAmt = 0, LDAmt = 0, ALAmt = 0, POAmt = 0, OTAmt = 0, WfAmt = 0, Discount = 0, Tax = 0;
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, WfPcs = 0;
            try
            {
                // The window runs from midnight today to one day after the current moment, and
                // BETWEEN includes both ends. For example, at 15:30 the range ends at 15:30
                // tomorrow, so drop-offs dated tomorrow morning are included too.
                DateTime date1 = DateTime.Today;
                DateTime date2 = DateTime.Now.AddDays(1);
                // The loop below only notices a new invoice when InvoiceNo differs from the
                // previous row, so it needs ORDER BY InvoiceNo. The voided and finalVersion tests
                // sit in the ON clause, which for an inner join filters the same as a WHERE.
                String select = "Select * From InvoiceItem inner join Invoice on invoiceItem.invoiceid = invoice.id  and invoice.voided = 'False' and invoice.finalVersion = 'True' and Invoice.DropDate Between @date1 and @date2 order by Invoice.InvoiceNo";
                System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlDataAdapter daProducts = new SqlDataAdapter(new SqlCommand(select, connection));
                daProducts.SelectCommand.CommandType = System.Data.CommandType.Text;
                // The dates go in as parameters rather than being pasted into the SQL text, so no
                // date-to-string formatting is involved.
                daProducts.SelectCommand.Parameters.AddWithValue("@date1", date1);
                daProducts.SelectCommand.Parameters.AddWithValue("@date2", date2);

                System.Data.DataSet dsProducts = new DataSet();
                // Fill opens the connection if it is closed and runs the query. Item and invoice
                // columns land together in one table and are read by name below.
                daProducts.Fill(dsProducts);
                int temp = 0;
                dropCount = 0;
                foreach (DataRow row in dsProducts.Tables[0].Rows)
                {
                    // Counts an invoice each time InvoiceNo changes from the previous row; for
                    // example, numbers 101, 101, 102 give dropCount 2. Since temp starts at 0, a
                    // first row with InvoiceNo 0 would not be counted.
                    if (Convert.ToInt32(row["InvoiceNo"])!=temp)
                    {
                        dropCount++;
                        temp = Convert.ToInt32(row["InvoiceNo"]);
                    }
                  
                    // The first character of ItemCode picks the category. D, W, L, P and O book
                    // SubTotal and Pieces to their own totals, A is split below, and anything else
                    // goes to Other. Matching is case-sensitive, so a lower-case "d" lands in
                    // Other. An empty ItemCode makes Substring throw, which ends the whole run in
                    // the catch block.
                    switch (Convert.ToString(row["ItemCode"]).Substring(0, 1))
                    {
                        case "D":
                            {
                                DCAmt = DCAmt + Convert.ToDecimal(row["SubTotal"]);
                                // Pieces is read as a 16-bit integer, so a value above 32767
                                // throws OverflowException.
                                DCPcs = DCPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        case "W":
                            {
                                WfAmt = WfAmt + Convert.ToDecimal(row["SubTotal"]);
                                WfPcs = WfPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        case "L":
                            {
                                LDAmt = LDAmt + Convert.ToDecimal(row["SubTotal"]);
                                LDPcs = LDPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        case "P":
                            {
                                POAmt = POAmt + Convert.ToDecimal(row["SubTotal"]);
                                POPcs = POPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        case "O":
                            {
                                OTAmt = OTAmt + Convert.ToDecimal(row["SubTotal"]);
                                OTPcs = OTPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        case "A":
                            {
                                // A lone "A" is a pure alteration: its whole SubTotal and Pieces
                                // go to Alteration.
                                if (Convert.ToString(row["ItemCode"]).Length == 1)
                                {
                                    ALAmt = ALAmt + Convert.ToDecimal(row["SubTotal"]);
                                    ALPcs = ALPcs + Convert.ToInt16(row["Pieces"]);
                                }
                                else
                                {
                                    // A code of two or more letters starting with "A" is an alteration on top
                                    // of another service: the second letter names that service,
                                    // SubTotalButAL goes to it and SubTotalAL goes to Alteration.
                                    // Pieces go to the base service only, so the garment is not
                                    // counted twice. For example, "AD" with SubTotalButAL 8.00 and
                                    // SubTotalAL 5.00 adds 8.00 to Dry Clean, 5.00 to Alteration
                                    // and its pieces to Dry Clean.
                                    switch (Convert.ToString(row["ItemCode"]).Substring(1, 1))
                                    {
                                        // For "AA", only SubTotalAL is added, to Alteration,
                                        // together with the row's pieces.
                                        case "A":
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            ALPcs = ALPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        case "D":
                                            DCAmt = DCAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            DCPcs = DCPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        case "L":
                                            LDAmt = LDAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            LDPcs = LDPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        case "P":
                                            POAmt = POAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            POPcs = POPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        case "O":
                                            OTAmt = OTAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            OTPcs = OTPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        case "W":
                                            WfAmt = WfAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            WfPcs = WfPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                        // Any other second letter books its base service to Other.
                                        default:
                                            OTAmt = OTAmt + Convert.ToDecimal(row["SubTotalButAL"]);
                                            ALAmt = ALAmt + Convert.ToDecimal(row["SubTotalAL"]);
                                            OTPcs = OTPcs + Convert.ToInt16(row["Pieces"]);
                                            break;
                                    }
                                }
                                // Discount and Tax are added once per "A" row whichever inner
                                // branch ran, so a split row does not count them twice.
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                        default:
                            {
                                OTAmt = OTAmt + Convert.ToDecimal(row["SubTotal"]);
                                OTPcs = OTPcs + Convert.ToInt16(row["Pieces"]);
                                Discount = Discount + Convert.ToDecimal(row["Discount"]);
                                Tax = Tax + Convert.ToDecimal(row["Tax"]);
                                break;
                            }
                    }
                
                }
                // The invariant culture keeps the decimal separator a dot whatever the machine's
                // locale, and the dollar sign is prefixed by hand.
                lblDCAmt_Drop.Content = "$"+DCAmt.ToString("0.00",System.Globalization.CultureInfo.InvariantCulture);
                lblLDAmt_Drop.Content = "$"+LDAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblALAmt_Drop.Content = "$"+ALAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblPOAmt_Drop.Content = "$"+POAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblOTAmt_Drop.Content = "$"+OTAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblWFAmt_Drop.Content = "$" + WfAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                lblDiscount_Drop.Content = "$"+Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblTax_Drop.Content = "$"+Tax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // The grand total is the six category amounts, less Discount, plus Tax. For
                // example, Dry Clean 10.00, Alteration 5.00, Discount 2.00 and Tax 1.00 show
                // $14.00.
                lblTotalAmt_Drop.Content = "$"+(DCAmt + LDAmt + ALAmt + POAmt + OTAmt + WfAmt -Discount + Tax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblDCPcs_Drop.Content = DCPcs.ToString();
                lblLDPcs_Drop.Content = LDPcs.ToString();
                lblALPcs_Drop.Content = ALPcs.ToString();
                lblPOPcs_Drop.Content = POPcs.ToString();
                lblOTPcs_Drop.Content = OTPcs.ToString();
                lblWFPcs_Drop.Content = WfPcs.ToString();
                // Total pieces adds the six category counts. A split alteration row put its pieces
                // into one category only, so they appear once here.
                lblTotalPcs_Drop.Content = (DCPcs + LDPcs + ALPcs + POPcs + OTPcs + WfPcs).ToString();
                connection.Close();
            }
            catch (Exception ex)
            {
                // Catches any exception, including a failed query, a missing column, a DBNull
                // value or a failed conversion. It writes the message to the log file and shows it
                // to the user. Labels are assigned only after the loop, so a failure while reading
                // rows leaves every label as it was.
                GlobalModules.writeMessageToFile("IncomeSummary-getDropOffDataFromDB() : "+ex.Message.ToString());
                MessageBox.Show("IncomeSummary-getDropOffDataFromDB() : "+ex.Message.ToString());
            }
        }
    }
}
