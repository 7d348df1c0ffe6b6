using System;
using System.Collections.Generic;
using System.Data;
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

        // as DataTable.Select reads a date
        public static string DateTimeToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string DateTimeToStringOnlyHourAbbreviated(DateTime date)
        {
            return date.ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        public static bool IsWeekend(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        // one text for the day's absences (rows of GetEmployeeAbsencesFromDate), "; " between them: their reasons' names,
        // or colours, or abbreviations, or whether each counts in the schedule's day
        public static string BuildAbsenceInfo(DataTable absences, bool color, bool abbreviation, bool countInScheduleDay)
        {
            var texts = new List<string>();
            if (absences != null)
            {
                foreach (DataRow row in absences.Rows)
                    texts.Add((color ? row["backColor"] : abbreviation ? row["abbreviation"] : countInScheduleDay ? row["countInScheduleDay"] : row["name"]).ToString());
            }
            return string.Join("; ", texts);
        }
    }
}
