/*
 * Drives the item-picking side of the drop-off screen. readItems loads active items from the
 * database into items, setting each Price from the customer's price group. addItemButtonControls
 * wraps the 24 fixed tile controls as ItemButton entries in itemButtons. The five group buttons
 * each pick a group number, mark the matching toggle, and call displayItems, which fills tiles in
 * list order from the items of that group. The code reads customer in both readItems and
 * displayItems, so customer must be set first. Every handler logs and shows its own errors and
 * does not rethrow them.
 */
namespace MainModule.Drop
{
    using System;
    using System.Windows;
	using System.Windows.Media.Imaging;
	using System.Windows.Controls;
	using System.Linq;
	using System.Data;
	using System.Data.SqlClient;
	using System.ServiceProcess;
	using System.Net.NetworkInformation;
	using System.Speech.Synthesis;
    using System.Windows.Markup;
	using System.Printing;
	using System.Management;
	using MainModule.Common;
	using MainModule.Model;
	using System.Drawing.Printing;
	using System.IO;

    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Blanks all 24 tiles, then appends one ItemButton per tile to itemButtons in tile order.
        /// Index k of the list therefore matches btnItem(k+1), img(k+1), itemName(k+1) and
        /// itemPrice(k+1), and displayItems depends on that order when it fills slots from index 0.
        /// </summary>
        void addItemButtonControls()
        {
            // The image, name and price controls are cleared before they are wrapped, so a tile
            // that displayItems never fills shows no picture, no text and no price.
            try {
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

                // Each block links one tile's button, image, description text and price label into
                // one ItemButton. displayItems can then change a tile through a single list index.
                ItemButton newItem1 = new ItemButton();
                newItem1.ButtonControl = btnItem1;
                newItem1.ButtonImage = img1;
                newItem1.LabelDescription = itemName1;
                newItem1.LabelPrice = itemPrice1;
                // -1 is the placeholder ID until displayItems writes a real item ID into this
                // slot.
                newItem1.ItemID = -1;
                itemButtons.Add(newItem1);

                ItemButton newItem2 = new ItemButton();
                newItem2.ButtonControl = btnItem2;
                newItem2.ButtonImage = img2;
                newItem2.LabelDescription = itemName2;
                newItem2.LabelPrice = itemPrice2;
                newItem2.ItemID = -1;
                itemButtons.Add(newItem2);

                ItemButton newItem3 = new ItemButton();
                newItem3.ButtonControl = btnItem3;
                newItem3.ButtonImage = img3;
                newItem3.LabelDescription = itemName3;
                newItem3.LabelPrice = itemPrice3;
                newItem3.ItemID = -1;
                itemButtons.Add(newItem3);

                ItemButton newItem4 = new ItemButton();
                newItem4.ButtonControl = btnItem4;
                newItem4.ButtonImage = img4;
                newItem4.LabelDescription = itemName4;
                newItem4.LabelPrice = itemPrice4;
                newItem4.ItemID = -1;
                itemButtons.Add(newItem4);

                ItemButton newItem5 = new ItemButton();
                newItem5.ButtonControl = btnItem5;
                newItem5.ButtonImage = img5;
                newItem5.LabelDescription = itemName5;
                newItem5.LabelPrice = itemPrice5;
                newItem5.ItemID = -1;
                itemButtons.Add(newItem5);

                ItemButton newItem6 = new ItemButton();
                newItem6.ButtonControl = btnItem6;
                newItem6.ButtonImage = img6;
                newItem6.LabelDescription = itemName6;
                newItem6.LabelPrice = itemPrice6;
                newItem6.ItemID = -1;
                itemButtons.Add(newItem6);

                ItemButton newItem7 = new ItemButton();
                newItem7.ButtonControl = btnItem7;
                newItem7.ButtonImage = img7;
                newItem7.LabelDescription = itemName7;
                newItem7.LabelPrice = itemPrice7;
                newItem7.ItemID = -1;
                itemButtons.Add(newItem7);

                ItemButton newItem8 = new ItemButton();
                newItem8.ButtonControl = btnItem8;
                newItem8.ButtonImage = img8;
                newItem8.LabelDescription = itemName8;
                newItem8.LabelPrice = itemPrice8;
                newItem8.ItemID = -1;
                itemButtons.Add(newItem8);

                ItemButton newItem9 = new ItemButton();
                newItem9.ButtonControl = btnItem9;
                newItem9.ButtonImage = img9;
                newItem9.LabelDescription = itemName9;
                newItem9.LabelPrice = itemPrice9;
                newItem9.ItemID = -1;
                itemButtons.Add(newItem9);

                ItemButton newItem10 = new ItemButton();
                newItem10.ButtonControl = btnItem10;
                newItem10.ButtonImage = img10;
                newItem10.LabelDescription = itemName10;
                newItem10.LabelPrice = itemPrice10;
                newItem10.ItemID = -1;
                itemButtons.Add(newItem10);

                ItemButton newItem11 = new ItemButton();
                newItem11.ButtonControl = btnItem11;
                newItem11.ButtonImage = img11;
                newItem11.LabelDescription = itemName11;
                newItem11.LabelPrice = itemPrice11;
                newItem11.ItemID = -1;
                itemButtons.Add(newItem11);

                ItemButton newItem12 = new ItemButton();
                newItem12.ButtonControl = btnItem12;
                newItem12.ButtonImage = img12;
                newItem12.LabelDescription = itemName12;
                newItem12.LabelPrice = itemPrice12;
                newItem12.ItemID = -1;
                itemButtons.Add(newItem12);

                ItemButton newItem13 = new ItemButton();
                newItem13.ButtonControl = btnItem13;
                newItem13.ButtonImage = img13;
                newItem13.LabelDescription = itemName13;
                newItem13.LabelPrice = itemPrice13;
                newItem13.ItemID = -1;
                itemButtons.Add(newItem13);

                ItemButton newItem14 = new ItemButton();
                newItem14.ButtonControl = btnItem14;
                newItem14.ButtonImage = img14;
                newItem14.LabelDescription = itemName14;
                newItem14.LabelPrice = itemPrice14;
                newItem14.ItemID = -1;
                itemButtons.Add(newItem14);

                ItemButton newItem15 = new ItemButton();
                newItem15.ButtonControl = btnItem15;
                newItem15.ButtonImage = img15;
                newItem15.LabelDescription = itemName15;
                newItem15.LabelPrice = itemPrice15;
                newItem15.ItemID = -1;
                itemButtons.Add(newItem15);

                ItemButton newItem16 = new ItemButton();
                newItem16.ButtonControl = btnItem16;
                newItem16.ButtonImage = img16;
                newItem16.LabelDescription = itemName16;
                newItem16.LabelPrice = itemPrice16;
                newItem16.ItemID = -1;
                itemButtons.Add(newItem16);

                ItemButton newItem17 = new ItemButton();
                newItem17.ButtonControl = btnItem17;
                newItem17.ButtonImage = img17;
                newItem17.LabelDescription = itemName17;
                newItem17.LabelPrice = itemPrice17;
                newItem17.ItemID = -1;
                itemButtons.Add(newItem17);

                ItemButton newItem18 = new ItemButton();
                newItem18.ButtonControl = btnItem18;
                newItem18.ButtonImage = img18;
                newItem18.LabelDescription = itemName18;
                newItem18.LabelPrice = itemPrice18;
                newItem18.ItemID = -1;
                itemButtons.Add(newItem18);

                ItemButton newItem19 = new ItemButton();
                newItem19.ButtonControl = btnItem19;
                newItem19.ButtonImage = img19;
                newItem19.LabelDescription = itemName19;
                newItem19.LabelPrice = itemPrice19;
                newItem19.ItemID = -1;
                itemButtons.Add(newItem19);

                ItemButton newItem20 = new ItemButton();
                newItem20.ButtonControl = btnItem20;
                newItem20.ButtonImage = img20;
                newItem20.LabelDescription = itemName20;
                newItem20.LabelPrice = itemPrice20;
                newItem20.ItemID = -1;
                itemButtons.Add(newItem20);

                ItemButton newItem21 = new ItemButton();
                newItem21.ButtonControl = btnItem21;
                newItem21.ButtonImage = img21;
                newItem21.LabelDescription = itemName21;
                newItem21.LabelPrice = itemPrice21;
                newItem21.ItemID = -1;
                itemButtons.Add(newItem21);

                ItemButton newItem22 = new ItemButton();
                newItem22.ButtonControl = btnItem22;
                newItem22.ButtonImage = img22;
                newItem22.LabelDescription = itemName22;
                newItem22.LabelPrice = itemPrice22;
                newItem22.ItemID = -1;
                itemButtons.Add(newItem22);

                ItemButton newItem23 = new ItemButton();
                newItem23.ButtonControl = btnItem23;
                newItem23.ButtonImage = img23;
                newItem23.LabelDescription = itemName23;
                newItem23.LabelPrice = itemPrice23;
                newItem23.ItemID = -1;
                itemButtons.Add(newItem23);

                ItemButton newItem24 = new ItemButton();
                newItem24.ButtonControl = btnItem24;
                newItem24.ButtonImage = img24;
                newItem24.LabelDescription = itemName24;
                newItem24.LabelPrice = itemPrice24;
                newItem24.ItemID = -1;
                itemButtons.Add(newItem24);
            }catch(Exception Ex)
            {
                // Any failure while wiring the tiles is written to the log file and shown in a
                // message box. The entries added before the failure stay in itemButtons.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + Ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + Ex.Message.ToString());
            }
            
        }

