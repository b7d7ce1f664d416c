/*
 * Fills the drop-off screen's upcharge panels for the item the user has selected, using the shared
 * itemUpchargesTemplate list. For the fabric, miscellany and colour groups, the steps always run
 * in the same order: read copies one group's templates into a per-group list, reorganize keeps the
 * generic entries (DropItemID "-1") and overwrites their values with any entries that belong to
 * the selected item, and assign writes the first five results onto that group's buttons and resets
 * the paging counters. reorganizeEveryUpchargePanelButtons runs this chain for every group after
 * it clears all panels. Every method catches its own exceptions, logs them to a file and shows a
 * message box, so one failing group does not stop the others.
 */
using MainModule.Common;
using POSLink;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media;
using WebCam_Capture;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rebuilds the 22-slot "more" upcharge panel from scratch. It blanks every name and price
        /// label, then recreates itemMoreButtons so that entry i wraps btnUpchargeMore(i+1)
        /// together with its two labels.
        /// </summary>
        private void initializeMoreUpchargeButton()
        {
            try
            {
                // Blank all 22 description labels so nothing from the previously selected item
                // stays on screen.
                itemMoreName1.Text = ""; itemMoreName2.Text = ""; itemMoreName3.Text = ""; itemMoreName4.Text = ""; itemMoreName5.Text = "";
                itemMoreName6.Text = ""; itemMoreName7.Text = ""; itemMoreName8.Text = ""; itemMoreName9.Text = ""; itemMoreName10.Text = "";
                itemMoreName11.Text = ""; itemMoreName12.Text = ""; itemMoreName13.Text = ""; itemMoreName14.Text = ""; itemMoreName15.Text = "";
                itemMoreName16.Text = ""; itemMoreName17.Text = ""; itemMoreName18.Text = ""; itemMoreName19.Text = ""; itemMoreName20.Text = "";
                itemMoreName21.Text = ""; itemMoreName22.Text = "";

                // Price labels are content controls, so they are blanked through Content instead
                // of Text.
                itemMorePrice1.Content = ""; itemMorePrice2.Content = ""; itemMorePrice3.Content = ""; itemMorePrice4.Content = ""; itemMorePrice5.Content = "";
                itemMorePrice6.Content = ""; itemMorePrice7.Content = ""; itemMorePrice8.Content = ""; itemMorePrice9.Content = ""; itemMorePrice10.Content = ""; 
                itemMorePrice11.Content = ""; itemMorePrice12.Content = ""; itemMorePrice13.Content = ""; itemMorePrice14.Content = ""; itemMorePrice15.Content = ""; 
                itemMorePrice16.Content = ""; itemMorePrice17.Content = ""; itemMorePrice18.Content = ""; itemMorePrice19.Content = ""; itemMorePrice20.Content = ""; 
                itemMorePrice21.Content = ""; itemMorePrice22.Content = "";

                // The list is emptied before it is refilled; without this, each call would add 22
                // more entries and indexes would no longer match the buttons.
                itemMoreButtons.Clear();

                // Each slot starts with UpchargeID -1 and ExtraPieces 0, and list position 0 maps
                // to button 1, position 1 to button 2, and so on up to 22.
                MainModule.Model.UpchargeButton button1 = new MainModule.Model.UpchargeButton();
                button1.ButtonControl = btnUpchargeMore1; button1.LabelDescription = itemMoreName1; button1.LabelPrice = itemMorePrice1; button1.UpchargeID = -1; button1.ExtraPieces = 0;
                itemMoreButtons.Add(button1);

                MainModule.Model.UpchargeButton button2 = new MainModule.Model.UpchargeButton();
                button2.ButtonControl = btnUpchargeMore2; button2.LabelDescription = itemMoreName2; button2.LabelPrice = itemMorePrice2; button2.UpchargeID = -1; button2.ExtraPieces = 0;
                itemMoreButtons.Add(button2);

                MainModule.Model.UpchargeButton button3 = new MainModule.Model.UpchargeButton();
                button3.ButtonControl = btnUpchargeMore3; button3.LabelDescription = itemMoreName3; button3.LabelPrice = itemMorePrice3; button3.UpchargeID = -1; button3.ExtraPieces = 0;
                itemMoreButtons.Add(button3);

                MainModule.Model.UpchargeButton button4 = new MainModule.Model.UpchargeButton();
                button4.ButtonControl = btnUpchargeMore4; button4.LabelDescription = itemMoreName4; button4.LabelPrice = itemMorePrice4; button4.UpchargeID = -1; button4.ExtraPieces = 0;
                itemMoreButtons.Add(button4);

                MainModule.Model.UpchargeButton button5 = new MainModule.Model.UpchargeButton();
                button5.ButtonControl = btnUpchargeMore5; button5.LabelDescription = itemMoreName5; button5.LabelPrice = itemMorePrice5; button5.UpchargeID = -1; button5.ExtraPieces = 0;
                itemMoreButtons.Add(button5);

                MainModule.Model.UpchargeButton button6 = new MainModule.Model.UpchargeButton();
                button6.ButtonControl = btnUpchargeMore6; button6.LabelDescription = itemMoreName6; button6.LabelPrice = itemMorePrice6; button6.UpchargeID = -1; button6.ExtraPieces = 0;
                itemMoreButtons.Add(button6);

                MainModule.Model.UpchargeButton button7 = new MainModule.Model.UpchargeButton();
                button7.ButtonControl = btnUpchargeMore7; button7.LabelDescription = itemMoreName7; button7.LabelPrice = itemMorePrice7; button7.UpchargeID = -1; button7.ExtraPieces = 0;
                itemMoreButtons.Add(button7);

                MainModule.Model.UpchargeButton button8 = new MainModule.Model.UpchargeButton();
                button8.ButtonControl = btnUpchargeMore8; button8.LabelDescription = itemMoreName8; button8.LabelPrice = itemMorePrice8; button8.UpchargeID = -1; button8.ExtraPieces = 0;
                itemMoreButtons.Add(button8);

                MainModule.Model.UpchargeButton button9 = new MainModule.Model.UpchargeButton();
                button9.ButtonControl = btnUpchargeMore9; button9.LabelDescription = itemMoreName9; button9.LabelPrice = itemMorePrice9; button9.UpchargeID = -1; button9.ExtraPieces = 0;
                itemMoreButtons.Add(button9);

                MainModule.Model.UpchargeButton button10 = new MainModule.Model.UpchargeButton();
                button10.ButtonControl = btnUpchargeMore10; button10.LabelDescription = itemMoreName10; button10.LabelPrice = itemMorePrice10; button10.UpchargeID = -1; button10.ExtraPieces = 0;
                itemMoreButtons.Add(button10);

                MainModule.Model.UpchargeButton button11 = new MainModule.Model.UpchargeButton();
                button11.ButtonControl = btnUpchargeMore11; button11.LabelDescription = itemMoreName11; button11.LabelPrice = itemMorePrice11; button11.UpchargeID = -1; button11.ExtraPieces = 0;
                itemMoreButtons.Add(button11);

                MainModule.Model.UpchargeButton button12 = new MainModule.Model.UpchargeButton();
                button12.ButtonControl = btnUpchargeMore12; button12.LabelDescription = itemMoreName12; button12.LabelPrice = itemMorePrice12; button12.UpchargeID = -1; button12.ExtraPieces = 0;
                itemMoreButtons.Add(button12);

                MainModule.Model.UpchargeButton button13 = new MainModule.Model.UpchargeButton();
                button13.ButtonControl = btnUpchargeMore13; button13.LabelDescription = itemMoreName13; button13.LabelPrice = itemMorePrice13; button13.UpchargeID = -1; button13.ExtraPieces = 0;
                itemMoreButtons.Add(button13);

                MainModule.Model.UpchargeButton button14 = new MainModule.Model.UpchargeButton();
                button14.ButtonControl = btnUpchargeMore14; button14.LabelDescription = itemMoreName14; button14.LabelPrice = itemMorePrice14; button14.UpchargeID = -1; button14.ExtraPieces = 0; 
                itemMoreButtons.Add(button14);

                MainModule.Model.UpchargeButton button15 = new MainModule.Model.UpchargeButton();
                button15.ButtonControl = btnUpchargeMore15; button15.LabelDescription = itemMoreName15; button15.LabelPrice = itemMorePrice15; button15.UpchargeID = -1; button15.ExtraPieces = 0;
                itemMoreButtons.Add(button15);

                MainModule.Model.UpchargeButton button16 = new MainModule.Model.UpchargeButton();
                button16.ButtonControl = btnUpchargeMore16; button16.LabelDescription = itemMoreName16; button16.LabelPrice = itemMorePrice16; button16.UpchargeID = -1; button16.ExtraPieces = 0;
                itemMoreButtons.Add(button16);

                MainModule.Model.UpchargeButton button17 = new MainModule.Model.UpchargeButton();
                button17.ButtonControl = btnUpchargeMore17; button17.LabelDescription = itemMoreName17; button17.LabelPrice = itemMorePrice17; button17.UpchargeID = -1; button17.ExtraPieces = 0;
                itemMoreButtons.Add(button17);

                MainModule.Model.UpchargeButton button18 = new MainModule.Model.UpchargeButton();
                button18.ButtonControl = btnUpchargeMore18; button18.LabelDescription = itemMoreName18; button18.LabelPrice = itemMorePrice18; button18.UpchargeID = -1; button18.ExtraPieces = 0;
                itemMoreButtons.Add(button18);

                MainModule.Model.UpchargeButton button19 = new MainModule.Model.UpchargeButton();
                button19.ButtonControl = btnUpchargeMore19; button19.LabelDescription = itemMoreName19; button19.LabelPrice = itemMorePrice19; button19.UpchargeID = -1; button19.ExtraPieces = 0;
                itemMoreButtons.Add(button19);

                MainModule.Model.UpchargeButton button20 = new MainModule.Model.UpchargeButton();
                button20.ButtonControl = btnUpchargeMore20; button20.LabelDescription = itemMoreName20; button20.LabelPrice = itemMorePrice20; button20.UpchargeID = -1; button20.ExtraPieces = 0;
                itemMoreButtons.Add(button20);

                MainModule.Model.UpchargeButton button21 = new MainModule.Model.UpchargeButton();
                button21.ButtonControl = btnUpchargeMore21; button21.LabelDescription = itemMoreName21; button21.LabelPrice = itemMorePrice21; button21.UpchargeID = -1; button21.ExtraPieces = 0;
                itemMoreButtons.Add(button21);

                MainModule.Model.UpchargeButton button22 = new MainModule.Model.UpchargeButton();
                button22.ButtonControl = btnUpchargeMore22; button22.LabelDescription = itemMoreName22; button22.LabelPrice = itemMorePrice22; button22.UpchargeID = -1; button22.ExtraPieces = 0;
                itemMoreButtons.Add(button22);
            }
            catch (Exception ex)
            {
                // If a control reference throws partway through, the list keeps only the slots
                // added before the failure.
                GlobalModules.writeMessageToFile("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Refreshes every upcharge panel for the item button at the 1-based position
        /// parButtonIndex. A value of 0 or less means no item is selected, so the panels are
        /// cleared and left empty.
        /// </summary>
        private void reorganizeEveryUpchargePanelButtons(int parButtonIndex)
        {
            try
            {
                // All panels are reset before anything is refilled, so a group with fewer entries
                // for the new item does not keep labels from the previous item.
                initializeFabricUpchargeButton();
                initializeMisceUpchargeButton();
                initializeColorUpchargeButton();
                initializeAlterUpchargeButton();
                initializeOtherUpchargeButton();
                initializeMoreUpchargeButton();

                // Clears the highlight from every item button before the selected one is marked
                // below.
                resetItemButtonColor();

                // parButtonIndex is 1-based; for example, a value of 3 selects itemButtons[2].
                if (parButtonIndex > 0)
                {
                    // Marks the selected item button in dark cyan so the user can see which item
                    // the panels describe.
                    itemButtons[parButtonIndex - 1].ButtonControl.Background = new SolidColorBrush(Colors.DarkCyan);

                    // The order read, reorganize, assign matters: reorganize replaces
                    // fabricUpchargesByItem with a reduced list, so it needs a fresh copy from
                    // read each time, and assign pages over that reduced list.
                    readFabricUpcharges();
                    reorganizieFabricUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);    //do not delete because it will also use when select item
                    assignFabricsToButton();

                    // Same three steps for the miscellany group, which also carries extra-piece
                    // counts onto its buttons.
                    readMisceUpcharges();
                    reorganizieMisceUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);    //do not delete because it will also use when select item
                    assignMisceToButton();

                    // Colour group; its assign step may also recolour the buttons.
                    readColorUpcharges();
                    reorganizieColorUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);    //do not delete because it will also use when select item
                    assignColorToButton();

                    // Alteration and brand groups follow the same read, reorganize, assign pattern
                    // through their own lists.
                    readAlterUpcharges();
                    reorganizieAlterUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);    //do not delete because it will also use when select item
                    assignAltersToButton();

                    readBrandUpcharges();
                    reorganizieBrandUpchargeButtonByItem(itemButtons[parButtonIndex - 1].ItemID);    //do not delete because it will also use when select item
                    assignBrandsToButton();

                    // Runs last, after every group has been refilled for the selected item.
                    drawOtherImage();
                }
                else
                {
                    // No item is selected; only the button colours are reset, and the panels stay
                    // as the initialize calls above left them.
                    resetItemButtonColor();
                }
            }
            catch (Exception ex)
            {
                // Reached only by exceptions that the called methods do not handle themselves,
                // because each shown callee has its own catch.
                GlobalModules.writeMessageToFile("R - Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("R - Drop Off - reorganizeEveryUpchargePanelButtons : " + ex.Message.ToString());
            }
        }

        //fabric upcharge part
        public void readFabricUpcharges()
        {
            // Assigned before the try, so a failure leaves an empty or partially filled list
            // instead of the previous item's list.
            fabricUpchargesByItem = new List<MainModule.Model.ItemUpchargeTemplate>();
            try
            {
                // Selects only the "Fabric" group and sorts it by DisplayOrder. The group name
                // must match exactly, including case.
                var orderFabricUpcharge = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Fabric").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<MainModule.Model.ItemUpchargeTemplate> proOrderFabricUpcharges = new List<MainModule.Model.ItemUpchargeTemplate>();
                proOrderFabricUpcharges = orderFabricUpcharge.ToList();

                // Each template is copied into a new object, so the price and ID overwrites in
                // reorganizieFabricUpchargeButtonByItem change only these copies and never
                // itemUpchargesTemplate itself.
                for (int dr = 0; dr < proOrderFabricUpcharges.Count; dr++)
                {
                    MainModule.Model.ItemUpchargeTemplate pro = new MainModule.Model.ItemUpchargeTemplate();
                    pro.ID = proOrderFabricUpcharges[dr].ID;
                    pro.Description = proOrderFabricUpcharges[dr].Description;
                    pro.Price = proOrderFabricUpcharges[dr].Price;
                    pro.ExtraPieces = proOrderFabricUpcharges[dr].ExtraPieces;
                    pro.DisplayOrder = proOrderFabricUpcharges[dr].DisplayOrder;
                    pro.DropItemID = proOrderFabricUpcharges[dr].DropItemID;

                    fabricUpchargesByItem.Add(pro);
                }
            }
            catch (Exception ex)
            {
                // On failure the list keeps the copies made before the exception.
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reduces fabricUpchargesByItem to the generic fabric entries, with values overridden for
        /// the item intItemID. For example, if the generic "SILK" costs 3 and item 12 has its own
        /// "SILK" at 5, then after this call for item 12 the single "SILK" entry costs 5.
        /// </summary>
        private void reorganizieFabricUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Generic entries are stored with DropItemID "-1" and keep their DisplayOrder
                // order, which is the order the buttons show them in.
                List<MainModule.Model.ItemUpchargeTemplate> itemUpcharge = fabricUpchargesByItem.Where(_itemUpcharge => _itemUpcharge.DropItemID == "-1").OrderBy(_itemUpcharge => _itemUpcharge.DisplayOrder).ToList();
                // DropItemID is a string, so the item ID is converted to text before the
                // comparison.
                List<MainModule.Model.ItemUpchargeTemplate> itemUpcharges = fabricUpchargesByItem.Where(_itemUpcharge => _itemUpcharge.DropItemID == intItemID.ToString()).OrderBy(_itemUpcharge => _itemUpcharge.ID).ToList();

                // The match is on Description only, and every generic entry with that description
                // is updated. Overrides are applied in ascending ID order, so if two of the item's
                // entries share a description, the one with the higher ID wins.
                for (int y = 0; y < itemUpcharges.Count; y++)
                {
                    MainModule.Model.ItemUpchargeTemplate outer_temp = itemUpcharges[y];

                    foreach (MainModule.Model.ItemUpchargeTemplate item in itemUpcharge)
                    {
                        if (item.Description == outer_temp.Description)
                        {
                            item.Price = outer_temp.Price;
                            item.ItemUpchargeID = outer_temp.ItemUpchargeID;
                        }
                    }
                }

                // Only generic entries survive. An item-specific entry with no generic twin of the
                // same description is dropped, and calling this again without a fresh read finds
                // no item entries left to apply.
                fabricUpchargesByItem = itemUpcharge;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the first page of fabric entries, at most five, on itemFabricButtons and resets
        /// the fabric paging state to page 0.
        /// </summary>
        private void assignFabricsToButton()
        {
            try
            {
                // Paging state is cleared first, so an exception below leaves the count at 0 and
                // not at the previous item's value.
                intCurrentFabricMaxNum = 0;
                intFabricCurrentPageNo = 0;
                int intFabricMaxCount = 0;

                // The cap is five buttons; for example, 8 entries fill 5 buttons, 3 entries fill
                // 3, and 0 entries fill none.
                if (fabricUpchargesByItem.Count > 0 && fabricUpchargesByItem.Count <= 5)
                {
                    intFabricMaxCount = fabricUpchargesByItem.Count;
                }
                else if (fabricUpchargesByItem.Count > 5)
                {
                    intFabricMaxCount = 5;
                }

                // Buttons past intFabricMaxCount are not touched here and keep whatever the panel
                // reset left on them.
                for (int i = 0; i < intFabricMaxCount; i++)
                {
                    // A null Description throws here and ends the loop in the catch, so the
                    // remaining buttons stay unfilled.
                    itemFabricButtons[i].LabelDescription.Text = fabricUpchargesByItem[i].Description.ToString();
                    itemFabricButtons[i].LabelPrice.Content = fabricUpchargesByItem[i].Price.ToString();
                    itemFabricButtons[i].UpchargeID = Convert.ToInt32(fabricUpchargesByItem[i].ID);
                }

                // Stored only after the loop succeeds; it records how many entries have been shown
                // so far.
                intCurrentFabricMaxNum = intFabricMaxCount;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }

        //misce upcharge part
        public void readMisceUpcharges()
        {
            // Works like readFabricUpcharges but for the "Miscellany" group. The list is recreated
            // before the try so that stale entries never survive.
            misceUpchargesByItem = new List<MainModule.Model.ItemUpchargeTemplate>();
            try
            {
                var orderMisceUpcharge = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Miscellany").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<MainModule.Model.ItemUpchargeTemplate> proOrderMisceUpchargeTemplates = new List<MainModule.Model.ItemUpchargeTemplate>();
                proOrderMisceUpchargeTemplates = orderMisceUpcharge.ToList();

                // These are copies again, so the overrides in reorganizieMisceUpchargeButtonByItem
                // leave the shared template list unchanged.
                for (int dr = 0; dr < proOrderMisceUpchargeTemplates.Count; dr++)
                {
                    MainModule.Model.ItemUpchargeTemplate pro = new MainModule.Model.ItemUpchargeTemplate();
                    pro.ID = proOrderMisceUpchargeTemplates[dr].ID;
                    pro.Description = proOrderMisceUpchargeTemplates[dr].Description;
                    pro.Price = proOrderMisceUpchargeTemplates[dr].Price;
                    pro.ExtraPieces = proOrderMisceUpchargeTemplates[dr].ExtraPieces;
                    pro.DisplayOrder = proOrderMisceUpchargeTemplates[dr].DisplayOrder;
                    pro.DropItemID = proOrderMisceUpchargeTemplates[dr].DropItemID;

                    misceUpchargesByItem.Add(pro);
                }
            }
            catch (Exception ex)
            {
                // A partial failure keeps whichever copies were added before the exception.
                GlobalModules.writeMessageToFile("r - Drop Off - readItemUpcharges() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("r - Drop Off - readItemUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same reduction as for fabric: generic entries stay and take the item's values for any
        /// matching Description. The difference is that ExtraPieces is overridden as well as price
        /// and ID.
        /// </summary>
        private void reorganizieMisceUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Generic miscellany entries, in display order.
                List<MainModule.Model.ItemUpchargeTemplate> itemUpcharge = misceUpchargesByItem.Where(_itemUpcharge => _itemUpcharge.DropItemID == "-1").OrderBy(_itemUpcharge => _itemUpcharge.DisplayOrder).ToList();
                // The selected item's own miscellany entries, in ID order, so a later ID overrides
                // an earlier one with the same description.
                List<MainModule.Model.ItemUpchargeTemplate> itemUpcharges = misceUpchargesByItem.Where(_itemUpcharge => _itemUpcharge.DropItemID == intItemID.ToString()).OrderBy(_itemUpcharge => _itemUpcharge.ID).ToList();

                for (int y = 0; y < itemUpcharges.Count; y++)
                {
                    MainModule.Model.ItemUpchargeTemplate outer_temp = itemUpcharges[y];

                    foreach (MainModule.Model.ItemUpchargeTemplate item in itemUpcharge)
                    {
                        if (item.Description == outer_temp.Description)
                        {
                            item.Price = outer_temp.Price;
                            item.ItemUpchargeID = outer_temp.ItemUpchargeID;
                            // Carrying ExtraPieces across lets an item use its own extra piece
                            // count for an upcharge with the same description.
                            item.ExtraPieces = outer_temp.ExtraPieces;
                        }
                    }
                }

                // Item-only entries without a generic twin do not reach the buttons.
                misceUpchargesByItem = itemUpcharge;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieFabricUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
      
        /// <summary>
        /// Puts up to five miscellany entries on itemMisceButtons, including their extra-piece
        /// counts, and resets miscellany paging to page 0.
        /// </summary>
        private void assignMisceToButton()
        {
            try
            {
                intCurrentMisceMaxNum = 0;
                intMisceCurrentPageNo = 0;
                int intMisceMaxCount = 0;

                // Same five-entry cap as fabric: 7 entries fill 5 buttons, 2 entries fill 2.
                if (misceUpchargesByItem.Count > 0 && misceUpchargesByItem.Count <= 5)
                {
                    intMisceMaxCount = misceUpchargesByItem.Count;
                }
                else if (misceUpchargesByItem.Count > 5)
                {
                    intMisceMaxCount = 5;
                }

                for (int i = 0; i < intMisceMaxCount; i++)
                {
                    itemMisceButtons[i].LabelDescription.Text = misceUpchargesByItem[i].Description.ToString();
                    itemMisceButtons[i].LabelPrice.Content = misceUpchargesByItem[i].Price.ToString();
                    itemMisceButtons[i].UpchargeID = Convert.ToInt32(misceUpchargesByItem[i].ID);
                    // Convert.ToInt16 throws if ExtraPieces cannot be converted to a 16-bit
                    // integer. The catch then stops the fill, and intCurrentMisceMaxNum stays 0.
                    itemMisceButtons[i].ExtraPieces = Convert.ToInt16(misceUpchargesByItem[i].ExtraPieces);
                }

                // Set only after all visible buttons are filled.
                intCurrentMisceMaxNum = intMisceMaxCount;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" r - Drop Off - assignFabricsToButton : " + ex.Message.ToString());
            }
        }

        //color upcharge part
        public void readColorUpcharges()
        {
            // Works like the other read methods but for the "Color" group, again copying each
            // template so that later overrides stay local.
            colorUpchargesByItem = new List<MainModule.Model.ItemUpchargeTemplate>();
            try
            {
                var orderColorUpcharge = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<MainModule.Model.ItemUpchargeTemplate> proOrderColorUpchargeTemplates = new List<MainModule.Model.ItemUpchargeTemplate>();
                proOrderColorUpchargeTemplates = orderColorUpcharge.ToList();

                for (int dr = 0; dr < proOrderColorUpchargeTemplates.Count; dr++)
                {
                    MainModule.Model.ItemUpchargeTemplate pro = new MainModule.Model.ItemUpchargeTemplate();
                    pro.ID = proOrderColorUpchargeTemplates[dr].ID;
                    pro.Description = proOrderColorUpchargeTemplates[dr].Description;
                    pro.Price = proOrderColorUpchargeTemplates[dr].Price;
                    pro.ExtraPieces = proOrderColorUpchargeTemplates[dr].ExtraPieces;
                    pro.DisplayOrder = proOrderColorUpchargeTemplates[dr].DisplayOrder;
                    pro.DropItemID = proOrderColorUpchargeTemplates[dr].DropItemID;

                    colorUpchargesByItem.Add(pro);
                }
            }
            catch (Exception ex)
            {
                // The list keeps whatever copies were made before a failure.
                GlobalModules.writeMessageToFile("r - Drop Off - readColorUpcharges() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("r - Drop Off - readColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Keeps the generic colour entries and copies price and ItemUpchargeID from the selected
        /// item's entries with the same description. Unlike miscellany, ExtraPieces is not carried
        /// over.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem(int intItemID)
        {
            try
            {
                // Generic colours sorted by DisplayOrder; this is the order the colour buttons
                // use.
                List<MainModule.Model.ItemUpchargeTemplate> proItemUpcharges = colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == "-1").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ToList();
                // The item's own colours, matched by the string form of intItemID and applied in
                // ID order.
                List<MainModule.Model.ItemUpchargeTemplate> targetItemUpcharges = colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString()).OrderBy(itemUpcharge => itemUpcharge.ID).ToList();

                for (int y = 0; y < targetItemUpcharges.Count; y++)
                {
                    MainModule.Model.ItemUpchargeTemplate outer_temp = targetItemUpcharges[y];

                    foreach (MainModule.Model.ItemUpchargeTemplate item in proItemUpcharges)
                    {
                        if (item.Description == outer_temp.Description)
                        {
                            item.Price = outer_temp.Price;
                            item.ItemUpchargeID = outer_temp.ItemUpchargeID;
                        }
                    }
                }

                // Replaces the group list with the generic entries only, so read must run again
                // before the next call.
                colorUpchargesByItem = proItemUpcharges;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills up to five colour buttons and resets colour paging. For one business name only, it
        /// also paints each button with the colour its description names.
        /// </summary>
        private void assignColorToButton()
        {
            try
            {
                intCurrentColorMaxNum = 0;
                intColorCurrentPageNo = 0;
                int intColorMaxCount = 0;

                // Same cap: 6 colours fill 5 buttons, 4 colours fill 4.
                if (colorUpchargesByItem.Count > 0 && colorUpchargesByItem.Count <= 5)
                {
                    intColorMaxCount = colorUpchargesByItem.Count;
                }
                else if (colorUpchargesByItem.Count > 5)
                {
                    intColorMaxCount = 5;
                }

                for (int i = 0; i < intColorMaxCount; i++)
                {
                    itemColorButtons[i].LabelDescription.Text = colorUpchargesByItem[i].Description.ToString();
                    itemColorButtons[i].LabelPrice.Content = colorUpchargesByItem[i].Price.ToString();
                    itemColorButtons[i].UpchargeID = Convert.ToInt32(colorUpchargesByItem[i].ID);

                    // The comparison is upper-cased on the business side only, while the literal
                    // being searched for is already upper case, so the check ignores case. For any
                    // other business the button background is left unchanged.
                    if (BusinessInfo.BusinessName.ToUpper().Contains("TELLARO"))
                    {
                        //special custom change color appearance issue for Tellaro only
                        if (colorUpchargesByItem[i].Description == "BURGUNDY")
                        {
                            // This description is painted with a substitute colour name instead of
                            // its own text.
                            itemColorButtons[i].ButtonControl.Background = convertColor("Purple");
                        }
                        else if (colorUpchargesByItem[i].Description == "NAVY BLUE")
                        {
                            // This description is also given a substitute colour name.
                            itemColorButtons[i].ButtonControl.Background = convertColor("DARKBLUE");
                        }
                        else
                        {
                            // Every other description is passed to convertColor as the colour name
                            // itself.
                            itemColorButtons[i].ButtonControl.Background = convertColor(colorUpchargesByItem[i].Description.ToString());
                        }
                    }
                }

                // Recorded only once every shown colour button has been filled.
                intCurrentColorMaxNum = intColorMaxCount;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - assignColorsToButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show(" r - Drop Off - assignColorsToButton : " + ex.Message.ToString());
            }
        }
    }
}
