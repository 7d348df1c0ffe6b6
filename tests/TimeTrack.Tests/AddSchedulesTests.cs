/*
 * Exercises the schedule form end to end: each test logs in through a PortalClient, posts field
 * values keyed by their server control names, and checks both the returned page and the rows in
 * the database. Posts on one client build on each other. The break added by the first post is
 * saved by the later save post, and the edit test first loads a saved schedule by its id before
 * posting changes. Two counts are read back as long, the type the database returns for count(*).
 */
using System;
using System.Data;
using Xunit;

namespace TimeTrack.Tests
{
    public class AddSchedulesTests
    {
        /// <summary>
        /// Naming-container prefix that every posted field name carries, so each key is Form
        /// followed by the control's id.
        /// </summary>
        private const string Form = "ctl00$MainContent$";
        /// <summary>
        /// Same database the portal writes to, so rows saved through the form can be read back
        /// directly.
        /// </summary>
        private static readonly Data.dbHelper Db = PortalClient.Db;

        /// <summary>
        /// Logs in before the GET so the form page is served. Later Post calls on the returned
        /// client continue from that page.
        /// </summary>
        private static PortalClient OpenForm(string url)
        {
            var portal = new PortalClient();
            portal.Login();
            portal.Get(url);
            return portal;
        }

        /// <summary>
        /// The ?. turns a missing row into null instead of throwing, which the validation test
        /// relies on to prove nothing was stored.
        /// </summary>
        private static string Schedule(string name) => Db.Scalar("select idSchedules from schedules where name = @p0", name)?.ToString();

        [Fact]
        public void NewScheduleIsStoredWithItsBreakAndListed()
        {
            var portal = OpenForm("/Schedules/AddSchedules.aspx");
            // ButtonAddBreak only adds the break to the form's grid. The schedule itself is saved
            // by the later Button2 post on the same client.
            portal.Post((Form + "ASPxTextBoxBreakType", "Almoço"), (Form + "ASPxTimeEditBreakExit", "12:30"), (Form + "ASPxTimeEditBreakEntry", "13:30"),
                (Form + "ASPxTimeEditBreakDuration", "01:00"), (Form + "ASPxTimeEditBreakTolerance", "00:10"), (Form + "ASPxCheckBoxBreakProccessTimeAndMovs", "on"), (Form + "ButtonAddBreak", "x"));
            // Row strips newlines and tabs, so the grid's cells appear next to each other in one
            // string.
            Assert.Contains("<td>Almoço</td><td>12:30</td><td>13:30</td>", Row(portal.LastPage));

            // The department checkbox is posted with the id looked up for 'Geral', which yields
            // the single schedulesDepartments row counted below.
            portal.Post((Form + "ASPxTextBoxName", "Geral 9-18"), (Form + "ASPxTextBoxCode", "G1"), (Form + "ASPxTexTBoxEntryHour", "09:00"), (Form + "ASPxTextBoxOutHour", "18:00"),
                (Form + "ASPxTextBoxWorkHours", "08:00"), (Form + "ASPxSpinEditWeekWorkHours", "40"), (Form + "CheckBoxListDepartments$0", Db.Scalar("select idDepartments from departments where name = 'Geral'").ToString()), (Form + "Button2", "x"));
            Assert.Contains("alert(\"Plano diário adicionado com sucesso!\");window.location = \"/Schedules/WebShowSchedules.aspx\"", portal.LastPage);

            string id = Schedule("Geral 9-18");
            DataRow schedule = Db.Fill("select * from schedules where idSchedules = @p0", id).Rows[0];
            // The 40 weekly hours come back as a timestamp: 2001-01-01 00:00 plus 40 h is
            // 2001-01-02 16:00. Times go through Hour so their date part is ignored; enabled and
            // color were not posted.
            Assert.Equal(new object[] { "G1", "09:00", "18:00", "08:00", new DateTime(2001, 1, 2, 16, 0, 0), true, "White" },
                new object[] { schedule["code"], Hour(schedule["entryHour"]), Hour(schedule["exitHour"]), Hour(schedule["minWorkHours"]), schedule["minWeekWorkHours"], schedule["enabled"], schedule["color"] });
            DataRow breaks = Db.Fill("select * from schedulesBreaks where idSchedules = @p0", id).Rows[0];
            // Both startEntryHour and stopExitHour are expected to equal the posted tolerance of
            // 00:10.
            Assert.Equal(new object[] { "Almoço", "12:30", "13:30", "01:00", "00:10", "00:10", true },
                new object[] { breaks["breakType"], Hour(breaks["exitHour"]), Hour(breaks["entryHour"]), Hour(breaks["duration"]), Hour(breaks["startEntryHour"]), Hour(breaks["stopExitHour"]), breaks["proccessTimeAndMovs"] });
            Assert.Equal(1L, Db.Scalar("select count(*) from schedulesDepartments where idSchedules = @p0", id));
            // The listing links each schedule back to this form by its id.
            Assert.Contains("href=\"AddSchedules.aspx?idSchedule=" + id + "\">Geral 9-18</a>", portal.Get("/Schedules/WebShowSchedules.aspx"));
        }

