// Stand-in for the WebCam_Capture library: no camera is found, so no frame is ever captured.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebCam_Capture
{
    public class WebCamCapture : UserControl
    {
        public delegate void WebCamEventHandler(object source, WebcamEventArgs e);

        /// <summary>No frame ever comes, so handlers are not kept.</summary>
        public event WebCamEventHandler ImageCaptured
        {
            add { }
            remove { }
        }

        public ulong FrameNumber { get; set; }
        public int TimeToCapture_milliseconds { get; set; }

        /// <summary>No camera: nothing starts and ImageCaptured is never raised.</summary>
        public void Start(ulong FrameNum)
        {
            FrameNumber = FrameNum;
        }

        public void Stop()
        {
        }
    }

    public class WebcamEventArgs : EventArgs
    {
        public Image WebCamImage { get; set; }
    }
}
