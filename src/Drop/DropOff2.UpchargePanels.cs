    /*
     * Runs the drop-off screen's upcharge panels by moving one grid at a time into view through
     * its Margin. Page_intCurrentUpchargePanel records which grid is showing, numbered 0 to 5.
     * Each panel button's handler first calls hideCurrentUpchargePanel, which reads that number to
     * park the old grid; the handler then places its own grid and stores its own number. The
     * fabric setup blanks fifteen name and price slots and rebuilds itemFabricButtons so each
     * slot's button, labels and upcharge state are held together. Every method here catches its
     * own exceptions, writes the message to file and shows it in a box instead of passing it on.
     */
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    using MainModule.Common;
    using MainModule.Model;
    using System.Windows.Media.Animation;
    
    namespace MainModule.Drop
    {
    	/// <summary>
    	/// Interaction logic for DropOff2.xaml
    	/// </summary>
    	public partial class DropOff2 : UserControl
    	{
            /// <summary>
            /// Resets the fifteen fabric upcharge slots to empty and rebuilds itemFabricButtons so
            /// list index 0 maps to slot 1 and index 14 to slot 15.
            /// </summary>
            private void initializeFabricUpchargeButton()
            {
                try
                {
                    // Blanks every fabric name so nothing from an earlier fill of these slots
                    // stays on screen after the reset.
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
                    // Price controls are content controls, so they are emptied through Content
                    // rather than Text.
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

                    // Clearing first keeps the list at exactly fifteen entries; a second call
                    // without it would append another fifteen and leave thirty, with the first
                    // fifteen pointing at the same controls.
                    itemFabricButtons.Clear();
                    // Each entry ties one button to its name and price controls, and every slot
                    // starts with UpchargeID -1; entries are added in slot order, so code indexing
                    // this list reaches slot n at index n - 1.
                    itemFabricButtons.Add(new UpchargeButton {ButtonControl = btnItemFabric1, LabelDescription = ItemFabricName1, LabelPrice = ItemFabricPrice1, UpchargeID = -1, ExtraPieces = 0});
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric2, LabelDescription = ItemFabricName2, LabelPrice = ItemFabricPrice2, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric3, LabelDescription = ItemFabricName3, LabelPrice = ItemFabricPrice3, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric4, LabelDescription = ItemFabricName4, LabelPrice = ItemFabricPrice4, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric5, LabelDescription = ItemFabricName5, LabelPrice = ItemFabricPrice5, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric6, LabelDescription = ItemFabricName6, LabelPrice = ItemFabricPrice6, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric7, LabelDescription = ItemFabricName7, LabelPrice = ItemFabricPrice7, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric8, LabelDescription = ItemFabricName8, LabelPrice = ItemFabricPrice8, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric9, LabelDescription = ItemFabricName9, LabelPrice = ItemFabricPrice9, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric10, LabelDescription = ItemFabricName10, LabelPrice = ItemFabricPrice10, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric11, LabelDescription = ItemFabricName11, LabelPrice = ItemFabricPrice11, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric12, LabelDescription = ItemFabricName12, LabelPrice = ItemFabricPrice12, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric13, LabelDescription = ItemFabricName13, LabelPrice = ItemFabricPrice13, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric14, LabelDescription = ItemFabricName14, LabelPrice = ItemFabricPrice14, UpchargeID = -1 });
                    itemFabricButtons.Add(new UpchargeButton { ButtonControl = btnItemFabric15, LabelDescription = ItemFabricName15, LabelPrice = ItemFabricPrice15, UpchargeID = -1 });
                }
                catch (Exception ex)
                {
                    // The exception is logged and shown but not rethrown, so the caller carries on
                    // with whatever slots were already reset.
                    GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                }
            }

            private void btnColor_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    // Must run before Page_intCurrentUpchargePanel changes, because
                    // hideCurrentUpchargePanel uses that value to find which grid to park; setting
                    // it first would leave the old grid in place. For example, with fabric showing
                    // (3) a Color click parks grdFabric, then shows grdColor and stores 2.
                    hideCurrentUpchargePanel();

                    // A top-left margin of 492, 292 is the single showing position shared by every
                    // panel these handlers place.
                    grdColor.Margin = new Thickness(492, 292 , 0, 0);
                    // Stores 2 so the next hideCurrentUpchargePanel call parks grdColor.
                    Page_intCurrentUpchargePanel = 2;
                    // Every panel handler here resets the item upcharge button to the same
                    // wrapped, centred "Basic Upcharge" caption.
                    btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off - btnColor_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - btnColor_Click : " + ex.Message.ToString());
                }
            }

            private void btnFabric_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    hideCurrentUpchargePanel();

                    grdFabric.Margin = new Thickness(492, 292, 0, 0);
                    // Stores 3 so the next hide call parks grdFabric.
                    Page_intCurrentUpchargePanel = 3;
                    btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off - btnFabric_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - btnFabric_Click : " + ex.Message.ToString());
                }
            }

            private void btnStarch_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    hideCurrentUpchargePanel();

                    grdStarch.Margin = new Thickness(492, 292, 0, 0);
                    // Stores 4 so the next hide call parks grdStarch.
                    Page_intCurrentUpchargePanel = 4;
                    btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - btnStarch_Click : " + ex.Message.ToString());
                }
            }

            private void btnBrand_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    hideCurrentUpchargePanel();

                    grdBrand.Margin = new Thickness(492, 292, 0, 0);
                    // Stores 5 so the next hide call parks grdBrand.
                    Page_intCurrentUpchargePanel = 5;
                    btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - btnBrand_Click : " + ex.Message.ToString());
                }
            }
            /// <summary>
            /// Moves whichever grid Page_intCurrentUpchargePanel names back to the parked margin;
            /// only the margin changes, not Visibility, so the grid stays in the layout.
            /// </summary>
            private void hideCurrentUpchargePanel()
            {
                try
                {
                    // 0 is grdUpchargeBoth, 1 grdItemUpcharge, 2 grdColor, 3 grdFabric, 4
                    // grdStarch and 5 grdBrand; any other value matches no case and nothing is
                    // moved.
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            // The parked margin of -49, 808, 0, -418 pushes the grid 808 down with
                            // a matching negative bottom margin; each case uses the same values,
                            // so parked panels share one position.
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
                            grdBrand.Margin = new Thickness(-49, 808, 0, -418);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Because errors are caught here, a failing hide does not stop the calling
                    // click handler from placing its own panel.
                    GlobalModules.writeMessageToFile("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                    MessageBox.Show("Drop Off - hideCurrentUpchargePanel : " + ex.Message.ToString());
                }
            }
        }
    }