        // the page's text, without line breaks and HTML entities
        private static string Row(string page) => System.Net.WebUtility.HtmlDecode(page.Replace("\n", "").Replace("\t", ""));

        /// <summary>
        /// Formats to HH:mm, dropping the date part so times stored on any base date compare as
        /// plain clock times.
        /// </summary>
        private static string Hour(object time) => Convert.ToDateTime(time).ToString("HH:mm");

        [Fact]
        public void EditedScheduleShowsWhatWasSavedAndIsUpdated()
        {
            var portal = OpenForm("/Schedules/AddSchedules.aspx");
            portal.Post((Form + "ASPxTextBoxName", "Turno A"), (Form + "ASPxTexTBoxEntryHour", "06:00"), (Form + "ASPxTextBoxOutHour", "14:00"), (Form + "Button2", "x"));
            string id = Schedule("Turno A");
            // The break is stored through the data layer, not the form. Its times sit on
            // 1900-01-01, so only the time of day matters; the form must show 10:00 and 10:15 as
            // the break's exit and entry.
            PortalClient.Logic.DbMethods.addSchedulesBreaks(id, "Café", new DateTime(1900, 1, 1, 0, 15, 0), new DateTime(1900, 1, 1, 10, 0, 0), new DateTime(1900, 1, 1, 10, 15, 0),
                new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), false, false);

            // Passing idSchedule makes the form load the saved schedule and its breaks.
            string form = portal.Get("/Schedules/AddSchedules.aspx?idSchedule=" + id);
            Assert.Contains("value=\"Turno A\"", form);
            Assert.Contains("value=\"06:00\" name=\"" + Form + "ASPxTexTBoxEntryHour\"", form);
            Assert.Contains("<td>Café</td><td>10:00</td><td>10:15</td>", Row(form));

            // Only the name and exit hour are posted; the entry hour and the break are expected to
            // survive unchanged.
            portal.Post((Form + "ASPxTextBoxName", "Turno B"), (Form + "ASPxTextBoxOutHour", "15:00"), (Form + "Button2", "x"));
            Assert.Contains("alert(\"Plano diário alterado com sucesso!\")", portal.LastPage);
            // PostgreSQL || and to_char read the name and exit hour back as one string.
            Assert.Equal("Turno B 15:00", Db.Scalar("select name || ' ' || to_char(exitHour, 'HH24:MI') from schedules where idSchedules = @p0", id));
            // string_agg would show more than one name if the update had duplicated the break.
            Assert.Equal("Café", Db.Scalar("select string_agg(breakType, ',') from schedulesBreaks where idSchedules = @p0", id));
            // The audit text names only the changed fields, each as old value to new value. The
            // double space after the colon is part of the expected text.
            Assert.Equal(1L, Db.Scalar("select count(*) from systemAudit where textPT = 'Alterou o plano diário:  Nome: ''Turno A'' para ''Turno B''; Hora de saída: ''14:00'' para ''15:00'';'"));
        }

        [Fact]
        public void FormRefusesAnEmptyNameAndEqualTimes()
        {
            var portal = OpenForm("/Schedules/AddSchedules.aspx");
            portal.Post((Form + "ASPxTextBoxName", ""), (Form + "Button2", "x"));
            Assert.Contains("alert(\"Por favor introduza o nome do plano horário!\")", portal.LastPage);
            portal.Post((Form + "ASPxTextBoxName", "Igual"), (Form + "ASPxTexTBoxEntryHour", "09:00"), (Form + "ASPxTextBoxOutHour", "09:00"), (Form + "Button2", "x"));
            // Equal entry and exit hours are refused with the same message the form uses for break
            // intervals.
            Assert.Contains("alert(\"A hora de início de um intervalo não pode ser igual à hora de fim!\")", portal.LastPage);
            Assert.Null(Schedule("Igual"));
        }
    }
}