		/// <summary>
		/// Switches the upcharge area between two grids and relabels btnItemUpcharge.
		/// Page_intCurrentUpchargePanel records which panel is current, and
		/// hideCurrentUpchargePanel is always called before another grid is moved into place.
		/// </summary>
		private void btnItemUpcharge_Click(object sender, RoutedEventArgs e)
		{ 
			try {
                (sender as Button).Content.ToString();
                // When the option is "0", clicks alternate between grdItemUpcharge and
                // grdUpchargeBoth. Under any other value, every click shows grdItemUpcharge with a
                // "Collapse -" label.
                if (Common.Options.DefaultUpchargePanel == "0")
                {
                    // Any state value outside 0–5 matches no case, so the click changes nothing.
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            {
                                hideCurrentUpchargePanel();

                                // Setting the margin places the grid at left 492, top 292 within
                                // its container.
                                grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                                // The label names the other panel. In state 1 the button reads
                                // "Basic Upcharge", and the next click takes the 1–5 branch to
                                // show grdUpchargeBoth.
                                btnItemUpcharge.Content = new TextBlock()
                                {
                                    Text = "Basic Upcharge",
                                    TextAlignment = TextAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap
                                };
                                Page_intCurrentUpchargePanel = 1;
                                break;
                            }
                        // States 1 to 5 all return to grdUpchargeBoth and reset the state to 0, so
                        // the next click goes back to case 0.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            {
                                hideCurrentUpchargePanel();
                                grdUpchargeBoth.Margin = new Thickness(492, 292, 0, 0);
                                btnItemUpcharge.Content = new TextBlock()
                                {
                                    Text = "Item Upcharge",
                                    TextAlignment = TextAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap
                                };
                                // Resetting to 0 makes the next click show grdItemUpcharge again,
                                // which completes the two-step cycle.
                                Page_intCurrentUpchargePanel = 0;
                                break;
                            }
                    }
                }
                else
                {
                    // In this mode both branches do the same thing: hide the current panel, place
                    // grdItemUpcharge, and set the state to 1.
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            {
                                hideCurrentUpchargePanel();

                                grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                                btnItemUpcharge.Content = new TextBlock()
                                {
                                    Text = "Collapse -",
                                    TextAlignment = TextAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap
                                };
                                Page_intCurrentUpchargePanel = 1;
                                break;
                            }
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            {
                                hideCurrentUpchargePanel();

                                grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
                                btnItemUpcharge.Content = new TextBlock()
                                {
                                    Text = "Collapse -",
                                    TextAlignment = TextAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap
                                };
                                // Because the state stays 1, repeated clicks keep taking this
                                // branch and re-placing the same grid.
                                Page_intCurrentUpchargePanel = 1;
                                break;
                            }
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
		/// Asks for confirmation before leaving the drop-off screen. Answering No closes the dialog
		/// and leaves the screen as it is.
		/// </summary>
		private void btnReturn_Click(object sender, RoutedEventArgs e) {
            
            try
            {
                dlgYesNo dlg = new dlgYesNo();
                dlg.MyQuestion = "Do you want to cancel DROP OFF?";
                // ShowDialog blocks until the user answers, so DialogResult is set when the next
                // line reads it.
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    // When the password setting is on, the user goes to the login page instead of
                    // straight back to the customer's main page.
                    if (SettingInfo.checkPassword)
                    {
                        Login loginPage = new Login(1);
                        GlobalModules.JumpToWindow(this, loginPage);
                    }
                    else
                    {
                        // Page_customerID is passed along so that DropMain opens for the same
                        // customer.
                        DropMain MainPage = new DropMain(Page_customerID, 1);
                        GlobalModules.JumpToWindow(this, MainPage);
                    }   
                }
			}
			catch (Exception ex)
			{
				// Errors here are logged and shown, and the screen stays where it was.
				GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
			}
            
        }

       
		/// <summary>
		/// Selects group 1, which displayItems maps to category "10". The toggles are updated
		/// first, then the tiles are refilled, the page number is reset, and resetCount runs last.
		/// </summary>
		private void btnDC_Click(object sender, RoutedEventArgs e)
		{

			try {
                Page_intCurrentGroup = 1;
                reorganizeToggleButton(Page_intCurrentGroup);
                // This call comes before displayItems, which then writes only as many slots as the
                // group has items, up to 24.
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;       // menu group change, so page should be reset to 1
                resetCount();                   //초기화 
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-btnDC_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnDC_Click() : " + ex.Message.ToString());
			}
            
        }

