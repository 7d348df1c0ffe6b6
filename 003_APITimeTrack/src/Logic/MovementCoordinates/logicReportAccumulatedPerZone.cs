/*
 * Builds a per-zone attendance report from movements that carry GPS coordinates. ConsultData loads
 * the movements for the search period and keeps those lying within the radius of each selected
 * zone, tagging each kept movement with that zone. It also fills the zone and employee lists that
 * are returned by ref. The kept rows are sorted and walked in order, grouping consecutive
 * movements of one employee on one day in one zone. Each finished group goes to AddResult, which
 * pairs its times and uses AddTime to split the paired time into three day-time bands before
 * appending one result row.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;

namespace Reporting
{
    public class logicReportAccumulatedPerZone
    {
        /// <summary>
        /// Creates result, selectedZones and selectedEmployees anew on every call, replacing
        /// whatever the caller passed in, and returns the same result table. Any exception is
        /// logged and the result built so far is returned, so a failure mid-way gives a partial
        /// report rather than an error.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdZones, DataTable dtZones, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedZones, ref DataTable selectedEmployees)
        {
            result = new DataTable();
            result.Columns.Add("idZones", typeof(string));
            result.Columns.Add("idEmployees", typeof(string));
            result.Columns.Add("zone", typeof(string));
            result.Columns.Add("number", typeof(string));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("depName", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("weekDayName", typeof(string));
            result.Columns.Add("weekCalc", typeof(int));
            
            // Holds up to ten movement times per group, shown as HH:mm; slots beyond the group's
            // count stay empty.
            result.Columns.Add("mov1", typeof(string));
            result.Columns.Add("mov2", typeof(string));
            result.Columns.Add("mov3", typeof(string));
            result.Columns.Add("mov4", typeof(string));
            result.Columns.Add("mov5", typeof(string));
            result.Columns.Add("mov6", typeof(string));
            result.Columns.Add("mov7", typeof(string));
            result.Columns.Add("mov8", typeof(string));
            result.Columns.Add("mov9", typeof(string));
            result.Columns.Add("mov10", typeof(string));

            // Holds the paired time split into three bands: 08:00–17:00, 17:00–18:00 and
            // 18:00–midnight, as text and as total minutes. AddResult fills these columns
            // positionally in exactly this order.
            result.Columns.Add("numberHoursNormal", typeof(string));
            result.Columns.Add("numberHours1718", typeof(string));
            result.Columns.Add("numberHoursAfter18", typeof(string));
            result.Columns.Add("numberMinutesNormal", typeof(float));
            result.Columns.Add("numberMinutes1718", typeof(float));
            result.Columns.Add("numberMinutesAfter18", typeof(float));

            selectedZones = new DataTable();
            selectedZones.Columns.Add("idZones", typeof(string));
            selectedZones.Columns.Add("name", typeof(string));

            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployees", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(int));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            try
            {
                DataTable dtMovements = pLogic.DbMethods.GetMovementsWithCoordinates(searchStart, searchStop);
                // Clone copies the movement schema without rows; the two extra columns record
                // which zone a matching movement was found in.
                DataTable temp = dtMovements.Clone();
                temp.Columns.Add("idZones", typeof(string));
                temp.Columns.Add("zone", typeof(string));
                
                foreach (string idZone in selectedIdZones)
                {
                    DataRow[] drZone = dtZones.Select(String.Format("idZones = '{0}'", idZone));
                    // Ids with no matching zone row are skipped and never listed in selectedZones.
                    if (drZone.Length == 0)
                        continue;

                    // The zone's coordinates field holds latitude and longitude separated by a
                    // comma. Numbers are parsed with the invariant culture after commas are
                    // replaced by points.
                    string[] latLong = drZone[0]["coordinates"].ToString().Split(new Char[] { ',' });
                    double latitudeZone = Convert.ToDouble(latLong[0].Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
                    double longitudeZone = Convert.ToDouble(latLong[1].Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
                    double radius = Convert.ToDouble(drZone[0]["radius"].ToString().Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
                    string nameZone = drZone[0]["name"].ToString();

                    selectedZones.Rows.Add(idZone, nameZone);

                    // Every movement is tested against every selected zone, so a movement inside
                    // two overlapping zones is copied once per zone.
                    foreach (DataRow dr in dtMovements.Rows)
                    {
                        double latitude = Convert.ToDouble(dr["latitude"].ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
                        double longitude = Convert.ToDouble(dr["longitude"].ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
                        // The value from Utils.GetDistance is multiplied by 1000 before it is
                        // compared with the zone radius; a point exactly on the radius counts as
                        // outside.
                        if (Utils.GetDistance(latitude, longitude, latitudeZone, longitudeZone) * 1000 < radius)
                        {
                            // Each employee is listed once in selectedEmployees, the first time
                            // any of their movements falls in any zone.
                            if (selectedEmployees.Select(String.Format("idEmployees = '{0}'", dr["idEmployee"].ToString())).Length == 0)
                            {
                                selectedEmployees.Rows.Add(dr["idEmployee"].ToString(), Convert.ToInt32(dr["number"]), dr["name"].ToString(), dr["depName"].ToString());
                            }
                            // The copied row is the last one in temp, so its zone columns are set
                            // through the final index.
                            temp.Rows.Add(dr.ItemArray);
                            temp.Rows[temp.Rows.Count-1]["idZones"] = idZone;
                            temp.Rows[temp.Rows.Count-1]["zone"] = nameZone;
                        }
                    }
                }

                // When no movement fell in any zone nothing is grouped, and the result keeps its
                // columns but has no rows.
                if (temp != null && temp.Rows.Count > 0)
                {
                    DataView view = temp.DefaultView;
                    // Sorting by employee number, then time, puts each employee's movements in
                    // time order. Zones are not part of the sort, so movements in different zones
                    // stay interleaved by time.
                    view.Sort = "number, date";
                    temp = view.ToTable();

                    // Walk state: the employee, zone, day and first row of the group being built,
                    // how many movements it has, and its first ten times.
                    string prevEmployee = "";
                    string prevZone = "";
                    DateTime prevDate = DateTime.Now;
                    DataRow prevDataRow = null;
                    int numberMov = 0;
                    DateTime mov1 = DateTime.Now;
                    DateTime mov2 = DateTime.Now;
                    DateTime mov3 = DateTime.Now;
                    DateTime mov4 = DateTime.Now;
                    DateTime mov5 = DateTime.Now;
                    DateTime mov6 = DateTime.Now;
                    DateTime mov7 = DateTime.Now;
                    DateTime mov8 = DateTime.Now;
                    DateTime mov9 = DateTime.Now;
                    DateTime mov10 = DateTime.Now;
                    foreach (DataRow dr in temp.Rows)
                    {
                        string idEmployee = dr["idEmployees"].ToString();
                        DateTime date = Convert.ToDateTime(dr["date"]);
                        string idZone = dr["idZones"].ToString();
                        string zone = dr["zone"].ToString();

                        // Until the first row is read no group exists; that row opens one with a
                        // count of one.
                        if (prevEmployee == "")
                        {
                            prevDate = date;
                            prevEmployee = idEmployee;
                            prevZone = idZone;
                            prevDataRow = dr;
                            mov1 = date;
                            numberMov++;
                        }
                        else
                        {
                            // A row continues the group only when employee, calendar day and zone
                            // all match the previous group; otherwise the group is flushed and
                            // this row starts a new one. Example: 09:00 in zone A, 10:00 in zone B
                            // and 11:00 in zone A give three separate result rows, not one row for
                            // zone A.
                            if (idEmployee == prevEmployee && prevDate.Date == date.Date)
                            {
                                if (prevZone == idZone)
                                {
                                    // The count before incrementing is the index of the next free
                                    // slot: a group holding one time writes the second into mov2.
                                    // Past ten the count keeps rising, but no further time is
                                    // stored.
                                    switch (numberMov)
                                    {
                                        case 0:
                                            mov1 = date;
                                            break;
                                        case 1:
                                            mov2 = date;
                                            break;
                                        case 2:
                                            mov3 = date;
                                            break;
                                        case 3:
                                            mov4 = date;
                                            break;
                                        case 4:
                                            mov5 = date;
                                            break;
                                        case 5:
                                            mov6 = date;
                                            break;
                                        case 6:
                                            mov7 = date;
                                            break;
                                        case 7:
                                            mov8 = date;
                                            break;
                                        case 8:
                                            mov9 = date;
                                            break;
                                        case 9:
                                            mov10 = date;
                                            break;
                                    }
                                    numberMov++;
                                }
                                else
                                {
                                    AddResult(mov1, mov2, mov3, mov4, mov5, mov6, mov7, mov8, mov9, mov10, numberMov, prevDataRow, ref result);

                                    prevDate = date;
                                    prevEmployee = idEmployee;
                                    prevZone = idZone;
                                    prevDataRow = dr;
                                    mov1 = date;
                                    // mov2 to mov10 keep values from the previous group, but
                                    // AddResult reads only the first count slots, so those values
                                    // never appear.
                                    numberMov = 1;
                                }
                            }
                            else
                            {
                                AddResult(mov1, mov2, mov3, mov4, mov5, mov6, mov7, mov8, mov9, mov10, numberMov, prevDataRow, ref result);

                                prevDate = date;
                                prevEmployee = idEmployee;
                                prevZone = idZone;
                                prevDataRow = dr;
                                mov1 = date;
                                numberMov = 1;
                            }
                        }
                    }
                    //save last
                    if (prevEmployee != "")
                    {
                        // The last group has no following row to trigger its flush, so it is
                        // written here.
                        AddResult(mov1, mov2, mov3, mov4, mov5, mov6, mov7, mov8, mov9, mov10, numberMov, prevDataRow, ref result);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and not rethrown.
                Shared.Log.Error("", ex);
            }
            return result;
        }

        /// <summary>
        /// Turns one group into a result row. Times are taken in pairs (mov1–mov2, mov3–mov4 and so
        /// on) as entry and exit, and AddTime clips each pair to each band of mov1's day. An odd
        /// last time is shown but adds no time. Example: 07:30, 12:00, 16:30, 18:30 gives normal
        /// 4:00 + 0:30 = 04:30 (270 minutes), 17–18 01:00 (60) and after 18 00:30 (30).
        /// </summary>
        private static void AddResult(DateTime mov1, DateTime mov2, DateTime mov3, DateTime mov4, DateTime mov5, DateTime mov6, DateTime mov7, DateTime mov8, DateTime mov9, DateTime mov10, int count, DataRow dr, ref DataTable result)
        {
            TimeSpan numberHoursNormal = new TimeSpan(0, 0, 0);
            TimeSpan numberHours1718 = new TimeSpan(0, 0, 0);
            TimeSpan numberHoursAfter18 = new TimeSpan(0, 0, 0);

            // Bands are built from mov1's date; time before 08:00 falls in no band and is not
            // counted.
            DateTime normalStart = mov1.Date.AddHours(8);
            DateTime normalEnd = mov1.Date.AddHours(17);
            DateTime time1718Start = mov1.Date.AddHours(17);
            DateTime time1718End = mov1.Date.AddHours(18);
            DateTime timeAfter18Start = mov1.Date.AddHours(18);
            DateTime timeAfter18End = mov1.Date.AddDays(1);

            // A pair is counted only when its closing time exists, so a count of 3 counts only the
            // first pair.
            if (count > 1)
            {
                numberHoursNormal = numberHoursNormal.Add(AddTime(mov1, mov2, normalStart, normalEnd));
                numberHours1718 = numberHours1718.Add(AddTime(mov1, mov2, time1718Start, time1718End));
                numberHoursAfter18 = numberHoursAfter18.Add(AddTime(mov1, mov2, timeAfter18Start, timeAfter18End));
            }
            if (count > 3)
            {
                numberHoursNormal = numberHoursNormal.Add(AddTime(mov3, mov4, normalStart, normalEnd));
                numberHours1718 = numberHours1718.Add(AddTime(mov3, mov4, time1718Start, time1718End));
                numberHoursAfter18 = numberHoursAfter18.Add(AddTime(mov3, mov4, timeAfter18Start, timeAfter18End));
            }
            if (count > 5)
            {
                numberHoursNormal = numberHoursNormal.Add(AddTime(mov5, mov6, normalStart, normalEnd));
                numberHours1718 = numberHours1718.Add(AddTime(mov5, mov6, time1718Start, time1718End));
                numberHoursAfter18 = numberHoursAfter18.Add(AddTime(mov5, mov6, timeAfter18Start, timeAfter18End));
            }
            if (count > 7)
            {
                numberHoursNormal = numberHoursNormal.Add(AddTime(mov7, mov8, normalStart, normalEnd));
                numberHours1718 = numberHours1718.Add(AddTime(mov7, mov8, time1718Start, time1718End));
                numberHoursAfter18 = numberHoursAfter18.Add(AddTime(mov7, mov8, timeAfter18Start, timeAfter18End));
            }
            if (count > 9)
            {
                numberHoursNormal = numberHoursNormal.Add(AddTime(mov9, mov10, normalStart, normalEnd));
                numberHours1718 = numberHours1718.Add(AddTime(mov9, mov10, time1718Start, time1718End));
                numberHoursAfter18 = numberHoursAfter18.Add(AddTime(mov9, mov10, timeAfter18Start, timeAfter18End));
            }

            // Values are positional and must follow the column order defined in ConsultData. The
            // zone and employee columns come from the group's first row.
            result.Rows.Add(
                dr["idZones"].ToString(), 
                dr["idEmployees"].ToString(), 
                dr["zone"].ToString(),
                dr["number"].ToString(),
                dr["name"].ToString(),
                dr["depName"].ToString(),
                mov1.ToString("yyyy-MM-dd"),
                Utils.GetWeekDayName(mov1, 0),
                Utils.GetWeekCalc(mov1),
                count > 0 ? mov1.ToString("HH:mm") : "",
                count > 1 ? mov2.ToString("HH:mm") : "",
                count > 2 ? mov3.ToString("HH:mm") : "",
                count > 3 ? mov4.ToString("HH:mm") : "",
                count > 4 ? mov5.ToString("HH:mm") : "",
                count > 5 ? mov6.ToString("HH:mm") : "",
                count > 6 ? mov7.ToString("HH:mm") : "",
                count > 7 ? mov8.ToString("HH:mm") : "",
                count > 8 ? mov9.ToString("HH:mm") : "",
                count > 9 ? mov10.ToString("HH:mm") : "",
                numberHoursNormal.ToString("hh\\:mm"),
                numberHours1718.ToString("hh\\:mm"),
                numberHoursAfter18.ToString("hh\\:mm"),
                numberHoursNormal.TotalMinutes,
                numberHours1718.TotalMinutes,
                numberHoursAfter18.TotalMinutes);
        }

        /// <summary>
        /// Returns how much of the span from start to end lies inside [dateMin, dateMax], found by
        /// clamping both ends into that window. A pair entirely outside the window gives zero,
        /// because both ends clamp to the same edge. Example: 16:00–19:00 against 17:00–18:00
        /// clamps to 17:00–18:00 and returns one hour. If end precedes start, the result is
        /// negative.
        /// </summary>
        private static TimeSpan AddTime(DateTime dateToCheckStart, DateTime dateToCheckEnd, DateTime dateMin, DateTime dateMax)
        {
            if (dateToCheckStart < dateMin) dateToCheckStart = dateMin;
            if (dateToCheckStart > dateMax) dateToCheckStart = dateMax;
            if (dateToCheckEnd < dateMin) dateToCheckEnd = dateMin;
            if (dateToCheckEnd > dateMax) dateToCheckEnd = dateMax;

            return dateToCheckEnd - dateToCheckStart;
        }
    }
}
