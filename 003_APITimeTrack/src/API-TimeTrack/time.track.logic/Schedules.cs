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
        public DateTime EntryHour { get; }
        public DateTime ExitHour { get; }
        // tolerance before the entry
        public DateTime StartEntryHour { get; }
        // tolerance after the exit
        public DateTime StopExitHour { get; }
        // the hour at which the schedule's day begins, on the day before when StartPreviousDay
        public DateTime HourToChangeDaySchedule { get; }
        public bool StartPreviousDay { get; }

        public List<Breaks> BreaksList { get; } = new List<Breaks>();

        public Schedules(Logic logic, string idSchedules)
        {
            _logic = logic;
            IdSchedules = idSchedules;
            DataRow row = logic.DbMethods.GetSchedules(idSchedules).Rows[0];
            EntryHour = Convert.ToDateTime(row["entryHour"]);
            ExitHour = Convert.ToDateTime(row["exitHour"]);
            StartEntryHour = Convert.ToDateTime(row["startEntryHour"]);
            StopExitHour = Convert.ToDateTime(row["stopExitHour"]);
            HourToChangeDaySchedule = Convert.ToDateTime(row["hourToChangeDay"]);
            StartPreviousDay = Convert.ToBoolean(row["startPreviousDay"]);
        }

        public void LoadScheduleBreaks()
        {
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
        public DateTime StopExitHour { get; }

        public Breaks(DataRow row)
        {
            ExitHour = Convert.ToDateTime(row["exitHour"]);
            EntryHour = Convert.ToDateTime(row["entryHour"]);
            StartEntryHour = Convert.ToDateTime(row["startEntryHour"]);
            StopExitHour = Convert.ToDateTime(row["stopExitHour"]);
        }
    }
}
