namespace MainModule.Setup
{
    /// <summary>
    /// Every setting row, for the technician logins (the other logins get SetupGeneral).
    /// </summary>
    public class dlgChangeSettings : dlgSettingRows
    {
        public dlgChangeSettings() : base("Settings", "OrderNo >= 0")
        {
        }
    }
}
