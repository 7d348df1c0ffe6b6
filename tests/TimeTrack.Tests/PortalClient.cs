/*
 * Acts as a minimal browser against the portal at BaseUrl for the test classes. One HttpClient
 * with a cookie container carries the session across calls, and the handler follows redirects.
 * Read stores the final path and body of each response in LastUrl and LastPage. Post rebuilds the
 * form from LastPage, so a Get or an earlier Post must come before it. The static Logic and Db
 * properties open the application's logic and database helper on the connection string in
 * TIMETRACK_DB, and Employee uses Db to seed a planned employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace TimeTrack.Tests
{
    // a browser for the started portal: keeps the session cookie, follows redirects and posts forms back with their hidden fields
    public class PortalClient
    {
        public const string BaseUrl = "http://127.0.0.1:8080";
        /// <summary>
        /// The cookie container keeps the session cookie between requests made with this instance.
        /// A new PortalClient therefore starts with no session.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };

        public string LastUrl { get; private set; }
        public string LastPage { get; private set; }

        /// <summary>
        /// Each access builds a new instance, so callers keep the returned object when they need it
        /// for several calls.
        /// </summary>
        public static time.track.logic.Logic Logic => new time.track.logic.Logic(Environment.GetEnvironmentVariable("TIMETRACK_DB"));

        public static Data.dbHelper Db => new Data.dbHelper(Environment.GetEnvironmentVariable("TIMETRACK_DB"));

        // a new employee whose profile plans on day a 09:00-18:00 schedule of 8 h with a 13:00-14:00 break of 1 h
        public static string Employee(int number, DateTime day, out string idSchedule)
        {
            // Builds the profile, then a schedule with its break, then a month plan where only the
            // given day is set, and links that plan to the profile for the day's year and month.
            // Times are stored on the date 1900-01-01, so only their hour counts.
            string profile = Db.Scalar("insert into profiles (name) values ('P' || @p0) returning idProfile", number).ToString();
            idSchedule = Db.Scalar(@"insert into schedules (name, entryHour, exitHour, minWorkHours) values ('09-18 ' || @p0, '1900-01-01 09:00', '1900-01-01 18:00', '1900-01-01 08:00')
                returning idSchedules", number).ToString();
            Db.Execute("insert into schedulesBreaks (idSchedules, breakType, exitHour, entryHour, duration) values (@p0, 'Almoço', '1900-01-01 13:00', '1900-01-01 14:00', '1900-01-01 01:00')", idSchedule);
            string month = Db.Scalar("insert into monthSchedules (day" + day.Day + ") values (@p0) returning idMonthSchedules", idSchedule).ToString();
            Db.Execute("insert into profileMonthSchedules values (@p0, @p1, @p2, @p3)", profile, day.Year, day.Month, month);
            // The employee points at the profile and at Oids.oidCountry. The name is derived from
            // the number, so numbers must differ between employees.
            return Db.Scalar("insert into employees (number, name, idProfile, idCountries) values (@p0, 'Operador ' || @p0, @p1, @p2) returning idEmployees",
                number, profile, time.track.logic.Oids.oidCountry).ToString();
        }

        private string Read(HttpResponseMessage response)
        {
            // RequestMessage is the last request sent after any redirects, so LastUrl is the path
            // where the browser ended up.
            LastUrl = response.RequestMessage.RequestUri.PathAndQuery;
            LastPage = response.Content.ReadAsStringAsync().Result;
            // LastUrl and LastPage are set before the status check, so a failing page can still be
            // inspected. The exception text holds the status, the path and the page with its tags
            // removed.
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + " " + LastUrl + "\n" + System.Text.RegularExpressions.Regex.Replace(LastPage, "<[^>]+>", ""));
            return LastPage;
        }

        public string Get(string url) => Read(client.GetAsync(url).Result);

        // posts the form of the last page back as a browser does: its inputs, checked boxes and selected options, with the
        // given values in place of those of the same name (a name given twice is posted twice)
        public string Post(params (string name, string value)[] values)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match input in Regex.Matches(LastPage, "<input\\s[^>]*>"))
            {
                var attributes = new Dictionary<string, string>();
                // Only attributes in double quotes are read. A repeated attribute keeps its last
                // value.
                foreach (Match a in Regex.Matches(input.Value, "(\\w+)=\"([^\"]*)\""))
                    attributes[a.Groups[1].Value] = WebUtility.HtmlDecode(a.Groups[2].Value);
                attributes.TryGetValue("type", out string type);
                // Skips fields a browser would not send: inputs without a name, submit buttons,
                // and check boxes or radio buttons that are not checked.
                if (!attributes.ContainsKey("name") || type == "submit" || ((type == "checkbox" || type == "radio") && !attributes.ContainsKey("checked")))
                    continue;
                // A checked box with no value attribute is sent as "on", the browser default.
                form.Add(new KeyValuePair<string, string>(attributes["name"], attributes.TryGetValue("value", out string value) ? value : (type == "checkbox" ? "on" : "")));
            }
            foreach (Match select in Regex.Matches(LastPage, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The selected option is only found when the selected attribute comes before
                // value. Otherwise the first option carrying a value attribute is used, even an
                // empty one.
                Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option[^>]* value=\"([^\"]*)\"");
                if (option.Success) form.Add(new KeyValuePair<string, string>(select.Groups[1].Value, WebUtility.HtmlDecode(option.Groups[1].Value)));
            }
            // Every field whose name is given is dropped first, so the given values replace the
            // page's values. A name given with a null value is only removed.
            form.RemoveAll(f => values.Any(v => v.name == f.Key));
            foreach (var v in values)
                if (v.value != null) form.Add(new KeyValuePair<string, string>(v.name, v.value));
            // The form goes back to LastUrl, the page it came from, as URL-encoded content.
            return Read(client.PostAsync(LastUrl, new FormUrlEncodedContent(form)).Result);
        }

        // a page method: the answer's "d"
        public string CallPageMethod(string url, string json)
        {
            string answer = Read(client.PostAsync(url, new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result);
            // Reads the "d" member of the JSON answer as a string. The result is empty when there
            // is no string there, and it stops at the first quote.
            return Regex.Match(answer, "\"d\":\"([^\"]*)\"").Groups[1].Value;
        }

        public string Login(string username = "admin", string password = "admin", string url = "/Login.aspx")
        {
            // When an earlier Get was redirected to the login page, that page is reused. This
            // keeps its ReturnUrl, so the login leads back to the requested page.
            if (LastUrl == null || !LastUrl.StartsWith("/Login.aspx")) Get(url);
            return Post(("TextBoxUsername", username), ("TextBoxPassword", password), ("ButtonLogin", "x"));
        }
    }
}
