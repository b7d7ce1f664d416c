using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Picks the starch for a laundry item. StarchInfo is two characters: the first is "1" for a
    /// box and "0" without; the second is the level, 0 no starch, 1 light, 2 medium, 3 heavy and
    /// 4 extra heavy. For example "11" is light starch in a box and "04" extra heavy without.
    /// </summary>
    public class dlgStarch : Form
    {
        public string StarchInfo { get; set; }

        private static readonly string[] levels = { "No Starch", "Light", "Medium", "Heavy", "Extra Heavy" };
        private Button[] levelButtons = new Button[levels.Length];
        private CheckBox chkBox;

        public dlgStarch()
        {
            for (int i = 0; i < levels.Length; i++)
            {
                Button button = new Button();
                button.Font = new Font("Arial", 16F, FontStyle.Bold);
                button.Location = new Point(12, 12 + i * 62);
                button.Size = new Size(260, 56);
                button.Text = levels[i];
                button.Tag = i;
                button.Click += new EventHandler(btnLevel_Click);
                levelButtons[i] = button;
                Controls.Add(button);
            }

            chkBox = new CheckBox();
            chkBox.Font = new Font("Arial", 16F, FontStyle.Bold);
            chkBox.Location = new Point(12, 12 + levels.Length * 62);
            chkBox.Size = new Size(260, 40);
            chkBox.Text = "Box";

            Button btnCancel = new Button();
            btnCancel.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnCancel.Location = new Point(12, 60 + levels.Length * 62);
            btnCancel.Size = new Size(260, 56);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(chkBox);
            Controls.Add(btnCancel);
            CancelButton = btnCancel;
            ClientSize = new Size(284, 128 + levels.Length * 62);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Text = "Starch";
            Load += new EventHandler(dlgStarch_Load);
        }

        /// <summary>
        /// Ticks the box and marks the level StarchInfo holds; a level that is not a digit from 0
        /// to 4 (such as "Z") marks none.
        /// </summary>
        private void dlgStarch_Load(object sender, EventArgs e)
        {
            string info = StarchInfo ?? "";
            chkBox.Checked = info.Length > 0 && info[0] == '1';

            int level;
            if (info.Length > 1 && int.TryParse(info.Substring(1, 1), out level) && level < levels.Length)
                levelButtons[level].BackColor = Color.LightPink;
        }

        private void btnLevel_Click(object sender, EventArgs e)
        {
            StarchInfo = (chkBox.Checked ? "1" : "0") + ((Button)sender).Tag.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
