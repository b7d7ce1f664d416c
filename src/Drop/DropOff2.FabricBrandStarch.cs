/*
 * Shows the fabric, brand, starch-pattern and color upcharges of a drop-off item on fixed grids of
 * upcharge buttons, and handles the merge toggle. The fabric, brand and starch lists are each
 * paged 15 entries at a time. Each assign method resets its page counters and fills page one, and
 * each next-page handler advances the page or wraps back to page one through that same assign
 * method. The reorganize methods first rewrite prices on the shared template lists and then call
 * the matching assign method, so the buttons always show the prices as they stand after the
 * rewrite.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        #region Fabric


        /// <summary>
        /// Fills the fabric buttons with page one of fabricUpchargesByItem and resets the three
        /// fabric paging fields that btnNext_Fabric_Click reads. itemFabricButtons must hold at
        /// least 15 buttons, or as many as the list has entries if that is fewer.
        /// </summary>
        private void assignFabricsToButton()
        {
            try
            {
                intCurrentFabricMaxNum = 0;
                intFabricCurrentPageNo = 1;
                // Integer ceiling of Count / 15, e.g. 32 entries gives (31 / 15) + 1 = 3 pages. An
                // empty list gives (-1 / 15) + 1 = 1, because C# integer division truncates toward
                // zero.
                intFabricTotalPageNo = ((fabricUpchargesByItem.Count - 1) / 15) + 1;

                // Writes entries into consecutive buttons starting at index 0. With fewer than 15
                // entries, the remaining buttons are not touched here.
                foreach (ItemUpchargeTemplate fabricUpchargesitem in fabricUpchargesByItem)
                {
                    itemFabricButtons[intCurrentFabricMaxNum].LabelDescription.Text = fabricUpchargesitem.Description.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].LabelPrice.Content = fabricUpchargesitem.Price.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].UpchargeID = Convert.ToInt32(fabricUpchargesitem.ID);
                    itemFabricButtons[intCurrentFabricMaxNum].ExtraPieces = Convert.ToInt32(fabricUpchargesitem.ExtraPieces);

                    // Counts how many buttons have been filled so far. When the loop ends, this is
                    // the index of the next free button.
                    intCurrentFabricMaxNum = ++intCurrentFabricMaxNum;

                    // Stops after one page so the 15-button array is never indexed past its end.
                    if (intCurrentFabricMaxNum >= 15) break;
                }
            }
            catch (Exception ex)
            {
                // Any failure is written to the log file and also shown to the user. Buttons
                // filled before the failure keep their new values.
                GlobalModules.writeMessageToFile("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }
        #endregion
        #region Fabic Button Function
        /// <summary>
        /// Shows the next 15 fabric entries, or returns to page one after the last page. The page
        /// number, not the button position, decides which slice of fabricUpchargesByItem is shown.
        /// </summary>
        private void btnNext_Fabric_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wrap-around: on the last page, a press resets to page one through
                // assignFabricsToButton, which also recomputes the page count from the current
                // list.
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                    return;
                }

                // The page is advanced before the slice is computed, so every offset below is
                // based on the new page number.
                intFabricCurrentPageNo = ++intFabricCurrentPageNo;

                // This runs before the new page is written. On a short last page, buttons past the
                // remaining count keep whatever this call leaves in them.
                initializeFabricUpchargeButton();

                // The page is full when all 15 slots have entries. With 32 entries, page 2 needs
                // 30 <= 32, so it is full and shows indices 15 to 29.
                if (15 * intFabricCurrentPageNo <= fabricUpchargesByItem.Count)
                {
                    // Start index of the page in the list, (page - 1) * 15. The same field then
                    // serves as the running list index.
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int i = 0; i < 15; i++)
                    {
                        itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                        itemFabricButtons[i].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);

                        intCurrentFabricMaxNum = ++intCurrentFabricMaxNum;
                    }
                }
                else
                {
                    // Number of entries left for the last page. With 32 entries, page 3 gets 32 -
                    // 30 = 2, so indices 30 and 31 go to buttons 0 and 1.
                    int intRemain = fabricUpchargesByItem.Count - ((intFabricCurrentPageNo - 1) * 15);

                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int i = 0; i < intRemain; i++)
                    {
                        itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                        itemFabricButtons[i].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);

                        intCurrentFabricMaxNum = ++intCurrentFabricMaxNum;
                    }
                    // Steps back so the field holds the index of the last entry shown (31 in the
                    // example above). On a full page it is left one past the last index instead.
                    intCurrentFabricMaxNum = --intCurrentFabricMaxNum;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same paging scheme as btnNext_Fabric_Click, but it reads colorUpchargesByItem while
        /// still using the fabric page counters and fabric buttons, and it does not set
        /// ExtraPieces.
        /// </summary>
        private void btnNext_Fabric_Click_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                    return;
                }

                intFabricCurrentPageNo = ++intFabricCurrentPageNo;

                initializeFabricUpchargeButton();

                // The fullness test and the slice offsets are measured against
                // colorUpchargesByItem.Count. intFabricTotalPageNo, which decides when to wrap,
                // comes from the fabric list.
                if (15 * intFabricCurrentPageNo <= colorUpchargesByItem.Count)
                {
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int i = 0; i < 15; i++)
                    {
                        itemFabricButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);

                        intCurrentFabricMaxNum = ++intCurrentFabricMaxNum;
                    }
                }
                else
                {
                    int intRemain = colorUpchargesByItem.Count - ((intFabricCurrentPageNo - 1) * 15);

                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int i = 0; i < intRemain; i++)
                    {
                        itemFabricButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);

                        intCurrentFabricMaxNum = ++intCurrentFabricMaxNum;
                    }
                    // Leaves the index of the last color entry shown, matching the short-page
                    // branch of the fabric handler.
                    intCurrentFabricMaxNum = --intCurrentFabricMaxNum;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Brands
        /// <summary>
        /// Copies prices from itemUpcharges onto the brand templates by matching descriptions, then
        /// redraws page one of the brand buttons.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                // Only upcharge rows whose ItemID matches the given item take part. Sorting by
                // Description decides which price wins when two rows share a description, because
                // a later match overwrites an earlier one.
                foreach (ItemUpcharge itemUpchargeDetail in itemUpcharges.Where(p => p.ItemID == intItemID).OrderBy(p => p.Description))
                {
                    foreach (ItemUpchargeTemplate brandsdetail in brandUpchargesByItem)
                    {
                        // Matching is an exact, case-sensitive string comparison. Templates with
                        // no matching description keep their old price.
                        if (itemUpchargeDetail.Description == brandsdetail.Description)
                        {
                            brandsdetail.Price = itemUpchargeDetail.Price;
                        }
                    }
                }
                // The assign call comes after the price loop, so the buttons show the updated
                // prices.
                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Folds the item-specific brand templates into the master templates (ItemID -1), then
        /// makes the master list the brand list and redraws it.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem(int intItemID)
        {
            try
            {

                // Item-specific rows are those tagged with intItemID. They are ordered by
                // ItemUpchargeID, so when several share a description, the one with the highest
                // ItemUpchargeID is applied last and wins.
                List<ItemUpchargeTemplate> itemUpchargeTemplateFilterLst = brandUpchargesByItem.Where(p => p.ItemID == intItemID)
                                                                         .OrderBy(p => p.ItemUpchargeID)
                                                                         .ToList();

                // Master rows are kept in ItemUpchargeID order. That order becomes the button
                // order once the list is replaced below.
                List<ItemUpchargeTemplate> itemUpchargeTemplateMasterLst = brandUpchargesByItem.Where(p => p.ItemID == -1)
                                                                        .OrderBy(p => p.ItemUpchargeID)
                                                                        .ToList();


                // Every item-specific row is compared with every master row, so the work grows
                // with the product of the two list sizes.
                foreach (ItemUpchargeTemplate brandsMasterDetail in itemUpchargeTemplateFilterLst)
                {
                    foreach (ItemUpchargeTemplate brandsdetail in itemUpchargeTemplateMasterLst)
                    {
                        if (brandsMasterDetail.Description == brandsdetail.Description)
                        {
                            // Writing through the loop variable changes the master objects
                            // themselves, which the old brandUpchargesByItem list also references.
                            // It also moves the item-specific ItemUpchargeID onto the master row.
                            brandsdetail.Price = brandsMasterDetail.Price;
                            brandsdetail.ItemUpchargeID = brandsMasterDetail.ItemUpchargeID;
                        }
                    }
                }

                // After this, brandUpchargesByItem holds only the ItemID -1 rows. Item-specific
                // rows are no longer in it, so a later call on this list finds none for any item.
                brandUpchargesByItem = itemUpchargeTemplateMasterLst;
                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills the brand buttons with page one of brandUpchargesByItem and resets the brand
        /// paging fields used by btnNext_ItemBrand_Click. itemBrandButtons must hold at least 15
        /// buttons, or as many as the list has entries if that is fewer.
        /// </summary>
        private void assignBrandsToButton()
        {
            try
            {
                intCurrentBrandMaxNum = 0;
                intBrandCurrentPageNo = 1;
                // Ceiling of Count / 15. For example, 15 entries give (14 / 15) + 1 = 1 page, and
                // 16 entries give 2 pages.
                intBrandTotalPageNo = ((brandUpchargesByItem.Count - 1) / 15) + 1;

                foreach (ItemUpchargeTemplate brandUpchargesitem in brandUpchargesByItem)
                {
                    itemBrandButtons[intCurrentBrandMaxNum].LabelDescription.Text = brandUpchargesitem.Description.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].LabelPrice.Content = brandUpchargesitem.Price.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].UpchargeID = Convert.ToInt32(brandUpchargesitem.ID);
                    // Brand ExtraPieces is converted to a 16-bit integer, so it throws
                    // OverflowException above 32767. The exception is caught below.
                    itemBrandButtons[intCurrentBrandMaxNum].ExtraPieces = Convert.ToInt16(brandUpchargesitem.ExtraPieces);

                    intCurrentBrandMaxNum = ++intCurrentBrandMaxNum;

                    if (intCurrentBrandMaxNum >= 15) break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - assignBrandsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Advances the brand buttons by 15 entries, or wraps back to page one from the last page
        /// through assignBrandsToButton.
        /// </summary>
        private void btnNext_ItemBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the last page a press redraws page one. With a single page, every press just
                // redraws the same entries.
                if (intBrandTotalPageNo == intBrandCurrentPageNo)
                {
                    initializeBrandUpchargeButton();
                    assignBrandsToButton();
                    return;
                }

                intBrandCurrentPageNo = ++intBrandCurrentPageNo;

                initializeBrandUpchargeButton();

                // The full-page test uses the advanced page number. For 20 entries, page 2 gives
                // 30 > 20, so the short branch runs.
                if (15 * intBrandCurrentPageNo <= brandUpchargesByItem.Count)
                {
                    intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;

                    for (int i = 0; i < 15; i++)
                    {
                        itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                        itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                        itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                        itemBrandButtons[i].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                        intCurrentBrandMaxNum = ++intCurrentBrandMaxNum;
                    }
                }
                else
                {
                    // For 20 entries on page 2, 20 - 15 = 5 entries remain, at indices 15 to 19,
                    // shown on buttons 0 to 4.
                    int intRemain = brandUpchargesByItem.Count - ((intBrandCurrentPageNo - 1) * 15);

                    intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;

                    for (int i = 0; i < intRemain; i++)
                    {
                        itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                        itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                        itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                        itemBrandButtons[i].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                        intCurrentBrandMaxNum = ++intCurrentBrandMaxNum;
                    }
                    // Leaves intCurrentBrandMaxNum at the last shown index, 19 in that example.
                    intCurrentBrandMaxNum = --intCurrentBrandMaxNum;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Starch
        /// <summary>
        /// Copies prices from itemUpcharges onto the starch-pattern templates by matching
        /// descriptions, then redraws page one of the starch buttons.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem_OLD(int intItemID)
        {
            try
            {
                // Rows for other items are skipped. When two matching rows share a description,
                // the one that sorts later by Description sets the final price.
                foreach (ItemUpcharge itemUpchargeDetail in itemUpcharges.Where(p => p.ItemID == intItemID).OrderBy(p => p.Description))
                {
                    foreach (ItemUpchargeTemplate starchsdetail in starchPatternUpchargesByItem)
                    {
                        if (itemUpchargeDetail.Description == starchsdetail.Description)
                        {
                            starchsdetail.Price = itemUpchargeDetail.Price;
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
        /// Folds the item-specific starch templates into the master templates (ItemID -1), then
        /// replaces the starch list with the master list and redraws it.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem(int intItemID)
        {
            try
            {
                List<ItemUpchargeTemplate> itemUpchargeTemplateFilterLst = starchPatternUpchargesByItem.Where(p => p.ItemID == intItemID)
                                                                         .OrderBy(p => p.ItemUpchargeID)
                                                                         .ToList();

                // Master rows in ItemUpchargeID order. This becomes the starch button order after
                // the replacement below.
                List<ItemUpchargeTemplate> itemUpchargeTemplateMasterLst = starchPatternUpchargesByItem.Where(p => p.ItemID == -1)
                                                                        .OrderBy(p => p.ItemUpchargeID)
                                                                        .ToList();


                foreach (ItemUpchargeTemplate starchMasterDetail in itemUpchargeTemplateFilterLst)
                {
                    foreach (ItemUpchargeTemplate starchDetail in itemUpchargeTemplateMasterLst)
                    {
                        if (starchMasterDetail.Description == starchDetail.Description)
                        {
                            starchDetail.Price = starchMasterDetail.Price;
                            // Both price and ItemUpchargeID move onto the master object in place.
                            // When item rows share a description, the one with the highest
                            // ItemUpchargeID is written last.
                            starchDetail.ItemUpchargeID = starchMasterDetail.ItemUpchargeID;
                        }
                    }
                }

                // Only the ItemID -1 rows remain in starchPatternUpchargesByItem from here on.
                starchPatternUpchargesByItem = itemUpchargeTemplateMasterLst;
                assignStarchsToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills the starch-pattern buttons with page one of starchPatternUpchargesByItem and
        /// resets the starch paging fields read by btnNext_ItemStarch_Click.
        /// </summary>
        private void assignStarchsToButton()
        {
            try
            {
                intCurrentStarchMaxNum = 0;
                intStarchCurrentPageNo = 1;
                // Ceiling of Count / 15. An empty list still counts as 1 page, so the next-page
                // handler wraps on every press.
                intStarchTotalPageNo = ((starchPatternUpchargesByItem.Count - 1) / 15) + 1;

                foreach (ItemUpchargeTemplate starchPatternUpchargesitem in starchPatternUpchargesByItem)
                {
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelDescription.Text = starchPatternUpchargesitem.Description.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelPrice.Content = starchPatternUpchargesitem.Price.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].UpchargeID = Convert.ToInt32(starchPatternUpchargesitem.ID);
                    itemStarchPatternButtons[intCurrentStarchMaxNum].ExtraPieces = Convert.ToInt16(starchPatternUpchargesitem.ExtraPieces);
                    intCurrentStarchMaxNum = ++intCurrentStarchMaxNum;

                    if (intCurrentStarchMaxNum >= 15) break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - assignStarchsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignStarchsToButton : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Advances the starch-pattern buttons by one page of 15, or returns to page one from the
        /// last page.
        /// </summary>
        private void btnNext_ItemStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intStarchTotalPageNo == intStarchCurrentPageNo)
                {
                    initializeStarchPatternUpchargeButton();
                    assignStarchsToButton();
                    return;
                }

                intStarchCurrentPageNo = ++intStarchCurrentPageNo;

                initializeStarchPatternUpchargeButton();

                // A page is full only when 15 * page fits within the list. Otherwise the short
                // branch fills just the remainder.
                if (15 * intStarchCurrentPageNo <= starchPatternUpchargesByItem.Count)
                {
                    intCurrentStarchMaxNum = (intStarchCurrentPageNo - 1) * 15;

                    for (int i = 0; i < 15; i++)
                    {
                        itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                        itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                        itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                        itemStarchPatternButtons[i].ExtraPieces = Convert.ToInt16(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ExtraPieces);
                        intCurrentStarchMaxNum = ++intCurrentStarchMaxNum;
                    }
                }
                else
                {
                    int intRemain = starchPatternUpchargesByItem.Count - ((intStarchCurrentPageNo - 1) * 15);

                    intCurrentStarchMaxNum = (intStarchCurrentPageNo - 1) * 15;

                    for (int i = 0; i < intRemain; i++)
                    {
                        itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                        itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                        itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                        itemStarchPatternButtons[i].ExtraPieces = Convert.ToInt16(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ExtraPieces);
                        intCurrentStarchMaxNum = ++intCurrentStarchMaxNum;
                    }
                    // Leaves the index of the last starch entry shown, one less than the running
                    // index.
                    intCurrentStarchMaxNum = --intCurrentStarchMaxNum;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - btnNext_ItemStarch_Click : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - btnNext_ItemStarch_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Reorganize UpCharges
        /// <summary>
        /// Redraws the combined item and color upcharge buttons. The item ID is passed in but not
        /// read; the lists come from fields.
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

        /// <summary>
        /// Fills up to 8 item-upcharge buttons from itemUpchargesByItem and up to 8 color buttons
        /// from colorUpchargesByItem, tinting each color button when its description names a WPF
        /// color.
        /// </summary>
        private void assignBothItemUpchargeToButton()
        {
            // Declared outside the try block and shared by both sections. Each section resets it
            // to 0 before filling its own button array.
            int starIndex = 0;
            try
            {

                // Runs before anything is written, so buttons beyond the filled ones keep whatever
                // this call leaves in them.
                initializeBothUpchargeButton();

                starIndex = 0;
                #region for item upcharge
                foreach (ItemUpcharge itemUpchargeDetail in itemUpchargesByItem)
                {
                    itemBothItemUpchargeButtons[starIndex].LabelDescription.Text = itemUpchargeDetail.Description.ToString();
                    itemBothItemUpchargeButtons[starIndex].LabelPrice.Content = itemUpchargeDetail.Price.ToString();
                    itemBothItemUpchargeButtons[starIndex].UpchargeID = Convert.ToInt32(itemUpchargeDetail.ID);
                    itemBothItemUpchargeButtons[starIndex].ExtraPieces = Convert.ToInt16(itemUpchargeDetail.ExtraPieces);
                    starIndex++;

                    // Caps the section at 8 entries, so the button array needs at least 8 buttons,
                    // or as many as there are entries if that is fewer.
                    if (starIndex >= 8) break;

                }
                #endregion

                #region for color upcharge
                starIndex = 0;
                // The public static properties of Colors are WPF's named colors. Their names are
                // the set a description is checked against.
                PropertyInfo[] properties = typeof(System.Windows.Media.Colors).GetProperties(BindingFlags.Static | BindingFlags.Public);

                foreach (ItemUpchargeTemplate colorDetail in colorUpchargesByItem)
                {
                    itemBothItemColorButtons[starIndex].LabelDescription.Text = colorDetail.Description.ToString();
                    itemBothItemColorButtons[starIndex].LabelPrice.Content = colorDetail.Price.ToString();
                    itemBothItemColorButtons[starIndex].UpchargeID = Convert.ToInt32(colorDetail.ID);
                    itemBothItemColorButtons[starIndex].ExtraPieces = Convert.ToInt16(colorDetail.ExtraPieces);

                    // Builds a color name from the description by joining its first two
                    // space-separated words, e.g. "Light Blue" becomes "LightBlue". A third word
                    // and any after it are dropped, so "Navy Blue Dark" becomes "NavyBlue".
                    string removeSpaceDesc = colorDetail.Description.ToString();
                    string[] removeSpaceLst = removeSpaceDesc.Split(' ');


                    if (removeSpaceLst.Count() > 1)
                    {
                        removeSpaceDesc = removeSpaceLst[0] + "" + removeSpaceLst[1];
                    }
                    else
                    {
                        removeSpaceDesc = removeSpaceLst[0];
                    }

                    BrushConverter bc = new BrushConverter();

                    // The name is compared case-insensitively with the Colors property names. A
                    // match is converted by BrushConverter from the joined text as written.
                    if (properties.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToString().ToLower())))
                    {
                        SolidColorBrush bgColor = bc.ConvertFromString(removeSpaceDesc.ToString()) as SolidColorBrush;
                        itemBothItemColorButtons[starIndex].PanelColor.Background = bgColor;
                    }
                    else
                    {
                        // Descriptions that are not a named color leave the panel with no
                        // background, clearing any tint left from an earlier redraw.
                        itemBothItemColorButtons[starIndex].PanelColor.Background = null;
                    }


                    // The font shrinks for long labels. "Burgundy" has 8 characters and gets size
                    // 12, while "Red" gets 15.
                    if (colorDetail.Description.ToString().Length > 7)
                    {
                        itemBothItemColorButtons[starIndex].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemBothItemColorButtons[starIndex].LabelDescription.FontSize = 15;
                    }

                    // UpchargeID is set again with the same value as above. It is kept for the
                    // button regardless of the color match.
                    itemBothItemColorButtons[starIndex].UpchargeID = Convert.ToInt32(colorDetail.ID);
                    starIndex++;

                    if (starIndex >= 8) break;

                }
                #endregion

            }
            catch (Exception ex)
            {
                // Unlike the other handlers, failures here only go to the log file, with no
                // message box.
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Redraws the A layout of combined buttons. As with the non-A variant, the item ID
        /// argument is not read.
        /// </summary>
        private void reorganizieBothItemUpchargeButtonA_ByItem(int intItemID)
        {
            try
            {
                assignBothItemUpchargeA_ToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills up to 12 item-upcharge buttons and up to 12 color buttons of the A layout. It does
        /// not call an initialize method or set color backgrounds, so buttons past the filled count
        /// keep their previous text.
        /// </summary>
        private void assignBothItemUpchargeA_ToButton()
        {
            int starIndex = 0;
            try
            {
                starIndex = 0;
                #region for item upcharge
                foreach (ItemUpcharge itemUpchargeDetail in itemUpchargesByItem)
                {
                    itemBothItemUpchargeA_Buttons[starIndex].LabelDescription.Text = itemUpchargeDetail.Description.ToString();
                    itemBothItemUpchargeA_Buttons[starIndex].LabelPrice.Content = itemUpchargeDetail.Price.ToString();
                    itemBothItemUpchargeA_Buttons[starIndex].UpchargeID = Convert.ToInt32(itemUpchargeDetail.ID);
                    itemBothItemUpchargeA_Buttons[starIndex].ExtraPieces = Convert.ToInt16(itemUpchargeDetail.ExtraPieces);
                    starIndex++;

                    // Caps this section at 12, so itemBothItemUpchargeA_Buttons needs at least 12
                    // buttons, or as many as there are entries if that is fewer.
                    if (starIndex >= 12) break;

                }
                #endregion

                #region for color upcharge
                starIndex = 0;
                // The color section restarts at button 0 in its own array. Only descriptions,
                // prices, IDs and ExtraPieces are written.
                foreach (ItemUpchargeTemplate colorDetail in colorUpchargesByItem)
                {
                    itemBothItemColorA_Buttons[starIndex].LabelDescription.Text = colorDetail.Description.ToString();
                    itemBothItemColorA_Buttons[starIndex].LabelPrice.Content = colorDetail.Price.ToString();
                    itemBothItemColorA_Buttons[starIndex].UpchargeID = Convert.ToInt32(colorDetail.ID);
                    itemBothItemColorA_Buttons[starIndex].ExtraPieces = Convert.ToInt16(colorDetail.ExtraPieces);

                    starIndex++;

                    if (starIndex >= 12) break;

                }
                #endregion

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());


                MessageBox.Show("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
            }
        }

        #endregion


        #region Upcharge Button Click
        /// <summary>
        /// Toggles Page_intMergeOrSeperate between 0 and 1 and keeps the button's checked state and
        /// caption in step with it.
        /// </summary>
        private void btnMerge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // State 0 becomes 1, shown as an unchecked "Individual" button. Any value other
                // than 0 or 1 matches neither branch, so nothing changes.
                if (Page_intMergeOrSeperate == 0)
                {
                    Page_intMergeOrSeperate = 1;
                    btnMerge.IsChecked = false;
                    btnMerge.Content = "Individual";

                }
                else if (Page_intMergeOrSeperate == 1)
                {
                    // State 1 goes back to 0, shown as a checked "Merge" button.
                    Page_intMergeOrSeperate = 0;
                    btnMerge.IsChecked = true;

                    btnMerge.Content = "Merge";
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnMerge_Click : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - btnMerge_Click : " + ex.Message.ToString());
            }
        }
        #endregion


    }
}
