using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MainModule.Common
{
    /// <summary>
    /// Sends text with ESC/POS control codes straight to a receipt printer through the Windows
    /// spooler (RAW data type). Every send returns false when the printer cannot be opened or
    /// written, e.g. on a machine without that printer or without the spooler.
    /// </summary>
    public class RawPrinterHelper
    {
        // ESC/POS control codes put into the receipt text.
        public const string escClear = "\u001B@";                  // initialise
        public const string escLeft = "\u001Ba\u0000";
        public const string escCenter = "\u001Ba\u0001";
        public const string escRight = "\u001Ba\u0002";
        public const string escEmpOn = "\u001BE\u0001";              // bold
        public const string escHEmpOff = "\u001BE\u0000";
        public const string escBigCharOn = "\u001D!\u0011";          // double width and height
        public const string escBigCharOff = "\u001D!\u0000";
        public const string escDoubleHeight = "\u001D!\u0001";
        public const string escDoubleWidth = "\u001D!\u0010";
        public const string escChar2By1 = "\u001D!\u0010";           // width 2, height 1
        public const string escChar2By2 = "\u001D!\u0011";
        public const string escChar2By3 = "\u001D!\u0012";
        public const string escCharHeightQ = "\u001D!\u0003";        // height 4
        public const string escReversePrint = "\u001DB\u0001";       // white on black
        public const string escReversePrintOff = "\u001DB\u0000";
        public const string escCut = "\u001DV\u0001";
        public const string escCutPaperAfterFeed = "\u001DVB\u0000"; // feed to the cutter, then cut
        public const string escDrawer = "\u001Bp\u0000\u0019\u00FA";     // open the cash drawer
        public const string escLogo = "\u001C\u0070\u0001\u0000";        // logo stored in the printer
        // Large characters for the ticket number and dates
        public const string escBarcodeNo = "\u001D!\u0022";          // 3 x 3
        public const string escBarcodeNo01 = "\u001D!\u0011";        // 2 x 2
        public const string escBarcodeNo02 = "\u001D!\u0033";        // 4 x 4
        public const string escBarcodeNoHeight = "\u001D!\u0002";    // height 3
        public const string escBarcodeNo01Height = "\u001D!\u0001";  // height 2
        // Barcode (CODE39): height, width, begin ... end
        public const string escBarcodeHeight = "\u001Dh\u0050";
        public const string escBarcodeWidth = "\u001Dw\u0002";
        public const string escBarcodeBegin = "\u001Dk\u0004";
        public const string escBarcodeEnd = "\u0000";

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        /// <summary>
        /// Sends dwCount bytes at pBytes to the printer as one RAW document. False when the
        /// printer cannot be opened or not every byte was written.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
        {
            IntPtr hPrinter = IntPtr.Zero;
            Int32 dwWritten = 0;
            bool bSuccess = false;
            DOCINFOA di = new DOCINFOA();
            di.pDocName = "Receipt";
            di.pDataType = "RAW";

            try
            {
                if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
                {
                    if (StartDocPrinter(hPrinter, 1, di))
                    {
                        if (StartPagePrinter(hPrinter))
                        {
                            bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten) && dwWritten == dwCount;
                            EndPagePrinter(hPrinter);
                        }
                        EndDocPrinter(hPrinter);
                    }
                    ClosePrinter(hPrinter);
                }
            }
            catch (Exception ex)
            {
                // No spooler on this machine (winspool missing): nothing was printed.
                GlobalModules.writeMessageToFile("RawPrinterHelper - SendBytesToPrinter(" + szPrinterName + ") : " + ex.Message);
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Sends the bytes as they are.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
        {
            IntPtr pUnmanagedBytes = Marshal.AllocCoTaskMem(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, pUnmanagedBytes, bytes.Length);
                return SendBytesToPrinter(szPrinterName, pUnmanagedBytes, bytes.Length);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pUnmanagedBytes);
            }
        }

        /// <summary>
        /// Sends the text one byte per character (control codes unchanged).
        /// </summary>
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            if (szPrinterName == null || szString == null)
                return false;
            return SendBytesToPrinter(szPrinterName, Encoding.GetEncoding("ISO-8859-1").GetBytes(szString));
        }

        /// <summary>
        /// Prints a receipt text. False when nothing was printed.
        /// </summary>
        public static bool PrintString(string szPrinterName, string szString)
        {
            return SendStringToPrinter(szPrinterName, szString);
        }

        /// <summary>
        /// Prints a text holding Korean characters: the text goes to the printer in code page
        /// 949 (two bytes per Korean character); length is the caller's character count of the
        /// Korean part and does not limit what is sent.
        /// </summary>
        public static bool PrintStringKorean(string szPrinterName, string szString, int length)
        {
            if (szPrinterName == null || szString == null)
                return false;
            return SendBytesToPrinter(szPrinterName, Encoding.GetEncoding(949).GetBytes(szString));
        }

        /// <summary>
        /// Sends a short command (e.g. escClear) so a sleeping printer is ready before the
        /// receipt follows.
        /// </summary>
        public static bool WakeUpPrinter(string szPrinterName, string szString)
        {
            return SendStringToPrinter(szPrinterName, szString);
        }
    }
}
