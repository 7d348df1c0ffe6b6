/*
 * Feeds clock events through the logic core for employees that PortalClient.Employee creates with
 * a schedule on Day, then reads the stored rows back. addMove and NewMoviment store single events,
 * recalcMovs reclassifies a stored day, and ProccessTimeAndMovsFromBreaks works on an in-memory
 * table. Results are read from moviments, employeesAbsences, exceptions and movimentsLog. Two
 * tests write a row into parameters before their events and delete it in finally, so later tests
 * run without it. Each test uses its own employee number, so movements on the shared Day do not
 * mix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    public class DeviceMovimentsTests
    {
        private static readonly Data.dbHelper Db = PortalClient.Db;
        private static readonly DateTime Day = new DateTime(2026, 3, 4);

        /// <summary>
        /// Looks up the movement stored at an exact timestamp. Rows[0] throws if none was stored,
        /// which fails the test.
        /// </summary>
        private static DataRow Moviment(string idEmployee, DateTime date) => Db.Fill("select * from moviments where idEmployees = @p0 and date = @p1", idEmployee, date).Rows[0];

        [Fact]
        public void AddMoveStoresTheMovementOnceWithItsTypeAndFlags()
        {
            var logic = PortalClient.Logic;
            string employee = PortalClient.Employee(201, Day, out string schedule);
            DateTime date = Day.AddHours(9);
            // addMove returns "-1" when it stores nothing, as in the identical second call below,
            // after which the count stays at 1.
            Assert.NotEqual("-1", logic.Core.addMove(date, employee, "Operador 201", schedule, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", "test", "0", 0));
            DataRow row = Moviment(employee, date);
            // With the default device, the movement is checked against the schedule, not for
            // access. It is approved, not hand-classified, has insert type 0 and records the
            // logged-in user.
            Assert.Equal(new object[] { Oids.oidMovimentsTypeEntryWork, true, false, true, false, 0, Oids.oidUsers },
                new[] { row["movimentType"], row["checkWorkSchedule"], row["checkAccess"], row["approved"], row["manualyClassified"], row["insertType"], row["idUsers"] });
            Assert.Equal("-1", logic.Core.addMove(date, employee, "Operador 201", schedule, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", "test", "0", 0));
            Assert.Equal(1L, Db.Scalar("select count(*) from moviments where idEmployees = @p0", employee));
        }

        [Fact]
        public void DeviceDecidesTimeOrAccess()
        {
            var logic = PortalClient.Logic;
            string employee = PortalClient.Employee(202, Day, out string schedule);
            // Access-only device: its movement is checked for access but not against the schedule.
            string door = Db.Scalar("insert into devices (name, type, isAccessDevice, isTimeDevice) values ('Porta', @p0, true, false) returning idDevices", Oids.oidDevicesType).ToString();
            logic.Core.addMove(Day.AddHours(7), employee, "Operador 202", schedule, Oids.oidMovimentsTypeEntryWork, door, "", "test", "0", 0);
            Assert.Equal(new object[] { false, true }, new[] { Moviment(employee, Day.AddHours(7))["checkWorkSchedule"], Moviment(employee, Day.AddHours(7))["checkAccess"] });

            // a device for time and access: only the day's first and last movements count for time
            string gate = Db.Scalar("insert into devices (name, type, isAccessDevice, isTimeDevice) values ('Portão', @p0, true, true) returning idDevices", Oids.oidDevicesType).ToString();
            // The events arrive as 8, 17, 12, 18. 17 is last when it arrives, but 18 replaces it:
            // 17 becomes access-allowed and loses its schedule check, 12 is never first or last,
            // and 8 and 18 get insert type 1.
            foreach (double hour in new[] { 8.0, 17.0, 12.0, 18.0 })
                logic.Core.addMove(Day.AddHours(hour), employee, "Operador 202", schedule, Oids.oidMovimentsTypeEntryWork, gate, "", "test", "0", 0);
            Assert.Equal(new object[] { 1, false, Oids.oidMovimentsTypeAccessAllowed, false, 1 }, new[] { Moviment(employee, Day.AddHours(8))["insertType"],
                Moviment(employee, Day.AddHours(12))["checkWorkSchedule"], Moviment(employee, Day.AddHours(17))["movimentType"], Moviment(employee, Day.AddHours(17))["checkWorkSchedule"],
                Moviment(employee, Day.AddHours(18))["insertType"] });
        }

        [Fact]
        public void TodaysEntryToExtraHoursIsListedAndRaisesAnException()
        {
            // The upsert sets the parameter whether or not a row for it exists.
            Db.Execute("insert into parameters (name, value) values ('GenerateExceptionsOnExtraHours', '1') on conflict (name) do update set value = excluded.value");
            try
            {
                var logic = PortalClient.Logic;
                string employee = PortalClient.Employee(207, Day, out _);
                // The entry is stamped five seconds ago, so it counts as today's movement.
                string id = logic.Core.addMove(DateTime.Now.AddSeconds(-5), employee, "Operador 207", Oids.oidSchedules, Oids.oidMovimentsTypeEntryExtraHours, Oids.oidDevices, "", "test", "0", 0);
                Assert.Contains(employee, logic.Core.EmployeesEXTRAHOURS.ToArray());
                // The exception row is linked to the movement id that addMove returned.
                Assert.Equal(Oids.oidExceptionTypeExtraHours, Db.Scalar("select idExceptionTypes from exceptions where idMoviments = @p0", id));
            }
            finally
            {
                Db.Execute("delete from parameters where name = 'GenerateExceptionsOnExtraHours'");
            }
        }

        [Fact]
        public void WorkCodeOfAReasonJustifiesTheLateEntry()
        {
            string employee = PortalClient.Employee(203, Day, out string schedule);
            string reason = Db.Scalar("insert into reasons (code, name) values ('15', 'Consulta médica') returning idReasons").ToString();
            // The work code "15" matches the reason's code. Entering at 10:30 against the 09:00
            // start gives an approved absence from 09:00 to 10:30, stored as 1 h and 30 min.
            PortalClient.Logic.Core.addMove(Day.AddHours(10.5), employee, "Operador 203", schedule, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", "test", "15", 0);
            DataRow absence = Db.Fill("select * from employeesAbsences where idEmployees = @p0", employee).Rows[0];
            Assert.Equal(new object[] { reason, Day.AddHours(9), Day.AddHours(10.5), true, 1, 30 },
                new[] { absence["idReasons"], absence["startDate"], absence["endDate"], absence["approved"], absence["hours"], absence["minutes"] });
        }

        [Fact]
        public void DeviceEventIsLoggedAndTypedByItsPlaceInTheDay()
        {
            var logic = PortalClient.Logic;
            string employee = PortalClient.Employee(208, Day, out _);
            // All five events arrive with no type of their own and enroll number 208. Their types
            // follow from their order in the day: entry, exit, entry after break, exit, then entry
            // to extra hours.
            foreach (double hour in new[] { 9.0, 13.0, 14.0, 19.0, 20.0 })
                logic.Core.NewMoviment(Oids.oidDevices, 1, Day.AddHours(hour), 208, 0, false, "0", false, -1, employee, "Operador 208", Day, Day, Day.AddDays(1).AddSeconds(-1));
            Assert.Equal(new[] { Oids.oidMovimentsTypeEntryWork, Oids.oidMovimentsTypeExitWork, Oids.oidMovimentsTypeEntryAfterBreak, Oids.oidMovimentsTypeExitWork, Oids.oidMovimentsTypeEntryExtraHours },
                new[] { 9.0, 13.0, 14.0, 19.0, 20.0 }.Select(hour => Moviment(employee, Day.AddHours(hour))["movimentType"].ToString()));
            // All five events are written to movimentsLog under the enroll number.
            Assert.Equal(5L, Db.Scalar("select count(*) from movimentsLog where idEmployees = @p0 and enrollNumber = 208", employee));
        }

        [Fact]
        public void RecalcCorrectsTypesButLeavesHandClassifiedMovements()
        {
            var logic = PortalClient.Logic;
            string employee = PortalClient.Employee(204, Day, out _);
            // Every movement is stored as an entry except 14:00, stored as an exit and flagged by
            // the second-to-last argument as hand-classified.
            foreach (var (hour, hand) in new[] { (9.0, false), (13.0, false), (14.0, true), (18.0, false) })
                logic.DbMethods.addMoviment(Day.AddHours(hour), employee, hand ? Oids.oidMovimentsTypeExitWork : Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", Oids.oidUsers, "",
                    "0", "", "", true, true, false, true, 0, hand, "");
            logic.Core.recalcMovs(employee, Day, Day, Day.AddDays(1).AddSeconds(-1));
            // Recalc retypes 13:00 as exit for break and 18:00 as exit, but keeps the hand-set
            // exit at 14:00.
            Assert.Equal(new[] { Oids.oidMovimentsTypeEntryWork, Oids.oidMovimentsTypeExitForBreak, Oids.oidMovimentsTypeExitWork, Oids.oidMovimentsTypeExitWork },
                new[] { 9.0, 13.0, 14.0, 18.0 }.Select(hour => Moviment(employee, Day.AddHours(hour))["movimentType"].ToString()));
        }

        [Fact]
        public void MovementsWithinTimeBetweenMovsAreIgnored()
        {
            // Sets 120 as the minimum gap in seconds; the 60-second gaps below are refused.
            Db.Execute("insert into parameters (name, value) values ('TimeBetweenMovs', '120') on conflict (name) do update set value = excluded.value");
            try
            {
                var logic = PortalClient.Logic;
                string employee = PortalClient.Employee(205, Day, out _);
                Func<double, string> send = hour => logic.Core.NewMoviment(Oids.oidDevices, 1, Day.AddHours(hour), 205, 0, false, "0", false, -1, employee, "Operador 205", Day, Day, Day.AddDays(1).AddSeconds(-1));
                Assert.NotEqual("-1", send(9));
                // 09:01 is 60 s after 09:00, inside the 120 s gap, so it is refused.
                Assert.Equal("-1", send(9 + 60 / 3600.0));
                Assert.NotEqual("-1", send(10));
                // 09:59 is refused because it is 60 s before the 10:00 movement, even though it
                // lies earlier in time.
                Assert.Equal("-1", send(10 - 60 / 3600.0));
                Assert.Equal(2L, Db.Scalar("select count(*) from moviments where idEmployees = @p0", employee));
            }
            finally
            {
                Db.Execute("delete from parameters where name = 'TimeBetweenMovs'");
            }
        }

        [Fact]
        public void BreakLongerThanItsDurationAddsAFaultAndMarksTheMovements()
        {
            string employee = PortalClient.Employee(206, Day, out string schedule);
            // One break from 12:00 to 14:00 with a 1 h duration, built by a SELECT so the columns
            // have the types the method reads.
            DataTable breaks = Db.Fill("select true as proccessTimeAndMovs, '1900-01-01 12:00'::timestamp as exitHour, '1900-01-01 14:00'::timestamp as entryHour, '1900-01-01'::timestamp as startEntryHour, '1900-01-01 01:00'::timestamp as duration");
            // The movements table holds only the columns the break processing reads and marks.
            var moviments = new DataTable();
            moviments.Columns.Add("date", typeof(DateTime));
            moviments.Columns.Add("movimentType");
            moviments.Columns.Add("ignoreToBreakTime", typeof(bool));
            moviments.Columns.Add("ignoreMove", typeof(bool));
            moviments.Rows.Add(Day.AddHours(9), Oids.oidMovimentsTypeEntryWork, false, false);
            moviments.Rows.Add(Day.AddHours(12.5), Oids.oidMovimentsTypeExitForBreak, false, false);
            moviments.Rows.Add(Day.AddHours(14), Oids.oidMovimentsTypeEntryAfterBreak, false, false);
            moviments.Rows.Add(Day.AddHours(18), Oids.oidMovimentsTypeExitWork, false, false);

            // The 12:30 exit and 14:00 entry make a 1.5 h break, 30 min over the duration. That
            // gives a fault from 13:30 to 14:00, and both break movements get ignoreMove set in
            // the table passed by ref.
            PortalClient.Logic.Core.ProccessTimeAndMovsFromBreaks(employee, schedule, breaks, Day, Day.AddDays(1).AddSeconds(-1), true, ref moviments);
            Assert.Equal(new object[] { false, true, true, false }, new[] { moviments.Rows[0]["ignoreMove"], moviments.Rows[1]["ignoreMove"], moviments.Rows[2]["ignoreMove"], moviments.Rows[3]["ignoreMove"] });
            DataRow absence = Db.Fill("select * from employeesAbsences where idEmployees = @p0", employee).Rows[0];
            Assert.Equal(new object[] { Oids.oidReasonsFault, Day.AddHours(13.5), Day.AddHours(14), 30 },
                new[] { absence["idReasons"], absence["startDate"], absence["endDate"], absence["minutes"] });
        }
    }
}
