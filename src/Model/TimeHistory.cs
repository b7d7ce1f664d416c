namespace MainModule.Model
{
    /// <summary>
    /// One clock-in/clock-out pair of the time card, as the date and time text shown.
    /// </summary>
    public class TimeHistory
    {
        public string TimeIn { get; set; }
        public string TimeOut { get; set; }
    }
}
