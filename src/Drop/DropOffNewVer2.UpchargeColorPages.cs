/*
 * Loads by-pound price rows from the database into a combo box, turns two-character starch codes
 * into descriptions and template IDs, works out customer discount and alteration tax rates as
 * fractions, and fills pages of fifteen upcharge and color buttons for the selected item. Choosing
 * an item goes through reorganizeEveryUpchargePanelButtons, which narrows each upcharge list to
 * that item and draws its first page. The assign methods and the Next click handlers share the
 * page fields (current index, current page, total pages), so an assign call must set them before
 * Next can page through a list. After the last page, Next starts again at page one by calling the
 * assign method. Color buttons also get a background brush when their description names a WPF
 * Colors property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.Data;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Reads active Item rows whose CategoryID is 60, ordered by ItemID, into byPounds and
        /// binds them to cboByPound. If the query or any column conversion fails, the error goes to
        /// a message box and the combo keeps its previous binding.
        /// </summary>
        private void readByPoundFromDB()
        {
            try
            {
                // SqlDataAdapter.Fill opens the closed connection itself and closes it again, so
                // there is no explicit Open call.
                SqlConnection connDB = new SqlConnection(connectionString);
                DataSet ds = new DataSet();
                String query = "Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by ItemID;";

                SqlCommand cmd = new SqlCommand(query, connDB);
                cmd.CommandType = System.Data.CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);
                // Cleared only after Fill returns, so a failed query leaves the earlier entries in
                // place.
                byPounds.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        ByPound byPound = new ByPound();
                        byPound.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"]);
                        byPound.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                        byPound.Description = Convert.ToString(ds.Tables[0].Rows[i]["Description"]);
                        byPound.UpTolbs = Convert.ToString(ds.Tables[0].Rows[i]["Pieces"]);
                        // Both prices are stored as text with two decimals and a period separator
                        // whatever the machine culture is; for example 12.5 becomes "12.50" and 3
                        // becomes "3.00".
                        byPound.UpToPrice = Convert.ToDecimal(ds.Tables[0].Rows[i]["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                        byPound.AdditionalPrice = Convert.ToDecimal(ds.Tables[0].Rows[i]["PriceGroup1"]).ToString("0.00", CultureInfo.InvariantCulture);
                        byPound.Modified = "0";
                        byPounds.Add(byPound);
                    }
                }

                // The combo shows each entry's Description, and its SelectedValue is that entry's
                // ItemID.
                cboByPound.ItemsSource = byPounds;
                cboByPound.DisplayMemberPath = "Description";
                cboByPound.SelectedValuePath = "ItemID";

                // An empty result leaves the combo with nothing selected.
                if (cboByPound.Items.Count > 0)
                {
                    cboByPound.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Maps a two-character starch code to its label: the second digit gives the level from 0
        /// to 4, and a first digit of 1 adds ", BOX". For example "12" gives "Medium Starch, BOX".
        /// Any other code, null included, matches no case and returns an empty string.
        /// </summary>
        private string getStarchDesc(string parStarchInfo)
        {
            string decription = "";

            try
            {
                switch (parStarchInfo)
                {
                    case "00":
                        decription = "No Starch";
                        break;
                    case "01":
                        decription = "Light Starch";
                        break;
                    case "02":
                        decription = "Medium Starch";
                        break;
                    case "03":
                        decription = "Heavy Starch";
                        break;
                    case "04":
                        decription = "Ext Heavy Starch";
                        break;
                    case "10":
                        decription = "No Starch, BOX";
                        break;
                    case "11":
                        decription = "Light Starch, BOX";
                        break;
                    case "12":
                        decription = "Medium Starch, BOX";
                        break;
                    case "13":
                        decription = "Heavy Starch, BOX";
                        break;
                    case "14":
                        decription = "Ext Heavy Starch, BOX";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchDesc : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchDesc : " + ex.Message.ToString());
            }

            return decription;
        }

        /// <summary>
        /// Turns a starch code into the ID of the matching upcharge template and, as a side effect,
        /// stores that template's price in decStarchPrice. When no template matches, it returns 0
        /// and leaves decStarchPrice as it was.
        /// </summary>
        private int getStarchID(string parStarchInfo)
        {
            string strDesc = "";
            int id = 0;
            // Setting the first character to "0" makes box and non-box codes the same level; for
            // example "13" becomes "03" (Heavy Starch). This runs outside the try, so a null or
            // empty code throws to the caller instead of being logged.
            string strLeft00 = "0" + parStarchInfo.Substring(1);

            try
            {
                switch (strLeft00)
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
                        // Level 4 is looked up as "Extra Heavy Starch" here, while getStarchDesc
                        // shows "Ext Heavy Starch". Template descriptions must match this text
                        // exactly.
                        strDesc = "Extra Heavy Starch";
                        break;
                }

                // An unmatched code leaves strDesc empty, so the lookup then finds only a template
                // whose description is empty. When several templates match, the one with the
                // lowest DisplayOrder wins.
                var detailItems = itemUpchargesTemplate
                    .Where(itemUpchargeTemplate => itemUpchargeTemplate.Description == strDesc)
                    .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);

                List<ItemUpchargeTemplate> lstDetail = new List<ItemUpchargeTemplate>();
                lstDetail = detailItems.ToList();

                if (lstDetail.Count > 0)
                {
                    id = Convert.ToInt32(lstDetail[0].ID);
                    decStarchPrice = Convert.ToDecimal(lstDetail[0].Price);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchID : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchID : " + ex.Message.ToString());
            }

            return id;
        }
        #region button event : Item upcharge
        /// <summary>
        /// Picks the customer's discount percentage for the current group (1 to 5) and returns it
        /// as a fraction. Any other group number returns 0.
        /// </summary>
        private decimal getDicsountRate()
        {
            decimal rate = 0.0M;

            try
            {
                switch (Page_intCurrentGroup)
                {
                    case 1:     //DRY CLEANING 
                        rate = customer.DiscountDC;
                        break;
                    case 2:     //LAUNDRY
                        // In the laundry group, an item description that contains "shirt" in any
                        // case uses the shirt discount instead of the laundry one.
                        if (Page_currentItemDescription.ToUpper().Contains("SHIRT") == true)
                        {
                            rate = customer.DiscountShirt;
                        }
                        else
                        {
                            rate = customer.DiscountLD;
                        }
                        break;
                    case 3:     //ALTERATION
                        rate = customer.DiscountAL;
                        break;
                    case 4:     //PRESSED ONLY
                        rate = customer.DiscountPO;
                        break;
                    case 5:     //OTHERS
                        rate = customer.DiscountOT;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            // The customer fields hold percentages, so a DiscountLD of 15 returns 0.15.
            return rate * 0.01M;
        }

        /// <summary>
        /// Finds the item with this exact description whose CategoryID is the text "30", taking the
        /// lowest DisplayOrder, and returns its TaxRate as a fraction. For example, 8.25 returns
        /// 0.0825. No match returns 0.
        /// </summary>
        private decimal getTaxRateForAlter(string parDescription)
        {
            decimal taxRate = 0.0M;

            try
            {
                var detailItems = items
                    .Where(item => item.Description == parDescription && item.CategoryID == "30")
                    .OrderBy(item => item.DisplayOrder);

                List<Item> lstDetail = new List<Item>();
                lstDetail = detailItems.ToList();

                if (lstDetail.Count > 0)
                {
                    taxRate = Convert.ToDecimal(lstDetail[0].TaxRate);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getDicsountRate : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getDicsountRate : " + ex.Message.ToString());
            }

            return taxRate * 0.01M;
        }

        /// <summary>
        /// Sets the count label back to 1 and clears the keypad flag.
        /// </summary>
        private void resetCount()
        {
            lblCount.Content = "1";
            Page_keyPadClickStarted = false;
        }

        /// <summary>
        /// Rebuilds every upcharge panel for the item on a 1-based button index; zero or negative
        /// values count as the first button. An index past the end of itemButtons throws, and the
        /// error is logged. Any panels after the step that failed are not rebuilt.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtons(int parButtonIndex)
        {
            try
            {
                if (parButtonIndex <= 0)
                {
                    parButtonIndex = 1;
                }

                reorganizieUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

                // reorganizieColorUpchargeButtonByItem replaces colorUpchargesByItem with a
                // filtered copy, so calling it again without this read first would filter a list
                // that is already filtered.
                ReadColorUpcharges();
                reorganizieColorUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

                ReadFabricUpcharges();
                reorganizieFabricUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

                ReadBrandUpcharges();
                reorganizieBrandUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

                ReadStarchPatternUpcharges();
                reorganizieStarchUpchargesButtonByItem(itemButtons[parButtonIndex - 1].ItemID);

                reorganizieBothItemUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Paints the first 24 item buttons with one fixed opaque background. If itemButtons has
        /// fewer than 24 entries, the loop throws after repainting the ones before it.
        /// </summary>
        private void resetItemButtonColor()
        {
            try
            {
                for (int intButton = 0; intButton < 24; intButton++)
                {
                    itemButtons[intButton].ButtonControl.Background =
                         new SolidColorBrush(Color.FromArgb(255, 153, 153, 102));
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - resetItemButtonColor : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Keeps the upcharges whose DropItemID text equals the item ID written as a string, sorted
        /// by DisplayOrder, then draws page one. ID 7 matches "7" but not "07".
        /// </summary>
        private void reorganizieUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var detailItems = itemUpcharges
                    .Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString())
                    .OrderBy(itemUpcharge => itemUpcharge.DisplayOrder);

                this.itemUpchargesByItem = detailItems.ToList();

                assignItemUpchargeToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears the upcharge buttons and fills them with the first fifteen entries of
        /// itemUpchargesByItem. When it finishes, intCurrentItemUpchargeMaxNum holds the number of
        /// buttons filled.
        /// </summary>
        private void assignItemUpchargeToButton()
        {
            try
            {
                initializeItemUpchargeButton();

                intCurrentItemUpchargeMaxNum = 0;
                intItemUpchargeCurrentPageNo = 1;
                // Integer division gives the page count: 0 or 15 entries give 1 page, 16 give 2,
                // and 31 give 3.
                intItemUpchargeTotalPageNo = ((itemUpchargesByItem.Count - 1) / 15) + 1;
                foreach (ItemUpcharge itemUpcharge in itemUpchargesByItem)
                {
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text =
                        itemUpcharge.Description.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelPrice.Content =
                        itemUpcharge.Price.ToString();
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].UpchargeID =
                        Convert.ToInt32(itemUpcharge.ID);
                    itemUpchargeButtons[intCurrentItemUpchargeMaxNum].ExtraPieces =
                        Convert.ToInt32(itemUpcharge.ExtraPieces);

                    // Labels longer than seven characters, spaces included, get font size 13;
                    // shorter labels keep the size they already had.
                    if (itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.Text.Length > 7)
                    {
                        itemUpchargeButtons[intCurrentItemUpchargeMaxNum].LabelDescription.FontSize = 13;
                    }

                    intCurrentItemUpchargeMaxNum++;

                    // Stops at fifteen, the number of buttons on one page.
                    if (intCurrentItemUpchargeMaxNum >= 15)
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignItemUpchargeToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the upcharge buttons to the next page of fifteen. On the last page it calls
        /// assignItemUpchargeToButton instead, which goes back to page one.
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

                intItemUpchargeCurrentPageNo++;

                initializeItemUpchargeButton();

                // The page is full when 15 times the page number fits within the count. For
                // example, 20 upcharges on page 2 give 30 > 20, so the partial branch shows 20 −
                // 15 = 5 entries, indexes 15 to 19.
                if (15 * intItemUpchargeCurrentPageNo <= itemUpchargesByItem.Count)
                {
                    // A full page starts at index (page − 1) × 15 and leaves the counter one past
                    // the last entry shown.
                    intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;

                    for (int intNo = 0; intNo < 15; intNo++)
                    {
                        itemUpchargeButtons[intNo].LabelDescription.Text =
                                itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                        itemUpchargeButtons[intNo].LabelPrice.Content =
                                itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                        itemUpchargeButtons[intNo].UpchargeID =
                                Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                        itemUpchargeButtons[intNo].ExtraPieces =
                                Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                        intCurrentItemUpchargeMaxNum++;
                    }
                }
                else
                {
                    int intLastPageItemNo = itemUpchargesByItem.Count - ((intItemUpchargeCurrentPageNo - 1) * 15);
                    intCurrentItemUpchargeMaxNum = (intItemUpchargeCurrentPageNo - 1) * 15;

                    for (int intNo = 0; intNo < intLastPageItemNo; intNo++)
                    {
                        itemUpchargeButtons[intNo].LabelDescription.Text =
                                itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Description.ToString();
                        itemUpchargeButtons[intNo].LabelPrice.Content =
                                itemUpchargesByItem[intCurrentItemUpchargeMaxNum].Price.ToString();
                        itemUpchargeButtons[intNo].UpchargeID =
                                Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ID);
                        itemUpchargeButtons[intNo].ExtraPieces =
                                Convert.ToInt32(itemUpchargesByItem[intCurrentItemUpchargeMaxNum].ExtraPieces);
                        intCurrentItemUpchargeMaxNum++;
                    }

                    // On a partial page the counter ends on the last shown index (19 in the
                    // example above), not one past it as on a full page.
                    intCurrentItemUpchargeMaxNum--;
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemUpcharge_Click : " + ex.Message.ToString());
            }

        }
        #endregion
        #region button event : Item Color
        /// <summary>
        /// Copies prices from the COLOR-group upcharges of this item onto the color templates with
        /// the same description, then redraws the color buttons without filtering the list. When
        /// two upcharges share a description, the later one in Description order sets the price.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem_OLD(int intItemID)
        {
            try
            {
                var detailItems = itemUpcharges
                    .Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() 
                        && itemUpcharge.ItemUpchargeGroup == "COLOR")
                    .OrderBy(itemUpcharge => itemUpcharge.Description);

                foreach (ItemUpcharge itemUpcharge in detailItems)
                {
                    foreach (ItemUpchargeTemplate itemUpchargeTemplate in colorUpchargesByItem)
                    {
                        if (itemUpcharge.Description == itemUpchargeTemplate.Description)
                        {
                            itemUpchargeTemplate.Price = itemUpcharge.Price;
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
        /// Drops the color templates described as "...", sorts the rest by DisplayOrder, copies
        /// item-specific COLOR prices onto every kept template with the same description, then
        /// replaces colorUpchargesByItem with the kept list and redraws.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var availableItems = colorUpchargesByItem
                    .Where(itemUpcharge => itemUpcharge.Description != "...")
                    .OrderBy(itemUpcharge => itemUpcharge.DisplayOrder);

                // ItemUpchargeTemplate must be a class, because the price is assigned through the
                // loop variable. The objects in lstDetail are therefore the same objects as in the
                // old list, and a price change shows in both.
                List<ItemUpchargeTemplate> lstDetail = availableItems.ToList();

                var detailItems = colorUpchargesByItem
                    .Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() 
                        && itemUpcharge.Group == "COLOR")
                    .OrderBy(itemUpcharge => itemUpcharge.DisplayOrder)
                    .ToList();

                // A template for this item also matches itself and every other kept template with
                // its description, so all of them take its price. If several item rows share a
                // description, the one with the highest DisplayOrder sets the price last.
                foreach (ItemUpchargeTemplate itemUpcharge in detailItems)
                {
                    foreach (ItemUpchargeTemplate itemUpchargeTemplate in lstDetail)
                    {
                        if (itemUpcharge.Description == itemUpchargeTemplate.Description)
                        {
                            itemUpchargeTemplate.Price = itemUpcharge.Price;
                        }
                    }
                }

                this.colorUpchargesByItem = lstDetail;

                assignColorsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills up to fifteen color buttons from the start of colorUpchargesByItem, using the same
        /// page math as the item upcharges. Each button gets a label, price, ID, extra pieces and,
        /// when the name resolves, a color brush.
        /// </summary>
        private void assignColorsToButton()
        {
            try
            {
                intCurrentColorMaxNum = 0;
                intColorCurrentPageNo = 1;
                intColorTotalPageNo = ((colorUpchargesByItem.Count - 1) / 15) + 1;
                var colorProperties = typeof(Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                foreach (var itemUpcharge in colorUpchargesByItem)
                {

                    itemColorButtons[intCurrentColorMaxNum].LabelDescription.Text =
                        itemUpcharge.Description.ToString();

                    // To remove space
                    String removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                    // Joins the first two space-separated words into a name to look up in Colors:
                    // "Navy Blue" becomes "NavyBlue", and "Light Sky Blue" becomes "LightSky",
                    // which matches nothing. A leading space makes the first word empty.
                    String[] check = removeSpaceDesc.Split(' ');
                    if (check.Count() > 1)
                        removeSpaceDesc = check[0] + check[1];
                    else
                        removeSpaceDesc = check[0];

                    // Descriptions longer than seven characters, spaces included, get font 12; the
                    // rest get 15.
                    if (itemUpcharge.Description.ToString().Length > 7)
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 12;
                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].LabelDescription.FontSize = 15;
                    }

                    itemColorButtons[intCurrentColorMaxNum].LabelPrice.Content =
                        itemUpcharge.Price.ToString();
                    itemColorButtons[intCurrentColorMaxNum].UpchargeID =
                        Convert.ToInt32(itemUpcharge.ID);
                    itemColorButtons[intCurrentColorMaxNum].ExtraPieces =
                        Convert.ToInt32(itemUpcharge.ExtraPieces);


                    var bc = new BrushConverter();
                    // The name is compared without regard to case against the public static
                    // properties of Colors. Names that match no property get no background.
                    if (colorProperties.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                    {
                        // Gray and DarkGray are swapped. In WPF, DarkGray (#A9A9A9) is lighter
                        // than Gray (#808080), so a "Gray" description shows the lighter shade.
                        if (removeSpaceDesc.ToUpper() == "GRAY" || removeSpaceDesc.ToUpper() == "GREY")
                            removeSpaceDesc = "DARKGRAY";
                        else if (removeSpaceDesc.ToUpper() == "DARKGRAY" || removeSpaceDesc.ToUpper() == "DARKGREY")
                            removeSpaceDesc = "GRAY";

                        // BrushConverter reads named colors in any case, which the uppercase
                        // "DARKGRAY" relies on.
                        SolidColorBrush colorBrush = bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = colorBrush;
                    }
                    else
                    {
                        itemColorButtons[intCurrentColorMaxNum].PanelColor.Background = null;
                    }

                    // These overrides run after the lookup and win over it. Lavender is a Colors
                    // name but is repainted as LightSteelBlue, and Burgundy and Peach, which are
                    // not Colors names, get DarkRed and Salmon.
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

                    intCurrentColorMaxNum++;

                    // Stops at fifteen, the number of color buttons on one page.
                    if (intCurrentColorMaxNum >= 15)
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - assignColorsToButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the color buttons to the next page of fifteen, going back to page one through
        /// assignColorsToButton when the current page is the last. Unlike assignColorsToButton,
        /// neither branch here swaps Gray and DarkGray.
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

                intColorCurrentPageNo++;

                initializeColorUpchargeButton();
                // The list of Colors properties is read once per click and reused for each button.
                var colorProperties = typeof(Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                // For example, 40 colors on page 3 give 45 > 40, so the partial branch shows 40 −
                // 30 = 10 entries, indexes 30 to 39.
                if (15 * intColorCurrentPageNo <= colorUpchargesByItem.Count)
                {
                    intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;

                    for (int intNo = 0; intNo < 15; intNo++)
                    {
                        itemColorButtons[intNo].LabelDescription.Text =
                                colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();


                        // To remove Space
                        String removeSpaceDesc = colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();
                        String[] check = removeSpaceDesc.Split(' ');
                        if (check.Count() > 1)
                            removeSpaceDesc = check[0] + check[1];
                        else
                            removeSpaceDesc = check[0];

                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                        {
                            itemColorButtons[intNo].LabelDescription.FontSize = 12;
                        }
                        else
                        {
                            itemColorButtons[intNo].LabelDescription.FontSize = 15;
                        }

                        itemColorButtons[intNo].LabelPrice.Content =
                                colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                        itemColorButtons[intNo].UpchargeID =
                                Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                        itemColorButtons[intNo].ExtraPieces =
                                Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);


                        var bc = new BrushConverter();

                        if (colorProperties.Any(s => s.Name.ToLower().Equals(removeSpaceDesc.ToLower())))
                        {
                            SolidColorBrush colorBrush = bc.ConvertFromString(removeSpaceDesc) as SolidColorBrush;
                            itemColorButtons[intNo].PanelColor.Background = colorBrush;
                        }
                        else
                        {
                            itemColorButtons[intNo].PanelColor.Background = null;
                        }

                        // On full pages "coffee" also maps to Chocolate, in addition to the three
                        // overrides used on the first page.
                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("coffee"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("chocolate") as SolidColorBrush;
                        }

                        intCurrentColorMaxNum++;
                    }

                }
                else
                {
                    // Entries left for this last page: count minus the entries on the earlier
                    // pages.
                    int intLastPageItemNo = colorUpchargesByItem.Count - ((intColorCurrentPageNo - 1) * 15);
                    intCurrentColorMaxNum = (intColorCurrentPageNo - 1) * 15;
                    for (int intNo = 0; intNo < intLastPageItemNo; intNo++)
                    {
                        itemColorButtons[intNo].LabelDescription.Text =
                                colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString();

                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().Length > 7)
                        {
                            itemColorButtons[intNo].LabelDescription.FontSize = 12;
                        }
                        else
                        {
                            itemColorButtons[intNo].LabelDescription.FontSize = 15;
                        }

                        itemColorButtons[intNo].LabelPrice.Content =
                                colorUpchargesByItem[intCurrentColorMaxNum].Price.ToString();
                        itemColorButtons[intNo].UpchargeID =
                                Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ID);
                        itemColorButtons[intNo].ExtraPieces =
                                Convert.ToInt32(colorUpchargesByItem[intCurrentColorMaxNum].ExtraPieces);

                        var bc = new BrushConverter();
                        // This branch compares the whole description, not the two-word join. A
                        // multi-word description here gets a null background unless an override
                        // below applies.
                        if (colorProperties.Any(s => s.Name.ToLower().Equals(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower())))
                        {
                            SolidColorBrush colorBrush = bc.ConvertFromString(colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString()) as SolidColorBrush;
                            itemColorButtons[intNo].PanelColor.Background = colorBrush;
                        }
                        else
                        {
                            itemColorButtons[intNo].PanelColor.Background = null;
                        }

                        if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("burgundy"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("darkred") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("lavender"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("lightsteelblue") as SolidColorBrush;
                        }
                        else if (colorUpchargesByItem[intCurrentColorMaxNum].Description.ToString().ToLower().Equals("peach"))
                        {
                            itemColorButtons[intNo].PanelColor.Background = bc.ConvertFromString("salmon") as SolidColorBrush;
                        }

                        intCurrentColorMaxNum++;
                    }

                    // As with the item upcharges, a partial page leaves the counter on the last
                    // shown index.
                    intCurrentColorMaxNum--;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnNext_ItemColor_Click : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
