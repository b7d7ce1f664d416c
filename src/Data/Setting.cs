namespace MainModule.Setup
{
    /// <summary>
    /// One setting row (zSetting, or the station's own settings file), all values as text.
    /// SetValue is the Value column; Updated is "1" once the value has been changed on screen,
    /// so that only changed rows are written back.
    /// </summary>
    public class Setting
    {
        public string ID { get; set; }
        public string OrderNo { get; set; }
        public string GroupCode { get; set; }
        public string Description { get; set; }
        public string SetValue { get; set; }
        public string Comment { get; set; }
        public string Updated { get; set; }
    }
}
