using System.Data;

namespace Data
{
    public partial class dbTaskManagement
    {
        private readonly dbHelper db;

        public dbTaskManagement(dbHelper db)
        {
            this.db = db;
        }

        // the tasks the user sees (with no responsible employee, or one of the user's departments), filtered as the flags ask
        public DataTable getAllTaskManagement(string idCostCenters, bool onlyIgnoreToSgm, string idUsers, bool onlyActive, bool onlyWithoutCostCenter, bool onlyWithoutEmployee)
        {
            return db.Fill(@"select t.*, t.code || ' - ' || t.name as codeName from taskManagement t
                left join employees e on e.idEmployees = t.idEmployees
                where (@p0 = '' or t.idCostCenters = @p0) and (t.ignoreToSgm or not @p1)
                  and (t.idEmployees is null or e.idDepartments in (select idDepartments from usersDepartments where idUsers = @p2))
                  and (t.active or not @p3) and (t.idCostCenters is null or not @p4) and (t.idEmployees is null or not @p5)
                order by t.code", idCostCenters, onlyIgnoreToSgm, idUsers, onlyActive, onlyWithoutCostCenter, onlyWithoutEmployee);
        }

        // cost centres and, under each, their active tasks (keyed by idTaskManagement): id, idParent, name
        public DataTable GetCostCenterTasksTree()
        {
            return db.Fill(@"select idCostCenters as id, null as idParent, name from costCenters
                union all select idTaskManagement, idCostCenters, code || ' - ' || name from taskManagement where active
                order by idParent nulls first, name");
        }
    }
}
