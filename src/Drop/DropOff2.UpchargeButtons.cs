/*
 * Resets four groups of upcharge slots on the drop-off screen: item upcharges, starch patterns,
 * brands and colors, with fifteen fixed slots in each group. Each method first blanks every slot's
 * description and price controls (and, for colors, the swatch panel background). It then empties
 * that group's list and refills it with fifteen UpchargeButton wrappers in slot order, so list
 * index n always refers to slot n+1. Every wrapper bundles the slot's button, description and
 * price controls, and starts with UpchargeID -1 and ExtraPieces 0. The four methods touch separate
 * controls and separate lists, so they can run in any order, but each needs its named controls to
 * exist already. Any exception is written to the log file and shown in a message box instead of
 * being rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Mvvm;
using MainModule.Common;
using System.Windows.Threading;
using System.ServiceProcess;
using Spire.Pdf.Graphics;
using MainModule.Model;
using Path = System.IO.Path;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Puts the fifteen item upcharge slots back to their empty state and rebuilds
        /// itemUpchargeButtons so that it holds exactly one wrapper per slot. It can be called
        /// again at any time: the list is cleared before refilling, so repeated calls never stack
        /// up entries.
        /// </summary>
        private void initializeItemUpchargeButton()
        {
            // Every step below sits in one try block, so an exception ends the reset at that
            // point, is logged and shown, and the caller carries on as if the call had returned
            // normally.
            try
            {
                // The description controls are blanked before the wrappers are rebuilt, so a slot
                // never keeps text from an earlier fill while its wrapper is reset to ID -1. Text
                // is set to an empty string, not null.
                ItemUpchargeName1.Text = "";
                ItemUpchargeName2.Text = "";
                ItemUpchargeName3.Text = "";
                ItemUpchargeName4.Text = "";
                ItemUpchargeName5.Text = "";
                ItemUpchargeName6.Text = "";
                ItemUpchargeName7.Text = "";
                ItemUpchargeName8.Text = "";
                ItemUpchargeName9.Text = "";
                ItemUpchargeName10.Text = "";
                ItemUpchargeName11.Text = "";
                ItemUpchargeName12.Text = "";
                ItemUpchargeName13.Text = "";
                ItemUpchargeName14.Text = "";
                ItemUpchargeName15.Text = "";

                // The price controls are content controls, so they are cleared through Content
                // rather than Text. An empty string leaves the label blank but still holding a
                // string value.
                ItemUpchargePrice1.Content = "";
                ItemUpchargePrice2.Content = "";
                ItemUpchargePrice3.Content = "";
                ItemUpchargePrice4.Content = "";
                ItemUpchargePrice5.Content = "";
                ItemUpchargePrice6.Content = "";
                ItemUpchargePrice7.Content = "";
                ItemUpchargePrice8.Content = "";
                ItemUpchargePrice9.Content = "";
                ItemUpchargePrice10.Content = "";
                ItemUpchargePrice11.Content = "";
                ItemUpchargePrice12.Content = "";
                ItemUpchargePrice13.Content = "";
                ItemUpchargePrice14.Content = "";
                ItemUpchargePrice15.Content = "";

                // The list is emptied before any Add. Without this, a second call would leave 30
                // entries, and index 15 would point back at slot 1 instead of being out of range,
                // so any lookup by index would pick the wrong slot.
                itemUpchargeButtons.Clear();

                // Slot 1 becomes list index 0. Each block below repeats the same five assignments
                // for the next slot number, and the Add order alone decides which index each slot
                // gets.
                UpchargeButton ub = new UpchargeButton();
                // The wrapper holds references to the existing controls, not copies. Later writes
                // through LabelDescription or LabelPrice therefore change what the slot shows on
                // screen.
                ub.ButtonControl = btnItemUpcharge1;
                ub.LabelDescription = ItemUpchargeName1;
                ub.LabelPrice = ItemUpchargePrice1;
                // -1 is the reset ID given to every wrapper here. Together with the blank labels,
                // it is the starting state of a slot before any upcharge is loaded into it.
                ub.UpchargeID = -1;
                // Extra pieces start at zero for every slot, so a freshly reset slot adds no
                // pieces.
                ub.ExtraPieces = 0;
                // After this Add the list count is 1. Each later block raises it by one, reaching
                // 15 after slot 15.
                itemUpchargeButtons.Add(ub);

                UpchargeButton ub2 = new UpchargeButton();
                ub2.ButtonControl = btnItemUpcharge2;
                ub2.LabelDescription = ItemUpchargeName2;
                ub2.LabelPrice = ItemUpchargePrice2;
                ub2.UpchargeID = -1;
                ub2.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub2);

                UpchargeButton ub3 = new UpchargeButton();
                ub3.ButtonControl = btnItemUpcharge3;
                ub3.LabelDescription = ItemUpchargeName3;
                ub3.LabelPrice = ItemUpchargePrice3;
                ub3.UpchargeID = -1;
                ub3.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub3);

                UpchargeButton ub4 = new UpchargeButton();
                ub4.ButtonControl = btnItemUpcharge4;
                ub4.LabelDescription = ItemUpchargeName4;
                ub4.LabelPrice = ItemUpchargePrice4;
                ub4.UpchargeID = -1;
                ub4.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub4);

                UpchargeButton ub5 = new UpchargeButton();
                ub5.ButtonControl = btnItemUpcharge5;
                ub5.LabelDescription = ItemUpchargeName5;
                ub5.LabelPrice = ItemUpchargePrice5;
                ub5.UpchargeID = -1;
                ub5.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub5);

                UpchargeButton ub6 = new UpchargeButton();
                ub6.ButtonControl = btnItemUpcharge6;
                ub6.LabelDescription = ItemUpchargeName6;
                ub6.LabelPrice = ItemUpchargePrice6;
                ub6.UpchargeID = -1;
                ub6.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub6);

                UpchargeButton ub7 = new UpchargeButton();
                ub7.ButtonControl = btnItemUpcharge7;
                ub7.LabelDescription = ItemUpchargeName7;
                ub7.LabelPrice = ItemUpchargePrice7;
                ub7.UpchargeID = -1;
                ub7.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub7);

                UpchargeButton ub8 = new UpchargeButton();
                ub8.ButtonControl = btnItemUpcharge8;
                ub8.LabelDescription = ItemUpchargeName8;
                ub8.LabelPrice = ItemUpchargePrice8;
                ub8.UpchargeID = -1;
                ub8.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub8);

                UpchargeButton ub9 = new UpchargeButton();
                ub9.ButtonControl = btnItemUpcharge9;
                ub9.LabelDescription = ItemUpchargeName9;
                ub9.LabelPrice = ItemUpchargePrice9;
                ub9.UpchargeID = -1;
                ub9.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub9);

                // From slot 10 onward the variable suffix and control numbers have two digits, but
                // the mapping is unchanged: slot 10 goes to index 9.
                UpchargeButton ub10 = new UpchargeButton();
                ub10.ButtonControl = btnItemUpcharge10;
                ub10.LabelDescription = ItemUpchargeName10;
                ub10.LabelPrice = ItemUpchargePrice10;
                ub10.UpchargeID = -1;
                ub10.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub10);

                UpchargeButton ub11 = new UpchargeButton();
                ub11.ButtonControl = btnItemUpcharge11;
                ub11.LabelDescription = ItemUpchargeName11;
                ub11.LabelPrice = ItemUpchargePrice11;
                ub11.UpchargeID = -1;
                ub11.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub11);

                UpchargeButton ub12 = new UpchargeButton();
                ub12.ButtonControl = btnItemUpcharge12;
                ub12.LabelDescription = ItemUpchargeName12;
                ub12.LabelPrice = ItemUpchargePrice12;
                ub12.UpchargeID = -1;
                ub12.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub12);

                UpchargeButton ub13 = new UpchargeButton();
                ub13.ButtonControl = btnItemUpcharge13;
                ub13.LabelDescription = ItemUpchargeName13;
                ub13.LabelPrice = ItemUpchargePrice13;
                ub13.UpchargeID = -1;
                ub13.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub13);

                UpchargeButton ub14 = new UpchargeButton();
                ub14.ButtonControl = btnItemUpcharge14;
                ub14.LabelDescription = ItemUpchargeName14;
                ub14.LabelPrice = ItemUpchargePrice14;
                ub14.UpchargeID = -1;
                ub14.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub14);

                // This is the last slot. Once it is added, itemUpchargeButtons holds 15 entries,
                // indexes 0 to 14, matching slots 1 to 15.
                UpchargeButton ub15 = new UpchargeButton();
                ub15.ButtonControl = btnItemUpcharge15;
                ub15.LabelDescription = ItemUpchargeName15;
                ub15.LabelPrice = ItemUpchargePrice15;
                ub15.UpchargeID = -1;
                ub15.ExtraPieces = 0;
                itemUpchargeButtons.Add(ub15);

            }
            catch (Exception ex)
            {
                // The message is written to the file before the message box opens. Because
                // MessageBox.Show blocks until it is dismissed, the log entry exists even while
                // the dialog is still waiting. If the throw came partway through, the list keeps
                // only the wrappers added before it. For example, a throw while building slot 4
                // leaves 3 entries.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
                // The same text appears in the dialog. The method-name prefix tells which of the
                // four reset routines failed.
                MessageBox.Show("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Does for the starch pattern slots what the item upcharge reset does: it blanks fifteen
        /// description and price controls and rebuilds itemStarchPatternButtons with one wrapper
        /// per slot, in slot order.
        /// </summary>
        private void initializeStarchPatternUpchargeButton()
        {
            // As in the other resets, a failure anywhere below stops the rebuild where it happened
            // and is reported, not propagated.
            try
            {
                // The starch descriptions are blanked first, so stale text never stays next to a
                // wrapper whose ID has been reset to -1.
                ItemStarchName1.Text = "";
                ItemStarchName2.Text = "";
                ItemStarchName3.Text = "";
                ItemStarchName4.Text = "";
                ItemStarchName5.Text = "";
                ItemStarchName6.Text = "";
                ItemStarchName7.Text = "";
                ItemStarchName8.Text = "";
                ItemStarchName9.Text = "";
                ItemStarchName10.Text = "";
                ItemStarchName11.Text = "";
                ItemStarchName12.Text = "";
                ItemStarchName13.Text = "";
                ItemStarchName14.Text = "";
                ItemStarchName15.Text = "";

                // The starch prices are cleared through Content, because these are content
                // controls rather than text controls.
                ItemStarchPrice1.Content = "";
                ItemStarchPrice2.Content = "";
                ItemStarchPrice3.Content = "";
                ItemStarchPrice4.Content = "";
                ItemStarchPrice5.Content = "";
                ItemStarchPrice6.Content = "";
                ItemStarchPrice7.Content = "";
                ItemStarchPrice8.Content = "";
                ItemStarchPrice9.Content = "";
                ItemStarchPrice10.Content = "";
                ItemStarchPrice11.Content = "";
                ItemStarchPrice12.Content = "";
                ItemStarchPrice13.Content = "";
                ItemStarchPrice14.Content = "";
                ItemStarchPrice15.Content = "";

                // Clearing first keeps the count at 15 across repeated calls. Two calls without it
                // would give 30 entries, with indexes 15 to 29 pointing back at slots 1 to 15.
                itemStarchPatternButtons.Clear();

                // Starch slot 1 maps to index 0 of itemStarchPatternButtons. The blocks that
                // follow keep that n to n-1 mapping up to slot 15.
                UpchargeButton ub = new UpchargeButton();
                ub.ButtonControl = btnItemStarch1;
                ub.LabelDescription = ItemStarchName1;
                ub.LabelPrice = ItemStarchPrice1;
                // Same reset values as the other groups: ID -1 and no extra pieces.
                ub.UpchargeID = -1;
                ub.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub);

                UpchargeButton ub2 = new UpchargeButton();
                ub2.ButtonControl = btnItemStarch2;
                ub2.LabelDescription = ItemStarchName2;
                ub2.LabelPrice = ItemStarchPrice2;
                ub2.UpchargeID = -1;
                ub2.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub2);

                UpchargeButton ub3 = new UpchargeButton();
                ub3.ButtonControl = btnItemStarch3;
                ub3.LabelDescription = ItemStarchName3;
                ub3.LabelPrice = ItemStarchPrice3;
                ub3.UpchargeID = -1;
                ub3.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub3);

                UpchargeButton ub4 = new UpchargeButton();
                ub4.ButtonControl = btnItemStarch4;
                ub4.LabelDescription = ItemStarchName4;
                ub4.LabelPrice = ItemStarchPrice4;
                ub4.UpchargeID = -1;
                ub4.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub4);

                UpchargeButton ub5 = new UpchargeButton();
                ub5.ButtonControl = btnItemStarch5;
                ub5.LabelDescription = ItemStarchName5;
                ub5.LabelPrice = ItemStarchPrice5;
                ub5.UpchargeID = -1;
                ub5.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub5);

                UpchargeButton ub6 = new UpchargeButton();
                ub6.ButtonControl = btnItemStarch6;
                ub6.LabelDescription = ItemStarchName6;
                ub6.LabelPrice = ItemStarchPrice6;
                ub6.UpchargeID = -1;
                ub6.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub6);

                UpchargeButton ub7 = new UpchargeButton();
                ub7.ButtonControl = btnItemStarch7;
                ub7.LabelDescription = ItemStarchName7;
                ub7.LabelPrice = ItemStarchPrice7;
                ub7.UpchargeID = -1;
                ub7.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub7);

                UpchargeButton ub8 = new UpchargeButton();
                ub8.ButtonControl = btnItemStarch8;
                ub8.LabelDescription = ItemStarchName8;
                ub8.LabelPrice = ItemStarchPrice8;
                ub8.UpchargeID = -1;
                ub8.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub8);

                UpchargeButton ub9 = new UpchargeButton();
                ub9.ButtonControl = btnItemStarch9;
                ub9.LabelDescription = ItemStarchName9;
                ub9.LabelPrice = ItemStarchPrice9;
                ub9.UpchargeID = -1;
                ub9.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub9);

                UpchargeButton ub10 = new UpchargeButton();
                ub10.ButtonControl = btnItemStarch10;
                ub10.LabelDescription = ItemStarchName10;
                ub10.LabelPrice = ItemStarchPrice10;
                ub10.UpchargeID = -1;
                ub10.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub10);

                UpchargeButton ub11 = new UpchargeButton();
                ub11.ButtonControl = btnItemStarch11;
                ub11.LabelDescription = ItemStarchName11;
                ub11.LabelPrice = ItemStarchPrice11;
                ub11.UpchargeID = -1;
                ub11.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub11);

                UpchargeButton ub12 = new UpchargeButton();
                ub12.ButtonControl = btnItemStarch12;
                ub12.LabelDescription = ItemStarchName12;
                ub12.LabelPrice = ItemStarchPrice12;
                ub12.UpchargeID = -1;
                ub12.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub12);

                UpchargeButton ub13 = new UpchargeButton();
                ub13.ButtonControl = btnItemStarch13;
                ub13.LabelDescription = ItemStarchName13;
                ub13.LabelPrice = ItemStarchPrice13;
                ub13.UpchargeID = -1;
                ub13.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub13);

                UpchargeButton ub14 = new UpchargeButton();
                ub14.ButtonControl = btnItemStarch14;
                ub14.LabelDescription = ItemStarchName14;
                ub14.LabelPrice = ItemStarchPrice14;
                ub14.UpchargeID = -1;
                ub14.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub14);

                // Final starch slot. After this Add the list holds 15 entries, indexes 0 to 14.
                UpchargeButton ub15 = new UpchargeButton();
                ub15.ButtonControl = btnItemStarch15;
                ub15.LabelDescription = ItemStarchName15;
                ub15.LabelPrice = ItemStarchPrice15;
                ub15.UpchargeID = -1;
                ub15.ExtraPieces = 0;
                itemStarchPatternButtons.Add(ub15);
            }
            catch (Exception ex)
            {
                // Logged under this method's own name, so a failure here can be told apart from
                // one in the item, brand or color reset.
                GlobalModules.writeMessageToFile("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen brand slots: it clears their description and price controls, then
        /// refills itemBrandButtons with one wrapper per slot, in slot order.
        /// </summary>
        private void initializeBrandUpchargeButton()
        {
            // Exceptions are caught below, so a missing brand control stops the rebuild without
            // leaving this method.
            try
            {
                // Brand names are cleared before the list is rebuilt, so the visible slots and the
                // reset wrappers agree.
                ItemBrandName1.Text = "";
                ItemBrandName2.Text = "";
                ItemBrandName3.Text = "";
                ItemBrandName4.Text = "";
                ItemBrandName5.Text = "";
                ItemBrandName6.Text = "";
                ItemBrandName7.Text = "";
                ItemBrandName8.Text = "";
                ItemBrandName9.Text = "";
                ItemBrandName10.Text = "";
                ItemBrandName11.Text = "";
                ItemBrandName12.Text = "";
                ItemBrandName13.Text = "";
                ItemBrandName14.Text = "";
                ItemBrandName15.Text = "";

                // Brand prices are cleared through Content with an empty string, the same as the
                // other price controls.
                ItemBrandPrice1.Content = "";
                ItemBrandPrice2.Content = "";
                ItemBrandPrice3.Content = "";
                ItemBrandPrice4.Content = "";
                ItemBrandPrice5.Content = "";
                ItemBrandPrice6.Content = "";
                ItemBrandPrice7.Content = "";
                ItemBrandPrice8.Content = "";
                ItemBrandPrice9.Content = "";
                ItemBrandPrice10.Content = "";
                ItemBrandPrice11.Content = "";
                ItemBrandPrice12.Content = "";
                ItemBrandPrice13.Content = "";
                ItemBrandPrice14.Content = "";
                ItemBrandPrice15.Content = "";

                // Without this Clear, each extra call would add another fifteen brand wrappers,
                // and the count would no longer match the fifteen slots.
                itemBrandButtons.Clear();

                // Brand slot 1 maps to index 0, and each later block adds the next slot at the
                // next index.
                UpchargeButton ub = new UpchargeButton();
                ub.ButtonControl = btnItemBrand1;
                ub.LabelDescription = ItemBrandName1;
                ub.LabelPrice = ItemBrandPrice1;
                // Reset values match the other groups: ID -1 and zero extra pieces.
                ub.UpchargeID = -1;
                ub.ExtraPieces = 0;
                itemBrandButtons.Add(ub);

                UpchargeButton ub2 = new UpchargeButton();
                ub2.ButtonControl = btnItemBrand2;
                ub2.LabelDescription = ItemBrandName2;
                ub2.LabelPrice = ItemBrandPrice2;
                ub2.UpchargeID = -1;
                ub2.ExtraPieces = 0;
                itemBrandButtons.Add(ub2);

                UpchargeButton ub3 = new UpchargeButton();
                ub3.ButtonControl = btnItemBrand3;
                ub3.LabelDescription = ItemBrandName3;
                ub3.LabelPrice = ItemBrandPrice3;
                ub3.UpchargeID = -1;
                ub3.ExtraPieces = 0;
                itemBrandButtons.Add(ub3);

                UpchargeButton ub4 = new UpchargeButton();
                ub4.ButtonControl = btnItemBrand4;
                ub4.LabelDescription = ItemBrandName4;
                ub4.LabelPrice = ItemBrandPrice4;
                ub4.UpchargeID = -1;
                ub4.ExtraPieces = 0;
                itemBrandButtons.Add(ub4);

                UpchargeButton ub5 = new UpchargeButton();
                ub5.ButtonControl = btnItemBrand5;
                ub5.LabelDescription = ItemBrandName5;
                ub5.LabelPrice = ItemBrandPrice5;
                ub5.UpchargeID = -1;
                ub5.ExtraPieces = 0;
                itemBrandButtons.Add(ub5);

                UpchargeButton ub6 = new UpchargeButton();
                ub6.ButtonControl = btnItemBrand6;
                ub6.LabelDescription = ItemBrandName6;
                ub6.LabelPrice = ItemBrandPrice6;
                ub6.UpchargeID = -1;
                ub6.ExtraPieces = 0;
                itemBrandButtons.Add(ub6);

                UpchargeButton ub7 = new UpchargeButton();
                ub7.ButtonControl = btnItemBrand7;
                ub7.LabelDescription = ItemBrandName7;
                ub7.LabelPrice = ItemBrandPrice7;
                ub7.UpchargeID = -1;
                ub7.ExtraPieces = 0;
                itemBrandButtons.Add(ub7);

                UpchargeButton ub8 = new UpchargeButton();
                ub8.ButtonControl = btnItemBrand8;
                ub8.LabelDescription = ItemBrandName8;
                ub8.LabelPrice = ItemBrandPrice8;
                ub8.UpchargeID = -1;
                ub8.ExtraPieces = 0;
                itemBrandButtons.Add(ub8);

                UpchargeButton ub9 = new UpchargeButton();
                ub9.ButtonControl = btnItemBrand9;
                ub9.LabelDescription = ItemBrandName9;
                ub9.LabelPrice = ItemBrandPrice9;
                ub9.UpchargeID = -1;
                ub9.ExtraPieces = 0;
                itemBrandButtons.Add(ub9);

                UpchargeButton ub10 = new UpchargeButton();
                ub10.ButtonControl = btnItemBrand10;
                ub10.LabelDescription = ItemBrandName10;
                ub10.LabelPrice = ItemBrandPrice10;
                ub10.UpchargeID = -1;
                ub10.ExtraPieces = 0;
                itemBrandButtons.Add(ub10);

                UpchargeButton ub11 = new UpchargeButton();
                ub11.ButtonControl = btnItemBrand11;
                ub11.LabelDescription = ItemBrandName11;
                ub11.LabelPrice = ItemBrandPrice11;
                ub11.UpchargeID = -1;
                ub11.ExtraPieces = 0;
                itemBrandButtons.Add(ub11);

                UpchargeButton ub12 = new UpchargeButton();
                ub12.ButtonControl = btnItemBrand12;
                ub12.LabelDescription = ItemBrandName12;
                ub12.LabelPrice = ItemBrandPrice12;
                ub12.UpchargeID = -1;
                ub12.ExtraPieces = 0;
                itemBrandButtons.Add(ub12);

                UpchargeButton ub13 = new UpchargeButton();
                ub13.ButtonControl = btnItemBrand13;
                ub13.LabelDescription = ItemBrandName13;
                ub13.LabelPrice = ItemBrandPrice13;
                ub13.UpchargeID = -1;
                ub13.ExtraPieces = 0;
                itemBrandButtons.Add(ub13);

                UpchargeButton ub14 = new UpchargeButton();
                ub14.ButtonControl = btnItemBrand14;
                ub14.LabelDescription = ItemBrandName14;
                ub14.LabelPrice = ItemBrandPrice14;
                ub14.UpchargeID = -1;
                ub14.ExtraPieces = 0;
                itemBrandButtons.Add(ub14);

                // Last brand slot. The list now has 15 entries, unless an earlier step threw.
                UpchargeButton ub15 = new UpchargeButton();
                ub15.ButtonControl = btnItemBrand15;
                ub15.LabelDescription = ItemBrandName15;
                ub15.LabelPrice = ItemBrandPrice15;
                ub15.UpchargeID = -1;
                ub15.ExtraPieces = 0;
                itemBrandButtons.Add(ub15);
            }
            catch (Exception ex)
            {
                // On failure the list keeps only the brand wrappers added before the throw, and
                // the message names this method.
                GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen color slots and rebuilds itemColorButtons. Unlike the other three
        /// groups, each color slot also has a panel whose background is cleared and whose reference
        /// is stored on the wrapper.
        /// </summary>
        private void initializeColorUpchargeButton()
        {
            // A failure anywhere below, including while clearing the panels, is logged and shown
            // instead of being rethrown.
            try
            {
                // Color names are blanked first, like the other description controls.
                ItemColorName1.Text = "";
                ItemColorName2.Text = "";
                ItemColorName3.Text = "";
                ItemColorName4.Text = "";
                ItemColorName5.Text = "";
                ItemColorName6.Text = "";
                ItemColorName7.Text = "";
                ItemColorName8.Text = "";
                ItemColorName9.Text = "";
                ItemColorName10.Text = "";
                ItemColorName11.Text = "";
                ItemColorName12.Text = "";
                ItemColorName13.Text = "";
                ItemColorName14.Text = "";
                ItemColorName15.Text = "";

                // Color prices are cleared through Content, like the other price labels.
                ItemColorPrice1.Content = "";
                ItemColorPrice2.Content = "";
                ItemColorPrice3.Content = "";
                ItemColorPrice4.Content = "";
                ItemColorPrice5.Content = "";
                ItemColorPrice6.Content = "";
                ItemColorPrice7.Content = "";
                ItemColorPrice8.Content = "";
                ItemColorPrice9.Content = "";
                ItemColorPrice10.Content = "";
                ItemColorPrice11.Content = "";
                ItemColorPrice12.Content = "";
                ItemColorPrice13.Content = "";
                ItemColorPrice14.Content = "";
                ItemColorPrice15.Content = "";

                // Setting Background to null leaves each swatch panel with no brush, so it draws
                // nothing until a color is assigned. In WPF, a panel with a null background also
                // does not take mouse hits on its empty areas.
                ItemColorPanel1.Background = null;
                ItemColorPanel2.Background = null;
                ItemColorPanel3.Background = null;
                ItemColorPanel4.Background = null;
                ItemColorPanel5.Background = null;
                ItemColorPanel6.Background = null;
                ItemColorPanel7.Background = null;
                ItemColorPanel8.Background = null;
                ItemColorPanel9.Background = null;
                ItemColorPanel10.Background = null;
                ItemColorPanel11.Background = null;
                ItemColorPanel12.Background = null;
                ItemColorPanel13.Background = null;
                ItemColorPanel14.Background = null;
                ItemColorPanel15.Background = null;

                // Emptied before refilling, so index n-1 keeps pointing at color slot n no matter
                // how many times the reset runs.
                itemColorButtons.Clear();

                // Color slot 1 maps to index 0. Each color block sets six members instead of five
                // because it also stores the panel.
                UpchargeButton ub = new UpchargeButton();
                ub.ButtonControl = btnItemColor1;
                ub.LabelDescription = ItemColorName1;
                ub.LabelPrice = ItemColorPrice1;
                // This group is the only one here that sets PanelColor, which gives later code a
                // way to recolor the swatch through the wrapper.
                ub.PanelColor = ItemColorPanel1;
                // The same reset values as the other groups: ID -1 and zero extra pieces.
                ub.UpchargeID = -1;
                ub.ExtraPieces = 0;
                itemColorButtons.Add(ub);

                UpchargeButton ub2 = new UpchargeButton();
                ub2.ButtonControl = btnItemColor2;
                ub2.LabelDescription = ItemColorName2;
                ub2.LabelPrice = ItemColorPrice2;
                ub2.PanelColor = ItemColorPanel2;
                ub2.UpchargeID = -1;
                ub2.ExtraPieces = 0;
                itemColorButtons.Add(ub2);

                UpchargeButton ub3 = new UpchargeButton();
                ub3.ButtonControl = btnItemColor3;
                ub3.LabelDescription = ItemColorName3;
                ub3.LabelPrice = ItemColorPrice3;
                ub3.PanelColor = ItemColorPanel3;
                ub3.UpchargeID = -1;
                ub3.ExtraPieces = 0;
                itemColorButtons.Add(ub3);

                UpchargeButton ub4 = new UpchargeButton();
                ub4.ButtonControl = btnItemColor4;
                ub4.LabelDescription = ItemColorName4;
                ub4.LabelPrice = ItemColorPrice4;
                ub4.PanelColor = ItemColorPanel4;
                ub4.UpchargeID = -1;
                ub4.ExtraPieces = 0;
                itemColorButtons.Add(ub4);

                UpchargeButton ub5 = new UpchargeButton();
                ub5.ButtonControl = btnItemColor5;
                ub5.LabelDescription = ItemColorName5;
                ub5.LabelPrice = ItemColorPrice5;
                ub5.PanelColor = ItemColorPanel5;
                ub5.UpchargeID = -1;
                ub5.ExtraPieces = 0;
                itemColorButtons.Add(ub5);

                UpchargeButton ub6 = new UpchargeButton();
                ub6.ButtonControl = btnItemColor6;
                ub6.LabelDescription = ItemColorName6;
                ub6.LabelPrice = ItemColorPrice6;
                ub6.PanelColor = ItemColorPanel6;
                ub6.UpchargeID = -1;
                ub6.ExtraPieces = 0;
                itemColorButtons.Add(ub6);

                UpchargeButton ub7 = new UpchargeButton();
                ub7.ButtonControl = btnItemColor7;
                ub7.LabelDescription = ItemColorName7;
                ub7.LabelPrice = ItemColorPrice7;
                ub7.PanelColor = ItemColorPanel7;
                ub7.UpchargeID = -1;
                ub7.ExtraPieces = 0;
                itemColorButtons.Add(ub7);

                UpchargeButton ub8 = new UpchargeButton();
                ub8.ButtonControl = btnItemColor8;
                ub8.LabelDescription = ItemColorName8;
                ub8.LabelPrice = ItemColorPrice8;
                ub8.PanelColor = ItemColorPanel8;
                ub8.UpchargeID = -1;
                ub8.ExtraPieces = 0;
                itemColorButtons.Add(ub8);

                UpchargeButton ub9 = new UpchargeButton();
                ub9.ButtonControl = btnItemColor9;
                ub9.LabelDescription = ItemColorName9;
                ub9.LabelPrice = ItemColorPrice9;
                ub9.PanelColor = ItemColorPanel9;
                ub9.UpchargeID = -1;
                ub9.ExtraPieces = 0;
                itemColorButtons.Add(ub9);

                UpchargeButton ub10 = new UpchargeButton();
                ub10.ButtonControl = btnItemColor10;
                ub10.LabelDescription = ItemColorName10;
                ub10.LabelPrice = ItemColorPrice10;
                ub10.PanelColor = ItemColorPanel10;
                ub10.UpchargeID = -1;
                ub10.ExtraPieces = 0;
                itemColorButtons.Add(ub10);

                UpchargeButton ub11 = new UpchargeButton();
                ub11.ButtonControl = btnItemColor11;
                ub11.LabelDescription = ItemColorName11;
                ub11.LabelPrice = ItemColorPrice11;
                ub11.PanelColor = ItemColorPanel11;
                ub11.UpchargeID = -1;
                ub11.ExtraPieces = 0;
                itemColorButtons.Add(ub11);

                UpchargeButton ub12 = new UpchargeButton();
                ub12.ButtonControl = btnItemColor12;
                ub12.LabelDescription = ItemColorName12;
                ub12.LabelPrice = ItemColorPrice12;
                ub12.PanelColor = ItemColorPanel12;
                ub12.UpchargeID = -1;
                ub12.ExtraPieces = 0;
                itemColorButtons.Add(ub12);

                UpchargeButton ub13 = new UpchargeButton();
                ub13.ButtonControl = btnItemColor13;
                ub13.LabelDescription = ItemColorName13;
                ub13.LabelPrice = ItemColorPrice13;
                ub13.PanelColor = ItemColorPanel13;
                ub13.UpchargeID = -1;
                ub13.ExtraPieces = 0;
                itemColorButtons.Add(ub13);

                UpchargeButton ub14 = new UpchargeButton();
                ub14.ButtonControl = btnItemColor14;
                ub14.LabelDescription = ItemColorName14;
                ub14.LabelPrice = ItemColorPrice14;
                ub14.PanelColor = ItemColorPanel14;
                ub14.UpchargeID = -1;
                ub14.ExtraPieces = 0;
                itemColorButtons.Add(ub14);

                // Final color slot, with its panel attached. After this Add the list holds 15
                // wrappers.
                UpchargeButton ub15 = new UpchargeButton();
                ub15.ButtonControl = btnItemColor15;
                ub15.LabelDescription = ItemColorName15;
                ub15.LabelPrice = ItemColorPrice15;
                ub15.PanelColor = ItemColorPanel15;
                ub15.UpchargeID = -1;
                ub15.ExtraPieces = 0;
                itemColorButtons.Add(ub15);

            }
            catch (Exception ex)
            {
                // Logged with this method's name. If the throw happened while the panels were
                // being cleared, the list has already been left empty and stays that way.
                GlobalModules.writeMessageToFile("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
            }
        }
    }
}
