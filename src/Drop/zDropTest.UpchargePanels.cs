/*
 * Resets two sets of fifteen upcharge slots, color and fabric, on the drop-off control, and
 * switches which upcharge grid sits in the shown position. The two initialize methods blank each
 * slot's name text and price content, and for color also the panel background. They then rebuild
 * itemColorButtons and itemFabricButtons so that list index i refers to the controls numbered i +
 * 1. The four click handlers share Page_intCurrentUpchargePanel with hideCurrentUpchargePanel:
 * each handler first parks the grid recorded there, then moves its own grid to a fixed margin and
 * records its own code. Every method catches any exception, writes it to the message file and
 * shows it in a message box instead of rethrowing.
 */
using MainModule.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    public partial class zDropTest : UserControl
    {
        #region Color Upcharge
        /// <summary>
        /// Puts the fifteen color slots back to an empty state and rebinds them to their controls.
        /// It can run more than once because the list is cleared before entries are added, so the
        /// count stays at fifteen rather than growing by fifteen per call.
        /// </summary>
        private void initializeColorUpchargeButton()
        {
            try
            {
              
                // Name fields are cleared through Text, while the price controls below are cleared
                // through Content, so the two sets are reset through different properties.
                ItemColorName1.Text = "";
                ItemColorName2.Text = "";
                ItemColorName3.Text = "";
                ItemColorName4.Text = "";
                ItemColorName5.Text = "";
                ItemColorName6.Text = "";
                ItemColorName7.Text = "";
                ItemColorName8.Text = "";
                ItemColorName9.Text = "";
                ItemColorName10.Text = "";
                ItemColorName11.Text = "";
                ItemColorName12.Text = "";
                ItemColorName13.Text = "";
                ItemColorName14.Text = "";
                ItemColorName15.Text = "";

                // Prices are blanked before the list is rebuilt, so a slot that receives no new
                // upcharge shows no price left over from an earlier state.
                ItemColorPrice1.Content = "";
                ItemColorPrice2.Content = "";
                ItemColorPrice3.Content = "";
                ItemColorPrice4.Content = "";
                ItemColorPrice5.Content = "";
                ItemColorPrice6.Content = "";
                ItemColorPrice7.Content = "";
                ItemColorPrice8.Content = "";
                ItemColorPrice9.Content = "";
                ItemColorPrice10.Content = "";
                ItemColorPrice11.Content = "";
                ItemColorPrice12.Content = "";
                ItemColorPrice13.Content = "";
                ItemColorPrice14.Content = "";
                ItemColorPrice15.Content = "";

                // Setting Background to null removes any brush a color panel was given. Only color
                // slots have such a panel; the fabric reset below has no such step.
                ItemColorPanel1.Background = null;
                ItemColorPanel2.Background = null;
                ItemColorPanel3.Background = null;
                ItemColorPanel4.Background = null;
                ItemColorPanel5.Background = null;
                ItemColorPanel6.Background = null;
                ItemColorPanel7.Background = null;
                ItemColorPanel8.Background = null;
                ItemColorPanel9.Background = null;
                ItemColorPanel10.Background = null;
                ItemColorPanel11.Background = null;
                ItemColorPanel12.Background = null;
                ItemColorPanel13.Background = null;
                ItemColorPanel14.Background = null;
                ItemColorPanel15.Background = null;

                // The list is emptied first. Without this, a second call would append fifteen more
                // entries, and lookups by index would stop matching the numbered controls.
                itemColorButtons.Clear();
                // Each entry ties one button to the name label, price label and color panel with
                // the same number. For example, entry 0 holds btnItemColor1, ItemColorName1,
                // ItemColorPrice1 and ItemColorPanel1, and entry 14 holds the controls numbered
                // 15.
                UpchargeButton itemColorButton1 = new UpchargeButton();
                itemColorButton1.ButtonControl = btnItemColor1;
                itemColorButton1.LabelDescription = ItemColorName1;
                itemColorButton1.LabelPrice = ItemColorPrice1;
                itemColorButton1.PanelColor = ItemColorPanel1;
                // Every slot starts with UpchargeID -1 and ExtraPieces 0. Code that fills a slot
                // has to overwrite these, and anything reading the list sees these starting values
                // for slots nobody has filled.
                itemColorButton1.UpchargeID = -1;
                itemColorButton1.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton1);
                UpchargeButton itemColorButton2 = new UpchargeButton();
                itemColorButton2.ButtonControl = btnItemColor2;
                itemColorButton2.LabelDescription = ItemColorName2;
                itemColorButton2.LabelPrice = ItemColorPrice2;
                itemColorButton2.PanelColor = ItemColorPanel2;
                itemColorButton2.UpchargeID = -1;
                itemColorButton2.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton2);
                UpchargeButton itemColorButton3 = new UpchargeButton();
                itemColorButton3.ButtonControl = btnItemColor3;
                itemColorButton3.LabelDescription = ItemColorName3;
                itemColorButton3.LabelPrice = ItemColorPrice3;
                itemColorButton3.PanelColor = ItemColorPanel3;
                itemColorButton3.UpchargeID = -1;
                itemColorButton3.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton3);
                UpchargeButton itemColorButton4 = new UpchargeButton();
                itemColorButton4.ButtonControl = btnItemColor4;
                itemColorButton4.LabelDescription = ItemColorName4;
                itemColorButton4.LabelPrice = ItemColorPrice4;
                itemColorButton4.PanelColor = ItemColorPanel4;
                itemColorButton4.UpchargeID = -1;
                itemColorButton4.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton4);
                UpchargeButton itemColorButton5 = new UpchargeButton();
                itemColorButton5.ButtonControl = btnItemColor5;
                itemColorButton5.LabelDescription = ItemColorName5;
                itemColorButton5.LabelPrice = ItemColorPrice5;
                itemColorButton5.PanelColor = ItemColorPanel5;
                itemColorButton5.UpchargeID = -1;
                itemColorButton5.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton5);
                UpchargeButton itemColorButton6 = new UpchargeButton();
                itemColorButton6.ButtonControl = btnItemColor6;
                itemColorButton6.LabelDescription = ItemColorName6;
                itemColorButton6.LabelPrice = ItemColorPrice6;
                itemColorButton6.PanelColor = ItemColorPanel6;
                itemColorButton6.UpchargeID = -1;
                itemColorButton6.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton6);
                UpchargeButton itemColorButton7 = new UpchargeButton();
                itemColorButton7.ButtonControl = btnItemColor7;
                itemColorButton7.LabelDescription = ItemColorName7;
                itemColorButton7.LabelPrice = ItemColorPrice7;
                itemColorButton7.PanelColor = ItemColorPanel7;
                itemColorButton7.UpchargeID = -1;
                itemColorButton7.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton7);
                UpchargeButton itemColorButton8 = new UpchargeButton();
                itemColorButton8.ButtonControl = btnItemColor8;
                itemColorButton8.LabelDescription = ItemColorName8;
                itemColorButton8.LabelPrice = ItemColorPrice8;
                itemColorButton8.PanelColor = ItemColorPanel8;
                itemColorButton8.UpchargeID = -1;
                itemColorButton8.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton8);
                UpchargeButton itemColorButton9 = new UpchargeButton();
                itemColorButton9.ButtonControl = btnItemColor9;
                itemColorButton9.LabelDescription = ItemColorName9;
                itemColorButton9.LabelPrice = ItemColorPrice9;
                itemColorButton9.PanelColor = ItemColorPanel9;
                itemColorButton9.UpchargeID = -1;
                itemColorButton9.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton9);
                UpchargeButton itemColorButton10 = new UpchargeButton();
                itemColorButton10.ButtonControl = btnItemColor10;
                itemColorButton10.LabelDescription = ItemColorName10;
                itemColorButton10.LabelPrice = ItemColorPrice10;
                itemColorButton10.PanelColor = ItemColorPanel10;
                itemColorButton10.UpchargeID = -1;
                itemColorButton10.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton10);
                UpchargeButton itemColorButton11 = new UpchargeButton();
                itemColorButton11.ButtonControl = btnItemColor11;
                itemColorButton11.LabelDescription = ItemColorName11;
                itemColorButton11.LabelPrice = ItemColorPrice11;
                itemColorButton11.PanelColor = ItemColorPanel11;
                itemColorButton11.UpchargeID = -1;
                itemColorButton11.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton11);
                UpchargeButton itemColorButton12 = new UpchargeButton();
                itemColorButton12.ButtonControl = btnItemColor12;
                itemColorButton12.LabelDescription = ItemColorName12;
                itemColorButton12.LabelPrice = ItemColorPrice12;
                itemColorButton12.PanelColor = ItemColorPanel12;
                itemColorButton12.UpchargeID = -1;
                itemColorButton12.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton12);
                UpchargeButton itemColorButton13 = new UpchargeButton();
                itemColorButton13.ButtonControl = btnItemColor13;
                itemColorButton13.LabelDescription = ItemColorName13;
                itemColorButton13.LabelPrice = ItemColorPrice13;
                itemColorButton13.PanelColor = ItemColorPanel13;
                itemColorButton13.UpchargeID = -1;
                itemColorButton13.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton13);
                UpchargeButton itemColorButton14 = new UpchargeButton();
                itemColorButton14.ButtonControl = btnItemColor14;
                itemColorButton14.LabelDescription = ItemColorName14;
                itemColorButton14.LabelPrice = ItemColorPrice14;
                itemColorButton14.PanelColor = ItemColorPanel14;
                itemColorButton14.UpchargeID = -1;
                itemColorButton14.ExtraPieces = 0;
                itemColorButtons.Add(itemColorButton14);
                UpchargeButton itemColorButton15 = new UpchargeButton();
                itemColorButton15.ButtonControl = btnItemColor15;
                itemColorButton15.LabelDescription = ItemColorName15;
                itemColorButton15.LabelPrice = ItemColorPrice15;
                itemColorButton15.PanelColor = ItemColorPanel15;
                itemColorButton15.UpchargeID = -1;
                itemColorButton15.ExtraPieces = 0;
                // Added last, this entry sits at index 14, so the list holds fifteen entries in
                // control order.
                itemColorButtons.Add(itemColorButton15);

            }
            catch (Exception ex)
            {
                // An exception stops the rest of the setup. If it happens after the Clear call,
                // entries added before the failure stay and later ones are never added, so the
                // count can be below fifteen. If it happens before the Clear call, the old entries
                // remain. The message is logged and shown, and the caller carries on normally.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Fabric Upcharge
        /// <summary>
        /// Performs the same reset for the fifteen fabric slots. Names and prices are blanked, and
        /// the list is cleared and refilled so index i refers to the controls numbered i + 1.
        /// </summary>
        private void initializeFabricUpchargeButton()
        {
            try
            {
              
                // As with color, names are reset through Text and prices through Content.
                ItemFabricName1.Text = "";
                ItemFabricName2.Text = "";
                ItemFabricName3.Text = "";
                ItemFabricName4.Text = "";
                ItemFabricName5.Text = "";
                ItemFabricName6.Text = "";
                ItemFabricName7.Text = "";
                ItemFabricName8.Text = "";
                ItemFabricName9.Text = "";
                ItemFabricName10.Text = "";
                ItemFabricName11.Text = "";
                ItemFabricName12.Text = "";
                ItemFabricName13.Text = "";
                ItemFabricName14.Text = "";
                ItemFabricName15.Text = "";

                ItemFabricPrice1.Content = "";
                ItemFabricPrice2.Content = "";
                ItemFabricPrice3.Content = "";
                ItemFabricPrice4.Content = "";
                ItemFabricPrice5.Content = "";
                ItemFabricPrice6.Content = "";
                ItemFabricPrice7.Content = "";
                ItemFabricPrice8.Content = "";
                ItemFabricPrice9.Content = "";
                ItemFabricPrice10.Content = "";
                ItemFabricPrice11.Content = "";
                ItemFabricPrice12.Content = "";
                ItemFabricPrice13.Content = "";
                ItemFabricPrice14.Content = "";
                ItemFabricPrice15.Content = "";

                // Clearing first keeps repeated calls from stacking duplicate entries in
                // itemFabricButtons.
                itemFabricButtons.Clear();
                // Fabric entries are bound to a button, a name label and a price label only. No
                // PanelColor is assigned, so that property on a fabric entry holds whatever
                // UpchargeButton starts with.
                UpchargeButton itemFabricButton1 = new UpchargeButton();
                itemFabricButton1.ButtonControl = btnItemFabric1;
                itemFabricButton1.LabelDescription = ItemFabricName1;
                itemFabricButton1.LabelPrice = ItemFabricPrice1;
                // Each fabric slot starts with UpchargeID -1, the same starting ID the color slots
                // use.
                itemFabricButton1.UpchargeID = -1;
                itemFabricButton1.ExtraPieces = 0;
                itemFabricButtons.Add(itemFabricButton1);
                UpchargeButton itemFabricButton2 = new UpchargeButton();
                itemFabricButton2.ButtonControl = btnItemFabric2;
                itemFabricButton2.LabelDescription = ItemFabricName2;
                itemFabricButton2.LabelPrice = ItemFabricPrice2;
                itemFabricButton2.UpchargeID = -1;
                itemFabricButton2.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton2);
                UpchargeButton itemFabricButton3 = new UpchargeButton();
                itemFabricButton3.ButtonControl = btnItemFabric3;
                itemFabricButton3.LabelDescription = ItemFabricName3;
                itemFabricButton3.LabelPrice = ItemFabricPrice3;
                itemFabricButton3.UpchargeID = -1;
                itemFabricButton3.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton3);
                UpchargeButton itemFabricButton4 = new UpchargeButton();
                itemFabricButton4.ButtonControl = btnItemFabric4;
                itemFabricButton4.LabelDescription = ItemFabricName4;
                itemFabricButton4.LabelPrice = ItemFabricPrice4;
                itemFabricButton4.UpchargeID = -1;
                itemFabricButton4.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton4);
                UpchargeButton itemFabricButton5 = new UpchargeButton();
                itemFabricButton5.ButtonControl = btnItemFabric5;
                itemFabricButton5.LabelDescription = ItemFabricName5;
                itemFabricButton5.LabelPrice = ItemFabricPrice5;
                itemFabricButton5.UpchargeID = -1;
                itemFabricButton5.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton5);
                UpchargeButton itemFabricButton6 = new UpchargeButton();
                itemFabricButton6.ButtonControl = btnItemFabric6;
                itemFabricButton6.LabelDescription = ItemFabricName6;
                itemFabricButton6.LabelPrice = ItemFabricPrice6;
                itemFabricButton6.UpchargeID = -1;
                itemFabricButton6.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton6);
                UpchargeButton itemFabricButton7 = new UpchargeButton();
                itemFabricButton7.ButtonControl = btnItemFabric7;
                itemFabricButton7.LabelDescription = ItemFabricName7;
                itemFabricButton7.LabelPrice = ItemFabricPrice7;
                itemFabricButton7.UpchargeID = -1;
                itemFabricButton7.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton7);
                UpchargeButton itemFabricButton8 = new UpchargeButton();
                itemFabricButton8.ButtonControl = btnItemFabric8;
                itemFabricButton8.LabelDescription = ItemFabricName8;
                itemFabricButton8.LabelPrice = ItemFabricPrice8;
                itemFabricButton8.UpchargeID = -1;
                itemFabricButton8.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton8);
                UpchargeButton itemFabricButton9 = new UpchargeButton();
                itemFabricButton9.ButtonControl = btnItemFabric9;
                itemFabricButton9.LabelDescription = ItemFabricName9;
                itemFabricButton9.LabelPrice = ItemFabricPrice9;
                itemFabricButton9.UpchargeID = -1;
                itemFabricButton9.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton9);
                UpchargeButton itemFabricButton10 = new UpchargeButton();
                itemFabricButton10.ButtonControl = btnItemFabric10;
                itemFabricButton10.LabelDescription = ItemFabricName10;
                itemFabricButton10.LabelPrice = ItemFabricPrice10;
                itemFabricButton10.UpchargeID = -1;
                itemFabricButton10.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton10);
                UpchargeButton itemFabricButton11 = new UpchargeButton();
                itemFabricButton11.ButtonControl = btnItemFabric11;
                itemFabricButton11.LabelDescription = ItemFabricName11;
                itemFabricButton11.LabelPrice = ItemFabricPrice11;
                itemFabricButton11.UpchargeID = -1;
                itemFabricButton11.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton11);
                UpchargeButton itemFabricButton12 = new UpchargeButton();
                itemFabricButton12.ButtonControl = btnItemFabric12;
                itemFabricButton12.LabelDescription = ItemFabricName12;
                itemFabricButton12.LabelPrice = ItemFabricPrice12;
                itemFabricButton12.UpchargeID = -1;
                itemFabricButton12.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton12);
                UpchargeButton itemFabricButton13 = new UpchargeButton();
                itemFabricButton13.ButtonControl = btnItemFabric13;
                itemFabricButton13.LabelDescription = ItemFabricName13;
                itemFabricButton13.LabelPrice = ItemFabricPrice13;
                itemFabricButton13.UpchargeID = -1;
                itemFabricButton13.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton13);
                UpchargeButton itemFabricButton14 = new UpchargeButton();
                itemFabricButton14.ButtonControl = btnItemFabric14;
                itemFabricButton14.LabelDescription = ItemFabricName14;
                itemFabricButton14.LabelPrice = ItemFabricPrice14;
                itemFabricButton14.UpchargeID = -1;
                itemFabricButton14.UpchargeID = -1;
                itemFabricButtons.Add(itemFabricButton14);
                UpchargeButton itemFabricButton15 = new UpchargeButton();
                itemFabricButton15.ButtonControl = btnItemFabric15;
                itemFabricButton15.LabelDescription = ItemFabricName15;
                itemFabricButton15.LabelPrice = ItemFabricPrice15;
                itemFabricButton15.UpchargeID = -1;
                itemFabricButton15.UpchargeID = -1;
                // Last fabric entry, at index 14, matching the controls numbered 15.
                itemFabricButtons.Add(itemFabricButton15);
            }
            catch (Exception ex)
            {
                // On failure the exception message is logged and shown, and the method returns.
                // Entries added before the failure remain, so the fabric list may hold fewer than
                // fifteen.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        #endregion

        #region UpchargeSelection

        /// <summary>
        /// Places the color grid in the shown position and records it as current. The previously
        /// current grid must be parked before Page_intCurrentUpchargePanel is overwritten, because
        /// hideCurrentUpchargePanel picks which grid to move from that field.
        /// </summary>
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Worked case: with the field at 3, this call moves grdFabric to the parked
                // margin, and the next two lines place grdColor and set the field to 2. With the
                // order reversed, grdFabric would stay in place and both grids would sit at the
                // shown margin.
                hideCurrentUpchargePanel();
                // Margin (488, 292, 0, 0) is the one shown position shared by the color, fabric,
                // starch and brand grids. Showing and hiding are done by moving the grid, not by
                // changing its Visibility.
                grdColor.Margin = new Thickness(488, 292, 0, 0);
                // The code 2 is what hideCurrentUpchargePanel maps to grdColor. The codes set here
                // and the cases in that switch must stay in step.
                this.Page_intCurrentUpchargePanel = 2;
                // The item upcharge button's caption is replaced with a new centered, wrapping
                // TextBlock reading Basic Upcharge. All four handlers set this same caption.
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                // The handler's failure is logged and shown. If placing the grid failed after the
                // old one was parked, no grid may be left at the shown margin.
                Common.GlobalModules.writeMessageToFile("Drop Off - btnColor_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnColor_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Follows the same sequence as the color handler, using grdFabric and code 3. Clicking it
        /// while fabric is already current parks the grid and then places it again, leaving it
        /// where it was.
        /// </summary>
        private void btnFabric_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                hideCurrentUpchargePanel();
                grdFabric.Margin = new Thickness(488, 292, 0, 0);
                this.Page_intCurrentUpchargePanel = 3;
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnFabric_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnFabric_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence for grdStarch, recording code 4 so the next switch parks this grid.
        /// </summary>
        private void btnStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                hideCurrentUpchargePanel();
                grdStarch.Margin = new Thickness(488, 292, 0, 0);
                this.Page_intCurrentUpchargePanel = 4;
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnStarch_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence for grdBrand, recording code 5, the highest code the switch below handles.
        /// </summary>
        private void btnBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                hideCurrentUpchargePanel();
                grdBrand.Margin = new Thickness(488, 292, 0, 0);
                this.Page_intCurrentUpchargePanel = 5;
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnBrand_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the grid named by Page_intCurrentUpchargePanel to the parked margin (-49, 808, 0,
        /// -418) shared by all six grids. It moves only that one grid and leaves the field
        /// unchanged; callers set the new code afterwards.
        /// </summary>
        private void hideCurrentUpchargePanel()
        {
            try
            {
                // Codes 0 to 5 map to grdUpchargeBoth, grdItemUpcharge, grdColor, grdFabric,
                // grdStarch and grdBrand. Any other value matches no case, so nothing is moved and
                // the previously placed grid stays where it is.
                switch (Page_intCurrentUpchargePanel)
                {
                    // None of the four click handlers sets 0 or 1. These two cases apply when the
                    // field already holds one of those codes at the time a handler runs.
                    case 0:
                        // The top margin of 808, paired with a bottom margin of -418, shifts the
                        // grid far below its shown top of 292.
                        grdUpchargeBoth.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 1:
                        grdItemUpcharge.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 2:
                        grdColor.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 3:
                        grdFabric.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 4:
                        grdStarch.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                    case 5:
                        // Code 5 parks grdBrand, so a click on any other handler after
                        // btnBrand_Click moves the brand grid away first.
                        grdBrand.Margin = new Thickness(-49, 808, 0, -418);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure here is logged and shown, and control returns to the calling handler.
                // That handler still places its own grid and overwrites the field.
                Common.GlobalModules.writeMessageToFile("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
            }
        }

        #endregion

    }
}
