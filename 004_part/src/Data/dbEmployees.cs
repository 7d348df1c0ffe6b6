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

        // the enabled employees of the user's departments
        public DataTable GetUserEmployees(string idUsers)
        {
            return db.Fill("select e.* from employees e join usersDepartments ud on ud.idDepartments = e.idDepartments where ud.idUsers = @p0 and e.enabled order by e.number", idUsers);
        }

        // the user's departments and, under each, their enabled employees (keyed by idEmployees): id, idParent, name
        public DataTable GetDepartmentsEmployeesTree(string idUsers)
        {
            return db.Fill(@"select d.idDepartments as id, null as idParent, d.name from departments d join usersDepartments ud on ud.idDepartments = d.idDepartments where ud.idUsers = @p0
                union all select e.idEmployees, e.idDepartments, e.number || ' - ' || e.name from employees e join usersDepartments ud on ud.idDepartments = e.idDepartments where ud.idUsers = @p0 and e.enabled
                order by idParent nulls first, name", idUsers);
        }
    }
}
