/*
 * Reports, for each active employee, the hours worked in a date range and the pay at their hourly
 * wage. It loads every punch in the range with a single call and the active employees with one
 * query. Then, for each employee in name order, it pairs that employee's punches and rounds the
 * hours and pay. It also keeps running totals for the bottom label. The report runs when the form
 * opens and again whenever a date changes to a valid range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// Hours of every active employee in the chosen days, with the pay their hourly wage gives.
    /// </summary>
    public class dlgTimeCardReport : Form
    {
        private DateTimePicker dtpFrom = new DateTimePicker();
        private DateTimePicker dtpTo = new DateTimePicker();
        private DataGridView grdReport = new DataGridView();
        private Label lblTotal = new Label();
        private Button btnClose = new Button();

        public dlgTimeCardReport()
        {
            Text = "Time Card Report";
            Size = new Size(720, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 11F);

            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(12, 12, 140, 28);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.SetBounds(170, 12, 140, 28);
            // The current week, from its first day up to today.
            dtpFrom.Value = GlobalModules.FirstDayOfCurrentWeek();
            dtpTo.Value = DateTime.Today;
            dtpFrom.ValueChanged += dtp_ValueChanged;
            dtpTo.ValueChanged += dtp_ValueChanged;

            grdReport.SetBounds(12, 52, 680, 400);
            grdReport.ReadOnly = true;
            grdReport.AllowUserToAddRows = false;
            grdReport.RowHeadersVisible = false;
            grdReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdReport.Columns.Add("colName", "Employee");
            grdReport.Columns.Add("colShifts", "Shifts");
            grdReport.Columns.Add("colHours", "Hours");
            grdReport.Columns.Add("colWage", "Wage");
            grdReport.Columns.Add("colPay", "Pay");

            lblTotal.SetBounds(12, 466, 460, 30);
            btnClose.Text = "Close";
            btnClose.SetBounds(572, 460, 120, 40);
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { dtpFrom, dtpTo, grdReport, lblTotal, btnClose });
            Load += dlgTimeCardReport_Load;
        }

        private void dlgTimeCardReport_Load(object sender, EventArgs e)
        {
            getReport();
        }

        private void dtp_ValueChanged(object sender, EventArgs e)
        {
            // A To date before From is ignored, and the last report stays on screen.
            if (dtpTo.Value.Date >= dtpFrom.Value.Date)
            {
                getReport();
            }
        }

        private void getReport()
        {
            try
            {
                grdReport.Rows.Clear();
                // -1 loads the punches of all employees; each employee's are picked out of this
                // list in memory.
                List<TimecardPunch> punches = TimecardHours.LoadPunches(-1, dtpFrom.Value, dtpTo.Value);

                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // Only active employees get a row, so punches of inactive ones are loaded but
                    // not counted.
                    new SqlDataAdapter(new SqlCommand("Select ID, Name, HourlyWage From Employee where Active = 'True' order by Name", conn)).Fill(ds);
                }

                double totalHours = 0d;
                decimal totalPay = 0m;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    int empID = Convert.ToInt32(row["ID"]);
                    List<TimecardShift> shifts = TimecardHours.PairPunches(punches.Where(p => p.UserID == empID));
                    // Hours are already rounded to two decimals by TotalHours before they are used
                    // for pay.
                    double hours = TimecardHours.TotalHours(shifts);
                    // A null HourlyWage counts as 0, which gives 0.00 pay but still shows the
                    // hours.
                    decimal wage = row["HourlyWage"] == DBNull.Value ? 0m : Convert.ToDecimal(row["HourlyWage"]);
                    // Math.Round on a decimal rounds a midpoint to even; for example, 7.25 hours
                    // at 12.50 gives 90.625, shown as 90.62.
                    decimal pay = Math.Round((decimal)hours * wage, 2);
                    totalHours += hours;
                    totalPay += pay;
                    // The Shifts column counts only complete in/out pairs, so a lone punch adds
                    // nothing to it.
                    grdReport.Rows.Add(Convert.ToString(row["Name"]), shifts.Count(s => s.In != null && s.Out != null), hours.ToString("0.00"), wage.ToString("0.00"), pay.ToString("0.00"));
                }
                // The totals are sums of the rounded values of each row, so they match the column
                // sums.
                lblTotal.Text = "Total Hours : " + totalHours.ToString("0.00") + "    Total Pay : " + totalPay.ToString("0.00");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimeCardReport-getReport() : " + ex.Message);
                MessageBox.Show("dlgTimeCardReport-getReport() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
