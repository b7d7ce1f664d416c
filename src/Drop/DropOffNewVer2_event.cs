/*
 * Lets the user pick a new due date in a calendar dialog and applies the choice to the labels,
 * Page_DueDateTime and the slip's storage flag.
 */
using System;

using System.Windows;


using MainModule.Common;

namespace MainModule.Drop
{
    partial class DropOffNewVer2
    {

        private void btnDueDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgCalendar dlgDate = new dlgCalendar();
                // The due-time label is assumed to end in a two-character AM/PM suffix; for
                // example "5:00PM" splits into DueTime "5:00" and DueAMPM "PM". Text shorter than
                // two characters makes Substring throw, which the catch logs.
                dlgDate.DueAMPM = lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2);
                dlgDate.DueTime = lblDueTime.Content.ToString().Substring(0, lblDueTime.Content.ToString().Length - 2);
                dlgDate.DueDay = lblDueDay.Content.ToString();
                dlgDate.DueDate = lblDueDate.Content.ToString();
                dlgDate.DueYear = Page_DueDateTime.Year;
                dlgDate.DueDateTime = Page_DueDateTime;

                dlgDate.ShowDialog();

                // Only OK applies the dialog's values; cancelling leaves the form unchanged.
                if (dlgDate.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    lblDueDay.Content = dlgDate.DueDay;
                    lblDueDate.Content = dlgDate.DueDate;
                    lblDueTime.Content = dlgDate.DueTime + dlgDate.DueAMPM;
                    Page_DueDateTime = dlgDate.DueDateTime;

                    slip.IsStorage = dlgDate.boStorage;

                    // The due day is compared with today through short-date strings. Surcharges
                    // are recalculated only for a same-day date, and only when the same-day option
                    // and the surcharge value are both positive.
                    if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
                    {
                        if (Options.SameDayOption > 0 && Options.SameDaySurchargeValue > 0.0M)
                        {
                            reOrganizeInVoiceSurchargePercentAndGrid();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off-btnDueDate_Click() : " + ex.Message.ToString());
            }

            
        }


       

    }
}
