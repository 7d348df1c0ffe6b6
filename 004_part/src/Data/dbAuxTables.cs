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

        public DataTable GetParameters()
        {
            return db.Fill("select name, value from parameters");
        }

        public DataTable GetUserLogin(string username, string password)
        {
            return db.Fill("select * from users where username = @p0 and password = encode(sha256(convert_to(@p1, 'UTF8')), 'hex') and enabled", username, password);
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

        public int AddAccessLog(string idUsers, string username, string accountId, string url)
        {
            return db.Execute("insert into accessLog (idUsers, username, accountId, url) values (@p0, @p1, @p2, @p3)", idUsers, username, accountId, url);
        }
    }
}
