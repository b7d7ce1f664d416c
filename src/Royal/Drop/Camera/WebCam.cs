/*
 * Streams camera frames into a WPF Image control. InitializeWebCam creates the capture object,
 * subscribes to its frame event and remembers the target control, so it must run before Start or
 * Stop. Each captured frame is converted through Helper.LoadBitmap and set as the control's
 * Source.
 */
using System.Windows.Controls;
using WebCam_Capture;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Shows the camera's frames in an Image control of the drop-off screen.
    /// </summary>
    class WebCam
    {
        public WebCamCapture videoSource;
        private Image frameImage;
        /// <summary>
        /// Milliseconds between captures.
        /// </summary>
        private int frameInterval = 30;

        public void InitializeWebCam(ref Image imageControl)
        {
            videoSource = new WebCamCapture();
            videoSource.FrameNumber = 0ul;
            videoSource.TimeToCapture_milliseconds = frameInterval;
            videoSource.ImageCaptured += new WebCamCapture.WebCamEventHandler(webcam_ImageCaptured);
            frameImage = imageControl;
        }

        private void webcam_ImageCaptured(object source, WebcamEventArgs e)
        {
            // Replaces the displayed image with every frame; earlier frames are not kept.
            frameImage.Source = Helper.LoadBitmap((System.Drawing.Bitmap)e.WebCamImage);
        }

        public void Start()
        {
            // Reapplies the interval on each start.
            videoSource.TimeToCapture_milliseconds = frameInterval;
            videoSource.Start(0);
        }

        public void Stop()
        {
            videoSource.Stop();
        }
    }
}
