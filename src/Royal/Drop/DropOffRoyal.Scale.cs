/*
 * Handles several drop-off screen controls: paging the by-pound upcharge list, mirroring the
 * by-pound price into its total, switching the color buttons between two pages, marking a slip
 * item as laundry, and talking to a serial scale. The Get LBS button either sends a weight request
 * over the already-open serial port or, for the "AND" scale, opens or closes the port itself. Data
 * from the scale comes back on the SerialPort event thread and is passed to WriteData on the UI
 * thread through the Dispatcher. The laundry button edits the selected slip item, has totals
 * recalculated, rebuilds the invoice grid and reselects the same row. State shared with other
 * parts of the class includes serial, received_data, boGet, Page_WFColorPageNo, _currentTextbox
 * and the cached upcharge ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Threading;
using MainModule;
using System.Drawing;
using MainModule.Common;
using MainModule.Model;
using DataRow = System.Data.DataRow;
using System.Management;
using System.Windows.Controls.Primitives;
using System.Printing;
using System.Text;
using System.ComponentModel;
using System.Windows.Documents;
using System.IO.Ports;
using Microsoft.VisualBasic;
using System.Windows.Automation.Peers;
using System.Resources;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    /// 
    public partial class DropOffRoyal : UserControl
    {
        private void btnUpchargeUP_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The ScrollViewer inside the upcharge list box is looked up once and cached; if
                // the lookup finds none, the click does nothing and the lookup is tried again on
                // the next click.
                if (_scrollViewerUpcharge == null)
                {
                    _scrollViewerUpcharge = GlobalModules.GetVisualChild<ScrollViewer>(lbByPoundUpcharges);
                }
                if (_scrollViewerUpcharge == null) return;
                // PageUp moves the list by one viewport height, not by one item.
                _scrollViewerUpcharge.PageUp();
            }
            catch (Exception ex)
            {
                // The error is both logged to file and shown; the text names btnUp_Click even
                // though this is the upcharge handler.
                GlobalModules.writeMessageToFile(" r - Drop off - btnUp_Click : " + ex.Message.ToString());
                MessageBox.Show(" r - drop off - btnUp_Click : " + ex.Message.ToString());
            }
        }
        private void btnUpchargeDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same lazy lookup as the Up button, sharing the one cached field so whichever
                // button is clicked first fills it.
                if (_scrollViewerUpcharge == null)
                {
                    _scrollViewerUpcharge = GlobalModules.GetVisualChild<ScrollViewer>(lbByPoundUpcharges);
                }
                if (_scrollViewerUpcharge == null) return;
                // PageDown moves by one viewport height; at the end of the list it has no effect.
                _scrollViewerUpcharge.PageDown();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" r - Drop off  - btnDown_Click : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop off  - btnDown_Click : " + ex.Message.ToString());
            }
        }

        private void txtByPoundPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The total is a plain copy of the price text with no parsing, so any text typed,
            // including an empty or non-numeric value, appears unchanged in the total.
            txtByPoundTotal.Text = txtByPoundPrice.Text;
        }

        private void txtByPoundPrice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selecting all text on click means the next keystrokes replace the whole price rather
            // than inserting into it.
            txtByPoundPrice.SelectAll();
            txtByPoundPrice.Focus();
        }

        private void WF1stPageColor()
        {
        }

        private void WF2ndPageColor()
        {
            // First every one of the 17 color buttons is blanked and set to white, so buttons with
            // no color on this page show as empty.
            btnWFColor1.Content = "";
            btnWFColor2.Content = "";
            btnWFColor3.Content = "";
            btnWFColor4.Content = "";
            btnWFColor5.Content = "";

            btnWFColor6.Content = "";
            btnWFColor7.Content = "";
            btnWFColor8.Content = "";
            btnWFColor9.Content = "";
            btnWFColor10.Content = "";

            btnWFColor11.Content = "";
            btnWFColor12.Content = "";
            btnWFColor13.Content = "";
            btnWFColor14.Content = "";
            btnWFColor15.Content = "";

            btnWFColor16.Content = "";
            btnWFColor17.Content = "";

            btnWFColor1.Background = colorConvert("White");
            btnWFColor2.Background = colorConvert("White");
            btnWFColor3.Background = colorConvert("White");
            btnWFColor4.Background = colorConvert("White");
            btnWFColor5.Background = colorConvert("White");

            btnWFColor6.Background = colorConvert("White");
            btnWFColor7.Background = colorConvert("White");
            btnWFColor8.Background = colorConvert("White");
            btnWFColor9.Background = colorConvert("White");
            btnWFColor10.Background = colorConvert("White");

            btnWFColor11.Background = colorConvert("White");
            btnWFColor12.Background = colorConvert("White");
            btnWFColor13.Background = colorConvert("White");
            btnWFColor14.Background = colorConvert("White");
            btnWFColor15.Background = colorConvert("White");

            btnWFColor16.Background = colorConvert("White");
            btnWFColor17.Background = colorConvert("White");

            // Only color upcharges not tied to a specific drop item (DropItemID "-1") are taken,
            // sorted by DisplayOrder; the second page shows entries 17 to 33 of this list, the
            // 18th to the 34th.
            var color1stPage = itemUpchargesTemplate.Where(
                                          itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color" && itemUpchargeTemplate.DropItemID == "-1").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
            List<ItemUpchargeTemplate> listColor1stPage = new List<ItemUpchargeTemplate>();
            listColor1stPage = color1stPage.ToList();
            // Each check guards one index; for example with 25 colors, entries 17 to 24 fill
            // buttons 1 to 8 and buttons 9 to 17 stay blank white. Colors past the 34th have no
            // button.
            if (listColor1stPage.Count > 17)
            {
                // The description is used three ways: as the button text, to pick the background,
                // and to pick a readable text color.
                btnWFColor1.Content = listColor1stPage[17].Description.ToString();
                btnWFColor1.Background = colorConvert(listColor1stPage[17].Description.ToString());
                btnWFColor1.Foreground = fontColorConvert(listColor1stPage[17].Description.ToString());
            }
            if (listColor1stPage.Count > 18)
            {
                btnWFColor2.Content = listColor1stPage[18].Description.ToString();
                btnWFColor2.Background = colorConvert(listColor1stPage[18].Description.ToString());
                btnWFColor2.Foreground = fontColorConvert(listColor1stPage[18].Description.ToString());
            }
            if (listColor1stPage.Count > 19)
            {
                btnWFColor3.Content = listColor1stPage[19].Description.ToString();
                btnWFColor3.Background = colorConvert(listColor1stPage[19].Description.ToString());
                btnWFColor3.Foreground = fontColorConvert(listColor1stPage[19].Description.ToString());
            }
            if (listColor1stPage.Count > 20)
            {
                btnWFColor4.Content = listColor1stPage[20].Description.ToString();
                btnWFColor4.Background = colorConvert(listColor1stPage[20].Description.ToString());
                btnWFColor4.Foreground = fontColorConvert(listColor1stPage[20].Description.ToString());
            }
            if (listColor1stPage.Count > 21)
            {
                btnWFColor5.Content = listColor1stPage[21].Description.ToString();
                btnWFColor5.Background = colorConvert(listColor1stPage[21].Description.ToString());
                btnWFColor5.Foreground = fontColorConvert(listColor1stPage[21].Description.ToString());
            }
            if (listColor1stPage.Count > 22)
            {
                btnWFColor6.Content = listColor1stPage[22].Description.ToString();
                btnWFColor6.Background = colorConvert(listColor1stPage[22].Description.ToString());
                btnWFColor6.Foreground = fontColorConvert(listColor1stPage[22].Description.ToString());
            }
            if (listColor1stPage.Count > 23)
            {
                btnWFColor7.Content = listColor1stPage[23].Description.ToString();
                btnWFColor7.Background = colorConvert(listColor1stPage[23].Description.ToString());
                btnWFColor7.Foreground = fontColorConvert(listColor1stPage[23].Description.ToString());
            }
            if (listColor1stPage.Count > 24)
            {
                btnWFColor8.Content = listColor1stPage[24].Description.ToString();
                btnWFColor8.Background = colorConvert(listColor1stPage[24].Description.ToString());
                btnWFColor8.Foreground = fontColorConvert(listColor1stPage[24].Description.ToString());
            }
            if (listColor1stPage.Count > 25)
            {
                btnWFColor9.Content = listColor1stPage[25].Description.ToString();
                btnWFColor9.Background = colorConvert(listColor1stPage[25].Description.ToString());
                btnWFColor9.Foreground = fontColorConvert(listColor1stPage[25].Description.ToString());
            }
            if (listColor1stPage.Count > 26)
            {
                btnWFColor10.Content = listColor1stPage[26].Description.ToString();
                btnWFColor10.Background = colorConvert(listColor1stPage[26].Description.ToString());
                btnWFColor10.Foreground = fontColorConvert(listColor1stPage[26].Description.ToString());
            }
            if (listColor1stPage.Count > 27)
            {
                btnWFColor11.Content = listColor1stPage[27].Description.ToString();
                btnWFColor11.Background = colorConvert(listColor1stPage[27].Description.ToString());
                btnWFColor11.Foreground = fontColorConvert(listColor1stPage[27].Description.ToString());
            }
            if (listColor1stPage.Count > 28)
            {
                btnWFColor12.Content = listColor1stPage[28].Description.ToString();
                btnWFColor12.Background = colorConvert(listColor1stPage[28].Description.ToString());
                btnWFColor12.Foreground = fontColorConvert(listColor1stPage[28].Description.ToString());
            }
            if (listColor1stPage.Count > 29)
            {
                btnWFColor13.Content = listColor1stPage[29].Description.ToString();
                btnWFColor13.Background = colorConvert(listColor1stPage[29].Description.ToString());
                btnWFColor13.Foreground = fontColorConvert(listColor1stPage[29].Description.ToString());
            }
            if (listColor1stPage.Count > 30)
            {
                btnWFColor14.Content = listColor1stPage[30].Description.ToString();
                btnWFColor14.Background = colorConvert(listColor1stPage[30].Description.ToString());
                btnWFColor14.Foreground = fontColorConvert(listColor1stPage[30].Description.ToString());
            }
            if (listColor1stPage.Count > 31)
            {
                btnWFColor15.Content = listColor1stPage[31].Description.ToString();
                btnWFColor15.Background = colorConvert(listColor1stPage[31].Description.ToString());
                btnWFColor15.Foreground = fontColorConvert(listColor1stPage[31].Description.ToString());
            }
            if (listColor1stPage.Count > 32)
            {
                btnWFColor16.Content = listColor1stPage[32].Description.ToString();
                btnWFColor16.Background = colorConvert(listColor1stPage[32].Description.ToString());
                btnWFColor16.Foreground = fontColorConvert(listColor1stPage[32].Description.ToString());
            }
            if (listColor1stPage.Count > 33)
            {
                btnWFColor17.Content = listColor1stPage[33].Description.ToString();
                btnWFColor17.Background = colorConvert(listColor1stPage[33].Description.ToString());
                btnWFColor17.Foreground = fontColorConvert(listColor1stPage[33].Description.ToString());
            }

        }

        private void btnWFMoreColor_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between pages: from page 1 the second page is drawn, and any other page
            // number sends the view back to page 1 through readByPoundColorFromColors.
            if (Page_WFColorPageNo == 1)
            {
                WF2ndPageColor();
                Page_WFColorPageNo = 2;
            }
            else
            {
                readByPoundColorFromColors();
                Page_WFColorPageNo = 1;
            }
        }

        private void txtByPoundPrice_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Remembers the text box that just lost focus; if the event source is not a TextBox,
            // the field becomes null.
            _currentTextbox = e.Source as TextBox;
        }

        private void btnLaundry_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected there is no item to mark, so nothing changes.
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            // An item already coded "L" or "AL" stops here, so it never gets a second
            // " LAUNDRY" suffix.
            if (slipItems[dgInvoice.SelectedIndex].ItemCode == "L" || slipItems[dgInvoice.SelectedIndex].ItemCode == "AL")
            {
                return;
            }
            int beforeIndex = 0;

            // The starch choice comes from a dialog; only the first comma-separated part of its
            // description, upper-cased, is kept, for example "Light, folded" becomes "LIGHT".
            string starchId = popUpStarchDialog("0Z");
            string dy = getStarchBoxDesc(starchId);
            dy = dy.ToUpper();
            dy = dy.Split(',')[0];

            // The suffix is appended to the existing description, so an item "SHIRT" would read
            // "SHIRT LAUNDRY LIGHT".
            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " LAUNDRY " + dy;
            // The selected index is saved here because rebuilding the grid further down can change
            // the selection; it is restored afterwards.
            beforeIndex = dgInvoice.SelectedIndex;
            // An item coded "A" becomes "AL" so its "A" meaning is kept alongside the laundry
            // mark; every other code becomes "L".
            if (slipItems[dgInvoice.SelectedIndex].ItemCode == "A")
            {
                slipItems[dgInvoice.SelectedIndex].ItemCode = "AL";
            }
            else
            {
                slipItems[dgInvoice.SelectedIndex].ItemCode = "L";
            }
            // The laundry part of the price is the item's laundry price times its pieces, for
            // example 2.50 times 3 pieces gives 7.50; the subtotal is then the "AL" part plus this
            // amount.
            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = getLaundryPrice(slipItems[dgInvoice.SelectedIndex].ItemID) * slipItems[dgInvoice.SelectedIndex].Pieces;
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;
            // Discount, tax and related amounts are recalculated from the new subtotal before the
            // grid is rebuilt, so the grid shows the updated figures.
            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);
            reOrganizeInVoiceGrid();
            dgInvoice.SelectedIndex = beforeIndex;
            // After reselecting the saved row, it is scrolled into view so the edited item stays
            // visible.
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        private void btnGetLBS_Click(object sender, RoutedEventArgs e)
        {
            // boGet is set on every click, before any check of the port or the scale type.
            boGet = true;
            if (serial.IsOpen)
            {
                try
                {
                    String CMD;
                    // Scale types are compared upper-cased, so the option is matched regardless of
                    // its case.
                    if (Common.Options.ScaleCompany.ToUpper() == "SALTNER") //"W\r" 
                    {
                        // Chr(13) is a carriage return; the command is sent one byte per Write
                        // call, which puts the same bytes on the wire as a single write.
                        CMD = "W" + Microsoft.VisualBasic.Strings.Chr(13).ToString();
                        byte[] a = System.Text.Encoding.ASCII.GetBytes(CMD);
                        foreach (byte aa in a)
                        {
                            byte[] bytes = new[] { aa };
                            serial.Write(bytes, 0, 1);
                        }
                    }
                    else if (Common.Options.ScaleCompany.ToUpper() == "BRECKNELL") //"W\r" 
                    {
                        CMD = "W" + Microsoft.VisualBasic.Strings.Chr(13).ToString();
                        byte[] a = System.Text.Encoding.ASCII.GetBytes(CMD);
                        foreach (byte aa in a)
                        {
                            byte[] bytes = new[] { aa };
                            serial.Write(bytes, 0, 1);
                        }
                    }
                    else if (Common.Options.ScaleCompany.ToUpper() == "CAS") //"$" 
                    {
                        // This scale type is asked for a weight with the single character "$" and
                        // no line ending.
                        CMD = "$";
                        byte[] a = System.Text.Encoding.ASCII.GetBytes(CMD);
                        foreach (byte aa in a)
                        {
                            byte[] bytes = new[] { aa };
                            serial.Write(bytes, 0, 1);
                        }
                    }
                    else if (Common.Options.ScaleCompany.ToUpper() == "AND")
                    {
                        // For the "AND" scale an open port is closed instead of queried, so clicks
                        // alternate between opening the port in the branch below and closing it
                        // here.
                        serial.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Any write or close error is shown with its full exception text, and the
                    // click ends there.
                    MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                //AND
                if (Common.Options.ScaleCompany.ToUpper() == "AND")
                {
                    try
                    {

                        // The first character of ScalePortNo is dropped and "Com" put in front, so
                        // a setting of "P3" gives "Com3", which is matched against the system's
                        // port names as "COM3".
                        string serialPort = ("Com" + Common.Options.ScalePortNo.Substring(1));
                        bool serial_port_check = System.IO.Ports.SerialPort.GetPortNames().Any(x => x == serialPort.ToUpper());
                        // If the port is not present on this machine nothing is opened and no
                        // message is shown.
                        if (serial_port_check == true)
                        {
                            serial.PortName = serialPort;
                            // The port is set to 2400 baud, 7 data bits, even parity, one stop bit
                            // and no handshake, with read and write timeouts of 200 and 500
                            // milliseconds.
                            serial.BaudRate = 2400;
                            serial.Handshake = System.IO.Ports.Handshake.None;
                            serial.Parity = System.IO.Ports.Parity.Even;
                            serial.DataBits = 7;
                            serial.StopBits = System.IO.Ports.StopBits.One;
                            serial.ReadTimeout = 200;
                            serial.WriteTimeout = 500;
                            // The handler is removed before it is added so that opening the port
                            // more than once never leaves two Receive_AND handlers, each of which
                            // would handle the same data.
                            serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(Receive_AND);
                            serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(Receive_AND);
                            // Opening the port is what starts Receive_AND being called as data
                            // arrives; an error here, such as the port being in use, is shown as a
                            // message.
                            serial.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
        }

        private void Receive(object sender, SerialDataReceivedEventArgs e)
        {
            if (serial.IsOpen)
            {
                // DataReceived runs on a SerialPort worker thread, so ReadExisting takes whatever
                // text is buffered at that moment and stores it in the shared received_data field.
                received_data = serial.ReadExisting();
                // The worker thread waits half a second before passing on the text; data arriving
                // during this pause is not part of this read and stays in the port's buffer.
                Thread.Sleep(500);

                // Dispatcher.Invoke runs WriteData on the UI thread at the highest priority and
                // blocks this thread until WriteData has finished.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateUiTextDelegate(WriteData), received_data);
            }
        }
        private void Receive_CAS(object sender, SerialDataReceivedEventArgs e)
        {
            if (serial.IsOpen)
            {
                // Same steps as Receive: read the buffered text, pause half a second, then hand it
                // to WriteData on the UI thread.
                received_data = serial.ReadExisting();
                Thread.Sleep(500);

                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateUiTextDelegate(WriteData), received_data);
            }
        }

        private void Receive_CAS2(object sender, SerialDataReceivedEventArgs e)
        {
            if (serial.IsOpen)
            {
                // Identical to Receive_CAS; which of these handlers receives scale data depends on
                // which one is attached to serial.DataReceived.
                received_data = serial.ReadExisting();
                Thread.Sleep(500);

                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateUiTextDelegate(WriteData), received_data);
            }
        }
    }
}
