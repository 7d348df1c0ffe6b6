using System;
using System.Data;

namespace time.track.logic
{
    public partial class Core
    {
        // a time of day of the schedule placed on the day [startDay, endDay]
        private static DateTime OnDay(DateTime time, DateTime startDay, DateTime endDay)
        {
            DateTime onDay = startDay.Date + time.TimeOfDay;
            if (onDay < startDay) onDay = onDay.AddDays(1);
            if (onDay > endDay) onDay = onDay.AddDays(-1);
            return onDay;
        }

        private DataTable AbsencesCovering(string idEmployee, DateTime start, DateTime end)
        {
            return _logic.Parameters.AbsenceInNotApprove
                ? _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, start, end)
                : _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, start, end);
        }

        // before the day is computed again, the late and fault absences that the computation added and no person approved go
        public void removeFaultToAbsences(string idEmployee, DateTime startDay, DateTime endDay, DateTime date, bool isento, DataTable dtEmployee, bool noEffectiveWork)
        {
            _logic.DbMethods.DelEmployeeAbsencesByReasons(idEmployee, startDay, endDay, Oids.oidReasonsLate + "," + Oids.oidReasonsFault + "," + Oids.oidReasonsFaultFixedSchedule);
        }

        // the schedule's break whose window (its exit less the tolerance to its entry with the tolerance) holds the movement, or null
        public Breaks GetCorrectBreak(Schedules schedule, DateTime moviment, DateTime date, DateTime startDay, DateTime endDay)
        {
            if (schedule.BreaksList.Count == 0)
                schedule.LoadScheduleBreaks();
            foreach (Breaks breaks in schedule.BreaksList)
            {
                DateTime exit = OnDay(breaks.ExitHour, startDay, endDay).Add(-breaks.StartExitHour.TimeOfDay);
                DateTime entry = OnDay(breaks.EntryHour, startDay, endDay).Add(breaks.StopEntryHour.TimeOfDay);
                if (moviment >= exit && moviment <= entry)
                    return breaks;
            }
            return null;
        }

        // a fault absence: the whole scheduled day, or the missing time at the end of it (before the late absences already applied)
        public void addFaultToAbsences(string idEmployee, DateTime date, bool allDay, TimeSpan time, DateTime startDay, DateTime endDay, DataTable todayMoviments,
            DataTable dtSchedule, Schedules todaySchedule, DataTable dtLateTimeAbsencesApplied)
        {
            DateTime entry = OnDay(todaySchedule.EntryHour, startDay, endDay);
            DateTime exit = OnDay(todaySchedule.ExitHour, startDay, endDay);
            if (exit <= entry) exit = exit.AddDays(1);
            DateTime start = allDay ? entry : exit - time, end = exit;
            foreach (DataRow applied in dtLateTimeAbsencesApplied.Rows)
            {
                if (!allDay && (DateTime)applied["start"] < end && (DateTime)applied["stop"] > start)
                {
                    end = (DateTime)applied["start"];
                    start = end - time;
                }
            }
            if (end <= start || AbsencesCovering(idEmployee, start.AddMinutes(10), end.AddMinutes(-10)).Rows.Count > 0)
                return;
            TimeSpan duration = end - start;
            string msgError = "";
            _logic.DbMethods.addEmployeeAbsences(idEmployee, start, end, allDay ? 0 : 1, Oids.oidReasonsFault, string.Empty, _logic.Parameters.AutomaticApproveSystemFaults,
                (int)duration.TotalHours, duration.Minutes, "", ref msgError, _logic.Parameters.AutomaticApproveSystemFaults);
        }

        // the time of the day's absences
        public TimeSpan GetTotalAbsencesForDay(string idEmployee, DateTime startDay, DateTime endDay)
        {
            TimeSpan total = TimeSpan.Zero;
            foreach (DataRow row in _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDay, endDay).Rows)
                total += new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);
            return total;
        }

        // an exempt week is settled on its Sunday: what the week's resumes fall short of the schedule's weekly hours (less its tolerance)
        // is a fault, what they pass it by is extra hours
        public void CheckAbsencesAndExtraHoursOnWeekSchedule(string idEmployee, DateTime date, DataTable dtSchedule, DataTable dtEmployee)
        {
            if (date.DayOfWeek != DayOfWeek.Sunday || dtSchedule == null || dtSchedule.Rows.Count == 0)
                return;
            DateTime weekHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWeekWorkHours"]);
            double expected = (weekHours.Day - 1) * 24 * 60 + weekHours.TimeOfDay.TotalMinutes;
            double tolerance = Convert.ToDateTime(dtSchedule.Rows[0]["toleranceWeekIsento"]).TimeOfDay.TotalMinutes;
            double worked = 0;
            foreach (DataRow row in _logic.DbMethods.GetWorkResume(date.Date.AddDays(-6), date.Date.AddDays(1).AddSeconds(-1), idEmployee).Rows)
                worked += Convert.ToDateTime(row["effectiveWorkHours"]).TimeOfDay.TotalMinutes;

            if (worked < expected - tolerance)
            {
                TimeSpan missing = TimeSpan.FromMinutes(expected - worked);
                string msgError = "";
                _logic.DbMethods.addEmployeeAbsences(idEmployee, date.Date, date.Date.AddDays(1).AddSeconds(-1), 1, Oids.oidReasonsFault, string.Empty,
                    _logic.Parameters.AutomaticApproveSystemFaults, (int)missing.TotalHours, missing.Minutes, "", ref msgError, _logic.Parameters.AutomaticApproveSystemFaults);
            }
            else if (worked > expected + tolerance)
            {
                _logic.DbMethods.AddExtraHours(date, Math.Round((worked - expected) / 60, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Oids.oidTypeExtraHoursDefault, idEmployee, "NULL");
            }
        }
    }
}
