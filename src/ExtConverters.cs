using System;
using System.Globalization;

namespace EvbeRix
{
    /// <summary>
    /// String extensions for the amounts and statuses in the bank's answers.
    /// </summary>
    static class ExtConverters
    {
        /// <summary>
        /// "-1250.5" gives "-1,250.50"; text that is no number counts as 0.
        /// </summary>
        public static string ToMoney(this string amount)
        {
            return amount.ToDecimal().ToString("#,##0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a plain amount or ToMoney's output; text that is no number gives 0.
        /// </summary>
        public static decimal ToDecimal(this string amount)
        {
            decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        /// <summary>
        /// Equal, ignoring case; null equals only null.
        /// </summary>
        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
