namespace MainModule.Drop
{
    partial class dlgBillingAddress
    {
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label lblAddress2;
        private System.Windows.Forms.TextBox txtAddress2;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.TextBox txtCity;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.TextBox txtState;
        private System.Windows.Forms.Label lblZipcode;
        private System.Windows.Forms.TextBox txtZipcode;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.txtAddress2 = new System.Windows.Forms.TextBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.txtState = new System.Windows.Forms.TextBox();
            this.lblZipcode = new System.Windows.Forms.Label();
            this.txtZipcode = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblAddress.Location = new System.Drawing.Point(20, 20);
            this.lblAddress.Size = new System.Drawing.Size(90, 25);
            this.lblAddress.Text = "Address";
            this.txtAddress.Location = new System.Drawing.Point(120, 20);
            this.txtAddress.Size = new System.Drawing.Size(260, 25);
            this.txtAddress.MaxLength = 50;
            this.lblAddress2.Location = new System.Drawing.Point(20, 55);
            this.lblAddress2.Size = new System.Drawing.Size(90, 25);
            this.lblAddress2.Text = "Address 2";
            this.txtAddress2.Location = new System.Drawing.Point(120, 55);
            this.txtAddress2.Size = new System.Drawing.Size(260, 25);
            this.txtAddress2.MaxLength = 20;
            this.lblCity.Location = new System.Drawing.Point(20, 90);
            this.lblCity.Size = new System.Drawing.Size(90, 25);
            this.lblCity.Text = "City";
            this.txtCity.Location = new System.Drawing.Point(120, 90);
            this.txtCity.Size = new System.Drawing.Size(260, 25);
            this.txtCity.MaxLength = 50;
            this.lblState.Location = new System.Drawing.Point(20, 125);
            this.lblState.Size = new System.Drawing.Size(90, 25);
            this.lblState.Text = "State";
            this.txtState.Location = new System.Drawing.Point(120, 125);
            this.txtState.Size = new System.Drawing.Size(50, 25);
            this.txtState.MaxLength = 2;
            this.lblZipcode.Location = new System.Drawing.Point(190, 125);
            this.lblZipcode.Size = new System.Drawing.Size(70, 25);
            this.lblZipcode.Text = "Zipcode";
            this.txtZipcode.Location = new System.Drawing.Point(270, 125);
            this.txtZipcode.Size = new System.Drawing.Size(110, 25);
            this.txtZipcode.MaxLength = 5;
            this.btnOK.Location = new System.Drawing.Point(20, 170);
            this.btnOK.Size = new System.Drawing.Size(170, 50);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new System.Drawing.Point(210, 170);
            this.btnCancel.Size = new System.Drawing.Size(170, 50);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.ClientSize = new System.Drawing.Size(400, 240);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblAddress2);
            this.Controls.Add(this.txtAddress2);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.lblZipcode);
            this.Controls.Add(this.txtZipcode);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Billing Address";
            this.Load += new System.EventHandler(this.dlgBillingAddress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
