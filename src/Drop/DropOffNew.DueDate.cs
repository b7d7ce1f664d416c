/*
 * Works out and shows the due date for a drop-off order, picks up weekday pickup discounts, builds
 * the database connection string, and resets the screen's counters, totals and item buttons for a
 * new order. For a new order the due date starts from the settings day count, is moved past Sunday
 * and then past at most one holiday, and is stored in Page_DueDateTime, which makeDueDateTime
 * hands back. In edit or quick mode the date comes from slip instead. The holidays come from the
 * Holidays table, through connectionString, which setDBConnetionInfoString appends to, and from
 * three holidays computed per year. Most methods catch their own exceptions, write them to a file
 * and show a message box instead of passing them up.
 */
using MainModule.Common;
using MainModule.Model;
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Printing;
using System.Speech;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Data.SqlClient;
using AForge.Video.DirectShow;
using MainModule.Drop;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        #region Sub Methods

        /// <summary>
        /// Get discount options related to the pickup and delivery screen
        /// </summary>
        private void getDiscountOptions_OLD()
        {
            // Applies the pickup discount settings to the customer record itself. Each of the
            // seven customer discount fields is raised to the matching Discount pickup value when
            // that value is larger and is never lowered. Example: DCPickup 20 over
            // customer.DiscountDC 15 gives 20, while DCPickup 10 leaves 15. Any exception is
            // logged and shown, and the method then returns normally.
            try
            {
                bool boApplyDiscount = false;

                // Set before any early return, so the prepay flag is copied even when no day
                // discount applies or the customer is wholesale.
                this.boPrepayDiscount = Discount.boPrepay;

                if (Discount.boEveryday)
                {
                    boApplyDiscount = true;
                }
                else
                {
                    // DayOfWeek.ToString() returns the enum member names, which do not depend on
                    // culture, so these English labels match each of the seven days. The flag for
                    // the current day then decides whether to apply the discount when the everyday
                    // flag is off.
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Discount.boSunday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Monday":
                            if (Discount.boMonday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Tuesday":
                            if (Discount.boTuesday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Wednesday":
                            if (Discount.boWednesday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Thursday":
                            if (Discount.boThursday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Friday":
                            if (Discount.boFriday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Saturday":
                            if (Discount.boSaturday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                    }
                }

                //Check whether customer is wholsale or not
                if (customer.wholeSaleCustomer)
                {
                    // Wholesale status overrides both the everyday flag and the weekday flag.
                    boApplyDiscount = false;
                }

                if (!boApplyDiscount)
                {
                    return;
                }

                // Each category is compared on its own, so a customer can end up with some values
                // from Discount and keep others from their own record.
                if (Discount.DCPickup > customer.DiscountDC)
                    customer.DiscountDC = Discount.DCPickup;

                if (Discount.LDPickup > customer.DiscountLD)
                    customer.DiscountLD = Discount.LDPickup;

                if (Discount.ALPickup > customer.DiscountAL)
                    customer.DiscountAL = Discount.ALPickup;

                if (Discount.POPickup > customer.DiscountPO)
                    customer.DiscountPO = Discount.POPickup;

                if (Discount.OTPickup > customer.DiscountOT)
                    customer.DiscountOT = Discount.OTPickup;

                if (Discount.ShirtPickup > customer.DiscountShirt)
                    customer.DiscountShirt = Discount.ShirtPickup;

                // The shirt amount field follows the same larger-value-wins rule as the other six.
                if (Discount.ShirtPickupAmt > customer.DiscountShirtAmt)
                    customer.DiscountShirtAmt = Discount.ShirtPickupAmt;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Get discount options related to the pickup and delivery screen
        /// </summary>
        private void getDiscountOptions()
        {
            // Uses the same day and wholesale rules as getDiscountOptions_OLD, but writes the
            // larger pickup values into the Page_ discount fields and leaves the customer object
            // unchanged. A Page_ field is written only when the pickup value is larger than the
            // customer's own value, and otherwise keeps what it held before the call. Example:
            // DCPickup 20 over customer.DiscountDC 15 sets Page_DiscountDC to 20; with DCPickup
            // 10, Page_DiscountDC is not touched.
            try
            {
                bool boApplyDiscount = false;

                // As in the other discount method, this is set before the early return, so it is
                // set for wholesale customers too.
                this.boPrepayDiscount = Discount.boPrepay;

                if (Discount.boEveryday)
                {
                    boApplyDiscount = true;
                }
                else
                {
                    switch (DateTime.Now.DayOfWeek.ToString())
                    {
                        case "Sunday":
                            if (Discount.boSunday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Monday":
                            if (Discount.boMonday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Tuesday":
                            if (Discount.boTuesday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Wednesday":
                            if (Discount.boWednesday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Thursday":
                            if (Discount.boThursday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Friday":
                            if (Discount.boFriday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                        case "Saturday":
                            if (Discount.boSaturday)
                            {
                                boApplyDiscount = true;
                            }
                            else
                            {
                                boApplyDiscount = false;
                            }
                            break;
                    }
                }

                //Check whether customer is wholsale or not
                if (customer.wholeSaleCustomer)
                {
                    boApplyDiscount = false;
                }

                // Returning here leaves every Page_ discount field as it was before the call.
                if (!boApplyDiscount)
                {
                    return;
                }

                if (Discount.DCPickup > customer.DiscountDC)
                    Page_DiscountDC = Discount.DCPickup;

                if (Discount.LDPickup > customer.DiscountLD)
                    Page_DiscountLD = Discount.LDPickup;

                if (Discount.ALPickup > customer.DiscountAL)
                    Page_DiscountAL = Discount.ALPickup;

                if (Discount.POPickup > customer.DiscountPO)
                    Page_DiscountPO = Discount.POPickup;

                if (Discount.OTPickup > customer.DiscountOT)
                    Page_DiscountOT = Discount.OTPickup;

                if (Discount.ShirtPickup > customer.DiscountShirt)
                    Page_DiscountShirt = Discount.ShirtPickup;

                if (Discount.ShirtPickupAmt > customer.DiscountShirtAmt)
                    Page_DiscountShirtAmt = Discount.ShirtPickupAmt;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getDiscountOptions() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Make due date and time
        /// </summary>
        /// <returns></returns>
        private DateTime makeDueDateTime()
        {
            // Only reads the field. The value is set by the due-date methods below, either
            // computed from the settings or copied from slip.DueDate in edit and quick mode.
            return Page_DueDateTime;
        }

        /// <summary>
        /// Set button due day and time from the due day settings
        /// </summary>
        private void setDueDateNTimeAtButton_OLD()
        {
            // Variant of setDueDateNTimeAtButton that skips the holiday check and shows the day as
            // its first three letters, such as Mon. The business hours are copied into
            // Page_BusinessHour1 through 4 in both branches.
            try
            {
                // A new order computes its due date from the settings. Edit or quick mode shows
                // the slip's stored due date instead.
                if (!Page_boEditMode && !Page_boQuickMode)
                {
                    int iDueday = SettingInfo.dueDay;
                    string dueTime = SettingInfo.dueDayTime;
                    string dueTime_Sat = SettingInfo.dueDayTime_Sat;

                    //Get Business Hour
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    // DayOfWeek runs from Sunday 0 to Saturday 6. Friday (5) plus a dueDay of 3
                    // gives 8, which is at least 7, so 4 days are added. The due date becomes
                    // Tuesday instead of Monday.
                    if ((int)DateTime.Now.DayOfWeek + iDueday >= 7)
                    {
                        iDueday += 1;
                    }

                    // DateTime.Now carries the current time of day into dueDate, and it stays
                    // there until the due time is parsed in below.
                    DateTime dueDate = DateTime.Now.AddDays(iDueday);
                    if (dueDate.DayOfWeek == DayOfWeek.Sunday)
                        dueDate = dueDate.AddDays(1);
                    Page_DueDateTime = dueDate;
                    lblDueDay.Content = dueDate.DayOfWeek.ToString().Substring(0, 3);
                    lblDueDate.Content = string.Format("{0:M/d}", dueDate);

                    // A Saturday due date takes its time from dueDayTime_Sat. Every other day uses
                    // dueDayTime.
                    if (dueDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = dueTime_Sat;
                        // The settings time text is appended to the date's short-date text and
                        // parsed in the current culture. If parsing fails, the catch block runs
                        // and Page_DueDateTime keeps the date with the current time of day.
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }

                }
                else
                {
                    // In this branch slip supplies the date unchanged, with no Sunday or holiday
                    // adjustment.
                    Page_DueDateTime = slip.DueDate;

                    //Get Business Hour
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString().Substring(0, 3);
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    // The hh:mm tt format with the invariant culture gives a two-digit 12-hour
                    // time with AM or PM, such as 05:30 PM, whatever the machine's culture.
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Sets Page_DueDateTime and the three due labels. A new order uses the settings day count,
        /// a one-day bump when the span reaches past Saturday, a Sunday skip, the holiday shift and
        /// then the settings due time, with the Saturday time used when the final date is a
        /// Saturday. The new-order branch shows the day as its full upper-case name, while edit and
        /// quick mode take slip.DueDate as it is.
        /// </summary>
        private void setDueDateNTimeAtButton()
        {
            try
            {
                if (!Page_boEditMode && !Page_boQuickMode)
                {
                    int iDueday = SettingInfo.dueDay;
                    string dueTime = SettingInfo.dueDayTime;
                    string dueTime_Sat = SettingInfo.dueDayTime_Sat;

                    //Get Business Hour
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    // Example without the bump: Thursday (4) plus 2 gives 6, so the due date is
                    // Saturday. Example with it: Thursday plus 3 gives 7, so 4 days are added and
                    // the due date is Monday. Only one extra day is added, however many weeks the
                    // span covers.
                    if ((int)DateTime.Now.DayOfWeek + iDueday >= 7)
                    {
                        iDueday += 1;
                    }

                    DateTime dueDate = DateTime.Now.AddDays(iDueday);
                    // With a long span the date can still land on Sunday. Wednesday (3) plus 10
                    // gives 13, the bump makes it 11 days, and that is a Sunday, so this line
                    // moves it to Monday.
                    if (dueDate.DayOfWeek == DayOfWeek.Sunday)
                        dueDate = dueDate.AddDays(1);

                    // Check the dueDate For Holidays
                    dueDate = checkDueDateForHolidyas(iDueday, dueDate);

                    Page_DueDateTime = dueDate;
                    // The label shows the full day name in upper case, such as WEDNESDAY.
                    lblDueDay.Content = dueDate.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", dueDate);

                    if (dueDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = dueTime_Sat;
                        // If the date and time text fails to parse, lblDueTime has already been
                        // set to the settings text. Page_DueDateTime still holds the shifted date
                        // with the current time of day.
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueTime;
                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }

                }
                else
                {
                    Page_DueDateTime = slip.DueDate;

                    //Get Business Hour
                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    // This branch shows the day name in mixed case, without ToUpper, unlike the
                    // new-order branch.
                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString();
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);
                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Returns parDueDate moved one day later, and past Sunday, when a holiday that is not a
        /// Sunday falls between today and the due date, both ends included. Otherwise it returns
        /// parDueDate unchanged. Holidays from the Holidays table are checked first, then the three
        /// from GetHolidays, and the first match ends the search, so at most one day is added in
        /// total. If reading the table or converting a date throws, the error is logged and shown
        /// and parDueDate is returned.
        /// </summary>
        private DateTime checkDueDateForHolidyas(int parDueDays, DateTime parDueDate)
        {
            // This local has the same name as the page field and hides it inside the method, so
            // the field is not written here. The caller assigns the returned value.
            DateTime Page_DueDateTime = parDueDate;
            try
            {
                List<string> lstHolidays = new List<string>();
                // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards, so
                // no Open call is needed. connectionString must already hold the server, login and
                // catalog parts added by setDBConnetionInfoString.
                SqlConnection cn = new SqlConnection(connectionString);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("Select * From Holidays", cn) { CommandType = CommandType.Text });
                DataSet dSet = new DataSet();

                dataAdapter.Fill(dSet);

                for (int i = 0; i < dSet.Tables[0].Rows.Count; i++)
                {
                    string strHolidayDate = "";
                    // A DBNull value turns into an empty string here. An empty string then fails
                    // to convert below and ends the whole check in the catch block.
                    strHolidayDate = dSet.Tables[0].Rows[i]["HolidayDate"].ToString() ?? "";
                    lstHolidays.Add(strHolidayDate);
                }
                foreach (string holidayDate in lstHolidays)
                {
                    // The stored text gets "/" and the due date's year appended, so it has to be a
                    // month and day that the current culture can read once the year is added. This
                    // uses the due date's year, not today's year, so a due date in the next
                    // calendar year is compared with that year's table holidays.
                    DateTime dtHoliday = Convert.ToDateTime(holidayDate + "/" + parDueDate.Year.ToString());
                    // Both ends are inclusive, so a holiday falling today also counts. Holidays on
                    // a Sunday are skipped because the due-date logic already steps over Sundays.
                    if (DateTime.Now.Date <= dtHoliday.Date && dtHoliday.Date <= parDueDate.Date)
                    {
                        if (dtHoliday.DayOfWeek != DayOfWeek.Sunday)
                        {
                            // Example: a due date on Friday with a non-Sunday holiday earlier that
                            // week becomes Saturday. A due date on Saturday becomes Sunday and is
                            // then moved on to Monday.
                            Page_DueDateTime = parDueDate.AddDays(1);
                            if (Page_DueDateTime.DayOfWeek == DayOfWeek.Sunday)
                                Page_DueDateTime = Page_DueDateTime.AddDays(1);
                            return Page_DueDateTime;
                        }

                    }
                }
                // Reached only when no table holiday matched. The computed holidays use today's
                // year rather than the due date's year, unlike the table loop.
                foreach (DateTime holiday in GetHolidays(DateTime.Now.Year))
                {
                    if (DateTime.Now.Date <= holiday.Date && holiday.Date <= parDueDate.Date)
                    {
                        if (holiday.DayOfWeek != DayOfWeek.Sunday)
                        {
                            Page_DueDateTime = parDueDate.AddDays(1);
                            if (Page_DueDateTime.DayOfWeek == DayOfWeek.Sunday)
                                Page_DueDateTime = Page_DueDateTime.AddDays(1);
                            // The break falls through to the final return, which has the same
                            // effect as the early return in the table loop.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString());
            }
            return Page_DueDateTime;
        }
        /// <summary>
        /// Builds three holidays for the given year: the last Monday of May, the first Monday of
        /// September and the fourth Thursday of November. These follow the United States rules for
        /// Memorial Day, Labor Day and Thanksgiving.
        /// </summary>
        private HashSet<DateTime> GetHolidays(int year)
        {
            var holidayList = new HashSet<DateTime>();
            // Starts at the 31st and walks back to the nearest Monday. If the 31st is a Wednesday,
            // it steps back two days to the 29th. If the 31st is a Monday, the loop does not run.
            var memoryDay = new DateTime(year, 5, 31);
            var monday = memoryDay.DayOfWeek;
            while (monday != DayOfWeek.Monday)
            {
                memoryDay = memoryDay.AddDays(-1);
                monday = memoryDay.DayOfWeek;
            }

            holidayList.Add(memoryDay.Date);

            // Starts at the 1st and walks forward to the first Monday. If the 1st is a Wednesday,
            // five steps reach the 6th.
            var labourDay = new DateTime(year, 9, 1);
            monday = labourDay.DayOfWeek;
            while (monday != DayOfWeek.Monday)
            {
                labourDay = labourDay.AddDays(1);
                monday = labourDay.DayOfWeek;
            }

            holidayList.Add(labourDay.Date);


            // Days 1 to 30 cover all of November. The filter keeps the Thursdays, and
            // ElementAt(3), counting from zero, picks the fourth one. If the 1st is a Thursday,
            // the Thursdays are 1, 8, 15, 22 and 29, giving 22. If the 1st is a Friday, they are
            // 7, 14, 21 and 28, giving 28. Every November has at least four Thursdays, so the
            // element always exists.
            int day = Enumerable.Range(1, 30).Where(it => new DateTime(year, 11, it).DayOfWeek == DayOfWeek.Thursday).ElementAt(3);
            var thanksday = new DateTime(year, 11, day);

            holidayList.Add(thanksday.Date);

            return holidayList;
        }
        /// <summary>
        /// For a new order this shows GlobalValue.previousCustomerDueDate on the three labels only.
        /// It does not set Page_DueDateTime, so makeDueDateTime still returns the previously stored
        /// value. In edit or quick mode it changes nothing.
        /// </summary>
        private void setDueDateNTimeAtButtonWithPrevious()
        {
            try
            {
                if (!Page_boEditMode && !Page_boQuickMode)
                {

                    lblDueDay.Content = GlobalValue.previousCustomerDueDate.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", GlobalValue.previousCustomerDueDate);
                    // Uses the same invariant 12-hour format as the edit-mode branch above, such
                    // as 05:30 PM.
                    lblDueTime.Content = GlobalValue.previousCustomerDueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);

                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }
        

        /// <summary>
        /// Set DB Connection Info String
        /// </summary>
        private void setDBConnetionInfoString()
        {
            //Sets the password
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            //Sets SQL Server login id
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            // Each part is appended with +=, so the result builds on whatever connectionString
            // held before the call. The catalog is fixed, while the password, login, address and
            // port come from DBConnectionInfo. The Data Source part uses SQL Server's host,port
            // form and, as the last part, needs no trailing semicolon.
            connectionString += "Initial Catalog=TalneNo;";
            //Sets the database server IP and port address
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
            //Initializes connection string
            conNew = new SqlConnection(connectionString);

            // The invoice printer name is copied here along with the database setup, so
            // PRINTER_NAME is set only after this method runs.
            PRINTER_NAME = SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Initialize default values that are related to Customer Controls (Such as Receipt #, Original Barcode Info, Packages...)
        /// </summary>
        private void initDefaultValues()
        {
            // Resets the page for a new order. It selects group 1, sets the merge button from
            // Options.MergeOption, zeroes every piece counter, creates a new slipGuid, clears the
            // total labels and creates a new Slip with zero deposits and balance. If any step
            // throws, the steps after it are skipped and the error is logged and shown.
            try
            {
                Page_intCurrentGroup = 1;
                reorganizeToggleButton(1);

                // MergeOption 0 leaves the button reading Merge with Page_intMergeOrSeperate 0.
                // Any other value sets the button to Seperate and the field to 1.
                if (Options.MergeOption == 0)
                {
                    Page_intMergeOrSeperate = 0;
                    btnMerge.Content = "Merge";
                }
                else
                {
                    Page_intMergeOrSeperate = 1;
                    btnMerge.Content = "Seperate";
                }

                btnAlterationWithService.IsEnabled = false;

                // -1 lies below every valid row index of the grid.
                Page_intCurrentGridIndex = -1;
                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intBoxPcs = 0;
                Page_intDryCleaningPcs = 0;
                Page_intAlterationPcs = 0;
                Page_intHouseHoldPcs = 0;
                Page_intOthersPcs = 0;
                Page_intHHPcs = 0;

                // Each call creates a new identifier, so every reset order gets its own guid.
                slipGuid = Guid.NewGuid();

                // Init lable contents
                resetTotalLabels();

                // Replacing slip discards the previous one. The due-date methods read slip.DueDate
                // in edit and quick mode, so the order of calls between this method and those
                // matters there.
                slip = new Slip();
                slip.DepositType = 0;
                slip.DepositCash = 0;
                slip.DepositCheck = 0;
                slip.DepositCredit = 0;
                slip.Balance = 0;
                slip.IsStorage = false;
                slip.AccountBalance = 0;

                slip.IsTextService = false;

                Page_OneCopyFlag = false;
                Page_EnvChargeFee = 0;
                Page_NoTax = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-initDefaultValues() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-initDefaultValues() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Reset total labels
        /// </summary>
        private void resetTotalLabels()
        {
            // Clears two sets of total labels. The second set shows an upcharge label where the
            // first shows misc, and only the two total amounts carry a dollar sign.
            try
            {
                lblTotalPcs.Content = "0";
                lblSubtotal.Content = "0.00";
                lblMisc.Content = "0.00";
                lblDiscount.Content = "0.00";
                lblTax.Content = "0.00";
                lblTotalAmt.Content = "$0.00";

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
        /// Initialize item button controls, this is initialized in each related controls as user's intention
        /// </summary>
        private void initializeItemButtonControls()
        {
            // Clears itemButtons first so repeated calls do not add duplicates. It then blanks all
            // 24 images, names and prices and wraps each numbered button, together with the image,
            // name and price of the same number, into an ItemButton. ItemID starts at -1 for every
            // button.
            try
            {
                itemButtons.Clear();

                //clear button images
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

                //clear item names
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

                //clear item prices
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


                // The buttons are added in numeric order, so position i in itemButtons holds
                // btnItem number i + 1. Code that indexes the list depends on this order.
                ItemButton itemb1 = new ItemButton();
                itemb1.ButtonControl = btnItem1;
                itemb1.ButtonImage = img1;
                itemb1.LabelDescription = itemName1;
                itemb1.LabelPrice = itemPrice1;
                itemb1.ItemID = -1;
                itemButtons.Add(itemb1);

                ItemButton itemb2 = new ItemButton();
                itemb2.ButtonControl = btnItem2;
                itemb2.ButtonImage = img2;
                itemb2.LabelDescription = itemName2;
                itemb2.LabelPrice = itemPrice2;
                itemb2.ItemID = -1;
                itemButtons.Add(itemb2);

                ItemButton itemb3 = new ItemButton();
                itemb3.ButtonControl = btnItem3;
                itemb3.ButtonImage = img3;
                itemb3.LabelDescription = itemName3;
                itemb3.LabelPrice = itemPrice3;
                itemb3.ItemID = -1;
                itemButtons.Add(itemb3);

                ItemButton itemb4 = new ItemButton();
                itemb4.ButtonControl = btnItem4;
                itemb4.ButtonImage = img4;
                itemb4.LabelDescription = itemName4;
                itemb4.LabelPrice = itemPrice4;
                itemb4.ItemID = -1;
                itemButtons.Add(itemb4);

                ItemButton itemb5 = new ItemButton();
                itemb5.ButtonControl = btnItem5;
                itemb5.ButtonImage = img5;
                itemb5.LabelDescription = itemName5;
                itemb5.LabelPrice = itemPrice5;
                itemb5.ItemID = -1;
                itemButtons.Add(itemb5);

                ItemButton itemb6 = new ItemButton();
                itemb6.ButtonControl = btnItem6;
                itemb6.ButtonImage = img6;
                itemb6.LabelDescription = itemName6;
                itemb6.LabelPrice = itemPrice6;
                itemb6.ItemID = -1;
                itemButtons.Add(itemb6);

                ItemButton itemb7 = new ItemButton();
                itemb7.ButtonControl = btnItem7;
                itemb7.ButtonImage = img7;
                itemb7.LabelDescription = itemName7;
                itemb7.LabelPrice = itemPrice7;
                itemb7.ItemID = -1;
                itemButtons.Add(itemb7);

                ItemButton itemb8 = new ItemButton();
                itemb8.ButtonControl = btnItem8;
                itemb8.ButtonImage = img8;
                itemb8.LabelDescription = itemName8;
                itemb8.LabelPrice = itemPrice8;
                itemb8.ItemID = -1;
                itemButtons.Add(itemb8);

                ItemButton itemb9 = new ItemButton();
                itemb9.ButtonControl = btnItem9;
                itemb9.ButtonImage = img9;
                itemb9.LabelDescription = itemName9;
                itemb9.LabelPrice = itemPrice9;
                itemb9.ItemID = -1;
                itemButtons.Add(itemb9);

                ItemButton itemb10 = new ItemButton();
                itemb10.ButtonControl = btnItem10;
                itemb10.ButtonImage = img10;
                itemb10.LabelDescription = itemName10;
                itemb10.LabelPrice = itemPrice10;
                itemb10.ItemID = -1;
                itemButtons.Add(itemb10);

                ItemButton itemb11 = new ItemButton();
                itemb11.ButtonControl = btnItem11;
                itemb11.ButtonImage = img11;
                itemb11.LabelDescription = itemName11;
                itemb11.LabelPrice = itemPrice11;
                itemb11.ItemID = -1;
                itemButtons.Add(itemb11);

                ItemButton itemb12 = new ItemButton();
                itemb12.ButtonControl = btnItem12;
                itemb12.ButtonImage = img12;
                itemb12.LabelDescription = itemName12;
                itemb12.LabelPrice = itemPrice12;
                itemb12.ItemID = -1;
                itemButtons.Add(itemb12);

                ItemButton itemb13 = new ItemButton();
                itemb13.ButtonControl = btnItem13;
                itemb13.ButtonImage = img13;
                itemb13.LabelDescription = itemName13;
                itemb13.LabelPrice = itemPrice13;
                itemb13.ItemID = -1;
                itemButtons.Add(itemb13);

                ItemButton itemb14 = new ItemButton();
                itemb14.ButtonControl = btnItem14;
                itemb14.ButtonImage = img14;
                itemb14.LabelDescription = itemName14;
                itemb14.LabelPrice = itemPrice14;
                itemb14.ItemID = -1;
                itemButtons.Add(itemb14);

                ItemButton itemb15 = new ItemButton();
                itemb15.ButtonControl = btnItem15;
                itemb15.ButtonImage = img15;
                itemb15.LabelDescription = itemName15;
                itemb15.LabelPrice = itemPrice15;
                itemb15.ItemID = -1;
                itemButtons.Add(itemb15);

                ItemButton itemb16 = new ItemButton();
                itemb16.ButtonControl = btnItem16;
                itemb16.ButtonImage = img16;
                itemb16.LabelDescription = itemName16;
                itemb16.LabelPrice = itemPrice16;
                itemb16.ItemID = -1;
                itemButtons.Add(itemb16);

                ItemButton itemb17 = new ItemButton();
                itemb17.ButtonControl = btnItem17;
                itemb17.ButtonImage = img17;
                itemb17.LabelDescription = itemName17;
                itemb17.LabelPrice = itemPrice17;
                itemb17.ItemID = -1;
                itemButtons.Add(itemb17);

                ItemButton itemb18 = new ItemButton();
                itemb18.ButtonControl = btnItem18;
                itemb18.ButtonImage = img18;
                itemb18.LabelDescription = itemName18;
                itemb18.LabelPrice = itemPrice18;
                itemb18.ItemID = -1;
                itemButtons.Add(itemb18);

                ItemButton itemb19 = new ItemButton();
                itemb19.ButtonControl = btnItem19;
                itemb19.ButtonImage = img19;
                itemb19.LabelDescription = itemName19;
                itemb19.LabelPrice = itemPrice19;
                itemb19.ItemID = -1;
                itemButtons.Add(itemb19);

                ItemButton itemb20 = new ItemButton();
                itemb20.ButtonControl = btnItem20;
                itemb20.ButtonImage = img20;
                itemb20.LabelDescription = itemName20;
                itemb20.LabelPrice = itemPrice20;
                itemb20.ItemID = -1;
                itemButtons.Add(itemb20);

                ItemButton itemb21 = new ItemButton();
                itemb21.ButtonControl = btnItem21;
                itemb21.ButtonImage = img21;
                itemb21.LabelDescription = itemName21;
                itemb21.LabelPrice = itemPrice21;
                itemb21.ItemID = -1;
                itemButtons.Add(itemb21);

                ItemButton itemb22 = new ItemButton();
                itemb22.ButtonControl = btnItem22;
                itemb22.ButtonImage = img22;
                itemb22.LabelDescription = itemName22;
                itemb22.LabelPrice = itemPrice22;
                itemb22.ItemID = -1;
                itemButtons.Add(itemb22);

                ItemButton itemb23 = new ItemButton();
                itemb23.ButtonControl = btnItem23;
                itemb23.ButtonImage = img23;
                itemb23.LabelDescription = itemName23;
                itemb23.LabelPrice = itemPrice23;
                itemb23.ItemID = -1;
                itemButtons.Add(itemb23);

                ItemButton itemb24 = new ItemButton();
                itemb24.ButtonControl = btnItem24;
                itemb24.ButtonImage = img24;
                itemb24.LabelDescription = itemName24;
                itemb24.LabelPrice = itemPrice24;
                itemb24.ItemID = -1;
                itemButtons.Add(itemb24);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
