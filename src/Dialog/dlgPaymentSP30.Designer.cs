namespace MainModule.Drop
{
    partial class dlgPaymentSP30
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
            this.lblZeropay = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnProcess = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            //
            // lblZeropay
            //
            this.lblZeropay.Font = new System.Drawing.Font("Arial", 12F);
            this.lblZeropay.Location = new System.Drawing.Point(12, 132);
            this.lblZeropay.Name = "lblZeropay";
            this.lblZeropay.Size = new System.Drawing.Size(456, 28);
            this.lblZeropay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblStatus
            //
            this.lblStatus.Font = new System.Drawing.Font("Arial", 12F);
            this.lblStatus.Location = new System.Drawing.Point(12, 165);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(456, 50);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStatus.ForeColor = System.Drawing.Color.Blue;
            //
            // btnProcess
            //
            this.btnProcess.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnProcess.Location = new System.Drawing.Point(85, 225);
            this.btnProcess.Name = "btnProcess";
            this.btnProcess.Size = new System.Drawing.Size(150, 56);
            this.btnProcess.Text = "Process";
            this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(245, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgPaymentSP30
            //
            this.ClientSize = new System.Drawing.Size(480, 295);
            this.ControlBox = false;
            this.Controls.Add(this.lblCustomer);
            this.Controls.Add(this.lblInvoiceNos);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblZeropay);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnProcess);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgPaymentSP30";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Card Payment";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgPaymentSP30_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.Label lblInvoiceNos;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblZeropay;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnProcess;
        private System.Windows.Forms.Button btnCancel;
    }
}
