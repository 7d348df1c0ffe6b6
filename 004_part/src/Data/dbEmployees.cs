/*
 * Runs the SQL for employees and the data tied to them: proofs of life, absences, parameters,
 * zones, tasks, hour packages and extra hours. Each method makes a single call on the shared
 * dbHelper. Queries return db.Fill's DataTable, writes return db.Execute's int, and
 * GetEmployeeReasonHoursInYear reads one value through db.Scalar. The values after the SQL are
 * given in the order of @p0, @p1 and so on, so arguments must follow that numbering. Several
 * statements use one placeholder twice, or let an empty string or a false flag switch a filter
 * off. The SQL is written in PostgreSQL forms such as :: casts, on conflict, nulls first and
 * string_to_array.
 */
using System;
using System.Data;

namespace Data
{
    public partial class dbEmployees
    {
        /// <summary>
        /// The helper that every method sends its SQL through; it is given once at construction and
        /// never replaced.
        /// </summary>
        private readonly dbHelper db;

        public dbEmployees(dbHelper db)
        {
            this.db = db;
        }

        public DataTable getEmployee(string idEmployees, bool onlyEnabled)
        {
            // With onlyEnabled false, "not @p1" is true, so the employee comes back even when
            // disabled. The left join keeps an employee who has no department, with depName null,
            // and country repeats idCountries under a second name.
            return db.Fill("select e.*, e.idCountries as country, d.name as depName from employees e left join departments d on d.idDepartments = e.idDepartments where e.idEmployees = @p0 and (e.enabled or not @p1)", idEmployees, onlyEnabled);
        }

        // the enabled employees of the user's departments
        public DataTable GetUserEmployees(string idUsers)
        {
            return db.Fill("select e.* from employees e join usersDepartments ud on ud.idDepartments = e.idDepartments where ud.idUsers = @p0 and e.enabled order by e.number", idUsers);
        }

