namespace MainModule.Common
{
    partial class dlgCreditHistory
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
            this.gridCredit = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridCredit)).BeginInit();
            this.SuspendLayout();
            //
            // gridCredit
            //
            this.gridCredit.Font = new System.Drawing.Font("Arial", 12F);
            this.gridCredit.Location = new System.Drawing.Point(12, 12);
            this.gridCredit.Name = "gridCredit";
            this.gridCredit.Size = new System.Drawing.Size(736, 380);
            this.gridCredit.AllowUserToAddRows = false;
            this.gridCredit.AllowUserToDeleteRows = false;
            this.gridCredit.ReadOnly = true;
            this.gridCredit.RowHeadersVisible = false;
            this.gridCredit.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridCredit.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            //
            // btnClose
            //
            this.btnClose.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(305, 404);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(150, 56);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // dlgCreditHistory
            //
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(760, 472);
            this.ControlBox = false;
            this.Controls.Add(this.gridCredit);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgCreditHistory";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Credit History";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgCreditHistory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridCredit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gridCredit;
        private System.Windows.Forms.Button btnClose;
    }
}
