namespace MainModule.Setup
{
    partial class dlgAccountPayment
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
            this.lblAccountInfo = new System.Windows.Forms.Label();
            this.lblAmountDueTitle = new System.Windows.Forms.Label();
            this.lblAmountDue = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.rbCash = new System.Windows.Forms.RadioButton();
            this.rbCheck = new System.Windows.Forms.RadioButton();
            this.rbCard = new System.Windows.Forms.RadioButton();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.btnPay = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblCustomer
            //
            this.lblCustomer.Font = new System.Drawing.Font("Arial", 12F);
            this.lblCustomer.Location = new System.Drawing.Point(12, 15);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(456, 28);
            //
            // lblAccountInfo
            //
            this.lblAccountInfo.Font = new System.Drawing.Font("Arial", 12F);
            this.lblAccountInfo.Location = new System.Drawing.Point(12, 50);
            this.lblAccountInfo.Name = "lblAccountInfo";
            this.lblAccountInfo.Size = new System.Drawing.Size(456, 28);
            //
            // lblAmountDueTitle
            //
            this.lblAmountDueTitle.Font = new System.Drawing.Font("Arial", 12F);
            this.lblAmountDueTitle.Location = new System.Drawing.Point(12, 90);
            this.lblAmountDueTitle.Name = "lblAmountDueTitle";
            this.lblAmountDueTitle.Size = new System.Drawing.Size(150, 28);
            this.lblAmountDueTitle.Text = "Amount Due";
            //
            // lblAmountDue
            //
            this.lblAmountDue.Font = new System.Drawing.Font("Arial", 12F);
            this.lblAmountDue.Location = new System.Drawing.Point(170, 90);
            this.lblAmountDue.Name = "lblAmountDue";
            this.lblAmountDue.Size = new System.Drawing.Size(298, 28);
            //
            // lblAmount
            //
            this.lblAmount.Font = new System.Drawing.Font("Arial", 12F);
            this.lblAmount.Location = new System.Drawing.Point(12, 135);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(150, 28);
            this.lblAmount.Text = "Payment";
            //
            // txtAmount
            //
            this.txtAmount.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtAmount.Location = new System.Drawing.Point(170, 130);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(298, 32);
            //
            // rbCash
            //
            this.rbCash.Font = new System.Drawing.Font("Arial", 12F);
            this.rbCash.Location = new System.Drawing.Point(170, 180);
            this.rbCash.Name = "rbCash";
            this.rbCash.Size = new System.Drawing.Size(100, 28);
            this.rbCash.Text = "Cash";
            //
            // rbCheck
            //
            this.rbCheck.Font = new System.Drawing.Font("Arial", 12F);
            this.rbCheck.Location = new System.Drawing.Point(280, 180);
            this.rbCheck.Name = "rbCheck";
            this.rbCheck.Size = new System.Drawing.Size(100, 28);
            this.rbCheck.Text = "Check";
            //
            // rbCard
            //
            this.rbCard.Font = new System.Drawing.Font("Arial", 12F);
            this.rbCard.Location = new System.Drawing.Point(390, 180);
            this.rbCard.Name = "rbCard";
            this.rbCard.Size = new System.Drawing.Size(90, 28);
            this.rbCard.Text = "Card";
            //
            // lblNote
            //
            this.lblNote.Font = new System.Drawing.Font("Arial", 12F);
            this.lblNote.Location = new System.Drawing.Point(12, 225);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(150, 28);
            this.lblNote.Text = "Check No.";
            //
            // txtNote
            //
            this.txtNote.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtNote.Location = new System.Drawing.Point(170, 220);
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(298, 32);
            //
            // btnPay
            //
            this.btnPay.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnPay.Location = new System.Drawing.Point(160, 340);
            this.btnPay.Name = "btnPay";
            this.btnPay.Size = new System.Drawing.Size(150, 56);
            this.btnPay.Text = "Pay";
            this.btnPay.Click += new System.EventHandler(this.btnPay_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(318, 340);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgAccountPayment
            //
            this.ClientSize = new System.Drawing.Size(480, 420);
            this.ControlBox = false;
            this.Controls.Add(this.lblCustomer);
            this.Controls.Add(this.lblAccountInfo);
            this.Controls.Add(this.lblAmountDueTitle);
            this.Controls.Add(this.lblAmountDue);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.rbCash);
            this.Controls.Add(this.rbCheck);
            this.Controls.Add(this.rbCard);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.btnPay);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgAccountPayment";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Account Payment";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgAccountPayment_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.Label lblAccountInfo;
        private System.Windows.Forms.Label lblAmountDueTitle;
        private System.Windows.Forms.Label lblAmountDue;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.TextBox txtAmount;
        private System.Windows.Forms.RadioButton rbCash;
        private System.Windows.Forms.RadioButton rbCheck;
        private System.Windows.Forms.RadioButton rbCard;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Button btnPay;
        private System.Windows.Forms.Button btnCancel;
    }
}
