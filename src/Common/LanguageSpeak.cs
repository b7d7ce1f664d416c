using System;
using System.Runtime.InteropServices;

namespace MainModule.Common
{
    /// <summary>
    /// Sound settings for the voice that speaks ready days and racking messages.
    /// </summary>
    public class LanguageSpeak
    {
        [DllImport("winmm.dll")]
        private static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        /// <summary>
        /// Sets this program's wave output (which the speech synthesizer plays through) to full
        /// volume on both channels.
        /// </summary>
        public void volumeSetting()
        {
            try
            {
                waveOutSetVolume(IntPtr.Zero, 0xFFFFFFFF);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("LanguageSpeak - volumeSetting() : " + ex.Message);
            }
        }
    }
}
