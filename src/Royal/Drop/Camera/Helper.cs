/*
 * Bridges camera frames from System.Drawing into WPF and saves a WPF frame to disk. LoadBitmap
 * re-encodes a GDI+ bitmap as BMP in memory and decodes it into a BitmapImage. SaveImageCapture
 * encodes a frame as JPEG and writes it to a file the user picks.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Converts camera frames for WPF and saves a captured frame.
    /// </summary>
    static class Helper
    {
        public static BitmapSource LoadBitmap(System.Drawing.Bitmap source)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // BMP is lossless, so the frame reaches WPF without quality loss.
                source.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                // Rewinds the stream after writing, because the decoder reads from the current
                // position.
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the image stays usable after
                // the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }

        /// <summary>
        /// Asks for a file name and writes the frame there as a JPEG.
        /// </summary>
        public static void SaveImageCapture(BitmapSource bitmap)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            // 100 is the highest JPEG quality, which also gives the largest files.
            encoder.QualityLevel = 100;

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "Image";
            dlg.DefaultExt = ".jpg";
            dlg.Filter = "Image (.jpg)|*.jpg";

            // ShowDialog returns a nullable bool, so cancel (false) and null both skip writing.
            if (dlg.ShowDialog() == true)
            {
                // FileMode.Create overwrites an existing file of the same name.
                using (FileStream fstream = new FileStream(dlg.FileName, FileMode.Create))
                {
                    encoder.Save(fstream);
                }
            }
        }
    }
}
