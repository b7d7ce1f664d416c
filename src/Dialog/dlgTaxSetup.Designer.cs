namespace MainModule.Setup
{
    partial class dlgTaxSetup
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
            this.gridTax = new System.Windows.Forms.DataGridView();
            this.lblEnvRate = new System.Windows.Forms.Label();
            this.txtEnvRate = new System.Windows.Forms.TextBox();
            this.lblEnvOption = new System.Windows.Forms.Label();
            this.txtEnvOption = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridTax)).BeginInit();
            this.SuspendLayout();
            //
            // gridTax
            //
            this.gridTax.Font = new System.Drawing.Font("Arial", 12F);
            this.gridTax.Location = new System.Drawing.Point(12, 12);
            this.gridTax.Name = "gridTax";
            this.gridTax.Size = new System.Drawing.Size(456, 300);
            this.gridTax.AllowUserToAddRows = false;
            this.gridTax.AllowUserToDeleteRows = false;
            this.gridTax.RowHeadersVisible = false;
            //
            // lblEnvRate
            //
            this.lblEnvRate.Font = new System.Drawing.Font("Arial", 12F);
            this.lblEnvRate.Location = new System.Drawing.Point(12, 330);
            this.lblEnvRate.Name = "lblEnvRate";
            this.lblEnvRate.Size = new System.Drawing.Size(250, 28);
            this.lblEnvRate.Text = "Env. Charge (7 = 7%)";
            //
            // txtEnvRate
            //
            this.txtEnvRate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtEnvRate.Location = new System.Drawing.Point(270, 325);
            this.txtEnvRate.Name = "txtEnvRate";
            this.txtEnvRate.Size = new System.Drawing.Size(198, 32);
            //
            // lblEnvOption
            //
            this.lblEnvOption.Font = new System.Drawing.Font("Arial", 12F);
            this.lblEnvOption.Location = new System.Drawing.Point(12, 372);
            this.lblEnvOption.Name = "lblEnvOption";
            this.lblEnvOption.Size = new System.Drawing.Size(250, 28);
            this.lblEnvOption.Text = "Env. Option (0: No)";
            //
            // txtEnvOption
            //
            this.txtEnvOption.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtEnvOption.Location = new System.Drawing.Point(270, 367);
            this.txtEnvOption.Name = "txtEnvOption";
            this.txtEnvOption.Size = new System.Drawing.Size(198, 32);
            //
            // btnSave
            //
            this.btnSave.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(160, 420);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(150, 56);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnClose
            //
            this.btnClose.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(318, 420);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(150, 56);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // dlgTaxSetup
            //
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(480, 490);
            this.ControlBox = false;
            this.Controls.Add(this.gridTax);
            this.Controls.Add(this.lblEnvRate);
            this.Controls.Add(this.txtEnvRate);
            this.Controls.Add(this.lblEnvOption);
            this.Controls.Add(this.txtEnvOption);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgTaxSetup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tax Setup";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgTaxSetup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridTax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gridTax;
        private System.Windows.Forms.Label lblEnvRate;
        private System.Windows.Forms.TextBox txtEnvRate;
        private System.Windows.Forms.Label lblEnvOption;
        private System.Windows.Forms.TextBox txtEnvOption;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
