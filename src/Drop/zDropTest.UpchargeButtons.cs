/*
 * Resets four groups of on-screen upcharge slots (both-item upcharges and colors, item upcharges,
 * starch patterns and brands) to an empty state and rebuilds the list that ties each slot's
 * controls together. Each method first blanks the slot's description text and price content, then
 * clears its list and adds one UpchargeButton per slot in slot order, so list index i always
 * refers to slot i+1. Every rebuilt entry starts with UpchargeID -1 and ExtraPieces 0, and these
 * values stay until other code overwrites them. The named controls are the fields WPF assigns in
 * InitializeComponent, so these methods must run after it. Any exception is written to the log
 * file and shown in a message box instead of being rethrown.
 */
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using System;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO.Ports;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {

        /// <summary>
        /// Builds the two eight-slot groups for the both-item panel, the upcharge slots and the
        /// color slots, leaving each group blank with an eight-entry list.
        /// </summary>
        private void initializeBothUpchargeButton()
        {
            // One try covers both groups, so a failure in the upcharge part also skips the whole
            // color part.
            try
            {
                // Clearing the visible text here means a slot not filled again later shows
                // nothing, instead of a name left over from the previous item.
                bothItemUpchargeName1.Text = "";
                bothItemUpchargeName2.Text = "";
                bothItemUpchargeName3.Text = "";
                bothItemUpchargeName4.Text = "";
                bothItemUpchargeName5.Text = "";
                bothItemUpchargeName6.Text = "";
                bothItemUpchargeName7.Text = "";
                bothItemUpchargeName8.Text = "";

                // Prices are set through Content rather than Text, so these are content controls;
                // an empty string leaves them visibly blank.
                bothItemUpchargePrice1.Content = "";
                bothItemUpchargePrice2.Content = "";
                bothItemUpchargePrice3.Content = "";
                bothItemUpchargePrice4.Content = "";
                bothItemUpchargePrice5.Content = "";
                bothItemUpchargePrice6.Content = "";
                bothItemUpchargePrice7.Content = "";
                bothItemUpchargePrice8.Content = "";

                // Clear must come before the Adds. Without it a second call would append to the
                // old entries, so the list would hold 16 entries and indices 8 to 15 would point
                // at the same controls again.
                itemBothItemUpchargeButtons.Clear();
                // Entry order fixes the mapping: index 0 is slot 1 and index 7 is slot 8, so valid
                // indices run 0 to 7.
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge1, LabelDescription = bothItemUpchargeName1, LabelPrice = bothItemUpchargePrice1, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge2, LabelDescription = bothItemUpchargeName2, LabelPrice = bothItemUpchargePrice2, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge3, LabelDescription = bothItemUpchargeName3, LabelPrice = bothItemUpchargePrice3, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge4, LabelDescription = bothItemUpchargeName4, LabelPrice = bothItemUpchargePrice4, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge5, LabelDescription = bothItemUpchargeName5, LabelPrice = bothItemUpchargePrice5, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge6, LabelDescription = bothItemUpchargeName6, LabelPrice = bothItemUpchargePrice6, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge7, LabelDescription = bothItemUpchargeName7, LabelPrice = bothItemUpchargePrice7, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemUpcharge8, LabelDescription = bothItemUpchargeName8, LabelPrice = bothItemUpchargePrice8, UpchargeID = -1, ExtraPieces = 0 });

                // The color group is reset the same way, but it is kept in its own list so color
                // choices and upcharge choices can be looked up separately.
                bothItemColorName1.Text = "";
                bothItemColorName2.Text = "";
                bothItemColorName3.Text = "";
                bothItemColorName4.Text = "";
                bothItemColorName5.Text = "";
                bothItemColorName6.Text = "";
                bothItemColorName7.Text = "";
                bothItemColorName8.Text = "";

                // Blanks the color prices the same way the upcharge prices were blanked above.
                bothItemColorPrice1.Content = "";
                bothItemColorPrice2.Content = "";
                bothItemColorPrice3.Content = "";
                bothItemColorPrice4.Content = "";
                bothItemColorPrice5.Content = "";
                bothItemColorPrice6.Content = "";
                bothItemColorPrice7.Content = "";
                bothItemColorPrice8.Content = "";

                // Like the upcharge list, this is cleared first so that repeated calls keep
                // exactly eight color entries.
                itemBothItemColorButtons.Clear();
                // Color entries also carry PanelColor, the panel for that slot; the upcharge
                // entries above leave this property at its default.
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor1, LabelDescription = bothItemColorName1, PanelColor = bothItemColorPanel1, LabelPrice = bothItemColorPrice1, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor2, LabelDescription = bothItemColorName2, PanelColor = bothItemColorPanel2, LabelPrice = bothItemColorPrice2, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor3, LabelDescription = bothItemColorName3, PanelColor = bothItemColorPanel3, LabelPrice = bothItemColorPrice3, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor4, LabelDescription = bothItemColorName4, PanelColor = bothItemColorPanel4, LabelPrice = bothItemColorPrice4, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor5, LabelDescription = bothItemColorName5, PanelColor = bothItemColorPanel5, LabelPrice = bothItemColorPrice5, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor6, LabelDescription = bothItemColorName6, PanelColor = bothItemColorPanel6, LabelPrice = bothItemColorPrice6, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor7, LabelDescription = bothItemColorName7, PanelColor = bothItemColorPanel7, LabelPrice = bothItemColorPrice7, UpchargeID = -1, ExtraPieces = 0 });
                itemBothItemColorButtons.Add(new UpchargeButton() { ButtonControl = btnBothItemColor8, LabelDescription = bothItemColorName8, PanelColor = bothItemColorPanel8, LabelPrice = bothItemColorPrice8, UpchargeID = -1, ExtraPieces = 0 });
            }
            catch (Exception e)
            {
                // The prefix names the screen and the method, so a logged line points straight to
                // this routine. If the exception came partway through, the lists keep only the
                // entries added before it.
                GlobalModules.writeMessageToFile("Drop Off - initializeBothUpchargeButton : " + e.Message.ToString());
                // Shows the same text to the user. The method then returns normally, so the caller
                // carries on with whatever partial state was built.
                System.Windows.MessageBox.Show("Drop Off - initializeBothUpchargeButton : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the fifteen item-upcharge slots: it blanks their text and prices and rebuilds
        /// itemUpchargeButtons with one entry per slot.
        /// </summary>
        private void initializeItemUpchargeButton()
        {
            try
            {

                // Blanking all fifteen names means an item with fewer upcharges, say 4, leaves
                // slots 5 to 15 empty instead of showing stale names.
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
                
                // Price content is blanked in the same slot order as the names, so a slot's name
                // and price are always cleared together.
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

                // Clearing first keeps the count at exactly fifteen, whether this is the first
                // call or a later one.
                itemUpchargeButtons.Clear();

                // Index 0 maps to slot 1; the last Add puts slot 15 at index 14, so callers
                // indexing this list must stay within 0 to 14.
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge1, LabelDescription = ItemUpchargeName1, LabelPrice = ItemUpchargePrice1, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge2, LabelDescription = ItemUpchargeName2, LabelPrice = ItemUpchargePrice2, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge3, LabelDescription = ItemUpchargeName3, LabelPrice = ItemUpchargePrice3, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge4, LabelDescription = ItemUpchargeName4, LabelPrice = ItemUpchargePrice4, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge5, LabelDescription = ItemUpchargeName5, LabelPrice = ItemUpchargePrice5, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge6, LabelDescription = ItemUpchargeName6, LabelPrice = ItemUpchargePrice6, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge7, LabelDescription = ItemUpchargeName7, LabelPrice = ItemUpchargePrice7, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge8, LabelDescription = ItemUpchargeName8, LabelPrice = ItemUpchargePrice8, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge9, LabelDescription = ItemUpchargeName9, LabelPrice = ItemUpchargePrice9, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge10, LabelDescription = ItemUpchargeName10, LabelPrice = ItemUpchargePrice10, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge11, LabelDescription = ItemUpchargeName11, LabelPrice = ItemUpchargePrice11, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge12, LabelDescription = ItemUpchargeName12, LabelPrice = ItemUpchargePrice12, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge13, LabelDescription = ItemUpchargeName13, LabelPrice = ItemUpchargePrice13, UpchargeID = -1, ExtraPieces = 0 });
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge14, LabelDescription = ItemUpchargeName14, LabelPrice = ItemUpchargePrice14, UpchargeID = -1, ExtraPieces = 0 });
                // This entry, like the fourteen before it, has no PanelColor; only the both-item
                // color group sets that property.
                itemUpchargeButtons.Add(new UpchargeButton() { ButtonControl = btnItemUpcharge15, LabelDescription = ItemUpchargeName15, LabelPrice = ItemUpchargePrice15, UpchargeID = -1, ExtraPieces = 0 });
            }
            catch (Exception e)
            {
                // Logs with this method's name so the message can be told apart from the other
                // three reset routines.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemUpchargeButton : " + e.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeItemUpchargeButton : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen starch-pattern slots. It follows the same blank-then-rebuild steps as
        /// the item upcharges but fills itemStarchPatternButtons.
        /// </summary>
        private void initializeStarchPatternUpchargeButton()
        {
            try
            {
                // Empties every starch name so that slots not later assigned a pattern show no
                // text.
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

                // Rebuilds the list only after all the labels are blank. An exception before this
                // point leaves the previous list entries in place.
                itemStarchPatternButtons.Clear();
                // Slot n is stored at index n-1; for example, btnItemStarch10 ends up at index 9.
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch1, LabelDescription = ItemStarchName1, LabelPrice = ItemStarchPrice1, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch2, LabelDescription = ItemStarchName2, LabelPrice = ItemStarchPrice2, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch3, LabelDescription = ItemStarchName3, LabelPrice = ItemStarchPrice3, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch4, LabelDescription = ItemStarchName4, LabelPrice = ItemStarchPrice4, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch5, LabelDescription = ItemStarchName5, LabelPrice = ItemStarchPrice5, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch6, LabelDescription = ItemStarchName6, LabelPrice = ItemStarchPrice6, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch7, LabelDescription = ItemStarchName7, LabelPrice = ItemStarchPrice7, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch8, LabelDescription = ItemStarchName8, LabelPrice = ItemStarchPrice8, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch9, LabelDescription = ItemStarchName9, LabelPrice = ItemStarchPrice9, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch10, LabelDescription = ItemStarchName10, LabelPrice = ItemStarchPrice10, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch11, LabelDescription = ItemStarchName11, LabelPrice = ItemStarchPrice11, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch12, LabelDescription = ItemStarchName12, LabelPrice = ItemStarchPrice12, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch13, LabelDescription = ItemStarchName13, LabelPrice = ItemStarchPrice13, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch14, LabelDescription = ItemStarchName14, LabelPrice = ItemStarchPrice14, UpchargeID = -1, ExtraPieces = 0 });
                itemStarchPatternButtons.Add(new UpchargeButton() { ButtonControl = btnItemStarch15, LabelDescription = ItemStarchName15, LabelPrice = ItemStarchPrice15, UpchargeID = -1, ExtraPieces = 0 });
            }
            catch (Exception e)
            {
                // Errors are reported and swallowed, as in the other reset methods, so the starch
                // list may be left empty or partly filled.
                GlobalModules.writeMessageToFile("Drop Off - initializeStarchPatternUpchargeButton : " + e.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeStarchPatternUpchargeButton : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen brand slots. It blanks their text and prices and rebuilds
        /// itemBrandButtons in slot order, each entry starting at UpchargeID -1 and ExtraPieces 0.
        /// </summary>
        private void initializeBrandUpchargeButton()
        {
            try
            {
                // Brand names are blanked first, so a brand list shorter than fifteen leaves the
                // remaining slots empty.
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

                // Brand prices are cleared alongside the names, so no old price stays on a slot
                // whose name is now blank.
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

                // Clearing first prevents duplicates; without it each extra call would add fifteen
                // more entries pointing at the same buttons.
                itemBrandButtons.Clear();
                // The first entry links btnItemBrand1 with its name and price controls, and the
                // rest follow in order up to index 14.
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand1, LabelDescription = ItemBrandName1, LabelPrice = ItemBrandPrice1, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand2, LabelDescription = ItemBrandName2, LabelPrice = ItemBrandPrice2, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand3, LabelDescription = ItemBrandName3, LabelPrice = ItemBrandPrice3, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand4, LabelDescription = ItemBrandName4, LabelPrice = ItemBrandPrice4, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand5, LabelDescription = ItemBrandName5, LabelPrice = ItemBrandPrice5, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand6, LabelDescription = ItemBrandName6, LabelPrice = ItemBrandPrice6, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand7, LabelDescription = ItemBrandName7, LabelPrice = ItemBrandPrice7, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand8, LabelDescription = ItemBrandName8, LabelPrice = ItemBrandPrice8, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand9, LabelDescription = ItemBrandName9, LabelPrice = ItemBrandPrice9, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand10, LabelDescription = ItemBrandName10, LabelPrice = ItemBrandPrice10, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand11, LabelDescription = ItemBrandName11, LabelPrice = ItemBrandPrice11, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand12, LabelDescription = ItemBrandName12, LabelPrice = ItemBrandPrice12, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand13, LabelDescription = ItemBrandName13, LabelPrice = ItemBrandPrice13, UpchargeID = -1, ExtraPieces = 0 });
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand14, LabelDescription = ItemBrandName14, LabelPrice = ItemBrandPrice14, UpchargeID = -1, ExtraPieces = 0 });
                // After this Add the list holds exactly fifteen entries, one per brand slot, none
                // with an assigned upcharge yet.
                itemBrandButtons.Add(new UpchargeButton() { ButtonControl = btnItemBrand15, LabelDescription = ItemBrandName15, LabelPrice = ItemBrandPrice15, UpchargeID = -1, ExtraPieces = 0 });
            }
            catch (Exception e)
            {
                // Logs the failure under this method's name. The message box below then shows it
                // to the user, and the method returns without rethrowing.
                GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + e.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + e.Message.ToString());
            }
        }


    }
}
