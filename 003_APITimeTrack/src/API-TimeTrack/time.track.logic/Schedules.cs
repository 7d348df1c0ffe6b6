/*
 * Loads one stored daily schedule and its breaks through the data layer of a Logic. The Schedules
 * constructor reads the first row that GetSchedules returns for the id and converts each column to
 * a time or a flag. It does not read the breaks, so BreaksList stays empty until
 * LoadScheduleBreaks is called; that method refills the list from GetSchedulesBreaks, one Breaks
 * per row. The Logic passed in is kept only for that later call.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace time.track.logic
{
    // a daily schedule as stored; times of day are DateTimes whose date part means nothing
    public class Schedules
    {
        private readonly Logic _logic;

        public string IdSchedules { get; }
        /// <summary>
        /// Only EntryHour and ExitHour can be set after loading, so a caller may shift the
        /// schedule's entry and exit while every tolerance and fixed period keeps its stored value.
        /// </summary>
        public DateTime EntryHour { get; set; }
        public DateTime ExitHour { get; set; }
        // tolerances before and after the entry and the exit
        public DateTime StartEntryHour { get; }
        public DateTime StopEntryHour { get; }
        public DateTime StartExitHour { get; }
        public DateTime StopExitHour { get; }
        public DateTime MinWorkHours { get; }
        // the periods of the day the employee must be in, when on
        public bool Fixed1 { get; }
        public DateTime FixedStart1 { get; }
        public DateTime FixedStop1 { get; }
        public bool Fixed2 { get; }
        public DateTime FixedStart2 { get; }
        public DateTime FixedStop2 { get; }
        // the hour at which the schedule's day begins, on the day before when StartPreviousDay
        public DateTime HourToChangeDaySchedule { get; }
        public bool StartPreviousDay { get; }

        public List<Breaks> BreaksList { get; } = new List<Breaks>();

        public Schedules(Logic logic, string idSchedules)
        {
            _logic = logic;
            IdSchedules = idSchedules;
            // Only the first row for the id is read. An id with no stored schedule gives an empty
            // table, and the Rows[0] indexer then throws IndexOutOfRangeException.
            DataRow row = logic.DbMethods.GetSchedules(idSchedules).Rows[0];
            // Each Convert.ToDateTime or Convert.ToBoolean call here throws InvalidCastException
            // on a database null, so every one of these columns must hold a value.
            EntryHour = Convert.ToDateTime(row["entryHour"]);
            ExitHour = Convert.ToDateTime(row["exitHour"]);
            StartEntryHour = Convert.ToDateTime(row["startEntryHour"]);
            StopEntryHour = Convert.ToDateTime(row["stopEntryHour"]);
            StartExitHour = Convert.ToDateTime(row["startExitHour"]);
            StopExitHour = Convert.ToDateTime(row["stopExitHour"]);
            MinWorkHours = Convert.ToDateTime(row["minWorkHours"]);
            Fixed1 = Convert.ToBoolean(row["fixed1"]);
            FixedStart1 = Convert.ToDateTime(row["fixedStart1"]);
            FixedStop1 = Convert.ToDateTime(row["fixedStop1"]);
            Fixed2 = Convert.ToBoolean(row["fixed2"]);
            FixedStart2 = Convert.ToDateTime(row["fixedStart2"]);
            FixedStop2 = Convert.ToDateTime(row["fixedStop2"]);
            HourToChangeDaySchedule = Convert.ToDateTime(row["hourToChangeDay"]);
            StartPreviousDay = Convert.ToBoolean(row["startPreviousDay"]);
        }

        public void LoadScheduleBreaks()
        {
            // Clearing first lets the method be called again to reload the breaks without doubling
            // them; the breaks keep the order in which GetSchedulesBreaks returns them.
            BreaksList.Clear();
            foreach (DataRow row in _logic.DbMethods.GetSchedulesBreaks(IdSchedules).Rows)
                BreaksList.Add(new Breaks(row));
        }
    }

    // a break of a schedule: the employee exits at ExitHour and enters again at EntryHour
    public class Breaks
    {
        public DateTime ExitHour { get; }
        public DateTime EntryHour { get; }
        public DateTime StartEntryHour { get; }
        public DateTime StopEntryHour { get; }
        public DateTime StartExitHour { get; }
        public DateTime StopExitHour { get; }
        public DateTime Duration { get; }

        /// <summary>
        /// The same rule as for the schedule applies: all seven columns must be non-null, or the
        /// conversion throws, and the order of the reads does not matter.
        /// </summary>
        public Breaks(DataRow row)
        {
            StopEntryHour = Convert.ToDateTime(row["stopEntryHour"]);
            StartExitHour = Convert.ToDateTime(row["startExitHour"]);
            Duration = Convert.ToDateTime(row["duration"]);
            ExitHour = Convert.ToDateTime(row["exitHour"]);
            EntryHour = Convert.ToDateTime(row["entryHour"]);
            StartEntryHour = Convert.ToDateTime(row["startEntryHour"]);
            StopExitHour = Convert.ToDateTime(row["stopExitHour"]);
        }
    }
}
