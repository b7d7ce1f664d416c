namespace MainModule.Setup
{
    /// <summary>
    /// Store information: business name, address, city, state, zip code and phone number
    /// (settings 1 to 6), printed on the tickets and statements, and the mail account that
    /// statements are e-mailed from (settings 164 to 167).
    /// </summary>
    public class dlgChangeStoreInfo : dlgSettingRows
    {
        public dlgChangeStoreInfo() : base("Store Information", OrderNos(1, 2, 3, 4, 5, 6, 164, 165, 166, 167))
        {
        }
    }
}
