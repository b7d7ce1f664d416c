/*
 * Drives the by-pound part of the drop-off screen: a scale serial port, a panel for picking a
 * priced by-pound item with optional upcharges, and the prepay dialog. SelectByPound opens the
 * scale port when needed, shows the panel and loads items and upcharges from the Item and
 * ItemOption tables. Changing the item combo loads that item's upcharges, and btnBFOK_Click turns
 * the weight, price, chosen upcharges and comment into a slip line in slipItems. It then calls
 * SelectByPound again to reset the panel. The handlers share page state such as slipItems,
 * byPounds, Page_CurrentByPoundID and Page_NumberPadForWHAT, which selects the textbox the clear
 * buttons empty.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using MainModule.Common;
using MainModule.Model;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Shows the by-pound panel and reloads its data. The port is set up only while it is
        /// closed, so calling this again, as btnBFOK_Click does after each entry, only resets the
        /// panel. The port is never reconfigured.
        /// </summary>
        private void SelectByPound()
        {
            try
            {
                // txtByPound is the current textbox while the port is being set up. It is cleared
                // again once the lists are loaded.
                _currentTextbox = txtByPound;

                // Each scale branch needs a port number other than "0" and matches the company
                // name without regard to case. Companies with no branch skip port setup, but the
                // panel still opens.
                if (Common.Options.ScalePortNo != "0" && Common.Options.ScaleCompany.ToUpper() == "SALTNER")
                {
                    if (!serial.IsOpen)
                    {
                        // The first character of the configured port number is dropped and "Com"
                        // is put in front, so a value of "P3" becomes "Com3".
                        string serialPort = "Com" + Common.Options.ScalePortNo.Substring(1);

                        // The uppercase form ("COM3") must appear among the system's port names.
                        // Otherwise the get-weight button is disabled instead of opening the port.
                        if (SerialPort.GetPortNames().Any(x => x == serialPort.ToUpper()))
                        {
                            serial.PortName = serialPort;
                            serial.BaudRate = 9600;
                            serial.Handshake = Handshake.None;
                            serial.Parity = Parity.Even;
                            serial.DataBits = 7;
                            serial.StopBits = StopBits.One;
                            serial.ReadTimeout = 200;
                            serial.WriteTimeout = 50;
                            serial.Open();
                            // Scale data arrives through the DataReceived event on a worker
                            // thread. Receive is the handler for this scale type.
                            serial.DataReceived += new SerialDataReceivedEventHandler(Receive);
                        }
                        else
                        {
                            // With no matching port the user is told the scale is not ready, and
                            // weights must be typed in.
                            MessageBox.Show("Scale not ready");
                            btnGetLBS.IsEnabled = false;
                        }
                    }
                }
                else if (Common.Options.ScalePortNo != "0" && Common.Options.ScaleCompany.ToUpper() == "BRECKNELL")
                {
                    if (!serial.IsOpen)
                    {
                        string serialPort = "Com" + Common.Options.ScalePortNo.Substring(1);

                        if (SerialPort.GetPortNames().Any(x => x == serialPort.ToUpper()))
                        {
                            serial.PortName = serialPort;
                            serial.BaudRate = 9600;
                            serial.Handshake = Handshake.None;
                            // This scale type uses 8 data bits with no parity. The other three
                            // branches use 7 data bits with even parity.
                            serial.Parity = Parity.None;
                            serial.DataBits = 8;
                            serial.StopBits = StopBits.One;
                            serial.ReadTimeout = 200;
                            serial.WriteTimeout = 50;
                            serial.Open();
                            serial.DataReceived += new SerialDataReceivedEventHandler(Receive);
                        }
                        else
                        {
                            MessageBox.Show("Scale not ready");
                            btnGetLBS.IsEnabled = false;
                        }
                    }
                }
                else if (Common.Options.ScalePortNo != "0" && Common.Options.ScaleCompany.ToUpper() == "CAS")
                {
                    if (!serial.IsOpen)
                    {
                        string serialPort = "Com" + Common.Options.ScalePortNo.Substring(1);

                        if (SerialPort.GetPortNames().Any(x => x == serialPort.ToUpper()))
                        {
                            serial.PortName = serialPort;
                            serial.BaudRate = 9600;
                            serial.Handshake = Handshake.None;
                            serial.Parity = Parity.Even;
                            serial.DataBits = 7;
                            serial.StopBits = StopBits.One;
                            serial.ReadTimeout = 200;
                            serial.WriteTimeout = 50;
                            serial.Open();
                            // Same line settings as the first scale type, but the replies are
                            // parsed by Receive_CAS.
                            serial.DataReceived += new SerialDataReceivedEventHandler(Receive_CAS);
                        }
                        else
                        {
                            // The two remaining scale types disable the button without showing a
                            // message.
                            btnGetLBS.IsEnabled = false;
                        }
                    }
                }
                else if (Common.Options.ScalePortNo != "0" && Common.Options.ScaleCompany.ToUpper() == "CAS2")
                {
                    if (!serial.IsOpen)
                    {
                        string serialPort = "Com" + Common.Options.ScalePortNo.Substring(1);

                        if (SerialPort.GetPortNames().Any(x => x == serialPort.ToUpper()))
                        {
                            serial.PortName = serialPort;
                            serial.BaudRate = 9600;
                            serial.Handshake = Handshake.None;
                            serial.Parity = Parity.Even;
                            serial.DataBits = 7;
                            serial.StopBits = StopBits.One;
                            serial.ReadTimeout = 200;
                            serial.WriteTimeout = 50;
                            serial.Open();
                            // Same settings again, with Receive_CAS2 as the handler.
                            serial.DataReceived += new SerialDataReceivedEventHandler(Receive_CAS2);
                        }
                        else
                        {
                            btnGetLBS.IsEnabled = false;
                        }
                    }
                }
                // These margins move the panel into view. btnBFOK_Click moves it off-screen (top
                // margin 1040) and hides it.
                grdWF.Margin = new Thickness(395, 63, 0, 0);
                grdWF.Visibility = Visibility.Visible;
                lblInputCount.Content = "";
                btnP.IsEnabled = true;
                // Item loading comes first. Setting the combo index there can raise
                // SelectionChanged, which updates Page_CurrentByPoundID before the upcharge query
                // below reads it.
                readByPoundFromDB();
                readByPoundUpchargeFromDB();
                readByPoundColorFromColors();
                _currentTextbox = null;
                // Empties the upcharges picked for the previous entry so a new entry starts with
                // none.
                byPoundItems.Clear();
                lvByPound.ItemsSource = null;

                txtByPound.Focus();
            }
            catch (Exception a)
            {
                // Any failure, including a port that cannot be opened, is shown as the full
                // exception text. The cancel button is enabled so the user can leave the screen.
                MessageBox.Show(a.ToString());
                btnCancel.IsEnabled = true;
            }
        }

        /// <summary>
        // ByPound
        /// </summary>
        private void readByPoundFromDB()
        {
            // Rebuilds byPounds from the active items of category 60, sorted by DisplayOrder and
            // then ItemID. The Pieces column holds the up-to weight, Price the base price and
            // PriceGroup1 the price per extra pound. The combo binds to byPounds, so a combo index
            // is also a byPounds index, which the other handlers rely on.
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);

                SqlCommand cmd = new SqlCommand("Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by DisplayOrder, ItemID;", conn);

                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                // Fill opens the closed connection for the query and closes it afterwards.
                da.Fill(ds);

                // Cleared only after the query succeeds, so a failed query leaves the previous
                // list in place.
                byPounds.Clear();


                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        MainModule.Model.ByPound selectedItem = new MainModule.Model.ByPound();

                        selectedItem.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"]);
                        selectedItem.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                        selectedItem.Description = Convert.ToString(ds.Tables[0].Rows[i]["Description"]);
                        selectedItem.UpTolbs = Convert.ToString(ds.Tables[0].Rows[i]["Pieces"]);
                        // Prices are stored as invariant "0.00" strings, so 12.5 becomes
                        // "12.00"-style text such as "12.50". They are later shown in the detail
                        // label and parsed again.
                        selectedItem.UpToPrice = Convert.ToDecimal(ds.Tables[0].Rows[i]["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                        selectedItem.AdditionalPrice = Convert.ToDecimal(ds.Tables[0].Rows[i]["PriceGroup1"]).ToString("0.00", CultureInfo.InvariantCulture);
                        selectedItem.Modified = "0";


                        byPounds.Add(selectedItem);
                    }
                }

                cboByPound.ItemsSource = byPounds;
                cboByPound.DisplayMemberPath = "Description";
                cboByPound.SelectedValuePath = "ItemID";

                if (cboByPound.Items.Count > 0)
                {
                    // customer.IntCom3 is the customer's saved by-pound choice, with -1 meaning
                    // none. It is used directly as a combo index, and when it is -1 the first item
                    // is chosen.
                    if (customer.IntCom3 != -1)
                    {
                        cboByPound.SelectedIndex = customer.IntCom3;
                    }
                    else
                    {
                        cboByPound.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log file and also shown to the user.
                GlobalModules.writeMessageToFile("NewCustomer - SetAccountGroup : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Loads the active upcharges of the item in Page_CurrentByPoundID into byPoundsUpcharges,
        /// in display order. The id is passed as a SQL parameter.
        /// </summary>
        private void readByPoundUpchargeFromDB()
        {
            try
            {
                SqlConnection conn = new SqlConnection(MainModule.Common.DBConnectionInfo.dbConnectionString);

                SqlCommand cmd = new SqlCommand("Select * From ItemOption where DropItemID = @DropItemID and Active = 'True' order by DisplayOrder;", conn);
                cmd.Parameters.AddWithValue("@DropItemID", Page_CurrentByPoundID);

                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                da.Fill(ds);

                byPoundsUpcharges.Clear();
                // The list box is detached before the collection is cleared. When no rows come
                // back it stays empty.
                lbByPoundUpcharges.ItemsSource = null;


                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        MainModule.Model.ItemUpcharge selectedItem = new MainModule.Model.ItemUpcharge();

                        selectedItem.ID = Convert.ToString(ds.Tables[0].Rows[i]["ID"]);
                        selectedItem.Description = Convert.ToString(ds.Tables[0].Rows[i]["Description"]);
                        selectedItem.Price = Convert.ToDecimal(ds.Tables[0].Rows[i]["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                        selectedItem.DisplayOrder = Convert.ToInt16(ds.Tables[0].Rows[i]["DisplayOrder"]);
                        // The price is appended to the shown text, so an option "X" priced 1.50 is
                        // listed as "X @1.50".
                        selectedItem.Description = selectedItem.Description + " @" + selectedItem.Price;
                        // ExtraPieces is kept as text. btnBFOK_Click treats the value "-99" on a
                        // chosen upcharge as "don't print the price".
                        selectedItem.ExtraPieces = Convert.ToString(ds.Tables[0].Rows[i]["ExtraPieces"]);
                        byPoundsUpcharges.Add(selectedItem);
                    }
                    lbByPoundUpcharges.ItemsSource = byPoundsUpcharges;
                    lbByPoundUpcharges.DisplayMemberPath = "Description";
                    lbByPoundUpcharges.SelectedValuePath = "ItemID";

                }
                else
                {
                    lbByPoundUpcharges.ItemsSource = null;
                }
            }
            catch (Exception a)
            {
                MessageBox.Show("dlgwashNFold - readNsetByPoundToComboBox() : " + a.Message.ToString());
            }
        }

        /// <summary>
        /// Despite its name, this button only starts the system calculator program. No input is
        /// cleared and no exception is caught.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Process prc = new Process();
            prc.StartInfo = new ProcessStartInfo("Calculator.exe");
            prc.Start();
        }

        /// <summary>
        /// Clears the input that the number pad is currently tied to, chosen by
        /// Page_NumberPadForWHAT. 9 clears both by-pound weight and price, 11 to 14 clear cash,
        /// card, check and credit, and 21 and 22 clear the two discount boxes. Any other value
        /// clears only the input counter label.
        /// </summary>
        private void btnClear_Click_old(object sender, RoutedEventArgs e)
        {
            lblInputCount.Content = "";
            if (Page_NumberPadForWHAT == 9)
            {
                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
            }
            else if (Page_NumberPadForWHAT == 11)
            {
                txtCash.Text = "";
            }
            else if (Page_NumberPadForWHAT == 12)
            {
                txtCard.Text = "";
            }
            else if (Page_NumberPadForWHAT == 13)
            {
                txtCheck.Text = "";
            }
            else if (Page_NumberPadForWHAT == 14)
            {
                txtCredit.Text = "";
            }
            else if (Page_NumberPadForWHAT == 21)
            {
                txtItemDC.Text = "";
            }
            else if (Page_NumberPadForWHAT == 22)
            {
                txtItemALDC.Text = "";
            }

        }

        /// <summary>
        /// Does the same clearing as btnClear_Click_old and then starts the calculator program.
        /// </summary>
        private void btnCalculator_Click(object sender, RoutedEventArgs e)
        {
            lblInputCount.Content = "";
            if (Page_NumberPadForWHAT == 9)
            {
                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
            }
            else if (Page_NumberPadForWHAT == 11)
            {
                txtCash.Text = "";
            }
            else if (Page_NumberPadForWHAT == 12)
            {
                txtCard.Text = "";
            }
            else if (Page_NumberPadForWHAT == 13)
            {
                txtCheck.Text = "";
            }
            else if (Page_NumberPadForWHAT == 14)
            {
                txtCredit.Text = "";
            }
            else if (Page_NumberPadForWHAT == 21)
            {
                txtItemDC.Text = "";
            }
            else if (Page_NumberPadForWHAT == 22)
            {
                txtItemALDC.Text = "";
            }
            Process prc = new Process();
            prc.StartInfo = new ProcessStartInfo("Calculator.exe");
            prc.Start();
        }

        /// <summary>
        /// A negative index, as during a reload, is ignored.
        /// </summary>
        private void cboByPound_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboByPound.SelectedIndex < 0) return;

            // With UpToPrice "12.00", UpTolbs "10" and AdditionalPrice "1.25", the label reads "
            // $12.00 Up to 10lbs, Additional $1.25/lb". btnBFOK_Click copies this text into the
            // slip line.
            lblBFDetails.Content = " $" + byPounds[cboByPound.SelectedIndex].UpToPrice + " Up to " 
                + byPounds[cboByPound.SelectedIndex].UpTolbs + "lbs, Additional $" + byPounds[cboByPound.SelectedIndex].AdditionalPrice + "/lb";

            // The new item id must be stored before the upcharge reload, because that query reads
            // it.
            Page_CurrentByPoundID = byPounds[cboByPound.SelectedIndex].ItemID;
            readByPoundUpchargeFromDB();

            calculateWFTotal();
            // Changing the item discards any upcharges already picked and resets weight, price and
            // total.
            lvByPound.ItemsSource = null;

            txtByPound.Text = "";
            txtByPoundPrice.Text = "0.00";
            txtByPoundTotal.Text = "0.00";
            txtByPound.Focus();
        }
        
        /// <summary>
        /// Adds the weighed item as a slip line. The price comes from calculatePrice, each upcharge
        /// in lvByPound becomes an option on that line, and a non-empty comment becomes an extra
        /// zero-priced option. The grid is then rebuilt with the new line selected, and the panel
        /// is reset for the next entry.
        /// </summary>
        private void btnBFOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => 000 : Wash Fold - Enter Item");


                string temp = txtByPoundPrice.Text;

                // When the screen is not in by-pound-only mode, the panel is moved off-screen and
                // hidden before anything else. It stays hidden even if the entry is rejected
                // below.
                if (Options.onlyWashNFold == 0)
                {
                    grdWF.Margin = new Thickness(323, 1040, 0, -544);
                    grdWF.Visibility = Visibility.Hidden;
                }
                // In rounding mode 9 the weight is rounded half up to whole pounds: 7.5 becomes 8
                // and 7.49 becomes 7. Empty or non-numeric text throws here and ends in the catch
                // block.
                if (Options.ScalingWay == 9){
                    this.txtByPound.Text = ((int)Math.Floor(
                        (Convert.ToDecimal(this.txtByPound.Text) + 0.5M))).ToString();
                }
                calculatePrice();
                Page_NumberPadForWHAT = 0;
                btnP.IsEnabled = false;

                // Nothing is added when the weight or price is empty. The number-pad mode and the
                // P button have already been reset by this point.
                if (txtByPound.Text == "" || txtByPoundPrice.Text == "") return;

                boEnterItemClicked =true;

                // One slip line per entry. Quantity and Pieces are 1, the weight goes into both
                // the description and Comment, and the calculated price fills UnitPrice, Subtotal
                // and FinalPrice. UnitPieces is the up-to weight rounded up, so "7.5" gives 8.
                MainModule.Model.SlipItem newSlipItem = new MainModule.Model.SlipItem
                {
                    ID = Guid.NewGuid(), 
                    SerialNo = slipItems.Count + 1,
                    ItemID = byPounds[cboByPound.SelectedIndex].ItemID,

                    ItemDescription = byPounds[cboByPound.SelectedIndex].Description + " -  " + txtByPound.Text + " lbs",
                    Comment = txtByPound.Text,
                    Quantity = 1, 
                    Pieces = 1,
                    UnitPieces = (int)Math.Ceiling(Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs)),
                    UnitPrice = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture), 
                    Subtotal = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture),

                    ItemCode = "W",
                    FinalPrice = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture),
                    listSlipItemOptions = new List<MainModule.Model.SlipItemOption>(),
                    listAlterationItemOptions = new List<MainModule.Model.AlterationOption>()
                };

                // The base price counts entirely as the non-AL part of the subtotal. Upcharges
                // added below are flagged as alterations, so they raise SubtotalAL.
                newSlipItem.SubtotalButAL = newSlipItem.Subtotal;
                newSlipItem.SubtotalAL = decimal.Zero;

                // A zero-priced option that records the pricing terms on the line. It has the
                // fixed ItemOptionID 9999999 and group code "W".
                MainModule.Model.SlipItemOption wf = new MainModule.Model.SlipItemOption()
                {
                    InvoiceItemID = currentSLipItemGUid,
                    UpchargeGroupCode = "W",
                    Description = "(" + lblBFDetails.Content.ToString().Trim() + ")",
                    ItemOptionID = 9999999,
                    Comment = "Wash&Fold Explain",
                    IsStarch = false, IsAlteration = false,
                    UnitPiece = 0, UnitPrice = 0.0m,
                    CreateDate = DateTime.Now, CreateEmpID = Common.SettingInfo.EmployeeID, isFuturePrice = false,
                    Quantity = 0, Pieces = 0, Subtotal = decimal.Zero
                };
                // Shortens the copied label. "($12.00 Up to 10lbs, Additional $1.25/lb)" becomes
                // "($12.00 Upto 10lb, Over $1.25/lb)".
                wf.Description = wf.Description.Replace("Additional","Over").Replace("Up to","Upto").Replace("lbs","lb");

                newSlipItem.listSlipItemOptions.Add(wf);

                // When a by-pound row was chosen in the grid, the new line replaces that row and
                // keeps its Payment. The row is replaced only if one is still selected, and the
                // flag is cleared either way.
                if (boWashFoldSelectedInGrid && slipItems.Count > 0)
                {
                    if (dgInvoice.SelectedIndex > -1)
                    {
                        newSlipItem.Payment = slipItems[dgInvoice.SelectedIndex].Payment;

                        slipItems[dgInvoice.SelectedIndex] = newSlipItem;
                    }
                    boWashFoldSelectedInGrid = false;
                }
                else
                {
                    slipItems.Add(newSlipItem);
                }

                // The rebuild may change the order of slipItems, so the new line's position is
                // found again by comparing with ==. If it is not found, the index ends at
                // slipItems.Count.
                reOrganizeInVoiceGrid();

                Model.SlipItem matchedSlipItem = new Model.SlipItem();

                matchedSlipItem = newSlipItem;

                int selectedIndex = 0;

                for (; selectedIndex < slipItems.Count; selectedIndex++)
                {
                    if (matchedSlipItem == slipItems[selectedIndex])
                    {
                        break;
                    }
                }

                dgInvoice.SelectedIndex = selectedIndex;

                int selectedRecordIndex = dgInvoice.SelectedIndex;

                string strOptionGroupCode = "";

                int currentAlterationItemQty = 1; 

                // Each chosen upcharge becomes its own alteration option with quantity 1. Its
                // price is added to the selected row's Subtotal and SubtotalAL. For example, a
                // 12.00 line with a 1.50 upcharge ends with Subtotal 13.50, SubtotalButAL 12.00
                // and SubtotalAL 1.50.
                if (lvByPound.Items.Count > 0)
                {
                    for (int j = 0; j < lvByPound.Items.Count; j++)
                    {
                        selectedRecordIndex = dgInvoice.SelectedIndex;

                        ByPoundItem foundSelectedAlterationItemInGrid = (ByPoundItem)lvByPound.Items[j];

                        MainModule.Model.SlipItemOption foundAlterationItemInBill = null;

                        strOptionGroupCode = "WF";

                        int currentUpchargeID = Convert.ToInt32(foundSelectedAlterationItemInGrid.Id);
                        decimal currentUpchargePrice = Convert.ToDecimal(foundSelectedAlterationItemInGrid.Price);

                        // foundAlterationItemInBill is always null at this point, so a fresh
                        // option is built for every upcharge.
                        if (foundAlterationItemInBill == null)
                        {
                            currentAlterationItemQty = 1;


                            foundAlterationItemInBill = new MainModule.Model.SlipItemOption();

                            foundAlterationItemInBill.InvoiceItemID = currentSLipItemGUid;
                            foundAlterationItemInBill.UpchargeGroupCode = strOptionGroupCode;
                            foundAlterationItemInBill.Description = foundSelectedAlterationItemInGrid.Description;
                            foundAlterationItemInBill.ItemOptionID = Convert.ToInt32(foundSelectedAlterationItemInGrid.Id);
                            foundAlterationItemInBill.IsStarch = false;
                            foundAlterationItemInBill.IsAlteration = true;
                            foundAlterationItemInBill.UnitPiece = 1;
                            foundAlterationItemInBill.UnitPrice = currentUpchargePrice;

                            // The value "-99" in ExtraPieces hides the price on output. The flag
                            // is also written into Comment as text.
                            if (foundSelectedAlterationItemInGrid.ExtraPieces == "-99")
                            {
                                foundAlterationItemInBill.NoPrintPrice = true;
                                foundAlterationItemInBill.Comment = "NoPrintPrice";
                            }
                            else
                            {
                                foundAlterationItemInBill.NoPrintPrice = false;
                                foundAlterationItemInBill.Comment = "PrintPrice";
                            }

                            foundAlterationItemInBill.CreateDate = DateTime.Now;
                            foundAlterationItemInBill.CreateEmpID = Common.SettingInfo.EmployeeID;
                            foundAlterationItemInBill.isFuturePrice = false;
                            foundAlterationItemInBill.Quantity = currentAlterationItemQty;
                            foundAlterationItemInBill.Pieces = currentAlterationItemQty;
                            foundAlterationItemInBill.Subtotal = 
                                foundAlterationItemInBill.UnitPrice;
                        }
                        else
                        {
                            currentAlterationItemQty = 1;
                            
                            foundAlterationItemInBill.Quantity = foundAlterationItemInBill.Quantity + currentAlterationItemQty;
                            foundAlterationItemInBill.Pieces = foundAlterationItemInBill.Pieces + currentAlterationItemQty;
                            foundAlterationItemInBill.Subtotal =
                                foundAlterationItemInBill.UnitPrice * foundAlterationItemInBill.Quantity;
                        }
                            
                        // The last-row branch takes the row from LastOrDefault and always appends
                        // the option. It leaves the row's Pieces unchanged.
                        if (dgInvoice.SelectedIndex == (slipItems.Count - 1))
                        {
                            MainModule.Model.SlipItem selectedBill = slipItems.LastOrDefault();

                            decimal additionalPrice = (currentUpchargePrice);

                            if (foundAlterationItemInBill.IsAlteration == false)
                            {
                                selectedBill.Subtotal = selectedBill.Subtotal + additionalPrice;
                                selectedBill.SubtotalButAL = selectedBill.SubtotalButAL + additionalPrice;
                            }
                            else
                            {
                                selectedBill.Subtotal = selectedBill.Subtotal + additionalPrice;
                                selectedBill.SubtotalAL = selectedBill.SubtotalAL + additionalPrice;
                            }

                            if (selectedBill.listSlipItemOptions.Count == 0)
                            {
                                selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill);
                            }
                            else
                            {
                                MainModule.Model.SlipItemOption isExistingItemOption = null;

                                if (isExistingItemOption == null)
                                {
                                    selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill);
                                }
                                else
                                {
                                    isExistingItemOption.Quantity = foundAlterationItemInBill.Quantity;

                                    isExistingItemOption.Subtotal = foundAlterationItemInBill.Subtotal;
                                }

                            }

                            // FinalPrice is recomputed from the new subtotal before
                            // reCalculateDiscountTaxEnv updates the discount, tax and
                            // environmental amounts for the row.
                            selectedBill.FinalPrice = selectedBill.Subtotal - selectedBill.Discount + selectedBill.Tax + selectedBill.Env;
                            reCalculateDiscountTaxEnv(selectedBill);
                        }
                        else
                        {
                            // For any other row, each upcharge also adds one piece.
                            MainModule.Model.SlipItem selectedBill = slipItems[selectedRecordIndex];

                            decimal additionalPrice = (currentUpchargePrice);

                            int _increasingPieces = 1;

                            if (foundAlterationItemInBill.IsAlteration == false)
                            {
                                selectedBill.Subtotal = selectedBill.Subtotal + additionalPrice;
                                selectedBill.SubtotalButAL = selectedBill.SubtotalButAL + additionalPrice;
                            }
                            else
                            {
                                selectedBill.Subtotal = selectedBill.Subtotal + additionalPrice;
                                selectedBill.SubtotalAL = selectedBill.SubtotalAL + additionalPrice;
                            }

                            selectedBill.Pieces = selectedBill.Pieces + _increasingPieces;

                            if (selectedBill.listSlipItemOptions.Count == 0)
                            {
                                selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill);
                            }
                            else
                            {
                                // An option with the same description is not added twice. Its
                                // Quantity and Subtotal are overwritten with this upcharge's
                                // values (1 and the unit price), while the price has still been
                                // added to the row totals above.
                                MainModule.Model.SlipItemOption isExistingItemOption =


                                        selectedBill.listSlipItemOptions.
                                        Where(x => x.Description == Convert.ToString(foundSelectedAlterationItemInGrid.Description)).
                                        FirstOrDefault<MainModule.Model.SlipItemOption>();

                                if (isExistingItemOption == null)
                                {
                                    selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill);
                                }
                                else
                                {
                                    isExistingItemOption.Quantity = foundAlterationItemInBill.Quantity;

                                    isExistingItemOption.Subtotal = foundAlterationItemInBill.Subtotal;
                                }
                            }


                            selectedBill.FinalPrice = selectedBill.Subtotal - selectedBill.Discount + selectedBill.Tax + selectedBill.Env;
                            reCalculateDiscountTaxEnv(selectedBill);
                        }

                        dgInvoice.SelectedIndex = selectedRecordIndex;
                    } // for

                    // The comment is stored as a zero-priced, no-print alteration option with
                    // ItemOptionID -1. It is attached to the last row of slipItems, which is the
                    // new line unless a middle row was replaced.
                    if (txtWFComment.Text != "")
                    {
                        MainModule.Model.SlipItemOption foundAlterationItemInBill2 = null;

                        strOptionGroupCode = "WF";
                        if (foundAlterationItemInBill2 == null)
                        {
                            currentAlterationItemQty = 1;

                            foundAlterationItemInBill2 = new MainModule.Model.SlipItemOption();

                            foundAlterationItemInBill2.InvoiceItemID = currentSLipItemGUid;
                            foundAlterationItemInBill2.UpchargeGroupCode = strOptionGroupCode;
                            foundAlterationItemInBill2.Description = txtWFComment.Text;
                            foundAlterationItemInBill2.ItemOptionID = -1;
                            foundAlterationItemInBill2.Comment = "";
                            foundAlterationItemInBill2.IsStarch = false;
                            foundAlterationItemInBill2.IsAlteration = true;
                            foundAlterationItemInBill2.UnitPiece = 0;
                            foundAlterationItemInBill2.UnitPrice = 0.0m;

                            foundAlterationItemInBill2.NoPrintPrice = true;

                            foundAlterationItemInBill2.CreateDate = DateTime.Now;
                            foundAlterationItemInBill2.CreateEmpID = Common.SettingInfo.EmployeeID;
                            foundAlterationItemInBill2.isFuturePrice = false;
                            foundAlterationItemInBill2.Quantity = 0;
                            foundAlterationItemInBill2.Pieces = 0;
                            foundAlterationItemInBill2.Subtotal = 0;

                            MainModule.Model.SlipItem selectedBill = slipItems.LastOrDefault();

                            selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill2);

                        }
                    }

                    // The grid is rebuilt again so the added options show, and the new line is
                    // reselected.
                    reOrganizeInVoiceGrid();

                    MainModule.Model.SlipItem matchedSlipItem2 = new MainModule.Model.SlipItem();

                    matchedSlipItem2 = newSlipItem;

                    for (selectedIndex = 0; selectedIndex < slipItems.Count; selectedIndex++)
                    {
                        if (matchedSlipItem2 == slipItems[selectedIndex])
                        {
                            break;
                        }
                    }

                    dgInvoice.SelectedIndex = selectedIndex;
                }
                else
                {
                    // With no upcharges, only a non-empty comment changes the line again. The
                    // second rebuild and reselection happen only in that case.
                    if (txtWFComment.Text != "")
                    {
                        MainModule.Model.SlipItemOption foundAlterationItemInBill = null;

                        strOptionGroupCode = "WF";
                        if (foundAlterationItemInBill == null)
                        {
                            currentAlterationItemQty = 1;


                            foundAlterationItemInBill = new MainModule.Model.SlipItemOption();

                            foundAlterationItemInBill.InvoiceItemID = currentSLipItemGUid;
                            foundAlterationItemInBill.UpchargeGroupCode = strOptionGroupCode;
                            foundAlterationItemInBill.Description = txtWFComment.Text;
                            foundAlterationItemInBill.ItemOptionID = -1;
                            foundAlterationItemInBill.Comment = "";
                            foundAlterationItemInBill.IsStarch = false;
                            foundAlterationItemInBill.IsAlteration = true;
                            foundAlterationItemInBill.UnitPiece = 0;
                            foundAlterationItemInBill.UnitPrice = 0.0m;

                            foundAlterationItemInBill.NoPrintPrice = true;

                            foundAlterationItemInBill.CreateDate = DateTime.Now;
                            foundAlterationItemInBill.CreateEmpID = Common.SettingInfo.EmployeeID;
                            foundAlterationItemInBill.isFuturePrice = false;
                            foundAlterationItemInBill.Quantity = 0;
                            foundAlterationItemInBill.Pieces = 0;
                            foundAlterationItemInBill.Subtotal = 0;

                            MainModule.Model.SlipItem selectedBill = slipItems.LastOrDefault();

                            selectedBill.listSlipItemOptions.Add(foundAlterationItemInBill);

                        }

                        reOrganizeInVoiceGrid();

                        MainModule.Model.SlipItem matchedSlipItem2 = new MainModule.Model.SlipItem();

                        matchedSlipItem2 = newSlipItem;

                        for (selectedIndex = 0; selectedIndex < slipItems.Count; selectedIndex++)
                        {
                            if (matchedSlipItem2 == slipItems[selectedIndex])
                            {
                                break;
                            }
                        }

                        dgInvoice.SelectedIndex = selectedIndex;
                    }
                }

                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                txtByPoundTotal.Text = "";
                txtWFComment.Text = "";
                txtByPound.Focus();
                byPoundItems.Clear();

                // SelectByPound reloads the items and resets the combo to the customer's saved
                // choice or the first item. The current index is saved and restored so the next
                // entry keeps the same item.
                int tmpIdx = cboByPound.SelectedIndex;

                SelectByPound();

                cboByPound.SelectedIndex = tmpIdx;

                // SelectByPound has just shown the panel again, so it is hidden once more unless
                // the screen is in by-pound-only mode.
                if (Options.onlyWashNFold == 0)
                {
                    grdWF.Margin = new Thickness(323, 1040, 0, -544);
                    grdWF.Visibility = Visibility.Hidden;
                }

                boEnterItemClicked = false;
                boWashFoldSelectedInGrid = false;
            }
            catch (Exception a)
            {
                MessageBox.Show(a.ToString());
                btnCancel.IsEnabled = true;
            }
        }

        /// <summary>
        /// Closes the prepay panel without taking payment. The screen layout is restored, and the
        /// prepaid amount and type are set back from decTempPrepaidAmount and intTempPrepaidType.
        /// </summary>
        private void btnPPCancel_Click(object sender, RoutedEventArgs e)
        {
            grdPrePay.Margin = new Thickness(223, 770, 0, -470);
            grdPrePay.Visibility = Visibility.Hidden;

            resetPrepayButtons();

            lblInputCount.Content = "";

            grdPrePay.Margin = new Thickness(223, 770, 0, -470);
            grdPrePay.Visibility = Visibility.Hidden;
            dgInvoice.Height = 511;
            grdMore.Margin = new Thickness(2, 767, 0, -422);
            btnPrint.IsEnabled = true;
            btnDueDate.IsEnabled = true;

            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            btnP.IsEnabled = false;
            Page_PrepaidAmount = decTempPrepaidAmount;
            Page_PrepaidPayType = intTempPrepaidType;
        }

        /// <summary>
        /// Records the prepay tenders, opens the cash drawer through the invoice printer and
        /// updates the amount labels. Change is reported when the cash paid goes beyond the rest of
        /// what is due.
        /// </summary>
        private void btnPPOK_Click(object sender, RoutedEventArgs e)
        {
            grdPrePay.Margin = new Thickness(223, 770, 0, -470);
            grdPrePay.Visibility = Visibility.Hidden;

            // Each empty tender box counts as zero. Other text is parsed with the current culture,
            // and this handler has no try block.
            Page_Cash = txtCash.Text == "" ? decimal.Zero : Convert.ToDecimal(txtCash.Text);
            Page_Card = txtCard.Text == ""? decimal.Zero : Convert.ToDecimal(txtCard.Text);
            Page_Check = txtCheck.Text == "" ? decimal.Zero : Convert.ToDecimal(txtCheck.Text);
            Page_CreditUsedForPrepay = txtCredit.Text == "" ? decimal.Zero : Convert.ToDecimal(txtCredit.Text);

            lblDeposit.Content = lblPrepaid.Content;

            // The amount-due label carries a leading "$" that Substring(1) removes, so "$25.00"
            // minus a 5.00 prepaid gives 20.00. An empty label gives 0 and does not subtract the
            // prepaid amount.
            Page_AmountDue = lblAmtDue.Content.ToString() == "" ? decimal.Zero : Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)) - Page_PrepaidAmount;

            decTotalPaidThisTime = Page_Cash + Page_Check + Page_Card + Page_CreditUsedForPrepay;

            // Positive when overpaid. For example, 20.00 due and 30.00 paid gives 10.00.
            Page_Change = decTotalPaidThisTime - Page_AmountDue;

            // Underpayment and exact payment land here, and the remaining balance is shown. 20.00
            // due with 5.00 paid shows "$15.00", and an exact payment shows "$0.00".
            if ((Page_AmountDue - decTotalPaidThisTime) >= decimal.Zero)
            {
                lblFinal.Content = "$" + (Page_AmountDue - decTotalPaidThisTime).ToString("0.00", CultureInfo.InvariantCulture);

                string _InvoicePrinter = Common.SettingInfo.InvoicePrinterName;
                string cmd = "";
                // The drawer command is sent as raw printer data to the invoice printer. Both
                // branches open the drawer.
                cmd += Common.RawPrinterHelper.escDrawer;
                RawPrinterHelper.PrintString(_InvoicePrinter, cmd);

            }
            else
            {
                string _InvoicePrinter = Common.SettingInfo.InvoicePrinterName;
                string cmd = "";
                cmd += Common.RawPrinterHelper.escDrawer;

                RawPrinterHelper.PrintString(_InvoicePrinter, cmd);
                if ((Page_AmountDue - decTotalPaidThisTime) == decimal.Zero)
                {
                    lblFinal.Content = "$" + (0m).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    // On overpayment the deposit label shows the full total and the final balance
                    // is zero.
                    lblDeposit.Content = lblTotal.Content;
                    lblFinal.Content = "$" + (0m).ToString("0.00", CultureInfo.InvariantCulture);

                    // Change is counted only against cash. The cash is compared with what is left
                    // after card, check and credit. With 25.00 due, 10.00 card and 20.00 cash,
                    // 15.00 remains and the change shown is 5.00, which is also written to
                    // history.
                    if (Page_Cash > (Page_AmountDue - Page_Card - Page_Check - Page_CreditUsedForPrepay))
                    {
                        new dlgOK() { StrInformation = "Change : $" + (Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_CreditUsedForPrepay)).ToString("0.00", CultureInfo.InvariantCulture) }.ShowDialog();
                        GlobalModules.writeHistoryToFile(20, "@@@Prepay  - Total : " + lblAmtDue.Content.ToString().PadLeft(8) + " => Cash Paid :" + txtCash.Text.ToString() + "    / Credit Paid : " + txtCredit.Text.ToString()
                                + "    / Change :" + (Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_CreditUsedForPrepay)).ToString("0.00", CultureInfo.InvariantCulture) + "      Customer : " + lblCustomerInfo.Content.ToString().Replace("\n", ""));
                    }
                }
            }
            dgInvoice.Height = 511;
            grdMore.Margin = new Thickness(2, 767, 0, -422);
            btnPrint.IsEnabled = true;
            btnDueDate.IsEnabled = true;

            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            btnP.IsEnabled = false;
            // After payment the amount-due and balance labels fall back to the total, and the
            // temporary prepay values are cleared.
            lblAmtDue.Content = lblTotal.Content;
            lblPrepaid.Content = "$0.00";
            lblBalance.Content = lblTotal.Content;
            lblInputCount.Content = "";
            decTempPrepaidAmount = 0m;
            intTempPrepaidType = 0;

            // A positive decZeropay is stored on the slip. It is added to the subtotal and total
            // labels and taken off the final label, and those labels are rewritten without "$". A
            // total of "$30.00" with 2.00 becomes "32.00".
            if (decZeropay > decimal.Zero)
            {
                slip.DepositZeropay = decZeropay;
                lblSubtotal.Content = (Convert.ToDecimal(lblSubtotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
                lblTotal.Content = (Convert.ToDecimal(lblTotal.Content.ToString().Replace("$", "")) + decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
                lblFinal.Content = (Convert.ToDecimal(lblFinal.Content.ToString().Replace("$", "")) - decZeropay).ToString("0.00", CultureInfo.InvariantCulture);
            }
        }
    }
}
