using System;
using System.Drawing;
using System.Windows.Forms;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// The change-price dialog of the Royal drop-off. It works on a copy of the ticket line:
    /// on OK the edited description and quantity are written into slipItem, and the "All $0"
    /// button asks instead for every line of the ticket to be set to no charge
    /// (AllItemsZero).
    /// </summary>
    public class dlgChangePriceR : dlgChangePrice
    {
        public SlipItem slipItem { get; set; }
        public bool AllItemsZero { get; set; }

        public dlgChangePriceR()
        {
            Button btnAllZero = new Button();
            btnAllZero.Font = new Font("Arial", 14F, FontStyle.Bold);
            btnAllZero.Location = new Point(12, 352);
            btnAllZero.Size = new Size(300, 56);
            btnAllZero.Text = "All $0";
            btnAllZero.Click += new EventHandler(btnAllZero_Click);

            Controls.Add(btnAllZero);
            ClientSize = new Size(ClientSize.Width, 420);
        }

        private void btnAllZero_Click(object sender, EventArgs e)
        {
            AllItemsZero = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !AllItemsZero && slipItem != null)
            {
                slipItem.ItemDescription = Description;
                slipItem.Quantity = TotalQtyOnly;
                slipItem.Pieces = slipItem.UnitPieces * TotalQtyOnly;
            }
            base.OnFormClosed(e);
        }
    }
}
