/*
 * Lays out thirteen touch buttons in a 3-column, 5-row grid and turns each press into an edit of
 * the Target text box, allowing at most one decimal point and leaving the caret at the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Touch keypad of the dialogs: digits, ".", Back and Clear. Each key edits the text box in
    /// Target; a dialog points Target at the box the user last touched.
    /// </summary>
    public class DialogKeypad : TableLayoutPanel
    {
        public TextBox Target { get; set; }

        public DialogKeypad()
        {
            this.ColumnCount = 3;
            this.RowCount = 5;
            for (int i = 0; i < 3; i++)
                this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            for (int i = 0; i < 5; i++)
                this.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));

            // Keys fill the grid left to right by index: column i % 3, row i / 3. For example "0"
            // (index 9) lands at column 0, row 3, and "Clear" (index 12) at column 0, row 4, where
            // it spans all three columns.
            string[] keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", ".", "Back", "Clear" };
            for (int i = 0; i < keys.Length; i++)
            {
                Button key = new Button();
                key.Text = keys[i];
                key.Dock = DockStyle.Fill;
                key.Font = new Font("Arial", 16F, FontStyle.Bold);
                key.Click += new EventHandler(key_Click);
                this.Controls.Add(key, i % 3, i / 3);
                if (keys[i] == "Clear")
                    this.SetColumnSpan(key, 3);
            }
        }

        private void key_Click(object sender, EventArgs e)
        {
            // Presses do nothing until a dialog has set Target.
            if (Target == null)
                return;

            string key = ((Button)sender).Text;
            // The key is read from the button caption. "Back" on empty text does nothing, and a
            // second "." is dropped.
            if (key == "Clear")
                Target.Text = "";
            else if (key == "Back")
            {
                if (Target.Text.Length > 0)
                    Target.Text = Target.Text.Substring(0, Target.Text.Length - 1);
            }
            else if (key == "." && Target.Text.Contains("."))
                return;
            else
                Target.Text = Target.Text + key;

            // Focus and caret go back to the box so the keyboard cursor stays where typing
            // continues.
            Target.Focus();
            Target.SelectionStart = Target.Text.Length;
        }
    }
}
