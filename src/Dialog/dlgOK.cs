/*
 * Displays StrInformation in a fixed, topmost dialog with no control box, in red when
 * BFontColorRed is set, and closes with DialogResult.OK when OK is clicked or Enter is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Shows a message with one OK button.
    /// </summary>
    public partial class dlgOK : Form
    {
        public string StrInformation { get; set; }
        public bool BFontColorRed { get; set; }

        public dlgOK()
        {
            InitializeComponent();
        }

        private void dlgOK_Load(object sender, EventArgs e)
        {
            // Both properties are read only once, at Load, so set them before ShowDialog.
            lblInformation.Text = StrInformation;
            if (BFontColorRed)
                lblInformation.ForeColor = Color.Red;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
