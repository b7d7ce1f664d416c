using System;
using System.Collections.Generic;
using System.Globalization;

namespace MainModule.Common
{
    /// <summary>
    /// Values shared between screens while the program runs: the customer being served, the
    /// previous customer's due date, and prepayments held until the drop-off is saved.
    /// </summary>
    public static class GlobalValue
    {
        public static int G_CustomerID = -1;

        public static int PreviousCustomerID = -1;
        public static DateTime previousCustomerDueDate = DateTime.MinValue;

        public static bool boPrepayHold = false;
        public static decimal PrepayHoldAmount = 0;
        public static int PrepayHoldPayType = 0;
        public static string PrepayHoldInvoices = "";
        public static List<MainModule.Drop.PrepayHold> PrepayHoldList = null;

        /// <summary>
        /// Currency format that shows a negative amount as -$1.00 instead of ($1.00).
        /// </summary>
        public static NumberFormatInfo minusFormat = createMinusFormat();

        private static NumberFormatInfo createMinusFormat()
        {
            NumberFormatInfo format = (NumberFormatInfo)CultureInfo.GetCultureInfo("en-US").NumberFormat.Clone();
            format.CurrencyNegativePattern = 1;
            return format;
        }
    }
}
