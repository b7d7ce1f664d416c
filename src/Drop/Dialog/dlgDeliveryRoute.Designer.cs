namespace MainModule.Drop
{
    partial class dlgDeliveryRoute
    {
        private System.Windows.Forms.ListBox lstItems;
        private System.Windows.Forms.Label lblRouteName;
        private System.Windows.Forms.TextBox txtRouteName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnClose;

        private void InitializeComponent()
        {
            this.lstItems = new System.Windows.Forms.ListBox();
            this.lblRouteName = new System.Windows.Forms.Label();
            this.txtRouteName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lstItems.Location = new System.Drawing.Point(20, 20);
            this.lstItems.Size = new System.Drawing.Size(220, 300);
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
            this.lblRouteName.Location = new System.Drawing.Point(260, 20);
            this.lblRouteName.Size = new System.Drawing.Size(110, 25);
            this.lblRouteName.Text = "Name";
            this.txtRouteName.Location = new System.Drawing.Point(260, 45);
            this.txtRouteName.Size = new System.Drawing.Size(220, 25);
            this.txtRouteName.MaxLength = 30;
            this.btnAdd.Location = new System.Drawing.Point(260, 90);
            this.btnAdd.Size = new System.Drawing.Size(105, 45);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnSave.Location = new System.Drawing.Point(375, 90);
            this.btnSave.Size = new System.Drawing.Size(105, 45);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnRemove.Location = new System.Drawing.Point(260, 145);
            this.btnRemove.Size = new System.Drawing.Size(105, 45);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnClose.Location = new System.Drawing.Point(375, 145);
            this.btnClose.Size = new System.Drawing.Size(105, 45);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.ClientSize = new System.Drawing.Size(500, 340);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.lblRouteName);
            this.Controls.Add(this.txtRouteName);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Delivery Routes";
            this.Load += new System.EventHandler(this.dlgDeliveryRoute_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
