/*
 * Drives the running portal through PortalClient to test the login page. A correct administrator
 * login must land on the dashboard, record the login in accessLog and leave the password stored as
 * a crypt hash. A wrong password must keep the browser on the login page without opening a
 * session.
 */
using Xunit;

namespace TimeTrack.Tests
{
    public class LoginTests
    {
        [Fact]
        public void AdministratorLogsInAndOpensThePortalPages()
        {
            var portal = new PortalClient();
            portal.Login();
            Assert.StartsWith("/Common/Dashboard.aspx", portal.LastUrl);
            Assert.Contains("Configuration.aspx", portal.LastPage);
            Assert.Contains("<h1>Configurações</h1>", portal.Get("/Configurations/Configuration.aspx"));
            Assert.Contains("<h1>Divisor</h1>", portal.Get("/Zones/Splitter_CollapseExpand.aspx"));
            Assert.NotEqual(0L, PortalClient.Db.Scalar("select count(*) from accessLog where username = 'admin' and url = '/Login.aspx'"));
            // The stored value must verify with crypt() against the password "admin" and must not
            // equal the plain hex SHA-256 of it.
            Assert.Equal(true, PortalClient.Db.Scalar("select password = crypt('admin', password) and password <> encode(sha256('admin'), 'hex') from users where username = 'admin'"));

            portal = new PortalClient();
            // The ReturnUrl decodes to a path starting with two slashes, and the test expects the
            // portal to ignore it and open the dashboard instead.
            portal.Login(url: "/Login.aspx?ReturnUrl=%2f%2fZones%2fListZones.aspx");
            Assert.StartsWith("/Common/Dashboard.aspx", portal.LastUrl);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var portal = new PortalClient();
            portal.Login("admin", "wrong");
            Assert.StartsWith("/Login.aspx", portal.LastUrl);
            Assert.Contains("Utilizador ou palavra-passe inválidos!", portal.LastPage);
            // No session cookie was set by the failed login, so the dashboard redirects back to
            // the login page with the SessionExpired key.
            portal.Get("/Common/Dashboard.aspx");
            Assert.StartsWith("/Login.aspx?key=SessionExpired", portal.LastUrl);
        }
    }
}
