/*
 * Advances a grid of item buttons to its next page of 24 when Next is pressed. The handler first
 * picks a band from _itemsByGroup.Count (25 to 48, 49 to 72, and so on up to 169 to 192). It then
 * uses intCurrentItemPageNo to choose one 24-item slice, raising the page number by one before
 * filling it. Filling copies each item's description, price, ID, piece count, tax rate and image
 * onto the button at the same index of itemButtons, starting at intCurrentItemMaxNum and leaving
 * that counter just past the last item written. On a band's last page, Next calls displayItems for
 * Page_intCurrentGroup instead; counts of 24 or fewer, or above 192, change nothing, and any
 * exception is logged to file and shown in a message box.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MainModule.Common;
using System.IO;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Media.Imaging;
using MessageBox = System.Windows.MessageBox;
using Shapes = System.Windows.Shapes;
using Spire.Pdf;
using Control = System.Windows.Controls.Control;
using DataObject = System.Windows.DataObject;
using AuthorizeNet.Api.Controllers.Bases;
using Twilio.TwiML.Messaging;
using System.Drawing.Printing;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl

    {
   /// <summary>
   /// Runs once per Next press and moves forward at most one page per call, since each branch does
   /// a single page step. It reads and writes class state: intCurrentItemPageNo names the page
   /// being shown, and intCurrentItemMaxNum is the index of the next item to place on a button.
   /// Both must agree for the slices below to line up. No slice start is computed from the page
   /// number; each loop simply begins at the counter's current value.
   /// </summary>
   private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Every step, from building the path to indexing the lists and loading images, sits in
            // this try. Any exception therefore ends the press in the catch below instead of
            // escaping the click handler. Fields changed before the exception keep their new
            // values.
            try
            {
                // The image folder hangs off the process's current working directory, not the
                // executable's folder. The same install therefore looks for images in a different
                // place if it is started from another directory.
                String tmp_filePath= System.IO.Directory.GetCurrentDirectory();
                // The trailing backslash lets an item's ImagePath be appended as it is: an
                // ImagePath of shirt.png becomes <working directory>\Images\items\shirt.png.
                tmp_filePath = tmp_filePath + "\\Images\\items\\";

                // Band for 25 to 48 items, which is two pages of 24. The bands are tested in order
                // of size and together cover 25 to 192. A count of 24 or fewer, including an empty
                // group, or a count above 192 matches none of them, so the press changes nothing
                // on screen.
                if (_itemsByGroup.Count > 24 && _itemsByGroup.Count <= 48)
                {
                    // Called first in every band. The loops write itemButtons by absolute item
                    // index, here up to 47, so itemButtons must hold an entry at every index they
                    // reach. A missing entry makes the indexer throw into the catch.
                    addItemButtonControls();

                    // This band has a single forward step, from page 1. Any other page number
                    // drops to the else branch.
                    if (intCurrentItemPageNo == 1)
                    {
                        // The page number is raised before the loop. If filling throws partway,
                        // the state already says page 2 while only some of the buttons were
                        // updated.
                        intCurrentItemPageNo = 2; // go to page 2 in items

                        // The bound is Count because page 2 is the last page here. Trace with 30
                        // items and the counter at 24: indices 24 to 29 are written, six buttons,
                        // and the counter ends at 30. If the counter is already at 30, the body is
                        // skipped but the page number has still changed to 2.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Button and item share the same index, so button 24 shows the 25th
                            // item of the group. A null Description throws here, and the Length
                            // check further down would throw too.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            // Price is shown as its own ToString text; this method adds no
                            // currency symbol or rounding.
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            // Besides the two labels, the button keeps the item's ID, piece count
                            // and tax rate, all copied from the same list entry.
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            // Convert.ToInt16 narrows Pieces to a 16-bit value. Anything outside
                            // -32768 to 32767 throws OverflowException, which stops the loop with
                            // the counter left on this item.
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            // TaxRate is copied across as it is, with no conversion.
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            // Long names lift the label. More than 12 characters gives Top = -17,
                            // so 'Wash and fold' (13 characters) moves up while 'Wash and dry'
                            // (12) stays at 0.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                // Margin is a Thickness struct, so it is read as a copy, changed,
                                // and assigned back; setting Margin.Top directly on the property
                                // does not compile. Left, Right and Bottom keep the values already
                                // on the label.
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                // The value -17 moves the label up by 17 device-independent units,
                                // the unit WPF margins are measured in.
                                thisMargin.Top = -17;
                                // This assignment is what applies the change; editing thisMargin
                                // alone would leave the label as it was.
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                // The reset branch matters because a button keeps its margin
                                // between uses. Without setting Top back to 0, a short name would
                                // inherit -17 from a longer name shown earlier on the same button.
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                // The value 0 puts the label back at its unshifted top position
                                // for names of 12 characters or fewer.
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            // The full path is rebuilt for each item from the shared prefix.
                            // ImagePath.ToString() throws on a null ImagePath. An empty ImagePath
                            // yields just the folder path, which File.Exists reports as false, so
                            // the image is cleared.
                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            // File.Exists returns false instead of throwing for a missing file or
                            // a malformed path. An item without a picture therefore still gets its
                            // labels and an empty image.
                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                // The combined path is absolute, so new Uri treats it as a local
                                // file URI for the BitmapImage.
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                // The source is cleared so that a button does not keep a picture
                                // from an item it showed before.
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            // This shared increment is both the loop step and the saved position
                            // for the next press. Without it, the while test would never change.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else
                    {
                        // Reached from page 2, the last page of this band. Of all the bands, only
                        // this one calls initializeItemButtonControls before displayItems; the
                        // later bands go straight to displayItems.
                        initializeItemButtonControls();

                        // Passes the current group to displayItems. On this path, this method
                        // itself leaves intCurrentItemPageNo and intCurrentItemMaxNum untouched.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 48 && _itemsByGroup.Count <= 72)
                {
                    // Band for 49 to 72 items, three pages. From here on, each band fills fixed
                    // 24-item slices starting at 24, 48, 72 and so on, and only its final step
                    // runs to Count.
                    addItemButtonControls();

                    // Page 1 moves on to page 2 with a full slice, since at least 49 items exist.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2; // go to page 2 in items

                        // The bound is the fixed 48 rather than Count, because page 2 holds
                        // indices 24 to 47 whatever the total. With the counter at 24, this writes
                        // 24 buttons and leaves the counter at 48, which is where the page-3 step
                        // starts.
                        while (intCurrentItemMaxNum < 48)
                        {
                            // Every item in this slice exists, since the count is at least 49, so
                            // _itemsByGroup can be indexed up to 47 without running past its end.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            // LabelPrice takes its text through Content while LabelDescription
                            // takes it through Text, so the two labels are set differently.
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            // If this conversion throws on, say, index 30, indices 24 to 29 are
                            // already filled and the counter stays at 30.
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            // Same 12-character threshold as the first band. The label's Top is
                            // set on every pass and is never left as it was.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            // Only the file name differs per item; the folder prefix was built
                            // once at the top of the method.
                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                // A new BitmapImage is created for each button, even when two
                                // items name the same file.
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            // After index 47 is filled, the counter reads 48; the test 48 < 48
                            // fails and the step is done.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // Page 3 is the last page for 49 to 72 items.
                        intCurrentItemPageNo = 3;

                        // The final slice runs to Count. With 60 items and the counter at 48,
                        // indices 48 to 59 are written, twelve buttons, and the counter ends at
                        // 60. With exactly 72 items, the slice is a full 24.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {

                            // Index 48 is the 49th item, the first one on page 3.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            // The price label is written for every slot filled, so none of these
                            // buttons keeps a price from an earlier item.
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            // A description such as 'Comforter queen size' (20 characters) is
                            // lifted, while 'Pillow' (6) stays at Top 0.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            // Existence is checked per item, so a missing file for one item does
                            // not affect the others on the page.
                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // On exit the counter equals Count, one past the last item of the
                            // group.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else
                    {
                        // Reached on page 3, or on any page number that is neither 1 nor 2. Unlike
                        // the first band, this calls displayItems without calling
                        // initializeItemButtonControls first.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 72 && _itemsByGroup.Count <= 96)
                {
                    // Band for 73 to 96 items, four pages: slices 24 to 47, 48 to 71, then 72 up
                    // to Count minus one.
                    addItemButtonControls();

                    // The steps are chosen by page number alone; the counter is not checked
                    // against the expected slice start.
                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2; // go to page 2 in items

                        // Same fixed bound of 48 as in the previous band; page 2 is always full
                        // once there are more than 48 items.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // The counter leaves this step at 48 when it started at 24.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // Second of three forward steps in this band; the next press goes to the
                        // page-4 step below.
                        intCurrentItemPageNo = 3; // go to page 3 in items

                        // The fixed bound 72 gives indices 48 to 71, all present because the count
                        // is at least 73.
                        while (intCurrentItemMaxNum < 72)
                        {
                            // The first button written here is index 48, which holds the 49th
                            // item.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // The counter ends at 72, the start of the final slice.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // Page 4 is the last page for 73 to 96 items.
                        intCurrentItemPageNo = 4; // go to page 4 in items

                        // Trace with 80 items and the counter at 72: indices 72 to 79 are written,
                        // eight buttons, and the counter ends at 80.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Item 73 of the group lands on button 72, the first slot of page 4.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            // Convert.ToInt16 turns a null Pieces into 0 rather than throwing, so
                            // such an item gets 0 pieces on its button.
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }

                    }
                    else
                    {
                        // On page 4, or any page number outside 1 to 3, the press goes to
                        // displayItems for the current group.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 96 && _itemsByGroup.Count <= 120)
                {
                    // Band for 97 to 120 items, five pages. The first three steps repeat the
                    // slices of the previous band, and a fourth fixed slice, 72 to 95, follows.
                    addItemButtonControls();

                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2; // go to page 2 in items

                        // The fixed bound 48 appears again. The slices for pages 2 to 4 are the
                        // same in every band large enough to reach them.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // Page 3 step, which fills the third slice.
                        intCurrentItemPageNo = 3; // go to page 3 in items

                        // Writes indices 48 to 71 when the counter arrives at 48.
                        while (intCurrentItemMaxNum < 72)
                        {
                            // Writes the same fields as every other slice, so a button's labels,
                            // ID, pieces, tax rate, margin and image all come from one item.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // Page 4 is not the last page in this band, so its step uses a fixed
                        // bound.
                        intCurrentItemPageNo = 4;

                        // The fixed bound 96 gives indices 72 to 95, 24 buttons. Every one exists
                        // because the count is at least 97.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // The counter ends at 96, ready for the final step.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        // Page 5 is the last page for 97 to 120 items.
                        intCurrentItemPageNo = 5;

                        // With 100 items and the counter at 96, indices 96 to 99 are written, four
                        // buttons, and the counter is left at 100.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Button 96 receives the 97th item, the first on page 5.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }

                    }
                    else
                    {
                        // From page 5, or any page number the steps above do not name, Next goes
                        // to displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 120 && _itemsByGroup.Count <= 144)
                {
                    // Band for 121 to 144 items, six pages. Page 6 is the only one that may be
                    // partly empty, and with exactly 144 items it is full too.
                    addItemButtonControls();

                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2; // go to page 2 in items

                        // The page 1 step is the same as in the earlier bands: indices 24 to 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        intCurrentItemPageNo = 3; // go to page 3 in items

                        // Fills indices 48 to 71. A counter already at or past 72 skips the loop,
                        // while the page number still moves on.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // Page 4 step.
                        intCurrentItemPageNo = 4;

                        // The bound 96 gives indices 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        // Page 5 is a full page in this band, whereas in the band before it was
                        // the last one.
                        intCurrentItemPageNo = 5;

                        // The fixed bound 120 gives indices 96 to 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            // The first write of this step goes to button 96.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }
                            // The counter ends at 120 when the step started at 96.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        // Page 6 is the last page for 121 to 144 items.
                        intCurrentItemPageNo = 6;

                        // With exactly 144 items and the counter at 120, indices 120 to 143 are
                        // written, a full 24. With 121 items, only index 120 is written.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Button 120 holds the 121st item, the first of page 6.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else
                    {
                        // Past page 6, the press goes to displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 144 && _itemsByGroup.Count <= 168)
                {
                    // Band for 145 to 168 items, seven pages: five fixed slices from 24 to 143,
                    // then 144 up to Count minus one.
                    addItemButtonControls();

                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;

                        // Page 2 slice, indices 24 to 47.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {

                        // Page 2 to 3.
                        intCurrentItemPageNo = 3;

                        // Indices 48 to 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // Page 3 to 4.
                        intCurrentItemPageNo = 4;

                        // Indices 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        // Page 4 to 5.
                        intCurrentItemPageNo = 5;

                        // Indices 96 to 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            // This step alone lifts the label for descriptions longer than 9
                            // characters. A 10-character name such as 'Tablecloth' gets Top = -17
                            // on this page, while every other slice needs 13 or more characters
                            // before it lifts the label.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 9)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        // Page 5 to 6, still a fixed slice.
                        intCurrentItemPageNo = 6;

                        // The bound 144 gives indices 120 to 143.
                        while (intCurrentItemMaxNum < 144)
                        {
                            // Button 120 gets the 121st item here as well; the slices are the same
                            // across bands.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        // Page 7 is the last page for 145 to 168 items.
                        intCurrentItemPageNo = 7;

                        // With 150 items and the counter at 144, indices 144 to 149 are written
                        // and the counter ends at 150.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Button 144 holds the 145th item.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else
                    {
                        // From page 7, or any page number not handled above, Next goes to
                        // displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
                else if (_itemsByGroup.Count > 168 && _itemsByGroup.Count <= 192)
                {
                    // Band for 169 to 192 items, eight pages. It is the largest band, so groups of
                    // more than 192 items get no paging from this handler.
                    addItemButtonControls();

                    if (intCurrentItemPageNo == 1)
                    {
                        intCurrentItemPageNo = 2;

                        // Page 2 slice, indices 24 to 47, the same as in every band from 49 items
                        // up.
                        while (intCurrentItemMaxNum < 48)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 2)
                    {
                        // Page 2 to 3.
                        intCurrentItemPageNo = 3;

                        // Indices 48 to 71.
                        while (intCurrentItemMaxNum < 72)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 3)
                    {
                        // Page 3 to 4.
                        intCurrentItemPageNo = 4;

                        // Indices 72 to 95.
                        while (intCurrentItemMaxNum < 96)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 4)
                    {
                        // Page 4 to 5.
                        intCurrentItemPageNo = 5;

                        // Indices 96 to 119.
                        while (intCurrentItemMaxNum < 120)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;


                            // The threshold is more than 12 characters, so a 10-character name
                            // keeps Top 0 here, even though the matching page-5 step in the 145 to
                            // 168 band lifts it.
                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 5)
                    {
                        // Page 5 to 6.
                        intCurrentItemPageNo = 6;

                        // Indices 120 to 143.
                        while (intCurrentItemMaxNum < 144)
                        {
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 6)
                    {
                        // Page 6 to 7; the seventh page is still a fixed slice in this band.
                        intCurrentItemPageNo = 7;
                        // The bound 168 gives indices 144 to 167.
                        while (intCurrentItemMaxNum < 168)
                        {
                            // Button 144 is filled first.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else if (intCurrentItemPageNo == 7)
                    {
                        // Page 8 is the last page for 169 to 192 items.
                        intCurrentItemPageNo = 8;
                        // With 192 items and the counter at 168, indices 168 to 191 are written, a
                        // full page. With 169 items, only index 168 is written.
                        while (intCurrentItemMaxNum < _itemsByGroup.Count)
                        {
                            // Button 168 holds the 169th item, the first on page 8.
                            itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                            itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                            itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);

                            itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                            if (_itemsByGroup[intCurrentItemMaxNum].Description.Length > 12)
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = -17;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }
                            else
                            {
                                Thickness thisMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                                thisMargin.Top = 0;
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = thisMargin;
                            }

                            String tmp_FilePath = tmp_filePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();

                            if (System.IO.File.Exists(tmp_FilePath))
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(@tmp_FilePath));
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                            }

                            // The counter stops at Count, which is at most 192 in this band.
                            intCurrentItemMaxNum += 1;
                        }
                    }
                    else
                    {
                        // From page 8, or any page number outside 1 to 7, the press goes to
                        // displayItems.
                        displayItems(Page_intCurrentGroup);
                    }
                }
            }

            catch (Exception ex)
            {

                // The message is logged before the message box is shown, so the entry is written
                // even while the box waits for the user.
                GlobalModules.writeMessageToFile("Drop Off-btnNext_Click() : " + ex.Message.ToString());
                // Shows the same text to the user. Nothing is rolled back: intCurrentItemPageNo
                // may already be raised, and buttons before the failing index are already filled.
                MessageBox.Show("Drop Off-btnNext_Click() : " + ex.Message.ToString());
            }
        }
    }
}
