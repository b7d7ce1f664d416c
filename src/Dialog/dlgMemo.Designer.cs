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
            this.lblMemoChoices = new System.Windows.Forms.Label();
            this.lstMemo = new System.Windows.Forms.ListBox();
            this.btnAddMemo = new System.Windows.Forms.Button();
            this.btnDeleteMemo = new System.Windows.Forms.Button();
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
            // lblMemoChoices
            //
            this.lblMemoChoices.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblMemoChoices.Location = new System.Drawing.Point(484, 12);
            this.lblMemoChoices.Name = "lblMemoChoices";
            this.lblMemoChoices.Size = new System.Drawing.Size(270, 28);
            this.lblMemoChoices.Text = "Memo Choices";
            //
            // lstMemo
            //
            this.lstMemo.DisplayMember = "Description";
            this.lstMemo.Font = new System.Drawing.Font("Arial", 14F);
            this.lstMemo.IntegralHeight = false;
            this.lstMemo.Location = new System.Drawing.Point(484, 42);
            this.lstMemo.Name = "lstMemo";
            this.lstMemo.Size = new System.Drawing.Size(270, 223);
            this.lstMemo.Click += new System.EventHandler(this.lstMemo_Click);
            //
            // btnAddMemo
            //
            this.btnAddMemo.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnAddMemo.Location = new System.Drawing.Point(484, 280);
            this.btnAddMemo.Name = "btnAddMemo";
            this.btnAddMemo.Size = new System.Drawing.Size(130, 56);
            this.btnAddMemo.Text = "Add";
            this.btnAddMemo.Click += new System.EventHandler(this.btnAddMemo_Click);
            //
            // btnDeleteMemo
            //
            this.btnDeleteMemo.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnDeleteMemo.Location = new System.Drawing.Point(624, 280);
            this.btnDeleteMemo.Name = "btnDeleteMemo";
            this.btnDeleteMemo.Size = new System.Drawing.Size(130, 56);
            this.btnDeleteMemo.Text = "Delete";
            this.btnDeleteMemo.Click += new System.EventHandler(this.btnDeleteMemo_Click);
            //
            // dlgMemo
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(766, 350);
            this.ControlBox = false;
            this.Controls.Add(this.lblItemMemo);
            this.Controls.Add(this.txtItemMemo);
            this.Controls.Add(this.lblInvoiceMemo);
            this.Controls.Add(this.txtInvoiceMemo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblMemoChoices);
            this.Controls.Add(this.lstMemo);
            this.Controls.Add(this.btnAddMemo);
            this.Controls.Add(this.btnDeleteMemo);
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
        private System.Windows.Forms.Label lblMemoChoices;
        private System.Windows.Forms.ListBox lstMemo;
        private System.Windows.Forms.Button btnAddMemo;
        private System.Windows.Forms.Button btnDeleteMemo;
    }
}
