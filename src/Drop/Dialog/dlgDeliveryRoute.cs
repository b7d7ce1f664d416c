/*
 * Maintains the DeliveryRoute table. loadRows reads the active routes into the rows field and
 * binds them to the list. Each button handler runs one parameterised statement through execute,
 * which reloads the list afterwards. The list position is used as the row index into rows, so the
 * list and the table must stay in the same order, and every reload clears the selection and the
 * name box.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Sets up the rows of DeliveryRoute: the list shows the active ones by RouteName; Add writes a new
    /// active row, Save changes the selected one, Remove marks it inactive (rows stay, because
    /// customers point at them by ID).
    /// </summary>
    public partial class dlgDeliveryRoute : Form
    {
        /// <summary>
        /// Holds the table the list is bound to. It is replaced on every reload and indexed
        /// directly by the list's SelectedIndex.
        /// </summary>
        private DataTable rows = new DataTable();

        public dlgDeliveryRoute()
        {
            InitializeComponent();
        }

        private void dlgDeliveryRoute_Load(object sender, EventArgs e)
        {
            loadRows();
        }

        private void loadRows()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select * From DeliveryRoute where ( Active = 'True' ) order by RouteName;", con) { CommandType = CommandType.Text };
                    rows = new DataTable();
                    new SqlDataAdapter(cmd).Fill(rows);
                }
                // DataSource is cleared first so that DisplayMember and ValueMember are set before
                // the new table is bound.
                lstItems.DataSource = null;
                lstItems.DisplayMember = "RouteName";
                lstItems.ValueMember = "ID";
                lstItems.DataSource = rows;
                // Binding selects the first item, so resetting to -1 leaves nothing selected; Save
                // and Remove then do nothing until the user picks a row.
                lstItems.SelectedIndex = -1;
                clearFields();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgDeliveryRoute-loadRows() : " + ex.Message.ToString());
                MessageBox.Show("dlgDeliveryRoute-loadRows() : " + ex.Message.ToString());
            }
        }

        private void clearFields()
        {
            txtRouteName.Text = "";
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against the change events raised while rebinding, when the index may be -1 or
            // outside the new table.
            if (lstItems.SelectedIndex < 0 || lstItems.SelectedIndex >= rows.Rows.Count)
                return;
            DataRow row = rows.Rows[lstItems.SelectedIndex];
                txtRouteName.Text = row["RouteName"].ToString();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name adds nothing. The name itself is stored untrimmed,
            // and duplicate names are not checked.
            if (txtRouteName.Text.Trim() == "")
                return;
            // -1 fills the @ID parameter, which the insert does not use.
            execute("insert into DeliveryRoute (RouteName, Active) values (@RouteName, 'True')", -1);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex < 0 || txtRouteName.Text.Trim() == "")
                return;
            execute("update DeliveryRoute set RouteName = @RouteName where ID = @ID", Convert.ToInt32(rows.Rows[lstItems.SelectedIndex]["ID"]));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex < 0)
                return;
            // The row drops out of the list on the reload because loadRows reads only rows with
            // Active = 'True'.
            execute("update DeliveryRoute set Active = 'False' where ID = @ID", Convert.ToInt32(rows.Rows[lstItems.SelectedIndex]["ID"]));
        }

        private void execute(string sql, int id)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand(sql, con) { CommandType = CommandType.Text };
                    // Both parameters are always supplied and each statement uses only the ones it
                    // names; the RouteName size of 30 matches the text box MaxLength.
                    cmd.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                    cmd.Parameters.Add("@RouteName", SqlDbType.VarChar, 30).Value = txtRouteName.Text;
                    cmd.ExecuteNonQuery();
                }
                // Reloading after each change refreshes the list and, through clearFields, empties
                // the name box and clears the selection.
                loadRows();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgDeliveryRoute-execute() : " + ex.Message.ToString());
                MessageBox.Show("dlgDeliveryRoute-execute() : " + ex.Message.ToString());
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close always returns OK, whether or not anything was changed.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
