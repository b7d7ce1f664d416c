using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Separate invoices are printed only for a new ticket when any SeperateInvoice flag is on;
        /// the 42-column printer and the ELDEDEX layout have their own print paths.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            bool boSeperate = Options.SeperateInvoice.Contains("1") && !Page_boEditMode;
            bool bo42Columns = SettingInfo.InvoicePrinterCols == "42";
            bool boEldedex = BusinessInfo.BusinessName.ToUpper().Contains("ELDEDEX");

            if (boSeperate)
            {
                if (bo42Columns) printSeperate42Columns();
                else if (boEldedex) PrintSeperateELDEDEX();
                else PrintSeperate();
            }
            else
            {
                if (bo42Columns) printNoSeperate42Columns();
                else if (boEldedex) PrintNoSeperateELDEDEX();
                else PrintNoSeperate();
            }
        }

        /// <summary>
        /// Leaves the ticket unsaved: an edited invoice goes back to the history screen, a new one
        /// back to the drop-off search.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Options.WebCamera == 1 && cameraExist())
                {
                    webcam.Stop();
                }

                if (Page_boEditMode)
                    returnToHistory();
                else
                    GlobalModules.JumpToWindow<DropSearch>(this);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-btnCancel_Click() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-btnCancel_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Puts the ticket on hold: the slip goes to "h&lt;invoice&gt;^&lt;name&gt;.xml" next to the
        /// executable, where the drop-off search lists it, and the items to "i&lt;invoice&gt;.xml",
        /// which the restoring constructor reads back.
        /// </summary>
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An invoice already being edited or held cannot be held again.
                if (Page_boEditMode || Page_boHoldMode)
                    return;

                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK ok = new dlgOK();
                    ok.StrInformation = "You didn't select any items!";
                    ok.ShowDialog();
                    return;
                }

                if (Page_invoiceNo < 100)
                    Page_invoiceNo = getInvoiceNo();

                string sDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                XmlSerializer writerSlip = new XmlSerializer(typeof(Slip));
                using (TextWriter fileSlip = new StreamWriter(Path.Combine(sDirectory, "h" + Page_invoiceNo.ToString() + "^" + customer.LastName + ".xml")))
                {
                    writerSlip.Serialize(fileSlip, slip);
                }

                XmlSerializer writerSlipItems = new XmlSerializer(typeof(List<SlipItem>));
                using (TextWriter fileItems = new StreamWriter("i" + Page_invoiceNo.ToString() + ".xml"))
                {
                    writerSlipItems.Serialize(fileItems, slipItems);
                }

                if (Options.WebCamera == 1 && cameraExist())
                {
                    webcam.Stop();
                }

                GlobalModules.JumpToWindow<DropSearch>(this);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-btnHold_Click() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-btnHold_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the pickup screen for this customer.
        /// </summary>
        private void btnPickup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (customer.ID < 1) return;

                if (Options.WebCamera == 1 && cameraExist())
                {
                    webcam.Stop();
                }

                MainModule.Royal.Pickup.PickupRoyalTwo pickupPage = new MainModule.Royal.Pickup.PickupRoyalTwo(customer.ID);
                GlobalModules.JumpToWindow(this, pickupPage);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-btnPickup_Click() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-btnPickup_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the calendar with the current due date; on OK the chosen date goes to the
        /// due-date labels of the main screen and of the wash-and-fold panel, Page_DueDateTime and
        /// the storage flag.
        /// </summary>
        private void btnDueDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainModule.Drop.dlgCalendar dlgDate = new MainModule.Drop.dlgCalendar();
                string sDueTime = lblDueTime.Content.ToString();
                dlgDate.DueAMPM = sDueTime.Substring(sDueTime.Length - 2, 2);
                dlgDate.DueTime = sDueTime.Substring(0, sDueTime.Length - 2);
                dlgDate.DueDay = lblDueDay.Content.ToString();
                dlgDate.DueDate = lblDueDate.Content.ToString();
                dlgDate.DueYear = Page_DueDateTime.Year;
                dlgDate.DueDateTime = Page_DueDateTime;

                dlgDate.ShowDialog();

                if (dlgDate.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    lblDueDay.Content = lblDueDay1.Content = dlgDate.DueDay;
                    lblDueDate.Content = lblDueDate1.Content = dlgDate.DueDate;
                    lblDueTime.Content = lblDueTime1.Content = dlgDate.DueTime + dlgDate.DueAMPM;
                    Page_DueDateTime = dlgDate.DueDateTime;

                    slip.IsStorage = dlgDate.boStorage;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Goes back to the customer's history with the invoice being edited.
        /// </summary>
        private void returnToHistory()
        {
            try
            {
                MainModule.Royal.More.HistoryR pgHR = new MainModule.Royal.More.HistoryR(Convert.ToInt32(customer.ID));
                pgHR.CustomerName = customer.LastName + "," + customer.FirstName;
                pgHR.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                pgHR.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
                pgHR.InvoiceNo = Page_EditInvoiceNo.ToString();
                pgHR.FromScreen = (int)EnumScreenFrom.HistoryReDrop;
                GlobalModules.JumpToWindow(this, pgHR);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-returnToHistory() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off-returnToHistory() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets the slip's status from its items before it is saved: 1 when an item is priced
        /// later, 2 when an alteration is priced later, 0 otherwise.
        /// </summary>
        private void checkInvoiceStatus()
        {
            slip.InvoiceStatusCode = 0;

            if (slipItems.Any(item => item.IsFuturePrice))
            {
                slip.InvoiceStatusCode = 1;
                return;
            }

            foreach (SlipItem item in slipItems)
            {
                if (item.ItemCode.Contains('A') && item.listSlipItemOptions != null && item.listSlipItemOptions.Any(option => option.isFuturePrice))
                {
                    slip.InvoiceStatusCode = 2;
                    return;
                }
            }
        }

        /// <summary>
        /// Resets the texts shown for an order: the totals and the ticket comment.
        /// </summary>
        private void CpsText()
        {
            resetTotalLabels();
            lblInputCount.Content = "";
            txtInvoiceComment.Text = "";
        }

        /// <summary>
        /// Closes the scale's serial port; run on its own thread when the screen unloads.
        /// </summary>
        private void CloseSerialOnExit()
        {
            try
            {
                serial.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off-CloseSerialOnExit() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// True when a video input device is connected.
        /// </summary>
        private bool cameraExist()
        {
            videoDevices = new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
            return videoDevices.Count > 0;
        }
    }
}
