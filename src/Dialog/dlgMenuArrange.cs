/*
 * Builds an editing grid for the main screen's menu slots and writes the choices back to the
 * zSetting table. Load reads each slot's current values from MenuOptions and adds one row per
 * slot: a label, a function drop-down and a level spinner. The drop-downs and spinners are kept in
 * two arrays by slot index. Save writes every slot's pair of settings over one connection, then
 * reloads the settings through GlobalModules and closes. Cancel closes without writing anything.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// Arranges the main screen's menu: which function each of the eleven slots shows
    /// (settings 901 to 911) and the employee level each slot asks for (settings 921 to 931).
    /// Function numbers are the main screen's: 0 Sale Items ... 14 "-", -1 an empty slot.
    /// </summary>
    public partial class dlgMenuArrange : Form
    {
        /// <summary>
        /// An entry's position is its function number, so this order must match the main screen's
        /// numbering. Each drop-down puts "(none)" ahead of these names, which shifts every
        /// function up by one item.
        /// </summary>
        private static readonly string[] functionNames =
        {
            "Sale Items", "Wash and Fold", "Manager", "More..", "Timecard", "Invoice Details", "Summary",
            "Report", "Account", "Delivery", "Backup", "Logout", "Open Drawer", "Racking", "-"
        };

        /// <summary>
        /// Slot order sets both the grid row and the setting offset. It must stay in step with the
        /// value arrays in Load and with the 901 and 921 bases in Save.
        /// </summary>
        private static readonly string[] slotNames =
        {
            "Center 1", "Center 2", "Center 3", "Left 1", "Left 2", "Left 3", "Left 4",
            "Right 1", "Right 2", "Right 3", "Right 4"
        };

        /// <summary>
        /// Load fills these arrays and Save reads them, with one entry per slot index.
        /// </summary>
        private ComboBox[] cboFunctions = new ComboBox[11];
        private NumericUpDown[] numLevels = new NumericUpDown[11];

        public dlgMenuArrange()
        {
            InitializeComponent();
        }

        private void dlgMenuArrange_Load(object sender, EventArgs e)
        {
            // Must follow slotNames' order, since functions[i] and levels[i] belong to the row
            // labelled slotNames[i].
            int[] functions =
            {
                MenuOptions.MenuC1, MenuOptions.MenuC2, MenuOptions.MenuC3, MenuOptions.MenuL1, MenuOptions.MenuL2,
                MenuOptions.MenuL3, MenuOptions.MenuL4, MenuOptions.MenuR1, MenuOptions.MenuR2, MenuOptions.MenuR3, MenuOptions.MenuR4
            };
            int[] levels =
            {
                MenuOptions.MenuMC1, MenuOptions.MenuMC2, MenuOptions.MenuMC3, MenuOptions.MenuML1, MenuOptions.MenuML2,
                MenuOptions.MenuML3, MenuOptions.MenuML4, MenuOptions.MenuMR1, MenuOptions.MenuMR2, MenuOptions.MenuMR3, MenuOptions.MenuMR4
            };

            for (int i = 0; i < slotNames.Length; i++)
            {
                Label label = new Label();
                label.Text = slotNames[i];
                label.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
                label.Size = new System.Drawing.Size(110, 28);

                ComboBox cbo = new ComboBox();
                cbo.DropDownStyle = ComboBoxStyle.DropDownList;
                cbo.Font = new System.Drawing.Font("Arial", 12F);
                cbo.Size = new System.Drawing.Size(200, 28);
                cbo.Items.Add("(none)");
                cbo.Items.AddRange(functionNames);
                // A stored function n selects item n + 1; for example, 3 selects "More..". A value
                // of -1, or any number outside the list, selects "(none)".
                cbo.SelectedIndex = (functions[i] >= 0 && functions[i] < functionNames.Length) ? functions[i] + 1 : 0;
                cboFunctions[i] = cbo;

                NumericUpDown num = new NumericUpDown();
                num.Font = new System.Drawing.Font("Arial", 12F);
                num.Size = new System.Drawing.Size(60, 28);
                num.Minimum = 0;
                num.Maximum = 9;
                // Levels outside 0 to 9 are clamped into the spinner's range; for example, 12
                // shows as 9, and that clamped value is what Save writes.
                num.Value = Math.Max(0, Math.Min(9, levels[i]));
                numLevels[i] = num;

                // Row 0 holds the designer's header labels, so slot i goes in row i + 1.
                panelSlots.Controls.Add(label, 0, i + 1);
                panelSlots.Controls.Add(cbo, 1, i + 1);
                panelSlots.Controls.Add(num, 2, i + 1);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    for (int i = 0; i < slotNames.Length; i++)
                    {
                        // Each slot runs two updates in one command: the function at OrderNo 901 +
                        // i and the level at 921 + i. Both values are written as text.
                        SqlCommand cmd = new SqlCommand("Update zSetting set Value = @Function where OrderNo = @FunctionNo; " +
                            "Update zSetting set Value = @Level where OrderNo = @LevelNo;", conn);
                        // Undoes the "(none)" shift, so "(none)" saves as -1 and "Sale Items" as
                        // 0.
                        cmd.Parameters.AddWithValue("@Function", (cboFunctions[i].SelectedIndex - 1).ToString());
                        cmd.Parameters.AddWithValue("@FunctionNo", 901 + i);
                        cmd.Parameters.AddWithValue("@Level", ((int)numLevels[i].Value).ToString());
                        cmd.Parameters.AddWithValue("@LevelNo", 921 + i);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Reloads the settings only after every slot has been written, then closes with
                // OK.
                GlobalModules.getSettingValues();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // On any failure the message is logged and shown, and the dialog stays open.
                GlobalModules.writeMessageToFile("dlgMenuArrange - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgMenuArrange - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
