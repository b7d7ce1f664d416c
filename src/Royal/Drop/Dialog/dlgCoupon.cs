/*
 * Builds a small fixed-size coupon dialog in code, with one label and an OK button. The label is
 * filled from Options.CouponCountMethod when the form loads, so it shows the option as it stands
 * when the dialog is opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Shows the store's coupon plan. For an "A" plan the digits after "A" are the number of
    /// visits in one reward cycle, for example "A10" is a reward every 10 visits.
    /// </summary>
    public class dlgCoupon : Form
    {
        private Label lblCoupon;

        public dlgCoupon()
        {
            lblCoupon = new Label();
            lblCoupon.Font = new Font("Arial", 16F, FontStyle.Bold);
            lblCoupon.Location = new Point(12, 12);
            lblCoupon.Size = new Size(400, 90);
            lblCoupon.TextAlign = ContentAlignment.MiddleCenter;

            Button btnOK = new Button();
            btnOK.Font = new Font("Arial", 16F, FontStyle.Bold);
            btnOK.Location = new Point(112, 112);
            btnOK.Size = new Size(200, 56);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;

            Controls.Add(lblCoupon);
            Controls.Add(btnOK);
            // With the control box turned off, the OK button, or Enter through AcceptButton,
            // closes the dialog with DialogResult.OK.
            AcceptButton = btnOK;
            ClientSize = new Size(424, 180);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Coupon";
            Load += new EventHandler(dlgCoupon_Load);
        }

        private void dlgCoupon_Load(object sender, EventArgs e)
        {
            string method = Options.CouponCountMethod;
            // Length > 1 needs at least one character after the "A". "A5" shows "Reward every 5
            // visits", while "A" alone or "B7" shows "No coupon plan". The text after the "A" is
            // shown as it is, not parsed as a number.
            if (method.Length > 1 && method.Substring(0, 1) == "A")
                lblCoupon.Text = "Reward every " + method.Substring(1) + " visits";
            else
                lblCoupon.Text = "No coupon plan";
        }
    }
}
