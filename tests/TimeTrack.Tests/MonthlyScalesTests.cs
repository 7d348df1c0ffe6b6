/*
 * Tests the monthly schedule page for a profile by posting its form as a browser would, then
 * reading the stored plan back from profileMonthSchedules and monthSchedules. Each test inserts
 * its own profile and schedule rows, opens the month through OpenMonth, and then posts the apply,
 * copy or save buttons in the order the page expects. OpenMonth must run first, because the later
 * posts reuse the hidden fields of the page it leaves in the client. Every check reads the year
 * 2027.
 */
using System.Linq;
using System.Text.RegularExpressions;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    // Schedules/Default.aspx: a profile's schedule for each day of a month (March 2027 starts on a Monday)
    public class MonthlyScalesTests
    {
        private const string Form = "ctl00$MainContent$";
        private static readonly Data.dbHelper Db = PortalClient.Db;

        /// <summary>
        /// Runs an insert with a returning clause and gives back the new id as text.
        /// </summary>
        private static string Insert(string sql, params object[] values) => Db.Scalar(sql, values).ToString();

        // the value of the option at index (after the empty choice) of a combo box of the last page
        private static string Option(PortalClient portal, string combo, int index)
        {
            // Takes the HTML of the whole select element, from its name attribute to its closing
            // tag.
            string select = Regex.Match(portal.LastPage, "name=\"" + Regex.Escape(Form + combo) + "\".*?</select>", RegexOptions.Singleline).Value;
            // The pattern needs a non-empty value, so the empty choice is never counted and index
            // 0 is the first real option.
            return System.Net.WebUtility.HtmlDecode(Regex.Matches(select, "<option[^>]* value=\"([^\"]+)\"").Cast<Match>().ElementAt(index).Groups[1].Value);
        }

        // the page with the profile's month shown
        private static PortalClient OpenMonth(string profile, int month, int year)
        {
            var portal = new PortalClient();
            portal.Login();
            portal.Get("/Schedules/Default.aspx");
            // Months are chosen by position, so month 3 is option index 2. Setting __EVENTTARGET
            // to the profile combo makes the post act like that combo's automatic postback, which
            // loads the month.
            portal.Post((Form + "ASPxComboBoxEditProfile", profile), (Form + "comboBoxEditMonth", Option(portal, "comboBoxEditMonth", month - 1)),
                (Form + "ASPxComboBoxAno", year.ToString()), ("__EVENTTARGET", Form + "ASPxComboBoxEditProfile"));
            return portal;
        }

        /// <summary>
        /// Reads the column day&lt;n&gt; of the month plan linked to the profile for 2027. It gives
        /// null when the profile has no plan for that month.
        /// </summary>
        private static string Day(string profile, int month, int day) =>
            Db.Scalar("select m.day" + day + " from profileMonthSchedules p join monthSchedules m using (idMonthSchedules) where p.idProfile = @p0 and p.year = 2027 and p.month = @p1", profile, month)?.ToString();

        [Fact]
        public void ScheduleAppliedToWorkingDaysIsSavedForTheProfileMonth()
        {
            string profile = Insert("insert into profiles (name) values ('Turnos A') returning idProfile");
            string schedule = Insert("insert into schedules (name, entryHour, exitHour) values ('Normal A', '1900-01-01 09:00', '1900-01-01 18:00') returning idSchedules");
            var portal = OpenMonth(profile, 3, 2027);
            Assert.Contains(">1</span>", portal.LastPage);
            // Applying an operation with no main schedule chosen must be refused with an alert
            // before anything is saved.
            portal.Post((Form + "ASPxComboBoxTipoOperacao", Option(portal, "ASPxComboBoxTipoOperacao", 1)), (Form + "ASPxButtonApply", "x"));
            Assert.Contains("alert(\"Por favor selecione um horário!\")", portal.LastPage);
            portal.Post((Form + "ASPxComboBoxEditScheduleMain", schedule), (Form + "ASPxComboBoxTipoOperacao", Option(portal, "ASPxComboBoxTipoOperacao", 1)), (Form + "ASPxButtonApply", "x"));
            portal.Post((Form + "ButtonSave", "x"));
            Assert.Contains("alert(\"Escala mensal adicionada!\")", portal.LastPage);
            // March 2027 starts on a Monday, so days 1, 5 and 31 are Monday, Friday and Wednesday
            // and take the schedule. Days 6 and 7 are the weekend and hold Oids.oidSchedules.
            Assert.Equal(new[] { schedule, schedule, Oids.oidSchedules, Oids.oidSchedules, schedule }, new[] { 1, 5, 6, 7, 31 }.Select(day => Day(profile, 3, day)));

            // alternated 1st/3rd weeks: January 2027 starts in week 1, so its first, third and fifth weeks
            portal = OpenMonth(profile, 1, 2027);
            portal.Post((Form + "ASPxComboBoxEditScheduleMain", schedule), (Form + "ASPxComboBoxTipoOperacao", Option(portal, "ASPxComboBoxTipoOperacao", 3)), (Form + "ASPxButtonApply", "x"));
            portal.Post((Form + "ButtonSave", "x"));
            Assert.Equal(new[] { schedule, Oids.oidSchedules, schedule }, new[] { 1, 8, 15 }.Select(day => Day(profile, 1, day)));
        }

        [Fact]
        public void CopyDayCopiesThePreviousMonthScale()
        {
            string profile = Insert("insert into profiles (name) values ('Turnos B') returning idProfile");
            string schedule = Insert("insert into schedules (name) values ('Normal B') returning idSchedules");
            // The February plan puts the schedule on days 7, 14, 21 and 28 and Oids.oidSchedules
            // on every other day. Here @p0 is the schedule and @p1 is Oids.oidSchedules.
            string february = Insert("insert into monthSchedules (" + string.Join(", ", Enumerable.Range(1, 31).Select(day => "day" + day)) + ") values ("
                + string.Join(", ", Enumerable.Range(1, 31).Select(day => day % 7 == 0 ? "@p0" : "@p1")) + ") returning idMonthSchedules", schedule, Oids.oidSchedules);
            Db.Execute("insert into profileMonthSchedules values (@p0, 2027, 2, @p1)", profile, february);

            var portal = OpenMonth(profile, 3, 2027);
            portal.Post((Form + "ASPxCheckBoxCopyDay", "on"), (Form + "ASPxButtonCopyScale", "x"));
            // February 2027 has 28 days and also starts on a Monday, so March 1 (a Monday) and
            // March 7 and 14 (Sundays) line up with February 1, 7 and 14 both by date and by
            // weekday.
            Assert.Equal(new[] { Oids.oidSchedules, schedule, schedule }, new[] { 1, 7, 14 }.Select(day => Day(profile, 3, day)));
        }

        [Fact]
        public void AnnualScaleIsSavedForEveryMonthOfTheYear()
        {
            string profile = Insert("insert into profiles (name) values ('Turnos C') returning idProfile");
            string schedule = Insert("insert into schedules (name) values ('Normal C') returning idSchedules");
            var portal = OpenMonth(profile, 1, 2027);
            // Ticking the whole-year box needs its own postback before the save, so that the form
            // shows the per-weekday combos posted next.
            portal.Post((Form + "ASPxCheckBoxEditAllYear", "on"), ("__EVENTTARGET", Form + "ASPxCheckBoxEditAllYear"));
            portal.Post((Form + "ASPxComboBoxMonday1", schedule), (Form + "ASPxComboBoxMonday2", schedule), (Form + "ButtonSave", "x"));
            Assert.Contains("alert(\"Planos de trabalho adicionados!\")", portal.LastPage);
            // A single save must create one plan for each of the 12 months. March 1, a Monday,
            // must carry the schedule posted for the Monday combos.
            Assert.Equal(12L, Db.Scalar("select count(*) from profileMonthSchedules where idProfile = @p0 and year = 2027", profile));
            Assert.Equal(schedule, Day(profile, 3, 1));
        }

        [Fact]
        public void SavingWithoutAProfileIsRefused()
        {
            var portal = new PortalClient();
            portal.Login();
            portal.Get("/Schedules/Default.aspx");
            // Saving straight after opening the page, with no profile or month loaded, must be
            // refused with an alert.
            portal.Post((Form + "ButtonSave", "x"));
            Assert.Contains("alert(\"Por favor selecione uma escala mensal!\")", portal.LastPage);
        }
    }
}
