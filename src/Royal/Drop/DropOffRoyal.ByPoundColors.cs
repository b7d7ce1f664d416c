/*
 * Fills the wash-and-fold color buttons, prices a by-pound entry while it is typed, and handles
 * several buttons on the drop-off screen. readByPoundColorFromColors filters the shared upcharge
 * templates down to colors and paints up to seventeen buttons, using colorConvert for each
 * background and fontColorConvert for the text. txtByPound_KeyUp asks getSoFarPound how many
 * pounds of the selected by-pound item are already on the slip, then charges the tier price up to
 * UpTolbs and AdditionalPrice per pound past it. The dollar-discount handler spends one amount
 * across slipItems in order, recomputing tax, env and final price before it rebuilds the grid. The
 * customer-info and history buttons save the slip and its items to XML files before moving to
 * another window.
 */
#pragma warning disable 1591

using System;
using System.Linq;

namespace MainModule.Royal.Drop {
    /// <summary>
    /// DropOffRoyal
    /// </summary>
    public partial class DropOffRoyal : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #region Methods

        /// <summary>
        /// Resets the color page to 1, then keeps the templates whose group is "Color" and whose
        /// DropItemID is "-1", sorted by DisplayOrder. Each template fills the next button in turn,
        /// and the method returns as soon as the list runs out. Buttons past the count keep
        /// whatever they showed before: with 3 colors, buttons 1 to 3 are set and 4 to 17 are left
        /// alone.
        /// </summary>
        private void readByPoundColorFromColors() {
            Page_WFColorPageNo = 1;
            System.Collections.Generic.List<MainModule.Model.ItemUpchargeTemplate> ItemUpchargeList = new System.Collections.Generic.List<MainModule.Model.ItemUpchargeTemplate>();
            // The query is deferred and only runs when ToList is called below, so it reads
            // itemUpchargesTemplate as it stands at that moment.
            var itemUpGroup0 = from itemUpchargeTemplate in itemUpchargesTemplate
                                                        where (itemUpchargeTemplate.ItemUpchargeGroup == "Color" && itemUpchargeTemplate.DropItemID == "-1")
                                                        orderby itemUpchargeTemplate.DisplayOrder
                                                        select itemUpchargeTemplate;
            ItemUpchargeList = itemUpGroup0.ToList();
            // With no color templates no button is touched at all, not even the first.
            if (ItemUpchargeList.Count < 1) return;
            this.btnWFColor1.Content = ItemUpchargeList[0].Description.ToString();
            // colorConvert returns null for a name it cannot map, so Background becomes null for
            // such a color.
            this.btnWFColor1.Background = this.colorConvert(ItemUpchargeList[0].Description.ToString());
            // Dark named colors get white text; every other name gets black.
            this.btnWFColor1.Foreground = this.fontColorConvert(ItemUpchargeList[0].Description.ToString());
            // Each step checks the count before it indexes, so the list is never read past its
            // end.
            if (ItemUpchargeList.Count < 2) return;
            
            this.btnWFColor2.Content = ItemUpchargeList[1].Description.ToString();
            this.btnWFColor2.Background = this.colorConvert(ItemUpchargeList[1].Description.ToString());
            this.btnWFColor2.Foreground = this.fontColorConvert(ItemUpchargeList[1].Description.ToString());
            if (ItemUpchargeList.Count < 3) return;
            
            this.btnWFColor3.Content = ItemUpchargeList[2].Description.ToString();
            this.btnWFColor3.Background = this.colorConvert(ItemUpchargeList[2].Description.ToString());
            this.btnWFColor3.Foreground = this.fontColorConvert(ItemUpchargeList[2].Description.ToString());
            if (ItemUpchargeList.Count < 4) return;
            
            this.btnWFColor4.Content = ItemUpchargeList[3].Description.ToString();
            this.btnWFColor4.Background = this.colorConvert(ItemUpchargeList[3].Description.ToString());
            this.btnWFColor4.Foreground = this.fontColorConvert(ItemUpchargeList[3].Description.ToString());
            if (ItemUpchargeList.Count < 5) return;
            
            this.btnWFColor5.Content = ItemUpchargeList[4].Description.ToString();
            this.btnWFColor5.Background = this.colorConvert(ItemUpchargeList[4].Description.ToString());
            this.btnWFColor5.Foreground = this.fontColorConvert(ItemUpchargeList[4].Description.ToString());
            if (ItemUpchargeList.Count < 6) return;
            
            this.btnWFColor6.Content = ItemUpchargeList[5].Description.ToString();
            this.btnWFColor6.Background = this.colorConvert(ItemUpchargeList[5].Description.ToString());
            this.btnWFColor6.Foreground = this.fontColorConvert(ItemUpchargeList[5].Description.ToString());
            if (ItemUpchargeList.Count < 7) return;
            
            this.btnWFColor7.Content = ItemUpchargeList[6].Description.ToString();
            this.btnWFColor7.Background = this.colorConvert(ItemUpchargeList[6].Description.ToString());
            this.btnWFColor7.Foreground = this.fontColorConvert(ItemUpchargeList[6].Description.ToString());
            if (ItemUpchargeList.Count < 8) return;
            
            this.btnWFColor8.Content = ItemUpchargeList[7].Description.ToString();
            this.btnWFColor8.Background = this.colorConvert(ItemUpchargeList[7].Description.ToString());
            this.btnWFColor8.Foreground = this.fontColorConvert(ItemUpchargeList[7].Description.ToString());
            if (ItemUpchargeList.Count < 9) return;
            
            this.btnWFColor9.Content = ItemUpchargeList[8].Description.ToString();
            this.btnWFColor9.Background = this.colorConvert(ItemUpchargeList[8].Description.ToString());
            this.btnWFColor9.Foreground = this.fontColorConvert(ItemUpchargeList[8].Description.ToString());
            if (ItemUpchargeList.Count < 10) return;
            
            this.btnWFColor10.Content = ItemUpchargeList[9].Description.ToString();
            this.btnWFColor10.Background = this.colorConvert(ItemUpchargeList[9].Description.ToString());
            this.btnWFColor10.Foreground = this.fontColorConvert(ItemUpchargeList[9].Description.ToString());
            if (ItemUpchargeList.Count < 11) return;
            
            this.btnWFColor11.Content = ItemUpchargeList[10].Description.ToString();
            this.btnWFColor11.Background = this.colorConvert(ItemUpchargeList[10].Description.ToString());
            this.btnWFColor11.Foreground = this.fontColorConvert(ItemUpchargeList[10].Description.ToString());
            if (ItemUpchargeList.Count < 12) return;
            
            this.btnWFColor12.Content = ItemUpchargeList[11].Description.ToString();
            this.btnWFColor12.Background = this.colorConvert(ItemUpchargeList[11].Description.ToString());
            this.btnWFColor12.Foreground = this.fontColorConvert(ItemUpchargeList[11].Description.ToString());
            if (ItemUpchargeList.Count < 13) return;
            
            this.btnWFColor13.Content = ItemUpchargeList[12].Description.ToString();
            this.btnWFColor13.Background = this.colorConvert(ItemUpchargeList[12].Description.ToString());
            this.btnWFColor13.Foreground = this.fontColorConvert(ItemUpchargeList[12].Description.ToString());
            if (ItemUpchargeList.Count < 14) return;
            
            this.btnWFColor14.Content = ItemUpchargeList[13].Description.ToString();
            this.btnWFColor14.Background = this.colorConvert(ItemUpchargeList[13].Description.ToString());
            this.btnWFColor14.Foreground = this.fontColorConvert(ItemUpchargeList[13].Description.ToString());
            if (ItemUpchargeList.Count < 15) return;
            
            this.btnWFColor15.Content = ItemUpchargeList[14].Description.ToString();
            this.btnWFColor15.Background = this.colorConvert(ItemUpchargeList[14].Description.ToString());
            this.btnWFColor15.Foreground = this.fontColorConvert(ItemUpchargeList[14].Description.ToString());
            if (ItemUpchargeList.Count < 16) return;
            
            this.btnWFColor16.Content = ItemUpchargeList[15].Description.ToString();
            this.btnWFColor16.Background = this.colorConvert(ItemUpchargeList[15].Description.ToString());
            this.btnWFColor16.Foreground = this.fontColorConvert(ItemUpchargeList[15].Description.ToString());
            if (ItemUpchargeList.Count < 17) return;
            
            // The seventeenth button is the last one; templates beyond the seventeenth are never
            // shown.
            this.btnWFColor17.Content = ItemUpchargeList[16].Description.ToString();
            this.btnWFColor17.Background = this.colorConvert(ItemUpchargeList[16].Description.ToString());
            this.btnWFColor17.Foreground = this.fontColorConvert(ItemUpchargeList[16].Description.ToString());
        }
        
