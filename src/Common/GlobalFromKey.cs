namespace MainModule.Common
{
    /// <summary>
    /// FromScreen values of the time clock screens: the time clock opened from the main screen
    /// (TimeCardMain returns to MainScreen for 101), and the time clock itself.
    /// </summary>
    public enum GlobalFromKey
    {
        FromScreen_LikeToilet = 101,
        FromScreen_TimeClock = 102
    }
}
