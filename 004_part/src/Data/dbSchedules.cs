/*
 * Reads and writes schedule data. This covers schedules with their breaks and departments, and
 * month plans of 31 day-by-day schedule ids linked to a profile per year and month. It also covers
 * the daily work resumes of employees with their extra-hour intervals, and holidays. Every method
 * goes through the dbHelper given to the constructor, so each call opens its own connection and no
 * state is kept between calls. The long insert and update methods take their column list from a
 * constant and their placeholders from dbHelper.Parameters, so their argument order must follow
 * the constant's column order. The methods with a try block log a failure and return -1 or "-1";
 * the others let the exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Data
{
    public partial class dbSchedules
    {
        private readonly dbHelper db;

        public dbSchedules(dbHelper db)
        {
            this.db = db;
        }

        // listIdEmployees: comma-separated ids; the meal allowances of their work resumes in the period
        public DataTable GetWorkResumeMealAllowanceTotal(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // string_to_array splits the comma list into a text array and any() matches each id in
            // it, so "3,7" keeps the resumes of employees 3 and 7. between includes both ends of
            // the period. An employee without a resume in the period gives no row. Each row sums
            // all of that employee's allowances, ordered by employee number.
            return db.Fill(@"select e.idEmployees, e.number, e.name, sum(w.mealAllowance) as mealAllowance from workResume w join employees e on e.idEmployees = w.idEmployees
                where w.idEmployees = any(string_to_array(@p0, ',')) and w.date between @p1 and @p2 group by e.idEmployees, e.number, e.name order by e.number", listIdEmployees, startDate, endDate);
        }

        public DataTable GetSchedules(string idSchedules)
        {
            return db.Fill("select * from schedules where idSchedules = @p0", idSchedules);
        }

        public DataTable GetSchedulesBreaks(string idSchedules)
        {
            // Every break of the schedule, earliest exit hour first.
            return db.Fill("select * from schedulesBreaks where idSchedules = @p0 order by exitHour", idSchedules);
        }

        // the schedule of the employee's profile for that day, from the profile's month schedule
        public DataTable GetEmployeeScheduleByDate(string idEmployees, DateTime date)
        {
            // The month plan's 31 day columns are packed into an array and indexed by the day of
            // the month. PostgreSQL arrays are 1-based like days, so the 14th picks m.day14.
            // Values bind as @p0 id, @p1 year, @p2 month and @p3 day. The inner joins give no row
            // when the employee, the profile's plan for that month or the schedule named on that
            // day is missing.
            return db.Fill(@"select s.* from employees e
                join profileMonthSchedules p on p.idProfile = e.idProfile and p.year = @p1 and p.month = @p2
                join monthSchedules m on m.idMonthSchedules = p.idMonthSchedules
                join schedules s on s.idSchedules = (array[m.day1, m.day2, m.day3, m.day4, m.day5, m.day6, m.day7, m.day8, m.day9, m.day10, m.day11, m.day12, m.day13, m.day14, m.day15, m.day16, m.day17, m.day18, m.day19, m.day20, m.day21, m.day22, m.day23, m.day24, m.day25, m.day26, m.day27, m.day28, m.day29, m.day30, m.day31])[@p3]
                where e.idEmployees = @p0", idEmployees, date.Year, date.Month, date.Day);
        }

        public DataTable GetHolidays(DateTime startDate, DateTime endDate)
        {
            // The ::date casts drop the time of day, so an end that carries a time still takes in
            // every holiday on its calendar day.
            return db.Fill("select * from holidays where date between @p0::date and @p1::date order by date", startDate, endDate);
        }

        // the "no schedule" row: Oids.oidSchedules of time.track.logic, which builds on this part
        private const string NoSchedule = "5f0ba941-2748-4376-bf09-1fc35adda6e8";

        /// <summary>
        /// These 37 columns are in the order in which addSchedules and UpdateSchedules pass their
        /// values. A column added here needs its value added at the same position in both calls,
        /// and the counts in both Parameters calls raised.
        /// </summary>
        private const string SchedulesColumns = "name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color, minEmpQuant, maxEmpQuant, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscount, availableToAllDepartments, enabled, restWeek, restRequired, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours";

        // the new schedule's id, or "-1"
        public string addSchedules(string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string color, int minEmpQuant, int maxEmpQuant, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscount, bool availableToAllDepartments, bool enabled, bool restWeek, bool restRequired, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            try
            {
                // Parameters(0, 37) yields @p0..@p36, one per column. returning hands the
                // generated id back through Scalar, and ToString makes it the string result.
                return db.Scalar("insert into schedules (" + SchedulesColumns + ") values (" + dbHelper.Parameters(0, 37) + ") returning idSchedules",
                    name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color, minEmpQuant, maxEmpQuant, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscount, availableToAllDepartments, enabled, restWeek, restRequired, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours).ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a constraint violation, is logged with the schedule's name
                // and turned into "-1" rather than an exception.
                time.track.utils.Shared.Log.Error("Error adding schedule " + name, ex);
                return "-1";
            }
        }

        // the rows changed, or -1
        public int UpdateSchedules(string idSchedules, string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string color, int minEmpQuant, int maxEmpQuant, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscount, bool availableToAllDepartments, bool enabled, bool restWeek, bool restRequired, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            try
            {
                // The id takes @p0, so Parameters(1, 37) gives the columns @p1..@p37 in
                // SchedulesColumns order. The row-value form sets them all in one statement. The
                // count returned is 0 when no schedule has that id.
                return db.Execute("update schedules set (" + SchedulesColumns + ") = (" + dbHelper.Parameters(1, 37) + ") where idSchedules = @p0",
                    idSchedules, name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color, minEmpQuant, maxEmpQuant, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscount, availableToAllDepartments, enabled, restWeek, restRequired, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error updating schedule " + idSchedules, ex);
                // -1 keeps a failure apart from the 0 of an id that matched nothing.
                return -1;
            }
        }

        // the new break's id, or "-1"
        public string addSchedulesBreaks(string idSchedules, string breakType, DateTime duration, DateTime exitHour, DateTime entryHour,
            DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
        {
            try
            {
                // Eleven values bind as @p0..@p10 in the column order written here, and returning
                // gives back the generated break id.
                return db.Scalar(@"insert into schedulesBreaks (idSchedules, breakType, duration, exitHour, entryHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, countToRemoveLunchHour, proccessTimeAndMovs)
                    values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) returning idSchedulesBreaks",
                    idSchedules, breakType, duration, exitHour, entryHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, countToRemoveLunchHour, proccessTimeAndMovs).ToString();
            }
            catch (Exception ex)
            {
                // Logged against the schedule id, since the break has no id yet.
                time.track.utils.Shared.Log.Error("Error adding break of schedule " + idSchedules, ex);
                return "-1";
            }
        }

        public int DelSchedulesBreaks(string idSchedules)
        {
            // Removes every break of the schedule in one statement and returns how many went, 0
            // when it had none.
            return db.Execute("delete from schedulesBreaks where idSchedules = @p0", idSchedules);
        }

        public DataTable GetSchedulesDepartments(string idSchedules)
        {
            // The inner join leaves out any link whose department row does not exist.
            return db.Fill("select sd.idDepartments, d.name from schedulesDepartments sd join departments d on d.idDepartments = sd.idDepartments where sd.idSchedules = @p0", idSchedules);
        }

        // listIdDepartments: comma-separated ids, "" for none
        public int UpdateSchedulesDepartments(string idSchedules, string listIdDepartments)
        {
            // Replaces the schedule's department links: the delete clears them all, then the
            // insert adds one row per id. nullif turns "" into NULL, string_to_array of NULL is
            // NULL and unnest of NULL gives no rows, so "" only clears the links. A list of "4,9"
            // adds two links. Both statements reuse @p0 for the schedule id.
            return db.Execute(@"delete from schedulesDepartments where idSchedules = @p0;
                insert into schedulesDepartments (idSchedules, idDepartments) select @p0, unnest(string_to_array(nullif(@p1, ''), ','))", idSchedules, listIdDepartments);
        }

        // the "no schedule" row first, then the schedules for every department or one of listDepartments; entry and exit hours at columns 3 and 4
        public DataTable getAllSchedules(List<string> listDepartments, bool onlyEnabled)
        {
            // @p0 is the "no schedule" id, @p1 the departments as a text array and @p2
            // onlyEnabled. A null list binds as an empty array, which matches no department. With
            // onlyEnabled false the enabled test always passes. The "no schedule" row passes the
            // department test whatever the list holds. Ordering by s.idSchedules <> @p0 sorts it
            // first, because false sorts before true.
            return db.Fill(@"select s.idSchedules, s.name, s.code, s.entryHour, s.exitHour, s.abbreviation, s.color, s.textColor, s.enabled from schedules s
                where (s.enabled or not @p2) and (s.idSchedules = @p0 or s.availableToAllDepartments
                  or exists (select 1 from schedulesDepartments sd where sd.idSchedules = s.idSchedules and sd.idDepartments = any(@p1)))
                order by s.idSchedules <> @p0, s.name", NoSchedule, (listDepartments ?? new List<string>()).ToArray(), onlyEnabled);
        }

        /// <summary>
        /// Shared select for a profile's month plans; the trailing space lets each caller append
        /// its where clause. Columns come out as idMonthSchedules, day1..day31, month1, year1 and
        /// idProfile, so positions 32 to 34 hold the month, the year and the profile.
        /// </summary>
        private const string ProfileMonthSchedules = @"select m.idMonthSchedules, m.day1, m.day2, m.day3, m.day4, m.day5, m.day6, m.day7, m.day8, m.day9, m.day10, m.day11, m.day12, m.day13, m.day14, m.day15, m.day16, m.day17, m.day18, m.day19, m.day20, m.day21, m.day22, m.day23, m.day24, m.day25, m.day26, m.day27, m.day28, m.day29, m.day30, m.day31, p.month as month1, p.year as year1, p.idProfile
            from profileMonthSchedules p join monthSchedules m on m.idMonthSchedules = p.idMonthSchedules ";

        // idMonthSchedules, day1..day31 (columns 0..31), month1, year1
        public DataTable getProfileMonthSchedules(string idProfile, int month, int year)
        {
            // At most one row, since the on conflict in addProfileMonthSchedule needs a unique key
            // on profile, year and month. There is no row when that month has no plan.
            return db.Fill(ProfileMonthSchedules + "where p.idProfile = @p0 and p.month = @p1 and p.year = @p2", idProfile, month, year);
        }

        public DataTable GetAllProfileYearMonthSchedules(string idProfile, int year)
        {
            // Up to twelve rows in month order; a month without a plan is absent rather than an
            // empty row.
            return db.Fill(ProfileMonthSchedules + "where p.idProfile = @p0 and p.year = @p1 order by p.month", idProfile, year);
        }

        // the profile months that use the month schedule
        public DataTable getProfileMonthSchedulesID(string idMonthSchedules)
        {
            return db.Fill("select * from profileMonthSchedules where idMonthSchedules = @p0", idMonthSchedules);
        }

        // the new month schedule's id, or "-1"
        public string addMonthSchedules(string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            try
            {
                // Thirty-one values bind as @p0..@p30 onto day1..day31 in order, and dbHelper
                // stores a null day as NULL.
                return db.Scalar("insert into monthSchedules (day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31) values (" + dbHelper.Parameters(0, 31) + ") returning idMonthSchedules",
                    day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31).ToString();
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error adding month schedule", ex);
                return "-1";
            }
        }

        // 0, or -1 on failure
        public int updateMonthSchedules(string idMonthSchedules, string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            try
            {
                // The id is @p0 and the days are @p1..@p31. The row count is not used, so 0 comes
                // back even when no month plan has that id.
                db.Execute("update monthSchedules set (day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31) = (" + dbHelper.Parameters(1, 31) + ") where idMonthSchedules = @p0",
                    idMonthSchedules, day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31);
                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error updating month schedule " + idMonthSchedules, ex);
                return -1;
            }
        }

        // the profile's month uses the month schedule: 0, or -1 on failure
        public int addProfileMonthSchedule(int year, int month, string idProfile, string idMonthSchedules)
        {
            try
            {
                // The arguments arrive as year, month, profile and plan, so the values list
                // reorders them to @p2, @p0, @p1, @p3. If the profile already has a plan for that
                // year and month, on conflict replaces its plan id instead of failing, so linking
                // twice keeps one row.
                db.Execute(@"insert into profileMonthSchedules (idProfile, year, month, idMonthSchedules) values (@p2, @p0, @p1, @p3)
                    on conflict (idProfile, year, month) do update set idMonthSchedules = excluded.idMonthSchedules", year, month, idProfile, idMonthSchedules);
                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error linking month schedule " + idMonthSchedules, ex);
                return -1;
            }
        }

        // the profile months stop using the month schedule
        public int deleteProfileMonthScheduleID(string idMonthSchedules)
        {
            // Returns how many profile months lost the link; the month plan row itself stays.
            return db.Execute("delete from profileMonthSchedules where idMonthSchedules = @p0", idMonthSchedules);
        }

        /// <summary>
        /// These 70 columns are in the order in which addWorkResume passes its values.
        /// </summary>
        private const string WorkResumeColumns = "idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, extraHoursAproved, team, teamLeader, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday";
        /// <summary>
        /// The same list without extraHoursAproved, team and teamLeader, 67 columns in all, so
        /// changeWorkResume leaves those three columns as stored.
        /// </summary>
        private const string WorkResumeChangedColumns = "idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday";

        // the work resumes of the period, with their extra hours in minutes (HoursExtra)
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployees)
        {
            // HoursExtra is the hours part times 60 plus the minutes part, with seconds dropped,
            // so an extraHours of 02:35 gives 155. @p2 is the employee, and @p0 to @p1 is the
            // period with both ends included.
            return db.Fill(@"select *, (extract(hour from extraHours) * 60 + extract(minute from extraHours))::int as HoursExtra from workResume
                where idEmployees = @p2 and date between @p0 and @p1 order by date", startDate, endDate, idEmployees);
        }

        // the new resume's id, or "-1"
        public string addWorkResume(string idEmployees, DateTime date, string idSchedules, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime effectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakTime, DateTime breakTime, int mealAllowance, int status, bool removeBreakHour, bool extraHoursAproved, string team, string teamLeader, DateTime fullEffectiveWorkHours, DateTime extraHoursUsed, DateTime moment1, DateTime moment2, DateTime moment3, DateTime moment4, DateTime moment5, DateTime moment6, DateTime moment7, DateTime moment8, DateTime moment9, DateTime moment10, DateTime time7, DateTime time7o, DateTime time7d, DateTime timeex7, DateTime timer7, DateTime timech7, DateTime timessq7, DateTime time7s, DateTime timeofer7, DateTime time7i, DateTime expectedBreak, DateTime timessc7, DateTime timessf7, int breakPercent, int expectedBreakMinutes, bool hoursPackagesAplications, bool exceptionsOfTheDay, string extraHoursText, string textColor, string backColor, string textTypeAbsence, string colorTypeAbsence, string abbreviationTypeAbsence, string absenceCountInScheduleDayTypeAbsence, DateTime startDay, DateTime endDay, DateTime calculateNightWorkWhenNoExitBreak, bool extraHoursManual, DateTime extraHoursManualValue, bool movimentsToApprove, bool absencesToApprove, bool vacationsToApprove, bool hoursPackageToApprove, bool isHoliday)
        {
            try
            {
                // Parameters(0, 70) gives @p0..@p69, one per name in WorkResumeColumns, and
                // returning gives back the generated idWorkResume.
                return db.Scalar("insert into workResume (" + WorkResumeColumns + ") values (" + dbHelper.Parameters(0, 70) + ") returning idWorkResume",
                    idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, extraHoursAproved, team, teamLeader, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday).ToString();
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error adding work resume of " + idEmployees, ex);
                return "-1";
            }
        }

        // 0, or -1 on failure
        public int changeWorkResume(string idWorkResume, string idEmployees, DateTime date, string idSchedules, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime effectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakTime, DateTime breakTime, int mealAllowance, int status, bool removeBreakHour, DateTime fullEffectiveWorkHours, DateTime extraHoursUsed, DateTime moment1, DateTime moment2, DateTime moment3, DateTime moment4, DateTime moment5, DateTime moment6, DateTime moment7, DateTime moment8, DateTime moment9, DateTime moment10, DateTime time7, DateTime time7o, DateTime time7d, DateTime timeex7, DateTime timer7, DateTime timech7, DateTime timessq7, DateTime time7s, DateTime timeofer7, DateTime time7i, DateTime expectedBreak, DateTime timessc7, DateTime timessf7, int breakPercent, int expectedBreakMinutes, bool hoursPackagesAplications, bool exceptionsOfTheDay, string extraHoursText, string textColor, string backColor, string textTypeAbsence, string colorTypeAbsence, string abbreviationTypeAbsence, string absenceCountInScheduleDayTypeAbsence, DateTime startDay, DateTime endDay, DateTime calculateNightWorkWhenNoExitBreak, bool extraHoursManual, DateTime extraHoursManualValue, bool movimentsToApprove, bool absencesToApprove, bool vacationsToApprove, bool hoursPackageToApprove, bool isHoliday)
        {
            try
            {
                // With the id at @p0, Parameters(1, 67) maps @p1..@p67 onto
                // WorkResumeChangedColumns, so this argument list carries no approval or team
                // values. The row count is not used, so 0 also comes back when no resume has that
                // id.
                db.Execute("update workResume set (" + WorkResumeChangedColumns + ") = (" + dbHelper.Parameters(1, 67) + ") where idWorkResume = @p0",
                    idWorkResume, idEmployees, date, idSchedules, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, effectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakTime, breakTime, mealAllowance, status, removeBreakHour, fullEffectiveWorkHours, extraHoursUsed, moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, time7, time7o, time7d, timeex7, timer7, timech7, timessq7, time7s, timeofer7, time7i, expectedBreak, timessc7, timessf7, breakPercent, expectedBreakMinutes, hoursPackagesAplications, exceptionsOfTheDay, extraHoursText, textColor, backColor, textTypeAbsence, colorTypeAbsence, abbreviationTypeAbsence, absenceCountInScheduleDayTypeAbsence, startDay, endDay, calculateNightWorkWhenNoExitBreak, extraHoursManual, extraHoursManualValue, movimentsToApprove, absencesToApprove, vacationsToApprove, hoursPackageToApprove, isHoliday);
                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error changing work resume " + idWorkResume, ex);
                return -1;
            }
        }

        // 0, or -1 on failure
        public int delWorkResume(string idWorkResume)
        {
            try
            {
                // This statement touches only workResume; DeleteWorkResumeExtraHours is the method
                // that removes a resume's intervals.
                db.Execute("delete from workResume where idWorkResume = @p0", idWorkResume);
                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error deleting work resume " + idWorkResume, ex);
                return -1;
            }
        }

        // the resume's extra-hour intervals, each with toDelete 1 until the caller keeps it
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume)
        {
            return db.Fill("select *, 1 as toDelete from workResumeExtraHours where idWorkResume = @p0 order by extraStart", idWorkResume);
        }

        public int AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraTime, bool approved)
        {
            // Returns 1 for the inserted interval. There is no try block here, so a failure
            // reaches the caller as an exception.
            return db.Execute("insert into workResumeExtraHours (idWorkResume, extraStart, extraEnd, extraTime, approved) values (@p0, @p1, @p2, @p3, @p4)",
                idWorkResume, extraStart, extraEnd, extraTime, approved);
        }

        public int DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours)
        {
            return db.Execute("delete from workResumeExtraHours where idWorkResumeExtraHours = @p0", idWorkResumeExtraHours);
        }

        public int DeleteWorkResumeExtraHours(string idWorkResume)
        {
            // Removes every interval of the resume and returns how many, whereas
            // DeleteWorkResumeExtraHoursById removes a single interval.
            return db.Execute("delete from workResumeExtraHours where idWorkResume = @p0", idWorkResume);
        }

        // the schedule ids of the seven days up to date (day7 is date), "no schedule" where the profile plans none
        public DataTable GetEmployeeScheduleFromLastSevenDays(string idEmployees, DateTime date)
        {
            // The select list is built in C# as day1..day7, each a max(case when n = i then s
            // end), which folds the seven inner rows into one. generate_series gives n = 1..7 and
            // d = date - (7 - n), so day1 is six days before date. Each d reads its own month's
            // plan by day of month, so the window can span two months. Left joins make a missing
            // plan or day NULL, which coalesce replaces with @p2. An unknown employee gives one
            // row of seven NULLs.
            return db.Fill(@"select " + string.Join(", ", System.Linq.Enumerable.Range(1, 7).Select(i => "max(case when n = " + i + " then s end) as day" + i)) + @"
                from (select n, coalesce((array[m.day1, m.day2, m.day3, m.day4, m.day5, m.day6, m.day7, m.day8, m.day9, m.day10, m.day11, m.day12, m.day13, m.day14, m.day15, m.day16, m.day17, m.day18, m.day19, m.day20, m.day21, m.day22, m.day23, m.day24, m.day25, m.day26, m.day27, m.day28, m.day29, m.day30, m.day31])[extract(day from d)::int], @p2) as s
                  from generate_series(1, 7) n cross join lateral (select @p1::date - (7 - n) as d) x
                  join employees e on e.idEmployees = @p0
                  left join profileMonthSchedules p on p.idProfile = e.idProfile and p.year = extract(year from d) and p.month = extract(month from d)
                  left join monthSchedules m on m.idMonthSchedules = p.idMonthSchedules) t", idEmployees, date, NoSchedule);
        }
    }
}
