/*
 * Calls DataLayer query and update methods directly, without the web form, against rows each test
 * seeds with raw SQL. Each seed is an insert with RETURNING whose new id is passed on as a string,
 * the form the data-layer methods take ids in. Update methods are checked through the number of
 * rows they affect. Queries are checked by row counts and by single column values, with counts
 * from the database compared as long and hours and money as decimal.
 */
using System;
using System.Data;
using Xunit;

namespace TimeTrack.Tests
{
    public class DataLayerTests
    {
        private static readonly Data.dbHelper Db = PortalClient.Db;
        private readonly DataLayer.DataLayer data = PortalClient.Logic.DbMethods;

        /// <summary>
        /// Returns the id produced by the statement's RETURNING clause, converted to string.
        /// </summary>
        private static string Insert(string sql, params object[] values) => Db.Scalar(sql, values).ToString();

        /// <summary>
        /// The employee's name is built in SQL from the number. Passing no idSectors leaves the
        /// employee without a sector, which decides whether sector-filtered queries find it.
        /// </summary>
        private static string Employee(int number, string idSectors = null) =>
            Insert("insert into employees (number, name, idSectors) values (@p0, 'Empregado ' || @p0, @p1) returning idEmployees", number, idSectors);

        [Fact]
        public void CanteenReservationsAreConfirmedAndCountedPerPlate()
        {
            string menu = Insert("insert into canteenMenu (date, name) values ('2026-03-02', 'Almoço') returning idCanteenMenu");
            string fish = Insert("insert into canteenMenuPlates (idCanteenMenu, name) values (@p0, 'Peixe') returning idCanteenMenuPlates", menu);
            string meat = Insert("insert into canteenMenuPlates (idCanteenMenu, name) values (@p0, 'Carne') returning idCanteenMenuPlates", menu);
            string employee = Employee(101);
            // r1 and r2 are two fish reservations inside the range. The meat reservation on
            // 2026-03-09 falls outside the 03-01 to 03-03 window used below.
            string r1 = Insert("insert into canteenMenuReservations (idCanteenMenuPlates, idEmployees, date) values (@p0, @p1, '2026-03-02 12:00') returning idCanteenMenuReservations", fish, employee);
            string r2 = Insert("insert into canteenMenuReservations (idCanteenMenuPlates, idEmployees, date) values (@p0, @p1, '2026-03-02 12:00') returning idCanteenMenuReservations", fish, employee);
            Insert("insert into canteenMenuReservations (idCanteenMenuPlates, idEmployees, date) values (@p0, @p1, '2026-03-09 12:00') returning idCanteenMenuReservations", meat, employee);

            // The result is the number of reservations updated: one for the single id.
            Assert.Equal(1, data.ConfirmCanteenMenuReservations(r1));
            DateTime from = new DateTime(2026, 3, 1), to = new DateTime(2026, 3, 3);
            DataTable all = data.GetCanteenMenuReservationsPlates(menu, from, to, 0);
            // Rows come sorted by plate name. Carne shows 0 because its only reservation lies
            // outside the dates, and Peixe counts both of its reservations under filter 0.
            Assert.Equal(new object[] { "Carne", 0L, "Peixe", 2L }, new[] { all.Rows[0]["name"], all.Rows[0]["reservations"], all.Rows[1]["name"], all.Rows[1]["reservations"] });
            // With only r1 confirmed, filters 1 and 2 each count a single fish reservation.
            Assert.Equal(1L, data.GetCanteenMenuReservationsPlates(menu, from, to, 1).Rows[1]["reservations"]);
            Assert.Equal(1L, data.GetCanteenMenuReservationsPlates(menu, from, to, 2).Rows[1]["reservations"]);
            // The argument takes a comma-separated id list. The count is 2 even though r1 was
            // already confirmed.
            Assert.Equal(2, data.ConfirmCanteenMenuReservations(r1 + "," + r2));
        }

