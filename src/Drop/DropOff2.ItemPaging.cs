/*
 * Moves the item-button grid of DropOff2 forward by one block of 24 items when Next is pressed.
 * The handler reads the shared list _itemsByGroup and two counters, intCurrentItemPageNo and
 * intCurrentItemMaxNum. It picks a branch by item count, in steps of 24 up to 192, then copies
 * description, price, ID, piece count, tax rate and an optional picture from each item into the
 * itemButtons entry at the same index. The page counter is raised before filling, and
 * intCurrentItemMaxNum advances once per copied item, so the next press continues where this one
 * stopped. On the last page it calls displayItems for Page_intCurrentGroup instead, and any
 * exception is written to a file and shown in a message box.
 */
using MainModule.Common;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Each page holds 24 items: page n covers list indices (n-1)*24 to n*24-1. A forward move
        /// fills from intCurrentItemMaxNum up to the next multiple of 24, or up to
        /// _itemsByGroup.Count when the new page is the last. Take 60 items, with the counter at 24
        /// while page 1 shows. One press sets page 2 and fills 24 to 47. The next sets page 3 and
        /// fills 48 to 59, and a third press goes to displayItems.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Every step, including the file checks and bitmap loads, runs inside this try. A
            // failure partway through keeps the buttons filled so far and the page number that was
            // already raised.
            try
            {
                // Pictures are looked up under the process's current working directory at click
                // time, not the executable's folder, so the result depends on what that directory
                // is when the button is pressed.
                string w_path = System.IO.Directory.GetCurrentDirectory();
                // The trailing backslash lets each item's ImagePath be appended directly to form a
                // full file path.
                w_path += @"\Images\items\";

                // With 24 items or fewer everything fits on the first page, so none of the
                // branches below run and a press changes nothing.
                if (_itemsByGroup.Count > 24)
                {
                    // The count picks a tier in steps of 24 (48, 72, 96, 120, 144, 168, 192),
                    // which sets how many pages exist and which one is last. The chain ends at 192
                    // with no final else, so a list of 193 or more items matches no tier and a
                    // press does nothing.
                    if (_itemsByGroup.Count <= 48)
                    {
                        // Every tier calls this before any button is written. The loops below
                        // index itemButtons by absolute list position, not by slot 0 to 23. If the
                        // list of buttons is shorter than the highest index reached, the indexer
                        // throws and the catch reports it.
                        addItemButtonControls();

                        // With 25 to 48 items there are just two pages, so the only forward move
                        // is from page 1 to page 2; any other page value goes to the else branch.
                        if (intCurrentItemPageNo == 1)
                        {
                            // The page number changes before the loop. If an item throws midway,
                            // the counter already reads 2 while intCurrentItemMaxNum stops at the
                            // failing index.
                            intCurrentItemPageNo = 2;

                            // Page 2 is the last page here, so filling runs straight to Count.
                            // With 40 items and the counter at 24, entries 24 through 39 are
                            // filled, 16 buttons, and the counter ends at 40. With exactly 48
                            // items a full second page of 24 is filled.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                // Calling ToString() on a null description throws. That lands in
                                // the catch and leaves this item and all later ones unfilled.
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                // The price label receives Price's own ToString() text; no
                                // currency symbol or decimal format is applied in this handler.
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                // The ItemID is stored on the button, so later code that reads the
                                // button gets the item it now shows, not one from an earlier fill.
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                // Convert.ToInt16 narrows the piece count to 16 bits. A value
                                // outside -32768 to 32767 throws OverflowException, and text that
                                // is not a number throws FormatException; both end in the catch.
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                // The tax rate is copied as it is; this handler does no tax
                                // arithmetic with it.
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // A description of more than nine characters gets a top margin of
                                // -17, which raises the label 17 device-independent units; one of
                                // nine or fewer gets 0. So a ten-letter description moves up, and
                                // a nine-letter one stays in place.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    // Only the top value is replaced; left, right and bottom are
                                    // read back from the label's current margin so they are kept.
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    // Setting the top back to 0 matters because the same button is
                                    // filled again on later passes through the pages. A label
                                    // raised for a long name would otherwise stay raised for a
                                    // short one.
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                // ImagePath is appended as it is, so it is treated as a file name
                                // or path relative to the Images\items folder.
                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                // Checking that the file exists first means an absent picture is
                                // not an error: the button just shows no image.
                                if (File.Exists(w_item_pic_path))
                                {
                                    // GetCurrentDirectory gives an absolute path, and new
                                    // Uri(string) needs an absolute path when no base is given, so
                                    // this parses as a file URI.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    // Clearing the source stops a picture from an earlier fill of
                                    // this button from appearing beside the new item's text.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // This shared counter marks where filling stopped. The loop
                                // condition and the next press both depend on it, so it must
                                // advance exactly once per item.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else
                        {
                            // This branch runs on page 2, or on any page other than 1, in the
                            // two-page tier. Only this tier calls initializeItemButtonControls
                            // before displayItems; the larger tiers call displayItems alone.
                            initializeItemButtonControls();
                            // Control passes to displayItems with Page_intCurrentGroup, so the
                            // page and counter values after this press are whatever that method
                            // leaves.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 72)
                    {
                        // 49 to 72 items make three pages. Page 1 to 2 fills up to index 47, page
                        // 2 to 3 fills to the end, and from page 3 the handler goes to
                        // displayItems.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // Page 2 of three is not the last page, so the loop below stops at the
                            // fixed bound 48 rather than at Count.
                            intCurrentItemPageNo = 2;

                            // This tier always has at least 49 items, so the bound 48 never runs
                            // past the list. With 65 items and the counter at 24, entries 24
                            // through 47 are filled. If the counter is already at 48 or more, the
                            // body is skipped and only the page number moves.
                            while (intCurrentItemMaxNum < 48)
                            {
                                // Button and item share the same absolute index, so entry 30 of
                                // itemButtons always shows item 30 of the list.
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // A long description raises the label and a short one resets it;
                                // the same nine-character cut-off applies in every tier and on
                                // every page.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                // If the picture file is absent, the image is cleared rather than
                                // left from an earlier fill.
                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // The counter leaves this loop at 48, which is the start index the
                                // page-2 to page-3 branch expects.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 2)
                        {
                            // Page 3 is the last of three, so this move fills only the items left
                            // over after index 47.
                            intCurrentItemPageNo = 3;

                            // With 65 items the loop runs from 48 to 64, filling 17 buttons. With
                            // exactly 72 items it fills a full 24, and the counter ends equal to
                            // Count.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {

                                // The loop starts from whatever intCurrentItemMaxNum holds. If the
                                // page-2 fill stopped early because of an exception, filling
                                // resumes at the index where it stopped, not at 48.
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // This branch is reached from page 3, or any other page value. Unlike
                            // the two-page tier, it does not call initializeItemButtonControls
                            // before handing over to displayItems.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 96)
                    {
                        // 73 to 96 items make four pages: fixed stops at 48 and 72, then a final
                        // fill to Count.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // Page numbers only ever move up by one per press, so page 2 is always
                            // reached from page 1 in this tier.
                            intCurrentItemPageNo = 2;

                            // The first forward move in this tier and all larger ones ends at
                            // index 47, the last slot of page 2.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                // Pieces goes through the same 16-bit conversion as elsewhere; an
                                // out-of-range value stops the loop here, and the catch reports
                                // the error.
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // Length counts UTF-16 characters, so the cut-off of nine is
                                // measured in characters, not in displayed width.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    // A new BitmapImage is created on every fill, even when the
                                    // same file was shown on this button before.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // After the last pass of this loop the counter reads 48. The check
                                // at the top of the loop then ends it.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 2)
                        {
                            // Moving from page 2 to page 3 of four fills indices 48 through 71.
                            intCurrentItemPageNo = 3;

                            // With 80 items and the counter at 48, this loop copies 24 items and
                            // leaves the counter at 72, ready for page 4.
                            while (intCurrentItemMaxNum < 72)
                            {

                                // Every text field is overwritten on each fill. A button shows
                                // only data from the item at its index, never a mix with an
                                // earlier item.
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // A description of exactly ten characters already takes the -17
                                // margin, because the test is strictly greater than nine.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                // The path is rebuilt for each item from the folder computed once
                                // at the top of the handler.
                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // The loop ends when the counter reaches 72, the first index of
                                // page 4.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 3)
                        {
                            // Page 4 is the last of four here, so this branch fills the remainder.
                            intCurrentItemPageNo = 4;

                            // With 80 items the loop runs from 72 through 79, 8 buttons, and the
                            // counter ends at 80. A further press finds page 4 and goes to
                            // displayItems.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                // The price text is refreshed on each fill, so a button reused for
                                // a cheaper item shows the new value.
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                // File.Exists returns false, and does not throw, for an unreadable
                                // or malformed path, so a bad ImagePath just leaves the button
                                // blank.
                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // Once the counter equals Count, no further items exist in this
                                // group, and the next press takes the wrap-around branch.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else
                        {
                            // This branch runs from page 4, or any value past it, and hands over
                            // to displayItems for the current group.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 120)
                    {
                        // 97 to 120 items make five pages: stops at 48, 72 and 96, then the rest.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // Page 1 to 2 is identical in every tier from three pages upward; only
                            // the tier's last page differs.
                            intCurrentItemPageNo = 2;

                            // Whatever the total, this loop fills at most 24 buttons, from index
                            // 24 to 47, if the counter enters at 24.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // The margin test reads the raw Description, not the text already
                                // written to the label, so both use the same string.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    // The picture is loaded from a file URI built from the full
                                    // path; a corrupt image file throws here and ends the whole
                                    // press in the catch.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                // The counter increments after the image step, so a failure while
                                // loading the image leaves the counter pointing at the item that
                                // failed.
                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 2)
                        {
                            // Moving from page 2 to page 3 of five fills 48 through 71.
                            intCurrentItemPageNo = 3;

                            // The bound 72 is a fixed number, not derived from the page number, so
                            // each page step in each tier carries its own copy of the bounds.
                            while (intCurrentItemMaxNum < 72)
                            {

                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 3 to page 4 of five: indices 72 through 95.
                            intCurrentItemPageNo = 4;

                            // With 110 items and the counter at 72, this loop fills 24 buttons and
                            // leaves the counter at 96.
                            while (intCurrentItemMaxNum < 96)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                // As on every page, the margin choice is made per item, so
                                // neighbouring buttons on one page can sit at different heights.
                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
                                }
                                else
                                {
                                    // A null source leaves the button without a picture but keeps
                                    // its text, price and ID from this item.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 4)
                        {
                            // Page 5 is the last of five, so this move fills whatever lies past
                            // index 95.
                            intCurrentItemPageNo = 5;

                            // With 110 items the loop covers 96 through 109, 14 buttons; with 97
                            // items it covers just index 96.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                // TaxRate travels with the button alongside ItemID and Pieces, so
                                // all three describe the same list entry.
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // From page 5 onward this tier hands over to displayItems for
                            // Page_intCurrentGroup.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 144)
                    {
                        // 121 to 144 items make six pages, with fixed stops at 48, 72, 96 and 120
                        // before the final fill to Count.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // Each press advances the page by exactly one, so reaching page 6 here
                            // takes five presses from page 1.
                            intCurrentItemPageNo = 2;

                            // Same first step as the smaller tiers: indices 24 to 47 if the
                            // counter enters at 24.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    // The replacement Thickness keeps the other three sides, so a
                                    // left or right margin set in XAML is preserved.
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 2 to page 3 of six fills 48 through 71.
                            intCurrentItemPageNo = 3;

                            // The while condition is checked before each item, so if the counter
                            // already equals 72 the page number still moves but no button changes.
                            while (intCurrentItemMaxNum < 72)
                            {

                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 3 to page 4 of six fills 72 through 95.
                            intCurrentItemPageNo = 4;

                            // With 130 items this loop fills 24 buttons and leaves the counter at
                            // 96.
                            while (intCurrentItemMaxNum < 96)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 4 to page 5 of six fills 96 through 119.
                            intCurrentItemPageNo = 5;

                            // Because this tier holds at least 121 items, index 119 always exists
                            // in the list, and the loop stops at 120.
                            while (intCurrentItemMaxNum < 120)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                // The items folder path holds no item-specific part, so two items
                                // sharing an ImagePath show the same picture.
                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 6 is the last of six, so this move fills the items past index
                            // 119.
                            intCurrentItemPageNo = 6;

                            // With 130 items the loop covers 120 through 129, 10 buttons; with 144
                            // it covers a full 24 and the counter ends at 144.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                // Every field assignment reads _itemsByGroup by index again, so
                                // the list must not change between steps of one item.
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // This branch runs from page 6 or any later value, handing over to
                            // displayItems.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 168)
                    {
                        // 145 to 168 items make seven pages, with stops at 48, 72, 96, 120 and
                        // 144, then the rest.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // The first move is the same as in the smaller tiers, even though this
                            // group has many more pages.
                            intCurrentItemPageNo = 2;

                            // This loop stops at 48 regardless of the larger count, so a single
                            // press never fills more than one page's worth.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 2 to page 3 of seven fills 48 through 71.
                            intCurrentItemPageNo = 3;

                            // With 150 items and the counter at 48, the loop copies 24 items and
                            // stops at 72.
                            while (intCurrentItemMaxNum < 72)
                            {

                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 3 to page 4 of seven fills 72 through 95.
                            intCurrentItemPageNo = 4;

                            // The bound 96 marks the end of page 4 in every tier that has more
                            // than four pages.
                            while (intCurrentItemMaxNum < 96)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 4 to page 5 of seven fills 96 through 119.
                            intCurrentItemPageNo = 5;

                            // With 150 items the counter goes from 96 to 120, filling 24 buttons.
                            while (intCurrentItemMaxNum < 120)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 5 to page 6 of seven fills 120 through 143.
                            intCurrentItemPageNo = 6;

                            // The bound 144 only appears in tiers with more than six pages; here
                            // it ends page 6.
                            while (intCurrentItemMaxNum < 144)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    // Loading a picture builds a new bitmap each time, so paging
                                    // back through the same items reloads their files from disk.
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 7 is the last of seven, so this move fills items from index 144
                            // to the end.
                            intCurrentItemPageNo = 7;

                            // With 150 items the loop covers 144 through 149, 6 buttons, and the
                            // counter ends at 150.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // From page 7 or any later value this tier hands over to displayItems.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                    else if (_itemsByGroup.Count <= 192)
                    {
                        // 169 to 192 items make eight pages, the largest tier handled. Stops fall
                        // at 48, 72, 96, 120, 144 and 168, then the rest.
                        addItemButtonControls();

                        if (intCurrentItemPageNo == 1)
                        {
                            // A group this size needs seven presses to go from page 1 to page 8,
                            // each one filling the next 24 indices.
                            intCurrentItemPageNo = 2;

                            // As in all tiers, page 2 ends at index 47.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    // A long description is lifted by 17 units here exactly as on
                                    // every other page.
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 2 to page 3 of eight fills 48 through 71.
                            intCurrentItemPageNo = 3;

                            // With 180 items and the counter at 48, this loop fills 24 buttons.
                            while (intCurrentItemMaxNum < 72)
                            {

                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 3 to page 4 of eight fills 72 through 95.
                            intCurrentItemPageNo = 4;

                            // The counter leaves this loop at 96, the start index for page 5.
                            while (intCurrentItemMaxNum < 96)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 4 to page 5 of eight fills 96 through 119.
                            intCurrentItemPageNo = 5;

                            // With 180 items and the counter at 96, this loop copies 24 items and
                            // ends at 120.
                            while (intCurrentItemMaxNum < 120)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 5 to page 6 of eight fills 120 through 143.
                            intCurrentItemPageNo = 6;

                            // The counter leaves this loop at 144, ready for the move to page 7.
                            while (intCurrentItemMaxNum < 144)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 6 to page 7 of eight fills 144 through 167; the bound 168
                            // appears only in this tier.
                            intCurrentItemPageNo = 7;

                            // This tier holds at least 169 items, so index 167 exists in the list
                            // and the loop cannot run past its end.
                            while (intCurrentItemMaxNum < 168)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // Page 8 is the last page this handler can reach. No tier has a ninth
                            // page.
                            intCurrentItemPageNo = 8;

                            // With 180 items the loop covers 168 through 179, 12 buttons. With 192
                            // it covers a full 24, so itemButtons needs at least 192 entries for
                            // the largest group.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              -17,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = new Thickness(itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Left,
                                                                                                              0,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Right,
                                                                                                              itemButtons[intCurrentItemMaxNum].LabelDescription.Margin.Bottom);
                                }

                                string w_item_pic_path = w_path + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                                if (File.Exists(w_item_pic_path))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(w_item_pic_path));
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
                            // From page 8 or any later value the largest tier also hands over to
                            // displayItems for Page_intCurrentGroup.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                }
            }
            catch (Exception btnNext)
            {
                // The message is written to a file first and then shown. The exception is not
                // rethrown, so the page number and counter stay wherever the failure left them,
                // and the next press starts from that state.
                GlobalModules.writeMessageToFile("Drop Off-btnNext_Click() : " + btnNext.Message.ToString());
                // The message box is modal and blocks further input until it is closed. The text
                // carries the same handler prefix as the file entry, so the two can be matched.
                MessageBox.Show("Drop Off-btnNext_Click() : " + btnNext.Message.ToString());
            }
        }
    }
}
