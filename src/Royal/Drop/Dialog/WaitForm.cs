using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// A small window that stays on top while the card terminal works; Info0 shows what is
    /// happening.
    /// </summary>
    public class WaitForm : Form
    {
        public Label Info0;

        public WaitForm()
        {
            Info0 = new Label();
            Info0.Dock = DockStyle.Fill;
            Info0.Font = new Font("Arial", 16F, FontStyle.Bold);
            Info0.TextAlign = ContentAlignment.MiddleCenter;

            Controls.Add(Info0);
            ClientSize = new Size(460, 120);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Please Wait";
        }
    }
}
