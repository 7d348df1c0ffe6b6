using System;
using System.Collections.Generic;
using System.Data;

namespace time.track.logic
{
    public partial class Core
    {
        // the employee's schedule on that date (from the profile's month schedule), false when the day has none;
        // isHoliday and isHalfDayHoliday tell whether the date is a holiday, and a half-day one
        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable dtSchedules, out bool isHoliday, out bool isHalfDayHoliday)
        {
            dtSchedules = _logic.DbMethods.GetEmployeeScheduleByDate(idEmployee, date);
            DataTable dtHolidays = _logic.DbMethods.GetHolidays(date, date);
            isHoliday = dtHolidays.Rows.Count > 0;
            isHalfDayHoliday = isHoliday && Convert.ToBoolean(dtHolidays.Rows[0]["halfDay"]);
            return dtSchedules.Rows.Count > 0;
        }

        // a stored movement with a task code starts that task for the employee (and the machines given), unless it is
        // running already; an exit or task stop with the code closes it; code "0" is time without a task
        public void CheckMovementsParameters(string idEmployee, string workCode, DateTime date, string idDevice, string latitude, string longitude, List<string> idMachines, bool approved)
        {
            if (string.IsNullOrEmpty(workCode) || workCode == "0")
                return;
            DataTable dtTask = _logic.DbMethods.GetTaskManagementByCode(workCode);
            DataTable dtMoviment = _logic.DbMethods.GetMoviment(idEmployee, date);
            if (dtTask.Rows.Count == 0 || dtMoviment.Rows.Count == 0)
                return;

            string idTaskManagement = dtTask.Rows[0]["idTaskManagement"].ToString();
            string type = dtMoviment.Rows[0]["movimentType"].ToString();
            DataRow[] running = _logic.DbMethods.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployee).Select("idTaskManagement = '" + idTaskManagement + "'");
            if (type == Oids.oidMovimentsTypeTaskStop || type == Oids.oidMovimentsTypeExitWork || type == Oids.oidMovimentsTypeExitForBreak || type == Oids.oidMovimentsTypeExitExtraHours)
            {
                foreach (DataRow row in running)
                    _logic.DbMethods.CloseTaskManagementEmployeesOrMachinesMovements(row["idTaskManagementEmployeesOrMachinesMovements"].ToString(), date);
            }
            else if (running.Length == 0)
            {
                _logic.DbMethods.AddTaskManagementEmployeesOrMachinesMovements(idTaskManagement, idEmployee, "", date, idDevice, latitude, longitude, approved);
                foreach (string idMachine in idMachines ?? new List<string>())
                    _logic.DbMethods.AddTaskManagementEmployeesOrMachinesMovements(idTaskManagement, idEmployee, idMachine, date, idDevice, latitude, longitude, approved);
            }
        }
    }
}
