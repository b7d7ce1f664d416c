namespace MainModule.Drop
{
    partial class dlgCreditCardInfo
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblCardNo;
        private System.Windows.Forms.TextBox txtCardNo;
        private System.Windows.Forms.Label lblExp;
        private System.Windows.Forms.TextBox txtExp;
        private System.Windows.Forms.Label lblCVV;
        private System.Windows.Forms.TextBox txtCVV;
        private System.Windows.Forms.Label lblStreet;
        private System.Windows.Forms.TextBox txtStreet;
        private System.Windows.Forms.Label lblZipcode;
        private System.Windows.Forms.TextBox txtZipcode;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblCardNo = new System.Windows.Forms.Label();
            this.txtCardNo = new System.Windows.Forms.TextBox();
            this.lblExp = new System.Windows.Forms.Label();
            this.txtExp = new System.Windows.Forms.TextBox();
            this.lblCVV = new System.Windows.Forms.Label();
            this.txtCVV = new System.Windows.Forms.TextBox();
            this.lblStreet = new System.Windows.Forms.Label();
            this.txtStreet = new System.Windows.Forms.TextBox();
            this.lblZipcode = new System.Windows.Forms.Label();
            this.txtZipcode = new System.Windows.Forms.TextBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblName.Location = new System.Drawing.Point(20, 20);
            this.lblName.Size = new System.Drawing.Size(110, 25);
            this.lblName.Text = "Name on Card";
            this.txtName.Location = new System.Drawing.Point(140, 20);
            this.txtName.Size = new System.Drawing.Size(240, 25);
            this.lblCardNo.Location = new System.Drawing.Point(20, 55);
            this.lblCardNo.Size = new System.Drawing.Size(110, 25);
            this.lblCardNo.Text = "Card No.";
            this.txtCardNo.Location = new System.Drawing.Point(140, 55);
            this.txtCardNo.Size = new System.Drawing.Size(240, 25);
            this.lblExp.Location = new System.Drawing.Point(20, 90);
            this.lblExp.Size = new System.Drawing.Size(110, 25);
            this.lblExp.Text = "Exp. (MMYY)";
            this.txtExp.Location = new System.Drawing.Point(140, 90);
            this.txtExp.Size = new System.Drawing.Size(80, 25);
            this.lblCVV.Location = new System.Drawing.Point(230, 90);
            this.lblCVV.Size = new System.Drawing.Size(50, 25);
            this.lblCVV.Text = "CVV";
            this.txtCVV.Location = new System.Drawing.Point(290, 90);
            this.txtCVV.Size = new System.Drawing.Size(90, 25);
            this.lblStreet.Location = new System.Drawing.Point(20, 125);
            this.lblStreet.Size = new System.Drawing.Size(110, 25);
            this.lblStreet.Text = "Street";
            this.txtStreet.Location = new System.Drawing.Point(140, 125);
            this.txtStreet.Size = new System.Drawing.Size(240, 25);
            this.lblZipcode.Location = new System.Drawing.Point(20, 160);
            this.lblZipcode.Size = new System.Drawing.Size(110, 25);
            this.lblZipcode.Text = "Zipcode";
            this.txtZipcode.Location = new System.Drawing.Point(140, 160);
            this.txtZipcode.Size = new System.Drawing.Size(80, 25);
            this.lblResult.Location = new System.Drawing.Point(20, 195);
            this.lblResult.Size = new System.Drawing.Size(360, 40);
            this.lblResult.ForeColor = System.Drawing.Color.Red;
            this.btnSave.Location = new System.Drawing.Point(20, 245);
            this.btnSave.Size = new System.Drawing.Size(170, 50);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnCancel.Location = new System.Drawing.Point(210, 245);
            this.btnCancel.Size = new System.Drawing.Size(170, 50);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.ClientSize = new System.Drawing.Size(400, 315);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblCardNo);
            this.Controls.Add(this.txtCardNo);
            this.Controls.Add(this.lblExp);
            this.Controls.Add(this.txtExp);
            this.Controls.Add(this.lblCVV);
            this.Controls.Add(this.txtCVV);
            this.Controls.Add(this.lblStreet);
            this.Controls.Add(this.txtStreet);
            this.Controls.Add(this.lblZipcode);
            this.Controls.Add(this.txtZipcode);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Credit Card";
            this.Load += new System.EventHandler(this.dlgCreditCardInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
