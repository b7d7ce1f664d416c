using System;
using System.Collections.Generic;
using System.Data;

namespace MainModule.Marketing
{
    /// <summary>
    /// Builds the "To" list the text window sends to, from Customer rows.
    /// </summary>
    public static class TextRecipients
    {
        /// <summary>
        /// The cell phone number (area, middle and last parts joined); when it is shorter than 10
        /// characters, the phone number instead, as the customer picker does.
        /// </summary>
        public static string PhoneNumber(DataRow row)
        {
            string cellNumber = Convert.ToString(row["CellPhoneAreaCode"]) + Convert.ToString(row["CellPhoneMid"]) + Convert.ToString(row["CellPhoneLast"]);
            if (cellNumber.Length < 10)
            {
                return Convert.ToString(row["PhoneArea"]) + Convert.ToString(row["PhoneMid"]) + Convert.ToString(row["PhoneLast"]);
            }
            return cellNumber;
        }

        /// <summary>
        /// The numbers joined by commas with no spaces, each once, empty ones left out.
        /// </summary>
        public static string JoinList(IEnumerable<string> numbers)
        {
            List<string> list = new List<string>();
            foreach (string number in numbers)
            {
                if (!string.IsNullOrEmpty(number) && !list.Contains(number))
                {
                    list.Add(number);
                }
            }
            return string.Join(",", list);
        }

        /// <summary>
        /// The two-digit month ("01" to "12") that BirthMonth is compared with once padded.
        /// </summary>
        public static string MonthCode(int month)
        {
            return month.ToString("00");
        }
    }
}
