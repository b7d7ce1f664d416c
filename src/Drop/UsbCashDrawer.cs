using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// The cash drawer hung on the receipt printer: it opens when the printer gets the drawer
    /// kick code.
    /// </summary>
    public class UsbCashDrawer
    {
        private readonly string printerName;
        private bool opened;

        public UsbCashDrawer(string parPrinterName)
        {
            printerName = parPrinterName;
        }

        public void OpenDevice()
        {
            opened = !string.IsNullOrEmpty(printerName);
        }

        public bool OpenCashDrawer()
        {
            if (!opened)
                return false;
            return RawPrinterHelper.PrintString(printerName, RawPrinterHelper.escDrawer);
        }

        public void CloseDevice()
        {
            opened = false;
        }
    }
}
