/*
 * Shows one employee's shifts and total hours for a chosen date range. The punches come from
 * TimecardHours.LoadPunches and are paired by PairPunches. Each shift becomes a grid row, with
 * blank In or Out cells for an unmatched punch, and the label shows the rounded sum of the
 * complete shifts. The list loads when the form opens and again whenever a date changes to a valid
 * range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// One employee's own time card: the shifts of the chosen days and their total hours.
    /// </summary>
    public class dlgMyHistory : Form
    {
        /// <summary>
        /// Fixed at construction; every load reads only this employee's punches.
        /// </summary>
        private int userID;
        private DateTimePicker dtpFrom = new DateTimePicker();
        private DateTimePicker dtpTo = new DateTimePicker();
        private DataGridView grdHistory = new DataGridView();
        private Label lblTotal = new Label();
        private Button btnClose = new Button();

        public dlgMyHistory(int parUserID)
        {
            userID = parUserID;

            Text = "My Time Card";
            Size = new Size(640, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 11F);

            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(12, 12, 140, 28);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.SetBounds(170, 12, 140, 28);
            // The last two weeks up to today.
            dtpFrom.Value = DateTime.Today.AddDays(-13);
            dtpTo.Value = DateTime.Today;
            // The handlers are attached after the start values are set, so those assignments do
            // not query the database before Load.
            dtpFrom.ValueChanged += dtp_ValueChanged;
            dtpTo.ValueChanged += dtp_ValueChanged;

            grdHistory.SetBounds(12, 52, 600, 400);
            grdHistory.ReadOnly = true;
            grdHistory.AllowUserToAddRows = false;
            grdHistory.RowHeadersVisible = false;
            grdHistory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdHistory.Columns.Add("colDate", "Date");
            grdHistory.Columns.Add("colIn", "In");
            grdHistory.Columns.Add("colOut", "Out");
            grdHistory.Columns.Add("colHours", "Hours");

            lblTotal.SetBounds(12, 466, 400, 30);
            btnClose.Text = "Close";
            btnClose.SetBounds(492, 460, 120, 40);
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { dtpFrom, dtpTo, grdHistory, lblTotal, btnClose });
            Load += dlgMyHistory_Load;
        }

        private void dlgMyHistory_Load(object sender, EventArgs e)
        {
            getHistory();
        }

        private void dtp_ValueChanged(object sender, EventArgs e)
        {
            // A To date earlier than From is ignored, and the grid keeps its last result until the
            // range is valid again.
            if (dtpTo.Value.Date >= dtpFrom.Value.Date)
            {
                getHistory();
            }
        }

        private void getHistory()
        {
            try
            {
                grdHistory.Rows.Clear();
                // LoadPunches covers the whole To day, but only punches inside the range are
                // paired. A shift whose clock-in falls before From therefore shows as a lone
                // clock-out with 0.00 hours.
                List<TimecardShift> shifts = TimecardHours.PairPunches(TimecardHours.LoadPunches(userID, dtpFrom.Value, dtpTo.Value));
                foreach (TimecardShift shift in shifts)
                {
                    // Every shift from PairPunches holds at least a clock-in or a clock-out, so
                    // OutTime.Value is read only when there is no clock-in. A shift that crosses
                    // midnight is dated by its clock-in.
                    DateTime day = shift.InTime ?? shift.OutTime.Value;
                    grdHistory.Rows.Add(day.ToShortDateString(),
                        shift.InTime.HasValue ? shift.InTime.Value.ToShortTimeString() : "",
                        shift.OutTime.HasValue ? shift.OutTime.Value.ToShortTimeString() : "",
                        shift.Hours.ToString("0.00"));
                }
                // Incomplete shifts add 0 to the total.
                lblTotal.Text = "Total Hours : " + TimecardHours.TotalHours(shifts).ToString("0.00");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgMyHistory-getHistory() : " + ex.Message);
                MessageBox.Show("dlgMyHistory-getHistory() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
