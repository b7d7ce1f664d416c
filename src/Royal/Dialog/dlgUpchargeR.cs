/*
 * Edits the upcharge templates that have DropItemID -1 in a grid bound to a DataTable. Load fills
 * the table through a SqlDataAdapter whose commands come from a SqlCommandBuilder. Save sends only
 * the rows the user changed back through that same adapter. Load must have succeeded before Save,
 * because Save needs the adapter and its filled table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.Manager
{
    /// <summary>
    /// The upcharges offered on every item (DropItemID -1) in one editable list: description,
    /// price, extra pieces, order and whether it is offered. Save writes the changed rows back.
    /// </summary>
    public class dlgUpchargeR : Form
    {
        private DataGridView grdItems;
        private Button btnSave;
        private Button btnCancel;
        /// <summary>
        /// Kept as a field so Save can reuse the select and the generated commands from Load.
        /// </summary>
        private SqlDataAdapter adapter;
        private DataTable items = new DataTable();

        public dlgUpchargeR()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 14F);
            this.grdItems = new DataGridView() { Font = font, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(760, 480), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            this.btnSave = new Button() { Text = "Save", Font = font, Location = new System.Drawing.Point(12, 502), Size = new System.Drawing.Size(375, 50) };
            this.btnCancel = new Button() { Text = "Cancel", Font = font, Location = new System.Drawing.Point(397, 502), Size = new System.Drawing.Size(375, 50), DialogResult = DialogResult.Cancel };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.AddRange(new Control[] { grdItems, btnSave, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Upcharges";
            this.Load += new EventHandler(this.dlgUpchargeR_Load);
        }

        private void dlgUpchargeR_Load(object sender, EventArgs e)
        {
            try
            {
                // The select returns ID, the key the command builder needs in order to generate
                // UPDATE statements. Rows come back sorted by DisplayOrder, but editing
                // DisplayOrder does not re-sort the grid until the dialog is opened again.
                adapter = new SqlDataAdapter("Select ID, Description, Price, ExtraPieces, DisplayOrder, Active From ItemUpchargeTemplate where DropItemID = -1 order by DisplayOrder", DBConnectionInfo.dbConnectionString);
                // Building the object registers it with the adapter, which is why the result is
                // not stored anywhere.
                new SqlCommandBuilder(adapter);
                adapter.Fill(items);
                grdItems.DataSource = items;
                // ID stays in the table for updates but is hidden from the user.
                grdItems.Columns["ID"].Visible = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgUpchargeR : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits a cell still being edited into the DataTable; without it, the last typed
                // value would be missed by Update.
                grdItems.EndEdit();
                // Writes only rows whose RowState changed and opens and closes its own connection.
                adapter.Update(items);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgUpchargeR : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
