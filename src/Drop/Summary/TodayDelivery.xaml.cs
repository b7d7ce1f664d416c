/*
 * Lists delivery invoices due in a date range so staff can mark them delivered, charge one to a
 * stored card, or print a delivery list. getDropOffDataFromDBandGridDisplay refills the shared
 * invoices collection from Invoice, Customer, DeliveryRoute and Employee, then getRackingList
 * writes rack numbers into those same items. The date pickers and the kind combo rerun that load,
 * but bBeforeLoadDone keeps them from querying until UserControl_Loaded has set the combo, the
 * dates and the card token list. Done delivery and card payment write per-invoice transactions and
 * then reload. Receipt printing covers every loaded invoice, while the PDF manifest covers only
 * the selected rows.
 */
namespace MainModule.Drop.Summary
{
    using MainModule.Common;
    using MainModule.Model;
    using MainModule.Report;
    using MainModule.Royal;
    using MainModule.Royal.More;
    using Spire.Pdf;
    using Spire.Pdf.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class TodayDelivery : UserControl
    {
        /// <summary>
        /// Read connection string, filled by setDBConnetionInfoString in the constructor and used
        /// by both select queries in this control.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Inclusive start of the due-date filter. It defaults to today at midnight and is
        /// overwritten whenever the From picker changes.
        /// </summary>
        private DateTime dtFrom = DateTime.Now.Date;
        /// <summary>
        /// End day of the due-date filter; the query adds one day to it. A cleared To picker also
        /// falls back to ten years ahead, so the range has no practical end.
        /// </summary>
        private DateTime dtTo = DateTime.Now.AddYears(10);
        /// <summary>
        /// Records only what the Select All button did last: true after it selected every row,
        /// false after it cleared them. Clicking rows individually does not change it.
        /// </summary>
        private bool bSelectAll;
        /// <summary>
        /// Receipt printer used by the 42- and 48-column prints. The PDF print ignores it and goes
        /// to the system default printer.
        /// </summary>
        private string PrinterName = "";
        /// <summary>
        /// Rows shown in the grid. Each load clears and refills this instance in place, and
        /// getRackingList writes RackNo back into its items.
        /// </summary>
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        /// <summary>
        /// Starts true so that setting the combo and the date pickers during start-up does not run
        /// queries. UserControl_Loaded sets it to false just before the first real load.
        /// </summary>
        private bool bBeforeLoadDone = true;
        /// <summary>
        /// Stored card tokens for all customers, filled once in UserControl_Loaded and searched by
        /// getTokenInfo.
        /// </summary>
        private List<CCToken> ccTokenList = new List<CCToken>();
        /// <summary>
        /// Working list of invoice-number and rack pairs, cleared and rebuilt on every
        /// getRackingList call.
        /// </summary>
        private List<RackWithCustomerInFo> rackList = new List<RackWithCustomerInFo>();
        /// <summary>
        /// Same path that createDeliveryReport saves to and btnPrintPDF_Click loads from; both
        /// resolve against Environment.CurrentDirectory at the time they run.
        /// </summary>
        private string strFileName = Environment.CurrentDirectory + @"\Delivery.pdf";
        /// <summary>
        /// Helvetica fonts for the PDF manifest, created once per control instance and reused for
        /// every report.
        /// </summary>
        private PdfFont font8B = new PdfFont(PdfFontFamily.Helvetica, 8f, PdfFontStyle.Bold);
        private PdfFont font8 = new PdfFont(PdfFontFamily.Helvetica, 8f);
        private PdfFont font9 = new PdfFont(PdfFontFamily.Helvetica, 9f);
        private PdfFont font10 = new PdfFont(PdfFontFamily.Helvetica, 10f);
        private PdfFont font10B = new PdfFont(PdfFontFamily.Helvetica, 10f, PdfFontStyle.Bold);
        private PdfFont font11 = new PdfFont(PdfFontFamily.Helvetica, 11f);
        private PdfFont font11B = new PdfFont(PdfFontFamily.Helvetica, 11f, PdfFontStyle.Bold);
        private PdfFont font12 = new PdfFont(PdfFontFamily.Helvetica, 12f);
        private PdfFont font12B = new PdfFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Bold);
        private PdfFont font14B = new PdfFont(PdfFontFamily.Helvetica, 14f, PdfFontStyle.Bold);
        private PdfFont font18 = new PdfFont(PdfFontFamily.Helvetica, 18f);

