/*
 * Builds a coupon and sends it to the receipt printer as one raw string of escape codes. The
 * string holds the business name, phone and address, then the header, content and restriction text
 * from the screen, a separator and a paper cut. For each requested copy, the print button first
 * runs the image conversion and then sends the coupon. GetBitmapData scales an image file to 570
 * dots wide and thresholds it into a dot array, which GetLogo packs into 24-dot bands of ESC/POS
 * bit-image commands. FromScreen decides which screen the return button opens.
 */
using MainModule.Common;
using MainModule.Royal;
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Marketing
{
    /// <summary>
    /// Interaction logic for Coupon.xaml
    /// </summary>
    public partial class Coupon : UserControl
    {
        /// <summary>
        /// Values above 900 send the return button to ManagerR with a menu selection of FromScreen
        /// minus 900; any other value goes to MarketingMain.
        /// </summary>
        public int FromScreen { get; set; }
        public Coupon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the coupon in line1, with the business block in large then normal characters,
        /// followed by the header, the content in double height, the restriction and a separator.
        /// line2 stays empty and line3 feeds and cuts, and the three parts are joined and sent to
        /// the invoice printer.
        /// </summary>
        private void printCoupon()
        {
            string line1 = "";
            string line2 = "";
            string line3 = "";

            line1 = RawPrinterHelper.escClear;
            line1 += RawPrinterHelper.escCenter;
            line1 += RawPrinterHelper.escBigCharOn;
            line1 += BusinessInfo.BusinessName.ToUpper();
            line1 += "\n";

            line1 += RawPrinterHelper.escBigCharOff;
            line1 += BusinessInfo.PhoneNo;
            line1 += "\n";
            line1 += RawPrinterHelper.escBigCharOff;
            line1 += BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode;
            line1 += "\n\n\n";

            line1 += RawPrinterHelper.escBigCharOn;
            line1 += txtHeader.Text;
            line1 += "\n\n";

            line1 += RawPrinterHelper.escBigCharOff;
            line1 += RawPrinterHelper.escDoubleHeight;
            line1 += txtContent.Text;
            line1 += "\n\n";

            line1 += RawPrinterHelper.escClear;
            line1 += RawPrinterHelper.escCenter;
            line1 += txtRestriction.Text;
            line1 += "\n\n";

            line1 += "================================================";
            line1 += "\n\n";

            line2 = "";

            line3 = "";
            line3 += "\n";
            line3 += RawPrinterHelper.escCutPaperAfterFeed;
            line3 += "\n";

            // One newline is added between parts, so the empty line2 still produces a blank line
            // before the cut section.
            string line = line1 + "\n" + line2 + "\n" + line3 + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, line);
        }

        /// <summary>
        /// Prints the same layout as printCoupon, but it starts with escLogo and a newline so the
        /// stored logo prints above the business name.
        /// </summary>
        private void printImage()
        {
            string line1 = "";
            string line2 = "";
            string line3 = "";


            //printing image
            line1 = RawPrinterHelper.escLogo;  // print logo from printer memory
            line1 += "\n";

            line1 = line1 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            line1 = line1 + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            line1 = line1 + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n\n\n";

            line1 = line1 + RawPrinterHelper.escBigCharOn + txtHeader.Text + "\n\n";
            line1 = line1 + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escDoubleHeight + txtContent.Text + "\n\n";
            line1 = line1 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + txtRestriction.Text + "\n\n";

            line1 += "================================================";
            line1 += "\n\n";

            line2 = "";

            line3 = "";
            line3 += "\n";
            line3 += RawPrinterHelper.escCutPaperAfterFeed;
            line3 += "\n";

            string line = line1 + "\n" + line2 + "\n" + line3 + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, line);
        }

        private void btnPrintCoupon_Click(object sender, RoutedEventArgs e)
        {
            short Count;
            // If the count is empty, not numeric or outside the short range, nothing prints; zero
            // or a negative count makes the loop run no times.
            if (!short.TryParse(txtCount.Text, out Count))
            {
                return;
            }
            for (int i = 0; i < Count; i++)
            {
                GetLogo();
                printImage();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                ManagerR objManagerR = new ManagerR();
                // For example, a FromScreen of 905 opens ManagerR with MenuSelection 5.
                objManagerR.MenuSelection = FromScreen - 900;
                GlobalModules.JumpToWindow(this, objManagerR);
                return;
            }
            else
            {
                MarketingMain objMain = new MarketingMain();
                GlobalModules.JumpToWindow(this, objMain);
            }

        }

        private void BirthdayUI_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the default header and content each time this handler runs, replacing any
            // earlier text; the restriction text is left unchanged.
            txtHeader.Text = "Special Discount\n\n$30 OFF";
            txtContent.Text = "We really appreciate your business and\nlook forward to providing excellent service.";
        }

        /// <summary>
        /// Loads an image
        /// </summary>
        /// <returns>ESC/POS Code for Printing Bit Map</returns>
        public String GetLogo()
        {
            String cmdLogo = "";

            // When the fixed image path does not exist, the method returns null instead of a
            // command string.
            if (!System.IO.File.Exists(@"C:\coupon.jpg"))
            {
                return null;
            }


            BitmapData data = GetBitmapData(@"C:\coupon.jpg");
            BitArray dots = data.Dots;
            // On little-endian machines the low byte comes first, matching the nL/nH order that
            // ESC * expects; a width of 570 (0x23A) gives bytes 0x3A and 0x02.
            byte[] width = BitConverter.GetBytes(data.Width);

            int offset = 0;
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // ESC @ resets the printer, and ESC 3 24 sets the line spacing to 24 dots so that
            // consecutive 24-dot bands print without gaps.
            writer.Write((char)0x1B);
            writer.Write('@');
            writer.Write((char)0x1B);
            writer.Write('3');
            writer.Write((byte)24);

            // Each pass writes one band of 24 rows, and offset advances by 24 per band.
            while (offset < data.Height)
            {
                writer.Write((char)0x1B);
                writer.Write('*');         // bit-image mode
                writer.Write((byte)33);    // 24-dot double-density
                writer.Write(width[0]);  // width low byte
                writer.Write(width[1]);  // width high byte

                for (int x = 0; x < data.Width; ++x)
                {
                    // Each column takes three bytes, each holding 8 vertical dots, with the top
                    // dot in the most significant bit.
                    for (int k = 0; k < 3; ++k)
                    {
                        byte slice = 0;
                        for (int b = 0; b < 8; ++b)
                        {
                            // Because offset is a multiple of 24, offset/8 is the band's first
                            // 8-row group. For example, offset 24, k 1 and b 3 give y = (3 + 1) *
                            // 8 + 3 = 35.
                            int y = (((offset / 8) + k) * 8) + b;
                            // Calculate the location of the pixel we want in the bit array.
                            // It'll be at (y * width) + x.
                            int i = (y * data.Width) + x;

                            // If the image is shorter than 24 dots, pad with zero.
                            bool v = false;
                            // Indexes past the end of the array stay false, which pads the last
                            // band when the height is not a multiple of 24.
                            if (i < dots.Length)
                            {
                                v = dots[(y * data.Width) + x];
                            }
                            slice |= (byte)((v ? 1 : 0) << (7 - b));
                        }

                        writer.Write(slice);
                    }
                }
                offset += 24;
                // The line feed moves the paper by the 24-dot spacing set earlier.
                writer.Write((char)0x0A);
            }
            // Restore the line spacing to the default of 30 dots.
            writer.Write((char)0x1B);
            writer.Write('3');
            writer.Write((byte)30);

            writer.Flush();
            byte[] bytes = stream.ToArray();
            // Converts the command bytes to a string using the system's default code page.
            return cmdLogo + Encoding.Default.GetString(bytes);
        }

        /// <summary>
        /// Reads a bitmap file and scales it to a monochrome dot array
        /// </summary>
        /// <param name="bmpFileName">path to the bitmap file</param>
        /// <returns>an instance of the BitmapData class.</returns>
        public BitmapData GetBitmapData(String bmpFileName)
        {
            using (var bitmap = (Bitmap)Bitmap.FromFile(bmpFileName))
            {
                // Any pixel whose luminance is below 127 becomes a printed dot.
                var threshold = 127;
                var index = 0;
                double multiplier = 570; // this depends on your printer model
                // The scale fits the width to 570 dots; for example, a 285×100 image gives a scale
                // of 2.0 and a 570×200 dot grid.
                double scale = (double)(multiplier / (double)bitmap.Width);
                int xheight = (int)(bitmap.Height * scale);
                int xwidth = (int)(bitmap.Width * scale);
                var dimensions = xwidth * xheight;
                var dots = new System.Collections.BitArray(dimensions);

                for (var y = 0; y < xheight; y++)
                {
                    for (var x = 0; x < xwidth; x++)
                    {
                        // Uses nearest-neighbour sampling, so with a scale of 2, dots 0 and 1 both
                        // read source pixel 0.
                        var _x = (int)(x / scale);
                        var _y = (int)(y / scale);
                        var color = bitmap.GetPixel(_x, _y);
                        // Luminance is a weighted sum of red, green and blue, using the weights
                        // 0.3, 0.59 and 0.11.
                        var luminance = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
                        // Dots are stored row by row at y * xwidth + x, which is the layout
                        // GetLogo reads back.
                        dots[index] = (luminance < threshold);
                        index++;
                    }
                }

                // Height and Width use the same expressions as xheight and xwidth, so they match
                // the size of the dot array.
                return new BitmapData() { Dots = dots, Height = (int)(bitmap.Height * scale), Width = (int)(bitmap.Width * scale) };
            }
        }
    }
}
