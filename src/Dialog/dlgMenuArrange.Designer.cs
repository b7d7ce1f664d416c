namespace MainModule.View
{
    partial class dlgMenuArrange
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
            this.panelSlots = new System.Windows.Forms.TableLayoutPanel();
            this.lblSlot = new System.Windows.Forms.Label();
            this.lblFunction = new System.Windows.Forms.Label();
            this.lblLevel = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelSlots.SuspendLayout();
            this.SuspendLayout();
            //
            // panelSlots
            //
            this.panelSlots.ColumnCount = 3;
            this.panelSlots.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.panelSlots.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.panelSlots.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.panelSlots.Controls.Add(this.lblSlot, 0, 0);
            this.panelSlots.Controls.Add(this.lblFunction, 1, 0);
            this.panelSlots.Controls.Add(this.lblLevel, 2, 0);
            this.panelSlots.Location = new System.Drawing.Point(12, 12);
            this.panelSlots.Name = "panelSlots";
            this.panelSlots.RowCount = 12;
            this.panelSlots.Size = new System.Drawing.Size(420, 420);
            //
            // lblSlot
            //
            this.lblSlot.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblSlot.Name = "lblSlot";
            this.lblSlot.Size = new System.Drawing.Size(110, 28);
            this.lblSlot.Text = "Button";
            //
            // lblFunction
            //
            this.lblFunction.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblFunction.Name = "lblFunction";
            this.lblFunction.Size = new System.Drawing.Size(200, 28);
            this.lblFunction.Text = "Function";
            //
            // lblLevel
            //
            this.lblLevel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(70, 28);
            this.lblLevel.Text = "Level";
            //
            // btnSave
            //
            this.btnSave.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(122, 445);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(150, 56);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(282, 445);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgMenuArrange
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(445, 515);
            this.ControlBox = false;
            this.Controls.Add(this.panelSlots);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgMenuArrange";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Menu Arrangement";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgMenuArrange_Load);
            this.panelSlots.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel panelSlots;
        private System.Windows.Forms.Label lblSlot;
        private System.Windows.Forms.Label lblFunction;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
