using System;
using System.Globalization;

namespace RalroRo.Helpers
{
    public static class DateHelper
    {
        /// <summary>
        /// 14 digits, yyyyMMddHHmmss in UTC, so that ordinal order is time order.
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The wall-clock time to the millisecond.
        /// </summary>
        public static string GetRealTime()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }
    }
}
