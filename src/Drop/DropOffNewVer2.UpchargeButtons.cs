/*
 * Resets four fixed grids of fifteen upcharge slots each (starch pattern, brand, color and fabric)
 * and switches which upcharge panel is shown on the drop-off screen. Each initializer blanks the
 * on-screen captions of its category, empties that category's list, then rebuilds it. The rebuild
 * wraps the numbered button, name text and price label of each slot in an UpchargeButton, in order
 * 1 to 15, with UpchargeID -1. List position therefore maps directly to control number. The two
 * click handlers show the color or fabric grid, position it and record its panel number in
 * Page_intCurrentUpchargePanel.
 */
using MainModule.Model;
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MainModule.Common;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Reporting.WinForms;
using System.Drawing.Printing;

using WebCam_Capture;
using System.Drawing;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl
    {
        #region ToolBar

        #region Upcharge

        #region Starch Pattern

        // Upcharge Starch Pattern
        private void initializeStarchPatternUpchargeButton()
        {
            // The whole reset runs inside one try block. If any numbered control is null when this
            // runs, execution stops at that line. The remaining captions keep their old text and
            // the list holds only the slots added before the failure.
            try
            {
                // Blanks the fifteen description captions through Text. Slots that later code does
                // not fill stay empty instead of showing text from an earlier item.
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

                // Price captions are set through Content rather than Text. Assigning an empty
                // string leaves each label present in the layout but showing nothing.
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

                // Emptying the list first makes this method repeatable. Without it, a second call
                // would append another fifteen entries, and indexes 15 to 29 would point at the
                // same controls again.
                itemStarchPatternButtons.Clear();

                // Each UpchargeButton bundles one slot's clickable button, its description caption
                // and its price label. Later code can then update or read a slot through a single
                // list entry instead of three separately named controls.
                UpchargeButton button1 = new UpchargeButton();
                button1.ButtonControl = btnItemStarch1;
                button1.LabelDescription = ItemStarchName1;
                button1.LabelPrice = ItemStarchPrice1;
                // Every slot starts with UpchargeID -1, so a freshly reset slot carries no real
                // upcharge identifier until something assigns one.
                button1.UpchargeID = -1;
                // The extra-piece count starts at zero for each reset slot.
                button1.ExtraPieces = 0;
                // Adding in slot order fixes the index mapping: itemStarchPatternButtons[0] wraps
                // btnItemStarch1, and in general index i wraps control i + 1.
                itemStarchPatternButtons.Add(button1);
                UpchargeButton button2 = new UpchargeButton();
                button2.ButtonControl = btnItemStarch2;
                button2.LabelDescription = ItemStarchName2;
                button2.LabelPrice = ItemStarchPrice2;
                button2.UpchargeID = -1;
                button2.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button2);
                UpchargeButton button3 = new UpchargeButton();
                button3.ButtonControl = btnItemStarch3;
                button3.LabelDescription = ItemStarchName3;
                button3.LabelPrice = ItemStarchPrice3;
                button3.UpchargeID = -1;
                button3.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button3);
                UpchargeButton button4 = new UpchargeButton();
                button4.ButtonControl = btnItemStarch4;
                button4.LabelDescription = ItemStarchName4;
                button4.LabelPrice = ItemStarchPrice4;
                button4.UpchargeID = -1;
                button4.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button4);
                UpchargeButton button5 = new UpchargeButton();
                button5.ButtonControl = btnItemStarch5;
                button5.LabelDescription = ItemStarchName5;
                button5.LabelPrice = ItemStarchPrice5;
                button5.UpchargeID = -1;
                button5.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button5);
                UpchargeButton button6 = new UpchargeButton();
                button6.ButtonControl = btnItemStarch6;
                button6.LabelDescription = ItemStarchName6;
                button6.LabelPrice = ItemStarchPrice6;
                button6.UpchargeID = -1;
                button6.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button6);
                UpchargeButton button7 = new UpchargeButton();
                button7.ButtonControl = btnItemStarch7;
                button7.LabelDescription = ItemStarchName7;
                button7.LabelPrice = ItemStarchPrice7;
                button7.UpchargeID = -1;
                button7.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button7);
                UpchargeButton button8 = new UpchargeButton();
                button8.ButtonControl = btnItemStarch8;
                button8.LabelDescription = ItemStarchName8;
                button8.LabelPrice = ItemStarchPrice8;
                button8.UpchargeID = -1;
                button8.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button8);
                // Slot 9 lands at index 8, following the one-less-than-the-control-number rule set
                // by adding the slots in sequence.
                UpchargeButton button9 = new UpchargeButton();
                button9.ButtonControl = btnItemStarch9;
                button9.LabelDescription = ItemStarchName9;
                button9.LabelPrice = ItemStarchPrice9;
                button9.UpchargeID = -1;
                button9.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button9);
                UpchargeButton button10 = new UpchargeButton();
                button10.ButtonControl = btnItemStarch10;
                button10.LabelDescription = ItemStarchName10;
                button10.LabelPrice = ItemStarchPrice10;
                button10.UpchargeID = -1;
                button10.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button10);
                UpchargeButton button11 = new UpchargeButton();
                button11.ButtonControl = btnItemStarch11;
                button11.LabelDescription = ItemStarchName11;
                button11.LabelPrice = ItemStarchPrice11;
                button11.UpchargeID = -1;
                button11.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button11);
                UpchargeButton button12 = new UpchargeButton();
                button12.ButtonControl = btnItemStarch12;
                button12.LabelDescription = ItemStarchName12;
                button12.LabelPrice = ItemStarchPrice12;
                button12.UpchargeID = -1;
                button12.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button12);
                UpchargeButton button13 = new UpchargeButton();
                button13.ButtonControl = btnItemStarch13;
                button13.LabelDescription = ItemStarchName13;
                button13.LabelPrice = ItemStarchPrice13;
                button13.UpchargeID = -1;
                button13.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button13);
                UpchargeButton button14 = new UpchargeButton();
                button14.ButtonControl = btnItemStarch14;
                button14.LabelDescription = ItemStarchName14;
                button14.LabelPrice = ItemStarchPrice14;
                button14.UpchargeID = -1;
                button14.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button14);
                // The fifteenth and last slot lands at index 14, so after a full run the list
                // holds exactly fifteen entries covering every starch control.
                UpchargeButton button15 = new UpchargeButton();
                button15.ButtonControl = btnItemStarch15;
                button15.LabelDescription = ItemStarchName15;
                button15.LabelPrice = ItemStarchPrice15;
                button15.UpchargeID = -1;
                button15.ExtraPieces = 0;
                itemStarchPatternButtons.Add(button15);
            }
            catch (Exception ex)
            {
                // The error is written to the log file before the dialog appears. The message
                // survives even if the user closes the application from the modal box.
                GlobalModules.writeMessageToFile("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
                // The exception is shown and then swallowed rather than rethrown. The caller
                // continues as if initialization succeeded, possibly with a partly filled
                // itemStarchPatternButtons list.
                MessageBox.Show("Drop Off - initializeStarchPatternUpchargeButton : " + ex.Message.ToString());
            }
        }

        #endregion Starch Pattern
        
        #region Brand

        // Upcharge Brand
        private void initializeBrandUpchargeButton()
        {
            // Same reset pattern as the starch grid, applied to the fifteen brand slots and the
            // itemBrandButtons list.
            try
            {
                // Clears each brand description caption so no brand name from a previous item
                // remains visible after the reset.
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

                // Clears each brand price label through Content, leaving the fifteen labels in
                // place but blank.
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

                // The brand list is emptied before rebuilding. Repeated calls then keep it at
                // fifteen entries instead of growing by fifteen each time.
                itemBrandButtons.Clear();

                // Brand slot 1 becomes index 0 of itemBrandButtons, pairing btnItemBrand1 with
                // ItemBrandName1 and ItemBrandPrice1.
                UpchargeButton button1 = new UpchargeButton();
                button1.ButtonControl = btnItemBrand1;
                button1.LabelDescription = ItemBrandName1;
                button1.LabelPrice = ItemBrandPrice1;
                // As in the starch grid, each brand slot begins with UpchargeID -1 and ExtraPieces
                // 0.
                button1.UpchargeID = -1;
                button1.ExtraPieces = 0;
                itemBrandButtons.Add(button1);
                UpchargeButton button2 = new UpchargeButton();
                button2.ButtonControl = btnItemBrand2;
                button2.LabelDescription = ItemBrandName2;
                button2.LabelPrice = ItemBrandPrice2;
                button2.UpchargeID = -1;
                button2.ExtraPieces = 0;
                itemBrandButtons.Add(button2);
                UpchargeButton button3 = new UpchargeButton();
                button3.ButtonControl = btnItemBrand3;
                button3.LabelDescription = ItemBrandName3;
                button3.LabelPrice = ItemBrandPrice3;
                button3.UpchargeID = -1;
                button3.ExtraPieces = 0;
                itemBrandButtons.Add(button3);
                UpchargeButton button4 = new UpchargeButton();
                button4.ButtonControl = btnItemBrand4;
                button4.LabelDescription = ItemBrandName4;
                button4.LabelPrice = ItemBrandPrice4;
                button4.UpchargeID = -1;
                button4.ExtraPieces = 0;
                itemBrandButtons.Add(button4);
                UpchargeButton button5 = new UpchargeButton();
                button5.ButtonControl = btnItemBrand5;
                button5.LabelDescription = ItemBrandName5;
                button5.LabelPrice = ItemBrandPrice5;
                button5.UpchargeID = -1;
                button5.ExtraPieces = 0;
                itemBrandButtons.Add(button5);
                UpchargeButton button6 = new UpchargeButton();
                button6.ButtonControl = btnItemBrand6;
                button6.LabelDescription = ItemBrandName6;
                button6.LabelPrice = ItemBrandPrice6;
                button6.UpchargeID = -1;
                button6.ExtraPieces = 0;
                itemBrandButtons.Add(button6);
                UpchargeButton button7 = new UpchargeButton();
                button7.ButtonControl = btnItemBrand7;
                button7.LabelDescription = ItemBrandName7;
                button7.LabelPrice = ItemBrandPrice7;
                button7.UpchargeID = -1;
                button7.ExtraPieces = 0;
                itemBrandButtons.Add(button7);
                UpchargeButton button8 = new UpchargeButton();
                button8.ButtonControl = btnItemBrand8;
                button8.LabelDescription = ItemBrandName8;
                button8.LabelPrice = ItemBrandPrice8;
                button8.UpchargeID = -1;
                button8.ExtraPieces = 0;
                itemBrandButtons.Add(button8);
                // Brand slot 9 is stored at index 8. For example, itemBrandButtons[8].LabelPrice
                // refers to ItemBrandPrice9.
                UpchargeButton button9 = new UpchargeButton();
                button9.ButtonControl = btnItemBrand9;
                button9.LabelDescription = ItemBrandName9;
                button9.LabelPrice = ItemBrandPrice9;
                button9.UpchargeID = -1;
                button9.ExtraPieces = 0;
                itemBrandButtons.Add(button9);
                UpchargeButton button10 = new UpchargeButton();
                button10.ButtonControl = btnItemBrand10;
                button10.LabelDescription = ItemBrandName10;
                button10.LabelPrice = ItemBrandPrice10;
                button10.UpchargeID = -1;
                button10.ExtraPieces = 0;
                itemBrandButtons.Add(button10);
                UpchargeButton button11 = new UpchargeButton();
                button11.ButtonControl = btnItemBrand11;
                button11.LabelDescription = ItemBrandName11;
                button11.LabelPrice = ItemBrandPrice11;
                button11.UpchargeID = -1;
                button11.ExtraPieces = 0;
                itemBrandButtons.Add(button11);
                UpchargeButton button12 = new UpchargeButton();
                button12.ButtonControl = btnItemBrand12;
                button12.LabelDescription = ItemBrandName12;
                button12.LabelPrice = ItemBrandPrice12;
                button12.UpchargeID = -1;
                button12.ExtraPieces = 0;
                itemBrandButtons.Add(button12);
                UpchargeButton button13 = new UpchargeButton();
                button13.ButtonControl = btnItemBrand13;
                button13.LabelDescription = ItemBrandName13;
                button13.LabelPrice = ItemBrandPrice13;
                button13.UpchargeID = -1;
                button13.ExtraPieces = 0;
                itemBrandButtons.Add(button13);
                UpchargeButton button14 = new UpchargeButton();
                button14.ButtonControl = btnItemBrand14;
                button14.LabelDescription = ItemBrandName14;
                button14.LabelPrice = ItemBrandPrice14;
                button14.UpchargeID = -1;
                button14.ExtraPieces = 0;
                itemBrandButtons.Add(button14);
                // The final brand slot is index 14, completing a list of fifteen entries in
                // on-screen order.
                UpchargeButton button15 = new UpchargeButton();
                button15.ButtonControl = btnItemBrand15;
                button15.LabelDescription = ItemBrandName15;
                button15.LabelPrice = ItemBrandPrice15;
                button15.UpchargeID = -1;
                button15.ExtraPieces = 0;
                itemBrandButtons.Add(button15);
            }
            catch (Exception ex)
            {
                // Logs the failure to file, then shows it. Control returns normally to the caller,
                // so the brand list may be left partly built.
                GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }

        #endregion Brand

        #region Color

        // Upcharge Color
        private void initializeColorUpchargeButton()
        {
            // Resets the color grid. It differs from the other categories in that each slot also
            // owns a panel whose background acts as a color swatch.
            try
            {
                // Blanks the fifteen color name captions before the list is rebuilt.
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

                // Blanks the fifteen color price labels through Content.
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

                // Setting Background to null removes any brush from the swatch panel, so a reset
                // slot shows no leftover color from an earlier selection.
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

                // Empties itemColorButtons so the rebuild below always yields exactly fifteen
                // entries, whether or not the method ran before.
                itemColorButtons.Clear();

                // Color slot 1 becomes index 0 of itemColorButtons, with the same one-less index
                // mapping as the other categories.
                UpchargeButton button1 = new UpchargeButton();
                button1.ButtonControl = btnItemColor1;
                button1.LabelDescription = ItemColorName1;
                button1.LabelPrice = ItemColorPrice1;
                // Color slots are the only ones here given a PanelColor reference. Code holding a
                // list entry can then repaint that slot's swatch without looking up
                // ItemColorPanelN by name.
                button1.PanelColor = ItemColorPanel1;
                // Each color slot starts with UpchargeID -1 and ExtraPieces 0, matching the starch
                // and brand grids.
                button1.UpchargeID = -1;
                button1.ExtraPieces = 0;
                itemColorButtons.Add(button1);
                UpchargeButton button2 = new UpchargeButton();
                button2.ButtonControl = btnItemColor2;
                button2.LabelDescription = ItemColorName2;
                button2.LabelPrice = ItemColorPrice2;
                button2.PanelColor = ItemColorPanel2;
                button2.UpchargeID = -1;
                button2.ExtraPieces = 0;
                itemColorButtons.Add(button2);
                UpchargeButton button3 = new UpchargeButton();
                button3.ButtonControl = btnItemColor3;
                button3.LabelDescription = ItemColorName3;
                button3.LabelPrice = ItemColorPrice3;
                button3.PanelColor = ItemColorPanel3;
                button3.UpchargeID = -1;
                button3.ExtraPieces = 0;
                itemColorButtons.Add(button3);
                UpchargeButton button4 = new UpchargeButton();
                button4.ButtonControl = btnItemColor4;
                button4.LabelDescription = ItemColorName4;
                button4.LabelPrice = ItemColorPrice4;
                button4.PanelColor = ItemColorPanel4;
                button4.UpchargeID = -1;
                button4.ExtraPieces = 0;
                itemColorButtons.Add(button4);
                UpchargeButton button5 = new UpchargeButton();
                button5.ButtonControl = btnItemColor5;
                button5.LabelDescription = ItemColorName5;
                button5.LabelPrice = ItemColorPrice5;
                button5.PanelColor = ItemColorPanel5;
                button5.UpchargeID = -1;
                button5.ExtraPieces = 0;
                itemColorButtons.Add(button5);
                UpchargeButton button6 = new UpchargeButton();
                button6.ButtonControl = btnItemColor6;
                button6.LabelDescription = ItemColorName6;
                button6.LabelPrice = ItemColorPrice6;
                button6.PanelColor = ItemColorPanel6;
                button6.UpchargeID = -1;
                button6.ExtraPieces = 0;
                itemColorButtons.Add(button6);
                UpchargeButton button7 = new UpchargeButton();
                button7.ButtonControl = btnItemColor7;
                button7.LabelDescription = ItemColorName7;
                button7.LabelPrice = ItemColorPrice7;
                button7.PanelColor = ItemColorPanel7;
                button7.UpchargeID = -1;
                button7.ExtraPieces = 0;
                itemColorButtons.Add(button7);
                UpchargeButton button8 = new UpchargeButton();
                button8.ButtonControl = btnItemColor8;
                button8.LabelDescription = ItemColorName8;
                button8.LabelPrice = ItemColorPrice8;
                button8.PanelColor = ItemColorPanel8;
                button8.UpchargeID = -1;
                button8.ExtraPieces = 0;
                itemColorButtons.Add(button8);
                UpchargeButton button9 = new UpchargeButton();
                button9.ButtonControl = btnItemColor9;
                button9.LabelDescription = ItemColorName9;
                button9.LabelPrice = ItemColorPrice9;
                button9.PanelColor = ItemColorPanel9;
                button9.UpchargeID = -1;
                button9.ExtraPieces = 0;
                itemColorButtons.Add(button9);
                UpchargeButton button10 = new UpchargeButton();
                button10.ButtonControl = btnItemColor10;
                button10.LabelDescription = ItemColorName10;
                button10.LabelPrice = ItemColorPrice10;
                button10.PanelColor = ItemColorPanel10;
                button10.UpchargeID = -1;
                button10.ExtraPieces = 0;
                itemColorButtons.Add(button10);
                UpchargeButton button11 = new UpchargeButton();
                button11.ButtonControl = btnItemColor11;
                button11.LabelDescription = ItemColorName11;
                button11.LabelPrice = ItemColorPrice11;
                button11.PanelColor = ItemColorPanel11;
                button11.UpchargeID = -1;
                button11.ExtraPieces = 0;
                itemColorButtons.Add(button11);
                UpchargeButton button12 = new UpchargeButton();
                button12.ButtonControl = btnItemColor12;
                button12.LabelDescription = ItemColorName12;
                button12.LabelPrice = ItemColorPrice12;
                button12.PanelColor = ItemColorPanel12;
                button12.UpchargeID = -1;
                button12.ExtraPieces = 0;
                itemColorButtons.Add(button12);
                UpchargeButton button13 = new UpchargeButton();
                button13.ButtonControl = btnItemColor13;
                button13.LabelDescription = ItemColorName13;
                button13.LabelPrice = ItemColorPrice13;
                button13.PanelColor = ItemColorPanel13;
                button13.UpchargeID = -1;
                button13.ExtraPieces = 0;
                itemColorButtons.Add(button13);
                UpchargeButton button14 = new UpchargeButton();
                button14.ButtonControl = btnItemColor14;
                button14.LabelDescription = ItemColorName14;
                button14.LabelPrice = ItemColorPrice14;
                button14.PanelColor = ItemColorPanel14;
                button14.UpchargeID = -1;
                button14.ExtraPieces = 0;
                itemColorButtons.Add(button14);
                // The fifteenth color slot, at index 14, links btnItemColor15 with its name, price
                // and swatch panel ItemColorPanel15.
                UpchargeButton button15 = new UpchargeButton();
                button15.ButtonControl = btnItemColor15;
                button15.LabelDescription = ItemColorName15;
                button15.LabelPrice = ItemColorPrice15;
                button15.PanelColor = ItemColorPanel15;
                button15.UpchargeID = -1;
                button15.ExtraPieces = 0;
                itemColorButtons.Add(button15);
            }
            catch (Exception ex)
            {
                // Writes the error to the log file and then displays it. The exception does not
                // propagate, so the swatches and list may be only partly reset.
                GlobalModules.writeMessageToFile("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeColorUpchargeButton : " + ex.Message.ToString());
            }
        }

        #endregion Color
        
        #region Fabric Type

        // Upcharge Fabric
        private void initializeFabricUpchargeButton()
        {
            // Resets the fabric grid of fifteen slots and rebuilds the itemFabricButtons list in
            // slot order.
            try
            {
                // Blanks every fabric description caption before the slots are reattached.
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

                // Blanks every fabric price label through Content.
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

                // Emptying the fabric list first keeps it at fifteen entries across repeated
                // resets.
                itemFabricButtons.Clear();

                // Fabric slot 1 becomes index 0 of itemFabricButtons, pairing btnItemFabric1 with
                // ItemFabricName1 and ItemFabricPrice1.
                UpchargeButton button1 = new UpchargeButton();
                button1.ButtonControl = btnItemFabric1;
                button1.LabelDescription = ItemFabricName1;
                button1.LabelPrice = ItemFabricPrice1;
                // The first fabric slot is given UpchargeID -1 and ExtraPieces 0.
                button1.UpchargeID = -1;
                button1.ExtraPieces = 0;
                itemFabricButtons.Add(button1);
                UpchargeButton button2 = new UpchargeButton();
                button2.ButtonControl = btnItemFabric2;
                button2.LabelDescription = ItemFabricName2;
                button2.LabelPrice = ItemFabricPrice2;
                button2.UpchargeID = -1;
                button2.UpchargeID = -1;
                itemFabricButtons.Add(button2);
                UpchargeButton button3 = new UpchargeButton();
                button3.ButtonControl = btnItemFabric3;
                button3.LabelDescription = ItemFabricName3;
                button3.LabelPrice = ItemFabricPrice3;
                button3.UpchargeID = -1;
                button3.UpchargeID = -1;
                itemFabricButtons.Add(button3);
                UpchargeButton button4 = new UpchargeButton();
                button4.ButtonControl = btnItemFabric4;
                button4.LabelDescription = ItemFabricName4;
                button4.LabelPrice = ItemFabricPrice4;
                button4.UpchargeID = -1;
                button4.UpchargeID = -1;
                itemFabricButtons.Add(button4);
                UpchargeButton button5 = new UpchargeButton();
                button5.ButtonControl = btnItemFabric5;
                button5.LabelDescription = ItemFabricName5;
                button5.LabelPrice = ItemFabricPrice5;
                button5.UpchargeID = -1;
                button5.UpchargeID = -1;
                itemFabricButtons.Add(button5);
                UpchargeButton button6 = new UpchargeButton();
                button6.ButtonControl = btnItemFabric6;
                button6.LabelDescription = ItemFabricName6;
                button6.LabelPrice = ItemFabricPrice6;
                button6.UpchargeID = -1;
                button6.UpchargeID = -1;
                itemFabricButtons.Add(button6);
                UpchargeButton button7 = new UpchargeButton();
                button7.ButtonControl = btnItemFabric7;
                button7.LabelDescription = ItemFabricName7;
                button7.LabelPrice = ItemFabricPrice7;
                button7.UpchargeID = -1;
                button7.UpchargeID = -1;
                itemFabricButtons.Add(button7);
                UpchargeButton button8 = new UpchargeButton();
                button8.ButtonControl = btnItemFabric8;
                button8.LabelDescription = ItemFabricName8;
                button8.LabelPrice = ItemFabricPrice8;
                button8.UpchargeID = -1;
                button8.UpchargeID = -1;
                itemFabricButtons.Add(button8);
                // Fabric slot 9 is stored at index 8, following the same one-less mapping between
                // list position and control number.
                UpchargeButton button9 = new UpchargeButton();
                button9.ButtonControl = btnItemFabric9;
                button9.LabelDescription = ItemFabricName9;
                button9.LabelPrice = ItemFabricPrice9;
                button9.UpchargeID = -1;
                button9.UpchargeID = -1;
                itemFabricButtons.Add(button9);
                UpchargeButton button10 = new UpchargeButton();
                button10.ButtonControl = btnItemFabric10;
                button10.LabelDescription = ItemFabricName10;
                button10.LabelPrice = ItemFabricPrice10;
                button10.UpchargeID = -1;
                button10.UpchargeID = -1;
                itemFabricButtons.Add(button10);
                UpchargeButton button11 = new UpchargeButton();
                button11.ButtonControl = btnItemFabric11;
                button11.LabelDescription = ItemFabricName11;
                button11.LabelPrice = ItemFabricPrice11;
                button11.UpchargeID = -1;
                button11.UpchargeID = -1;
                itemFabricButtons.Add(button11);
                UpchargeButton button12 = new UpchargeButton();
                button12.ButtonControl = btnItemFabric12;
                button12.LabelDescription = ItemFabricName12;
                button12.LabelPrice = ItemFabricPrice12;
                button12.UpchargeID = -1;
                button12.UpchargeID = -1;
                itemFabricButtons.Add(button12);
                UpchargeButton button13 = new UpchargeButton();
                button13.ButtonControl = btnItemFabric13;
                button13.LabelDescription = ItemFabricName13;
                button13.LabelPrice = ItemFabricPrice13;
                button13.UpchargeID = -1;
                button13.UpchargeID = -1;
                itemFabricButtons.Add(button13);
                UpchargeButton button14 = new UpchargeButton();
                button14.ButtonControl = btnItemFabric14;
                button14.LabelDescription = ItemFabricName14;
                button14.LabelPrice = ItemFabricPrice14;
                button14.UpchargeID = -1;
                button14.UpchargeID = -1;
                itemFabricButtons.Add(button14);
                // The last fabric slot is stored at index 14, so the list mirrors the fifteen
                // on-screen fabric buttons in order.
                UpchargeButton button15 = new UpchargeButton();
                button15.ButtonControl = btnItemFabric15;
                button15.LabelDescription = ItemFabricName15;
                button15.LabelPrice = ItemFabricPrice15;
                button15.UpchargeID = -1;
                button15.UpchargeID = -1;
                itemFabricButtons.Add(button15);
            }
            catch (Exception ex)
            {
                // Logs the failure to file and then shows it in a dialog. The caller continues
                // without the exception.
                GlobalModules.writeMessageToFile("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBrandUpchargeButton : " + ex.Message.ToString());
            }
        }

        #endregion Fabric Type

        // Upcharge - Panel Show/Hide Event
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            // Shows the color upcharge grid in place of whichever upcharge panel was current.
            try
            {
                // The color grid is made visible before hideCurrentUpchargePanel runs. Panel 2 is
                // recorded only afterwards, so any read of Page_intCurrentUpchargePanel inside
                // that call sees the value from before this click.
                grdColor.Visibility = Visibility.Visible;
                hideCurrentUpchargePanel();
                // Places the grid 492 units from the left and 292 from the top of its container.
                // The fabric grid uses the same margin, so the two occupy the same spot.
                grdColor.Margin = new Thickness(492, 292, 0, 0);
                // Records the color grid as panel 2. The fabric handler records 3, so this field
                // tells other code which upcharge panel is now showing.
                Page_intCurrentUpchargePanel = 2;
                // Replaces the upcharge toolbar button's content with a new centered, wrapping
                // TextBlock reading Basic Upcharge. It discards whatever content the button showed
                // before.
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap }; ;
            }
            catch (Exception ex)
            {
                // Any failure while switching panels is logged to file and shown. It is not
                // rethrown, so the click event completes normally.
                GlobalModules.writeMessageToFile("Drop Off - btnColor_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnColor_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handles the fabric button the same way the color handler does, but for grdFabric and
        /// panel number 3.
        /// </summary>
        private void btnFabric_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The fabric grid becomes visible before the current panel is hidden.
                // Page_intCurrentUpchargePanel still holds the previous panel's number during that
                // hide call.
                grdFabric.Visibility = Visibility.Visible;
                hideCurrentUpchargePanel();
                // Uses the same 492 by 292 margin as the color grid, so whichever of the two is
                // visible appears at the same position.
                grdFabric.Margin = new Thickness(492, 292, 0, 0);
                // Records fabric as panel 3, updated only after the previous panel has been
                // hidden.
                Page_intCurrentUpchargePanel = 3;
                // Sets the toolbar button caption to Basic Upcharge with the same centered,
                // wrapping text as the color handler.
                btnItemUpcharge.Content = new TextBlock() { Text = "Basic Upcharge", TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap }; ;
            }
            catch (Exception ex)
            {
                // Logs and displays any error from the panel switch without rethrowing it.
                GlobalModules.writeMessageToFile("Drop Off - btnFabric_Click : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - btnFabric_Click : " + ex.Message.ToString());
            }
        }
        #endregion Upcharge

        #endregion ToolBar
    }
}
