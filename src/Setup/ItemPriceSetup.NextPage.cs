/*
 * Moves the 24-slot item grid of this control one page forward within the current group, and back
 * to the first page once the last page has been shown. The size of _itemsByGroup selects a band of
 * up to 24k items, up to 264 in all. Inside a band, the field intCurrentItemMaxNum marks where the
 * next page starts, and its value picks the page block that runs. Each block calls
 * initializeItemButton and sets Page_CurrentItemPage. It then copies each item's description,
 * price and image into the parallel arrays itemButtonNames, itemButtonPrices and itemButtonImages,
 * advancing the field so the next click finds the following page.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for ItemPriceSetup.xaml
    /// </summary>
    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
        /// <summary>
        /// Click handler for the next-page button. It reads the list _itemsByGroup and the cursor
        /// intCurrentItemMaxNum, and it writes the cursor, Page_CurrentItemPage and the contents of
        /// the button slots. A page only opens when the cursor equals its start index, a multiple
        /// of 24 from 24 to 240 that the list still reaches. Any other cursor value sends the click
        /// to the wrap branch of its band. For example, with 60 items the clicks go: cursor 24
        /// opens page 2 and ends at 48, cursor 48 opens page 3 and ends at 60, and cursor 60 wraps
        /// to page 1.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Reading the list, building paths and loading bitmaps all run inside this one try. An
            // exception partway through a page stops the loop where it is: the cursor holds the
            // index of the failing item, and Page_CurrentItemPage already names the new page. That
            // index is usually not a page start, so the next click wraps to page 1. If the failure
            // hit the first item of a page, such as index 48, the cursor is still a page start,
            // and the next click tries the same page again.
            try
            {
                // Directory.GetCurrentDirectory returns the process's working directory, which
                // need not be the folder of the executable. Image files are therefore looked up
                // relative to wherever the process is currently running from.
                string filepath = System.IO.Directory.GetCurrentDirectory();
                // Images live under Images\items\ below that directory. The trailing separator
                // lets each item's ImagePath be appended directly, so a working directory D gives
                // the prefix D\Images\items\.
                filepath = filepath + "\\Images\\items\\";

                // The item count picks one band per 24 items: up to 24, 25–48, 49–72, and so on up
                // to 241–264. Band k holds a block for each of pages 2 through k, each guarded by
                // the cursor equalling that page's start 24(p−1), plus a wrap branch. A count
                // above 264 matches no band, so the click changes nothing. The count is read fresh
                // on every click, so if _itemsByGroup is replaced between clicks, the old cursor
                // is judged against the new list.
                if (_itemsByGroup.Count <= 24)
                {
                    // With at most 24 items everything fits on page 1, so the page number is
                    // pinned to 1. No slot is redrawn and the cursor is left untouched. An empty
                    // list, with count 0, also lands here.
                    Page_CurrentItemPage = 1;
                }
                else if (_itemsByGroup.Count > 24 && _itemsByGroup.Count <= 48)
                {
                    // Page 2 runs only when the cursor is exactly 24, the value it must hold while
                    // page 1 is on screen. Any other value goes to the wrap branch, such as the 30
                    // left behind after showing page 2 of a 30-item list. Worked case with 30
                    // items: cursor 24 fills indices 24..29 into slots 0..5, and the loop ends
                    // with the cursor at 30.
                    if (intCurrentItemMaxNum == 24)
                    {
                        // Runs before any slot of the new page is written. The loop below writes
                        // only as many slots as there are items left, so on a short page the later
                        // slots keep whatever state this call leaves them in. With 30 items, slots
                        // 6..23 are not touched by the loop.
                        initializeItemButton();

                        // Set before the loop, so the page number already reads 2 even if loading
                        // an item throws.
                        Page_CurrentItemPage = 2;
                        // The cursor is also the list index here, and it is the same field the
                        // next click reads. The loop stops at the end of the list or at the cap
                        // below, whichever comes first. With 30 items this condition turns false
                        // when the cursor reaches 30.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The slot index is the list index minus the page start, so item 24
                            // goes to slot 0 and item 47 to slot 23. The three arrays are
                            // parallel: slot n of names, prices and images all describe the same
                            // item. If Description is a null reference, this call throws and the
                            // handler ends in the catch.
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            // The price is written as button content using its plain ToString,
                            // with no explicit format.
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            // The path is the image folder prefix plus the item's ImagePath. If
                            // ImagePath is null, the concatenation yields just the folder path.
                            // File.Exists returns false for a directory, so such a slot gets no
                            // image.
                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            // Checking first keeps a missing file away from the BitmapImage
                            // constructor. File.Exists returns false for an invalid or
                            // inaccessible path rather than throwing.
                            if (File.Exists(newFilePath))
                            {
                                // A file that exists but cannot be decoded can still throw here.
                                // That ends the page partway through, with the slots written so
                                // far kept, and shows the catch message.
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                // The source is set to null explicitly, so the slot shows no
                                // picture instead of one left over from before this page.
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            // 47 is the last index of page 2 (24 + 23), so this caps the page at
                            // 24 items. In this band the list holds at most 48 items, so the cap
                            // is reached only when the count is exactly 48.
                            if (intCurrentItemMaxNum >= 47)
                            {
                                // Breaking here leaves the cursor at 47, not 48. Page 2 is the
                                // last page of this band, and the cursor can end anywhere from 25
                                // to 47, none of which is 24. The next click therefore falls to
                                // the wrap branch and returns to page 1.
                                break;
                            }
                            else
                            {
                                // Moves to the next list item. When this makes the cursor equal
                                // the count, the while condition ends the loop with the cursor one
                                // past the last item, for example 30 for a 30-item list.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap branch, reached whenever the cursor is not 24: after page 2 has
                        // been shown (cursor 25..47), or when a cursor from an earlier, longer
                        // list is still set. For example, a cursor of 48 with a new 40-item list
                        // ends up here. displayItems is called with the current group. This
                        // handler never sets the cursor back to 24 itself, so the next click
                        // reaches page 2 only once something else has set the cursor to 24.
                        displayItems(intItemGroup);
                        // Assigned after displayItems in this band. If displayItems throws, the
                        // catch runs and the old page number stays.
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 48 && _itemsByGroup.Count <= 72)
                {
                    // Band 49–72 has three pages. Its page-2 block differs from the one above only
                    // at the cap, because a third page always follows and the cursor has to finish
                    // on 48.
                    if (intCurrentItemMaxNum == 24)
                    {
                        // Resets the slots before page 2 is written. With at least 49 items page 2
                        // is always full, so every slot is overwritten by the loop.
                        initializeItemButton();

                        // Set before the loop, as in every page block, so a failure while loading
                        // still leaves page 2 recorded.
                        Page_CurrentItemPage = 2;
                        // With 49 or more items, indices 24..47 all exist, so this condition never
                        // ends the loop. The cap below always does.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Slot 0 gets item 24 and slot 23 gets item 47. These are the same
                            // offsets as page 2 of every other band.
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            // 47 is the final index of page 2. Reaching it means the page is full
                            // and at least one more item follows in this band.
                            if (intCurrentItemMaxNum >= 47)
                            {
                                // Advancing before the break leaves the cursor at 48, exactly the
                                // guard of the page-3 block, so the next click continues to page
                                // 3. If the cursor stayed at 47, the next click would wrap to page
                                // 1 and page 3 could not be reached.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        // Page 3 covers indices 48..71 in slots 0..23. It runs only after page 2
                        // has left the cursor at exactly 48.
                        initializeItemButton();

                        // Page number 3 is 48 / 24 + 1. Every block follows this rule: start / 24
                        // + 1.
                        Page_CurrentItemPage = 3;
                        // For 60 items, this fills indices 48..59 into slots 0..11. The while
                        // condition then stops the loop with the cursor at 60.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The page start 48 is subtracted, so item 48 lands in slot 0 and item
                            // 71 in slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            // Cap for the last page of this band. A 72-item list breaks at 71
                            // without advancing, and a shorter list ends with the cursor at its
                            // count. Neither value is 24 or 48, so the next click wraps.
                            if (intCurrentItemMaxNum >= 71)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Here the page number is reset before displayItems runs, so it reads 1
                        // even if displayItems throws.
                        Page_CurrentItemPage = 1;
                        displayItems(intItemGroup);
                    }
                }
                else if (_itemsByGroup.Count > 72 && _itemsByGroup.Count <= 96)
                {
                    // Band 73–96 adds page 4. Pages 2 and 3 end with the cursor advanced to 48 and
                    // 72, each chaining into the guard of the following block.
                    if (intCurrentItemMaxNum == 24)
                    {
                        // The slots are reset before page 2 in the same order as in the smaller
                        // bands. With 73 or more items, page 2 is always full.
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Index 24 maps to slot 0. The same subtraction is used for page 2 of
                            // every band.
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            // 47 ends page 2. Page 3 follows in this band, so the cursor is moved
                            // on to 48 before the loop is left.
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        // Page 3 in this band always has all 24 items (48..71), because the list
                        // holds at least 73.
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        // Page 3 is not the last page here, so this condition never ends the loop.
                        // The cap at 71 does, with the cursor advanced to 72.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Item 48 goes to slot 0 and item 71 to slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            // 71 is the last index of page 3 (48 + 23).
                            if (intCurrentItemMaxNum >= 71)
                            {
                                // Leaves the cursor at 72, the guard of the page-4 block.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        // Page 4 shows indices 72..95 and is the last page of this band. With 80
                        // items it fills slots 0..7 and stops with the cursor at 80.
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        // Ends either at the list end or at the cap of 95. The list end comes
                        // first whenever the count is below 96.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The offset 72 turns item 72 into slot 0 and item 95 into slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            // 95 is the highest index this band can hold. Breaking without
                            // advancing leaves a 96-item list with the cursor at 95, so the next
                            // click wraps.
                            if (intCurrentItemMaxNum >= 95)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 73–96 items: any cursor other than 24, 48 or 72 returns the
                        // grid to page 1. The page number is set before displayItems.
                        Page_CurrentItemPage = 1;
                        displayItems(intItemGroup);
                    }
                }
                else if (_itemsByGroup.Count > 96 && _itemsByGroup.Count <= 120)
                {
                    // Band 97–120 has five pages. The cursor steps 24, 48, 72, 96 across the first
                    // four, and each block advances past its cap so that the next block's guard
                    // matches.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        // Page 2 in this band is always full, so the loop always ends at the cap
                        // of 47.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        // Page 3 here ends only at the cap of 71, and the cursor is then moved on
                        // to 72.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        // With at least 97 items, indices 72..95 all exist, so page 4 always fills
                        // every slot and hands on cursor 96.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            // 95 closes page 4. The advance to 96 opens the way to page 5.
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        // Page 5 covers indices 96..119 and is the last page of this band. With
                        // 100 items, only slots 0..3 are written, and the cursor ends at 100.
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The slot is the index minus 96, so item 96 goes to slot 0.
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            // Cap at 119 (96 + 23) without advancing. A full 120-item list leaves
                            // the cursor at 119, which sends the next click to the wrap branch.
                            if (intCurrentItemMaxNum >= 119)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 97–120 items. displayItems runs before the page number is reset
                        // to 1.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 120 && _itemsByGroup.Count <= 144)
                {
                    // Band 121–144 has six pages, starting at 24, 48, 72, 96 and 120.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        // Page 5 is full in this band (96..119) and hands the cursor on as 120.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                // Advancing from 119 to 120 before the break is what lets the next
                                // click reach page 6.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        // Page 6 covers indices 120..143. Worked case with 130 items: four earlier
                        // clicks moved the cursor to 48, 72, 96 and 120. This fifth click fills
                        // slots 0..9 and leaves the cursor at 130.
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The offset 120 puts item 120 in slot 0 and item 143 in slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            // 143 is the last index of page 6 and of this band. Stopping without
                            // advancing keeps the cursor off every page start.
                            if (intCurrentItemMaxNum >= 143)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 121–144 items. displayItems is called first, then the page
                        // number is set to 1.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 144 && _itemsByGroup.Count <= 168)
                {
                    // Band 145–168 adds page 7, starting at index 144.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        // Page 6 is full in this band, so this loop always ends at the cap of 143
                        // with the cursor moved on to 144.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 143)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 144)
                    {
                        // Page 7 fills indices 144..167. It is reached only with the cursor at
                        // exactly 144, which page 6 leaves behind.
                        initializeItemButton();

                        Page_CurrentItemPage = 7;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Slot = index − 144. For 150 items, slots 0..5 are written and the
                            // cursor ends at 150.
                            itemButtonNames[(intCurrentItemMaxNum - 144)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 144)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = null;
                            }
                            // Stops at 167 without advancing, the last index a 168-item list has.
                            if (intCurrentItemMaxNum >= 167)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 145–168 items, with displayItems called before the page reset.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 168 && _itemsByGroup.Count <= 192)
                {
                    // Band 169–192 has eight pages. Page 8 starts at 168, which gives 168 / 24 + 1
                    // = 8.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 143)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 144)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 7;
                        // In this band page 7 is always full, so this loop always ends at the cap
                        // of 167 with the cursor moved on to 168.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 144)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 144)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 167)
                            {
                                // The advance to 168 matches the guard of the page-8 block.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 168)
                    {
                        // Page 8 covers indices 168..191 and is the last page of this band.
                        initializeItemButton();

                        Page_CurrentItemPage = 8;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Slot = index − 168. Item 191 would occupy slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 168)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 168)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = null;
                            }
                            // Cap at 191 without advancing. A full list leaves the cursor at 191,
                            // which is not a page start, so the next click wraps.
                            if (intCurrentItemMaxNum >= 191)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 169–192 items.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 192 && _itemsByGroup.Count <= 216)
                {
                    // Band 193–216 has nine pages, the ninth starting at index 192.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 143)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 144)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 7;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 144)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 144)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 167)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 168)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 8;
                        // Page 8 here always holds 168..191 in full and ends with the cursor
                        // advanced to 192.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 168)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 168)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 191)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 192)
                    {
                        // Page 9 covers indices 192..215. It runs only after page 8 has left the
                        // cursor at 192.
                        initializeItemButton();

                        Page_CurrentItemPage = 9;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Slot = index − 192. For 200 items, slots 0..7 are written and the
                            // cursor ends at 200.
                            itemButtonNames[(intCurrentItemMaxNum - 192)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 192)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = null;
                            }
                            // 215 = 192 + 23 is the final slot of page 9. Breaking without
                            // advancing leaves the cursor off any page start.
                            if (intCurrentItemMaxNum >= 215)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 193–216 items.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 216 && _itemsByGroup.Count <= 240)
                {
                    // Band 217–240 has ten pages. Each of the first nine ends by advancing the
                    // cursor to the next multiple of 24.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 143)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 144)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 7;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 144)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 144)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 167)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 168)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 8;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 168)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 168)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 191)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 192)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 9;
                        // Page 9 is full in this band and ends with the cursor moved on to 216.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 192)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 192)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 215)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 216)
                    {
                        // Page 10 fills indices 216..239. It is reached from page 9's block, which
                        // left the cursor at 216.
                        initializeItemButton();

                        Page_CurrentItemPage = 10;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The offset 216 puts item 216 in slot 0.
                            itemButtonNames[(intCurrentItemMaxNum - 216)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 216)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 216)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 216)].Source = null;
                            }
                            // Cap at 239 without advancing. A 240-item list leaves the cursor at
                            // 239, and the next click wraps.
                            if (intCurrentItemMaxNum >= 239)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // Wrap for 217–240 items.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
                else if (_itemsByGroup.Count > 240 && _itemsByGroup.Count <= 264)
                {
                    // Band 241–264 is the largest one handled, with eleven pages. With 265 or more
                    // items no band matches and the click does nothing, so indices above 263 are
                    // never shown by this handler.
                    if (intCurrentItemMaxNum == 24)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 2;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 24)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 24)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 24)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 47)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 48)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 3;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 48)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 48)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 48)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 71)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 72)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 4;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 72)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 72)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 72)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 95)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 96)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 5;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 96)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 96)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 96)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 119)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 120)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 6;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 120)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 120)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 120)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 143)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 144)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 7;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 144)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 144)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 144)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 167)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 168)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 8;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 168)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 168)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 168)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 191)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 192)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 9;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 192)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 192)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 192)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 215)
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 216)
                    {
                        initializeItemButton();

                        Page_CurrentItemPage = 10;
                        // Page 10 is always full in this band and hands on cursor 240.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            itemButtonNames[(intCurrentItemMaxNum - 216)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 216)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 216)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 216)].Source = null;
                            }
                            if (intCurrentItemMaxNum >= 239)
                            {
                                // The advance to 240 matches the guard of the page-11 block.
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else if (intCurrentItemMaxNum == 240)
                    {
                        // Page 11 covers indices 240..263, the highest indices this handler ever
                        // writes.
                        initializeItemButton();

                        Page_CurrentItemPage = 11;
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // The offset 240 sends item 240 to slot 0 and item 263 to slot 23.
                            itemButtonNames[(intCurrentItemMaxNum - 240)].Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtonPrices[(intCurrentItemMaxNum - 240)].Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();

                            string newFilePath = filepath + _itemsByGroup[intCurrentItemMaxNum].ImagePath;
                            if (File.Exists(newFilePath))
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 240)].Source = new BitmapImage(new Uri(newFilePath));
                            }
                            else
                            {
                                itemButtonImages[(intCurrentItemMaxNum - 240)].Source = null;
                            }
                            // The final cap. A 264-item list leaves the cursor at 263, and the
                            // next click wraps to page 1.
                            if (intCurrentItemMaxNum >= 263)
                            {
                                break;
                            }
                            else
                            {
                                intCurrentItemMaxNum = intCurrentItemMaxNum + 1;
                            }
                        }
                    }
                    else
                    {
                        // The last wrap branch. It is reached once page 11 has been shown, or when
                        // the cursor holds no page start of this band.
                        displayItems(intItemGroup);
                        Page_CurrentItemPage = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is caught here and shown with its full text,
                // prefixed by the control and handler name. MessageBox.Show blocks until the box
                // is closed, and the handler then returns normally. Nothing is rolled back: slots
                // already written, the cursor and Page_CurrentItemPage all stay where the failure
                // left them.
                MessageBox.Show("ItemPriceSetup - btnNext_Click " + ex.ToString());
            }
        }
    }
}
