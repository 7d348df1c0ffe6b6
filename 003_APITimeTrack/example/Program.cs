using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic;

// Registers yesterday's device movements of the administrator (employee number 1) on the database of TIMETRACK_DB,
// recalculates the day and prints what was stored.
public static class Program
{
    public static void Main()
    {
        var logic = new Logic(Environment.GetEnvironmentVariable("TIMETRACK_DB") ?? "Host=localhost;Port=5432;Database=timetrack;Username=timetrack;Password=timetrack");
        DataRow user = logic.DbMethods.GetAllUsersEnable().Select("idUsers = '" + Oids.oidUsers + "'")[0];
        string idEmployee = user["idEmployees"].ToString();
        DateTime day = DateTime.Today.AddDays(-1);

        // the device sends every event as an entry; the recalculation gives each its place in the day
        foreach (int minutes in new[] { 9 * 60, 12 * 60 + 30, 13 * 60 + 30, 18 * 60 })
        {
            string stored = logic.Core.addMove(day.AddMinutes(minutes), idEmployee, "Administrador", Oids.oidSchedules, Oids.oidMovimentsTypeEntryWork, Oids.oidDevices, "", "example", "0", 0);
            Console.WriteLine(day.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm") + " addMove: " + (stored == "-1" ? "refused (already stored)" : "stored"));
        }
        logic.Core.recalcMovs(idEmployee, day, day, day.AddDays(1).AddSeconds(-1));

        Console.WriteLine("Movements of " + day.ToString("yyyy-MM-dd") + ":");
        foreach (DataRow row in logic.DbMethods.GetMovimentsFromIntervalByEmp(new List<string> { idEmployee }, day, day.AddDays(1).AddSeconds(-1)).Rows)
            Console.WriteLine("  " + Convert.ToDateTime(row["date"]).ToString("HH:mm") + "  " + row["typeName"] + (Convert.ToBoolean(row["approved"]) ? "" : " (to approve)"));
    }
}
