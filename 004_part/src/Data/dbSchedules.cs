using System;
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
            return db.Fill(@"select e.idEmployees, e.number, e.name, sum(w.mealAllowance) as mealAllowance from workResume w join employees e on e.idEmployees = w.idEmployees
                where w.idEmployees = any(string_to_array(@p0, ',')) and w.date between @p1 and @p2 group by e.idEmployees, e.number, e.name order by e.number", listIdEmployees, startDate, endDate);
        }
    }
}
