using System;
using System.Data;
using System.Globalization;
using System.Linq;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    // the auxiliary tables, read when asked for
    public class AllAuxTab
    {
        private readonly DataLayer.DataLayer dbMethods;

        public AllAuxTab(DataLayer.DataLayer dbMethods)
        {
            this.dbMethods = dbMethods;
        }

        public DataTable Profiles => dbMethods.GetProfiles();
    }

    public class UserAutentication
    {
        public string IdUser { get; set; }
    }

    // the global parameters: each row (name, value) of the parameters table sets the property of that name
    public class Parameters
    {
        // the time zone id of the movements' clock
        public string GmtTime { get; set; }

        // seconds around a movement in which another one is refused
        public int TimeBetweenMovs { get; set; }

        public bool NeedToBeInZoneForMovimentsBeAccepted { get; set; }

        public bool RequiredApprovalMovementsOutsideSchedule { get; set; }

        // seconds around an access movement in which time movements become access ones
        public int TimeBetweenAccessMovs { get; set; }

        public bool AccessTimeMovimentWithWorkCode { get; set; }

        public bool GenerateExceptionsOnExtraHours { get; set; }

        public bool IgnoreSecondsOfMovements { get; set; }

        public bool AbsenceInNotApprove { get; set; }

        public bool AutomaticApproveSystemFaults { get; set; }

        // the work resume and its extra hours
        public bool AbsenceInNotFullWork { get; set; }
        public bool AddAbsenceIfBreakLongerThanDuration { get; set; }
        public bool AddAbsenceIfNoBreakMovements { get; set; }
        public bool AddAbsencesAndExtraHoursInExemptSchedules { get; set; }
        public bool AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours { get; set; }
        public bool ApprovalExtraHoursRequired { get; set; }
        public bool BreakCountToLateTime { get; set; }
        public bool CompensatoryBreakCalculatedThroughRestHoursBetweenShifts { get; set; }
        public bool DiscountOneHourDinnerAfter20h { get; set; }
        public bool ExtraHoursDiscountTolerancePeriod { get; set; }
        public bool ExtraHoursOnHolidaysGoesNormal { get; set; }
        public bool ExtraHoursOnSaturdayGoesNormal { get; set; }
        public bool ExtraHoursOnSundayGoesNormal { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExit { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExitBreaks { get; set; }
        public bool FaultInCaseOfMissingFixedSchedule { get; set; }
        public bool FullEffectiveHours { get; set; }
        public bool HiddeExtraHours { get; set; }
        public bool HolidayAsNormalDayIfEmployeeHasSchedule { get; set; }
        public bool HourPackageNotCountNightWork { get; set; }
        public bool HourPackageShowExtraHours { get; set; }
        public bool IgnoreExtraHours { get; set; }
        public bool RoundExtraHours { get; set; }
        public bool RoundExtraHoursUp { get; set; }
        public bool RoundParamExtraHours { get; set; }
        public bool TimeBeforeOrAfterScheduleAsDayOff { get; set; }
        public bool ToleranceCountToLateEntry { get; set; }
        public bool UseHourPackage { get; set; }
        public bool VacationsDifferentColorsWhenMovements { get; set; }

        // hours
        public int MaxExtraHoursWorkDays { get; set; }
        public int MaxExtraHoursNotWorkDays { get; set; }
        public int MaxExtraHoursWeek { get; set; }
        public int MaxExtraHoursMonth { get; set; }
        public int MaxExtraHoursYear { get; set; }

        // minutes
        public int MaxLateMonth { get; set; }
        public int MinExtraHoursWorkDays { get; set; }
        public int ValueToDiscountFromExtraHours { get; set; }
        public int MaxAbsencesWorkDays { get; set; }
        public int ToleranceNightWork { get; set; }
        public int MinimumWokTimeToCountMeal { get; set; }
        public int MinimumWokTimeOnDayOffToCountMeal { get; set; }
        public double MinTimeForExtraHours { get; set; }

        // the night window of the extra hours
        public DateTime ExtraHourNightShift { get; set; }
        public DateTime ExtraHourNightShiftEnd { get; set; }

        // the days the hour package is used on: "1" (Sunday) to "7", "8" holidays
        public string HourPackageDayToUse { get; set; } = "";

        // colours of the work resume
        public string VacationsBackColorWhenMovements { get; set; } = "";
        public string VacationsTextColorWhenMovements { get; set; } = "";
        public string VacationsBackColor { get; set; } = "";
        public string VacationsTextColor { get; set; } = "";
        public string HolidaysBackColor { get; set; } = "";
        public string HolidaysTextColor { get; set; } = "";
        public string WeekendsBackColor { get; set; } = "";
        public string WeekendsTextColor { get; set; } = "";
        public string ExceptionsBackColor { get; set; } = "";
        public string ExceptionsTextColor { get; set; } = "";
        public string ApprovalsBackColor { get; set; } = "";
        public string ApprovalsTextColor { get; set; } = "";

        // the months' names in the user's language, January first
        public string[] Months => CultureInfo.CurrentUICulture.DateTimeFormat.MonthNames.Take(12).ToArray();

        // from ten years ago to ten years ahead: the current year at index 10
        public string[] Years => Enumerable.Range(DateTime.Now.Year - 10, 21).Select(year => year.ToString()).ToArray();

        // what a schedule is applied to in a month: every day, working days, weekend, working days of alternate weeks
        // from the first and from the second, then each day of the week from Monday
        public string[] SchedulesOperations => new[] { Resx.AllDays, Resx.WorkingDays, Resx.Weekend, Resx.AlternateWeeksFromOdd, Resx.AlternateWeeksFromEven,
            Resx.Monday, Resx.Tuesday, Resx.Wednesday, Resx.Thursday, Resx.Friday, Resx.Saturday, Resx.Sunday };

        public AllAuxTab AllAuxTab { get; set; }

        // the user the library acts for: the administrator unless the caller logs another one in
        public UserAutentication UserAutentication { get; } = new UserAutentication { IdUser = Oids.oidUsers };

        public Parameters(DataTable parameters)
        {
            foreach (DataRow row in parameters.Rows)
            {
                var property = GetType().GetProperty(row["name"].ToString());
                if (property != null && property.CanWrite)
                    property.SetValue(this, ConvertValue(row["value"].ToString(), property.PropertyType));
            }
        }

        // "1" or "true"
        public bool ConvertStringToBoolean(string value)
        {
            return (bool)ConvertValue(value, typeof(bool));
        }

        // the value of a parameter row (name, value), global or an employee's, as a flag: "1" or "true"
        public bool ConvertToBolean(DataRow row)
        {
            return (bool)ConvertValue(row["value"].ToString(), typeof(bool));
        }

        private static object ConvertValue(string value, Type type)
        {
            if (type == typeof(bool))
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
