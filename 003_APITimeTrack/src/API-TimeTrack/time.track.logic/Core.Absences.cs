using System;
using System.Data;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    public partial class Core
    {
        // "" when the absence fits in the reason's yearly contingent (hours, 0 for no limit), else why not;
        // wholeDays counts the days of the period at 24 h, onlyApproved counts only the approved absences already taken
        public string CheckReasonsContingent(string idEmployee, string idEmployeesAbsences, string idReasons, DateTime start, DateTime end, bool wholeDays, bool checkContingent, bool onlyApproved)
        {
            DataTable dtReasons = _logic.DbMethods.GetReasons(idReasons);
            if (!checkContingent || dtReasons.Rows.Count == 0 || Convert.ToInt32(dtReasons.Rows[0]["contingent"]) == 0)
                return "";
            double requested = wholeDays ? ((end.Date - start.Date).Days + 1) * 24 : (end - start).TotalHours;
            double taken = _logic.DbMethods.GetEmployeeReasonHoursInYear(idEmployee, idReasons, start, idEmployeesAbsences, onlyApproved);
            return taken + requested > Convert.ToInt32(dtReasons.Rows[0]["contingent"]) ? Resx.ReasonContingentExceeded : "";
        }

        // stores the absence of the period for the reason (in place of idEmployeesAbsences unless it is "-1"); allDay takes whole days;
        // false, with info saying why, when the contingent or an absence already in the period refuses it
        public bool ProcessAbsencesToDB(string idEmployee, DateTime start, DateTime end, string idReasons, string text, bool approved, bool approvedBySystem,
            string idEmployeesAbsences, bool allDay, string document, bool checkOverlap, bool checkContingent, out string info, string idUser, string origin)
        {
            if (allDay)
            {
                start = start.Date;
                end = end.Date.AddDays(1).AddSeconds(-1);
            }
            info = CheckReasonsContingent(idEmployee, idEmployeesAbsences, idReasons, start, end, allDay, checkContingent, false);
            if (info != "")
                return false;
            if (checkOverlap && _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, start, end).Select("idEmployeesAbsences <> '" + idEmployeesAbsences + "'").Length > 0)
            {
                info = Resx.AbsenceAlreadyExistsInPeriod;
                return false;
            }
            if (idEmployeesAbsences != "-1")
                _logic.DbMethods.DelEmployeeAbsences(idEmployeesAbsences);
            TimeSpan duration = end - start;
            _logic.DbMethods.addEmployeeAbsences(idEmployee, start, end, allDay ? 0 : 1, idReasons, text, approved, (int)duration.TotalHours, duration.Minutes, document,
                ref info, approvedBySystem, idUser, origin);
            return info == "";
        }

        public string addException(DateTime date, string idEmployee, string idMoviment, string idExceptionType, int status, string text)
        {
            return _logic.DbMethods.addException(date, idEmployee, idMoviment, idExceptionType, status, text);
        }
    }
}
