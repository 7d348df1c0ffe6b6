/*
 * Tests Core.saveWorkResume by storing a day's movements for an employee seeded by
 * PortalClient.Employee, computing the day, and reading what it wrote to workResume,
 * employeesAbsences and employeesExtraHours. SaveDay switches the named parameters on only for the
 * length of one computation. It also derives the worked, expected, break and extra times that are
 * passed in with the movements. Each test uses its own employee number, so the rows of one test
 * don't count in another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    // Core.saveWorkResume on a 09:00-18:00 day (8 h, a 13:00-14:00 break of 1 h), as the daily computation calls it
    public class WorkResumeTests
    {
        private static readonly Data.dbHelper Db = PortalClient.Db;
        private static readonly DateTime Day = new DateTime(2026, 4, 8);

        // the day's movements (entry, exit to break, entry from break, exit) stored and the day computed with the given parameters
        private static bool SaveDay(string idEmployee, string idSchedule, DateTime day, double[] hours, params string[] parameters)
        {
            // Each named parameter is stored with the value '1' for this computation only. The
            // finally block deletes the parameters again, even when the computation throws.
            foreach (string name in parameters)
                Db.Execute("insert into parameters (name, value) values (@p0, '1')", name);
            try
            {
                var logic = PortalClient.Logic;
                string[] types = { Oids.oidMovimentsTypeEntryWork, Oids.oidMovimentsTypeExitForBreak, Oids.oidMovimentsTypeEntryAfterBreak, Oids.oidMovimentsTypeExitWork };
                // The movement types follow the order of the hours. Hours are counted from
                // midnight of the day, so 9.5 means 09:30.
                for (int i = 0; i < hours.Length; i++)
                    logic.DbMethods.addMoviment(day.AddHours(hours[i]), idEmployee, types[i], Oids.oidDevices, "", Oids.oidUsers, "", "0", "", "", true, true, false, true, 0, false, "");
                // endDay is the last second of the day. Movements and existing resumes are read
                // over this range.
                DateTime endDay = day.AddDays(1).AddSeconds(-1);
                DataTable moviments = logic.DbMethods.GetMovimentsFromIntervalByEmp(new List<string> { idEmployee }, day, endDay);
                moviments.Columns.Add("ignoreToBreakTime", typeof(bool));
                moviments.Columns.Add("ignoreMove", typeof(bool));
                // Worked time is the morning span plus the afternoon span. For 9, 13, 14 and 23
                // that is 4 h + 9 h = 13 h. Expected time is 0 when the schedule is
                // Oids.oidSchedules, otherwise the 8 h of the seeded schedule.
                TimeSpan worked = TimeSpan.FromHours(hours[1] - hours[0] + hours[3] - hours[2]), expected = TimeSpan.FromHours(idSchedule == Oids.oidSchedules ? 0 : 8);
                // Extra time is the worked time above the expected time, never negative. With 13 h
                // worked and 8 h expected it is 5 h.
                TimeSpan extra = worked > expected ? worked - expected : TimeSpan.Zero;
                // The planned break is passed as 1 h and the taken break as the gap between the
                // second and third movements. The value returned by saveWorkResume tells whether
                // the day was saved.
                return logic.Core.saveWorkResume("0", logic.DbMethods.GetWorkResume(day, endDay, idEmployee), idEmployee, day, idSchedule, false, false, false, false,
                    expected, worked, TimeSpan.FromHours(1), TimeSpan.FromHours(hours[2] - hours[1]), extra, "", Oids.oidWorkInformationDefault, false, false, new DateTime(1800, 1, 1),
                    false, moviments, false, false, day, endDay, logic.DbMethods.GetSchedules(idSchedule), false, worked, logic.DbMethods.getEmployee(idEmployee, false), TimeSpan.Zero,
                    false, new DateTime(1800, 1, 1), false, false, logic.DbMethods.GetSchedulesBreaks(idSchedule), new Schedules(logic, idSchedule));
            }
            finally
            {
                Db.Execute("delete from parameters where name = any(@p0)", (object)parameters);
            }
        }

        private static string Absences(string idEmployee) =>
            Db.Scalar("select string_agg(r.name || ' ' || to_char(a.startDate, 'HH24:MI') || '-' || to_char(a.endDate, 'HH24:MI'), ', ' order by a.startDate) from employeesAbsences a join reasons r using (idReasons) where a.idEmployees = @p0", idEmployee)?.ToString();

        private static string ExtraHours(string idEmployee) =>
            Db.Scalar("select string_agg(t.name || ' ' || e.quantity, ', ' order by t.name) from employeesExtraHours e join typeExtraHours t using (idTypeExtraHours) where e.idEmployees = @p0", idEmployee)?.ToString();

        [Fact]
        public void NormalDayStoresOneResumeWithItsHours()
        {
            string employee = PortalClient.Employee(401, Day, out string schedule);
            Assert.True(SaveDay(employee, schedule, Day, new[] { 9.0, 13.0, 14.0, 18.0 }));
            DataRow resume = Db.Fill("select * from workResume where idEmployees = @p0", employee).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { schedule, "08:00", "08:00", "01:00", "00:00", false, false },
                new[] { resume["idSchedules"], Hour(resume["expectedWorkHours"]), Hour(resume["effectiveWorkHours"]), Hour(resume["breakTime"]), resume["extraHoursText"], resume["late"], resume["fault"] });
            Assert.Equal("", Absences(employee));
            Assert.Equal("", ExtraHours(employee));
        }

        /// <summary>
        /// Only the time of day of a stored time value is compared.
        /// </summary>
        private static string Hour(object time) => Convert.ToDateTime(time).ToString("HH:mm");

        [Fact]
        public void LateEntryAddsALateAbsenceWhenTheParameterAsks()
        {
            string employee = PortalClient.Employee(402, Day, out string schedule);
            // Entry at 09:30 against a 09:00 schedule. Without the parameter, no absence is
            // stored.
            SaveDay(employee, schedule, Day, new[] { 9.5, 13.0, 14.0, 18.0 });
            Assert.Equal("", Absences(employee));
            // The day is cleared so the second computation starts from no resume and no movements.
            Db.Execute("delete from workResume where idEmployees = @p0; delete from moviments where idEmployees = @p0", employee);
            SaveDay(employee, schedule, Day, new[] { 9.5, 13.0, 14.0, 18.0 }, "FaultInCaseOfLateEntryOrEarlyExit");
            // With the parameter, the late half hour from the planned entry to the real one
            // becomes an absence.
            Assert.Equal("Atraso 09:00-09:30", Absences(employee));
        }

        [Fact]
        public void BreakLongerThanItsDurationAddsAFaultWhenTheParameterAsks()
        {
            string employee = PortalClient.Employee(403, Day, out string schedule);
            // The break runs from 13:00 to 14:30 against a 1 h duration. Worked time is still 4 h
            // + 4 h = 8 h, and only the extra 14:00-14:30 is stored as an absence.
            SaveDay(employee, schedule, Day, new[] { 9.0, 13.0, 14.5, 18.5 }, "AddAbsenceIfBreakLongerThanDuration");
            Assert.Equal("Falta 14:00-14:30", Absences(employee));
        }

        [Fact]
        public void ExtraHoursAfterTheExitAreSplitByType()
        {
            string employee = PortalClient.Employee(404, Day, out string schedule);
            SaveDay(employee, schedule, Day, new[] { 9.0, 13.0, 14.0, 23.0 });
            // Exit at 23:00 gives 13 h worked against 8 h expected, so 5 h of extra time is stored
            // as text.
            Assert.Equal("05:00", Db.Scalar("select extraHoursText from workResume where idEmployees = @p0", employee));
            Assert.Equal("FirstExtraHour 1, Night 1, Nocturnal 1, SecondExtraHour 1, ThirdExtraHour 2", ExtraHours(employee));

            string dayOff = PortalClient.Employee(405, Day, out _);
            // The day is computed with Oids.oidSchedules, so 0 h are expected and all 8 h worked
            // are extra, stored under the day-off type.
            SaveDay(dayOff, Oids.oidSchedules, Day, new[] { 9.0, 13.0, 14.0, 18.0 });
            Assert.Equal("OnDayOff 8", ExtraHours(dayOff));

            string nightAndDay = PortalClient.Employee(407, Day, out schedule);
            // Switches this employee to their own extra-hour types, with the night and day types
            // and their factors. The same 5 extra hours are then split into 4 day hours and 1
            // night hour.
            Db.Execute("update employees set differentTypeExtraHours = true where idEmployees = @p0; insert into employeesTypeExtraHours (idEmployees, idTypeExtraHours, factor) values (@p0, @p1, 1.5), (@p0, @p2, 1.25)",
                nightAndDay, Oids.oidTypeExtraHoursNight, Oids.oidTypeExtraHoursDay);
            SaveDay(nightAndDay, schedule, Day, new[] { 9.0, 13.0, 14.0, 23.0 });
            Assert.Equal("Day 4, Night 1", ExtraHours(nightAndDay));
        }

        [Fact]
        public void DayInTheFutureIsNotSaved()
        {
            string employee = PortalClient.Employee(406, Day, out string schedule);
            // The date two days after today is computed while this employee's plan covers only
            // Day. The call must return false and store no resume.
            Assert.False(SaveDay(employee, schedule, DateTime.Today.AddDays(2), new[] { 9.0, 13.0, 14.0, 18.0 }));
            Assert.Equal(0L, Db.Scalar("select count(*) from workResume where idEmployees = @p0", employee));
        }
    }
}
