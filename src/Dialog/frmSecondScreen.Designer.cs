namespace MainModule.Setup
{
    partial class frmSecondScreen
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
            this.panelMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblBusinessName = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            //
            // panelMain
            //
            this.panelMain.ColumnCount = 1;
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelMain.Controls.Add(this.lblBusinessName, 0, 0);
            this.panelMain.Controls.Add(this.lblAddress, 0, 1);
            this.panelMain.Controls.Add(this.lblPrice, 0, 2);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Name = "panelMain";
            this.panelMain.RowCount = 3;
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            //
            // lblBusinessName
            //
            this.lblBusinessName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBusinessName.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold);
            this.lblBusinessName.Name = "lblBusinessName";
            this.lblBusinessName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblAddress
            //
            this.lblAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAddress.Font = new System.Drawing.Font("Arial", 24F);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblPrice
            //
            this.lblPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPrice.Font = new System.Drawing.Font("Arial", 60F, System.Drawing.FontStyle.Bold);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // frmSecondScreen
            //
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSecondScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmSecondScreen";
            this.Load += new System.EventHandler(this.frmSecondScreen_Load);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel panelMain;
        private System.Windows.Forms.Label lblBusinessName;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblPrice;
    }
}
