/*
 * Fills the fifteen option buttons for the colour, fabric and brand upcharges of the item being
 * dropped off, one page of fifteen at a time, and reprices the starch list. For each category an
 * assign method resets the page counters and fills page one from the category list. A Next click
 * handler advances the page and refills the buttons from the matching slice of that list, wrapping
 * back to page one after the last page. The reorganize methods rebuild or reprice a list for one
 * item and then call the assign method. The page counters, the running list index and the button
 * arrays are fields shared by these methods, so an assign call must run before any Next click for
 * the counters to match the list; every method catches any exception, logs it to a file and shows
 * it in a message box.
 */
using Microsoft.VisualBasic;
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.ComponentModel;

using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers.Bases;
using POSLink;
using System.Printing;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;
using zRCustomerList;
using Microsoft.WindowsAPICodePack.Dialogs;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Microsoft.Reporting.WinForms;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Security.Cryptography.X509Certificates;
using System.Data.Common;
using zBrCustomerList;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Shows the first page of colorUpchargesByItem on itemColorButtons. Each entry sets label
        /// text, font size, price, upcharge ID, extra pieces and a swatch colour on the button at
        /// the same index, and the loop stops after fifteen entries. btnNext_ItemColor_Click relies
        /// on this method starting from page 1 when it wraps around.
        /// </summary>
        private void assignColorsToButton()
        {
            try
            {
                // intCurrentColorMaxNum is both the button index and the list index here. After
                // the loop it holds the number of buttons filled: 7 for a 7-entry list, 15 for any
                // longer list.
                intCurrentColorMaxNum = 0;
                intColorCurrentPageNo = 1;
                // Page count is integer division rounded up. 15 entries give 14/15+1 = 1 page, 16
                // give 15/15+1 = 2 and 32 give 31/15+1 = 3. An empty list gives -1/15+1 = 1,
                // because C# division truncates toward zero.
                intColorTotalPageNo = (colorUpchargesByItem.Count - 1) / 15 + 1;

                // The public static properties of Colors are the named WPF colours. Descriptions
                // are matched against their names below to decide whether a swatch can be drawn.
                System.Reflection.PropertyInfo[] _props = typeof(System.Windows.Media.Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                // The loop walks the list in its current order, so the order chosen by the
                // reorganize methods is the order shown on the buttons.
                foreach (var l in colorUpchargesByItem)
                {
                    itemColorButtons[intCurrentColorMaxNum].LabelDescription.Text = l.Description.ToString();
                    // The swatch name is built from at most the first two words joined without a
                    // space. "Navy Blue" becomes "NavyBlue", "Dark Blue Stripe" becomes
                    // "DarkBlue", and a one-word description is used as it is.
                    string removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                    string[] _test = removeSpaceDesc.Split(' ');
                    if (_test.Count() > 1)
                    {
                        removeSpaceDesc = _test[0] + _test[1];
                    }
                    else
                    {
                        removeSpaceDesc = _test[0];
                    }
                    // Descriptions longer than seven characters get the smaller 12-point font so
                    // they fit. "Burgundy" has 8 characters and gets 12; "Red" gets 15.
                    if (l.Description.ToString().Length > 7)
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 15;
                    }

                    itemColorButtons[intCurrentColorMaxNum].LabelPrice.Content = l.Price.ToString();
                    // Convert.ToInt32 throws on a non-numeric ID. The loop then ends in the catch
                    // below, and the buttons filled before it stay filled.
                    itemColorButtons[intCurrentColorMaxNum].UpchargeID = Convert.ToInt32(l.ID);
                    itemColorButtons[intCurrentColorMaxNum].ExtraPieces = Convert.ToInt32(l.ExtraPieces);

                    BrushConverter bc = new BrushConverter();

                    // The match against Colors property names ignores case. Only a match gets a
                    // brush; otherwise the swatch background is set to null, so a colour from an
                    // earlier page or item is not kept.
                    if (_props.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                    {

                        // In WPF the named Gray is darker than DarkGray, so the two are swapped
                        // for display. A "Gray" entry shows the lighter DarkGray swatch and a
                        // "Dark Gray" entry shows Gray. The swap is reached only for names that
                        // already matched a Colors property.
                        if ((removeSpaceDesc.ToUpper() == "GRAY") || (removeSpaceDesc.ToUpper() == "GREY"))
                        {
                            removeSpaceDesc = "DARKGRAY";
                        }
                        else if ((removeSpaceDesc.ToUpper() == "DARKGRAY") || (removeSpaceDesc.ToUpper() == "DARKGREY"))
                        {
                            removeSpaceDesc = "GRAY";
                        }

                        SolidColorBrush newBrush = bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = newBrush;
                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = null;
                    }

                    // These overrides cover descriptions that are not WPF colour names. They run
                    // after the lookup, so they replace whatever it set. They compare the whole
                    // lower-cased description, not the joined first two words.
                    if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                    }
                    else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                    }
                    else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                    }



                    // Move to the next button and list entry. At fifteen the page is full, and the
                    // remaining entries are reached with the Next button.
                    intCurrentColorMaxNum++;
                    if (intCurrentColorMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, so the page may be left partly
                // filled.
                GlobalModules.writeMessageToFile("Drop Off - assignColorsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the colour buttons to the next page of colorUpchargesByItem, or back to page 1
        /// after the last page. It picks a full page or a partial final page from the list count,
        /// then refills the buttons starting at list index (page - 1) * 15.
        /// </summary>
        private void btnNext_ItemColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the last page a click wraps around: assignColorsToButton resets the counters
                // to page 1 and refills from the start of the list. With a single page, every
                // click redraws page 1.
                if (intColorTotalPageNo == intColorCurrentPageNo)
                {
                    initializeColorUpchargeButton();
                    assignColorsToButton();
                    return;
                }

                intColorCurrentPageNo++;
                // The buttons are initialised again before refilling. On a partial last page only
                // the first intRemainder buttons are refilled, so the rest keep whatever
                // initializeColorUpchargeButton left on them.
                initializeColorUpchargeButton();
                System.Reflection.PropertyInfo[] _props = typeof(System.Windows.Media.Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);


                // A page is full when its last slot fits in the list. With 32 entries, page 2
                // needs 30 <= 32 and shows entries 15 to 29. Page 3 would need 45, so it falls to
                // the remainder branch.
                if ((15 * intColorCurrentPageNo) <= colorUpchargesByItem.Count)
                {
                    // Start of this page's slice in the list. It advances in step with the button
                    // index l.
                    intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;

                    for (int l = 0; l < 15; l++)
                    {
                        itemColorButtons[l].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                        string removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                        // The same two-word join as in assignColorsToButton, so "Navy Blue" is
                        // looked up as "NavyBlue".
                        string[] _test = removeSpaceDesc.Split(' ');
                        if (_test.Count() > 1)
                        {
                            removeSpaceDesc = _test[0] + _test[1];
                        }
                        else
                        {
                            removeSpaceDesc = _test[0];
                        }

                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                        {
                            itemColorButtons[l].LabelDescription.FontSize = 12;
                        }
                        else
                        {
                            itemColorButtons[l].LabelDescription.FontSize = 15;
                        }
                        itemColorButtons[l].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                        itemColorButtons[l].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                        itemColorButtons[l].ExtraPieces = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);

                        BrushConverter bc = new BrushConverter();
                        // Looks up the joined name among the Colors properties, ignoring case. A
                        // name with no match clears the swatch.
                        if (_props.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                        {
                            SolidColorBrush newBrush = bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                            itemColorButtons[l].PanelColor.Background = newBrush;
                        }
                        else
                        {
                            itemColorButtons[l].PanelColor.Background = null;
                        }

                        // The overrides again compare the whole lower-cased description and run
                        // after the lookup, so they replace its result. This branch also maps
                        // "coffee" to chocolate.
                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("coffee"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("chocolate") as SolidColorBrush;
                        }
                        // After fifteen steps the index points one past the last entry shown, for
                        // example 30 at the end of page 2.
                        intCurrentColorMaxNum++;
                    }
                }
                else
                {
                    // Number of entries left for the final page. With 32 entries on page 3 this is
                    // 32 - 30 = 2, so only buttons 0 and 1 are filled, from entries 30 and 31.
                    int intRemainder = colorUpchargesByItem.Count - (intColorCurrentPageNo - 1) * 15;
                    intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                    for (int l = 0; l < intRemainder; l++)
                    {
                        itemColorButtons[l].LabelDescription.Text = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                        {
                            itemColorButtons[l].LabelDescription.FontSize = 12;
                        }
                        else
                        {
                            itemColorButtons[l].LabelDescription.FontSize = 15;
                        }
                        itemColorButtons[l].LabelPrice.Content = colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                        itemColorButtons[l].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                        itemColorButtons[l].ExtraPieces = Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);

                        BrushConverter bc = new BrushConverter();
                        // Here the full description, spaces included, is matched and converted. So
                        // only a description that is itself a colour name, such as "Red", finds a
                        // property and gets a brush.
                        if (_props.Any(s => s.Name.ToLower().Equals(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower())))
                        {
                            SolidColorBrush newBrush = bc.ConvertFromString(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString()) as SolidColorBrush;
                            itemColorButtons[l].PanelColor.Background = newBrush;
                        }
                        else
                        {
                            itemColorButtons[l].PanelColor.Background = null;
                        }

                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                        {
                            itemColorButtons[l].PanelColor.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                        }
                        intCurrentColorMaxNum++;
                    }
                    // Step back so the index names the last entry actually shown, 31 in the
                    // 32-entry example. The full-page branch leaves it one past that entry
                    // instead.
                    intCurrentColorMaxNum--;
                }
            }
            catch (Exception ex)
            {
                // As in the other handlers, the error is logged and shown, and the page counter
                // keeps the value it was given before the failure.
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
            }
        }

        #region Fabric
        /// <summary>
        /// Reprices fabricUpchargesByItem for one item. Every itemUpcharges row for intItemID,
        /// taken in description order, copies its Price onto each fabric entry with the same
        /// description; when several rows share a description, the last row in that order wins. The
        /// list keeps its size and order, and page 1 is then redrawn.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                foreach (var u in itemUpcharges.Where(s => s.FKItemMasterID == intItemID).OrderBy(s => s.Description))
                {
                    foreach (var f in fabricUpchargesByItem)
                    {
                        if (u.Description == f.Description)
                        {
                            f.Price = u.Price;
                        }
                    }
                }
                // Redraws from page 1 so the buttons show the new prices.
                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Narrows fabricUpchargesByItem to the entries of intItemID, sorted by ExtraPieces, and
        /// redraws page 1 from the result.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem(int intItemID)
        {
            try
            {
                List<ItemUpchargeTemplate> temp_ItemUpchargeTemplateList2 = fabricUpchargesByItem.Where(a => a.FKItemMasterID == intItemID).OrderBy(s => s.ExtraPieces).ToList();

                // Both loops read the same item's entries, sorted the same way. Price and
                // ItemUpchargeID are copied between entries whose Description is equal, so each
                // entry matches at least itself.
                foreach (var u in fabricUpchargesByItem.Where(s => s.FKItemMasterID == intItemID).OrderBy(s => s.ExtraPieces).ToList())
                {
                    foreach (var f in temp_ItemUpchargeTemplateList2)
                    {
                        if (u.Description == f.Description)
                        {
                            f.Price = u.Price;
                            f.ItemUpchargeID = u.ItemUpchargeID;
                        }
                    }
                }
                // Replacing the field drops the entries of other items. A later call for a
                // different item therefore filters this narrowed list, not the earlier full one.
                fabricUpchargesByItem = temp_ItemUpchargeTemplateList2;

                assignFabricsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the first page of fabricUpchargesByItem on itemFabricButtons and resets the fabric
        /// page counters. It works the same way as assignColorsToButton, without swatches or font
        /// sizing.
        /// </summary>
        private void assignFabricsToButton()
        {
            try
            {
                intCurrentFabricMaxNum = 0;
                intFabricCurrentPageNo = 1;
                // Same round-up as for colours: 20 entries give 19/15+1 = 2 pages.
                intFabricTotalPageNo = (fabricUpchargesByItem.Count - 1) / 15 + 1;

                foreach (var l in fabricUpchargesByItem)
                {
                    itemFabricButtons[intCurrentFabricMaxNum].LabelDescription.Text = l.Description.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].LabelPrice.Content = l.Price.ToString();
                    itemFabricButtons[intCurrentFabricMaxNum].UpchargeID = Convert.ToInt32(l.ID);
                    itemFabricButtons[intCurrentFabricMaxNum].ExtraPieces = Convert.ToInt32(l.ExtraPieces);
                    intCurrentFabricMaxNum++;
                    // There are fifteen buttons per page; later entries are reached through
                    // btnNext_Fabric_Click.
                    if (intCurrentFabricMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Advances the fabric buttons one page, or wraps to page 1 after the last page, using the
        /// same full-page and remainder arithmetic as the colour handler.
        /// </summary>
        private void btnNext_Fabric_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Wraps around through assignFabricsToButton, which also sets the current page
                // back to 1.
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                    return;
                }

                intFabricCurrentPageNo++;
                initializeFabricUpchargeButton();

                // A page is full when 15 * page entries exist. With 20 entries, page 2 needs 30,
                // so it takes the remainder branch with 20 - 15 = 5 entries.
                if ((15 * intFabricCurrentPageNo) <= fabricUpchargesByItem.Count)
                {
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int l = 0; l < 15; l++)
                    {
                        itemFabricButtons[l].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[l].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[l].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                        itemFabricButtons[l].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);
                        intCurrentFabricMaxNum++;
                    }
                }
                else
                {
                    // Entries left after the earlier full pages. They fill buttons 0 to
                    // intRemainder - 1.
                    int intRemainder = fabricUpchargesByItem.Count - (intFabricCurrentPageNo - 1) * 15;
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                    for (int l = 0; l < intRemainder; l++)
                    {
                        itemFabricButtons[l].LabelDescription.Text = fabricUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[l].LabelPrice.Content = fabricUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[l].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ID);
                        itemFabricButtons[l].ExtraPieces = Convert.ToInt32(fabricUpchargesByItem[intCurrentFabricMaxNum].ExtraPieces);
                        intCurrentFabricMaxNum++;
                    }
                    // Leaves the index on the last entry shown, index 19 in the 20-entry example.
                    intCurrentFabricMaxNum--;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Uses the fabric page counters and the fabric buttons, but reads its entries, counts and
        /// IDs from colorUpchargesByItem. It does not set ExtraPieces on the buttons.
        /// </summary>
        private void btnNext_Fabric_Click_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wraps to page 1 through assignFabricsToButton, as btnNext_Fabric_Click does.
                if (intFabricTotalPageNo == intFabricCurrentPageNo)
                {
                    initializeFabricUpchargeButton();
                    assignFabricsToButton();
                    return;
                }

                intFabricCurrentPageNo++;
                initializeFabricUpchargeButton();

                if ((15 * intFabricCurrentPageNo) <= colorUpchargesByItem.Count)
                {
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;

                    for (int l = 0; l < 15; l++)
                    {
                        itemFabricButtons[l].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[l].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[l].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);
                        intCurrentFabricMaxNum++;
                    }
                }
                else
                {
                    int intRemainder = colorUpchargesByItem.Count - (intFabricCurrentPageNo - 1) * 15;
                    intCurrentFabricMaxNum = (intFabricCurrentPageNo - 1) * 15;
                    for (int l = 0; l < intRemainder; l++)
                    {
                        itemFabricButtons[l].LabelDescription.Text = colorUpchargesByItem[intCurrentFabricMaxNum].Description.ToString();
                        itemFabricButtons[l].LabelPrice.Content = colorUpchargesByItem[intCurrentFabricMaxNum].Price.ToString();
                        itemFabricButtons[l].UpchargeID = Convert.ToInt32(colorUpchargesByItem[intCurrentFabricMaxNum].ID);
                        intCurrentFabricMaxNum++;
                    }
                    intCurrentFabricMaxNum--;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnNext_Fabric_Click : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Brand
        /// <summary>
        /// Reprices brandUpchargesByItem from the itemUpcharges rows of intItemID. Rows are matched
        /// by description and taken in description order, so the last duplicate sets the price. The
        /// list keeps its size and order, and brand page 1 is then redrawn.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                foreach (var u in itemUpcharges.Where(s => s.FKItemMasterID == intItemID).OrderBy(s => s.Description))
                {
                    foreach (var b in brandUpchargesByItem)
                    {
                        if (u.Description == b.Description)
                        {
                            b.Price = u.Price;
                        }
                    }
                }
                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem_OLD : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Narrows brandUpchargesByItem to the entries of intItemID, sorted by ExtraPieces, copies
        /// Price and ItemUpchargeID between entries with the same description, and redraws brand
        /// page 1.
        /// </summary>
        private void reorganizieBrandUpchargeButtonByItem(int intItemID)
        {
            try
            {
                List<ItemUpchargeTemplate> temp_ItemUpchargeTemplateList2 = brandUpchargesByItem.Where(a => a.FKItemMasterID == intItemID).OrderBy(s => s.ExtraPieces).ToList();

                foreach (var u in brandUpchargesByItem.Where(s => s.FKItemMasterID == intItemID).OrderBy(s => s.ExtraPieces).ToList())
                {
                    foreach (var b in temp_ItemUpchargeTemplateList2)
                    {
                        if (u.Description == b.Description)
                        {
                            b.Price = u.Price;
                            b.ItemUpchargeID = u.ItemUpchargeID;
                        }
                    }
                }

                // The field now holds only this item's entries, so any later filtering starts from
                // the narrowed list.
                brandUpchargesByItem = temp_ItemUpchargeTemplateList2;

                assignBrandsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieBrandUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills brand page 1 and resets the brand counters. It mirrors assignFabricsToButton,
        /// except that ExtraPieces goes through Convert.ToInt16.
        /// </summary>
        private void assignBrandsToButton()
        {
            try
            {
                intCurrentBrandMaxNum = 0;
                intBrandCurrentPageNo = 1;
                // Rounded-up page count, the same as the other categories: 31 entries give 30/15+1
                // = 3 pages.
                intBrandTotalPageNo = (brandUpchargesByItem.Count - 1) / 15 + 1;

                foreach (var l in brandUpchargesByItem)
                {
                    itemBrandButtons[intCurrentBrandMaxNum].LabelDescription.Text = l.Description.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].LabelPrice.Content = l.Price.ToString();
                    itemBrandButtons[intCurrentBrandMaxNum].UpchargeID = Convert.ToInt32(l.ID);
                    // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
                    // The catch below logs and shows it, and the buttons filled earlier stay
                    // filled.
                    itemBrandButtons[intCurrentBrandMaxNum].ExtraPieces = Convert.ToInt16(l.ExtraPieces);
                    intCurrentBrandMaxNum++;
                    if (intCurrentBrandMaxNum >= 15)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - assignBrandsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - assignBrandsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Advances the brand buttons one page, or wraps to page 1 after the last page. It uses the
        /// same arithmetic as the fabric handler: 40 entries give 3 pages, with 40 - 30 = 10 on the
        /// last.
        /// </summary>
        private void btnNext_ItemBrand_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // On the last page, assignBrandsToButton sets the page back to 1 and redraws it.
                if (intBrandTotalPageNo == intBrandCurrentPageNo)
                {
                    initializeBrandUpchargeButton();
                    assignBrandsToButton();
                    return;
                }

                intBrandCurrentPageNo++;
                initializeBrandUpchargeButton();

                // Full page when 15 * page entries exist; otherwise only the remainder is filled.
                if ((15 * intBrandCurrentPageNo) <= brandUpchargesByItem.Count)
                {
                    intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;

                    for (int l = 0; l < 15; l++)
                    {
                        itemBrandButtons[l].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                        itemBrandButtons[l].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                        itemBrandButtons[l].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                        itemBrandButtons[l].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                        intCurrentBrandMaxNum++;
                    }
                }
                else
                {
                    int intRemainder = brandUpchargesByItem.Count - (intBrandCurrentPageNo - 1) * 15;
                    intCurrentBrandMaxNum = (intBrandCurrentPageNo - 1) * 15;
                    for (int l = 0; l < intRemainder; l++)
                    {
                        itemBrandButtons[l].LabelDescription.Text = brandUpchargesByItem[intCurrentBrandMaxNum].Description.ToString();
                        itemBrandButtons[l].LabelPrice.Content = brandUpchargesByItem[intCurrentBrandMaxNum].Price.ToString();
                        itemBrandButtons[l].UpchargeID = Convert.ToInt32(brandUpchargesByItem[intCurrentBrandMaxNum].ID);
                        itemBrandButtons[l].ExtraPieces = Convert.ToInt16(brandUpchargesByItem[intCurrentBrandMaxNum].ExtraPieces);
                        intCurrentBrandMaxNum++;
                    }
                    // Leaves the index on the last entry shown rather than one past it.
                    intCurrentBrandMaxNum--;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnNext_ItemBrand_Click : " + ex.Message.ToString());
            }
        }
        #endregion


        #region Starch
        /// <summary>
        /// Reprices starchPatternUpchargesByItem from the itemUpcharges rows of intItemID, taken in
        /// ID order and matched by description. When descriptions repeat, the row that sorts last
        /// by ID sets the price. The buttons are then redrawn through assignStarchsToButton.
        /// </summary>
        private void reorganizieStarchUpchargesButtonByItem_OLD(int intItemID)
        {
            try
            {
                // Rows are taken in ID order here, unlike the fabric and brand variants, which
                // sort by description; the order decides which duplicate sets the price.
                foreach (var u in itemUpcharges.Where(s => s.FKItemMasterID == intItemID).OrderBy(s => s.ID))
                {
                    foreach (var b in starchPatternUpchargesByItem)
                    {
                        if (u.Description == b.Description)
                        {
                            b.Price = u.Price;
                        }
                    }
                }
                assignStarchsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem_OLD : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem_OLD : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
