/*
 * Forwards each call unchanged to one data-access member (dbAuxTables, dbTaskManagement,
 * dbMoviments, dbEmployees, dbSchedules or dbWarnings) and returns that member's result as is.
 * Reads come back as a DataTable and writes as an int. No argument is checked, converted or
 * defaulted here, so empty, null or out-of-range input is handled only by the receiving method.
 * The class keeps no state of its own in these methods and does not require any call order.
 */
using Data;
using System;
using System.Data;


namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// The ids arrive as one unparsed string, so their format and separator are whatever
        /// dbAuxTables.ConfirmCanteenMenuReservations expects.
        /// </summary>
        public int ConfirmCanteenMenuReservations(string listIds)
        {
            return dbAuxTables.ConfirmCanteenMenuReservations(listIds);
        }

        /// <summary>
        /// The integer option is passed through untouched along with the date range. Its meaning is
        /// set by the receiving query, not here.
        /// </summary>
        public DataTable GetCanteenMenuReservationsPlates(string idCanteenMenu, DateTime startDate, DateTime endDate, int option)
        {
            return dbAuxTables.GetCanteenMenuReservationsPlates(idCanteenMenu, startDate, endDate, option);
        }

        /// <summary>
        /// The flag is forwarded as a bool, with no conversion to another form at this layer.
        /// </summary>
        public int UpdateTaskManagementIgnoreToSgm(string idTaskManagement, bool ignoreToSgm)
        {
            return dbTaskManagement.UpdateTaskManagementIgnoreToSgm(idTaskManagement, ignoreToSgm);
        }

        public DataTable GetSectorsTasksAndMovements(string listIdSectors, DateTime startDate, DateTime endDate)
        {
            return dbTaskManagement.GetSectorsTasksAndMovements(listIdSectors, startDate, endDate);
        }

        /// <summary>
        /// All four filters are strings in the same positions as the callee's parameters. Swapping
        /// two of them still compiles but queries with the wrong ids.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idEmployees, string idMachines, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetTaskManagementEmployeesOrMachinesMovements(idEmployees, idMachines, idTaskManagement, idSectors);
        }

        /// <summary>
        /// This read and UpdateMovimentsSentToEticadata below are the only methods here that go
        /// through dbMoviments instead of dbTaskManagement.
        /// </summary>
        public DataTable GetTaskMovementsNotSentToEticadata()
        {
            return dbMoviments.GetTaskMovementsNotSentToEticadata();
        }

        public int UpdateMovimentsSentToEticadata(string listIdMoviments)
        {
            return dbMoviments.UpdateMovimentsSentToEticadata(listIdMoviments);
        }

        /// <summary>
        /// The movement id and the on-break flag go to dbTaskManagement in the same order they
        /// arrive.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string idTaskManagementEmployeesOrMachinesMovements, bool onBreak)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(idTaskManagementEmployeesOrMachinesMovements, onBreak);
        }

        /// <summary>
        /// This method and GetMachinesStartedByEmployees share the same three string filters in the
        /// same order, so a caller can pass identical arguments to both.
        /// </summary>
        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetMachinesOnBreakByEmployees(idEmployees, idTaskManagement, idSectors);
        }

        public DataTable GetMachinesStartedByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetMachinesStartedByEmployees(idEmployees, idTaskManagement, idSectors);
        }

        /// <summary>
        /// Deletes by a single movement id. The int result is returned without being interpreted,
        /// so the caller must read it.
        /// </summary>
        public int DeleteTaskManagementEmployeesOrMachinesMovementsById(string idTaskManagementEmployeesOrMachinesMovements)
        {
            return dbTaskManagement.DeleteTaskManagementEmployeesOrMachinesMovementsById(idTaskManagementEmployeesOrMachinesMovements);
        }

        public DataTable GetTasksInProgressByEmployee(string idEmployee)
        {
            return dbTaskManagement.GetTasksInProgressByEmployee(idEmployee);
        }

        public DataTable GetSectorsByUserAndTask(string idUsers, string idTaskManagement)
        {
            return dbTaskManagement.GetSectorsByUserAndTask(idUsers, idTaskManagement);
        }

        public DataTable GetAllEmployeesByUserAndSector(string idUser, string idSectors)
        {
            return dbEmployees.GetAllEmployeesByUserAndSector(idUser, idSectors);
        }

        public int UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string idTaskManagementEmployeesOrMachinesMovements, bool approved)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(idTaskManagementEmployeesOrMachinesMovements, approved);
        }

        /// <summary>
        /// The DateTime keeps its time part when forwarded, because no rounding to a day happens at
        /// this layer.
        /// </summary>
        public DataTable GetTaskManagementMovementsToApprove(string idEmployees, DateTime date)
        {
            return dbTaskManagement.GetTaskManagementMovementsToApprove(idEmployees, date);
        }

        public DataTable GetAllUsersEnable()
        {
            return dbAuxTables.GetAllUsersEnable();
        }

        /// <summary>
        /// The only method here that routes through dbSchedules.
        /// </summary>
        public DataTable GetWorkResumeMealAllowanceTotal(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbSchedules.GetWorkResumeMealAllowanceTotal(listIdEmployees, startDate, endDate);
        }

        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees)
        {
            return dbTaskManagement.UpdateTaskManagementName(idTaskManagement, name, idEmployees);
        }

        /// <summary>
        /// The parameter name and its value are both plain strings, so any typing of the value is
        /// left to dbEmployees.
        /// </summary>
        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            return dbEmployees.UpdateEmployeeParameter(idEmployees, parameterName, value);
        }

        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            return dbTaskManagement.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployees);
        }

        /// <summary>
        /// The argument order here (flag first, then date) differs from
        /// UpdateTaskManagementIgnoreToSgm (id first, then flag).
        /// </summary>
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date)
        {
            return dbTaskManagement.UpdateTaskManagementActiveByCreatedAt(active, date);
        }

        public DataTable GetTaskEmployeesHours(string idTaskManagement)
        {
            return dbTaskManagement.GetTaskEmployeesHours(idTaskManagement);
        }

        /// <summary>
        /// Takes a single record id, and so does UpdateWarningsDocumentsEmployeesReaded below.
        /// </summary>
        public int UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesDownload(id);
        }

        public int UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesReaded(id);
        }

        public DataTable GetWarningsDocumentsEmployees(string idWarningsDocuments, string idEmployees)
        {
            return dbWarnings.GetWarningsDocumentsEmployees(idWarningsDocuments, idEmployees);
        }

        public DataTable GetWarningsDocumentsEmployeesByWarnings(string listIdWarnings, string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbWarnings.GetWarningsDocumentsEmployeesByWarnings(listIdWarnings, listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// All three dates have the same type, so the compiler cannot catch a swap. The order is
        /// proof date, next proof date, then real proof date.
        /// </summary>
        public int AddEmployeesProofOfLife(string idEmployees, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife)
        {
            return dbEmployees.AddEmployeesProofOfLife(idEmployees, dateProofOfLife, dateNextProofOfLife, dateRealProofOfLife);
        }

        /// <summary>
        /// Takes the proof-of-life record id, not the employee id used by AddEmployeesProofOfLife.
        /// The three dates follow the same order as in that method.
        /// </summary>
        public int UpdateEmployeesProofOfLife(string id, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife)
        {
            return dbEmployees.UpdateEmployeesProofOfLife(id, dateProofOfLife, dateNextProofOfLife, dateRealProofOfLife);
        }

        public int DeleteEmployeesProofOfLife(string id)
        {
            return dbEmployees.DeleteEmployeesProofOfLife(id);
        }

        public DataTable GetEmployeesProofOfLife(string idEmployees)
        {
            return dbEmployees.GetEmployeesProofOfLife(idEmployees);
        }

        /// <summary>
        /// This overload is chosen by its argument types. GetEmployeesProofOfLife("12") resolves to
        /// the string version above, and GetEmployeesProofOfLife(1, start, end) resolves to this
        /// one.
        /// </summary>
        public DataTable GetEmployeesProofOfLife(int status, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeesProofOfLife(status, startDate, endDate);
        }

        public DataTable GetEmployeesProofOfLifeApprochingDate(DateTime dateNextProofOfLife, string idEmployees)
        {
            return dbEmployees.GetEmployeesProofOfLifeApprochingDate(dateNextProofOfLife, idEmployees);
        }

        public DataTable GetEmployeesProofOfLifeTotalByDay(DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeesProofOfLifeTotalByDay(startDate, endDate);
        }

        public DataTable GetEmployeesProofOfLifeByYear()
        {
            return dbEmployees.GetEmployeesProofOfLifeByYear();
        }

        /// <summary>
        /// This method and the two report methods below take the same start and end range and all
        /// query dbEmployees.
        /// </summary>
        public DataTable GetProofOfLifeReportStatistics(DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetProofOfLifeReportStatistics(startDate, endDate);
        }
        public DataTable GetProofOfLifeReport(DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetProofOfLifeReport(startDate, endDate);
        }

        /// <summary>
        /// Same range as GetProofOfLifeReport, with the status added as a third argument and passed
        /// through unchanged.
        /// </summary>
        public DataTable GetProofOfLifeReportEmployees(DateTime startDate, DateTime endDate, int status)
        {
            return dbEmployees.GetProofOfLifeReportEmployees(startDate, endDate, status);
        }
    }
}