        [Fact]
        public void TaskMovementsOfEmployeesAndMachinesByState()
        {
            string sector = Insert("insert into sectors (name) values ('Pintura') returning idSectors");
            // Links the sector to the logged-in user, so queries filtered by that user and sector
            // can find it.
            Db.Execute("insert into usersSectors values (@p0, @p1)", time.track.logic.Oids.oidUsers, sector);
            string task = Insert("insert into taskManagement (code, name, createdAt) values ('T1', 'Lixar', '2020-01-01') returning idTaskManagement");
            Db.Execute("insert into taskManagementSectors values (@p0, @p1)", task, sector);
            string machine = Insert("insert into machines (name, idSectors) values ('Cabine', @p0) returning idMachines", sector);
            string employee = Employee(102, sector);
            // own has no machine and is not approved. onMachine runs on the Cabine machine. The
            // third movement is closed on 2026-03-01 after 1.5 h.
            string own = Insert("insert into taskManagementEmployeesOrMachinesMovements (idTaskManagement, idEmployees, idSectors, startDate, approved) values (@p0, @p1, @p2, '2026-03-02 08:00', false) returning idTaskManagementEmployeesOrMachinesMovements", task, employee, sector);
            string onMachine = Insert("insert into taskManagementEmployeesOrMachinesMovements (idTaskManagement, idEmployees, idMachines, idSectors, startDate) values (@p0, @p1, @p2, @p3, '2026-03-02 08:05') returning idTaskManagementEmployeesOrMachinesMovements", task, employee, machine, sector);
            Insert("insert into taskManagementEmployeesOrMachinesMovements (idTaskManagement, idEmployees, idSectors, startDate, endDate) values (@p0, @p1, @p2, '2026-03-01 08:00', '2026-03-01 09:30') returning idTaskManagementEmployeesOrMachinesMovements", task, employee, sector);

            Assert.Equal(own, data.GetTasksInProgressByEmployee(employee).Rows[0]["idTaskManagementEmployeesOrMachinesMovements"]);
            // Two rows, matching the two movements that have no endDate.
            Assert.Equal(2, data.GetEmployeesOrMachinesRunningByEmployeeToClose(employee).Rows.Count);
            Assert.Equal(own, data.GetTaskManagementMovementsToApprove(employee, new DateTime(2026, 3, 2)).Rows[0]["idTaskManagementEmployeesOrMachinesMovements"]);
            // Approving own leaves nothing to approve on 2026-03-02 in the next check.
            Assert.Equal(1, data.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(own, true));
            Assert.Equal(0, data.GetTaskManagementMovementsToApprove(employee, new DateTime(2026, 3, 2)).Rows.Count);

            Assert.Single(data.GetMachinesStartedByEmployees(employee, task, "").Rows);
            // Putting the machine movement on break moves it from the started list to the on-break
            // list.
            data.UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(onMachine, true);
            Assert.Empty(data.GetMachinesStartedByEmployees(employee, task, "").Rows);
            Assert.Equal("Cabine", data.GetMachinesOnBreakByEmployees(employee, "", sector).Rows[0]["machineName"]);

            // Empty strings leave the other filters unset, so only the machine filters the
            // movements.
            Assert.Single(data.GetTaskManagementEmployeesOrMachinesMovements("", machine, "", "").Rows);
            // Both 03-02 movements fall in the range; the 03-01 one does not.
            Assert.Equal(2, data.GetSectorsTasksAndMovements(sector, new DateTime(2026, 3, 2), new DateTime(2026, 3, 3)).Rows.Count);
            Assert.Equal("Pintura", data.GetSectorsByUserAndTask(time.track.logic.Oids.oidUsers, task).Rows[0]["name"]);
            // 1.5 is 09:30 minus 08:00, from the only movement with both a start and an end date.
            Assert.Equal(1.5m, data.GetTaskEmployeesHours(task).Rows[0]["hours"]);

            // The rename also records the employee, which appears as idEmployees in the check
            // below.
            Assert.Equal(1, data.UpdateTaskManagementName(task, "Lixar e polir", employee));
            Assert.Equal(1, data.UpdateTaskManagementIgnoreToSgm(task, true));
            // Deactivates tasks created before 2021-01-01, which includes this task created on
            // 2020-01-01.
            data.UpdateTaskManagementActiveByCreatedAt(false, new DateTime(2021, 1, 1));
            // ItemArray follows the select's column order: name, idEmployees, ignoreToSgm, active.
            Assert.Equal(new object[] { "Lixar e polir", employee, true, false }, Db.Fill("select name, idEmployees, ignoreToSgm, active from taskManagement where idTaskManagement = @p0", task).Rows[0].ItemArray);
            Assert.Equal(1, data.DeleteTaskManagementEmployeesOrMachinesMovementsById(onMachine));
        }

