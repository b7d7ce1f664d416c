namespace MainModule.Common
{
    public static class Enums
    {
        /// <summary>
        /// Invoice.PaymentType; 0 while nothing has been paid.
        /// </summary>
        public enum PaymentType
        {
            NoPymentYet = 0
        }
    }
}
