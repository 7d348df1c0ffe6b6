/*
 * Gathers the table helpers behind a single DataLayer facade. The constructor builds one dbHelper
 * from the connection string and passes that same instance to every helper. Every public method
 * here forwards its arguments, in the same order, to exactly one helper and returns that helper's
 * result unchanged. No method in this part checks, converts, caches or catches anything, so
 * validation and error handling are whatever the helper does. AccountID is the database name read
 * from the connection string by Npgsql's builder.
 */
using Data;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Each helper field is assigned once in the constructor and is readonly, so a DataLayer
        /// keeps the same helpers, and the same dbHelper, for its whole life.
        /// </summary>
        private readonly dbAuxTables dbAuxTables;
        private readonly dbEmployees dbEmployees;
        private readonly dbTaskManagement dbTaskManagement;
        private readonly dbZones dbZones;
        private readonly dbMoviments dbMoviments;
        private readonly dbSchedules dbSchedules;
        private readonly dbWarnings dbWarnings;

        /// <summary>
        /// One dbHelper is created here and shared, so all seven helpers use the same connection
        /// settings. The dbZones and dbWarnings constructors shown only store that reference.
        /// </summary>
        public DataLayer(string connectionString)
        {
            var db = new dbHelper(connectionString);
            dbAuxTables = new dbAuxTables(db);
            dbEmployees = new dbEmployees(db);
            dbTaskManagement = new dbTaskManagement(db);
            dbZones = new dbZones(db);
            dbMoviments = new dbMoviments(db);
            dbSchedules = new dbSchedules(db);
            dbWarnings = new dbWarnings(db);
            // The builder's Database property is null when the connection string names no
            // database, and "?? ''" turns that into an empty AccountID. For
            // "Host=h;Database=acme", AccountID is "acme". A string the builder cannot parse
            // throws here, after the helpers are already built.
            AccountID = new NpgsqlConnectionStringBuilder(connectionString).Database ?? "";
        }

        // the account is the database the portal works on
        public string AccountID { get; }

        /// <summary>
        /// Nothing in this class has a try block, so an exception thrown by a helper reaches the
        /// caller of these methods as is.
        /// </summary>
        public DataTable GetParameters()
        {
            return dbAuxTables.GetParameters();
        }

        /// <summary>
        /// username and password are passed through untouched; this layer neither trims nor hashes
        /// them.
        /// </summary>
        public DataTable GetUserLogin(string username, string password)
        {
            return dbAuxTables.GetUserLogin(username, password);
        }

        public DataTable GetUserFunctions(string idUsers)
        {
            return dbAuxTables.GetUserFunctions(idUsers);
        }

        public DataTable GetUserDepartments(string idUsers)
        {
            return dbAuxTables.GetUserDepartments(idUsers);
        }

        /// <summary>
        /// The audit text arrives as four language versions (PT, EN, FR, ES) plus the user id and
        /// an origin string, all forwarded in that order.
        /// </summary>
        public int addSystemAudit(string idSystemAuditTypes, string textPT, string textEN, string textFR, string textES, string idUsers, string origin)
        {
            return dbAuxTables.addSystemAudit(idSystemAuditTypes, textPT, textEN, textFR, textES, idUsers, origin);
        }

        /// <summary>
        /// accountId is a parameter here and is not taken from AccountID, so the caller decides
        /// which account is logged.
        /// </summary>
        public int AddAccessLog(string idUsers, string username, string accountId, string url)
        {
            return dbAuxTables.AddAccessLog(idUsers, username, accountId, url);
        }

        /// <summary>
        /// onlyEnabled is forwarded as given; what false includes is decided in dbEmployees.
        /// </summary>
        public DataTable getEmployee(string idEmployees, bool onlyEnabled)
        {
            return dbEmployees.getEmployee(idEmployees, onlyEnabled);
        }

        public DataTable GetUserEmployees(string idUsers)
        {
            return dbEmployees.GetUserEmployees(idUsers);
        }

        public DataTable GetDepartmentsEmployeesTree(string idUsers)
        {
            return dbEmployees.GetDepartmentsEmployeesTree(idUsers);
        }

        /// <summary>
        /// The four bool filters sit next to each other, so swapping two of them still compiles.
        /// Keep the order when calling or changing this forward.
        /// </summary>
        public DataTable getAllTaskManagement(string idCostCenters, bool onlyIgnoreToSgm, string idUsers, bool onlyActive, bool onlyWithoutCostCenter, bool onlyWithoutEmployee)
        {
            return dbTaskManagement.getAllTaskManagement(idCostCenters, onlyIgnoreToSgm, idUsers, onlyActive, onlyWithoutCostCenter, onlyWithoutEmployee);
        }

        public DataTable GetCostCenterTasksTree()
        {
            return dbTaskManagement.GetCostCenterTasksTree();
        }

        /// <summary>
        /// Passing "" returns every zone; any other value returns at most the rows with that id,
        /// sorted by name.
        /// </summary>
        public DataTable GetZones(string idZones)
        {
            return dbZones.GetZones(idZones);
        }

        /// <summary>
        /// Returns the new zone id as text, or "-1" after dbZones has logged the error. Callers
        /// must compare the result with "-1", because a failed insert does not throw.
        /// </summary>
        public string AddZones(string name, string coordinates, string radius, string idEmployees)
        {
            return dbZones.AddZones(name, coordinates, radius, idEmployees);
        }

        /// <summary>
        /// Returns -1 when dbZones caught and logged an error, otherwise the number of rows
        /// updated. A result of 0 means no zone matched idZones.
        /// </summary>
        public int UpdateZones(string idZones, string name, string coordinates, string radius, string idEmployees)
        {
            return dbZones.UpdateZones(idZones, name, coordinates, radius, idEmployees);
        }

        /// <summary>
        /// A pair that conflicts with an existing row is skipped and changes nothing. Other
        /// database errors are not caught and propagate.
        /// </summary>
        public int AddZonesTaskManagement(string idZones, string idTaskManagement)
        {
            return dbZones.AddZonesTaskManagement(idZones, idTaskManagement);
        }

        /// <summary>
        /// Removes every task link of the zone but leaves the zones row itself.
        /// </summary>
        public int DeleteZonesTaskManagementByZone(string idZones)
        {
            return dbZones.DeleteZonesTaskManagementByZone(idZones);
        }

        /// <summary>
        /// Only links whose task row exists are returned (inner join), sorted by task code.
        /// </summary>
        public DataTable GetZonesTaskManagementByZone(string idZones)
        {
            return dbZones.GetZonesTaskManagementByZone(idZones);
        }

        public int getMovimentsCount()
        {
            return dbMoviments.getMovimentsCount();
        }

        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetLastEmployeeMovimentsFrominterval(idEmployees, startDate, endDate);
        }

        public DataTable GetMoviment(string idEmployees, DateTime date)
        {
            return dbMoviments.GetMoviment(idEmployees, date);
        }

        /// <summary>
        /// The strings from idEmployees to longitude and the bools from approved to active are each
        /// adjacent and share a type, so a swapped argument compiles silently. The forward below
        /// keeps the declared order.
        /// </summary>
        public string addMoviment(DateTime date, string idEmployees, string movimentType, string device, string photo, string idUsers, string ipOrigin, string workCode,
            string latitude, string longitude, bool approved, bool checkWorkSchedule, bool checkAccess, bool active, int insertType, bool manualyClassified, string info)
        {
            return dbMoviments.addMoviment(date, idEmployees, movimentType, device, photo, idUsers, ipOrigin, workCode, latitude, longitude, approved, checkWorkSchedule, checkAccess, active, insertType, manualyClassified, info);
        }

        /// <summary>
        /// These three lookups all go to dbEmployees and are keyed by the same idEmployees string.
        /// </summary>
        public DataTable GetEmployeesParameters(string idEmployees)
        {
            return dbEmployees.GetEmployeesParameters(idEmployees);
        }

        public DataTable GetEmployeesZones(string idEmployees)
        {
            return dbEmployees.GetEmployeesZones(idEmployees);
        }

        public DataTable GetEmployeesTaskManagement(string idEmployees)
        {
            return dbEmployees.GetEmployeesTaskManagement(idEmployees);
        }

        public DataTable GetSchedules(string idSchedules)
        {
            return dbSchedules.GetSchedules(idSchedules);
        }

        public DataTable GetSchedulesBreaks(string idSchedules)
        {
            return dbSchedules.GetSchedulesBreaks(idSchedules);
        }

        public DataTable GetEmployeeScheduleByDate(string idEmployees, DateTime date)
        {
            return dbSchedules.GetEmployeeScheduleByDate(idEmployees, date);
        }

        public DataTable GetHolidays(DateTime startDate, DateTime endDate)
        {
            return dbSchedules.GetHolidays(startDate, endDate);
        }

        public DataTable GetTaskManagementByCode(string code)
        {
            return dbTaskManagement.GetTaskManagementByCode(code);
        }

        /// <summary>
        /// idEmployees and idMachines are both forwarded; how an empty one is treated is up to
        /// dbTaskManagement.
        /// </summary>
        public int AddTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, string idEmployees, string idMachines, DateTime startDate, string idDevices, string latitude, string longitude, bool approved)
        {
            return dbTaskManagement.AddTaskManagementEmployeesOrMachinesMovements(idTaskManagement, idEmployees, idMachines, startDate, idDevices, latitude, longitude, approved);
        }

        /// <summary>
        /// The row to close is named by its own id, and only endDate is supplied; the other fields
        /// stay as AddTaskManagementEmployeesOrMachinesMovements wrote them.
        /// </summary>
        public int CloseTaskManagementEmployeesOrMachinesMovements(string idTaskManagementEmployeesOrMachinesMovements, DateTime endDate)
        {
            return dbTaskManagement.CloseTaskManagementEmployeesOrMachinesMovements(idTaskManagementEmployeesOrMachinesMovements, endDate);
        }

        /// <summary>
        /// The parameter list is long and mostly runs of DateTime and bool values, so an argument
        /// in the wrong slot compiles. UpdateSchedules below takes the same list in the same order,
        /// behind idSchedules.
        /// </summary>
        public string addSchedules(string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string color, int minEmpQuant, int maxEmpQuant, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscount, bool availableToAllDepartments, bool enabled, bool restWeek, bool restRequired, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            return dbSchedules.addSchedules(name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color, minEmpQuant, maxEmpQuant, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscount, availableToAllDepartments, enabled, restWeek, restRequired, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
        }

        /// <summary>
        /// Same arguments as addSchedules with idSchedules in front. This returns an int, while
        /// addSchedules returns a string.
        /// </summary>
        public int UpdateSchedules(string idSchedules, string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string color, int minEmpQuant, int maxEmpQuant, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscount, bool availableToAllDepartments, bool enabled, bool restWeek, bool restRequired, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            return dbSchedules.UpdateSchedules(idSchedules, name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color, minEmpQuant, maxEmpQuant, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscount, availableToAllDepartments, enabled, restWeek, restRequired, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
        }

        /// <summary>
        /// Returns a string from dbSchedules, whereas DelSchedulesBreaks below takes a schedule id
        /// and not a break id.
        /// </summary>
        public string addSchedulesBreaks(string idSchedules, string breakType, DateTime duration, DateTime exitHour, DateTime entryHour,
            DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
        {
            return dbSchedules.addSchedulesBreaks(idSchedules, breakType, duration, exitHour, entryHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, countToRemoveLunchHour, proccessTimeAndMovs);
        }

        public int DelSchedulesBreaks(string idSchedules)
        {
            return dbSchedules.DelSchedulesBreaks(idSchedules);
        }

        public DataTable GetSchedulesDepartments(string idSchedules)
        {
            return dbSchedules.GetSchedulesDepartments(idSchedules);
        }

        /// <summary>
        /// The departments arrive as one string here, while getAllSchedules below takes a
        /// List&lt;string&gt;; the two forms are not converted into each other in this class.
        /// </summary>
        public int UpdateSchedulesDepartments(string idSchedules, string listIdDepartments)
        {
            return dbSchedules.UpdateSchedulesDepartments(idSchedules, listIdDepartments);
        }

        public DataTable getAllSchedules(List<string> listDepartments, bool onlyEnabled)
        {
            return dbSchedules.getAllSchedules(listDepartments, onlyEnabled);
        }

        /// <summary>
        /// count is the first argument and is forwarded as given; no range is checked here.
        /// </summary>
        public DataTable GetNextMovimentFromDateTime(int count, string idEmployees, DateTime date)
        {
            return dbMoviments.GetNextMovimentFromDateTime(count, idEmployees, date);
        }

        public DataTable GetMovimentInDB(string idEmployees, DateTime date)
        {
            return dbMoviments.GetMovimentInDB(idEmployees, date);
        }

        public DataTable GetMovimentLog(string idEmployees, DateTime date)
        {
            return dbMoviments.GetMovimentLog(idEmployees, date);
        }

        /// <summary>
        /// enrollNumber, verifyMethod and attState are ints and device and workCode are strings, so
        /// the value types differ from addMoviment's arguments.
        /// </summary>
        public int addMovimentLog(DateTime date, string idEmployees, string device, int enrollNumber, int verifyMethod, int attState, string workCode)
        {
            return dbMoviments.addMovimentLog(date, idEmployees, device, enrollNumber, verifyMethod, attState, workCode);
        }

        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime startDate, DateTime endDate, bool withAccessMoviments)
        {
            return dbMoviments.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, startDate, endDate, withAccessMoviments);
        }

        /// <summary>
        /// exceptDate is forwarded alongside the interval; how it narrows the result is defined in
        /// dbMoviments.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFromintervalAll(string idEmployees, DateTime startDate, DateTime endDate, bool onlyTimeMoviments, DateTime exceptDate)
        {
            return dbMoviments.GetLastEmployeeMovimentsFromintervalAll(idEmployees, startDate, endDate, onlyTimeMoviments, exceptDate);
        }

        public int updateMovimentInsertType(string idMoviments, int insertType, bool checkWorkSchedule, bool checkAccess, string movimentType)
        {
            return dbMoviments.updateMovimentInsertType(idMoviments, insertType, checkWorkSchedule, checkAccess, movimentType);
        }

        /// <summary>
        /// This takes a List&lt;string&gt; of employees, unlike the single idEmployees string of
        /// the neighbouring movement queries.
        /// </summary>
        public DataTable GetMovimentsFromIntervalByEmp(List<string> idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetMovimentsFromIntervalByEmp(idEmployees, startDate, endDate);
        }

        /// <summary>
        /// Returns a string from dbMoviments, while the movement log and update calls above return
        /// an int.
        /// </summary>
        public string addException(DateTime date, string idEmployees, string idMoviments, string idExceptionTypes, int status, string text)
        {
            return dbMoviments.addException(date, idEmployees, idMoviments, idExceptionTypes, status, text);
        }

        public DataTable GetEmployeeDatePeriodAbsencesWithInclude(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesWithInclude(idEmployees, startDate, endDate);
        }

        public DataTable GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployees, startDate, endDate);
        }

        /// <summary>
        /// The only method here that returns a double; the value comes straight from dbEmployees.
        /// </summary>
        public double GetEmployeeReasonHoursInYear(string idEmployees, string idReasons, DateTime date, string idEmployeesAbsences, bool onlyApproved)
        {
            return dbEmployees.GetEmployeeReasonHoursInYear(idEmployees, idReasons, date, idEmployeesAbsences, onlyApproved);
        }

        /// <summary>
        /// msgError is passed by ref, so a message the helper assigns is visible to the caller
        /// after the call. idUsers and origin default to "" here and are forwarded even when
        /// omitted.
        /// </summary>
        public int addEmployeeAbsences(string idEmployees, DateTime startDate, DateTime endDate, int type, string idReasons, string text, bool approved, int hours, int minutes,
            string document, ref string msgError, bool approvedBySystem, string idUsers = "", string origin = "")
        {
            return dbEmployees.addEmployeeAbsences(idEmployees, startDate, endDate, type, idReasons, text, approved, hours, minutes, document, ref msgError, approvedBySystem, idUsers, origin);
        }

        public int DelEmployeeAbsences(string idEmployeesAbsences)
        {
            return dbEmployees.DelEmployeeAbsences(idEmployeesAbsences);
        }

        public DataTable getReasonsByCode(string code)
        {
            return dbAuxTables.getReasonsByCode(code);
        }

        public DataTable GetReasons(string idReasons)
        {
            return dbAuxTables.GetReasons(idReasons);
        }

        public DataTable getDevicesById(string idDevices)
        {
            return dbAuxTables.getDevicesById(idDevices);
        }

        public DataTable GetMovementsWithCoordinates(DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetMovementsWithCoordinates(startDate, endDate);
        }

        public DataTable GetProfiles()
        {
            return dbAuxTables.GetProfiles();
        }

        public DataTable getProfileMonthSchedules(string idProfile, int month, int year)
        {
            return dbSchedules.getProfileMonthSchedules(idProfile, month, year);
        }

        public DataTable GetAllProfileYearMonthSchedules(string idProfile, int year)
        {
            return dbSchedules.GetAllProfileYearMonthSchedules(idProfile, year);
        }

        public DataTable getProfileMonthSchedulesID(string idMonthSchedules)
        {
            return dbSchedules.getProfileMonthSchedulesID(idMonthSchedules);
        }

        /// <summary>
        /// One string per day, 1 through 31, whatever the month's length. No year, month or profile
        /// is taken; addProfileMonthSchedule takes those together with an idMonthSchedules.
        /// </summary>
        public string addMonthSchedules(string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            return dbSchedules.addMonthSchedules(day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31);
        }

        /// <summary>
        /// Same 31 day values, with idMonthSchedules in front to name the row.
        /// </summary>
        public int updateMonthSchedules(string idMonthSchedules, string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            return dbSchedules.updateMonthSchedules(idMonthSchedules, day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31);
        }

        /// <summary>
        /// year comes before month here, while getProfileMonthSchedules takes month before year;
        /// both are ints, so a swap compiles.
        /// </summary>
        public int addProfileMonthSchedule(int year, int month, string idProfile, string idMonthSchedules)
        {
            return dbSchedules.addProfileMonthSchedule(year, month, idProfile, idMonthSchedules);
        }

        public int deleteProfileMonthScheduleID(string idMonthSchedules)
        {
            return dbSchedules.deleteProfileMonthScheduleID(idMonthSchedules);
        }

        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployees)
        {
            return dbSchedules.GetWorkResume(startDate, endDate, idEmployees);
        }

        /// <summary>
        /// This returns a string, while changeWorkResume returns an int. The list contains long
        /// runs of DateTime and bool values in a fixed order.
        /// </summary>
        public string addWorkResume(string idEmployees, DateTime date, string idSchedules, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime effectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakTime, DateTime breakTime, int mealAllowance, int status, bool removeBreakHour, bool extraHoursAproved, string team, string teamLeader, DateTime fullEffectiveWorkHours, DateTime extraHoursUsed, DateTime moment1, DateTime moment2, DateTime moment3, DateTime moment4, DateTime moment5, DateTime moment6, DateTime moment7, DateTime moment8, DateTime moment9, DateTime moment10, DateTime time7, DateTime time7o, DateTime time7d, DateTime timeex7, DateTime timer7, DateTime timech7, DateTime timessq7, DateTime time7s, DateTime timeofer7, DateTime time7i, DateTime expectedBreak, DateTime timessc7, DateTime timessf7, int breakPercent, int expectedBreakMinutes, bool hoursPackagesAplications, bool exceptionsOfTheDay, string extraHoursText, string textColor, string backColor, string textTypeAbsence, string colorTypeAbsence, string abbreviationTypeAbsence, string absenceCountInScheduleDayTypeAbsence, DateTime startDay, DateTime endDay, DateTime calculateNightWorkWhenNoExitBreak, bool extraHoursManual, DateTime extraHoursManualValue, bool movimentsToApprove, bool absencesToApprove, bool vacationsToApprove, bool hoursPackageToApprove, bool isHoliday)
        {
            return dbSchedules.addWorkResume(idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, extraHoursAproved, team, teamLeader, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday);
        }

        /// <summary>
        /// Unlike addWorkResume, this takes no extraHoursAproved, team or teamLeader, so those
        /// values cannot be changed through this method. The remaining arguments keep
        /// addWorkResume's order with idWorkResume first.
        /// </summary>
        public int changeWorkResume(string idWorkResume, string idEmployees, DateTime date, string idSchedules, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime effectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakTime, DateTime breakTime, int mealAllowance, int status, bool removeBreakHour, DateTime fullEffectiveWorkHours, DateTime extraHoursUsed, DateTime moment1, DateTime moment2, DateTime moment3, DateTime moment4, DateTime moment5, DateTime moment6, DateTime moment7, DateTime moment8, DateTime moment9, DateTime moment10, DateTime time7, DateTime time7o, DateTime time7d, DateTime timeex7, DateTime timer7, DateTime timech7, DateTime timessq7, DateTime time7s, DateTime timeofer7, DateTime time7i, DateTime expectedBreak, DateTime timessc7, DateTime timessf7, int breakPercent, int expectedBreakMinutes, bool hoursPackagesAplications, bool exceptionsOfTheDay, string extraHoursText, string textColor, string backColor, string textTypeAbsence, string colorTypeAbsence, string abbreviationTypeAbsence, string absenceCountInScheduleDayTypeAbsence, DateTime startDay, DateTime endDay, DateTime calculateNightWorkWhenNoExitBreak, bool extraHoursManual, DateTime extraHoursManualValue, bool movimentsToApprove, bool absencesToApprove, bool vacationsToApprove, bool hoursPackageToApprove, bool isHoliday)
        {
            return dbSchedules.changeWorkResume(idWorkResume, idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday);
        }

        public int delWorkResume(string idWorkResume)
        {
            return dbSchedules.delWorkResume(idWorkResume);
        }

        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume)
        {
            return dbSchedules.GetWorkResumeExtraHoursDetails(idWorkResume);
        }

        /// <summary>
        /// extraTime is forwarded as given and is not derived from extraEnd minus extraStart;
        /// nothing here checks it against that span.
        /// </summary>
        public int AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraTime, bool approved)
        {
            return dbSchedules.AddWorkResumeExtraHours(idWorkResume, extraStart, extraEnd, extraTime, approved);
        }

        /// <summary>
        /// Deletes a single extra-hours row by its own id, whereas DeleteWorkResumeExtraHours below
        /// is keyed by idWorkResume.
        /// </summary>
        public int DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours)
        {
            return dbSchedules.DeleteWorkResumeExtraHoursById(idWorkResumeExtraHours);
        }

        public int DeleteWorkResumeExtraHours(string idWorkResume)
        {
            return dbSchedules.DeleteWorkResumeExtraHours(idWorkResume);
        }

        public DataTable GetEmployeeScheduleFromLastSevenDays(string idEmployees, DateTime date)
        {
            return dbSchedules.GetEmployeeScheduleFromLastSevenDays(idEmployees, date);
        }

        public DataTable GetAllTypeExtraHours()
        {
            return dbEmployees.GetAllTypeExtraHours();
        }

        public DataTable GetTypeExtraHoursByCountry(string idCountry)
        {
            return dbEmployees.GetTypeExtraHoursByCountry(idCountry);
        }

        public DataTable GetEmployeesTypeExtraHours(string idEmployees)
        {
            return dbEmployees.GetEmployeesTypeExtraHours(idEmployees);
        }

        public int AddExtraHours(DateTime date, string quantity, string idTypeExtraHours, string idEmployees, string idTypeExtraHoursByCountry)
        {
            return dbEmployees.AddExtraHours(date, quantity, idTypeExtraHours, idEmployees, idTypeExtraHoursByCountry);
        }

        public int DelExtraHoursFromEmployeeOnDate(string idEmployees, DateTime date, bool timeBeforeOrAfterScheduleAsDayOff)
        {
            return dbEmployees.DelExtraHoursFromEmployeeOnDate(idEmployees, date, timeBeforeOrAfterScheduleAsDayOff);
        }

        /// <summary>
        /// The only method here that returns a DataSet rather than a DataTable, so the result may
        /// hold more than one table.
        /// </summary>
        public DataSet GetEmployeeDatePeriodExtraHours(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodExtraHours(idEmployees, startDate, endDate);
        }

        /// <summary>
        /// isento, includeNotApproved and includeSystemAbsences are three adjacent bools, and
        /// startDay, endDay and date are three adjacent DateTimes; argument order matters.
        /// </summary>
        public DataTable GetEmployeeAbsencesFromDate(string idEmployees, DateTime startDay, DateTime endDay, DateTime date, bool isento, bool includeNotApproved, bool includeSystemAbsences)
        {
            return dbEmployees.GetEmployeeAbsencesFromDate(idEmployees, startDay, endDay, date, isento, includeNotApproved, includeSystemAbsences);
        }

        public DataTable GetAbsencesToApproveAdminByDate(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetAbsencesToApproveAdminByDate(idEmployees, startDate, endDate);
        }

        public DataTable GetVacationsToApproveAdminByDate(string idEmployees, DateTime date)
        {
            return dbEmployees.GetVacationsToApproveAdminByDate(idEmployees, date);
        }

        public DataTable GetHoursPackageToApprove(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetHoursPackageToApprove(idEmployees, startDate, endDate);
        }

        public DataTable getEmployeesPackageHours(string idEmployees)
        {
            return dbEmployees.getEmployeesPackageHours(idEmployees);
        }

        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployees, DateTime startDate, DateTime endDate, string workCode)
        {
            return dbMoviments.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployees, startDate, endDate, workCode);
        }

        /// <summary>
        /// listIdReasons is a single string, not a list, and is forwarded unchanged with the
        /// employee and date range.
        /// </summary>
        public int DelEmployeeAbsencesByReasons(string idEmployees, DateTime startDate, DateTime endDate, string listIdReasons)
        {
            return dbEmployees.DelEmployeeAbsencesByReasons(idEmployees, startDate, endDate, listIdReasons);
        }
    }
}
