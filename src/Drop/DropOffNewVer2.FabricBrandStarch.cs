/*
 * Fills the drop-off screen's upcharge buttons from in-memory lists: fabricUpchargesByItem,
 * brandUpchargesByItem and starchPatternUpchargesByItem are each shown fifteen to a page, while
 * itemUpchargesByItem and colorUpchargesByItem fill the combined panels. For each paged list, a
 * reorganize method copies the chosen item's Price and ItemUpchargeID onto entries with the same
 * Description and drops rows whose ExtraPieces is "-2". An assign method then resets that list's
 * page counters and fills page one. The Next click handlers step through later pages and wrap to
 * page one after the last. Failures are logged through GlobalModules.writeMessageToFile, and most
 * handlers also show them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;



using Spire.Pdf;
using PdfDocument = Spire.Pdf.PdfDocument;

using System.Printing;
using System.Reflection;

using MainModule.Common;
using MainModule.Model;

using MainModule.View;
using System.Speech.Synthesis;

using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Ink;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Copies prices from the itemUpcharges rows for the given item onto the
        /// fabricUpchargesByItem entries with the same Description, then redraws page one; the list
        /// keeps its contents and order, and ItemUpchargeID is not touched.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem_OLD( int intItemID )
        {
            try
            {
                // Description matching below is exact and case-sensitive, and each match
                // overwrites Price, so when several rows for the item share a Description the last
                // one in this order sets the price.
                var cgbis = itemUpcharges.Where(y => y.ItemID == intItemID).OrderBy(z => z.Description);
                foreach (ItemUpcharge iu in cgbis)
                {
                    foreach (ItemUpchargeTemplate colorA in fabricUpchargesByItem)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
                        }
                    }
                }

                // assignFabricsToButton writes only as many buttons as there are entries, so
                // buttons past the list's length are not cleared by this call.
                assignFabricsToButton();

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// Rebuilds fabricUpchargesByItem for the chosen item and shows its first page; both the
        /// display list and the price source come from fabricUpchargesByItem itself, with rows
        /// tagged with intItemID lending their Price and ItemUpchargeID to displayed rows of the
        /// same Description.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem( int intItemID )
        {
            try
            {
                // Rows whose ExtraPieces is "-2" are left out of what gets shown, and sorting by
                // ID fixes the button order from here on.
                List<ItemUpchargeTemplate> fbua = fabricUpchargesByItem.Where(y => y.ExtraPieces != "-2").OrderBy(z => z.ID).ToList();

                // Item rows are read from the unfiltered field, so a "-2" row for this item can
                // still supply a price even though it is not shown itself. Because rows are
                // applied in ID order, if IDs 4 and 9 are both named "Silk", ID 9's values are the
                // ones left on the displayed "Silk" entry.
                foreach (ItemUpchargeTemplate iu in fabricUpchargesByItem.Where(y => y.ItemID == intItemID).OrderBy(z => z.ID).ToList())
                {
                    foreach (ItemUpchargeTemplate colorA in fbua)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
                            colorA.ItemUpchargeID = iu.ItemUpchargeID;
                        }
                    }
                }

                // From here on, fabricUpchargesByItem holds only the filtered, ID-ordered rows,
                // and btnNext_Fabric_Click pages through this list.
                fabricUpchargesByItem = fbua;

                // Must come after the field is replaced, because assignFabricsToButton reads
                // fabricUpchargesByItem for both the page count and the button contents.
                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// Resets fabric paging to page one and writes up to the first 15 entries onto
        /// itemFabricButtons in list order; the Next handler calls initializeFabricUpchargeButton
        /// before it, while the reorganize methods call it directly.
        /// </summary>
        private void assignFabricsToButton()
        {
            try
            {
                // intCurrentFabricMaxNum is used as the button index in the loop and ends as the
                // number of buttons filled, which is also the index of the first entry not yet
                // shown.
                intCurrentFabricMaxNum = 0;

                intFabricCurrentPageNo = 1;
                // Ceiling division by the page size: 15 entries give 1 page, 16 give 2, and 31
                // give 3. An empty list gives (-1)/15 + 1 = 1, because C# integer division
                // truncates toward zero, so there is always at least one page.
                intFabricTotalPageNo = (fabricUpchargesByItem.Count - 1)/15 + 1;                
                
                foreach (ItemUpchargeTemplate iu in fabricUpchargesByItem)
                {
                    itemFabricButtons[intCurrentFabricMaxNum].LabelDescription.Text = iu.Description.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].LabelPrice.Content = iu.Price.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].UpchargeID = Convert.ToInt32(iu.ID);

                    // ExtraPieces is a string on the template (it is compared with "-2" above).
                    // Convert.ToInt32 throws FormatException on non-numeric text, which jumps to
                    // the catch and leaves the later buttons unfilled.
                    itemFabricButtons[intCurrentFabricMaxNum].ExtraPieces = Convert.ToInt32(iu.ExtraPieces);
                    intCurrentFabricMaxNum++;

                    // Stops at one page of 15 buttons; later entries are reached through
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
        /// Advances the fabric buttons by one page, or wraps back to page one from the last page;
        /// each page starts at entry (page - 1) * 15 and is filled either completely or with
        /// whatever entries remain.
        /// </summary>
        private void btnNext_Fabric_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // On the last page, or when everything fits on one page, a click redraws page one,
                // and assignFabricsToButton sets the page number back to 1.
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                }
                else
                {
                    intFabricCurrentPageNo++;
                    // initializeFabricUpchargeButton runs before the refill; on a short page, only
                    // as many buttons as there are remaining entries are written afterwards.
                    initializeFabricUpchargeButton();

                    // A full page fits when its last index is in range. With 31 entries, page 2
                    // checks 30 <= 31 and shows entries 15 to 29, while page 3 checks 45 <= 31,
                    // fails, and takes the else branch.
                    if ((15 * intFabricCurrentPageNo) <= fabricUpchargesByItem.Count)
                    {
                        intCurrentFabricMaxNum = ((intFabricCurrentPageNo - 1) * 15);

                        for (int i = 0; i < 15; i++)
                        {
                            // Button i receives entry (page - 1) * 15 + i, because the counter
                            // starts at the page's first index and advances once per button.
                            itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                            itemFabricButtons[i].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);
                            intCurrentFabricMaxNum++;
                        }
                    }
                    else
                    {
                        // These are the entries left for the last page: with 31 entries on page 3,
                        // this is 31 - 30 = 1, so only button 0 gets entry 30.
                        int intQtyCount = fabricUpchargesByItem.Count - ((intFabricCurrentPageNo - 1) * 15);

                        intCurrentFabricMaxNum = ((intFabricCurrentPageNo - 1) * 15);

                        for (int i = 0; i < intQtyCount; i++)
                        {
                            itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                            itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                            itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                            itemFabricButtons[i].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);
                            intCurrentFabricMaxNum++;
                        }

                        // After a short page the counter is stepped back to the index of the last
                        // shown entry (30 in the 31-entry example), whereas after a full page it
                        // ends one past the last shown entry.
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
        /// Uses the same paging steps as btnNext_Fabric_Click, but later pages are read from
        /// colorUpchargesByItem while the page counters and the page-one redraw come from the
        /// fabric fields; ExtraPieces is not set on the buttons.
        /// </summary>
        private void btnNext_Fabric_Click_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                }
                else
                {
                    intFabricCurrentPageNo++;
                    initializeFabricUpchargeButton();

                    // The full-page test here is measured against colorUpchargesByItem.Count
                    // rather than the fabric list.
                    if ((15 * intFabricCurrentPageNo) <= colorUpchargesByItem.Count)
                    {
                        intCurrentFabricMaxNum = ((intFabricCurrentPageNo - 1) * 15);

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
                        // These are the colour entries remaining for a short last page; the
                        // counter below is again left on the last shown index.
                        int intQtyCount = colorUpchargesByItem.Count - ((intFabricCurrentPageNo - 1) * 15);

                        intCurrentFabricMaxNum = ((intFabricCurrentPageNo - 1) * 15);

                        for (int i = 0; i < intQtyCount; i++)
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
        /// Brand counterpart of the older price copy: prices from the itemUpcharges rows for the
        /// item are copied by Description onto brandUpchargesByItem, the list is kept as is, and
        /// page one is redrawn.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem_OLD(int intItemID) 
        {
            try
            {
                // The exact, case-sensitive Description match means the last matching row in
                // Description order sets the price.
                var cgbis = itemUpcharges.Where(y => y.ItemID == intItemID).OrderBy(z => z.Description);
                foreach (ItemUpcharge iu in cgbis)
                {
                    foreach (ItemUpchargeTemplate colorA in brandUpchargesByItem)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
                        }
                    }
                }

                assignBrandsToButton();
            }
            catch (Exception ex )
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Applies the same merge as the fabric version to brandUpchargesByItem: rows tagged with
        /// the item lend their Price and ItemUpchargeID to displayed rows with the same
        /// Description.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Drops the "-2" rows from the display list and orders the rest by ID, as for
                // fabrics.
                List<ItemUpchargeTemplate> brua = brandUpchargesByItem.Where(y => y.ExtraPieces != "-2").OrderBy(z => z.ID).ToList();

                foreach (ItemUpchargeTemplate iu in brandUpchargesByItem.Where(y => y.ItemID == intItemID).OrderBy(z => z.ID).ToList())
                {
                    foreach (ItemUpchargeTemplate colorA in brua)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
                            colorA.ItemUpchargeID = iu.ItemUpchargeID;
                        }
                    }
                }

                // From here on, brandUpchargesByItem holds only the filtered, ID-ordered rows, and
                // both assignBrandsToButton and btnNext_ItemBrand_Click read it.
                brandUpchargesByItem = brua;
                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Brand counterpart of assignFabricsToButton: it starts at page one, fills at most 15
        /// buttons, and counts pages as (Count - 1) / 15 + 1.
        /// </summary>
        private void assignBrandsToButton()
        {
            try
            {
                intCurrentBrandMaxNum = 0;
                intBrandCurrentPageNo = 1;
                intBrandTotalPageNo = (brandUpchargesByItem.Count - 1) / 15 + 1;

                foreach (ItemUpchargeTemplate iu in brandUpchargesByItem)
                {
                    itemBrandButtons[intCurrentBrandMaxNum].LabelDescription.Text = iu.Description.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].LabelPrice.Content = iu.Price.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].UpchargeID = Convert.ToInt32(iu.ID);
                    // ExtraPieces goes through Convert.ToInt16 here, so besides non-numeric text,
                    // any value outside -32768 to 32767 throws OverflowException and ends the fill
                    // in the catch.
                    itemBrandButtons[intCurrentBrandMaxNum].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);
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
        /// Brand paging: shows the next 15 entries of brandUpchargesByItem, or wraps to page one
        /// when already on the last page.
        /// </summary>
        private void btnNext_ItemBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intBrandTotalPageNo == intBrandCurrentPageNo)
                {
                    initializeBrandUpchargeButton();
                    assignBrandsToButton();
                }
                else
                {
                    intBrandCurrentPageNo++;
                    initializeBrandUpchargeButton();

                    // For example, with 20 brands, page 2 checks 30 <= 20 and fails, so the else
                    // branch shows 20 - 15 = 5 entries, indices 15 to 19, on buttons 0 to 4.
                    if ((15 * intBrandCurrentPageNo) <= brandUpchargesByItem.Count)
                    {
                        intCurrentBrandMaxNum = ((intBrandCurrentPageNo - 1) * 15);

                        for (int i = 0; i < 15; i++)
                        {
                            itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                            itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                            itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                            itemBrandButtons[i].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                            intCurrentBrandMaxNum++;
                        }
                    }
                    else
                    {
                        int intQtyCount = brandUpchargesByItem.Count - ((intBrandCurrentPageNo - 1) * 15);

                        intCurrentBrandMaxNum = ((intBrandCurrentPageNo - 1) * 15);

                        for (int i = 0; i < intQtyCount; i++)
                        {
                            itemBrandButtons[i].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                            itemBrandButtons[i].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                            itemBrandButtons[i].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                            itemBrandButtons[i].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                            intCurrentBrandMaxNum++;
                        }

                        // The counter ends on the last shown index, which is 19 in the 20-brand
                        // example.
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
        /// Starch-pattern counterpart of the older price copy: it matches the itemUpcharges rows
        /// for the item to starchPatternUpchargesByItem by Description, copies Price only, then
        /// redraws page one.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem_OLD(int intItemID)
        {
            try
            {
                var cgbis = itemUpcharges.Where(y => y.ItemID == intItemID).OrderBy(z => z.Description);
                foreach (ItemUpcharge iu in cgbis)
                {
                    foreach (ItemUpchargeTemplate colorA in starchPatternUpchargesByItem)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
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
        /// Starch-pattern version of the merge: it filters out the "-2" rows, orders by ID, copies
        /// Price and ItemUpchargeID from the rows tagged with the item, then replaces the field and
        /// shows page one.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem(int intItemID)
        {
            try
            {
                List<ItemUpchargeTemplate> starchua = starchPatternUpchargesByItem.Where(y => y.ExtraPieces != "-2").OrderBy(z => z.ID).ToList();
                // The tagged rows come from the unfiltered field, so matching is against every
                // starch row for the item, shown or not.
                foreach (ItemUpchargeTemplate iu in starchPatternUpchargesByItem.Where(y => y.ItemID == intItemID).OrderBy(z => z.ID).ToList())
                {
                    foreach (ItemUpchargeTemplate colorA in starchua)
                    {
                        if (iu.Description == colorA.Description)
                        {
                            colorA.Price = iu.Price;
                            colorA.ItemUpchargeID = iu.ItemUpchargeID;
                        }
                    }
                }

                // The field must be replaced before assignStarchsToButton runs, since that method
                // counts the pages from it.
                starchPatternUpchargesByItem = starchua;
                assignStarchsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills itemStarchPatternButtons with up to 15 starch-pattern entries and sets the page
        /// counters; zero entries still give one page.
        /// </summary>
        private void assignStarchsToButton()
        {
            try
            {
                intCurrentStarchMaxNum = 0;
                intStarchCurrentPageNo = 1;
                // For example, 45 entries give 44 / 15 + 1 = 3 pages, and 46 give 4.
                intStarchTotalPageNo = (starchPatternUpchargesByItem.Count - 1) / 15 + 1;

                foreach (ItemUpchargeTemplate iu in starchPatternUpchargesByItem)
                {
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelDescription.Text = iu.Description.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelPrice.Content = iu.Price.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].UpchargeID = Convert.ToInt32(iu.ID);
                    itemStarchPatternButtons[intCurrentStarchMaxNum].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);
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
        /// Starch-pattern paging, using the same scheme as the fabric and brand handlers, including
        /// the wrap to page one after the last page.
        /// </summary>
        private void btnNext_ItemStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (intStarchTotalPageNo == intStarchCurrentPageNo)
                {
                    initializeStarchPatternUpchargeButton();
                    assignStarchsToButton();
                }
                else
                {
                    intStarchCurrentPageNo++;
                    initializeStarchPatternUpchargeButton();

                    // With exactly 30 entries, page 2 passes 30 <= 30 and shows a full page, so
                    // the else branch is reached only when the last page is partly empty.
                    if ((15 * intStarchCurrentPageNo) <= starchPatternUpchargesByItem.Count)
                    {
                        intCurrentStarchMaxNum = ((intStarchCurrentPageNo - 1) * 15);

                        for (int i = 0; i < 15; i++)
                        {
                            itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                            itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                            itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                            itemStarchPatternButtons[i].ExtraPieces = Convert.ToInt16(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ExtraPieces);
                            intCurrentStarchMaxNum++;
                        }
                    }
                    else
                    {
                        int intQtyCount = starchPatternUpchargesByItem.Count - ((intStarchCurrentPageNo - 1) * 15);

                        intCurrentStarchMaxNum = ((intStarchCurrentPageNo - 1) * 15);

                        // Writes only the remaining entries; this loop does not write buttons from
                        // index intQtyCount upward.
                        for (int i = 0; i < intQtyCount; i++)
                        {
                            itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                            itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                            itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                            itemStarchPatternButtons[i].ExtraPieces = Convert.ToInt16(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ExtraPieces);
                            intCurrentStarchMaxNum++;
                        }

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
        /// intItemID is not read: the combined panel is redrawn from itemUpchargesByItem and
        /// colorUpchargesByItem as they stand, so those lists have to hold the item's entries
        /// beforehand.
        /// </summary>
        private void reorganizieBothItemUpchargeButtonByItem( int intItemID )
        {
            try
            {
                // assignBothItemUpchargeToButton catches its own exceptions, so this catch sees
                // only failures that escape that method.
                assignBothItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills the combined panel with up to 8 upcharge buttons from itemUpchargesByItem and up
        /// to 8 colour buttons from colorUpchargesByItem, shrinking long labels and tinting a
        /// colour button when its description names a member of System.Windows.Media.Colors.
        /// </summary>
        private void assignBothItemUpchargeToButton()
        {
            int intCount = 0;
            try
            {
                // initializeBothUpchargeButton runs first; the loops below then write only as many
                // buttons as there are entries, up to 8 for each list.
                initializeBothUpchargeButton();

                intCount = 0;
                foreach (ItemUpcharge iu in itemUpchargesByItem)
                {
                    itemBothItemUpchargeButtons[intCount].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemUpchargeButtons[intCount].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemUpchargeButtons[intCount].UpchargeID = Convert.ToInt32(iu.ID);

                    itemBothItemUpchargeButtons[intCount].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);

                    // Labels longer than 7 characters drop to font size 13; shorter labels are not
                    // resized here.
                    if (itemBothItemUpchargeButtons[intCount].LabelDescription.Text.Length > 7)
                    {
                        itemBothItemUpchargeButtons[intCount].LabelDescription.FontSize = 13;
                    }                        
                    intCount++;

                    if (intCount >= 8)
                        break;
                }

                // The colour loop starts again at button 0 of its own array.
                intCount = 0;

                // Reflection over the public static properties of Colors collects the named WPF
                // colours once per call, so each description can be checked before it is converted
                // to a brush.
                PropertyInfo[] colors = (typeof(Colors)).GetProperties(BindingFlags.Public | BindingFlags.Static);                
                foreach (ItemUpchargeTemplate iu in colorUpchargesByItem)
                {
                    itemBothItemColorButtons[intCount].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemColorButtons[intCount].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemColorButtons[intCount].UpchargeID = Convert.ToInt32(iu.ID);
                    

                    itemBothItemColorButtons[intCount].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);

                    #region SETUP BUTTON COLOR and DESCRIPTION/NAME

                    string removeSpaceDesc = iu.Description.ToString();

                    // Splits on single spaces and keeps at most the first two words, joined
                    // together. For example, "Light Sky Blue" becomes "LightSky", "Red" stays
                    // "Red", and " Red" gives an empty first word, so it also becomes "Red".
                    string[] removeSpaceDescA = removeSpaceDesc.Split(' ');
                    if (removeSpaceDescA.Count() > 1)
                    {
                        removeSpaceDesc = removeSpaceDescA[0] + removeSpaceDescA[1];
                    }
                    else
                    {
                        removeSpaceDesc = removeSpaceDescA[0];
                    }

                    BrushConverter converter = new BrushConverter();
                    // The match against the Colors property names is case-insensitive, and only a
                    // match leads to ConvertFromString, so descriptions that are not colour names
                    // never reach BrushConverter.
                    if (colors.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToString().ToLower())))
                    {
                        // color names such as "Antique White" only match the Colors names once the space is removed
                        var color = converter.ConvertFromString(removeSpaceDesc.ToString()) as SolidColorBrush;
                        itemBothItemColorButtons[intCount].PanelColor.Background = color;
                    }
                    else
                    {
                        // When the name does not match, any tint left on this button by an earlier
                        // entry is cleared.
                        itemBothItemColorButtons[intCount].PanelColor.Background = null;
                    }

                    #endregion

                    // Colour labels are always given a size (12 above 7 characters, otherwise 15),
                    // so unlike the upcharge labels their size never carries over from an earlier
                    // entry.
                    if (iu.Description.ToString().Length > 7)
                    {
                        itemBothItemColorButtons[intCount].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemBothItemColorButtons[intCount].LabelDescription.FontSize = 15;
                    }

                    


                    itemBothItemColorButtons[intCount].UpchargeID = Convert.ToInt32(iu.ID);
                    intCount++;

                    // Only 8 colour buttons are filled; any further colours are not shown by this
                    // method.
                    if (intCount >= 8)
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, this catch only logs the failure and shows no
                // message box; buttons already written keep their new values.
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeToButton : " + ex.Message.ToString());
                BrushConverter converter = new BrushConverter();

            }          
        }

        /// <summary>
        /// Like reorganizieBothItemUpchargeButtonByItem, this method ignores intItemID and redraws
        /// the A panel from the current lists.
        /// </summary>
        private void reorganizieBothItemUpchargeButtonA_ByItem( int intItemID )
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
        /// Fills itemBothItemUpchargeA_Buttons from itemUpchargesByItem and
        /// itemBothItemColorA_Buttons from colorUpchargesByItem, clearing any buttons that receive
        /// no entry.
        /// </summary>
        private void assignBothItemUpchargeA_ToButton()
        {
            int intCount = 0;
            try
            {
                // This variant shows up to 12 upcharges and 12 colours, with no font sizing or
                // colour tinting. Buttons past the new item's entries are cleared after each
                // loop, so the earlier item's entries do not stay on them.
                intCount = 0;

                foreach (ItemUpcharge iu in itemUpchargesByItem)
                {
                    itemBothItemUpchargeA_Buttons[intCount].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemUpchargeA_Buttons[intCount].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemUpchargeA_Buttons[intCount].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemUpchargeA_Buttons[intCount].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);
                    intCount++;

                    // When there are more than 12 upcharges, the 13th and later ones are not
                    // shown.
                    if (intCount >= 12)
                        break;
                }

                // Skip(intCount) selects the buttons the loop did not write; with 5 upcharges, the
                // buttons from index 5 on get an empty label, UpchargeID -1 and ExtraPieces 0.
                foreach (var btn in itemBothItemUpchargeA_Buttons.Skip(intCount))
                {
                    btn.LabelDescription.Text = "";
                    btn.LabelPrice.Content = "";
                    btn.UpchargeID = -1;
                    btn.ExtraPieces = 0;
                }

                intCount = 0;
                foreach (ItemUpchargeTemplate iu in colorUpchargesByItem)
                {
                    itemBothItemColorA_Buttons[intCount].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemColorA_Buttons[intCount].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemColorA_Buttons[intCount].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemColorA_Buttons[intCount].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);
                    intCount++;

                    if (intCount >= 12)
                        break;
                }

                // The colour buttons are cleared the same way; with no colours at all, every
                // colour button is cleared.
                foreach (var btn in itemBothItemColorA_Buttons.Skip(intCount))
                {
                    btn.LabelDescription.Text = "";
                    btn.LabelPrice.Content = "";
                    btn.UpchargeID = -1;
                    btn.ExtraPieces = 0;
                }
            }
            catch (Exception ex )
            {
                // A failure part-way through, such as non-numeric ExtraPieces, leaves the earlier
                // buttons written and skips every later step, including the clearing.
                GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
            }
        }
    }
}
