namespace MainModule.Drop
{
    partial class dlgDropReturn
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
            this.lblChange = new System.Windows.Forms.Label();
            this.lblChargeBalance = new System.Windows.Forms.Label();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnNewDrop = new System.Windows.Forms.Button();
            this.btnPickup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblChange
            //
            this.lblChange.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold);
            this.lblChange.Location = new System.Drawing.Point(12, 20);
            this.lblChange.Name = "lblChange";
            this.lblChange.Size = new System.Drawing.Size(516, 50);
            this.lblChange.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblChargeBalance
            //
            this.lblChargeBalance.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.lblChargeBalance.Location = new System.Drawing.Point(12, 80);
            this.lblChargeBalance.Name = "lblChargeBalance";
            this.lblChargeBalance.Size = new System.Drawing.Size(516, 40);
            this.lblChargeBalance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btnDone
            //
            this.btnDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnDone.Location = new System.Drawing.Point(12, 150);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(165, 56);
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            //
            // btnNewDrop
            //
            this.btnNewDrop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnNewDrop.Location = new System.Drawing.Point(187, 150);
            this.btnNewDrop.Name = "btnNewDrop";
            this.btnNewDrop.Size = new System.Drawing.Size(165, 56);
            this.btnNewDrop.Text = "New Drop";
            this.btnNewDrop.Click += new System.EventHandler(this.btnNewDrop_Click);
            //
            // btnPickup
            //
            this.btnPickup.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnPickup.Location = new System.Drawing.Point(362, 150);
            this.btnPickup.Name = "btnPickup";
            this.btnPickup.Size = new System.Drawing.Size(165, 56);
            this.btnPickup.Text = "Pickup";
            this.btnPickup.Click += new System.EventHandler(this.btnPickup_Click);
            //
            // dlgDropReturn
            //
            this.AcceptButton = this.btnDone;
            this.ClientSize = new System.Drawing.Size(540, 220);
            this.ControlBox = false;
            this.Controls.Add(this.lblChange);
            this.Controls.Add(this.lblChargeBalance);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.btnNewDrop);
            this.Controls.Add(this.btnPickup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgDropReturn";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Drop Off";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgDropReturn_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblChange;
        private System.Windows.Forms.Label lblChargeBalance;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Button btnNewDrop;
        private System.Windows.Forms.Button btnPickup;
    }
}
