/*
 * Wraps one dbHelper and runs single SQL statements for parameters, users, audit, canteen
 * reservations, the access log, reasons, devices and profiles. Each method binds its arguments in
 * order to @p0, @p1 and so on. The methods share no state but the helper and can be called in any
 * order.
 */
using System;
using System.Data;

namespace Data
{
    public partial class dbAuxTables
    {
        private readonly dbHelper db;

        public dbAuxTables(dbHelper db)
        {
            this.db = db;
        }

        /// <summary>
        /// Its name and value columns are the two a Parameters constructor reads to set its
        /// properties.
        /// </summary>
        public DataTable GetParameters()
        {
            return db.Fill("select name, value from parameters");
        }

        public DataTable GetUserLogin(string username, string password)
        {
            // crypt(@p1, password) hashes the given password with the stored hash as its salt, so
            // the row matches only when the password is right; a disabled user gets an empty
            // table, just as a wrong password does.
            return db.Fill("select * from users where username = @p0 and password = crypt(@p1, password) and enabled", username, password);
        }

        public DataTable GetUserFunctions(string idUsers)
        {
            return db.Fill("select idFunctions from usersFunctions where idUsers = @p0", idUsers);
        }

        public DataTable GetUserDepartments(string idUsers)
        {
            return db.Fill("select d.idDepartments, d.name from usersDepartments ud join departments d on d.idDepartments = ud.idDepartments where ud.idUsers = @p0 order by d.name", idUsers);
        }

        public int addSystemAudit(string idSystemAuditTypes, string textPT, string textEN, string textFR, string textES, string idUsers, string origin)
        {
            return db.Execute("insert into systemAudit (idSystemAuditTypes, textPT, textEN, textFR, textES, idUsers, origin) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                idSystemAuditTypes, textPT, textEN, textFR, textES, idUsers, origin);
        }

        public DataTable GetAllUsersEnable()
        {
            return db.Fill("select idUsers, username, idEmployees, language from users where enabled order by username");
        }

        // listIds: comma-separated reservation ids
        public int ConfirmCanteenMenuReservations(string listIds)
        {
            // Each id is tested against any element of the split list, and an id that is not in
            // the table is simply not matched.
            return db.Execute("update canteenMenuReservations set confirmed = true where idCanteenMenuReservations = any(string_to_array(@p0, ','))", listIds);
        }

        // the menu's plates with their reservations in the period; option 0 all, 1 confirmed, 2 not confirmed
        public DataTable GetCanteenMenuReservationsPlates(string idCanteenMenu, DateTime startDate, DateTime endDate, int option)
        {
            // The reservation conditions sit in the join rather than in where, so a plate with no
            // matching reservation still appears with count 0, because count counts only joined
            // rows; with option 1 and three reservations of which two are confirmed the plate
            // shows 2, and any option other than 0, 1 or 2 gives 0 for every plate.
            return db.Fill(@"select p.idCanteenMenuPlates, p.name, count(r.idCanteenMenuReservations) as reservations from canteenMenuPlates p
                left join canteenMenuReservations r on r.idCanteenMenuPlates = p.idCanteenMenuPlates and r.date between @p1 and @p2
                  and (@p3 = 0 or (@p3 = 1 and r.confirmed) or (@p3 = 2 and not r.confirmed))
                where p.idCanteenMenu = @p0 group by p.idCanteenMenuPlates, p.name order by p.name", idCanteenMenu, startDate, endDate, option);
        }

        public int AddAccessLog(string idUsers, string username, string accountId, string url)
        {
            return db.Execute("insert into accessLog (idUsers, username, accountId, url) values (@p0, @p1, @p2, @p3)", idUsers, username, accountId, url);
        }

        public DataTable getReasonsByCode(string code)
        {
            return db.Fill("select * from reasons where code = @p0", code);
        }

        public DataTable GetReasons(string idReasons)
        {
            return db.Fill("select * from reasons where idReasons = @p0", idReasons);
        }

        public DataTable getDevicesById(string idDevices)
        {
            return db.Fill("select * from devices where idDevices = @p0", idDevices);
        }

        public DataTable GetProfiles()
        {
            return db.Fill("select idProfile, name from profiles order by name");
        }
    }
}
