/*
 * Reads and writes employees' movements, the raw device log and exceptions through one dbHelper,
 * binding arguments in order to @p0, @p1 and so on. Most readers filter on active and differ in
 * whether they also filter on work code, approval, the checkWorkSchedule flag or an exact moment.
 * Task movements are read by their sent flag and then marked through
 * UpdateMovimentsSentToEticadata, so a later read leaves them out. Only addMoviment catches a
 * failure, returning "-1"; the other methods let errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Data
{
    public partial class dbMoviments
    {
        private readonly dbHelper db;

        public dbMoviments(dbHelper db)
        {
            this.db = db;
        }

        // movements with a task code that Eticadata has not received yet
        public DataTable GetTaskMovementsNotSentToEticadata()
        {
            // A work code other than '' and '0' marks a task movement; the left join keeps a
            // movement whose code has no task, with a null task id and name, and inactive
            // movements are included.
            return db.Fill(@"select m.*, e.number, e.name, t.idTaskManagement, t.name as taskName from moviments m join employees e on e.idEmployees = m.idEmployees
                left join taskManagement t on t.code = m.workCode where m.workCode not in ('', '0') and not m.sentToEticadata order by m.date");
        }

        // listIdMoviments: comma-separated ids
        public int UpdateMovimentsSentToEticadata(string listIdMoviments)
        {
            return db.Execute("update moviments set sentToEticadata = true where idMoviments = any(string_to_array(@p0, ','))", listIdMoviments);
        }

        public int getMovimentsCount()
        {
            // Counts every row, active or not.
            return Convert.ToInt32(db.Scalar("select count(*) from moviments"));
        }

        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Both ends are inclusive, and inactive movements come too, unlike most readers here.
            return db.Fill("select * from moviments where idEmployees = @p0 and date between @p1 and @p2 order by date", idEmployees, startDate, endDate);
        }

        // the employee's active movements at that moment
        public DataTable GetMoviment(string idEmployees, DateTime date)
        {
            // The date must match to the stored precision, so a movement one second away is not
            // returned.
            return db.Fill("select * from moviments where idEmployees = @p0 and date = @p1 and active", idEmployees, date);
        }

        // the new movement's id, or "-1"
        public string addMoviment(DateTime date, string idEmployees, string movimentType, string device, string photo, string idUsers, string ipOrigin, string workCode,
            string latitude, string longitude, bool approved, bool checkWorkSchedule, bool checkAccess, bool active, int insertType, bool manualyClassified, string info)
        {
            // A failed insert is logged and turned into "-1" rather than thrown, so callers must
            // compare the returned id with "-1"; the seventeen values bind in the order of the
            // column list.
            try
            {
                return db.Scalar(@"insert into moviments (date, idEmployees, movimentType, device, photo, idUsers, ipOrigin, workCode, latitude, longitude,
                    approved, checkWorkSchedule, checkAccess, active, insertType, manualyClassified, info)
                    values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16) returning idMoviments",
                    date, idEmployees, movimentType, device, photo, idUsers, ipOrigin, workCode, latitude, longitude,
                    approved, checkWorkSchedule, checkAccess, active, insertType, manualyClassified, info).ToString();
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error adding moviment of " + idEmployees, ex);
                return "-1";
            }
        }

        // the next count movements after date
        public DataTable GetNextMovimentFromDateTime(int count, string idEmployees, DateTime date)
        {
            // count is bound as @p0 even though it appears last, as the limit; the date test is
            // strict, so a movement at date itself is left out, and a count of 1 gives just the
            // next active movement.
            return db.Fill("select * from moviments where idEmployees = @p1 and date > @p2 and active order by date limit @p0", count, idEmployees, date);
        }

        // every movement at that moment, active or not
        public DataTable GetMovimentInDB(string idEmployees, DateTime date)
        {
            return db.Fill("select * from moviments where idEmployees = @p0 and date = @p1", idEmployees, date);
        }

        public DataTable GetMovimentLog(string idEmployees, DateTime date)
        {
            // movimentsLog keeps raw device records apart from moviments, with their enroll
            // number, verify method and attendance state.
            return db.Fill("select * from movimentsLog where idEmployees = @p0 and date = @p1", idEmployees, date);
        }

        public int addMovimentLog(DateTime date, string idEmployees, string device, int enrollNumber, int verifyMethod, int attState, string workCode)
        {
            return db.Execute("insert into movimentsLog (date, idEmployees, device, enrollNumber, verifyMethod, attState, workCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                date, idEmployees, device, enrollNumber, verifyMethod, attState, workCode);
        }

        // the time movements without a work code of the interval in date order; withAccessMoviments: access movements too
        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime startDate, DateTime endDate, bool withAccessMoviments)
        {
            // Both '' and '0' mean no work code; with @p3 false, only rows whose checkWorkSchedule
            // is true pass.
            return db.Fill(@"select * from moviments where idEmployees = @p0 and date between @p1 and @p2 and active and workCode in ('', '0')
                and (checkWorkSchedule or @p3) order by date", idEmployees, startDate, endDate, withAccessMoviments);
        }

        // the movements of the interval but the one at exceptDate; onlyTimeMoviments: those that count for time
        public DataTable GetLastEmployeeMovimentsFromintervalAll(string idEmployees, DateTime startDate, DateTime endDate, bool onlyTimeMoviments, DateTime exceptDate)
        {
            // date <> @p4 drops every movement at that exact moment, not just one; with
            // onlyTimeMoviments false the checkWorkSchedule test is bypassed and all active rows
            // of the interval come back.
            return db.Fill("select * from moviments where idEmployees = @p0 and date between @p1 and @p2 and date <> @p4 and active and (checkWorkSchedule or not @p3) order by date",
                idEmployees, startDate, endDate, onlyTimeMoviments, exceptDate);
        }

        public int updateMovimentInsertType(string idMoviments, int insertType, bool checkWorkSchedule, bool checkAccess, string movimentType)
        {
            // Rewrites how the movement is classified without touching its date, employee or
            // approval.
            return db.Execute("update moviments set insertType = @p1, checkWorkSchedule = @p2, checkAccess = @p3, movimentType = @p4 where idMoviments = @p0",
                idMoviments, insertType, checkWorkSchedule, checkAccess, movimentType);
        }

        // the employees' movements of the interval, with their number and name, in date order
        public DataTable GetMovimentsFromIntervalByEmp(List<string> idEmployees, DateTime startDate, DateTime endDate)
        {
            // any(@p0) takes the ids as an array, so an empty list returns no rows; the inner join
            // with movimentsTypes drops a movement whose type has no row there, and rows are
            // grouped by employee number before date.
            return db.Fill(@"select m.*, e.number, e.name, t.name as typeName from moviments m join employees e on e.idEmployees = m.idEmployees
                join movimentsTypes t on t.idMovimentsTypes = m.movimentType
                where m.idEmployees = any(@p0) and m.date between @p1 and @p2 and m.active order by e.number, m.date", idEmployees.ToArray(), startDate, endDate);
        }

        public string addException(DateTime date, string idEmployees, string idMoviments, string idExceptionTypes, int status, string text)
        {
            // Unlike addMoviment, a failure here is not caught; the new exception's id comes back
            // as text.
            return db.Scalar("insert into exceptions (date, idEmployees, idMoviments, idExceptionTypes, status, text) values (@p0, @p1, @p2, @p3, @p4, @p5) returning idExceptions",
                date, idEmployees, idMoviments, idExceptionTypes, status, text).ToString();
        }

        // the movements with a position in the period, with the employee's number, name and department, by number and date
        public DataTable GetMovementsWithCoordinates(DateTime startDate, DateTime endDate)
        {
            // coalesce turns a null position into '', so a movement is listed only when both
            // latitude and longitude are neither null, empty nor '0.0', which is the value stored
            // when a portal entry is sent without its position; idEmployees is returned twice
            // under two names.
            return db.Fill(@"select m.idMoviments, m.idEmployees, m.idEmployees as idEmployee, e.number, e.name, d.name as depName, m.date, m.latitude, m.longitude
                from moviments m join employees e on e.idEmployees = m.idEmployees left join departments d on d.idDepartments = e.idDepartments
                where m.date between @p0 and @p1 and m.active and coalesce(m.latitude, '') not in ('', '0.0') and coalesce(m.longitude, '') not in ('', '0.0')
                order by e.number, m.date", startDate, endDate);
        }

        // the movements of the interval waiting for approval, with that work code ("" any)
        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployees, DateTime startDate, DateTime endDate, string workCode)
        {
            // Only active, unapproved movements come back, and a given work code must match
            // exactly.
            return db.Fill("select * from moviments where idEmployees = @p0 and date between @p1 and @p2 and active and not approved and (@p3 = '' or workCode = @p3) order by date",
                idEmployees, startDate, endDate, workCode);
        }
    }
}
