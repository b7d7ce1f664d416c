/*
 * Works out and shows the drop-off due date and time on the DropOffNewVer2 control, and resets its
 * per-slip state, total labels and item button grid. For a new order (neither edit nor quick
 * mode), the due date is today plus SettingInfo.dueDay, moved off Sunday, then moved once more if
 * a holiday falls in range. Holidays come from the Holidays table and from Memorial Day, Labor Day
 * and Thanksgiving, which are computed. In edit or quick mode the loaded slip's due date is shown
 * instead, so slip must be set first. The holiday lookup uses connectionString, which
 * setDBConnetionInfoString builds, and most methods log and show their exceptions rather than
 * throw them.
 */
namespace MainModule.Drop
{
    using MainModule.Common;
    using MainModule.Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class DropOffNewVer2 : UserControl
    {
        /// <summary>
        /// Same due-date rules as setDueDateNTimeAtButton, but with no holiday adjustment, and the
        /// weekday is shown as its first three letters (for example "Mon") instead of the full
        /// upper-case name.
        /// </summary>
        private void setDueDateNTimeAtButton_OLD()
        {//Older version
            try
            {
                // Only a new order gets a computed date; edit and quick mode take the date already
                // stored on slip.
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    int dueDay = SettingInfo.dueDay;
                    string dueDayTime = SettingInfo.dueDayTime;
                    string dueDayTime_Sat = SettingInfo.dueDayTime_Sat;

                    // The business hours are copied into the page fields in both branches, so they
                    // are refreshed whichever mode is active.
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;
                    
                    // DayOfWeek runs from Sunday = 0 to Saturday = 6, so a sum of 7 or more means
                    // the span reaches the next Sunday. For example, Friday (5) + 2 = 7 makes
                    // dueDay 3, which lands on Monday. Thursday (4) + 2 = 6 stays at 2 and lands
                    // on Saturday. Only one day is added, however long the span is.
                    if ((int)DateTime.Now.DayOfWeek + dueDay >= 7)
                    {//It means that just one day is premitted to add, but it needs 2 day, so add one more day
                        dueDay = dueDay + 1;
                    }
                    DateTime calculateDay = DateTime.Now.AddDays(dueDay);

                    // Catches a Sunday that the step above let through. For example, Monday (1) +
                    // 12 = 13 ≥ 7 gives 13 days, which is a Sunday, so the date moves to the next
                    // Monday. It also catches dueDay 0 on a Sunday.
                    if ((int)calculateDay.DayOfWeek == 0)
                    {//It means that the calculated day is Sunday, so add 1 day to make it Monday
                        calculateDay = calculateDay.AddDays(1);
                    }

                    Page_DueDateTime = calculateDay;
                    // Substring(0, 3) trims the English day name to three letters, for example
                    // "Wednesday" to "Wed".
                    lblDueDay.Content = calculateDay.DayOfWeek.ToString().Substring(0, 3);
                    // "M/d" gives month and day without leading zeros, for example "3/7".
                    lblDueDate.Content = string.Format("{0:M/d}", calculateDay);

                    // The label shows the raw setting text, while Page_DueDateTime gets that text
                    // parsed onto the computed date. If the text does not parse with the current
                    // culture, DateTime.Parse throws and the catch below runs.
                    if (calculateDay.DayOfWeek == DayOfWeek.Saturday)
                    {// Saturday
                        lblDueTime.Content = dueDayTime_Sat;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueDayTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }
                }
                else
                {
                    // slip.DueDate already carries its time, so it is shown as is. The time uses
                    // invariant-culture 12-hour format, for example "02:30 PM".
                    Page_DueDateTime = slip.DueDate;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString().Substring(0,3);
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                // Because of the catch, a failure part way through can leave Page_DueDateTime and
                // the labels partly updated.
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());

                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The due-date method in current use: the new-order path adds the holiday adjustment and
        /// shows the full weekday in upper case, while edit and quick mode show slip.DueDate
        /// unchanged.
        /// </summary>
        private void setDueDateNTimeAtButton()
        {
            try
            {                
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    int dueDay = SettingInfo.dueDay;
                    string dueDayTime = SettingInfo.dueDayTime;
                    string dueDayTime_Sat = SettingInfo.dueDayTime_Sat;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    //Calculate due date
                    if ((int)DateTime.Now.DayOfWeek + dueDay >= 7)
                    {//It means that just one day is premitted to add, but it needs 2 day, so add one more day
                        dueDay = dueDay + 1;
                    }
                    DateTime calculateDay = DateTime.Now.AddDays(dueDay);
                    
                    if ((int)calculateDay.DayOfWeek == 0)
                    {//It means that the calculated day is Sunday, so add 1 day to make it Monday
                        calculateDay = calculateDay.AddDays(1);
                    }

                    //Calculate Due date basade on holidays and TOS date for cleaner
                    calculateDay = checkDueDateForHolidyas(dueDay,calculateDay);

                    // The holiday adjustment runs before the Saturday test, so a date pushed onto
                    // Saturday gets the Saturday time setting.
                    Page_DueDateTime = calculateDay;
                    // The full English name in upper case, for example "MONDAY"; the edit-mode
                    // branch below does not upper-case it.
                    lblDueDay.Content = calculateDay.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", calculateDay);

                    // The time of day is picked only after the final date is known: dueDayTime_Sat
                    // for Saturday, dueDayTime for every other day.
                    if (calculateDay.DayOfWeek == DayOfWeek.Saturday)
                    {// Saturday
                        lblDueTime.Content = dueDayTime_Sat;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueDayTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }
                }
                else
                {
                    // In edit or quick mode slip must already be loaded, or slip.DueDate throws
                    // and the catch reports it.
                    Page_DueDateTime = slip.DueDate;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    // Here the weekday is the full name without upper-casing, for example
                    // "Monday".
                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString();
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());

                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns parDueDate moved one day later (and past Sunday) when any non-Sunday holiday
        /// falls between today and parDueDate, both ends included. Table holidays are checked
        /// first, then the computed ones, and the first match returns at once, so the shift is one
        /// day however many holidays are in range. On any exception the original parDueDate comes
        /// back, because returnDate starts as that value.
        /// </summary>
        private DateTime checkDueDateForHolidyas(int parDueDays,DateTime parDueDate)
        {
            DateTime returnDate = parDueDate;
            try
            {
                List<string> holidays = new List<string>();
                // connectionString has to be built first by setDBConnetionInfoString.
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again when
                // done.
                SqlConnection connection = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand("Select * From Holidays", connection) { CommandType = CommandType.Text };
                SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    string str = "";
                    // Each HolidayDate value is kept as text; a DBNull cell's ToString gives an
                    // empty string.
                    str = dataSet.Tables[0].Rows[i]["HolidayDate"].ToString() ?? "";
                    holidays.Add(str);
                }

                foreach (string temp in holidays)
                {
                    // Each stored value has "/" and the due date's year appended, then is parsed
                    // with the current culture. For example, a stored "12/25" becomes the 25th of
                    // December of that year. A value that does not parse throws, which ends the
                    // whole check and leaves the date unchanged.
                    DateTime holdate = Convert.ToDateTime( temp + "/" + parDueDate.Year.ToString());
                    // The range check compares dates only, so a holiday today or on the due date
                    // itself counts.
                    if (DateTime.Now.Date <= holdate.Date && holdate.Date <= parDueDate.Date )
                    {
                        // A holiday that falls on a Sunday does not move the date.
                        if (holdate.DayOfWeek != DayOfWeek.Sunday)
                        { 
                            // The shift counts from the due date, not from the holiday. For
                            // example, a Saturday due date with a Friday holiday in range becomes
                            // Sunday, then Monday.
                            returnDate= parDueDate.AddDays(1);
                            if ((int)returnDate.DayOfWeek == 0)
                            {//It means that the calculated day is Sunday, so add 1 day to make it Monday
                                returnDate = returnDate.AddDays(1);
                            }
                            return returnDate;                            
                        }
                    }
                }


                // Computed holidays use the current year, while the table entries above use the
                // due date's year.
                DateTime currentYear = DateTime.Now;
                foreach (DateTime temp in GetHolidays(currentYear.Year))
                {
                    if (DateTime.Now.Date <= temp.Date && temp.Date <= parDueDate.Date)
                    {
                        if (temp.DayOfWeek != DayOfWeek.Sunday)
                        { 
                            returnDate = parDueDate.AddDays(1);
                            if ((int)returnDate.DayOfWeek == 0)
                            {//It means that the calculated day is Sunday, so add 1 day to make it Monday
                                returnDate = returnDate.AddDays(1);
                            }
                            return returnDate;                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // By this point returnDate still holds parDueDate unless a return already ran, so
                // the caller gets the unadjusted date.
                GlobalModules.writeMessageToFile("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString());

                MessageBox.Show("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString());
            }
            return returnDate;
        }

        /// <summary>
        /// Builds Memorial Day, Labor Day and Thanksgiving for the given year as date-only values,
        /// which matches the .Date comparisons in the caller.
        /// </summary>
        private HashSet<DateTime> GetHolidays(int year)
        {
            HashSet<DateTime> result = new HashSet<DateTime>();

            // Memorial Day: last Monday of May
            DateTime memorialDay = new DateTime(year, 5, 31);
            // Walks back from May 31 one day at a time until it reaches a Monday, at most six
            // steps. For example, if May 31 is a Wednesday, the result is May 29.
            DayOfWeek day = memorialDay.DayOfWeek;
            while (day != DayOfWeek.Monday)
            {
                memorialDay = memorialDay.AddDays(-1);
                day = memorialDay.DayOfWeek;
            }
            result.Add(memorialDay.Date);

            // Labor Day: first Monday of September
            DateTime laborDay = new DateTime(year, 9, 1);
            // Walks forward from September 1 until it reaches a Monday, at most six steps.
            day = laborDay.DayOfWeek;
            while (day != DayOfWeek.Monday)
            {
                laborDay = laborDay.AddDays(1);
                day = laborDay.DayOfWeek;
            }
            result.Add(laborDay.Date);
            
            // Takes the Thursdays among November 1 to 30; ElementAt(3) is the fourth of them,
            // counting from zero. Days 1 to 30 always hold at least four Thursdays, so this never
            // runs out. For example, if November 1 is a Thursday the result is 22; if it is a
            // Friday, 28.
            int thanksGivingDay = Enumerable.Range(1, 30).Where(dayOfMonth => new DateTime(year, 11, dayOfMonth).DayOfWeek == DayOfWeek.Thursday).ElementAt(3);
            DateTime ThanksGivingDay = new DateTime(year, 11, thanksGivingDay);
            result.Add(ThanksGivingDay.Date);
            
            return result;
        }

        /// <summary>
        /// For a new order, shows GlobalValue.previousCustomerDueDate on the three labels only;
        /// Page_DueDateTime and the business hours are not touched. In edit or quick mode it
        /// changes nothing.
        /// </summary>
        private void setDueDateNTimeAtButtonWithPrevious()
        {
            try
            {
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    lblDueDay.Content = GlobalValue.previousCustomerDueDate.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", GlobalValue.previousCustomerDueDate);

                    lblDueTime.Content = GlobalValue.previousCustomerDueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);                   
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());

                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Appends to whatever connectionString already holds, so calling this twice duplicates
        /// every key. The database name is fixed as TalneNo.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            this.connectionString = this.connectionString + "Password=" + DBConnectionInfo.password + ";";
            this.connectionString = this.connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            this.connectionString = this.connectionString + "Initial Catalog=TalneNo;";
            // Data Source is written as "address,port", the SqlClient form for naming a TCP port;
            // no semicolon follows it.
            this.connectionString = this.connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

            // The invoice printer name is refreshed here as well, so this call also sets
            // PRINTER_NAME.
            PRINTER_NAME = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Resets the page for a new slip: group 1, merge mode from Options, no selected grid row,
        /// zero piece counts, a new slip ID, cleared totals, and a new Slip with no payment and
        /// zero amounts.
        /// </summary>
        private void initDefaultValues()
        {
            try
            {
                Page_intCurrentGroup = 1;
                // Called with the same group number just stored, so the toggle buttons match
                // Page_intCurrentGroup.
                reorganizeToggleButton(1);
                
                // MergeOption 0 selects merge (0) with the button checked. Any other value selects
                // separate (1), unchecks it and relabels it "Individual". The merge branch leaves
                // the button's content as it was.
                if (Options.MergeOption == 0)
                {
                    Page_intMergeOrSeperate = 0;
                    btnMerge.IsChecked = true;
                }
                else
                {
                    Page_intMergeOrSeperate = 1;
                    btnMerge.IsChecked = false;
                    btnMerge.Content = "Individual";
                }
                
                // -1 is below every valid row index.
                Page_intCurrentGridIndex = -1;
       
                // The alteration-with-service button starts disabled on every reset.
                btnAlterationWithService.IsEnabled = false;
                
                // The counters for all eight categories start at zero.
                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intBoxPcs = 0;
                Page_intHHPcs = 0;
                Page_intDryCleaningPcs = 0;
                Page_intAlterationPcs = 0;
                Page_intHouseHoldPcs = 0;
                Page_intOthersPcs = 0;

                // A fresh Guid on every reset, so each new slip gets its own identifier.
                slipGuid = Guid.NewGuid();

                resetTotalLabels();

                slip = new Slip();
                // The new slip starts with the No_Payment deposit type and every money field at
                // zero.
                slip.DepositType = (int)PaymentTypes.No_Payment;
                slip.DepositCash = decimal.Zero;
                slip.DepositCheck = decimal.Zero;
                slip.DepositCredit = decimal.Zero;
                slip.Balance = decimal.Zero;
                slip.IsStorage = false;
                slip.AccountBalance = decimal.Zero;
                slip.IsTextService = false;                

                // The copy flag and the environmental charge also go back to their starting
                // values.
                Page_OneCopyFlag = false;
                Page_EnvChargeFee = 0M;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-initDefaultValues() : " + ex.Message.ToString());

                MessageBox.Show("Drop Off-initDefaultValues() : " + ex.Message.ToString());
            }
        }
        
        /// <summary>
        /// Puts both sets of total labels back to zero. Only the total amount carries a "$" prefix.
        /// </summary>
        private void resetTotalLabels()
        {
            try
            {
                lblTotalPcs.Content = "0";
                lblSubtotal.Content = "0.00";
                lblMisc.Content = "0.00";
                lblDiscount.Content = "0.00";
                lblTax.Content = "0.00";
                lblTotalAmt.Content = "$0.00";

                // The second set shows an upcharge total where the first shows misc.
                lblTotalPcs2.Content = "0";
                lblSubtotal2.Content = "0.00";
                lblUpcharge2.Content = "0.00";
                lblDiscount2.Content = "0.00";
                lblTax2.Content = "0.00";
                lblTotalAmt2.Content = "$0.00";
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-resetTotalLabels() : " + ex.Message.ToString());

                MessageBox.Show("Drop Off-resetTotalLabels() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears itemButtons, then rebuilds it with 24 ItemButton entries in order, so list index
        /// i wraps btnItem(i+1). Clearing first keeps a second call from doubling the list.
        /// </summary>
        private void initializeItemButtonControls()
        {
            try
            {
                itemButtons.Clear();

                // All 24 images, names and prices are blanked before the entries are built.
                img1.Source = null;
                img2.Source = null;
                img3.Source = null;
                img4.Source = null;
                img5.Source = null;
                img6.Source = null;
                img7.Source = null;
                img8.Source = null;
                img9.Source = null;
                img10.Source = null;
                img11.Source = null;
                img12.Source = null;
                img13.Source = null;
                img14.Source = null;
                img15.Source = null;
                img16.Source = null;
                img17.Source = null;
                img18.Source = null;
                img19.Source = null;
                img20.Source = null;
                img21.Source = null;
                img22.Source = null;
                img23.Source = null;
                img24.Source = null;

                itemName1.Text = "";
                itemName2.Text = "";
                itemName3.Text = "";
                itemName4.Text = "";
                itemName5.Text = "";
                itemName6.Text = "";
                itemName7.Text = "";
                itemName8.Text = "";
                itemName9.Text = "";
                itemName10.Text = "";
                itemName11.Text = "";
                itemName12.Text = "";
                itemName13.Text = "";
                itemName14.Text = "";
                itemName15.Text = "";
                itemName16.Text = "";
                itemName17.Text = "";
                itemName18.Text = "";
                itemName19.Text = "";
                itemName20.Text = "";
                itemName21.Text = "";
                itemName22.Text = "";
                itemName23.Text = "";
                itemName24.Text = "";

                itemPrice1.Content = "";
                itemPrice2.Content = "";
                itemPrice3.Content = "";
                itemPrice4.Content = "";
                itemPrice5.Content = "";
                itemPrice6.Content = "";
                itemPrice7.Content = "";
                itemPrice8.Content = "";
                itemPrice9.Content = "";
                itemPrice10.Content = "";
                itemPrice11.Content = "";
                itemPrice12.Content = "";
                itemPrice13.Content = "";
                itemPrice14.Content = "";
                itemPrice15.Content = "";
                itemPrice16.Content = "";
                itemPrice17.Content = "";
                itemPrice18.Content = "";
                itemPrice19.Content = "";
                itemPrice20.Content = "";
                itemPrice21.Content = "";
                itemPrice22.Content = "";
                itemPrice23.Content = "";
                itemPrice24.Content = "";

                // Each ItemButton ties one button to its image, name text block and price label,
                // and starts with ItemID -1.
                ItemButton itemButton1 = new ItemButton();
                itemButton1.ButtonControl = btnItem1;
                itemButton1.ButtonImage = img1;
                itemButton1.LabelDescription = itemName1;
                itemButton1.LabelPrice = itemPrice1;
                itemButton1.ItemID = -1;

                itemButtons.Add(itemButton1);

                ItemButton itemButton2 = new ItemButton();
                itemButton2.ButtonControl = btnItem2;
                itemButton2.ButtonImage = img2;
                itemButton2.LabelDescription = itemName2;
                itemButton2.LabelPrice = itemPrice2;
                itemButton2.ItemID = -1;

                itemButtons.Add(itemButton2);

                ItemButton itemButton3 = new ItemButton();
                itemButton3.ButtonControl = btnItem3;
                itemButton3.ButtonImage = img3;
                itemButton3.LabelDescription = itemName3;
                itemButton3.LabelPrice = itemPrice3;
                itemButton3.ItemID = -1;

                itemButtons.Add(itemButton3);

                ItemButton itemButton4 = new ItemButton();
                itemButton4.ButtonControl = btnItem4;
                itemButton4.ButtonImage = img4;
                itemButton4.LabelDescription = itemName4;
                itemButton4.LabelPrice = itemPrice4;
                itemButton4.ItemID = -1;

                itemButtons.Add(itemButton4);

                ItemButton itemButton5 = new ItemButton();
                itemButton5.ButtonControl = btnItem5;
                itemButton5.ButtonImage = img5;
                itemButton5.LabelDescription = itemName5;
                itemButton5.LabelPrice = itemPrice5;
                itemButton5.ItemID = -1;

                itemButtons.Add(itemButton5);

                ItemButton itemButton6 = new ItemButton();
                itemButton6.ButtonControl = btnItem6;
                itemButton6.ButtonImage = img6;
                itemButton6.LabelDescription = itemName6;
                itemButton6.LabelPrice = itemPrice6;
                itemButton6.ItemID = -1;

                itemButtons.Add(itemButton6);

                ItemButton itemButton7 = new ItemButton();
                itemButton7.ButtonControl = btnItem7;
                itemButton7.ButtonImage = img7;
                itemButton7.LabelDescription = itemName7;
                itemButton7.LabelPrice = itemPrice7;
                itemButton7.ItemID = -1;

                itemButtons.Add(itemButton7);

                ItemButton itemButton8 = new ItemButton();
                itemButton8.ButtonControl = btnItem8;
                itemButton8.ButtonImage = img8;
                itemButton8.LabelDescription = itemName8;
                itemButton8.LabelPrice = itemPrice8;
                itemButton8.ItemID = -1;

                itemButtons.Add(itemButton8);

                ItemButton itemButton9 = new ItemButton();
                itemButton9.ButtonControl = btnItem9;
                itemButton9.ButtonImage = img9;
                itemButton9.LabelDescription = itemName9;
                itemButton9.LabelPrice = itemPrice9;
                itemButton9.ItemID = -1;

                itemButtons.Add(itemButton9);

                ItemButton itemButton10 = new ItemButton();
                itemButton10.ButtonControl = btnItem10;
                itemButton10.ButtonImage = img10;
                itemButton10.LabelDescription = itemName10;
                itemButton10.LabelPrice = itemPrice10;
                itemButton10.ItemID = -1;

                itemButtons.Add(itemButton10);

                ItemButton itemButton11 = new ItemButton();
                itemButton11.ButtonControl = btnItem11;
                itemButton11.ButtonImage = img11;
                itemButton11.LabelDescription = itemName11;
                itemButton11.LabelPrice = itemPrice11;
                itemButton11.ItemID = -1;

                itemButtons.Add(itemButton11);

                ItemButton itemButton12 = new ItemButton();
                itemButton12.ButtonControl = btnItem12;
                itemButton12.ButtonImage = img12;
                itemButton12.LabelDescription = itemName12;
                itemButton12.LabelPrice = itemPrice12;
                itemButton12.ItemID = -1;

                itemButtons.Add(itemButton12);

                ItemButton itemButton13 = new ItemButton();
                itemButton13.ButtonControl = btnItem13;
                itemButton13.ButtonImage = img13;
                itemButton13.LabelDescription = itemName13;
                itemButton13.LabelPrice = itemPrice13;
                itemButton13.ItemID = -1;

                itemButtons.Add(itemButton13);

                ItemButton itemButton14 = new ItemButton();
                itemButton14.ButtonControl = btnItem14;
                itemButton14.ButtonImage = img14;
                itemButton14.LabelDescription = itemName14;
                itemButton14.LabelPrice = itemPrice14;
                itemButton14.ItemID = -1;

                itemButtons.Add(itemButton14);

                ItemButton itemButton15 = new ItemButton();
                itemButton15.ButtonControl = btnItem15;
                itemButton15.ButtonImage = img15;
                itemButton15.LabelDescription = itemName15;
                itemButton15.LabelPrice = itemPrice15;
                itemButton15.ItemID = -1;

                itemButtons.Add(itemButton15);

                ItemButton itemButton16 = new ItemButton();
                itemButton16.ButtonControl = btnItem16;
                itemButton16.ButtonImage = img16;
                itemButton16.LabelDescription = itemName16;
                itemButton16.LabelPrice = itemPrice16;
                itemButton16.ItemID = -1;

                itemButtons.Add(itemButton16);

                ItemButton itemButton17 = new ItemButton();
                itemButton17.ButtonControl = btnItem17;
                itemButton17.ButtonImage = img17;
                itemButton17.LabelDescription = itemName17;
                itemButton17.LabelPrice = itemPrice17;
                itemButton17.ItemID = -1;

                itemButtons.Add(itemButton17);

                ItemButton itemButton18 = new ItemButton();
                itemButton18.ButtonControl = btnItem18;
                itemButton18.ButtonImage = img18;
                itemButton18.LabelDescription = itemName18;
                itemButton18.LabelPrice = itemPrice18;
                itemButton18.ItemID = -1;

                itemButtons.Add(itemButton18);

                ItemButton itemButton19 = new ItemButton();
                itemButton19.ButtonControl = btnItem19;
                itemButton19.ButtonImage = img19;
                itemButton19.LabelDescription = itemName19;
                itemButton19.LabelPrice = itemPrice19;
                itemButton19.ItemID = -1;

                itemButtons.Add(itemButton19);

                ItemButton itemButton20 = new ItemButton();
                itemButton20.ButtonControl = btnItem20;
                itemButton20.ButtonImage = img20;
                itemButton20.LabelDescription = itemName20;
                itemButton20.LabelPrice = itemPrice20;
                itemButton20.ItemID = -1;

                itemButtons.Add(itemButton20);

                ItemButton itemButton21 = new ItemButton();
                itemButton21.ButtonControl = btnItem21;
                itemButton21.ButtonImage = img21;
                itemButton21.LabelDescription = itemName21;
                itemButton21.LabelPrice = itemPrice21;
                itemButton21.ItemID = -1;

                itemButtons.Add(itemButton21);

                ItemButton itemButton22 = new ItemButton();
                itemButton22.ButtonControl = btnItem22;
                itemButton22.ButtonImage = img22;
                itemButton22.LabelDescription = itemName22;
                itemButton22.LabelPrice = itemPrice22;
                itemButton22.ItemID = -1;

                itemButtons.Add(itemButton22);

                ItemButton itemButton23 = new ItemButton();
                itemButton23.ButtonControl = btnItem23;
                itemButton23.ButtonImage = img23;
                itemButton23.LabelDescription = itemName23;
                itemButton23.LabelPrice = itemPrice23;
                itemButton23.ItemID = -1;

                itemButtons.Add(itemButton23);

                ItemButton itemButton24 = new ItemButton();
                itemButton24.ButtonControl = btnItem24;
                itemButton24.ButtonImage = img24;
                itemButton24.LabelDescription = itemName24;
                itemButton24.LabelPrice = itemPrice24;
                itemButton24.ItemID = -1;

                // The list now holds 24 entries, in the same order as the buttons.
                itemButtons.Add(itemButton24);
            }
            catch (Exception ex)
            {
                // If something throws part way through, itemButtons keeps only the entries added
                // before the failure.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());

                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }
    }
}
