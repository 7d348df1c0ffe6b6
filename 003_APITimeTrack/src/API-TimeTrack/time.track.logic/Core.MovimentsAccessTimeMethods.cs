/*
 * Records one attendance movement for an employee and updates the day's presence lists. addMove
 * first rejects duplicates. When the movement carries a work code that maps to a reason, it may
 * create an absence for the gap between the schedule's entry or exit time and the movement. It
 * then decides from the device settings and parameters whether the movement counts for time, for
 * access or both, and whether it needs approval because it falls outside the schedule or its
 * breaks, before storing it through _logic.DbMethods. For movements dated today it then adjusts
 * the four shared employee-id lists, whose null checks skip any list not yet assigned.
 * IgnoreMinInterval, IsDuplicatedMoviment and IsDuplicatedMovimentLog are standalone checks that
 * each answer with a bool.
 */
using System;
using System.Data;
using System.Collections;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Supplies both the DbMethods used for every read and write and the Parameters that drive
        /// the rules, so it must be assigned before any method in this part runs.
        /// </summary>
        private Logic _logic;
        #region Moviments Methods

        #region Moviments

        /// <summary>
        /// Employee-id lists kept in memory for the current day; addMove changes them only after a
        /// successful insert dated today, and each update first checks its list for null because
        /// nothing here creates them.
        /// </summary>
        private ArrayList employeesIN;
        private ArrayList employeesLATE;
        private ArrayList employeesONBREAK;
        private ArrayList employeesEXTRAHOURS;

        /// <summary>
        /// Exposes the extra-hours list so other code can read or replace it; addMove reads it
        /// through both this property and the field.
        /// </summary>
        public ArrayList EmployeesEXTRAHOURS { get => employeesEXTRAHOURS; set => employeesEXTRAHOURS = value; }

        /// <summary>
        /// Maps the numeric type to a log level: 0 debug, 1 warn, 2 fatal, any other value info.
        /// addMove uses 0 after a successful insert and 1 after a failed one.
        /// </summary>
        public void AddLogInformation(string text, int type)
        {
            switch (type)
            {
                case 0: Shared.Log.Debug(text); break;
                case 1: Shared.Log.Warn(text); break;
                case 2: Shared.Log.Fatal(text); break;
                default: Shared.Log.Info(text); break;
            }
        }

        /// <summary>
        /// Returns true when date falls within TimeBetweenMovs seconds of the caller-supplied
        /// previous movement or of the next movement looked up here. Only the first row of each
        /// table is read, and either check alone is enough. Example: interval 60, last movement
        /// 08:00:00, new one 08:00:45 is ignored because 08:00:45 ≤ 08:01:00.
        /// </summary>
        public bool IgnoreMinInterval(string idEmployee, DateTime date, DataTable lastMov)
        {
            DataTable nextMov = _logic.DbMethods.GetNextMovimentFromDateTime(1, idEmployee, date);

            // If either table is null, neither side is checked and the movement is not ignored.
            if (lastMov != null && nextMov != null)
            {
                if (lastMov.Rows.Count != 0)
                {
                    DateTime dateLastMov = Convert.ToDateTime(lastMov.Rows[0]["date"]);
                    // The comparison below is inclusive, so a movement exactly TimeBetweenMovs
                    // seconds after the last one is still ignored.
                    DateTime dateAfterLastMov = dateLastMov.AddSeconds(_logic.Parameters.TimeBetweenMovs);
                    if (date <= dateAfterLastMov)
                    {
                        Shared.Log.Info("ApplicationCore (NewMoviment) - Ignored Moviment - time bettween movs(" + _logic.Parameters.TimeBetweenMovs + ") DateMOV ->" + date + " || lastMovDate ->" + dateLastMov);
                        return true;
                    }
                }
                if (nextMov.Rows.Count != 0)
                {
                    DateTime dateNextMov = Convert.ToDateTime(nextMov.Rows[0]["date"]);
                    // Subtracting the interval gives the earliest time that is still too close to
                    // the next movement. Example: next at 12:00:00 with interval 60 gives
                    // 11:59:00, and a movement at 11:59:00 is ignored because of the inclusive
                    // check.
                    DateTime dateBeforeNextMov = dateNextMov.AddSeconds(-_logic.Parameters.TimeBetweenMovs);
                    
                    if (date >= dateBeforeNextMov)
                    {
                        Shared.Log.Info("ApplicationCore (NewMoviment) - Ignored Moviment Next - time bettween movs(" + _logic.Parameters.TimeBetweenMovs + ") DateMOV ->" + date + " || nextMovDate ->" + dateNextMov);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Verifica se o movimento já existe utilizando a data que foi recebida
        /// </summary>
        public bool IsDuplicatedMoviment(DateTime date, string idEmployee, bool checkAll)
        {
            // An employee id of "0" is never treated as a duplicate and no lookup is made.
            if (idEmployee == "0")
                return false;

            DataTable dtM = null;

            // checkAll chooses which lookup is used; addMove passes true, so it uses
            // GetMovimentInDB.
            if (checkAll)
                dtM = _logic.DbMethods.GetMovimentInDB(idEmployee, date);
            else
                dtM = _logic.DbMethods.GetMoviment(idEmployee, date);


            // Any returned row counts as a duplicate; a null table is treated as no duplicate.
            if (dtM != null && dtM.Rows.Count > 0)
            {
                Shared.Log.Debug("IsDuplicatedMoviment has return true");
                return true;
            }
            else
            {
                Shared.Log.Debug("IsDuplicatedMoviment has return false");
                return false;
            }
        }

        /// <summary>
        /// Verifica se o movimento já existe utilizando a data que foi recebida
        /// </summary>
        public bool IsDuplicatedMovimentLog(DateTime date, string idEmployee)
        {
            // Same test against the movement log through GetMovimentLog, without the "0" shortcut;
            // a null table again means no duplicate.
            DataTable dtM = _logic.DbMethods.GetMovimentLog(idEmployee, date);

            // Any row means the log already holds a movement for this employee at that date.
            if (dtM != null && dtM.Rows.Count > 0)
            {
                Shared.Log.Debug("IsDuplicatedMovimentLog has return true");
                return true;
            }
            else
            {
                Shared.Log.Debug("IsDuplicatedMovimentLog has return false");
                return false;
            }
        }

        /// <summary>
        /// Returns the new movement id from addMoviment on success. A duplicate or an exception
        /// ends at the final return with "-1". A failed insert returns "0" when dated today and
        /// "-1" on other days, so callers can tell the two failure paths apart.
        /// </summary>
        public string addMove(DateTime date, string idEmployee, string employeeName, string idSchedule, string moveType, string idDevice, string photo, string infoString, string workCode, int tnaEvent ,string justification = "")
        {
            try
            {
                // Every argument, photo and justification included, is written to the debug log
                // before any check.
                Shared.Log.Debug($"addMove, date: {date}, idEmployee: {idEmployee}, employeeName: {employeeName}, idSchedule: {idSchedule}, moveType: {moveType}, idDevice: {idDevice}, photo: {photo}, infoString: {infoString}, workCode: {workCode}, tnaEvent: {tnaEvent}, justification: {justification}");


                // Uses the checkAll lookup; when a duplicate is found the whole body is skipped
                // and "-1" is returned.
                if (!IsDuplicatedMoviment(date, idEmployee, true))
                {
                    
                    // An automatic absence is considered only for a work code outside the listed
                    // values and a real schedule (neither Oids.oidSchedules nor "-1"). Example:
                    // code "15" with a valid schedule goes on to the reason lookup, while code "5"
                    // skips it.
                    if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1" && workCode != "2" && workCode != "3" && workCode != "4" && workCode != "5" && workCode != "6" && workCode != "7" && workCode != "8" && workCode != "9" && workCode != "10" && idSchedule != Oids.oidSchedules && idSchedule != "-1")
                    {
                        // The first reason row's idReasons is used for both the contingent check
                        // and the absence; with no row, no absence is created.
                        DataTable dtReasons = _logic.DbMethods.getReasonsByCode(workCode);
                        if (dtReasons != null && dtReasons.Rows.Count > 0)
                        {
                            Schedules schT = new Schedules(_logic, idSchedule);
                            
                            // The schedule day starts at the movement's midnight plus
                            // HourToChangeDaySchedule, one day earlier when StartPreviousDay is
                            // set. Example: change hour 04:00 and a movement at 10:30 give dayTMP
                            // 04:00 that day and dayEnd 03:59:59 the next day.
                            DateTime dayTMP = new DateTime(date.Year, date.Month, date.Day, 00, 00, 00);
                            dayTMP = dayTMP.AddHours(schT.HourToChangeDaySchedule.Hour).AddMinutes(schT.HourToChangeDaySchedule.Minute);
                            if (schT.StartPreviousDay)
                                dayTMP = dayTMP.AddDays(-1);

                            // dayStart is one day after dayTMP and dayEnd one second before it, so
                            // dayTMP to dayEnd spans exactly one schedule day.
                            DateTime dayStart = dayTMP.AddDays(1);
                            DateTime dayEnd = dayStart.AddSeconds(-1);

                           
                            // Entry and exit are built on the movement's calendar day with no day
                            // shift, unlike the approval check further down.
                            DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, schT.EntryHour.Hour, schT.EntryHour.Minute, schT.EntryHour.Second);
                                                        
                            DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, schT.ExitHour.Hour, schT.ExitHour.Minute, schT.ExitHour.Second);
                                                        
                            // For entry types, an absence is made only when no movement without a
                            // work code precedes this one in the schedule day and the movement is
                            // after entryHour. Example: entry 09:00 and a movement at 10:15 give
                            // an absence from 09:00 to 10:15.
                            if (moveType == Oids.oidMovimentsTypeEntryWork || moveType == Oids.oidMovimentsTypeEntryAfterBreak || moveType == Oids.oidMovimentsTypeEntryExtraHours)
                            {
                                DataTable dtMov = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, dayTMP, date.AddSeconds(-1), false);
                                
                                if (dtMov != null && dtMov.Rows.Count == 0 && date > entryHour)
                                {
                                    // The search window is widened by 10 minutes on each side, and
                                    // any absence returned for it stops a second one from being
                                    // created.
                                    DateTime d1B = entryHour.AddMinutes(-10);
                                    DateTime d2B = date.AddMinutes(10);
                                    DataTable dtBreak = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, d1B, d2B);
                                    if (dtBreak == null || dtBreak.Rows.Count == 0)
                                    {
                                        // An empty string means the reason's contingent allows the
                                        // period; any other message skips the absence without
                                        // logging it.
                                        string msgError = CheckReasonsContingent(idEmployee, "", dtReasons.Rows[0]["idReasons"].ToString(), entryHour, date, false, true, false);
                                        if (msgError == "")
                                        {

                                            // The out info from ProcessAbsencesToDB is not used,
                                            // and the movement is stored whatever that call does.
                                            ProcessAbsencesToDB(idEmployee, entryHour, date, dtReasons.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string info, "", "");
                                        }
                                    }
                                }
                            }
                            else if (moveType == Oids.oidMovimentsTypeExitWork || moveType == Oids.oidMovimentsTypeExitForBreak || moveType == Oids.oidMovimentsTypeExitExtraHours)
                            {
                                // For exit types the check mirrors the entry case: no later
                                // movement up to dayEnd and a movement before exitHour. Example:
                                // exit 18:00 and a movement at 16:30 give an absence from 16:30 to
                                // 18:00.
                                DataTable dtMov = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, date.AddSeconds(1), dayEnd, false);

                                if (dtMov != null && dtMov.Rows.Count == 0 && date < exitHour)
                                {
                                    // Same 10-minute widening, here from the movement to exitHour.
                                    DateTime d1B = date.AddMinutes(-10);
                                    DateTime d2B = exitHour.AddMinutes(10);
                                    DataTable dtBreak = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, d1B, d2B);
                                    if (dtBreak == null || dtBreak.Rows.Count == 0)
                                    {
                                        string msgError = CheckReasonsContingent(idEmployee, "", dtReasons.Rows[0]["idReasons"].ToString(), date, exitHour, false, true, false);
                                        if (msgError == "")
                                        {

                                            ProcessAbsencesToDB(idEmployee, date, exitHour, dtReasons.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string info, "", "");

                                        }
                                    }
                                }
                            }
                        }

                    }
                    // Defaults used when the device is unknown: the movement counts for both time
                    // and access, is approved, and the time-and-access flag is off.
                    bool checkWorkSchedule = true;
                    bool checkAccess = true;
                    bool timeAndAccess = false;
                    bool approved = true;

                    // An unknown device keeps deviceType as Oids.oidDevicesType, so it takes the
                    // non-Suprema path below.
                    DataTable dtDevice = _logic.DbMethods.getDevicesById(idDevice);
                    string deviceType = Oids.oidDevicesType;

                    if (dtDevice != null && dtDevice.Rows.Count > 0)
                    {
                        deviceType = dtDevice.Rows[0]["type"].ToString();

                        // A failed conversion of either flag keeps its default.
                        // allMovsTimeAndAccess has no such guard, so a bad value reaches the outer
                        // catch and addMove returns "-1".
                        try { checkAccess = Convert.ToBoolean(dtDevice.Rows[0]["isAccessDevice"]); }
                        catch { }                            
                        try { checkWorkSchedule = Convert.ToBoolean(dtDevice.Rows[0]["isTimeDevice"]); }
                        catch { }

                        timeAndAccess = Convert.ToBoolean(dtDevice.Rows[0]["allMovsTimeAndAccess"]);
                    }

                    // Passed to addMoviment; set to 1 only by the schedule-day ordering branch
                    // when the movement becomes a time movement.
                    int insertType = 0;

                    // For these device types the event code alone decides the classification, and
                    // the work-code and ordering rules below do not run.
                    if (deviceType == Oids.oidDevicesTypeSuprema2 || deviceType == Oids.oidDevicesTypeSupremaBioEntry
                        || deviceType == Oids.oidDevicesTypeSupremaBioEntryW || deviceType == Oids.oidDevicesTypeSupremaBiolite
                        || deviceType == Oids.oidDevicesTypeSupremaBiostation || deviceType == Oids.oidDevicesTypeSupremaBiostation2
                        || deviceType == Oids.oidDevicesTypeSupremaDStation || deviceType == Oids.oidDevicesTypeSupremaFacestation
                        || deviceType == Oids.oidDevicesTypeSupremaXPass || deviceType == Oids.oidDevicesTypeSupremaXPassSlim
                        || deviceType == Oids.oidDevicesTypeSupremaXStation)
                    {
                        //Suprema get Event Type
                        if (tnaEvent < 0)
                        { //- - unregistered
                            checkWorkSchedule = true;
                            checkAccess = true;
                        }
                        else if (tnaEvent == 0 || tnaEvent == 1 || (checkWorkSchedule && !checkAccess))
                        { //0 - AuthSuccess | 1 - AuthFail
                            checkWorkSchedule = true;
                            checkAccess = false;
                        }
                        else
                        { //2 - 255
                            checkWorkSchedule = false;
                            checkAccess = true;
                        }
                    }
                    else
                    {
                        // Other devices are reclassified only when flagged for both time and
                        // access; a device flagged for just one keeps its flags as they are.
                        try
                        {
                            if (checkWorkSchedule && checkAccess)
                            {
                                // With AccessTimeMovimentWithWorkCode on, a work code other than
                                // "0", "1", "" or "-1" turns the movement into an access-allowed
                                // movement not counted for time.
                                if (_logic.Parameters.AccessTimeMovimentWithWorkCode)
                                {
                                    if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1")
                                    {
                                        checkWorkSchedule = false;
                                        moveType = Oids.oidMovimentsTypeAccessAllowed;
                                    }
                                    else
                                    {
                                        checkWorkSchedule = true;
                                    }
                                }
                                else if (!timeAndAccess)
                                {
                                    Shared.Log.Debug("moviment classified with time and access");

                                    // Starts as access-only; the branches below set it back to
                                    // time when the movement qualifies.
                                    checkWorkSchedule = false;

                                    // With no real schedule the day runs midnight to midnight;
                                    // otherwise it uses the same change-hour rule as above.
                                    DateTime dayTMP = new DateTime(date.Year, date.Month, date.Day, 00, 00, 00);

                                    if (idSchedule != Oids.oidSchedules && idSchedule != "-1")
                                    {
                                        Schedules schT = new Schedules(_logic, idSchedule);

                                        dayTMP = new DateTime(date.Year, date.Month, date.Day, 00, 00, 00);
                                        dayTMP = dayTMP.AddHours(schT.HourToChangeDaySchedule.Hour).AddMinutes(schT.HourToChangeDaySchedule.Minute);
                                        if (schT.StartPreviousDay)
                                            dayTMP = dayTMP.AddDays(-1);
                                    }

                                    DateTime dayStart = dayTMP.AddDays(1);
                                    DateTime dayEnd = dayStart.AddSeconds(-1);

                                    // With a positive window, any movement within that many
                                    // seconds either side is changed to access-allowed with
                                    // insertType 0, and the new one stays access-only. Example:
                                    // window 120 s, a new movement at 08:00:00 and one at 07:59:10
                                    // turn the 07:59:10 one into access.
                                    if (_logic.Parameters.TimeBetweenAccessMovs > 0)
                                    {
                                        Shared.Log.Debug("TimeBetweenAccessMovs has value:" + _logic.Parameters.TimeBetweenAccessMovs);

                                        DataTable dtMov = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployee, date.AddSeconds(-_logic.Parameters.TimeBetweenAccessMovs), date.AddSeconds(_logic.Parameters.TimeBetweenAccessMovs), true, date);
                                        if (dtMov != null && dtMov.Rows.Count > 0)
                                        {
                                            Shared.Log.Debug("Employee has moviments in period of time access. Update moviments to access only");
                                            foreach (DataRow row in dtMov.Rows)
                                            {
                                                _logic.DbMethods.updateMovimentInsertType(row["idMoviments"].ToString(), 0, false, true, Oids.oidMovimentsTypeAccessAllowed);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug("Employee does not have moviments in the selected time, moviment will be time moviment");
                                            checkWorkSchedule = true;
                                        }
                                    }
                                    else
                                    {
                                        //Verificar se o funcionario realizou outro movimento fora do horario
                                        DataTable dtMov = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, dayTMP, dayEnd, false);
                                        if (dtMov.Rows.Count > 0)
                                        {
                                            Shared.Log.Debug("Employee has moviments in the schedule");
                                            DateTime dateFirstMoviment = Convert.ToDateTime(dtMov.Rows[0]["date"]);
                                            DateTime dateLastMoviment = Convert.ToDateTime(dtMov.Rows[dtMov.Rows.Count - 1]["date"]);

                                            Shared.Log.Debug("dateFirstMoviment:" + dateFirstMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Shared.Log.Debug("dateLastMoviment:" + dateLastMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Shared.Log.Debug("date:" + date.ToString("yyyy-MM-dd HH:mm:ss"));

                                            // A movement earlier than all others becomes a time
                                            // movement with insertType 1. A movement between first
                                            // and last matches neither branch and stays
                                            // access-only with insertType 0.
                                            if (date < dateFirstMoviment)
                                            {
                                                Shared.Log.Debug("Moviment before first moviment, this will be time moviment");
                                                checkWorkSchedule = true;
                                                insertType = 1;
                                                // The old first movement is changed to access only
                                                // if it was a time movement and the day has
                                                // movements at more than one time. Example: 08:00
                                                // (insertType 1) and 17:00 exist and a new one
                                                // arrives at 07:50, so 08:00 becomes access.
                                                if (dtMov.Rows[0]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment)
                                                {
                                                    Shared.Log.Debug("Update first moviment, remove time moviment");
                                                    _logic.DbMethods.updateMovimentInsertType(dtMov.Rows[0]["idMoviments"].ToString(), 0, false, true, Oids.oidMovimentsTypeAccessAllowed);
                                                }
                                            }
                                            else if (date > dateLastMoviment)
                                            {
                                                Shared.Log.Debug("Moviment after last moviment, this will be time moviment");
                                                checkWorkSchedule = true;
                                                insertType = 1;
                                                // Mirror of the first-movement case for the last
                                                // row, so a single earlier movement is left
                                                // untouched.
                                                if (dtMov.Rows[dtMov.Rows.Count - 1]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment)
                                                {
                                                    Shared.Log.Debug("Update last moviment, remove time moviment");
                                                    _logic.DbMethods.updateMovimentInsertType(dtMov.Rows[dtMov.Rows.Count - 1]["idMoviments"].ToString(), 0, false, true, Oids.oidMovimentsTypeAccessAllowed);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no movement in the schedule day, the new one
                                            // becomes a time movement with insertType 1.
                                            Shared.Log.Debug("Does not exist moviments, this will be time moviment");
                                            checkWorkSchedule = true;
                                            insertType = 1;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged, and the flags keep whatever values they
                            // had, so the insert still goes ahead.
                            Shared.Log.Error(ex.Message ?? "", ex);
                        }

                    }

                    //verificar se o movimento ocorre fora do horario tem que ficar sujeito a ser aprovado
                    if (idSchedule != Oids.oidSchedules)
                    {
                        // The global parameter is overridden by employee-specific parameters when
                        // differentParameters is set; if several rows share the name, the last one
                        // wins.
                        bool requireApprovalForExtraHourMoves = _logic.Parameters.RequiredApprovalMovementsOutsideSchedule;
                        DataTable dtEmpP = _logic.DbMethods.getEmployee(idEmployee, false);
                        if (dtEmpP != null && dtEmpP.Rows.Count > 0 && Convert.ToBoolean(dtEmpP.Rows[0]["differentParameters"]))
                        {
                            DataTable dtParam = _logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (dtParam != null && dtParam.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtParam.Rows.Count; i++)
                                {
                                    string paramName = dtParam.Rows[i]["name"].ToString();
                                    if (paramName == "requiredApprovalMovementsOutsideSchedule")
                                    {
                                        requireApprovalForExtraHourMoves = _logic.Parameters.ConvertToBolean(dtParam.Rows[i]);
                                    }
                                }
                            }
                        }

                        if (requireApprovalForExtraHourMoves)
                        {
                            
                            // The same schedule-day bounds are used, and entry and exit times are
                            // then moved by a day where needed to fall inside them. Example:
                            // change hour 04:00 and exit 02:00 give 02:00 the next day.
                            Schedules schT = new Schedules(_logic, idSchedule);

                            DateTime dayTMP = new DateTime(date.Year, date.Month, date.Day, 00, 00, 00);
                            dayTMP = dayTMP.AddHours(schT.HourToChangeDaySchedule.Hour).AddMinutes(schT.HourToChangeDaySchedule.Minute);
                            if (schT.StartPreviousDay)
                                dayTMP = dayTMP.AddDays(-1);

                            DateTime dayStart = dayTMP.AddDays(1);
                            DateTime dayEnd = dayStart.AddSeconds(-1);

                            DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, schT.EntryHour.Hour, schT.EntryHour.Minute, schT.EntryHour.Second);
                            if (entryHour < dayTMP)
                            {
                                entryHour = entryHour.AddDays(1);
                            }
                            
                            if (entryHour > dayEnd)
                            {
                                entryHour = entryHour.AddDays(-1);
                            }

                            // The allowed window runs from entryHour minus StartEntryHour to
                            // exitHour plus StopExitHour. Example: entry 09:00 with 01:00 gives
                            // 08:00, and exit 18:00 with 02:00 gives 20:00, so a movement at 07:30
                            // or 20:30 is left unapproved.
                            DateTime startEntryHour = entryHour.AddHours(-schT.StartEntryHour.Hour).AddMinutes(-schT.StartEntryHour.Minute).AddSeconds(-schT.StartEntryHour.Second);

                            DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, schT.ExitHour.Hour, schT.ExitHour.Minute, schT.ExitHour.Second);
                            if (exitHour < dayTMP)
                            {
                                exitHour = exitHour.AddDays(1);
                            }                            
                            if (exitHour > dayEnd)
                            {
                                exitHour = exitHour.AddDays(-1);
                            }
                            DateTime stopExitHour = exitHour.AddHours(schT.StopExitHour.Hour).AddMinutes(schT.StopExitHour.Minute).AddSeconds(schT.StopExitHour.Second);


                            // Outside the window is unapproved; inside it, only break movements
                            // get further checks, and all other types stay approved.
                            if (date < startEntryHour || date > stopExitHour)
                            {
                                approved = false;
                            }
                            else if (moveType == Oids.oidMovimentsTypeEntryAfterBreak || moveType == Oids.oidMovimentsTypeExitForBreak)
                            {
                                // A break movement ends approved if it lies inside at least one
                                // break window, and unapproved if it lies outside every one. A
                                // schedule with no breaks leaves it approved.
                                bool insideBreaks = false;

                                // BreaksList is filled by this call, so it must come before the
                                // loop.
                                schT.LoadScheduleBreaks();

                                foreach (Breaks breaksT in schT.BreaksList)
                                {
                                    DateTime entryBreakHour = new DateTime(date.Year, date.Month, date.Day, breaksT.EntryHour.Hour, breaksT.EntryHour.Minute, breaksT.EntryHour.Second);
                                    if (entryBreakHour < dayTMP)
                                    {
                                        entryBreakHour = entryBreakHour.AddDays(1);
                                    }
                                    if (entryBreakHour > dayEnd)
                                    {
                                        entryBreakHour = entryBreakHour.AddDays(-1);
                                    }

                                    // Each break window is built like the schedule window, using
                                    // the break's own tolerances and the same one-day shifts.
                                    // Example: break 12:00–13:00 with zero tolerances accepts an
                                    // exit-for-break at 12:05.
                                    DateTime startBreakHour = entryBreakHour.AddHours(-breaksT.StartEntryHour.Hour).AddMinutes(-breaksT.StartEntryHour.Minute).AddSeconds(-breaksT.StartEntryHour.Second);

                                    DateTime exitBreakHour = new DateTime(date.Year, date.Month, date.Day, breaksT.ExitHour.Hour, breaksT.ExitHour.Minute, breaksT.ExitHour.Second);
                                    if (exitBreakHour < dayTMP)
                                    {
                                        exitBreakHour = exitBreakHour.AddDays(1);
                                    }                                    
                                    if (exitBreakHour > dayEnd)
                                    {
                                        exitBreakHour = exitBreakHour.AddDays(-1);
                                    }

                                    DateTime stopBreakHour = exitBreakHour.AddHours(breaksT.StopExitHour.Hour).AddMinutes(breaksT.StopExitHour.Minute).AddSeconds(breaksT.StopExitHour.Second);


                                    if (date < startBreakHour || date > stopBreakHour)
                                    {
                                        approved = false;
                                    }
                                    else
                                    {
                                        insideBreaks = true;
                                    }
                                }
                                // Being outside one break's window sets approved to false, so this
                                // restores it when another break's window contains the movement.
                                if (insideBreaks)
                                {
                                    if (!approved)
                                    {
                                        approved = true;
                                    }
                                }
                            }
                        }
                    }

                    
                    // The movement is stored with the final type, flags and insertType, credited
                    // to the authenticated user from Parameters; a result of "-1" means the insert
                    // failed.
                    string res = _logic.DbMethods.addMoviment(date, idEmployee, moveType, idDevice, photo, _logic.Parameters.UserAutentication.IdUser, "", workCode, "", "", approved, checkWorkSchedule, checkAccess, true, insertType, false, "");

                    // Lists and the success log apply only when the movement's date is today by
                    // the local clock.
                    if (date.Date == DateTime.Now.Date)
                    {
                        if (res != "-1")
                        {
                            // infoString is logged at debug level only after a successful insert.
                            AddLogInformation(infoString, 0);

                            try
                            {
                                // Entry adds the employee to IN, and exit removes them from IN and
                                // LATE. Break exit and return move them between IN and ONBREAK.
                                // Extra-hours entry and exit add to or remove from EXTRAHOURS. Any
                                // other type, such as an access-allowed movement set above, logs
                                // an error but still returns the id.
                                if (moveType == Oids.oidMovimentsTypeEntryWork)
                                {
                                    // The Contains check keeps each id in IN at most once.
                                    if (employeesIN != null && !employeesIN.Contains(idEmployee))
                                    {
                                        employeesIN.Add(idEmployee);
                                    }
                                }
                                else if (moveType == Oids.oidMovimentsTypeExitWork)
                                {
                                    if (employeesIN != null && employeesIN.Contains(idEmployee))
                                    {
                                        employeesIN.Remove(idEmployee);
                                    }
                                    if (employeesLATE != null && employeesLATE.Contains(idEmployee))
                                    {
                                        employeesLATE.Remove(idEmployee);
                                    }
                                }
                                else if (moveType == Oids.oidMovimentsTypeEntryAfterBreak)
                                {
                                    if (employeesONBREAK != null && employeesONBREAK.Contains(idEmployee))
                                    {
                                        employeesONBREAK.Remove(idEmployee);
                                        employeesIN.Add(idEmployee);
                                    }
                                }
                                else if (moveType == Oids.oidMovimentsTypeExitForBreak)
                                {
                                    if (employeesIN != null && employeesIN.Contains(idEmployee))
                                    {
                                        employeesIN.Remove(idEmployee);
                                        employeesONBREAK.Add(idEmployee);
                                    }
                                }
                                else if (moveType == Oids.oidMovimentsTypeEntryExtraHours)
                                {
                                    if (employeesEXTRAHOURS != null && !EmployeesEXTRAHOURS.Contains(idEmployee))
                                    {
                                        employeesEXTRAHOURS.Add(idEmployee);
                                    }

                                    if(_logic.Parameters.GenerateExceptionsOnExtraHours)
                                    {
                                        // The exception is linked to the new movement id in res
                                        // and is created only when GenerateExceptionsOnExtraHours
                                        // is set.
                                        addException(date, idEmployee, res, Oids.oidExceptionTypeExtraHours, 0, "Inicio de Horas Extra");
                                    }
                                }
                                else if (moveType == Oids.oidMovimentsTypeExitExtraHours)
                                {
                                    if (employeesEXTRAHOURS != null && employeesEXTRAHOURS.Contains(idEmployee))
                                    {
                                        employeesEXTRAHOURS.Remove(idEmployee);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Error("UNABLE TO NOW THE MOVIMENT TYPE...");
                                }
                            }
                            catch (Exception e)
                            {
                                // Any error while updating the lists is logged and swallowed, so
                                // the stored movement's id is still returned.
                                Shared.Log.Error("", e);
                                // needed to not throw error
                            }

                            return res;
                        }
                        else
                        {
                            // A failed insert dated today is logged as a warning and reported as
                            // "0" rather than "-1".
                            AddLogInformation("ERROR - " + infoString, 1);

                            return "0";
                        }
                    }
                    else
                    {
                        // For other days a successful insert returns its id; a failure is logged
                        // as a warning and then returns "-1" through the line below.
                        if (res != "-1")
                            return res;
                        else
                        {
                            AddLogInformation("ERROR - " + infoString, 1);
                        }

                    }
                    return res;
                }
            }
            catch (Exception e)
            {
                // Any exception in the whole flow, including from lookups, is logged and turned
                // into a "-1" result.
                Shared.Log.Error("Error add moviment: " + e.Message, e);
            }

            return "-1";
        }
        #endregion
        #endregion
    }
}