        [Fact]
        public void TaskMovementsAreSentToEticadataOnce()
        {
            string employee = Employee(103);
            // Only withTask has a non-empty workCode; the others have none or an empty one.
            string withTask = Insert("insert into moviments (date, idEmployees, movimentType, workCode) values ('2026-03-02 08:00', @p0, @p1, '77') returning idMoviments", employee, time.track.logic.Oids.oidMovimentsTypeTaskStart);
            string withoutTask = Insert("insert into moviments (date, idEmployees, movimentType) values ('2026-03-02 09:00', @p0, @p1) returning idMoviments", employee, time.track.logic.Oids.oidMovimentsTypeEntryWork);
            string emptyCode = Insert("insert into moviments (date, idEmployees, movimentType, workCode) values ('2026-03-02 10:00', @p0, @p1, '') returning idMoviments", employee, time.track.logic.Oids.oidMovimentsTypeExitWork);

            Assert.Contains(withTask, Ids(data.GetTaskMovementsNotSentToEticadata(), "idMoviments"));
            Assert.DoesNotContain(withoutTask, Ids(data.GetTaskMovementsNotSentToEticadata(), "idMoviments"));
            Assert.DoesNotContain(emptyCode, Ids(data.GetTaskMovementsNotSentToEticadata(), "idMoviments"));
            // Once marked as sent, the movement drops out of the not-sent list, so it is delivered
            // once.
            Assert.Equal(1, data.UpdateMovimentsSentToEticadata(withTask));
            Assert.DoesNotContain(withTask, Ids(data.GetTaskMovementsNotSentToEticadata(), "idMoviments"));
        }

        /// <summary>
        /// Collects one column as invariant-culture strings, so numeric ids can be compared with
        /// the string ids from Insert.
        /// </summary>
        private static string[] Ids(DataTable table, string column)
        {
            var ids = new string[table.Rows.Count];
            for (int i = 0; i < ids.Length; i++) ids[i] = Convert.ToString(table.Rows[i][column], System.Globalization.CultureInfo.InvariantCulture);
            return ids;
        }

        [Fact]
        public void WarningDocumentsAreReadAndDownloaded()
        {
            string employee = Employee(104);
            string document = Insert("insert into warningsDocuments (name, date) values ('Regulamento', '2026-02-10') returning idWarningsDocuments");
            string given = Insert("insert into warningsDocumentsEmployees (idWarningsDocuments, idEmployees) values (@p0, @p1) returning idWarningsDocumentsEmployees", document, employee);

            // Both updates return 1 affected row, and the query below reads both flags as true.
            Assert.Equal(1, data.UpdateWarningsDocumentsEmployeesReaded(given));
            Assert.Equal(1, data.UpdateWarningsDocumentsEmployeesDownload(given));
            DataRow row = data.GetWarningsDocumentsEmployees(document, "").Rows[0];
            Assert.Equal(new object[] { true, true, "Regulamento" }, new[] { row["readed"], row["download"], row["document"] });
            // The document date 2026-02-10 falls inside the February range and outside the March
            // one.
            Assert.Single(data.GetWarningsDocumentsEmployeesByWarnings(document, employee, new DateTime(2026, 2, 1), new DateTime(2026, 2, 28)).Rows);
            Assert.Empty(data.GetWarningsDocumentsEmployeesByWarnings(document, employee, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)).Rows);
        }

