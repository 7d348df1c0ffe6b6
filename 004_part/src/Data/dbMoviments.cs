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
            return db.Fill(@"select m.*, e.number, e.name, t.idTaskManagement, t.name as taskName from moviments m join employees e on e.idEmployees = m.idEmployees
                left join taskManagement t on t.code = m.workCode where m.workCode <> '0' and not m.sentToEticadata order by m.date");
        }

        // listIdMoviments: comma-separated ids
        public int UpdateMovimentsSentToEticadata(string listIdMoviments)
        {
            return db.Execute("update moviments set sentToEticadata = true where idMoviments = any(string_to_array(@p0, ','))", listIdMoviments);
        }
    }
}
