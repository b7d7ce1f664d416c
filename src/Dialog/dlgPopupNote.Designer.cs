namespace MainModule.Drop
{
    partial class dlgPopupNote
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
            this.lblPopup = new System.Windows.Forms.Label();
            this.txtPopup = new System.Windows.Forms.TextBox();
            this.lblInvoice = new System.Windows.Forms.Label();
            this.txtInvoice = new System.Windows.Forms.TextBox();
            this.lblVisitCount = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblPopup
            //
            this.lblPopup.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblPopup.Location = new System.Drawing.Point(12, 12);
            this.lblPopup.Name = "lblPopup";
            this.lblPopup.Size = new System.Drawing.Size(456, 28);
            this.lblPopup.Text = "Popup Note";
            //
            // txtPopup
            //
            this.txtPopup.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPopup.ForeColor = System.Drawing.Color.Red;
            this.txtPopup.Location = new System.Drawing.Point(12, 42);
            this.txtPopup.Multiline = true;
            this.txtPopup.Name = "txtPopup";
            this.txtPopup.ReadOnly = true;
            this.txtPopup.Size = new System.Drawing.Size(456, 100);
            //
            // lblInvoice
            //
            this.lblInvoice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblInvoice.Location = new System.Drawing.Point(12, 152);
            this.lblInvoice.Name = "lblInvoice";
            this.lblInvoice.Size = new System.Drawing.Size(456, 28);
            this.lblInvoice.Text = "Invoice Note";
            //
            // txtInvoice
            //
            this.txtInvoice.Font = new System.Drawing.Font("Arial", 14F);
            this.txtInvoice.Location = new System.Drawing.Point(12, 182);
            this.txtInvoice.Multiline = true;
            this.txtInvoice.Name = "txtInvoice";
            this.txtInvoice.ReadOnly = true;
            this.txtInvoice.Size = new System.Drawing.Size(456, 80);
            //
            // lblVisitCount
            //
            this.lblVisitCount.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblVisitCount.Location = new System.Drawing.Point(12, 272);
            this.lblVisitCount.Name = "lblVisitCount";
            this.lblVisitCount.Size = new System.Drawing.Size(456, 28);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(170, 310);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(140, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // dlgPopupNote
            //
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(480, 380);
            this.ControlBox = false;
            this.Controls.Add(this.lblPopup);
            this.Controls.Add(this.txtPopup);
            this.Controls.Add(this.lblInvoice);
            this.Controls.Add(this.txtInvoice);
            this.Controls.Add(this.lblVisitCount);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgPopupNote";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Note";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgPopupNote_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPopup;
        private System.Windows.Forms.TextBox txtPopup;
        private System.Windows.Forms.Label lblInvoice;
        private System.Windows.Forms.TextBox txtInvoice;
        private System.Windows.Forms.Label lblVisitCount;
        private System.Windows.Forms.Button btnOK;
    }
}