        // the user's departments and, under each, their enabled employees (keyed by idEmployees): id, idParent, name
        public DataTable GetDepartmentsEmployeesTree(string idUsers)
        {
            // The first part gives the user's departments with a null idParent, and the second
            // gives their enabled employees with the department id as idParent and the text
            // "number - name". Because of "nulls first", every department comes before every
            // employee, and each group is sorted by name; @p0 fills both parts.
            return db.Fill(@"select d.idDepartments as id, null as idParent, d.name from departments d join usersDepartments ud on ud.idDepartments = d.idDepartments where ud.idUsers = @p0
                union all select e.idEmployees, e.idDepartments, e.number || ' - ' || e.name from employees e join usersDepartments ud on ud.idDepartments = e.idDepartments where ud.idUsers = @p0 and e.enabled
                order by idParent nulls first, name", idUsers);
        }

        // the enabled employees of the user's sectors, of one sector when idSectors is given
        public DataTable GetAllEmployeesByUserAndSector(string idUser, string idSectors)
        {
            // An empty idSectors makes "@p1 = ''" true, so the sector filter drops out and all of
            // the user's sectors count.
            return db.Fill(@"select e.* from employees e join usersSectors us on us.idSectors = e.idSectors
                where us.idUsers = @p0 and (@p1 = '' or e.idSectors = @p1) and e.enabled order by e.number", idUser, idSectors);
        }

        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            // Inserts the parameter, or, when the employee already has one of that name,
            // overwrites its value. PostgreSQL needs a unique index or constraint on (idEmployees,
            // name) for this on conflict target.
            return db.Execute("insert into employeesParameters (idEmployees, name, value) values (@p0, @p1, @p2) on conflict (idEmployees, name) do update set value = excluded.value",
                idEmployees, parameterName, value);
        }

        /// <summary>
        /// The shared select for proof-of-life queries ends with a space so that an appended
        /// "where" clause stays a separate word; each row also carries the employee's number and
        /// name.
        /// </summary>
        private const string ProofOfLife = "select p.*, e.number, e.name from employeesProofOfLife p join employees e on e.idEmployees = p.idEmployees ";

        // a proof not made yet has DateTime.MinValue as its real date
        private static object RealDate(DateTime date) => date == DateTime.MinValue ? (object)null : date;

        public int AddEmployeesProofOfLife(string idEmployees, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife)
        {
            // Only the real date goes through RealDate, so an unmade proof stores null there,
            // while the planned and next dates are stored as given.
            return db.Execute("insert into employeesProofOfLife (idEmployees, dateProofOfLife, dateNextProofOfLife, dateRealProofOfLife) values (@p0, @p1, @p2, @p3)",
                idEmployees, dateProofOfLife, dateNextProofOfLife, RealDate(dateRealProofOfLife));
        }

        public int UpdateEmployeesProofOfLife(string id, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife)
        {
            // The row id is passed first so that it fills @p0 in the where clause, and the three
            // dates fill @p1 to @p3.
            return db.Execute("update employeesProofOfLife set dateProofOfLife = @p1, dateNextProofOfLife = @p2, dateRealProofOfLife = @p3 where idEmployeesProofOfLife = @p0",
                id, dateProofOfLife, dateNextProofOfLife, RealDate(dateRealProofOfLife));
        }

        public int DeleteEmployeesProofOfLife(string id)
        {
            return db.Execute("delete from employeesProofOfLife where idEmployeesProofOfLife = @p0", id);
        }

        public DataTable GetEmployeesProofOfLife(string idEmployees)
        {
            return db.Fill(ProofOfLife + "where p.idEmployees = @p0 order by p.dateProofOfLife", idEmployees);
        }

        public DataTable GetEmployeesProofOfLife(int status, DateTime startDate, DateTime endDate)
        {
            // "between" includes both ends, and only proofs with the given status come back,
            // ordered by date and then by employee number.
            return db.Fill(ProofOfLife + "where p.status = @p0 and p.dateProofOfLife between @p1 and @p2 order by p.dateProofOfLife, e.number", status, startDate, endDate);
        }

        // the employee's (every employee's when "") proofs whose next date comes by dateNextProofOfLife
        public DataTable GetEmployeesProofOfLifeApprochingDate(DateTime dateNextProofOfLife, string idEmployees)
        {
            // There is only an upper bound, so proofs whose next date has already passed come back
            // too, the earliest first.
            return db.Fill(ProofOfLife + "where p.dateNextProofOfLife <= @p0 and (@p1 = '' or p.idEmployees = @p1) order by p.dateNextProofOfLife", dateNextProofOfLife, idEmployees);
        }

        public DataTable GetEmployeesProofOfLifeTotalByDay(DateTime startDate, DateTime endDate)
        {
            // Proofs not made yet have a null real date and fall out of "between". The ::date cast
            // groups the rest by calendar day; for example, proofs made at 09:00 and at 15:00 on
            // one day give one row with total 2.
            return db.Fill("select dateRealProofOfLife::date as day, count(*) as total from employeesProofOfLife where dateRealProofOfLife between @p0 and @p1 group by 1 order by 1", startDate, endDate);
        }

        public DataTable GetEmployeesProofOfLifeByYear()
        {
            // count(*) counts every proof of the year, while count(dateRealProofOfLife) skips
            // nulls and so counts only those made; for example, 10 proofs of which 7 have a real
            // date give total 10 and made 7.
            return db.Fill("select extract(year from dateProofOfLife)::int as year, count(*) as total, count(dateRealProofOfLife) as made from employeesProofOfLife group by 1 order by 1");
        }

        public DataTable GetProofOfLifeReportStatistics(DateTime startDate, DateTime endDate)
        {
            return db.Fill("select status, count(*) as total from employeesProofOfLife where dateProofOfLife between @p0 and @p1 group by status order by status", startDate, endDate);
        }

        public DataTable GetProofOfLifeReport(DateTime startDate, DateTime endDate)
        {
            return db.Fill(ProofOfLife + "where p.dateProofOfLife between @p0 and @p1 order by e.number, p.dateProofOfLife", startDate, endDate);
        }

        public DataTable GetProofOfLifeReportEmployees(DateTime startDate, DateTime endDate, int status)
        {
            // distinct lists an employee with several matching proofs only once.
            return db.Fill("select distinct e.idEmployees, e.number, e.name from employeesProofOfLife p join employees e on e.idEmployees = p.idEmployees where p.dateProofOfLife between @p0 and @p1 and p.status = @p2 order by e.number",
                startDate, endDate, status);
        }

        public DataTable GetEmployeesParameters(string idEmployees)
        {
            // The rows have the same (name, value) shape as the global parameters, so
            // Parameters.ConvertToBolean can read one of them as a flag.
            return db.Fill("select name, value from employeesParameters where idEmployees = @p0", idEmployees);
        }

        public DataTable GetEmployeesZones(string idEmployees)
        {
            return db.Fill("select z.* from employeesZones ez join zones z on z.idZones = ez.idZones where ez.idEmployees = @p0 order by z.name", idEmployees);
        }

        public DataTable GetEmployeesTaskManagement(string idEmployees)
        {
            // Only active tasks are returned, each with a "code - name" text in codeName.
            return db.Fill(@"select t.*, t.code || ' - ' || t.name as codeName from employeesTaskManagement et join taskManagement t on t.idTaskManagement = et.idTaskManagement
                where et.idEmployees = @p0 and t.active order by t.code", idEmployees);
        }

        private const string Absences = "select * from employeesAbsences where idEmployees = @p0 and startDate <= @p2 and endDate >= @p1";

        // the approved absences that overlap the period
        public DataTable GetEmployeeDatePeriodAbsencesWithInclude(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return db.Fill(Absences + " and approved order by startDate", idEmployees, startDate, endDate);
        }

        // the absences that overlap the period, approved or not
        public DataTable GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return db.Fill(Absences + " order by startDate", idEmployees, startDate, endDate);
        }

        // the hours of the reason's absences of the employee in the year of date, but those of idEmployeesAbsences
        public double GetEmployeeReasonHoursInYear(string idEmployees, string idReasons, DateTime date, string idEmployeesAbsences, bool onlyApproved)
        {
            // Sums the lengths (endDate minus startDate) in seconds and divides by 3600; coalesce
            // gives 0 when nothing matches. For example, absences from 09:00 to 13:00 and from
            // 14:00 to 16:00 give (14400 + 7200) / 3600 = 6. The year is taken from startDate
            // alone, and onlyApproved false also counts unapproved absences.
            return Convert.ToDouble(db.Scalar(@"select coalesce(sum(extract(epoch from endDate - startDate)), 0) / 3600 from employeesAbsences
                where idEmployees = @p0 and idReasons = @p1 and extract(year from startDate) = @p2 and idEmployeesAbsences <> @p3 and (approved or not @p4)",
                idEmployees, idReasons, date.Year, idEmployeesAbsences, onlyApproved));
        }

        // msgError: why the absence was not stored, "" when it was
        public int addEmployeeAbsences(string idEmployees, DateTime startDate, DateTime endDate, int type, string idReasons, string text, bool approved, int hours, int minutes,
            string document, ref string msgError, bool approvedBySystem, string idUsers = "", string origin = "")
        {
            try
            {
                // Cleared before the insert, so a caller's earlier message never survives a
                // successful call.
                msgError = "";
                return db.Execute(@"insert into employeesAbsences (idEmployees, startDate, endDate, type, idReasons, text, approved, hours, minutes, document, approvedBySystem, idUsers, origin)
                    values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                    idEmployees, startDate, endDate, type, idReasons, text, approved, hours, minutes, document, approvedBySystem, idUsers, origin);
            }
            catch (Exception ex)
            {
                // The error is not rethrown: the caller learns of the failure only from -1 and the
                // message.
                msgError = ex.Message;
                return -1;
            }
        }

        public int DelEmployeeAbsences(string idEmployeesAbsences)
        {
            return db.Execute("delete from employeesAbsences where idEmployeesAbsences = @p0", idEmployeesAbsences);
        }

        // Oids.oidTypeExtraHoursOnDayOff of time.track.logic, which builds on this part
        private const string OnDayOff = "0a564f9e-3df5-4233-9642-11abd7d69b9e";

        /// <summary>
        /// The shared select for extra-hour types has no where clause, so callers append their own
        /// clause after a space.
        /// </summary>
        private const string TypeExtraHours = "select idTypeExtraHours, name, factor, numberHours from typeExtraHours";

        public DataTable GetAllTypeExtraHours()
        {
            return db.Fill(TypeExtraHours + " order by name");
        }

        // the country's extra-hour types, with their factors and limits there
        public DataTable GetTypeExtraHoursByCountry(string idCountry)
        {
            // The factor and numberHours come from the country's row, not from typeExtraHours.
            return db.Fill(@"select c.idTypeExtraHoursByCountry, t.idTypeExtraHours, t.name, c.factor, c.numberHours from typeExtraHoursByCountry c
                join typeExtraHours t on t.idTypeExtraHours = c.idTypeExtraHours where c.idCountries = @p0 order by t.name", idCountry);
        }

        public DataTable GetEmployeesTypeExtraHours(string idEmployees)
        {
            // The factor and numberHours come from the employee's own rows for each type.
            return db.Fill(@"select t.idTypeExtraHours, t.name, et.factor, et.numberHours from employeesTypeExtraHours et
                join typeExtraHours t on t.idTypeExtraHours = et.idTypeExtraHours where et.idEmployees = @p0 order by t.name", idEmployees);
        }

        // quantity: hours as a number text ("1.5" or "1,5"); idTypeExtraHoursByCountry "NULL" for none
        public int AddExtraHours(DateTime date, string quantity, string idTypeExtraHours, string idEmployees, string idTypeExtraHoursByCountry)
        {
            // The comma is replaced by a dot before the numeric cast, so "1,5" and "1.5" both
            // store 1.5. @p0::date drops the time, and nullif turns the text "NULL" into a SQL
            // null.
            return db.Execute(@"insert into employeesExtraHours (date, quantity, idTypeExtraHours, idEmployees, idTypeExtraHoursByCountry)
                values (@p0::date, replace(@p1, ',', '.')::numeric, @p2, @p3, nullif(@p4, 'NULL'))", date, quantity, idTypeExtraHours, idEmployees, idTypeExtraHoursByCountry);
        }

        // the day's extra hours; with timeBeforeOrAfterScheduleAsDayOff, those the day put on the days off before and after it too
        public int DelExtraHoursFromEmployeeOnDate(string idEmployees, DateTime date, bool timeBeforeOrAfterScheduleAsDayOff)
        {
            // For example, for the 10th with the flag on, this deletes all of the 10th's extra
            // hours plus the on-day-off ones dated the 9th and the 11th. With the flag off, the
            // second branch can never match.
            return db.Execute(@"delete from employeesExtraHours where idEmployees = @p0 and (date = @p1::date
                or (@p2 and date in (@p1::date - 1, @p1::date + 1) and idTypeExtraHours = @p3))", idEmployees, date, timeBeforeOrAfterScheduleAsDayOff, OnDayOff);
        }

        public DataSet GetEmployeeDatePeriodExtraHours(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // The DataSet holds just this one table, at index 0.
            var set = new DataSet();
            set.Tables.Add(db.Fill("select * from employeesExtraHours where idEmployees = @p0 and date between @p1 and @p2 order by date", idEmployees, startDate, endDate));
            return set;
        }

        // the absences of the day [startDay, endDay] (of the date for an exempt schedule) with their reason's attributes
        public DataTable GetEmployeeAbsencesFromDate(string idEmployees, DateTime startDay, DateTime endDay, DateTime date, bool isento, bool includeNotApproved, bool includeSystemAbsences)
        {
            // When isento is true, the absence only has to meet the calendar day of date up to the
            // next midnight, and startDay and endDay are ignored; otherwise it has to overlap
            // [startDay, endDay]. @p5 lets unapproved absences in, and @p6 false leaves out those
            // approved by the system. The inner join drops absences whose reason row is missing.
            return db.Fill(@"select a.*, a.idReasons as idReason, r.name, r.abbreviation, r.backColor, r.textColor, r.differentColorsWhenMovements, r.backColorWhenMovements,
                r.textColorWhenMovements, r.absenceTimeIsAddedToTheEffectiveHoursColumn, r.countInScheduleDay
                from employeesAbsences a join reasons r on r.idReasons = a.idReasons
                where a.idEmployees = @p0 and (case when @p4 then a.startDate <= @p3::date + 1 and a.endDate >= @p3::date else a.startDate <= @p2 and a.endDate >= @p1 end)
                  and (a.approved or @p5) and (@p6 or not a.approvedBySystem) order by a.startDate", idEmployees, startDay, endDay, date, isento, includeNotApproved, includeSystemAbsences);
        }

        public DataTable GetAbsencesToApproveAdminByDate(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // This is the same overlap test, kept to absences still waiting for approval.
            return db.Fill(Absences + " and not approved order by startDate", idEmployees, startDate, endDate);
        }

        public DataTable GetVacationsToApproveAdminByDate(string idEmployees, DateTime date)
        {
            // Returns unapproved vacations whose range includes the calendar day of date, with
            // both ends counted.
            return db.Fill("select * from vacations where idEmployees = @p0 and @p1::date between startDate and endDate and not approved", idEmployees, date);
        }

        public DataTable GetHoursPackageToApprove(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Returns unapproved hour-package rows dated inside the period, with both ends
            // counted.
            return db.Fill("select * from hoursPackage where idEmployees = @p0 and date between @p1 and @p2 and not approved", idEmployees, startDate, endDate);
        }

        // the employee's hour-package settings: name, value
        public DataTable getEmployeesPackageHours(string idEmployees)
        {
            return db.Fill("select name, value from employeesPackageHours where idEmployees = @p0", idEmployees);
        }

        // the absences of the period for those reasons (comma-separated ids) that no person approved
        public int DelEmployeeAbsencesByReasons(string idEmployees, DateTime startDate, DateTime endDate, string listIdReasons)
        {
            // The ids are split on commas, so "a,b" matches reasons a and b. Of the overlapping
            // absences, only those approved by the system or not approved at all are deleted.
            return db.Execute(@"delete from employeesAbsences where idEmployees = @p0 and startDate <= @p2 and endDate >= @p1
                and idReasons = any(string_to_array(@p3, ',')) and (approvedBySystem or not approved)", idEmployees, startDate, endDate, listIdReasons);
        }
    }
}
