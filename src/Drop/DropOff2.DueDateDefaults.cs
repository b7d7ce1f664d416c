using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using MainModule.Model;
using MainModule.Common;
using System.Data.SqlClient;
using System.Management;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        #region "Set Due Date"
        private void setDueDateNTimeAtButton()
        {
            try
            {
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    int DueDays = SettingInfo.dueDay;
                    string dueTimeString = SettingInfo.dueDayTime;
                    string dueTimeStringSat = SettingInfo.dueDayTime_Sat;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    if ((int)DateTime.Now.DayOfWeek + DueDays >= 7)
                    {
                        DueDays = DueDays + 1;
                    }

                    DateTime dueDate = DateTime.Now.AddDays(DueDays);

                    if ((int)dueDate.DayOfWeek == 0)
                    {
                        dueDate = dueDate.AddDays(1);
                    }

                    dueDate = checkDueDateForHolidyas(DueDays, dueDate);

                    Page_DueDateTime = dueDate;

                    lblDueDay.Content = dueDate.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", dueDate);

                    if (dueDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        lblDueTime.Content = dueTimeStringSat;

                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime_Sat);
                    }
                    else
                    {
                        lblDueTime.Content = dueTimeString;

                        Page_DueDateTime = DateTime.Parse(Page_DueDateTime.ToShortDateString() + " " + SettingInfo.dueDayTime);
                    }
                }
                else
                {
                    Page_DueDateTime = slip.DueDate;

                    Page_BusinessHour1 = SettingInfo.businessHour1;
                    Page_BusinessHour2 = SettingInfo.businessHour2;
                    Page_BusinessHour3 = SettingInfo.businessHour3;
                    Page_BusinessHour4 = SettingInfo.businessHour4;

                    lblDueDay.Content = slip.DueDate.DayOfWeek.ToString();
                    lblDueDate.Content = string.Format("{0:M/d}", slip.DueDate);


                    lblDueTime.Content = slip.DueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture); ;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }

        private DateTime checkDueDateForHolidyas(int parDueDays, DateTime parDueDate)
        {
            var result = parDueDate;
            try
            {
                List<string> listDate = new List<string>();

                SqlConnection con = new SqlConnection(connectionString);

                SqlCommand cmd = new SqlCommand("Select * From Holidays", con);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                da.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string holidayDate = "";
                    holidayDate = ds.Tables[0].Rows[i]["HolidayDate"].ToString() ?? "";

                    listDate.Add(holidayDate);
                }

                foreach (string listValue in listDate)
                {
                    DateTime holiday1 = Convert.ToDateTime(listValue + "/" + parDueDate.Year);
                    DateTime currentPickUpDate = parDueDate.Date;
                    DateTime dueDate = DateTime.Now.Date;

                    if ((dueDate <= holiday1.Date && holiday1.Date <= currentPickUpDate) && holiday1.DayOfWeek != 0)
                    {
                        result = parDueDate.AddDays(1);
                        if ((int)result.DayOfWeek == 0)
                        {
                            result = result.AddDays(1);
                        }
                        return result;
                    }
                }
                DateTime DueDateTime = DateTime.Now;
                var holidays = GetHolidays(DueDateTime.Year);

                foreach (var value in holidays)
                {
                    var currentPickUpDate = parDueDate.Date;
                    var perchaseDate = DateTime.Now.Date;
                    var holidayDate = value.Date;

                    if ((perchaseDate <= holidayDate && holidayDate <= currentPickUpDate) && holidayDate.DayOfWeek != 0)
                    {
                        result = parDueDate.AddDays(1);
                        if ((int)result.DayOfWeek == 0)
                        {
                            result = result.AddDays(1);
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex) { GlobalModules.writeMessageToFile("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString()); MessageBox.Show("r - Drop Off-checkDueDateForHolidays() : " + ex.Message.ToString()); }

            return result;
        }

        private HashSet<DateTime> GetHolidays(int year)
        {
            var holidays = new HashSet<DateTime> {};

            ////////////////////// Memorial Day
            var holidayDate = new DateTime(year, 05, 31);
            var day = holidayDate.DayOfWeek;
            while (day != DayOfWeek.Monday)
            {
                holidayDate = holidayDate.AddDays(-1);
                day = holidayDate.DayOfWeek;
            }

            holidays.Add(holidayDate.Date);


            ////////////////////// Labor Day
            holidayDate = new DateTime(year, 9, 1);
            day = holidayDate.DayOfWeek;
            while (day != DayOfWeek.Monday)
            {
                holidayDate = holidayDate.AddDays(1);
                day = holidayDate.DayOfWeek;
            }

            holidays.Add(holidayDate.Date);


            ////////////////////// Thanksgiving Day
            var dayOfMonth = Enumerable.Range(1, 30).Where(dayNumber => new DateTime(year, 11, dayNumber).DayOfWeek == DayOfWeek.Thursday).ElementAt(3);
            holidayDate = new DateTime(year, 11, dayOfMonth);
            holidays.Add(holidayDate.Date);

            return holidays;
        }


        private void setDueDateNTimeAtButtonWithPrevious()
        {
            try
            {
                if (Page_boEditMode == false && Page_boQuickMode == false)
                {
                    lblDueDay.Content = GlobalValue.previousCustomerDueDate.DayOfWeek.ToString().ToUpper();
                    lblDueDate.Content = string.Format("{0:M/d}", GlobalValue.previousCustomerDueDate);
                    lblDueTime.Content = GlobalValue.previousCustomerDueDate.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture); ;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-setDueDateNTimeAtButton() : " + ex.Message.ToString());
            }
        }
        #endregion "Set Due Date"

        #region "DB Connection"
        private void setDBConnetionInfoString()
        {

            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";

            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";

            connectionString = connectionString + "Initial Catalog=TalneNo;";

            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

            PRINTER_NAME = SettingInfo.InvoicePrinterName;
        }
        #endregion "DB Connection"

        #region "Initialize Control & Values"
        private void initDefaultValues()
        {
            try
            {
                Page_intCurrentGroup = 1;
                reorganizeToggleButton(1);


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

                Page_intCurrentGridIndex = -1;
                btnAlterationWithService.IsEnabled = false;

                Page_intLaundryPcs = 0;
                Page_intShirtPcs = 0;
                Page_intBoxPcs = 0;
                Page_intHHPcs = 0;
                Page_intDryCleaningPcs = 0;
                Page_intAlterationPcs = 0;
                Page_intHouseHoldPcs = 0;
                Page_intOthersPcs = 0;

                slipGuid = Guid.NewGuid();

                resetTotalLabels();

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
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-initDefaultValues() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-initDefaultValues() : " + ex.Message.ToString());
            }
        }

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

        private void initializeItemButtonControls()
        {
            try
            {
                itemButtons.Clear();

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

                itemButtons.Add(itemButton24);

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }
        #endregion "Initialize Control & Values"
    }
}
