namespace MainModule.Common
{
    /// <summary>
    /// An employee's last punch, as Employee.ClockKinds holds it.
    /// </summary>
    public enum TimeClockStatus
    {
        Neutral = 0,
        ClockIn = 1,
        ClockOut = 2
    }
}