        /// <summary>
        /// Set by the caller to pick the screen btnReturn_Click goes back to: 99 and 1 select
        /// specific screens, and any other value returns to DropSummary.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Only builds the connection string and reads the printer setting. No data is loaded until
        /// the control's Loaded event.
        /// </summary>
        public TodayDelivery()
        {
            this.InitializeComponent();
            this.setDBConnetionInfoString();
            this.PrinterName = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Marks each selected invoice as picked up, posts it to the charge account, then reloads
        /// the grid. Nothing happens unless the user answers Yes. Selected invoices whose
        /// DeliveryStatus already contains "Delivered" are skipped without notice.
        /// </summary>
        private void btnDeliveryDone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo question = new WindowYesNo { MyQuestion = "Do you want to process DONE DELIVERY? " };
                question.ShowDialog();
                if (question.DialogResult == "Yes")
                {
                    if (grdInvoice.SelectedItems.Count > 0)
                    {
                        for (int i = 0; i < grdInvoice.SelectedItems.Count; i++)
                        {
                            Invoice item = (Invoice)grdInvoice.SelectedItems[i];
                            if (!item.DeliveryStatus.Contains("Delivered"))
                            {
                                // Each remaining invoice gets its own connection and transaction,
                                // so invoices are committed one at a time.
                                SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                                connection.Open();
                                SqlTransaction tran = connection.BeginTransaction();
                                try
                                {
                                SqlCommand command = connection.CreateCommand();
                                command.Transaction = tran;
                                command.CommandText = "update Invoice SET PaymentType=@PaymentType, RemainPieces=@RemainPieces, IsCharged=@IsCharged, " +
                                                        " PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, " +
                                                        " IntCom3=@IntCom3 " +
                                                        " WHERE ID = @ID;";
                                command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                                command.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                                command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                command.Parameters.Add("@IsCharged", SqlDbType.Bit);
                                command.Parameters.Add("@IntCom3", SqlDbType.Int);
                                command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                                // PaymentType 10 and RemainPieces 0 are written for every
                                // delivered invoice, whatever its account type.
                                command.Parameters["@PaymentType"].Value = 10;
                                command.Parameters["@RemainPieces"].Value = 0;
                                command.Parameters["@PickupDate"].Value = DateTime.Now;
                                command.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                // Account values 1 and 2 both count as account invoices, giving
                                // IsCharged true and IntCom3 2. Any other value, including 0,
                                // gives false and 1.
                                if ((item.isAccountInvoice == 1) || (item.isAccountInvoice == 2))
                                {
                                    command.Parameters["@IsCharged"].Value = true;
                                }
                                else
                                {
                                    command.Parameters["@IsCharged"].Value = false;
                                }
                                if ((item.isAccountInvoice == 1) || (item.isAccountInvoice == 2))
                                {
                                    command.Parameters["@IntCom3"].Value = 2;
                                }
                                else
                                {
                                    command.Parameters["@IntCom3"].Value = 1;
                                }
                                // The Invoice row is matched by its GUID key, which the load reads
                                // from the ID column.
                                command.Parameters["@ID"].Value = item.GUID_ID;
                                command.ExecuteNonQuery();
                                SqlCommand itemCommand = connection.CreateCommand();
                                itemCommand.Transaction = tran;
                                // Every item line of the invoice gets the same pickup employee and
                                // zero remaining pieces. Pickup times come from separate
                                // DateTime.Now calls, so the Invoice, item and account rows can
                                // differ by milliseconds.
                                itemCommand.CommandText = "update InvoiceItem SET PickupDate=@PickupDate, PickupEmpID=@PickupEmpID," +
                                                        " RemainPieces=0 " +
                                                        " WHERE InvoiceID = @InvoiceID;";
                                itemCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                itemCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                                itemCommand.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                                itemCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                                itemCommand.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                                itemCommand.Parameters["@InvoiceID"].Value = item.GUID_ID;
                                itemCommand.ExecuteNonQuery();
                                SqlCommand accountCommand = connection.CreateCommand();
                                accountCommand.Transaction = tran;
                                // Each delivered invoice adds an AccountInvoice row for its full
                                // remaining balance with nothing paid. The three statements for an
                                // invoice run in one transaction, so a failure partway rolls that
                                // invoice back, while the rows already posted for earlier invoices
                                // stay.
                                accountCommand.CommandText = "insert into AccountInvoice " +
                                                        " ( " +
                                                        "   CustomerID, InvoiceNo, TotalAmount, Paid, Balance, DropDate, CreateDate, CreateEmp, Comment1, Comment2, Comment3, GroupID, " +
                                                        "   Active, PickupDate " +
                                                        " ) " +
                                                        "  values ( " +
                                                        " @CustomerID, @InvoiceNo, @TotalAmount, @Paid, @Balance, @DropDate, @CreateDate, @CreateEmp, @Comment1, @Comment2, @Comment3, @GroupID, " +
                                                        " @Active, @PickupDate " +
                                                        "  )";
                                accountCommand.Parameters.Add("@CustomerID", SqlDbType.Int);
                                accountCommand.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                                accountCommand.Parameters.Add("@TotalAmount", SqlDbType.Decimal);
                                accountCommand.Parameters.Add("@Paid", SqlDbType.Decimal);
                                accountCommand.Parameters.Add("@Balance", SqlDbType.Decimal);
                                accountCommand.Parameters.Add("@DropDate", SqlDbType.DateTime);
                                accountCommand.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                                accountCommand.Parameters.Add("@CreateEmp", SqlDbType.Int);
                                accountCommand.Parameters.Add("@Comment1", SqlDbType.VarChar, 20);
                                accountCommand.Parameters.Add("@Comment2", SqlDbType.VarChar, 20);
                                accountCommand.Parameters.Add("@Comment3", SqlDbType.VarChar, 20);
                                accountCommand.Parameters.Add("@GroupID", SqlDbType.Int);
                                accountCommand.Parameters.Add("@Active", SqlDbType.Bit);
                                accountCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                                accountCommand.Parameters["@CustomerID"].Value = item.CustomerID;
                                accountCommand.Parameters["@InvoiceNo"].Value = item.InvoiceNum;
                                // TotalAmount and Balance both take the invoice's current Balance,
                                // not its Amount. For example, an invoice loaded with Amount 40.00
                                // and Balance 15.00 posts 15.00 with Paid 0.
                                accountCommand.Parameters["@TotalAmount"].Value = item.Balance;
                                accountCommand.Parameters["@Paid"].Value = 0M;
                                accountCommand.Parameters["@Balance"].Value = item.Balance;
                                accountCommand.Parameters["@DropDate"].Value = item.DropDate;
                                // DateForChargeAccount 0 dates the account entry now; 1 dates it
                                // at the invoice's drop-off date.
                                if (Options.DateForChargeAccount == 0)
                                {
                                    accountCommand.Parameters["@CreateDate"].Value = DateTime.Now;
                                }
                                else if (Options.DateForChargeAccount == 1)
                                {
                                    accountCommand.Parameters["@CreateDate"].Value = item.DropDate;
                                }
                                accountCommand.Parameters["@CreateEmp"].Value = SettingInfo.EmployeeID;
                                // Comment1 carries the piece count as text, within the
                                // 20-character parameter size.
                                accountCommand.Parameters["@Comment1"].Value = item.Pieces.ToString();
                                accountCommand.Parameters["@Comment2"].Value = "";
                                accountCommand.Parameters["@Comment3"].Value = "";
                                accountCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                                accountCommand.Parameters["@GroupID"].Value = -1;
                                accountCommand.Parameters["@Active"].Value = true;
                                accountCommand.ExecuteNonQuery();
                                tran.Commit();
                                }
                                catch
                                {
                                    // On any failure this invoice's changes are rolled back and
                                    // the exception is rethrown to the outer catch, which shows
                                    // it. Later selected invoices are not processed, and neither
                                    // the Done message nor the reload happens.
                                    tran.Rollback();
                                    connection.Close();
                                    throw;
                                }
                                connection.Close();
                            }
                        }
                        // After all invoices are handled, the reload drops the delivered rows from
                        // the default not-picked-up view, because their PickupDate is now set.
                        new WindowOK { StrInformation = "Done." }.ShowDialog();
                        this.getDropOffDataFromDBandGridDisplay();
                    }
                    else
                    {
                        new WindowOK { StrInformation = "Please select invoices." }.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes rack numbers first so the slip shows current racks, then picks the layout from
        /// the InvoicePrinterCols setting. Values other than "42" and "48" print nothing. Both
        /// layouts list every loaded invoice, not just the selected rows.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            this.getRackingList();
            string invoicePrinterCols = SettingInfo.InvoicePrinterCols;
            if (!(invoicePrinterCols == "42"))
            {
                if (invoicePrinterCols == "48")
                {
                    this.print48Cols();
                }
            }
            else
            {
                this.print42Cols();
            }
        }

        /// <summary>
        /// Writes the manifest PDF of the selected rows, pauses one second, then loads the file
        /// back from disk and prints one copy on the system default printer.
        /// </summary>
        private void btnPrintPDF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.createDeliveryReport();
                Thread.Sleep(1000);
                PdfDocument document = new PdfDocument();
                document.LoadFromFile(this.strFileName);
                document.PrintSettings.PrinterName = GlobalModules.GetDefaultPrinterName();
                document.PrintSettings.Copies = 1;
                document.Print();
                document.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (this.FromScreen == 99)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
            else if (this.FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MainR>(this);
            }
            else
            {
                DropSummary toWindow = new DropSummary();
                GlobalModules.JumpToWindow(this, toWindow);
            }
        }

        /// <summary>
        /// Charges the one selected invoice to the customer's stored card. The failure message
        /// appears for every false result, including when processOneInvoice has already shown its
        /// own reason and when card integration is switched off.
        /// </summary>
        private void btnProcessCreditCard_Click(object sender, RoutedEventArgs e)
        {
            if (this.processOneInvoice())
            {
                this.getDropOffDataFromDBandGridDisplay();
                new WindowOK { StrInformation = "Processed sucessfully.." }.ShowDialog();
            }
            else
            {
                new WindowOK { StrInformation = "Failed to process payment." }.ShowDialog();
            }
        }

        /// <summary>
        /// Switches between SelectAll and UnselectAll using bSelectAll. For example, after Select
        /// All, clicking a few rows off and pressing the button again clears everything rather than
        /// reselecting.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.bSelectAll)
                {
                    this.grdInvoice.SelectAll();
                    this.bSelectAll = true;
                }
                else
                {
                    this.grdInvoice.UnselectAll();
                    this.bSelectAll = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switching between not picked up, picked up and all reruns the load. While Loaded is
        /// running, the flag stops this call from querying.
        /// </summary>
        private void cboKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Draws a single Letter page listing the selected grid rows in the order SelectedItems
        /// holds them. Saves it as Delivery.pdf in the current directory, replacing any earlier
        /// file. Errors are shown here and not passed to the caller.
        /// </summary>
        private void createDeliveryReport()
        {
            try
            {
                string s = "";
                PdfBrush black = PdfBrushes.Black;
                PdfPen pen = new PdfPen(black, 0.75f);
                PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                PdfStringFormat format3 = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
                PdfDocument document = new PdfDocument();
                PdfMargins margins = new PdfMargins();
                PdfUnitConvertor convertor = new PdfUnitConvertor();
                // Top and left margins are zero centimetres converted to points, so the x and y
                // values below are point offsets from the top-left of the drawable area.
                margins.Top = convertor.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                margins.Left = convertor.ConvertUnits(0f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
                PdfPageBase page = document.Pages.Add(PdfPageSize.Letter, margins);
                // y is the running vertical position in points: title at 20, period at 34, column
                // headings at 54, rule at 69, then rows 15 points apart starting at 84.
                float y = 20f;
                // The title is centred on half the client width. The period line below is
                // right-aligned 10 points in from the right edge.
                page.Canvas.DrawString("Delivery Manifest", this.font12B, black, page.Canvas.ClientSize.Width / 2, y, format);
                s = "Period : " + this.dtFrom.ToShortDateString() + " - " + this.dtTo.ToShortDateString();
                y += 14f;
                page.Canvas.DrawString(s, this.font10B, black, page.Canvas.ClientSize.Width - 10, y, format3);
                y += 20f;
                page.Canvas.DrawString("Route", this.font12B, black, new PointF(10f, y));
                page.Canvas.DrawString("Inv. No", this.font12B, black, new PointF(80f, y));
                page.Canvas.DrawString("Rack No", this.font12B, black, new PointF(130f, y));
                page.Canvas.DrawString("Customer", this.font11B, black, new PointF(270f, y));
                page.Canvas.DrawString("Phone No.", this.font11B, black, new PointF(380f, y));
                page.Canvas.DrawString("Address", this.font11B, black, new PointF(450f, y));
                y += 15f;
                page.Canvas.DrawLine(pen, 10, y, 590, y);
                string route = "";
                for (int i = 0; i < this.grdInvoice.SelectedItems.Count; i++)
                {
                    Invoice item = (Invoice)this.grdInvoice.SelectedItems[i];
                    // Routes are cut to 12 characters and padded to 13. For example, a
                    // 15-character route prints its first 12 characters plus one space.
                    if (item.Route.Length > 12)
                    {
                        route = item.Route.Substring(0, 12).PadRight(13);
                    }
                    else
                    {
                        route = item.Route.PadRight(13);
                    }
                    // The invoice number is right-aligned in 8 characters, so 4521 gets four
                    // leading spaces. Its column starts 10 points left of its heading.
                    string invoiceNo = item.InvoiceNum.ToString().PadLeft(8);
                    string rackNo = "";
                    // Rack numbers, which can hold several space-separated racks, are cut to 20
                    // characters.
                    if (item.RackNo.Length > 20)
                    {
                        rackNo = item.RackNo.Substring(0, 20);
                    }
                    else
                    {
                        rackNo = item.RackNo.ToString();
                    }
                    string customerName = "";
                    // Names longer than 17 are cut to 16 characters. A 17-character name prints
                    // whole, while an 18-character name loses two.
                    if (item.CustomerName.Length > 17)
                    {
                        customerName = item.CustomerName.Substring(0, 16);
                    }
                    else
                    {
                        customerName = item.CustomerName;
                    }
                    string phoneNo = item.PhoneNo;
                    string address = "";
                    // Addresses over 25 characters are cut to 24, so a 25-character address prints
                    // whole.
                    if (item.Address.Length > 25)
                    {
                        address = item.Address.Substring(0, 24);
                    }
                    else
                    {
                        address = item.Address;
                    }
                    y += 15f;
                    page.Canvas.DrawString(route, this.font11B, black, new PointF(10f, y));
                    page.Canvas.DrawString(invoiceNo, this.font11B, black, new PointF(70f, y));
                    page.Canvas.DrawString(rackNo, this.font11B, black, new PointF(130f, y));
                    page.Canvas.DrawString(customerName, this.font10, black, new PointF(260f, y));
                    page.Canvas.DrawString(phoneNo, this.font10B, black, new PointF(370f, y));
                    page.Canvas.DrawString(address, this.font8B, black, new PointF(450f, y));
                }
                y += 20f;
                page.Canvas.DrawLine(pen, 10, y, 590, y);
                // The total counts the selected rows, which matches the number of rows drawn.
                s = "           Total : " + this.grdInvoice.SelectedItems.Count.ToString() + " Invoices\n ";
                y += 15f;
                page.Canvas.DrawString(s, this.font12B, black, new PointF(300f, y));
                string filename = Environment.CurrentDirectory + @"\Delivery.pdf";
                document.SaveToFile(filename);
            }
            catch (Exception ex)
            {
                MessageBox.Show("delivery - createDeliveryReport() " + ex.ToString());
            }
        }

        /// <summary>
        /// Takes the new From date (today when cleared) and clears and reloads only when To is not
        /// earlier than From. For example, From the 10th with To the 5th gives -5 days and leaves
        /// the grid as it was. During Loaded the list is cleared, but the flag stops the query.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (!selectedDate.HasValue)
            {
                this.dtFrom = DateTime.Now.Date;
            }
            else
            {
                this.dtFrom = selectedDate.Value;
            }
            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                this.Invoices.Clear();
                this.getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Mirrors the From handler. A cleared To picker falls back to ten years ahead, and the
        /// reload needs To to be on or after From.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (!selectedDate.HasValue)
            {
                this.dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                this.dtTo = selectedDate.Value;
            }
            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                this.Invoices.Clear();
                this.getDropOffDataFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Returns the customer's most recent token by CreatedDate, or null when the customer has
        /// none. OrderBy keeps equal items in list order and Reverse flips it, so among tokens with
        /// the same date the one later in ccTokenList wins.
        /// </summary>
        private CCToken getTokenInfo(int parCustomerID)
        {
            List<CCToken> list = this.ccTokenList.FindAll(x => x.CustomerID == parCustomerID).OrderBy(x => x.CreatedDate).Reverse<CCToken>().ToList<CCToken>();
            if (list.Count<CCToken>() == 0)
            {
                return null;
            }
            return list.First();
        }

        /// <summary>
        /// Reloads invoices for the date range and kind, then attaches rack numbers. Does nothing
        /// while bBeforeLoadDone is true. Errors are logged to file and shown, and any rows added
        /// before the failure stay in the list.
        /// </summary>
        private void getDropOffDataFromDBandGridDisplay()
        {
            try
            {
                if (!this.bBeforeLoadDone)
                {
                    this.invoices.Clear();
                    SqlConnection selectConnection = new SqlConnection(this.connectionString);
                    string kindCondition = "";
                    // Kind 0 keeps invoices not yet picked up, kind 1 keeps only those picked up,
                    // and any other index applies no pickup filter.
                    if (this.cboKind.SelectedIndex == 0)
                    {
                        kindCondition = " AND ( Invoice.PickupDate is NULL  ) ";
                    }
                    else if (this.cboKind.SelectedIndex == 1)
                    {
                        kindCondition = " AND ( Invoice.PickupDate is not NULL  ) ";
                    }
                    else
                    {
                        kindCondition = "";
                    }
                    // Lists only delivery invoices that are final and not voided. The inner joins
                    // also drop invoices whose customer has no matching route group or whose drop
                    // employee is missing. Rows are sorted by route, then customer, then invoice
                    // number, which sets the grid and receipt order.
                    SqlCommand selectCommand = new SqlCommand("SELECT Invoice.*, Customer.*, Employee.Name, DeliveryRoute.* FROM Invoice " +
                        " INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID) " +
                        " AND (Invoice.IsDelivery = 'true') AND (Invoice.FinalVersion='true') " +
                        kindCondition + " AND (Invoice.Voided='False') " +
                        " AND DueDate Between @DateFrom AND @DateTo " +
                        " JOIN DeliveryRoute On DeliveryRoute.ID = Customer.DeliveryRouteGroup " +
                        " JOIN Employee On Invoice.DropEmpID = Employee.ID " +
                        "ORDER BY RouteName, Customer.ID, invoiceNo", selectConnection)
                    {
                        CommandType = CommandType.Text
                    };
                    selectCommand.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = this.dtFrom;
                    // One day is added to the To date so every time on that day falls inside.
                    // BETWEEN is inclusive, so a due date at exactly midnight of the next day also
                    // matches. For example, To the 5th gives an upper bound of the 6th at 00:00.
                    selectCommand.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = this.dtTo.AddDays(1.0);
                    SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                    DataSet dataSet = new DataSet();
                    // Invoice.* comes first in the select list. Where Customer or DeliveryRoute
                    // repeat a column name such as ID, the adapter keeps the bare name for the
                    // Invoice column and adds a numeric suffix to the later ones.
                    adapter.Fill(dataSet);
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dataSet.Tables[0].Rows)
                        {
                            // Each row becomes an Invoice with display strings built here. Amounts
                            // are "$" plus two invariant decimals (12.5 becomes $12.50), names are
                            // "Last, First", phones are area-mid-last, and the address is street,
                            // city.
                            Invoice item = new Invoice
                            {
                                ID = Convert.ToInt32(row["PID"]),
                                GUID_ID = Guid.Parse(Convert.ToString(row["ID"])),
                                Route = Convert.ToString(row["RouteName"]),
                                InvoiceNum = Convert.ToInt32(row["InvoiceNo"]),
                                CustomerName = Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]),
                                PhoneNo = Convert.ToString(row["PhoneArea"]) + "-" + Convert.ToString(row["PhoneMid"]) + "-" + Convert.ToString(row["PhoneLast"]),
                                Pieces = Convert.ToInt16(row["Pieces"]),
                                Amount_STR = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture),
                                Date1 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd/yyyy"),
                                Date2 = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd/yyyy"),
                                EmployeeName = Convert.ToString(row["Name"]),
                                DropDate = Convert.ToDateTime(row["DropDate"]),
                                Amount = Convert.ToDecimal(row["Amount"]),
                                DropTime = Convert.ToDateTime(row["DropDate"]).ToShortTimeString(),
                                IntCom3 = Convert.ToInt16(row["IntCom3"]),
                                Balance_STR = "$" + Convert.ToDecimal(row["Balance"]).ToString("0.00", CultureInfo.InvariantCulture),
                                isAccountInvoice = Convert.ToInt16(row["Account"]),
                                CustomerID = Convert.ToInt32(row["CustomerID"]),
                                Balance = Convert.ToDecimal(row["Balance"]),
                                Address = Convert.ToString(row["Address"]) + ", " + Convert.ToString(row["City"])
                            };
                            this.invoices.Add(item);
                        }
                    }
                    selectConnection.Close();
                    // Rack numbers come from the separate Rack table keyed by invoice number, so
                    // they are merged in only after all rows are loaded.
                    this.getRackingList();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads Rack rows racked from 15 days before the From picker's date onward. Sets each
        /// loaded invoice's RackNo to all its racks joined by spaces, or to empty when none match.
        /// Only racks inside that window are considered.
        /// </summary>
        private void getRackingList()
        {
            try
            {
                this.rackList.Clear();
                // Uses the picker value rather than dtFrom. For example, From on the 20th looks
                // back to racks from the 5th onward.
                DateTime time = Convert.ToDateTime(this.dpFrom.SelectedDate).AddDays(-15.0);
                SqlConnection selectConnection = new SqlConnection(this.connectionString);
                SqlCommand selectCommand = new SqlCommand("SELECT * From Rack Where RackedDate >= @RackedDate", selectConnection)
                {
                    CommandType = CommandType.Text
                };
                selectCommand.Parameters.Add("@RackedDate", SqlDbType.DateTime).Value = time;
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        RackWithCustomerInFo item = new RackWithCustomerInFo
                        {
                            InvoiceNo = Convert.ToInt32(row["InvoiceNo"]),
                            RackNo = Convert.ToString(row["RackNo"])
                        };
                        this.rackList.Add(item);
                    }
                }
                selectConnection.Close();
                for (int i = 0; i < this.invoices.Count; i++)
                {
                    // Matches by invoice number, not GUID, so every Rack row carrying that number
                    // contributes a rack.
                    List<RackWithCustomerInFo> list = this.rackList.FindAll(x => x.InvoiceNo == this.invoices[i].InvoiceNum);
                    if ((list != null) && (list.Count > 0))
                    {
                        // Starting from empty and trimming afterwards removes the leading space,
                        // so racks A1 and B2 give "A1 B2".
                        this.invoices[i].RackNo = "";
                        for (int j = 0; j < list.Count; j++)
                        {
                            Invoice invoice = this.invoices[i];
                            invoice.RackNo = invoice.RackNo + " " + list[j].RackNo;
                        }
                        this.invoices[i].RackNo = this.invoices[i].RackNo.Trim();
                    }
                    else
                    {
                        this.invoices[i].RackNo = "";
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the details window for the double-clicked row by walking up the visual tree from
        /// the clicked element to its DataGridRow. A click outside any row finds no row and does
        /// nothing. The window is modeless and placed 480 right of and 5 below the main window's
        /// corner.
        /// </summary>
        private void grdInvoice_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.grdInvoice.SelectedItems.Count != 0)
            {
                DataGridRow container = null;
                for (DependencyObject parent = VisualTreeHelper.GetParent(e.OriginalSource as FrameworkElement); (container == null) && (parent != null); parent = VisualTreeHelper.GetParent(parent))
                {
                    container = parent as DataGridRow;
                }
                if (container != null)
                {
                    // The Invoice comes from the clicked row's index, not from the selection; the
                    // selection only has to be non-empty.
                    int index = container.GetIndex();
                    Invoice item = (Invoice)this.grdInvoice.Items[index];
                    new InvoiceDetails
                    {
                        invoice = item,
                        CustomerName = item.CustomerName,
                        CustomerPhoneNo = item.PhoneNo,
                        Left = Application.Current.MainWindow.Left + 480.0,
                        Top = Application.Current.MainWindow.Top + 5.0
                    }.Show();
                }
            }
        }

        /// <summary>
        /// Turns a plain left click into a toggle of that row's selection and marks the event
        /// handled, so the grid's own click handling does not replace the selection. This lets rows
        /// be picked one by one without Ctrl. With Ctrl held, the grid handles the click normally.
        /// </summary>
        private void grdInvoice_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow row = CommonModule.TryFindFromPoint<DataGridRow>(this.grdInvoice, e.GetPosition(this.grdInvoice));
                ModifierKeys modifiers = Keyboard.PrimaryDevice.Modifiers;
                if ((row != null) && ((modifiers & ModifierKeys.Control) != ModifierKeys.Control))
                {
                    row.IsSelected = !row.IsSelected;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void grdInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds one ESC-coded text job for a 42-column receipt printer covering every loaded
        /// invoice and sends it raw to PrinterName. Each invoice takes two lines: route, invoice
        /// number and rack on the first, then customer and address.
        /// </summary>
        private void print42Cols()
        {
            string invoiceListTopStr = "";
            string openCashDrawerStr = "";
            string cutPaperStr = "";
            try
            {
                string printStr = "";
                invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " Delivery List \n\n";
                // Dates come from the pickers in MM/dd/yy form, and a cleared picker formats as an
                // empty string.
                string period = (string.Format("{0:MM/dd/yy}", this.dpFrom.SelectedDate) + " - " + string.Format("{0:MM/dd/yy}", this.dpTo.SelectedDate));
                invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Date : " + period + "\n";
                invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escClear + "  Route No.      Inv No.      Rack No.    \n";
                invoiceListTopStr = invoiceListTopStr + "==========================================\n";
                string line = "";
                for (int i = 0; i < this.invoices.Count; i++)
                {
                    line = "";
                    if (this.invoices[i].Route.Length > 12)
                    {
                        // First line widths add up to 41 characters: 1 + 13 route + 1 + 2 + 8
                        // invoice + 1 + 6 + 9 rack.
                        line = " " + this.invoices[i].Route.Substring(0, 12).PadRight(13) + " ";
                    }
                    else
                    {
                        line = " " + this.invoices[i].Route.PadRight(13) + " ";
                    }
                    line = line + "  " + this.invoices[i].InvoiceNum.ToString().PadRight(8) + " ";
                    if (this.invoices[i].RackNo.Length > 9)
                    {
                        line = line + "      " + this.invoices[i].RackNo.Substring(0, 9).PadRight(9) + "\n";
                    }
                    else
                    {
                        line = line + "      " + this.invoices[i].RackNo.ToString().PadRight(9) + "\n";
                    }
                    if (this.invoices[i].CustomerName.Length > 17)
                    {
                        line = line + "  ** " + this.invoices[i].CustomerName.Substring(0, 16) + ": ";
                    }
                    else
                    {
                        // Second line: "  ** " (5) + 16 name + ": " (2) + 19 address = 42
                        // characters, the full paper width.
                        line = line + "  ** " + this.invoices[i].CustomerName.PadRight(16) + ": ";
                    }
                    if (this.invoices[i].Address.Length > 19)
                    {
                        line = line + this.invoices[i].Address.Substring(0, 19);
                    }
                    else
                    {
                        line = line + this.invoices[i].Address.PadRight(19);
                    }
                    // Only the first line carries its own newline; this one ends the second line.
                    invoiceListTopStr = invoiceListTopStr + line + "\n";
                }
                invoiceListTopStr = invoiceListTopStr + "==========================================\n\n";
                invoiceListTopStr = invoiceListTopStr + "           Total : " + this.invoices.Count<Invoice>().ToString() + " Invoices\n ";
                cutPaperStr = cutPaperStr + "\n";
                cutPaperStr = cutPaperStr + RawPrinterHelper.escCutPaperAfterFeed;
                cutPaperStr = cutPaperStr + "\n";
                // openCashDrawerStr is never filled, so the job ends with blank lines and the
                // feed-then-cut code.
                printStr = invoiceListTopStr + "\n" + openCashDrawerStr + "\n" + cutPaperStr + "\n";
                RawPrinterHelper.PrintString(this.PrinterName, printStr);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Same job as print42Cols with a DROP OFF REPORT title and wider fields for 48-column
        /// paper. Each entry is followed by a blank line, and no total line is printed.
        /// </summary>
        private void print48Cols()
        {
            string invoiceListTopStr = "";
            string openCashDrawerStr = "";
            string cutPaperStr = "";
            invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + " DROP OFF REPORT \n\n";
            string period = (string.Format("{0:MM/dd/yy}", this.dpFrom.SelectedDate) + " - " + string.Format("{0:MM/dd/yy}", this.dpTo.SelectedDate));
            invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escBigCharOff + "\n" + RawPrinterHelper.escRight + "Date : " + period + "\n";
            invoiceListTopStr = invoiceListTopStr + RawPrinterHelper.escClear + "  Route No.      Inv No.      Rack No.    \n";
            invoiceListTopStr = invoiceListTopStr + "==========================================\n";
            string line = "";
            for (int i = 0; i < this.invoices.Count; i++)
            {
                line = "";
                if (this.invoices[i].Route.Length > 12)
                {
                    // First line: 2 + 13 route + 1 + 2 + 8 invoice + 1 + 6 + 10 rack = 43
                    // characters.
                    line = "  " + this.invoices[i].Route.Substring(0, 12).PadRight(13) + " ";
                }
                else
                {
                    line = "  " + this.invoices[i].Route.PadRight(13) + " ";
                }
                line = line + "  " + this.invoices[i].InvoiceNum.ToString().PadRight(8) + " ";
                if (this.invoices[i].RackNo.Length > 10)
                {
                    line = line + "      " + this.invoices[i].RackNo.Substring(0, 10).PadRight(10) + "\n";
                }
                else
                {
                    line = line + "      " + this.invoices[i].RackNo.ToString().PadRight(10) + "\n";
                }
                // Second line: 5 + 19 name + 3 + 20 address = 47 characters. Names over 20 are cut
                // to 19, and addresses over 20 are cut to 20.
                if (this.invoices[i].CustomerName.Length > 20)
                {
                    line = line + "  ** " + this.invoices[i].CustomerName.Substring(0, 19) + " : ";
                }
                else
                {
                    line = line + "  ** " + this.invoices[i].CustomerName.PadRight(19) + " : ";
                }
                if (this.invoices[i].Address.Length > 20)
                {
                    line = line + this.invoices[i].Address.Substring(0, 20) + "\n";
                }
                else
                {
                    line = line + this.invoices[i].Address.PadRight(20) + "\n";
                }
                // The address already ends in a newline, so this extra one leaves a blank line
                // between invoices.
                invoiceListTopStr = invoiceListTopStr + line + "\n";
            }
            invoiceListTopStr = invoiceListTopStr + "==========================================\n\n";
            cutPaperStr = cutPaperStr + "\n";
            cutPaperStr = cutPaperStr + RawPrinterHelper.escCutPaperAfterFeed;
            cutPaperStr = cutPaperStr + "\n";
            string printStr = invoiceListTopStr + "\n" + openCashDrawerStr + "\n" + cutPaperStr + "\n";
            RawPrinterHelper.PrintString(this.PrinterName, printStr);
        }

        /// <summary>
        /// Sets the range to the last six months up to today. Setting the pickers fires their
        /// change handlers, which copy the dates into dtFrom and dtTo.
        /// </summary>
        private void setCalendarAsToday()
        {
            this.dpFrom.SelectedDate = new DateTime?(DateTime.Now.Date.AddMonths(-6));
            this.dpTo.SelectedDate = new DateTime?(DateTime.Now.Date);
        }

        private void setDBConnetionInfoString()
        {
            // This connection string is built from the stored parts against the TalneNo
            // catalog and is used for reads. The write paths open
            // DBConnectionInfo.dbConnectionString instead.
            this.connectionString = this.connectionString + "Password=" + DBConnectionInfo.password + ";";
            this.connectionString = this.connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            this.connectionString = this.connectionString + "Initial Catalog=TalneNo;";
            // SQL Server takes the port after a comma in Data Source, so port 1433 gives the
            // address followed by ",1433".
            this.connectionString = this.connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Fixes the start-up order. The flag blocks queries while the combo and pickers are set
        /// and their handlers fire, card tokens are read, then the flag is cleared and one load
        /// runs with the final settings. A token read failure is reported, but the load still
        /// happens with whatever the token list holds.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.bBeforeLoadDone = true;
            this.cboKind.SelectedIndex = 0;
            this.setCalendarAsToday();
            CCToken token = new CCToken();
            if (!token.getTokenList(this.ccTokenList))
            {
                new WindowOK { StrInformation = "Error  : Collecting Creditcard Information.." }.ShowDialog();
            }
            this.bBeforeLoadDone = false;
            this.getDropOffDataFromDBandGridDisplay();
        }

        /// <summary>
        /// Charges the selected invoice's balance to the customer's newest stored card through
        /// dlgPaymentSP30 and, on OK, records the payment and pickup. Returns false without writing
        /// when the selection is not exactly one row, the balance is zero, no token exists, card
        /// integration is not "1" (silently), or the dialog is not confirmed.
        /// </summary>
        private bool processOneInvoice()
        {
            try
            {
                if (this.grdInvoice.SelectedItems.Count != 1)
                {
                    new WindowOK { StrInformation = "Please Select ONE Invoice." }.ShowDialog();
                    return false;
                }
                Invoice item = (Invoice)this.grdInvoice.SelectedItems[0];
                if (item.Balance == 0M)
                {
                    new WindowOK { StrInformation = "Cannot process for ZERO balance." }.ShowDialog();
                    return false;
                }
                CCToken tokenInfo = this.getTokenInfo(item.CustomerID);
                if (tokenInfo == null)
                {
                    new WindowOK { StrInformation = "Error - " + item.CustomerName + " : Reading Card Information.." }.ShowDialog();
                    return false;
                }
                if (!(SettingInfo.CCIntegration == "1"))
                {
                    return false;
                }
                // Total is the balance in currency format with the dollar sign removed; for
                // example, 25.5 becomes "25.50" under a culture using $. The token's Token1 fills
                // both the token number and the payment profile.
                dlgPaymentSP30 paymentDialog = new dlgPaymentSP30
                {
                    Total = item.Balance.ToString("C").Replace("$", ""),
                    TokenNo = tokenInfo.Token1,
                    CustomerProfileId = tokenInfo.CustomerKey,
                    CustomerPaymentProfileId = tokenInfo.Token1,
                    CustomerShippingProfileID = tokenInfo.Token2,
                    CardExpDate = tokenInfo.Exp,
                    PrepayOrPickup = 2,
                    PickupAmt = 0M,
                    CustomerName = item.CustomerName,
                    CustomerID = item.CustomerID,
                    AccountInfo = "",
                    AddressZipcode = "",
                    InvoiceNos = item.InvoiceNum.ToString()
                };
                paymentDialog.ShowDialog();
                // Both writes share one transaction, so the invoice and its items change together.
                // Unlike the done-delivery path, no AccountInvoice row is added.
                if (paymentDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                    connection.Open();
                    SqlTransaction tran = connection.BeginTransaction();
                    try
                    {
                    SqlCommand command = connection.CreateCommand();
                    command.Transaction = tran;
                    command.CommandText = "update Invoice SET PaymentType=@PaymentType, PaymentCredit = @PaymentCredit, Balance = @Balance, RemainPieces=@RemainPieces, IsCharged=@IsCharged, " +
                                            " PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, " +
                                            " IntCom3=@IntCom3 " +
                                            " WHERE ID = @ID;";
                    command.Parameters.Add("@PaymentType", SqlDbType.SmallInt);
                    command.Parameters.Add("@PaymentCredit", SqlDbType.Money);
                    command.Parameters.Add("@Balance", SqlDbType.Money);
                    command.Parameters.Add("@RemainPieces", SqlDbType.SmallInt);
                    command.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    command.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    command.Parameters.Add("@IsCharged", SqlDbType.Bit);
                    command.Parameters.Add("@IntCom3", SqlDbType.Int);
                    command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    // The whole balance is recorded as credit-card payment and the balance is set
                    // to 0. IsCharged false and IntCom3 3 differ from the values the done-delivery
                    // path writes.
                    command.Parameters["@PaymentType"].Value = 2;
                    command.Parameters["@PaymentCredit"].Value = item.Balance;
                    command.Parameters["@Balance"].Value = 0M;
                    command.Parameters["@RemainPieces"].Value = 0;
                    command.Parameters["@PickupDate"].Value = DateTime.Now;
                    command.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                    command.Parameters["@IsCharged"].Value = false;
                    command.Parameters["@IntCom3"].Value = 3;
                    command.Parameters["@ID"].Value = item.GUID_ID;
                    command.ExecuteNonQuery();
                    SqlCommand itemCommand = connection.CreateCommand();
                    itemCommand.Transaction = tran;
                    // Each item's Payment is set to its own FinalPrice, so every line is marked
                    // paid.
                    itemCommand.CommandText = "update InvoiceItem SET PickupDate=@PickupDate, PickupEmpID=@PickupEmpID, Payment=FinalPrice," +
                                            " RemainPieces=0 " +
                                            " WHERE InvoiceID = @InvoiceID;";
                    itemCommand.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                    itemCommand.Parameters.Add("@PickupEmpID", SqlDbType.Int);
                    itemCommand.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    itemCommand.Parameters["@PickupDate"].Value = DateTime.Now;
                    itemCommand.Parameters["@PickupEmpID"].Value = SettingInfo.EmployeeID;
                    itemCommand.Parameters["@InvoiceID"].Value = item.GUID_ID;
                    itemCommand.ExecuteNonQuery();
                    tran.Commit();
                    }
                    catch
                    {
                        // Rethrowing sends the error to the outer catch, which shows it and
                        // returns false.
                        tran.Rollback();
                        connection.Close();
                        throw;
                    }
                    connection.Close();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Exposes the grid's collection, which the date handlers clear through this property. The
        /// setter swaps in another instance, which later loads then clear and refill.
        /// </summary>
        public ObservableCollection<Invoice> Invoices
        {
            get
            {
                return this.invoices;
            }
            set
            {
                this.invoices = value;
            }
        }
    }
}
