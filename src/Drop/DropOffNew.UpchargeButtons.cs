/*
 * Resets the four upcharge grids of the drop-off screen (starch/pattern, brand, color and fabric)
 * and switches which upcharge panel is on show. Each initialize method blanks the fifteen
 * description and price labels of its category, then rebuilds a list field of UpchargeButton
 * objects, each tying one on-screen button to its description label and price label, so list index
 * N-1 holds slot N. The color version also clears and binds a background panel per slot. The two
 * click handlers show the color or fabric grid, call hideCurrentUpchargePanel, store the new panel
 * number in Page_intCurrentUpchargePanel and reset the caption of btnItemUpcharge. An exception in
 * any method is written to the log file and shown in a message box, and is not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Data.SqlTypes;
using AuthorizeNet;
using System.Security.Cryptography;
using System.IO.Ports;
using zBrCustomerList;
using System.Speech.Synthesis;
using MainModule.Model;
using System.Speech.Recognition;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Puts the fifteen starch/pattern slots back into an empty state and rebuilds
        /// itemStarchPatternButtons so that it holds one UpchargeButton per slot, in slot order.
        /// Code that later fills or reads the slots can reach button, description label and price
        /// label through the list index instead of the fifteen separately named controls. Example:
        /// itemStarchPatternButtons[4] wraps btnItemStarch5, ItemStarchName5 and ItemStarchPrice5.
        /// </summary>
        private void initializeStarchPatternUpchargeButton()
        {
            // Any exception skips the rest of the body, so a failure at slot k leaves earlier
            // labels blanked and the list holding only the slots added before k.
            try
            {
                // Description labels are cleared through Text and price labels through Content, so
                // the two sets are different control types; the same split applies in the other
                // three initialize methods.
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

                // Price captions are set to an empty string rather than null, so the labels show
                // nothing but still hold string content.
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
                
                // The list is emptied first; without this a second call would append another
                // fifteen entries, giving thirty and pairing each control twice, and index 0 would
                // no longer be the only entry for slot 1.
                itemStarchPatternButtons.Clear();
                // Every slot follows the same pattern: new wrapper, the numbered button, the
                // numbered name label, the numbered price label, an UpchargeID of -1, an
                // ExtraPieces of 0, then Add so that slot N lands at index N-1.
                UpchargeButton starchButton1 = new UpchargeButton();
                starchButton1.ButtonControl = btnItemStarch1;
                starchButton1.LabelDescription = ItemStarchName1;
                starchButton1.LabelPrice = ItemStarchPrice1;
                // Each slot starts with UpchargeID -1 and no upcharge bound to it; the description
                // and price labels were emptied above to match.
                starchButton1.UpchargeID = -1;
                starchButton1.ExtraPieces = 0;
                // Order of Add calls decides the index, so slot 1 added first is index 0;
                // reordering these blocks would shift every slot's index.
                itemStarchPatternButtons.Add(starchButton1);
                UpchargeButton starchButton2 = new UpchargeButton();
                starchButton2.ButtonControl = btnItemStarch2;
                starchButton2.LabelDescription = ItemStarchName2;
                starchButton2.LabelPrice = ItemStarchPrice2;
                starchButton2.UpchargeID = -1;
                starchButton2.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton2);
                UpchargeButton starchButton3 = new UpchargeButton();
                starchButton3.ButtonControl = btnItemStarch3;
                starchButton3.LabelDescription = ItemStarchName3;
                starchButton3.LabelPrice = ItemStarchPrice3;
                starchButton3.UpchargeID = -1;
                starchButton3.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton3);
                UpchargeButton starchButton4 = new UpchargeButton();
                starchButton4.ButtonControl = btnItemStarch4;
                starchButton4.LabelDescription = ItemStarchName4;
                starchButton4.LabelPrice = ItemStarchPrice4;
                starchButton4.UpchargeID = -1;
                starchButton4.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton4);
                UpchargeButton starchButton5 = new UpchargeButton();
                starchButton5.ButtonControl = btnItemStarch5;
                starchButton5.LabelDescription = ItemStarchName5;
                starchButton5.LabelPrice = ItemStarchPrice5;
                starchButton5.UpchargeID = -1;
                starchButton5.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton5);
                UpchargeButton starchButton6 = new UpchargeButton();
                starchButton6.ButtonControl = btnItemStarch6;
                starchButton6.LabelDescription = ItemStarchName6;
                starchButton6.LabelPrice = ItemStarchPrice6;
                starchButton6.UpchargeID = -1;
                starchButton6.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton6);
                UpchargeButton starchButton7 = new UpchargeButton();
                starchButton7.ButtonControl = btnItemStarch7;
                starchButton7.LabelDescription = ItemStarchName7;
                starchButton7.LabelPrice = ItemStarchPrice7;
                starchButton7.UpchargeID = -1;
                starchButton7.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton7);
                UpchargeButton starchButton8 = new UpchargeButton();
                starchButton8.ButtonControl = btnItemStarch8;
                starchButton8.LabelDescription = ItemStarchName8;
                starchButton8.LabelPrice = ItemStarchPrice8;
                starchButton8.UpchargeID = -1;
                starchButton8.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton8);
                UpchargeButton starchButton9 = new UpchargeButton();
                starchButton9.ButtonControl = btnItemStarch9;
                starchButton9.LabelDescription = ItemStarchName9;
                starchButton9.LabelPrice = ItemStarchPrice9;
                starchButton9.UpchargeID = -1;
                starchButton9.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton9);
                UpchargeButton starchButton10 = new UpchargeButton();
                starchButton10.ButtonControl = btnItemStarch10;
                starchButton10.LabelDescription = ItemStarchName10;
                starchButton10.LabelPrice = ItemStarchPrice10;
                starchButton10.UpchargeID = -1;
                starchButton10.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton10);
                UpchargeButton starchButton11 = new UpchargeButton();
                starchButton11.ButtonControl = btnItemStarch11;
                starchButton11.LabelDescription = ItemStarchName11;
                starchButton11.LabelPrice = ItemStarchPrice11;
                starchButton11.UpchargeID = -1;
                starchButton11.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton11);
                UpchargeButton starchButton12 = new UpchargeButton();
                starchButton12.ButtonControl = btnItemStarch12;
                starchButton12.LabelDescription = ItemStarchName12;
                starchButton12.LabelPrice = ItemStarchPrice12;
                starchButton12.UpchargeID = -1;
                starchButton12.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton12);
                UpchargeButton starchButton13 = new UpchargeButton();
                starchButton13.ButtonControl = btnItemStarch13;
                starchButton13.LabelDescription = ItemStarchName13;
                starchButton13.LabelPrice = ItemStarchPrice13;
                starchButton13.UpchargeID = -1;
                starchButton13.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton13);
                UpchargeButton starchButton14 = new UpchargeButton();
                starchButton14.ButtonControl = btnItemStarch14;
                starchButton14.LabelDescription = ItemStarchName14;
                starchButton14.LabelPrice = ItemStarchPrice14;
                starchButton14.UpchargeID = -1;
                starchButton14.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton14);
                // The fifteenth and last starch/pattern slot, which ends at index 14; the list
                // holds 15 entries once the try block finishes without error.
                UpchargeButton starchButton15 = new UpchargeButton();
                starchButton15.ButtonControl = btnItemStarch15;
                starchButton15.LabelDescription = ItemStarchName15;
                starchButton15.LabelPrice = ItemStarchPrice15;
                starchButton15.UpchargeID = -1;
                starchButton15.ExtraPieces = 0;
                itemStarchPatternButtons.Add(starchButton15);

            }
            catch(Exception ex)
            {
                // Logging comes before the message box because MessageBox.Show blocks until the
                // user closes it, so the log entry is written even if the dialog is left open.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
                // The message carries the screen name, method name and exception text, and the
                // method then returns normally, so callers get no signal that initialization
                // failed.
                System.Windows.MessageBox.Show("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same reset as the starch/pattern version, applied to the brand grid: fifteen
        /// ItemBrandName and ItemBrandPrice labels are blanked and itemBrandButtons is rebuilt with
        /// one UpchargeButton per btnItemBrand slot, index N-1 for slot N. Example:
        /// itemBrandButtons[9] wraps btnItemBrand10 with ItemBrandName10 and ItemBrandPrice10.
        /// </summary>
        private void initializeBrandUpchargeButton()
        {
            // An exception partway through leaves the brand list partly built, holding only the
            // slots added before the failing line.
            try
            {
                // Blanking the labels here means old brand names from a previous item are not left
                // on screen while the slots have no upcharge bound.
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

                // Brand price captions are cleared to an empty string, the same as in the
                // starch/pattern grid.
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

                // Emptied before the adds so repeated calls keep exactly one entry per brand slot.
                itemBrandButtons.Clear();
                // Each brand slot is wrapped with UpchargeID -1 and ExtraPieces 0 before being
                // appended in slot order.
                UpchargeButton brandButton1 = new UpchargeButton();
                brandButton1.ButtonControl = btnItemBrand1;
                brandButton1.LabelDescription = ItemBrandName1;
                brandButton1.LabelPrice = ItemBrandPrice1;
                brandButton1.UpchargeID = -1;
                brandButton1.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton1);
                UpchargeButton brandButton2 = new UpchargeButton();
                brandButton2.ButtonControl = btnItemBrand2;
                brandButton2.LabelDescription = ItemBrandName2;
                brandButton2.LabelPrice = ItemBrandPrice2;
                brandButton2.UpchargeID = -1;
                brandButton2.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton2);
                UpchargeButton brandButton3 = new UpchargeButton();
                brandButton3.ButtonControl = btnItemBrand3;
                brandButton3.LabelDescription = ItemBrandName3;
                brandButton3.LabelPrice = ItemBrandPrice3;
                brandButton3.UpchargeID = -1;
                brandButton3.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton3);
                UpchargeButton brandButton4 = new UpchargeButton();
                brandButton4.ButtonControl = btnItemBrand4;
                brandButton4.LabelDescription = ItemBrandName4;
                brandButton4.LabelPrice = ItemBrandPrice4;
                brandButton4.UpchargeID = -1;
                brandButton4.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton4);
                UpchargeButton brandButton5 = new UpchargeButton();
                brandButton5.ButtonControl = btnItemBrand5;
                brandButton5.LabelDescription = ItemBrandName5;
                brandButton5.LabelPrice = ItemBrandPrice5;
                brandButton5.UpchargeID = -1;
                brandButton5.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton5);
                UpchargeButton brandButton6 = new UpchargeButton();
                brandButton6.ButtonControl = btnItemBrand6;
                brandButton6.LabelDescription = ItemBrandName6;
                brandButton6.LabelPrice = ItemBrandPrice6;
                brandButton6.UpchargeID = -1;
                brandButton6.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton6);
                UpchargeButton brandButton7 = new UpchargeButton();
                brandButton7.ButtonControl = btnItemBrand7;
                brandButton7.LabelDescription = ItemBrandName7;
                brandButton7.LabelPrice = ItemBrandPrice7;
                brandButton7.UpchargeID = -1;
                brandButton7.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton7);
                UpchargeButton brandButton8 = new UpchargeButton();
                brandButton8.ButtonControl = btnItemBrand8;
                brandButton8.LabelDescription = ItemBrandName8;
                brandButton8.LabelPrice = ItemBrandPrice8;
                brandButton8.UpchargeID = -1;
                brandButton8.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton8);
                UpchargeButton brandButton9 = new UpchargeButton();
                brandButton9.ButtonControl = btnItemBrand9;
                brandButton9.LabelDescription = ItemBrandName9;
                brandButton9.LabelPrice = ItemBrandPrice9;
                brandButton9.UpchargeID = -1;
                brandButton9.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton9);
                UpchargeButton brandButton10 = new UpchargeButton();
                brandButton10.ButtonControl = btnItemBrand10;
                brandButton10.LabelDescription = ItemBrandName10;
                brandButton10.LabelPrice = ItemBrandPrice10;
                brandButton10.UpchargeID = -1;
                brandButton10.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton10);
                UpchargeButton brandButton11 = new UpchargeButton();
                brandButton11.ButtonControl = btnItemBrand11;
                brandButton11.LabelDescription = ItemBrandName11;
                brandButton11.LabelPrice = ItemBrandPrice11;
                brandButton11.UpchargeID = -1;
                brandButton11.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton11);
                UpchargeButton brandButton12 = new UpchargeButton();
                brandButton12.ButtonControl = btnItemBrand12;
                brandButton12.LabelDescription = ItemBrandName12;
                brandButton12.LabelPrice = ItemBrandPrice12;
                brandButton12.UpchargeID = -1;
                brandButton12.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton12);
                UpchargeButton brandButton13 = new UpchargeButton();
                brandButton13.ButtonControl = btnItemBrand13;
                brandButton13.LabelDescription = ItemBrandName13;
                brandButton13.LabelPrice = ItemBrandPrice13;
                brandButton13.UpchargeID = -1;
                brandButton13.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton13);
                UpchargeButton brandButton14 = new UpchargeButton();
                brandButton14.ButtonControl = btnItemBrand14;
                brandButton14.LabelDescription = ItemBrandName14;
                brandButton14.LabelPrice = ItemBrandPrice14;
                brandButton14.UpchargeID = -1;
                brandButton14.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton14);
                // Last brand slot; after this Add the list runs from index 0 (slot 1) to index 14
                // (slot 15).
                UpchargeButton brandButton15 = new UpchargeButton();
                brandButton15.ButtonControl = btnItemBrand15;
                brandButton15.LabelDescription = ItemBrandName15;
                brandButton15.LabelPrice = ItemBrandPrice15;
                brandButton15.UpchargeID = -1;
                brandButton15.ExtraPieces = 0;
                itemBrandButtons.Add(brandButton15);

            }
            catch (Exception ex)
            {
                // Failures are logged with this method's name and then shown to the user; the
                // method returns without rethrowing.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the color grid in the same way as brand and starch/pattern, with one extra step:
        /// each color slot also owns a panel whose background is cleared here and stored in the
        /// wrapper's PanelColor. itemColorButtons ends with fifteen entries, index N-1 holding
        /// btnItemColorN, ItemColorNameN, ItemColorPriceN and ItemColorPanelN.
        /// </summary>
        private void initializeColorUpchargeButton()
        {
            // An exception at any step leaves the labels and panels reset up to that point and the
            // color list holding only the slots added before it.
            try
            {
                // Color names are blanked first so no name from an earlier item stays next to an
                // empty swatch.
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

                // Price captions for the color slots are cleared to an empty string, as in the
                // other grids.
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

                // Setting Background to null removes any brush a slot was showing, so no color
                // swatch is drawn until a brush is assigned again through the PanelColor
                // reference.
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

                // Emptied before rebuilding so the color list never gathers more than one entry
                // per slot across repeated calls.
                itemColorButtons.Clear();
                // Color slots are built like the others, plus the PanelColor link that lets later
                // code paint the swatch of slot N through index N-1.
                UpchargeButton colorButton1 = new UpchargeButton();
                colorButton1.ButtonControl = btnItemColor1;
                colorButton1.LabelDescription = ItemColorName1;
                colorButton1.LabelPrice = ItemColorPrice1;
                // This is the only place in these four methods where PanelColor is set; the
                // starch/pattern, brand and fabric wrappers leave it unset.
                colorButton1.PanelColor = ItemColorPanel1;
                colorButton1.UpchargeID = -1;
                colorButton1.ExtraPieces = 0;
                itemColorButtons.Add(colorButton1);
                UpchargeButton colorButton2 = new UpchargeButton();
                colorButton2.ButtonControl = btnItemColor2;
                colorButton2.LabelDescription = ItemColorName2;
                colorButton2.LabelPrice = ItemColorPrice2;
                colorButton2.PanelColor = ItemColorPanel2;
                colorButton2.UpchargeID = -1;
                colorButton2.ExtraPieces = 0;
                itemColorButtons.Add(colorButton2);
                UpchargeButton colorButton3 = new UpchargeButton();
                colorButton3.ButtonControl = btnItemColor3;
                colorButton3.LabelDescription = ItemColorName3;
                colorButton3.LabelPrice = ItemColorPrice3;
                colorButton3.PanelColor = ItemColorPanel3;
                colorButton3.UpchargeID = -1;
                colorButton3.ExtraPieces = 0;
                itemColorButtons.Add(colorButton3);
                UpchargeButton colorButton4 = new UpchargeButton();
                colorButton4.ButtonControl = btnItemColor4;
                colorButton4.LabelDescription = ItemColorName4;
                colorButton4.LabelPrice = ItemColorPrice4;
                colorButton4.PanelColor = ItemColorPanel4;
                colorButton4.UpchargeID = -1;
                colorButton4.ExtraPieces = 0;
                itemColorButtons.Add(colorButton4);
                UpchargeButton colorButton5 = new UpchargeButton();
                colorButton5.ButtonControl = btnItemColor5;
                colorButton5.LabelDescription = ItemColorName5;
                colorButton5.LabelPrice = ItemColorPrice5;
                colorButton5.PanelColor = ItemColorPanel5;
                colorButton5.UpchargeID = -1;
                colorButton5.ExtraPieces = 0;
                itemColorButtons.Add(colorButton5);
                UpchargeButton colorButton6 = new UpchargeButton();
                colorButton6.ButtonControl = btnItemColor6;
                colorButton6.LabelDescription = ItemColorName6;
                colorButton6.LabelPrice = ItemColorPrice6;
                colorButton6.PanelColor = ItemColorPanel6;
                colorButton6.UpchargeID = -1;
                colorButton6.ExtraPieces = 0;
                itemColorButtons.Add(colorButton6);
                UpchargeButton colorButton7 = new UpchargeButton();
                colorButton7.ButtonControl = btnItemColor7;
                colorButton7.LabelDescription = ItemColorName7;
                colorButton7.LabelPrice = ItemColorPrice7;
                colorButton7.PanelColor = ItemColorPanel7;
                colorButton7.UpchargeID = -1;
                colorButton7.ExtraPieces = 0;
                itemColorButtons.Add(colorButton7);
                UpchargeButton colorButton8 = new UpchargeButton();
                colorButton8.ButtonControl = btnItemColor8;
                colorButton8.LabelDescription = ItemColorName8;
                colorButton8.LabelPrice = ItemColorPrice8;
                colorButton8.PanelColor = ItemColorPanel8;
                colorButton8.UpchargeID = -1;
                colorButton8.ExtraPieces = 0;
                itemColorButtons.Add(colorButton8);
                UpchargeButton colorButton9 = new UpchargeButton();
                colorButton9.ButtonControl = btnItemColor9;
                colorButton9.LabelDescription = ItemColorName9;
                colorButton9.LabelPrice = ItemColorPrice9;
                colorButton9.PanelColor = ItemColorPanel9;
                colorButton9.UpchargeID = -1;
                colorButton9.ExtraPieces = 0;
                itemColorButtons.Add(colorButton9);
                UpchargeButton colorButton10 = new UpchargeButton();
                colorButton10.ButtonControl = btnItemColor10;
                colorButton10.LabelDescription = ItemColorName10;
                colorButton10.LabelPrice = ItemColorPrice10;
                colorButton10.PanelColor = ItemColorPanel10;
                colorButton10.UpchargeID = -1;
                colorButton10.ExtraPieces = 0;
                itemColorButtons.Add(colorButton10);
                UpchargeButton colorButton11 = new UpchargeButton();
                colorButton11.ButtonControl = btnItemColor11;
                colorButton11.LabelDescription = ItemColorName11;
                colorButton11.LabelPrice = ItemColorPrice11;
                colorButton11.PanelColor = ItemColorPanel11;
                colorButton11.UpchargeID = -1;
                colorButton11.ExtraPieces = 0;
                itemColorButtons.Add(colorButton11);
                UpchargeButton colorButton12 = new UpchargeButton();
                colorButton12.ButtonControl = btnItemColor12;
                colorButton12.LabelDescription = ItemColorName12;
                colorButton12.LabelPrice = ItemColorPrice12;
                colorButton12.PanelColor = ItemColorPanel12;
                colorButton12.UpchargeID = -1;
                colorButton12.ExtraPieces = 0;
                itemColorButtons.Add(colorButton12);
                UpchargeButton colorButton13 = new UpchargeButton();
                colorButton13.ButtonControl = btnItemColor13;
                colorButton13.LabelDescription = ItemColorName13;
                colorButton13.LabelPrice = ItemColorPrice13;
                colorButton13.PanelColor = ItemColorPanel13;
                colorButton13.UpchargeID = -1;
                colorButton13.ExtraPieces = 0;
                itemColorButtons.Add(colorButton13);
                UpchargeButton colorButton14 = new UpchargeButton();
                colorButton14.ButtonControl = btnItemColor14;
                colorButton14.LabelDescription = ItemColorName14;
                colorButton14.LabelPrice = ItemColorPrice14;
                colorButton14.PanelColor = ItemColorPanel14;
                colorButton14.UpchargeID = -1;
                colorButton14.ExtraPieces = 0;
                itemColorButtons.Add(colorButton14);
                // Final color slot, index 14; a full run leaves fifteen wrappers, each pointing at
                // its own button, name, price and panel.
                UpchargeButton colorButton15 = new UpchargeButton();
                colorButton15.ButtonControl = btnItemColor15;
                colorButton15.LabelDescription = ItemColorName15;
                colorButton15.LabelPrice = ItemColorPrice15;
                colorButton15.PanelColor = ItemColorPanel15;
                colorButton15.UpchargeID = -1;
                colorButton15.ExtraPieces = 0;
                itemColorButtons.Add(colorButton15);

            }
            catch (Exception ex)
            {
                // Log first, then show the dialog; the method name in the text identifies the
                // color reset.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fabric grid: fifteen ItemFabricName and ItemFabricPrice labels are blanked
        /// and itemFabricButtons is rebuilt with one UpchargeButton per btnItemFabric slot in slot
        /// order. Each wrapper gets its button, name label, price label and an UpchargeID of -1.
        /// Example: itemFabricButtons[0] wraps btnItemFabric1 with ItemFabricName1 and
        /// ItemFabricPrice1.
        /// </summary>
        private void initializeFabricUpchargeButton()
        {
            // As in the other initialize methods, an exception leaves the fabric list holding only
            // the slots added before the failing line.
            try
            {
                // Fabric names are blanked before the list is rebuilt, so the screen shows no
                // stale fabric text.
                ItemFabricName1.Text = "";
                ItemFabricName2.Text = "";
                ItemFabricName3.Text = "";
                ItemFabricName4.Text = "";
                ItemFabricName5.Text = "";
                ItemFabricName6.Text = "";
                ItemFabricName7.Text = "";
                ItemFabricName8.Text = "";
                ItemFabricName9.Text = "";
                ItemFabricName10.Text = "";
                ItemFabricName11.Text = "";
                ItemFabricName12.Text = "";
                ItemFabricName13.Text = "";
                ItemFabricName14.Text = "";
                ItemFabricName15.Text = "";

                // Fabric price captions are cleared to an empty string.
                ItemFabricPrice1.Content = "";
                ItemFabricPrice2.Content = "";
                ItemFabricPrice3.Content = "";
                ItemFabricPrice4.Content = "";
                ItemFabricPrice5.Content = "";
                ItemFabricPrice6.Content = "";
                ItemFabricPrice7.Content = "";
                ItemFabricPrice8.Content = "";
                ItemFabricPrice9.Content = "";
                ItemFabricPrice10.Content = "";
                ItemFabricPrice11.Content = "";
                ItemFabricPrice12.Content = "";
                ItemFabricPrice13.Content = "";
                ItemFabricPrice14.Content = "";
                ItemFabricPrice15.Content = "";

                // Emptied first so repeated calls do not append a second set of fabric wrappers.
                itemFabricButtons.Clear();
                // First fabric slot, index 0; it is set up with button, labels, UpchargeID -1 and
                // ExtraPieces 0.
                UpchargeButton fabricButton1 = new UpchargeButton();
                fabricButton1.ButtonControl = btnItemFabric1;
                fabricButton1.LabelDescription = ItemFabricName1;
                fabricButton1.LabelPrice = ItemFabricPrice1;
                fabricButton1.UpchargeID = -1;
                fabricButton1.ExtraPieces = 0;
                itemFabricButtons.Add(fabricButton1);
                // Slots from 2 on each get their button, name label, price label and UpchargeID -1
                // before the Add, which places slot N at index N-1.
                UpchargeButton fabricButton2 = new UpchargeButton();
                fabricButton2.ButtonControl = btnItemFabric2;
                fabricButton2.LabelDescription = ItemFabricName2;
                fabricButton2.LabelPrice = ItemFabricPrice2;
                fabricButton2.UpchargeID = -1;
                fabricButton2.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton2);
                UpchargeButton fabricButton3 = new UpchargeButton();
                fabricButton3.ButtonControl = btnItemFabric3;
                fabricButton3.LabelDescription = ItemFabricName3;
                fabricButton3.LabelPrice = ItemFabricPrice3;
                fabricButton3.UpchargeID = -1;
                fabricButton3.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton3);
                UpchargeButton fabricButton4 = new UpchargeButton();
                fabricButton4.ButtonControl = btnItemFabric4;
                fabricButton4.LabelDescription = ItemFabricName4;
                fabricButton4.LabelPrice = ItemFabricPrice4;
                fabricButton4.UpchargeID = -1;
                fabricButton4.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton4);
                UpchargeButton fabricButton5 = new UpchargeButton();
                fabricButton5.ButtonControl = btnItemFabric5;
                fabricButton5.LabelDescription = ItemFabricName5;
                fabricButton5.LabelPrice = ItemFabricPrice5;
                fabricButton5.UpchargeID = -1;
                fabricButton5.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton5);
                UpchargeButton fabricButton6 = new UpchargeButton();
                fabricButton6.ButtonControl = btnItemFabric6;
                fabricButton6.LabelDescription = ItemFabricName6;
                fabricButton6.LabelPrice = ItemFabricPrice6;
                fabricButton6.UpchargeID = -1;
                fabricButton6.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton6);
                UpchargeButton fabricButton7 = new UpchargeButton();
                fabricButton7.ButtonControl = btnItemFabric7;
                fabricButton7.LabelDescription = ItemFabricName7;
                fabricButton7.LabelPrice = ItemFabricPrice7;
                fabricButton7.UpchargeID = -1;
                fabricButton7.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton7);
                UpchargeButton fabricButton8 = new UpchargeButton();
                fabricButton8.ButtonControl = btnItemFabric8;
                fabricButton8.LabelDescription = ItemFabricName8;
                fabricButton8.LabelPrice = ItemFabricPrice8;
                fabricButton8.UpchargeID = -1;
                fabricButton8.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton8);
                UpchargeButton fabricButton9 = new UpchargeButton();
                fabricButton9.ButtonControl = btnItemFabric9;
                fabricButton9.LabelDescription = ItemFabricName9;
                fabricButton9.LabelPrice = ItemFabricPrice9;
                fabricButton9.UpchargeID = -1;
                fabricButton9.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton9);
                UpchargeButton fabricButton10 = new UpchargeButton();
                fabricButton10.ButtonControl = btnItemFabric10;
                fabricButton10.LabelDescription = ItemFabricName10;
                fabricButton10.LabelPrice = ItemFabricPrice10;
                fabricButton10.UpchargeID = -1;
                fabricButton10.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton10);
                UpchargeButton fabricButton11 = new UpchargeButton();
                fabricButton11.ButtonControl = btnItemFabric11;
                fabricButton11.LabelDescription = ItemFabricName11;
                fabricButton11.LabelPrice = ItemFabricPrice11;
                fabricButton11.UpchargeID = -1;
                fabricButton11.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton11);
                UpchargeButton fabricButton12 = new UpchargeButton();
                fabricButton12.ButtonControl = btnItemFabric12;
                fabricButton12.LabelDescription = ItemFabricName12;
                fabricButton12.LabelPrice = ItemFabricPrice12;
                fabricButton12.UpchargeID = -1;
                fabricButton12.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton12);
                UpchargeButton fabricButton13 = new UpchargeButton();
                fabricButton13.ButtonControl = btnItemFabric13;
                fabricButton13.LabelDescription = ItemFabricName13;
                fabricButton13.LabelPrice = ItemFabricPrice13;
                fabricButton13.UpchargeID = -1;
                fabricButton13.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton13);
                UpchargeButton fabricButton14 = new UpchargeButton();
                fabricButton14.ButtonControl = btnItemFabric14;
                fabricButton14.LabelDescription = ItemFabricName14;
                fabricButton14.LabelPrice = ItemFabricPrice14;
                fabricButton14.UpchargeID = -1;
                fabricButton14.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton14);
                // Last fabric slot; a full run ends with indexes 0 to 14 for slots 1 to 15.
                UpchargeButton fabricButton15 = new UpchargeButton();
                fabricButton15.ButtonControl = btnItemFabric15;
                fabricButton15.LabelDescription = ItemFabricName15;
                fabricButton15.LabelPrice = ItemFabricPrice15;
                fabricButton15.UpchargeID = -1;
                fabricButton15.UpchargeID = -1;
                itemFabricButtons.Add(fabricButton15);

            }
            catch (Exception ex)
            {
                // Any exception is logged and shown in a message box, then the method returns
                // without rethrowing.
                Common.GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switches the upcharge area to the color grid. The grid is made visible,
        /// hideCurrentUpchargePanel is called, the grid is placed at a fixed margin, the panel
        /// number 2 is stored and the upcharge toggle button is given the caption "Basic Upcharge".
        /// </summary>
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in these steps is logged and shown, leaving whatever steps ran before
            // it in effect.
            try
            {
                // The grid is made visible before hideCurrentUpchargePanel runs.
                grdColor.Visibility = Visibility.Visible;
                // Page_intCurrentUpchargePanel is not yet updated during this call, so anything
                // the call reads from that field still holds the previous panel's number.
                hideCurrentUpchargePanel();
                // Thickness takes left, top, right and bottom in that order, so the grid is offset
                // 499 from the left and 292 from the top; the fabric handler uses the same values,
                // so both grids take up the same spot.
                grdColor.Margin = new Thickness(499, 292, 0, 0);
                // Set only after the hide call, so the stored number now names the color grid as
                // the current panel.
                Page_intCurrentUpchargePanel = 2;
                // A new TextBlock is built on each click, with wrapping and centered text, and
                // replaces whatever content the button had.
                btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                // Logs and shows the failure; the handler does not rethrow, so the click event
                // completes normally.
                Common.GlobalModules.writeMessageToFile("Drop Off - btnColor_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnColor_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same switching sequence as the color handler, but for the fabric grid: show it, call
        /// hideCurrentUpchargePanel, place it at the shared margin, store panel number 3 and reset
        /// the toggle button caption.
        /// </summary>
        private void btnFabric_Click(object sender, RoutedEventArgs e)
        {
            // A failure at any step is logged and shown, and steps already done stay in effect.
            try
            {
                // Made visible before the hide call, matching the order used for the color grid.
                grdFabric.Visibility = Visibility.Visible;
                // Page_intCurrentUpchargePanel still holds the previous panel's number while this
                // call runs.
                hideCurrentUpchargePanel();
                // Same left 499 and top 292 offset as the color grid, so the fabric grid replaces
                // it in the same place.
                grdFabric.Margin = new Thickness(499, 292, 0, 0);
                // Recorded after the hide call, so the current panel number becomes 3 for fabric.
                Page_intCurrentUpchargePanel = 3;
                // The toggle button gets a fresh "Basic Upcharge" text block, the same caption the
                // color handler sets.
                btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
            }
            catch (Exception ex)
            {
                // Logs and shows the fabric handler's failure; the exception does not reach the
                // caller.
                Common.GlobalModules.writeMessageToFile("Drop Off - btnFabric_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnFabric_Click : " + ex.Message.ToString());
            }
        }
    }
}
