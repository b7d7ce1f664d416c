/*
 * Lets a manager list and edit one employee's punches in a date range. On load, the active
 * employees fill the combo box and a parallel ID list, and selecting the first one triggers the
 * first punch load. getPunches keeps the punches list in the same order as the grid rows, so the
 * selected row's index picks the punch to edit. Selecting a row copies its time and kind into the
 * editor below. Add, Update and Delete each run one statement through runCommand with the editor's
 * values, then reload the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// The manager's view of one employee's punches: a punch can be added, its time or kind
    /// changed, or removed (Active set to false, as the time clock never deletes rows).
    /// </summary>
    public class dlgTimecardManagement : Form
    {
        private ComboBox cboEmployee = new ComboBox();
        private DateTimePicker dtpFrom = new DateTimePicker();
        private DateTimePicker dtpTo = new DateTimePicker();
        private DataGridView grdPunch = new DataGridView();
        private DateTimePicker dtpClockDate = new DateTimePicker();
        private RadioButton rdoIn = new RadioButton();
        private RadioButton rdoOut = new RadioButton();
        private Button btnAdd = new Button();
        private Button btnUpdate = new Button();
        private Button btnDelete = new Button();
        private Button btnClose = new Button();
        private Label lblTotal = new Label();

        /// <summary>
        /// Parallel to cboEmployee.Items: the employee at combo index i has the ID at
        /// employeeIDs[i].
        /// </summary>
        private List<int> employeeIDs = new List<int>();
        /// <summary>
        /// Holds the loaded punches in ClockDate order, one per grid row at the same index.
        /// </summary>
        private List<TimecardPunch> punches = new List<TimecardPunch>();

        public dlgTimecardManagement()
        {
            Text = "Time Card Management";
            Size = new Size(760, 620);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 11F);

            cboEmployee.DropDownStyle = ComboBoxStyle.DropDownList;
            cboEmployee.SetBounds(12, 12, 220, 28);
            cboEmployee.SelectedIndexChanged += cboEmployee_SelectedIndexChanged;
            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(250, 12, 140, 28);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.SetBounds(400, 12, 140, 28);
            // The last two weeks up to today, counting both ends.
            dtpFrom.Value = DateTime.Today.AddDays(-13);
            dtpTo.Value = DateTime.Today;
            dtpFrom.ValueChanged += dtp_ValueChanged;
            dtpTo.ValueChanged += dtp_ValueChanged;

            grdPunch.SetBounds(12, 52, 720, 380);
            grdPunch.ReadOnly = true;
            grdPunch.AllowUserToAddRows = false;
            grdPunch.RowHeadersVisible = false;
            grdPunch.MultiSelect = false;
            grdPunch.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdPunch.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdPunch.Columns.Add("colDate", "Date");
            grdPunch.Columns.Add("colTime", "Time");
            grdPunch.Columns.Add("colInOut", "In / Out");
            grdPunch.SelectionChanged += grdPunch_SelectionChanged;

            lblTotal.SetBounds(12, 440, 400, 28);

            dtpClockDate.Format = DateTimePickerFormat.Custom;
            // The custom format lets the manager pick the time as well as the date of a punch.
            dtpClockDate.CustomFormat = "MM/dd/yyyy hh:mm tt";
            dtpClockDate.SetBounds(12, 476, 240, 28);
            rdoIn.Text = "In";
            rdoIn.SetBounds(270, 476, 60, 28);
            rdoIn.Checked = true;
            rdoOut.Text = "Out";
            rdoOut.SetBounds(340, 476, 70, 28);

            btnAdd.Text = "Add";
            btnAdd.SetBounds(12, 520, 120, 40);
            btnAdd.Click += btnAdd_Click;
            btnUpdate.Text = "Update";
            btnUpdate.SetBounds(142, 520, 120, 40);
            btnUpdate.Click += btnUpdate_Click;
            btnDelete.Text = "Delete";
            btnDelete.SetBounds(272, 520, 120, 40);
            btnDelete.Click += btnDelete_Click;
            btnClose.Text = "Close";
            btnClose.SetBounds(612, 520, 120, 40);
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { cboEmployee, dtpFrom, dtpTo, grdPunch, lblTotal, dtpClockDate, rdoIn, rdoOut, btnAdd, btnUpdate, btnDelete, btnClose });
            Load += dlgTimecardManagement_Load;
        }

        private void dlgTimecardManagement_Load(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    new SqlDataAdapter(new SqlCommand("Select ID, Name From Employee where Active = 'True' order by Name", conn)).Fill(ds);
                }
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    employeeIDs.Add(Convert.ToInt32(row["ID"]));
                    cboEmployee.Items.Add(Convert.ToString(row["Name"]));
                }
                if (cboEmployee.Items.Count > 0)
                {
                    // Setting the index raises SelectedIndexChanged, which loads the first
                    // employee's punches. With no active employees the grid stays empty.
                    cboEmployee.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimecardManagement-Load() : " + ex.Message);
                MessageBox.Show("dlgTimecardManagement-Load() : " + ex.Message);
            }
        }

        private void cboEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
            getPunches();
        }

        private void dtp_ValueChanged(object sender, EventArgs e)
        {
            // A To date before From is ignored, and the previous list stays shown.
            if (dtpTo.Value.Date >= dtpFrom.Value.Date)
            {
                getPunches();
            }
        }

        private void getPunches()
        {
            try
            {
                // Both the grid and the list are cleared before loading, so a failed load leaves
                // them empty rather than out of step.
                grdPunch.Rows.Clear();
                punches.Clear();
                // With no employee selected, nothing is loaded and the total label keeps its last
                // text.
                if (cboEmployee.SelectedIndex < 0) return;

                punches = TimecardHours.LoadPunches(employeeIDs[cboEmployee.SelectedIndex], dtpFrom.Value, dtpTo.Value);
                foreach (TimecardPunch punch in punches)
                {
                    // Any InOrOut value other than ClockIn is shown as Out.
                    grdPunch.Rows.Add(punch.ClockDate.ToShortDateString(), punch.ClockDate.ToShortTimeString(), punch.InOrOut == TimecardHours.ClockIn ? "In" : "Out");
                }
                // The total pairs the punches again in the same way as the time card screens, so
                // only complete shifts count.
                lblTotal.Text = "Total Hours : " + TimecardHours.TotalHours(TimecardHours.PairPunches(punches)).ToString("0.00");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimecardManagement-getPunches() : " + ex.Message);
                MessageBox.Show("dlgTimecardManagement-getPunches() : " + ex.Message);
            }
        }

        private TimecardPunch selectedPunch()
        {
            // The bounds check returns null for a grid row with no matching punch, for example
            // while the grid is being refilled, instead of indexing past the list.
            if (grdPunch.CurrentRow == null || grdPunch.CurrentRow.Index < 0 || grdPunch.CurrentRow.Index >= punches.Count)
            {
                return null;
            }
            return punches[grdPunch.CurrentRow.Index];
        }

        private void grdPunch_SelectionChanged(object sender, EventArgs e)
        {
            TimecardPunch punch = selectedPunch();
            if (punch == null) return;
            // Copies the selected punch into the editor, so Update starts from its current time
            // and kind.
            dtpClockDate.Value = punch.ClockDate;
            rdoIn.Checked = punch.InOrOut == TimecardHours.ClockIn;
            rdoOut.Checked = punch.InOrOut == TimecardHours.ClockOut;
        }

        private void runCommand(string commandText, int id)
        {
            using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(commandText, conn);
                cmd.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                // All four parameters are always added, and each statement uses only the ones it
                // names. @UserID comes from the combo box through the parallel ID list.
                cmd.Parameters.Add("@UserID", SqlDbType.Int).Value = cboEmployee.SelectedIndex < 0 ? -1 : employeeIDs[cboEmployee.SelectedIndex];
                cmd.Parameters.Add("@ClockDate", SqlDbType.DateTime).Value = dtpClockDate.Value;
                // The editor's radio buttons choose the punch kind: In gives ClockIn (1) and Out
                // gives ClockOut (2).
                cmd.Parameters.Add("@InOrOut", SqlDbType.SmallInt).Value = rdoIn.Checked ? TimecardHours.ClockIn : TimecardHours.ClockOut;
                cmd.ExecuteNonQuery();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (cboEmployee.SelectedIndex < 0) return;
            try
            {
                // Adds a punch for the selected employee with the editor's time and kind; the ID
                // argument is not used here. A punch outside the chosen date range will not appear
                // after the reload.
                runCommand("insert into TimecardHistory ( UserID, ClockDate, InOrOut, Active ) values ( @UserID, @ClockDate, @InOrOut, 'True' )", -1);
                getPunches();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimecardManagement-btnAdd_Click() : " + ex.Message);
                MessageBox.Show("dlgTimecardManagement-btnAdd_Click() : " + ex.Message);
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            TimecardPunch punch = selectedPunch();
            if (punch == null) return;
            try
            {
                // Changes only the time and kind of the selected row; the punch stays with the
                // same employee.
                runCommand("Update TimecardHistory set ClockDate = @ClockDate, InOrOut = @InOrOut where ID = @ID", punch.ID);
                getPunches();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimecardManagement-btnUpdate_Click() : " + ex.Message);
                MessageBox.Show("dlgTimecardManagement-btnUpdate_Click() : " + ex.Message);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            TimecardPunch punch = selectedPunch();
            if (punch == null) return;
            dlgYesNo dlg = new dlgYesNo();
            dlg.MyQuestion = "Do you want to delete this punch?";
            // Anything other than Yes in the confirmation leaves the punch unchanged.
            if (dlg.ShowDialog() != DialogResult.Yes) return;
            try
            {
                // Setting Active to False drops the punch from the list, because LoadPunches reads
                // only active rows.
                runCommand("Update TimecardHistory set Active = 'False' where ID = @ID", punch.ID);
                getPunches();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgTimecardManagement-btnDelete_Click() : " + ex.Message);
                MessageBox.Show("dlgTimecardManagement-btnDelete_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