        [Fact]
        public void ProofOfLifeIsKeptAndReported()
        {
            string employee = Employee(105);
            DateTime due = new DateTime(2025, 6, 1), next = new DateTime(2026, 6, 1);
            // Returns 1 for the stored row. The report for the due date finds it before any
            // update.
            Assert.Equal(1, data.AddEmployeesProofOfLife(employee, due, next, DateTime.MinValue));
            string id = data.GetEmployeesProofOfLife(employee).Rows[0]["idEmployeesProofOfLife"].ToString();
            Assert.Single(data.GetProofOfLifeReportEmployees(due, due, 0).Rows);

            // After the update with 2025-06-10 as its last date, the row's status reads 2. That
            // status and date are what the next queries filter on.
            Assert.Equal(1, data.UpdateEmployeesProofOfLife(id, due, next, new DateTime(2025, 6, 10)));
            Assert.Equal(2, data.GetEmployeesProofOfLife(employee).Rows[0]["status"]);
            Assert.Single(data.GetEmployeesProofOfLife(2, due, due).Rows);
            // The next date 2026-06-01 is found with a reference of 2026-06-30, not with
            // 2026-05-01.
            Assert.Single(data.GetEmployeesProofOfLifeApprochingDate(new DateTime(2026, 6, 30), employee).Rows);
            Assert.Empty(data.GetEmployeesProofOfLifeApprochingDate(new DateTime(2026, 5, 1), employee).Rows);
            // Counts one row on the day 2025-06-10 given to the update.
            Assert.Equal(1L, data.GetEmployeesProofOfLifeTotalByDay(new DateTime(2025, 6, 10), new DateTime(2025, 6, 11)).Rows[0]["total"]);
            // DataTable.Select picks the 2025 row out of the per-year rows in memory.
            Assert.Equal(2025, data.GetEmployeesProofOfLifeByYear().Select("year = 2025")[0]["year"]);
            Assert.Equal(2, data.GetProofOfLifeReportStatistics(due, due).Rows[0]["status"]);
            Assert.Equal(105, data.GetProofOfLifeReport(due, due).Rows[0]["number"]);
            Assert.Equal(1, data.DeleteEmployeesProofOfLife(id));
        }

        [Fact]
        public void EmployeesUsersParametersAndMealAllowance()
        {
            string sector = Insert("insert into sectors (name) values ('Armazém') returning idSectors");
            Db.Execute("insert into usersSectors values (@p0, @p1)", time.track.logic.Oids.oidUsers, sector);
            string employee = Employee(106, sector);
            // Employee 107 has no sector, so only employee 106 belongs in the user-and-sector
            // list.
            Employee(107);
            Assert.Equal(employee, data.GetAllEmployeesByUserAndSector(time.track.logic.Oids.oidUsers, sector).Rows[0]["idEmployees"]);

            data.UpdateEmployeeParameter(employee, "allowDrag", "1");
            // After setting allowDrag twice, string_agg must return just "0". "1,0" would mean the
            // second call added a row instead of replacing the value.
            data.UpdateEmployeeParameter(employee, "allowDrag", "0");
            Assert.Equal("0", Db.Scalar("select string_agg(value, ',') from employeesParameters where idEmployees = @p0", employee));

            // The admin user is expected among the enabled users.
            Assert.Contains("admin", Ids(data.GetAllUsersEnable(), "username"));

            Db.Execute("insert into workResume (idEmployees, date, mealAllowance) values (@p0, '2026-03-02', 6.0), (@p0, '2026-03-03', 6.0), (@p0, '2026-04-01', 6.0)", employee);
            // The two March rows of 6.0 sum to 12.0; the April row is outside the range.
            Assert.Equal(12.0m, data.GetWorkResumeMealAllowanceTotal(employee, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)).Rows[0]["mealAllowance"]);
        }
    }
}
