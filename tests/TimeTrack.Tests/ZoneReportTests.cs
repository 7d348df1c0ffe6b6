/*
 * Tests the report of time spent inside zones. It stores three geolocated movements for one
 * employee around two circular zones, runs logicReportAccumulatedPerZone.ConsultData, and checks
 * the row built for that employee and the zones and employees tables it also returns.
 */
using System;
using System.Collections;
using System.Data;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    public class ZoneReportTests
    {
        [Fact]
        public void TimeInsideAZoneIsSplitByPeriodsAndOutsideMovementsLeftOut()
        {
            var logic = PortalClient.Logic;
            var db = PortalClient.Db;
            DateTime day = new DateTime(2026, 5, 6);
            string employee = db.Scalar("insert into employees (number, name) values (301, 'Motorista') returning idEmployees").ToString();
            string quarry = logic.DbMethods.AddZones("Pedreira", "40.2033, -8.4103", "150", "");
            string port = logic.DbMethods.AddZones("Porto", "41.1496, -8.6109", "150", "");
            // The first and last positions lie within 150 m of the quarry. The last one uses
            // commas as decimal separators. The noon position is far from both zones.
            foreach (var (hours, latitude, longitude) in new[] { (7.5, "40.2034", "-8.4104"), (12.0, "40.3000", "-8.5000"), (18.5, "40,2032", "-8,4102") })
                logic.DbMethods.addMoviment(day.AddHours(hours), employee, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", Oids.oidUsers, "", "0", latitude, longitude, true, true, false, true, 0, true, "");

            DataTable result = null, zones = null, employees = null;
            // ConsultData fills the three tables through its ref parameters: one row per employee
            // and zone with the movements and hours, the zones asked for, and the employees.
            Reporting.logicReportAccumulatedPerZone.ConsultData(logic, new ArrayList { quarry, port }, logic.DbMethods.GetZones(""), day, day.AddDays(1).AddSeconds(-1), ref result, ref zones, ref employees);

            DataRow row = Assert.Single(result.Select("idEmployees = '" + employee + "'"));
            // Only the 07:30 and 18:30 movements appear, so the noon movement outside the zones is
            // left out. The 540 minutes match the 9 normal hours, and 6 May 2026 is a Wednesday.
            Assert.Equal(new object[] { "Pedreira", "2026-05-06", "Quarta-feira", "07:30", "18:30", "", "09:00", "01:00", "00:30", 540f },
                new[] { row["zone"], row["date"], row["weekDayName"], row["mov1"], row["mov2"], row["mov3"], row["numberHoursNormal"], row["numberHours1718"], row["numberHoursAfter18"], row["numberMinutesNormal"] });
            // 19 is the ISO week number of 6 May 2026.
            Assert.Equal(19, row["weekCalc"]);
            Assert.Equal(2, zones.Rows.Count);
            Assert.Equal(301, Assert.Single(employees.Select("idEmployees = '" + employee + "'"))["number"]);
        }
    }
}
