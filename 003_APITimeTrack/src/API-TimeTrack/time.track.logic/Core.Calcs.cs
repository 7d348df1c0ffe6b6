using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using DataLayer;
using time.track.utils;


namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// For each schedule break flagged proccessTimeAndMovs, this finds the exit movement that
        /// belongs to the break. It marks that exit and the following movement with
        /// ignoreToBreakTime and ignoreMove. When addAbsence is set, it also records a fault
        /// absence for time beyond what the break allows. dtMoviments is changed in place.
        /// </summary>
        public void ProccessTimeAndMovsFromBreaks(string idEmployee, string idSchedule, DataTable dtScheduleBreaks, DateTime startOfDay, DateTime endOfDay,
                                                bool addAbsence,
                                                ref DataTable dtMoviments)
        {
            try
            {
                // Fewer than three movements means nothing is done. The inner loop runs j from 1
                // to Count-2, so the first and last movements are never taken as a break exit.
                if (dtScheduleBreaks != null && dtScheduleBreaks.Rows.Count > 0 && dtMoviments.Rows.Count > 2)
                {
                    for (int i = 0; i < dtScheduleBreaks.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dtScheduleBreaks.Rows[i]["proccessTimeAndMovs"]))
                        {
                            // Only the time of day of these values is used. Their date part is
                            // discarded below.
                            DateTime dateExitHour = Convert.ToDateTime(dtScheduleBreaks.Rows[i]["exitHour"]);
                            DateTime dateEntryHour = Convert.ToDateTime(dtScheduleBreaks.Rows[i]["entryHour"]);
                            DateTime dateStartEntryHour = Convert.ToDateTime(dtScheduleBreaks.Rows[i]["startEntryHour"]);
                            DateTime dateDurationHour = Convert.ToDateTime(dtScheduleBreaks.Rows[i]["duration"]);
                            
                            // The break hour is placed on startOfDay's date, then moved by at most
                            // one day to fall inside [startOfDay, endOfDay]. With a day from 22:00
                            // to 06:00 next day, an exit at 02:00 is first built as 02:00 on the
                            // first date. That is before the start, so it becomes 02:00 on the
                            // next date.
                            DateTime scheduleExitHourInDbMovsDate = new DateTime(startOfDay.Year, startOfDay.Month, startOfDay.Day, dateExitHour.Hour, dateExitHour.Minute, dateExitHour.Second);
                            if (scheduleExitHourInDbMovsDate < startOfDay)
                            {
                                scheduleExitHourInDbMovsDate = scheduleExitHourInDbMovsDate.AddDays(1);
                            }
                            if (scheduleExitHourInDbMovsDate > endOfDay)
                            {
                                scheduleExitHourInDbMovsDate = scheduleExitHourInDbMovsDate.AddDays(-1);
                            }

                            // The window end is built from entryHour and follows the same one-day
                            // shift.
                            DateTime scheduleStartEntryHourInDbMovsDate = new DateTime(startOfDay.Year, startOfDay.Month, startOfDay.Day, dateEntryHour.Hour, dateEntryHour.Minute, dateEntryHour.Second);
                            if (scheduleStartEntryHourInDbMovsDate < startOfDay)
                            {
                                scheduleStartEntryHourInDbMovsDate = scheduleStartEntryHourInDbMovsDate.AddDays(1);
                            }
                            if (scheduleStartEntryHourInDbMovsDate > endOfDay)
                            {
                                scheduleStartEntryHourInDbMovsDate = scheduleStartEntryHourInDbMovsDate.AddDays(-1);
                            }

                            // Duration is read as a time of day, so it covers less than 24h. For
                            // example, 01:00:00 gives one hour.
                            TimeSpan durationTS = new TimeSpan(dateDurationHour.Hour, dateDurationHour.Minute, dateDurationHour.Second);

                            // If the window is longer than the duration, the break is flexible and
                            // only time beyond the duration counts. Otherwise the break is fixed:
                            // leaving before the window or returning after it counts.
                            TimeSpan timeDiffBetweenExitAndEntryBreak = scheduleStartEntryHourInDbMovsDate - scheduleExitHourInDbMovsDate;
                            
                            for (int j = 1; j < dtMoviments.Rows.Count - 1; j++)
                            {
                                DateTime dateColMov = Convert.ToDateTime(dtMoviments.Rows[j]["date"]);
                                // Seconds are stripped so 12:59:45 compares as 12:59:00.
                                // Milliseconds are kept.
                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                {
                                    dateColMov = dateColMov.AddSeconds(-dateColMov.Second);
                                }
                                string colGuidType = dtMoviments.Rows[j]["movimentType"].ToString();

                                if ((colGuidType == Oids.oidMovimentsTypeExitForBreak || colGuidType == Oids.oidMovimentsTypeExitWork || colGuidType == Oids.oidMovimentsTypeExitExtraHours))
                                {
                                    // Case 1, the exit falls inside the window. The next movement
                                    // is treated as the return from the break.
                                    if (dateColMov >= scheduleExitHourInDbMovsDate && dateColMov <= scheduleStartEntryHourInDbMovsDate)
                                    {
                                        // With j at most Count-2, j+1 always exists here.
                                        if (j + 1 < dtMoviments.Rows.Count)
                                        {
                                            dtMoviments.Rows[j + 1]["ignoreToBreakTime"] = true;
                                            dtMoviments.Rows[j + 1]["ignoreMove"] = true;

                                            DateTime dateMov1 = Convert.ToDateTime(dtMoviments.Rows[j + 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            {
                                                dateMov1 = dateMov1.AddSeconds(-dateMov1.Second);
                                            }
                                            string colGuidType1 = dtMoviments.Rows[j + 1]["movimentType"].ToString();

                                            // Flexible break example: window 12:00-14:00 and
                                            // duration 1h. An exit at 12:30 and return at 13:50
                                            // give 1h20 taken, so the excess is 20 min. The
                                            // absence runs from 13:30 to 13:50.
                                            if (timeDiffBetweenExitAndEntryBreak > durationTS)
                                            {
                                                TimeSpan realBreakTime = dateMov1 - dateColMov;
                                                if (realBreakTime > durationTS)
                                                {
                                                    TimeSpan diffFaliureTime = realBreakTime - durationTS;
                                                    DateTime newDateEntryAfterBreakWorkReduced2 = dateMov1.Add(-diffFaliureTime);
                                                    if (addAbsence)
                                                    {
                                                        // Existing absences are searched 10 minutes either
                                                        // side of the period. Any row found suppresses the
                                                        // new absence, so reprocessing the same day does not
                                                        // add it again. AbsenceInNotApprove chooses which of
                                                        // the two lookups is used.
                                                        DateTime margedateCheckPeriod = newDateEntryAfterBreakWorkReduced2.AddMinutes(-10);
                                                        DateTime margedateCheckPeriod2 = dateMov1.AddMinutes(10);
                                                        DataTable dtOidsJustifyForPeriod;
                                                        if (_logic.Parameters.AbsenceInNotApprove)
                                                        {
                                                            dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                        }
                                                        else
                                                        {
                                                            dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                        }

                                                        if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                        {

                                                            TimeSpan diff = dateMov1 - newDateEntryAfterBreakWorkReduced2;
                                                            // Hours and Minutes are components, not totals:
                                                            // 1h25m30s gives 1 and 25. Seconds are dropped.
                                                            int hours = diff.Hours;
                                                            int minutes = diff.Minutes;

                                                            string msgErrorString2 = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, newDateEntryAfterBreakWorkReduced2, dateMov1, 1, Oids.oidReasonsFault, string.Empty,
                                                                _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);  //Allow or not automatic approve
                                                        }
                                                    }
                                                }
                                            }
                                            else if (dateMov1 > scheduleStartEntryHourInDbMovsDate)
                                            {
                                                // Fixed break, late return. Window 12:00-13:00 with
                                                // the return at 13:15 records 13:00-13:15.
                                                if (addAbsence)
                                                {
                                                    DateTime margedateCheckPeriod = scheduleStartEntryHourInDbMovsDate.AddMinutes(-10);
                                                    DateTime margedateCheckPeriod2 = dateMov1.AddMinutes(10);
                                                    DataTable dtOidsJustifyForPeriod;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                    }
                                                    else
                                                    {
                                                        dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                    }
                                                    if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                    {

                                                        TimeSpan diff = dateMov1 - scheduleStartEntryHourInDbMovsDate;
                                                        int hours = diff.Hours;
                                                        int minutes = diff.Minutes;

                                                        string msgErrorString2 = "";
                                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, scheduleStartEntryHourInDbMovsDate, dateMov1, 1, Oids.oidReasonsFault, string.Empty,
                                                            _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);  //Allow or not automatic approve
                                                    }
                                                }
                                            }
                                        }
                                        // The exit is ignored too. The break ends the scan, so
                                        // only the first matching exit is handled per schedule
                                        // break.
                                        dtMoviments.Rows[j]["ignoreToBreakTime"] = true;
                                        dtMoviments.Rows[j]["ignoreMove"] = true;
                                        break;
                                    }
                                    else
                                    {
                                        //verifica se para o proximo movimento verifica se queremos acertar ou nao
                                        if (j + 1 < dtMoviments.Rows.Count - 1)
                                        {
                                            // Case 2, the exit is before the window. The next
                                            // movement is checked only if it is not the last row.
                                            DateTime dateMov1 = Convert.ToDateTime(dtMoviments.Rows[j + 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            {
                                                dateMov1 = dateMov1.AddSeconds(-dateMov1.Second);
                                            }
                                            string colGuidType1 = dtMoviments.Rows[j + 1]["movimentType"].ToString();

                                            if ((colGuidType1 == Oids.oidMovimentsTypeEntryAfterBreak | colGuidType1 == Oids.oidMovimentsTypeEntryExtraHours || colGuidType1 == Oids.oidMovimentsTypeEntryWork))
                                            {
                                                // An exit before the window whose next movement is
                                                // also before the window, or not an entry, matches
                                                // nothing, and the scan goes on to the next
                                                // movement.
                                                if (dateMov1 >= scheduleExitHourInDbMovsDate && dateMov1 <= scheduleStartEntryHourInDbMovsDate)
                                                {
                                                    // Flexible break: only the total excess over the
                                                    // duration counts, however early the exit was.
                                                    if (timeDiffBetweenExitAndEntryBreak > durationTS)
                                                    {
                                                        TimeSpan realBreakTime = dateMov1 - dateColMov;
                                                        if (realBreakTime > durationTS)
                                                        {
                                                            TimeSpan diffFaliureTime = realBreakTime - durationTS;
                                                            DateTime newDateEntryAfterBreakWorkReduced2 = dateMov1.Add(-diffFaliureTime);
                                                            if (addAbsence)
                                                            {
                                                                DateTime margedateCheckPeriod = newDateEntryAfterBreakWorkReduced2.AddMinutes(-10);
                                                                DateTime margedateCheckPeriod2 = dateMov1.AddMinutes(10);
                                                                DataTable dtOidsJustifyForPeriod;
                                                                if (_logic.Parameters.AbsenceInNotApprove)
                                                                {
                                                                    dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                                }
                                                                else
                                                                {
                                                                    dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                                }
                                                                if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                                {

                                                                    TimeSpan diff = dateMov1 - newDateEntryAfterBreakWorkReduced2;
                                                                    int hours = diff.Hours;
                                                                    int minutes = diff.Minutes;

                                                                    string msgErrorString2 = "";
                                                                    _logic.DbMethods.addEmployeeAbsences(idEmployee, newDateEntryAfterBreakWorkReduced2,dateMov1, 1, Oids.oidReasonsFault, string.Empty,
                                                                        _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);  //Allow or not automatic approve
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (dateColMov < scheduleExitHourInDbMovsDate)
                                                    {
                                                        // Fixed break, early exit. Leaving at 11:50 for a
                                                        // 12:00 window records 11:50-12:00.
                                                        if (addAbsence)
                                                        {
                                                            DateTime margedateCheckPeriod = dateColMov.AddMinutes(-10);
                                                            DateTime margedateCheckPeriod2 = scheduleExitHourInDbMovsDate.AddMinutes(10);
                                                            DataTable dtOidsJustifyForPeriod;
                                                            if (_logic.Parameters.AbsenceInNotApprove)
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }
                                                            else
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }

                                                            if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                            {

                                                                TimeSpan diff = scheduleExitHourInDbMovsDate - dateColMov;
                                                                int hours = diff.Hours;
                                                                int minutes = diff.Minutes;

                                                                string msgErrorString2 = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, dateColMov, scheduleExitHourInDbMovsDate, 1, Oids.oidReasonsFault, string.Empty,
                                                                    _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            }
                                                        }
                                                    }

                                                    // Both movements of the pair are ignored, then
                                                    // scanning stops for this break.
                                                    dtMoviments.Rows[j]["ignoreToBreakTime"] = true;
                                                    dtMoviments.Rows[j + 1]["ignoreToBreakTime"] = true;
                                                    dtMoviments.Rows[j]["ignoreMove"] = true;
                                                    dtMoviments.Rows[j + 1]["ignoreMove"] = true;
                                                    break;
                                                }
                                                else if (dateColMov < scheduleExitHourInDbMovsDate && dateMov1 > scheduleStartEntryHourInDbMovsDate)
                                                {
                                                    // Case 3, the exit is before the window and the
                                                    // return after it. A flexible break counts only the
                                                    // total excess. A fixed break records two absences:
                                                    // exit 11:50 and return 13:10 against 12:00-13:00
                                                    // give 11:50-12:00 and 13:00-13:10.
                                                    if (timeDiffBetweenExitAndEntryBreak > durationTS)
                                                    {
                                                        TimeSpan realBreakTime = dateMov1 - dateColMov;
                                                        if (realBreakTime > durationTS)
                                                        {
                                                            TimeSpan diffFaliureTime = realBreakTime - durationTS;
                                                            DateTime newDateEntryAfterBreakWorkReduced2 = dateMov1.Add(-diffFaliureTime);
                                                            if (addAbsence)
                                                            {
                                                                DateTime margedateCheckPeriod = newDateEntryAfterBreakWorkReduced2.AddMinutes(-10);
                                                                DateTime margedateCheckPeriod2 = dateMov1.AddMinutes(10);
                                                                DataTable dtOidsJustifyForPeriod;
                                                                if (_logic.Parameters.AbsenceInNotApprove)
                                                                {
                                                                    dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                                }
                                                                else
                                                                {
                                                                    dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                                }
                                                                if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                                {

                                                                    TimeSpan diff = dateMov1 - newDateEntryAfterBreakWorkReduced2;
                                                                    int hours = diff.Hours;
                                                                    int minutes = diff.Minutes;

                                                                    string msgErrorString2 = "";
                                                                    _logic.DbMethods.addEmployeeAbsences(idEmployee, newDateEntryAfterBreakWorkReduced2, dateMov1, 1, Oids.oidReasonsFault, string.Empty,
                                                                        _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);  //Allow or not automatic approve
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (addAbsence)
                                                        {
                                                            DateTime margedateCheckPeriod = dateColMov.AddMinutes(-10);
                                                            DateTime margedateCheckPeriod2 = scheduleExitHourInDbMovsDate.AddMinutes(10);
                                                            DataTable dtOidsJustifyForPeriod;
                                                            if (_logic.Parameters.AbsenceInNotApprove)
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }
                                                            else
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }
                                                            if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                            {

                                                                TimeSpan diff = scheduleExitHourInDbMovsDate - dateColMov;
                                                                int hours = diff.Hours;
                                                                int minutes = diff.Minutes;

                                                                string msgErrorString2 = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, dateColMov, scheduleExitHourInDbMovsDate, 1, Oids.oidReasonsFault, string.Empty,
                                                                    _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            }

                                                            // Reuses the same variables for the second check, on
                                                            // the late return.
                                                            margedateCheckPeriod = scheduleStartEntryHourInDbMovsDate.AddMinutes(-10);
                                                            margedateCheckPeriod2 = dateMov1.AddMinutes(10);
                                                            if (_logic.Parameters.AbsenceInNotApprove)
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }
                                                            else
                                                            {
                                                                dtOidsJustifyForPeriod = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, margedateCheckPeriod, margedateCheckPeriod2);
                                                            }
                                                            if (dtOidsJustifyForPeriod == null || dtOidsJustifyForPeriod.Rows.Count == 0)
                                                            {

                                                                TimeSpan diff = dateMov1 - scheduleStartEntryHourInDbMovsDate;
                                                                int hours = diff.Hours;
                                                                int minutes = diff.Minutes;

                                                                string msgErrorString2 = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, scheduleStartEntryHourInDbMovsDate, dateMov1, 1, Oids.oidReasonsFault, string.Empty,
                                                                    _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref msgErrorString2, _logic.Parameters.AutomaticApproveSystemFaults);  //Allow or not automatic approve
                                                            }
                                                        }
                                                    }

                                                    dtMoviments.Rows[j]["ignoreToBreakTime"] = true;
                                                    dtMoviments.Rows[j + 1]["ignoreToBreakTime"] = true;
                                                    dtMoviments.Rows[j]["ignoreMove"] = true;
                                                    dtMoviments.Rows[j + 1]["ignoreMove"] = true;
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends all processing. Rows already marked, and absences already
                // added, remain. The log entry is prefixed with the account id when there is one.
                log4net.ILog log = time.track.utils.Shared.Log;
                string idaccount = _logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "";
                log.Error(idaccount, ex);
            }
        }

        /// <summary>
        /// Re-runs movement processing for each movement of one employee within [start, end]. A
        /// null result does nothing. An exception, e.g. a non-integer "number", is logged and skips
        /// the remaining movements, while those already handled keep their new state.
        /// </summary>
        public void recalcMovs(string idEmployee, DateTime dateDay, DateTime start, DateTime end)
        {
            try
            {
                List<string> list = new List<string>();
                list.Add(idEmployee);
                DataTable tmpMoves = _logic.DbMethods.GetMovimentsFromIntervalByEmp(list, start, end);
                if (tmpMoves != null)
                {
                    foreach (DataRow row in tmpMoves.Rows)
                    {
                        String idDevice = row["device"].ToString();
                        // verifyMethod and attState are always passed as 0 on reprocessing.
                        int verifyMethod = 0;
                        DateTime date = Convert.ToDateTime(row["date"]);
                        int enrollNumber = Convert.ToInt32(row["number"]);
                        int attState = 0;
                        long exceptionID = 0;
                        String workCode = row["workCode"].ToString();
                        // Manually classified movements keep their classification and only go
                        // through CheckMovementsParameters, which also receives their stored
                        // latitude and longitude.
                        if (!Convert.ToBoolean(row["manualyClassified"])) //dont reprocess manual classified moves
                        {
                            Shared.Log.Debug("main.Core.NewMoviment(idDevice, verifyMethod, date, enrollNumber, attState, false, workCode, true);");
                            Shared.Log.Debug(idDevice + " " + verifyMethod + " " + date + " " + enrollNumber + " " + attState + " " + false + " " + workCode + " " + true);
                            NewMoviment(idDevice, verifyMethod, date,
                                        enrollNumber, attState, false, workCode, true, -1, row["idEmployees"].ToString(), row["name"].ToString(),
                                        dateDay, start, end);
                        }
                        else
                        {
                            CheckMovementsParameters(row["idEmployees"].ToString(), workCode, date, idDevice, row["latitude"].ToString(), row["longitude"].ToString(), null, true);
                            Shared.Log.Debug("Moviment manualyClassified");
                            Shared.Log.Debug("idDevice: " + idDevice + " verifyMethod: " + verifyMethod + " date: " + date + " enrollNumber: " + enrollNumber + " attState: " + attState);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }
        }

    }
}
