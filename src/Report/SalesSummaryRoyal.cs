namespace MainModule.Report
{
    /// <summary>
    /// Income Summary opened from the Royal screens (MainR, ManagerR); Return follows FromScreen.
    /// </summary>
    public class SalesSummaryRoyal : SalesSummary
    {
    }
}
