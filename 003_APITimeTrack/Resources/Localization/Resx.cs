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
    }
}
