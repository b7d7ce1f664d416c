/*
 * Builds and drives the drop-off item grid. It binds 24 on-screen slots to ItemButton records,
 * loads active items from the database with the customer's price group applied, and fills the
 * slots with one category's items when a category toggle is clicked. readItems fills the shared
 * items list and addItemButtonControls fills the shared itemButtons list. displayItems reads both,
 * so both loaders must run before any category is shown. Each category handler sets
 * Page_intCurrentGroup, makes its toggle the only checked one, redraws the slots and resets the
 * page number and counts. Every method catches its own exceptions, writes the message to the log
 * file and shows it in a message box.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

using MainModule.Common;
using MainModule.Model;
using System.Data;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Clears the picture, name and price of all 24 slots. It then wraps each slot's button,
        /// image, name text and price label in an ItemButton and appends it to itemButtons in slot
        /// order, so itemButtons[0] is slot 1 and itemButtons[23] is slot 24. displayItems indexes
        /// this list by position, so the order of the Add calls is the order items appear on
        /// screen. itemButtons is appended to here and never cleared.
        /// </summary>
        private void addItemButtonControls()
        {
            try
            {
                // Images are cleared first so a slot that gets no item shows no picture; the two
                // blocks below do the same for the name text and the price label.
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

                //Add Buttons into the buttons array
                ItemButton btnTemp1 = new ItemButton();
                // displayItems later sets Text, Content and Source through these properties, so
                // each must point at this slot's own control and not at another slot's.
                btnTemp1.ButtonControl = this.btnItem1;
                btnTemp1.ButtonImage = this.img1;
                btnTemp1.LabelDescription = this.itemName1;
                btnTemp1.LabelPrice = this.itemPrice1;
                // -1 marks a slot with no item bound; displayItems overwrites it with the real
                // ItemID for each slot it fills.
                btnTemp1.ItemID = -1;
                itemButtons.Add(btnTemp1);

                ItemButton btnTemp2 = new ItemButton();
                btnTemp2.ButtonControl = this.btnItem2;
                btnTemp2.ButtonImage = this.img2;
                btnTemp2.LabelDescription = this.itemName2;
                btnTemp2.LabelPrice = this.itemPrice2;
                btnTemp2.ItemID = -1;
                itemButtons.Add(btnTemp2);

                ItemButton btnTemp3 = new ItemButton();
                btnTemp3.ButtonControl = this.btnItem3;
                btnTemp3.ButtonImage = this.img3;
                btnTemp3.LabelDescription = this.itemName3;
                btnTemp3.LabelPrice = this.itemPrice3;
                btnTemp3.ItemID = -1;
                itemButtons.Add(btnTemp3);

                ItemButton btnTemp4 = new ItemButton();
                btnTemp4.ButtonControl = this.btnItem4;
                btnTemp4.ButtonImage = this.img4;
                btnTemp4.LabelDescription = this.itemName4;
                btnTemp4.LabelPrice = this.itemPrice4;
                btnTemp4.ItemID = -1;
                itemButtons.Add(btnTemp4);

                ItemButton btnTemp5 = new ItemButton();
                btnTemp5.ButtonControl = this.btnItem5;
                btnTemp5.ButtonImage = this.img5;
                btnTemp5.LabelDescription = this.itemName5;
                btnTemp5.LabelPrice = this.itemPrice5;
                btnTemp5.ItemID = -1;
                itemButtons.Add(btnTemp5);

                ItemButton btnTemp6 = new ItemButton();
                btnTemp6.ButtonControl = this.btnItem6;
                btnTemp6.ButtonImage = this.img6;
                btnTemp6.LabelDescription = this.itemName6;
                btnTemp6.LabelPrice = this.itemPrice6;
                btnTemp6.ItemID = -1;
                itemButtons.Add(btnTemp6);

                ItemButton btnTemp7 = new ItemButton();
                btnTemp7.ButtonControl = this.btnItem7;
                btnTemp7.ButtonImage = this.img7;
                btnTemp7.LabelDescription = this.itemName7;
                btnTemp7.LabelPrice = this.itemPrice7;
                btnTemp7.ItemID = -1;
                itemButtons.Add(btnTemp7);

                ItemButton btnTemp8 = new ItemButton();
                btnTemp8.ButtonControl = this.btnItem8;
                btnTemp8.ButtonImage = this.img8;
                btnTemp8.LabelDescription = this.itemName8;
                btnTemp8.LabelPrice = this.itemPrice8;
                btnTemp8.ItemID = -1;
                itemButtons.Add(btnTemp8);

                ItemButton btnTemp9 = new ItemButton();
                btnTemp9.ButtonControl = this.btnItem9;
                btnTemp9.ButtonImage = this.img9;
                btnTemp9.LabelDescription = this.itemName9;
                btnTemp9.LabelPrice = this.itemPrice9;
                btnTemp9.ItemID = -1;
                itemButtons.Add(btnTemp9);

                ItemButton btnTemp10 = new ItemButton();
                btnTemp10.ButtonControl = this.btnItem10;
                btnTemp10.ButtonImage = this.img10;
                btnTemp10.LabelDescription = this.itemName10;
                btnTemp10.LabelPrice = this.itemPrice10;
                btnTemp10.ItemID = -1;
                itemButtons.Add(btnTemp10);

                ItemButton btnTemp11 = new ItemButton();
                btnTemp11.ButtonControl = this.btnItem11;
                btnTemp11.ButtonImage = this.img11;
                btnTemp11.LabelDescription = this.itemName11;
                btnTemp11.LabelPrice = this.itemPrice11;
                btnTemp11.ItemID = -1;
                itemButtons.Add(btnTemp11);

                ItemButton btnTemp12 = new ItemButton();
                btnTemp12.ButtonControl = this.btnItem12;
                btnTemp12.ButtonImage = this.img12;
                btnTemp12.LabelDescription = this.itemName12;
                btnTemp12.LabelPrice = this.itemPrice12;
                btnTemp12.ItemID = -1;
                itemButtons.Add(btnTemp12);

                ItemButton btnTemp13 = new ItemButton();
                btnTemp13.ButtonControl = this.btnItem13;
                btnTemp13.ButtonImage = this.img13;
                btnTemp13.LabelDescription = this.itemName13;
                btnTemp13.LabelPrice = this.itemPrice13;
                btnTemp13.ItemID = -1;
                itemButtons.Add(btnTemp13);

                ItemButton btnTemp14 = new ItemButton();
                btnTemp14.ButtonControl = this.btnItem14;
                btnTemp14.ButtonImage = this.img14;
                btnTemp14.LabelDescription = this.itemName14;
                btnTemp14.LabelPrice = this.itemPrice14;
                btnTemp14.ItemID = -1;
                itemButtons.Add(btnTemp14);

                ItemButton btnTemp15 = new ItemButton();
                btnTemp15.ButtonControl = this.btnItem15;
                btnTemp15.ButtonImage = this.img15;
                btnTemp15.LabelDescription = this.itemName15;
                btnTemp15.LabelPrice = this.itemPrice15;
                btnTemp15.ItemID = -1;
                itemButtons.Add(btnTemp15);

                ItemButton btnTemp16 = new ItemButton();
                btnTemp16.ButtonControl = this.btnItem16;
                btnTemp16.ButtonImage = this.img16;
                btnTemp16.LabelDescription = this.itemName16;
                btnTemp16.LabelPrice = this.itemPrice16;
                btnTemp16.ItemID = -1;
                itemButtons.Add(btnTemp16);

                ItemButton btnTemp17 = new ItemButton();
                btnTemp17.ButtonControl = this.btnItem17;
                btnTemp17.ButtonImage = this.img17;
                btnTemp17.LabelDescription = this.itemName17;
                btnTemp17.LabelPrice = this.itemPrice17;
                btnTemp17.ItemID = -1;
                itemButtons.Add(btnTemp17);

                ItemButton btnTemp18 = new ItemButton();
                btnTemp18.ButtonControl = this.btnItem18;
                btnTemp18.ButtonImage = this.img18;
                btnTemp18.LabelDescription = this.itemName18;
                btnTemp18.LabelPrice = this.itemPrice18;
                btnTemp18.ItemID = -1;
                itemButtons.Add(btnTemp18);

                ItemButton btnTemp19 = new ItemButton();
                btnTemp19.ButtonControl = this.btnItem19;
                btnTemp19.ButtonImage = this.img19;
                btnTemp19.LabelDescription = this.itemName19;
                btnTemp19.LabelPrice = this.itemPrice19;
                btnTemp19.ItemID = -1;
                itemButtons.Add(btnTemp19);

                ItemButton btnTemp20 = new ItemButton();
                btnTemp20.ButtonControl = this.btnItem20;
                btnTemp20.ButtonImage = this.img20;
                btnTemp20.LabelDescription = this.itemName20;
                btnTemp20.LabelPrice = this.itemPrice20;
                btnTemp20.ItemID = -1;
                itemButtons.Add(btnTemp20);

                ItemButton btnTemp21 = new ItemButton();
                btnTemp21.ButtonControl = this.btnItem21;
                btnTemp21.ButtonImage = this.img21;
                btnTemp21.LabelDescription = this.itemName21;
                btnTemp21.LabelPrice = this.itemPrice21;
                btnTemp21.ItemID = -1;
                itemButtons.Add(btnTemp21);

                ItemButton btnTemp22 = new ItemButton();
                btnTemp22.ButtonControl = this.btnItem22;
                btnTemp22.ButtonImage = this.img22;
                btnTemp22.LabelDescription = this.itemName22;
                btnTemp22.LabelPrice = this.itemPrice22;
                btnTemp22.ItemID = -1;
                itemButtons.Add(btnTemp22);

                ItemButton btnTemp23 = new ItemButton();
                btnTemp23.ButtonControl = this.btnItem23;
                btnTemp23.ButtonImage = this.img23;
                btnTemp23.LabelDescription = this.itemName23;
                btnTemp23.LabelPrice = this.itemPrice23;
                btnTemp23.ItemID = -1;
                itemButtons.Add(btnTemp23);

                ItemButton btnTemp24 = new ItemButton();
                btnTemp24.ButtonControl = this.btnItem24;
                btnTemp24.ButtonImage = this.img24;
                btnTemp24.LabelDescription = this.itemName24;
                btnTemp24.LabelPrice = this.itemPrice24;
                btnTemp24.ItemID = -1;
                itemButtons.Add(btnTemp24);
            }
            catch (Exception ex)
            {
                // If an exception stops the method partway, only the slots added before it are in
                // itemButtons. A later displayItems that reaches a missing index throws and lands
                // in its own catch.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// When DefaultUpchargePanel is "0", clicks alternate between two panels. From state 0 it
        /// places grdItemUpcharge, labels the button "Basic Upcharge" and moves to state 1. From
        /// any state 1 to 5 it places grdUpchargeBoth, labels the button "Item Upcharge" and
        /// returns to state 0. With any other option value, every click ends in state 1 with
        /// grdItemUpcharge placed and the label "Collapse -". A state outside 0 to 5 matches no
        /// case, so only the visibility change below happens.
        /// </summary>
        private void btnItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // grdItemUpcharge is made visible before the switch, whichever branch runs
                // afterwards.
                grdItemUpcharge.Visibility = Visibility.Visible;

                Button btn = sender as Button;
                String btnContent = btn.Content.ToString();

                // The option is compared as a string, so only the exact text "0" selects the
                // alternating branch.
                if (Common.Options.DefaultUpchargePanel == "0")
                {
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            // hideCurrentUpchargePanel runs while Page_intCurrentUpchargePanel
                            // still holds the old state; each case changes the state as its last
                            // step.
                            hideCurrentUpchargePanel();
                            // Both panels use the same left 492, top 292 margin, so whichever
                            // panel is shown sits in the same spot.
                            grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                            Page_intCurrentUpchargePanel = 1;
                            break;
                        case 1:
                        // States 2 to 5 are handled like 1: any non-zero state goes back to 0 in
                        // this branch.
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            hideCurrentUpchargePanel();
                            grdUpchargeBoth.Margin = new Thickness(492, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Item Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                            Page_intCurrentUpchargePanel = 0;
                            break;
                    };
                }
                else
                {
                    // In this branch both case groups do the same thing, so the result does not
                    // depend on the current state as long as it is between 0 and 5.
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            hideCurrentUpchargePanel();
                            grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Collapse -", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                            Page_intCurrentUpchargePanel = 1;
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            hideCurrentUpchargePanel();
                            grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Collapse -", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                            Page_intCurrentUpchargePanel = 1;
                            break;
                    };
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Asks for confirmation before leaving. On any answer other than Yes nothing changes and
        /// the drop-off screen stays open. On Yes it jumps to a Login screen when
        /// SettingInfo.checkPassword is set, and otherwise to DropMain with Page_customerID.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgYesNo userInput = new dlgYesNo();
                userInput.MyQuestion = "Do you want to cancel DROP OFF?";
                userInput.ShowDialog();
                // DialogResult here is the Windows Forms enum, so the check compares against
                // DialogResult.Yes rather than a WPF bool? result.
                if (userInput.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    if (Common.SettingInfo.checkPassword == true)
                    {
                        Login login = new Login(1);
                        GlobalModules.JumpToWindow(this, login);
                    }
                    else
                    {
                        DropMain main = new DropMain(Page_customerID, 1);
                        GlobalModules.JumpToWindow(this, main);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shows group 1, which displayItems maps to category "10". All five group handlers follow
        /// the same order: record the group, update the toggles, call initializeItemButtonControls,
        /// fill the slots with displayItems, then set the page to 1 and call resetCount.
        /// displayItems writes only as many slots as the group has items, so any slot it does not
        /// reach keeps what initializeItemButtonControls left. displayItems also sets
        /// intCurrentItemPageNo to 1 itself, so the assignment after it repeats that value.
        /// </summary>
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 1;

                reorganizeToggleButton(Page_intCurrentGroup);
                initializeItemButtonControls();

                displayItems(Page_intCurrentGroup);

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
        /// Same sequence as btnDC_Click for group 2, which maps to category "20". That is the only
        /// category where shirt items may show the customer's discount shirt price.
        /// </summary>
        private void btnLD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 2;

                reorganizeToggleButton(Page_intCurrentGroup);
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
        /// Same sequence as btnDC_Click for group 3, which displayItems maps to category "30".
        /// </summary>
        private void btnAL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 3;

                reorganizeToggleButton(Page_intCurrentGroup);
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
        /// Same sequence as btnDC_Click for group 4, which displayItems maps to category "40".
        /// </summary>
        private void btnPO_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 4;

                reorganizeToggleButton(Page_intCurrentGroup);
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
        /// Same sequence as btnDC_Click for group 5, which displayItems maps to category "50".
        /// </summary>
        private void btnOT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 5;

                reorganizeToggleButton(Page_intCurrentGroup);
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
        /// Sets exactly one of the five category toggles as checked and the other four as
        /// unchecked, so the bar shows a single selected group. An index outside 1 to 5 matches no
        /// case and leaves every toggle as it was.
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
        /// <summary>
        /// Shows up to 24 items of one group. Groups 1 to 5 map to CategoryID "10" to "50".
        /// Matching items are taken from items in DisplayOrder, saved in _itemsByGroup and written
        /// into itemButtons from index 0. intCurrentItemMaxNum counts the slots filled: 7 matching
        /// items leave it at 7 with slots 7 to 23 untouched. 30 items fill all 24 slots and stop at
        /// 24, and the other 6 stay only in _itemsByGroup.
        /// </summary>
        private void displayItems(int intItemGroup)
        {
            try
            {
                // Any other group number leaves strGroupID empty, so only items whose CategoryID
                // is an empty string would match.
                string strGroupID = "";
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

                // CategoryID is compared as text, so "10" matches but "010" or "10 " would not.
                var itemsDefault = items.Where(item => item.CategoryID == strGroupID).OrderBy(item => item.DisplayOrder);

                // ToList runs the query now, so _itemsByGroup keeps this group's items even if
                // items changes later.
                _itemsByGroup = itemsDefault.ToList();

                // The counter doubles as the next slot index, so it must start at 0 for the first
                // item to land in slot 1.
                intCurrentItemMaxNum = 0;
                intCurrentItemPageNo = 1;

                foreach (var item in _itemsByGroup)
                {
                    itemButtons[intCurrentItemMaxNum].ItemID = item.ItemID;
                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = item.Description.ToString();

                    // Names longer than 12 characters get a top margin of -17, lifting the label
                    // 17 units. Shorter names set it back to 0, which undoes a lift left in that
                    // slot by a previous group. Thickness is a struct, so the margin is copied,
                    // changed and assigned back; changing the copy alone would not reach the
                    // label.
                    if (item.Description.Length > 12)
                    {
                        Thickness labelMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                        labelMargin.Top = -17;
                        itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = labelMargin;
                    }
                    else
                    {
                        Thickness labelMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                        labelMargin.Top = 0;
                        itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = labelMargin;
                    }


                    // Groups other than "20" show Price as loaded. readItems has already switched
                    // that value to the customer's price-group column.
                    if (strGroupID != "20")
                    {
                        itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                    }
                    else
                    {
                        // The name is upper-cased before comparing, so "Shirt", "shirts" and
                        // "SHIRT" qualify, but "Dress Shirt" does not.
                        if (item.Description.ToString().ToUpper() == "SHIRT" || item.Description.ToString().ToUpper() == "SHIRTS")
                        {
                            // A positive DiscountShirtAmt replaces the shown price and is
                            // formatted with two decimals in the invariant culture, so 1.5 shows
                            // as "1.50" with a dot. Zero or less falls back to the item price.
                            // Only the label changes; the Item's Price stays as loaded.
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

                    // Pieces is held as text on Item and converted here. Text that is empty, not a
                    // whole number or outside Int16 range throws. The catch then ends the loop and
                    // leaves the remaining slots as they were.
                    itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(item.Pieces);
                    itemButtons[intCurrentItemMaxNum].TaxRate = item.TaxRate;

                    // The image is looked up under Images\items in the process's current working
                    // directory, which can differ from the executable's folder; ImagePath is
                    // appended to it as a relative name.
                    string appPath = Directory.GetCurrentDirectory();
                    appPath = appPath + @"\Images\items\";
                    appPath = appPath + item.ImagePath.ToString();
                    // When the file is missing, both the picture and ButtonImagePath are cleared,
                    // so a slot reused from an earlier group does not keep its old image.
                    if (File.Exists(appPath))
                    {
                        // new Uri needs an absolute path, which the current-directory prefix
                        // provides; ButtonImagePath keeps that full path.
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(appPath));
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = appPath;
                    }
                    else
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = null;
                    }

                    intCurrentItemMaxNum = intCurrentItemMaxNum + 1;

                    // After slot index 23 is filled the count reaches 24 and the loop stops,
                    // because the grid has 24 slots; later items are not shown by this method.
                    if (intCurrentItemMaxNum > 23)
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - displayItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - displayItems() : " + ex.Message.ToString());
            }


        }
        /// <summary>
        /// Loads every item row whose Active column is 'True', in DisplayOrder, into Item objects
        /// appended to items. SqlDataAdapter.Fill opens conNew when it is closed and closes it
        /// again afterwards. Each Item's Price is then replaced by the column for
        /// customer.PriceGroupID. customer must therefore be set before this runs, and a later
        /// price-group change needs a reload. items is not cleared here.
        /// </summary>
        public void readItems()
        {
            try
            {

                // displayItems sorts each category by DisplayOrder again, so this ORDER BY only
                // sets the order of the whole items list.
                SqlDataAdapter cmd = new SqlDataAdapter("Select * From item where ( Active = 'True' ) order by DisplayOrder;", conNew);                
                cmd.SelectCommand.CommandType = CommandType.Text;
                
                DataSet ds = new DataSet();
                cmd.Fill(ds);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Item itemTemp = new Item();
                    // A NULL column comes back as DBNull, whose ToString is empty, so these text
                    // fields become "" rather than null.
                    itemTemp.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // ItemID is converted strictly: a NULL or non-numeric value throws. The catch
                    // then ends the load, and rows read before it stay in items.
                    itemTemp.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    itemTemp.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    itemTemp.Description = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Money columns are formatted with two decimals in the current culture, so
                    // 12.5 becomes "12.50". Prices are kept as text from here on.
                    itemTemp.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                    itemTemp.Pieces = ds.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    itemTemp.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    // DisplayOrder, Tag, TaxRate and Active are converted with Convert, which
                    // throws on a NULL column and stops the load at that row.
                    itemTemp.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    itemTemp.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    itemTemp.PrepayPrice = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    itemTemp.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]);
                    itemTemp.PriceGroup1 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    itemTemp.PriceGroup2 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    itemTemp.PriceGroup3 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    itemTemp.PriceGroup4 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    itemTemp.PriceGroup5 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    itemTemp.PriceGroup6 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    itemTemp.PriceGroup7 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    itemTemp.PriceGroup8 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    itemTemp.PriceGroup9 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    itemTemp.PriceGroup10 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    itemTemp.PriceGroupPO = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    itemTemp.PriceGroupKids = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    itemTemp.CreateDate = ds.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    itemTemp.CreateEmpID = ds.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    itemTemp.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    itemTemp.Modified = "0";

                    // PriceGroupID "1" to "10" replaces Price with that group's column, so "3"
                    // makes Price equal PriceGroup3. Any other value, including null or "0", keeps
                    // the base Price column. PrepayPrice, PriceGroupPO and PriceGroupKids are
                    // loaded but never selected here.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            itemTemp.Price = itemTemp.PriceGroup1;
                            break;
                        case "2":
                            itemTemp.Price = itemTemp.PriceGroup2;
                            break;
                        case "3":
                            itemTemp.Price = itemTemp.PriceGroup3;
                            break;
                        case "4":
                            itemTemp.Price = itemTemp.PriceGroup4;
                            break;
                        case "5":
                            itemTemp.Price = itemTemp.PriceGroup5;
                            break;
                        case "6":
                            itemTemp.Price = itemTemp.PriceGroup6;
                            break;
                        case "7":
                            itemTemp.Price = itemTemp.PriceGroup7;
                            break;
                        case "8":
                            itemTemp.Price = itemTemp.PriceGroup8;
                            break;
                        case "9":
                            itemTemp.Price = itemTemp.PriceGroup9;
                            break;
                        case "10":
                            itemTemp.Price = itemTemp.PriceGroup10;
                            break;
                    }


                    items.Add(itemTemp);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }
    }
}
