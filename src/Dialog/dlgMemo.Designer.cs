namespace MainModule.Common
{
    partial class dlgMemo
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
            this.lblItemMemo = new System.Windows.Forms.Label();
            this.txtItemMemo = new System.Windows.Forms.TextBox();
            this.lblInvoiceMemo = new System.Windows.Forms.Label();
            this.txtInvoiceMemo = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblItemMemo
            //
            this.lblItemMemo.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblItemMemo.Location = new System.Drawing.Point(12, 12);
            this.lblItemMemo.Name = "lblItemMemo";
            this.lblItemMemo.Size = new System.Drawing.Size(456, 28);
            this.lblItemMemo.Text = "Item Memo";
            //
            // txtItemMemo
            //
            this.txtItemMemo.Font = new System.Drawing.Font("Arial", 14F);
            this.txtItemMemo.Location = new System.Drawing.Point(12, 42);
            this.txtItemMemo.Multiline = true;
            this.txtItemMemo.Name = "txtItemMemo";
            this.txtItemMemo.Size = new System.Drawing.Size(456, 90);
            //
            // lblInvoiceMemo
            //
            this.lblInvoiceMemo.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblInvoiceMemo.Location = new System.Drawing.Point(12, 145);
            this.lblInvoiceMemo.Name = "lblInvoiceMemo";
            this.lblInvoiceMemo.Size = new System.Drawing.Size(456, 28);
            this.lblInvoiceMemo.Text = "Invoice Memo";
            //
            // txtInvoiceMemo
            //
            this.txtInvoiceMemo.Font = new System.Drawing.Font("Arial", 14F);
            this.txtInvoiceMemo.Location = new System.Drawing.Point(12, 175);
            this.txtInvoiceMemo.Multiline = true;
            this.txtInvoiceMemo.Name = "txtInvoiceMemo";
            this.txtInvoiceMemo.Size = new System.Drawing.Size(456, 90);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(90, 280);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(140, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(250, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(140, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgMemo
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 350);
            this.ControlBox = false;
            this.Controls.Add(this.lblItemMemo);
            this.Controls.Add(this.txtItemMemo);
            this.Controls.Add(this.lblInvoiceMemo);
            this.Controls.Add(this.txtInvoiceMemo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgMemo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Memo";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgMemo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblItemMemo;
        private System.Windows.Forms.TextBox txtItemMemo;
        private System.Windows.Forms.Label lblInvoiceMemo;
        private System.Windows.Forms.TextBox txtInvoiceMemo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
