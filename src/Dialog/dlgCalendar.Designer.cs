namespace MainModule.Drop
{
    partial class dlgCalendar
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
            this.calDue = new System.Windows.Forms.MonthCalendar();
            this.lblTime = new System.Windows.Forms.Label();
            this.numHour = new System.Windows.Forms.NumericUpDown();
            this.numMinute = new System.Windows.Forms.NumericUpDown();
            this.rbAM = new System.Windows.Forms.RadioButton();
            this.rbPM = new System.Windows.Forms.RadioButton();
            this.chkStorage = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).BeginInit();
            this.SuspendLayout();
            //
            // calDue
            //
            this.calDue.CalendarDimensions = new System.Drawing.Size(2, 1);
            this.calDue.Font = new System.Drawing.Font("Arial", 12F);
            this.calDue.Location = new System.Drawing.Point(12, 12);
            this.calDue.MaxSelectionCount = 1;
            this.calDue.Name = "calDue";
            //
            // lblTime
            //
            this.lblTime.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblTime.Location = new System.Drawing.Point(12, 245);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(80, 32);
            this.lblTime.Text = "Time";
            //
            // numHour
            //
            this.numHour.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.numHour.Location = new System.Drawing.Point(95, 242);
            this.numHour.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.numHour.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHour.Name = "numHour";
            this.numHour.Size = new System.Drawing.Size(70, 32);
            this.numHour.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // numMinute
            //
            this.numMinute.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.numMinute.Location = new System.Drawing.Point(175, 242);
            this.numMinute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.numMinute.Name = "numMinute";
            this.numMinute.Size = new System.Drawing.Size(70, 32);
            //
            // rbAM
            //
            this.rbAM.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.rbAM.Location = new System.Drawing.Point(260, 242);
            this.rbAM.Name = "rbAM";
            this.rbAM.Size = new System.Drawing.Size(70, 32);
            this.rbAM.Text = "AM";
            //
            // rbPM
            //
            this.rbPM.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.rbPM.Location = new System.Drawing.Point(335, 242);
            this.rbPM.Name = "rbPM";
            this.rbPM.Size = new System.Drawing.Size(70, 32);
            this.rbPM.Text = "PM";
            //
            // chkStorage
            //
            this.chkStorage.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.chkStorage.Location = new System.Drawing.Point(12, 290);
            this.chkStorage.Name = "chkStorage";
            this.chkStorage.Size = new System.Drawing.Size(200, 32);
            this.chkStorage.Text = "Storage";
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(120, 335);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(140, 56);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(280, 335);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(140, 56);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // dlgCalendar
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(540, 405);
            this.ControlBox = false;
            this.Controls.Add(this.calDue);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.numHour);
            this.Controls.Add(this.numMinute);
            this.Controls.Add(this.rbAM);
            this.Controls.Add(this.rbPM);
            this.Controls.Add(this.chkStorage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgCalendar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Due Date";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.dlgCalendar_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MonthCalendar calDue;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.NumericUpDown numHour;
        private System.Windows.Forms.NumericUpDown numMinute;
        private System.Windows.Forms.RadioButton rbAM;
        private System.Windows.Forms.RadioButton rbPM;
        private System.Windows.Forms.CheckBox chkStorage;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
