/*
 * Loads the active AccountGroup rows into a read-only grid, copies the selected row into the text
 * boxes, and writes changes back with parameterized statements. Each statement uses its own
 * short-lived connection. selectedGroupID links these steps: -1 means the fields describe a new
 * group, so Save inserts, while any other value is the ID of the row shown, so Save updates that
 * row and Delete deactivates it. Each successful write reloads the grid, which also empties the
 * fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Keeps the account groups (AccountGroup) that house-account customers belong to: lists the
    /// active groups, adds a new one, saves changes to the selected one, or deletes it (marks it
    /// inactive).
    /// </summary>
    public partial class dlgAccountGroupSetting : Form
    {
        /// <summary>
        /// -1 means no existing group is chosen. This is set from the row's ID cell on selection
        /// and reset by clearFields.
        /// </summary>
        private int selectedGroupID = -1;

        public dlgAccountGroupSetting()
        {
            InitializeComponent();
        }

        private void dlgAccountGroupSetting_Load(object sender, EventArgs e)
        {
            getAccountGroupFromDB();
        }

        /// <summary>
        /// The adapter opens and closes the connection itself while filling the DataSet, and the
        /// first table becomes the grid source.
        /// </summary>
        private void getAccountGroupFromDB()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Select ID, GroupName, ContactPerson, PhoneNo, Address, City, State, Zipcode, Email " +
                        "From AccountGroup where ( Active = 'True' ) order by ID;", conn);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    gridGroups.DataSource = ds.Tables[0];
                }
                // The ID column is hidden but stays bound, because SelectionChanged reads
                // row.Cells["ID"] to set selectedGroupID.
                gridGroups.Columns["ID"].Visible = false;
                // Binding can select the first row and fill the fields. Clearing the selection and
                // then the fields puts the form back into new-group mode.
                gridGroups.ClearSelection();
                clearFields();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and the grid keeps whatever it showed
                // before.
                GlobalModules.writeMessageToFile("dlgAccountGroupSetting - getAccountGroupFromDB() : " + ex.Message);
                MessageBox.Show("dlgAccountGroupSetting - getAccountGroupFromDB() : " + ex.Message);
            }
        }

        private void clearFields()
        {
            selectedGroupID = -1;
            txtGroupName.Text = "";
            txtContactPerson.Text = "";
            txtPhoneNo.Text = "";
            txtAddress.Text = "";
            txtCity.Text = "";
            txtState.Text = "";
            txtZipcode.Text = "";
            txtEmail.Text = "";
        }

        private void gridGroups_SelectionChanged(object sender, EventArgs e)
        {
            // With no selected row, for example right after ClearSelection, the fields and
            // selectedGroupID are left unchanged.
            if (gridGroups.SelectedRows.Count == 0)
                return;

            DataGridViewRow row = gridGroups.SelectedRows[0];
            // Convert.ToString turns a DBNull cell into an empty string, so null columns appear as
            // blank boxes.
            selectedGroupID = Convert.ToInt32(row.Cells["ID"].Value);
            txtGroupName.Text = Convert.ToString(row.Cells["GroupName"].Value);
            txtContactPerson.Text = Convert.ToString(row.Cells["ContactPerson"].Value);
            txtPhoneNo.Text = Convert.ToString(row.Cells["PhoneNo"].Value);
            txtAddress.Text = Convert.ToString(row.Cells["Address"].Value);
            txtCity.Text = Convert.ToString(row.Cells["City"].Value);
            txtState.Text = Convert.ToString(row.Cells["State"].Value);
            txtZipcode.Text = Convert.ToString(row.Cells["Zipcode"].Value);
            txtEmail.Text = Convert.ToString(row.Cells["Email"].Value);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Clearing the selection and the fields sets selectedGroupID to -1, so the next Save
            // inserts.
            gridGroups.ClearSelection();
            clearFields();
            txtGroupName.Focus();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name is rejected before any database work. Every saved
            // value is trimmed, so " North " is stored as "North".
            if (txtGroupName.Text.Trim() == "")
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a group name.";
                dlg.ShowDialog();
                return;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand cmd;
                    // A new group is inserted as active. An update rewrites the eight text columns
                    // of row @ID and leaves Active as it was.
                    if (selectedGroupID == -1)
                    {
                        cmd = new SqlCommand("insert into AccountGroup ( GroupName, ContactPerson, PhoneNo, Address, City, State, Zipcode, Email, Active ) " +
                            "values ( @GroupName, @ContactPerson, @PhoneNo, @Address, @City, @State, @Zipcode, @Email, 'True' )", conn);
                    }
                    else
                    {
                        cmd = new SqlCommand("Update AccountGroup set GroupName = @GroupName, ContactPerson = @ContactPerson, PhoneNo = @PhoneNo, " +
                            "Address = @Address, City = @City, State = @State, Zipcode = @Zipcode, Email = @Email where ID = @ID", conn);
                        // @ID is added only for the update, since the insert text has no @ID
                        // placeholder.
                        cmd.Parameters.AddWithValue("@ID", selectedGroupID);
                    }
                    cmd.Parameters.AddWithValue("@GroupName", txtGroupName.Text.Trim());
                    cmd.Parameters.AddWithValue("@ContactPerson", txtContactPerson.Text.Trim());
                    cmd.Parameters.AddWithValue("@PhoneNo", txtPhoneNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Address", txtAddress.Text.Trim());
                    cmd.Parameters.AddWithValue("@City", txtCity.Text.Trim());
                    cmd.Parameters.AddWithValue("@State", txtState.Text.Trim());
                    cmd.Parameters.AddWithValue("@Zipcode", txtZipcode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Email", txtEmail.Text.Trim());
                    // The connection is opened only once the command is complete, and the using
                    // block closes it even if ExecuteNonQuery throws.
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                // The reload resets selectedGroupID to -1, so pressing Save again without
                // reselecting inserts another group rather than updating this one.
                getAccountGroupFromDB();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAccountGroupSetting - btnSave_Click() : " + ex.Message);
                MessageBox.Show("dlgAccountGroupSetting - btnSave_Click() : " + ex.Message);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Delete needs a group chosen in the grid.
            if (selectedGroupID == -1)
                return;

            dlgYesNo dlg = new dlgYesNo();
            dlg.MyQuestion = "Delete the group " + txtGroupName.Text + "?";
            dlg.ShowDialog();
            // The delete continues only when the question is answered Yes.
            if (dlg.DialogResult != DialogResult.Yes)
                return;

            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The row stays in the table. It drops out of the list only because the load
                    // filters on Active = 'True'.
                    SqlCommand cmd = new SqlCommand("Update AccountGroup set Active = 'False' where ID = @ID", conn);
                    cmd.Parameters.AddWithValue("@ID", selectedGroupID);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                getAccountGroupFromDB();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAccountGroupSetting - btnDelete_Click() : " + ex.Message);
                MessageBox.Show("dlgAccountGroupSetting - btnDelete_Click() : " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The designer also sets this button as CancelButton, so Esc closes the dialog the
            // same way.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
