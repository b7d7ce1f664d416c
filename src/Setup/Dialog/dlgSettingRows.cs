/*
 * Base dialog for setting screens. A deriving screen passes a title and either a where condition
 * or a list of OrderNo values. Load fills a grid with the matching zSetting rows, and Save writes
 * back the Value of each edited row, keyed by OrderNo. gridSetting and btnSave are protected so
 * deriving screens can place their own controls next to them. After a successful save the rows are
 * accepted and GlobalModules.getSettingValues is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Setup
{
    /// <summary>
    /// Edits the Value of a set of zSetting rows (shown by OrderNo with their Description and
    /// Comment); Save writes the changed values and reloads the settings. The setting screens
    /// that derive from it name the rows.
    /// </summary>
    public partial class dlgSettingRows : Form
    {
        private DataTable settingTable = new DataTable();
        private readonly string whereClause;
        /// <summary>
        /// Stays empty when the where-clause constructor is used, so Load adds no parameters.
        /// </summary>
        private readonly int[] orderNos = new int[0];

        /// <summary>
        /// parWhere is a fixed condition on zSetting written by the deriving screen, never user
        /// input.
        /// </summary>
        protected dlgSettingRows(string parTitle, string parWhere)
        {
            InitializeComponent();
            this.Text = parTitle;
            whereClause = parWhere;
        }

        /// <summary>
        /// The rows with these OrderNo values, passed to the query as parameters.
        /// </summary>
        protected dlgSettingRows(string parTitle, int[] parOrderNos)
            : this(parTitle, "OrderNo in (@OrderNo" + string.Join(", @OrderNo", Enumerable.Range(0, parOrderNos.Length)) + ")")
        {
            // The placeholders depend only on the count. For three values, Enumerable.Range gives
            // 0, 1, 2 and the condition reads "OrderNo in (@OrderNo0, @OrderNo1, @OrderNo2)"; Load
            // then binds @OrderNo0 to orderNos[0] and so on. The field is set after the chained
            // constructor runs, which works because only Load reads it.
            orderNos = parOrderNos;
        }

        /// <summary>
        /// Lets a deriving constructor write the numbers inline in its base(...) call.
        /// </summary>
        protected static int[] OrderNos(params int[] parOrderNos)
        {
            return parOrderNos;
        }

        private void dlgSettingRows_Load(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select OrderNo, Description, Value, Comment From zSetting where " + whereClause + " order by OrderNo", conn);
                    for (int i = 0; i < orderNos.Length; i++)
                        cmd.Parameters.AddWithValue("@OrderNo" + i, orderNos[i]);
                    // Fill opens and closes the connection itself, which is why conn is never
                    // opened here.
                    new SqlDataAdapter(cmd).Fill(settingTable);
                }
                settingTable.AcceptChanges();
                gridSetting.DataSource = settingTable;
                gridSetting.Columns["OrderNo"].ReadOnly = true;
                gridSetting.Columns["Description"].ReadOnly = true;
                gridSetting.Columns["Comment"].ReadOnly = true;
                gridSetting.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(this.Name + " - Load : " + ex.Message);
                MessageBox.Show(this.Name + " - Load : " + ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            gridSetting.EndEdit();
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    foreach (DataRow row in settingTable.Rows)
                    {
                        if (row.RowState != DataRowState.Modified)
                            continue;
                        // OrderNo is the key of the update, which is why its grid column is
                        // read-only.
                        SqlCommand cmd = new SqlCommand("Update zSetting set Value = @Value where OrderNo = @OrderNo", conn);
                        // Convert.ToString turns a DBNull cell into an empty string.
                        cmd.Parameters.AddWithValue("@Value", Convert.ToString(row["Value"]));
                        cmd.Parameters.AddWithValue("@OrderNo", row["OrderNo"]);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Without this, rows saved once would stay Modified and be written again on the
                // next Save.
                settingTable.AcceptChanges();
                GlobalModules.getSettingValues();

                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Saved.";
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(this.Name + " - btnSave_Click() : " + ex.Message);
                MessageBox.Show(this.Name + " - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
