using System;
using System.Windows.Forms;
using MainModule.Drop;

namespace MainModule.Setup
{
    /// <summary>
    /// Delivery settings: copies of the delivery invoice and the delivery data transfer (settings
    /// 65 and 147); Routes opens the delivery route list.
    /// </summary>
    public class dlgDelivery : dlgSettingRows
    {
        public dlgDelivery() : base("Delivery", OrderNos(65, 147))
        {
            Button btnRoutes = new Button();
            btnRoutes.Font = btnSave.Font;
            btnRoutes.Location = new System.Drawing.Point(12, 530);
            btnRoutes.Size = new System.Drawing.Size(150, 56);
            btnRoutes.Text = "Routes";
            btnRoutes.Click += btnRoutes_Click;
            this.Controls.Add(btnRoutes);
        }

        private void btnRoutes_Click(object sender, EventArgs e)
        {
            dlgDeliveryRoute dlg = new dlgDeliveryRoute();
            dlg.ShowDialog();
        }
    }
}
