namespace MainModule.Setup
{
    partial class dlgWashNFold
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
            this.gridByPound = new System.Windows.Forms.DataGridView();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridByPound)).BeginInit();
            this.SuspendLayout();
            //
            // gridByPound
            //
            this.gridByPound.Font = new System.Drawing.Font("Arial", 12F);
            this.gridByPound.Location = new System.Drawing.Point(12, 12);
            this.gridByPound.Name = "gridByPound";
            this.gridByPound.Size = new System.Drawing.Size(640, 360);
            this.gridByPound.AllowUserToAddRows = false;
            this.gridByPound.AllowUserToDeleteRows = false;
            this.gridByPound.RowHeadersVisible = false;
            this.gridByPound.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridByPound_CellValueChanged);
            //
            // btnSave
            //
            this.btnSave.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(345, 385);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(150, 56);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnClose
            //
            this.btnClose.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(502, 385);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(150, 56);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // dlgWashNFold
            //
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(665, 455);
            this.ControlBox = false;
            this.Controls.Add(this.gridByPound);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgWashNFold";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Wash and Fold";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgWashNFold_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridByPound)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gridByPound;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
