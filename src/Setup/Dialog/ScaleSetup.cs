namespace MainModule.Setup
{
    /// <summary>
    /// Scale settings: port, company, weighing way, entry lock and accumulation way (settings
    /// 100, 126, 128, 135, 150).
    /// </summary>
    public class ScaleSetup : dlgSettingRows
    {
        public ScaleSetup() : base("Scale", OrderNos(100, 126, 128, 135, 150))
        {
        }
    }
}
