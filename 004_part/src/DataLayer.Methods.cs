using Data;
using Npgsql;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        private readonly dbAuxTables dbAuxTables;
        private readonly dbEmployees dbEmployees;

        public DataLayer(string connectionString)
        {
            var db = new dbHelper(connectionString);
            dbAuxTables = new dbAuxTables(db);
            dbEmployees = new dbEmployees(db);
            AccountID = new NpgsqlConnectionStringBuilder(connectionString).Database ?? "";
        }

        // the account is the database the portal works on
        public string AccountID { get; }

        public DataTable GetParameters()
        {
            return dbAuxTables.GetParameters();
        }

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

        public int addSystemAudit(string idSystemAuditTypes, string textPT, string textEN, string textFR, string textES, string idUsers, string origin)
        {
            return dbAuxTables.addSystemAudit(idSystemAuditTypes, textPT, textEN, textFR, textES, idUsers, origin);
        }

        public int AddAccessLog(string idUsers, string username, string accountId, string url)
        {
            return dbAuxTables.AddAccessLog(idUsers, username, accountId, url);
        }

        public DataTable getEmployee(string idEmployees, bool onlyEnabled)
        {
            return dbEmployees.getEmployee(idEmployees, onlyEnabled);
        }
    }
}
