using System;

namespace MainModule.Drop
{
    public static class General
    {
        /// <summary>
        /// The date and time of this station's clock.
        /// </summary>
        public static DateTime GetCurrentDateTime()
        {
            return DateTime.Now;
        }
    }
}
