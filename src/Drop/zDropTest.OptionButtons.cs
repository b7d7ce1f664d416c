/*
 * Shows per-item upcharge choices (color, fabric, brand and starch pattern) on four banks of
 * buttons, 15 to a page, and pages through each list. Each category has an assign method that
 * resets its counters to page 1 and writes the first 15 list entries onto the buttons. Each also
 * has a Next click handler that either moves to the following page or wraps back to page 1 by
 * calling the initialize and assign methods again. The reorganize methods rebuild or reprice a
 * category's list and then call that category's assign method, so the buttons always reflect the
 * list as it stood at that call. Every method catches its own exceptions, writes the message to
 * the log file and shows it in a message box, so a failure leaves any buttons already written in
 * place.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;

using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Writes up to the first 15 color upcharges onto the color buttons and resets paging to
        /// page 1; it also paints each button's swatch when the description names a WPF color. The
        /// Next handler relies on the page counters set here, so this must run before that handler
        /// is used.
        /// </summary>
        private void assignColorsToButton()
        {
            // Any exception, such as too few buttons in itemColorButtons or an ID that
            // Convert.ToInt32 cannot convert, ends the loop early; buttons written before the
            // failure keep their new text.
            try
            {

                //write button color text 
                intCurrentColorMaxNum = 0;

                //write button text 
                intColorCurrentPageNo = 1;
                // Integer division gives the page count: 32 entries give (31 / 15) + 1 = 3 pages,
                // 15 entries give 1, and an empty list gives (-1 / 15) + 1 = 1 because C# division
                // truncates toward zero.
                intColorTotalPageNo = ((colorUpchargesByItem.Count - 1) / 15) + 1;
                // The public static properties of System.Windows.Media.Colors are the named
                // colors; the list is read once per call and reused for every entry.
                PropertyInfo[] properties = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static);
                // intCurrentColorMaxNum is both the button index and the count of entries written,
                // so after the loop it holds how many buttons were filled.
                foreach (var itemUpchageTemplate in colorUpchargesByItem)
                {
                    itemColorButtons[intCurrentColorMaxNum].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemColorButtons[intCurrentColorMaxNum].LabelPrice.Content = itemUpchageTemplate.Price.ToString();
                    itemColorButtons[intCurrentColorMaxNum].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);
                    BrushConverter bc = new BrushConverter();

                    // The description is compared with each color property name in lower case, so
                    // "Navy", "navy" and "NAVY" all match, while a description such as "Light
                    // Navy" matches nothing.
                    if (properties.Any(s => s.Name.ToLower().Equals(itemUpchageTemplate.Description.ToString().ToLower())))
                    {
                        // The converter result is cast with "as", so anything that is not a
                        // SolidColorBrush leaves the swatch with a null background.
                        SolidColorBrush v = bc.ConvertFromString(itemUpchageTemplate.Description.ToString()) as SolidColorBrush;
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = v;
                    }
                    else
                    {
                        // Clearing the background here keeps a swatch from an earlier list from
                        // showing on a button whose new description is not a named color.
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = null;

                    }
                    intCurrentColorMaxNum++;
                    // Stops after 15 entries, the size of one page; later entries are shown only
                    // through the Next handler.
                    if (intCurrentColorMaxNum >= 15)
                        break;

                }
            }
            catch (Exception ex)
            {
                // The log line and the message box carry the same text, prefixed with the screen
                // and method name.
                GlobalModules.writeMessageToFile("Drop Off - assignColorsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Shows the next page of color upcharges, or wraps to page 1 after the last page, using
        /// the page counters set by assignColorsToButton.
        /// </summary>
        private void btnNext_ItemColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the last page (or when there is only one page) the whole bank is reset and
                // the first page is written again.
                if (intColorTotalPageNo == intColorCurrentPageNo) //if current is page end
                {
                    initializeColorUpchargeButton(); //initialize button
                    assignColorsToButton(); //assign button
                    return;
                }
                else
                {
                    // The page number is raised before the buttons are reinitialized and refilled,
                    // so the bounds below are computed for the new page.
                    intColorCurrentPageNo++;
                    initializeColorUpchargeButton(); //initialize button

                    // Read again here because the swatch logic below repeats the case-insensitive
                    // name match used in assignColorsToButton.
                    PropertyInfo[] properties = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static);

                    // Decides whether the new page is full: with 32 entries, page 2 needs 30 <= 32
                    // and fills all 15 buttons from indices 15 to 29, while page 3 needs 45 <= 32
                    // and falls to the partial branch.
                    if (15 * intColorCurrentPageNo <= colorUpchargesByItem.Count)
                    {
                        // Starting index of the page in the list: (2 - 1) * 15 = 15 for page 2;
                        // after the loop it has advanced to one past the last entry shown.
                        intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                        for (int i = 0; i < 15; i++)
                        {
                            itemColorButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                            itemColorButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                            itemColorButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                            BrushConverter bc = new BrushConverter();

                            if (properties.Any(s => s.Name.ToLower().Equals(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower())))
                            {
                                SolidColorBrush v = bc.ConvertFromString(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString()) as SolidColorBrush;
                                itemColorButtons[i].PanelColor.Background = v;
                            }
                            else
                            {
                                itemColorButtons[i].PanelColor.Background = null;

                            }
                            intCurrentColorMaxNum++;
                        }
                    }
                    else
                    {
                        // Number of entries left for the final page: with 32 entries on page 3
                        // this is 32 - 30 = 2, so only buttons 0 and 1 are refilled.
                        int intRemainList = (colorUpchargesByItem.Count) - ((intColorCurrentPageNo - 1) * 15);
                        intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                        for (int i = 0; i < intRemainList; i++)
                        {
                            itemColorButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                            itemColorButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                            itemColorButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                            BrushConverter bc = new BrushConverter();

                            if (properties.Any(s => s.Name.ToLower().Equals(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower())))
                            {
                                SolidColorBrush v = bc.ConvertFromString(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString()) as SolidColorBrush;
                                itemColorButtons[i].PanelColor.Background = v;
                            }
                            else
                            {
                                itemColorButtons[i].PanelColor.Background = null;

                            }
                            intCurrentColorMaxNum++;
                        }
                        // After the partial page intCurrentColorMaxNum points at the last entry
                        // shown (31 in the 32-entry example), not one past it as the full-page
                        // branch leaves it.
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
        /// Copies prices from itemUpcharges rows whose ItemID equals intItemID onto fabric entries
        /// with the same description, then redraws the fabric buttons from page 1.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                // Rows are taken in description order, so when two rows for the item share a
                // description the later one in that order sets the final price; entries with no
                // matching row keep their price.
                foreach (var itemUpcharge in itemUpcharges.Where(a => a.ItemID.IfNullThenNothing().Equals(intItemID)).OrderBy(a => a.Description))
                {
                    foreach (var itemUpchageTemplate in fabricUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                        }
                    }
                }

                // Redraws the buttons so the copied prices appear; the list order itself is
                // unchanged.
                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the fabric list so it holds only the entries whose description is "standard
        /// color" in any letter case, ordered by price, and then redraws the fabric buttons from
        /// page 1.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Case-insensitive match on the label; with no such entry the result is empty and
                // the fabric buttons are written from an empty list.
                var newlist = fabricUpchargesByItem.Where(a => a.Description.ToString().ToLower().Equals("standard color")).OrderBy(a => a.Price).ToList();

                // Walks the remaining entries in price order and copies Price and ItemUpchargeID
                // onto a kept entry only when the two descriptions are equal with ==.
                foreach (var itemUpcharge in fabricUpchargesByItem.Where(a => !a.Description.ToString().ToLower().Equals("standard color")).OrderBy(a => a.Price).ToList())
                {
                    foreach (var itemUpchageTemplate in newlist)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                            itemUpchageTemplate.ItemUpchargeID = itemUpcharge.ItemUpchargeID;
                        }
                    }
                }

                // The field now refers to the new list, so the Next handler and any later
                // reorganize call work on the filtered, price-sorted entries.
                fabricUpchargesByItem = newlist;
                // Must follow the field assignment so the buttons and page count come from the new
                // list.
                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes up to the first 15 fabric upcharges onto the fabric buttons and resets the fabric
        /// page counters to page 1; unlike the color version it sets no swatch.
        /// </summary>
        private void assignFabricsToButton()
        {
            try
            {
                intCurrentFabricMaxNum = 0;

                //write button text 
                intFabricCurrentPageNo = 1;
                // Same page count rule as for colors: 16 entries give (15 / 15) + 1 = 2 pages, and
                // an empty list still gives 1.
                intFabricTotalPageNo = ((fabricUpchargesByItem.Count - 1) / 15) + 1;
                foreach (var itemUpchageTemplate in fabricUpchargesByItem)
                {
                    itemFabricButtons[intCurrentFabricMaxNum].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].LabelPrice.Content = itemUpchageTemplate.Price.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);
                    intCurrentFabricMaxNum++;
                    // Caps the first page at 15 buttons; the remaining entries are reached through
                    // btnNext_Fabric_Click.
                    if (intCurrentFabricMaxNum >= 15)
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the next page of fabric upcharges or wraps to page 1, following the same paging
        /// steps as the color handler but without swatches.
        /// </summary>
        private void btnNext_Fabric_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wrapping calls assignFabricsToButton, which also recomputes the total page count
                // from the current list.
                if (intFabricTotalPageNo == intFabricCurrentPageNo) //if current is page end
                {
                    initializeFabricUpchargeButton(); //initialize button
                    assignFabricsToButton(); //assign button
                    return;
                }
                else
                {

                    intFabricCurrentPageNo++;
                    initializeFabricUpchargeButton(); //initialize button
                    // Full page when the list reaches the end of this page: with 20 entries, page
                    // 2 needs 30 <= 20, which fails, so the partial branch runs.
                    if (15 * intFabricCurrentPageNo <= fabricUpchargesByItem.Count)
                    {
                        intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                        for (int i = 0; i < 15; i++)
                        {
                            itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                            intCurrentFabricMaxNum++;
                        }
                    }
                    else
                    {
                        // With 20 entries on page 2 this gives 20 - 15 = 5, filling buttons 0 to 4
                        // from indices 15 to 19.
                        int intRemainList = (fabricUpchargesByItem.Count) - ((intFabricCurrentPageNo - 1) * 15);
                        intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                        for (int i = 0; i < intRemainList; i++)
                        {
                            itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                            intCurrentFabricMaxNum++;
                        }
                        // Leaves the counter on the last index shown, 19 in the 20-entry example.
                        intCurrentFabricMaxNum--;

                    }
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same paging steps as btnNext_Fabric_Click, but the page bounds, descriptions, prices and
        /// IDs all come from colorUpchargesByItem while the text is written onto the fabric
        /// buttons.
        /// </summary>
        private void btnNext_Fabric_Click_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intFabricTotalPageNo == intFabricCurrentPageNo) //if current is page end
                {
                    initializeFabricUpchargeButton(); //initialize button
                    assignFabricsToButton(); //assign button
                    return;
                }
                else
                {

                    intFabricCurrentPageNo++;
                    initializeFabricUpchargeButton(); //initialize button
                    // The full-page test uses the color list's count while the page counters are
                    // the fabric ones set by assignFabricsToButton.
                    if (15 * intFabricCurrentPageNo <= colorUpchargesByItem.Count)
                    {
                        intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                        for (int i = 0; i < 15; i++)
                        {
                            itemFabricButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);
                            intCurrentFabricMaxNum++;
                        }
                    }
                    else
                    {
                        int intRemainList = (colorUpchargesByItem.Count) - ((intFabricCurrentPageNo - 1) * 15);
                        intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                        for (int i = 0; i < intRemainList; i++)
                        {
                            itemFabricButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);
                            intCurrentFabricMaxNum++;
                        }
                        intCurrentFabricMaxNum--;

                    }
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies prices from the item's itemUpcharges rows onto brand entries with the same
        /// description, then redraws the brand buttons from page 1.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                // As in the fabric version, rows are visited in description order, so the last row
                // for a repeated description sets the price.
                foreach (var itemUpcharge in itemUpcharges.Where(a => a.ItemID.IfNullThenNothing().Equals(intItemID)).OrderBy(a => a.Description))
                {
                    foreach (var itemUpchageTemplate in brandUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                        }
                    }
                }

                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the brand list so it holds only the entries whose description is "no brand" in
        /// any letter case, ordered by price, then redraws the brand buttons.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Kept entries are matched case-insensitively on the label and sorted by Price.
                var newlist = brandUpchargesByItem.Where(a => a.Description.ToString().ToLower().Equals("no brand")).OrderBy(a => a.Price).ToList();

                // Copies Price and ItemUpchargeID from the other entries onto a kept entry only
                // when the descriptions are equal with ==.
                foreach (var itemUpcharge in brandUpchargesByItem.Where(a => !a.Description.ToString().ToLower().Equals("no brand")).OrderBy(a => a.Price).ToList())
                {
                    foreach (var itemUpchageTemplate in newlist)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                            itemUpchageTemplate.ItemUpchargeID = itemUpcharge.ItemUpchargeID;
                        }
                    }
                }

                // Replacing the field is what the brand Next handler and later calls see.
                brandUpchargesByItem = newlist;
                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes up to 15 brand upcharges onto the brand buttons and resets brand paging to page
        /// 1.
        /// </summary>
        private void assignBrandsToButton()
        {
            try
            {
                intCurrentBrandMaxNum = 0;
                //write button text 
                intBrandCurrentPageNo = 1;
                // For example 31 brands give (30 / 15) + 1 = 3 pages, the last holding a single
                // entry.
                intBrandTotalPageNo = ((brandUpchargesByItem.Count - 1) / 15) + 1;

                foreach (var itemUpchageTemplate in brandUpchargesByItem)
                {
                    itemBrandButtons[intCurrentBrandMaxNum].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].LabelPrice.Content = itemUpchageTemplate.Price.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);
                    intCurrentBrandMaxNum++;
                    if (intCurrentBrandMaxNum >= 15)
                        break;

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - assignBrandsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the next page of brand upcharges or wraps to page 1 using the brand page counters.
        /// </summary>
        private void btnNext_ItemBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intBrandTotalPageNo == intBrandCurrentPageNo) //if current is page end
                {
                    initializeBrandUpchargeButton(); //initialize button
                    assignBrandsToButton(); //assign button
                    return;
                }
                else
                {

                    intBrandCurrentPageNo++;
                    initializeBrandUpchargeButton(); //initialize button
                    // With 31 brands, page 2 passes (30 <= 31) and fills indices 15 to 29; page 3
                    // fails (45 <= 31) and goes to the partial branch.
                    if (15 * intBrandCurrentPageNo <= brandUpchargesByItem.Count)
                    {
                        intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;
                        for (int i = 0; i < 15; i++)
                        {
                            itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                            itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                            itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                            intCurrentBrandMaxNum++;
                        }
                    }
                    else
                    {
                        // For page 3 of 31 brands this is 31 - 30 = 1, so only button 0 is
                        // refilled.
                        int intRemainList = (brandUpchargesByItem.Count) - ((intBrandCurrentPageNo - 1) * 15);
                        intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;
                        for (int i = 0; i < intRemainList; i++)
                        {
                            itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                            itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                            itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                            intCurrentBrandMaxNum++;
                        }
                        // Leaves the counter on the last index shown rather than one past it.
                        intCurrentBrandMaxNum--;

                    }

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies prices from the item's itemUpcharges rows onto starch pattern entries with the
        /// same description, then redraws the starch pattern buttons.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem_OLD(int intItemID)
        {
            try
            {
                // Rows are visited in description order; a later row with the same description
                // overwrites the price set by an earlier one.
                foreach (var itemUpcharge in itemUpcharges.Where(a => a.ItemID.IfNullThenNothing().Equals(intItemID)).OrderBy(a => a.Description))
                {
                    foreach (var itemUpchageTemplate in starchPatternUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                        }
                    }
                }

                assignStarchsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the starch pattern list so it holds only the entries whose description is "no
        /// pattern" in any letter case, ordered by price, then redraws the buttons.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem(int intItemID)
        {
            try
            {
                // A list with no such entry becomes empty, and assignStarchsToButton then reports
                // one page.
                var newlist = starchPatternUpchargesByItem.Where(a => a.Description.ToString().ToLower().Equals("no pattern")).OrderBy(a => a.Price).ToList();
                foreach (var itemUpcharge in starchPatternUpchargesByItem.Where(a => !a.Description.ToString().ToLower().Equals("no pattern")).OrderBy(a => a.Price).ToList())
                {
                    foreach (var itemUpchageTemplate in newlist)
                    {
                        if (itemUpcharge.Description == itemUpchageTemplate.Description)
                        {
                            itemUpchageTemplate.Price = itemUpcharge.Price;
                            itemUpchageTemplate.ItemUpchargeID = itemUpcharge.ItemUpchargeID;
                        }
                    }
                }
                // The field now refers to the filtered list used by btnNext_ItemStarch_Click.
                starchPatternUpchargesByItem = newlist;
                assignStarchsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes up to 15 starch pattern upcharges onto the starch pattern buttons and resets
        /// starch paging to page 1.
        /// </summary>
        private void assignStarchsToButton()
        {
            try
            {
                intCurrentStarchMaxNum = 0;
                //write button text 
                intStarchCurrentPageNo = 1;
                // Same rounding-up rule: 45 entries give (44 / 15) + 1 = 3 full pages.
                intStarchTotalPageNo = ((starchPatternUpchargesByItem.Count - 1) / 15) + 1;

                foreach (var itemUpchageTemplate in starchPatternUpchargesByItem)
                {
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelDescription.Text = itemUpchageTemplate.Description.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelPrice.Content = itemUpchageTemplate.Price.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].UpchargeID = Convert.ToInt32(itemUpchageTemplate.ID);

                    intCurrentStarchMaxNum++;
                    if (intCurrentStarchMaxNum >= 15)
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - assignStarchsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignStarchsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the next page of starch pattern upcharges or wraps to page 1 using the starch page
        /// counters.
        /// </summary>
        private void btnNext_ItemStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intStarchTotalPageNo == intStarchCurrentPageNo) //if current is page end
                {
                    initializeStarchPatternUpchargeButton(); //initialize button
                    assignStarchsToButton(); //assign button
                    return;
                }
                else
                {
                    intStarchCurrentPageNo++;
                    initializeStarchPatternUpchargeButton(); //initialize button
                    // With exactly 45 entries every page passes this test, so the partial branch
                    // is not reached.
                    if (15 * intStarchCurrentPageNo <= starchPatternUpchargesByItem.Count)
                    {
                        intCurrentStarchMaxNum = (intStarchCurrentPageNo - 1) * 15;
                        for (int i = 0; i < 15; i++)
                        {
                            itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                            itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                            itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                            intCurrentStarchMaxNum++;
                        }
                    }
                    else
                    {
                        // Entries left for the final page; for 40 entries on page 3 this is 40 -
                        // 30 = 10.
                        int intRemainList = (starchPatternUpchargesByItem.Count) - ((intStarchCurrentPageNo - 1) * 15);
                        intCurrentStarchMaxNum = (intStarchCurrentPageNo - 1) * 15;
                        for (int i = 0; i < intRemainList; i++)
                        {
                            itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                            itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                            itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                            intCurrentStarchMaxNum++;
                        }
                        // Leaves the counter on the last index shown, 39 in the 40-entry example.
                        intCurrentStarchMaxNum--;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - btnNext_ItemStarch_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemStarch_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Redraws the combined upcharge buttons through assignBothItemUpchargeToButton, adding the
        /// same log-and-message-box handling as the other reorganize methods.
        /// </summary>
        private void reorganizieBothItemUpchargeButtonByItem(int intItemID)
        {
            try
            {
                assignBothItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
    }
}
