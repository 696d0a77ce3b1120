/*
 * Extension methods turn DateTime values into fixed-pattern date strings. The other helpers fill
 * in missing date range bounds, parse loose values into dates, and measure the gap between two
 * times. HandleBeginDate builds its default with the dash-separated formatter, so it comes out in
 * the same text form as formatted dates.
 */
namespace EVRILIO.Tools
{
    using System;
    public static class DateHelper
	{   
        public static string ToYYYY_MM_DD(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }
        public static string ToYYYY_MM(this DateTime date)
        {
            return date.ToString("yyyy-MM");
        }
        
        public static string ToYYYYMMDD(this DateTime date)
        {
            return date.ToString("yyyyMMdd");
        }
        public static string ToYYYYMM(this DateTime date)
        {
            return date.ToString("yyyyMM");
        }

        /// <summary>
        /// Null or empty input becomes DateTime.MinValue in that form, "0001-01-01". Any other
        /// input is returned unchanged, without validation.
        /// </summary>
        public static string HandleBeginDate(string beginDate)
        {
            if (string.IsNullOrEmpty(beginDate))
            {
                DateTime date = DateTime.MinValue;
                return date.Date.ToYYYY_MM_DD();
            }
            return beginDate;
        }

        public static string HandleEndDate(string maxDate)
        {
            if (string.IsNullOrEmpty(maxDate))
            {
                return "9999-01-01";
            }
            return maxDate;
        }

        /// <summary>
        /// Both empty input and unparsable text yield DateTime.MinValue, so callers cannot tell a
        /// failure apart from that date.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            if (StringHelper.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }

            DateTime time;
            if (DateTime.TryParse(value.ToString().Trim(), out time))
            {
                return time;
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Returns the absolute gap in milliseconds, so argument order does not matter. Only the
        /// minute, second and millisecond parts are summed, so hours and days are dropped. For
        /// example, a gap of 1h 2m 3.004s gives 2*60000 + 3*1000 + 4 = 123004.
        /// </summary>
        public static int CalRunTime(DateTime dtBegin, DateTime dtEnd)
        {
            TimeSpan span = new TimeSpan(dtBegin.Ticks);
            TimeSpan span2 = new TimeSpan(dtEnd.Ticks);
            TimeSpan span3 = span.Subtract(span2).Duration();
            int num = int.Parse(span3.Minutes.ToString());
            span3 = span.Subtract(span2).Duration();
            int num2 = int.Parse(span3.Seconds.ToString());
            span3 = span.Subtract(span2).Duration();
            int num3 = int.Parse(span3.Milliseconds.ToString());
            return (((num * 60) * 1000) + (num2 * 1000)) + num3;
        }
    }
}
