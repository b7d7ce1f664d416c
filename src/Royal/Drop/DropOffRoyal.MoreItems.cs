/*
 * Drives the drop-off screen's overflow item grid and its upcharge side panels. btnMoreItems_Click
 * and btnMoreNext_Click page through the items in categories 10, 20 and 50. They fill the shared
 * itemButtonNs slots from _itemsByGroup and track the position in CurrentItemMaxNum and
 * CurrentItemPageNo; btnMoreItemCancel_Click hides the grid again. Each mode button stores
 * Page_MoreUpchargeMode, then recolors the upcharge buttons and fills them, so the mode must be
 * stored before buttonBackColorChange reads it. readItemUpchargesTemplate loads active template
 * rows from the database into itemUpchargesTemplate, the initialize methods bind five
 * label-and-button slots per upcharge group, and putColorToButtons and convertColor turn color
 * names into WPF brushes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {        
        #region Upcharges
        /// <summary>
        /// Opens the overflow grid at page 1; displayMoreItems(1) also resets CurrentItemMaxNum to
        /// 20, so reopening always starts from the same first slice.
        /// </summary>
        private void btnMoreItems_Click(object sender, RoutedEventArgs e)
        {
            CurrentItemPageNo = 1;
            // Moves the grid to its on-screen position; btnMoreItemCancel_Click pushes it back
            // down with a large top margin when hiding it.
            grdMoreItem.Margin = new Thickness(322, 58, 0, 0);
            grdMoreItem.Visibility = Visibility.Visible;
            // Passing page 1 is what makes displayMoreItems restart at list index 20 instead of
            // continuing from the last position.
            displayMoreItems(CurrentItemPageNo);

        }

        /// <summary>
        /// Fills the itemButtonNs slots with one page of up to 54 items, starting at the list index
        /// held in CurrentItemMaxNum. Paging depends on CurrentItemMaxNum rather than on the page
        /// number, except that page 1 forces a restart at index 20.
        /// </summary>
        private void displayMoreItems(int parPageNo)
        {
            try
            {
                // Resets the slot controls before any are refilled; slots past the last item on a
                // short page keep whatever this leaves in them.
                initializeItemNButtonControls();

                //categoryID 10, 20, 50
                var temp = from item in items
                           where item.CategoryID == "10" || item.CategoryID == "20" || item.CategoryID == "50"
                           orderby item.DisplayOrder
                           select item;

                // The category filter compares strings, so only the exact texts "10", "20" and
                // "50" match; the list is rebuilt from items on every call, ordered by
                // DisplayOrder.
                _itemsByGroup = temp.ToList();

                CurrentItemPageNo = parPageNo;

                // LoopItemNum holds the list index of the page's first item, so CurrentItemMaxNum
                // - LoopItemNum is the slot index, running from 0 upward.
                int LoopItemNum = 20;

                // Restart case: page 1 requested, or the previous page reached the end of the
                // list. Example with 100 items: page 1 fills items 20 to 73 into slots 0 to 53 and
                // leaves CurrentItemMaxNum at 74. Page 2 fills items 74 to 99 into slots 0 to 25
                // and leaves it at 100. The next request finds 100 >= 100 and wraps back to page
                // 1.
                if (parPageNo == 1 || CurrentItemMaxNum >= _itemsByGroup.Count())
                {
                    LoopItemNum = 20;
                    // Indexes 0 to 19 of the filtered list are never placed in these slots; the
                    // first page always begins at index 20.
                    CurrentItemMaxNum = 20;
                    CurrentItemPageNo = 1;
                }
                else if (parPageNo != 1)
                {
                    // Continuation case: the page begins at the index where the last page stopped.
                    LoopItemNum = CurrentItemMaxNum;
                    CurrentItemPageNo = parPageNo;
                }

                // With 20 or fewer matching items the loop body never runs and no slot is filled.
                for (int k = CurrentItemMaxNum; k < _itemsByGroup.Count(); k++)
                {
                    // The category filter above guarantees one of "10", "20" or "50", so the Int16
                    // conversion always has a numeric string to parse.
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].CategoryID = Convert.ToInt16(_itemsByGroup[k].CategoryID);
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].ItemID = _itemsByGroup[k].ItemID;
                    //set button labels & text
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].LabelDescription.Text = _itemsByGroup[k].Description.ToString();

                    if (itemButtonNs[CurrentItemMaxNum - LoopItemNum].LabelDescription.Text.ToString().ToUpper() == "TABLECLOTH")
                    {
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].LabelDescription.Text.ToString().Replace("TABLECLOTH", "TABLE\nCLOTH");
                    }

                    // Short descriptions get a 6-unit top margin: length 7 or less, or exactly 8
                    // when the description holds a space or a lowercase i. For example, "SHIRT"
                    // and "WOOL SKT" qualify and "TROUSERS" does not. This loop sets the margin
                    // but does not reset it for longer descriptions.
                    if (_itemsByGroup[k].Description.Length <= 7 || (_itemsByGroup[k].Description.Length == 8 && (_itemsByGroup[k].Description.Contains(" ") || _itemsByGroup[k].Description.Contains("i"))))
                    {
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].LabelDescription.Margin = new Thickness(0, 6, 0, 0);
                    }
                    // The price goes in as the raw value from the item list. Pieces must be
                    // numeric, or Convert.ToInt16 throws and the catch below ends the page early.
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].LabelPrice.Content = _itemsByGroup[k].Price;
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].Pieces = Convert.ToInt16(_itemsByGroup[k].Pieces);
                    itemButtonNs[CurrentItemMaxNum - LoopItemNum].TaxRate = _itemsByGroup[k].TaxRate;
                    //set button image
                    string sImagePath = Directory.GetCurrentDirectory();
                    // Image files are looked up under Images\items beneath the process's current
                    // working directory, so the resolved path follows any change of working
                    // directory.
                    sImagePath = sImagePath + "\\Images\\items\\";            // directory = drop; imgLocation = images\items\ ; imgfile = imgName
                    sImagePath = sImagePath + _itemsByGroup[k].ImagePath.ToString();

                    // A missing file clears both the image and the stored path, so a slot reused
                    // from an earlier page does not keep showing the previous item's picture.
                    if (File.Exists(sImagePath))
                    {
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].ButtonImage.Source = new BitmapImage(new Uri(sImagePath));
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].ButtonImagePath = sImagePath;
                    }
                    else
                    {
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].ButtonImage.Source = null;
                        itemButtonNs[CurrentItemMaxNum - LoopItemNum].ButtonImagePath = null;
                    }
                    //------------------------------------------------------------------
                    CurrentItemMaxNum++;
                    //After 54 items show
                    if (CurrentItemMaxNum > (LoopItemNum + 53) || CurrentItemMaxNum >= _itemsByGroup.Count())
                    {
                        // Stops after 54 slots, when CurrentItemMaxNum has run from LoopItemNum to
                        // LoopItemNum + 54, or at the end of the list. This leaves
                        // CurrentItemMaxNum at the next unshown index for btnMoreNext_Click.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops filling mid-page, and slots already written stay as they
                // are; the error is both logged and shown to the user.
                GlobalModules.writeMessageToFile("R - Drop Off - displayItems() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off - displayItems() : " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Page number 0 marks the grid as closed; the slot colors are reset before the grid is
        /// moved off-screen and hidden.
        /// </summary>
        private void btnMoreItemCancel_Click(object sender, RoutedEventArgs e)
        {
            CurrentItemPageNo = 0;
            resetItemNButtonColor();
            // The top margin of 766 moves the grid below its visible position as well as hiding
            // it.
            grdMoreItem.Margin = new Thickness(322, 766, 0, 731);
            grdMoreItem.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Paints all 24 upcharge panel buttons (22 numbered slots plus the more and cancel
        /// buttons) with one color chosen by Page_MoreUpchargeMode. A mode outside 1 to 6 leaves
        /// the opaque black default. Every button shares the same brush instance, so changing that
        /// brush later would change them all at once.
        /// </summary>
        private void buttonBackColorChange()
        {
            Brush brColor = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            switch (Page_MoreUpchargeMode)
            {
                case 1://Fabric
                    brColor = new SolidColorBrush(Color.FromArgb(255, 156, 200, 245));
                    break;
                case 2://Color
                    brColor = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    break;
                case 3://Misce
                    brColor = new SolidColorBrush(Color.FromArgb(255, 243, 243, 128));
                    break;
                case 4://Alter
                    brColor = new SolidColorBrush(Color.FromArgb(255, 247, 198, 193));
                    break;
                case 5://Brand
                    brColor = new SolidColorBrush(Color.FromArgb(255, 181, 245, 164));
                    break;
                case 6://Functions
                    brColor = new SolidColorBrush(Color.FromArgb(255, 58, 105, 159));
                    break;
            }

            btnUpchargeMore1.Background = brColor;
            btnUpchargeMore2.Background = brColor;
            btnUpchargeMore3.Background = brColor;
            btnUpchargeMore4.Background = brColor;
            btnUpchargeMore5.Background = brColor;
            btnUpchargeMore6.Background = brColor;
            btnUpchargeMore7.Background = brColor;
            btnUpchargeMore8.Background = brColor;
            btnUpchargeMore9.Background = brColor;
            btnUpchargeMore10.Background = brColor;
            btnUpchargeMore11.Background = brColor;
            btnUpchargeMore12.Background = brColor;
            btnUpchargeMore13.Background = brColor;
            btnUpchargeMore14.Background = brColor;
            btnUpchargeMore15.Background = brColor;
            btnUpchargeMore16.Background = brColor;
            btnUpchargeMore17.Background = brColor;
            btnUpchargeMore18.Background = brColor;
            btnUpchargeMore19.Background = brColor;
            btnUpchargeMore20.Background = brColor;
            btnUpchargeMore21.Background = brColor;
            btnUpchargeMore22.Background = brColor;
            btnMoreMore.Background = brColor;
            btnMoreCancel.Background = brColor;
        }
        /// <summary>
        /// The mode handlers below follow one sequence: store the mode, recolor, shrink dgInvoice
        /// to 206 and move grdMore into view, reset that group's page to 0, then fill the buttons.
        /// Recoloring reads Page_MoreUpchargeMode, so the mode must be set first.
        /// </summary>
        private void btnFabricMore_Click(object sender, RoutedEventArgs e)
        {
            Page_MoreUpchargeMode = 1;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            intFabricCurrentPageNo = 0;
            assignFabricsToMoreButton(intFabricCurrentPageNo);
            
        }
        private void btnColorMore_Click(object sender, RoutedEventArgs e)
        {
            Page_MoreUpchargeMode = 2;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            intColorCurrentPageNo = 0;
            assignColorsToMoreButton(intColorCurrentPageNo);
        }
        private void btnMisceMore_Click(object sender, RoutedEventArgs e)
        {
            Page_MoreUpchargeMode = 3;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            intMisceCurrentPageNo = 0;
            assignMiscesToMoreButton(intMisceCurrentPageNo);
        }
        private void btnAlterMore_Click(object sender, RoutedEventArgs e)
        {
            Page_MoreUpchargeMode = 4;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            intAlterCurrentPageNo = 0;
            assignAltersToMoreButton(intAlterCurrentPageNo);
        }
        /// <summary>
        /// Selects mode 5, resets the brand page and fills the slots from the brand list.
        /// </summary>
        private void btnOthersMore_Click(object sender, RoutedEventArgs e)
        {
            Page_MoreUpchargeMode = 5;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            intBrandCurrentPageNo = 0;
            assignBrandsToMoreButton(intBrandCurrentPageNo);
        }
        /// <summary>
        /// Only this handler writes a history entry, built from the customer's phone parts and
        /// name, before switching to mode 6. It passes -9 as the page argument instead of a stored
        /// page number.
        /// </summary>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => 000 : Functions More");
            Page_MoreUpchargeMode = 6;
            buttonBackColorChange();
            dgInvoice.Height = 206;
            grdMore.Margin = new Thickness(5, 275, 0, 0);
            assignFunctionsToMoreButton(-9);
        }
        /// <summary>
        /// Clears the slot highlighting first, then asks for the next page. The slice shown comes
        /// from CurrentItemMaxNum, which wraps to the first page once the list is exhausted.
        /// </summary>
        private void btnMoreNext_Click(object sender, RoutedEventArgs e)
        {
            resetItemNButtonColor();
            displayMoreItems(CurrentItemPageNo + 1);
        }
        /// <summary>
        /// Replaces itemUpchargesTemplate with every row whose Active column is 'True'.
        /// SqlDataAdapter.Fill opens and closes conNew itself when it is closed. If a row fails to
        /// convert, the catch keeps the rows already added, so the list can be partial.
        /// </summary>
        public void readItemUpchargesTemplate()
        {
            try
            {
                itemUpchargesTemplate = new List<ItemUpchargeTemplate>();
                SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand("Select * From ItemUpchargeTemplate where ( Active = 'True' )", conNew) { CommandType = System.Data.CommandType.Text });
                DataSet ds = new DataSet();
                sda.Fill(ds);

                // Only the first table of the data set is read, and the single select fills
                // exactly that one.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    ItemUpchargeTemplate obj = new ItemUpchargeTemplate();
                    // A database null becomes an empty string through ToString, so these string
                    // columns hold text even for missing values.
                    obj.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    obj.ItemUpchargeID = ds.Tables[0].Rows[i]["ItemUpchargeID"].ToString() ?? "";
                    obj.ItemUpchargeGroup = ds.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    obj.Description = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // The price is stored as text with two decimals, so 3.5 becomes "3.50"; a null
                    // price formats as an empty string.
                    obj.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                    obj.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    obj.ExtraPieces = ds.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    // DisplayOrder must be present and numeric; a null or non-numeric value throws
                    // and stops the load at that row.
                    obj.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    obj.Active = ds.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    obj.DropItemID = ds.Tables[0].Rows[i]["DropItemID"].ToString();
                    // Every freshly loaded row starts with Modified set to "0".
                    obj.Modified = "0";

                    itemUpchargesTemplate.Add(obj);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Blanks the five fabric labels and rebuilds itemFabricButtons from scratch, pairing
        /// btnFabric1 to btnFabric5 with their name and price controls at indexes 0 to 4. Every
        /// slot starts with UpchargeID -1 and no extra pieces until a fill method assigns real
        /// values.
        /// </summary>
        private void initializeFabricUpchargeButton()
        {
            try
            {
                //Grid
                //Fabric
                itemFabricName1.Text = "";
                itemFabricName2.Text = "";
                itemFabricName3.Text = "";
                itemFabricName4.Text = "";
                itemFabricName5.Text = "";

                itemFabricPrice1.Content = "";
                itemFabricPrice2.Content = "";
                itemFabricPrice3.Content = "";
                itemFabricPrice4.Content = "";
                itemFabricPrice5.Content = "";

                // Clearing first keeps the list at exactly five entries however many times this
                // runs.
                itemFabricButtons.Clear();
                UpchargeButton but = new UpchargeButton();
                but.ButtonControl = btnFabric1;
                but.LabelDescription = itemFabricName1;
                but.LabelPrice = itemFabricPrice1;
                but.UpchargeID = -1;
                but.ExtraPieces = 0;
                itemFabricButtons.Add(but);

                UpchargeButton but1 = new UpchargeButton();
                but1.ButtonControl = btnFabric2;
                but1.LabelDescription = itemFabricName2;
                but1.LabelPrice = itemFabricPrice2;
                but1.UpchargeID = -1;
                but1.ExtraPieces = 0;
                itemFabricButtons.Add(but1);

                UpchargeButton but2 = new UpchargeButton();
                but2.ButtonControl = btnFabric3;
                but2.LabelDescription = itemFabricName3;
                but2.LabelPrice = itemFabricPrice3;
                but2.UpchargeID = -1;
                but2.ExtraPieces = 0;
                itemFabricButtons.Add(but2);

                UpchargeButton but3 = new UpchargeButton();
                but3.ButtonControl = btnFabric4;
                but3.LabelDescription = itemFabricName4;
                but3.LabelPrice = itemFabricPrice4;
                but3.UpchargeID = -1;
                but3.ExtraPieces = 0;
                itemFabricButtons.Add(but3);

                UpchargeButton but4 = new UpchargeButton();
                but4.ButtonControl = btnFabric5;
                but4.LabelDescription = itemFabricName5;
                but4.LabelPrice = itemFabricPrice5;
                but4.UpchargeID = -1;
                but4.ExtraPieces = 0;
                itemFabricButtons.Add(but4);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R- Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Ro Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Binds the miscellaneous group the same way as the fabric version, but appends to
        /// itemMisceButtons without clearing it. The five slots therefore land at indexes 0 to 4
        /// only when the list is empty on entry.
        /// </summary>
        private void initializeMisceUpchargeButton()
        {
            try
            {
                //Grid
                //Miscellaneous
                itemMisceName1.Text = "";
                itemMisceName2.Text = "";
                itemMisceName3.Text = "";
                itemMisceName4.Text = "";
                itemMisceName5.Text = "";

                itemMiscePrice1.Content = "";
                itemMiscePrice2.Content = "";
                itemMiscePrice3.Content = "";
                itemMiscePrice4.Content = "";
                itemMiscePrice5.Content = "";

                UpchargeButton but = new UpchargeButton();
                but.ButtonControl = btnMisce1;
                but.LabelDescription = itemMisceName1;
                but.LabelPrice = itemMiscePrice1;
                but.UpchargeID = -1;
                but.ExtraPieces = 0;
                itemMisceButtons.Add(but);

                UpchargeButton but1 = new UpchargeButton();
                but1.ButtonControl = btnMisce2;
                but1.LabelDescription = itemMisceName2;
                but1.LabelPrice = itemMiscePrice2;
                but1.UpchargeID = -1;
                but1.ExtraPieces = 0;
                itemMisceButtons.Add(but1);

                UpchargeButton but2 = new UpchargeButton();
                but2.ButtonControl = btnMisce3;
                but2.LabelDescription = itemMisceName3;
                but2.LabelPrice = itemMiscePrice3;
                but2.UpchargeID = -1;
                but2.ExtraPieces = 0;
                itemMisceButtons.Add(but2);

                UpchargeButton but3 = new UpchargeButton();
                but3.ButtonControl = btnMisce4;
                but3.LabelDescription = itemMisceName4;
                but3.LabelPrice = itemMiscePrice4;
                but3.UpchargeID = -1;
                but3.ExtraPieces = 0;
                itemMisceButtons.Add(but3);

                UpchargeButton but4 = new UpchargeButton();
                but4.ButtonControl = btnMisce5;
                but4.LabelDescription = itemMisceName5;
                but4.LabelPrice = itemMiscePrice5;
                but4.UpchargeID = -1;
                but4.ExtraPieces = 0;
                itemMisceButtons.Add(but4);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R- Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Ro Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Binds the five color slots the same way and appends to itemColorButtons without clearing
        /// it. Indexes 0 to 4 map to btnColor1 to btnColor5 only if the list starts empty, and
        /// putColorToButtons relies on that order.
        /// </summary>
        private void initializeColorUpchargeButton()
        {
            try
            {
                //Grid
                //Color
                itemColorName1.Text = "";
                itemColorName2.Text = "";
                itemColorName3.Text = "";
                itemColorName4.Text = "";
                itemColorName5.Text = "";

                itemColorPrice1.Content = "";
                itemColorPrice2.Content = "";
                itemColorPrice3.Content = "";
                itemColorPrice4.Content = "";
                itemColorPrice5.Content = "";

                UpchargeButton but = new UpchargeButton();
                but.ButtonControl = btnColor1;
                but.LabelDescription = itemColorName1;
                but.LabelPrice = itemColorPrice1;
                but.UpchargeID = -1;
                but.ExtraPieces = 0;
                itemColorButtons.Add(but);

                UpchargeButton but1 = new UpchargeButton();
                but1.ButtonControl = btnColor2;
                but1.LabelDescription = itemColorName2;
                but1.LabelPrice = itemColorPrice2;
                but1.UpchargeID = -1;
                but1.ExtraPieces = 0;
                itemColorButtons.Add(but1);

                UpchargeButton but2 = new UpchargeButton();
                but2.ButtonControl = btnColor3;
                but2.LabelDescription = itemColorName3;
                but2.LabelPrice = itemColorPrice3;
                but2.UpchargeID = -1;
                but2.ExtraPieces = 0;
                itemColorButtons.Add(but2);

                UpchargeButton but3 = new UpchargeButton();
                but3.ButtonControl = btnColor4;
                but3.LabelDescription = itemColorName4;
                but3.LabelPrice = itemColorPrice4;
                but3.UpchargeID = -1;
                but3.ExtraPieces = 0;
                itemColorButtons.Add(but3);

                UpchargeButton but4 = new UpchargeButton();
                but4.ButtonControl = btnColor5;
                but4.LabelDescription = itemColorName5;
                but4.LabelPrice = itemColorPrice5;
                but4.UpchargeID = -1;
                but4.ExtraPieces = 0;
                itemColorButtons.Add(but4);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R- Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Ro Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Tints the color buttons to match colorUpchargesByItem, pairing them by index for at most
        /// the first five entries. itemColorButtons must already hold at least that many slots.
        /// </summary>
        private void putColorToButtons()
        {
            //Change 'itemColorButtons' background color same as color name
            int totalCount = 0;
            // totalCount is the list size capped at 5; an empty list gives 0, and nothing is
            // painted.
            if (colorUpchargesByItem.Count > 0 && colorUpchargesByItem.Count <= 5)
            {
                totalCount = colorUpchargesByItem.Count;
            }
            else if (colorUpchargesByItem.Count > 5)
            {
                totalCount = 5;
            }
            // The public static properties of Colors give the set of named WPF colors to match
            // against.
            var properties = typeof(Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            var bc = new BrushConverter();
            for (int i = 0; i < totalCount; i++)
            {
                string removeSpaceDesc = colorUpchargesByItem[i].Description.ToString();
                string[] words = removeSpaceDesc.Split(' ');

                // Only the first two words are joined, so "Navy Blue" becomes "NavyBlue", while
                // "Light Sky Blue" becomes "LightSky", which matches no color.
                if (words.Count() > 1)
                {
                    removeSpaceDesc = words[0] + words[1];
                }
                else
                {
                    removeSpaceDesc = words[0];
                }

                // The name match ignores case, and BrushConverter accepts named colors in any
                // case, so "navy" resolves to Navy.
                if (properties.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                {
                    // Gray and DarkGray are swapped because WPF's DarkGray is the lighter of the
                    // two: a description of "Gray" paints DarkGray, and "Dark Gray" paints Gray.
                    if (removeSpaceDesc.ToUpper() == "GRAY" || removeSpaceDesc.ToUpper() == "GREY")
                    {
                        removeSpaceDesc = "DARKGRAY";
                    }
                    else if (removeSpaceDesc.ToUpper() == "DARKGRAY" || removeSpaceDesc.ToUpper() == "DARKGREY")
                    {
                        removeSpaceDesc = "GRAY";
                    }
                    SolidColorBrush colorBrush = bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;                    
                    itemColorButtons[i].ButtonControl.Background = colorBrush;
                    
                }
                else
                {
                    // Unmatched names clear the background, so a slot does not keep a color left
                    // from a previous item.
                    itemColorButtons[i].ButtonControl.Background = null;
                }

                // Three names get fixed substitutes after the lookup, compared on the whole
                // description ignoring case. These override whatever the lookup set, including the
                // null given for names WPF does not know.
                if (colorUpchargesByItem[i].Description.ToString().ToLower().Equals("burgundy"))
                {
                    itemColorButtons[i].ButtonControl.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                }
                else if (colorUpchargesByItem[i].Description.ToString().ToLower().Equals("lavender"))
                {
                    itemColorButtons[i].ButtonControl.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                }
                else if (colorUpchargesByItem[i].Description.ToString().ToLower().Equals("peach"))
                {
                    itemColorButtons[i].ButtonControl.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                }
            }

        }
        /// <summary>
        /// Returns the brush putColorToButtons would compute for one name, with the same two-word
        /// join and gray swap but without the burgundy, lavender and peach substitutes. An unknown
        /// name returns null.
        /// </summary>
        private Brush convertColor(string parColorName)
        {
            var properties = typeof(Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            var bc = new BrushConverter();
            string removeSpaceDesc = parColorName;            
            string[] words = removeSpaceDesc.Split(' ');

            if (words.Count() > 1)
            {
                removeSpaceDesc = words[0] + words[1];
            }
            else
            {
                removeSpaceDesc = words[0];
            }

            if (properties.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
            {
                if (removeSpaceDesc.ToUpper() == "GRAY" || removeSpaceDesc.ToUpper() == "GREY")
                {
                    removeSpaceDesc = "DARKGRAY";
                }
                else if (removeSpaceDesc.ToUpper() == "DARKGRAY" || removeSpaceDesc.ToUpper() == "DARKGREY")
                {
                    removeSpaceDesc = "GRAY";
                }
                // Example: "Dark Gray" joins to "DarkGray", matches a Colors property, swaps to
                // "GRAY" and returns the Gray brush.
                return bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Binds the five alteration slots to btnAlter1 to btnAlter5 in order, each starting at
        /// UpchargeID -1 with no extra pieces. The list is not cleared first, so it must be empty
        /// on entry for these slots to be indexes 0 to 4.
        /// </summary>
        private void initializeAlterUpchargeButton()
        {
            try
            {
                itemAlterName1.Text = "";
                itemAlterName2.Text = "";
                itemAlterName3.Text = "";
                itemAlterName4.Text = "";
                itemAlterName5.Text = "";

                itemAlterPrice1.Content = "";
                itemAlterPrice2.Content = "";
                itemAlterPrice3.Content = "";
                itemAlterPrice4.Content = "";
                itemAlterPrice5.Content = "";

                UpchargeButton but = new UpchargeButton();
                but.ButtonControl = btnAlter1;
                but.LabelDescription = itemAlterName1;
                but.LabelPrice = itemAlterPrice1;
                but.UpchargeID = -1;
                but.ExtraPieces = 0;
                itemAlterButtons.Add(but);

                UpchargeButton but1 = new UpchargeButton();
                but1.ButtonControl = btnAlter2;
                but1.LabelDescription = itemAlterName2;
                but1.LabelPrice = itemAlterPrice2;
                but1.UpchargeID = -1;
                but1.ExtraPieces = 0;
                itemAlterButtons.Add(but1);

                UpchargeButton but2 = new UpchargeButton();
                but2.ButtonControl = btnAlter3;
                but2.LabelDescription = itemAlterName3;
                but2.LabelPrice = itemAlterPrice3;
                but2.UpchargeID = -1;
                but2.ExtraPieces = 0;
                itemAlterButtons.Add(but2);

                UpchargeButton but3 = new UpchargeButton();
                but3.ButtonControl = btnAlter4;
                but3.LabelDescription = itemAlterName4;
                but3.LabelPrice = itemAlterPrice4;
                but3.UpchargeID = -1;
                but3.ExtraPieces = 0;
                itemAlterButtons.Add(but3);

                UpchargeButton but4 = new UpchargeButton();
                but4.ButtonControl = btnAlter5;
                but4.LabelDescription = itemAlterName5;
                but4.LabelPrice = itemAlterPrice5;
                but4.UpchargeID = -1;
                but4.ExtraPieces = 0;
                itemAlterButtons.Add(but4);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R- Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Ro Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Binds the Other group into itemOtherButtons the same way as the alteration slots, with
        /// the same rule that the list must start empty.
        /// </summary>
        private void initializeOtherUpchargeButton()
        {
            try
            {
                itemOtherName1.Text = "";
                itemOtherName2.Text = "";
                itemOtherName3.Text = "";
                itemOtherName4.Text = "";
                itemOtherName5.Text = "";

                itemOtherPrice1.Content = "";
                itemOtherPrice2.Content = "";
                itemOtherPrice3.Content = "";
                itemOtherPrice4.Content = "";
                itemOtherPrice5.Content = "";

                UpchargeButton but = new UpchargeButton();
                but.ButtonControl = btnOther1;
                but.LabelDescription = itemOtherName1;
                but.LabelPrice = itemOtherPrice1;
                but.UpchargeID = -1;
                but.ExtraPieces = 0;
                itemOtherButtons.Add(but);

                UpchargeButton but1 = new UpchargeButton();
                but1.ButtonControl = btnOther2;
                but1.LabelDescription = itemOtherName2;
                but1.LabelPrice = itemOtherPrice2;
                but1.UpchargeID = -1;
                but1.ExtraPieces = 0;
                itemOtherButtons.Add(but1);

                UpchargeButton but2 = new UpchargeButton();
                but2.ButtonControl = btnOther3;
                but2.LabelDescription = itemOtherName3;
                but2.LabelPrice = itemOtherPrice3;
                but2.UpchargeID = -1;
                but2.ExtraPieces = 0;
                itemOtherButtons.Add(but2);

                UpchargeButton but3 = new UpchargeButton();
                but3.ButtonControl = btnOther4;
                but3.LabelDescription = itemOtherName4;
                but3.LabelPrice = itemOtherPrice4;
                but3.UpchargeID = -1;
                but3.ExtraPieces = 0;
                itemOtherButtons.Add(but3);

                UpchargeButton but4 = new UpchargeButton();
                but4.ButtonControl = btnOther5;
                but4.LabelDescription = itemOtherName5;
                but4.LabelPrice = itemOtherPrice5;
                but4.UpchargeID = -1;
                but4.ExtraPieces = 0;
                itemOtherButtons.Add(but4);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R- Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Ro Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }
        #endregion        
    }
}
