namespace MainModule.Drop
{
    partial class dlgChangePrice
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
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblOriginalPrice = new System.Windows.Forms.Label();
            this.lblQty = new System.Windows.Forms.Label();
            this.txtQty = new System.Windows.Forms.TextBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.btnNoCharge = new System.Windows.Forms.Button();
            this.btnPriceLater = new System.Windows.Forms.Button();
            this.keypad = new MainModule.Common.DialogKeypad();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblDescription
            //
            this.lblDescription.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblDescription.Location = new System.Drawing.Point(12, 12);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(300, 28);
            this.lblDescription.Text = "Description";
            //
            // txtDescription
            //
            this.txtDescription.Font = new System.Drawing.Font("Arial", 14F);
            this.txtDescription.Location = new System.Drawing.Point(12, 42);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(300, 29);
            //
            // lblOriginalPrice
            //
            this.lblOriginalPrice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblOriginalPrice.Location = new System.Drawing.Point(12, 85);
            this.lblOriginalPrice.Name = "lblOriginalPrice";
            this.lblOriginalPrice.Size = new System.Drawing.Size(300, 28);
            //
            // lblQty
            //
            this.lblQty.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblQty.Location = new System.Drawing.Point(12, 128);
            this.lblQty.Name = "lblQty";
            this.lblQty.Size = new System.Drawing.Size(120, 28);
            this.lblQty.Text = "Quantity";
            //
            // txtQty
            //
            this.txtQty.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtQty.Location = new System.Drawing.Point(140, 124);
            this.txtQty.Name = "txtQty";
            this.txtQty.Size = new System.Drawing.Size(172, 32);
            this.txtQty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtQty.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblPrice
            //
            this.lblPrice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblPrice.Location = new System.Drawing.Point(12, 172);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(120, 28);
            this.lblPrice.Text = "New Price";
            //
            // txtPrice
            //
            this.txtPrice.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPrice.Location = new System.Drawing.Point(140, 168);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(172, 32);
            this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPrice.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // btnNoCharge
            //
            this.btnNoCharge.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnNoCharge.Location = new System.Drawing.Point(12, 220);
            this.btnNoCharge.Name = "btnNoCharge";
            this.btnNoCharge.Size = new System.Drawing.Size(145, 56);
            this.btnNoCharge.Text = "No Charge";
            this.btnNoCharge.Click += new System.EventHandler(this.btnNoCharge_Click);
            //
            // btnPriceLater
            //
            this.btnPriceLater.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnPriceLater.Location = new System.Drawing.Point(167, 220);
            this.btnPriceLater.Name = "btnPriceLater";
            this.btnPriceLater.Size = new System.Drawing.Size(145, 56);
            this.btnPriceLater.Text = "Price Later";
            this.btnPriceLater.Click += new System.EventHandler(this.btnPriceLater_Click);
            //
            // keypad
            //
            this.keypad.Location = new System.Drawing.Point(330, 12);
            this.keypad.Name = "keypad";
            this.keypad.Size = new System.Drawing.Size(270, 330);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(12, 286);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(145, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(167, 286);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(145, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgChangePrice
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(615, 355);
            this.ControlBox = false;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblOriginalPrice);
            this.Controls.Add(this.lblQty);
            this.Controls.Add(this.txtQty);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.btnNoCharge);
            this.Controls.Add(this.btnPriceLater);
            this.Controls.Add(this.keypad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgChangePrice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Price";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgChangePrice_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblOriginalPrice;
        private System.Windows.Forms.Label lblQty;
        private System.Windows.Forms.TextBox txtQty;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.TextBox txtPrice;
        private System.Windows.Forms.Button btnNoCharge;
        private System.Windows.Forms.Button btnPriceLater;
        private MainModule.Common.DialogKeypad keypad;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
