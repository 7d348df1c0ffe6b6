using System;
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

        public int getMovimentsCount()
        {
            return Convert.ToInt32(db.Scalar("select count(*) from moviments"));
        }

        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return db.Fill("select * from moviments where idEmployees = @p0 and date between @p1 and @p2 order by date", idEmployees, startDate, endDate);
        }

        // the employee's movements at that moment
        public DataTable GetMoviment(string idEmployees, DateTime date)
        {
            return db.Fill("select * from moviments where idEmployees = @p0 and date = @p1", idEmployees, date);
        }

        // the new movement's id, or "-1"
        public string addMoviment(DateTime date, string idEmployees, string movimentType, string device, string photo, string idUsers, string ipOrigin, string workCode,
            string latitude, string longitude, bool approved, bool checkWorkSchedule, bool checkAccess, bool active, int insertType, bool manualyClassified, string info)
        {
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
    }
}