        /// <summary>
        /// Group 2 maps to category "20". It is the only group in which a tile named SHIRT or
        /// SHIRTS can show the customer's discounted shirt price.
        /// </summary>
        private void btnLD_Click(object sender, RoutedEventArgs e)
		{

			try {
                Page_intCurrentGroup = 2;
                reorganizeToggleButton(Page_intCurrentGroup);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;       // menu group change, so page should be reset to 1
                resetCount();                   //초기화 
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-btnLD_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnLD_Click() : " + ex.Message.ToString());
			}
            
        }

        /// <summary>
        /// Group 3 maps to category "30". Otherwise it follows the same steps as the other group
        /// handlers.
        /// </summary>
        private void btnAL_Click(object sender, RoutedEventArgs e)
        {

			try {
                Page_intCurrentGroup = 3;
                reorganizeToggleButton(Page_intCurrentGroup);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;       // menu group change, so page should be reset to 1
                resetCount();                   //초기화 
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-btnAL_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnAL_Click() : " + ex.Message.ToString());
			}
            
        }

        /// <summary>
        /// Group 4 reads the same category "10" as group 1. displayItems adds 90000 to each ID and
        /// shows PriceGroupPO instead of Price for this group.
        /// </summary>
        private void btnPO_Click(object sender, RoutedEventArgs e)
		{

			try {
                Page_intCurrentGroup = 4;
                reorganizeToggleButton(Page_intCurrentGroup);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;       // menu group change, so page should be reset to 1
                resetCount();                   //초기화 
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-btnPO_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnPO_Click() : " + ex.Message.ToString());
			}
            
        }

