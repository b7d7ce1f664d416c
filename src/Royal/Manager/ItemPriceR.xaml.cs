/*
 * Lets a manager edit garment items and their upcharge options stored in the SQL Server tables
 * Item and ItemUpchargeTemplate, and reorder the item buttons. readItems loads every active item
 * into items. displayItems filters that list to categories 10, 20 and 50, inserts the shirt entry
 * at index 6 and fills the 55 on-screen buttons for CurrentItemPageNo; a button click maps to
 * entry CurrentItemPageNo * 55 + button index and fills the detail boxes and the option grid.
 * Saving runs updateItem and updateOptions, and almost every action then repeats readItems,
 * initializeItemButtonControls and displayItems in that order to redraw. Move mode, toggled by
 * btnMove, takes two button clicks and rewrites DisplayOrder values through moveButtons, while a
 * separate panel raises or lowers whole price columns by a percent or a dollar amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;                        // File
using System.Data;                      // Dataset
using System.Data.SqlClient;            // SqlConnection,...                          
using System.Collections.ObjectModel;   // ObservableCollection
using MainModule.Common;
using MainModule.Model;
using MainModule.Setup;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// Interaction logic for ItemPriceR.xaml
    /// </summary>
    public partial class ItemPriceR : UserControl
    {
        /// <summary>
        /// Screen code of the caller. btnCancel_Click only acts on values above 900, treating the
        /// part above 900 as the manager menu to return to; for example, 904 reopens the manager at
        /// menu selection 4.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Number of the 55 buttons that displayItems filled on the current page. It is reset to 0
        /// at the start of each fill and doubles as the index of the next button to fill.
        /// </summary>
        private int CurrentItemMaxNum;
        /// <summary>
        /// Zero-based page of 55 buttons. An item's index in _itemsByGroup is CurrentItemPageNo *
        /// 55 plus its button index, so page 1, button 3 (index 2) is entry 57.
        /// </summary>
        private int CurrentItemPageNo;
        /// <summary>
        /// Zero-based index, within the page, of the last clicked button, taken from the number in
        /// the button name minus one. The detail and price-group handlers combine it with the page
        /// number to find the entry.
        /// </summary>
        private int CurrentItemIndex;

        /// <summary>
        /// Every active Item row read by readItems, in DisplayOrder order and before any category
        /// filter. It is cleared and refilled on each read.
        /// </summary>
        List<Item> items = new List<Item>();
        /// <summary>
        /// List behind the buttons: items of category 10, 20 or 50 ordered by DisplayOrder, with
        /// the shirt entry inserted at index 6 so it lands on the seventh button of page 0. The
        /// shirt is category 20, so it also appears at its own sorted place, and every later index
        /// is one higher than its position in the filtered query.
        /// </summary>
        List<Item> _itemsByGroup;
        /// <summary>
        /// Entry inserted at index 6: the first category 20 item by DisplayOrder whose description
        /// is SHIRT in any letter case or whose ItemID is 201.
        /// </summary>
        Item shirtItem;
        /// <summary>
        /// One wrapper per on-screen button, pairing the button with its image, name text and price
        /// label. Indexes 0 to 54 correspond to btnItem1 to btnItem55.
        /// </summary>
        List<ItemButton> itemButtons = new List<ItemButton>();
        /// <summary>
        /// Only the five option buttons set this field, so it always holds 1 to 5. getOptionQuery
        /// and getCurrentUpchargeGroup turn it into the ItemUpchargeGroup text Fabric, Color,
        /// Miscellany, Brand or Alteration.
        /// </summary>
        int CurrentOptions = 1;  // 1: Fabric, 2: Color, 3: Misce, 4: Brand, 5: Alter
        /// <summary>
        /// btnMove's background doubles as the move-mode flag: this brush means off and the green
        /// brush means on. Both handlers compare the background by reference against these two
        /// fields.
        /// </summary>
        SolidColorBrush moveDefaultColor = Brushes.White;
        SolidColorBrush moveSelectedColor = Brushes.Green;
        /// <summary>
        /// Index in _itemsByGroup of the first button clicked in move mode, which is the item to
        /// move; -1 means no source has been picked yet.
        /// </summary>
        int MoveOldIndex = -1;
        /// <summary>
        /// Index of the second button clicked in move mode, which is the target position; it is set
        /// just before moveButtons runs.
        /// </summary>
        int MoveNewIndex = -1;

        /// <summary>
        /// Option rows shown in the grid: the general template rows of the current group, with
        /// item-specific price, ID and order copied over rows of the same description.
        /// grdIOptions_CellEditEnding marks edits here, and updateOptions writes the marked rows.
        /// </summary>
        ObservableCollection<GridOption> gridOptions = new ObservableCollection<GridOption>();
        /// <summary>
        /// Exposes the same collection publicly; setting it replaces the field that setGridOptions
        /// fills and updateOptions reads.
        /// </summary>
        public ObservableCollection<GridOption> GridOptions
        {
            get { return gridOptions; }
            set { gridOptions = value; }
        }

        ObservableCollection<GridOption> gridOptionsBeforeUpdate = new ObservableCollection<GridOption>();
        /// <summary>
        /// Item-specific template rows, whose DropItemID equals the shown ItemID, read by
        /// setGridOptions. They serve only as the source of the overlay onto gridOptions and are
        /// not shown themselves.
        /// </summary>
        ObservableCollection<GridOption> gridOptionsSpecific = new ObservableCollection<GridOption>();

        /// <summary>
        /// displayItems needs both the item list and the button wrappers, so items are loaded and
        /// wrappers built before page 0 is drawn.
        /// </summary>
        public ItemPriceR()
        {
            this.InitializeComponent();

            readItems();

            initializeItemButtonControls();
            CurrentItemPageNo = 0;
            displayItems();
        }

        /// <summary>
        /// Rewrites Item.DisplayOrder in the database so the entry at MoveOldIndex takes the place
        /// of the one at MoveNewIndex. It picks one of four strategies by where the target lies:
        /// same spot, last, first, left or right. The renumbering loops skip entries with ItemID
        /// 201 and step over the shirt's DisplayOrder value, so the shirt keeps its number. The
        /// in-memory list is not changed here; the caller re-reads items afterwards.
        /// </summary>
        void moveButtons()
        {
            SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
            try
            {
                dbConnection.Open();

                SqlCommand dbCommand = dbConnection.CreateCommand();

                // Index 6 always holds the inserted shirt entry, so this is the shirt's stored
                // order, the value the renumbering loops below step over.
                int ShirtOrder = _itemsByGroup[6].DisplayOrder;

                // The same button was clicked twice, so nothing is written and only the selection
                // is cleared.
                if (MoveOldIndex == MoveNewIndex)
                {
                    MoveOldIndex = -1;
                    MoveNewIndex = -1;
                }
                else if (MoveNewIndex == _itemsByGroup.Count - 1)  //  Move to the most right one
                {
                    // Moving to the last position: the moved item first gets Count + 1, beyond any
                    // number the loop hands out, then every other entry is renumbered from 1 in
                    // list order. For example, with 10 entries, ShirtOrder 7 and source index 2:
                    // indexes 0 and 1 get 1 and 2, index 3 gets 3 and so on, the value 7 is
                    // skipped, and the moved item stays at 11, after all of them.
                    dbCommand.CommandText = "Update Item set DisplayOrder= " + (_itemsByGroup.Count + 1).ToString() + " Where ID = " + _itemsByGroup[MoveOldIndex].ID;
                    dbCommand.ExecuteNonQuery();
                    int itemNo = 1;
                    for(int i=0; i<_itemsByGroup.Count; i++)
                    {
                        // The moved entry keeps the number set above and the shirt entries keep
                        // theirs, so both are left out of renumbering.
                        if(i != MoveOldIndex && _itemsByGroup[i].ItemID != 201)
                        {
                            // Skips the shirt's number so no renumbered item shares it. With
                            // ShirtOrder 7, the item that would get 7 gets 8, and the following
                            // ones continue from 9.
                            if(itemNo == ShirtOrder)
                            {
                                itemNo += 1;
                            }
                            dbCommand.CommandText = "Update Item set DisplayOrder= " + itemNo.ToString() + " Where ID = " + _itemsByGroup[i].ID;
                            dbCommand.ExecuteNonQuery();
                            itemNo += 1;
                        }
                    }
                }
                else if (MoveNewIndex == 0)  //  Move to the most left one
                {
                    // Moving to the first position: the moved item takes 1, and the rest are
                    // renumbered from 2 upward in list order, again stepping over the shirt's
                    // number. With ShirtOrder 7, the others get 2 to 6, then 8, 9 and on.
                    dbCommand.CommandText = "Update Item set DisplayOrder= 1 Where ID = " + _itemsByGroup[MoveOldIndex].ID;
                    dbCommand.ExecuteNonQuery();
                    int itemNo = 2;
                    for (int i = 0; i < _itemsByGroup.Count; i++)
                    {
                        if(i != MoveOldIndex && _itemsByGroup[i].ItemID != 201)
                        {
                            if (itemNo == ShirtOrder)
                            {
                                itemNo += 1;
                            }
                            dbCommand.CommandText = "Update Item set DisplayOrder= " + itemNo.ToString() + " Where ID = " + _itemsByGroup[i].ID;
                            dbCommand.ExecuteNonQuery();
                            itemNo += 1;
                        }
                    }
                }
                else if(MoveNewIndex < MoveOldIndex)     //  Move to left
                {
                    // Moving left: the target's current order is saved before the target is
                    // bumped, so the moved item can take exactly that number while the target
                    // moves one place up.
                    int tempOrder = _itemsByGroup[MoveNewIndex].DisplayOrder;

                    // The target shifts one place to the right; the moved item is written to the
                    // saved number next.
                    dbCommand.CommandText = "Update Item set DisplayOrder= DisplayOrder + 1 Where ID= " + _itemsByGroup[MoveNewIndex].ID;
                    dbCommand.ExecuteNonQuery();
                    dbCommand.CommandText = "Update Item set DisplayOrder= " + tempOrder.ToString() + " Where ID = " + _itemsByGroup[MoveOldIndex].ID;
                    dbCommand.ExecuteNonQuery();
                    // Renumbers the whole list from 1. At the target index the counter jumps by 2
                    // without writing, which leaves the two numbers set above for the moved item
                    // and the target; the moved item's own index is passed over without using a
                    // number. Example with no shirt in range: indexes 0 to 3, moving 3 to 1, where
                    // index 1 had order 2. Index 0 gets 1, the counter goes from 2 to 4 at index
                    // 1, and index 2 gets 4, so the moved item holds 2 and the old target 3.
                    int itemNo = 1;
                    for (int i = 0; i < _itemsByGroup.Count; i++)
                    {
                        if (_itemsByGroup[i].ItemID != 201)
                        {
                            if (itemNo == ShirtOrder)
                            {
                                // Steps over the shirt's number, the same skip used in the other
                                // branches.
                                itemNo += 1;
                            }
                            if(i == MoveNewIndex)
                            {
                                itemNo = itemNo + 2;
                            }
                            else if (i != MoveOldIndex)
                            {
                                dbCommand.CommandText = "Update Item set DisplayOrder= " + itemNo.ToString() + " Where ID = " + _itemsByGroup[i].ID;
                                dbCommand.ExecuteNonQuery();
                                itemNo += 1;
                            }
                        }
                    }
                }
                else if (MoveNewIndex > MoveOldIndex)  //  Move to right
                {
                    // Moving right: the moved item takes one less than the target's order so it
                    // sits just before the target. Only the entries strictly between the two
                    // indexes are renumbered; every other entry keeps its number.
                    int tempOrder = _itemsByGroup[MoveNewIndex].DisplayOrder;

                    dbCommand.CommandText = "Update Item set DisplayOrder= " + (tempOrder - 1).ToString() + " Where ID = " + _itemsByGroup[MoveOldIndex].ID;
                    dbCommand.ExecuteNonQuery();

                    // Numbering for the in-between entries starts at the moved item's old order,
                    // read from the list that still holds pre-update values. Example: indexes 2 to
                    // 5 with orders 3, 4, 5, 6, moving 2 to 5. The moved item gets 6 - 1 = 5,
                    // index 3 gets 3, index 4 gets 4, and the target keeps 6.
                    int order = _itemsByGroup[MoveOldIndex].DisplayOrder;
                    for (int i = MoveOldIndex+1; i < MoveNewIndex; i++)
                    {
                        if (_itemsByGroup[i].ItemID != 201)
                        {
                            if (order == ShirtOrder)
                            {
                                order += 1;
                            }
                            dbCommand.CommandText = "Update Item set DisplayOrder= " + order.ToString() + " Where ID = " + _itemsByGroup[i].ID;
                            dbCommand.ExecuteNonQuery();
                            order += 1;
                        }
                    }
                }


                // Switching the button back to the default brush ends move mode, so the next click
                // on btnMove turns it on again and clears both indexes. On an exception this line
                // is skipped and the button keeps its green brush.
                dbConnection.Close();
                btnMove.Background = moveDefaultColor;

            }
            catch (Exception ex)
            {
                dbConnection.Close();
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Handles a click on any of the 55 item buttons. In move mode, the first click records the
        /// source and the second runs the move and redraws. Otherwise the click loads the entry
        /// into the detail boxes, shows the price for the chosen price group and reloads the option
        /// grid.
        /// </summary>
        private void ItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                buttonsBorderReset();
                Button button = sender as Button;
                // Button names are "btnItem" followed by the button number, so the digits start at
                // character 7: "btnItem12" gives 12 and CurrentItemIndex 11.
                int btnIndex = Convert.ToInt16(button.Name.Substring(7));

                CurrentItemIndex = btnIndex - 1;

                button.BorderThickness = new Thickness(5, 5, 5, 5);
                button.BorderBrush = Brushes.Red;

                if (btnMove.Background == moveSelectedColor)
                {
                    // The first click in move mode only remembers the source; nothing is written
                    // until a second button is clicked.
                    if (MoveOldIndex == -1)
                    {
                        MoveOldIndex = CurrentItemPageNo * 55 + CurrentItemIndex;
                        MoveNewIndex = -1;
                    }
                    else
                    {
                        // Second click: the move is written to the database, then items are
                        // re-read and the buttons redrawn so they show the new order. The page
                        // number is kept.
                        MoveNewIndex = CurrentItemPageNo * 55 + CurrentItemIndex;
                        moveButtons();
                        readItems();
                        initializeItemButtonControls();
                        displayItems();
                    }

                    // In move mode the click never reaches the detail boxes below.
                    return;
                }

                // A button past the end of _itemsByGroup, such as a blank button on the last page,
                // makes this index throw; the catch shows the error, and the red border set above
                // stays.
                itemID.Content = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].ItemID;
                itemDescription.Content = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].Description;

                // Images are looked up under Images\items in the working directory. When the file
                // is missing, the preview and imgPath are cleared; imgPath is what updateItem
                // later reads to build the ImagePath value.
                string filePath = Directory.GetCurrentDirectory();
                filePath += "\\Images\\items\\";
                filePath += _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].ImagePath;
                if (File.Exists(filePath))
                {
                    imgItemImage.Source = new BitmapImage(new Uri(filePath)); ;
                    // imgPath holds the full path here; updateItem reduces it to the file name
                    // before saving.
                    imgPath.Content = filePath;
                }
                else
                {
                    imgItemImage.Source = null;
                    imgPath.Content = null;
                }

                // Index 0 of cboxPriceGroup means the base Price column, and 1 to 10 mean
                // PriceGroup1 to PriceGroup10; any other index leaves "0.00".
                string priceGroup = "0.00";
                switch (cboxPriceGroup.SelectedIndex)
                {
                    case 0:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].Price;
                        break;
                    case 1:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup1;
                        break;
                    case 2:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup2;
                        break;
                    case 3:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup3;
                        break;
                    case 4:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup4;
                        break;
                    case 5:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup5;
                        break;
                    case 6:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup6;
                        break;
                    case 7:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup7;
                        break;
                    case 8:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup8;
                        break;
                    case 9:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup9;
                        break;
                    case 10:
                        priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup10;
                        break;
                }

                txtDescription.Text = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].Description;
                txtPrice.Text = priceGroup;
                txtPricePO.Text = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroupPO;
                txtPriceKids.Text = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroupKids;
                // The laundry box shows PriceGroup10, which updateItem writes back from
                // @PriceLaundry unless group 10 itself is selected.
                txtPriceLaundry.Text = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup10;
                txtPiece.Text = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].Pieces;
                // Runs after itemID has been set to this entry's ItemID, because setGridOptions
                // uses that label to read the item-specific rows.
                setGridOptions();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the thin black border on buttons 1 to 55; itemButtons must already hold at
        /// least 55 wrappers, which initializeItemButtonControls provides.
        /// </summary>
        void buttonsBorderReset()
        {
            for (int i = 0; i < 55; i++)
            {
                itemButtons[i].ButtonControl.BorderBrush = Brushes.Black;
                itemButtons[i].ButtonControl.BorderThickness = new Thickness(1, 1, 1, 1);
            }
            
        }

        #region Item Button

        /// <summary>
        /// Blanks every image, name and price on the 55 buttons, then pairs each button with its
        /// image, name and price controls in a wrapper whose ItemID and CategoryID are -1. Wrappers
        /// are appended without clearing itemButtons, so repeated calls add further entries.
        /// Indexes 0 to 54 keep referring to btnItem1 to btnItem55, and those are the only indexes
        /// other methods read.
        /// </summary>
        void initializeItemButtonControls()
        {
            // Initialize Item Button Controls
            try
            {
                // Clearing first matters on redraw: displayItems only writes the buttons it has
                // entries for, so on a short last page the remaining buttons stay blank instead of
                // showing the previous page.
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
                img25.Source = null;
                img26.Source = null;
                img27.Source = null;
                img28.Source = null;
                img29.Source = null;
                img30.Source = null;
                img31.Source = null;
                img32.Source = null;
                img33.Source = null;
                img34.Source = null;
                img35.Source = null;
                img36.Source = null;
                img37.Source = null;
                img38.Source = null;
                img39.Source = null;
                img40.Source = null;
                img41.Source = null;
                img42.Source = null;
                img43.Source = null;
                img44.Source = null;
                img45.Source = null;
                img46.Source = null;
                img47.Source = null;
                img48.Source = null;
                img49.Source = null;
                img50.Source = null;
                img51.Source = null;
                img52.Source = null;
                img53.Source = null;
                img54.Source = null;
                img55.Source = null;
                
                itemName1.Text = "";   itemName2.Text = "";   itemName3.Text = "";
                itemName4.Text = "";   itemName5.Text = "";   itemName6.Text = "";   itemName7.Text = "";
                itemName8.Text = "";   itemName9.Text = "";   itemName10.Text = "";  itemName11.Text = "";  itemName12.Text = "";
                itemName13.Text = "";  itemName14.Text = "";  itemName15.Text = "";  itemName16.Text = "";  itemName17.Text = "";  itemName18.Text = "";
                itemName19.Text = "";  itemName20.Text = "";  itemName21.Text = "";  itemName22.Text = "";  itemName23.Text = "";  itemName24.Text = "";
                itemName25.Text = "";  itemName26.Text = "";  itemName27.Text = "";  itemName28.Text = "";  itemName29.Text = "";  itemName30.Text = "";
                itemName31.Text = "";  itemName32.Text = "";  itemName33.Text = "";  itemName34.Text = "";  itemName35.Text = "";  itemName36.Text = "";
                itemName37.Text = "";  itemName38.Text = "";  itemName39.Text = "";  itemName40.Text = "";  itemName41.Text = "";  itemName42.Text = "";
                itemName43.Text = "";  itemName44.Text = "";  itemName45.Text = "";  itemName46.Text = "";  itemName47.Text = "";  itemName48.Text = "";
                itemName49.Text = "";  itemName50.Text = "";  itemName51.Text = "";  itemName52.Text = "";  itemName53.Text = "";  itemName54.Text = "";
                itemName55.Text = "";   
                itemPrice1.Content = "";   itemPrice2.Content = "";   itemPrice3.Content = "";
                itemPrice4.Content = "";   itemPrice5.Content = "";   itemPrice6.Content = "";   itemPrice7.Content = "";
                itemPrice8.Content = "";   itemPrice9.Content = "";   itemPrice10.Content = "";  itemPrice11.Content = "";  itemPrice12.Content = "";
                itemPrice13.Content = "";  itemPrice14.Content = "";  itemPrice15.Content = "";  itemPrice16.Content = "";  itemPrice17.Content = "";  itemPrice18.Content = "";
                itemPrice19.Content = "";  itemPrice20.Content = "";  itemPrice21.Content = "";  itemPrice22.Content = "";  itemPrice23.Content = "";  itemPrice24.Content = "";
                itemPrice25.Content = "";  itemPrice26.Content = "";  itemPrice27.Content = "";  itemPrice28.Content = "";  itemPrice29.Content = "";  itemPrice30.Content = "";
                itemPrice31.Content = "";  itemPrice32.Content = "";  itemPrice33.Content = "";  itemPrice34.Content = "";  itemPrice35.Content = "";  itemPrice36.Content = "";
                itemPrice37.Content = "";  itemPrice38.Content = "";  itemPrice39.Content = "";  itemPrice40.Content = "";  itemPrice41.Content = "";  itemPrice42.Content = "";
                itemPrice43.Content = "";  itemPrice44.Content = "";  itemPrice45.Content = "";  itemPrice46.Content = "";  itemPrice47.Content = "";  itemPrice48.Content = "";
                itemPrice49.Content = "";  itemPrice50.Content = "";  itemPrice51.Content = "";  itemPrice52.Content = "";  itemPrice53.Content = "";  itemPrice54.Content = "";
                itemPrice55.Content = "";  

                // Wrapper for button 1. The same pattern repeats for buttons 2 to 55 in order,
                // which is what makes the list index plus one equal the number in the button name.
                ItemButton itemButton = new ItemButton();
                itemButton.ButtonControl = btnItem1; itemButton.ButtonImage = img1; itemButton.LabelDescription = itemName1; itemButton.LabelPrice = itemPrice1; itemButton.ItemID = -1; itemButton.CategoryID = -1;
                itemButtons.Add(itemButton);

                ItemButton itemButton2 = new ItemButton();
                itemButton2.ButtonControl = btnItem2; itemButton2.ButtonImage = img2; itemButton2.LabelDescription = itemName2; itemButton2.LabelPrice = itemPrice2; itemButton2.ItemID = -1; itemButton2.CategoryID = -1;
                itemButtons.Add(itemButton2);

                ItemButton itemButton3 = new ItemButton();
                itemButton3.ButtonControl = btnItem3; itemButton3.ButtonImage = img3; itemButton3.LabelDescription = itemName3; itemButton3.LabelPrice = itemPrice3; itemButton3.ItemID = -1; itemButton3.CategoryID = -1;
                itemButtons.Add(itemButton3);

                ItemButton itemButton4 = new ItemButton();
                itemButton4.ButtonControl = btnItem4; itemButton4.ButtonImage = img4; itemButton4.LabelDescription = itemName4; itemButton4.LabelPrice = itemPrice4; itemButton4.ItemID = -1; itemButton4.CategoryID = -1;
                itemButtons.Add(itemButton4);

                ItemButton itemButton5 = new ItemButton();
                itemButton5.ButtonControl = btnItem5; itemButton5.ButtonImage = img5; itemButton5.LabelDescription = itemName5; itemButton5.LabelPrice = itemPrice5; itemButton5.ItemID = -1; itemButton5.CategoryID = -1;
                itemButtons.Add(itemButton5);

                ItemButton itemButton6 = new ItemButton();
                itemButton6.ButtonControl = btnItem6; itemButton6.ButtonImage = img6; itemButton6.LabelDescription = itemName6; itemButton6.LabelPrice = itemPrice6;  itemButton6.ItemID = -1;  itemButton6.CategoryID = -1;
                itemButtons.Add(itemButton6);

                ItemButton itemButton7 = new ItemButton();
                itemButton7.ButtonControl = btnItem7; itemButton7.ButtonImage = img7; itemButton7.LabelDescription = itemName7; itemButton7.LabelPrice = itemPrice7; 
                itemButton7.ItemID = -1;  itemButton7.CategoryID = -1;
                itemButtons.Add(itemButton7);

                ItemButton itemButton8 = new ItemButton();
                itemButton8.ButtonControl = btnItem8; itemButton8.ButtonImage = img8; itemButton8.LabelDescription = itemName8; itemButton8.LabelPrice = itemPrice8;
                itemButton8.ItemID = -1; itemButton8.CategoryID = -1;
                itemButtons.Add(itemButton8);

                ItemButton itemButton9 = new ItemButton();
                itemButton9.ButtonControl = btnItem9; itemButton9.ButtonImage = img9; itemButton9.LabelDescription = itemName9; itemButton9.LabelPrice = itemPrice9;
                itemButton9.ItemID = -1; itemButton9.CategoryID = -1;
                itemButtons.Add(itemButton9);

                ItemButton itemButton10 = new ItemButton();
                itemButton10.ButtonControl = btnItem10; itemButton10.ButtonImage = img10; itemButton10.LabelDescription = itemName10; itemButton10.LabelPrice = itemPrice10;
                itemButton10.ItemID = -1;  itemButton10.CategoryID = -1;
                itemButtons.Add(itemButton10);

                ItemButton itemButton11 = new ItemButton();
                itemButton11.ButtonControl = btnItem11; itemButton11.ButtonImage = img11; itemButton11.LabelDescription = itemName11; itemButton11.LabelPrice = itemPrice11;
                itemButton11.ItemID = -1; itemButton11.CategoryID = -1;
                itemButtons.Add(itemButton11);

                ItemButton itemButton12 = new ItemButton();
                itemButton12.ButtonControl = btnItem12; itemButton12.ButtonImage = img12; itemButton12.LabelDescription = itemName12; itemButton12.LabelPrice = itemPrice12;
                itemButton12.ItemID = -1; itemButton12.CategoryID = -1;
                itemButtons.Add(itemButton12);

                ItemButton itemButton13 = new ItemButton();
                itemButton13.ButtonControl = btnItem13; itemButton13.ButtonImage = img13; itemButton13.LabelDescription = itemName13; itemButton13.LabelPrice = itemPrice13;
                itemButton13.ItemID = -1; itemButton13.CategoryID = -1;
                itemButtons.Add(itemButton13);

                ItemButton itemButton14 = new ItemButton();
                itemButton14.ButtonControl = btnItem14; itemButton14.ButtonImage = img14; itemButton14.LabelDescription = itemName14; itemButton14.LabelPrice = itemPrice14;
                itemButton14.ItemID = -1; itemButton14.CategoryID = -1;
                itemButtons.Add(itemButton14);

                ItemButton itemButton15 = new ItemButton();
                itemButton15.ButtonControl = btnItem15; itemButton15.ButtonImage = img15; itemButton15.LabelDescription = itemName15; itemButton15.LabelPrice = itemPrice15;
                itemButton15.ItemID = -1; itemButton15.CategoryID = -1;
                itemButtons.Add(itemButton15);

                ItemButton itemButton16 = new ItemButton();
                itemButton16.ButtonControl = btnItem16; itemButton16.ButtonImage = img16; itemButton16.LabelDescription = itemName16; itemButton16.LabelPrice = itemPrice16;
                itemButton16.ItemID = -1; itemButton16.CategoryID = -1;
                itemButtons.Add(itemButton16);

                ItemButton itemButton17 = new ItemButton();
                itemButton17.ButtonControl = btnItem17; itemButton17.ButtonImage = img17; itemButton17.LabelDescription = itemName17; itemButton17.LabelPrice = itemPrice17;
                itemButton17.ItemID = -1; itemButton17.CategoryID = -1;
                itemButtons.Add(itemButton17);

                ItemButton itemButton18 = new ItemButton();
                itemButton18.ButtonControl = btnItem18; itemButton18.ButtonImage = img18; itemButton18.LabelDescription = itemName18; itemButton18.LabelPrice = itemPrice18;
                itemButton18.ItemID = -1; itemButton18.CategoryID = -1;
                itemButtons.Add(itemButton18);

                ItemButton itemButton19 = new ItemButton();
                itemButton19.ButtonControl = btnItem19; itemButton19.ButtonImage = img19; itemButton19.LabelDescription = itemName19; itemButton19.LabelPrice = itemPrice19;
                itemButton19.ItemID = -1; itemButton19.CategoryID = -1;
                itemButtons.Add(itemButton19);

                ItemButton itemButton20 = new ItemButton();
                itemButton20.ButtonControl = btnItem20; itemButton20.ButtonImage = img20; itemButton20.LabelDescription = itemName20; itemButton20.LabelPrice = itemPrice20;
                itemButton20.ItemID = -1; itemButton20.CategoryID = -1;
                itemButtons.Add(itemButton20);

                ItemButton itemButton21 = new ItemButton();
                itemButton21.ButtonControl = btnItem21; itemButton21.ButtonImage = img21; itemButton21.LabelDescription = itemName21; itemButton21.LabelPrice = itemPrice21;
                itemButton21.ItemID = -1; itemButton21.CategoryID = -1;
                itemButtons.Add(itemButton21);

                ItemButton itemButton22 = new ItemButton();
                itemButton22.ButtonControl = btnItem22; itemButton22.ButtonImage = img22; itemButton22.LabelDescription = itemName22; itemButton22.LabelPrice = itemPrice22;
                itemButton22.ItemID = -1; itemButton22.CategoryID = -1;
                itemButtons.Add(itemButton22);

                ItemButton itemButton23 = new ItemButton();
                itemButton23.ButtonControl = btnItem23; itemButton23.ButtonImage = img23; itemButton23.LabelDescription = itemName23; itemButton23.LabelPrice = itemPrice23;
                itemButton23.ItemID = -1; itemButton23.CategoryID = -1;
                itemButtons.Add(itemButton23);

                ItemButton itemButton24 = new ItemButton();
                itemButton24.ButtonControl = btnItem24; itemButton24.ButtonImage = img24; itemButton24.LabelDescription = itemName24; itemButton24.LabelPrice = itemPrice24;
                itemButton24.ItemID = -1; itemButton24.CategoryID = -1;
                itemButtons.Add(itemButton24);

                ItemButton itemButton25 = new ItemButton();
                itemButton25.ButtonControl = btnItem25; itemButton25.ButtonImage = img25; itemButton25.LabelDescription = itemName25; itemButton25.LabelPrice = itemPrice25;
                itemButton25.ItemID = -1; itemButton25.CategoryID = -1;
                itemButtons.Add(itemButton25);

                ItemButton itemButton26 = new ItemButton();
                itemButton26.ButtonControl = btnItem26; itemButton26.ButtonImage = img26; itemButton26.LabelDescription = itemName26; itemButton26.LabelPrice = itemPrice26;
                itemButton26.ItemID = -1; itemButton26.CategoryID = -1;
                itemButtons.Add(itemButton26);

                ItemButton itemButton27 = new ItemButton();
                itemButton27.ButtonControl = btnItem27; itemButton27.ButtonImage = img27; itemButton27.LabelDescription = itemName27; itemButton27.LabelPrice = itemPrice27;
                itemButton27.ItemID = -1; itemButton27.CategoryID = -1;
                itemButtons.Add(itemButton27);

                ItemButton itemButton28 = new ItemButton();
                itemButton28.ButtonControl = btnItem28; itemButton28.ButtonImage = img28; itemButton28.LabelDescription = itemName28; itemButton28.LabelPrice = itemPrice28;
                itemButton28.ItemID = -1; itemButton28.CategoryID = -1;
                itemButtons.Add(itemButton28);

                ItemButton itemButton29 = new ItemButton();
                itemButton29.ButtonControl = btnItem29; itemButton29.ButtonImage = img29; itemButton29.LabelDescription = itemName29; itemButton29.LabelPrice = itemPrice29;
                itemButton29.ItemID = -1; itemButton29.CategoryID = -1;
                itemButtons.Add(itemButton29);

                ItemButton itemButton30 = new ItemButton();
                itemButton30.ButtonControl = btnItem30; itemButton30.ButtonImage = img30; itemButton30.LabelDescription = itemName30; itemButton30.LabelPrice = itemPrice30;
                itemButton30.ItemID = -1; itemButton30.CategoryID = -1;
                itemButtons.Add(itemButton30);

                ItemButton itemButton31 = new ItemButton();
                itemButton31.ButtonControl = btnItem31; itemButton31.ButtonImage = img31; itemButton31.LabelDescription = itemName31; itemButton31.LabelPrice = itemPrice31;
                itemButton31.ItemID = -1; itemButton31.CategoryID = -1;
                itemButtons.Add(itemButton31);

                ItemButton itemButton32 = new ItemButton();
                itemButton32.ButtonControl = btnItem32; itemButton32.ButtonImage = img32; itemButton32.LabelDescription = itemName32; itemButton32.LabelPrice = itemPrice32;
                itemButton32.ItemID = -1; itemButton32.CategoryID = -1;
                itemButtons.Add(itemButton32);

                ItemButton itemButton33 = new ItemButton();
                itemButton33.ButtonControl = btnItem33; itemButton33.ButtonImage = img33; itemButton33.LabelDescription = itemName33; itemButton33.LabelPrice = itemPrice33;
                itemButton33.ItemID = -1; itemButton33.CategoryID = -1;
                itemButtons.Add(itemButton33);

                ItemButton itemButton34 = new ItemButton();
                itemButton34.ButtonControl = btnItem34; itemButton34.ButtonImage = img34; itemButton34.LabelDescription = itemName34; itemButton34.LabelPrice = itemPrice34;
                itemButton34.ItemID = -1; itemButton34.CategoryID = -1;
                itemButtons.Add(itemButton34);

                ItemButton itemButton35 = new ItemButton();
                itemButton35.ButtonControl = btnItem35; itemButton35.ButtonImage = img35; itemButton35.LabelDescription = itemName35; itemButton35.LabelPrice = itemPrice35;
                itemButton35.ItemID = -1; itemButton35.CategoryID = -1;
                itemButtons.Add(itemButton35);

                ItemButton itemButton36 = new ItemButton();
                itemButton36.ButtonControl = btnItem36; itemButton36.ButtonImage = img36; itemButton36.LabelDescription = itemName36; itemButton36.LabelPrice = itemPrice36;
                itemButton36.ItemID = -1; itemButton36.CategoryID = -1;
                itemButtons.Add(itemButton36);

                ItemButton itemButton37 = new ItemButton();
                itemButton37.ButtonControl = btnItem37; itemButton37.ButtonImage = img37; itemButton37.LabelDescription = itemName37; itemButton37.LabelPrice = itemPrice37;
                itemButton37.ItemID = -1; itemButton37.CategoryID = -1;
                itemButtons.Add(itemButton37);

                ItemButton itemButton38 = new ItemButton();
                itemButton38.ButtonControl = btnItem38; itemButton38.ButtonImage = img38; itemButton38.LabelDescription = itemName38; itemButton38.LabelPrice = itemPrice38;
                itemButton38.ItemID = -1; itemButton38.CategoryID = -1;
                itemButtons.Add(itemButton38);

                ItemButton itemButton39 = new ItemButton();
                itemButton39.ButtonControl = btnItem39; itemButton39.ButtonImage = img39; itemButton39.LabelDescription = itemName39; itemButton39.LabelPrice = itemPrice39;
                itemButton39.ItemID = -1; itemButton39.CategoryID = -1;
                itemButtons.Add(itemButton39);

                ItemButton itemButton40 = new ItemButton();
                itemButton40.ButtonControl = btnItem40; itemButton40.ButtonImage = img40; itemButton40.LabelDescription = itemName40; itemButton40.LabelPrice = itemPrice40;
                itemButton40.ItemID = -1; itemButton40.CategoryID = -1;
                itemButtons.Add(itemButton40);

                ItemButton itemButton41 = new ItemButton();
                itemButton41.ButtonControl = btnItem41; itemButton41.ButtonImage = img41; itemButton41.LabelDescription = itemName41; itemButton41.LabelPrice = itemPrice41;
                itemButton41.ItemID = -1; itemButton41.CategoryID = -1;
                itemButtons.Add(itemButton41);

                ItemButton itemButton42 = new ItemButton();
                itemButton42.ButtonControl = btnItem42; itemButton42.ButtonImage = img42; itemButton42.LabelDescription = itemName42; itemButton42.LabelPrice = itemPrice42;
                itemButton42.ItemID = -1; itemButton42.CategoryID = -1;
                itemButtons.Add(itemButton42);

                ItemButton itemButton43 = new ItemButton();
                itemButton43.ButtonControl = btnItem43; itemButton43.ButtonImage = img43; itemButton43.LabelDescription = itemName43; itemButton43.LabelPrice = itemPrice43;
                itemButton43.ItemID = -1; itemButton43.CategoryID = -1;
                itemButtons.Add(itemButton43);

                ItemButton itemButton44 = new ItemButton();
                itemButton44.ButtonControl = btnItem44; itemButton44.ButtonImage = img44; itemButton44.LabelDescription = itemName44; itemButton44.LabelPrice = itemPrice44;
                itemButton44.ItemID = -1; itemButton44.CategoryID = -1;
                itemButtons.Add(itemButton44);

                ItemButton itemButton45 = new ItemButton();
                itemButton45.ButtonControl = btnItem45; itemButton45.ButtonImage = img45; itemButton45.LabelDescription = itemName45; itemButton45.LabelPrice = itemPrice45;
                itemButton45.ItemID = -1; itemButton45.CategoryID = -1;
                itemButtons.Add(itemButton45);

                ItemButton itemButton46 = new ItemButton();
                itemButton46.ButtonControl = btnItem46; itemButton46.ButtonImage = img46; itemButton46.LabelDescription = itemName46; itemButton46.LabelPrice = itemPrice46;
                itemButton46.ItemID = -1; itemButton46.CategoryID = -1;
                itemButtons.Add(itemButton46);

                ItemButton itemButton47 = new ItemButton();
                itemButton47.ButtonControl = btnItem47; itemButton47.ButtonImage = img47; itemButton47.LabelDescription = itemName47; itemButton47.LabelPrice = itemPrice47;
                itemButton47.ItemID = -1; itemButton47.CategoryID = -1;
                itemButtons.Add(itemButton47);

                ItemButton itemButton48 = new ItemButton();
                itemButton48.ButtonControl = btnItem48; itemButton48.ButtonImage = img48; itemButton48.LabelDescription = itemName48; itemButton48.LabelPrice = itemPrice48;
                itemButton48.ItemID = -1; itemButton48.CategoryID = -1;
                itemButtons.Add(itemButton48);

                ItemButton itemButton49 = new ItemButton();
                itemButton49.ButtonControl = btnItem49; itemButton49.ButtonImage = img49; itemButton49.LabelDescription = itemName49; itemButton49.LabelPrice = itemPrice49;
                itemButton49.ItemID = -1; itemButton49.CategoryID = -1;
                itemButtons.Add(itemButton49);

                ItemButton itemButton50 = new ItemButton();
                itemButton50.ButtonControl = btnItem50; itemButton50.ButtonImage = img50; itemButton50.LabelDescription = itemName50; itemButton50.LabelPrice = itemPrice50;
                itemButton50.ItemID = -1; itemButton50.CategoryID = -1;
                itemButtons.Add(itemButton50);

                ItemButton itemButton51 = new ItemButton();
                itemButton51.ButtonControl = btnItem51; itemButton51.ButtonImage = img51; itemButton51.LabelDescription = itemName51; itemButton51.LabelPrice = itemPrice51;
                itemButton51.ItemID = -1; itemButton51.CategoryID = -1;
                itemButtons.Add(itemButton51);

                ItemButton itemButton52 = new ItemButton();
                itemButton52.ButtonControl = btnItem52; itemButton52.ButtonImage = img52; itemButton52.LabelDescription = itemName52; itemButton52.LabelPrice = itemPrice52;
                itemButton52.ItemID = -1; itemButton52.CategoryID = -1;
                itemButtons.Add(itemButton52);

                ItemButton itemButton53 = new ItemButton();
                itemButton53.ButtonControl = btnItem53; itemButton53.ButtonImage = img53; itemButton53.LabelDescription = itemName53; itemButton53.LabelPrice = itemPrice53;
                itemButton53.ItemID = -1; itemButton53.CategoryID = -1;
                itemButtons.Add(itemButton53);

                ItemButton itemButton54 = new ItemButton();
                itemButton54.ButtonControl = btnItem54; itemButton54.ButtonImage = img54; itemButton54.LabelDescription = itemName54; itemButton54.LabelPrice = itemPrice54;
                itemButton54.ItemID = -1; itemButton54.CategoryID = -1;
                itemButtons.Add(itemButton54);

                ItemButton itemButton55 = new ItemButton();
                itemButton55.ButtonControl = btnItem55; itemButton55.ButtonImage = img55; itemButton55.LabelDescription = itemName55; itemButton55.LabelPrice = itemPrice55;
                itemButton55.ItemID = -1; itemButton55.CategoryID = -1;
                itemButtons.Add(itemButton55);

            }

            catch (Exception ex)
            {
                // Failures are written to the message file and shown, and the method returns with
                // whatever wrappers were added up to that point.
                GlobalModules.writeMessageToFile("R - Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("R - Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }

        }
        #endregion

        #region DB - Read & Display
        /// <summary>
        /// Loads every active Item row ordered by DisplayOrder into items, formatting money columns
        /// as text with two decimals; for example, 3.5 becomes "3.50" and 12 becomes "12.00". Fill
        /// opens and closes the connection itself when it starts closed.
        /// </summary>
        public void readItems()
        {
            try
            {
                // Clearing first means a read that fails part way leaves items partial rather than
                // holding the old rows as well.
                items.Clear();

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlDataAdapter adapter = new SqlDataAdapter("Select * From item where ( Active = 'True' ) order by DisplayOrder;", dbConnection);
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Read - Clothing Items
                    Item item = new Item();
                    item.ID                   = ds.Tables[0].Rows[i]["ID"].ToString()                     ?? "";
                    // ItemID and DisplayOrder must convert to numbers, and Tag, TaxRate and Active
                    // must convert too. A NULL or unconvertible value in any of them throws, the
                    // catch shows it, and items keeps only the rows read before that one.
                    item.ItemID               = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID           = ds.Tables[0].Rows[i]["CategoryID"].ToString()           ?? "";
                    item.Description          = ds.Tables[0].Rows[i]["Description"].ToString()          ?? "";
                    item.Price                = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                    item.Pieces               = ds.Tables[0].Rows[i]["Pieces"].ToString()               ?? "";
                    item.ImagePath            = ds.Tables[0].Rows[i]["ImagePath"].ToString()            ?? "";
                    item.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"])    ?? "";
                    item.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"]);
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
                    item.CreateDate           = ds.Tables[0].Rows[i]["CreateDate"].ToString()           ?? "";
                    item.CreateEmpID          = ds.Tables[0].Rows[i]["CreateEmpID"].ToString()          ?? "";
                    item.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    item.Modified = "0";

                    items.Add(item);
                }

                dbConnection.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds _itemsByGroup from items and fills the buttons for CurrentItemPageNo with name,
        /// price and image. It also copies category, ID, pieces and tax rate into each wrapper.
        /// Callers clear the buttons first with initializeItemButtonControls.
        /// </summary>
        private void displayItems()
        {
            try
            {
                for (int i = 0; i < 54; i++)
                {
                    // Default name position, raised by 6; names of up to 8 characters are moved
                    // down again in the loop below.
                    itemButtons[i].LabelDescription.Margin = new Thickness(0, -6, 0, 0);
                }



                // Categories are compared as the strings "10", "20" and "50", because CategoryID
                // is kept as text on Item.
                var query = items.Where(item => item.CategoryID == "10" || item.CategoryID == "20" || item.CategoryID == "50").OrderBy(item => item.DisplayOrder);
                _itemsByGroup = query.ToList();

                // Display 'SHIRT' at 7th cell
                var query2 = items.Where(item => item.CategoryID == "20" && (item.Description.ToUpper() == "SHIRT" || item.ItemID == 201)).OrderBy(item => item.DisplayOrder);
                List<Item> shirtStuff = query2.ToList();
                // If no category 20 item is named SHIRT or has ItemID 201, this index throws; the
                // catch reports it, and the buttons stay as initializeItemButtonControls left
                // them.
                shirtItem = shirtStuff[0];
                // Inserting shifts every later entry one place right, so on page 0 the shirt
                // always shows on the seventh button, whatever its DisplayOrder.
                _itemsByGroup.Insert(6, shirtItem);

                CurrentItemMaxNum = 0;

                // Starts at the first entry of the page; page 1, for example, begins at index 55.
                for (int i = CurrentItemPageNo * 55; i < _itemsByGroup.Count; i++)
                {
                    itemButtons[CurrentItemMaxNum].CategoryID = Convert.ToInt16(_itemsByGroup[i].CategoryID);
                    itemButtons[CurrentItemMaxNum].ItemID = _itemsByGroup[i].ItemID;
                    itemButtons[CurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[i].Description.ToString().ToUpper();
                    // Names of up to 8 characters sit 6 units lower than longer names, which stay
                    // raised by 6.
                    if (_itemsByGroup[i].Description.Length <= 8)
                    {
                        itemButtons[CurrentItemMaxNum].LabelDescription.Margin = new Thickness(0, 6, 0, 0);
                    }
                    itemButtons[CurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[i].Price;
                    // Pieces is text on Item and a short on the wrapper; a non-numeric value
                    // throws and ends the fill at this button.
                    itemButtons[CurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[i].Pieces);
                    itemButtons[CurrentItemMaxNum].TaxRate = _itemsByGroup[i].TaxRate;

                    // Same Images\items lookup as the detail view; a missing file leaves the
                    // button without a picture and without an image path.
                    string filePath = Directory.GetCurrentDirectory();
                    filePath += "\\Images\\items\\";
                    filePath += _itemsByGroup[i].ImagePath.ToString();
                    if (File.Exists(filePath))
                    {
                        itemButtons[CurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(filePath)); ;
                        itemButtons[CurrentItemMaxNum].ButtonImagePath = filePath;
                    }
                    else
                    {
                        itemButtons[CurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[CurrentItemMaxNum].ButtonImagePath = null;
                    }


                    // Stops after the 55th button (a count above 54) or once the filled count
                    // reaches the list size; on later pages the loop also ends when i reaches the
                    // end of the list. For example, 60 entries on page 1 fill buttons 1 to 5 from
                    // indexes 55 to 59.
                    CurrentItemMaxNum += 1;
                    if (CurrentItemMaxNum > 54 || CurrentItemMaxNum >= _itemsByGroup.Count())
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off - displayItems() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("R - Drop Off - displayItems() : " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returns to the manager screen only when FromScreen is above 900; for any other value the
        /// button does nothing.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                // For example, FromScreen 905 opens the manager with MenuSelection 5.
                int prMunuSelection = FromScreen - 900;

                // Go to Manager
                ManagerR ManagerU = new ManagerR();
                ManagerU.MenuSelection = prMunuSelection;
                GlobalModules.JumpToWindow(this, ManagerU);
            }
        }

        /// <summary>
        /// Shows the selected price group's value for the current entry in txtPrice, using the same
        /// index mapping as ItemButton_Clicked. It returns while no list exists yet. Before any
        /// button has been clicked, page and index are both 0, so entry 0 is used.
        /// </summary>
        private void cboxPriceGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_itemsByGroup == null)
                return;

            string priceGroup = "0.00";
            switch (cboxPriceGroup.SelectedIndex)
            {
                case 0:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].Price;
                    break;
                case 1:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup1;
                    break;
                case 2:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup2;
                    break;
                case 3:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup3;
                    break;
                case 4:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup4;
                    break;
                case 5:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup5;
                    break;
                case 6:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup6;
                    break;
                case 7:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup7;
                    break;
                case 8:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup8;
                    break;
                case 9:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup9;
                    break;
                case 10:
                    priceGroup = _itemsByGroup[CurrentItemPageNo * 55 + CurrentItemIndex].PriceGroup10;
                    break;
            }

            txtPrice.Text = priceGroup;
        }

        /// <summary>
        /// Each of the five group buttons resets all borders, marks itself red, sets CurrentOptions
        /// and reloads the grid for the shown item; this one selects Alteration, code 5.
        /// </summary>
        private void btnAlteration_Click(object sender, RoutedEventArgs e)
        {
            OptionButtonsBorderReset();

            CurrentOptions = 5;
            btnAlteration.BorderBrush = Brushes.Red;
            btnAlteration.BorderThickness = new Thickness(5, 5, 5, 5);
            setGridOptions();
        }

        /// <summary>
        /// Selects Brand, code 4, the same way as the other group buttons.
        /// </summary>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            OptionButtonsBorderReset();

            CurrentOptions = 4;
            btnOther.BorderBrush = Brushes.Red;
            btnOther.BorderThickness = new Thickness(5, 5, 5, 5);
            setGridOptions();
        }

        /// <summary>
        /// Selects Miscellany, code 3.
        /// </summary>
        private void btnUpcharge_Click(object sender, RoutedEventArgs e)
        {
            OptionButtonsBorderReset();

            CurrentOptions = 3;
            btnUpcharge.BorderBrush = Brushes.Red;
            btnUpcharge.BorderThickness = new Thickness(5, 5, 5, 5);
            setGridOptions();
        }

        /// <summary>
        /// Selects Color, code 2.
        /// </summary>
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            OptionButtonsBorderReset();

            CurrentOptions = 2;
            btnColor.BorderBrush = Brushes.Red;
            btnColor.BorderThickness = new Thickness(5, 5, 5, 5);
            setGridOptions();
        }

        /// <summary>
        /// Selects Fabric, code 1, which is also the starting value of CurrentOptions.
        /// </summary>
        private void btnFabric_Click(object sender, RoutedEventArgs e)
        {
            OptionButtonsBorderReset();

            CurrentOptions = 1;
            btnFabric.BorderBrush = Brushes.Red;
            btnFabric.BorderThickness = new Thickness(5, 5, 5, 5);
            setGridOptions();
        }

        /// <summary>
        /// Puts the thin black border back on all five group buttons so only the newly chosen one
        /// shows red.
        /// </summary>
        private void OptionButtonsBorderReset()
        {
            btnFabric.BorderBrush      = Brushes.Black; btnFabric.BorderThickness      = new Thickness(1, 1, 1, 1); 
            btnColor.BorderBrush       = Brushes.Black; btnColor.BorderThickness       = new Thickness(1, 1, 1, 1);
            btnUpcharge.BorderBrush    = Brushes.Black; btnUpcharge.BorderThickness    = new Thickness(1, 1, 1, 1);
            btnOther.BorderBrush       = Brushes.Black; btnOther.BorderThickness       = new Thickness(1, 1, 1, 1); 
            btnAlteration.BorderBrush  = Brushes.Black; btnAlteration.BorderThickness  = new Thickness(1, 1, 1, 1);
        }

        /// <summary>
        /// Returns the WHERE fragment for the current group; for example, CurrentOptions 3 gives "
        /// ItemUpchargeGroup =  'Miscellany' ". Callers append it after "and".
        /// </summary>
        private string getOptionQuery()
        {
            string query = " ItemUpchargeGroup = ";
            switch (CurrentOptions)
            {
                case 1:
                    query += " 'Fabric' ";
                    break;
                case 2:
                    query += " 'Color' ";
                    break;
                case 3:
                    query += " 'Miscellany' ";
                    break;
                case 4:
                    query += " 'Brand' ";
                    break;
                case 5:
                    query += " 'Alteration' ";
                    break;
            }

            return query;
        }

        /// <summary>
        /// Fills gridOptions with the general rows (DropItemID -1) of the current group in
        /// DisplayOrder order. It then reads the shown item's own rows and copies their price,
        /// DropItemID, ID and order onto the general row with the same description. For example, a
        /// general Silk row at 2.00 and a specific Silk row at 3.50 for item 105 give one Silk row
        /// priced 3.50, with DropItemID 105 and the specific row's ID.
        /// </summary>
        private void setGridOptions()
        {
            try
            {
                // Both collections are cleared first so a new item or group starts fresh. Any
                // unsaved grid edits are dropped here, which is why btnUpdate_Click saves options
                // before calling this method.
                gridOptions.Clear();
                gridOptionsSpecific.Clear();

                string q = getOptionQuery();

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Read - General
                SqlDataAdapter adapter1 = new SqlDataAdapter("Select * From ItemUpchargeTemplate where DropItemID = -1 and Active = 'True' and " + getOptionQuery() + " Order by DisplayOrder", dbConnection);
                DataSet ds1 = new DataSet();
                adapter1.Fill(ds1);

                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    GridOption option = new GridOption();
                    option.PID = Convert.ToInt32(ds1.Tables[0].Rows[i]["ID"]);
                    option.DisplayOrder = Convert.ToInt32(ds1.Tables[0].Rows[i]["DisplayOrder"].ToString());
                    option.Description = ds1.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    option.Price = string.Format("{0:0.00}", ds1.Tables[0].Rows[i]["Price"]) ?? "";
                    option.Piece = ds1.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    // General rows start as not item-specific and unmodified; an edit in the grid
                    // turns them into item-specific rows to insert.
                    option.Specific = 0;
                    option.Modified = 0;
                    option.DropItemID = Convert.ToInt32( ds1.Tables[0].Rows[i]["DropItemID"] );

                    gridOptions.Add(option);
                }

                // Read - Specific
                SqlDataAdapter adapter2 = new SqlDataAdapter("Select * From ItemUpchargeTemplate where DropItemID = " + itemID.Content.ToString() + " and Active = 'True' and  " + getOptionQuery(), dbConnection);
                // The item-specific query uses the ItemID shown in the itemID label and has no
                // ordering; its rows only matter through the description match below.
                DataSet ds2 = new DataSet();
                adapter2.Fill(ds2);


                for (int i = 0; i < ds2.Tables[0].Rows.Count; i++)
                {
                    GridOption option = new GridOption();
                    option.PID = Convert.ToInt32(ds2.Tables[0].Rows[i]["ID"]);
                    option.DisplayOrder = Convert.ToInt32(ds2.Tables[0].Rows[i]["DisplayOrder"].ToString());
                    option.Description = ds2.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    option.Price = string.Format("{0:0.00}", ds2.Tables[0].Rows[i]["Price"]) ?? "";
                    option.Piece = ds2.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    option.Specific = 1;
                    option.DropItemID = Convert.ToInt32(ds2.Tables[0].Rows[i]["DropItemID"]);

                    gridOptionsSpecific.Add(option);
                }


                List<GridOption> options = new List<GridOption>();

                // A specific row with no general row of the same description is not shown. When
                // several general rows share a description, only the first one receives the
                // values.
                if (gridOptionsSpecific.Count > 0)
                {
                    for(int i=0; i<gridOptionsSpecific.Count; i++)
                    {
                        // ToList runs the filter at once, so the lambda reads the loop variable at
                        // its current value.
                        options = gridOptions.Where(option => gridOptionsSpecific[i].Description == option.Description).ToList();
                        if (options.Count > 0)
                        {
                            // After this copy the row's DropItemID is the item's ID instead of -1,
                            // so grdIOptions_CellEditEnding no longer flags the row for insert.
                            // updateOptions then updates the specific row through the copied ID.
                            options[0].Price = gridOptionsSpecific[i].Price;
                            options[0].DropItemID = gridOptionsSpecific[i].DropItemID;
                            options[0].PID = gridOptionsSpecific[i].PID;
                            options[0].DisplayOrder = gridOptionsSpecific[i].DisplayOrder;
                        }
                    }
                    
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Saves the detail boxes, re-reads and redraws the buttons, then saves the marked option
        /// rows and reloads the grid. While the grid is empty the handler returns at once, so the
        /// item fields are not saved either.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (gridOptions.Count < 1)
                return;

            updateItem();

            readItems();
            initializeItemButtonControls();
            displayItems();

            // Must run before setGridOptions, which clears gridOptions and with it the Modified
            // flags this method relies on; the redraw above leaves gridOptions untouched.
            updateOptions();

            setGridOptions();
        }

        /// <summary>
        /// Marks the edited row as modified when a bound column edit is committed. A row still tied
        /// to the general template (DropItemID -1) is also marked item-specific, so updateOptions
        /// inserts a copy for this item and leaves the general row as it is.
        /// </summary>
        private void grdIOptions_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                if (e.Column is DataGridBoundColumn)
                {
                    // The row index is used directly as an index into gridOptions, which holds
                    // only while the grid shows that collection in its own order.
                    int iRowIdx = e.Row.GetIndex();
                    gridOptions[iRowIdx].Modified = 1;

                    if (GridOptions[iRowIdx].DropItemID == -1)
                    {
                        gridOptions[iRowIdx].Specific = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the detail boxes to the Item rows with the shown ItemID: the name, the price for
        /// the selected group, the PO, kids and laundry prices, the pieces and the image file name.
        /// Blank number boxes become zero, and a blank name stops with a message before anything is
        /// written.
        /// </summary>
        private void updateItem()
        {
            SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
            try
            {
                string strPriceGroup = "Price = ";
                string strItemName = "";
                string strPrice = "0.00";
                string strPieces = "0";
                string strPricePO = "0.00";
                string strPriceKids = "0.00";
                string strPriceLaundry = "0.00";
                string strItemImage = "NULL";

                // Picks the column that receives @Price; for example, index 3 gives "PriceGroup3 =
                // ".
                switch (cboxPriceGroup.SelectedIndex)
                {
                    case 0:
                        strPriceGroup = "Price = ";
                        break;
                    case 1:
                        strPriceGroup = "PriceGroup1 = ";
                        break;
                    case 2:
                        strPriceGroup = "PriceGroup2 = ";
                        break;
                    case 3:
                        strPriceGroup = "PriceGroup3 = ";
                        break;
                    case 4:
                        strPriceGroup = "PriceGroup4 = ";
                        break;
                    case 5:
                        strPriceGroup = "PriceGroup5 = ";
                        break;
                    case 6:
                        strPriceGroup = "PriceGroup6 = ";
                        break;
                    case 7:
                        strPriceGroup = "PriceGroup7 = ";
                        break;
                    case 8:
                        strPriceGroup = "PriceGroup8 = ";
                        break;
                    case 9:
                        strPriceGroup = "PriceGroup9 = ";
                        break;
                    case 10:
                        strPriceGroup = "PriceGroup10 = ";
                        break;
                }


                // Checked before the connection opens, so a blank name writes nothing at all, not
                // even the price.
                if (txtDescription.Text == "")
                {
                    dlgOK dlg = new dlgOK();
                    dlg.StrInformation = "Item name can not be blank!";
                    dlg.ShowDialog();
                    return;
                }

                strItemName = txtDescription.Text;

                // Blank boxes fall back to zero text so Convert.ToDecimal below always gets a
                // value; pieces uses "0.00", which converts to 0.
                if (txtPrice.Text == "")
                {
                    strPrice = "0.00";
                }
                else
                {
                    strPrice = txtPrice.Text;
                }

                if (txtPiece.Text == "")
                {
                    strPieces = "0.00";
                }
                else
                {
                    strPieces = txtPiece.Text;
                }

                if (txtPricePO.Text == "")
                {
                    strPricePO = "0.00";
                }
                else
                {
                    strPricePO = txtPricePO.Text;
                }

                if (txtPriceLaundry.Text == "")
                {
                    strPriceLaundry = "0.00";
                }
                else
                {
                    strPriceLaundry = txtPriceLaundry.Text;
                }

                if (txtPriceKids.Text == "")
                {
                    strPriceKids = "0.00";
                }
                else
                {
                    strPriceKids = txtPriceKids.Text;
                }

                // With no image path, the parameter value is the text NULL. Otherwise only the
                // file name is kept, so ...\Images\items\coat.png gives coat.png, which
                // displayItems later resolves under Images\items again.
                if (imgPath.Content == null)
                {
                    strItemImage = "NULL";
                }
                else if (imgPath.Content == "")
                {
                    strItemImage = "NULL";
                }
                else
                {
                    strItemImage = System.IO.Path.GetFileName(imgPath.Content.ToString());
                }

                dbConnection.Open();

                SqlCommand dbCommand = dbConnection.CreateCommand();

                // When group 10 is selected, PriceGroup10 is already set from @Price, so the
                // laundry assignment is dropped; SQL Server rejects an UPDATE that names the same
                // column twice in SET. With any other group both are written; index 2, for
                // example, sets PriceGroup2 from txtPrice and PriceGroup10 from the laundry box.
                dbCommand.CommandText = "update item SET " + strPriceGroup + "@Price , Description = @Description , " 
                    + "PriceGroupPO = @PricePO , PriceGroupKids = @PriceKids , " + (cboxPriceGroup.SelectedIndex == 10 ? "" : "PriceGroup10 = @PriceLaundry , ") + "Pieces = @Pieces , ImagePath = @ImagePath Where ItemID = " + itemID.Content.ToString();
                // Convert.ToDecimal throws on text that is not a number. The catch then shows the
                // message, and nothing is written because the command has not run yet.
                dbCommand.Parameters.AddWithValue("@Price", Convert.ToDecimal(strPrice));
                dbCommand.Parameters.AddWithValue("@Description", strItemName);
                dbCommand.Parameters.AddWithValue("@PricePO", Convert.ToDecimal(strPricePO));
                dbCommand.Parameters.AddWithValue("@PriceKids", Convert.ToDecimal(strPriceKids));
                dbCommand.Parameters.AddWithValue("@PriceLaundry", Convert.ToDecimal(strPriceLaundry));
                dbCommand.Parameters.AddWithValue("@Pieces", Convert.ToDecimal(strPieces));
                dbCommand.Parameters.AddWithValue("@ImagePath", strItemImage);
                dbCommand.ExecuteNonQuery();

                dbConnection.Close();

            }
            catch (Exception ex)
            {
                dbConnection.Close();
                System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes every grid row flagged Modified for the current group. General rows (Specific 0)
        /// are updated in place by their ID, while rows marked item-specific are inserted as new
        /// template rows tied to the shown item. Returns when the grid is empty or the itemID label
        /// reads -1.
        /// </summary>
        private void updateOptions()
        {
            SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
            if (gridOptions.Count < 1)
                return;

            if (itemID.Content.ToString() == "-1")
                return;

            try
            {
                string strOption = "ItemUpchargeGroup = ";
                switch (CurrentOptions)
                {
                    case 1:
                        strOption += "'Fabric'";
                        break;
                    case 2:
                        strOption += "'Color'";
                        break;
                    case 3:
                        strOption += "'Miscellany'";
                        break;
                    case 4:
                        strOption += "'Brand'";
                        break;
                    case 5:
                        strOption += "'Alteration'";
                        break;
                }

                dbConnection.Open();
                // Only rows with Modified 1 produce a statement. Each row runs as its own command,
                // so rows written before a failing one stay written.
                for (int i = 0; i < gridOptions.Count; i++)
                {
                    SqlCommand dbCommand = dbConnection.CreateCommand();

                    if ( gridOptions[i].Modified == 1 )
                    {
                        if (gridOptions[i].Specific == 0)
                        {
                            // Updates by ID within the current group. For a row carrying an
                            // item-specific overlay the ID is the specific row's, so only this
                            // item's price changes.
                            dbCommand.CommandText = "update itemUpchargeTemplate SET DisplayOrder = " + gridOptions[i].DisplayOrder + ",  Price = @Price,  ExtraPieces = @ExtraPieces Where " + getOptionQuery() + " and ID = " + gridOptions[i].PID;
                            // Price and pieces are passed as the grid's text; text that does not
                            // convert to money or a small integer fails when the command runs, and
                            // the catch reports it.
                            dbCommand.Parameters.Add("@Price", SqlDbType.Money).Value = gridOptions[i].Price;
                            dbCommand.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt).Value = gridOptions[i].Piece;
                        }
                        else if (gridOptions[i].Specific == 1)
                        {
                            // The new row's ItemUpchargeID is computed inside the same statement
                            // as MAX(ItemUpchargeID) + 1. The group text comes from
                            // getCurrentUpchargeGroup and the owning item from the itemID label.
                            dbCommand.CommandText = "insert into ItemUpchargeTemplate ( "
                                                    + " ItemUpchargeID,  ItemUpchargeGroup, DropItemID, Description, Price, ImagePath, ExtraPieces, DisplayOrder, CreateDate, CreateEmpID, Active ) "
                                                    + " values ( "
                                                    + " (SELECT MAX(ItemUpchargeID)+1 FROM ITEMUPCHARGETEMPLATE), @ItemUpchargeGroup, @DropItemID, @Description, @Price, @ImagePath, @ExtraPieces, @DisplayOrder, @CreateDate, @CreateEmpID, @Active "
                                                    + " )";
                            dbCommand.Parameters.Add("@ItemUpchargeGroup", SqlDbType.VarChar, 20); // Group
                            dbCommand.Parameters.Add("@DropItemID", SqlDbType.Int); 
                            dbCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            dbCommand.Parameters.Add("@Price", SqlDbType.Money);
                            dbCommand.Parameters.Add("@ImagePath", SqlDbType.VarChar, 50);          // Image Path
                            dbCommand.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                            dbCommand.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt);
                            dbCommand.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                            dbCommand.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                            dbCommand.Parameters.Add("@Active", SqlDbType.Bit);    

                            dbCommand.Parameters["@ItemUpchargeGroup"].Value = getCurrentUpchargeGroup();
                            dbCommand.Parameters["@DropItemID"].Value = itemID.Content;
                            dbCommand.Parameters["@Description"].Value = gridOptions[i].Description;
                            dbCommand.Parameters["@Price"].Value = gridOptions[i].Price;
                            // Inserted rows get an empty image path, the current employee from
                            // SettingInfo.EmployeeID, the current time and Active set to true.
                            dbCommand.Parameters["@ImagePath"].Value = "";
                            dbCommand.Parameters["@ExtraPieces"].Value = gridOptions[i].Piece;
                            dbCommand.Parameters["@DisplayOrder"].Value = gridOptions[i].DisplayOrder;
                            dbCommand.Parameters["@CreateDate"].Value = DateTime.Now;
                            dbCommand.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                            dbCommand.Parameters["@Active"].Value = true;
                        }

                        dbCommand.ExecuteNonQuery();
                    }
                }

                dbConnection.Close();

            }
            catch (Exception ex)
            {
                dbConnection.Close();
                System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the largest ItemUpchargeID as text. On an empty table MAX gives NULL, which
        /// becomes an empty string, and after a failure the error is shown and an empty string is
        /// returned.
        /// </summary>
        private string getMaxItemUpchargeID() 
        {
            string MaxID = "";

            try
            {
                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlDataAdapter dbAdapter = new SqlDataAdapter("Select MAX(ItemUpchargeID) as MaxID From ItemUpchargeTemplate", dbConnection);
                DataSet dbDs = new DataSet();
                dbAdapter.Fill(dbDs);

                MaxID = dbDs.Tables[0].Rows[0]["MaxID"].ToString();

                return MaxID;
            }
            catch(Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

            return MaxID;
        }

        /// <summary>
        /// Same mapping as getOptionQuery but without quotes, giving the value stored in
        /// ItemUpchargeGroup on insert. The two must stay in step so inserted rows are found by
        /// later reads.
        /// </summary>
        private string getCurrentUpchargeGroup()
        {
            string result = "";

            switch (CurrentOptions)
            {
                case 1:
                    result = "Fabric";
                    break;
                case 2:
                    result = "Color";
                    break;
                case 3:
                    result = "Miscellany";
                    break;
                case 4:
                    result = "Brand";
                    break;
                case 5:
                    result = "Alteration";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Pressing Enter moves through the boxes in the order price, PO, kids, laundry, pieces,
        /// then the icon button. Each step selects the next box's text so typing replaces it.
        /// </summary>
        private void txtPrice_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPricePO.SelectAll();
                txtPricePO.Focus();
            }
        }

        private void txtPricePO_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPriceKids.SelectAll();
                txtPriceKids.Focus();
            }
        }

        private void txtPriceKids_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPriceLaundry.SelectAll();
                txtPriceLaundry.Focus();
            }
        }

        /// <summary>
        /// Enter in the pieces box ends the chain on the icon button.
        /// </summary>
        private void txtPiece_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnItem.Focus();
            }
        }

        /// <summary>
        /// Opens the icon chooser seeded with the shown name. On OK it shows the chosen image from
        /// Images\items and stores the returned name in imgPath, which updateItem saves on the next
        /// update. Here imgPath holds a bare name rather than a full path, and GetFileName in
        /// updateItem leaves such a name unchanged.
        /// </summary>
        private void btnItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgChangeIcon dlgItemChangeIcon = new dlgChangeIcon();
                dlgItemChangeIcon.MyIconName = itemDescription.Content.ToString() ?? "";
                dlgItemChangeIcon.ShowDialog();

                if (dlgItemChangeIcon.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Update Image
                    string filePath = Directory.GetCurrentDirectory();
                    filePath += "\\Images\\items\\";
                    filePath += dlgItemChangeIcon.MyIconName;
                    imgItemImage.Source = new BitmapImage(new Uri(filePath)); ;
                    imgPath.Content = dlgItemChangeIcon.MyIconName;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Selecting all on mouse-up means a click followed by typing replaces the whole value; the
        /// PO, kids, pieces and laundry boxes below work the same way.
        /// </summary>
        private void txtPrice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtPrice.SelectAll();
        }

        private void txtPricePO_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtPricePO.SelectAll();
        }

        private void txtPriceKids_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtPriceKids.SelectAll();
        }

        private void txtPiece_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtPiece.SelectAll();
        }

        private void txtPriceKids_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void txtPriceKids_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Opens the new-item dialog with a suggested DisplayOrder one past the last entry's, so 42
        /// gives 43. After OK it redraws and jumps to the last page. An empty list makes the index
        /// throw, and the error is logged and shown.
        /// </summary>
        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgNewItemR dlg = new dlgNewItemR();
                dlg.NewDisplayOrder = _itemsByGroup[_itemsByGroup.Count - 1].DisplayOrder + 1;
                
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    moveLastPage();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("priceSetup_ItemUpdate : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Redraws from page 0, then raises Next as many times as needed to reach the page holding
        /// the last entry, (Count - 1) / 55 times. For example, 120 entries give 119 / 55 = 2
        /// clicks, showing indexes 110 to 119.
        /// </summary>
        private void moveLastPage()
        {
            readItems();
            initializeItemButtonControls();
            CurrentItemPageNo = 0;
            displayItems();

            int nOfPagesMoveNext = 0;
            if (_itemsByGroup.Count <= 55)
                nOfPagesMoveNext = 0;
            else
                nOfPagesMoveNext = (_itemsByGroup.Count - 1) / 55;

            for (int i = 0; i < nOfPagesMoveNext; i++)
                btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// Deletes the shown item after confirmation. The shirt is refused, by name or by ItemID
        /// 201, because displayItems needs that entry for the seventh button. Afterwards page 0 is
        /// redrawn and the detail boxes are reset.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

            if (itemDescription.Content.ToString().ToUpper() == "SHIRT" || itemID.Content.ToString() == "201")
            {
                dlgOK dlg0 = new dlgOK();
                dlg0.StrInformation = "You cannot delete SHIRT item.";
                dlg0.ShowDialog();
                return;
            }

            dlgYesNo dlg = new dlgYesNo();
            dlg.MyQuestion = "Do you want to delete " + itemDescription.Content.ToString() + "?";
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                try
                {
                    dbConnection.Open();
                    SqlCommand dbCommand = dbConnection.CreateCommand();
                    // Deletes by the ItemID in the label, so every Item row with that ItemID is
                    // removed.
                    dbCommand.CommandText = "Delete From Item where ItemID = " + itemID.Content.ToString();
                    dbCommand.ExecuteNonQuery();

                    dbConnection.Close();

                    readItems();
                    initializeItemButtonControls();
                    CurrentItemPageNo = 0;
                    displayItems();
                    resetDetailsInfo();
                }
                catch (Exception ex)
                {
                    dbConnection.Close();
                    GlobalModules.writeMessageToFile("ItemPriceSetup - btnDeleteItem_Click : " + ex.Message.ToString());
                    System.Windows.MessageBox.Show("ItemPriceSetup - btnDeleteItem_Click : " + ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Puts default values in the name, pieces and three price boxes and clears the icon
        /// button's background.
        /// </summary>
        private void resetDetailsInfo()
        {
            txtDescription.Text = "";
            txtPiece.Text = "1";
            txtPrice.Text = "0.00";
            txtPricePO.Text = "0.00";
            txtPriceKids.Text = "0.00";
            btnItem.Background = null;
        }

        /// <summary>
        /// Advances one page and wraps to page 0 once page * 54 reaches the entry count. With 100
        /// entries, for example, the step to page 2 gives 100 - 108 &lt;= 0 and returns to page 0.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButtonControls();
            CurrentItemPageNo += 1;
            if (_itemsByGroup.Count - (CurrentItemPageNo * 54) <= 0)
            {
                CurrentItemPageNo = 0;
            }
            displayItems();
        }

        /// <summary>
        /// Redraws the current page without changing the page number.
        /// </summary>
        private void NextButtonShow()
        {
            initializeItemButtonControls();
            displayItems();
        }

        /// <summary>
        /// Hands the live list to the quick-change dialog with price group 0, then reloads from the
        /// database and returns to page 0 however the dialog was closed.
        /// </summary>
        private void btnQuickChange_Click(object sender, RoutedEventArgs e)
        {
            dlgQuickChange dlg = new dlgQuickChange();

            dlg.Items = _itemsByGroup;
            dlg.PriceGroup = 0;
            
            dlg.ShowDialog();


            readItems();
            initializeItemButtonControls();
            CurrentItemPageNo = 0;
            displayItems();
            resetDetailsInfo();
        }

        private void txtPriceLaundry_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtPriceLaundry.SelectAll();
        }

        private void txtPriceLaundry_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtPiece.SelectAll();
                txtPiece.Focus();
            }
        }

        /// <summary>
        /// Shows the bulk price panel by setting its margin to zero; btnReturnCP_Click moves it
        /// back out and hides it.
        /// </summary>
        private void btnPricePercent_Click(object sender, RoutedEventArgs e)
        {
            grdChangePrice.Margin = new Thickness(0, 0, 0, 0);
            grdChangePrice.Visibility = Visibility.Visible;
        }

        private void btnReturnCP_Click(object sender, RoutedEventArgs e)
        {
            grdChangePrice.Margin = new Thickness(0, 924, -14, -937);
            grdChangePrice.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Bulk price change from the panel, applied directly in the database. cboWhat picks the
        /// target: 0 is Price of items outside category 20, 1 is PriceGroupPO of all items, 2 is
        /// PriceGroupKids of all items, 3 is Price of category 20 items, 4 is Price of every
        /// upcharge template, and 5 is Price of every item. Percent changes are not rounded here,
        /// so a 10% increase on 4.25 writes 4.25 + 0.425.
        /// </summary>
        private void btnSubmitCP_Click_OLD(object sender, RoutedEventArgs e)
        {
            SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
            try
            {
                // An empty or "0" amount, or no chosen target, stops the handler without writing.
                if (txtHowMuch.Text == "" || txtHowMuch.Text == "0")
                {
                    return;
                }
                if (cboWhat.SelectedIndex < 0)
                {
                    return;
                }

                string updateQuery = "";
                string updateColumn = "";
                if (cboWhat.SelectedIndex == 0)
                {
                    // Each choice starts the statement as "column = column" so the change can be
                    // appended; "Update Item SET Price = Price" plus " + @HowMuch" becomes "Update
                    // Item SET Price = Price + @HowMuch".
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 1)
                {
                    updateQuery = "Update Item SET PriceGroupPO = PriceGroupPO";
                   updateColumn = "PriceGroupPO";
                }
                else if (cboWhat.SelectedIndex == 2)
                {
                    updateQuery = "Update Item SET PriceGroupKids = PriceGroupKids";
                    updateColumn = "PriceGroupKids";
                }
                else if (cboWhat.SelectedIndex == 3)
                {
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 4)
                {
                    updateQuery = "Update ItemUpchargeTemplate SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 5)
                {
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }

                // With neither increase nor decrease checked nothing is appended, and the
                // statement sets the column to itself.
                if (rbIncrease.IsChecked == true)
                {
                    if (rbPercent.IsChecked == true)
                    {
                        updateQuery += " + " + updateColumn + " * @HowMuch * 0.01";
                    }
                    else if (rbDollar.IsChecked == true)
                    {
                        updateQuery += " + @HowMuch";
                    }
                }
                else if (rbDecrease.IsChecked == true)
                {
                    if (rbPercent.IsChecked == true)
                    {
                        updateQuery += " - " + updateColumn + " * @HowMuch * 0.01";
                    }
                    else if (rbDollar.IsChecked == true)
                    {
                        updateQuery += " - @HowMuch";
                    }
                }

                // Only choices 0 and 3 add a WHERE clause; every other choice changes all rows of
                // its table.
                if (cboWhat.SelectedIndex == 0)
                {
                    updateQuery += " Where CategoryID != 20";
                }
                else if (cboWhat.SelectedIndex == 3)
                {
                    updateQuery += " Where CategoryID = 20";
                }


                dbConnection.Open();

                SqlCommand dbCommand = dbConnection.CreateCommand();
                dbCommand.CommandText = updateQuery;
                dbCommand.Parameters.AddWithValue("@HowMuch", Convert.ToDecimal(txtHowMuch.Text));
                dbCommand.ExecuteNonQuery();

                dbConnection.Close();

                // Redraws the current page without resetting it, and updateOptions also writes any
                // pending grid edits.
                readItems();
                initializeItemButtonControls();
                displayItems();
                updateOptions();
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Done!";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                dbConnection.Close();
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }
        /// <summary>
        /// Works like btnSubmitCP_Click_OLD with two differences. Percent changes are rounded to
        /// cents with ROUND(..., 2, 0), and choice 5 changes Price in both Item and
        /// ItemUpchargeTemplate in one batch.
        /// </summary>
        private void btnSubmitCP_Click(object sender, RoutedEventArgs e)
        {
            SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
            try
            {
                if (txtHowMuch.Text == "" || txtHowMuch.Text == "0")
                {
                    return;
                }
                if (cboWhat.SelectedIndex < 0)
                {
                    return;
                }

                // The percent as a fraction, so 10 gives 0.10. Choice 5 embeds this value in the
                // SQL text instead of passing @HowMuch.
                decimal taxRatio = Convert.ToDecimal(txtHowMuch.Text) * 0.01M;
                string updateQuery = "";
                string updateColumn = "";
                if (cboWhat.SelectedIndex == 0)
                {
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 1)
                {
                    updateQuery = "Update Item SET PriceGroupPO = PriceGroupPO";
                    updateColumn = "PriceGroupPO";
                }
                else if (cboWhat.SelectedIndex == 2)
                {
                    updateQuery = "Update Item SET PriceGroupKids = PriceGroupKids";
                    updateColumn = "PriceGroupKids";
                }
                else if (cboWhat.SelectedIndex == 3)
                {
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 4)
                {
                    updateQuery = "Update ItemUpchargeTemplate SET Price = Price";
                    updateColumn = "Price";
                }
                else if (cboWhat.SelectedIndex == 5)
                {
                    updateQuery = "Update Item SET Price = Price";
                    updateColumn = "Price";
                }

                if (rbIncrease.IsChecked == true)
                {
                    if (rbPercent.IsChecked == true)
                    {
                        // Example: a 10% increase on 4.25 gives 4.25 + ROUND(0.425, 2, 0) = 4.68;
                        // a last argument of 0 makes ROUND round rather than truncate.
                        updateQuery += " + " + " ROUND( " + updateColumn + " * @HowMuch * 0.01 , 2, 0 ) ";
                    }
                    else if (rbDollar.IsChecked == true)
                    {
                        updateQuery += " + @HowMuch";
                    }
                }
                else if (rbDecrease.IsChecked == true)
                {
                    if (rbPercent.IsChecked == true)
                    {
                        // Decrease example: 10% off 4.25 gives 4.25 - 0.43 = 3.82.
                        updateQuery += " - " + " ROUND( " + updateColumn + " * @HowMuch * 0.01, 2, 0 )";
                    }
                    else if (rbDollar.IsChecked == true)
                    {
                        updateQuery += " - @HowMuch";
                    }
                }

                if (cboWhat.SelectedIndex == 0)
                {
                    updateQuery += " Where CategoryID != 20";
                }
                else if (cboWhat.SelectedIndex == 3)
                {
                    updateQuery += " Where CategoryID = 20";
                }
                else if (cboWhat.SelectedIndex == 5)
                {
                    // Choice 5 replaces the statement built above with two statements, one per
                    // table, each ending in a semicolon and run together as a single command.
                    if (rbIncrease.IsChecked == true)
                    {
                        if (rbPercent.IsChecked == true)
                        {
                            updateQuery = " Update Item SET Price = Price + ROUND( Price * " + taxRatio.ToString() + ", 2, 0) ;" ;
                            updateQuery += " Update ItemUpchargeTemplate SET Price = Price + ROUND( Price *" + taxRatio.ToString() + ", 2, 0) ;";
                        }
                        else if (rbDollar.IsChecked == true)
                        {
                            updateQuery = " Update Item SET Price = Price + @HowMuch;";
                            updateQuery += " Update ItemUpchargeTemplate SET Price = Price + @HowMuch;";
                        }
                    }
                    else if (rbDecrease.IsChecked == true)
                    {
                        if (rbPercent.IsChecked == true)
                        {
                            updateQuery = " Update Item SET Price = Price - ROUND( Price * " + taxRatio.ToString() + ", 2, 0) ;";
                            updateQuery += " Update ItemUpchargeTemplate SET Price = Price - ROUND( Price *" + taxRatio.ToString() + ", 2, 0) ;";
                        }
                        else if (rbDollar.IsChecked == true)
                        {
                            updateQuery = " Update Item SET Price = Price - @HowMuch;";
                            updateQuery += " Update ItemUpchargeTemplate SET Price = Price - @HowMuch;";
                        }
                    }
                }

                dbConnection.Open();

                SqlCommand dbCommand = dbConnection.CreateCommand();
                dbCommand.CommandText = updateQuery;
                // @HowMuch is added in every case; the choice 5 percent text does not refer to it.
                dbCommand.Parameters.AddWithValue("@HowMuch", Convert.ToDecimal(txtHowMuch.Text));
                dbCommand.ExecuteNonQuery();

                dbConnection.Close();

                // Redraws the current page, then updateOptions writes any grid rows still marked
                // as edited, before "Done!" is shown.
                readItems();
                initializeItemButtonControls();
                displayItems();
                updateOptions();
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Done!";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                dbConnection.Close();
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Toggles move mode by switching btnMove between the two brushes, and clears any
        /// half-finished selection either way, so the next two item clicks start a new move.
        /// </summary>
        private void btnMove_Click(object sender, RoutedEventArgs e)
        {
            if (btnMove.Background == moveDefaultColor)
            {
                btnMove.Background = moveSelectedColor;

                MoveOldIndex = -1;
                MoveNewIndex = -1;
            }
            else
            {
                btnMove.Background = moveDefaultColor;

                MoveOldIndex = -1;
                MoveNewIndex = -1;
            }
        }
    }


}