        /// <summary>
        /// Turns a color name into a brush. The name must equal, ignoring case, the name of a
        /// public static property of System.Windows.Media.Colors, and BrushConverter then parses
        /// it; any other name gives null. Three names are then set by hand: burgundy becomes
        /// darkred, lavender becomes lightsteelblue and peach becomes salmon. The overrides run
        /// after the lookup, so they win even when the name is also a known color, as Lavender is.
        /// </summary>
        private System.Windows.Media.SolidColorBrush colorConvert(string parColor) {
            System.Windows.Media.SolidColorBrush customizedColor = null;
            try {
                System.Windows.Media.BrushConverter instanceOfColorConverter = new System.Windows.Media.BrushConverter();
                // The property list is read by reflection on every call, once per button that is
                // painted.
                if (typeof(System.Windows.Media.Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Any(s => s.Name.ToLower().Equals(parColor.ToLower())))
                {
                    customizedColor = instanceOfColorConverter.ConvertFromString(parColor) as System.Windows.Media.SolidColorBrush;
                }
                else {
                    customizedColor = null;
                }
                // The overrides compare lowercased text, so "Burgundy" and "BURGUNDY" both map to
                // darkred.
                if (parColor.ToLower().Equals("burgundy")) {
                    customizedColor = instanceOfColorConverter.ConvertFromString("darkred") as System.Windows.Media.SolidColorBrush;
                }
                else if (parColor.ToLower().Equals("lavender")) {
                    customizedColor = instanceOfColorConverter.ConvertFromString("lightsteelblue") as System.Windows.Media.SolidColorBrush;
                }
                else if (parColor.ToLower().Equals("peach")) {
                    customizedColor = instanceOfColorConverter.ConvertFromString("salmon") as System.Windows.Media.SolidColorBrush;
                }
            }
            catch (System.Exception excpt) {
                // A null name throws in ToLower; the message box shows the error and the method
                // then returns null.
                System.Windows.MessageBox.Show(excpt.ToString());
            }
            return customizedColor;
        }

        /// <summary>
        /// Picks the text color for a color button. The default is black; the names BLACK, BLUE and
        /// NAVY, compared in upper case so that "navy" also matches, get white. A null name throws
        /// in ToUpper, and after the message box the result is still black.
        /// </summary>
        private System.Windows.Media.SolidColorBrush fontColorConvert(string parColor) {
            System.Windows.Media.SolidColorBrush fontColorResult = System.Windows.Media.Brushes.Black;
            try {
                if (parColor.ToUpper() == "BLACK" || parColor.ToUpper() == "BLUE" || parColor.ToUpper() == "NAVY") {
                    fontColorResult = System.Windows.Media.Brushes.White;
                }
            }
            catch (System.Exception excpt) {
                System.Windows.MessageBox.Show(excpt.ToString());
            }
            return fontColorResult;
        }
        
        /// <summary>
        /// Logs the action under code 1000 with the customer's phone parts and name. If the camera
        /// option is 1 and a camera exists, it is stopped first. The slip is written to Slip.xml
        /// and the item list to Items.xml, relative paths under the working directory that are
        /// overwritten each time. Only after both files are written does the screen switch to
        /// EditCustomer for Page_customerID with FromScreen 1. Any exception shows a message and
        /// skips every later step, so a failed write leaves the user on this screen.
        /// </summary>
        private void btnCustomerInfo_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {

                MainModule.Common.GlobalModules.writeHistoryToFile(1000, this.customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + this.customer.LastName + ", " + this.customer.FirstName + " => 000 : Customer Info");

                if (MainModule.Common.Options.WebCamera == 1 && this.cameraExist()) {
                    this.webcam.Stop();
                }
                System.Xml.Serialization.XmlSerializer writerSlip = new System.Xml.Serialization.XmlSerializer(typeof(MainModule.Model.Slip));
                // Close below flushes and releases this file before the item list is written to
                // the second one.
                System.IO.TextWriter filePathSlip = new System.IO.StreamWriter("Slip.xml");
                writerSlip.Serialize(filePathSlip, this.slip);
                filePathSlip.Close();
                System.Xml.Serialization.XmlSerializer writerSlipItems = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<MainModule.Model.SlipItem>));
                System.IO.TextWriter filePathItems = new System.IO.StreamWriter("Items.xml");
                writerSlipItems.Serialize(filePathItems, this.slipItems);
                filePathItems.Close();
                MainModule.Drop.EditCustomer instanceOfEditCustomer = new MainModule.Drop.EditCustomer(Page_customerID);
                instanceOfEditCustomer.FromScreen = 1;
                MainModule.Common.GlobalModules.JumpToWindow(this, instanceOfEditCustomer);
            }
            catch (System.Exception excpt) {
                System.Windows.MessageBox.Show(excpt.ToString());
            }
        }
        
        /// <summary>
        /// The comment text is copied into page state only when focus leaves the box, not on each
        /// keystroke.
        /// </summary>
        private void txtInvoiceComment_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
            this.Page_InvoiceComment = this.txtInvoiceComment.Text;
        }
        
        /// <summary>
        /// Reprices the by-pound entry on every key release. Take UpTolbs 10, UpToPrice 15.00 and
        /// AdditionalPrice 1.50. With nothing earlier on the slip, 4 lb costs 15.00 and 12 lb costs
        /// 15.00 + 2 × 1.50 = 18.00. With 8 lb earlier, 4 lb reaches the threshold and costs 4 ×
        /// 1.50 = 6.00. With 12 lb earlier, 12 lb costs 12 × 1.50 = 18.00. Price and total always
        /// show the same text.
        /// </summary>
        private void txtByPound_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {

            // An empty box shows 0.00 and skips every lookup below.
            if (this.txtByPound.Text == "") {
                this.txtByPoundPrice.Text = this.txtByPoundTotal.Text =  "0.00";
                return;
            }

            decimal soFarPound = this.getSoFarPound();
            // Text that isn't yet a number, such as a lone ".", shows 0.00 like an empty box.
            decimal thisPound;
            if (!decimal.TryParse(this.txtByPound.Text, out thisPound)) {
                this.txtByPoundPrice.Text = this.txtByPoundTotal.Text = "0.00";
                return;
            }
            // cboByPound must have a selection; with index -1 the list access throws, and this
            // handler has no catch.
            decimal upToLbs = System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].UpTolbs);
            // For business names containing either checked string, or when ScaleAccumulationWay is
            // 1, earlier pounds are ignored, so each entry is priced as if it were the first.
            if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("88 LAKESIDE")) { soFarPound = 0; }
            if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("PQ LAKESIDE")) { soFarPound = 0; }
            if (MainModule.Common.Options.ScaleAccumulationWay == 1) { soFarPound = 0; }
            // Zero pounds shows 0.00 rather than the minimum UpToPrice.
            if (thisPound == 0) {
                txtByPoundPrice.Text = "0.00";
                txtByPoundTotal.Text = txtByPoundPrice.Text;
                return;
            }
            // Below the threshold the charge is the flat UpToPrice, unless this entry plus earlier
            // pounds reaches the threshold, in which case only the per-pound rate applies.
            if (thisPound < upToLbs) {
                if (soFarPound + thisPound >= upToLbs) {                            
                    this.txtByPoundPrice.Text = (System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].AdditionalPrice) * thisPound).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    this.txtByPoundTotal.Text = txtByPoundPrice.Text;
                    return;
                }               
                this.txtByPoundPrice.Text = System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].UpToPrice).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                this.txtByPoundTotal.Text = txtByPoundPrice.Text;
                return;
            }
            // From here thisPound is at least UpTolbs.
            decimal overPrice = 0;
            decimal computedPrice = 0;
            // If earlier pounds are still under the threshold, this entry pays the tier price plus
            // the rate on pounds past UpTolbs; otherwise every pound is charged at the rate.
            if (soFarPound < upToLbs) {
                overPrice = (thisPound - upToLbs) * System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].AdditionalPrice);
                computedPrice = System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].UpToPrice) + overPrice;
            }
            else {
                overPrice = thisPound * System.Convert.ToDecimal(this.byPounds[this.cboByPound.SelectedIndex].AdditionalPrice);
                computedPrice = overPrice;
            }
            // The invariant culture keeps "." as the decimal mark whatever the machine's regional
            // settings.
            this.txtByPoundPrice.Text = computedPrice.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            this.txtByPoundTotal.Text = txtByPoundPrice.Text;
        }
        
        /// <summary>
        /// Get The Total of accumulated Lbs
        /// </summary>
        /// <returns>Total Accumulated Lbs</returns>
        private decimal getSoFarPound() {
            // Adds up the pounds, read from each Comment as a decimal, of slip items whose code
            // contains "W" and whose ItemID matches the selected by-pound entry. When a
            // wash-and-fold row is selected in the grid, that row's pounds are taken off, so a row
            // being edited is not counted against itself: rows of 5 and 7 lb with the 7 lb row
            // selected give 5.
            decimal totalLbs = 0;
            try {
                // With ScaleAccumulationWay 1 earlier pounds never count, so the loop is skipped.
                if (MainModule.Common.Options.ScaleAccumulationWay == 1) { return 0; }
                for (int count = 0; count < slipItems.Count; count++) {
                    if (slipItems[count].ItemCode.Contains("W") && slipItems[count].ItemID == this.byPounds[this.cboByPound.SelectedIndex].ItemID) {
                        totalLbs = totalLbs + System.Convert.ToDecimal(slipItems[count].Comment);
                    }
                }               
                // boWashFoldSelectedInGrid is set by a left click on the grid; the selected index
                // must be a valid row of slipItems.
                if (this.boWashFoldSelectedInGrid && slipItems.Count > 0 && this.dgInvoice.SelectedIndex >= 0) {
                    totalLbs = totalLbs - System.Convert.ToDecimal(slipItems[this.dgInvoice.SelectedIndex].Comment);
                }
            }
            catch (System.Exception excpt) {
                // A Comment that is not a number throws; after the message the sum gathered so far
                // is returned.
                System.Windows.MessageBox.Show(excpt.ToString());
            }
            return totalLbs;
        }
        
        /// <summary>
        /// Works like the customer-info button, but writes Slipz.xml and Itemsz.xml and opens the
        /// history window. Name goes in as "Last,First", the phone parts are joined with no
        /// separators, and the invoice number is left empty. Any exception shows a message and
        /// stops the remaining steps.
        /// </summary>
        private void btnHistory_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                MainModule.Common.GlobalModules.writeHistoryToFile(1000, this.customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + this.customer.LastName + ", " + this.customer.FirstName + " => 000 : History");

                if (MainModule.Common.Options.WebCamera == 1 && this.cameraExist()) {
                    this.webcam.Stop();
                }
                System.Xml.Serialization.XmlSerializer writerSlip = new System.Xml.Serialization.XmlSerializer(typeof(MainModule.Model.Slip));
                System.IO.TextWriter filePathSlip = new System.IO.StreamWriter("Slipz.xml");
                writerSlip.Serialize(filePathSlip, this.slip);
                filePathSlip.Close();
                System.Xml.Serialization.XmlSerializer writerSlipItems = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<MainModule.Model.SlipItem>));
                System.IO.TextWriter filePathItems = new System.IO.StreamWriter("Itemsz.xml");
                writerSlipItems.Serialize(filePathItems, this.slipItems);
                filePathItems.Close();
                
                // Both files are written even when the customer ID is below 1; such a customer
                // then gets no history window.
                if (this.customer.ID < 1) return;
                MainModule.Royal.More.HistoryR instanceOfHistory2 = new MainModule.Royal.More.HistoryR(this.customer.ID);
                instanceOfHistory2.CustomerName = this.customer.LastName + "," + this.customer.FirstName;
                instanceOfHistory2.CustomerPhoneNo = this.customer.PhoneArea + this.customer.PhoneMid + this.customer.PhoneLast;
                instanceOfHistory2.CustomerAddress = this.customer.Address + " " + this.customer.City + ", " + this.customer.State +" " + this.customer.Zipcode;
                instanceOfHistory2.CustomerCredit = this.txtCredit.Text;
                instanceOfHistory2.InvoiceNo = "";
                instanceOfHistory2.FromScreen = 1;
                MainModule.Common.GlobalModules.JumpToWindow(this, instanceOfHistory2);
            }
            catch (System.Exception excpt) {
                System.Windows.MessageBox.Show(excpt.ToString());
            }
        }
        
        /// <summary>
        /// Cancels the prepayment. The prepay panel is moved down and hidden, the cash, card and
        /// check amounts and the prepaid values are zeroed, and the final, amount-due and balance
        /// labels take the total. lblTotal must be one leading character followed by a number:
        /// Substring(1) turns "$23.50" into 23.50. This handler has no catch, so text in any other
        /// form throws.
        /// </summary>
        private void btnNoPrepay_Click(object sender, System.Windows.RoutedEventArgs e) { 
            grdPrePay.Margin = new System.Windows.Thickness(223, 770, 0, -470);
            grdPrePay.Visibility = System.Windows.Visibility.Hidden;
            Page_Cash = 0;
            Page_Card = 0;
            Page_Check = 0;
            lblDeposit.Content = "$0.00";
            lblFinal.Content = lblTotal.Content;
            Page_AmountDue = System.Convert.ToDecimal(lblTotal.Content.ToString().Substring(1));
            // All three amounts were set to zero just above, so this is always zero.
            decTotalPaidThisTime = Page_Cash + Page_Check + Page_Card;
            Page_Change = 0;
            // The grid height and the lower panel's margin restore the layout used when no prepay
            // panel is shown.
            dgInvoice.Height = 511;
            grdMore.Margin = new System.Windows.Thickness(2, 767, 0, -422);
            btnPrint.IsEnabled = true;
            btnDueDate.IsEnabled = true;
            Page_NumberPadForWHAT = 0;
            lblInputCount.Content = "";
            // Printing and the due date are enabled while btnP is disabled, and the number pad
            // mode goes back to 0.
            btnP.IsEnabled = false;
            Page_PrepaidAmount = 0;
            Page_PrepaidPayType = 0;
            this.txtCash.Text = "";
            this.txtCard.Text = "";
            this.txtCheck.Text = "";
            this.txtCredit.Text = "";
            this.lblAmtDue.Content = this.lblTotal.Content;
            this.lblPrepaid.Content = "$0.00";
            this.lblBalance.Content = this.lblTotal.Content;

        }
        
        private void btnCopy_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Only records that the copy button was pressed; nothing else happens here.
            Page_CopyButtonPressed = true;
        }
        
        /// <summary>
        /// Left empty; the comment text is captured in the LostFocus handler instead.
        /// </summary>
        private void txtInvoiceComment_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {

        }

        /// <summary>
        /// Spends one dollar discount across the slip items in list order. An item whose FinalPrice
        /// covers what is left takes all of it and the remainder becomes 0; an item that cannot
        /// cover it gives up its whole FinalPrice and the remainder drops by that much. With 10 off
        /// and items at 6 and 20, the first takes 6, leaving 4, and the second takes 4. Later items
        /// meet a remainder of 0, so their discount resets to 0 and their tax and env are
        /// recomputed from the full subtotal.
        /// </summary>
        private void btnItemDCDollarTotal_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                int mySelectedIndex = this.dgInvoice.SelectedIndex;
                // An empty box does nothing; text that is not a number throws in ToDecimal and
                // reaches the catch at the end.
                if (this.txtItemDCTotal.Text == "") return;
                // Checking the All box makes every category test below depend only on the letter
                // in ItemCode.
                this.cbAllDC.IsChecked = true;
                decimal myDollar = System.Convert.ToDecimal(this.txtItemDCTotal.Text);
                // Grid rows and total labels are cleared here and rebuilt by reOrganizeInVoiceGrid
                // after the loop.
                this.gridItems.Clear();
                this.resetTotalLabels();
                foreach (var item in this.slipItems) {
                    if (item.FinalPrice >= myDollar) {                        
                        item.Discount = myDollar;

                        // Letters are tested in the order D, L, P, O, W, A, and the first match
                        // sets the category, so a code holding both D and A is handled as D.
                        // itemCategories is indexed 0 for D, 1 for L, 3 for P, 4 for O and W, and
                        // 2 for A. Tax is TaxRate percent of the discounted part, rounded to
                        // cents: SubtotalButAL 20 with 5 off at rate 8 gives 15 × 0.08 = 1.20.
                        if (item.ItemCode.Contains('D') && (this.cbALDC.IsChecked == true || this.cbDCDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[0].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - myDollar) + mytax + myenv;
                        }
                        else if (item.ItemCode.Contains('L') && (this.cbALDC.IsChecked == true || this.cbLDDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[1].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - myDollar) + mytax + myenv;
                        }
                        else if (item.ItemCode.Contains('P') && (this.cbALDC.IsChecked == true || this.cbPODC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[3].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - myDollar) + mytax + myenv;
                        }
                        else if (item.ItemCode.Contains('O') && (this.cbALDC.IsChecked == true || this.cbOTDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[4].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - myDollar) + mytax + myenv;
                        }
                        else if (item.ItemCode.Contains('W') && (this.cbALDC.IsChecked == true || this.cbWFDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            // For W the tax and final price use the whole Subtotal, while env
                            // still uses SubtotalButAL.
                            decimal mytax = (item.Subtotal - myDollar) * System.Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalButAL - myDollar) * System.Convert.ToDecimal(itemCategories[4].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.Subtotal - myDollar + mytax + myenv;
                        }
                        else if (item.ItemCode.Contains('A') && (this.cbALDC.IsChecked == true || this.cbALDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            // For A the discount comes out of SubtotalAL, and SubtotalButAL is
                            // added back unchanged.
                            decimal mytax = (item.SubtotalAL - myDollar) * System.Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            decimal myenv = (item.SubtotalAL - myDollar) * System.Convert.ToDecimal(itemCategories[2].EnvRate);
                            myenv = Math.Round(myenv, 2);
                            item.Tax = mytax;
                            item.Env = myenv;
                            item.FinalPrice = item.SubtotalButAL + (item.SubtotalAL - myDollar) + mytax + myenv;
                        }
                        // The whole remaining amount was used on this item.
                        myDollar = 0;
                    }
                    else {
                        // The item's entire current FinalPrice, tax included, becomes its discount
                        // before the price is rebuilt. This branch sets Tax but not Env, its
                        // FinalPrice adds no env term, and it has no W case, so a W item here
                        // keeps FinalPrice 0.
                        item.Discount = item.FinalPrice;
                        item.FinalPrice = 0;

                        if (item.ItemCode.Contains('D') && (this.cbALDC.IsChecked == true || this.cbDCDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - item.Discount) * System.Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            item.Tax = mytax;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + mytax;
                        }
                        else if (item.ItemCode.Contains('L') && (this.cbALDC.IsChecked == true || this.cbLDDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - item.Discount) * System.Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            item.Tax = mytax;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + mytax;
                        }
                        else if (item.ItemCode.Contains('P') && (this.cbALDC.IsChecked == true || this.cbPODC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - item.Discount) * System.Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            item.Tax = mytax;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + mytax;
                        }
                        else if (item.ItemCode.Contains('O') && (this.cbALDC.IsChecked == true || this.cbOTDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalButAL - item.Discount) * System.Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            item.Tax = mytax;
                            item.FinalPrice = item.SubtotalAL + (item.SubtotalButAL - item.Discount) + mytax;
                        }
                        else if (item.ItemCode.Contains('A') && (this.cbALDC.IsChecked == true || this.cbALDC.IsChecked == true || this.cbAllDC.IsChecked == true)) {
                            decimal mytax = (item.SubtotalAL - item.Discount) * System.Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
                            mytax = Math.Round(mytax, 2);
                            item.Tax = mytax;
                            item.FinalPrice = item.SubtotalButAL + (item.SubtotalAL - item.Discount) + mytax;
                        }
                        // The remainder drops by the item's full previous price, which can take it
                        // below zero.
                        myDollar -= item.Discount;
                    }
                }                
                this.reOrganizeInVoiceGrid();
                // The previous selection is restored after the rebuild. If nothing was selected,
                // there is no row to scroll to.
                this.dgInvoice.SelectedIndex = mySelectedIndex;
                if (this.dgInvoice.SelectedIndex >= 0) this.dgInvoice.ScrollIntoView(this.dgInvoice.Items.GetItemAt(this.dgInvoice.SelectedIndex));
                // The wash-and-fold panel is moved off its place and hidden once the discount is
                // applied.
                this.grdWF.Margin = new System.Windows.Thickness(323, 1040, 0, -544);
                this.grdWF.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (System.Exception excpt) {
                // The message names the handler so the source of the error can be told apart.
                System.Windows.MessageBox.Show("dropoff - btnItemDCDollar_Click - r - " + excpt.ToString());
            }
        }

        /// <summary>
        /// A click on the grid switches the number pad to mode 1 and sets both selection flags,
        /// whatever the row type; getSoFarPound reads the wash-and-fold flag. A row whose code
        /// contains "W" also refills the wash-and-fold panel. The row index is checked against -1
        /// before slipItems is indexed.
        /// </summary>
        private void dgInvoice_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.lblInputCount.Content = "";
            mySelectionIndex = this.dgInvoice.SelectedIndex;
            Page_NumberPadForWHAT = 1;
            boItemSelectedInGrid = true;
            boWashFoldSelectedInGrid = true;
            int myRowIndex = this.dgInvoice.SelectedIndex;
            if (myRowIndex > -1 && slipItems[myRowIndex].ItemCode.Contains("W")) {
                reassignWashNfoldPanel();
            }
        }

        private void btnBFDate_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Raises the due-date button's Click event, so the same handler runs as if that button
            // had been pressed.
            btnDueDate.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        #endregion
    }
}

#pragma warning restore 1591
