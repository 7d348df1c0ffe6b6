/*
 * Reads and updates tasks, cost centres and movements. A movement records an employee, sometimes
 * with a machine, working on a task in a sector from a start date until an end date. Every call
 * goes through the shared dbHelper with its own connection, and no method here catches exceptions.
 * The movement queries share the Movements select and append their own where clause. A movement is
 * open while its endDate is NULL, and CloseTaskManagementEmployeesOrMachinesMovements sets that
 * date. Several filters take "" to mean any value.
 */
using System;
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
            // Each flag only narrows the list: onlyIgnoreToSgm keeps ignoreToSgm tasks, onlyActive
            // active ones, onlyWithoutCostCenter those with no cost centre and onlyWithoutEmployee
            // those with no employee. A false flag lets its test pass. A task with an employee
            // shows only when that employee's department is among the user's departments. If the
            // employee row is missing, the left join yields a NULL department and the task is
            // dropped. codeName is NULL when code or name is NULL, because || with NULL yields
            // NULL.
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
            // The first select fixes the column names id, idParent and name. Cost centres carry a
            // NULL parent, and nulls first puts every root before the tasks. A task without a cost
            // centre also gets a NULL parent and sorts among the roots. Inactive tasks are left
            // out.
            return db.Fill(@"select idCostCenters as id, null as idParent, name from costCenters
                union all select idTaskManagement, idCostCenters, code || ' - ' || name from taskManagement where active
                order by idParent nulls first, name");
        }

        /// <summary>
        /// Shared select for movement queries; the trailing space lets callers append a where
        /// clause. Task and employee are inner joins, so a movement whose task or employee row is
        /// missing never appears. Sector and machine are left joins, so a missing one gives a NULL
        /// name.
        /// </summary>
        private const string Movements = @"select m.*, t.code, t.name as taskName, s.name as sectorName, e.number, e.name as employeeName, mc.name as machineName
            from taskManagementEmployeesOrMachinesMovements m join taskManagement t on t.idTaskManagement = m.idTaskManagement
            join employees e on e.idEmployees = m.idEmployees left join sectors s on s.idSectors = m.idSectors left join machines mc on mc.idMachines = m.idMachines ";

        public int UpdateTaskManagementIgnoreToSgm(string idTaskManagement, bool ignoreToSgm)
        {
            return db.Execute("update taskManagement set ignoreToSgm = @p1 where idTaskManagement = @p0", idTaskManagement, ignoreToSgm);
        }

        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees)
        {
            // nullif turns an empty idEmployees into NULL, which leaves the task without a
            // responsible employee.
            return db.Execute("update taskManagement set name = @p1, idEmployees = nullif(@p2, '') where idTaskManagement = @p0", idTaskManagement, name, idEmployees);
        }

        // the tasks created before date become active or not
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date)
        {
            // Returns how many tasks were set; a task created exactly at date is not included.
            return db.Execute("update taskManagement set active = @p0 where createdAt < @p1", active, date);
        }

        // the task movements of the sectors (comma-separated ids) that ran in the period
        public DataTable GetSectorsTasksAndMovements(string listIdSectors, DateTime startDate, DateTime endDate)
        {
            // A movement counts when it overlaps the period: it starts no later than the period's
            // end and ends no earlier than its start. An open movement, with a NULL endDate, is
            // treated as ending at the period's end, so one started before the period and still
            // running is included.
            return db.Fill(Movements + "where m.idSectors = any(string_to_array(@p0, ',')) and m.startDate <= @p2 and coalesce(m.endDate, @p2) >= @p1 order by s.name, t.code, m.startDate",
                listIdSectors, startDate, endDate);
        }

        // each filter "" for any
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idEmployees, string idMachines, string idTaskManagement, string idSectors)
        {
            // With all four filters "", every movement is returned, oldest start first.
            return db.Fill(Movements + "where (@p0 = '' or m.idEmployees = @p0) and (@p1 = '' or m.idMachines = @p1) and (@p2 = '' or m.idTaskManagement = @p2) and (@p3 = '' or m.idSectors = @p3) order by m.startDate",
                idEmployees, idMachines, idTaskManagement, idSectors);
        }

        public int UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string idTaskManagementEmployeesOrMachinesMovements, bool onBreak)
        {
            return db.Execute("update taskManagementEmployeesOrMachinesMovements set onBreak = @p1 where idTaskManagementEmployeesOrMachinesMovements = @p0", idTaskManagementEmployeesOrMachinesMovements, onBreak);
        }

        private DataTable MachinesOfEmployees(string idEmployees, string idTaskManagement, string idSectors, bool onBreak)
        {
            // Open machine movements of one employee: a machine is set, endDate is NULL and
            // onBreak equals the flag. Task and sector narrow the result unless they are given as
            // "".
            return db.Fill(Movements + "where m.idMachines is not null and m.endDate is null and m.onBreak = @p3 and m.idEmployees = @p0 and (@p1 = '' or m.idTaskManagement = @p1) and (@p2 = '' or m.idSectors = @p2) order by m.startDate",
                idEmployees, idTaskManagement, idSectors, onBreak);
        }

        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return MachinesOfEmployees(idEmployees, idTaskManagement, idSectors, true);
        }

        public DataTable GetMachinesStartedByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return MachinesOfEmployees(idEmployees, idTaskManagement, idSectors, false);
        }

        public int DeleteTaskManagementEmployeesOrMachinesMovementsById(string idTaskManagementEmployeesOrMachinesMovements)
        {
            return db.Execute("delete from taskManagementEmployeesOrMachinesMovements where idTaskManagementEmployeesOrMachinesMovements = @p0", idTaskManagementEmployeesOrMachinesMovements);
        }

        // the employee's own tasks still open
        public DataTable GetTasksInProgressByEmployee(string idEmployee)
        {
            // A NULL idMachines marks the employee's own work, so machines the employee started
            // are left to GetMachinesStartedByEmployees.
            return db.Fill(Movements + "where m.idEmployees = @p0 and m.idMachines is null and m.endDate is null order by m.startDate", idEmployee);
        }

        // the user's sectors that work on the task
        public DataTable GetSectorsByUserAndTask(string idUsers, string idTaskManagement)
        {
            // Only sectors linked both to the user and to the task are kept, so no row comes back
            // when either link is missing.
            return db.Fill(@"select s.* from sectors s join usersSectors us on us.idSectors = s.idSectors join taskManagementSectors ts on ts.idSectors = s.idSectors
                where us.idUsers = @p0 and ts.idTaskManagement = @p1 order by s.name", idUsers, idTaskManagement);
        }

        public int UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string idTaskManagementEmployeesOrMachinesMovements, bool approved)
        {
            return db.Execute("update taskManagementEmployeesOrMachinesMovements set approved = @p1 where idTaskManagementEmployeesOrMachinesMovements = @p0", idTaskManagementEmployeesOrMachinesMovements, approved);
        }

        // the employee's task movements of that day that wait for approval
        public DataTable GetTaskManagementMovementsToApprove(string idEmployees, DateTime date)
        {
            // Only the calendar day of startDate is compared, so a movement begun the day before
            // and running past midnight is not listed.
            return db.Fill(Movements + "where m.idEmployees = @p0 and not m.approved and m.startDate::date = @p1::date order by m.startDate", idEmployees, date);
        }

        // everything the employee left running: own tasks and the machines started
        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            // Open movements with and without a machine, on break or not.
            return db.Fill(Movements + "where m.idEmployees = @p0 and m.endDate is null order by m.startDate", idEmployees);
        }

        // hours per employee on the task, from its closed movements
        public DataTable GetTaskEmployeesHours(string idTaskManagement)
        {
            // Sums the seconds of each closed movement, divides by 3600 and rounds to two places.
            // Movements of 90 and 45 minutes give 8100 seconds, so 2.25 hours. Open movements are
            // skipped, so an employee who only has open ones has no row.
            return db.Fill(@"select e.idEmployees, e.number, e.name, round(sum(extract(epoch from m.endDate - m.startDate)) / 3600.0, 2) as hours
                from taskManagementEmployeesOrMachinesMovements m join employees e on e.idEmployees = m.idEmployees
                where m.idTaskManagement = @p0 and m.endDate is not null group by e.idEmployees, e.number, e.name order by e.number", idTaskManagement);
        }

        public DataTable GetTaskManagementByCode(string code)
        {
            return db.Fill("select * from taskManagement where code = @p0", code);
        }

        // the task starts for the employee (on the machine, when idMachines is not ""), in the employee's sector
        public int AddTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, string idEmployees, string idMachines, DateTime startDate, string idDevices, string latitude, string longitude, bool approved)
        {
            // The insert selects from employees to copy the employee's sector into the movement.
            // An unknown employee id selects nothing, so no row is inserted and 0 is returned.
            // nullif stores an empty machine id as NULL, which marks a movement as the employee's
            // own task.
            return db.Execute(@"insert into taskManagementEmployeesOrMachinesMovements (idTaskManagement, idEmployees, idMachines, idSectors, startDate, idDevices, latitude, longitude, approved)
                select @p0, @p1, nullif(@p2, ''), idSectors, @p3, @p4, @p5, @p6, @p7 from employees where idEmployees = @p1",
                idTaskManagement, idEmployees, idMachines, startDate, idDevices, latitude, longitude, approved);
        }

        public int CloseTaskManagementEmployeesOrMachinesMovements(string idTaskManagementEmployeesOrMachinesMovements, DateTime endDate)
        {
            // Returns 1 when the movement exists and 0 otherwise. Once endDate is set, the
            // movement drops out of the open-movement queries.
            return db.Execute("update taskManagementEmployeesOrMachinesMovements set endDate = @p1 where idTaskManagementEmployeesOrMachinesMovements = @p0", idTaskManagementEmployeesOrMachinesMovements, endDate);
        }
    }
}
