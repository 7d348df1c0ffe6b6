/*
 * Splits one employee's extra hours for a day into typed records stored through
 * DbMethods.AddExtraHours. The day's existing records are deleted first. The amount is then
 * normalised: seconds are dropped, minutes are optionally rounded to a step, and the result is
 * kept to two decimals. A map of types with a positive factor is built. Types are tried in a fixed
 * order: hours moved to an unscheduled neighbouring day, holiday, weekend and day off, the monthly
 * limit types, night hours, third and second hour, daytime, then first-hour or default. Every step
 * draws on one running remainder, extraHoursDecimal, and some steps return once they take all of
 * it. A leftover with no first-hour or default type is only logged.
 */
using log4net;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Security.Permissions;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// idEmployee and date name the day being recalculated, and extraHours is the raw amount to
        /// distribute. haveSchedule, isHoliday and the weekday of date pick the special-day types.
        /// todayMoviments must hold the day's movements in time order, with date and movimentType
        /// columns, because its first and last rows are read as the day's bounds. dtEmployee
        /// supplies the employee flags in its first row. todaySchedule, startDay and endDay anchor
        /// the schedule's entry and exit. removeBreakHour, when set, skips break handling in the
        /// night split. Results exist only as database rows.
        /// </summary>
        public void AddExtraHours(string idEmployee, DateTime date, TimeSpan extraHours, bool haveSchedule, DataTable todayMoviments, DataTable dtEmployee, Schedules todaySchedule, DateTime startDay, DateTime endDay, bool removeBreakHour, string idCountry, bool isHoliday)
        {
            // Runs before every early return, so a call whose amount ends at zero or below still
            // clears the records this call would otherwise replace. The day-off parameter is
            // passed through unchanged. What it changes in the deletion is decided inside
            // DbMethods.
            _logic.DbMethods.DelExtraHoursFromEmployeeOnDate(idEmployee, date, _logic.Parameters.TimeBeforeOrAfterScheduleAsDayOff);

            // Company-wide night window bounds. Only their time of day is used later, combined
            // with date. Employees flagged with differentParameters can override them just below.
            DateTime extraHourNightShift = _logic.Parameters.ExtraHourNightShift;
            DateTime extraHourNightShiftEnd = _logic.Parameters.ExtraHourNightShiftEnd;
            // Set from the employee row. When true, the type list further down comes from the
            // employee's own types instead of the global or country list.
            bool differentTypeExtraHours = false;

            // Drops the seconds component so the minute arithmetic below works on whole minutes:
            // 1:10:45 becomes 1:10:00.
            extraHours = extraHours.Subtract(TimeSpan.FromSeconds(extraHours.Seconds));

            try
            {
                // Only the first row of dtEmployee is read, and an empty table keeps the defaults.
                // Both flags go through Convert.ToBoolean, so a DBNull or unparsable value throws
                // into the catch below.
                if (dtEmployee.Rows.Count > 0)
                {
                    differentTypeExtraHours = Convert.ToBoolean(dtEmployee.Rows[0]["differentTypeExtraHours"]);

                    if (Convert.ToBoolean(dtEmployee.Rows[0]["differentParameters"]))
                    {
                        // Per-employee parameters arrive as name/value rows. A null or empty
                        // result keeps the company night window.
                        DataTable dtParameters = _logic.DbMethods.GetEmployeesParameters(idEmployee);
                        if (dtParameters != null && dtParameters.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtParameters.Rows.Count; i++)
                            {
                                // Only the two night-shift names are recognised and any other name
                                // is ignored. If a name is repeated, the last row wins. Values
                                // must parse with Convert.ToDateTime, and only their time of day
                                // matters later.
                                switch (dtParameters.Rows[i]["name"].ToString())
                                {
                                    case "initHourNightShift":
                                        extraHourNightShift = Convert.ToDateTime(dtParameters.Rows[i]["value"]);
                                        break;
                                    case "endHourNightShift":
                                        extraHourNightShiftEnd = Convert.ToDateTime(dtParameters.Rows[i]["value"]);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading employee settings is logged with the account prefix,
                // and processing goes on. Values assigned before the exception keep their new
                // contents; the rest stay at the company defaults.
                Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : ""), ex);
            }

            double extraHoursDecimal = extraHours.Hours;

            // Optional rounding of the minute part to multiples of MinTimeForExtraHours. The hour
            // part changes only when rounding up reaches 60 minutes and carries into the next
            // hour.
            if (_logic.Parameters.RoundParamExtraHours)
            {
                // MinTimeRound is the step in minutes, and intervals is the number of steps in an
                // hour: a step of 15 gives 4 intervals, 0-15, 15-30, 30-45 and 45-60. A step of
                // zero throws DivideByZeroException on the next line. With a step that does not
                // divide 60, such as 25, minutes at or past the last full multiple (50 to 59)
                // match no interval and stay as they are.
                int MinTimeRound = Convert.ToInt32(_logic.Parameters.MinTimeForExtraHours);
                int intervals = 60 / MinTimeRound;

                for (int i = 0; i < intervals; i++)
                {
                    if (i == 0)
                    {
                        // First interval: minutes strictly between 0 and the step. A value exactly
                        // on a multiple, including 0, is never changed by any interval, because
                        // every test below is exclusive at both ends.
                        if (extraHours.Minutes > 0 && extraHours.Minutes < MinTimeRound)
                        {
                            if (_logic.Parameters.RoundExtraHoursUp)
                            {
                                // Half the step is the cut-off for rounding up. With a step of 15,
                                // 9 minutes rounds up to 15 and 6 minutes drops to 0.
                                double middle = _logic.Parameters.MinTimeForExtraHours / 2;

                                if (extraHours.Minutes >= middle)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(MinTimeRound - extraHours.Minutes));
                                }
                                else
                                {
                                    extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                                }
                            }
                            else
                            {
                                // With RoundExtraHoursUp off, every partial step is truncated.
                                // Here that means down to the full hour.
                                extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                            }
                        }
                    }
                    else
                    {
                        // Later intervals: minutes strictly between step*i and step*(i+1). After
                        // rounding up, the minutes land exactly on step*(i+1), which the next
                        // iteration's exclusive lower bound skips, so a value is rounded at most
                        // once. Example with step 15: 1:38 is 8 minutes into the 30-45 interval
                        // and becomes 1:45; 1:53 is 8 minutes into 45-60 and carries to 2:00.
                        if (extraHours.Minutes > MinTimeRound * i && extraHours.Minutes < MinTimeRound * (i + 1))
                        {
                            if (_logic.Parameters.RoundExtraHoursUp)
                            {
                                double middle = _logic.Parameters.MinTimeForExtraHours / 2;
                                // Minutes past the lower bound of this interval, which are
                                // compared against half the step.
                                int minutesInInterval = extraHours.Minutes - MinTimeRound * i;

                                if (minutesInInterval >= middle)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(MinTimeRound - minutesInInterval));
                                }
                                else
                                {
                                    // Rounds down to the interval's lower bound by adding a
                                    // negative amount. With step 15, 1:37 adds 30 - 37 = -7,
                                    // giving 1:30.
                                    var remainingMinutes = extraHours.Minutes;
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes((MinTimeRound * i) - remainingMinutes));
                                }
                            }
                            else
                            {
                                // Truncation to the interval's lower bound when rounding up is
                                // off, computed the same way as the round-down just above.
                                var remainingMinutes = extraHours.Minutes;
                                extraHours = extraHours.Add(TimeSpan.FromMinutes((MinTimeRound * i) - remainingMinutes));
                            }
                        }
                    }
                }

                // The rounded TimeSpan becomes fractional hours, so 1:45 gives 1.75.
                extraHoursDecimal = extraHours.TotalHours;
            }
            else
            {
                // Without rounding, the minutes stay as measured: 1:20 gives 1.3333..., which the
                // next step trims.
                extraHoursDecimal = extraHours.TotalHours;
            }

            // Every amount written below has two decimals. Math.Round without a mode rounds
            // midpoints to even. 1.3333 becomes 1.33, so later minute splits work from 1.33 hours
            // (79 minutes), not 80.
            extraHoursDecimal = Math.Round(extraHoursDecimal, 2);

            // Nothing is left to distribute. The deletion at the top has already run, so the
            // records it removed are not replaced.
            if (extraHoursDecimal <= 0)
                return;

            // Maps each applicable type id to the value passed as the last argument of every
            // DbMethods.AddExtraHours call. That value is the country-specific id when byCountry
            // is set, otherwise the literal string "NULL". Every later region decides whether a
            // type applies only by checking membership in this map.
            Dictionary<string, string> typesExtraHoursToAdd = new Dictionary<string, string>();

            DataTable dtTypesExtraHours;
            bool byCountry = false;
            // The type list comes from the first matching source. It is the employee's own types
            // when differentTypeExtraHours is set, or all types when idCountry equals
            // Oids.oidCountry. Otherwise it is the country's types, falling back to all types when
            // the country has none. byCountry is set only when country rows were actually found,
            // and it decides the map values below.
            if (differentTypeExtraHours)
            {
                //get custom types
                dtTypesExtraHours = _logic.DbMethods.GetEmployeesTypeExtraHours(idEmployee);
            }
            else if (idCountry == Oids.oidCountry)
            {
                dtTypesExtraHours = _logic.DbMethods.GetAllTypeExtraHours();
            }
            else
            {
                dtTypesExtraHours = _logic.DbMethods.GetTypeExtraHoursByCountry(idCountry);
                if (dtTypesExtraHours == null || dtTypesExtraHours.Rows.Count == 0)
                {
                    dtTypesExtraHours = _logic.DbMethods.GetAllTypeExtraHours();
                }
                else
                {
                    byCountry = true;
                }
            }

            // A null or empty list leaves the map empty. Every region is then skipped, and only
            // the final leftover log line runs.
            if (dtTypesExtraHours != null && dtTypesExtraHours.Rows.Count != 0)
            {
                for (int i = 0; i < dtTypesExtraHours.Rows.Count; i++)
                {
                    // The id is kept as a string and later compared with the Oids type constants.
                    string idTypeExtraHours = dtTypesExtraHours.Rows[i]["idTypeExtraHours"].ToString();
                    // factor must convert to decimal. Types with a zero or negative factor are
                    // left out of the map, so they can never receive hours.
                    decimal factor = Convert.ToDecimal(dtTypesExtraHours.Rows[i]["factor"]);

                    if (factor > 0)
                    {
                        // Dictionary.Add throws ArgumentException on a repeated idTypeExtraHours,
                        // and this code is outside any try, so each type id must appear only once
                        // in the list.
                        typesExtraHoursToAdd.Add(idTypeExtraHours, byCountry ? dtTypesExtraHours.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL");
                    }
                }
            }

            #region " Add new ExtraHours on TimeBeforeScheduleAsDayOff or after "

            // Day-off shifting, active only with the parameter on and at least one movement. Hours
            // worked across midnight into a neighbouring day that has no schedule are booked on
            // that day as day-off hours. They are taken out of the remainder before any type for
            // date itself is considered.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursOnDayOff) && _logic.Parameters.TimeBeforeOrAfterScheduleAsDayOff && todayMoviments.Rows.Count > 0)
            {
                // Builds the schedule entry on date, then moves it by one day so it lies inside
                // startDay..endDay. An entry that lands before startDay moves to the next day, and
                // one after endDay moves to the previous day. The exit below is anchored the same
                // way.
                DateTime scheduleStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                if (scheduleStart < startDay) scheduleStart = scheduleStart.AddDays(1);
                if (scheduleStart > endDay) scheduleStart = scheduleStart.AddDays(-1);

                DateTime scheduleEnd = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                if (scheduleEnd < startDay) scheduleEnd = scheduleEnd.AddDays(1);
                if (scheduleEnd > endDay) scheduleEnd = scheduleEnd.AddDays(-1);

                // StartEntryHour and StopExitHour are time-of-day values read as durations. With
                // entry at 09:00 and StartEntryHour 00:30, early movements count only before
                // 08:30. With exit at 18:00 and StopExitHour 00:15, late movements count only
                // after 18:15.
                DateTime scheduleStartWithTolerance = scheduleStart.AddHours(-todaySchedule.StartEntryHour.Hour).AddMinutes(-todaySchedule.StartEntryHour.Minute).AddSeconds(-todaySchedule.StartEntryHour.Second);
                DateTime scheduleEndWithTolerance = scheduleEnd.AddHours(todaySchedule.StopExitHour.Hour).AddMinutes(todaySchedule.StopExitHour.Minute).AddSeconds(todaySchedule.StopExitHour.Second);

                // Rows are taken as ordered by time, so the first row is the earliest movement and
                // the last row the latest.
                DateTime firstMoviment = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                DateTime lastMoviment = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);

                // True when work began on the previous calendar day and before the tolerant
                // schedule start.
                if (firstMoviment < date.Date && firstMoviment < scheduleStartWithTolerance)
                {
                    DateTime yesterday = date.AddDays(-1);

                    // The early hours move to yesterday only when yesterday has no schedule. The
                    // out values of HasEmployeeSchedule are not used here.
                    if (!HasEmployeeSchedule(idEmployee, yesterday, out DataTable yesterdaySchedule, out bool yesterdayHoliday, out bool yesterdayWorkingDay))
                    {
                        for (int j = 0; j < todayMoviments.Rows.Count; j++)
                        {
                            DataRow moviment = todayMoviments.Rows[j];
                            DateTime timeMoviment = Convert.ToDateTime(moviment["date"]);
                            string typeMoviment = moviment["movimentType"].ToString();

                            if (timeMoviment < scheduleStartWithTolerance)
                            {
                                // Each entry-type movement (work, extra hours or after break)
                                // before the tolerant start opens a segment. The next row closes
                                // it, whatever that row's type.
                                if (typeMoviment == Oids.oidMovimentsTypeEntryAfterBreak || typeMoviment == Oids.oidMovimentsTypeEntryWork || typeMoviment == Oids.oidMovimentsTypeEntryExtraHours)
                                {
                                    if (j + 1 < todayMoviments.Rows.Count)
                                    {
                                        DateTime timeMovimentOutExtraHours = Convert.ToDateTime(todayMoviments.Rows[j + 1]["date"]);
                                        // The segment is cut at date, so only the part before it
                                        // is booked on yesterday. Example with date at midnight:
                                        // an entry at 22:00 the evening before and a next row at
                                        // 06:00 give 2 hours, not 8.
                                        if (timeMovimentOutExtraHours > date) timeMovimentOutExtraHours = date;
                                        double totalHours = (timeMovimentOutExtraHours - timeMoviment).TotalHours;

                                        if (totalHours > 0)
                                        {
                                            // A segment never books more than what remains.
                                            if (totalHours > extraHoursDecimal) totalHours = extraHoursDecimal;

                                            // Booked on yesterday with the day-off type. The hours
                                            // are sent as text from double.ToString(), which
                                            // formats with the current culture.
                                            _logic.DbMethods.AddExtraHours(yesterday, totalHours.ToString(), Oids.oidTypeExtraHoursOnDayOff, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursOnDayOff]);

                                            extraHoursDecimal -= totalHours;
                                            // Ends the whole method once the remainder is used up,
                                            // so nothing is booked on date itself.
                                            if (extraHoursDecimal <= 0) return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // Mirror case: the last movement falls after the end of date (23:59:59) and after
                // the tolerant schedule end. The hours move only when tomorrow has no schedule.
                if (lastMoviment > date.Date.AddDays(1).AddSeconds(-1) && lastMoviment > scheduleEndWithTolerance)
                {
                    DateTime tomorrow = date.AddDays(1);

                    if (!HasEmployeeSchedule(idEmployee, tomorrow, out DataTable tomorrowSchedule, out bool tomorrowWorkingDay, out bool tomorrowHoliday))
                    {
                        // Walks the movements backwards, so the latest segments are booked first.
                        // Each exit-type movement after the tolerant end pairs with the row just
                        // before it.
                        for (int j = todayMoviments.Rows.Count - 1; j >= 0; j--)
                        {
                            DataRow moviment = todayMoviments.Rows[j];
                            DateTime timeMoviment = Convert.ToDateTime(moviment["date"]);
                            string typeMoviment = moviment["movimentType"].ToString();

                            if (timeMoviment > scheduleEndWithTolerance)
                            {
                                if (typeMoviment == Oids.oidMovimentsTypeExitForBreak || typeMoviment == Oids.oidMovimentsTypeExitWork || typeMoviment == Oids.oidMovimentsTypeExitExtraHours)
                                {
                                    if (j - 1 >= 0)
                                    {
                                        DateTime timeMovimentEntryExtraHours = Convert.ToDateTime(todayMoviments.Rows[j - 1]["date"]);
                                        // The segment start is raised to tomorrow, keeping only
                                        // the part after it. With date at midnight, an entry at
                                        // 20:00 and an exit at 03:00 the next day book 3 hours on
                                        // tomorrow.
                                        if (timeMovimentEntryExtraHours < tomorrow) timeMovimentEntryExtraHours = tomorrow;
                                        double totalHours = (timeMoviment - timeMovimentEntryExtraHours).TotalHours;

                                        if (totalHours > 0)
                                        {
                                            // The same capping and early end as the yesterday loop
                                            // apply, so the remainder never goes below zero here.
                                            if (totalHours > extraHoursDecimal) totalHours = extraHoursDecimal;

                                            _logic.DbMethods.AddExtraHours(tomorrow, totalHours.ToString(), Oids.oidTypeExtraHoursOnDayOff, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursOnDayOff]);

                                            extraHoursDecimal -= totalHours;
                                            if (extraHoursDecimal <= 0) return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region "Adds extrahours by type first by holiday, saturday, sunday or day off"
            // Special-day types take the whole remainder and end the method. On a holiday the
            // weekday switch is skipped entirely, so a holiday that falls on a Saturday never
            // reaches the Saturday type.
            if (isHoliday)
            {
                // The condition reduces to: the holiday type is present and not
                // (ExtraHoursOnHolidaysGoesNormal and haveSchedule). With that parameter on and a
                // schedule present, the hours fall through to the later types.
                if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursHolidays) && (!_logic.Parameters.ExtraHoursOnHolidaysGoesNormal || (_logic.Parameters.ExtraHoursOnHolidaysGoesNormal && !haveSchedule)))
                {
                    if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursHolidays, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursHolidays]);
                    return;
                }
            }
            else
            {
                // Saturday and Sunday follow the holiday rule, each with its own "goes normal"
                // parameter. Other weekdays go straight on.
                switch (date.DayOfWeek)
                {
                    case DayOfWeek.Saturday:
                        if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursSaturdays))
                        {
                            if (!_logic.Parameters.ExtraHoursOnSaturdayGoesNormal || (_logic.Parameters.ExtraHoursOnSaturdayGoesNormal && !haveSchedule))
                            {
                                if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursSaturdays, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursSaturdays]);
                                return;
                            }
                        }
                        break;
                    case DayOfWeek.Sunday:
                        if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursSundays))
                        {
                            if (!_logic.Parameters.ExtraHoursOnSundayGoesNormal || (_logic.Parameters.ExtraHoursOnSundayGoesNormal && !haveSchedule))
                            {
                                if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursSundays, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursSundays]);
                                return;
                            }
                        }
                        break;
                }
            }
            // Day off applies when the day has no schedule and the type is present. It is skipped
            // when TimeBeforeOrAfterScheduleAsDayOff is on, because in that mode day-off hours are
            // booked only by the shifting region above.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursOnDayOff) && !haveSchedule && !_logic.Parameters.TimeBeforeOrAfterScheduleAsDayOff)
            {
                if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursOnDayOff, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursOnDayOff]);
                return;
            }
            #endregion

            #region "Extra Hours Until Quote"

            // Until-limit type: books hours up to a monthly cap taken from the type row's
            // numberHours.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursUntilLimit))
            {
                // Finds the type's row again to read numberHours. Only the first match is used,
                // and a limit of zero or less disables this step.
                DataRow[] limitedExtraHours = dtTypesExtraHours.Select(string.Format("idTypeExtraHours = '{0}'", Oids.oidTypeExtraHoursUntilLimit));
                if (limitedExtraHours.Length != 0)
                {
                    int hourLimit = Convert.ToInt32(limitedExtraHours[0]["numberHours"]);

                    if (hourLimit > 0)
                    {
                        double hoursAdded = 0;
                        DataTable extraHoursEmployeeActual = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, new DateTime(date.Year, date.Month, 1), date.Date.AddSeconds(-1)).Tables[0];  //gets extra hours from day 1 until the end of the previous day
                        for (int j = 0; j < extraHoursEmployeeActual.Rows.Count; j++)
                        {
                            // Every returned row's quantity is added, whatever its type. Each
                            // quantity must convert to double.
                            hoursAdded += Convert.ToDouble(extraHoursEmployeeActual.Rows[j]["quantity"]);
                        }
                        // Three outcomes, for a cap of 40. With 35 already booked and 3 remaining,
                        // the hours fit, so all 3 are booked and the method ends. With 38.5 booked
                        // and 3 remaining, the cap is crossed, so 1.5 are booked and 1.5 go on to
                        // the next types. With 40 or more booked, nothing is booked here.
                        if (hoursAdded < hourLimit)
                        {
                            if (hoursAdded + extraHoursDecimal > hourLimit)
                            {
                                double hourUntilLimit = hourLimit - hoursAdded;
                                if (hourUntilLimit > 0) _logic.DbMethods.AddExtraHours(date, hourUntilLimit.ToString(), Oids.oidTypeExtraHoursUntilLimit, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursUntilLimit]);
                                extraHoursDecimal -= hourUntilLimit;
                            }
                            else
                            {
                                if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursUntilLimit, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursUntilLimit]);
                                return;
                            }
                        }
                    }
                }
            }

            #endregion

            #region "Extra Hours After Limit"

            // After-limit type: once the month's booked hours reach the type's numberHours, the
            // whole remainder is booked under it and the method ends. Below the cap, the hours go
            // on. Unlike the until-limit query, this period ends at date itself rather than at the
            // end of the previous day.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursAfterLimit))
            {
                DataRow[] limitedExtraHours = dtTypesExtraHours.Select(string.Format("idTypeExtraHours = '{0}'", Oids.oidTypeExtraHoursAfterLimit));
                if (limitedExtraHours.Length != 0)
                {
                    int hourLimit = Convert.ToInt32(limitedExtraHours[0]["numberHours"]);
                    if (hourLimit > 0)
                    {
                        double hoursAdded = 0;
                        DataTable extraHoursEmployeeActual = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, new DateTime(date.Year, date.Month, 1), date).Tables[0];
                        for (int j = 0; j < extraHoursEmployeeActual.Rows.Count; j++)
                        {
                            hoursAdded += Convert.ToDouble(extraHoursEmployeeActual.Rows[j]["quantity"]);
                        }

                        if (hoursAdded >= hourLimit)
                        {
                            if (extraHoursDecimal > 0) _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursAfterLimit, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursAfterLimit]);
                            return;
                        }
                    }
                }
            }
            #endregion

            #region "Night Extra Hours"

            // Night hours: the parts of the day's extra segments that overlap the night window are
            // booked as night type and taken from the remainder. Errors here are logged at Debug
            // level and processing continues with the later types.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursNight))
            {
                try
                {
                    // With no movements, the whole method ends here. Daytime, hour-rank and
                    // default types then never receive the remainder.
                    if (todayMoviments == null)
                        return;

                    if (todayMoviments.Rows.Count == 0)
                        return;

                    // The window runs from the night start time on date to the night end time on
                    // the following day, for example 22:00 on date to 06:00 the next day.
                    // Early-morning time on date itself, before the end time, lies outside this
                    // window.
                    DateTime nightInitial = new DateTime(date.Year, date.Month, date.Day, extraHourNightShift.Hour, extraHourNightShift.Minute, extraHourNightShift.Second);

                    DateTime nightFinal = new DateTime(date.Year, date.Month, date.Day, extraHourNightShiftEnd.Hour, extraHourNightShiftEnd.Minute, extraHourNightShiftEnd.Second);
                    nightFinal = nightFinal.AddDays(1);

                    // Schedules other than Oids.oidSchedules are split by segments around the
                    // schedule bounds. Oids.oidSchedules itself uses the last-movement rule in the
                    // else branch.
                    if (todaySchedule.IdSchedules != Oids.oidSchedules)
                    {
                        // minutesExtraHoursToSplit is a minute budget that limits how much of the
                        // segments is examined. It is spent by whole segment length, while
                        // extraHoursDecimal is reduced only by the night part booked. Hours and
                        // Minutes ignore whole days and seconds: 1.33 hours is 1:19:48, giving 79
                        // minutes.
                        TimeSpan extraHoursToSplit = TimeSpan.FromHours(extraHoursDecimal);
                        int minutesExtraHoursToSplit = (extraHoursToSplit.Hours * 60) + extraHoursToSplit.Minutes;

                        // Same anchoring and tolerance as in the day-off region. They are
                        // recomputed here because that region may not have run.
                        DateTime scheduleStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                        if (scheduleStart < startDay) scheduleStart = scheduleStart.AddDays(1);
                        if (scheduleStart > endDay) scheduleStart = scheduleStart.AddDays(-1);

                        DateTime scheduleEnd = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                        if (scheduleEnd < startDay) scheduleEnd = scheduleEnd.AddDays(1);
                        if (scheduleEnd > endDay) scheduleEnd = scheduleEnd.AddDays(-1);

                        DateTime scheduleStartWithTolerance = scheduleStart.AddHours(-todaySchedule.StartEntryHour.Hour).AddMinutes(-todaySchedule.StartEntryHour.Minute).AddSeconds(-todaySchedule.StartEntryHour.Second);
                        DateTime scheduleEndWithTolerance = scheduleEnd.AddHours(todaySchedule.StopExitHour.Hour).AddMinutes(todaySchedule.StopExitHour.Minute).AddSeconds(todaySchedule.StopExitHour.Second);

                        if (todayMoviments != null)
                        {
                            // Walks the movements in order. Some branches advance j once more to
                            // skip a row already used as the other end of a segment.
                            for (int j = 0; j < todayMoviments.Rows.Count; j++)
                            {
                                DateTime timeMoviment = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                // With IgnoreSecondsOfMovements, every movement time used here is
                                // cut to the minute, so 07:59:40 counts as 07:59.
                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                {
                                    timeMoviment = timeMoviment.AddSeconds(-timeMoviment.Second);
                                }

                                string typeMoviment = todayMoviments.Rows[j]["movimentType"].ToString();
                                bool lastMoviment = j == todayMoviments.Rows.Count - 1;

                                // Matches an entry of work or extra hours before the schedule
                                // start. It counts when the entry is before the tolerant start, or
                                // anywhere before the exact start when
                                // ExtraHoursDiscountTolerancePeriod is off. A following row is
                                // required to close the segment. An after-break entry matches no
                                // branch of this walk.
                                if (typeMoviment == Oids.oidMovimentsTypeEntryWork || typeMoviment == Oids.oidMovimentsTypeEntryExtraHours)
                                {
                                    if (j + 1 < todayMoviments.Rows.Count && (timeMoviment < scheduleStartWithTolerance || (timeMoviment < scheduleStart && !_logic.Parameters.ExtraHoursDiscountTolerancePeriod)))
                                    {
                                        DateTime timeMovimentOutExtraHours = Convert.ToDateTime(todayMoviments.Rows[j + 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        {
                                            timeMovimentOutExtraHours = timeMovimentOutExtraHours.AddSeconds(-timeMovimentOutExtraHours.Second);
                                        }

                                        string typeMovimentOutExtraHours = todayMoviments.Rows[j + 1]["movimentType"].ToString();

                                        // The next row is after the schedule start, so the early
                                        // segment runs from the entry to scheduleStart. That row
                                        // is not skipped and is examined on its own in the next
                                        // iteration.
                                        if (timeMovimentOutExtraHours > scheduleStart)
                                        {
                                            // Whole minutes only: a difference of 105.5 minutes
                                            // becomes 105.
                                            int minutesExtraHours = (int)(scheduleStart - timeMoviment).TotalMinutes;
                                            if (minutesExtraHoursToSplit >= minutesExtraHours)
                                            {
                                                // Night overlap of the segment. If the segment
                                                // starts inside the window, hours are booked from
                                                // its start up to the earlier of its end and
                                                // nightFinal. If instead only its end is inside,
                                                // hours are booked from nightInitial to the end.
                                                // Example with a 22:00-06:00 window: an entry at
                                                // 04:30 the next day and a start at 07:00 book 1.5
                                                // hours.
                                                if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    if (scheduleStart < nightFinal)
                                                    {
                                                        var totalEH = scheduleStart - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            // Each booked part is capped at the remainder, and
                                                            // the remainder is floored at zero, so the night
                                                            // total never exceeds what is left.
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (scheduleStart > nightInitial && scheduleStart < nightFinal)
                                                {
                                                    // The segment starts before the window but ends
                                                    // inside it, so only the time from nightInitial on
                                                    // is night time.
                                                    var totalEH = scheduleStart - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                // The whole segment length leaves the budget, not
                                                // just the booked night part.
                                                minutesExtraHoursToSplit -= minutesExtraHours;
                                            }
                                            else
                                            {
                                                // The budget is smaller than the segment. Only its
                                                // first budget minutes, counted from the entry, are
                                                // examined with the same overlap rule. The budget is
                                                // then cleared and the walk over movements stops.
                                                DateTime splittMoviment = timeMoviment.AddMinutes(minutesExtraHoursToSplit);

                                                if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    if (splittMoviment < nightFinal)
                                                    {
                                                        var totalEH = splittMoviment - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                {
                                                    var totalEH = splittMoviment - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                minutesExtraHoursToSplit = 0;
                                                break;
                                            }
                                        }
                                        else if (typeMovimentOutExtraHours == Oids.oidMovimentsTypeExitWork || typeMovimentOutExtraHours == Oids.oidMovimentsTypeExitExtraHours || typeMovimentOutExtraHours == Oids.oidMovimentsTypeExitForBreak)
                                        {
                                            // The next row is an exit at or before the schedule
                                            // start, so the whole entry-exit pair lies before the
                                            // schedule and is measured as one segment. A next row
                                            // of any other type gives no segment.
                                            int minutesExtraHours = (int)(timeMovimentOutExtraHours - timeMoviment).TotalMinutes;
                                            if (minutesExtraHoursToSplit >= minutesExtraHours)
                                            {
                                                if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    if (timeMovimentOutExtraHours < nightFinal)
                                                    {
                                                        var totalEH = timeMovimentOutExtraHours - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (timeMovimentOutExtraHours > nightInitial && timeMovimentOutExtraHours < nightFinal)
                                                {
                                                    var totalEH = timeMovimentOutExtraHours - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                minutesExtraHoursToSplit -= minutesExtraHours;
                                            }
                                            else
                                            {
                                                // Short budget: only the first budget minutes from
                                                // the entry are examined, and then the walk stops.
                                                DateTime splittMoviment = timeMoviment.AddMinutes(minutesExtraHoursToSplit);

                                                if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    if (splittMoviment < nightFinal)
                                                    {
                                                        var totalEH = splittMoviment - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - timeMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                {
                                                    var totalEH = splittMoviment - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                minutesExtraHoursToSplit = 0;
                                                break;
                                            }
                                            // The exit just used is skipped so it is not examined
                                            // again as an exit.
                                            j++;
                                        }
                                    }
                                }
                                else if (typeMoviment == Oids.oidMovimentsTypeExitWork || typeMoviment == Oids.oidMovimentsTypeExitExtraHours)
                                {
                                    // Matches an exit of work or extra hours after the schedule
                                    // end: the tolerant end, or the exact end when
                                    // ExtraHoursDiscountTolerancePeriod is off. It pairs with the
                                    // row before it. Break exits are handled in their own branch
                                    // below.
                                    if (j > 0 && (timeMoviment > scheduleEndWithTolerance || (timeMoviment > scheduleEnd && !_logic.Parameters.ExtraHoursDiscountTolerancePeriod)))
                                    {

                                        DateTime timeMovimentInExtraHours = Convert.ToDateTime(todayMoviments.Rows[j - 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        {
                                            timeMovimentInExtraHours = timeMovimentInExtraHours.AddSeconds(-timeMovimentInExtraHours.Second);
                                        }

                                        string typeMovimentInExtraHours = todayMoviments.Rows[j - 1]["movimentType"].ToString();
                                        // The previous row is before the schedule end, so only
                                        // time after the schedule end counts here.
                                        if (timeMovimentInExtraHours < scheduleEnd)
                                        {
                                            // For the last movement, the segment is taken
                                            // backwards from the exit by the whole budget,
                                            // wherever scheduleEnd lies. minutes therefore equals
                                            // the budget, and this first branch spends all of it.
                                            // Example: a budget of 90 and an exit at 23:30 give
                                            // 22:00-23:30.
                                            if (lastMoviment)
                                            {
                                                DateTime splitt = timeMoviment.AddMinutes(-minutesExtraHoursToSplit);
                                                int minutes = (int)(timeMoviment - splitt).TotalMinutes;

                                                if (minutesExtraHoursToSplit >= minutes)
                                                {
                                                    if (splitt > nightInitial && splitt < nightFinal)
                                                    {
                                                        if (timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - splitt;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var totalEH = nightFinal - splitt;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                    }
                                                    else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - nightInitial;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }

                                                    minutesExtraHoursToSplit -= minutes;
                                                }
                                                else
                                                {
                                                    DateTime splittMoviment = timeMoviment.AddMinutes(-minutesExtraHoursToSplit);

                                                    if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                    {
                                                        if (timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - splittMoviment;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var totalEH = nightFinal - splittMoviment;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                    }
                                                    else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - nightInitial;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }

                                                    minutesExtraHoursToSplit = 0;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise the segment runs from scheduleEnd to the
                                                // exit. Example with a 22:00-06:00 window: end
                                                // 18:00, exit 23:30 and a budget of 330 minutes.
                                                // scheduleEnd is outside the window and the exit
                                                // inside, so 1.5 hours (22:00-23:30) are booked and
                                                // the budget falls to 0.
                                                int minutesExtraHours = (int)(timeMoviment - scheduleEnd).TotalMinutes;
                                                if (minutesExtraHoursToSplit >= minutesExtraHours)
                                                {
                                                    if (scheduleEnd > nightInitial && scheduleEnd < nightFinal)
                                                    {
                                                        if (timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - scheduleEnd;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var totalEH = nightFinal - scheduleEnd;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                    }
                                                    else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - nightInitial;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }

                                                    minutesExtraHoursToSplit -= minutesExtraHours;
                                                }
                                                else
                                                {
                                                    // Short budget: only the last budget minutes before
                                                    // the exit are examined, counting back from it, and
                                                    // then the walk stops.
                                                    DateTime splittMoviment = timeMoviment.AddMinutes(-minutesExtraHoursToSplit);

                                                    if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                    {
                                                        if (timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - splittMoviment;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var totalEH = nightFinal - splittMoviment;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }
                                                    }
                                                    else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - nightInitial;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }

                                                    minutesExtraHoursToSplit = 0;
                                                    break;
                                                }
                                            }
                                        }
                                        else if (typeMovimentInExtraHours == Oids.oidMovimentsTypeEntryWork || typeMovimentInExtraHours == Oids.oidMovimentsTypeEntryExtraHours || typeMovimentInExtraHours == Oids.oidMovimentsTypeEntryAfterBreak)
                                        {
                                            // The previous row is an entry at or after the
                                            // schedule end, so the whole pair is extra time. Other
                                            // previous types give no segment.
                                            int minutesExtraHours = (int)(timeMoviment - timeMovimentInExtraHours).TotalMinutes;
                                            if (minutesExtraHoursToSplit >= minutesExtraHours)
                                            {
                                                if (timeMovimentInExtraHours > nightInitial && timeMovimentInExtraHours < nightFinal)
                                                {
                                                    if (timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - timeMovimentInExtraHours;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - timeMovimentInExtraHours;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    var totalEH = timeMoviment - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                minutesExtraHoursToSplit -= minutesExtraHours;
                                            }
                                            else
                                            {
                                                // Short budget: the last budget minutes before the
                                                // exit, counting back from it, as for the other exit
                                                // segments.
                                                DateTime splittMoviment = timeMoviment.AddMinutes(-minutesExtraHoursToSplit);

                                                if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                {
                                                    if (timeMoviment < nightFinal)
                                                    {
                                                        var totalEH = timeMoviment - splittMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var totalEH = nightFinal - splittMoviment;
                                                        double decimalHours = totalEH.TotalHours;
                                                        if (decimalHours > 0)
                                                        {
                                                            if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                            extraHoursDecimal -= decimalHours;
                                                            if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                            if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                        }
                                                    }
                                                }
                                                else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                {
                                                    var totalEH = timeMoviment - nightInitial;
                                                    double decimalHours = totalEH.TotalHours;
                                                    if (decimalHours > 0)
                                                    {
                                                        if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                        extraHoursDecimal -= decimalHours;
                                                        if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                        if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                    }
                                                }

                                                minutesExtraHoursToSplit = 0;
                                                break;
                                            }
                                            // Skips the row after this exit. The for loop then
                                            // advances again, so that row is not examined.
                                            j++;
                                        }
                                    }
                                }
                                else if (typeMoviment == Oids.oidMovimentsTypeExitForBreak && !removeBreakHour)
                                {
                                    // Break exits are handled only when removeBreakHour is false
                                    // and a return row follows. The break actually taken is
                                    // compared with the matching scheduled break.
                                    if (j + 1 < todayMoviments.Rows.Count)
                                    {
                                        Breaks currentBreak = null;
                                        // Holds the smallest distance seen so far. It starts at
                                        // Int32.MaxValue so the first candidate under 60 minutes
                                        // is accepted.
                                        int tolerance = Int32.MaxValue;

                                        // A single scheduled break is used whatever the time. With
                                        // several, the break whose window holds the exit wins;
                                        // otherwise the one whose start is nearest the exit within
                                        // 60 minutes is used. An empty break list leaves no match.
                                        if (todaySchedule.BreaksList.Count == 1)
                                        {
                                            currentBreak = todaySchedule.BreaksList[0];
                                        }
                                        else
                                        {
                                            for (int bl = 0; bl < todaySchedule.BreaksList.Count; bl++)
                                            {
                                                Breaks breakSchedule = todaySchedule.BreaksList[bl];
                                                DateTime entryHour_break = new DateTime(date.Year, date.Month, date.Day, breakSchedule.EntryHour.Hour, breakSchedule.EntryHour.Minute, breakSchedule.EntryHour.Second);
                                                DateTime stopHour_break = new DateTime(date.Year, date.Month, date.Day, breakSchedule.ExitHour.Hour, breakSchedule.ExitHour.Minute, breakSchedule.ExitHour.Second);

                                                // The break window is built on date from the break's
                                                // entry and exit times. An exit matches when it lies
                                                // between them, inclusive.
                                                if (timeMoviment >= entryHour_break && timeMoviment <= stopHour_break)
                                                {
                                                    currentBreak = breakSchedule;
                                                    break;
                                                }
                                                else
                                                {
                                                    // Absolute distance in minutes between the break
                                                    // start and the exit: 12:50 against a 13:00 start
                                                    // gives 10.
                                                    int toleranceExit = (int)(entryHour_break - timeMoviment).TotalMinutes;
                                                    if (toleranceExit < 0)
                                                    {
                                                        toleranceExit = toleranceExit * -1;
                                                    }

                                                    if (toleranceExit < tolerance)
                                                    {
                                                        if (toleranceExit < 60)
                                                        {
                                                            tolerance = toleranceExit;
                                                            currentBreak = breakSchedule;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // With no matching break nothing is booked for this pair,
                                        // but the return row is still skipped below.
                                        if (currentBreak != null)
                                        {
                                            DateTime timeMovimentBreak = Convert.ToDateTime(todayMoviments.Rows[j + 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            {
                                                timeMovimentBreak = timeMovimentBreak.AddSeconds(-timeMovimentBreak.Second);
                                            }

                                            // Only a break longer than the scheduled Duration is
                                            // examined. A break within its duration books nothing
                                            // here.
                                            if ((timeMovimentBreak - timeMoviment) > new TimeSpan(currentBreak.Duration.Hour, currentBreak.Duration.Minute, currentBreak.Duration.Second))
                                            {
                                                var entryHour_Break = new DateTime(date.Year, date.Month, date.Day, currentBreak.EntryHour.Hour, currentBreak.EntryHour.Minute, currentBreak.EntryHour.Second);
                                                var stopHour_Break = new DateTime(date.Year, date.Month, date.Day, currentBreak.ExitHour.Hour, currentBreak.ExitHour.Minute, currentBreak.ExitHour.Second);

                                                // Leaving after the scheduled break start: the time
                                                // from that start to the exit is extra. The same
                                                // overlap, budget and stop rules apply as for the
                                                // other segments.
                                                if (timeMoviment > entryHour_Break)
                                                {
                                                    int minutesExtraHours = (int)(timeMoviment - entryHour_Break).TotalMinutes;
                                                    if (minutesExtraHoursToSplit >= minutesExtraHours)
                                                    {
                                                        if (entryHour_Break > nightInitial && entryHour_Break < nightFinal)
                                                        {
                                                            if (timeMoviment < nightFinal)
                                                            {
                                                                var totalEH = timeMoviment - entryHour_Break;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var totalEH = nightFinal - entryHour_Break;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                        }
                                                        else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - nightInitial;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }

                                                        minutesExtraHoursToSplit -= minutesExtraHours;
                                                    }
                                                    else
                                                    {
                                                        // Short budget: the last budget minutes before the
                                                        // exit are examined, and then the walk stops.
                                                        DateTime splittMoviment = timeMoviment.AddMinutes(-minutesExtraHoursToSplit);

                                                        if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                        {
                                                            if (timeMoviment < nightFinal)
                                                            {
                                                                var totalEH = timeMoviment - splittMoviment;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var totalEH = nightFinal - splittMoviment;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                        }
                                                        else if (timeMoviment > nightInitial && timeMoviment < nightFinal)
                                                        {
                                                            var totalEH = timeMoviment - nightInitial;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }

                                                        minutesExtraHoursToSplit = 0;
                                                        break;
                                                    }
                                                }

                                                // Returning before the scheduled break end: the time
                                                // from the return to that end is extra. This is
                                                // checked even after the part above has been booked,
                                                // as long as the walk did not stop.
                                                if (timeMovimentBreak < stopHour_Break)
                                                {
                                                    int minutesExtraHours = (int)(stopHour_Break - timeMovimentBreak).TotalMinutes;
                                                    if (minutesExtraHoursToSplit >= minutesExtraHours)
                                                    {
                                                        if (timeMovimentBreak > nightInitial && timeMovimentBreak < nightFinal)
                                                        {
                                                            if (stopHour_Break < nightFinal)
                                                            {
                                                                var totalEH = stopHour_Break - timeMovimentBreak;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var totalEH = nightFinal - timeMovimentBreak;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                        }
                                                        else if (stopHour_Break > nightInitial && stopHour_Break < nightFinal)
                                                        {
                                                            var totalEH = stopHour_Break - nightInitial;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }

                                                        minutesExtraHoursToSplit -= minutesExtraHours;
                                                    }
                                                    else
                                                    {
                                                        // Short budget: only the first budget minutes after
                                                        // the return are examined, and then the walk stops.
                                                        DateTime splittMoviment = timeMovimentBreak.AddMinutes(minutesExtraHoursToSplit);

                                                        if (timeMovimentBreak > nightInitial && timeMovimentBreak < nightFinal)
                                                        {
                                                            if (splittMoviment < nightFinal)
                                                            {
                                                                var totalEH = splittMoviment - timeMovimentBreak;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var totalEH = nightFinal - timeMovimentBreak;
                                                                double decimalHours = totalEH.TotalHours;
                                                                if (decimalHours > 0)
                                                                {
                                                                    if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                    extraHoursDecimal -= decimalHours;
                                                                    if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                    if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                                }
                                                            }
                                                        }
                                                        else if (splittMoviment > nightInitial && splittMoviment < nightFinal)
                                                        {
                                                            var totalEH = splittMoviment - nightInitial;
                                                            double decimalHours = totalEH.TotalHours;
                                                            if (decimalHours > 0)
                                                            {
                                                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                                                extraHoursDecimal -= decimalHours;
                                                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                                                if (decimalHours > 0) _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                                            }
                                                        }

                                                        minutesExtraHoursToSplit = 0;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // The return row is consumed here whether or not a break
                                        // matched.
                                        j++;
                                    }
                                }

                                // Once the budget is spent, no further movement is examined.
                                if (minutesExtraHoursToSplit <= 0)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // For Oids.oidSchedules, the night part is the time between nightInitial
                        // and the last movement, capped at the remainder, with no schedule bounds.
                        DateTime lastMoviment = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);
                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                        {
                            lastMoviment = lastMoviment.AddSeconds(-lastMoviment.Second);
                        }

                        if (lastMoviment > nightInitial)
                        {
                            var totalEH = lastMoviment - nightInitial;
                            double decimalHours = totalEH.TotalHours;
                            if (decimalHours > 0)
                            {
                                if (decimalHours > extraHoursDecimal) decimalHours = extraHoursDecimal;

                                extraHoursDecimal -= decimalHours;
                                if (extraHoursDecimal < 0) extraHoursDecimal = 0;

                                // Time past nightFinal is not night: it is removed from the booked
                                // part and handed back to the remainder. Example with a
                                // 22:00-06:00 window and the last movement at 07:30 the next day.
                                // With a remainder of 10, 9.5 is taken and 1.5 handed back, so 8
                                // night hours are booked and 2 remain.
                                if (lastMoviment > nightFinal)
                                {
                                    var totalEHNight = lastMoviment - nightFinal;
                                    double decimalHoursNight = totalEHNight.TotalHours;

                                    decimalHours -= decimalHoursNight;

                                    // The cap is applied before the hand-back. With a remainder of
                                    // 3 in the same example, 3 is taken, 1.5 is handed back, and
                                    // only 1.5 is booked.
                                    extraHoursDecimal += decimalHoursNight;
                                }

                                if (decimalHours > 0)
                                {
                                    _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursNight, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursNight]);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Night errors are logged at Debug level with the account prefix. The
                    // remainder as it stood when the error occurred goes on to the later types.
                    Shared.Log.Debug((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "Error process night extra hours: " + ex.Message, ex);
                }
            }
            #endregion

            #region "Regular extra hour by hour"

            // Hour-rank types split by amount, not by time. Hours beyond two go to the third-hour
            // type, then hours beyond one go to the second-hour type. Example: 3.5 books 1.5 as
            // third and 1.0 as second, leaving 1.0. Without the third-hour type, the same 3.5
            // books 2.5 as second.
            if (extraHoursDecimal > 2 && typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursThirdExtraHour))
            {
                double thirdExtraHour = extraHoursDecimal - 2;
                if (thirdExtraHour > 0)
                    _logic.DbMethods.AddExtraHours(date, thirdExtraHour.ToString(), Oids.oidTypeExtraHoursThirdExtraHour, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursThirdExtraHour]);

                // Leaves exactly 2 in the remainder.
                extraHoursDecimal -= thirdExtraHour;
            }

            if (extraHoursDecimal > 1 && typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursSecondExtraHour))
            {
                double secondExtraHour = extraHoursDecimal - 1;
                if (secondExtraHour > 0)
                    _logic.DbMethods.AddExtraHours(date, secondExtraHour.ToString(), Oids.oidTypeExtraHoursSecondExtraHour, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursSecondExtraHour]);

                // Leaves exactly 1 for the daytime, first-hour or default types.
                extraHoursDecimal -= secondExtraHour;
            }
            #endregion

            #region "Normal Extra Hours During Day Time"

            // Daytime type: the remainder, minus any time after the night start, is booked as day
            // hours.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursDay))
            {
                try
                {
                    // With no movements, the method ends without booking the remainder, so
                    // first-hour and default are skipped.
                    if (todayMoviments == null)
                        return;

                    if (todayMoviments.Rows.Count == 0)
                        return;

                    DateTime lastMoviment = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);
                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                    {
                        lastMoviment = lastMoviment.AddSeconds(-lastMoviment.Second);
                    }

                    // Only the night start on date is used here; the night end plays no part.
                    DateTime nightTime = new DateTime(date.Year, date.Month, date.Day, extraHourNightShift.Hour, extraHourNightShift.Minute, extraHourNightShift.Second);

                    // With the last movement at or before the night start, all remaining time is
                    // daytime. The whole remainder is booked and the method ends.
                    if (lastMoviment <= nightTime)
                    {
                        if (extraHoursDecimal > 0)
                            _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursDay, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursDay]);

                        return;
                    }

                    var totalEH = lastMoviment - nightTime;
                    // With the night type present, night time was already taken out above, so day
                    // takes the whole remainder. Without it, the time after the night start is
                    // held back for the types below. Example without the night type: remainder 3,
                    // night start 22:00 and last movement 23:30 book 1.5 day hours, and 1.5 go on.
                    double decimalHours = typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursNight) ? extraHoursDecimal : extraHoursDecimal - totalEH.TotalHours;
                    if (decimalHours > 0)
                    {
                        _logic.DbMethods.AddExtraHours(date, decimalHours.ToString(), Oids.oidTypeExtraHoursDay, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursDay]);

                        // Only the booked part leaves the remainder. A result of zero or less
                        // books nothing and leaves the remainder as it was.
                        extraHoursDecimal -= decimalHours;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged at Debug level, and the remainder goes on to the
                    // first-hour or default type.
                    Shared.Log.Debug((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "Error process daily extra hours: " + ex.Message, ex);
                }
            }

            #endregion

            #region "First Extra Hour by default"
            // The first-hour type takes whatever remains and ends the method. The default type is
            // used only when the first-hour type is absent.
            if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursFirstExtraHour))
            {
                if (extraHoursDecimal > 0)
                    _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursFirstExtraHour, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursFirstExtraHour]);
                return;
            }
            else if (typesExtraHoursToAdd.ContainsKey(Oids.oidTypeExtraHoursDefault))
            {
                if (extraHoursDecimal > 0)
                    _logic.DbMethods.AddExtraHours(date, extraHoursDecimal.ToString(), Oids.oidTypeExtraHoursDefault, idEmployee, typesExtraHoursToAdd[Oids.oidTypeExtraHoursDefault]);
                return;
            }
            #endregion
            // Reached only when neither the first-hour nor the default type applies. The line is
            // logged at Info level even when the remainder is zero.
            Shared.Log.Info(($"There are {extraHoursDecimal} extraHours that not be contabelized for employee {idEmployee} on day {Utils.DateTimeToString(date)}!"));
        }//end AddExtraHours

    }
}
