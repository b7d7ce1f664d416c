namespace MainModule.Setup
{
    partial class dlgChangeItem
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
            this.lblPrice = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.lblPOPrice = new System.Windows.Forms.Label();
            this.txtPOPrice = new System.Windows.Forms.TextBox();
            this.lblPieces = new System.Windows.Forms.Label();
            this.txtPieces = new System.Windows.Forms.TextBox();
            this.lblTax = new System.Windows.Forms.Label();
            this.txtTax = new System.Windows.Forms.TextBox();
            this.lblImage = new System.Windows.Forms.Label();
            this.txtImage = new System.Windows.Forms.TextBox();
            this.chkTag = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblDescription
            //
            this.lblDescription.Font = new System.Drawing.Font("Arial", 12F);
            this.lblDescription.Location = new System.Drawing.Point(12, 20);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(150, 28);
            this.lblDescription.Text = "Description";
            //
            // txtDescription
            //
            this.txtDescription.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtDescription.Location = new System.Drawing.Point(170, 15);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(298, 32);
            //
            // lblPrice
            //
            this.lblPrice.Font = new System.Drawing.Font("Arial", 12F);
            this.lblPrice.Location = new System.Drawing.Point(12, 65);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(150, 28);
            this.lblPrice.Text = "Price";
            //
            // txtPrice
            //
            this.txtPrice.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPrice.Location = new System.Drawing.Point(170, 60);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(298, 32);
            //
            // lblPOPrice
            //
            this.lblPOPrice.Font = new System.Drawing.Font("Arial", 12F);
            this.lblPOPrice.Location = new System.Drawing.Point(12, 110);
            this.lblPOPrice.Name = "lblPOPrice";
            this.lblPOPrice.Size = new System.Drawing.Size(150, 28);
            this.lblPOPrice.Text = "PO Price";
            //
            // txtPOPrice
            //
            this.txtPOPrice.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPOPrice.Location = new System.Drawing.Point(170, 105);
            this.txtPOPrice.Name = "txtPOPrice";
            this.txtPOPrice.Size = new System.Drawing.Size(298, 32);
            //
            // lblPieces
            //
            this.lblPieces.Font = new System.Drawing.Font("Arial", 12F);
            this.lblPieces.Location = new System.Drawing.Point(12, 155);
            this.lblPieces.Name = "lblPieces";
            this.lblPieces.Size = new System.Drawing.Size(150, 28);
            this.lblPieces.Text = "Pieces";
            //
            // txtPieces
            //
            this.txtPieces.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPieces.Location = new System.Drawing.Point(170, 150);
            this.txtPieces.Name = "txtPieces";
            this.txtPieces.Size = new System.Drawing.Size(298, 32);
            //
            // lblTax
            //
            this.lblTax.Font = new System.Drawing.Font("Arial", 12F);
            this.lblTax.Location = new System.Drawing.Point(12, 200);
            this.lblTax.Name = "lblTax";
            this.lblTax.Size = new System.Drawing.Size(150, 28);
            this.lblTax.Text = "Tax Rate";
            //
            // txtTax
            //
            this.txtTax.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtTax.Location = new System.Drawing.Point(170, 195);
            this.txtTax.Name = "txtTax";
            this.txtTax.Size = new System.Drawing.Size(298, 32);
            //
            // lblImage
            //
            this.lblImage.Font = new System.Drawing.Font("Arial", 12F);
            this.lblImage.Location = new System.Drawing.Point(12, 245);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(150, 28);
            this.lblImage.Text = "Image File";
            //
            // txtImage
            //
            this.txtImage.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtImage.Location = new System.Drawing.Point(170, 240);
            this.txtImage.Name = "txtImage";
            this.txtImage.Size = new System.Drawing.Size(298, 32);
            //
            // chkTag
            //
            this.chkTag.Font = new System.Drawing.Font("Arial", 12F);
            this.chkTag.Location = new System.Drawing.Point(170, 290);
            this.chkTag.Name = "chkTag";
            this.chkTag.Size = new System.Drawing.Size(298, 28);
            this.chkTag.Text = "Tag";
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(160, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(150, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(318, 390);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgChangeItem
            //
            this.ClientSize = new System.Drawing.Size(480, 470);
            this.ControlBox = false;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.lblPOPrice);
            this.Controls.Add(this.txtPOPrice);
            this.Controls.Add(this.lblPieces);
            this.Controls.Add(this.txtPieces);
            this.Controls.Add(this.lblTax);
            this.Controls.Add(this.txtTax);
            this.Controls.Add(this.lblImage);
            this.Controls.Add(this.txtImage);
            this.Controls.Add(this.chkTag);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgChangeItem";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Item";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgChangeItem_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.TextBox txtPrice;
        private System.Windows.Forms.Label lblPOPrice;
        private System.Windows.Forms.TextBox txtPOPrice;
        private System.Windows.Forms.Label lblPieces;
        private System.Windows.Forms.TextBox txtPieces;
        private System.Windows.Forms.Label lblTax;
        private System.Windows.Forms.TextBox txtTax;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.TextBox txtImage;
        private System.Windows.Forms.CheckBox chkTag;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
