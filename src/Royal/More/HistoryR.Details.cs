/*
 * Supplies the detail side of the customer history screen, which shows invoice history for one
 * customer. Selecting rows in the invoice grid refreshes a combined rack-number label and rebuilds
 * the item-detail list from the in-memory slip items. Plain clicks toggle rows into a
 * multi-selection. A void button checks employee permission, confirms, then updates several
 * database tables and reloads the list. The return button picks the next window from FromScreen,
 * and the scroll buttons share one cached ScrollViewer found inside the invoice grid.
 */
#region

using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using MainModule.Royal.Drop;
using MainModule.Royal.Pickup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace MainModule.Royal.More
{
    public partial class HistoryR
    {
        /// <summary>
        /// Loads the active Rack rows for one invoice and joins their RackNo values into one
        /// display string; on any database error it logs, shows a message box and returns whatever
        /// was built so far, usually "".
        /// </summary>
        private string getRackNos(string parInvoiceNo)
        {
            var strRackNos = "";
            try
            {
                var myConnection = new SqlConnection(connectionString);
                var myCommand = new SqlCommand("SELECT *  From Rack Where InvoiceNo = @InvoiceNo and Active = 'True' ", myConnection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@InvoiceNo", (object)parInvoiceNo ?? DBNull.Value);
                var myAdapter = new SqlDataAdapter(myCommand);
                var myDataSet = new DataSet();
                myAdapter.Fill(myDataSet);

                // With no rows the result stays "", so the leading-slash trim below never runs on
                // an empty string.
                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    // Slashes separate the racks, the third rack ends the first line, and the
                    // fourth starts the next line without a slash. With racks A to E this builds
                    // "/A", "/A/B", "/A/B/C/\n", "/A/B/C/\nD", "/A/B/C/\nD/E".
                    for (var i = 0; i < myDataSet.Tables[0].Rows.Count; i++) // 각 rack no력.
                        if (i == 2)
                            strRackNos = strRackNos + "/" + myDataSet.Tables[0].Rows[i]["RackNo"] + "/\n";
                        else if (i == 3)
                            strRackNos += myDataSet.Tables[0].Rows[i]["RackNo"];
                        else
                            strRackNos = strRackNos + "/" + myDataSet.Tables[0].Rows[i]["RackNo"];

                    // Drops the separator added before the first rack, so the example above
                    // becomes "A/B/C/\nD/E".
                    if (strRackNos.Substring(0, 1) == "/") strRackNos = strRackNos.Remove(0, 1);
                }

                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("RackEntry - getRackNos() : " + ex.Message);
                MessageBox.Show("RackEntry - getRackNos() : " + ex.Message);
            }

            return strRackNos;
        }

        /// <summary>
        /// Pages the invoice grid up through its inner ScrollViewer, which is looked up once and
        /// cached in _scrollViewer for btnDown_Click and scrollToBottom. If none is found, nothing
        /// happens and the lookup is retried on the next click.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer == null)
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);

            if (_scrollViewer == null) return;
            _scrollViewer.PageUp();
        }

        /// <summary>
        /// Opens the window this screen was reached from, chosen by FromScreen: 1 drop-off, 2 the
        /// More menu, 3 pickup, 99 customer search, and any other value the main drop screen.
        /// Errors are shown in full with ex.ToString().
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FromScreen == 1)
                {
                    var dropOffRoyal = new DropOffRoyal(customerID, 2);
                    GlobalModules.JumpToWindow(this, dropOffRoyal);

                }
                else if (FromScreen == 2)
                {
                    GlobalModules.JumpToWindow<MoreRoyal>(this);
                }
                else if (FromScreen == 3)
                {
                    var pickupRoyal = new PickupRoyalTwo(Convert.ToInt32(CustomerID));

                    // The pickup window gets its customer fields copied from the loaded customer
                    // record. Name is "Last,First" and the phone number is the three parts joined
                    // with no separators.
                    pickupRoyal.CustomerName = customer.LastName + "," + customer.FirstName;
                    pickupRoyal.GroupAccountID = customer.GroupAccountID;
                    var tmpStrCustomerInfo = "";

                    // StrCustomerInfo is a two-character flag string: delivery flag first, account
                    // flag second. For example, a delivery customer without an account gives "10".
                    if (customer.Delivery == "1")
                        tmpStrCustomerInfo = "1";
                    else
                        tmpStrCustomerInfo = "0";
                    if (customer.Account == "1") // account customer
                        tmpStrCustomerInfo += "1";
                    else
                        tmpStrCustomerInfo += "0";

                    pickupRoyal.StrCustomerInfo = tmpStrCustomerInfo;
                    pickupRoyal.TargetInvoiceNo = ""; // no more history view
                    pickupRoyal.CustomerAddress = customer.Address;
                    pickupRoyal.CustomerCredit = customer.Credit;
                    pickupRoyal.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;

                    GlobalModules.JumpToWindow(this, pickupRoyal);
                   

                }
                else if(FromScreen == 99)
                {
                    // Marks the search window with FromScreen 99 so it can route back the same
                    // way.
                    SearchCustomer smk = new SearchCustomer();
                    smk.FromScreen = 99;
                    GlobalModules.JumpToWindow(this, smk);
                    
                }
                else
                {
                    var dropOff = new DropMain(customerID, 1);
                    GlobalModules.JumpToWindow(this, dropOff);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer == null)
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);

            if (_scrollViewer == null) return;
            _scrollViewer.PageDown();
        }

        /// <summary>
        /// Scrolls the invoice grid to its end, using the same cached ScrollViewer lookup as the
        /// paging buttons.
        /// </summary>
        private void scrollToBottom()
        {
            if (_scrollViewer == null)
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdInventory);

            if (_scrollViewer == null) return;
            _scrollViewer.ScrollToEnd();
        }

        private void btnDown_Loaded(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Each selection change redraws the rack label first and then the detail list, both from
        /// the full current selection.
        /// </summary>
        private void grdInventory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            showRackNos();
            showDetails();
        }

        private void showRackNos()
        {
            // Clearing first means an empty selection leaves the label blank.
            lblRackNos.Content = "";
            if (grdInventory.SelectedItems.Count > 0)
            {
                for (var i = 0; i < grdInventory.SelectedItems.Count; i++)
                {
                    var pickupInvoice = (GridPickupInvoice) grdInventory.SelectedItems[i];
                    // A RackNo may already hold the "/" and "\n" layout from getRackNos, so all
                    // selected values are joined with "/" and split apart again below.
                    lblRackNos.Content += "/" + pickupInvoice.RackNo;
                }

                //remove duplicate
                var rackNos = lblRackNos.Content.ToString().Replace('\n', '/').Remove(0, 1).Split('/').Distinct()
                    .ToArray(); // distinct() 중복된 값은 제거.

                //display
                var strRackNo = "";
                // After the newlines become slashes and the leading slash is removed, the text is
                // split and Distinct keeps one copy of each rack. "/A/B/C/\nD" becomes "A/B/C//D",
                // giving A, B, C, "", D. An empty entry can survive once, and the "//" replace
                // further down collapses it.
                var singleLineCharCount = 0;


                for (var i = 0; i < rackNos.Count(); i++)
                {
                    if (rackNos[i] == "\n") continue;

                    // Wraps by a running character count: a rack that pushes the count past 10
                    // starts a new line and resets the count to 0. For R101, R102, R103 the counts
                    // are 4, 8, 12, giving "/R101/R102\nR103".
                    singleLineCharCount += rackNos[i].Length;
                    if (singleLineCharCount > 10)
                    {
                        strRackNo = strRackNo + "\n" + rackNos[i];
                        singleLineCharCount = 0;
                    }
                    else
                    {
                        strRackNo = strRackNo + "/" + rackNos[i];
                    }
                }

                // Removes the separator placed before the first rack, either "/" or "\n", so the
                // example ends as "R101/R102\nR103".
                strRackNo = strRackNo.Remove(0, 1);
                strRackNo = strRackNo.Replace("//", "/"); //enter하면서 '/'도 추가되다 보니 /// 갯수가 늘어남

                lblRackNos.Content = strRackNo;
            }
        }

        /// <summary>
        /// Rebuilds gridItemDetails from the selected invoices. The header labels are overwritten
        /// on each pass, so they show the last selected invoice, while item rows are appended for
        /// every selected invoice.
        /// </summary>
        private void showDetails()
        {
            gridItemDetails.Clear();

            var strPickupEmployeeName = "";
            var strDropEmployeeName = "";
            if (grdInventory.SelectedItems.Count > 0)
            {
                for (var k = 0; k < grdInventory.SelectedItems.Count; k++)
                {
                    var pickupInvoice = (GridPickupInvoice) grdInventory.SelectedItems[k];

                    DropDate.Content = pickupInvoice.DropOffDate;
                    PickupDate.Content = pickupInvoice.PickUpDate;

                    // The DropEmployee name goes to the dropEmp label and the PickupEmployee name
                    // to PickupEmp; lblEmployees shows both as "drop / pickup". Empty IDs skip the
                    // database and give "".
                    strPickupEmployeeName = getEmpName(pickupInvoice.DropEmployee);
                    strDropEmployeeName = getEmpName(pickupInvoice.PickupEmployee);

                    dropEmp.Content = strPickupEmployeeName ?? "";
                    PickupEmp.Content = strDropEmployeeName ?? "";

                    switch (pickupInvoice.PayKinds) //paywhen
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

                    switch (pickupInvoice.PayType) //payment
                    {
                        case 1:
                            PayType.Content = "Cash";
                            break;
                        case 2:
                            PayType.Content = "Card";
                            break;
                        case 3:
                            // Shows the check number without its "C#" prefix, so "C#1024" displays
                            // as "Check,1024".
                            PayType.Content = "Check," + pickupInvoice.CheckNo.Replace("C#", "");
                            break;
                        case 10:
                            PayType.Content = "Account";
                            break;
                        default:
                            PayType.Content = "";
                            break;
                    }

                    lblEmployees.Content = strPickupEmployeeName + " / " + strDropEmployeeName;



                    // The page-level invoice ID and comment follow the last selected invoice and
                    // are read by code elsewhere in the class.
                    Page_invoiceID = pickupInvoice.PID;
                    Page_InvoiceComment = pickupInvoice.InvoiceComment;

                    // Amounts use invariant two-decimal formatting and are left-padded to width 8
                    // so they line up. Surcharge1 is added into the surcharge, subtotal and total
                    // figures.
                    lblSurcharge.Content = (pickupInvoice.ZeroPay + pickupInvoice.Surcharge1)
                        .ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    lblTotalPcs.Content = pickupInvoice.TotalPcs.ToString();
                    lblSubtotal.Content = (pickupInvoice.Subtotal + pickupInvoice.Surcharge1)
                        .ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    lblDiscount.Content = pickupInvoice.Discount.ToString("0.00", CultureInfo.InvariantCulture)
                        .PadLeft(8);
                    lblTax.Content = pickupInvoice.Tax.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    lblEnv.Content = pickupInvoice.Env.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                    // The "$" is attached before padding, so it counts toward the width of 8:
                    // Amount 12.5 plus Surcharge1 1 gives "  $13.50".
                    lblTotalAmt.Content =
                        ("$" + (pickupInvoice.Amount + pickupInvoice.Surcharge1).ToString("0.00",
                             CultureInfo.InvariantCulture))
                        .PadLeft(8);

                    var invoiceGuid = pickupInvoice.InvoiceGuid.ToString();
                    // Matches slip items to the invoice by comparing GUIDs as strings, in SerialNo
                    // order.
                    var dropInvoiceAboutItems = slipItems.OrderBy(item => item.SerialNo)
                        .Where(item => item.InvoiceID.ToString() == invoiceGuid);
                    if (dropInvoiceAboutItems.Count() > 0)
                    {
                        foreach (var dropInvoice in dropInvoiceAboutItems)
                        {
                            var item = new GridItem();

                            item.ItemID = dropInvoice.ID;
                            item.Description = dropInvoice.ItemDescription + Environment.NewLine;

                            // Pieces shows two lines: the piece count after one leading space if
                            // it has one digit, or two spaces otherwise, then "remain/remain" from
                            // RemainPieces.
                            if (dropInvoice.Pieces.ToString().Length == 1)
                                item.Pieces = " " + dropInvoice.Pieces + "\n" + dropInvoice.RemainPieces + "/" +
                                              dropInvoice.RemainPieces;
                            else
                                item.Pieces = "  " + dropInvoice.Pieces + "\n" + dropInvoice.RemainPieces + "/" +
                                              dropInvoice.RemainPieces;

                            item.Quantity = dropInvoice.RemainPieces.ToString();
                            item.InvoiceNo = dropInvoice.InvoiceNo;

                            // Items with ItemCode "W" keep "W" as their kind. All others get a
                            // one-letter group code from their GroupID.
                            if (dropInvoice.ItemCode == "W")
                                item.Kinds = "W";
                            else
                                item.Kinds = getCurrentGroupCode(dropInvoice.GroupID);

                            item.InvoiceID = dropInvoice.InvoiceID;
                            item.InvoiceBalance = pickupInvoice.Balance;

                            item.InvoiceRemainPieces = pickupInvoice.RemainPieces;

                            // Account item 이면, 밑에 내용을 보여 주어야 함.
                            if (dropInvoice.SubtotalAL < -9999999)
                            {
                                var status = "";
                                var accountDisplayPytType = "";
                                var displayPayment = 0.00M;
                                var displayAmount = 0.00M;

                                // In this branch the price column shows what is still owed.
                                // Payment beyond FinalPrice is carried into displayPayment. For
                                // example, Payment 30 and FinalPrice 20 give "0.00" owed and 10
                                // carried, while Payment 15 gives "5.00" owed and 0 carried.
                                if (dropInvoice.Payment >= dropInvoice.FinalPrice)
                                {
                                    status = "0.00".PadLeft(8);
                                    displayPayment = dropInvoice.Payment - dropInvoice.FinalPrice;
                                }
                                else
                                {
                                    status = (dropInvoice.FinalPrice - dropInvoice.Payment)
                                        .ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8);
                                    displayPayment = 0.00M;
                                }

                                // displayPayment is 0 or more here and SubtotalAL is below
                                // -9999999, so this comparison holds and the "A:" line shows
                                // "0.00".
                                if (displayPayment >= dropInvoice.SubtotalAL)
                                {
                                    accountDisplayPytType = "0.00".PadLeft(8);
                                    displayPayment = displayPayment - dropInvoice.SubtotalAL;
                                }
                                else
                                {
                                    accountDisplayPytType = (dropInvoice.SubtotalAL - displayPayment)
                                        .ToString("0.00", CultureInfo.InvariantCulture);
                                    displayPayment = 0.00M;
                                }

                                // The price cell becomes two lines: the owed amount, then "A:"
                                // followed by the account figure.
                                item.Price = status + "\n" + ("A:" + accountDisplayPytType).PadLeft(8);
                            } // end of 에카운트 아이템
                            else
                            {
                                item.Price = dropInvoice.FinalPrice.ToString("0.00", CultureInfo.InvariantCulture)
                                    .PadLeft(8);
                            } // end of 에카운트 아이템 아님

                            // Appends the item's options after the description's line break,
                            // wrapping them at about 20 characters a line.
                            if (dropInvoice.listSlipItemOptions != null)
                            {
                                var curLgn = 0;
                                var tmpOpt = "";

                                foreach (SlipItemOption slipItemOption in dropInvoice.listSlipItemOptions)
                                {
                                    int newLgn;
                                    var addLgn = 0;

                                    // Wrapping looks only at the last line built so far, split on
                                    // '\n', which the Environment.NewLine breaks also contain.
                                    var lastRow = tmpOpt.Split('\n').LastOrDefault();

                                    var basicLen = 20; //기본 한줄에 포함할 글자 수
                                    // A new line starts when adding the next option would move the
                                    // length into a higher multiple of 20. For example, last line
                                    // "2 Starch, 1 Hanger" (18 chars, 0) plus ", 1Box" reaches 24
                                    // chars, giving 1 > 0, so "1 Box" starts a new line.
                                    newLgn = lastRow.Length / basicLen;

                                    // The length check counts the text without the space after the
                                    // quantity and with the comment untrimmed, so it can differ
                                    // slightly from what is appended. Comments "", "PrintPrice"
                                    // and "NoPrintPrice" are never shown in brackets.
                                    if (slipItemOption.Comment == "" || slipItemOption.Comment == "PrintPrice" ||
                                        slipItemOption.Comment == "NoPrintPrice")
                                        addLgn = (lastRow + ", " + slipItemOption.Quantity.ToString() +
                                                  slipItemOption.Description).Length / basicLen;
                                    else
                                        addLgn = (lastRow + ", " + slipItemOption.Quantity.ToString() +
                                                  slipItemOption.Description + "[" + slipItemOption.Comment + "]")
                                                 .Length / basicLen;

                                    var newValue = "";
                                    if (slipItemOption.Comment == "" || slipItemOption.Comment == "PrintPrice" ||
                                        slipItemOption.Comment == "NoPrintPrice")
                                        newValue = slipItemOption.Description;
                                    else
                                        newValue = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() +
                                                   "]";

                                    // The first option always starts the text, whatever its
                                    // length.
                                    if (curLgn == 0)
                                        tmpOpt = slipItemOption.Quantity.ToString() + " " + newValue;
                                    else if (addLgn > newLgn)
                                        tmpOpt = tmpOpt + Environment.NewLine + slipItemOption.Quantity + " " +
                                                 newValue;
                                    else
                                        tmpOpt = tmpOpt + ", " + slipItemOption.Quantity + " " + newValue;

                                    curLgn += 1;
                                }

                                item.Description = item.Description + tmpOpt;
                            }


                            gridItemDetails.Add(item);
                        }
                    }
                }
            }

            // Selects every detail row after the rebuild.
            grdDetails.SelectAll();
        }


        /// <summary>
        /// Returns the Name of the first Employee row whose ID matches. An empty ID returns ""
        /// without a query; no match or a database error also yields "", and an error is logged and
        /// shown.
        /// </summary>
        private string getEmpName(string parEmployeeID)
        {
            var empName = "";
            try
            {
                if (parEmployeeID == "")
                    return "";

                var myConnection = new SqlConnection(connectionString);
                var myCommand = new SqlCommand("Select * From Employee where ( ID = @ID)",
                    myConnection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@ID", (object)parEmployeeID ?? DBNull.Value);
                var myAdapter = new SqlDataAdapter(myCommand);
                var myDataSet = new DataSet();
                myAdapter.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count > 0)
                    empName = Convert.ToString(myDataSet.Tables[0].Rows[0]["Name"]);
                else
                    empName = "";
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message);
                MessageBox.Show(ex.Message);
            }

            return empName;
        }

        /// <summary>
        /// Maps a group ID to its one-letter kind. IDs outside 1 to 5 fall back to "D", the same as
        /// group 1.
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            var res = "D";

            switch (parGroupID)
            {
                case 1:
                    res = "D"; // clean
                    break;
                case 2:
                    res = "L"; // laundry
                    break;
                case 3:
                    res = "A"; // alteration
                    break;
                case 4:
                    res = "P"; // press
                    break;
                case 5:
                    res = "O"; // other
                    break;
            }

            return res;
        }

        private void btnUp_Details_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDown_Details_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A plain left click on a row toggles its selection and marks the event handled, which
        /// stops the grid's own click selection. This lets plain clicks build a multi-selection,
        /// while Ctrl and Shift clicks keep the grid's default behaviour.
        /// </summary>
        private void grdInventory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = CommonModule.TryFindFromPoint<DataGridRow>(grdInventory, e.GetPosition(grdInventory));
            var modifiers = Keyboard.PrimaryDevice.Modifiers;
            if (item != null && (modifiers & ModifierKeys.Control) == 0 && (modifiers & ModifierKeys.Shift) == 0)
            {
                item.IsSelected = !item.IsSelected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Voids the one selected invoice after a permission check and a yes/no prompt. It then
        /// updates the invoice items, income, account invoice and invoice rows in that order and
        /// reloads the history list.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only exactly one selected invoice can be voided. With none or several selected,
                // the button does nothing.
                if (grdInventory.SelectedItems.Count != 1) return;

                // A nonzero VoidPassword always asks for an employee check at level 901. Otherwise
                // the required level is the first digit of VoidEditOpenDrawer, and levels 3 and
                // above skip the check.
                if (Options.VoidPassword != 0)
                {
                    CheckEmployee checkEmployee = new CheckEmployee();
                    checkEmployee.checkEmpLevel = 901;
                    checkEmployee.ShowDialog();

                    if (checkEmployee.DialogResult != "OK") return;
                }
                else
                {
                    var tmpLevel = Convert.ToInt16(Options.VoidEditOpenDrawer.Substring(0, 1));
                    if (tmpLevel < 3)
                    {
                        //비밀번호 체크
                        CheckEmployee checkEmployee = new CheckEmployee();
                        checkEmployee.checkEmpLevel = tmpLevel;
                        checkEmployee.ShowDialog();
                        // A failed or cancelled check stops the void; after a passed check,
                        // voiding goes on only when the second character of EmployeeAuthCodes is "1".
                        if (checkEmployee.DialogResult != "OK")
                        {
                            return;
                        }
                        else if (SettingInfo.EmployeeAuthCodes.Substring(1, 1) != "1")
                        {
                            return;
                        }
                        // 로그인 전용권한일경우 로그인 여부는 체크하나 권한체크는 context menu에서 실행
                    }
                }

                if (grdInventory.SelectedItems.Count > 0)
                {
                    var pickupInvoice = (GridPickupInvoice) grdInventory.SelectedItems[0];
                    var dlg = new dlgYesNo();
                    dlg.MyQuestion = "Do you want to void " + pickupInvoice.InvoiceNoStatus + " ? ";
                    dlg.ShowDialog();

                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The updates run one after another on this open connection without a
                        // transaction. If one throws, the earlier ones stay applied and the catch
                        // logs and shows the error.
                        var conn = new SqlConnection(connectionString); // 연결한다.
                        conn.Open();
                        var cmd = conn.CreateCommand(); //update invoice
                        cmd.CommandText =
                            "update Invoice SET Voided = 'True' " +
                            ", VoidDate = @VoidDate" +
                            ", VoidEmpID = @VoidEmpID " +
                            "WHERE PID = @PID;";

                        cmd.Parameters.Add("@PID", SqlDbType.Int);
                        cmd.Parameters.Add("@VoidEmpID", SqlDbType.Int);
                        cmd.Parameters["@PID"].Value = pickupInvoice.PID;
                        cmd.Parameters["@VoidEmpID"].Value = SettingInfo.EmployeeID;
                        cmd.Parameters.AddWithValue("@VoidDate", DateTime.Now.ToString());

                        var cmd2 = conn.CreateCommand(); //update invoice item
                        // The invoice number is the text before the first line break of
                        // InvoiceNoStatus, so "A\nB" gives "A".
                        var tmpInvoiceNo = pickupInvoice.InvoiceNoStatus.Split('\n')[0];
                        cmd2.CommandText =
                            "update InvoiceItem SET Active = 'False' " +
                            "WHERE InvoiceNo = @InvoiceNo";
                        cmd2.Parameters.Add("@PID", SqlDbType.Int);
                        cmd2.Parameters.Add("@VoidEmpID", SqlDbType.Int);
                        cmd2.Parameters["@PID"].Value = pickupInvoice.PID;
                        cmd2.Parameters["@VoidEmpID"].Value = SettingInfo.EmployeeID;
                        cmd2.Parameters.AddWithValue("@InvoiceNo", tmpInvoiceNo);

                        cmd2.ExecuteNonQuery(); //update invoice item

                        // Income rows for the invoice have the sign of kinds flipped and get a
                        // short "M/d/yy hh:mm tt" time stamp that fits the 20-character parameter.
                        var cmd3 = conn.CreateCommand(); //update income
                        cmd3.CommandText =
                            "update income set kinds = -1 * kinds " +
                            ", iStrCom2 = @iStrCom2 " + // 이걸 하지 않으면 void 상태를 알 수 가 없음. 
                            " where invoiceno = @InvoiceNo";
                        cmd3.Parameters.Add("@iStrCom2", SqlDbType.VarChar, 20);
                        cmd3.Parameters["@iStrCom2"].Value = string.Format("{0:M/d/yy}", DateTime.Now) + " " +
                                                             string.Format("{0:hh:mm tt}", DateTime.Now);
                        cmd3.Parameters.AddWithValue("@InvoiceNo", tmpInvoiceNo);
                        cmd3.ExecuteNonQuery();

                        // The command object is reused with new text, so the already-bound
                        // @InvoiceNo targets the same invoice in AccountInvoice.
                        cmd3.CommandText =
                            "update AccountInvoice set Active = 'False' , DropDate = '1/1/2001' " +
                            " where invoiceno = @InvoiceNo";
                        cmd3.ExecuteNonQuery();

                        // The Invoice row itself is marked voided last, with the current employee
                        // and the local time as text in the current culture.
                        cmd.ExecuteNonQuery();

                        conn.Close();

                        // Reloads the history list so the voided invoice shows its new state.
                        findPickupList_Display(customerID);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" History - btnVoid_Click() : " + ex.Message);
                MessageBox.Show(" History - btnVoid_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up the drop-off employee of slip and returns only the first word of the name, so
        /// "Ann Lee" gives "Ann". If no row is found, indexing Rows[0] throws, which is logged and
        /// shown, and "" is returned.
        /// </summary>
        private string getEmployeeName()
        {
            var empName = "";
            try
            {
                var myConnection = new SqlConnection(connectionString);
                var myCommand = new SqlCommand("Select * From Employee where ID=@ID",
                    myConnection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@ID", slip.DropEmpID.ToString());
                var myAdapter = new SqlDataAdapter(myCommand);
                var myDataSet = new DataSet();
                myAdapter.Fill(myDataSet);
                empName = myDataSet.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Reprint Invoice-getEmployeeName : " + ex.Message);
                MessageBox.Show(ex.Message);
            }

            return empName;
        }
    } // end of class HistoryR
} // end of namespace MainModule.Royal.More
