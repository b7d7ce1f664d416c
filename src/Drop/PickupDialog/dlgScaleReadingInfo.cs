/*
 * Shows a borderless white window with large text: a description across the top and, below it, a
 * weight text beside a bold price. The three properties read and write the label texts directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MainModule.Drop
{
    /// <summary>
    /// Customer-facing window for the second display: a description line, then a weight caption
    /// and a price beside it.
    /// </summary>
    public class dlgScaleReadingInfo : Form
    {
        private Label lblDescription;
        private Label lblWeight;
        private Label lblPrice;

        public string LabelDesctiption
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public string LabelWeight
        {
            get { return lblWeight.Text; }
            set { lblWeight.Text = value; }
        }

        public string LabelPrice
        {
            get { return lblPrice.Text; }
            set { lblPrice.Text = value; }
        }

        public dlgScaleReadingInfo()
        {
            this.Text = "";
            this.FormBorderStyle = FormBorderStyle.None;
            // With a manual start position, Windows Forms opens the window at its Location, so the
            // caller must place it on the second display.
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.White;

            // Equal 50% columns and rows split the window into quarters. The description then
            // spans both top cells.
            TableLayoutPanel panel = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));

            lblDescription = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Arial", 36) };
            // The weight is right-aligned and the price left-aligned, so the two meet at the
            // centre line and read as one phrase.
            lblWeight = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, Font = new Font("Arial", 48) };
            lblPrice = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("Arial", 48, FontStyle.Bold) };

            panel.Controls.Add(lblDescription, 0, 0);
            panel.SetColumnSpan(lblDescription, 2);
            panel.Controls.Add(lblWeight, 0, 1);
            panel.Controls.Add(lblPrice, 1, 1);
            this.Controls.Add(panel);
        }
    }
}
