using System;
using System.Globalization;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    public static class Utils
    {
        // the great-circle distance in km between two positions in degrees
        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        // the day's name in the user's language; format 0 the whole name, else its first three letters
        public static string GetWeekDayName(DateTime date, int format)
        {
            string name = new[] { Resx.Sunday, Resx.Monday, Resx.Tuesday, Resx.Wednesday, Resx.Thursday, Resx.Friday, Resx.Saturday }[(int)date.DayOfWeek];
            return format == 0 ? name : name.Substring(0, 3);
        }

        // the week of the year, weeks starting on Monday
        public static int GetWeekCalc(DateTime date)
        {
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }
    }
}
