namespace MainModule.Setup
{
    /// <summary>
    /// Hardware settings: the printer settings and the card terminal settings (groups Printer
    /// and SW: comm type, address, port, time-out, baud rate, serial port, integration).
    /// </summary>
    public class SetupGeneral : dlgSettingRows
    {
        public SetupGeneral() : base("Hardware", "GroupCode in ('Printer', 'SW')")
        {
        }
    }
}
