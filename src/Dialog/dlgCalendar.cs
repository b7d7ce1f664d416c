using System;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Picks the due date and time of a ticket, and whether it goes to storage. The caller sets
    /// DueDateTime (and the label texts); OK returns the picked date in DueDateTime and as the
    /// label texts: DueDay "Mon", DueDate "M/d", DueTime "h:mm", DueAMPM "AM"/"PM".
    /// </summary>
    public partial class dlgCalendar : Form
    {
        public string DueAMPM { get; set; }
        public string DueTime { get; set; }
        public string DueDay { get; set; }
        public string DueDate { get; set; }
        public int DueYear { get; set; }
        public DateTime DueDateTime { get; set; }
        public bool boStorage { get; set; }

        public dlgCalendar()
        {
            InitializeComponent();
        }

        private void dlgCalendar_Load(object sender, EventArgs e)
        {
            DateTime due = DueDateTime == DateTime.MinValue ? DateTime.Now : DueDateTime;
            calDue.SetDate(due.Date);
            int hour = due.Hour % 12;
            numHour.Value = hour == 0 ? 12 : hour;
            numMinute.Value = due.Minute;
            rbPM.Checked = due.Hour >= 12;
            rbAM.Checked = due.Hour < 12;
            chkStorage.Checked = boStorage;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int hour = (int)numHour.Value % 12;
            if (rbPM.Checked)
                hour = hour + 12;
            DateTime due = calDue.SelectionStart.Date.AddHours(hour).AddMinutes((int)numMinute.Value);

            DueDateTime = due;
            DueYear = due.Year;
            DueDay = due.DayOfWeek.ToString().Substring(0, 3);
            DueDate = string.Format("{0:M/d}", due);
            DueTime = string.Format("{0:h:mm}", due);
            DueAMPM = due.Hour < 12 ? "AM" : "PM";
            boStorage = chkStorage.Checked;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
