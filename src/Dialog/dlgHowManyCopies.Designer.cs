namespace MainModule.Drop
{
    partial class dlgHowManyCopies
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
            this.lblCopies = new System.Windows.Forms.Label();
            this.txtCopies = new System.Windows.Forms.TextBox();
            this.grpEdit = new System.Windows.Forms.GroupBox();
            this.rbCustomer = new System.Windows.Forms.RadioButton();
            this.rbStore = new System.Windows.Forms.RadioButton();
            this.rbShirt = new System.Windows.Forms.RadioButton();
            this.lblDCTag = new System.Windows.Forms.Label();
            this.txtDCTag = new System.Windows.Forms.TextBox();
            this.lblShirtTag = new System.Windows.Forms.Label();
            this.txtShirtTag = new System.Windows.Forms.TextBox();
            this.chkAlteration = new System.Windows.Forms.CheckBox();
            this.keypad = new MainModule.Common.DialogKeypad();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpEdit.SuspendLayout();
            this.SuspendLayout();
            //
            // lblCopies
            //
            this.lblCopies.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lblCopies.Location = new System.Drawing.Point(12, 15);
            this.lblCopies.Name = "lblCopies";
            this.lblCopies.Size = new System.Drawing.Size(200, 32);
            this.lblCopies.Text = "How many copies?";
            //
            // txtCopies
            //
            this.txtCopies.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.txtCopies.Location = new System.Drawing.Point(220, 12);
            this.txtCopies.Name = "txtCopies";
            this.txtCopies.Size = new System.Drawing.Size(100, 35);
            this.txtCopies.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCopies.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // grpEdit
            //
            this.grpEdit.Controls.Add(this.rbCustomer);
            this.grpEdit.Controls.Add(this.rbStore);
            this.grpEdit.Controls.Add(this.rbShirt);
            this.grpEdit.Controls.Add(this.lblDCTag);
            this.grpEdit.Controls.Add(this.txtDCTag);
            this.grpEdit.Controls.Add(this.lblShirtTag);
            this.grpEdit.Controls.Add(this.txtShirtTag);
            this.grpEdit.Controls.Add(this.chkAlteration);
            this.grpEdit.Font = new System.Drawing.Font("Arial", 12F);
            this.grpEdit.Location = new System.Drawing.Point(12, 60);
            this.grpEdit.Name = "grpEdit";
            this.grpEdit.Size = new System.Drawing.Size(308, 300);
            this.grpEdit.Text = "Print";
            //
            // rbCustomer
            //
            this.rbCustomer.Location = new System.Drawing.Point(15, 28);
            this.rbCustomer.Name = "rbCustomer";
            this.rbCustomer.Size = new System.Drawing.Size(280, 30);
            this.rbCustomer.Text = "Customer copy";
            //
            // rbStore
            //
            this.rbStore.Location = new System.Drawing.Point(15, 62);
            this.rbStore.Name = "rbStore";
            this.rbStore.Size = new System.Drawing.Size(280, 30);
            this.rbStore.Text = "Store copy";
            //
            // rbShirt
            //
            this.rbShirt.Location = new System.Drawing.Point(15, 96);
            this.rbShirt.Name = "rbShirt";
            this.rbShirt.Size = new System.Drawing.Size(280, 30);
            this.rbShirt.Text = "Shirt slip";
            //
            // lblDCTag
            //
            this.lblDCTag.Location = new System.Drawing.Point(15, 145);
            this.lblDCTag.Name = "lblDCTag";
            this.lblDCTag.Size = new System.Drawing.Size(170, 30);
            this.lblDCTag.Text = "Dry clean tags";
            //
            // txtDCTag
            //
            this.txtDCTag.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtDCTag.Location = new System.Drawing.Point(195, 140);
            this.txtDCTag.Name = "txtDCTag";
            this.txtDCTag.Size = new System.Drawing.Size(95, 32);
            this.txtDCTag.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDCTag.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // lblShirtTag
            //
            this.lblShirtTag.Location = new System.Drawing.Point(15, 190);
            this.lblShirtTag.Name = "lblShirtTag";
            this.lblShirtTag.Size = new System.Drawing.Size(170, 30);
            this.lblShirtTag.Text = "Shirt tags";
            //
            // txtShirtTag
            //
            this.txtShirtTag.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtShirtTag.Location = new System.Drawing.Point(195, 185);
            this.txtShirtTag.Name = "txtShirtTag";
            this.txtShirtTag.Size = new System.Drawing.Size(95, 32);
            this.txtShirtTag.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtShirtTag.Enter += new System.EventHandler(this.txtNumber_Enter);
            //
            // chkAlteration
            //
            this.chkAlteration.Location = new System.Drawing.Point(15, 240);
            this.chkAlteration.Name = "chkAlteration";
            this.chkAlteration.Size = new System.Drawing.Size(280, 30);
            this.chkAlteration.Text = "Alteration price message";
            //
            // keypad
            //
            this.keypad.Location = new System.Drawing.Point(335, 12);
            this.keypad.Name = "keypad";
            this.keypad.Size = new System.Drawing.Size(280, 348);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(165, 375);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(140, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(325, 375);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(140, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgHowManyCopies
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(630, 445);
            this.ControlBox = false;
            this.Controls.Add(this.lblCopies);
            this.Controls.Add(this.txtCopies);
            this.Controls.Add(this.grpEdit);
            this.Controls.Add(this.keypad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgHowManyCopies";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Copies";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgHowManyCopies_Load);
            this.grpEdit.ResumeLayout(false);
            this.grpEdit.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCopies;
        private System.Windows.Forms.TextBox txtCopies;
        private System.Windows.Forms.GroupBox grpEdit;
        private System.Windows.Forms.RadioButton rbCustomer;
        private System.Windows.Forms.RadioButton rbStore;
        private System.Windows.Forms.RadioButton rbShirt;
        private System.Windows.Forms.Label lblDCTag;
        private System.Windows.Forms.TextBox txtDCTag;
        private System.Windows.Forms.Label lblShirtTag;
        private System.Windows.Forms.TextBox txtShirtTag;
        private System.Windows.Forms.CheckBox chkAlteration;
        private MainModule.Common.DialogKeypad keypad;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
