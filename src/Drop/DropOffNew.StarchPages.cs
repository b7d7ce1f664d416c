/*
 * Fills the drop-off screen's upcharge buttons from item lists held on the control. Starch pattern
 * entries are shown fifteen per page. reorganizieStarchUpchargesButtonByItem narrows and prices
 * the list, assignStarchsToButton fills the first page and resets the paging fields, and
 * btnNext_ItemStarch_Click moves through later pages, wrapping back to page one after the last.
 * These methods share intStarchCurrentPageNo, intStarchTotalPageNo and intCurrentStarchMaxNum, and
 * Next relies on assignStarchsToButton having set the page count first. Two other button sets are
 * filled from itemUpchargesByItem and colorUpchargesByItem, eight or twelve entries at most, and
 * color buttons in the eight-button set are tinted when the description names a WPF color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        #region "Upcharge"

        /// <summary>
        /// To Be upchargesByItem.
        /// </summary>
        /// <param name="intItemID">Item FK Id</param>
        private void reorganizieStarchUpchargesButtonByItem(int intItemID)
        {
            // Copies price and upcharge ID from the item's own starch entries onto the generic
            // entries (ItemFK 0) that share the same description, then shows only the generic
            // entries. The item's entries are walked in ID order, so when two of them share a
            // description, the one with the higher ID sets the final values.
            try
            {
                // The generic entries keep their order from the original list, and they are the
                // ones that end up on the buttons.
                List<ItemUpchargeTemplate> starchNotMap = starchPatternUpchargesByItem.Where(a => a.ItemFK == 0).ToList();

                foreach (ItemUpchargeTemplate s in starchPatternUpchargesByItem.Where(a => a.ItemFK == (intItemID)).OrderBy(x => x.ID).ToList()) //Specific Item Starch Pattern
                {
                    foreach (ItemUpchargeTemplate sn in starchNotMap) //Bind exist starch to new upcharge table to get Item Upcharge ID
                    {
                        // Matching uses exact, case-sensitive description text. A generic entry
                        // with no item-specific match keeps its own price and ItemUpchargeID.
                        if (s.Description == sn.Description)
                        {
                            // These are the same objects the old list held, because assigning to
                            // members of a foreach variable only compiles for a reference type.
                            // The new values are therefore visible through any other reference to
                            // them.
                            sn.Price = s.Price;
                            sn.ItemUpchargeID = s.ItemUpchargeID;
                        }
                    }
                }
                // From here on the list holds only the generic entries, and the item-specific ones
                // are dropped from it.
                starchPatternUpchargesByItem = starchNotMap;
                assignStarchsToButton();
            }
            catch (Exception ex)
            {
                // Failures are logged to file and shown to the user. Buttons filled before the
                // failure keep their new values.
                Common.GlobalModules.writeMessageToFile("Drop off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieStarchUpchargesButtonByItem : " + ex.Message.ToString());
            }
        }

        private void assignStarchsToButton()
        {
            try
            {
                // Resets paging to the first page. intCurrentStarchMaxNum serves as the next
                // button index and, once the loop ends, as the count of entries shown.
                intCurrentStarchMaxNum = 0;

                intStarchCurrentPageNo = 1;
                // Ceiling of Count / 15 in integer math. For example, 32 entries give (31 / 15) +
                // 1 = 3 pages and 15 entries give 1, while an empty list gives (-1 / 15) + 1 = 1
                // because C# division truncates toward zero.
                intStarchTotalPageNo = ((starchPatternUpchargesByItem.Count - 1) / 15) + 1;

                foreach (ItemUpchargeTemplate bu in starchPatternUpchargesByItem)
                {
                    // Button i takes list entry i, so this fills page one only.
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelDescription.Text = bu.Description.ToString();
                    itemStarchPatternButtons[intCurrentStarchMaxNum].LabelPrice.Content = bu.Price.ToString();
                    // Convert.ToInt32 and Convert.ToInt16 throw if the value cannot be converted
                    // or is out of range, which sends control to the catch below.
                    itemStarchPatternButtons[intCurrentStarchMaxNum].UpchargeID = Convert.ToInt32(bu.ID);
                    itemStarchPatternButtons[intCurrentStarchMaxNum].ExtraPieces = Convert.ToInt16(bu.ExtraPieces);
                    intCurrentStarchMaxNum++;
                    // Stops after 15 entries, one page of buttons. Later entries are reached
                    // through the Next button.
                    if (intCurrentStarchMaxNum >= 15)
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop off - assignStarchsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignStarchsToButton : " + ex.Message.ToString());
            }

        }

        private void btnNext_ItemStarch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the last page Next wraps around: assignStarchsToButton sets the page number
                // back to 1 and refills page one.
                if (intStarchTotalPageNo == intStarchCurrentPageNo)
                {
                    initializeStarchPatternUpchargeButton();
                    assignStarchsToButton();
                    return;
                }
                else
                {
                    intStarchCurrentPageNo++;

                    initializeStarchPatternUpchargeButton();
                    int numberOfRecord;
                    // A page is full when 15 times its number fits in the list. With 32 entries,
                    // page 2 needs 30 <= 32 and shows entries 15 to 29. Page 3 needs 45, which is
                    // more than 32, so the else branch runs.
                    if ((15 * intStarchCurrentPageNo) <= starchPatternUpchargesByItem.Count)
                    {
                        // Page n starts at list index (n - 1) * 15, and button i shows entry start
                        // + i.
                        intCurrentStarchMaxNum = (intStarchCurrentPageNo - 1) * 15;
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
                        // Counts the entries left for the last page. With 32 entries on page 3
                        // this is 32 - 30 = 2, so only buttons 0 and 1 are filled and the rest
                        // keep what initializeStarchPatternUpchargeButton left on them.
                        numberOfRecord = starchPatternUpchargesByItem.Count - ((intStarchCurrentPageNo - 1) * 15);
                        intCurrentStarchMaxNum = ((intStarchCurrentPageNo - 1) * 15);
                        for (int i = 0; i < numberOfRecord; i++)
                        {
                            itemStarchPatternButtons[i].LabelDescription.Text = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Description.ToString();
                            itemStarchPatternButtons[i].LabelPrice.Content = starchPatternUpchargesByItem[intCurrentStarchMaxNum].Price.ToString();
                            itemStarchPatternButtons[i].UpchargeID = Convert.ToInt32(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ID);
                            itemStarchPatternButtons[i].ExtraPieces = Convert.ToInt16(starchPatternUpchargesByItem[intCurrentStarchMaxNum].ExtraPieces);
                            intCurrentStarchMaxNum++;
                        }
                        // After the loop the counter is one past the last entry shown. The
                        // decrement leaves it on that entry's index, which is 31 in the 32-entry
                        // example.
                        intCurrentStarchMaxNum--;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop off - btnNext_ItemStarch_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemStarch_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// To Be upchargesByItem.
        /// </summary>
        /// <param name="intItemID">Item FK Id</param>
        private void reorganizieBothItemUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Fills from itemUpchargesByItem and colorUpchargesByItem as they stand, so
                // callers must set those lists before calling.
                assignBothItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        private void assignBothItemUpchargeToButton()
        {
            int i = 0;
            try
            {
                initializeBothUpchargeButton();
                i = 0;
                // At most eight upcharges are shown, one per button in list order, and further
                // entries are not displayed.
                foreach (ItemUpcharge iu in itemUpchargesByItem)
                {
                    itemBothItemUpchargeButtons[i].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemUpchargeButtons[i].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemUpchargeButtons[i].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemUpchargeButtons[i].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);

                    // Descriptions longer than seven characters get font size 13 and shorter ones
                    // get 15. For example, "Repair" has 6 characters and stays at 15.
                    if (itemBothItemUpchargeButtons[i].LabelDescription.Text.Length > 7)
                    {
                        itemBothItemUpchargeButtons[i].LabelDescription.FontSize = 13;
                    }
                    else
                    {
                        itemBothItemUpchargeButtons[i].LabelDescription.FontSize = 15;
                    }


                    i++;
                    if (i >= 8)
                        break;
                }

                i = 0;

                // The public static properties of Colors are read once, before the loop, as the
                // list of known color names.
                PropertyInfo[] propInfo = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static);

                foreach (ItemUpchargeTemplate iu in colorUpchargesByItem)
                {



                    itemBothItemColorButtons[i].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemColorButtons[i].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemColorButtons[i].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemColorButtons[i].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);

                    // Only the first two space-separated words are joined. "Light Blue" becomes
                    // "LightBlue", which matches a Colors property, while "Dark Sea Green" becomes
                    // "DarkSea", which does not.
                    string removeSpaceDesc = iu.Description.ToString();
                    string[] strRemoreSpace = removeSpaceDesc.Split(' ');
                    if (strRemoreSpace.Count() > 1)
                    {
                        removeSpaceDesc = strRemoreSpace[0] + strRemoreSpace[1];
                    }
                    else
                    {
                        removeSpaceDesc = strRemoreSpace[0];
                    }

                    BrushConverter brushConverter = new BrushConverter();

                    // The joined name is compared case-insensitively with the Colors property
                    // names, and only a match is passed to BrushConverter. Otherwise the swatch
                    // background is cleared so a color from an earlier fill does not remain.
                    if (propInfo.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToString().ToLower())))
                    {
                        SolidColorBrush c1 = brushConverter.ConvertFromString(removeSpaceDesc.ToString()) as SolidColorBrush;

                        itemBothItemColorButtons[i].PanelColor.Background = c1;
                    }
                    else
                    {
                        itemBothItemColorButtons[i].PanelColor.Background = null;
                    }

                    // Color labels drop to font size 12, not 13, when the description is longer
                    // than seven characters.
                    if (iu.Description.ToString().Length > 7)
                    {
                        itemBothItemColorButtons[i].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemBothItemColorButtons[i].LabelDescription.FontSize = 15;
                    }

                    itemBothItemColorButtons[i].UpchargeID = Convert.ToInt32(iu.ID);

                    i++;
                    if (i >= 8)
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, a failure in this one is only logged, with no
                // message box.
                Common.GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// To Be upchargesByItem.
        /// </summary>
        /// <param name="intItemID">Item FK Id</param>
        private void reorganizieBothItemUpchargeButtonA_ByItem(int intItemID)
        {
            try
            {
                // Refills the A button sets from the current itemUpchargesByItem and
                // colorUpchargesByItem, so those lists must already be set.
                assignBothItemUpchargeA_ToButton();
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieBothItemUpchargeButtonA_ByItem : " + ex.Message.ToString());
            }
        }

        private void assignBothItemUpchargeA_ToButton()
        {
            int i = 0;
            try
            {
                // The buttons are cleared first so spare buttons do not keep whatever they held
                // before.
                foreach (UpchargeButton ub in itemBothItemUpchargeA_Buttons.Concat(itemBothItemColorA_Buttons))
                {
                    ub.LabelDescription.Text = "";
                    ub.LabelPrice.Content = "";
                    // Empty labels and an UpchargeID of -1 are what a button holds when no entry
                    // is assigned to it.
                    ub.UpchargeID = -1;
                    ub.ExtraPieces = 0;
                }
                i = 0;
                // Up to twelve upcharges are shown here, and separately up to twelve colors.
                // Unlike the eight-button set, these buttons get no font resizing and no color
                // swatch.
                foreach (ItemUpcharge iu in itemUpchargesByItem)
                {
                    itemBothItemUpchargeA_Buttons[i].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemUpchargeA_Buttons[i].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemUpchargeA_Buttons[i].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemUpchargeA_Buttons[i].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);
                    i++;
                    if (i >= 12)
                        break;
                }

                i = 0;
                // The index restarts at 0 because color entries go on their own button array.
                foreach (ItemUpchargeTemplate iu in colorUpchargesByItem)
                {
                    itemBothItemColorA_Buttons[i].LabelDescription.Text = iu.Description.ToString();
                    itemBothItemColorA_Buttons[i].LabelPrice.Content = iu.Price.ToString();
                    itemBothItemColorA_Buttons[i].UpchargeID = Convert.ToInt32(iu.ID);
                    itemBothItemColorA_Buttons[i].ExtraPieces = Convert.ToInt16(iu.ExtraPieces);


                    i++;
                    if (i >= 12)
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.GlobalModules.writeMessageToFile("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignBothItemUpchargeA_ToButton : " + ex.Message.ToString());
            }
        }

        private void btnMerge_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
    //End of Upcharge
}
