namespace MainModule.Drop
{
    partial class dlgPaymentSP30Void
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
            this.lblCustomer = new System.Windows.Forms.Label();
            this.lblInvoiceNos = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnVoid = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblCustomer
            //
            this.lblCustomer.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblCustomer.Location = new System.Drawing.Point(12, 12);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(456, 30);
            this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblInvoiceNos
            //
            this.lblInvoiceNos.Font = new System.Drawing.Font("Arial", 12F);
            this.lblInvoiceNos.Location = new System.Drawing.Point(12, 46);
            this.lblInvoiceNos.Name = "lblInvoiceNos";
            this.lblInvoiceNos.Size = new System.Drawing.Size(456, 28);
            this.lblInvoiceNos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblTotal
            //
            this.lblTotal.Font = new System.Drawing.Font("Arial", 26F, System.Drawing.FontStyle.Bold);
            this.lblTotal.Location = new System.Drawing.Point(12, 80);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(456, 50);
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTotal.ForeColor = System.Drawing.Color.Red;
            //
            // lblStatus
            //
            this.lblStatus.Font = new System.Drawing.Font("Arial", 12F);
            this.lblStatus.Location = new System.Drawing.Point(12, 140);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(456, 50);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStatus.ForeColor = System.Drawing.Color.Blue;
            //
            // btnVoid
            //
            this.btnVoid.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnVoid.Location = new System.Drawing.Point(85, 200);
            this.btnVoid.Name = "btnVoid";
            this.btnVoid.Size = new System.Drawing.Size(150, 56);
            this.btnVoid.Text = "Void";
            this.btnVoid.Click += new System.EventHandler(this.btnVoid_Click);
            //
            // btnClose
            //
            this.btnClose.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(245, 200);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(150, 56);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // dlgPaymentSP30Void
            //
            this.ClientSize = new System.Drawing.Size(480, 270);
            this.ControlBox = false;
            this.Controls.Add(this.lblCustomer);
            this.Controls.Add(this.lblInvoiceNos);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnVoid);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgPaymentSP30Void";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Card Void";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgPaymentSP30Void_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.Label lblInvoiceNos;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnVoid;
        private System.Windows.Forms.Button btnClose;
    }
}
