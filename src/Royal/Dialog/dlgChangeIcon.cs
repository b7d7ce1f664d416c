/*
 * Lists the file names found in an image folder; OK or a double-click on the list sets MyIconName
 * to the selected name. If nothing is selected, the dialog stays open and MyIconName keeps its
 * value.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// Picks an item picture from Images\items under the current directory. MyIconName holds the
    /// item's current name on entry and the chosen file name when the dialog closes with OK.
    /// </summary>
    public class dlgChangeIcon : Form
    {
        private ListBox lstIcons;
        private Button btnOK;
        private Button btnCancel;

        public string MyIconName { get; set; }

        public dlgChangeIcon()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstIcons = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lstIcons.Font = new System.Drawing.Font("Arial", 14F);
            this.lstIcons.Location = new System.Drawing.Point(12, 12);
            this.lstIcons.Size = new System.Drawing.Size(360, 340);
            this.lstIcons.DoubleClick += new EventHandler(this.btnOK_Click);
            this.btnOK.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(12, 362);
            this.btnOK.Size = new System.Drawing.Size(175, 50);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(197, 362);
            this.btnCancel.Size = new System.Drawing.Size(175, 50);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.ClientSize = new System.Drawing.Size(384, 424);
            this.Controls.Add(this.lstIcons);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Change Icon";
            this.Load += new EventHandler(this.dlgChangeIcon_Load);
            this.ResumeLayout(false);
        }

        private void dlgChangeIcon_Load(object sender, EventArgs e)
        {
            // The folder is found from the current working directory at load time. If it is
            // missing, the list stays empty.
            string folder = Path.Combine(Directory.GetCurrentDirectory(), "Images", "items");
            if (!Directory.Exists(folder))
                return;
            // Every file is listed whatever its extension, and only its name without the folder
            // path is kept.
            foreach (string file in Directory.GetFiles(folder))
                lstIcons.Items.Add(Path.GetFileName(file));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A double-click with no selected item also lands here and does nothing.
            if (lstIcons.SelectedItem == null)
                return;
            MyIconName = lstIcons.SelectedItem.ToString();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
