namespace MainModule.Report
{
    /// <summary>
    /// Income Summary opened from the Royal screens when zero-pay is taken: the zero-pay fees
    /// taken with the card payments are shown and printed.
    /// </summary>
    public class SalesSummaryRoyalZeropay : SalesSummary
    {
        public SalesSummaryRoyalZeropay()
        {
            boZeropay = true;
        }
    }
}
