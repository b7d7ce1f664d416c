/*
 * Handles clicks on the upcharge option buttons of the drop-off screen: colour, brand, fabric,
 * starch/pattern and general upcharges. The clicked button's name selects its button group and its
 * 1-based position in that group, and the button supplies the option ID, label, price and extra
 * pieces. The method then creates a new option on the selected invoice line or adds to a matching
 * one, and adds the cost and pieces to the line's totals. Lines other than the last also get
 * discount and tax applied. Helper methods drop conflicting hanger and box options, list the
 * grid's generated rows and look up an item's tax rate as a fraction.
 */
using MainModule.Common;
using MainModule.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;

namespace MainModule.Drop {

    public partial class DropOffNew : UserControl, IComponentConnector
    {
        #region upcharge(각종옵션) 선택에 대한 처리
        /// <summary>
        /// Reads the first 12 characters of the button name as the group code and parses the rest
        /// as a 1-based index into that group's button array. For example, "btnItemColor3" reads
        /// itemColorButtons[2]. The chosen option is matched by ItemOptionID against the selected
        /// line's options, or a new one is built. Any exception, such as an unparseable name
        /// suffix, an index outside the button array or no selected row, is logged and shown in a
        /// message box.
        /// </summary>
        private void UpchargeOption_Clicked(object sender, System.Windows.RoutedEventArgs e) {
            #region (전역변수선언)copies, 그리드index, option역할을 하는 버튼이름, 버튼의 index, 버튼의 가격, 버튼그룹ID 등
            // Declared outside the try block and set again from lblCount before each use, so the
            // value 1 is only an initial value.
            int intCopies = 1;
            int intSelectedGridIndex = 0;
            try {
                int intButtonIndex;
                string strUpchargeName = (sender as System.Windows.Controls.Button).Name.ToString();
                // Every button name in these groups must be at least 12 characters long, or
                // Substring throws and the catch block reports it.
                string strUpchargeGroupCode = strUpchargeName.Substring(0, 12);
                string currentUpchargeGroupCode = "";
                int intItemOptionID = 0;
                string strDesc = "";
                decimal decCost = 0;
                decimal newUnitAmountForU = 0;
                bool isStarch = false;
                int pieces = 0;

                Page_OneCopyFlag = false;
                intSelectedGridIndex = this.dgInvoice.SelectedIndex;

                SlipItemOption currentSlipItemOption = null;
                // If the group code matches no case, currentSlipItemOption stays null and the
                // option fields keep their initial empty values.
                switch (strUpchargeGroupCode)
                {
                    case "btnBothItemU":
                        // When the character at position 19 is "A", the index starts one character
                        // later, so both name forms give the same 1-based index.
                        if (strUpchargeName.Substring(19, 1) == "A") {
                            intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(20));
                        } else {
                            intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(19));
                        }
                        // Options are matched by UpchargeID throughout, so clicking the same
                        // button again finds the existing option and adds to its quantity instead
                        // of creating a duplicate.
                        intItemOptionID = this.itemBothItemUpchargeButtons[intButtonIndex - 1].UpchargeID;

                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == intItemOptionID);
                        currentUpchargeGroupCode = "SU";
                        strDesc = itemBothItemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;
                        decCost = System.Convert.ToDecimal(itemBothItemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = itemBothItemUpchargeButtons[intButtonIndex - 1].ExtraPieces;
                        
                        // For items with ItemCode "L", a hanger and a box exclude each other.
                        // Choosing a hanger strips any box wording from the item description and
                        // removes the box option with its price.
                        if (strDesc.ToUpper().Contains("HANGER") && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            // Dashed forms are replaced before the bare "BOX" forms, so that the
                            // dash is removed along with the word.
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("-Box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("Box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- BOX", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- box", "");
                            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription.Replace("- Box", "");
                            // removeBoxOptions also subtracts the box price times its quantity
                            // from the line's Subtotal and SubtotalButAL. Regridding afterwards
                            // shows the reduced totals.
                            removeBoxOptions();
                            this.reOrganizeInvoiceGrid();
                        }
                        // The reverse rule applies here: choosing a box option drops the first
                        // hanger option on the line. No price is adjusted for the removed hanger.
                        if (strDesc.ToUpper().Contains("BOX") && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            removeHangerOptions();
                            this.reOrganizeInvoiceGrid();
                        }
                        break;
                    case "btnBothItemC":
                        // Same name convention as the both-item upcharge case, with the index
                        // starting at position 16, or at 17 after an "A".
                        if (strUpchargeName.Substring(16, 1) == "A") {
                            intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(17));
                        } else {
                            intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(16));
                        }

                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == this.itemBothItemColorButtons[intButtonIndex - 1].UpchargeID);
                        currentUpchargeGroupCode = "CO";
                        intItemOptionID = itemBothItemColorButtons[intButtonIndex - 1].UpchargeID;
                        strDesc = this.itemBothItemColorButtons[intButtonIndex - 1].LabelDescription.Text;                        
                        decCost = System.Convert.ToDecimal(itemBothItemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = this.itemBothItemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemUpcha"://uppercase default: 여러가지 서비스 
                        // General upcharges share the "SU" group code with the both-item upcharge
                        // buttons.
                        intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(15));

                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemUpchargeButtons[intButtonIndex - 1].UpchargeID);

                        //현재선택한version에 대한 option
                        currentUpchargeGroupCode = "SU";
                        intItemOptionID = itemUpchargeButtons[intButtonIndex - 1].UpchargeID;
                        strDesc = this.itemUpchargeButtons[intButtonIndex - 1].LabelDescription.Text;                        
                        decCost = System.Convert.ToDecimal(itemUpchargeButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = this.itemUpchargeButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemStarc"://starch service 호출시
                        // Buttons 1 to 5 of this group are the starch levels. Higher indexes are
                        // pattern and other non-starch upcharges, as decided by the intButtonIndex
                        // > 5 check further down.
                        intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(13));

                        //starch버튼부분을 starch area라고 부름
                        //뒷부분: pattern, cost on pants etc버튼을 누를시를 non-starch area라고 부름

                        #region starch area에서 automatic pricing uppercaseStarch일시
                        if(itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text.ToUpper().Contains("STARCH"))//조건: starch area
                        {
                            // The starch option is expected at index 0 of the line's options. An
                            // empty option list is treated as having no starch option.
                            if(slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count > 0 && slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.ToUpper().Contains("STARCH")) //조건: 현재선택값 starch인경우
                            {
                                // The existing starch option is reused and given the new level's
                                // ID, so the line never holds two starch options. Quantity is
                                // lowered by one here because the common update below adds the
                                // copy count back. One starch unit is therefore swapped rather
                                // than added.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].ItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;//현재선택값의 ItemOptionID를 누른 startch버튼의 UpchargeID로 대체
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity - 1;//현재선택값의 option개수 -1, 누른버튼option개수 +1

                                string currItemName = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description;
                                string newItemName = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;

                                #region 함수의 core part
                                // Each level string maps to a fixed button position: NO = 0, LIGHT
                                // = 1, MEDIUM = 2, HEAVY = 3, EXTRA HEAVY = 4. "EXTRA HEAVY
                                // STARCH" is tested before "HEAVY STARCH" because it contains it.
                                // If no level string matches, newUnitAmountForU stays 0 and the
                                // description is kept as it is.
                                if (currItemName.ToUpper().Contains("NO STARCH"))
                                {
                                    currItemName = currItemName.ToUpper().Replace("NO STARCH", newItemName);
                                    // newUnitAmountForU is the new level's price minus the old
                                    // level's price. For example, going from LIGHT at 1.00 to
                                    // HEAVY at 2.00 gives 1.00. It can be negative when moving to
                                    // a cheaper level.
                                    newUnitAmountForU = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - 
                                        System.Convert.ToDecimal(itemStarchPatternButtons[0].LabelPrice.Content);//NoStarch의 비용
                                }
                                else if (currItemName.ToUpper().Contains("LIGHT STARCH"))
                                {
                                    currItemName = currItemName.ToUpper().Replace("LIGHT STARCH", newItemName);
                                    newUnitAmountForU = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) - 
                                        System.Convert.ToDecimal(itemStarchPatternButtons[1].LabelPrice.Content);
                                }
                                else if (currItemName.ToUpper().Contains("MEDIUM STARCH"))
                                {
                                    currItemName = currItemName.ToUpper().Replace("MEDIUM STARCH", newItemName);
                                    newUnitAmountForU = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) -
                                        System.Convert.ToDecimal(itemStarchPatternButtons[2].LabelPrice.Content);
                                }
                                else if (currItemName.ToUpper().Contains("EXTRA HEAVY STARCH"))//특정값 다 뺀다음, 이 조건검사시 2개중 하나가 true일수있음
                                {
                                    currItemName = currItemName.ToUpper().Replace("EXTRA HEAVY STARCH", newItemName);
                                    newUnitAmountForU = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) -
                                        System.Convert.ToDecimal(itemStarchPatternButtons[4].LabelPrice.Content);
                                }
                                else if (currItemName.ToUpper().Contains("HEAVY STARCH"))
                                {
                                    currItemName = currItemName.ToUpper().Replace("HEAVY STARCH", newItemName);
                                    newUnitAmountForU = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content) -
                                        System.Convert.ToDecimal(itemStarchPatternButtons[3].LabelPrice.Content);
                                }

                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = currItemName;
                                // The option's UnitPrice becomes the full price of the new level,
                                // and its Subtotal is recomputed for the lowered quantity. The
                                // common update below then recomputes it again once the copies are
                                // added.
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                                slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Subtotal = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].UnitPrice * slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity;
                                #endregion

                                // The starch option becomes the target of the common update, which
                                // adds the copies from lblCount to its quantity.
                                currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0];
                            }
                            else
                            {
                                // The line has no starch option in position 0, so a new one is
                                // created below. Its cost is newUnitAmountForU, which is still 0
                                // on this path, times 1.
                                currentSlipItemOption = null;
                            }
                        }
                        else if (itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text.ToUpper() == "NO BOX" && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")
                        {
                            //위에껀 shouldbeStarch일시 조건
                            //여기껀 no box일시 조건
                            //no box이지만 box가 있는경우
                            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = slipItems[dgInvoice.SelectedIndex].FinalPrice = 
                                slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].ShirtAmount = 
                                slipItems[dgInvoice.SelectedIndex].LDAmount = slipItems[dgInvoice.SelectedIndex].UnitPrice * slipItems[dgInvoice.SelectedIndex].Pieces;
                            // On the "NO BOX" path for an ItemCode "L" item, the line's amounts
                            // are first rebuilt from UnitPrice × Pieces, so any box charge added
                            // to them is dropped. Then ", BOX" is removed from the first option's
                            // description.
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Description.Replace(", BOX", "");
                        }
                        else//processNonStarch
                        {
                            // Pattern buttons and starch buttons that are not starch labels are
                            // matched by UpchargeID, like the other groups.
                            currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemStarchPatternButtons[intButtonIndex - 1].UpchargeID);
                        }
                        #endregion
                        #region non-starch area버튼: pattern, cost on pants etc버튼을 누를시
                        // Indexes above 5 are non-starch pattern buttons and are recorded with
                        // group code "PA" at their listed price. A "NO BOX" button for an "L" item
                        // was already handled above, so its option fields keep their initial
                        // values.
                        if (intButtonIndex > 5)
                        {
                            if (itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text.ToUpper() == "NO BOX" && slipItems[dgInvoice.SelectedIndex].ItemCode == "L")//no box이지만 box가 있는경우
                            {                                
                                //위에서 이미 처리함
                            }
                            else
                            {
                                currentUpchargeGroupCode = "PA";
                                intItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                                strDesc = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                                decCost = System.Convert.ToDecimal(itemStarchPatternButtons[intButtonIndex - 1].LabelPrice.Content);
                                pieces = itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                            }
                        }
                        else//starch area에서 automatic pricing
                        {
                            // Starch levels are marked IsStarch so that the common update rebuilds
                            // Subtotal from the stored level price instead of from decCost.
                            currentUpchargeGroupCode = "ST";
                            isStarch = true;
                            intItemOptionID = itemStarchPatternButtons[intButtonIndex - 1].UpchargeID;
                            strDesc = itemStarchPatternButtons[intButtonIndex - 1].LabelDescription.Text;
                            // decCost is the per-unit price difference times the original
                            // quantity: the lowered quantity plus one. For example, with a
                            // quantity of 2, going from LIGHT at 1.00 to HEAVY at 2.00 gives 1.00
                            // × 2 = 2.00, which is added to the line's totals below.
                            decCost = newUnitAmountForU * (this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count > 0 ? this.slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[0].Quantity + 1 : 1);
                            pieces = itemStarchPatternButtons[intButtonIndex - 1].ExtraPieces;
                        }
                        #endregion
                        break;
                    case "btnItemFabri": //fabric service 호출시
                        intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(13));
                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemFabricButtons[intButtonIndex - 1].UpchargeID);
                        currentUpchargeGroupCode = "FB";
                        intItemOptionID = itemFabricButtons[intButtonIndex - 1].UpchargeID;
                        strDesc = itemFabricButtons[intButtonIndex - 1].LabelDescription.Text;
                        decCost = System.Convert.ToDecimal(itemFabricButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = itemFabricButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemColor": //color service 호출시
                        intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(12));
                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == this.itemColorButtons[intButtonIndex - 1].UpchargeID);
                        currentUpchargeGroupCode = "CO";
                        intItemOptionID = itemColorButtons[intButtonIndex - 1].UpchargeID;
                        strDesc = itemColorButtons[intButtonIndex - 1].LabelDescription.Text;
                        decCost = System.Convert.ToDecimal(itemColorButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = itemColorButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                    case "btnItemBrand"://brand service 호출시
                        intButtonIndex = System.Convert.ToInt16(strUpchargeName.Substring(12));

                        currentSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Find(x => x.ItemOptionID == itemBrandButtons[intButtonIndex - 1].UpchargeID);

                        currentUpchargeGroupCode = "BR";
                        intItemOptionID = itemBrandButtons[intButtonIndex - 1].UpchargeID;
                        strDesc = itemBrandButtons[intButtonIndex - 1].LabelDescription.Text;
                        decCost = System.Convert.ToDecimal(itemBrandButtons[intButtonIndex - 1].LabelPrice.Content);
                        pieces = itemBrandButtons[intButtonIndex - 1].ExtraPieces;
                        break;
                }
                #endregion

                //현재선택된item없을경우//누른버튼을 SlipItemOption에 새로 생성
                if (currentSlipItemOption == null)
                {
                    // lblCount holds the number of copies to add. Convert.ToInt16 throws if it is
                    // not numeric, and the catch block reports it.
                    intCopies = System.Convert.ToInt16(this.lblCount.Content);
                    currentSlipItemOption = new SlipItemOption();
                    currentSlipItemOption.InvoiceItemID = this.currentSLipItemGUid;
                    currentSlipItemOption.UpchargeGroupCode = currentUpchargeGroupCode;
                    currentSlipItemOption.Description = strDesc;
                    currentSlipItemOption.ItemOptionID = intItemOptionID;
                    currentSlipItemOption.Comment = "";
                    currentSlipItemOption.IsStarch = isStarch;
                    currentSlipItemOption.UnitPiece = pieces;
                    currentSlipItemOption.UnitPrice = decCost;
                    currentSlipItemOption.CreateDate = System.DateTime.Now;
                    currentSlipItemOption.CreateEmpID = SettingInfo.EmployeeID;
                    currentSlipItemOption.Quantity = intCopies;
                    currentSlipItemOption.isFuturePrice = false;
                    // Pieces and Subtotal cover all copies. For example, 3 copies at 1.50 with 1
                    // extra piece give Subtotal 4.50 and Pieces 3.
                    currentSlipItemOption.Pieces = pieces * intCopies;
                    currentSlipItemOption.Subtotal = decCost * intCopies;
                }
                //현재선택된item있을경우//item값, item개수 재조정
                else
                {
                    intCopies = System.Convert.ToInt16(this.lblCount.Content);
                    // Both quantity and pieces grow by the copy count. Pieces grows by the
                    // per-copy pieces times the copies.
                    currentSlipItemOption.Quantity = currentSlipItemOption.Quantity + intCopies;
                    currentSlipItemOption.Pieces = currentSlipItemOption.Pieces + (pieces * intCopies);
                    // Subtotal is rebuilt from the whole quantity at the current cost, not added
                    // to. For starch the stored level price is used, since decCost is an
                    // already-multiplied difference.
                    currentSlipItemOption.Subtotal = (isStarch ? currentSlipItemOption.UnitPrice : decCost) * currentSlipItemOption.Quantity;
                }

                #region DropOff 제일 밑에 남아있는 SlipItem의 옵션/금액 변경
                // When the current grid index points at the last line, only the cost and pieces
                // are added to it. Discount and tax are not applied on this branch.
                if (Page_intCurrentGridIndex == (this.slipItems.Count - 1))
                {
                    SlipItem lastSlipItem = this.slipItems.LastOrDefault<SlipItem>();
                    // The line total grows by decCost × copies. For starch this is the
                    // already-multiplied price difference, not the level's full price.
                    decimal subtotal = decCost * intCopies;
                    int pie = pieces * intCopies;
                    lastSlipItem.Subtotal = lastSlipItem.Subtotal + subtotal;
                    lastSlipItem.SubtotalButAL = lastSlipItem.SubtotalButAL + subtotal;
                    lastSlipItem.Pieces = lastSlipItem.Pieces + pie;
                    if (lastSlipItem.listSlipItemOptions.Count == 0)
                    {
                        lastSlipItem.listSlipItemOptions.Add(currentSlipItemOption);
                    }
                    else
                    {
                        // A listed option with the same ItemOptionID is not added again. Its
                        // quantity and subtotal are overwritten from the updated option instead.
                        SlipItemOption listedSlipItemOption = lastSlipItem.listSlipItemOptions.Where<SlipItemOption>(x => x.ItemOptionID == intItemOptionID).FirstOrDefault<SlipItemOption>();
                        if (listedSlipItemOption == null)
                        {
                            lastSlipItem.listSlipItemOptions.Add(currentSlipItemOption);
                        }
                        else
                        {
                            listedSlipItemOption.Quantity = currentSlipItemOption.Quantity;
                            listedSlipItemOption.Subtotal = currentSlipItemOption.Subtotal;
                        }
                    }
                }
                else
                {
                    SlipItem dgrowcurSlipItem = this.slipItems[dgInvoice.SelectedIndex];
                    decimal subtotal = decCost * intCopies;
                    int pie = pieces * intCopies;
                    dgrowcurSlipItem.Subtotal = dgrowcurSlipItem.Subtotal + subtotal;
                    dgrowcurSlipItem.SubtotalButAL = dgrowcurSlipItem.SubtotalButAL + subtotal;
                    dgrowcurSlipItem.Pieces = dgrowcurSlipItem.Pieces + pie;
                    // The discount is taken only on the amount added by this click, at the rate
                    // from getDicsountRate(0), and is then formatted to two decimals. For example,
                    // a rate of 0.10 on an added 3.00 gives 0.30.
                    decimal decDiscountAmount = (getDicsountRate(0) * subtotal);
                    decDiscountAmount = System.Convert.ToDecimal(Microsoft.VisualBasic.Strings.FormatNumber(decDiscountAmount, 2, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault, Microsoft.VisualBasic.TriState.UseDefault));
                    // When the Rounding option is 1, the discount is passed on to treatRounding
                    // after the two-decimal step.
                    if (Common.Options.Rounding == 1)
                    {
                        decDiscountAmount = this.treatRounding(decDiscountAmount);
                    }
                    dgrowcurSlipItem.Discount = dgrowcurSlipItem.Discount + decDiscountAmount;
                    // FinalPrice is rebuilt from Subtotal minus the total Discount before the
                    // whole accumulated Tax is added below, so tax is not counted twice.
                    dgrowcurSlipItem.FinalPrice = dgrowcurSlipItem.Subtotal - dgrowcurSlipItem.Discount;
                    
                    //tax setting part
                    if (dgrowcurSlipItem.intButtonIndex == 0)
                    {
                        this.Page_currentItemTaxRate = decimal.Zero;
                    }
                    else
                    {
                        // A line with a nonzero intButtonIndex takes its tax rate from its item
                        // button, as a percentage converted to a fraction. For example, 8 becomes
                        // 0.08. Index 0 means no item button and a rate of zero.
                        this.Page_currentItemTaxRate = System.Convert.ToDecimal(this.itemButtons[dgrowcurSlipItem.intButtonIndex - 1].TaxRate) * 0.01M;//CBT_역할은 item tax영역임.
                    }
                    if (this.Page_currentItemTaxRate != decimal.Zero)
                    {
                        // Tax is added only for the discounted amount of this click. For example,
                        // (3.00 − 0.30) × 0.08 = 0.216, and the line's running tax is then rounded
                        // to two decimals.
                        dgrowcurSlipItem.Tax = dgrowcurSlipItem.Tax + ((subtotal - decDiscountAmount) * this.Page_currentItemTaxRate);
                        dgrowcurSlipItem.Tax = System.Math.Round(dgrowcurSlipItem.Tax, 2);
                    }
                    else//위의 동작이 일어나지 않는 경우
                    {
                        // With no item rate, the category rate is used instead. The category is
                        // found by matching CategoryID to the current group times ten, as a
                        // string, so group 3 looks up "30". First() throws if no category matches,
                        // and the outer catch reports it.
                        decimal taxrate = System.Convert.ToDecimal(itemCategories.Where(itemCatogory => itemCatogory.CategoryID == (Page_intCurrentGroup * 10).ToString()).ToList().First().TaxRate);//Item Category tax분리위해
                        taxrate *= 0.01M;//전체*0.01
                        // Page_NoTax is checked only on this fallback path; the item-button rate
                        // above is applied regardless of it.
                        if (Page_NoTax) { taxrate = decimal.Zero; }//options tax포기
                        dgrowcurSlipItem.Tax = dgrowcurSlipItem.Tax + ((subtotal - decDiscountAmount) * taxrate);
                        dgrowcurSlipItem.Tax = System.Math.Round(dgrowcurSlipItem.Tax, 2);
                    }
                    #region final price에 tax 반영
                    // FinalPrice ends up as Subtotal − Discount + Tax, rounded to two decimals.
                    dgrowcurSlipItem.FinalPrice = dgrowcurSlipItem.FinalPrice + dgrowcurSlipItem.Tax;
                    dgrowcurSlipItem.FinalPrice = System.Math.Round(dgrowcurSlipItem.FinalPrice, 2);
                    #endregion
                    if (dgrowcurSlipItem.listSlipItemOptions.Count == 0)
                    {
                        dgrowcurSlipItem.listSlipItemOptions.Add(currentSlipItemOption);
                    }
                    else
                    {
                        SlipItemOption listedSlipItemOption = dgrowcurSlipItem.listSlipItemOptions.Where<SlipItemOption>(x => x.ItemOptionID == intItemOptionID).FirstOrDefault<SlipItemOption>();
                        if (listedSlipItemOption == null)
                        {
                            dgrowcurSlipItem.listSlipItemOptions.Add(currentSlipItemOption);
                        }
                        else
                        {
                            listedSlipItemOption.Quantity = currentSlipItemOption.Quantity;
                            listedSlipItemOption.Subtotal = currentSlipItemOption.Subtotal;
                        }
                    }
                }
                #endregion
                // The grid is rebuilt and the copy counter reset after every click. The saved row
                // index is then restored, because rebuilding the grid can change the selection.
                reOrganizeInvoiceGrid();
                resetCount();
                dgInvoice.SelectedIndex = intSelectedGridIndex;
                dgInvoice.ScrollIntoView(this.dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            } catch (System.Exception exception) {
                // Errors are both written to the log file and shown to the user, and the method
                // returns without restoring the grid selection.
                GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + exception.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + exception.Message.ToString());
            }
        }
        #endregion

        #region UpchargeOption_Clicked에서 사용하는 hanger/box option 제거
        /// <summary>
        /// Removes only the first option whose description contains "HANGER", ignoring case. Line
        /// totals are left unchanged.
        /// </summary>
        private void removeHangerOptions() {
            if (dgInvoice.SelectedIndex >= 0) {
                int countSlipItemOption = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                if (countSlipItemOption > 0) {
                    for (int i = 0; i < countSlipItemOption; i++)
                    {
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.ToUpper().Contains("HANGER"))
                        {                            
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(i);
                            // Returning right after RemoveAt stops the loop before the shortened
                            // list can be indexed past its end.
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles the first option whose description contains "BOX", ignoring case. A long
        /// combined description only has its box wording removed, while a short one is removed
        /// entirely. In both cases, the box price times the option's quantity is subtracted from
        /// the line's Subtotal and SubtotalButAL. FinalPrice and Tax are not changed here.
        /// </summary>
        private void removeBoxOptions() {
            if (this.dgInvoice.SelectedIndex >= 0) {
                var countSlipItemOption = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.Count;
                decimal boxprice = 0;
                var index = 0;
                if (countSlipItemOption > 0) {
                    for (int i = 0; i < countSlipItemOption; i++)
                    {
                        if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.ToUpper().Contains("BOX")) //current SlipItemOption has Box
                        {
                            // An option stored with a zero unit price is charged at
                            // Page_ShirtBoxUpcharge instead, so the subtraction below still
                            // removes the box charge.
                            boxprice = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].UnitPrice;
                            if (boxprice == 0)
                            {
                                boxprice = Page_ShirtBoxUpcharge;
                            }
                            // Despite its name, index holds the option's quantity and serves as
                            // the multiplier for the box price.
                            index = slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Quantity;
                            // Descriptions longer than eight characters are taken to combine the
                            // box with another option, such as "X, BOX". The separator forms are
                            // stripped before the bare word so the comma or space goes too, and
                            // the option itself is kept.
                            if (slipItems[dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Length > 8)
                            {
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(", BOX", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(",BOX", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(" BOX", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace("BOX", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(", Box", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(",Box", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace(" Box", "");
                                this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description = this.slipItems[this.dgInvoice.SelectedIndex].listSlipItemOptions[i].Description.Replace("Box", "");
                                break;
                            }
                            // A short description is treated as a box-only option and removed from
                            // the line.
                            slipItems[dgInvoice.SelectedIndex].listSlipItemOptions.RemoveAt(i);
                            break;
                        }
                    }
                    // If no box option was found, boxprice and index are still 0, so the totals
                    // are unchanged.
                    this.slipItems[this.dgInvoice.SelectedIndex].Subtotal = this.slipItems[this.dgInvoice.SelectedIndex].Subtotal - boxprice * index;
                    this.slipItems[this.dgInvoice.SelectedIndex].SubtotalButAL = this.slipItems[this.dgInvoice.SelectedIndex].SubtotalButAL - boxprice * index;
                }
            }
        }
        #endregion



        /// <summary>
        /// Yields the DataGridRow containers of the grid's items. Items whose rows have not been
        /// generated, as with row virtualization, are skipped. A grid with no ItemsSource yields a
        /// single null, so callers must check for null.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid) {
            var itemsSource = grid.ItemsSource;
            if (null == itemsSource) { yield return null; yield break; }
            foreach (var item in itemsSource)
            {
                // ContainerFromItem returns null for items without a generated container, and
                // those items are left out.
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row) yield return row;
            }
        }



        #region itemTaxRate
        /// <summary>
        /// Returns the tax rate for an item as a fraction; a rate of 8.25 is returned as 0.0825.
        /// The result is 0 when Page_NoTax is set, when no item has the given ID, or when an error
        /// occurs.
        /// </summary>
        private float getItemTaxRate(long parItemCode, long parItemGroupID)
        {
            float ItemTaxRate = 0;

            try
            {
                if (this.Page_NoTax)
                {
                    return ItemTaxRate;
                }
                // FindLast is used, so when several items share an ItemID, the one listed last
                // supplies the rate.
                Item currItem = items.FindLast(x => x.ItemID == parItemCode);
                if (currItem != null) {
                    ItemTaxRate = currItem.TaxRate;

                    // Items in group 30, or items whose own rate is 0, take the rate of the
                    // category whose CategoryID equals the group ID as a string. If no such
                    // category exists, First() throws, the exception is shown, and the rate falls
                    // back to 0.
                    if (parItemGroupID == 30 || ItemTaxRate == 0)
                    {
                        ItemTaxRate = itemCategories.Where(itemCatogory => itemCatogory.CategoryID == parItemGroupID.ToString()).ToList().First().TaxRate;
                    }
                }
                else
                {
                    ItemTaxRate = 0;
                }
            }
            catch(System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                ItemTaxRate = 0;
            }

            // The stored rate is a percentage and is scaled to a fraction here.
            return ItemTaxRate * (float)0.01;
        }
        #endregion
    }
}
