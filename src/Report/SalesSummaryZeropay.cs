namespace MainModule.Report
{
    /// <summary>
    /// Income Summary for shops that take zero-pay: the same screen, with the zero-pay fees
    /// taken with the card payments shown and printed.
    /// </summary>
    public class SalesSummaryZeropay : SalesSummary
    {
        public SalesSummaryZeropay()
        {
            boZeropay = true;
        }

        public SalesSummaryZeropay(int parGroupButtonID) : base(parGroupButtonID)
        {
            boZeropay = true;
        }
    }
}
