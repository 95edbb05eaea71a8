using System;

namespace BradeBex.Data
{
    /// <summary>
    /// Text and time values as the database keeps them: text escaped for a '...' literal, dates,
    /// times of day and date-times as Int32.
    /// </summary>
    public static class DatabaseUtil
    {
        #region Private Constants

        // Date-times are seconds from here, which fits Int32 until 2068.
        private static readonly DateTime s_dateTimeBase = new DateTime(2000, 1, 1);

        #endregion

        #region Text

        public static string ToDatabaseString(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Text read back from the database: the escaping of ToDatabaseString lives only in the
        /// SQL literal, so the stored text is the original; NULL reads as empty.
        /// </summary>
        public static string FromDatabaseString(string value)
        {
            return value ?? string.Empty;
        }

        #endregion

        #region Dates and Times

        /// <summary>
        /// The date as yyyymmdd.
        /// </summary>
        public static int ToDatabaseDate(DateTime date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        public static DateTime FromDatabaseDate(int value)
        {
            if (0 >= value)
                return DateTime.MinValue;
            return new DateTime(value / 10000, value / 100 % 100, value % 100);
        }

        /// <summary>
        /// The time of day in seconds.
        /// </summary>
        public static int ToDatabaseTime(DateTime time)
        {
            return (int)time.TimeOfDay.TotalSeconds;
        }

        public static DateTime FromDatabaseTime(int value)
        {
            return DateTime.MinValue.AddSeconds(value);
        }

        public static int ToDatabaseDateTime(DateTime dateTime)
        {
            return (int)(dateTime - s_dateTimeBase).TotalSeconds;
        }

        public static DateTime FromDatabaseDateTime(int value)
        {
            return s_dateTimeBase.AddSeconds(value);
        }

        #endregion

        public static DataType StringToDataType(string value)
        {
            return (DataType)Enum.Parse(typeof(DataType), value, true);
        }
    }
}
