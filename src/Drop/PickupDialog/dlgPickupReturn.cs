using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Asked after a pickup: where to go next. ButtonChoice is 0 for the start screen and 1 for a
    /// new drop-off of the same customer; both close with DialogResult.OK.
    /// </summary>
    public class dlgPickupReturn : Form
    {
        public int ButtonChoice { get; set; } = -1;

        private Button btnStartScreen;
        private Button btnDropOff;

        public dlgPickupReturn()
        {
            this.Text = "Pickup";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ControlBox = false;
            this.ClientSize = new Size(420, 140);

            btnStartScreen = new Button() { Text = "Start Screen", Location = new Point(20, 30), Size = new Size(180, 80) };
            btnDropOff = new Button() { Text = "Drop Off", Location = new Point(220, 30), Size = new Size(180, 80) };
            btnStartScreen.Click += btnStartScreen_Click;
            btnDropOff.Click += btnDropOff_Click;

            this.Controls.Add(btnStartScreen);
            this.Controls.Add(btnDropOff);
        }

        private void btnStartScreen_Click(object sender, EventArgs e)
        {
            ButtonChoice = 0;
            this.DialogResult = DialogResult.OK;
        }

        private void btnDropOff_Click(object sender, EventArgs e)
        {
            ButtonChoice = 1;
            this.DialogResult = DialogResult.OK;
        }
    }
}
