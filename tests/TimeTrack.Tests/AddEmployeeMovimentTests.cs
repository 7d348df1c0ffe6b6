/*
 * Drives the portal's movement page through PortalClient, calling its EntryWork and ExitWork page
 * methods with JSON and checking both the answer text and the moviments table directly on the
 * shared database. Each test first calls OpenPanel, which clears the movements and the two
 * parameters these tests set, runs the test's own setup and only then logs in, so whatever the
 * setup writes is in place when the session reads it. Clearing the movements each time keeps the
 * first entry within the licence, which a second movement goes past.
 */
using System;
using System.Data;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    // the administrator (employee number 1) clocks in on the portal; the licence takes a movement only while there is none
    public class AddEmployeeMovimentTests
    {
        private static readonly Data.dbHelper Db = PortalClient.Db;
        /// <summary>
        /// Looked up on each use, so it follows whichever row has number 1.
        /// </summary>
        private static string Administrator => Db.Scalar("select idEmployees from employees where number = 1").ToString();

        private static void SetParameter(string name, string value)
        {
            // An upsert on name, so setting a parameter twice keeps the last value.
            Db.Execute("insert into parameters (name, value) values (@p0, @p1) on conflict (name) do update set value = excluded.value", name, value);
        }

        // no movements, the parameters of these tests unset, and a new session on the page (parameters are read at login)
        private static PortalClient OpenPanel(Action setUp = null)
        {
            // Deleting every movement resets the licence count, and removing the profile's month
            // schedules undoes the schedule that the outside-schedule test adds.
            Db.Execute("delete from moviments; delete from employeesParameters; delete from profileMonthSchedules where idProfile = @p0", Oids.oidProfile);
            Db.Execute("delete from parameters where name in ('NeedToBeInZoneForMovimentsBeAccepted', 'RequiredApprovalMovementsOutsideSchedule')");
            setUp?.Invoke();
            var portal = new PortalClient();
            portal.Login();
            portal.Get("/Employees/AddEmployeeMoviment.aspx");
            return portal;
        }

        /// <summary>
        /// checkedValue "true" sends the position and workCodeIndex "0" is the time code; the
        /// values are pasted into the JSON as they stand.
        /// </summary>
        private static string Entry(PortalClient portal, string latitude, string longitude, string checkedValue = "true", string workCode = "0") =>
            portal.CallPageMethod("/Employees/AddEmployeeMoviment.aspx/EntryWork",
                "{\"latitude\":\"" + latitude + "\",\"longitude\":\"" + longitude + "\",\"checkedValue\":\"" + checkedValue + "\",\"workCodeIndex\":\"" + workCode + "\"}");

        [Fact]
        public void EntryIsStoredWithThePositionOnlyWhenSent()
        {
            var portal = OpenPanel();
            Assert.Contains("<option selected=\"selected\" value=\"0\">0 - Tempo</option>", portal.LastPage);
            Assert.Equal("SuccessAddMoviment", Entry(portal, "38.7", "-9.1"));
            DataRow moviment = Db.Fill("select * from moviments").Rows[0];
            Assert.Equal(new object[] { Administrator, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "38.7", "-9.1", true, "0" },
                new[] { moviment["idEmployees"], moviment["movimentType"], moviment["device"], moviment["latitude"], moviment["longitude"], moviment["approved"], moviment["workCode"] });

            // A new panel clears the first movement, because a second one would go past the
            // licence limit.
            portal = OpenPanel();
            Assert.Equal("SuccessAddMoviment", Entry(portal, "38.7", "-9.1", "false"));
            // Sent without its position, the movement keeps "0.0" for both coordinates.
            Assert.Equal("0.0 0.0", Db.Scalar("select latitude || ' ' || longitude from moviments"));
        }

        [Fact]
        public void TaskCodeTurnsTheEntryIntoATaskStart()
        {
            string task = null;
            var portal = OpenPanel(() => task = Db.Scalar("insert into taskManagement (code, name) values ('55', 'Contagem') returning idTaskManagement").ToString());
            Assert.Contains("<option value=\"55\">55 - Contagem</option>", portal.LastPage);
            Assert.Equal("SuccessAddMoviment", portal.CallPageMethod("/Employees/AddEmployeeMoviment.aspx/EntryWork",
                "{\"latitude\":\"38.7\",\"longitude\":\"-9.1\",\"checkedValue\":\"false\",\"workCodeIndex\":\"55\"}"));
            // A code that has a task makes the movement a task start and stores the task's code as
            // its work code.
            Assert.Equal(Oids.oidMovimentsTypeTaskStart + " 55", Db.Scalar("select movimentType || ' ' || workCode from moviments"));
            Assert.Equal(task, PortalClient.Logic.DbMethods.GetTasksInProgressByEmployee(Administrator).Rows[0]["idTaskManagement"]);
        }

        [Fact]
        public void SecondMovementPassesTheDemoLicenceLimit()
        {
            var portal = OpenPanel();
            Assert.Equal("SuccessAddMoviment", Entry(portal, "38.7", "-9.1"));
            Assert.Equal("ErrorLimitMovements", portal.CallPageMethod("/Employees/AddEmployeeMoviment.aspx/ExitWork",
                "{\"latitude\":\"38.7\",\"longitude\":\"-9.1\",\"checkedValue\":\"true\",\"workCodeIndex\":\"0\"}"));
            // count(*) comes back as a long, so the refused exit leaves exactly the one entry.
            Assert.Equal(1L, Db.Scalar("select count(*) from moviments"));
        }

        [Fact]
        public void OutsideEveryZoneOrWithATaskOfAnotherZoneIsRefusedWhenZonesAreRequired()
        {
            var portal = OpenPanel(() =>
            {
                SetParameter("NeedToBeInZoneForMovimentsBeAccepted", "1");
                PortalClient.Logic.DbMethods.AddZones("Sede", "38.7223, -9.1393", "100", "");
                Db.Execute("insert into taskManagement (code, name) values ('56', 'Limpeza')");
            });
            // The point (10, 10) is thousands of km from the zone's centre, while (38.7226,
            // -9.1395) is about 38 m from it, so only the task code makes the second call fail.
            Assert.Equal("NotInZone", Entry(portal, "10.0", "10.0"));
            Assert.Equal("TaskNotInZone", Entry(portal, "38.7226", "-9.1395", "true", "56"));
            Assert.Equal(0L, Db.Scalar("select count(*) from moviments"));
            Assert.Equal("SuccessAddMoviment", Entry(portal, "38.7226", "-9.1395"));
        }

        [Fact]
        public void EmployeeParameterCanForbidPortalMovements()
        {
            var portal = OpenPanel(() => PortalClient.Logic.DbMethods.UpdateEmployeeParameter(Administrator, "allowPortalMovement", "0"));
            Assert.Equal("NotAllowPortalMovement", Entry(portal, "38.7", "-9.1"));
            Assert.Equal(0L, Db.Scalar("select count(*) from moviments"));
        }

        [Fact]
        public void MovementOutsideTheScheduleWaitsForApproval()
        {
            // The schedule is built around the current Lisbon time.
            DateTime now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Lisbon");
            var portal = OpenPanel(() =>
            {
                SetParameter("RequiredApprovalMovementsOutsideSchedule", "1");
                // The entry is three hours ahead, wrapped past midnight, and the schedule lasts
                // one hour, so the present hour is outside it: at 22:10 the schedule runs from
                // 01:00 to 02:00.
                DateTime entry = new DateTime(1900, 1, 1).AddHours((now.Hour + 3) % 24);
                string schedule = Db.Scalar("insert into schedules (name, entryHour, exitHour) values ('Fora', @p0, @p1) returning idSchedules", entry, entry.AddHours(1)).ToString();
                // Only the column for today's day of the month is set, so the schedule applies to
                // today alone.
                string month = Db.Scalar("insert into monthSchedules (day" + now.Day + ") values (@p0) returning idMonthSchedules", schedule).ToString();
                Db.Execute("insert into profileMonthSchedules values (@p0, @p1, @p2, @p3)", Oids.oidProfile, now.Year, now.Month, month);
            });
            Assert.Equal("SuccessAddMoviment", Entry(portal, "38.7", "-9.1"));
            Assert.Equal(false, Db.Scalar("select approved from moviments"));
        }
    }
}