        /// <summary>
        /// Group 5 maps to category "50".
        /// </summary>
        private void btnOT_Click(object sender, RoutedEventArgs e)
		{

			try {
                Page_intCurrentGroup = 5;
                reorganizeToggleButton(Page_intCurrentGroup);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);
                intCurrentItemPageNo = 1;       // menu group change, so page should be reset to 1
                resetCount();                   //초기화 
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-btnOT_Click() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-btnOT_Click() : " + ex.Message.ToString());
			}
            
        }

        /// <summary>
        /// Leaves exactly one of the five group toggles checked, matching the group number. For
        /// example, 3 checks btnAL and unchecks the other four.
        /// </summary>
        private void reorganizeToggleButton(int intButtonIndex)
		{

			try {
                // A number outside 1–5 matches no case and leaves every toggle as it was.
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
        /// Fills the tiles for one group from the items loaded by readItems. It filters by
        /// category, sorts by DisplayOrder, and writes each item's ID, name, price, pieces, tax
        /// rate and image into the next itemButtons slot. It stops after 24.
        /// </summary>
        private void displayItems(int intItemGroup)
		{

			try {
                string strGroupID = "";
                // Group numbers map to category IDs stored as strings. Groups 1 and 4 both use
                // "10" and differ only in the ID offset and the price column shown.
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
                        strGroupID = "10";
                        break;
                    case 5:
                        strGroupID = "50";
                        break;
                    default:
                        break;
                }

                // The CategoryID comparison is an exact, case-sensitive string match. OrderBy
                // sorts by DisplayOrder ascending and keeps the loaded order for ties.
                var itemByGroup = items.Where(item => item.CategoryID == strGroupID)
                                        .OrderBy(item => item.DisplayOrder);

                // The filtered and sorted list is kept in _itemsByGroup, so the tiles shown are
                // the first 24 entries of that list.
                _itemsByGroup = itemByGroup.ToList();

                // intCurrentItemMaxNum is both the next slot to fill and, when the loop ends, the
                // number of filled slots. For example, 30 matching items leave it at 24, and 5
                // items leave it at 5.
                intCurrentItemMaxNum = 0;
                intCurrentItemPageNo = 1;

                foreach (MainModule.Model.Item row in _itemsByGroup)
                {
                    // Group 4 offsets IDs so they differ from the group 1 IDs of the same rows.
                    // For example, item 105 is stored as 90105.
                    if (intItemGroup != 4)
                        itemButtons[intCurrentItemMaxNum].ItemID = row.ItemID;
                    else
                        itemButtons[intCurrentItemMaxNum].ItemID = row.ItemID + 90000;

                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = row.Description.ToString();
                    // Names longer than 10 characters get their label raised by 17. For example,
                    // "Long Sleeve Shirt" (17 characters) gets Top -17, and "Pants" gets Top 0.
                    if (row.Description.Length > 10)
                    {
                        Thickness margin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                        margin.Top = -17;
                        itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = margin;
                    }
                    else
                    {
                        // The margin is reset to 0 explicitly because the same label is reused
                        // across groups and would otherwise keep a -17 left by an earlier long
                        // name.
                        Thickness margin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                        margin.Top = 0;
                        itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = margin;
                    }
                    // Only category "20" gets the shirt check. Every other group shows Price,
                    // except group 4, which shows PriceGroupPO.
                    if (strGroupID != "20")
                    {
                        if (intItemGroup != 4)
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = row.Price.ToString();
                        else
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = row.PriceGroupPO.ToString();
                    }
                    else    // if it is a cloth list
                    {
                        // The match ignores case through ToUpper, so "Shirt" and "shirts" both
                        // count, but "Dress Shirt" does not.
                        if (row.Description.ToString().ToUpper() == "SHIRT" || row.Description.ToString().ToUpper() == "SHIRTS")    // if it is a shirt
                        {
                            // A positive customer shirt amount overrides the item price and is
                            // formatted with two decimals in the invariant culture. For example,
                            // 1.5 shows as "1.50".
                            if (Convert.ToDecimal(customer.DiscountShirtAmt) > 0)     // if it is not default shirt price
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = customer.DiscountShirtAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            else
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = row.Price.ToString();
                        }
                        else
                        {
                            // row.Price may already be the customer's price-group value, because
                            // readItems replaced it while loading.
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = row.Price.ToString();
                        }
                    }

                    // Pieces is held as a string. A non-numeric value throws, and the catch below
                    // then ends filling at this slot, leaving later tiles unset.
                    itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(row.Pieces);
                    itemButtons[intCurrentItemMaxNum].TaxRate = row.TaxRate;
                    // Images are looked up under Images\items in the process's current working
                    // directory, joined with the item's ImagePath.
                    string path = Directory.GetCurrentDirectory();
                    path += "\\Images\\items\\";

                    path += row.ImagePath.ToString();

                    // If the file is missing, both the image and the stored path are cleared. This
                    // way the tile does not keep the previous group's picture.
                    if (File.Exists(path))
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(path));
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = path;
                    }
                    else
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = null;
                    }
                    // The increment comes before the limit test, so after the 24th item the
                    // counter is 24, the test 24 > 23 is true, and the loop stops with slots 0–23
                    // filled.
                    intCurrentItemMaxNum++;
                    if (intCurrentItemMaxNum > 23)   // show 24 items maximum
                        break;
                }
			}
			catch (Exception ex)
			{
				// An exception ends filling at the current slot. Slots already written keep their
				// values.
				GlobalModules.writeMessageToFile("Drop Off - displayItems() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - displayItems() : " + ex.Message.ToString());
			}
            
        }

		/// <summary>
		/// Loads every active item row, ordered by DisplayOrder, into items as Item objects. Each
		/// item's Price is replaced by the column for customer.PriceGroupID, so customer must be
		/// set before this runs.
		/// </summary>
		public void readItems() {
            try
            {
                SqlConnection con = new SqlConnection(connectionString);
                // The query returns every column of active rows, and each row is mapped to an Item
                // by column name below.
                SqlCommand command = new SqlCommand("Select * From item where ( Active = 'True' ) order by DisplayOrder;", con);
                command.CommandType = CommandType.Text;
                SqlDataAdapter SDA = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // Fill opens the connection itself when it is closed and puts all result rows into
                // the first table of ds.
                SDA.Fill(ds);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Item newitem = new Item();
                    newitem.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // ItemID, DisplayOrder, Tag, TaxRate and Active are converted directly. A row
                    // with a null or unconvertible value there throws, and the loop ends with
                    // earlier rows already added.
                    newitem.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    newitem.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    newitem.Description = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Money columns are formatted with two decimals using the current culture. For
                    // example, a stored 12.5 becomes "12.50".
                    newitem.Price = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                    newitem.Pieces = ds.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    newitem.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    newitem.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    newitem.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    newitem.PrepayPrice = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    newitem.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]);
                    newitem.PriceGroup1 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    newitem.PriceGroup2 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    newitem.PriceGroup3 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    newitem.PriceGroup4 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    newitem.PriceGroup5 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    newitem.PriceGroup6 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    newitem.PriceGroup7 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    newitem.PriceGroup8 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    newitem.PriceGroup9 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    newitem.PriceGroup10 = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    newitem.PriceGroupPO = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    newitem.PriceGroupKids = String.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    newitem.CreateDate = ds.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    newitem.CreateEmpID = ds.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    newitem.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    // Each loaded item starts with Modified set to "0".
                    newitem.Modified = "0";

                    // Price groups "1" to "10" replace Price with that group's column. For
                    // example, a customer in group "3" sees PriceGroup3 for every item. Any other
                    // PriceGroupID keeps the base Price column.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            newitem.Price = newitem.PriceGroup1;
                            break;
                        case "2":
                            newitem.Price = newitem.PriceGroup2;
                            break;
                        case "3":
                            newitem.Price = newitem.PriceGroup3;
                            break;
                        case "4":
                            newitem.Price = newitem.PriceGroup4;
                            break;
                        case "5":
                            newitem.Price = newitem.PriceGroup5;
                            break;
                        case "6":
                            newitem.Price = newitem.PriceGroup6;
                            break;
                        case "7":
                            newitem.Price = newitem.PriceGroup7;
                            break;
                        case "8":
                            newitem.Price = newitem.PriceGroup8;
                            break;
                        case "9":
                            newitem.Price = newitem.PriceGroup9;
                            break;
                        case "10":
                            newitem.Price = newitem.PriceGroup10;
                            break;
                        default:
                            break;
                    }

                    // Items are appended, so rows from any earlier call to this method stay in the
                    // list as well.
                    items.Add(newitem);

                }
                con.Close();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown. items keeps whatever rows were added
                // before the exception.
                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }

    }
}
