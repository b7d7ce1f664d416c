/*
 * Part of the drop-off screen control: it builds the alteration and brand upcharge lists from the
 * shared itemUpchargesTemplate list, narrows them to one item, and writes labels, prices and IDs
 * onto on-screen buttons. The first five entries of a category go to that category's own buttons,
 * and the rest are paged onto the shared itemMoreButtons, up to 22 at a time. Per-category cursor
 * fields (intCurrent…MaxNum) hold the next list index to show, so the calls must run in order:
 * read, then reorganize, then assign to the main buttons, then the More pages. Showing one
 * category's More page resets every other category's cursor to 5. Every method with a body catches
 * its exceptions, writes them to the log file through GlobalModules and shows them in a message
 * box without rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MainModule.Common;
using System.ComponentModel;
using MainModule.Model;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Keeps only the "Alteration" group of itemUpchargesTemplate, in DisplayOrder, and copies
        /// six fields into new objects. Because of the copying, the price overrides made later in
        /// reorganizieAlterUpchargeButtonByItem change these copies and not the template entries.
        /// ItemUpchargeID and ItemUpchargeGroup are not copied.
        /// </summary>
        public void readAlterUpcharges()
        {
            // Assigned before the try, so the field always holds a new list, even one left empty
            // or partly filled when a step below throws.
            alterUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // A null itemUpchargesTemplate makes the Where call throw here, and the catch
                // below then leaves alterUpchargesByItem empty.
                var queryAlterUpchargeByItem = from itemUpchargeTemplate in itemUpchargesTemplate
                                                where itemUpchargeTemplate.ItemUpchargeGroup == "Alteration"
                                                orderby itemUpchargeTemplate.DisplayOrder
                                                select itemUpchargeTemplate;
                List<ItemUpchargeTemplate> tempAlterUpchargesByItem = new List<ItemUpchargeTemplate>();
                tempAlterUpchargesByItem = queryAlterUpchargeByItem.ToList();
                for (int i = 0; i < tempAlterUpchargesByItem.Count; i++)
                {
                    ItemUpchargeTemplate alterUpchargeEntry = new ItemUpchargeTemplate();
                    alterUpchargeEntry.ID = tempAlterUpchargesByItem[i].ID;
                    alterUpchargeEntry.Description = tempAlterUpchargesByItem[i].Description;
                    alterUpchargeEntry.Price = tempAlterUpchargesByItem[i].Price;
                    alterUpchargeEntry.ExtraPieces = tempAlterUpchargesByItem[i].ExtraPieces;
                    alterUpchargeEntry.DisplayOrder = tempAlterUpchargesByItem[i].DisplayOrder;
                    alterUpchargeEntry.DropItemID = tempAlterUpchargesByItem[i].DropItemID;

                    alterUpchargesByItem.Add(alterUpchargeEntry);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown, so the caller carries on with
                // whatever the list holds.
                GlobalModules.writeMessageToFile("r - Drop Off - readAlterUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - readAlterUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Narrows alterUpchargesByItem to the general entries and then applies item-specific
        /// prices by matching descriptions. For example, take "Hem" with a null DropItemID and
        /// price 5, and "Hem" with DropItemID "12" and price 7. A call with 12 keeps only the first
        /// entry and changes its price to 7, assuming BusinessInfo.ItemID is not "12".
        /// </summary>
        private void reorganizieAlterUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Keeps entries whose DropItemID is null or equals BusinessInfo.ItemID, in
                // DisplayOrder. Entries for any other item are left out of this list, which
                // replaces the field at the end.
                List<ItemUpchargeTemplate> listTempAlters = alterUpchargesByItem.Where(
                        v => v.DropItemID == BusinessInfo.ItemID || v.DropItemID == null).OrderBy(v => v.DisplayOrder).ToList<ItemUpchargeTemplate>();

                // The item-specific entries are read from the old, full list. They can therefore
                // set prices even though they are not kept themselves, unless intItemID's text
                // also equals BusinessInfo.ItemID.
                foreach (ItemUpchargeTemplate upchargeList in alterUpchargesByItem
                    .Where(v => v.DropItemID == intItemID.ToString()).OrderBy(v => v.Description).ToList<ItemUpchargeTemplate>())
                {
                    foreach (ItemUpchargeTemplate upchargeLink in listTempAlters)
                    {
                        // Matches by exact Description, and every kept entry with that description
                        // is updated. If two item-specific entries share a description, the one
                        // that comes later in this Description order sets the final price.
                        if (upchargeLink.Description == upchargeList.Description)
                        {
                            upchargeLink.Price = upchargeList.Price;
                            upchargeLink.ItemUpchargeID = upchargeList.ItemUpchargeID;
                        }
                    }
                }

                // The field now holds only the narrowed list. A second call for another item works
                // on what this call kept, and readAlterUpcharges must run again to restore the
                // full list.
                alterUpchargesByItem = listTempAlters;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - reorganizieAlterUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - reorganizieAlterUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills at most five itemAlterButtons from the start of alterUpchargesByItem and records
        /// how many were shown. With 8 entries, buttons 0–4 get entries 0–4 and
        /// intCurrentAlterMaxNum becomes 5, which assignAltersToMoreButton later uses as its next
        /// index. With 3 entries it becomes 3. Buttons past the count are not touched here and keep
        /// their earlier text.
        /// </summary>
        private void assignAltersToButton()
        {
            try
            {
                // Reset first, so that if a conversion below throws, the cursor is 0 rather than
                // the previous item's value.
                intCurrentAlterMaxNum = 0;
                intAlterCurrentPageNo = 0;

                int intMax = 0;
                // An empty list leaves intMax at 0, so no button is written.
                if (alterUpchargesByItem.Count > 0 && alterUpchargesByItem.Count <= 5)
                {
                    intMax = alterUpchargesByItem.Count;
                }
                else if (alterUpchargesByItem.Count > 5)
                {
                    intMax = 5;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemAlterButtons[i].LabelDescription.Text = alterUpchargesByItem[i].Description.ToString();
                    itemAlterButtons[i].LabelPrice.Content = alterUpchargesByItem[i].Price.ToString();
                    // An ID that Convert.ToInt32 cannot convert throws here and stops the filling
                    // at this button.
                    itemAlterButtons[i].UpchargeID = Convert.ToInt32(alterUpchargesByItem[i].ID);
                }

                // Set only after every button was filled, so the cursor never counts a button that
                // failed.
                intCurrentAlterMaxNum = intMax;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignAltersToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignAltersToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Works the same way as readAlterUpcharges, but for the "Brand" group, and fills
        /// brandUpchargesByItem with copies in DisplayOrder.
        /// </summary>
        public void readBrandUpcharges()
        {
            // Replaced before the try, so a failure leaves an empty or partial list and never the
            // previous one.
            brandUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                var queryBrandUpchargeByItem = from itemUpchargeTemplate in itemUpchargesTemplate
                                               where itemUpchargeTemplate.ItemUpchargeGroup == "Brand"
                                               orderby itemUpchargeTemplate.DisplayOrder
                                               select itemUpchargeTemplate;
                List<ItemUpchargeTemplate> tempBrandUpchargesByItem = new List<ItemUpchargeTemplate>();
                tempBrandUpchargesByItem = queryBrandUpchargeByItem.ToList();
                for (int i = 0; i < tempBrandUpchargesByItem.Count; i++)
                {
                    ItemUpchargeTemplate brandUpchargeEntry = new ItemUpchargeTemplate();
                    brandUpchargeEntry.ID = tempBrandUpchargesByItem[i].ID;
                    brandUpchargeEntry.Description = tempBrandUpchargesByItem[i].Description;
                    brandUpchargeEntry.Price = tempBrandUpchargesByItem[i].Price;
                    brandUpchargeEntry.ExtraPieces = tempBrandUpchargesByItem[i].ExtraPieces;
                    brandUpchargeEntry.DisplayOrder = tempBrandUpchargesByItem[i].DisplayOrder;
                    brandUpchargeEntry.DropItemID = tempBrandUpchargesByItem[i].DropItemID;

                    brandUpchargesByItem.Add(brandUpchargeEntry);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - readBrandUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - readBrandUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Works the same way as the alteration version: it keeps the general brand entries and
        /// entries for BusinessInfo.ItemID, then copies Price and ItemUpchargeID from the entries
        /// for intItemID whose Description matches exactly.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem(int intItemID)
        {
            try
            {
                List<ItemUpchargeTemplate> copyBrandUpchargesByItem = brandUpchargesByItem.Where(
                        v => v.DropItemID == BusinessInfo.ItemID || v.DropItemID == null).OrderBy(v => v.DisplayOrder).ToList<ItemUpchargeTemplate>();

                foreach (ItemUpchargeTemplate upchargeList in brandUpchargesByItem
                    .Where(v => v.DropItemID == intItemID.ToString()).OrderBy(v => v.Description).ToList<ItemUpchargeTemplate>())
                {
                    foreach (ItemUpchargeTemplate upchargeLink in copyBrandUpchargesByItem)
                    {
                        if (upchargeLink.Description == upchargeList.Description)
                        {
                            upchargeLink.Price = upchargeList.Price;
                            upchargeLink.ItemUpchargeID = upchargeList.ItemUpchargeID;
                        }
                    }
                }

                // brandUpchargesByItem now holds only the narrowed list, so readBrandUpcharges
                // must run again before another item is applied.
                brandUpchargesByItem = copyBrandUpchargesByItem;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Shows up to the first five brand entries on itemOtherButtons and leaves
        /// intCurrentBrandMaxNum at the count shown. That value is the start index for
        /// assignBrandsToMoreButton.
        /// </summary>
        private void assignBrandsToButton()
        {
            try
            {
                // Zeroed up front, so an exception below leaves the cursor at 0.
                intCurrentBrandMaxNum = 0;
                intBrandCurrentPageNo = 0;

                int intMax = 0;
                if (brandUpchargesByItem.Count > 0 && brandUpchargesByItem.Count <= 5)
                {
                    intMax = brandUpchargesByItem.Count;
                }
                else if (brandUpchargesByItem.Count > 5)
                {
                    intMax = 5;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemOtherButtons[i].LabelDescription.Text = brandUpchargesByItem[i].Description.ToString();
                    itemOtherButtons[i].LabelPrice.Content = brandUpchargesByItem[i].Price.ToString();
                    itemOtherButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[i].ID);
                }

                intCurrentBrandMaxNum = intMax;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }

        private void resetItemButtonColor()
        {
            try
            {   // Reassign Items to button background color
                // Index range 0–20 expects itemButtons to hold at least 21 buttons. With fewer,
                // the out-of-range access is caught below after the earlier buttons have been
                // recoloured.
                for (int i = 0; i < 21; i++)
                {
                    itemButtons[i].ButtonControl.Background = Brushes.WhiteSmoke;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages the fabric entries that follow the first five onto itemMoreButtons, up to 22 per
        /// call, starting at intCurrentFabricMaxNum. A parPageNo of 0 starts again at index 5, and
        /// any other value continues where the last page stopped. For 30 entries, the first call
        /// shows indices 5–26 and leaves the cursor at 27. The next call with a non-zero parPageNo
        /// shows 27–29 and leaves it at 30. The call after that wraps back to 5.
        /// </summary>
        private void assignFabricsToMoreButton(int parPageNo)
        {
            try
            {
                // When the cursor equals the count, the last page has already been shown. The call
                // is then forced into the page-0 path, and the page counter starts again from 0.
                if (fabricUpchargesByItem.Count() == intCurrentFabricMaxNum)
                {
                    parPageNo = 0;
                    intFabricCurrentPageNo = 0;
                    intCurrentFabricMaxNum = 5;
                }

                // Page 0 begins at index 5, just after the entries on the main buttons. The page
                // counter is incremented here, so after a wrap it reads 1.
                if (parPageNo == 0)
                {
                    intFabricCurrentPageNo++;
                    intCurrentFabricMaxNum = 5;
                }

                // The other categories' cursors are set to 5, so a later non-zero-page call for
                // any of them starts at its first More entry instead of an old position.
                intCurrentColorMaxNum = 5;
                intCurrentMisceMaxNum = 5;
                intCurrentAlterMaxNum = 5;
                intCurrentBrandMaxNum = 5;

                // Called before filling. Buttons that the loop below does not reach keep what this
                // call gives them.
                initializeMoreUpchargeButton();

                int intMax = 0;
                // intMax is the number of entries left, capped at 22. With 30 entries and the
                // cursor at 27 it is 3. With fewer than 5 entries it is negative and the loop does
                // not run.
                if (fabricUpchargesByItem.Count() < intCurrentFabricMaxNum + 22)
                {
                    intMax = fabricUpchargesByItem.Count() - intCurrentFabricMaxNum;
                }
                else
                {
                    intMax = 22;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemMoreButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                    itemMoreButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                    itemMoreButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);

                    // The cursor advances once per filled button and ends on the first index not
                    // yet shown.
                    intCurrentFabricMaxNum++;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages colorUpchargesByItem onto itemMoreButtons with the same cursor, wrap and 22-button
        /// rules as the fabric version. For some businesses it also colours each button.
        /// </summary>
        private void assignColorsToMoreButton(int parPageNo)
        {
            try
            {
                // When the count equals the cursor, the previous page reached the end, so paging
                // restarts at index 5.
                if (colorUpchargesByItem.Count() == intCurrentColorMaxNum)
                {
                    parPageNo = 0;
                    intColorCurrentPageNo = 0;
                    intCurrentColorMaxNum = 5;
                }

                if (parPageNo == 0)
                {
                    intColorCurrentPageNo++;
                    intCurrentColorMaxNum = 5;
                }

                intCurrentFabricMaxNum = 5;
                intCurrentMisceMaxNum = 5;
                intCurrentAlterMaxNum = 5;
                intCurrentBrandMaxNum = 5;

                initializeMoreUpchargeButton();

                int intMax = 0;
                if (colorUpchargesByItem.Count() < intCurrentColorMaxNum + 22)
                {
                    intMax = colorUpchargesByItem.Count() - intCurrentColorMaxNum;
                }
                else
                {
                    intMax = 22;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemMoreButtons[i].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                    itemMoreButtons[i].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                    itemMoreButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);

                    // The business name is upper-cased before the test, so the match ignores case.
                    // For other businesses the button background is not set here.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("TELLARO"))
                    {
                        // The brush comes from convertColor applied to the entry's Description
                        // text.
                        itemMoreButtons[i].ButtonControl.Background = convertColor(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString());
                    }

                    intCurrentColorMaxNum++;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignColorsToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages misceUpchargesByItem onto itemMoreButtons under the same rules as the fabric
        /// version. It also stores each entry's ExtraPieces on its button.
        /// </summary>
        private void assignMiscesToMoreButton(int parPageNo)
        {
            try
            {
                // Wraps to index 5 once every miscellaneous entry has been shown.
                if (misceUpchargesByItem.Count() == intCurrentMisceMaxNum)
                {
                    parPageNo = 0;
                    intMisceCurrentPageNo = 0;
                    intCurrentMisceMaxNum = 5;
                }

                if (parPageNo == 0)
                {
                    intMisceCurrentPageNo++;
                    intCurrentMisceMaxNum = 5;
                }

                intCurrentFabricMaxNum = 5;
                intCurrentColorMaxNum = 5;
                intCurrentAlterMaxNum = 5;
                intCurrentBrandMaxNum = 5;

                initializeMoreUpchargeButton();

                int intMax = 0;
                if (misceUpchargesByItem.Count() < intCurrentMisceMaxNum + 22)
                {
                    intMax = misceUpchargesByItem.Count() - intCurrentMisceMaxNum;
                }
                else
                {
                    intMax = 22;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemMoreButtons[i].LabelDescription.Text = misceUpchargesByItem[intCurrentMisceMaxNum].Description.ToString();
                    itemMoreButtons[i].LabelPrice.Content = misceUpchargesByItem[intCurrentMisceMaxNum].Price.ToString();
                    itemMoreButtons[i].UpchargeID = Convert.ToInt32(misceUpchargesByItem[intCurrentMisceMaxNum].ID);
                    // ExtraPieces goes through Convert.ToInt32. A value that cannot convert
                    // throws, and the entries after it stay off the page.
                    itemMoreButtons[i].ExtraPieces = Convert.ToInt32(misceUpchargesByItem[intCurrentMisceMaxNum].ExtraPieces);

                    intCurrentMisceMaxNum++;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignMiscesToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignMiscesToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages the alteration entries beyond the main buttons. With a non-zero parPageNo it
        /// continues from the cursor that assignAltersToButton left. With 8 entries that cursor is
        /// 5, so entries 5–7 appear. With 3 entries the cursor equals the count, so the call wraps
        /// to 5, intMax becomes 3 − 5 = −2, and nothing is filled.
        /// </summary>
        private void assignAltersToMoreButton(int parPageNo)
        {
            try
            {
                // Here a cursor equal to the count also covers the case where every entry already
                // fits on the main buttons.
                if (alterUpchargesByItem.Count() == intCurrentAlterMaxNum)
                {
                    parPageNo = 0;
                    intAlterCurrentPageNo = 0;
                    intCurrentAlterMaxNum = 5;
                }

                if (parPageNo == 0)
                {
                    intAlterCurrentPageNo++;
                    intCurrentAlterMaxNum = 5;
                }

                intCurrentFabricMaxNum = 5;
                intCurrentColorMaxNum = 5;
                intCurrentMisceMaxNum = 5;
                intCurrentBrandMaxNum = 5;

                initializeMoreUpchargeButton();

                int intMax = 0;
                if (alterUpchargesByItem.Count() < intCurrentAlterMaxNum + 22)
                {
                    intMax = alterUpchargesByItem.Count() - intCurrentAlterMaxNum;
                }
                else
                {
                    intMax = 22;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemMoreButtons[i].LabelDescription.Text = alterUpchargesByItem[intCurrentAlterMaxNum].Description.ToString();
                    itemMoreButtons[i].LabelPrice.Content = alterUpchargesByItem[intCurrentAlterMaxNum].Price.ToString();
                    itemMoreButtons[i].UpchargeID = Convert.ToInt32(alterUpchargesByItem[intCurrentAlterMaxNum].ID);

                    intCurrentAlterMaxNum++;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignAltersToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignAltersToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages the brand entries that did not fit on itemOtherButtons. It follows the alteration
        /// version's rules and starts from the cursor set by assignBrandsToButton.
        /// </summary>
        private void assignBrandsToMoreButton(int parPageNo)
        {
            try
            {
                // Restarts paging at index 5 once the cursor has reached the end of
                // brandUpchargesByItem.
                if (brandUpchargesByItem.Count() == intCurrentBrandMaxNum)
                {
                    parPageNo = 0;
                    intBrandCurrentPageNo = 0;
                    intCurrentBrandMaxNum = 5;
                }

                if (parPageNo == 0)
                {
                    intBrandCurrentPageNo++;
                    intCurrentBrandMaxNum = 5;
                }

                intCurrentFabricMaxNum = 5;
                intCurrentColorMaxNum = 5;
                intCurrentMisceMaxNum = 5;
                intCurrentAlterMaxNum = 5;

                initializeMoreUpchargeButton();

                int intMax = 0;
                if (brandUpchargesByItem.Count() < intCurrentBrandMaxNum + 22)
                {
                    intMax = brandUpchargesByItem.Count() - intCurrentBrandMaxNum;
                }
                else
                {
                    intMax = 22;
                }

                for (int i = 0; i < intMax; i++)
                {
                    itemMoreButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                    itemMoreButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                    itemMoreButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);

                    intCurrentBrandMaxNum++;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes fixed function labels, in place of upcharge entries, on itemMoreButtons 0–10 and
        /// 20. Each label has an empty price.
        /// </summary>
        private void assignFunctionsToMoreButton(int parPageNo)
        {
            try
            {
                initializeMoreUpchargeButton();

                itemMoreButtons[0].LabelDescription.Text = "REDO";
                itemMoreButtons[0].LabelPrice.Content = "";
                // Every function button gets the same UpchargeID, 999, so these buttons differ
                // only in their LabelDescription text.
                itemMoreButtons[0].UpchargeID = 999;
                itemMoreButtons[1].LabelDescription.Text = "NO CHARGE";
                itemMoreButtons[1].LabelPrice.Content = "";
                itemMoreButtons[1].UpchargeID = 999;
                itemMoreButtons[2].LabelDescription.Text = "TOTAL DISC";
                itemMoreButtons[2].LabelPrice.Content = "";
                itemMoreButtons[2].UpchargeID = 999;
                itemMoreButtons[3].LabelDescription.Text = "ITEM DISC";
                itemMoreButtons[3].LabelPrice.Content = "";
                itemMoreButtons[3].UpchargeID = 999;
                itemMoreButtons[4].LabelDescription.Text = "SALES";
                itemMoreButtons[4].LabelPrice.Content = "";
                itemMoreButtons[4].UpchargeID = 999;
                itemMoreButtons[10].LabelDescription.Text = "KIDS";
                itemMoreButtons[10].LabelPrice.Content = "";
                itemMoreButtons[10].UpchargeID = 999;
                itemMoreButtons[5].LabelDescription.Text = "STORAGE";
                itemMoreButtons[5].LabelPrice.Content = "";
                itemMoreButtons[5].UpchargeID = 999;
                itemMoreButtons[6].LabelDescription.Text = "DELIVERY";
                itemMoreButtons[6].LabelPrice.Content = "";
                itemMoreButtons[6].UpchargeID = 999;
                itemMoreButtons[7].LabelDescription.Text = "PICK UP SLIP";
                itemMoreButtons[7].LabelPrice.Content = "";
                itemMoreButtons[7].UpchargeID = 999;
                itemMoreButtons[8].LabelDescription.Text = "COUPON";
                itemMoreButtons[8].LabelPrice.Content = "";
                itemMoreButtons[8].UpchargeID = 999;
                itemMoreButtons[9].LabelDescription.Text = "NAME TAG";
                itemMoreButtons[9].LabelPrice.Content = "";
                itemMoreButtons[9].UpchargeID = 999;
                // Buttons 11 to 19 are left as initializeMoreUpchargeButton set them. QUICK DROP
                // is placed on the last of the 21 More buttons.
                itemMoreButtons[20].LabelDescription.Text = "QUICK DROP";
                itemMoreButtons[20].LabelPrice.Content = "";
                itemMoreButtons[20].UpchargeID = 999;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
                MessageBox.Show(" r - Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }
        private void btnCalculate_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
