/*
 * Tests the zone pages through PortalClient: the redirect to the login page, creating and editing
 * a zone with its tasks and responsible employee, the map page, and form validation. Each zone
 * form is posted with the name, coordinates and radius fields, the employee tree's focus field and
 * one selection field per task. The results are then checked in zones, zonesTaskManagement and
 * systemAudit.
 */
using System.Data;
using Xunit;

namespace TimeTrack.Tests
{
    public class ZonesTests
    {
        private const string Form = "ctl00$MainContent$";
        private static readonly Data.dbHelper Db = PortalClient.Db;

        private static string Task(string code, string name)
        {
            // Each call inserts a new cost center, and the new task belongs to it.
            string idCostCenters = Db.Scalar("insert into costCenters (name) values ('Produção') returning idCostCenters").ToString();
            return Db.Scalar("insert into taskManagement (code, name, idCostCenters) values (@p0, @p1, @p2) returning idTaskManagement", code, name, idCostCenters).ToString();
        }

        /// <summary>
        /// The id of the employee with number 1, which the edit form lists as "1 - Administrador".
        /// </summary>
        private static string Administrator => Db.Scalar("select idEmployees from employees where number = 1").ToString();

        private static PortalClient SaveZone(string url, string name, string coordinates, string radius, params string[] tasks)
        {
            var portal = new PortalClient();
            // Opening the page first without a session lands on the login page with a ReturnUrl.
            // Login then posts from that page and comes back to the zone form.
            portal.Get(url);
            portal.Login();
            var values = new System.Collections.Generic.List<(string, string)> {
                (Form + "ASPxTextBoxName", name), (Form + "ASPxTextBoxCoordinates", coordinates), (Form + "ASPxSpinRadius", radius),
                (Form + "ddNodesEmployees$TreeDepsEmployees$focus", Administrator), (Form + "ButtonSave", "x") };
            foreach (string task in tasks)
                values.Add((Form + "ddNodes$TreeDeps$sel", task));
            portal.Post(values.ToArray());
            return portal;
        }

        [Fact]
        public void AddZonesWithoutSessionGoesToLoginAndBack()
        {
            var portal = new PortalClient();
            portal.Get("/Zones/AddZones.aspx");
            Assert.StartsWith("/Login.aspx?key=SessionExpired&ReturnUrl=%2fZones%2fAddZones.aspx", portal.LastUrl);
            portal.Login();
            // After the login the ReturnUrl brings the browser back to the page first asked for.
            Assert.Equal("/Zones/AddZones.aspx", portal.LastUrl);
        }

        [Fact]
        public void CreatedZoneIsStoredWithItsTasksAndEmployeeAndListed()
        {
            string montagem = Task("10", "Montagem"), pintura = Task("20", "Pintura");
            var portal = SaveZone("/Zones/AddZones.aspx", "Armazém", "38.7223, -9.1393", "150", montagem, pintura);
            Assert.Contains("alert(\"Zona adicionada com sucesso!\")", portal.LastPage);

            DataRow zone = Db.Fill("select * from zones where name = 'Armazém'").Rows[0];
            Assert.Equal("38.7223, -9.1393", zone["coordinates"]);
            Assert.Equal(150, zone["radius"]);
            Assert.Equal(Administrator, zone["idEmployees"]);
            // Both tasks posted with the form must be linked to the new zone.
            Assert.Equal(2L, Db.Scalar("select count(*) from zonesTaskManagement where idZones = @p0 and idTaskManagement in (@p1, @p2)", zone["idZones"], montagem, pintura));
            // Saving must write one audit line describing the new zone's name, coordinates and
            // radius.
            Assert.Equal(1L, Db.Scalar("select count(*) from systemAudit where textPT like 'Nova zona: Armazém ; 38.7223, -9.1393 ; 150%'"));

            Assert.Contains("href=\"AddZones.aspx?idZones=" + zone["idZones"] + "\">Armazém</a>", portal.Get("/Zones/ListZones.aspx"));
        }

        [Fact]
        public void EditedZoneShowsWhatWasSavedAndIsUpdated()
        {
            string corte = Task("30", "Corte"), solda = Task("40", "Solda");
            string idZones = PortalClient.Logic.DbMethods.AddZones("Oficina", "41.1579, -8.6291", "80", Administrator);
            PortalClient.Logic.DbMethods.AddZonesTaskManagement(idZones, corte);

            var portal = new PortalClient();
            portal.Login();
            string form = portal.Get("/Zones/AddZones.aspx?idZones=" + idZones);
            Assert.Contains("value=\"Oficina\"", form);
            Assert.Contains("value=\"30 - Corte\"", form);
            Assert.Contains("value=\"1 - Administrador\"", form);
            // The task tree and the employee tree must show the saved task and employee as
            // checked.
            Assert.Contains("value=\"" + corte + "\" checked=\"checked\"", form);
            Assert.Contains("value=\"" + Administrator + "\" checked=\"checked\"", form);

            // Only the second task is posted, so saving must leave solda as the single task of the
            // zone.
            portal.Post((Form + "ASPxTextBoxName", "Oficina d'Ouro"), (Form + "ASPxTextBoxCoordinates", "41.1579, -8.6291"), (Form + "ASPxSpinRadius", "120"),
                (Form + "ddNodesEmployees$TreeDepsEmployees$focus", Administrator), (Form + "ddNodes$TreeDeps$sel", solda), (Form + "ButtonSave", "x"));
            Assert.Contains("alert(\"Zona alterada com sucesso!\");window.location = \"/Zones/ListZones.aspx\"", portal.LastPage);
            DataRow zone = Db.Fill("select * from zones where idZones = @p0", idZones).Rows[0];
            Assert.Equal("Oficina d'Ouro", zone["name"]);
            Assert.Equal(120, zone["radius"]);
            Assert.Equal(Administrator, zone["idEmployees"]);
            Assert.Equal(solda, Db.Scalar("select string_agg(idTaskManagement, ',') from zonesTaskManagement where idZones = @p0", idZones));
            // Doubled single quotes are the SQL escapes for the quotes in the audit text. The line
            // lists the old and new name and radius.
            Assert.Equal(1L, Db.Scalar("select count(*) from systemAudit where textPT like 'Alterou a zona:  Nome: ''Oficina'' para ''Oficina d''Ouro''; Raio (m): ''80'' para ''120'';%'"));
        }

        [Fact]
        public void ConsultZonesDrawsEveryZone()
        {
            PortalClient.Logic.DbMethods.AddZones("Loja", "37.0194, -7.9304", "60", "");
            var portal = new PortalClient();
            portal.Get("/Zones/ConsultZones.aspx");
            // Login returns the page reached after the redirect back, which is the map page.
            string page = portal.Login();
            Assert.Matches("coordinates = \"[^\"]*37.0194, -7.9304", page);
            Assert.Matches("radius = \"[^\"]*60", page);
            Assert.Matches("names = \"[^\"]*Loja", page);
        }

        [Fact]
        public void ZoneFormRefusesEmptyNameAndBadCoordinates()
        {
            // An empty name and a latitude of 91.5, outside -90 to 90, must each be refused with
            // an alert.
            Assert.Contains("alert(\"Por favor preencha o campo do nome!\")", SaveZone("/Zones/AddZones.aspx", "", "38.7, -9.1", "10").LastPage);
            Assert.Contains("alert(\"As coordenadas não são válidas!\")", SaveZone("/Zones/AddZones.aspx", "Fora", "91.5, -9.1", "10").LastPage);
            // The refused zone must not be stored.
            Assert.Equal(0L, Db.Scalar("select count(*) from zones where name = 'Fora'"));
        }
    }
}
