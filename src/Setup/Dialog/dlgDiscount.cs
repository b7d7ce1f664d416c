/*
 * Loads every Discount row into a grid through a SqlDataAdapter and writes edited rows back
 * through the same adapter. After a successful save it calls GlobalModules.getDiscountInfo and
 * confirms with a message. The grid does not let the user add or delete rows, so only edits are
 * sent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// The discount rates (Discount table): prepay and pickup percentages per category, the
    /// days they apply and the minimum amount. Save writes the changes and reloads them.
    /// </summary>
    public partial class dlgDiscount : Form
    {
        private DataTable discountTable = new DataTable();
        /// <summary>
        /// Kept from Load to Save, so Save reuses the commands built at Load.
        /// </summary>
        private SqlDataAdapter adapter;

        public dlgDiscount()
        {
            InitializeComponent();
        }

        private void dlgDiscount_Load(object sender, EventArgs e)
        {
            try
            {
                adapter = new SqlDataAdapter("Select * From Discount order by ID", DBConnectionInfo.dbConnectionString);
                // The builder attaches itself to the adapter and derives the update commands from
                // the select. This needs the ID key column in the result, and the builder instance
                // need not be stored.
                new SqlCommandBuilder(adapter);
                adapter.Fill(discountTable);
                gridRows.DataSource = discountTable;
                gridRows.Columns["ID"].Visible = false;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgDiscount - Load : " + ex.Message);
                MessageBox.Show("dlgDiscount - Load : " + ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            gridRows.EndEdit();
            try
            {
                // Sends only changed rows and then marks them unchanged, so a second Save with no
                // new edits writes nothing.
                adapter.Update(discountTable);
                GlobalModules.getDiscountInfo();

                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Saved.";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgDiscount - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgDiscount - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
