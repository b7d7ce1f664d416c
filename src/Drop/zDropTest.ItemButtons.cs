/*
 * Loads active items from a SQL Server table into the shared items list and shows the items of one
 * category on a grid of 24 buttons, each wrapped in a Model.ItemButton. readItems fills items and
 * sets each item's price from the customer's price group. Each of the five category toggle
 * handlers clears the buttons, rebuilds their wrappers and calls displayItems. displayItems maps
 * the group number to a category ID, sorts the matches by DisplayOrder and writes up to 24 of them
 * onto the buttons, with a shirt discount applied in category "20". The remaining handlers switch
 * between two upcharge panels and, after a yes/no prompt, jump to a login or drop-main target.
 * Every method catches its own exceptions, writes them to a log file and shows them in a message
 * box, so none of them throws to its caller.
 */
using MainModule.Common;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Blanks every picture, name and price on the 24 item buttons, then bundles each button
        /// with its image, name label and price label into a Model.ItemButton and appends it to
        /// itemButtons. The entries are appended in the order btnItem1 to btnItem24, six to a row,
        /// so within that block position k holds button k+1. displayItems later writes to
        /// itemButtons[0] through itemButtons[23] by index, so this order sets where each item
        /// appears on screen.
        /// </summary>
        private void initializeItemButtonControls()
        {
            try
            {
                // The pictures are cleared before the text so that a category change shows no
                // image from the previous category on buttons that the new one leaves empty.
                img1.Source = null;
                img2.Source = null;
                img3.Source = null;
                img4.Source = null;
                img5.Source = null;
                img6.Source = null;
                img7.Source = null;
                img8.Source = null;
                img9.Source = null;
                img10.Source = null;
                img11.Source = null;
                img12.Source = null;
                img13.Source = null;
                img14.Source = null;
                img15.Source = null;
                img16.Source = null;
                img17.Source = null;
                img18.Source = null;
                img19.Source = null;
                img20.Source = null;
                img21.Source = null;
                img22.Source = null;
                img23.Source = null;
                img24.Source = null;

                // Names are cleared through Text and prices through Content, the same members
                // displayItems later sets through LabelDescription and LabelPrice.
                itemName1.Text = "";
                itemName2.Text = "";
                itemName3.Text = "";
                itemName4.Text = "";
                itemName5.Text = "";
                itemName6.Text = "";
                itemName7.Text = "";
                itemName8.Text = "";
                itemName9.Text = "";
                itemName10.Text = "";
                itemName11.Text = "";
                itemName12.Text = "";
                itemName13.Text = "";
                itemName14.Text = "";
                itemName15.Text = "";
                itemName16.Text = "";
                itemName17.Text = "";
                itemName18.Text = "";
                itemName19.Text = "";
                itemName20.Text = "";
                itemName21.Text = "";
                itemName22.Text = "";
                itemName23.Text = "";
                itemName24.Text = "";

                itemPrice1.Content = "";
                itemPrice2.Content = "";
                itemPrice3.Content = "";
                itemPrice4.Content = "";
                itemPrice5.Content = "";
                itemPrice6.Content = "";
                itemPrice7.Content = "";
                itemPrice8.Content = "";
                itemPrice9.Content = "";
                itemPrice10.Content = "";
                itemPrice11.Content = "";
                itemPrice12.Content = "";
                itemPrice13.Content = "";
                itemPrice14.Content = "";
                itemPrice15.Content = "";
                itemPrice16.Content = "";
                itemPrice17.Content = "";
                itemPrice18.Content = "";
                itemPrice19.Content = "";
                itemPrice20.Content = "";
                itemPrice21.Content = "";
                itemPrice22.Content = "";
                itemPrice23.Content = "";
                itemPrice24.Content = "";

                // first row
                Model.ItemButton itemButton1 = new Model.ItemButton();
                // Each wrapper holds references to existing controls rather than copies, so
                // writing LabelDescription.Text on the wrapper changes the text shown on screen.
                itemButton1.ButtonControl = btnItem1;
                itemButton1.ButtonImage = img1;
                itemButton1.LabelDescription = itemName1;
                itemButton1.LabelPrice = itemPrice1;
                // -1 is the ItemID left on every button that displayItems does not reach, so it
                // separates empty buttons from buttons that hold an item.
                itemButton1.ItemID = -1;
                itemButtons.Add(itemButton1);

                Model.ItemButton itemButton2 = new Model.ItemButton();
                itemButton2.ButtonControl = btnItem2;
                itemButton2.ButtonImage = img2;
                itemButton2.LabelDescription = itemName2;
                itemButton2.LabelPrice = itemPrice2;
                itemButton2.ItemID = -1;
                itemButtons.Add(itemButton2);

                Model.ItemButton itemButton3 = new Model.ItemButton();
                itemButton3.ButtonControl = btnItem3;
                itemButton3.ButtonImage = img3;
                itemButton3.LabelDescription = itemName3;
                itemButton3.LabelPrice = itemPrice3;
                itemButton3.ItemID = -1;
                itemButtons.Add(itemButton3);

                Model.ItemButton itemButton4 = new Model.ItemButton();
                itemButton4.ButtonControl = btnItem4;
                itemButton4.ButtonImage = img4;
                itemButton4.LabelDescription = itemName4;
                itemButton4.LabelPrice = itemPrice4;
                itemButton4.ItemID = -1;
                itemButtons.Add(itemButton4);

                Model.ItemButton itemButton5 = new Model.ItemButton();
                itemButton5.ButtonControl = btnItem5;
                itemButton5.ButtonImage = img5;
                itemButton5.LabelDescription = itemName5;
                itemButton5.LabelPrice = itemPrice5;
                itemButton5.ItemID = -1;
                itemButtons.Add(itemButton5);

                Model.ItemButton itemButton6 = new Model.ItemButton();
                itemButton6.ButtonControl = btnItem6;
                itemButton6.ButtonImage = img6;
                itemButton6.LabelDescription = itemName6;
                itemButton6.LabelPrice = itemPrice6;
                itemButton6.ItemID = -1;
                itemButtons.Add(itemButton6);

                // second row
                Model.ItemButton itemButton7 = new Model.ItemButton();
                // Second row: these entries follow the first six, at positions 6 to 11 of the
                // block.
                itemButton7.ButtonControl = btnItem7;
                itemButton7.ButtonImage = img7;
                itemButton7.LabelDescription = itemName7;
                itemButton7.LabelPrice = itemPrice7;
                itemButton7.ItemID = -1;
                itemButtons.Add(itemButton7);

                Model.ItemButton itemButton8 = new Model.ItemButton();
                itemButton8.ButtonControl = btnItem8;
                itemButton8.ButtonImage = img8;
                itemButton8.LabelDescription = itemName8;
                itemButton8.LabelPrice = itemPrice8;
                itemButton8.ItemID = -1;
                itemButtons.Add(itemButton8);

                Model.ItemButton itemButton9 = new Model.ItemButton();
                itemButton9.ButtonControl = btnItem9;
                itemButton9.ButtonImage = img9;
                itemButton9.LabelDescription = itemName9;
                itemButton9.LabelPrice = itemPrice9;
                itemButton9.ItemID = -1;
                itemButtons.Add(itemButton9);

                Model.ItemButton itemButton10 = new Model.ItemButton();
                itemButton10.ButtonControl = btnItem10;
                itemButton10.ButtonImage = img10;
                itemButton10.LabelDescription = itemName10;
                itemButton10.LabelPrice = itemPrice10;
                itemButton10.ItemID = -1;
                itemButtons.Add(itemButton10);

                Model.ItemButton itemButton11 = new Model.ItemButton();
                itemButton11.ButtonControl = btnItem11;
                itemButton11.ButtonImage = img11;
                itemButton11.LabelDescription = itemName11;
                itemButton11.LabelPrice = itemPrice11;
                itemButton11.ItemID = -1;
                itemButtons.Add(itemButton11);

                Model.ItemButton itemButton12 = new Model.ItemButton();
                itemButton12.ButtonControl = btnItem12;
                itemButton12.ButtonImage = img12;
                itemButton12.LabelDescription = itemName12;
                itemButton12.LabelPrice = itemPrice12;
                itemButton12.ItemID = -1;
                itemButtons.Add(itemButton12);

                // third row
                Model.ItemButton itemButton13 = new Model.ItemButton();
                // Third row: positions 12 to 17 of the block.
                itemButton13.ButtonControl = btnItem13;
                itemButton13.ButtonImage = img13;
                itemButton13.LabelDescription = itemName13;
                itemButton13.LabelPrice = itemPrice13;
                itemButton13.ItemID = -1;
                itemButtons.Add(itemButton13);

                Model.ItemButton itemButton14 = new Model.ItemButton();
                itemButton14.ButtonControl = btnItem14;
                itemButton14.ButtonImage = img14;
                itemButton14.LabelDescription = itemName14;
                itemButton14.LabelPrice = itemPrice14;
                itemButton14.ItemID = -1;
                itemButtons.Add(itemButton14);

                Model.ItemButton itemButton15 = new Model.ItemButton();
                itemButton15.ButtonControl = btnItem15;
                itemButton15.ButtonImage = img15;
                itemButton15.LabelDescription = itemName15;
                itemButton15.LabelPrice = itemPrice15;
                itemButton15.ItemID = -1;
                itemButtons.Add(itemButton15);

                Model.ItemButton itemButton16 = new Model.ItemButton();
                itemButton16.ButtonControl = btnItem16;
                itemButton16.ButtonImage = img16;
                itemButton16.LabelDescription = itemName16;
                itemButton16.LabelPrice = itemPrice16;
                itemButton16.ItemID = -1;
                itemButtons.Add(itemButton16);

                Model.ItemButton itemButton17 = new Model.ItemButton();
                itemButton17.ButtonControl = btnItem17;
                itemButton17.ButtonImage = img17;
                itemButton17.LabelDescription = itemName17;
                itemButton17.LabelPrice = itemPrice17;
                itemButton17.ItemID = -1;
                itemButtons.Add(itemButton17);

                Model.ItemButton itemButton18 = new Model.ItemButton();
                itemButton18.ButtonControl = btnItem18;
                itemButton18.ButtonImage = img18;
                itemButton18.LabelDescription = itemName18;
                itemButton18.LabelPrice = itemPrice18;
                itemButton18.ItemID = -1;
                itemButtons.Add(itemButton18);

                // fourth row
                Model.ItemButton itemButton19 = new Model.ItemButton();
                // Fourth row: positions 18 to 23. displayItems stops after position 23, so no more
                // than 24 items of a category are shown.
                itemButton19.ButtonControl = btnItem19;
                itemButton19.ButtonImage = img19;
                itemButton19.LabelDescription = itemName19;
                itemButton19.LabelPrice = itemPrice19;
                itemButton19.ItemID = -1;
                itemButtons.Add(itemButton19);

                Model.ItemButton itemButton20 = new Model.ItemButton();
                itemButton20.ButtonControl = btnItem20;
                itemButton20.ButtonImage = img20;
                itemButton20.LabelDescription = itemName20;
                itemButton20.LabelPrice = itemPrice20;
                itemButton20.ItemID = -1;
                itemButtons.Add(itemButton20);

                Model.ItemButton itemButton21 = new Model.ItemButton();
                itemButton21.ButtonControl = btnItem21;
                itemButton21.ButtonImage = img21;
                itemButton21.LabelDescription = itemName21;
                itemButton21.LabelPrice = itemPrice21;
                itemButton21.ItemID = -1;
                itemButtons.Add(itemButton21);

                Model.ItemButton itemButton22 = new Model.ItemButton();
                itemButton22.ButtonControl = btnItem22;
                itemButton22.ButtonImage = img22;
                itemButton22.LabelDescription = itemName22;
                itemButton22.LabelPrice = itemPrice22;
                itemButton22.ItemID = -1;
                itemButtons.Add(itemButton22);

                Model.ItemButton itemButton23 = new Model.ItemButton();
                itemButton23.ButtonControl = btnItem23;
                itemButton23.ButtonImage = img23;
                itemButton23.LabelDescription = itemName23;
                itemButton23.LabelPrice = itemPrice23;
                itemButton23.ItemID = -1;
                itemButtons.Add(itemButton23);

                Model.ItemButton itemButton24 = new Model.ItemButton();
                itemButton24.ButtonControl = btnItem24;
                itemButton24.ButtonImage = img24;
                itemButton24.LabelDescription = itemName24;
                itemButton24.LabelPrice = itemPrice24;
                itemButton24.ItemID = -1;
                itemButtons.Add(itemButton24);


            }
            catch (Exception ex)
            {
                // If a step throws, the wrappers added before the failure stay in itemButtons. The
                // error is logged and shown, and the method returns normally.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }

        #region "Button Click Event"
        /// <summary>
        /// Toggles the upcharge area between two panels, using Page_intCurrentUpchargePanel as the
        /// state and the button caption as its visible label.
        /// </summary>
        private void btnItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strUpCharge;
                strUpCharge = (sender as Button).Content.ToString();

                // State 0 shows grdItemUpcharge and moves to state 1. Any state from 1 to 5 shows
                // grdUpchargeBoth and moves back to 0. For example, clicking twice from 0 goes to
                // 1 ("Collapse -") and then back to 0 ("Item Upcharge"). Any other state value
                // matches no case, so nothing changes.
                switch (Page_intCurrentUpchargePanel)
                {
                    case 0:
                        // hideCurrentUpchargePanel is called while Page_intCurrentUpchargePanel
                        // still holds the old state, before the state is overwritten.
                        hideCurrentUpchargePanel();
                        // Both panels are placed at the same margin, so whichever one is shown
                        // takes the same spot on the screen.
                        grdItemUpcharge.Margin = new Thickness(488.0, 292.0, 0.0, 0.0);
                        // The caption is replaced with a TextBlock rather than a plain string so
                        // that it wraps and centres inside the button.
                        btnItemUpcharge.Content = new TextBlock { Text = "Collapse -", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                        Page_intCurrentUpchargePanel = 1;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        hideCurrentUpchargePanel();
                        grdUpchargeBoth.Margin = new Thickness(488.0, 292.0, 0.0, 0.0);
                        btnItemUpcharge.Content = new TextBlock { Text = "Item Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                        Page_intCurrentUpchargePanel = 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Asks for confirmation before leaving the drop-off. No state on this control is reset
        /// here. The chosen target is handed to GlobalModules.JumpToWindow along with this control.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ask confirmation
                Common.dlgYesNo dlg = new Common.dlgYesNo();
                dlg.MyQuestion = "Do you want to cancel DROP OFF?";
                dlg.ShowDialog();
                // The dialog is compared with the Windows Forms DialogResult enum, not the WPF
                // nullable bool. Only Yes continues, and any other answer leaves the screen as it
                // is.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    // When SettingInfo.checkPassword is set, the target is a Login built with 1.
                    // Otherwise it is a DropMain built with the current customer ID and 1.
                    if (SettingInfo.checkPassword)
                    {
                        Login target = new Login(1);
                        GlobalModules.JumpToWindow(this, target);
                    }
                    else
                    {
                        DropMain target = new DropMain(Page_customerID, 1);
                        GlobalModules.JumpToWindow(this, target);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }

        #region "Toggle Button"
        /// <summary>
        /// Every category button follows the same order: set the group, check only its own toggle,
        /// clear the buttons and their item IDs, then fill them. Clearing first is needed because
        /// a smaller category would otherwise leave the previous category's items on the trailing
        /// buttons.
        /// </summary>
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            // Page_intCurrentGroup is set first because displayItems receives it as its argument.
            // displayItems catches its own errors, so the page number and resetCount still run
            // after a failed display.
            try
            {
                Page_intCurrentGroup = 1;
                reorganizeToggleButton(1);
                // The IDs are reset on the existing wrappers before new ones are appended, so no
                // existing entry keeps an item from the category that was shown before.
                itemButtons.ForEach(x => x.ItemID = -1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                // displayItems has already set the page number to 1; it is set to 1 again here
                // after the buttons are filled.
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDC_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnDC_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence as btnDC_Click with group 2, which displayItems maps to category "20", the
        /// only category with the shirt discount rule.
        /// </summary>
        private void btnLD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 2;
                reorganizeToggleButton(2);
                itemButtons.ForEach(x => x.ItemID = -1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnLD_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnLD_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence with group 3, which displayItems maps to category "30".
        /// </summary>
        private void btnAL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 3;
                reorganizeToggleButton(3);
                itemButtons.ForEach(x => x.ItemID = -1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnAL_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnAL_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence with group 4, which displayItems maps to category "40".
        /// </summary>
        private void btnPO_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 4;
                reorganizeToggleButton(4);
                itemButtons.ForEach(x => x.ItemID = -1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnPO_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnPO_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same sequence with group 5, which displayItems maps to category "50".
        /// </summary>
        private void btnOT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 5;
                reorganizeToggleButton(5);
                itemButtons.ForEach(x => x.ItemID = -1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnOT_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnOT_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Checks only the toggle that matches the index (1 = DC, 2 = LD, 3 = AL, 4 = PO, 5 = OT)
        /// and unchecks the other four, so the five buttons act as one choice. Any other index
        /// leaves all five as they were.
        /// </summary>
        private void reorganizeToggleButton(int intButtonIndex)
        {
            try
            {
                switch (intButtonIndex)
                {
                    case 1:
                        btnDC.IsChecked = true;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        break;
                    case 2:
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = true;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        break;
                    case 3:
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = true;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        break;
                    case 4:
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = true;
                        btnOT.IsChecked = false;
                        break;
                    case 5:
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = true;
                        break;

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-reorganizeToggleButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reorganizeToggleButton() : " + ex.Message.ToString());
            }
        }
        #endregion

        #endregion

        #region "display items"
        /// <summary>
        /// Fills the item buttons for one category. It sets only the buttons it has items for and
        /// does not clear the rest, so callers clear first.
        /// </summary>
        private void displayItems(int intItemGroup)
        {
            try
            {
                String strGroupID = "";
                // Each group number maps to a category ID ten times larger, such as group 3 to
                // "30". Any number outside 1 to 5 leaves strGroupID empty, so only items with an
                // empty CategoryID would match.
                switch (intItemGroup)
                {
                    case 1:
                        strGroupID = "10";
                        break;
                    case 2:
                        strGroupID = "20";
                        break;
                    case 3:
                        strGroupID = "30";
                        break;
                    case 4:
                        strGroupID = "40";
                        break;
                    case 5:
                        strGroupID = "50";
                        break;
                }

                // The category match is an exact string comparison. LINQ's orderby is stable, so
                // items with equal DisplayOrder keep the order they have in items.
                var itemsByGroup = from item in items where (item.CategoryID == strGroupID) orderby item.DisplayOrder select item;
                // _itemsByGroup keeps every matching item, including any beyond the 24 buttons.
                _itemsByGroup = itemsByGroup.ToList<Model.Item>();

                // intCurrentItemMaxNum serves as both the index of the next button and, once the
                // loop ends, the number of buttons filled. For example, 5 matching items leave it
                // at 5, and 30 items stop it at 24.
                intCurrentItemMaxNum = 0;
                intCurrentItemPageNo = 1;

                foreach (Model.Item item in _itemsByGroup)
                {
                    // Buttons are filled in list order, so the position on screen follows
                    // DisplayOrder within the category. Buttons beyond the item count keep the
                    // cleared state and the ItemID of -1 set by the category button.
                    itemButtons[intCurrentItemMaxNum].ItemID = item.ItemID;
                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = item.Description.ToString();

                    // shirts price is controlled by the next field //
                    if (strGroupID != "20")
                    {
                        // Outside category "20" the price shown is item.Price, which readItems has
                        // already formatted and, where the customer has a price group from 1 to
                        // 10, replaced with that group's price.
                        itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                    }
                    else
                    {
                        // The description is compared in upper case, so "Shirt" and "shirts"
                        // match, but "Dress Shirt" does not.
                        if (item.Description.ToString().ToUpper() == "SHIRT" || item.Description.ToString().ToUpper() == "SHIRTS")
                        {
                            // A positive DiscountShirtAmt replaces the price. For example, 1.5 is
                            // shown as "1.50" in every culture, because the invariant culture
                            // fixes the decimal point. Zero or a negative value falls back to
                            // item.Price.
                            if (Convert.ToDecimal(customer.DiscountShirtAmt) > 0)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = customer.DiscountShirtAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                            }
                        }
                        else
                        {
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                        }
                    }


                    // Pieces is stored as text and parsed here. Text that is not a whole number in
                    // the Int16 range throws into the catch, and the buttons filled before that
                    // item keep their values.
                    itemButtons[intCurrentItemMaxNum].Pieces = (Int16)(Convert.ToInt16(item.Pieces));
                    // TaxRate is copied onto the button wrapper along with Pieces.
                    itemButtons[intCurrentItemMaxNum].TaxRate = item.TaxRate;

                    // The path is built from the process's current working directory, not the
                    // executable's folder, followed by Images\items\ and the item's ImagePath. For
                    // example, ImagePath "shirt.png" resolves to <working
                    // dir>\Images\items\shirt.png.
                    string imagePath = System.IO.Directory.GetCurrentDirectory();
                    imagePath = imagePath + @"\Images\items\";
                    imagePath = imagePath + item.ImagePath.ToString();
                    // A missing file sets both the image and ButtonImagePath to null, so the
                    // wrapper never keeps the path of a picture from an earlier item.
                    if (System.IO.File.Exists(imagePath))
                    {
                        // BitmapImage is given the absolute file path as a Uri.
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imagePath));
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = imagePath;
                    }
                    else
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = null;
                    }

                    intCurrentItemMaxNum++;

                    // The index reaches 24 after the 24th button (index 23) is filled, which is
                    // the last one, so the loop stops there even if more items match.
                    if (intCurrentItemMaxNum > 23)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Buttons filled before an error keep their new content, and the buttons after it
                // keep the cleared state.
                GlobalModules.writeMessageToFile("Drop Off - displayItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - displayItems() : " + ex.Message.ToString());
            }
        } // displayItems //

        /// <summary>
        /// Reads every active item from the item table, converts each row into a Model.Item with
        /// its prices formatted as text, chooses the price for the current customer's price group
        /// and appends it to items. customer must be set before this runs, because its PriceGroupID
        /// is read for every row.
        /// </summary>
        public void readItems()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter();

                String sqlStatement;
                // Only active rows are returned, ordered by DisplayOrder, so items starts out in
                // display order. This is the order displayItems falls back on when two items share
                // a DisplayOrder.
                sqlStatement = "Select * From item where ( Active = 'True' ) order by DisplayOrder;";
                SqlCommand cmd = new SqlCommand
                {
                    CommandText = sqlStatement,
                    CommandType = CommandType.Text,
                    Connection = Conn
                };

                adapter.SelectCommand = cmd;

                DataSet ds = new DataSet();
                // Fill opens the connection if it is closed and returns it to its earlier state,
                // then loads the result into the first table of the DataSet.
                adapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Model.Item item = new Model.Item();

                    // Each column is looked up by name. A column missing from the result throws
                    // into the catch, and the items already appended stay in the list.
                    item.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // ItemID and DisplayOrder are converted to int, and a value that cannot be
                    // converted throws into the catch.
                    item.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    item.Description = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Prices are formatted with two decimals in the current culture. For example,
                    // 2.5 becomes "2.50", but in a culture that uses a decimal comma it becomes
                    // "2,50".
                    item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                    item.Pieces = ds.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    item.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    item.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    // Tag and Active are converted to bool from the column values.
                    item.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    // TaxRate is converted to a float here and later copied onto the item button
                    // by displayItems.
                    item.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]);
                    // All price group columns are kept on the item, but only groups 1 to 10 are
                    // used below. PriceGroupPO and PriceGroupKids are read but never chosen as the
                    // price here.
                    item.PriceGroup1 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    item.PriceGroup2 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    item.PriceGroup3 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    item.PriceGroup4 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    item.PriceGroup5 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    item.PriceGroup6 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    item.PriceGroup7 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    item.PriceGroup8 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    item.PriceGroup9 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    item.PriceGroup10 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    item.PriceGroupPO = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    item.PriceGroupKids = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    item.CreateDate = ds.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    item.CreateEmpID = ds.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    item.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);

                    // Modified starts as "0" for every item loaded here.
                    item.Modified = "0";

                    // A PriceGroupID from "1" to "10" replaces Price with that group's column. For
                    // example, with a base price of "2.50" and PriceGroup3 of "2.25", a customer
                    // in group "3" gets "2.25". Any other PriceGroupID keeps the base price.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            item.Price = item.PriceGroup1;
                            break;
                        case "2":
                            item.Price = item.PriceGroup2;
                            break;
                        case "3":
                            item.Price = item.PriceGroup3;
                            break;
                        case "4":
                            item.Price = item.PriceGroup4;
                            break;
                        case "5":
                            item.Price = item.PriceGroup5;
                            break;
                        case "6":
                            item.Price = item.PriceGroup6;
                            break;
                        case "7":
                            item.Price = item.PriceGroup7;
                            break;
                        case "8":
                            item.Price = item.PriceGroup8;
                            break;
                        case "9":
                            item.Price = item.PriceGroup9;
                            break;
                        case "10":
                            item.Price = item.PriceGroup10;
                            break;
                    }

                    // Items are appended to items, which is not cleared here, and displayItems
                    // later filters this list by category.
                    items.Add(item);
                }

                // The connection is closed only on the success path.
                Conn.Close();
            }
            catch (Exception ex)
            {
                // A failure stops the loop at the failing row. Rows converted before it remain in
                // items, and the error is logged and shown.
                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        } // readItems //
        #endregion
    } // zDropTest //
}//MainModule.Drop //
