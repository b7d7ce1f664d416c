/*
 * Lets the user look up racked invoices for a rack number within a date range, or find invoices
 * whose items match an item type and words in their detail lines, then show, print or open them.
 * The two lookups fill the shared reports collection behind the main grid. getInvoiceDetailsFromDB
 * then loads every item and option of those rows into slipItems. showDetails reads that cache to
 * build the detail grid for whichever rows are selected. The date pickers' change handlers keep
 * dtFrom and dtTo current, and every query reads those fields rather than the pickers. The printer
 * path formats the current reports into a fixed-width receipt of raw printer escape codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MainModule.Common;
using System.Globalization;
using MainModule.Model;
using System.Collections.ObjectModel;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for InventoryRackHistory.xaml
    /// </summary>
    public partial class InventoryRackHistory
    {
        /// <summary>
        /// Set only by the constructor that takes a group button ID; it stays -1 when the
        /// parameterless constructor is used.
        /// </summary>
        private int Page_GroupButtonID = -1;
        /// <summary>
        /// Starts empty because setDBConnetionInfoString appends each key to it, so it must be
        /// built exactly once per instance.
        /// </summary>
        private string connectionString = "";
        /// <summary>
        /// Lower bound of every query's date range, copied from dpFrom by its change handler, which
        /// falls back to today when the picker is cleared.
        /// </summary>
        private DateTime dtFrom;
        /// <summary>
        /// Upper bound of the range; each query adds one day to it so that rows stamped later on
        /// the last chosen day still fall inside BETWEEN.
        /// </summary>
        private DateTime dtTo;
        /// <summary>
        /// Invoice numbers returned by the last description search, one entry per returned row, so
        /// an invoice found through several items appears more than once.
        /// </summary>
        private int[] invoiceNos;
        /// <summary>
        /// Cache of invoice items, each with its option lines, for every row in reports. It is
        /// created in UserControl_Loaded, so the date handlers that clear it rely on Load having
        /// run first.
        /// </summary>
        private List<SlipItem> slipItems;
        /// <summary>
        /// Rows of the detail grid, rebuilt by showDetails from slipItems each time the selection
        /// in grdInvoice changes.
        /// </summary>
        private ObservableCollection<GridItem> gridItemDetails = new ObservableCollection<GridItem>();
        public ObservableCollection<GridItem> GridItemDetails
        {
            get { return gridItemDetails; }
            set { gridItemDetails = value; }
        }

        /// <summary>
        /// Rows of the main grid. Column01 holds the rack, Column02 the invoice number, Column03
        /// the customer, Column05 the dollar amount, Column06 the racked date, Column09 the pickup
        /// date, Column10 the invoice ID used to load items, Column11 the PID value and Column13
        /// the phone.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Chooses where btnReturn_Click navigates: 1 goes to the MoreRoyal screen, and any other
        /// value goes to the report menu.
        /// </summary>
        public int FromScreen { get; set; }
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        /// <summary>
        /// Active items read by ReadItems; only those with CategoryID "10" reach the combo box.
        /// </summary>
        List<Model.Item> items = new List<Model.Item>();
        /// <summary>
        /// Holds Column11 of the last row handled by showDetails.
        /// </summary>
        string Page_invoiceID = "";

        public InventoryRackHistory()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }
        public InventoryRackHistory(int parGroupButtonID)
        {
            this.Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        /// <summary>
        /// Builds a SQL Server connection string from the shared DBConnectionInfo values, with a
        /// fixed catalog and a "host,port" Data Source. The result is only used to create
        /// connections in the query methods.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + MainModule.Common.DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + MainModule.Common.DBConnectionInfo.userID + ";";
            connectionString = connectionString + "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + MainModule.Common.DBConnectionInfo.ipAddress + "," + MainModule.Common.DBConnectionInfo.portNo;
        }
        /// <summary>
        /// Order matters here: slipItems must exist before the pickers are set, because setting
        /// them can raise the change handlers that clear it, and items must be read before the
        /// combo box is filled from them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            slipItems = new List<SlipItem>();
            ReadItems();
            setItemToComboBox();
            this.setCalendarAsToday();
            txtRackNo.Focus();
        }

        /// <summary>
        /// Reads every active item, sorted by description, into the items field. Any conversion or
        /// database error is logged and shown, and the rows converted before the failure stay in
        /// the list.
        /// </summary>
        private void ReadItems()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("Select * From item where ( Active = 'True' ) order by Description;", sqlConnection);
                sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again, so no explicit Open
                // is needed.
                sqlDataAdapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Model.Item item = new Model.Item();
                    item.ID = ds.Tables[0].Rows[i]["ID"].ToString() == null ? "" : ds.Tables[0].Rows[i]["ID"].ToString();
                    // Convert.ToInt32 throws on a non-numeric or null ItemID, which aborts the
                    // loop and ends in the catch below.
                    item.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() == null ? "" : ds.Tables[0].Rows[i]["CategoryID"].ToString();
                    item.Description = ds.Tables[0].Rows[i]["Description"].ToString() == null ? "" : ds.Tables[0].Rows[i]["Description"].ToString();
                    item.Pieces = ds.Tables[0].Rows[i]["Pieces"].ToString() == null ? "" : ds.Tables[0].Rows[i]["Pieces"].ToString();
                    item.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() == null ? "" : ds.Tables[0].Rows[i]["ImagePath"].ToString();
                    item.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    // The "{0:0.00}" format always gives two decimals; for example a price of 7.5
                    // becomes "7.50".
                    item.PrepayPrice = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]);
                    // float.Parse uses the current culture, so the stored TaxRate text must match
                    // that culture's decimal separator.
                    item.TaxRate = float.Parse(ds.Tables[0].Rows[i]["TaxRate"].ToString()); 
                    item.PriceGroup1 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]);
                    item.PriceGroup2 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]);
                    item.PriceGroup3 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]);
                    item.PriceGroup4 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]);
                    item.PriceGroup5 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]);
                    item.PriceGroup6 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]);
                    item.PriceGroup7 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]);
                    item.PriceGroup8 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]);
                    item.PriceGroup9 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]);
                    item.PriceGroup10 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]);
                    item.PriceGroupPO = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]);
                    item.PriceGroupKids = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]) == null ? "" : String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]);
                    item.CreateDate = ds.Tables[0].Rows[i]["CreateDate"].ToString() == null ? "" : ds.Tables[0].Rows[i]["CreateDate"].ToString();
                    item.CreateEmpID = ds.Tables[0].Rows[i]["CreateEmpID"].ToString() == null ? "" : ds.Tables[0].Rows[i]["CreateEmpID"].ToString();
                    item.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    item.Modified = "0";
                    items.Add(item);
                }
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Logs the error first and then shows it, so the failure is recorded even if the
                // message box is dismissed unread.
                Common.GlobalModules.writeMessageToFile("TicketError5 : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Binds the combo to KeyValuePair entries: the selected value is the ItemID and the text
        /// shown is the description, and the search later reads that displayed text.
        /// </summary>
        private void setItemToComboBox()
        {
            cboItems.SelectedValuePath = "Key";
            cboItems.DisplayMemberPath = "Value";
            
            // Only items in category "10" are offered, sorted again by description even though
            // ReadItems already ordered them.
            var groupitems = from item in items
                        where item.CategoryID == "10"
                        orderby item.Description select item;

            // Clearing first keeps entries from doubling if this runs again against the
            // accumulated items list.
            cboItems.Items.Clear();
            foreach (var item in groupitems)
            {
                cboItems.Items.Add(new KeyValuePair<int, string>(item.ItemID, item.Description));
            }
        }
        private void setCalendarAsToday()
        {
            this.dpFrom.SelectedDate = DateTime.Now.Date;
            this.dpTo.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Sets the range to the whole calendar year. Setting the pickers may also run their change
        /// handlers, and the explicit query afterwards refreshes the rack list with the final
        /// range.
        /// </summary>
        private void btnThisYear_Click(object sender, RoutedEventArgs e)
        {
            this.dpFrom.SelectedDate = new DateTime(DateTime.Now.Year, 1, 1);
            this.dpTo.SelectedDate = new DateTime(DateTime.Now.Year, 12, 31);

            getInventoryByRackDataFromDB();
        }
        private void btnThisMonth_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            this.dpFrom.SelectedDate = new DateTime(dt.Year, dt.Month, 1);
            // DaysInMonth gives the last day, so a 30-day month ends the range on day 30.
            this.dpTo.SelectedDate =
                new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));

            getInventoryByRackDataFromDB();

        }
        private void btnThisWeek_Click(object sender, RoutedEventArgs e)
        {
            this.dpFrom.SelectedDate = Common.GlobalModules.FirstDayOfCurrentWeek();
            // Reads dtFrom rather than the picker, so the end is the week start plus six days only
            // once dpFrom's change handler has copied the new start into dtFrom.
            this.dpTo.SelectedDate = dtFrom.AddDays(6);

            getInventoryByRackDataFromDB();
        }
        /// <summary>
        /// Returns to the MoreRoyal screen when FromScreen is 1; otherwise it opens the report menu
        /// created with argument 2.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 1)
            {
                Common.GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
            else
            {
                MainModule.View.Report.ReportMain reportWindow = new MainModule.View.Report.ReportMain(2);
                Common.GlobalModules.JumpToWindow(this, reportWindow);
            }
        }
        /// <summary>
        /// Rebuilds reports from Rack rows that match the typed rack number and whose racked date
        /// is in range. Each row is joined to its final, non-voided invoice, its customer and the
        /// employee who racked it, and rows come back ordered by racked date.
        /// </summary>
        private void getInventoryByRackDataFromDB()
        {
            
            try
            {
                // With no rack number the method returns before touching reports, so the grid
                // keeps whatever it showed before.
                if (txtRackNo.Text == "")
                    return; 

                SqlConnection sqlConnection = new SqlConnection(connectionString);
                
                // The rack match is an equality, not LIKE: typing 15 finds rack values "15" and
                // "%r15" and nothing else, and the display loop below strips that "%r" prefix.
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("Select *, Invoice.InvoiceNo as InvoiceNumber From Rack " +
                    "INNER JOIN Invoice ON (Rack.InvoiceNo = Invoice.InvoiceNo) and (Invoice.FinalVersion='True') and (Invoice.Voided='False') " +
                    " and ( Rack.RackedDate Between @dateFrom and @dateTo) and ( Rack.RackNo = @rackNo or Rack.RackNo = '%r' + @rackNo ) and ( Rack.Active = 'True' ) " +
                    " Join Customer On Invoice.CustomerID = Customer.ID  Join Employee On Rack.RackedEmpID = Employee.ID order by RackedDate", sqlConnection);
                sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateFrom", dtFrom.ToString());
                // Adding one day makes the BETWEEN bound the midnight after dtTo, so the whole
                // last day is included.
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1).ToString());
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@rackNo", txtRackNo.Text);
                DataSet dsInvoice = new DataSet();
                sqlDataAdapter.Fill(dsInvoice);
                // Cleared only after Fill succeeds, so a failing query leaves the old rows in
                // place.
                this.reports.Clear();
                if (dsInvoice.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsInvoice.Tables[0].Rows)
                    {
                        ReportTemplate reportTemplate = new ReportTemplate();
                        if (Convert.ToString(row["RackNo"]).StartsWith("%r"))
                        {
                            // Drops the two-character prefix, so "%r15" is shown as "15".
                            reportTemplate.Column01 = Convert.ToString(row["RackNo"]).Substring(2);
                        }
                        else
                        {
                            reportTemplate.Column01 = Convert.ToString(row["RackNo"]);
                        }

                        reportTemplate.Column02 = Convert.ToString(row["InvoiceNumber"]);
                        // The customer appears as " Last, First" with a leading space, and the
                        // printout's 12-character cut counts that space.
                        reportTemplate.Column03 = " " + Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                        reportTemplate.Column04 = Convert.ToString(row["Pieces"]);
                        // Formats with the invariant culture so that btnPrint_Click can parse the
                        // amount back after stripping the "$"; for example 12.5 becomes "$12.50".
                        reportTemplate.Column05 = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        reportTemplate.Column06 = Convert.ToDateTime(row["RackedDate"]).ToString("MM/dd/yyyy");
                        reportTemplate.Column07 = Convert.ToString(row["Name"]);
                        // A NULL pickup date shows as an empty string instead of throwing in
                        // Convert.ToDateTime.
                        if (row["PickupDate"] != DBNull.Value)
                        {
                            reportTemplate.Column09 = Convert.ToDateTime(row["PickupDate"]).ToString("MM/dd/yyyy");
                        }
                        else
                        {
                            reportTemplate.Column09 = "";
                        }
                        reportTemplate.Column11 = Convert.ToString(row["PID"]); //Invoice ID
                        reports.Add(reportTemplate);
                    }

                }
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("InventoryByRackNo-getInventoryByRackDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByRackNo-getInventoryByRackDataFromDB() : " + ex.Message.ToString());
            }
        }
     
        /// <summary>
        /// Copies the new start date, or today when the picker is cleared, and reloads both lists
        /// only when the range is not inverted.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (selectedDate != null)
                dtFrom = selectedDate.Value;
            else
                dtFrom = DateTime.Now.Date;

            // While dtTo has never been set, it holds DateTime.MinValue, so the difference is
            // negative and no query runs; this happens when the start picker changes before the
            // end picker on load.
            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByRackDataFromDB();
                // slipItems is cleared before reloading so that the cache holds only the items of
                // the current rows.
                slipItems.Clear();
                getInvoiceDetailsFromDB();
            }
        }
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (selectedDate != null)
                dtTo = selectedDate.Value;
            else
                dtTo = DateTime.Now.AddYears(10);

            if ((dtTo - dtFrom).TotalDays >= 0)
            {
                getInventoryByRackDataFromDB();
                slipItems.Clear();
                getInvoiceDetailsFromDB();
            }
        }

        /// <summary>
        /// Prints the current reports as a rack history receipt on the invoice printer, using raw
        /// escape sequences for size, alignment and the paper cut.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {

            string strInvoiceReport = "";
            string strPaymentHistory = "";
            string strAllPass = "";

            // The header resets the printer, centres the text and enlarges the business name;
            // later lines switch big characters off again.
            strInvoiceReport = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter
                                + Common.RawPrinterHelper.escBigCharOn +
                                Common.BusinessInfo.BusinessName.ToUpper() + "\n";
            strInvoiceReport = strInvoiceReport + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.PhoneNo + "\n";
            strInvoiceReport = strInvoiceReport + Common.RawPrinterHelper.escBigCharOff + Common.BusinessInfo.Address + ", " + Common.BusinessInfo.City + " " +
                Common.BusinessInfo.State + " " + Common.BusinessInfo.Zipcode + "\n";
            strInvoiceReport += DateTime.Now.ToString(Common.GeneralFormat.dateTimeFormatStandard);
            strInvoiceReport += "\n\n";
            strInvoiceReport = strInvoiceReport + Common.RawPrinterHelper.escBigCharOn + "* RACK HISTORY *\n";
            strInvoiceReport += "\n";


            // The column header lines up with the fixed widths used below: a 6-character rack, a
            // 6-character invoice number, a 12-character name, a 9-character amount and an
            // 11-character date, following a leading space.
            strInvoiceReport = strInvoiceReport + Common.RawPrinterHelper.escClear + " Rack No. Inv No.   Customer    Amount   Racked\n";
            strInvoiceReport += "================================================\n";
            string text = "";
            decimal totalAmount = 0;
            decimal totalCount = 0;
            for (int i = 0; i < reports.Count; i++)
            {
                text = " ";
                // Long values are cut and short ones padded, so each row stays aligned; for
                // example rack "A1234567" prints as "A12345".
                if (reports[i].Column01.Length > 6)
                {
                    text += reports[i].Column01.Substring(0, 6) + " ";
                }
                else
                {
                    text += reports[i].Column01.PadRight(6) + " ";
                }

                text += reports[i].Column02.PadLeft(6) + " ";
                if (reports[i].Column03.Length > 12)
                {
                    text += reports[i].Column03.Substring(0, 12) + " ";
                }
                else
                {
                    text += reports[i].Column03.PadRight(12) + " ";
                }

                // PadLeft right-aligns values; for example "$12.50" becomes three spaces followed
                // by "$12.50".
                text += reports[i].Column05.PadLeft(9);
                text += reports[i].Column06.PadLeft(11);

                strInvoiceReport = strInvoiceReport + text + "\n";
                totalCount++;
                // Substring(1) removes the "$" that was added when the row was built, and parsing
                // with the invariant culture matches that formatting, so "$12.50" adds 12.50.
                totalAmount += Convert.ToDecimal(reports[i].Column05.Substring(1), CultureInfo.InvariantCulture);
            }
            strInvoiceReport += "================================================\n";

            strInvoiceReport += "\n";
            // Double-height text prints the number of rows, padded to six characters.
            strInvoiceReport = strInvoiceReport + Common.RawPrinterHelper.escDoubleHeight + "                  Total :  " + totalCount.ToString().PadLeft(6);

            strAllPass += "\n";
            strAllPass += Common.RawPrinterHelper.escCutPaperAfterFeed;
            strAllPass += "\n";

            // The parts are joined with the cut command placed after the final line feeds, so the
            // paper is cut below the report; strPaymentHistory stays empty in this method.
            strAllPass = strInvoiceReport + "\n" + strPaymentHistory + "\n" + strAllPass + "\n";
            Common.RawPrinterHelper.PrintString(Common.SettingInfo.InvoicePrinterName, strAllPass);

        }

        private void txtRackNo_KeyUp(object sender, KeyEventArgs e)
        {

            // Only the Enter key runs the rack lookup, so typing does not query on each keystroke.
            if (e.Key == Key.Return)
            {
                getInventoryByRackDataFromDB();
            }
        }

        /// <summary>
        /// Finds invoices through their items and rebuilds reports from them. The item type comes
        /// from the combo text, and the words come from the description box, matched against
        /// InvoiceItemDetails descriptions. Dates limit InvoiceItem.CreateDate. Afterwards the item
        /// cache and the detail grid are refreshed.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strQuery = "";

                // Splits on single spaces only, so two spaces in a row yield an empty word, and
                // that word's LIKE '%%' matches any detail line.
                string[] sInvoiceDescritions = txtDescription.Text.Split(' ');
                // With several words, the innermost query takes items of the chosen type whose
                // details contain the first word. Each later word wraps the previous query,
                // keeping only item IDs that also have a detail line containing that word.
                if (sInvoiceDescritions.Count() > 1)
                {
                    strQuery = "Select InvoiceItemID From InvoiceItem Inner Join InvoiceItemDetails on InvoiceItemDetails.InvoiceItemID = invoiceItem.ID " +
                                " Where InvoiceItem.CreateDate Between @dateFrom And @dateTo And " +
                                " InvoiceItem.ItemDescription like '%' + @itemDescription + '%' And InvoiceItemDetails.Description like '%' + @description0 + '%'";
                    for (int i = 1; i < sInvoiceDescritions.Count(); i++)
                    {
                        // Only the outermost wrap selects InvoiceNo. For "blue silk shirt", "blue"
                        // filters the base query, "silk" wraps it as item IDs, and "shirt" wraps
                        // that and returns the invoice numbers.
                        if (i == sInvoiceDescritions.Count() - 1)
                            strQuery = " Select InvoiceItemDetails.InvoiceNo From InvoiceItemDetails where Description like '%' + @description" + i.ToString() + " + '%' And InvoiceItemID In (" + strQuery + ") ";
                        else
                            strQuery = " Select InvoiceItemID From InvoiceItemDetails where Description like '%' + @description" + i.ToString() + " + '%' And InvoiceItemID In (" + strQuery + ")";
                    }
                }
                else if (sInvoiceDescritions.Count() == 1 && txtDescription.Text.Trim() != "")
                {
                    // A single word needs one join: items of the chosen type that have a detail
                    // line containing the whole trimmed text.
                    strQuery = "Select InvoiceItem.InvoiceNo From InvoiceItem Inner Join InvoiceItemDetails on InvoiceItemDetails.InvoiceItemID = invoiceItem.ID " +
                                " Where InvoiceItem.ItemDescription like '%' + @itemDescription + '%' And InvoiceItemDetails.Description like '%' + @description + '%' And InvoiceItem.CreateDate " +
                                " Between @dateFrom and @dateTo";
                }
                else
                {
                    // With no words, any item whose description contains the combo text qualifies;
                    // an empty combo text matches every item in the date range.
                    strQuery = "Select InvoiceNo From InvoiceItem Where ItemDescription like '%' + @itemDescription + '%' And CreateDate " +
                                " Between @dateFrom and @dateTo";
                }

                SqlConnection sqlConnection = new SqlConnection(connectionString);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(strQuery, sqlConnection);
                sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                // Every branch binds the same set of parameters, including @description and one
                // @descriptionN per word, whichever query text was chosen; the query uses only the
                // ones it names.
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateFrom", dtFrom.ToString());
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@dateTo", dtTo.AddDays(1).ToString());
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@itemDescription", cboItems.Text.Trim());
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@description", txtDescription.Text.Trim());
                for (int i = 0; i < sInvoiceDescritions.Count(); i++)
                {
                    sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@description" + i.ToString(), i == 0 ? sInvoiceDescritions[0].Trim() : sInvoiceDescritions[i]);
                }
                DataSet ds = new DataSet();
                sqlDataAdapter.Fill(ds);

                // The array is sized to the result rows, so an empty result gives a zero-length
                // array and an empty grid.
                invoiceNos = new int[ds.Tables[0].Rows.Count];
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    invoiceNos[i] = Convert.ToInt32(ds.Tables[0].Rows[i]["InvoiceNo"]);
                }

                this.reports.Clear();
                if (invoiceNos.Count() > 0)
                {
                    for (int i = 0; i < invoiceNos.Count(); i++)
                    {
                        // Each invoice number is queried on its own. The LEFT JOIN keeps invoices
                        // that have no Rack row, and an invoice with several Rack rows yields one
                        // grid row per rack.
                        strQuery = "select *, Invoice.InvoiceNo as InvoiceNumber from Invoice inner join Customer On Invoice.CustomerID = Customer.ID And Invoice.InvoiceNo = @invoiceNo Left join Rack On Rack.InvoiceNo = invoice.InvoiceNo   And Rack.InvoiceNo = Invoice.InvoiceNo";
                        sqlDataAdapter = new SqlDataAdapter(strQuery, sqlConnection);
                        sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                        sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@invoiceNo", invoiceNos[i]);
                        ds = new DataSet();
                        sqlDataAdapter.Fill(ds);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                ReportTemplate reportTemplate = new ReportTemplate();
                                // Invoices without a rack get an empty rack column instead of a
                                // conversion on DBNull.
                                if (row["RackNo"] != DBNull.Value)
                                {
                                    if (Convert.ToString(row["RackNo"]).StartsWith("%r"))
                                    {
                                        reportTemplate.Column01 = Convert.ToString(row["RackNo"]).Substring(2);
                                    }
                                    else
                                    {
                                        reportTemplate.Column01 = Convert.ToString(row["RackNo"]);
                                    }
                                }
                                else
                                {
                                    reportTemplate.Column01 = "";
                                }
                                reportTemplate.Column02 = Convert.ToString(row["InvoiceNumber"]);
                                reportTemplate.Column03 = " " + Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                                // The phone is shown as " area-mid" followed directly by the last
                                // part, and only this search fills Column13.
                                reportTemplate.Column13 = " " + Convert.ToString(row["PhoneArea"])
                                       + "-" + Convert.ToString(row["PhoneMid"])
                                       + Convert.ToString(row["PhoneLast"]);

                                reportTemplate.Column04 = Convert.ToString(row["Pieces"]);
                                reportTemplate.Column05 = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                                if (row["RackedDate"] != DBNull.Value)
                                {
                                    reportTemplate.Column06 = Convert.ToDateTime(row["RackedDate"]).ToString("MM/dd/yyyy");

                                }
                                else
                                {
                                    reportTemplate.Column06 = "";

                                }
                                // Column10 takes the ID column, which getInvoiceDetailsFromDB
                                // passes as the InvoiceID when loading items.
                                reportTemplate.Column10 = Convert.ToString(row["ID"]);


                                if (row["PickupDate"] != DBNull.Value)
                                {
                                    reportTemplate.Column09 = Convert.ToDateTime(row["PickupDate"]).ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    reportTemplate.Column09 = "";
                                }
                                reportTemplate.Column11 = Convert.ToString(row["PID"]); //Invoice ID
                                reports.Add(reportTemplate);
                            }
                        }
                    }
                }
                sqlConnection.Close();
                // The detail grid is emptied and the item cache reloaded, so details shown for the
                // old rows do not linger.
                gridItemDetails.Clear();
                slipItems.Clear();
                getInvoiceDetailsFromDB();


            }
            catch (Exception ex)
            {
                // Any error in either query stage is logged and shown; rows added before the
                // failure stay in reports.
                Common.GlobalModules.writeMessageToFile("TicketError5 : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
     
        private void txtDescription_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Opens a modal invoice dialog for the first selected row. It passes the invoice number
        /// parsed from Column02, the rack from Column01, and the customer name and phone from the
        /// row.
        /// </summary>
        private void grdInvoice_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdInvoice.SelectedItems.Count == 0)
                {
                    return;
                }
                ReportTemplate reportTemplate = (ReportTemplate)grdInvoice.SelectedItems[0];
                InvoiceDetails invoiceDetails = new InvoiceDetails();
                // Convert.ToInt32 throws when Column02 is not numeric; the catch below then shows
                // the full exception text.
                invoiceDetails.invoice = new MainModule.Model.Invoice() { InvoiceNum = Convert.ToInt32(reportTemplate.Column02), RackNo = reportTemplate.Column01 };
                invoiceDetails.CustomerName = reportTemplate.Column03;
                invoiceDetails.CustomerPhoneNo = reportTemplate.Column13;
                invoiceDetails.ShowDialog();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            
        }
        private void grdInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            showDetails();
        }
        /// <summary>
        /// Rebuilds the detail grid from the cached slipItems, adding the items of each selected
        /// row in SerialNo order and then the next row's items.
        /// </summary>
        private void showDetails()
        {
            gridItemDetails.Clear();
            if (grdInvoice.SelectedItems.Count > 0)
            {
                for (int i = 0; i < grdInvoice.SelectedItems.Count; i++)
                {

                    MainModule.Model.ReportTemplate reportTemplate = (MainModule.Model.ReportTemplate)grdInvoice.SelectedItems[i];
                    // Overwritten on each pass, so it ends holding the last selected row's
                    // Column11.
                    Page_invoiceID = reportTemplate.Column11;
                    string invoiceGuid = reportTemplate.Column10.ToString();
                    var items = from item in slipItems
                                orderby item.SerialNo
                                where item.InvoiceID.ToString() == invoiceGuid
                                select item;

                    if (items.Count() > 0)
                    {
                        foreach (SlipItem item in items)
                        {
                            GridItem grdItem = new GridItem();
                            grdItem.ItemID = item.ID;
                            grdItem.Description = item.ItemDescription + Environment.NewLine;
                            // The pieces cell shows the pieces count, then a second line with the
                            // remaining pieces on both sides of "/". For example, 3 pieces with 2
                            // remaining gives " 3" over "2/2"; counts of two or more digits get
                            // two leading spaces instead of one.
                            if (item.Pieces.ToString().Length == 1)
                            {
                                grdItem.Pieces = " " + item.Pieces.ToString() + "\n" + item.RemainPieces.ToString() + "/" + item.RemainPieces.ToString();
                            }
                            else
                            {
                                grdItem.Pieces = "  " + item.Pieces.ToString() + "\n" + item.RemainPieces.ToString() + "/" + item.RemainPieces.ToString();
                            }

                            grdItem.Quantity = item.RemainPieces.ToString();
                            grdItem.InvoiceNo = item.InvoiceNo;
                            // Items with code "W" keep "W" as their kind; all others take a letter
                            // from the group ID mapping.
                            if (item.ItemCode == "W")
                            {
                                grdItem.Kinds = "W";
                            }
                            else
                            {
                                grdItem.Kinds = getCurrentGroupCode(item.GroupID);
                            }
                            grdItem.InvoiceID = item.InvoiceID;

                            // This branch splits the price over two lines. The first shows the
                            // unpaid part of FinalPrice, or 0.00 when payment covers it. The
                            // second, prefixed "A:", shows SubtotalAL minus any overpayment left
                            // after the regular price.
                            if (item.SubtotalAL < -9999999)
                            {
                                string sReg = "";
                                string sAL = "";
                                decimal diff = 0;
                                if (item.Payment >= item.FinalPrice)
                                {
                                    sReg = "0.00".PadLeft(8);
                                    diff = item.Payment - item.FinalPrice;
                                }
                                else
                                {
                                    sReg = (item.FinalPrice - item.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                    diff = 0;
                                }

                                if (diff >= item.SubtotalAL)
                                {
                                    sAL = "0.00".PadLeft(8);
                                    diff -= item.SubtotalAL;
                                }
                                else
                                {
                                    sAL = (item.SubtotalAL - diff).ToString("0.00", CultureInfo.InvariantCulture);
                                    diff = 0;
                                }

                                grdItem.Price = sReg + "\n" + ("A:" + sAL).PadLeft(8);
                            }
                            else
                            {
                                // Otherwise only FinalPrice is shown, right-aligned in eight
                                // characters.
                                grdItem.Price = item.FinalPrice.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            }


                            //add extra charges description
                            if (item.listSlipItemOptions != null)
                            {
                                int count = 0;
                                string strComment = "";
                                foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
                                {
                                    int lineCountBeforeAppending;

                                    string sLastDescriptionByWord = strComment.Split('\n').LastOrDefault();
                                    int length = 20;
                                    // Line counts are the last line's length divided by 20, so a
                                    // 19-character line counts as 0 and a 20-character line as 1.
                                    lineCountBeforeAppending = sLastDescriptionByWord.Length / length;

                                    int lineCountAfterAppending;
                                    // The comments "", "PrintPrice" and "NoPrintPrice" are treated
                                    // as no comment; any other comment is measured and shown in
                                    // brackets.
                                    if (slipItemOption.Comment == "" || slipItemOption.Comment == "PrintPrice" || slipItemOption.Comment == "NoPrintPrice")
                                    {
                                        // For example, last line "2 Starch" (8 characters) plus ",
                                        // " plus "1" plus "Button Repair" measures 24, so 24/20 =
                                        // 1 exceeds 8/20 = 0 and the option goes on a new line.
                                        lineCountAfterAppending = (sLastDescriptionByWord + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / length;
                                    }
                                    else
                                    {
                                        lineCountAfterAppending = (sLastDescriptionByWord + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / length;
                                    }


                                    string strText = "";
                                    if (slipItemOption.Comment == "" || slipItemOption.Comment == "PrintPrice" || slipItemOption.Comment == "NoPrintPrice")
                                    {
                                        strText = slipItemOption.Description;
                                    }
                                    else
                                    {
                                        strText = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
                                    }
                                    // The first option always starts the text, without a separator
                                    // or line break.
                                    if (count == 0)
                                    {
                                        strComment = slipItemOption.Quantity.ToString() + " " + strText;
                                    }
                                    else if (lineCountAfterAppending > lineCountBeforeAppending)
                                    {
                                        strComment = strComment + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + strText;
                                    }
                                    else
                                    {
                                        strComment = strComment + ", " + slipItemOption.Quantity.ToString() + " " + strText;
                                    }

                                    count++;
                                }
                                // Descriptions already end with a newline, so the options begin on
                                // the line below the item name.
                                grdItem.Description = grdItem.Description + strComment;
                            }

                            gridItemDetails.Add(grdItem);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Turns group IDs 1 to 5 into the letters D, L, A, P and O; any other ID, including 0 or a
        /// negative one, falls back to "D".
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string groupCode = "D";

            switch (parGroupID)
            {
                case 1:
                    groupCode = "D";
                    break;
                case 2:
                    groupCode = "L";
                    break;
                case 3:
                    groupCode = "A";
                    break;
                case 4:
                    groupCode = "P";
                    break;
                case 5:
                    groupCode = "O";
                    break;
            }

            return groupCode;
        }
        /// <summary>
        /// Loads every item of each row in reports, along with its active option lines, into
        /// slipItems. That takes one query per invoice and one per item, and the results are
        /// appended, so callers clear slipItems first.
        /// </summary>
        private void getInvoiceDetailsFromDB()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(connectionString);
                if (grdInvoice.Items.Count > 0)
                {
                    // The loop counts grid items but reads reports at the same index, so it
                    // expects the grid to list reports in the same order.
                    for (int i = 0; i < grdInvoice.Items.Count; i++)
                    {
                        SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("Select * From InvoiceItem where ( InvoiceID = @invoiceID );", sqlConnection);
                        sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                        sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@invoiceID", reports[i].Column10.ToString());
                        DataSet dsInvoice = new DataSet();
                        sqlDataAdapter.Fill(dsInvoice);
                        if (dsInvoice.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < dsInvoice.Tables[0].Rows.Count; j++)
                            {
                                SlipItem item = new SlipItem();
                                // The Guid constructor throws on text that is not a GUID, which
                                // stops loading at that item and goes to the catch.
                                item.ID = new Guid(dsInvoice.Tables[0].Rows[j]["ID"].ToString());
                                item.InvoiceID = new Guid(dsInvoice.Tables[0].Rows[j]["InvoiceID"].ToString());
                                item.InvoiceNo = Convert.ToString(dsInvoice.Tables[0].Rows[j]["InvoiceNo"]); ;
                                item.ItemDescription = Convert.ToString(dsInvoice.Tables[0].Rows[j]["ItemDescription"]);
                                item.ItemCode = Convert.ToString(dsInvoice.Tables[0].Rows[j]["ItemCode"]);
                                item.Quantity = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["Quantity"]);
                                item.Pieces = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["Pieces"]);
                                item.Subtotal = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["Subtotal"]);
                                item.SubtotalButAL = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["SubtotalButAL"]);

                                item.SubtotalAL = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["SubtotalAL"]);
                                item.ALCode = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["ALCode"]);

                                item.Discount = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["Discount"]);
                                item.FinalPrice = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["FinalPrice"]);
                                item.Tax = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["Tax"]);
                                item.SerialNo = Convert.ToInt16(dsInvoice.Tables[0].Rows[j]["SerialNo"]);
                                item.Payment = Convert.ToDecimal(dsInvoice.Tables[0].Rows[j]["Payment"]);
                                item.PickupEmpID = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["PickupEmpID"]);
                                item.RemainPieces = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["RemainPieces"]);
                                item.IsFuturePrice = Convert.ToBoolean(dsInvoice.Tables[0].Rows[j]["IsFuturePrice"]);
                                item.IsPictureTaken = Convert.ToBoolean(dsInvoice.Tables[0].Rows[j]["IsPictureTaken"]);
                                item.IsSplit = Convert.ToBoolean(dsInvoice.Tables[0].Rows[j]["IsSplit"]);
                                item.WorkCode = Convert.ToInt32(dsInvoice.Tables[0].Rows[j]["WorkCode"]);
                                item.Updated = false;

                                item.listSlipItemOptions = new List<SlipItemOption>();
                                // Only active option lines are loaded, and the item's Guid string
                                // is passed as the InvoiceItemId parameter.
                                SqlDataAdapter sqlDataAdapterItemOptions = new SqlDataAdapter("Select * From InvoiceItemDetails where ( InvoiceItemId = @invoiceItemID ) and Active = 'True';", sqlConnection);
                                sqlDataAdapterItemOptions.SelectCommand.CommandType = CommandType.Text;
                                sqlDataAdapterItemOptions.SelectCommand.Parameters.AddWithValue("@invoiceItemID", item.ID.ToString());
                                DataSet dsItemOption = new DataSet();
                                sqlDataAdapterItemOptions.Fill(dsItemOption);

                                for (int k = 0; k < dsItemOption.Tables[0].Rows.Count; k++)
                                {
                                    SlipItemOption slipItemOption = new SlipItemOption();
                                    slipItemOption.InvoiceItemID = item.ID;
                                    slipItemOption.ItemSerialNo = Convert.ToInt32(dsItemOption.Tables[0].Rows[k]["ItemSerialNo"]);
                                    slipItemOption.ItemOptionID = Convert.ToInt32(dsItemOption.Tables[0].Rows[k]["ItemOptionID"]);
                                    slipItemOption.Description = Convert.ToString(dsItemOption.Tables[0].Rows[k]["Description"]);
                                    slipItemOption.Quantity = Convert.ToInt32(dsItemOption.Tables[0].Rows[k]["Quantity"]);
                                    slipItemOption.Comment = Convert.ToString(dsItemOption.Tables[0].Rows[k]["Comment"]);
                                    slipItemOption.Subtotal = Convert.ToDecimal(dsItemOption.Tables[0].Rows[k]["Subtotal"]);
                                    slipItemOption.IsStarch = Convert.ToBoolean(dsItemOption.Tables[0].Rows[k]["IsStarch"]);
                                    slipItemOption.IsAlteration = Convert.ToBoolean(dsItemOption.Tables[0].Rows[k]["IsAlteration"]);
                                    slipItemOption.CreateDate = Convert.ToDateTime(dsItemOption.Tables[0].Rows[k]["CreateDate"]);
                                    slipItemOption.CreateEmpID = Convert.ToInt32(dsItemOption.Tables[0].Rows[k]["CreateEmpID"]);
                                    slipItemOption.isFuturePrice = Convert.ToBoolean(dsItemOption.Tables[0].Rows[k]["IsFuturePrice"]);
                                    slipItemOption.Pieces = Convert.ToInt32(dsItemOption.Tables[0].Rows[k]["Pieces"]);
                                    item.listSlipItemOptions.Add(slipItemOption);
                                }
                                // The item is added only after all its options are read, so a
                                // failure partway through leaves the item out.
                                slipItems.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown; items cached before the failure remain in
                // slipItems.
                Common.GlobalModules.writeMessageToFile("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
                MessageBox.Show("History - getInvoiceDetailsFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the description text is cleared; the grid, the combo and the date range stay
            // unchanged until the next search.
            this.txtDescription.Text = "";
        }

    }


}
