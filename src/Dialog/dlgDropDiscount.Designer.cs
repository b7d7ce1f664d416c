namespace MainModule.Drop
{
    partial class dlgDropDiscount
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
            this.rbPercent = new System.Windows.Forms.RadioButton();
            this.rbAmount = new System.Windows.Forms.RadioButton();
            this.chkTotal = new System.Windows.Forms.CheckBox();
            this.txtTotal = new System.Windows.Forms.TextBox();
            this.lblDC = new System.Windows.Forms.Label();
            this.txtDC = new System.Windows.Forms.TextBox();
            this.lblLD = new System.Windows.Forms.Label();
            this.txtLD = new System.Windows.Forms.TextBox();
            this.lblPO = new System.Windows.Forms.Label();
            this.txtPO = new System.Windows.Forms.TextBox();
            this.lblAL = new System.Windows.Forms.Label();
            this.txtAL = new System.Windows.Forms.TextBox();
            this.lblOT = new System.Windows.Forms.Label();
            this.txtOT = new System.Windows.Forms.TextBox();
            this.keypad = new MainModule.Common.DialogKeypad();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // rbPercent
            //
            this.rbPercent.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.rbPercent.Location = new System.Drawing.Point(12, 12);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new System.Drawing.Size(120, 28);
            this.rbPercent.Text = "%";
            //
            // rbAmount
            //
            this.rbAmount.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.rbAmount.Location = new System.Drawing.Point(140, 12);
            this.rbAmount.Name = "rbAmount";
            this.rbAmount.Size = new System.Drawing.Size(120, 28);
            this.rbAmount.Text = "$";
            //
            // chkTotal
            //
            this.chkTotal.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.chkTotal.Location = new System.Drawing.Point(12, 52);
            this.chkTotal.Name = "chkTotal";
            this.chkTotal.Size = new System.Drawing.Size(180, 28);
            this.chkTotal.Text = "Whole Invoice";
            //
            // txtTotal
            //
            this.txtTotal.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtTotal.Location = new System.Drawing.Point(192, 50);
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.Size = new System.Drawing.Size(120, 32);
            this.txtTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTotal.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblDC
            //
            this.lblDC.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblDC.Location = new System.Drawing.Point(12, 104);
            this.lblDC.Name = "lblDC";
            this.lblDC.Size = new System.Drawing.Size(175, 28);
            this.lblDC.Text = "Dry Clean";
            //
            // txtDC
            //
            this.txtDC.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtDC.Location = new System.Drawing.Point(192, 100);
            this.txtDC.Name = "txtDC";
            this.txtDC.Size = new System.Drawing.Size(120, 32);
            this.txtDC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDC.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblLD
            //
            this.lblLD.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblLD.Location = new System.Drawing.Point(12, 146);
            this.lblLD.Name = "lblLD";
            this.lblLD.Size = new System.Drawing.Size(175, 28);
            this.lblLD.Text = "Laundry";
            //
            // txtLD
            //
            this.txtLD.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtLD.Location = new System.Drawing.Point(192, 142);
            this.txtLD.Name = "txtLD";
            this.txtLD.Size = new System.Drawing.Size(120, 32);
            this.txtLD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLD.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblPO
            //
            this.lblPO.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblPO.Location = new System.Drawing.Point(12, 188);
            this.lblPO.Name = "lblPO";
            this.lblPO.Size = new System.Drawing.Size(175, 28);
            this.lblPO.Text = "Press Only";
            //
            // txtPO
            //
            this.txtPO.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPO.Location = new System.Drawing.Point(192, 184);
            this.txtPO.Name = "txtPO";
            this.txtPO.Size = new System.Drawing.Size(120, 32);
            this.txtPO.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPO.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblAL
            //
            this.lblAL.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblAL.Location = new System.Drawing.Point(12, 230);
            this.lblAL.Name = "lblAL";
            this.lblAL.Size = new System.Drawing.Size(175, 28);
            this.lblAL.Text = "Alteration";
            //
            // txtAL
            //
            this.txtAL.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtAL.Location = new System.Drawing.Point(192, 226);
            this.txtAL.Name = "txtAL";
            this.txtAL.Size = new System.Drawing.Size(120, 32);
            this.txtAL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtAL.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblOT
            //
            this.lblOT.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblOT.Location = new System.Drawing.Point(12, 272);
            this.lblOT.Name = "lblOT";
            this.lblOT.Size = new System.Drawing.Size(175, 28);
            this.lblOT.Text = "Others";
            //
            // txtOT
            //
            this.txtOT.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtOT.Location = new System.Drawing.Point(192, 268);
            this.txtOT.Name = "txtOT";
            this.txtOT.Size = new System.Drawing.Size(120, 32);
            this.txtOT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtOT.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // keypad
            //
            this.keypad.Location = new System.Drawing.Point(330, 12);
            this.keypad.Name = "keypad";
            this.keypad.Size = new System.Drawing.Size(270, 330);
            //
            // btnRemove
            //
            this.btnRemove.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnRemove.Location = new System.Drawing.Point(12, 320);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(300, 56);
            this.btnRemove.Text = "Remove Discount";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(150, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(145, 56);
            this.btnOK.Text = "Apply";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(315, 390);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(145, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgDropDiscount
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(615, 460);
            this.ControlBox = false;
            this.Controls.Add(this.rbPercent);
            this.Controls.Add(this.rbAmount);
            this.Controls.Add(this.chkTotal);
            this.Controls.Add(this.txtTotal);
            this.Controls.Add(this.lblDC);
            this.Controls.Add(this.txtDC);
            this.Controls.Add(this.lblLD);
            this.Controls.Add(this.txtLD);
            this.Controls.Add(this.lblPO);
            this.Controls.Add(this.txtPO);
            this.Controls.Add(this.lblAL);
            this.Controls.Add(this.txtAL);
            this.Controls.Add(this.lblOT);
            this.Controls.Add(this.txtOT);
            this.Controls.Add(this.keypad);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgDropDiscount";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Discount";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgDropDiscount_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbPercent;
        private System.Windows.Forms.RadioButton rbAmount;
        private System.Windows.Forms.CheckBox chkTotal;
        private System.Windows.Forms.TextBox txtTotal;
        private System.Windows.Forms.Label lblDC;
        private System.Windows.Forms.TextBox txtDC;
        private System.Windows.Forms.Label lblLD;
        private System.Windows.Forms.TextBox txtLD;
        private System.Windows.Forms.Label lblPO;
        private System.Windows.Forms.TextBox txtPO;
        private System.Windows.Forms.Label lblAL;
        private System.Windows.Forms.TextBox txtAL;
        private System.Windows.Forms.Label lblOT;
        private System.Windows.Forms.TextBox txtOT;
        private MainModule.Common.DialogKeypad keypad;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
