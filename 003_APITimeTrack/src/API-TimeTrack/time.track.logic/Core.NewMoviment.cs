using System;
using System.Data;

namespace time.track.logic
{
    public partial class Core
    {
        // a device event of the employee (enrollNumber: the employee's number) on the day [start, end]. Its type is its place among
        // the day's time movements: the first an entry, an exit followed by nothing (or by extra hours) the exit, the others exits to
        // and entries from breaks; entries after the scheduled exit are extra hours, until their exit. A new event is kept in the
        // movements log and stored through addMove, unless another movement is within TimeBetweenMovs; when recalculating, the
        // stored movement's type is corrected.
        public string NewMoviment(string idDevice, int verifyMethod, DateTime date, int enrollNumber, int attState, bool fromLog, string workCode, bool recalculate,
            int tnaEvent, string idEmployee, string name, DateTime dateDay, DateTime start, DateTime end)
        {
            DataTable dtMoviment = recalculate ? _logic.DbMethods.GetMoviment(idEmployee, date) : null;
            if (recalculate && (dtMoviment.Rows.Count == 0 || (workCode != "0" && workCode != "") || !Convert.ToBoolean(dtMoviment.Rows[0]["checkWorkSchedule"])))
                return "-1";

            string idSchedule = Oids.oidSchedules;
            DateTime? scheduleEnd = null;
            if (HasEmployeeSchedule(idEmployee, dateDay, out DataTable dtSchedules, out _, out _) && dtSchedules.Rows[0]["idSchedules"].ToString() != Oids.oidSchedules)
            {
                var schedule = new Schedules(_logic, dtSchedules.Rows[0]["idSchedules"].ToString());
                idSchedule = schedule.IdSchedules;
                scheduleEnd = dateDay.Date + schedule.ExitHour.TimeOfDay + schedule.StopExitHour.TimeOfDay;
                if (scheduleEnd < start) scheduleEnd = scheduleEnd.Value.AddDays(1);
            }

            DataTable dtDay = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, start, end, false);
            int position = 0;
            foreach (DataRow row in dtDay.Rows)
            {
                if (Convert.ToDateTime(row["date"]) < date) position++;
            }
            int next = position + (recalculate ? 1 : 0);
            DateTime? nextDate = next < dtDay.Rows.Count ? Convert.ToDateTime(dtDay.Rows[next]["date"]) : (DateTime?)null;
            string previousType = position > 0 ? dtDay.Rows[position - 1]["movimentType"].ToString() : "";

            string type;
            DataTable dtDevice = _logic.DbMethods.getDevicesById(idDevice);
            if (dtDevice.Rows.Count > 0 && !Convert.ToBoolean(dtDevice.Rows[0]["isTimeDevice"]))
                type = Oids.oidMovimentsTypeAccessAllowed;
            else if (position % 2 == 0)
                type = position == 0 ? Oids.oidMovimentsTypeEntryWork : date > scheduleEnd ? Oids.oidMovimentsTypeEntryExtraHours : Oids.oidMovimentsTypeEntryAfterBreak;
            else if (previousType == Oids.oidMovimentsTypeEntryExtraHours)
                type = Oids.oidMovimentsTypeExitExtraHours;
            else
                type = nextDate == null || nextDate > scheduleEnd ? Oids.oidMovimentsTypeExitWork : Oids.oidMovimentsTypeExitForBreak;

            if (recalculate)
            {
                DataRow row = dtMoviment.Rows[0];
                if (row["movimentType"].ToString() != type)
                    _logic.DbMethods.updateMovimentInsertType(row["idMoviments"].ToString(), Convert.ToInt32(row["insertType"]), true, Convert.ToBoolean(row["checkAccess"]), type);
                return row["idMoviments"].ToString();
            }
            if (!fromLog && !IsDuplicatedMovimentLog(date, idEmployee))
                _logic.DbMethods.addMovimentLog(date, idEmployee, idDevice, enrollNumber, verifyMethod, attState, workCode);
            DataTable lastMov = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployee, date.AddSeconds(-_logic.Parameters.TimeBetweenMovs), date, false, date);
            if (IgnoreMinInterval(idEmployee, date, new DataView(lastMov, "", "date desc", DataViewRowState.CurrentRows).ToTable()))
                return "-1";
            return addMove(date, idEmployee, name, idSchedule, type, idDevice, "", "NewMoviment " + enrollNumber + " " + name + " " + date.ToString("yyyy-MM-dd HH:mm:ss"), workCode, tnaEvent);
        }
    }
}
