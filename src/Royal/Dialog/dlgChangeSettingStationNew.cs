/*
 * Load reads each direct child of the XML root into a name/value table bound to the grid. Save
 * reads the file again and writes back only the rows whose state is Modified. It then saves the
 * file and reloads the global settings. The row states of settingTable connect the two steps.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Every value of this station's localSetting.xml (in the current directory), for the
    /// technician logins (the other logins get SetupStation). Save writes the changed values back
    /// and reloads the station settings.
    /// </summary>
    public class dlgChangeSettingStationNew : Form
    {
        private DataGridView gridSetting;
        private Button btnSave;
        private Button btnClose;
        /// <summary>
        /// This table holds the values from Load until Save; its row states decide what Save
        /// writes.
        /// </summary>
        private DataTable settingTable = new DataTable();

        /// <summary>
        /// The path is recomputed from the current directory each time it is read.
        /// </summary>
        private static string fileName
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "localSetting.xml"); }
        }

        public dlgChangeSettingStationNew()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 12F);
            this.gridSetting = new DataGridView() { Font = font, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(660, 440), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 462), Size = new System.Drawing.Size(325, 46) };
            this.btnClose = new Button() { Text = "Close", Font = font, Location = new System.Drawing.Point(347, 462), Size = new System.Drawing.Size(325, 46), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(684, 520);
            this.Controls.AddRange(new Control[] { gridSetting, btnSave, btnClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Station";
            this.Load += new EventHandler(this.dlgChangeSettingStationNew_Load);
        }

        private void dlgChangeSettingStationNew_Load(object sender, EventArgs e)
        {
            try
            {
                settingTable.Columns.Add("Name", typeof(string));
                settingTable.Columns.Add("Value", typeof(string));
                // Only direct children of the root are listed. Attributes are ignored, and a
                // nested element's Value joins all of its descendant text.
                foreach (XElement element in XDocument.Load(fileName).Root.Elements())
                    settingTable.Rows.Add(element.Name.LocalName, element.Value);
                // This marks every row Unchanged. Without it the rows would stay Added and Save,
                // which writes only Modified rows, would write none.
                settingTable.AcceptChanges();
                gridSetting.DataSource = settingTable;
                gridSetting.Columns["Name"].ReadOnly = true;
                gridSetting.Columns["Name"].Width = 250;
                gridSetting.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeSettingStationNew - Load : " + ex.Message);
                MessageBox.Show("dlgChangeSettingStationNew - Load : " + ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                gridSetting.EndEdit();
                // Unmodified entries keep the content the file has now, not the content seen at
                // Load.
                XDocument xDoc = XDocument.Load(fileName);
                foreach (DataRow row in settingTable.Rows)
                {
                    if (row.RowState != DataRowState.Modified)
                        continue;
                    // First picks the first element with this name, so with duplicate names the
                    // edit goes to the first. If the element is gone, First throws before
                    // xDoc.Save, which leaves the file unchanged.
                    XElement element = xDoc.Root.Elements(Convert.ToString(row["Name"])).First();
                    element.Value = Convert.ToString(row["Value"]);
                }
                xDoc.Save(fileName);
                // This resets the row states so that a second Save writes only edits made after
                // this one.
                settingTable.AcceptChanges();
                // This reloads the settings in memory so the running station uses the new values.
                GlobalModules.getLocalSettingValues();
                MessageBox.Show("Updated");
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgChangeSettingStationNew - Save : " + ex.Message);
                MessageBox.Show("dlgChangeSettingStationNew - Save : " + ex.Message);
            }
        }
    }
}
