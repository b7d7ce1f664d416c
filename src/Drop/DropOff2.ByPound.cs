/*
 * Drives the by-pound entry panel (grdWF), where a weight typed against a rate chosen from
 * byPounds is priced, then either added to slipItems as one slip line or discarded. Selecting a
 * rate or editing the weight recalculates txtByPoundPrice, and OK reads that price back instead of
 * recomputing it. OK and Cancel both hide the panel and reset the weight, price, lblCount and
 * Page_keyPadClickStarted. A delivery toggle's background colour is also set from its checked
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MainModule.Model;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Model;
using System.IO.Ports;
using System.Globalization;
using System.ServiceProcess;
using System.Management;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using Microsoft.Reporting.WinForms;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using AuthorizeNet;
using MainModule.Drop;
using System.Windows.Media.Effects;
using System.Runtime.ConstrainedExecution;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {
        
        private void btnBFCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The panel is both moved to a far-down margin and collapsed, so it is out of view
                // either way.
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Collapsed;
                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;
                Page_keyPadClickStarted = false;

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        private void btnBFOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                grdWF.Margin = new Thickness(323, 1060, 0, 0);
                grdWF.Visibility = Visibility.Collapsed;

                // Leaving early here hides the panel but keeps the typed weight and price, because
                // the reset below is skipped.
                if (txtByPound.Text == "" || txtByPoundPrice.Text == "") { return; }

                SlipItem sItem = new SlipItem();
                sItem.ID = Guid.NewGuid();
                // Serial numbers are 1-based: with three items already on the slip, this one gets
                // 4.
                sItem.SerialNo = slipItems.Count + 1;
                sItem.ItemID = byPounds[cboByPound.SelectedIndex].ItemID;

                sItem.ItemDescription = byPounds[cboByPound.SelectedIndex].Description + " -  " + txtByPound.Text + " lbs";
                sItem.Quantity = 1;
                sItem.Pieces = 1;
                // The rate's weight limit is rounded up to whole pieces, so an UpTolbs of 7.5
                // gives 8.
                sItem.UnitPieces = (int)Math.Ceiling(Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs));
                // The price text was written with the invariant culture by txtByPound_TextChanged,
                // so it is read back the same way.
                decimal UnitPrice = Convert.ToDecimal(txtByPoundPrice.Text, CultureInfo.InvariantCulture);
                sItem.UnitPrice = UnitPrice;
                sItem.Subtotal = UnitPrice;
                sItem.SubtotalButAL = sItem.Subtotal;
                sItem.SubtotalAL = 0;
                sItem.ItemCode = "L";
                sItem.GroupID = 2;
                sItem.intButtonIndex = Convert.ToInt16(lblButtonRealIndex.Content.ToString());
                sItem.FinalPrice = UnitPrice;
                sItem.listSlipItemOptions = new List<SlipItemOption>();

                slipItems.Add(sItem);

                txtByPound.Text = "";
                txtByPoundPrice.Text = "";
                lblCount.Content = 1;
                Page_keyPadClickStarted = false;


                // The invoice grid is rebuilt only after the new item is already in slipItems.
                reOrganizeInVoiceGrid();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        private void cboByPound_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A negative index means no rate is selected, so there is nothing to show and nothing
            // to index.
            if (cboByPound.SelectedIndex < 0) { return; }
            lblBFDetails.Content = " $" + byPounds[cboByPound.SelectedIndex].UpToPrice + " Up to " + byPounds[cboByPound.SelectedIndex].UpTolbs + "lbs, Additional $" + byPounds[cboByPound.SelectedIndex].AdditionalPrice + "/lb";
            // Recomputes the price for the new rate. The handler never reads its event args, so
            // passing null is harmless.
            txtByPound_TextChanged(txtByPound, null);
        }

        private void txtByPound_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void txtByPound_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtByPound.Text == "") return;

                // The weight is parsed with the current culture. Text that will not parse throws,
                // and the catch reports it.
                decimal weight = Convert.ToDecimal(txtByPound.Text);
                decimal baseWeight = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpTolbs);

                // Below the base weight, the flat UpToPrice applies: with UpTolbs 10 and UpToPrice
                // 15, a weight of 8 gives 15.00.
                if (weight < baseWeight) { txtByPoundPrice.Text = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice).ToString("0.00", CultureInfo.InvariantCulture); }
                else
                {

                    // At or above the base weight, each extra pound costs AdditionalPrice: weight
                    // 12, base 10, rate 1.5 gives 15 + 2 × 1.5 = 18.00. At exactly 10 the extra is
                    // 0.
                    decimal sum_addition = (weight - baseWeight) * Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].AdditionalPrice);
                    decimal total = Convert.ToDecimal(byPounds[cboByPound.SelectedIndex].UpToPrice) + sum_addition;


                    txtByPoundPrice.Text = total.ToString("0.00", CultureInfo.InvariantCulture);
                }




            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("DropOff - txtByPound_TextChanged : " + ex.ToString());
            }
        }

        private void btnGetLBS_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnDelivery_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only true selects the first colour. False and null
            // both select the second.
            if (btnDelivery.IsChecked == true)
            {
                btnDelivery.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 250, 205, 207));
            }
            else
            {
                btnDelivery.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 144, 182, 227));
            }
        }

    }
}
