namespace MainModule.Drop
{
    partial class dlgAlteration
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
            this.picItem = new System.Windows.Forms.PictureBox();
            this.lblItemName = new System.Windows.Forms.Label();
            this.lblDcPrice = new System.Windows.Forms.Label();
            this.chkAlterOnly = new System.Windows.Forms.CheckBox();
            this.panelOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.gridOptions = new System.Windows.Forms.DataGridView();
            this.chkPriceLater = new System.Windows.Forms.CheckBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).BeginInit();
            this.SuspendLayout();
            //
            // picItem
            //
            this.picItem.Location = new System.Drawing.Point(12, 12);
            this.picItem.Name = "picItem";
            this.picItem.Size = new System.Drawing.Size(90, 90);
            this.picItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            //
            // lblItemName
            //
            this.lblItemName.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblItemName.Location = new System.Drawing.Point(110, 12);
            this.lblItemName.Name = "lblItemName";
            this.lblItemName.Size = new System.Drawing.Size(330, 30);
            //
            // lblDcPrice
            //
            this.lblDcPrice.Font = new System.Drawing.Font("Arial", 12F);
            this.lblDcPrice.Location = new System.Drawing.Point(110, 46);
            this.lblDcPrice.Name = "lblDcPrice";
            this.lblDcPrice.Size = new System.Drawing.Size(330, 28);
            //
            // chkAlterOnly
            //
            this.chkAlterOnly.Font = new System.Drawing.Font("Arial", 12F);
            this.chkAlterOnly.Location = new System.Drawing.Point(110, 76);
            this.chkAlterOnly.Name = "chkAlterOnly";
            this.chkAlterOnly.Size = new System.Drawing.Size(200, 28);
            this.chkAlterOnly.Text = "Alteration Only";
            //
            // panelOptions
            //
            this.panelOptions.Location = new System.Drawing.Point(12, 115);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(460, 350);
            this.panelOptions.AutoScroll = true;
            this.panelOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            //
            // gridOptions
            //
            this.gridOptions.Font = new System.Drawing.Font("Arial", 12F);
            this.gridOptions.Location = new System.Drawing.Point(485, 12);
            this.gridOptions.Name = "gridOptions";
            this.gridOptions.Size = new System.Drawing.Size(460, 380);
            this.gridOptions.AllowUserToAddRows = false;
            this.gridOptions.AllowUserToDeleteRows = false;
            this.gridOptions.MultiSelect = false;
            this.gridOptions.RowHeadersVisible = false;
            this.gridOptions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            //
            // chkPriceLater
            //
            this.chkPriceLater.Font = new System.Drawing.Font("Arial", 12F);
            this.chkPriceLater.Location = new System.Drawing.Point(485, 405);
            this.chkPriceLater.Name = "chkPriceLater";
            this.chkPriceLater.Size = new System.Drawing.Size(200, 28);
            this.chkPriceLater.Text = "Price Later";
            //
            // btnRemove
            //
            this.btnRemove.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnRemove.Location = new System.Drawing.Point(800, 400);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(145, 45);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(640, 480);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(145, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(800, 480);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(145, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgAlteration
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(960, 550);
            this.ControlBox = false;
            this.Controls.Add(this.picItem);
            this.Controls.Add(this.lblItemName);
            this.Controls.Add(this.lblDcPrice);
            this.Controls.Add(this.chkAlterOnly);
            this.Controls.Add(this.panelOptions);
            this.Controls.Add(this.gridOptions);
            this.Controls.Add(this.chkPriceLater);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgAlteration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Alteration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgAlteration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picItem;
        private System.Windows.Forms.Label lblItemName;
        private System.Windows.Forms.Label lblDcPrice;
        private System.Windows.Forms.CheckBox chkAlterOnly;
        private System.Windows.Forms.FlowLayoutPanel panelOptions;
        private System.Windows.Forms.DataGridView gridOptions;
        private System.Windows.Forms.CheckBox chkPriceLater;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
