/*
 * Adjusts the pickup screen's payment figures: customer credit is toggled against the amount due,
 * a card surcharge is added or removed at a configured rate, and a discount is taken from a
 * dialog. Each adjustment changes decimal fields shared across the partial class, then calls
 * recalculation methods so the totals and payment reflect it. Plain clicks toggle row selection in
 * the details grid. When the second-display option is on, the subtotal is mirrored to the customer
 * screen, and the price there is hidden when the control unloads.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Setup;
using Twilio;
using MainModule.Common;
using System.Windows.Input;
using Spire.Pdf;
using System.Windows.Media;
using System.Windows.Forms;
using Spire.Pdf.Print;
using System.Globalization;
using System.Media;
using MainModule.Report;

namespace MainModule.Drop
{
    public partial class PickupNewVer2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The button background holds the toggle state: LightPink means credit is not applied.
        /// Applying credit caps it at the amount due, so credit 30.00 against 20.00 due sets
        /// decCredit to 20.00 and the label shows 10.00 left.
        /// </summary>
        private void applyCustomerCredit()
        {
            if (btnCredit.Background == Brushes.LightPink)
            {
                btnCredit.Background = (Brush)new BrushConverter().ConvertFrom(buttonPressedColor);
                if (this.decCreditOriginal >= this.decAmountDue)
                {
                    this.decCredit = this.decAmountDue;
                    btnCredit.Content = "Credit(" + (this.decCreditOriginal - this.decAmountDue).ToString("0.00", CultureInfo.InvariantCulture) + ")";
                }
                else
                {
                    this.decCredit = this.decCreditOriginal;
                    btnCredit.Content = "Credit(0.00)";
                }

                
            }
            else
            {
                btnCredit.Background = Brushes.LightPink;
                this.decCredit = 0;
                btnCredit.Content = "Credit(" + (decCreditOriginal).ToString("0.00", CultureInfo.InvariantCulture) + ")";
            }
            // Both branches fall through to recalculation, so totals always follow the new
            // decCredit value.
            reCalculateAmountDue();
            reCalculatePay();
        }

        private void btnCredit_Click(object sender, RoutedEventArgs e)
        {
            // The toggle is skipped when nothing is owed, whichever state the button is in.
            if (decAmountDue <= 0)
                return;
            this.applyCustomerCredit();
            
        }

        private void grdDetails_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow dataGridRow = MainModule.Common.CommonModule.TryFindFromPoint<DataGridRow>(this.grdDetails, e.GetPosition(this.grdDetails));
                ModifierKeys mk = Keyboard.PrimaryDevice.Modifiers;
                // A click flips the row's selection only when Control is not held. Marking the
                // event handled keeps the grid's own selection logic from running.
                if (dataGridRow != null && ((mk & ModifierKeys.Control) == 0) && ((mk & ModifierKeys.Control) == 0))
                {
                    dataGridRow.IsSelected = !dataGridRow.IsSelected;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown to the user rather than rethrown.
                GlobalModules.writeMessageToFile(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" Pickup - grdDetails_PreviewMouseLeftButtonDown() : " + ex.Message.ToString());
            }
        }

        private void btnZeropay_Click(object sender, RoutedEventArgs e)
        {
            string zeropayText = txtBtnZeropay.Text;

            // The surcharge is only toggled when there is a card amount to base it on.
            if (decCreditcard <= 0)
                return;
            decimal zRate = 0;
            // ZeroPayRate is a percent string, so "3" becomes 0.03. Empty or "0" means no
            // surcharge.
            if (Options.ZeroPayRate != "" && Options.ZeroPayRate != "0")
                zRate = Convert.ToDecimal(Options.ZeroPayRate) * 0.01M;
            else
                zRate = 0;
            // The button text serves as the surcharge state, and any other text leaves the amounts
            // unchanged.
            switch (zeropayText)
            {
                case "Remove Surcharge":
                    txtBtnZeropay.Text = "Surcharge";
                    // Subtracting the stored surcharge restores the card amount from before the
                    // surcharge.
                    decCreditcard -= decZeroPay;
                    decZeroPay = 0;
                    break;

                case "Surcharge":
                    txtBtnZeropay.Text = "Remove Surcharge";
                    // With a card amount of 50.00 at 0.03, the surcharge is 1.50 and the card
                    // amount becomes 51.50, rounded to cents with midpoints away from zero.
                    decZeroPay = Math.Round(decCreditcard * zRate, 2, MidpointRounding.AwayFromZero);

                    decCreditcard += decZeroPay;
                    break;

                default:
                    break;
            }
            resetAmountDue();
            reCalculatePay();
        }
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            var pickupDiscount = new DiscountPU();
            // The dialog sees drop-off pay plus the total, net of any credit already applied.
            pickupDiscount.SubTotal = decDropoffPay + decTotal - decCredit;
            pickupDiscount.PickupDiscount = decDiscount;
            pickupDiscount.ShowDialog();
            if (pickupDiscount.DialogResult == true)
            {
                // The discount changes only on a confirmed dialog with a selected reserved
                // discount; otherwise the previous decDiscount stands.
                if (pickupDiscount.SelectedDiscountReserved != null)
                {
                    this.decDiscount = pickupDiscount.SelectedDiscountReserved.AppliedAmount;
                    reCalculateAmountDue();
                    reCalculatePay();
                }
            }
            else
            {
                return;
            }
           


        }
        private void lblCheckNo_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void PickupNewVer2UI_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Options.SecondDisplay == 1)
            {
                // The open WinForms second-screen form is found by name, and nothing happens if it
                // is not open.
                frmSecondScreen prevOpen = (frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"];
                if (prevOpen != null)
                {
                    prevOpen.PriceText = "Total : ";
                    prevOpen.PriceVisuble =  false;
                }
            }
        }

        private void txtAmountDue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Options.SecondDisplay == 1)
            {
                frmSecondScreen prevOpen = (frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"];
                if (prevOpen != null)
                {                    
                    // Each change to the amount due pushes the current subtotal text to the
                    // customer display.
                    prevOpen.PriceText = "Total : " + this.txtSubtotal.Text;
                    prevOpen.PriceVisuble = true;
                }
            }
        }


    }


}
