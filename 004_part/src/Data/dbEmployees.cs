using System.Data;

namespace Data
{
    public partial class dbEmployees
    {
        private readonly dbHelper db;

        public dbEmployees(dbHelper db)
        {
            this.db = db;
        }

        public DataTable getEmployee(string idEmployees, bool onlyEnabled)
        {
            return db.Fill("select e.*, d.name as depName from employees e left join departments d on d.idDepartments = e.idDepartments where e.idEmployees = @p0 and (e.enabled or not @p1)", idEmployees, onlyEnabled);
        }
    }
}
