/*
 * Lets the user edit the shared upcharge template rows in a grid and save the edits back in one
 * step. Load fills upchargeTable through an adapter built from a select statement, and Save later
 * calls Update on that same adapter. Because the adapter and the table are kept in fields, the
 * edits made in the grid become row changes that Save sends to the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// The basic upcharges: the shared ItemUpchargeTemplate rows (DropItemID -1) of every group,
    /// with their description, price, extra pieces, order and whether they are active. The
    /// item-specific prices are set on the item price screen.
    /// </summary>
    public partial class dlgBasicUpcharge : Form
    {
        private DataTable upchargeTable = new DataTable();
        private SqlDataAdapter adapter;

        public dlgBasicUpcharge()
        {
            InitializeComponent();
        }

        private void dlgBasicUpcharge_Load(object sender, EventArgs e)
        {
            try
            {
                adapter = new SqlDataAdapter("Select ID, ItemUpchargeGroup, Description, Price, ExtraPieces, DisplayOrder, Active From ItemUpchargeTemplate where DropItemID = -1 order by ItemUpchargeGroup, DisplayOrder", DBConnectionInfo.dbConnectionString);
                // The command builder creates the update commands from the select statement, which
                // is why the ID key column is part of it.
                new SqlCommandBuilder(adapter);
                adapter.Fill(upchargeTable);
                gridRows.DataSource = upchargeTable;
                // ID is hidden from the user but stays in the table so that updates can find their
                // rows.
                gridRows.Columns["ID"].Visible = false;
                gridRows.Columns["ItemUpchargeGroup"].ReadOnly = true;
                gridRows.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgBasicUpcharge - Load : " + ex.Message);
                MessageBox.Show("dlgBasicUpcharge - Load : " + ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited into the table, so that edit is included in
            // the Update.
            gridRows.EndEdit();
            try
            {
                // Only rows whose values changed are written, because the grid allows no adding or
                // deleting.
                adapter.Update(upchargeTable);

                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Saved.";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgBasicUpcharge - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgBasicUpcharge - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
