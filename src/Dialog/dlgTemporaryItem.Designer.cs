namespace MainModule.Drop
{
    partial class dlgTemporaryItem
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
            this.lblPieces = new System.Windows.Forms.Label();
            this.txtPieces = new System.Windows.Forms.TextBox();
            this.lblQuantity = new System.Windows.Forms.Label();
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.grpGroup = new System.Windows.Forms.GroupBox();
            this.rbDryClean = new System.Windows.Forms.RadioButton();
            this.rbLaundry = new System.Windows.Forms.RadioButton();
            this.rbAlteration = new System.Windows.Forms.RadioButton();
            this.rbPressOnly = new System.Windows.Forms.RadioButton();
            this.rbOthers = new System.Windows.Forms.RadioButton();
            this.keypad = new MainModule.Common.DialogKeypad();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpGroup.SuspendLayout();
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
            this.txtDescription.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtDescription.Location = new System.Drawing.Point(12, 42);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(300, 32);
            //
            // lblPrice
            //
            this.lblPrice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblPrice.Location = new System.Drawing.Point(12, 90);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(120, 28);
            this.lblPrice.Text = "Price";
            //
            // txtPrice
            //
            this.txtPrice.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPrice.Location = new System.Drawing.Point(140, 86);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(172, 32);
            this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPrice.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblPieces
            //
            this.lblPieces.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblPieces.Location = new System.Drawing.Point(12, 132);
            this.lblPieces.Name = "lblPieces";
            this.lblPieces.Size = new System.Drawing.Size(120, 28);
            this.lblPieces.Text = "Pieces";
            //
            // txtPieces
            //
            this.txtPieces.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtPieces.Location = new System.Drawing.Point(140, 128);
            this.txtPieces.Name = "txtPieces";
            this.txtPieces.Size = new System.Drawing.Size(172, 32);
            this.txtPieces.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPieces.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblQuantity
            //
            this.lblQuantity.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblQuantity.Location = new System.Drawing.Point(12, 174);
            this.lblQuantity.Name = "lblQuantity";
            this.lblQuantity.Size = new System.Drawing.Size(120, 28);
            this.lblQuantity.Text = "Quantity";
            //
            // txtQuantity
            //
            this.txtQuantity.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtQuantity.Location = new System.Drawing.Point(140, 170);
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(172, 32);
            this.txtQuantity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtQuantity.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // grpGroup
            //
            this.grpGroup.Controls.Add(this.rbDryClean);
            this.grpGroup.Controls.Add(this.rbLaundry);
            this.grpGroup.Controls.Add(this.rbAlteration);
            this.grpGroup.Controls.Add(this.rbPressOnly);
            this.grpGroup.Controls.Add(this.rbOthers);
            this.grpGroup.Font = new System.Drawing.Font("Arial", 12F);
            this.grpGroup.Location = new System.Drawing.Point(12, 215);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Size = new System.Drawing.Size(300, 125);
            this.grpGroup.Text = "Group";
            //
            // rbDryClean
            //
            this.rbDryClean.Font = new System.Drawing.Font("Arial", 12F);
            this.rbDryClean.Location = new System.Drawing.Point(10, 25);
            this.rbDryClean.Name = "rbDryClean";
            this.rbDryClean.Size = new System.Drawing.Size(140, 28);
            this.rbDryClean.Text = "Dry Clean";
            //
            // rbLaundry
            //
            this.rbLaundry.Font = new System.Drawing.Font("Arial", 12F);
            this.rbLaundry.Location = new System.Drawing.Point(155, 25);
            this.rbLaundry.Name = "rbLaundry";
            this.rbLaundry.Size = new System.Drawing.Size(140, 28);
            this.rbLaundry.Text = "Laundry";
            //
            // rbAlteration
            //
            this.rbAlteration.Font = new System.Drawing.Font("Arial", 12F);
            this.rbAlteration.Location = new System.Drawing.Point(10, 57);
            this.rbAlteration.Name = "rbAlteration";
            this.rbAlteration.Size = new System.Drawing.Size(140, 28);
            this.rbAlteration.Text = "Alteration";
            //
            // rbPressOnly
            //
            this.rbPressOnly.Font = new System.Drawing.Font("Arial", 12F);
            this.rbPressOnly.Location = new System.Drawing.Point(155, 57);
            this.rbPressOnly.Name = "rbPressOnly";
            this.rbPressOnly.Size = new System.Drawing.Size(140, 28);
            this.rbPressOnly.Text = "Press Only";
            //
            // rbOthers
            //
            this.rbOthers.Font = new System.Drawing.Font("Arial", 12F);
            this.rbOthers.Location = new System.Drawing.Point(10, 89);
            this.rbOthers.Name = "rbOthers";
            this.rbOthers.Size = new System.Drawing.Size(140, 28);
            this.rbOthers.Text = "Others";
            //
            // keypad
            //
            this.keypad.Location = new System.Drawing.Point(330, 12);
            this.keypad.Name = "keypad";
            this.keypad.Size = new System.Drawing.Size(270, 328);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(150, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(145, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(315, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(145, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgTemporaryItem
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(615, 420);
            this.ControlBox = false;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.lblPieces);
            this.Controls.Add(this.txtPieces);
            this.Controls.Add(this.lblQuantity);
            this.Controls.Add(this.txtQuantity);
            this.Controls.Add(this.grpGroup);
            this.Controls.Add(this.keypad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgTemporaryItem";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Temporary Item";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgTemporaryItem_Load);
            this.grpGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.TextBox txtPrice;
        private System.Windows.Forms.Label lblPieces;
        private System.Windows.Forms.TextBox txtPieces;
        private System.Windows.Forms.Label lblQuantity;
        private System.Windows.Forms.TextBox txtQuantity;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.RadioButton rbDryClean;
        private System.Windows.Forms.RadioButton rbLaundry;
        private System.Windows.Forms.RadioButton rbAlteration;
        private System.Windows.Forms.RadioButton rbPressOnly;
        private System.Windows.Forms.RadioButton rbOthers;
        private MainModule.Common.DialogKeypad keypad;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
