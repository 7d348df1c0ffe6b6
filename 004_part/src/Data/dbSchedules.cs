using System;
using System.Data;

namespace Data
{
    public partial class dbSchedules
    {
        private readonly dbHelper db;

        public dbSchedules(dbHelper db)
        {
            this.db = db;
        }

        // listIdEmployees: comma-separated ids; the meal allowances of their work resumes in the period
        public DataTable GetWorkResumeMealAllowanceTotal(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return db.Fill(@"select e.idEmployees, e.number, e.name, sum(w.mealAllowance) as mealAllowance from workResume w join employees e on e.idEmployees = w.idEmployees
                where w.idEmployees = any(string_to_array(@p0, ',')) and w.date between @p1 and @p2 group by e.idEmployees, e.number, e.name order by e.number", listIdEmployees, startDate, endDate);
        }

        public DataTable GetSchedules(string idSchedules)
        {
            return db.Fill("select * from schedules where idSchedules = @p0", idSchedules);
        }

        public DataTable GetSchedulesBreaks(string idSchedules)
        {
            return db.Fill("select * from schedulesBreaks where idSchedules = @p0 order by exitHour", idSchedules);
        }

        // the schedule of the employee's profile for that day, from the profile's month schedule
        public DataTable GetEmployeeScheduleByDate(string idEmployees, DateTime date)
        {
            return db.Fill(@"select s.* from employees e
                join profileMonthSchedules p on p.idProfile = e.idProfile and p.year = @p1 and p.month = @p2
                join monthSchedules m on m.idMonthSchedules = p.idMonthSchedules
                join schedules s on s.idSchedules = (array[m.day1, m.day2, m.day3, m.day4, m.day5, m.day6, m.day7, m.day8, m.day9, m.day10, m.day11, m.day12, m.day13, m.day14, m.day15, m.day16, m.day17, m.day18, m.day19, m.day20, m.day21, m.day22, m.day23, m.day24, m.day25, m.day26, m.day27, m.day28, m.day29, m.day30, m.day31])[@p3]
                where e.idEmployees = @p0", idEmployees, date.Year, date.Month, date.Day);
        }

        public DataTable GetHolidays(DateTime startDate, DateTime endDate)
        {
            return db.Fill("select * from holidays where date between @p0::date and @p1::date order by date", startDate, endDate);
        }
    }
}
