/*
 * Fills the drop-off screen's item buttons from the loaded item list, works out the due date and
 * time shown on the due-date button, and turns each item-button click into a new or merged line in
 * slipItems. displayItems writes each button's category, item ID, label, price, pieces, tax rate
 * and image. ItemButton_Clicked later reads those same button fields back to build SlipItem
 * values, so the two must agree on what each slot holds. Starch choices travel as two-character
 * codes from popUpStarchDialog through getStarchBoxDesc into the first option of a laundry line.
 * The rate helpers return nothing; they only reset and then set page-level discount, tax and
 * environmental rate fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;
using MainModule.Model;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        #region display ITEMS
        /// <summary>
        /// Writes the dry-cleaning, laundry and others items (categories "10", "20" and "50") into
        /// itemButtons in DisplayOrder, and reserves the seventh slot (index 6) for the first
        /// laundry shirt item. Any exception is logged to file and shown in a message box, and
        /// buttons written before the failure stay as they are.
        /// </summary>
        private void displayItems()
        {
            // Picking the shirt item with [0] throws when no laundry item is described as SHIRT
            // and none has ItemID 201. The catch then logs the error before any button has been
            // touched.
            try
            {
                //필요한 변수 선언
                Item tempObjectItem = null;
                //category 에 따른 display
                _itemsByGroup = items
                        .Where(item => (item.CategoryID == "10" || item.CategoryID == "20" || item.CategoryID == "50"))
                        .OrderBy(item => item.DisplayOrder)
                        .ToList();

                //category 50 의 모든 물건들에 DisplayOrder 가 100 이상일 것. DisplayOrder 가 20보다 작은 값을 다른 category 에서 사용 하지 않도록 할 것.
                tempObjectItem = items
                        .Where(item => (item.CategoryID == "20" && (item.Description.ToUpper() == "SHIRT" || item.ItemID == 201)))
                        .OrderBy(item => item.DisplayOrder)
                        .ToList()[0];

                // CurrentItemMaxNum is the next free button slot and also drives the stop test at
                // the end of the loop, so it must start at zero on every call.
                CurrentItemMaxNum = 0;
                CurrentItemPageNo = 0;
                foreach (var item in _itemsByGroup)
                {

                    // When the seventh grouped item comes up, the shirt item is written to slot 6
                    // first and the counter moves on. That item and every later one therefore land
                    // one slot further right. With fewer than seven grouped items the shirt slot
                    // is never filled.
                    if (CurrentItemMaxNum == 6) //--D/C Medium Shirt
                    {
                        itemButtons[CurrentItemMaxNum].CategoryID = Convert.ToInt16(tempObjectItem.CategoryID);
                        itemButtons[CurrentItemMaxNum].ItemID = tempObjectItem.ItemID;
                        itemButtons[CurrentItemMaxNum].LabelDescription.Text = tempObjectItem.Description.ToString().ToUpper();
                        // Short single-word shirt labels get an 8-unit top margin. The test is
                        // seven characters or fewer with no space, so "Shirt" (5) qualifies.
                        if (tempObjectItem.Description.Length <= 7 && !tempObjectItem.Description.Contains(" "))
                        {
                            itemButtons[CurrentItemMaxNum].LabelDescription.Margin = new Thickness(0, 8, 0, 0);
                        }

                        itemButtons[CurrentItemMaxNum].LabelPrice.Content = tempObjectItem.Price;
                        itemButtons[CurrentItemMaxNum].Pieces = Convert.ToInt16(tempObjectItem.Pieces);
                        itemButtons[CurrentItemMaxNum].TaxRate = tempObjectItem.TaxRate;
                        // The image is looked up under Images\items in the process's current
                        // working directory. When the file is missing, both the image and the
                        // stored path are cleared, so a reused button does not keep an earlier
                        // picture.
                        string url = Directory.GetCurrentDirectory();
                        url += "\\Images\\items\\";
                        url += tempObjectItem.ImagePath.ToString();

                        if (File.Exists(url))
                        {
                            itemButtons[CurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(url));
                            itemButtons[CurrentItemMaxNum].ButtonImagePath = url;
                        }
                        else
                        {
                            itemButtons[CurrentItemMaxNum].ButtonImage.Source = null;
                            itemButtons[CurrentItemMaxNum].ButtonImagePath = null;
                        }

                        CurrentItemMaxNum++;
                    }

                    // The category text is converted to a number here, so every grouped item needs
                    // a numeric CategoryID string or the conversion throws into the catch.
                    itemButtons[CurrentItemMaxNum].CategoryID = Convert.ToInt16(item.CategoryID);
                    itemButtons[CurrentItemMaxNum].ItemID = item.ItemID;
                    itemButtons[CurrentItemMaxNum].LabelDescription.Text = item.Description.ToString().ToUpper();
                    // PriceGroupKids is kept on the button because ItemButton_Clicked treats the
                    // value -99 as marking a wash-and-fold item.
                    itemButtons[CurrentItemMaxNum].PriceGroupKids = Convert.ToDecimal(item.PriceGroupKids);
                    // Gets the 8-unit top margin when the label is seven characters or fewer, or
                    // exactly eight characters containing a space or a lowercase 'i'. The test
                    // runs on the original Description, not the upper-cased text. For example,
                    // "Blouse" (6) qualifies and "Sweaters" (8, no space, no i) does not.
                    if (item.Description.Length <= 7 || (item.Description.Length == 8 && (item.Description.Contains(" ") || item.Description.Contains("i"))))
                    {
                        itemButtons[CurrentItemMaxNum].LabelDescription.Margin = new Thickness(0, 8, 0, 0);
                    }

                    itemButtons[CurrentItemMaxNum].LabelPrice.Content = item.Price;
                    itemButtons[CurrentItemMaxNum].Pieces = Convert.ToInt16(item.Pieces);
                    itemButtons[CurrentItemMaxNum].TaxRate = item.TaxRate;
                    // Same image lookup and clearing rule as for the shirt slot.
                    string bUrl = Directory.GetCurrentDirectory();
                    bUrl += "\\Images\\items\\";
                    bUrl += item.ImagePath.ToString();

                    if (File.Exists(bUrl))
                    {
                        itemButtons[CurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(bUrl));
                        itemButtons[CurrentItemMaxNum].ButtonImagePath = bUrl;
                    }
                    else
                    {
                        itemButtons[CurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[CurrentItemMaxNum].ButtonImagePath = null;
                    }
                    CurrentItemMaxNum++;

                    // Stops once the slot at index 20 has been written, so at most 21 buttons
                    // (indices 0 to 20) are filled. The count test can only be met on the last
                    // grouped item, after the extra shirt slot has pushed the counter one past the
                    // number of items processed.
                    if ((CurrentItemMaxNum > 20) || (CurrentItemMaxNum > _itemsByGroup.Count()))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("R - Drop Off - displayItems() : " + ex.Message.ToString());
                MessageBox.Show("R - Drop Off - displayItems() : " + ex.Message.ToString());
            }
        }


        #endregion
            #region Load Save slip related
        /// <summary>
        /// Sets Page_DueDateTime and the due day, time and date labels. A new slip (neither edit
        /// nor quick mode) gets a computed date. Edit and quick mode show the slip's stored
        /// DueDate. Both paths copy the four business hours from SettingInfo.
        /// </summary>
        private void setDueDateNTimeAtButton()
        {
            try
            {

                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    int dueDays = SettingInfo.dueDay;
                    string totTime = SettingInfo.dueDayTime;
                    string totTime_Sat = SettingInfo.dueDayTime_Sat;
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    // DayOfWeek runs from Sunday 0 to Saturday 6, so a sum of 7 or more means the
                    // span reaches a Sunday and one extra day is added. Example: Friday (5) with 2
                    // due days gives 7, so 3 days are used and the date falls on Monday.
                    if ((int)DateTime.Now.DayOfWeek + dueDays >= 7)
                        dueDays++;
                    DateTime dtTemporaryDueDate = DateTime.Now.AddDays(dueDays);

                    // The single extra day does not cover every span. Example: Monday (1) plus 12
                    // gives 13, which becomes 13 days and lands on a Sunday, so this step moves it
                    // to Monday.
                    if (dtTemporaryDueDate.DayOfWeek == DayOfWeek.Sunday)
                        dtTemporaryDueDate = dtTemporaryDueDate.AddDays(1);

                    // Page_DueDateTime, the day name and the Saturday test below all use the
                    // holiday-adjusted date.
                    dtTemporaryDueDate = this.checkDueDateForHolidyas(dueDays, dtTemporaryDueDate);
                    // AddDays keeps the current time of day, so until one of the parses below
                    // succeeds, Page_DueDateTime holds the adjusted date with the time at which it
                    // was computed.
                    Page_DueDateTime = dtTemporaryDueDate;

                    lblDueDay.Content = dtTemporaryDueDate.DayOfWeek.ToString().ToUpper();
                    // Saturday dues use the Saturday time setting. The short date string plus the
                    // time setting is parsed with the current culture, so the setting must be text
                    // DateTime.Parse accepts. Otherwise the catch logs it after lblDueTime has
                    // already been set.
                    if (dtTemporaryDueDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = totTime_Sat;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = totTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }
                }
                else
                {
                    // Edit and quick mode keep the slip's own date and time. The day is shown as
                    // three letters (for example "Mon") and the time as, for example, "05:00 PM",
                    // unlike the full upper-case day name used for new slips.
                    Page_DueDateTime = slip.DueDate;
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;
                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString().Substring(0, 3);
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                }
                // Shown as month/day without leading zeros, so March 8 reads "3/8".
                lblDueDate.Content = Page_DueDateTime.ToString("M/d", CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + e.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + e.Message.ToString());
            }
        }
        /// <summary>
        /// Returns parDueDate moved one day later (two when that day is a Sunday) if any non-Sunday
        /// holiday falls between today and the due date, both ends included. It checks the Holidays
        /// table first and then GetHolidays. Each match recomputes from parDueDate, not from the
        /// previous result, so several holidays in range still give the same single shift. On any
        /// error it logs, shows the message and returns the value reached so far.
        /// </summary>
        private DateTime checkDueDateForHolidyas(int parDueDays, DateTime parDueDate)
        {
            DateTime dtDueDateTemp = parDueDate;
            try
            {
                List<String> holidaysStringList = new List<String>();
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so no explicit Open is needed here.
                SqlConnection conn = new SqlConnection(connectionString);
                SqlDataAdapter dataCollect = new SqlDataAdapter(new SqlCommand("Select * From Holidays", conn)
                {
                    CommandType = System.Data.CommandType.Text
                }
                );
                DataSet dataSet = new DataSet();
                dataCollect.Fill(dataSet);
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    string descriptionTemp = "";
                    // Each HolidayDate value is kept as text and only becomes a date in the loop
                    // below.
                    descriptionTemp = dataSet.Tables[0].Rows[i]["HolidayDate"].ToString() == null ? "" : dataSet.Tables[0].Rows[i]["HolidayDate"].ToString();
                    holidaysStringList.Add(descriptionTemp);
                }

                foreach (var item in holidaysStringList)
                {
                    // The stored text gets "/" and the due date's year appended and is parsed with
                    // the current culture. Text that does not parse throws, which skips every
                    // remaining check, including the GetHolidays pass.
                    DateTime dtHolidayInString = Convert.ToDateTime(item + "/" + parDueDate.Year.ToString());
                    DateTime dtDueDate = parDueDate.Date;
                    DateTime dtNow = DateTime.Now.Date;
                    DateTime dtHoliday = dtHolidayInString.Date;

                    // Only the date parts are compared. Example: today is a Monday, the due date
                    // is the Thursday after, and a holiday falls on the Wednesday between, so the
                    // result is Friday. Had the due date been a Saturday, the next day would be
                    // Sunday and Monday is returned.
                    if (dtNow <= dtHoliday && dtHoliday <= dtDueDate) //지금 보다 시간이 크고, 선택한 날보다 작고 일요일이 아닌 경우
                    {
                        if (dtHoliday.DayOfWeek != DayOfWeek.Sunday)
                        {
                            // Built from parDueDate, not from dtDueDateTemp, so a second matching
                            // holiday produces the same value instead of adding another day.
                            dtDueDateTemp = parDueDate.AddDays(1);
                            if (dtDueDateTemp.DayOfWeek == DayOfWeek.Sunday)
                                dtDueDateTemp = dtDueDateTemp.AddDays(1);
                        }
                    }
                }


                DateTime dtDate_Now = DateTime.Now;
                // This pass uses the current year, whereas the table pass uses the due date's
                // year. The inclusive, non-Sunday and one-day rules are the same.
                HashSet<DateTime> holidays = GetHolidays(dtDate_Now.Year);
                foreach (DateTime item in holidays)
                {
                    DateTime dtDueDate = parDueDate.Date;
                    DateTime dtNow = DateTime.Now.Date;
                    DateTime dtHoliday = item.Date;

                    if (dtNow <= dtHoliday && dtHoliday <= dtDueDate) //지금 보다 시간이 크고, 선택한 날보다 작고 일요일이 아닌 경우
                    {
                        if (dtHoliday.DayOfWeek != DayOfWeek.Sunday)
                        {
                            dtDueDateTemp = parDueDate.AddDays(1);
                            if (dtDueDateTemp.DayOfWeek == DayOfWeek.Sunday)
                                dtDueDateTemp = dtDueDateTemp.AddDays(1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalModules.writeMessageToFile("r - Drop Off-checkDueDateForHolidays() : " + e.Message.ToString());
                MessageBox.Show("r - Drop Off-checkDueDateForHolidays() : " + e.Message.ToString());
            }

            return dtDueDateTemp;
        }

        #endregion

        #region Item button clicked event
        /// <summary>
        /// Turns a button click into a slip line, either a new SlipItem or one more unit on a
        /// matching line. It then recalculates discount, tax and environmental amounts, rebuilds
        /// the invoice grid and selects that line. The history entries numbered 0 to 6 mark how far
        /// the click got. A thrown exception leaves any change already made in place, such as an
        /// added line.
        /// </summary>
        private void ItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            int intButtonIndex; //button clicked index            
            try
            {
                //20190308 옵션 강제 
                if (MainModule.Common.Options.OptionClickForce == 1 && slipItems.Count > 0)
                {
                    // When OptionClickForce is 1, a new item is refused until the last slip line
                    // has at least one option. The return happens before any page state is
                    // changed.
                    if (slipItems[slipItems.Count - 1].listSlipItemOptions.Count == 0)
                    {
                        dlgOK dlg = new dlgOK() { StrInformation = "You must choose a option." };
                        dlg.ShowDialog();
                        return;
                    }
                }
                //20190308 옵션 강제 End

                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "0" + " : ");
                // Clears the grid-selection flag and the pending input count before the new item
                // is handled.
                boItemSelectedInGrid = false;     
                lblInputCount.Content = "";

                Page_NumberPadForWHAT = 1;
                Page_ItemPanel_Kinds = 0;

                string strButtonTag = (sender as Button).Name.ToString(); //Button11
                // The part of the button's Name after its first seven characters is read as a
                // 1-based slot number, so itemButtons is indexed with intButtonIndex - 1. Example:
                // a trailing "12" selects itemButtons[11]. A non-numeric remainder throws into the
                // catch.
                intButtonIndex = Convert.ToInt16(strButtonTag.Substring(7));

                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "1" + " : " + strButtonTag + " => " + intButtonIndex.ToString());

                reorganizeEveryUpchargePanelButtons(intButtonIndex);
                SlipItem newSlipItem = null;
                string thisStarchInfo;
                thisStarchInfo = this.customer.StarchInfo;
                // Lines that are not laundry are merged with any existing line of the same ItemID.
                if (itemButtons[intButtonIndex - 1].CategoryID != 20)
                {
                    newSlipItem = slipItems.Find(x => x.ItemID == itemButtons[intButtonIndex - 1].ItemID);
                }
                else
                {
                    // Laundry asks for starch on every click, starting from the customer's stored
                    // starch code. A cancelled dialog yields "00" (no starch, no box).
                    thisStarchInfo = popUpStarchDialog(customer.StarchInfo);
                    string strStarchDescription = getStarchBoxDesc(thisStarchInfo).ToUpper();
                    // A first character of "0" means no box. Because "No Starch" is also contained
                    // in "No Starch, BOX", the no-box search excludes any description containing
                    // "BOX". The box codes' descriptions end in ", BOX", so their plain Contains
                    // test cannot match a no-box line. Only each line's first option is compared,
                    // which is the starch option on lines built here.
                    if (thisStarchInfo.Substring(0, 1) == "0")
                        newSlipItem = slipItems.Find(x => x.ItemID == itemButtons[intButtonIndex - 1].ItemID && x.listSlipItemOptions[0].Description.ToUpper().Contains(strStarchDescription) && !x.listSlipItemOptions[0].Description.ToUpper().Contains("BOX"));
                    else
                        newSlipItem = slipItems.Find(x => x.ItemID == itemButtons[intButtonIndex - 1].ItemID && x.listSlipItemOptions[0].Description.ToUpper().Contains(strStarchDescription));
                }

                // MergeOption 1 gives every click its own line, even when a matching line exists.
                if (MainModule.Common.Options.MergeOption == 1)
                {
                    newSlipItem = null;
                }
                // -99 is the wash-and-fold marker set by displayItems. This method only sets the
                // flag and does not clear it.
                if (itemButtons[intButtonIndex - 1].PriceGroupKids == -99)
                    Page_WashAndFoldItem = true;
                // A pressed copy button also forces a new line. The flag is reset further down,
                // once the line is in place.
                if (newSlipItem == null || Page_CopyButtonPressed == true)
                {
                    newSlipItem = new SlipItem();
                    newSlipItem.ID = Guid.NewGuid();
                    // SerialNo is one past the current line count, so the fourth line gets 4.
                    newSlipItem.SerialNo = slipItems.Count + 1;
                    newSlipItem.ItemID = itemButtons[intButtonIndex - 1].ItemID;
                    newSlipItem.ItemDescription = itemButtons[intButtonIndex - 1].LabelDescription.Text;
                    newSlipItem.Quantity = 1;
                    newSlipItem.Pieces = itemButtons[intButtonIndex - 1].Pieces;
                    newSlipItem.UnitPieces = itemButtons[intButtonIndex - 1].Pieces;
                    // The price is read back from the button's price label, where displayItems put
                    // item.Price, so the label content must convert to a decimal.
                    Decimal productPrice = Convert.ToDecimal(itemButtons[intButtonIndex - 1].LabelPrice.Content);
                    newSlipItem.UnitPrice = productPrice;
                    newSlipItem.Subtotal = productPrice;
                    newSlipItem.SubtotalButAL = newSlipItem.Subtotal;
                    newSlipItem.SubtotalAL = 0.0m;
                    // The category maps to a one-letter group code, for example 20 to "L" and 10
                    // to "D".
                    newSlipItem.ItemCode = getCurrentGroupCode(itemButtons[intButtonIndex - 1].CategoryID);
                    newSlipItem.intButtonIndex = intButtonIndex;
                    newSlipItem.listSlipItemOptions = new List<SlipItemOption>();
                    newSlipItem.listAlterationItemOptions = new List<AlterationOption>();

                    GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "2" + " : " + newSlipItem.ItemDescription + " => " + intButtonIndex.ToString());

                    // A laundry line records the starch choice as an option with group code "ST"
                    // and no price of its own. The starch charge goes into the line's unit price
                    // and subtotals instead.
                    if (itemButtons[intButtonIndex - 1].CategoryID == 20)
                    {
                        SlipItemOption newInvoiceItemOption = new SlipItemOption();
                        newInvoiceItemOption.InvoiceItemID = newSlipItem.ID;
                        newInvoiceItemOption.UpchargeGroupCode = "ST";
                        newInvoiceItemOption.Description = getStarchBoxDesc(thisStarchInfo);
                        newInvoiceItemOption.ItemOptionID = getStarchID(thisStarchInfo);
                        newInvoiceItemOption.Comment = "";
                        newInvoiceItemOption.IsStarch = true;
                        newInvoiceItemOption.IsAlteration = false;
                        newInvoiceItemOption.UnitPiece = 1;
                        newInvoiceItemOption.UnitPrice = 0.0m;
                        newInvoiceItemOption.Quantity = 1;

                        // decStarchPrice is read after getStarchID has been called with the same
                        // starch code just above. Example: a 3.50 button with 0.25 starch gives
                        // 3.75 for UnitPrice, Subtotal and SubtotalButAL.
                        newSlipItem.SubtotalButAL = newSlipItem.SubtotalButAL + decStarchPrice;
                        newSlipItem.Subtotal = newSlipItem.Subtotal + decStarchPrice;
                        newSlipItem.UnitPrice = newSlipItem.UnitPrice + decStarchPrice;

                        newInvoiceItemOption.CreateDate = System.DateTime.Now;
                        newInvoiceItemOption.CreateEmpID = SettingInfo.EmployeeID;
                        newInvoiceItemOption.isFuturePrice = false;
                        newInvoiceItemOption.Pieces = 0;
                        newInvoiceItemOption.Subtotal = 0.0m;

                        // The option's Subtotal was just set to zero, so these two additions leave
                        // the line totals unchanged.
                        newSlipItem.Subtotal = newSlipItem.Subtotal + newInvoiceItemOption.Subtotal;
                        newSlipItem.SubtotalButAL = newSlipItem.SubtotalButAL + newInvoiceItemOption.Subtotal;
                        newSlipItem.listSlipItemOptions.Add(newInvoiceItemOption);
                    }
                    // Uses whatever Discount, Tax and Env hold on the new SlipItem.
                    // reCalculateDiscountTaxEnv runs on the line afterwards.
                    newSlipItem.FinalPrice = newSlipItem.Subtotal - newSlipItem.Discount + newSlipItem.Tax + newSlipItem.Env;
                    slipItems.Add(newSlipItem);
                    GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "3" + " : " + newSlipItem.ItemDescription + " => " + intButtonIndex.ToString());
                }
                else
                {
                    // Merging adds one unit: quantity goes up by 1, pieces by the button's pieces,
                    // and the subtotals by one button price, plus the starch charge for laundry.
                    newSlipItem.Quantity = newSlipItem.Quantity + 1;
                    // Merging adds the button's pieces per click, so a 2-piece item clicked twice
                    // totals 4 pieces.
                    newSlipItem.Pieces = newSlipItem.Pieces + itemButtons[intButtonIndex - 1].Pieces;
                    //Subtotal 계산 시 bundle price 를 제외한 option 가격의 합이 들어가야 함.
                    decimal subtotalTemp = Convert.ToDecimal(itemButtons[intButtonIndex - 1].LabelPrice.Content) * 1;
                    // The base price for one unit is added to both Subtotal and SubtotalButAL,
                    // while UnitPrice stays at its first value.
                    newSlipItem.Subtotal = newSlipItem.Subtotal + subtotalTemp;
                    newSlipItem.SubtotalButAL = newSlipItem.SubtotalButAL + subtotalTemp;
                    newSlipItem.SubtotalAL = newSlipItem.SubtotalAL + 0.0m;

                    decimal subtotalOptionTemp = 0.0m;
                    // For a laundry merge, the first option's UnitPrice (zero for options built in
                    // this method) is added once more, its quantity goes up by one, and the starch
                    // charge is added. Example: a line at 3.75 with a 3.50 button and 0.25 starch
                    // becomes 3.75 + 3.50 + 0 + 0.25 = 7.50.
                    if (itemButtons[intButtonIndex - 1].CategoryID == 20)
                    {
                        SlipItemOption tempSlipOption;
                        tempSlipOption = newSlipItem.listSlipItemOptions[0];
                        subtotalOptionTemp = tempSlipOption.UnitPrice * 1;
                        tempSlipOption.Quantity = tempSlipOption.Quantity + 1;
                        tempSlipOption.Pieces = 0;
                        tempSlipOption.Subtotal = tempSlipOption.Subtotal + subtotalOptionTemp;
                        newSlipItem.Subtotal = newSlipItem.Subtotal + subtotalOptionTemp;
                        newSlipItem.SubtotalButAL = newSlipItem.SubtotalButAL + subtotalOptionTemp;
                        // The return value is discarded. decStarchPrice is read right after this
                        // call for the same starch code.
                        getStarchID(thisStarchInfo);
                        newSlipItem.Subtotal = newSlipItem.Subtotal + decStarchPrice;
                        newSlipItem.SubtotalButAL = newSlipItem.SubtotalButAL + decStarchPrice;
                    }

                    newSlipItem.FinalPrice = newSlipItem.Subtotal - newSlipItem.Discount + newSlipItem.Tax + newSlipItem.Env;
                    // Only the merge path copies FinalPrice into a per-category amount. For
                    // laundry, a description containing SHIRT also sets ShirtAmount.
                    switch (itemButtons[intButtonIndex - 1].CategoryID)
                    {
                        case 10:
                            newSlipItem.DCAmount = newSlipItem.FinalPrice;
                            break;
                        case 20:
                            newSlipItem.LDAmount = newSlipItem.FinalPrice;
                            if (newSlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                newSlipItem.ShirtAmount = newSlipItem.FinalPrice;
                            break;
                        case 30:
                            newSlipItem.ALAmount = newSlipItem.FinalPrice;
                            break;
                        case 40:
                            newSlipItem.POAmount = newSlipItem.FinalPrice;
                            break;
                        case 50:
                            newSlipItem.OTAmount = newSlipItem.FinalPrice;
                            break;
                    }
                    newSlipItem.IsFuturePrice = false;
                    newSlipItem.IsPictureTaken = false;
                    newSlipItem.IsSplit = false;

                }
                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "4" + " : " + slipItems.Count());

                Page_CopyButtonPressed = false;
                // The line just added or merged becomes the current line for later option and
                // upcharge handling on this page.
                currentSLipItemGUid = newSlipItem.ID;

                // Discount, tax and environmental amounts are recomputed for this line before the
                // grid is rebuilt.
                reCalculateDiscountTaxEnv(newSlipItem);

                //grid 에 displayed item 에 있는 정보를 넣기 시작
                SlipItem removeCheck = new SlipItem();
                removeCheck = newSlipItem;
                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "5" + " : " + slipItems.Count());

                reOrganizeInVoiceGrid();

                //Grid 20130906 Head Tail Control(Start)
                int intCounter = 0;
                // Finds the line by reference. If it is not present, intCounter ends at
                // slipItems.Count, which is one past the last row.
                for (; intCounter < slipItems.Count; intCounter++)
                {
                    if (removeCheck == slipItems[intCounter])
                    { break; }
                }
                GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => " + "6" + " : " + slipItems.Count());

                // Selecting by position relies on the rebuilt grid listing lines in slipItems
                // order.
                dgInvoice.SelectedIndex = intCounter;
                //Grid 20130906 Head Tail Control(End)
            }
            catch (Exception ex)
            {
                // The error is written to the message file and shown; nothing is rolled back.
                GlobalModules.writeMessageToFile("r - Drop Off - ItemButton_Clicked : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - ItemButton_Clicked : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// starchInfo : second index, No starch => 0, Light => 1, Medium => 2, Heavy => 3, Extra Heavy => 4
        ///              first index, No starch, Box => 0, no starch => 1
        /// if, it's light starch and in box, the starchInfo will be 11
        /// if, it's extra heavy and with out box, the starchInfo will be 04
        /// </summary>
        private string popUpStarchDialog(string parStarchInfo) {           
            // Both a cancelled dialog and an exception return "00", not parStarchInfo, so the
            // customer's stored starch is not applied in those cases.
            string retStarchInfo = "00";
            try
            {
                dlgStarch dlgstarch = new dlgStarch();
                dlgstarch.Location = pointForStarch;
                dlgstarch.StarchInfo = parStarchInfo;
                dlgstarch.ShowDialog();
                // DialogResult here is the Windows Forms type, and ShowDialog blocks until the
                // starch dialog closes.
                if (dlgstarch.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    retStarchInfo = dlgstarch.StarchInfo;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
            return retStarchInfo;
        }
        /// <summary>
        /// Clears both discount rates, then sets one from the customer's percentage for the
        /// category, divided by 100. Alteration (30) fills the AL rate and the other four fill the
        /// ButAL rate. Example: DiscountDC 15 gives 0.15. Any other category leaves both at zero.
        /// </summary>
        private void getDiscountRate(int CategoryID) //D, L, P, O
        {
            //getDiscountRate 사용처 : DataGrid Event (RowEditEnd, AddingNewItem), buttonClicked Event 

            //기본 Rage 설정
            Page_DiscountRateButAL = 0.0m;
            Page_DiscountRateAL = 0.0m;

            switch (CategoryID)
            {
                case 10:
                    Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountDC * 0.01);
                    break;
                case 20:
                    Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountLD * 0.01);
                    break;
                case 30: //alteration
                    Page_DiscountRateAL = Convert.ToDecimal(customer.DiscountAL * 0.01);
                    break;
                case 40:
                    Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountPO * 0.01);
                    break;
                case 50:
                    Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountOT * 0.01);
                    break;
            }
        }
        /// <summary>
        /// Letters are tested in D, L, P, O order and only the first one found counts, while "A" is
        /// checked separately. Example: "DA" sets ButAL from DiscountDC and AL from DiscountAL. A
        /// code with none of these letters leaves both at zero.
        /// </summary>
        private void getDiscountRate2(string CategoryCode) //D, L, P, O
        {
            //getDiscountRate2 사용처 : buttonClicked Event 
            //기본 Rage 설정
            Page_DiscountRateButAL = 0.0m;
            Page_DiscountRateAL = 0.0m;

            if (CategoryCode.Contains("D"))
            {
                Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountDC * 0.01);
            }
            else if (CategoryCode.Contains("L"))
            {
                Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountLD * 0.01);
            }
            else if (CategoryCode.Contains("P"))
            {
                Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountPO * 0.01);
            }
            else if (CategoryCode.Contains("O"))
            {
                Page_DiscountRateButAL = Convert.ToDecimal(customer.DiscountOT * 0.01);
            }

            if (CategoryCode.Contains("A"))
            {
                Page_DiscountRateAL = Convert.ToDecimal(customer.DiscountAL * 0.01);
            }
        }
        /// <summary>
        /// Clears all four rates, then reads the first ItemCategory whose CategoryID text matches.
        /// Percentages are divided by 100, so a TaxRate of 8.875 becomes 0.08875. Alteration fills
        /// the AL rates and every other category fills the ButAL rates. If no category matches,
        /// First throws, the error is logged and all rates stay zero.
        /// </summary>
        private void getTaxEnvRate(int CategoryID)
        {
            //getTaxRate 사용처 : DataGrid Event (RowEditEnd, AddingNewItem), buttonClicked Event 

            try
            {
                //기본 Rage 설정
                Page_TaxRateButAL = 0.0m;
                Page_TaxRateAL = 0.0m;
                Page_EnvRateButAL = 0.0m;
                Page_EnvRateAL = 0.0m;
                //해당 CategoryID의 TaxRate 값 읽어서 넣기
                MainModule.Model.ItemCategory tempObjectItemCategory = this.itemCategories.Where(itemCatogory => itemCatogory.CategoryID == CategoryID.ToString()).ToList().First();

                if (CategoryID == 30) //alteration
                {
                    Page_TaxRateAL = Convert.ToDecimal(tempObjectItemCategory.TaxRate * 0.01);
                }
                else
                {
                    Page_TaxRateButAL = Convert.ToDecimal(tempObjectItemCategory.TaxRate * 0.01);
                }

                //해당 CategoryID의  값 읽어서 넣기

                if (CategoryID == 30) //alteration
                {
                    Page_EnvRateAL = Convert.ToDecimal(tempObjectItemCategory.EnvRate * 0.01);
                }
                else
                {
                    Page_EnvRateButAL = Convert.ToDecimal(tempObjectItemCategory.EnvRate * 0.01);
                }


            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - getTaxEnvRate() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - getTaxEnvRate() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Maps the first of D, L, P, O found to its category, falling back to 10 when none is
        /// present. Example: "A" alone gives ButAL rates from category 10 and AL rates from
        /// category 30.
        /// </summary>
        private void getTaxEnvRate2(string CategoryCode) //D, L, P, O
        {
            try
            {
                //getTaxRate 사용처 : DataGrid Event (RowEditEnd, AddingNewItem), buttonClicked Event 
                int CategoryID = 10;
                int CategoryALID = -1;
                if (CategoryCode.Contains("D"))
                {
                    CategoryID = 10;
                }
                else if (CategoryCode.Contains("L"))
                {
                    CategoryID = 20;
                }
                else if (CategoryCode.Contains("P"))
                {
                    CategoryID = 40;
                }
                else if (CategoryCode.Contains("O"))
                {
                    CategoryID = 50;
                }

                if (CategoryCode.Contains("A"))
                {
                    CategoryALID = 30;
                }

                //기본 Rage 설정
                Page_TaxRateButAL = 0.0m;
                Page_TaxRateAL = 0.0m;
                Page_EnvRateButAL = 0.0m;
                Page_EnvRateAL = 0.0m;

                //해당 CategoryID의 TaxRate 값 읽어서 넣기
                MainModule.Model.ItemCategory tempObjectItemCategory = this.itemCategories.Where(itemCatogory => itemCatogory.CategoryID == CategoryID.ToString()).ToList().First();

                // CategoryID can only be 10, 20, 40 or 50 here, so both of these tests pass and
                // the non-alteration rates are always filled once the lookup succeeds.
                if (CategoryID != 30)
                {
                    Page_TaxRateButAL = Convert.ToDecimal(tempObjectItemCategory.TaxRate * 0.01);
                }

                if (CategoryID != 30)
                {
                    Page_EnvRateButAL = Convert.ToDecimal(tempObjectItemCategory.EnvRate * 0.01);
                }

                //해당 CategoryID의  값 읽어서 넣기
                if (CategoryALID == 30)
                {
                    // AL rates are filled only when the code contains "A". If category 30 is
                    // missing, First throws after the ButAL rates were set, and the AL rates stay
                    // at zero.
                    MainModule.Model.ItemCategory tempObjectItemCategoryAl = this.itemCategories.Where(itemCatogory => itemCatogory.CategoryID == CategoryALID.ToString()).ToList().First();
                    Page_TaxRateAL = Convert.ToDecimal(tempObjectItemCategoryAl.TaxRate * 0.01);
                    Page_EnvRateAL = Convert.ToDecimal(tempObjectItemCategoryAl.EnvRate * 0.01);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off - getTaxEnvRate() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off - getTaxEnvRate() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps 10, 20, 30, 40 and 50 to "D", "L", "A", "P" and "O". Any other value gives "Z".
        /// </summary>
        private string getCurrentGroupCode(int parGroupID)
        {
            string tempGroupCode = "Z";
            try
            {
                switch (parGroupID)
                {
                    case 10://"dry cleaning";
                        tempGroupCode = "D";
                        break;
                    case 20://"laundry";
                        tempGroupCode = "L";
                        break;
                    case 30://"altertions";
                        tempGroupCode = "A";
                        break;
                    case 40://"pre-order";
                        tempGroupCode = "P";
                        break;
                    case 50://"others";
                        tempGroupCode = "O";
                        break;
                    default:
                        tempGroupCode = "Z";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getCurrentGroupCode() : " + ex.Message.ToString());
            }
            return tempGroupCode;
        }

        /// <summary>
        /// The first character is 1 for box and 0 for no box, and the second is the starch strength
        /// from 0 (none) to 4 (extra heavy). Example: "11" gives "Light Starch, BOX". Any other
        /// code returns an empty string, which ItemButton_Clicked would then match with Contains
        /// against any option description.
        /// </summary>
        private string getStarchBoxDesc(string parStarchInfo)
        {
            string tempStarchDescription = "";
            try
            {
                switch (parStarchInfo)
                {
                    case "00":
                        tempStarchDescription = "No Starch";
                        break;
                    case "01":
                        tempStarchDescription = "Light Starch";
                        break;
                    case "02":
                        tempStarchDescription = "Medium Starch";
                        break;
                    case "03":
                        tempStarchDescription = "Heavy Starch";
                        break;
                    case "04":
                        tempStarchDescription = "Ext Heavy Starch";
                        break;
                    case "10":
                        tempStarchDescription = "No Starch, BOX";
                        break;
                    case "11":
                        tempStarchDescription = "Light Starch, BOX";
                        break;
                    case "12":
                        tempStarchDescription = "Medium Starch, BOX";
                        break;
                    case "13":
                        tempStarchDescription = "Heavy Starch, BOX";
                        break;
                    case "14":
                        tempStarchDescription = "Ext Heavy Starch, BOX";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - getStarchDesc : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - getStarchDesc : " + ex.Message.ToString());
            }
            return tempStarchDescription;
        }

        #endregion
    }

}
