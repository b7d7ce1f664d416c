namespace MainModule.Drop
{
    partial class dlgAccountGroupSetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridGroups = new System.Windows.Forms.DataGridView();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.lblContactPerson = new System.Windows.Forms.Label();
            this.txtContactPerson = new System.Windows.Forms.TextBox();
            this.lblPhoneNo = new System.Windows.Forms.Label();
            this.txtPhoneNo = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.txtState = new System.Windows.Forms.TextBox();
            this.lblZipcode = new System.Windows.Forms.Label();
            this.txtZipcode = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroups)).BeginInit();
            this.SuspendLayout();
            //
            // gridGroups
            //
            this.gridGroups.Font = new System.Drawing.Font("Arial", 12F);
            this.gridGroups.Location = new System.Drawing.Point(12, 12);
            this.gridGroups.Name = "gridGroups";
            this.gridGroups.Size = new System.Drawing.Size(560, 420);
            this.gridGroups.AllowUserToAddRows = false;
            this.gridGroups.AllowUserToDeleteRows = false;
            this.gridGroups.MultiSelect = false;
            this.gridGroups.ReadOnly = true;
            this.gridGroups.RowHeadersVisible = false;
            this.gridGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridGroups.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.gridGroups.SelectionChanged += new System.EventHandler(this.gridGroups_SelectionChanged);
            //
            // lblGroupName
            //
            this.lblGroupName.Font = new System.Drawing.Font("Arial", 12F);
            this.lblGroupName.Location = new System.Drawing.Point(585, 16);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(110, 28);
            this.lblGroupName.Text = "Group Name";
            //
            // txtGroupName
            //
            this.txtGroupName.Font = new System.Drawing.Font("Arial", 14F);
            this.txtGroupName.Location = new System.Drawing.Point(700, 12);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(220, 29);
            //
            // lblContactPerson
            //
            this.lblContactPerson.Font = new System.Drawing.Font("Arial", 12F);
            this.lblContactPerson.Location = new System.Drawing.Point(585, 56);
            this.lblContactPerson.Name = "lblContactPerson";
            this.lblContactPerson.Size = new System.Drawing.Size(110, 28);
            this.lblContactPerson.Text = "Contact";
            //
            // txtContactPerson
            //
            this.txtContactPerson.Font = new System.Drawing.Font("Arial", 14F);
            this.txtContactPerson.Location = new System.Drawing.Point(700, 52);
            this.txtContactPerson.Name = "txtContactPerson";
            this.txtContactPerson.Size = new System.Drawing.Size(220, 29);
            //
            // lblPhoneNo
            //
            this.lblPhoneNo.Font = new System.Drawing.Font("Arial", 12F);
            this.lblPhoneNo.Location = new System.Drawing.Point(585, 96);
            this.lblPhoneNo.Name = "lblPhoneNo";
            this.lblPhoneNo.Size = new System.Drawing.Size(110, 28);
            this.lblPhoneNo.Text = "Phone";
            //
            // txtPhoneNo
            //
            this.txtPhoneNo.Font = new System.Drawing.Font("Arial", 14F);
            this.txtPhoneNo.Location = new System.Drawing.Point(700, 92);
            this.txtPhoneNo.Name = "txtPhoneNo";
            this.txtPhoneNo.Size = new System.Drawing.Size(220, 29);
            //
            // lblAddress
            //
            this.lblAddress.Font = new System.Drawing.Font("Arial", 12F);
            this.lblAddress.Location = new System.Drawing.Point(585, 136);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(110, 28);
            this.lblAddress.Text = "Address";
            //
            // txtAddress
            //
            this.txtAddress.Font = new System.Drawing.Font("Arial", 14F);
            this.txtAddress.Location = new System.Drawing.Point(700, 132);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(220, 29);
            //
            // lblCity
            //
            this.lblCity.Font = new System.Drawing.Font("Arial", 12F);
            this.lblCity.Location = new System.Drawing.Point(585, 176);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(110, 28);
            this.lblCity.Text = "City";
            //
            // txtCity
            //
            this.txtCity.Font = new System.Drawing.Font("Arial", 14F);
            this.txtCity.Location = new System.Drawing.Point(700, 172);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(220, 29);
            //
            // lblState
            //
            this.lblState.Font = new System.Drawing.Font("Arial", 12F);
            this.lblState.Location = new System.Drawing.Point(585, 216);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(110, 28);
            this.lblState.Text = "State";
            //
            // txtState
            //
            this.txtState.Font = new System.Drawing.Font("Arial", 14F);
            this.txtState.Location = new System.Drawing.Point(700, 212);
            this.txtState.Name = "txtState";
            this.txtState.Size = new System.Drawing.Size(220, 29);
            //
            // lblZipcode
            //
            this.lblZipcode.Font = new System.Drawing.Font("Arial", 12F);
            this.lblZipcode.Location = new System.Drawing.Point(585, 256);
            this.lblZipcode.Name = "lblZipcode";
            this.lblZipcode.Size = new System.Drawing.Size(110, 28);
            this.lblZipcode.Text = "Zipcode";
            //
            // txtZipcode
            //
            this.txtZipcode.Font = new System.Drawing.Font("Arial", 14F);
            this.txtZipcode.Location = new System.Drawing.Point(700, 252);
            this.txtZipcode.Name = "txtZipcode";
            this.txtZipcode.Size = new System.Drawing.Size(220, 29);
            //
            // lblEmail
            //
            this.lblEmail.Font = new System.Drawing.Font("Arial", 12F);
            this.lblEmail.Location = new System.Drawing.Point(585, 296);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(110, 28);
            this.lblEmail.Text = "Email";
            //
            // txtEmail
            //
            this.txtEmail.Font = new System.Drawing.Font("Arial", 14F);
            this.txtEmail.Location = new System.Drawing.Point(700, 292);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(220, 29);
            //
            // btnNew
            //
            this.btnNew.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnNew.Location = new System.Drawing.Point(585, 340);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(160, 56);
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            //
            // btnSave
            //
            this.btnSave.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(760, 340);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(160, 56);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnDelete
            //
            this.btnDelete.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnDelete.Location = new System.Drawing.Point(585, 406);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(160, 56);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            // btnClose
            //
            this.btnClose.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(760, 406);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(160, 56);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // dlgAccountGroupSetting
            //
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(935, 475);
            this.ControlBox = false;
            this.Controls.Add(this.gridGroups);
            this.Controls.Add(this.lblGroupName);
            this.Controls.Add(this.txtGroupName);
            this.Controls.Add(this.lblContactPerson);
            this.Controls.Add(this.txtContactPerson);
            this.Controls.Add(this.lblPhoneNo);
            this.Controls.Add(this.txtPhoneNo);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.lblZipcode);
            this.Controls.Add(this.txtZipcode);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgAccountGroupSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Account Group";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgAccountGroupSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridGroups)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gridGroups;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label lblContactPerson;
        private System.Windows.Forms.TextBox txtContactPerson;
        private System.Windows.Forms.Label lblPhoneNo;
        private System.Windows.Forms.TextBox txtPhoneNo;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.TextBox txtCity;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.TextBox txtState;
        private System.Windows.Forms.Label lblZipcode;
        private System.Windows.Forms.TextBox txtZipcode;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnClose;
    }
}
