/*
 * Works on one Logic object, through its Core and DbMethods, on two days. Yesterday's movements
 * are stored first and the day recalculated; only then are they listed and the work resume derived
 * from them and saved, so the reads see the recalculated day. Two positioned movements for the day
 * before are then added, when not there already, and the zone report reads them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using time.track.logic;

// Registers yesterday's device movements of the administrator (employee number 1) on the database of TIMETRACK_DB,
// recalculates the day, computes its work resume and prints what was stored; then the time per zone of the day before, from movements
// with a position.
public static class Program
{
    public static void Main()
    {
        // Without TIMETRACK_DB the program falls back to a local database on port 5432.
        var logic = new Logic(Environment.GetEnvironmentVariable("TIMETRACK_DB") ?? "Host=localhost;Port=5432;Database=timetrack;Username=timetrack;Password=timetrack");
        // The enabled user whose idUsers is Oids.oidUsers; indexing [0] throws when no such user
        // is enabled.
        DataRow user = logic.DbMethods.GetAllUsersEnable().Select("idUsers = '" + Oids.oidUsers + "'")[0];
        string idEmployee = user["idEmployees"].ToString();
        // Yesterday at 00:00, so AddMinutes gives its times: 540 is 09:00, 750 is 12:30, 810 is
        // 13:30 and 1080 is 18:00.
        DateTime day = DateTime.Today.AddDays(-1);

        // the device sends every event as an entry; the recalculation gives each its place in the day
        foreach (int minutes in new[] { 9 * 60, 12 * 60 + 30, 13 * 60 + 30, 18 * 60 })
        {
            string stored = logic.Core.addMove(day.AddMinutes(minutes), idEmployee, "Administrador", Oids.oidSchedules, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", "example", "0", 0);
            // A result of "-1" is read as a movement already stored, so a second run prints
            // refused for each time.
            Console.WriteLine(day.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm") + " addMove: " + (stored == "-1" ? "refused (already stored)" : "stored"));
        }
        // The day runs to 23:59:59, one second before midnight, so the next day's movements stay
        // outside it.
        logic.Core.recalcMovs(idEmployee, day, day, day.AddDays(1).AddSeconds(-1));

        Console.WriteLine("Movements of " + day.ToString("yyyy-MM-dd") + ":");
        foreach (DataRow row in logic.DbMethods.GetMovimentsFromIntervalByEmp(new List<string> { idEmployee }, day, day.AddDays(1).AddSeconds(-1)).Rows)
            Console.WriteLine("  " + Convert.ToDateTime(row["date"]).ToString("HH:mm") + "  " + row["typeName"] + (Convert.ToBoolean(row["approved"]) ? "" : " (to approve)"));

        // the day's work resume, as the daily computation makes it: the schedule, the expected hours and the worked ones from the movements
        DateTime endDay = day.AddDays(1).AddSeconds(-1);
        // The employee's schedule of the day when one exists, else the default Oids.oidSchedules;
        // the holiday flags are passed on to saveWorkResume.
        string idSchedule = logic.Core.HasEmployeeSchedule(idEmployee, day, out DataTable dtSchedules, out bool isHoliday, out bool halfHoliday)
            ? dtSchedules.Rows[0]["idSchedules"].ToString() : Oids.oidSchedules;
        var schedule = new Schedules(logic, idSchedule);
        DataTable moviments = logic.DbMethods.GetMovimentsFromIntervalByEmp(new List<string> { idEmployee }, day, endDay);
        moviments.Columns.Add("ignoreToBreakTime", typeof(bool));
        moviments.Columns.Add("ignoreMove", typeof(bool));
        TimeSpan worked = TimeSpan.Zero, breaks = TimeSpan.Zero;
        // Gaps between neighbouring movements, in table order, alternate worked and break: for
        // 09:00, 12:30, 13:30, 18:00, i=1 adds 3:30 worked, i=2 1:00 break, i=3 4:30 worked, so
        // 8:00 worked and 1:00 of breaks; with an odd count the last movement opens no gap.
        for (int i = 1; i < moviments.Rows.Count; i++)
        {
            TimeSpan between = Convert.ToDateTime(moviments.Rows[i]["date"]) - Convert.ToDateTime(moviments.Rows[i - 1]["date"]);
            if (i % 2 == 1) worked += between; else breaks += between;
        }
        // The default schedule expects nothing; otherwise MinWorkHours' time of day, e.g. 08:00
        // expected against 8:30 worked gives 0:30 extra, and against 7:30 gives zero.
        TimeSpan expected = idSchedule == Oids.oidSchedules ? TimeSpan.Zero : schedule.MinWorkHours.TimeOfDay;
        TimeSpan extra = worked > expected ? worked - expected : TimeSpan.Zero;
        DataTable dtWorkResume = logic.DbMethods.GetWorkResume(day, endDay, idEmployee);
        // An existing resume of the day is passed by its id, else "0"; the work information
        // becomes extra hours only when extra is above zero, and the flag computed inline is true
        // only on a day with expected time but no movements.
        logic.Core.saveWorkResume(dtWorkResume.Rows.Count > 0 ? dtWorkResume.Rows[0]["idWorkResume"].ToString() : "0", dtWorkResume, idEmployee, day, idSchedule,
            false, false, false, false, expected, worked, TimeSpan.Zero, breaks, extra, "", extra > TimeSpan.Zero ? Oids.oidWorkInformationExtraHours : Oids.oidWorkInformationDefault,
            false, moviments.Rows.Count == 0 && expected > TimeSpan.Zero, new DateTime(1800, 1, 1), false, moviments, false, false, day, endDay, logic.DbMethods.GetSchedules(idSchedule),
            false, worked, logic.DbMethods.getEmployee(idEmployee, false), TimeSpan.Zero, false, new DateTime(1800, 1, 1), isHoliday, halfHoliday,
            logic.DbMethods.GetSchedulesBreaks(idSchedule), schedule);
        // Read again after saving, so the printed values are the stored ones, each shown as its
        // time of day.
        foreach (DataRow row in logic.DbMethods.GetWorkResume(day, endDay, idEmployee).Rows)
            Console.WriteLine("Work resume: expected " + Convert.ToDateTime(row["expectedWorkHours"]).ToString("HH:mm") + ", worked " + Convert.ToDateTime(row["effectiveWorkHours"]).ToString("HH:mm")
                + ", breaks " + Convert.ToDateTime(row["breakTime"]).ToString("HH:mm") + ", extra hours " + row["extraHoursText"]);
        foreach (DataRow row in logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, day, endDay, day, false, true, true).Rows)
            Console.WriteLine("  absence " + row["name"] + " " + Convert.ToDateTime(row["startDate"]).ToString("HH:mm") + "-" + Convert.ToDateTime(row["endDate"]).ToString("HH:mm"));
        // Each extra hours row's type name is found among all types; [0] throws when the type is
        // missing.
        foreach (DataRow row in logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, day, endDay).Tables[0].Rows)
            Console.WriteLine("  extra hours " + row["quantity"] + " h of type " + logic.DbMethods.GetAllTypeExtraHours().Select("idTypeExtraHours = '" + row["idTypeExtraHours"] + "'")[0]["name"]);

        // the portal stores movements with the position of the phone; the report adds up their time per zone
        DataTable dtZones = logic.DbMethods.GetZones("");
        // With no zone at all one is added and the table read again, so Rows[0] below exists.
        if (dtZones.Rows.Count == 0)
        {
            logic.DbMethods.AddZones("Sede", "38.7223, -9.1393", "200", "");
            dtZones = logic.DbMethods.GetZones("");
        }
        // The first zone's coordinates, "latitude, longitude", split on the comma and trimmed when
        // used.
        string[] center = dtZones.Rows[0]["coordinates"].ToString().Split(',');
        DateTime before = day.AddDays(-1);
        // 8.5 hours is 08:30, an entry; 17.75 hours is 17:45, an exit.
        foreach (var (hours, type) in new[] { (8.5, Oids.oidMovimentsTypeEntryWork), (17.75, Oids.oidMovimentsTypeExitWork) })
        {
            // The duplicate check keeps a rerun from storing the same two movements again.
            if (!logic.Core.IsDuplicatedMoviment(before.AddHours(hours), idEmployee, true))
                logic.DbMethods.addMoviment(before.AddHours(hours), idEmployee, type, Oids.oidDevices, "", Oids.oidUsers, "example", "0", center[0].Trim(), center[1].Trim(), true, true, false, true, 0, true, "");
        }
        // Every zone id goes in, so the report covers all the zones of dtZones.
        var idZones = new ArrayList();
        foreach (DataRow zone in dtZones.Rows)
            idZones.Add(zone["idZones"].ToString());
        DataTable result = null, selectedZones = null, selectedEmployees = null;
        // The period runs from the day before at 00:00 to one second before yesterday; result is
        // null before the call and the loop below relies on the call filling it.
        Reporting.logicReportAccumulatedPerZone.ConsultData(logic, idZones, dtZones, before, day.AddSeconds(-1), ref result, ref selectedZones, ref selectedEmployees);
        Console.WriteLine("Time per zone on " + before.ToString("yyyy-MM-dd") + " (08-17, 17-18, after 18):");
        foreach (DataRow row in result.Rows)
            Console.WriteLine("  " + row["zone"] + "  " + row["number"] + " " + row["name"] + "  " + row["weekDayName"] + " (week " + row["weekCalc"] + ")  " + row["mov1"] + "-" + row["mov2"]
                + "  " + row["numberHoursNormal"] + "  " + row["numberHours1718"] + "  " + row["numberHoursAfter18"]);
    }
}
