/*
 * Edits two memo texts and keeps the shared memo choice list in the Memo table. Add and Delete
 * each build one parameterized command and pass it to saveMemoChoices, which runs it, reloads
 * GlobalModules.memoTable through getMemoInfo and binds the list again. StrItemMemo and
 * StrInvoiceMemo change only on OK.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace MainModule.Common
{
    /// <summary>
    /// Takes a memo for the selected item (StrItemMemo) and one for the whole invoice
    /// (StrInvoiceMemo). Both start with what the caller set; OK returns what was typed.
    /// The memo choices (GlobalModules.memoTable, the Memo table in DisplayOrder) are listed:
    /// picking one adds it to the item memo; Add keeps the item memo as a new choice and
    /// Delete removes the selected one.
    /// </summary>
    public partial class dlgMemo : Form
    {
        public string StrItemMemo { get; set; }
        public string StrInvoiceMemo { get; set; }

        public dlgMemo()
        {
            InitializeComponent();
        }

        private void dlgMemo_Load(object sender, EventArgs e)
        {
            // A null memo from the caller shows as an empty box.
            txtItemMemo.Text = StrItemMemo ?? "";
            txtInvoiceMemo.Text = StrInvoiceMemo ?? "";
            fillMemoChoices();
            txtItemMemo.Focus();
        }

        private void fillMemoChoices()
        {
            lstMemo.DataSource = GlobalModules.memoTable;
            // Binding selects the first row. Clearing it means nothing is picked until the user
            // clicks, so Delete does nothing before then.
            lstMemo.ClearSelected();
        }

        private void lstMemo_Click(object sender, EventArgs e)
        {
            DataRowView row = lstMemo.SelectedItem as DataRowView;
            if (row == null)
                return;
            // Picks are joined with ", ". An item memo of "Starch" plus the pick "Rush" gives
            // "Starch, Rush".
            txtItemMemo.Text = txtItemMemo.Text.Trim() == "" ? row["Description"].ToString() : txtItemMemo.Text.Trim() + ", " + row["Description"];
        }

        private void btnAddMemo_Click(object sender, EventArgs e)
        {
            if (txtItemMemo.Text.Trim() == "")
                return;
            // The new choice goes last. If DisplayOrder runs 1 to 5, it gets 6. On an empty table,
            // IsNull turns the null Max into 0, giving 1.
            SqlCommand cmd = new SqlCommand("Insert into Memo (Description, DisplayOrder) Select @Description, IsNull(Max(DisplayOrder), 0) + 1 From Memo");
            cmd.Parameters.AddWithValue("@Description", txtItemMemo.Text.Trim());
            saveMemoChoices(cmd, "btnAddMemo_Click()");
        }

        private void btnDeleteMemo_Click(object sender, EventArgs e)
        {
            DataRowView row = lstMemo.SelectedItem as DataRowView;
            if (row == null)
                return;
            SqlCommand cmd = new SqlCommand("Delete From Memo where ID = @ID");
            cmd.Parameters.AddWithValue("@ID", row["ID"]);
            saveMemoChoices(cmd, "btnDeleteMemo_Click()");
        }

        /// <summary>
        /// The command gets its connection here, opened for this call only. The shared table is
        /// reloaded before binding again, so the list shows the change. On an error, the list stays
        /// as it was.
        /// </summary>
        private void saveMemoChoices(SqlCommand cmd, string from)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery();
                }
                GlobalModules.getMemoInfo();
                fillMemoChoices();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgMemo - " + from + " : " + ex.Message);
                MessageBox.Show("dlgMemo - " + from + " : " + ex.Message);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both memos are returned trimmed.
            StrItemMemo = txtItemMemo.Text.Trim();
            StrInvoiceMemo = txtInvoiceMemo.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
