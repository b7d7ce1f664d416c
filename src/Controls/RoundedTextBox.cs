using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MainModule.Controls
{
    class RoundedTextBox : TextBox
    {
        [DllImport("gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern System.IntPtr CreateRoundRectRgn
            (
                  int nLeftRect     // x-coordinate of upper-left corner
                , int nTopRect      // y-coordinate of upper-left corner
                , int nRightRect    // x-coordinate of lower-right corner
                , int nBottomRect   // y-coordinate of lower-right corner
                , int nheightRect   // height of ellipse
                , int nweightRect   // width of ellipse
            );

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Set only at creation, so later resizes keep this shape. Starting at (2, 3) trims two
            // pixels on the left and three on top.
            this.Region = System.Drawing.Region.FromHrgn(CreateRoundRectRgn(2, 3, Width, Height, 15, 15));
        }
    }
}
