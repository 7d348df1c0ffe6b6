using System.Globalization;
using System.Resources;

namespace time.track.logic.Resources.Localization
{
    // the texts of Resx.resx (Portuguese) and Resx.en.resx, for the UI culture or Culture when set
    public class Resx
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("time.track.logic.Resources.Localization.Resx", typeof(Resx).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Login => ResourceManager.GetString("Login", Culture);
        public static string Username => ResourceManager.GetString("Username", Culture);
        public static string Password => ResourceManager.GetString("Password", Culture);
        public static string Enter => ResourceManager.GetString("Enter", Culture);
        public static string InvalidUsernameOrPassword => ResourceManager.GetString("InvalidUsernameOrPassword", Culture);
        public static string SessionExpired => ResourceManager.GetString("SessionExpired", Culture);
        public static string SessionEnded => ResourceManager.GetString("SessionEnded", Culture);
        public static string Dashboard => ResourceManager.GetString("Dashboard", Culture);
        public static string Configurations => ResourceManager.GetString("Configurations", Culture);
        public static string Splitter => ResourceManager.GetString("Splitter", Culture);
        public static string Coordinates => ResourceManager.GetString("Coordinates", Culture);
        public static string CoordinatesNotValid => ResourceManager.GetString("CoordinatesNotValid", Culture);
        public static string Name => ResourceManager.GetString("Name", Culture);
        public static string PleaseFillOutTheFieldOfAssignmentName => ResourceManager.GetString("PleaseFillOutTheFieldOfAssignmentName", Culture);
        public static string Radius => ResourceManager.GetString("Radius", Culture);
        public static string Return => ResourceManager.GetString("Return", Culture);
        public static string Save => ResourceManager.GetString("Save", Culture);
        public static string Tasks => ResourceManager.GetString("Tasks", Culture);
        public static string YouAreNotAllowedToAccessThisPage => ResourceManager.GetString("YouAreNotAllowedToAccessThisPage", Culture);
        public static string Zones => ResourceManager.GetString("Zones", Culture);
        public static string ZonesAddingError => ResourceManager.GetString("ZonesAddingError", Culture);
        public static string ZonesAddingSuccess => ResourceManager.GetString("ZonesAddingSuccess", Culture);
        public static string ZonesUpdatingError => ResourceManager.GetString("ZonesUpdatingError", Culture);
        public static string ZonesUpdatingSuccess => ResourceManager.GetString("ZonesUpdatingSuccess", Culture);
        public static string BreakType => ResourceManager.GetString("BreakType", Culture);
        public static string ChangeZone => ResourceManager.GetString("ChangeZone", Culture);
        public static string ChangedField => ResourceManager.GetString("ChangedField", Culture);
        public static string Consult => ResourceManager.GetString("Consult", Culture);
        public static string NewZone => ResourceManager.GetString("NewZone", Culture);
        public static string ViewPage => ResourceManager.GetString("ViewPage", Culture);
        public static string ActualPosition => ResourceManager.GetString("ActualPosition", Culture);
        public static string AlreadyHaveAMovementWithinTheGracePeriod => ResourceManager.GetString("AlreadyHaveAMovementWithinTheGracePeriod", Culture);
        public static string EntryBreak => ResourceManager.GetString("EntryBreak", Culture);
        public static string EntryWork => ResourceManager.GetString("EntryWork", Culture);
        public static string ErrorAddingMovement => ResourceManager.GetString("ErrorAddingMovement", Culture);
        public static string ExitToPause => ResourceManager.GetString("ExitToPause", Culture);
        public static string ExitWork => ResourceManager.GetString("ExitWork", Culture);
        public static string NeedToBeInZoneForMovimentsBeAccepted => ResourceManager.GetString("NeedToBeInZoneForMovimentsBeAccepted", Culture);
        public static string NotAllowPortalMovement => ResourceManager.GetString("NotAllowPortalMovement", Culture);
        public static string Refresh => ResourceManager.GetString("Refresh", Culture);
        public static string SendPosition => ResourceManager.GetString("SendPosition", Culture);
        public static string SuccessfullyAddedMovement => ResourceManager.GetString("SuccessfullyAddedMovement", Culture);
        public static string TaskCode => ResourceManager.GetString("TaskCode", Culture);
        public static string TaskNotInZone => ResourceManager.GetString("TaskNotInZone", Culture);
        public static string ThisLicenseHasReachedTheLimitOfAllowedMovesCanNotAddMore => ResourceManager.GetString("ThisLicenseHasReachedTheLimitOfAllowedMovesCanNotAddMore", Culture);
        public static string Time => ResourceManager.GetString("Time", Culture);
        public static string AddMovementPanel => ResourceManager.GetString("AddMovementPanel", Culture);
        public static string Abbreviation => ResourceManager.GetString("Abbreviation", Culture);
        public static string ActiveM => ResourceManager.GetString("ActiveM", Culture);
        public static string Code => ResourceManager.GetString("Code", Culture);
        public static string DailyPlanChanged => ResourceManager.GetString("DailyPlanChanged", Culture);
        public static string DailyPlanCreated => ResourceManager.GetString("DailyPlanCreated", Culture);
        public static string Daybefore => ResourceManager.GetString("Daybefore", Culture);
        public static string EntryHour => ResourceManager.GetString("EntryHour", Culture);
        public static string ExemptOfSchedule => ResourceManager.GetString("ExemptOfSchedule", Culture);
        public static string ExemptOfWeeklySchedule => ResourceManager.GetString("ExemptOfWeeklySchedule", Culture);
        public static string ExitHour => ResourceManager.GetString("ExitHour", Culture);
        public static string FixPeriod => ResourceManager.GetString("FixPeriod", Culture);
        public static string FixPeriod2 => ResourceManager.GetString("FixPeriod2", Culture);
        public static string FixPeriod2Begin => ResourceManager.GetString("FixPeriod2Begin", Culture);
        public static string FixPeriod2End => ResourceManager.GetString("FixPeriod2End", Culture);
        public static string FixPeriodBegin => ResourceManager.GetString("FixPeriodBegin", Culture);
        public static string FixPeriodEnd => ResourceManager.GetString("FixPeriodEnd", Culture);
        public static string IgnoreBreakHours => ResourceManager.GetString("IgnoreBreakHours", Culture);
        public static string MaximumOfEmployees => ResourceManager.GetString("MaximumOfEmployees", Culture);
        public static string MinimumOfEmployees => ResourceManager.GetString("MinimumOfEmployees", Culture);
        public static string PauseIsentTime => ResourceManager.GetString("PauseIsentTime", Culture);
        public static string TextColor => ResourceManager.GetString("TextColor", Culture);
        public static string TheDayShiftTime => ResourceManager.GetString("TheDayShiftTime", Culture);
        public static string TimeColor => ResourceManager.GetString("TimeColor", Culture);
        public static string ToleranceAfterIn => ResourceManager.GetString("ToleranceAfterIn", Culture);
        public static string ToleranceAfterOut => ResourceManager.GetString("ToleranceAfterOut", Culture);
        public static string ToleranceBeforeIn => ResourceManager.GetString("ToleranceBeforeIn", Culture);
        public static string ToleranceBeforeOut => ResourceManager.GetString("ToleranceBeforeOut", Culture);
        public static string ToleranceWeekIsento => ResourceManager.GetString("ToleranceWeekIsento", Culture);
        public static string WeeklyWorkingHours => ResourceManager.GetString("WeeklyWorkingHours", Culture);
        public static string WorkHours => ResourceManager.GetString("WorkHours", Culture);
        public static string availableToAllDepartments => ResourceManager.GetString("availableToAllDepartments", Culture);
        public static string DailyPlanChangedSuccessfully => ResourceManager.GetString("DailyPlanChangedSuccessfully", Culture);
        public static string DailyPlanSuccessfullyAdded => ResourceManager.GetString("DailyPlanSuccessfullyAdded", Culture);
        public static string ErrorAddingBreak => ResourceManager.GetString("ErrorAddingBreak", Culture);
        public static string ErrorAddingPlanDiary => ResourceManager.GetString("ErrorAddingPlanDiary", Culture);
        public static string ErrorChangingPlanDiary => ResourceManager.GetString("ErrorChangingPlanDiary", Culture);
        public static string PleaseEnterTheNameOfThePlanTime => ResourceManager.GetString("PleaseEnterTheNameOfThePlanTime", Culture);
        public static string TheRangeStartTimeCanNotBeEqualToTheEndTime => ResourceManager.GetString("TheRangeStartTimeCanNotBeEqualToTheEndTime", Culture);
        public static string Schedules => ResourceManager.GetString("Schedules", Culture);
        public static string NewDailyPlan => ResourceManager.GetString("NewDailyPlan", Culture);
        public static string Breaks => ResourceManager.GetString("Breaks", Culture);
        public static string Duration => ResourceManager.GetString("Duration", Culture);
        public static string Tolerance => ResourceManager.GetString("Tolerance", Culture);
        public static string CountToRemoveLunchHour => ResourceManager.GetString("CountToRemoveLunchHour", Culture);
        public static string ProccessTimeAndMovs => ResourceManager.GetString("ProccessTimeAndMovs", Culture);
        public static string AddBreak => ResourceManager.GetString("AddBreak", Culture);
        public static string Departments => ResourceManager.GetString("Departments", Culture);
        public static string NotDiscount => ResourceManager.GetString("NotDiscount", Culture);
        public static string RestWeek => ResourceManager.GetString("RestWeek", Culture);
        public static string RestRequired => ResourceManager.GetString("RestRequired", Culture);
        public static string MonthIsento => ResourceManager.GetString("MonthIsento", Culture);
        public static string MinMonthWorkHours => ResourceManager.GetString("MinMonthWorkHours", Culture);
        public static string ToleranceMonthIsento => ResourceManager.GetString("ToleranceMonthIsento", Culture);
        public static string CountAsNightHours => ResourceManager.GetString("CountAsNightHours", Culture);
        public static string Delete => ResourceManager.GetString("Delete", Culture);
        public static string ReasonContingentExceeded => ResourceManager.GetString("ReasonContingentExceeded", Culture);
        public static string AbsenceAlreadyExistsInPeriod => ResourceManager.GetString("AbsenceAlreadyExistsInPeriod", Culture);
    }
}
