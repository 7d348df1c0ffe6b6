/*
 * Records clock-in, clock-out and break movements for the logged-in employee from a portal page,
 * after a series of checks. Page_Load first builds the task-code combo box from the tasks the
 * employee may use. It also stores the employee's parameter rows in Session, and addMoviment reads
 * them back later. The four static web methods each create a page instance and pass a movement
 * type into addMoviment. That method checks the demo licence limit, the grace period, portal
 * permission, zone, task-per-zone and schedule in turn, then writes the movement and returns a
 * status key string. Each outcome is audited in four languages.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.Services;
using time.track.logic;
using DevExpress.Web;
using System.Globalization;
using time.track.logic.Resources.Localization;

namespace time.track_portal.Employees
{
    public partial class AddEmployeeMoviment : BasePage
    {
        /// <summary>
        /// Placeholder values that loadLanguageResources replaces with localized messages on every
        /// request, since Page_Load calls it before any other work.
        /// </summary>
        protected string stringSuccessAddMoviment = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringErrorAddMoviment = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringNotInZone = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringAlreadyHaveMovimentInTolerance = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringActualPosition = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringNotAllowPortalMovement = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringTaskNotInZone = "";
        protected string stringErrorLimitMovements = "";
        /// <summary>
        /// Kept as the text "true" or "false" rather than a bool; Page_Load sets it to "false" only
        /// when the employee parameter allowDrag is "0".
        /// </summary>
        protected string allowDrag = "true";


        /// <summary>
        /// Employee parameter rows kept in Session so that addMoviment can read the
        /// allowPortalMovement setting later; Page_Load sets it only on the first, non-postback
        /// load.
        /// </summary>
        DataTable dtEmployeesParameters
        {
            get { return (DataTable)Session["dtEmployeesParameters"]; }
            set { Session.Add("dtEmployeesParameters", value); }
        }
        /// <summary>
        /// Rebuilds the localized texts on every request, but audits the visit and loads tasks and
        /// employee parameters only on the first GET, because the IsCallback/IsPostBack guard keeps
        /// postbacks from repeating that work.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no logic object there is no usable session, so the user is sent to login with
            // the current path and nothing else runs.
            if (TimeTrackLogic == null)
            {
                RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
                return;
            }
            // Runs before the first-load branch so that button captions and message fields are
            // localized on postbacks and callbacks as well.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                var stringAuditPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"),
                    Shared.Rm_GetString("AddMovementPanel", "PT"));
                var stringAuditEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"),
                    Shared.Rm_GetString("AddMovementPanel", "EN"));
                var stringAuditFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"),
                    Shared.Rm_GetString("AddMovementPanel", "FR"));
                var stringAuditES = string.Format(Shared.Rm_GetString("ViewPage", "ES"),
                    Shared.Rm_GetString("AddMovementPanel", "ES"));

                // The audit entry carries the same "view page" message in PT, EN, FR and ES, each
                // built by formatting the ViewPage resource with the panel name.
                TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction, stringAuditPT, stringAuditEN,
                    stringAuditFR, stringAuditES, loggedIdUser, "Portal");

                // Cleared so that the employee-specific lookup below decides the task list on its
                // own and a previous value is not reused.
                dtTasks = null;

                try
                {
                    // Only employees whose allowAllTasks is 0 get their own task list; if that
                    // lookup throws, the error is logged and dtTasks stays null.
                    if (loggedEmployeeDataTable != null && loggedEmployeeDataTable.Rows.Count > 0 &&
                        Convert.ToInt32(loggedEmployeeDataTable.Rows[0]["allowAllTasks"]) == 0)
                    {
                        dtTasks = TimeTrackLogic.Logic.DbMethods.GetEmployeesTaskManagement(loggedIdEmployees);
                    }
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("", ex);
                }


                // Fallback to the full task list whenever no employee-specific table was loaded:
                // the employee is allowed all tasks, has no employee row, or the lookup failed.
                if (dtTasks == null)
                {
                    dtTasks = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false,
                        time.track.logic.Oids.oidUsers, true, false, false);
                }

                //AddTaskTime
                if (dtTasks.Select("code = '0'").Length == 0)
                {
                    // Adds a "0 - Time" row at the top when no task has code "0"; addMoviment
                    // treats code "0" as "no task" and records a plain entry or exit movement. If
                    // a code "0" row already exists, it keeps its position.
                    var newRow = dtTasks.NewRow();
                    newRow["codeName"] = "0 - " + time.track.logic.Resources.Localization.Resx.Time;
                    newRow["code"] = "0";
                    dtTasks.Rows.InsertAt(newRow, 0);
                }

                ASPxComboBoxWorkCode.TextField = "codeName";
                ASPxComboBoxWorkCode.ValueField = "code";

                // Binds a copy of the table, so the combo's data source is a separate DataTable
                // from dtTasks.
                ASPxComboBoxWorkCode.DataSource = dtTasks.Copy();
                ASPxComboBoxWorkCode.DataBind();

                // Preselects the first row. That is the "0" row when it was just inserted; when
                // the table already had a code "0" row, it is whatever row comes first.
                ASPxComboBoxWorkCode.SelectedIndex = 0;

                try
                {
                    // Loaded here and stored through the Session-backed property; any exception is
                    // logged and the page still renders with the defaults.
                    dtEmployeesParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(loggedIdEmployees);

                    if (dtEmployeesParameters.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtEmployeesParameters.Rows.Count; i++)
                        {
                            // Rows whose name is not handled below are ignored, and each handled
                            // name applies only for its specific value.
                            switch (dtEmployeesParameters.Rows[i]["name"].ToString())
                            {
                                case "allowDrag":
                                    // Only the value "0" turns dragging off, so any other value,
                                    // or no allowDrag row, leaves allowDrag as "true".
                                    if (dtEmployeesParameters.Rows[i]["value"].ToString() == "0")
                                    {
                                        allowDrag = "false";
                                    }

                                    break;

                                case "notAllowRemoveSendPosition":
                                    // A value of "1" forces the send-position box to be checked
                                    // and disabled, so the user cannot stop coordinates being
                                    // stored with the movement.
                                    if (dtEmployeesParameters.Rows[i]["value"].ToString() == "1")
                                    {
                                        ASPxCheckBoxSendPosition.Checked = true;
                                        ASPxCheckBoxSendPosition.Enabled = false;
                                    }

                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("", ex);
                }
            }
        }

        /// <summary>
        /// Sets the user's language first, so the Resx lookups that follow return strings in that
        /// language.
        /// </summary>
        private void loadLanguageResources()
        {
            setLanguageFromSelect();

            Button1.Text = Resx.EntryWork;
            Button2.Text = Resx.ExitWork;
            Button3.Text = Resx.EntryBreak;
            Button4.Text = Resx.ExitToPause;
            ASPxCheckBoxSendPosition.Text = Resx.SendPosition;
            ButtonRefresh.Text = Resx.Refresh;

            // These fields hold the messages for the status keys that addMoviment returns, such as
            // SuccessAddMoviment or NotInZone.
            stringSuccessAddMoviment = Resx.SuccessfullyAddedMovement;
            stringErrorAddMoviment = Resx.ErrorAddingMovement;
            stringNotInZone = Resx.NeedToBeInZoneForMovimentsBeAccepted;
            stringAlreadyHaveMovimentInTolerance = Resx.AlreadyHaveAMovementWithinTheGracePeriod;
            stringActualPosition = Resx.ActualPosition;
            stringNotAllowPortalMovement = Resx.NotAllowPortalMovement;
            stringTaskNotInZone = Resx.TaskNotInZone;
            stringErrorLimitMovements =
                Resx.ThisLicenseHasReachedTheLimitOfAllowedMovesCanNotAddMore;
            ASPxLabelWorkCode.Text = Resx.TaskCode + ":";
        }

        /// <summary>
        /// Each web method differs only in the movement type and display name it passes;
        /// addMoviment may later turn entry types into task start and exit types into task stop.
        /// </summary>
        [WebMethod]
        public static string BreakExit(string latitude, string longitude, string checkedValue, string workCodeIndex)
        {
            // A new page instance is created because the method is static, and addMoviment needs
            // instance members such as TimeTrackLogic and loggedIdEmployees; Page_Load does not
            // run on this instance.
            AddEmployeeMoviment addEmployeeMoviment = new AddEmployeeMoviment();

            return addEmployeeMoviment.addMoviment(Oids.oidMovimentsTypeExitForBreak, latitude, longitude, checkedValue,
                workCodeIndex, Resx.ExitToPause);
        }

        [WebMethod]
        public static string BreakEntry(string latitude, string longitude, string checkedValue, string workCodeIndex)
        {
            AddEmployeeMoviment addEmployeeMoviment = new AddEmployeeMoviment();

            return addEmployeeMoviment.addMoviment(Oids.oidMovimentsTypeEntryAfterBreak, latitude, longitude,
                checkedValue, workCodeIndex, Resx.EntryBreak);
        }

        [WebMethod]
        public static string ExitWork(string latitude, string longitude, string checkedValue, string workCodeIndex)
        {
            AddEmployeeMoviment addEmployeeMoviment = new AddEmployeeMoviment();

            return addEmployeeMoviment.addMoviment(Oids.oidMovimentsTypeExitWork, latitude, longitude, checkedValue,
                workCodeIndex, Resx.ExitWork);
        }

        [WebMethod]
        public static string EntryWork(string latitude, string longitude, string checkedValue, string workCodeIndex)
        {
            // Logs entry into this method before delegating.
            time.track.utils.Shared.Log.Debug("Entry Work");
            AddEmployeeMoviment addEmployeeMoviment = new AddEmployeeMoviment();

            return addEmployeeMoviment.addMoviment(Oids.oidMovimentsTypeEntryWork, latitude, longitude, checkedValue,
                workCodeIndex, Resx.EntryWork);
        }

        /// <summary>
        /// Returns a status key rather than a message. Every path except the demo-limit check
        /// writes a system audit entry. Any exception inside the main try falls through to the
        /// ErrorAddMoviment audit and return, and so does a database insert that returns "-1".
        /// nameTypeMovement is accepted but not read in this method.
        /// </summary>
        public string addMoviment(string idMovimentType, string latitudeFrom, string longitudeFrom, string checkedValue,
            string workCodeIndex, string nameTypeMovement)
        {
            time.track.utils.Shared.Log.Debug("add moviment");

            // The movement cap applies only to cloud demo licences; a count of -1 skips the check.
            if (TimeTrackLogic.UseCloud && TimeTrackLogic.fLicence.CloudDemo)
            {
                int count = TimeTrackLogic.Logic.DbMethods.getMovimentsCount();
                if (count != -1)
                {
                    // The check is strictly greater than the limit: with a limit of 100, the
                    // insert is still tried when the count is exactly 100.
                    if (count > TimeTrackLogic.fLicence.CloudDemoMovsLimit)
                    {
                        return "ErrorLimitMovements";
                    }
                }
            }

            try
            {
                time.track.utils.Shared.Log.Debug("after check licence");
                Boolean withinSchedule = true;
                // All time comparisons below use this local time in the configured GmtTime zone,
                // not server time.
                DateTime dateTimeNow =
                    TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow,
                        TimeTrackLogic.Logic.Parameters.GmtTime);
                // Looks for any existing movement within TimeBetweenMovs seconds either side of
                // now. With 60 seconds at 10:00:00, the window is 09:59:00 to 10:01:00, and any
                // row in it rejects the new movement.
                DataTable dtLastMoviments = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFrominterval(
                    loggedIdEmployees, dateTimeNow.AddSeconds(-TimeTrackLogic.Logic.Parameters.TimeBetweenMovs),
                    dateTimeNow.AddSeconds(TimeTrackLogic.Logic.Parameters.TimeBetweenMovs));

                // A null result is treated the same as an empty one, so the movement goes ahead.
                if (dtLastMoviments == null || dtLastMoviments.Rows.Count == 0)
                {
                    try
                    {
                        // Reads the parameters cached in Session by Page_Load. If none are cached,
                        // portal movement is allowed. An exception here is logged and the checks
                        // continue.
                        if (dtEmployeesParameters != null && dtEmployeesParameters.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtEmployeesParameters.Rows.Count; i++)
                            {
                                string parameter = dtEmployeesParameters.Rows[i]["name"].ToString();

                                // Only an explicit "0" blocks portal movements; the block is
                                // audited and returned right away.
                                if (parameter == "allowPortalMovement" &&
                                    dtEmployeesParameters.Rows[i]["value"].ToString() == "0")
                                {
                                    var stringNotAllowPortalMovementPT = string.Format(
                                        Shared.Rm_GetString("NotAllowPortalMovement",
                                            "PT"));
                                    var stringNotAllowPortalMovementEN = string.Format(
                                        Shared.Rm_GetString("NotAllowPortalMovement",
                                            "EN"));
                                    var stringNotAllowPortalMovementFR = string.Format(
                                        Shared.Rm_GetString("NotAllowPortalMovement",
                                            "FR"));
                                    var stringNotAllowPortalMovementES = string.Format(
                                        Shared.Rm_GetString("NotAllowPortalMovement",
                                            "ES"));

                                    TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                                        stringNotAllowPortalMovementPT, stringNotAllowPortalMovementEN,
                                        stringNotAllowPortalMovementFR, stringNotAllowPortalMovementES, loggedIdUser,
                                        "Portal");

                                    return "NotAllowPortalMovement";
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("", ex);
                    }

                    // idSite stays empty unless a zone matches. isInZone starts true, so the zone
                    // requirement applies only when the global parameter is on.
                    string idSite = "";
                    Boolean isInZone = true;

                    if (TimeTrackLogic.Logic.Parameters.NeedToBeInZoneForMovimentsBeAccepted)
                    {
                        DataTable dtZones = null;

                        try
                        {
                            // Employees restricted to their own zones start as not in zone. If
                            // that lookup returns an empty table, the check below fails and the
                            // result is NotInZone.
                            if (loggedEmployeeDataTable != null && loggedEmployeeDataTable.Rows.Count > 0 &&
                                Convert.ToInt32(loggedEmployeeDataTable.Rows[0]["allowAllZones"]) == 0)
                            {
                                dtZones = TimeTrackLogic.Logic.DbMethods.GetEmployeesZones(loggedIdEmployees);
                                isInZone = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("", ex);
                        }


                        // When no employee-specific table was loaded, all zones are used.
                        if (dtZones == null)
                        {
                            dtZones = TimeTrackLogic.Logic.DbMethods.GetZones("");
                        }

                        // An empty zone list leaves isInZone unchanged: true for employees allowed
                        // all zones, false for restricted employees whose own lookup succeeded.
                        if (dtZones != null && dtZones.Rows.Count > 0)
                        {
                            isInZone = false;
                            foreach (DataRow zonesDataRow in dtZones.Rows)
                            {
                                double lat1, lon1 = 0.0;

                                //portal
                                lat1 = Convert.ToDouble(latitudeFrom.Replace(',', '.'), CultureInfo.InvariantCulture);
                                // Client coordinates may use a comma decimal separator. It is
                                // turned into a dot and parsed with the invariant culture, so
                                // "38,5" becomes 38.5. A value that cannot be parsed throws and
                                // ends in ErrorAddMoviment.
                                lon1 = Convert.ToDouble(longitudeFrom.Replace(',', '.'), CultureInfo.InvariantCulture);

                                //zone
                                var arrayCoordinates = zonesDataRow["coordinates"].ToString().Split(',');

                                // The zone's coordinates field is split on commas into latitude at
                                // index 0 and longitude at index 1, so "38.7, -9.1" gives 38.7 and
                                // -9.1.
                                double lat2 = Convert.ToDouble(arrayCoordinates[0].Trim().Replace(',', '.'),
                                    CultureInfo.InvariantCulture);
                                double lon2 = Convert.ToDouble(arrayCoordinates[1].Trim().Replace(',', '.'),
                                    CultureInfo.InvariantCulture);

                                // The radius is read in meters, which is why the distance below is
                                // multiplied by 1000 before the comparison.
                                double radiusInMeters = Convert.ToDouble(
                                    zonesDataRow["radius"].ToString().Trim().Replace(',', '.'),
                                    CultureInfo.InvariantCulture);

                                // A point strictly inside the radius matches, and the first
                                // matching zone wins. For example, 0.25 × 1000 = 250 is less than
                                // a radius of 300, so it is accepted.
                                if (time.track.logic.Utils.GetDistance(lat1, lon1, lat2, lon2) * 1000 < radiusInMeters)
                                {
                                    isInZone = true;
                                    // Kept so that the task-per-zone check can load the tasks
                                    // allowed in this zone.
                                    idSite = zonesDataRow["idZones"].ToString();
                                    break;
                                }
                            }
                        }
                    }


                    if (isInZone)
                    {
                        // Portal movements are recorded against the default device identifier, and
                        // the fixed origin text identifies the page.
                        string idDevice = Oids.oidDevices; //default do server
                        string idOutfield = "";
                        string ipOrigin = "Portal, Página de marcação";

                        string idTask = "0";
                        // Coordinates are stored as "0.0" unless the send-position value converts
                        // to true. A value other than a boolean string throws and ends in
                        // ErrorAddMoviment.
                        string latitudeA = "0.0";
                        string longitudeA = "0.0";
                        if (Convert.ToBoolean(checkedValue))
                        {
                            latitudeA = latitudeFrom;
                            longitudeA = longitudeFrom;
                        }

                        // A non-"0" task code turns the movement into a task event: both entry
                        // types become task start and both exit types become task stop, which also
                        // changes the break handling in the schedule check below.
                        if (workCodeIndex != "0")
                        {
                            idTask = workCodeIndex;

                            if (idMovimentType == Oids.oidMovimentsTypeEntryAfterBreak ||
                                idMovimentType == Oids.oidMovimentsTypeEntryWork)
                            {
                                idMovimentType = Oids.oidMovimentsTypeTaskStart;
                            }
                            else if (idMovimentType == Oids.oidMovimentsTypeExitForBreak ||
                                     idMovimentType == Oids.oidMovimentsTypeExitWork)
                            {
                                idMovimentType = Oids.oidMovimentsTypeTaskStop;
                            }
                        }


                        Boolean zonesOk = true;


                        // The task-per-zone check runs only when a zone actually matched and a
                        // task was chosen. If the zone has no tasks listed, or none with this
                        // code, the result is TaskNotInZone.
                        if (idSite != "" && idTask != "0")
                        {
                            zonesOk = false;

                            DataTable dtZonesTaskManagement =
                                TimeTrackLogic.Logic.DbMethods.GetZonesTaskManagementByZone(idSite);

                            if (dtZonesTaskManagement != null && dtZonesTaskManagement.Rows.Count > 0)
                            {
                                foreach (DataRow zonesTaskManagementDataRow in dtZonesTaskManagement.Rows)
                                {
                                    if (idTask == zonesTaskManagementDataRow["code"].ToString())
                                    {
                                        zonesOk = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // The global approval-outside-schedule setting is used unless the employee
                        // has differentParameters set and a matching parameter row.
                        if (zonesOk)
                        {
                            var requiredApprovalMovementsOutsideSchedule =
                                TimeTrackLogic.Logic.Parameters.RequiredApprovalMovementsOutsideSchedule;

                            DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.getEmployee(loggedIdEmployees, false);

                            if (dtEmployee != null && dtEmployee.Rows.Count > 0 &&
                                Convert.ToBoolean(dtEmployee.Rows[0]["differentParameters"]))
                            {
                                // This local variable hides the Session property. It reloads the
                                // parameters from the database, so this check does not depend on
                                // what Page_Load cached.
                                DataTable dtEmployeesParameters =
                                    TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(loggedIdEmployees);

                                if (dtEmployeesParameters != null && dtEmployeesParameters.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dtEmployeesParameters.Rows.Count; i++)
                                    {
                                        string parameter = dtEmployeesParameters.Rows[i]["name"].ToString();

                                        if (parameter == "requiredApprovalMovementsOutsideSchedule")
                                        {
                                            // If several rows share this name, the last one wins,
                                            // because the loop does not stop at a match.
                                            requiredApprovalMovementsOutsideSchedule =
                                                TimeTrackLogic.Logic.Parameters.ConvertToBolean(dtEmployeesParameters.Rows[i]);
                                        }
                                    }
                                }
                            }

                            // When approval outside the schedule is not required, withinSchedule
                            // stays true. It also stays true when the employee has no schedule for
                            // today.
                            if (requiredApprovalMovementsOutsideSchedule)
                            {
                                DataTable dtSchedule = null;


                                if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(loggedIdEmployees, dateTimeNow,
                                        out dtSchedule, out bool hasDayOff, out bool hasHoliday))
                                {
                                    // Only the first schedule row returned is used to build the
                                    // schedule.
                                    time.track.logic.Schedules schedules =
                                        new time.track.logic.Schedules(TimeTrackLogic.Logic, dtSchedule.Rows[0]["idSchedules"].ToString());

                                    DateTime startDate = new DateTime(dateTimeNow.Year, dateTimeNow.Month,
                                        dateTimeNow.Day, 0, 0, 0);
                                    // Builds midnight of today, then moves it to the day-change
                                    // hour; a schedule that starts the previous day moves it back
                                    // one day.
                                    startDate = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 0, 0,
                                        0);
                                    startDate = startDate.AddHours(schedules.HourToChangeDaySchedule.Hour);
                                    startDate = startDate.AddMinutes(schedules.HourToChangeDaySchedule.Minute);
                                    if (schedules.StartPreviousDay)
                                    {
                                        startDate = startDate.AddDays(-1);
                                    }

                                    // endDate is one second before the next day change. With a
                                    // change hour of 12:00, the schedule day runs from 12:00 today
                                    // to 11:59:59 tomorrow.
                                    DateTime endDate = startDate.AddDays(1).AddSeconds(-1);

                                    var entryHourInSchedule = new DateTime(dateTimeNow.Year, dateTimeNow.Month,
                                        dateTimeNow.Day, schedules.EntryHour.Hour, schedules.EntryHour.Minute,
                                        schedules.EntryHour.Second);

                                    // Moves the entry time into the schedule day. With the day
                                    // running from 12:00 to 11:59:59, an entry of 06:00 today
                                    // falls before the start and becomes 06:00 tomorrow.
                                    if (entryHourInSchedule < startDate)
                                    {
                                        entryHourInSchedule = entryHourInSchedule.AddDays(1);
                                    }

                                    if (entryHourInSchedule > endDate)
                                    {
                                        entryHourInSchedule = entryHourInSchedule.AddDays(-1);
                                    }


                                    // The entry window opens early by StartEntryHour. With an
                                    // entry of 09:00 and a StartEntryHour of 00:30, it opens at
                                    // 08:30.
                                    var entryHour = entryHourInSchedule
                                        .AddHours(-schedules.StartEntryHour.Hour)
                                        .AddMinutes(-schedules.StartEntryHour.Minute)
                                        .AddSeconds(-schedules.StartEntryHour.Second);



                                    var exitHourInSchedule = new DateTime(dateTimeNow.Year, dateTimeNow.Month,
                                        dateTimeNow.Day, schedules.ExitHour.Hour, schedules.ExitHour.Minute,
                                        schedules.ExitHour.Second);

                                    // The exit time is moved into the schedule day the same way,
                                    // so a night shift from 22:00 to 06:00 gets its exit on the
                                    // following morning.
                                    if (exitHourInSchedule < startDate)
                                    {
                                        exitHourInSchedule = exitHourInSchedule.AddDays(1);
                                    }

                                    if (exitHourInSchedule > endDate)
                                    {
                                        exitHourInSchedule = exitHourInSchedule.AddDays(-1);
                                    }

                                    // The exit window closes late by StopExitHour. With an exit of
                                    // 18:00 and a StopExitHour of 01:00, it closes at 19:00.
                                    var exitHour = exitHourInSchedule
                                        .AddHours(schedules.StopExitHour.Hour)
                                        .AddMinutes(schedules.StopExitHour.Minute)
                                        .AddSeconds(schedules.StopExitHour.Second);

                                    // Outside the widened entry-to-exit span the movement is
                                    // marked out of schedule. Break rules are checked only when it
                                    // falls inside that span.
                                    if (dateTimeNow < entryHour || dateTimeNow > exitHour)
                                    {
                                        withinSchedule = false;
                                    }
                                    else if (idMovimentType == Oids.oidMovimentsTypeEntryAfterBreak ||
                                             idMovimentType == Oids.oidMovimentsTypeExitForBreak)
                                    {
                                        // For break types, each break window that does not contain
                                        // now clears withinSchedule. If any break window contains
                                        // now, withinSchedule is set back to true after the loop.
                                        // With no breaks, it stays true.
                                        bool isWithinBreakSchedule = false;
                                        // The breaks must be loaded before BreaksList is read.
                                        schedules.LoadScheduleBreaks();
                                        foreach (var breaks in schedules.BreaksList)
                                        {
                                            // Each break's entry and exit times are moved into the
                                            // schedule day in the same way as the schedule's own
                                            // times.
                                            var entryHourInBreakSchedule = new DateTime(dateTimeNow.Year,
                                                dateTimeNow.Month,
                                                dateTimeNow.Day, breaks.EntryHour.Hour, breaks.EntryHour.Minute,
                                                breaks.EntryHour.Second);
                                            
                                            if (entryHourInBreakSchedule < startDate)
                                            {
                                                entryHourInBreakSchedule = entryHourInBreakSchedule.AddDays(1);
                                            }

                                            if (entryHourInBreakSchedule > endDate)
                                            {
                                                entryHourInBreakSchedule = entryHourInBreakSchedule.AddDays(-1);
                                            }

                                            // The break window is widened just like the schedule
                                            // window: earlier by StartEntryHour and later by
                                            // StopExitHour.
                                            var entryHourBreaks = entryHourInBreakSchedule
                                                .AddHours(-breaks.StartEntryHour.Hour)
                                                .AddMinutes(-breaks.StartEntryHour.Minute)
                                                .AddSeconds(-breaks.StartEntryHour.Second);

                                            var exitHourInBreakSchedule = new DateTime(dateTimeNow.Year,
                                                dateTimeNow.Month,
                                                dateTimeNow.Day, breaks.ExitHour.Hour, breaks.ExitHour.Minute,
                                                breaks.ExitHour.Second);
                                            
                                            if (exitHourInBreakSchedule < startDate)
                                            {
                                                exitHourInBreakSchedule = exitHourInBreakSchedule.AddDays(1);
                                            }

                                            if (exitHourInBreakSchedule > endDate)
                                            {
                                                exitHourInBreakSchedule = exitHourInBreakSchedule.AddDays(-1);
                                            }

                                            var exitHourBreaks = exitHourInBreakSchedule
                                                .AddHours(breaks.StopExitHour.Hour)
                                                .AddMinutes(breaks.StopExitHour.Minute)
                                                .AddSeconds(breaks.StopExitHour.Second);

                                            if (dateTimeNow < entryHourBreaks || dateTimeNow > exitHourBreaks)
                                            {
                                                withinSchedule = false;
                                            }
                                            else
                                            {
                                                isWithinBreakSchedule = true;
                                            }
                                        }

                                        // The result is within schedule when at least one break
                                        // window matched, even if other breaks cleared the flag
                                        // during the loop.
                                        if (isWithinBreakSchedule && !withinSchedule)
                                        {
                                            withinSchedule = true;
                                        }
                                    }
                                }
                            }

                            // withinSchedule is stored with the movement. A return value of "-1"
                            // means failure: execution then leaves the try block and ends in the
                            // ErrorAddMoviment audit.
                            if (TimeTrackLogic.Logic.DbMethods.addMoviment(dateTimeNow, loggedIdEmployees, idMovimentType,
                                    idDevice, idOutfield, loggedIdUser, ipOrigin, idTask,
                                    latitudeA, longitudeA,
                                    withinSchedule, true, false, true, 0, true, "") != "-1")
                            {
                                var stringAuditSuccessAddMovementPT = string.Format(
                                    Shared.Rm_GetString("SuccessfullyAddedMovement",
                                        "PT"));
                                var stringAuditSuccessAddMovementEN = string.Format(
                                    Shared.Rm_GetString("SuccessfullyAddedMovement",
                                        "EN"));
                                var stringAuditSuccessAddMovementFR = string.Format(
                                    Shared.Rm_GetString("SuccessfullyAddedMovement",
                                        "FR"));
                                var stringAuditSuccessAddMovementES = string.Format(
                                    Shared.Rm_GetString("SuccessfullyAddedMovement",
                                        "ES"));

                                TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                                    stringAuditSuccessAddMovementPT, stringAuditSuccessAddMovementEN,
                                    stringAuditSuccessAddMovementFR, stringAuditSuccessAddMovementES, loggedIdUser,
                                    "Portal");
                                // Runs only after a successful insert and is given the same task,
                                // time, device, coordinates and schedule flag that were stored.
                                TimeTrackLogic.Logic.Core.CheckMovementsParameters(loggedIdEmployees, idTask,
                                    dateTimeNow, idDevice, latitudeA, longitudeA, null, withinSchedule);
                                return "SuccessAddMoviment";
                            }
                        }
                        else
                        {
                            // The chosen task is not in the matched zone's task list; this is
                            // audited and reported as TaskNotInZone.
                            var stringAuditTaskNotInZonePT = string.Format(Shared.Rm_GetString("TaskNotInZone",
                                "PT"));
                            var stringAuditTaskNotInZoneEN = string.Format(Shared.Rm_GetString("TaskNotInZone",
                                "EN"));
                            var stringAuditTaskNotInZoneFR = string.Format(Shared.Rm_GetString("TaskNotInZone",
                                "FR"));
                            var stringAuditTaskNotInZoneES = string.Format(Shared.Rm_GetString("TaskNotInZone",
                                "ES"));
                            TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                                stringAuditTaskNotInZonePT, stringAuditTaskNotInZoneEN,
                                stringAuditTaskNotInZoneFR, stringAuditTaskNotInZoneES, loggedIdUser,
                                "Portal");
                            return "TaskNotInZone";
                        }
                    }
                    else
                    {
                        // Reached when zones are required and no zone matched the position,
                        // including a restricted employee with an empty zone list.
                        var stringAuditNeedToBeInZoneForMovimentsBeAcceptedPT = string.Format(
                            Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted",
                                "PT"));
                        var stringAuditNeedToBeInZoneForMovimentsBeAcceptedEN = string.Format(
                            Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted",
                                "EN"));
                        var stringAuditNeedToBeInZoneForMovimentsBeAcceptedFR = string.Format(
                            Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted",
                                "FR"));
                        var stringAuditNeedToBeInZoneForMovimentsBeAcceptedES = string.Format(
                            Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted",
                                "ES"));

                        TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                            stringAuditNeedToBeInZoneForMovimentsBeAcceptedPT,
                            stringAuditNeedToBeInZoneForMovimentsBeAcceptedEN,
                            stringAuditNeedToBeInZoneForMovimentsBeAcceptedFR,
                            stringAuditNeedToBeInZoneForMovimentsBeAcceptedES, loggedIdUser,
                            "Portal");

                        return "NotInZone";
                    }
                }
                else
                {
                    // Another movement exists inside the TimeBetweenMovs window, so nothing is
                    // written and only the audit records the attempt.
                    var stringAuditAlreadyHaveAMovementWithinTheGracePeriodPT =
                        string.Format(Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod",
                            "PT"));
                    var stringAuditAlreadyHaveAMovementWithinTheGracePeriodEN =
                        string.Format(Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod",
                            "EN"));
                    var stringAuditAlreadyHaveAMovementWithinTheGracePeriodFR =
                        string.Format(Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod",
                            "FR"));
                    var stringAuditAlreadyHaveAMovementWithinTheGracePeriodES =
                        string.Format(Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod",
                            "ES"));
                    TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                        stringAuditAlreadyHaveAMovementWithinTheGracePeriodPT,
                        stringAuditAlreadyHaveAMovementWithinTheGracePeriodEN,
                        stringAuditAlreadyHaveAMovementWithinTheGracePeriodFR,
                        stringAuditAlreadyHaveAMovementWithinTheGracePeriodES, loggedIdUser,
                        "Portal");

                    return "AlreadyHaveMovimentInTolerance";
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then falls through to the generic error audit, so the
                // caller gets ErrorAddMoviment and no exception.
                time.track.utils.Shared.Log.Error("", ex);
            }

            // Shared ending for exceptions and for a database insert that returns "-1".
            var stringAuditErrorAddingMovementPT =
                string.Format(Shared.Rm_GetString("ErrorAddingMovement", "PT"));
            var stringAuditErrorAddingMovementEN =
                string.Format(Shared.Rm_GetString("ErrorAddingMovement", "EN"));
            var stringAuditErrorAddingMovementFR =
                string.Format(Shared.Rm_GetString("ErrorAddingMovement", "FR"));
            var stringAuditErrorAddingMovementES =
                string.Format(Shared.Rm_GetString("ErrorAddingMovement", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction,
                stringAuditErrorAddingMovementPT, stringAuditErrorAddingMovementEN,
                stringAuditErrorAddingMovementFR,
                stringAuditErrorAddingMovementES, loggedIdUser,
                "Portal");
            return "ErrorAddMoviment";
        }
    }
}
