/*
 * Advances the drop-off item grid by one page of 24 buttons per Next click, and hands the grid
 * back to displayItems once the last page has been passed. A branch is chosen from the size of
 * _itemsByGroup in bands of 24 (25–48 up to 241–264). Each branch calls addItemButtonControls,
 * then reads intCurrentItemPageNo to pick which slice of items to copy into itemButtons. A slice
 * runs from the shared cursor intCurrentItemMaxNum up to the next multiple of 24, or up to the
 * item count on the last page, and leaves the cursor one past the last index written. Each slot
 * gets description, price, ID, pieces, tax rate, label margin and picture.
 */
namespace MainModule.Drop
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Handles the Next click. The fill loops end page n at index 24n-1, so a group of 100
        /// items spans five pages and the fifth holds indices 96 to 99. The counters
        /// intCurrentItemPageNo and intCurrentItemMaxNum persist between clicks, so each click
        /// continues where the previous one stopped, and the page counter is raised before its
        /// slice is filled. Groups of 24 or fewer items, and groups of more than 264, match no
        /// branch, so a click leaves the grid and both counters unchanged.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in the paging work is caught below, logged and shown. Examples are an
            // index past the end of itemButtons or a piece count that will not convert. Slots
            // written before the failure keep their new values, and the counters keep whatever
            // they held at the moment of the throw.
            try
            {
                // GetCurrentDirectory returns the process working directory, not the folder of the
                // executable, so the image folder is resolved against wherever the working
                // directory points at the time of the click.
                string path = System.IO.Directory.GetCurrentDirectory();
                // The trailing backslash lets each item's ImagePath be appended with no separator
                // of its own; an item whose ImagePath is shirt.png resolves to the working
                // directory followed by \Images\items\shirt.png.
                path = path + "\\Images\\items\\";
                // With 24 items or fewer the whole group fits in the first 24 slots, so there is
                // no further page and the handler does nothing.
                if (_itemsByGroup.Count > 24)
            {
                // Each band below covers 24 more items than the one before and therefore one more
                // page. With 25 to 48 items there are exactly two pages, so page 2 is already the
                // last and its loop runs to the item count.
                if ((_itemsByGroup.Count > 24) && (_itemsByGroup.Count <= 48))
                {
                    // Called before itemButtons is indexed. The loop below reads slots up to
                    // Count-1, which is at most 47 in this band, so after this call itemButtons
                    // must hold a slot for each of those indices. An index outside itemButtons
                    // throws and ends up in the catch, with the page counter already moved on.
                    addItemButtonControls();
                    // Only page 1 moves forward here. Any other value, including 2 after the
                    // second page is showing, goes to the else branch, which rebuilds the grid
                    // from the start.
                    if (intCurrentItemPageNo == 1)
                    {
                        // The counter is raised before the loop runs. If a slot fails part-way,
                        // the page number already reads 2, and the next click takes the else path
                        // instead of retrying this page.
                        intCurrentItemPageNo = 2;
                        // Page 2 is the last page in this band, so the loop stops at the item
                        // count rather than at 48. With 30 items and the cursor at 24 on entry, it
                        // writes indices 24 through 29 and leaves the cursor at 30. Slots 30 to 47
                        // are not written by this loop.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The slot and the item share one index, so item 29 always goes to
                            // itemButtons[29]. The loop therefore depends on itemButtons being at
                            // least as long as the range of items it walks, and on both lists
                            // keeping the same order.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            // Price is turned into text with its plain ToString, so no currency
                            // symbol or fixed number of decimals is added here.
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            // ItemID, Pieces and TaxRate are copied onto the button, so the slot
                            // carries the item's data as well as its display text.
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            // Convert.ToInt16 accepts values from -32768 to 32767. A larger piece
                            // count throws OverflowException, and input that Convert cannot read
                            // throws as well. Either stops the loop at this item and reaches the
                            // catch, and earlier slots on the page stay filled.
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            // TaxRate is assigned as it stands, with no conversion, unlike Pieces
                            // on the line above.
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            // Descriptions longer than 12 characters get a top margin of -17, and
                            // the rest get 0. A 15-character description is lifted up, while a
                            // 5-character one, or one of exactly 12 characters, stays at 0.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                // Margin is a Thickness struct, so the value is copied out,
                                // changed and assigned back. Writing to Margin.Top on the property
                                // directly does not compile, and changing only the copy would
                                // leave the label unchanged.
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                // The reset to 0 matters because slots are reused. Without it, a
                                // slot that once held a long description would keep its -17 offset
                                // when a short description is later written into it.
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            // No separator is inserted, so ImagePath must be relative to the
                            // Images\items folder. When ImagePath is empty, the result is the
                            // folder itself; File.Exists returns false for a directory, so the
                            // slot gets no picture.
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            // The composed path is stored on the button whether or not a file
                            // exists at that location.
                            itemButtons[intCurrentItemMaxNum].ButtonImagePath = imagePath;
                            // File.Exists returns false instead of throwing for a missing file, an
                            // inaccessible file or a malformed path, so such items simply show no
                            // picture.
                            if (System.IO.File.Exists(imagePath))
                            {
                                // The Uri constructor used here needs an absolute path, which the
                                // working-directory prefix supplies. The BitmapImage is created
                                // from that Uri for each visit to the slot.
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                // Clearing the source keeps the slot from showing the picture of
                                // the item it held before.
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // The cursor advances once per item and stays one past the last index
                            // written, and the next click's loop starts from that value.
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // Reached from page 2 or from any page value other than 1 in this band.
                        // initializeItemButtonControls runs first, and then displayItems is
                        // called.
                        initializeItemButtonControls();
                        // displayItems receives the group value stored in Page_intCurrentGroup, so
                        // the rebuild uses whatever group value is current at the time of the
                        // click.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 48) && (_itemsByGroup.Count <= 72))
                {
                    // The band limits exclude the lower number and include the upper one, so 48
                    // items use the two-page band above and 49 items land here. In this band the
                    // loops reach at most index 71, so after this call itemButtons must hold 72
                    // slots.
                    addItemButtonControls();
                    // With 49 to 72 items there are three pages. Pages 1 and 2 each have their own
                    // branch, and only page 3 or an unexpected value falls to the else.
                    if (intCurrentItemPageNo == 1)
                    {
                        // When the cursor is already at 48 or more on entry, the loop body never
                        // runs, but the page counter still becomes 2.
                        intCurrentItemPageNo = 2;
                        // Page 2 is not the last page here, so the loop stops at the fixed bound
                        // 48 instead of the count. Every count in this band is above 48, so
                        // indices 24 to 47 all exist in _itemsByGroup, and entering at 24 the loop
                        // writes 24 slots.
                        while (intCurrentItemMaxNum < 48)
                        {
                            // Both lists are read at the shared cursor, so this loop copies
                            // _itemsByGroup[k] into itemButtons[k] for each k from the cursor up
                            // to 47.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            // The same folder prefix, computed once at the top of the click, is
                            // reused for every slot on this page.
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // After this loop finishes normally, the cursor reads 48, which is
                            // where the page-3 loop starts on the next click.
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // The counter becomes 3, the last page for a group of 49 to 72 items.
                        intCurrentItemPageNo = 3;
                        // This is the last page, so the loop runs to Count. For 60 items, entering
                        // at 48, it writes indices 48 to 59, which is 12 slots, and leaves the
                        // cursor at 60. With exactly 72 items it writes a full 24 slots.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // After page 3 has been shown, the next click reaches this branch and
                        // hands the grid to displayItems with Page_intCurrentGroup.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 72) && (_itemsByGroup.Count <= 96))
                {
                    // This band covers 73 to 96 items, which is four pages. The fixed bounds 48
                    // and 72 both lie below the smallest count in the band, so those two loops
                    // never read past the end of _itemsByGroup.
                    addItemButtonControls();
                    // Each page value from 1 to 3 has its own branch below. Page 4, or any other
                    // value, goes to displayItems.
                    if (intCurrentItemPageNo == 1)
                    {
                        // The counter is set to 2 before filling, as in the other bands.
                        intCurrentItemPageNo = 2;
                        // Moving from page 1 to page 2 fills indices up to 47. This is the same
                        // slice as in every band that has three or more pages.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // The counter becomes 3 before the slice for indices 48 to 71 is written.
                        intCurrentItemPageNo = 3;
                        // Moving from page 2 to page 3 stops below 72. Entering at 48, the loop
                        // copies items 48 through 71 and leaves the cursor at 72.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // The counter is set to 4, the final page for a group of up to 96 items.
                        intCurrentItemPageNo = 4;
                        // On the last page the bound is the count. For 80 items, entering at 72,
                        // the loop writes indices 72 to 79, which is only 8 slots. With 96 items
                        // it writes a full 24.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            // A zero or negative piece count converts without error. Only values
                            // outside the Int16 range, or input Convert cannot read, throw here.
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // A fifth click in this band, with the page counter at 4, reaches
                        // displayItems with the stored group value.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 96) && (_itemsByGroup.Count <= 120))
                {
                    // This band covers 97 to 120 items, which is five pages. Its fixed bounds are
                    // 48, 72 and 96, each at or below 96, so every index those loops read exists
                    // in the item list.
                    addItemButtonControls();
                    // The chain below checks page values 1 through 4 in order. The first match
                    // advances the counter by one and fills the matching slice.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop stops below 48. With the cursor at 24 on entry, it
                        // writes slots 24 to 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // The page number moves to 3 before the slots for indices 48 to 71 are
                        // written.
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop stops below 72. Entering at 48, it writes 24 slots,
                        // indices 48 through 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // The page number moves to 4 before indices 72 to 95 are filled.
                        intCurrentItemPageNo = 4;
                        // The loop fills everything between the cursor and 96. At 72 on entry that
                        // is 24 slots. If the cursor were still at 24, it would write 24 through
                        // 95 in a single click, since only the bound, not the cursor, is tied to
                        // the page number.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            // A fresh BitmapImage is constructed from disk each time a later click
                            // fills this slot again.
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        // The page number moves to 5, the last page for up to 120 items.
                        intCurrentItemPageNo = 5;
                        // With 100 items and the cursor at 96 on entry, the loop writes indices 96
                        // to 99, which is four slots, and leaves the cursor at 100. With 120 items
                        // it writes indices 96 through 119.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // Once page 5 has been shown, the next click rebuilds through displayItems
                        // with Page_intCurrentGroup.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 120) && (_itemsByGroup.Count <= 144))
                {
                    // This band covers 121 to 144 items, which is six pages. The last-page loop
                    // reaches index 143 at most, so itemButtons must hold up to 144 slots after
                    // this call.
                    addItemButtonControls();
                    // Each page value from 1 to 5 has its own branch. Page 6 or any other value
                    // falls through to displayItems.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop fills up to index 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop fills up to index 71. Entering at 48, that is 24
                        // items.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop fills up to index 95. Entering at 72, it writes 72
                        // through 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop stops below 120. The bound 120 is less than any
                        // count in this band, so index 119 is always present in _itemsByGroup.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        // The page number moves to 6, the last page for this band.
                        intCurrentItemPageNo = 6;
                        // At the lower edge of the band, 121 items, the loop writes only index
                        // 120, a single slot. Slots 121 to 143 are left as they were.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // After page 6, the next click hands the grid to displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 144) && (_itemsByGroup.Count <= 168))
                {
                    // This band covers 145 to 168 items, which is seven pages. The fixed bounds
                    // run from 48 to 144 in steps of 24, and all of them are below the smallest
                    // count in the band.
                    addItemButtonControls();
                    // Page values 1 to 6 each advance by one. Page 7 falls through to
                    // displayItems.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop fills up to index 47, which is 24 slots when it
                        // enters at 24.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop fills indices 48 to 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop fills indices 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop stops below 120. With the cursor at 96, it writes
                        // slots 96 through 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        intCurrentItemPageNo = 6;
                        // From page 5 the loop stops below 144. Entering at 120, it writes 24
                        // slots, and the cursor ends at 144.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        // The page number moves to 7, the final page for up to 168 items.
                        intCurrentItemPageNo = 7;
                        // For 150 items, entering at 144, the loop writes indices 144 to 149,
                        // which is six slots, and leaves the cursor at 150.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // A click after page 7 has been shown reaches displayItems with the stored
                        // group value.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 168) && (_itemsByGroup.Count <= 192))
                {
                    // This band covers 169 to 192 items, which is eight pages. The last-page loop
                    // can reach index 191, so itemButtons must hold up to 192 slots after this
                    // call.
                    addItemButtonControls();
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop fills slots up to 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop fills slots 48 to 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop fills slots 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop fills slots 96 to 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        intCurrentItemPageNo = 6;
                        // From page 5 the loop fills slots 120 to 143.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        intCurrentItemPageNo = 7;
                        // From page 6 the loop stops below 168. The bound equals the band's
                        // exclusive lower limit, so with at least 169 items, index 167 is in
                        // range.
                        while (intCurrentItemMaxNum < 168)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 7)
                    {
                        // The page number moves to 8, the last page for this band.
                        intCurrentItemPageNo = 8;
                        // For 170 items, entering at 168, the loop writes indices 168 and 169, two
                        // slots. For 192 items it writes indices 168 through 191.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // After page 8, the next click reaches displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 192) && (_itemsByGroup.Count <= 216))
                {
                    // This band covers 193 to 216 items, which is nine pages. The fixed bounds
                    // reach 192, and every count in the band is larger, so the indexed items
                    // exist.
                    addItemButtonControls();
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop stops below 48.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop stops below 72.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop stops below 96.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop stops below 120.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        intCurrentItemPageNo = 6;
                        // From page 5 the loop stops below 144.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        intCurrentItemPageNo = 7;
                        // From page 6 the loop stops below 168. Entering at 144, it fills indices
                        // 144 through 167.
                        while (intCurrentItemMaxNum < 168)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 7)
                    {
                        intCurrentItemPageNo = 8;
                        // From page 7 the loop stops below 192. Entering at 168, it fills 24 slots
                        // and leaves the cursor at 192.
                        while (intCurrentItemMaxNum < 192)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 8)
                    {
                        // The page number moves to 9, the last page for up to 216 items.
                        intCurrentItemPageNo = 9;
                        // For 200 items, entering at 192, the loop writes indices 192 to 199,
                        // which is eight slots. For 216 items it writes a full 24, ending at index
                        // 215.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // Page 9 or any unexpected value lands here and rebuilds through
                        // displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 216) && (_itemsByGroup.Count <= 240))
                {
                    // This band covers 217 to 240 items, which is ten pages. The last-page loop
                    // may reach index 239, so itemButtons must offer that many slots after this
                    // call.
                    addItemButtonControls();
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop fills up to index 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop fills up to index 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop fills up to index 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop fills up to index 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        intCurrentItemPageNo = 6;
                        // From page 5 the loop fills up to index 143.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        intCurrentItemPageNo = 7;
                        // From page 6 the loop fills up to index 167.
                        while (intCurrentItemMaxNum < 168)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 7)
                    {
                        intCurrentItemPageNo = 8;
                        // From page 7 the loop fills up to index 191.
                        while (intCurrentItemMaxNum < 192)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 8)
                    {
                        intCurrentItemPageNo = 9;
                        // From page 8 the loop stops below 216. Entering at 192, it writes slots
                        // 192 to 215. The band starts at 217 items, so index 215 is in range.
                        while (intCurrentItemMaxNum < 216)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 9)
                    {
                        // The page number moves to 10, the last page for this band.
                        intCurrentItemPageNo = 10;
                        // For 220 items, entering at 216, the loop writes indices 216 to 219,
                        // which is four slots. For 240 items it writes indices 216 through 239.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // After page 10, the next click hands the grid to displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if ((_itemsByGroup.Count > 240) && (_itemsByGroup.Count <= 264))
                {
                    // This is the largest band, covering 241 to 264 items, which is eleven pages.
                    // The last-page loop runs to Count, which is at most 264 here, so itemButtons
                    // must hold up to 264 slots after this call.
                    addItemButtonControls();
                    // Page values 1 through 10 each have their own branch below. The tenth branch
                    // is the last one that fills slots.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;
                        // From page 1 the loop fills slots up to 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3;
                        // From page 2 the loop fills slots 48 to 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        intCurrentItemPageNo = 4;
                        // From page 3 the loop fills slots 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        intCurrentItemPageNo = 5;
                        // From page 4 the loop fills slots 96 to 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        intCurrentItemPageNo = 6;
                        // From page 5 the loop fills slots 120 to 143.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        intCurrentItemPageNo = 7;
                        // From page 6 the loop fills slots 144 to 167.
                        while (intCurrentItemMaxNum < 168)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 7)
                    {
                        intCurrentItemPageNo = 8;
                        // From page 7 the loop fills slots 168 to 191.
                        while (intCurrentItemMaxNum < 192)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 8)
                    {
                        intCurrentItemPageNo = 9;
                        // From page 8 the loop fills slots 192 to 215.
                        while (intCurrentItemMaxNum < 216)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 9)
                    {
                        intCurrentItemPageNo = 10;
                        // From page 9 the loop stops below 240. Entering at 216, it writes 24
                        // slots and leaves the cursor at 240, which is where the last page begins.
                        while (intCurrentItemMaxNum < 240)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else if (intCurrentItemPageNo == 10)
                    {
                        // The page number moves to 11, the final page of the largest band.
                        intCurrentItemPageNo = 11;
                        // For 250 items, entering at 240, the loop writes indices 240 to 249,
                        // which is ten slots. For 264 items it writes 240 through 263, the highest
                        // index any loop in this handler can reach.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            else
                            {
                                var newmargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                newmargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = newmargin;
                            }
                            string imagePath = path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                            if (System.IO.File.Exists(imagePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum++;
                        }
                    }
                    else
                    {
                        // After page 11 has been shown, the next click reaches displayItems with
                        // Page_intCurrentGroup, the same hand-off used by the final branch of
                        // every band.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                }
            }
            catch (Exception ex)
            {
                // The log line and the message box both carry the handler name and only
                // ex.Message, so no stack trace or inner exception is recorded here.
                Common.GlobalModules.writeMessageToFile("Drop Off-btnNext_Click() : " + ex.Message.ToString());
                // MessageBox.Show blocks until the user dismisses it. The counters keep the values
                // they had at the throw, so the next click continues from that state rather than
                // from a clean page.
                MessageBox.Show("Drop Off-btnNext_Click() : " + ex.Message.ToString());
            }
        }
    }
}
