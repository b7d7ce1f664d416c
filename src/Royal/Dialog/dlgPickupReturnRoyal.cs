/*
 * Shows the result of a paid pickup and reports which follow-up the user picked. The caller sets
 * the text properties before showing the form, Load copies them into the labels, and each button
 * stores its choice in ButtonChoice before closing with OK. When the result is OK, the caller
 * reads ButtonChoice to decide where to go next.
 */
using System;
using System.Windows.Forms;

namespace MainModule.Royal.Pickup
{
    /// <summary>
    /// Shown when a pickup is paid: the customer, the invoices, the total and the change to give
    /// back, and where to go next. ButtonChoice 0 is done (back to the main screen), 1 a drop-off
    /// for the same customer.
    /// </summary>
    public class dlgPickupReturnRoyal : Form
    {
        private Label lblCustomer;
        private Label lblInvoices;
        private Label lblTotal;
        private Label lblChange;
        private Button btnDone;
        private Button btnNewDrop;

        /// <summary>
        /// These values are read only in Load, so they must be set before the form is shown;
        /// setting them later does not change the labels.
        /// </summary>
        public string InvoiceNos { get; set; }
        public string CustomerName { get; set; }
        public int CustomerID { get; set; }
        public string TotalAmount { get; set; }
        public string DisplayChange { get; set; }
        /// <summary>
        /// Closing the window by its title bar leaves this unchanged (0 unless the caller set it)
        /// and the result Cancel, so callers should check DialogResult first.
        /// </summary>
        public int ButtonChoice { get; set; }

        public dlgPickupReturnRoyal()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lblCustomer = new Label() { Font = font, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(516, 34), TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.lblInvoices = new Label() { Font = font, Location = new System.Drawing.Point(12, 52), Size = new System.Drawing.Size(516, 34), TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.lblTotal = new Label() { Font = font, Location = new System.Drawing.Point(12, 92), Size = new System.Drawing.Size(516, 34), TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.lblChange = new Label() { Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold), Location = new System.Drawing.Point(12, 132), Size = new System.Drawing.Size(516, 50), TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.btnDone = new Button() { Text = "Done", Font = font, Location = new System.Drawing.Point(12, 200), Size = new System.Drawing.Size(250, 56) };
            this.btnNewDrop = new Button() { Text = "Drop Off", Font = font, Location = new System.Drawing.Point(278, 200), Size = new System.Drawing.Size(250, 56) };
            this.btnDone.Click += new EventHandler(this.btnDone_Click);
            this.btnNewDrop.Click += new EventHandler(this.btnNewDrop_Click);
            this.ClientSize = new System.Drawing.Size(540, 270);
            this.Controls.AddRange(new Control[] { lblCustomer, lblInvoices, lblTotal, lblChange, btnDone, btnNewDrop });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pickup";
            this.Load += new EventHandler(this.dlgPickupReturnRoyal_Load);
        }

        private void dlgPickupReturnRoyal_Load(object sender, EventArgs e)
        {
            lblCustomer.Text = CustomerName;
            lblInvoices.Text = "INVOICE : " + InvoiceNos;
            lblTotal.Text = "TOTAL : " + TotalAmount;
            lblChange.Text = "CHANGE : " + DisplayChange;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            closeWithChoice(0);
        }

        private void btnNewDrop_Click(object sender, EventArgs e)
        {
            closeWithChoice(1);
        }

        /// <summary>
        /// Sets the choice before the OK result so the caller never sees OK with a stale choice.
        /// </summary>
        private void closeWithChoice(int choice)
        {
            ButtonChoice = choice;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
