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
    }
}
