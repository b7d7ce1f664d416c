/*
 * Backs the invoice history screen: returning to the calling screen, scrolling the invoice grid,
 * filling a detail pane for the selected invoices, and voiding or reopening an invoice. A change
 * of selection in grdInventory drives three steps in a fixed order. showRackNos sets
 * Page_SelectedInvoiceNo, showDetails fills the header labels and gridItemDetails from the
 * in-memory slipItems collection, and showTagNos then queries tags using that invoice number. The
 * helpers each open their own SqlConnection per query and report errors in a message box, and most
 * also write them to a log file. Voiding writes to the Invoice and InvoiceItem tables and then
 * reloads the list through findPickupList_Display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal.Drop;
using MainModule.Royal.More;
using MainModule.Royal.Pickup;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Application = System.Windows.Forms.Application;
using GridItem = MainModule.Model.GridItem;
using FontFamily = System.Windows.Media.FontFamily;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class History : System.Windows.Controls.UserControl
    {


        /// <summary>
        /// Picks the destination from FromScreen: 1 opens DropOffRoyal in mode 2, 2 opens
        /// MoreRoyal, 3 opens PickupRoyalTwo filled with the loaded customer, 99 opens
        /// SearchCustomer marked as coming from 99, and any other value opens DropMain. Any
        /// exception, such as a non-numeric CustomerID, is caught and shown in full.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FromScreen == 1)
                {
                    DropOffRoyal p = new DropOffRoyal(customerID, 2);
                    GlobalModules.JumpToWindow(this, p);
                }
                else if (FromScreen == 2)
                {
                    GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
                }
                else if (FromScreen == 3)
                {
                    // Convert.ToInt32 throws on a non-numeric CustomerID; the catch below shows
                    // that as a message box and no navigation happens.
                    PickupRoyalTwo p = new PickupRoyalTwo(Convert.ToInt32(CustomerID));
                    p.CustomerName = customer.LastName + "," + customer.FirstName;
                    p.GroupAccountID = customer.GroupAccountID;
                    // StrCustomerInfo is a two-character flag string: the first character is
                    // Delivery and the second is Account. Delivery "1" and Account "0" give "10",
                    // and any value other than "1" counts as "0".
                    String StrCustomerInfo = "";
                    if (customer.Delivery == "1")
                    {
                        StrCustomerInfo = "1";
                    }
                    else
                    {
                        StrCustomerInfo = "0";
                    }
                    if (customer.Account == "1")
                    {
                        StrCustomerInfo = StrCustomerInfo + "1";
                    }
                    else
                    {
                        StrCustomerInfo = StrCustomerInfo + "0";
                    }
                    p.StrCustomerInfo = StrCustomerInfo;
                    p.TargetInvoiceNo = "";
                    p.CustomerAddress = customer.Address;
                    p.CustomerCredit = customer.Credit;
                    // The three phone parts are joined with no separators, so area "555", mid
                    // "123", last "4567" give "5551234567".
                    p.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                    GlobalModules.JumpToWindow(this, p);
                }
                else if(FromScreen == 99)
                {
                    SearchCustomer p = new SearchCustomer();
                    p.FromScreen = 99;
                    GlobalModules.JumpToWindow(this, p);
                }
                else
                {
                    DropMain p = new DropMain(customerID,0);
                    GlobalModules.JumpToWindow(this, p);
                }
            }
            catch(Exception ex) 
            {
                MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Looks up the ScrollViewer inside grdInventory's visual tree only once and caches it in
        /// _scrollViewer, which scrollToBottom shares. Before the grid's template exists the lookup
        /// yields null and the click does nothing; it is retried on the next click.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
            }
            if (_scrollViewer == null)
                return;
            _scrollViewer.PageDown();
        }

        /// <summary>
        /// Uses the same lazy lookup and cache as btnDown_Click, and does nothing while no
        /// ScrollViewer can be found.
        /// </summary>
        private void scrollToBottom()
        {
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);
            }
            if (_scrollViewer == null)
                return;
            _scrollViewer.ScrollToEnd();
        }


        private void btnDown_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// showRackNos must run before showTagNos because it sets Page_SelectedInvoiceNo, which the
        /// tag query uses. When the selection is empty, showTagNos is skipped and lblTag keeps
        /// whatever it showed before.
        /// </summary>
        private void grdInventory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            showRackNos();
            showDetails();
            if (grdInventory.SelectedItems.Count > 0)
            {                    
                showTagNos();
            }
        }

        /// <summary>
        /// Builds lblRackNos from every selected row's rack numbers. Duplicates are removed and the
        /// text is wrapped so that a line holds about ten characters. As a side effect, it leaves
        /// Page_SelectedInvoiceNo set to the last selected row's invoice number.
        /// </summary>
        private void showRackNos()
        {
            lblRackNos.Content = "";
            if (grdInventory.SelectedItems.Count > 0)
            {
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    GridPickupInvoice item = (GridPickupInvoice)grdInventory.SelectedItems[i];
                    
                    lblRackNos.Content = lblRackNos.Content.ToString() + "/" + item.RackNo;
                    // Only the first line of InvoiceNoStatus is the invoice number, and each pass
                    // overwrites the field, so the last selected row wins.
                    Page_SelectedInvoiceNo = item.InvoiceNoStatus.Split('\n')[0];
                }
                // Drops the leading "/", treats newlines inside rack numbers as separators and
                // removes repeats. Racks "A1" and "A1\nB2" give "/A1/A1\nB2", which becomes A1,
                // A1, B2 and then the distinct A1, B2.
                string[] strSplits = lblRackNos.Content.ToString().Replace('\n', '/').Remove(0, 1).Split('/').Distinct().ToArray();
                string temp = "";
                int datalength = 0;
                // Keeps a running length. The segment that pushes it past 10 starts a new line,
                // and the count resets to 0 rather than to that segment's length. "ABCDEF",
                // "GHIJK", "L" give 6 then "/ABCDEF"; 11 then "\nGHIJK" and a reset; 1 then "/L".
                for (int ii = 0; ii < strSplits.Count(); ii++)
                {
                    if (strSplits[ii] != "\n")
                    {
                        datalength = datalength + strSplits[ii].Length;
                        if (datalength > 10)
                        {
                            temp = temp + "\n" + strSplits[ii];
                            datalength = 0;
                        }
                        else
                        {
                            temp = temp + "/" + strSplits[ii];
                        }
                    }
                }
                // Strips the first separator. temp always has at least one character here because
                // Split returns at least one element, so the call cannot fail on an empty string.
                temp = temp.Remove(0, 1);
                // Collapses the double slash produced by an empty segment, for example a null or
                // empty rack number.
                temp = temp.Replace("//", "/");
                lblRackNos.Content = temp;
            }
        }

        /// <summary>
        /// Clears gridItemDetails and loops over every selected invoice. Each pass overwrites the
        /// header labels, so with several rows selected those labels show the last one, while the
        /// item list accumulates the slip items of all of them. At the end every detail row is
        /// selected.
        /// </summary>
        private void showDetails()
        {
            gridItemDetails.Clear();
            String Page_DropEmployeeName = "";
            String Page_PickupEmployeeName = "";
            if (grdInventory.SelectedItems.Count > 0)
            {
                for (int i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    GridPickupInvoice item = (GridPickupInvoice)grdInventory.SelectedItems[i];
                    DropDate.Content = item.DropOffDate;
                    PickupDate.Content = item.PickUpDate;
                    // Each call to getEmpName runs its own query, so every selected row costs two
                    // Employee queries. An empty ID returns "" without querying.
                    Page_DropEmployeeName = getEmpName(item.DropEmployee);
                    Page_PickupEmployeeName = getEmpName(item.PickupEmployee);
                    dropEmp.Content = Page_DropEmployeeName == null ? "" : Page_DropEmployeeName;
                    PickupEmp.Content = Page_PickupEmployeeName == null ? "" : Page_PickupEmployeeName;

                    // A Version above 0 marks an edited invoice, and showOriginalDate shows the
                    // drop date of its EditVersion 0 row. Otherwise the original-date labels are
                    // hidden and the caption is reset, undoing what a previously shown edited
                    // invoice left behind.
                    if (item.Version > 0)
                    {
                        showOriginalDate(item.InvoiceNoStatus);
                    }
                    else
                    {
                        lblOriginalDate.Visibility = Visibility.Hidden;
                        OriginalDropOff.Visibility = Visibility.Hidden;
                        lblDropOff.Content = "Drop Off :";
                    }
                    // PayKinds 1 shows "Prepay" and 2 shows "Pickup"; any other value blanks the
                    // label.
                    switch (item.PayKinds)
                    {
                        case 1:
                            PayWhen.Content = "Prepay";
                            break;
                        case 2:
                            PayWhen.Content = "Pickup";
                            break;
                        default:
                            PayWhen.Content = "";
                            break;
                    }
                    // PayType codes are 1 Cash, 2 Card, 3 Check and 10 Account; any other code
                    // shows nothing.
                    switch (item.PayType)
                    {
                        case 1:
                            PayType.Content = "Cash";
                            break;
                        case 2:
                            PayType.Content = "Card";
                            break;
                        case 3:
                            PayType.Content = "Check";
                            break;
                        case 10:
                            PayType.Content = "Account";
                            break;
                        default:
                            PayType.Content = "";
                            break;
                    }
                    lblEmployees.Content = Page_DropEmployeeName + " / " + Page_PickupEmployeeName;
                    Page_invoiceID = item.PID;
                    lblTotalPcs.Content = item.TotalPcs.ToString();
                    lblSubtotal.Content = item.Subtotal.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    lblDiscount.Content = item.Discount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8); ;
                    lblTax.Content = item.Tax.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    lblPrepay.Content = item.Prepaid.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    // Paid is derived as Subtotal minus Discount minus Prepaid minus Balance, and
                    // Tax does not enter it. Subtotal 50, discount 5, prepaid 10 and balance 15
                    // give "   20.00".
                    lblPaid.Content = (item.Subtotal - item.Discount - item.Prepaid - item.Balance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    // The "$" is added before padding, so it counts toward the 8-character width:
                    // 15 becomes "  $15.00".
                    lblTotalAmt.Content = ("$" + item.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(8);


                    //get all slipitems
                    string invoiceGuid = item.InvoiceGuid.ToString();
                    // Matches slip items to this invoice by comparing the InvoiceID and
                    // InvoiceGuid strings, in SerialNo order. The query is lazy, so Count() and
                    // the foreach each enumerate slipItems again.
                    IEnumerable<SlipItem> itemsFromDb = slipItems.OrderBy(item2 => item2.SerialNo).Where(item2 => item2.InvoiceID.ToString() == invoiceGuid);
                    if (itemsFromDb.Count() > 0)
                    {
                        foreach (SlipItem item1 in itemsFromDb)
                        {
                            GridItem gridItem = new GridItem();
                            gridItem.ItemID = item1.ID;
                            gridItem.Description = item1.ItemDescription + Environment.NewLine;
                            // The Pieces cell has two lines: the piece count, indented one space
                            // when it is a single digit and two spaces otherwise, then the
                            // remaining pieces shown twice as "remain/remain".
                            if (item1.Pieces.ToString().Length == 1)
                            {
                                gridItem.Pieces = " " + item1.Pieces.ToString() + "\n" + item1.RemainPieces.ToString() +"/" + item1.RemainPieces.ToString();
                            }
                            else
                            {
                                gridItem.Pieces = "  " + item1.Pieces.ToString() + "\n" + item1.RemainPieces.ToString() +"/"+ item1.RemainPieces.ToString();
                            }
                            gridItem.Quantity = item1.RemainPieces.ToString();
                            gridItem.InvoiceNo = item1.InvoiceNo;
                            gridItem.Kinds = item1.ItemCode;
                            gridItem.InvoiceID = item1.InvoiceID;
                            gridItem.InvoiceBalance = item.Balance;
                            gridItem.InvoiceRemainPieces = item.RemainPieces;

                            // In this branch the first price line is what remains unpaid on the
                            // item and the second, prefixed "A:", is the remaining alteration
                            // amount. Any payment beyond FinalPrice is carried into the alteration
                            // step. FinalPrice 20 and Payment 15 give "    5.00" with 0 carried;
                            // because SubtotalAL is below -9999999 here, the carried 0 is at least
                            // SubtotalAL and the line reads "A:0.00".
                            if (item1.SubtotalAL < -9999999)
                            {
                                string str_PaySub = "";
                                string str_ALSub = "";
                                decimal temp_PaySub = 0;
                                temp_PaySub = 0;
                                if (item1.Payment >= item1.FinalPrice)
                                {
                                    str_PaySub = "0.00".PadLeft(8);
                                    temp_PaySub = item1.Payment - item1.FinalPrice;
                                }
                                else
                                {
                                    str_PaySub = (item1.FinalPrice - item1.Payment).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8);
                                    temp_PaySub = 0;
                                }
                                if (temp_PaySub >= item1.SubtotalAL)
                                {
                                    str_ALSub = "0.00".PadLeft(8);
                                    temp_PaySub = temp_PaySub - item1.SubtotalAL;
                                }
                                else
                                {
                                    str_ALSub = (item1.SubtotalAL - temp_PaySub).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                    temp_PaySub = 0;
                                }
                                gridItem.Price = str_PaySub + "\n" + ("A:" + str_ALSub).PadLeft(8);
                            }
                            else
                            {
                                // In the ordinary case the cell holds only the item's final price,
                                // padded to 8 characters.
                                gridItem.Price = item1.FinalPrice.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                            }

                            // Options are appended to the description, wrapped by the block count
                            // explained below. Each alteration option also adds its subtotal as
                            // another line under the price.
                            if (item1.listSlipItemOptions != null) 
                            {
                                int iCounter = 0;
                                String strOption = "";
                                foreach (MainModule.Model.SlipItemOption item3 in item1.listSlipItemOptions)
                                {
                                    if (item3.IsAlteration == true)
                                    {
                                        gridItem.Price = gridItem.Price + "\n" + item3.Subtotal.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                    }
                                     
                                    int blocksBefore;
                                    int blocksAfter;
                                    String optionText;
                                    String lastLine = strOption.Split('\n').LastOrDefault();
                                    int maxLineWidth = 20;
                                    // Options are wrapped at 20 characters: blocksBefore is the number
                                    // of full 20-character blocks on the current line and blocksAfter
                                    // the count after appending this option, so a higher count
                                    // starts a new line instead of a comma.
                                    blocksBefore = lastLine.Length / maxLineWidth;
                                    // The length check counts ", " plus the quantity and
                                    // description with no space between them, and the untrimmed
                                    // comment. With lastLine "1 Starch, 2 Hanger" (18 characters,
                                    // 0 blocks), adding ", 1Box" gives 24, which is 1 block, so
                                    // the option starts a new line.
                                    if (item3.Comment == "")
                                    {
                                        blocksAfter = (lastLine + ", " + item3.Quantity.ToString() + item3.Description).Length / maxLineWidth;
                                    }
                                    else
                                    {
                                        blocksAfter = (lastLine + ", " + item3.Quantity.ToString() + item3.Description+"["+item3.Comment+"]").Length / maxLineWidth;
                                    }
                                    if (item3.Comment == "")
                                    {
                                        optionText = item3.Description;
                                    }
                                    else
                                    {
                                        optionText = item3.Description + "[" + item3.Comment.Trim() + "]";
                                    }                                  
                                    // The first option is written with no separator, whatever the
                                    // block counts are.
                                    if (iCounter == 0)
                                    {
                                        strOption = item3.Quantity.ToString() + " " + optionText;
                                    }
                                    else
                                    {
                                        if (blocksAfter > blocksBefore)
                                        {
                                            strOption = strOption + Environment.NewLine + item3.Quantity.ToString() + " " + optionText;
                                        }
                                        else
                                        {
                                            strOption = strOption + ", " + item3.Quantity.ToString() + " " + optionText;
                                        }
                                    }
                                    iCounter++;
                                }

                                // The description already ends with a newline, so the options
                                // appear on the line below the item name.
                                gridItem.Description = gridItem.Description +strOption;
                            }

                            gridItemDetails.Add(gridItem);
                        }                    
                    }
                    // A RackNo of "VOIDED" relabels the pickup date caption, since that date is
                    // then shown under "Voided :".
                    if (item.RackNo == "VOIDED")
                    {
                        lblPickup.Content = "Voided :";
                    }
                    else
                    {
                        lblPickup.Content = "Pick up :";
                    }
                }
            }
            // Selects every row in grdDetails once all selected invoices have been added.
            grdDetails.SelectAll();
        }

        /// <summary>
        /// Lists the active TagAssign rows for Page_SelectedInvoiceNo as "color-number" pairs. Rows
        /// Red/12 and Blue/7 build ", Red-12, Blue-7", and Substring(1) turns that into " Red-12,
        /// Blue-7", keeping a leading space. When there are no rows, the label stays empty.
        /// </summary>
        private void showTagNos()
        {
            try
            {
                lblTag.Content = "";
                SqlConnection tagconnection = new SqlConnection(connectionString);
                SqlCommand tagcommand = new SqlCommand("Select * From TagAssign "
                                                            + " Where InvoiceNo = @InvoiceNo"
                                                            + " And TagAssign.Active = 'True' ", tagconnection);
                tagcommand.CommandType = System.Data.CommandType.Text;
                // A null invoice number is sent as DBNull instead of leaving the parameter without
                // a value.
                tagcommand.Parameters.AddWithValue("@InvoiceNo", (object)Page_SelectedInvoiceNo ?? DBNull.Value);
                SqlDataAdapter tagadapter = new SqlDataAdapter(tagcommand);

                DataSet tagds = new DataSet();
                tagadapter.Fill(tagds);
                if (tagds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in tagds.Tables[0].Rows)
                    {
                        lblTag.Content = lblTag.Content.ToString() + ", " + row["TagColor"].ToString() + "-" + row["TagNo"].ToString();
                    }
                    lblTag.Content = lblTag.Content.ToString().Substring(1);
                }
                tagconnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Takes the invoice number from the first line of InvoiceNoStatus and reads the
        /// EditVersion 0 row of that invoice. It shows that row's DropDate as a short date and
        /// time, and retitles the drop-off caption "Edited". When no such row exists, the labels
        /// are left as they were.
        /// </summary>
        private void showOriginalDate(String parInvoiceNoStatus)
        {
            try
            {
                String strInvoiceNo = parInvoiceNoStatus.Split('\n')[0];
                SqlConnection connection = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand("Select * From Invoice where ( EditVersion = 0 ) and InvoiceNo = @InvoiceNo", connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@InvoiceNo", strInvoiceNo);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    OriginalDropOff.Content = Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]).ToShortDateString() + " " + Convert.ToDateTime(ds.Tables[0].Rows[0]["DropDate"]).ToShortTimeString();
                    OriginalDropOff.Visibility = Visibility.Visible;
                    lblOriginalDate.Visibility = Visibility.Visible;
                    lblDropOff.Content = " Edited : ";
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-showOriginalDate : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the employee's Name for the given ID. It returns "" for an empty ID, when no row
        /// matches, or after an exception, which is logged and shown.
        /// </summary>
        private String getEmpName(String parEmployeeID)
        {
            String strEmpName = "";
            try
            {
                if (parEmployeeID == "") return "";
                SqlConnection con = new SqlConnection(connectionString);
                SqlCommand com = new SqlCommand("Select * From Employee where ( ID = @ID )", con);
                com.CommandType = System.Data.CommandType.Text;
                com.Parameters.AddWithValue("@ID", (object)parEmployeeID ?? DBNull.Value);
                SqlDataAdapter adapter = new SqlDataAdapter(com);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    strEmpName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
                }
                else
                {
                    strEmpName = "";
                }
                con.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return strEmpName;
        }

        /// <summary>
        /// Maps group IDs 1 to 5 to "D", "L", "A", "P" and "O"; any other ID, including 0 or a
        /// negative number, falls back to "D".
        /// </summary>
        private String getCurrentGroupCode(int parGroupID)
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

       

        private void btnUp_Details_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnDown_Details_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void grdInventory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Voids the first selected invoice only. The second character of EmployeeAuthCodes must be
        /// "1"; a shorter string throws, and the error is caught and shown. When
        /// Options.VoidPassword is nonzero, a CheckEmployee dialog at level 901 must return "OK",
        /// and the user must then confirm in a yes/no dialog.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SettingInfo.EmployeeAuthCodes.Substring(1, 1) != "1")
                {
                    return;
                }
                if (grdInventory.SelectedItems.Count > 0)
                {
                    if (Options.VoidPassword != 0)
                    {
                        CheckEmployee checkEmp = new CheckEmployee();
                        checkEmp.checkEmpLevel = 901;
                        checkEmp.ShowDialog();
                        if (checkEmp.DialogResult != "OK")
                        {
                            return;
                        }
                    }
                    GridPickupInvoice item = (GridPickupInvoice)grdInventory.SelectedItems[0];
                    dlgYesNo yesNo = new dlgYesNo();
                    yesNo.MyQuestion = "Do you want to void " + item.InvoiceNoStatus + " ? ";
                    yesNo.ShowDialog();
                    if (yesNo.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        SqlConnection connection = new SqlConnection(connectionString);
                        connection.Open();
                        SqlCommand sqlcommand = connection.CreateCommand();
                        sqlcommand.CommandText = "update Invoice SET Voided = 'True' , VoidDate = @VoidDate , VoidEmpID = @VoidEmpID WHERE PID = @PID;";
                        // The void time is sent as the local DateTime.Now converted to a string in
                        // the current culture.
                        sqlcommand.Parameters.AddWithValue("@VoidDate", DateTime.Now.ToString());
                        sqlcommand.Parameters.Add("@PID", System.Data.SqlDbType.Int);
                        sqlcommand.Parameters.Add("@VoidEmpID", System.Data.SqlDbType.Int);
                        sqlcommand.Parameters["@PID"].Value = item.PID;
                        sqlcommand.Parameters["@VoidEmpID"].Value = SettingInfo.EmployeeID;

                        // The InvoiceItem rows are deactivated by invoice number, taken from the
                        // first line of InvoiceNoStatus, before the Invoice row is marked voided.
                        // The two statements run with no transaction, so if the second one fails,
                        // the items stay inactive while the invoice is not voided.
                        SqlCommand updateinvoiceitemcommand = connection.CreateCommand();
                        String invoice_in = item.InvoiceNoStatus.Split('\n')[0];
                        updateinvoiceitemcommand.CommandText = "update InvoiceItem SET Active = 'False' WHERE InvoiceNo = @InvoiceNo";
                        updateinvoiceitemcommand.Parameters.AddWithValue("@InvoiceNo", invoice_in);
                        updateinvoiceitemcommand.Parameters.Add("@PID", System.Data.SqlDbType.Int);
                        updateinvoiceitemcommand.Parameters.Add("@VoidEmpID", System.Data.SqlDbType.Int);
                        updateinvoiceitemcommand.Parameters["@PID"].Value = item.PID;
                        updateinvoiceitemcommand.Parameters["@VoidEmpID"].Value = SettingInfo.EmployeeID;
                        updateinvoiceitemcommand.ExecuteNonQuery();

                        sqlcommand.ExecuteNonQuery();
                        
                        connection.Close();
                        // Reloads the invoice list for customerID so the grid shows the voided
                        // state.
                        findPickupList_Display(customerID);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" History - btnVoid_Click() : " + ex.Message.ToString());
                MessageBox.Show(" History - btnVoid_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the first word of the name of the employee in slip.DropEmpID. If no row matches,
        /// Rows[0] throws; the error is logged and shown, and "" is returned.
        /// </summary>
        private string getEmployeeName()
        {
            string str_emp_name = "";
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand("Select * From Employee where ID=@ID", connection);
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@ID", slip.DropEmpID);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                str_emp_name = ds.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                connection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Reprint Invoice-getEmployeeName : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            return str_emp_name;
        }

        /// <summary>
        /// Opens the single selected invoice in the drop-off screen that matches Options.Version: 0
        /// opens DropOffNew in mode 9 and 1 opens DropOffRoyal in mode 1. Any other version does
        /// nothing. The first auth character must not be "0", exactly one row must be selected, and
        /// SplitPieces must be 0.
        /// </summary>
        private void btnReprint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Options.Version == 0)
                {
                    if (SettingInfo.EmployeeAuthCodes.Substring(0, 1) == "0")
                    {
                        return;
                    }
                    if (grdInventory.SelectedItems.Count == 1)
                    {
                        // Indexing [1] needs AmountBalance to contain a newline; without one an
                        // exception is thrown, caught and shown, and the screen does not change.
                        if (GridPickupInvoices[grdInventory.SelectedIndex].AmountBalance.Split('\n')[1].Trim() != "")
                        {
                        }
                        // SelectedIndex is used as an index into GridPickupInvoices, which relies
                        // on the grid rows being in the same order as that list.
                        if (GridPickupInvoices[grdInventory.SelectedIndex].SplitPieces == 0)
                        {                           
                            DropOffNew p = new DropOffNew(this.CustomerID, GridPickupInvoices[grdInventory.SelectedIndex].PID, 9);
                            GlobalModules.JumpToWindow(this, p);
                        }
                    }
                }
                else if (Options.Version == 1)
                {
                    if (SettingInfo.EmployeeAuthCodes.Substring(0, 1) == "0")
                    {
                        return;
                    }
                    if (grdInventory.SelectedItems.Count == 1)
                    {
                        // Same AmountBalance requirement as the version 0 branch: a value with no
                        // newline throws, and the catch shows the message.
                        if (GridPickupInvoices[grdInventory.SelectedIndex].AmountBalance.Split('\n')[1].Trim() != "")
                        {
                        }
                        if (GridPickupInvoices[grdInventory.SelectedIndex].SplitPieces == 0)
                        {
                            DropOffRoyal p = new DropOffRoyal(this.CustomerID, GridPickupInvoices[grdInventory.SelectedIndex].PID, 1);
                            GlobalModules.JumpToWindow(this, p);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" DropMain - btnEditInvoice_Click : " + ex.Message.ToString());
            }
        }     
    }
}
