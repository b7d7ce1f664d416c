/*
 * Handles part of the drop-off screen: discount and alteration tax lookups, and the paged buttons
 * for item, color and fabric upcharges. When an item is chosen,
 * reorganizeEveryUpchargePanelButtons reloads each template list, filters it for that item and
 * fills a page of 15 buttons. The Next handlers move through later pages and return to page one
 * after the last. Page counters, the ByItem lists and the button arrays are shared state that
 * these methods overwrite in turn. Failures are written to a log file and shown in a message box,
 * and the method then goes on with default values.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MainModule.Common;
using MainModule.Model;
using MainModule.Controls;
using MainModule.Report;
using System.ComponentModel;
using System.Data.OleDb;
using zRCustomerList;
using zBrCustomerList;
using Spire.Pdf;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers.Bases;
using AuthorizeNet.Api.Controllers;
using MessageBox = System.Windows.MessageBox; 
using System.IO.Ports;
using MainModule.Utility;
using System.Security.Policy;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.FileIO; 
using DataTable = System.Data.DataTable;
using static System.Net.Mime.MediaTypeNames;

namespace MainModule.Drop

{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Picks the customer's discount percentage for the current item group and returns it as a
        /// fraction, so a stored 15 becomes 0.15. Group 2 uses the shirt rate when the item
        /// description contains "SHIRT" in any letter case, and the LD rate otherwise. Groups
        /// outside 1 to 5 give 0. If a conversion fails, or the description is null, the exception
        /// is caught and 0 is returned.
        /// </summary>
        private decimal getDicsountRate()
        {
            decimal decRtn = 0;
            try
            {
                switch (Page_intCurrentGroup)
                {
                    case 1:
                        decRtn = System.Convert.ToDecimal(customer.DiscountDC);
                        break;
                    case 2:
                        if (Page_currentItemDescription.ToUpper().Contains("SHIRT"))
                        {
                            decRtn = System.Convert.ToDecimal(customer.DiscountShirt);
                        }
                        else
                        {
                            decRtn = System.Convert.ToDecimal(customer.DiscountLD);
                        }
                        break;
                    case 3:
                        decRtn = System.Convert.ToDecimal(customer.DiscountAL);
                        break;
                    case 4:
                        decRtn = System.Convert.ToDecimal(customer.DiscountPO);
                        break;
                    case 5:
                        decRtn = System.Convert.ToDecimal(customer.DiscountOT);
                        break;

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            // Turns the percentage into a multiplier. The 0.01 goes through Convert.ToDecimal from
            // a double literal.
            return decRtn * Convert.ToDecimal(0.01);
        }

        /// <summary>
        /// Finds the first item in category "30" whose description matches exactly, taking the
        /// lowest DisplayOrder, and returns its tax rate as a fraction. For example, a TaxRate of
        /// 8.25 returns 0.0825. If no item matches, or the conversion throws, the result is 0.
        /// </summary>
        private decimal getTaxRateForAlter(string parDescription)
        {
            decimal decRtn = 0;
            try
            {
                var orderedItems = items.Where(item => item.Description == parDescription && item.CategoryID == "30").OrderBy(item => item.DisplayOrder);
                var orderedItemsByListID = orderedItems.ToList();
                if (orderedItemsByListID.Count > 0)
                {
                    decRtn = System.Convert.ToDecimal(orderedItemsByListID[0].TaxRate);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }


            return decRtn * Convert.ToDecimal(0.01);
        }

        /// <summary>
        /// Puts the count label back to 1 and clears the flag that records whether keypad input has
        /// started for the count.
        /// </summary>
        private void resetCount()
        {
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
        }

        /// <summary>
        /// Refreshes every upcharge panel for the item button at the given 1-based position. Each
        /// Read call must come before its reorganize call, because the reorganize methods replace
        /// the shared list with a filtered subset. Without a fresh read, rows for other items would
        /// already be gone. If one step throws, the panels after it keep their old contents.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtons(int parButtonIndex)
        {
            try
            {
                // Any index of 0 or less is treated as the first button, so index 0 maps to
                // itemButtons[0].
                if (parButtonIndex <= 0)
                {
                    parButtonIndex = 1;
                }
                reorganizieUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadColorUpcharges();
                reorganizieColorUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadFabricUpcharges();
                reorganizieFabricUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadBrandUpcharges();
                reorganizieBrandUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                ReadStarchPatternUpcharges();
                reorganizieStarchUpchargesButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
                // The combined item upcharge panel is refreshed last, after the color, fabric,
                // brand and starch panels.
                reorganizieBothItemUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Repaints the first 24 item buttons with the same opaque background. If fewer than 24
        /// buttons exist, the exception is logged after the earlier buttons have been painted.
        /// </summary>
        private void resetItemButtonColor()
        {
            try
            {
                for (int index = 0; index < 24; index++)
                {
                    itemButtons[index].ButtonControl.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 153, 153, 102));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Keeps the upcharges whose DropItemID matches the item, sorted by DisplayOrder.
        /// DropItemID is a string, so the integer ID is compared through ToString. The result goes
        /// into itemUpchargesByItem, which the paging handler reads later.
        /// </summary>
        private void reorganizieUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var orderedItemUpcharges = itemUpcharges.Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString()).OrderBy(itemUpcharge => itemUpcharge.DisplayOrder);
                itemUpchargesByItem = orderedItemUpcharges.ToList();
                assignItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the upcharge buttons, resets paging to page one and fills at most the first 15
        /// buttons. At the end, intCurrentItemUpchargeMaxNum holds how many buttons were filled.
        /// </summary>
        private void assignItemUpchargeToButton()
        {
            try
            {
                initializeItemUpchargeButton();
                intCurrentItemUpchargeMaxNum = 0;
                intItemUpchargeCurrentPageNo = 1;
                // This is a ceiling of count/15 in integer arithmetic, with at least one page. 0
                // items give (-1)/15+1 = 0+1 = 1 page. 15 give 14/15+1 = 1, 16 give 15/15+1 = 2,
                // and 31 give 30/15+1 = 3.
                intItemUpchargeTotalPageNo = ((itemUpchargesByItem.Count - 1) / 15 + 1);

                foreach (ItemUpcharge itemUpcharge in itemUpchargesByItem)
                {
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text = itemUpcharge.Description.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelPrice.Content = itemUpcharge.Price.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].UpchargeID = Convert.ToInt32(itemUpcharge.ID);
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].ExtraPieces = Convert.ToInt32(itemUpcharge.ExtraPieces);

                    intCurrentItemUpchargeMaxNum++;
                    // Stops after the 15th button, because later entries belong to later pages,
                    // which btnNext_ItemUpcharge_Click fills.
                    if (intCurrentItemUpchargeMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// For item 23, the predicate keeps only upcharges described "Sheets". For any other item,
        /// it compares each description with itself, so every upcharge passes. Each kept upcharge
        /// copies its price onto any color template with the same description, and then the color
        /// buttons are refilled.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                var orderedItemUpcharges = itemUpcharges.Where(itemUpcharge => itemUpcharge.Description == (intItemID == 23 ? "Sheets" : itemUpcharge.Description)).OrderBy(itemUpcharge => itemUpcharge.Description);

                foreach (ItemUpcharge itemUpcharge in orderedItemUpcharges)
                {
                    foreach (ItemUpchargeTemplate itemUpcharge2 in colorUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpcharge2.Description)
                        {
                            itemUpcharge2.Price = itemUpcharge.Price;
                        }
                    }
                }
                assignColorsToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Works like the color version above, but copies prices onto the fabric templates and
        /// refills the fabric buttons.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                var orderedItemUpcharges = itemUpcharges.Where(itemUpcharge => itemUpcharge.Description == (intItemID == 23 ? "Sheets" : itemUpcharge.Description)).OrderBy(itemUpcharge => itemUpcharge.Description);

                foreach (ItemUpcharge itemUpcharge in orderedItemUpcharges)
                {
                    foreach (ItemUpchargeTemplate itemUpcharge2 in fabricUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpcharge2.Description)
                        {
                            itemUpcharge2.Price = itemUpcharge.Price;
                        }
                    }
                }
                assignFabricsToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the color panel to its next page of 15. On the last page it goes back to page one
        /// through assignColorsToButton, which also resets the counters. A page is full when 15 ×
        /// page ≤ count. Otherwise only the remainder is drawn. For example, with 20 colors, page 2
        /// gives 30 &gt; 20, so 20 − 15 = 5 buttons are filled.
        /// </summary>
        private void btnNext_ItemColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intColorTotalPageNo == intColorCurrentPageNo)
                {
                    initializeColorUpchargeButton();
                    assignColorsToButton();
                    return;
                }
                else
                {
                    intColorCurrentPageNo++;
                    initializeColorUpchargeButton();
                    // Reads the public static properties of Colors to get the named WPF colors. A
                    // description can only become a swatch if it matches one of these names.
                    var allColors = typeof(System.Windows.Media.Colors).GetProperties(BindingFlags.Static | BindingFlags.Public);
                    if ((15 * intColorCurrentPageNo) <= colorUpchargesByItem.Count)
                    {
                        // Starts at the first list index of this page, so page 3 begins at entry
                        // 30.
                        intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                        for (int index = 0; index < 15; index++)
                        {
                            itemColorButtons[index].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                            String removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                            // Joins only the first two words, so "Light Blue" becomes "LightBlue"
                            // and can match a named color. A third word is dropped, so "Dark Sea
                            // Green" becomes "DarkSea".
                            String[] tempRemoveSpaceDesc = removeSpaceDesc.Split(new char[] { ' ' });
                            if (tempRemoveSpaceDesc.Count() > 1)
                            {
                                removeSpaceDesc = tempRemoveSpaceDesc[0] + tempRemoveSpaceDesc[1];
                            }
                            else
                            {
                                removeSpaceDesc = tempRemoveSpaceDesc[0];
                            }
                            // Descriptions longer than 7 characters get the smaller font so they
                            // fit on the button.
                            if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                            {
                                itemColorButtons[index].LabelDescription.FontSize = 12;
                            }
                            else
                            {
                                itemColorButtons[index].LabelDescription.FontSize = 15;
                            }

                            itemColorButtons[index].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                            itemColorButtons[index].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                            itemColorButtons[index].ExtraPieces = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);

                            BrushConverter converter = new BrushConverter();
                            // The color name match ignores case. BrushConverter accepts the
                            // matched name as written, and a description with no match leaves the
                            // swatch empty.
                            if (allColors.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                            {
                                SolidColorBrush brush = converter.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                                itemColorButtons[index].PanelColor.Background = brush;
                            }
                            else
                            {
                                itemColorButtons[index].PanelColor.Background = null;

                            }

                            if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("darkred") as SolidColorBrush);
                            }
                            else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("lightsteelblue") as SolidColorBrush);
                            }
                            else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("salmon") as SolidColorBrush);
                            }
                            else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("coffee"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("chocolate") as SolidColorBrush);
                            }

                            intCurrentColorMaxNum++;
                        }

                    }
                    else
                    {
                        // Number of entries left for this final page. For example, 37 colors on
                        // page 3 leave 37 − 30 = 7.
                        int lastColorCount = colorUpchargesByItem.Count - (intColorCurrentPageNo - 1) * 15;
                        intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                        for (int index = 0; index < lastColorCount; index++)
                        {
                            itemColorButtons[index].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                            if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                            {
                                itemColorButtons[index].LabelDescription.FontSize = 12;
                            }
                            else
                            {
                                itemColorButtons[index].LabelDescription.FontSize = 15;
                            }
                            itemColorButtons[index].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                            itemColorButtons[index].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                            itemColorButtons[index].ExtraPieces = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);

                            BrushConverter converter = new BrushConverter();
                            // Here the whole description is matched as it is, without joining two
                            // words as the full-page branch does.
                            if (allColors.Any(s => s.Name.ToLower().Equals(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower())))
                            {
                                SolidColorBrush brush = converter.ConvertFromString(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString()) as SolidColorBrush;

                                itemColorButtons[index].PanelColor.Background = brush;
                            }
                            else
                            {
                                itemColorButtons[index].PanelColor.Background = null;

                            }
                            if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("darkred") as SolidColorBrush);
                            }
                            else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("lightsteelblue") as SolidColorBrush);
                            }
                            else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                            {
                                itemColorButtons[index].PanelColor.Background = (converter.ConvertFromString("salmon") as SolidColorBrush);
                            }

                            intCurrentColorMaxNum++;
                        }
                        // After a partial page, the counter points at the last entry shown, not
                        // one past it as it does after a full page.
                        intCurrentColorMaxNum--;

                    }

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Same paging as the color Next handler, applied to itemUpchargesByItem and the item
        /// upcharge buttons. There are no swatches and the font size does not change. The last page
        /// goes back to page one through assignItemUpchargeToButton.
        /// </summary>
        private void btnNext_ItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intItemUpchargeTotalPageNo == intItemUpchargeCurrentPageNo)
                {
                    initializeItemUpchargeButton();
                    assignItemUpchargeToButton();
                    return;
                }
                else
                {
                    intItemUpchargeCurrentPageNo++;
                    initializeItemUpchargeButton();
                    if ((15 * intItemUpchargeCurrentPageNo) <= itemUpchargesByItem.Count)
                    {
                        intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                        for (int index = 0; index < 15; index++)
                        {
                            itemUpchargeButtons[index].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                            itemUpchargeButtons[index].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                            itemUpchargeButtons[index].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                            itemUpchargeButtons[index].ExtraPieces = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                            intCurrentItemUpchargeMaxNum++;
                        }

                    }
                    else
                    {
                        // With 18 upcharges, page 2 fills 18 − 15 = 3 buttons, starting at list
                        // index 15.
                        int lastItemUpchargeCount = itemUpchargesByItem.Count - (intItemUpchargeCurrentPageNo - 1) * 15;
                        intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;
                        for (int index = 0; index < lastItemUpchargeCount; index++)
                        {
                            itemUpchargeButtons[index].LabelDescription.Text = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                            itemUpchargeButtons[index].LabelPrice.Content = itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                            itemUpchargeButtons[index].UpchargeID = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                            itemUpchargeButtons[index].ExtraPieces = Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                            intCurrentItemUpchargeMaxNum++;
                        }
                        intCurrentItemUpchargeMaxNum--;

                    }

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Builds the color list for an item. The generic rows (DropItemID "0") are taken in
        /// DisplayOrder. Any row for this item with the same description copies its price onto the
        /// matching generic row. Then only the generic rows are kept. For example, a generic "Red"
        /// at 0.00 with an item row "Red" at 2.00 shows Red at 2.00. A color that exists only as an
        /// item row does not appear.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var orderedColorUpcharges = colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == "0").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder);
                var orderedColorUpchargesByList = orderedColorUpcharges.ToList();


                foreach (ItemUpchargeTemplate itemUpcharge in colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString().Trim()).OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ToList())
                {
                    foreach (ItemUpchargeTemplate itemUpcharge2 in orderedColorUpchargesByList)
                    {
                        if (itemUpcharge.Description == itemUpcharge2.Description)
                        {
                            // This sets the price on the generic template object itself, not on a
                            // copy made for this item.
                            itemUpcharge2.Price = itemUpcharge.Price;
                        }
                    }
                }

                // Replaces the shared list with the generic rows only, so the item rows are gone
                // until ReadColorUpcharges reloads them.
                colorUpchargesByItem = orderedColorUpchargesByList;
                assignColorsToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills up to 15 color buttons from colorUpchargesByItem, starting at page one, and sets
        /// the page count the same way as assignItemUpchargeToButton. The foreach item and
        /// colorUpchargesByItem[intCurrentColorMaxNum] refer to the same entry, because both start
        /// at 0 and move forward together.
        /// </summary>
        private void assignColorsToButton()
        {
            try
            {
                intCurrentColorMaxNum = 0;
                intColorCurrentPageNo = 1;
                intColorTotalPageNo = ((colorUpchargesByItem.Count - 1) / 15 + 1);

                var allColors = typeof(System.Windows.Media.Colors).GetProperties(BindingFlags.Static | BindingFlags.Public);

                foreach (ItemUpchargeTemplate itemUpcharge in colorUpchargesByItem)
                {
                    itemColorButtons[intCurrentColorMaxNum].LabelDescription.Text = itemUpcharge.Description.ToString();
                    // ========================================================================
                    String removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                    String[] tempRemoveSpaceDesc = removeSpaceDesc.Split(new char[] { ' ' });
                    if (tempRemoveSpaceDesc.Count() > 1)
                    {
                        removeSpaceDesc = tempRemoveSpaceDesc[0] + tempRemoveSpaceDesc[1];
                    }
                    else
                    {
                        removeSpaceDesc = tempRemoveSpaceDesc[0];
                    }
                    if (itemUpcharge.Description.ToString().Length > 7)
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 15;
                    }
                    itemColorButtons[intCurrentColorMaxNum].LabelPrice.Content = itemUpcharge.Price.ToString();
                    itemColorButtons[intCurrentColorMaxNum].UpchargeID = Convert.ToInt32(itemUpcharge.ID);
                    itemColorButtons[intCurrentColorMaxNum].ExtraPieces = Convert.ToInt32(itemUpcharge.ExtraPieces);

                    BrushConverter converter = new BrushConverter();
                    // Gray and dark gray are swapped before the brush is made. In WPF, DarkGray is
                    // lighter than Gray, so the swap makes "Gray" look darker than "Dark Gray" on
                    // screen.
                    if (allColors.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                    {
                        if (removeSpaceDesc.ToUpper() == "GRAY" || removeSpaceDesc.ToUpper() == "GREY")
                        {
                            removeSpaceDesc = "DARKGRAY";
                        }
                        else if (removeSpaceDesc.ToUpper() == "DARKGRAY" || removeSpaceDesc.ToUpper() == "DARKGREY")
                        {
                            removeSpaceDesc = "GRAY";
                        }
                        SolidColorBrush brush = converter.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = brush;

                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = null;
                    }

                    // ========================================================================
                    if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = (converter.ConvertFromString("darkred") as SolidColorBrush);
                    }
                    else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = (converter.ConvertFromString("lightsteelblue") as SolidColorBrush);
                    }
                    else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = (converter.ConvertFromString("salmon") as SolidColorBrush);
                    }


                    intCurrentColorMaxNum++;
                    // Only the first page of 15 is drawn here. The rest comes from
                    // btnNext_ItemColor_Click.
                    if (intCurrentColorMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignColorsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }

        }

         /// <summary>
         /// Maps a starch code to the matching starch upcharge template and returns its ID. It also
         /// stores that template's price in decStarchPrice as a side effect. If no template
         /// matches, the ID is 0 and decStarchPrice keeps its earlier value.
         /// </summary>
         private int getStarchID(string parStarchInfo)
        {
            string strDesc = "";
            int intStarchID = 0;
            // The first character is replaced with '0', so only the second character picks the
            // level. For example, "13" becomes "03", which is "Heavy Starch". This line runs
            // before the try block, so a null or empty argument throws to the caller instead of
            // being logged.
            string strStarchInfo = '0'+parStarchInfo.Substring(1);
            try
            {
                // Codes other than 00 through 04 leave strDesc empty.
                switch (strStarchInfo)
                {
                    case "00":
                        strDesc = "No Starch";
                        break;
                    case "01":
                        strDesc = "Light Starch";
                        break;
                    case "02":
                        strDesc = "Medium Starch";
                        break;
                    case "03":
                        strDesc = "Heavy Starch";
                        break;
                    case "04":
                        strDesc = "Extra Heavy Starch";
                        break;

                }
                // If several templates share the description, the one with the lowest DisplayOrder
                // is used.
                var orderedItemUpcharges = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.Description == strDesc).OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                var orderedItemUpchargesByListID = orderedItemUpcharges.ToList();
                if (orderedItemUpchargesByListID.Count > 0)
                {
                    intStarchID = Convert.ToInt32(orderedItemUpchargesByListID[0].ID);
                    decStarchPrice = Convert.ToDecimal(orderedItemUpchargesByListID[0].Price);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchID : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchID : " + ex.Message.ToString());
            }

            return intStarchID;
        }

        /// <summary>
        /// Same merge as the color version. Generic fabric rows take the price from an item row
        /// with the same description, and also its ItemUpchargeID. The shared list is then cut down
        /// to the generic rows and drawn from page one.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var orderedItemUpcharges = fabricUpchargesByItem.Where(itemUpchargeTemplate => itemUpchargeTemplate.DropItemID == "0").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);

                var orderedItemUpchargesByList = orderedItemUpcharges.ToList();


                foreach (ItemUpchargeTemplate itemUpcharge in fabricUpchargesByItem.Where(itemUpchargeTemplate => itemUpchargeTemplate.DropItemID == intItemID.ToString().Trim()).OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder).ToList())
                {
                    foreach (ItemUpchargeTemplate itemUpcharge2 in orderedItemUpchargesByList)
                    {
                        if (itemUpcharge.Description == itemUpcharge2.Description)
                        {
                            itemUpcharge2.Price = itemUpcharge.Price;
                            // Copying ItemUpchargeID as well links the shown generic row to the
                            // item's own upcharge record, not only to its price.
                            itemUpcharge2.ItemUpchargeID = itemUpcharge.ItemUpchargeID;
                        }
                    }
                }

                // The item rows are dropped here, which is why ReadFabricUpcharges has to run
                // before every call.
                fabricUpchargesByItem = orderedItemUpchargesByList;
                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

    }
}
