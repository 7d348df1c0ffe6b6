/*
 * Builds and saves monthly work-schedule scales for a selected profile on a calendar grid of six
 * week rows by seven weekday columns, where each cell is a combo box bound to the same schedule
 * table. Page_Load rebuilds the per-request lists that map those controls. The selected profile,
 * the month schedule id, the loaded tables and the week-of-year counter live in Session, so they
 * survive postbacks. Every selection change goes through showMonth, which either lays out a
 * two-row annual template or calls monthChanged and displayTheDaysOfTheMonth to lay out the real
 * month. Apply, copy and clear change only the cells on screen, while the save handler reads the
 * cells back and writes either one 31-slot month record or one record per month across one or more
 * years.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using log4net;
using time.track.logic;

public partial class Schedules_Default : BasePage
{
    protected string textMoviments = "Escalas Mensais";
    /// <summary>
    /// Holds seven weekday lists, Monday first, and each list holds that weekday's six week-row
    /// combo boxes, so [weekday][row] addresses one cell. The page instance is new on every
    /// request, so Page_Load fills this list again each time instead of relying on earlier
    /// requests.
    /// </summary>
    private ArrayList schedulesDays = new ArrayList();
    /// <summary>
    /// Each of these seven lists holds one weekday's combo boxes for week rows 1 to 6, top to
    /// bottom. The capacity of 6 matches the grid's row count, and layout code indexes them with
    /// the row number minus one.
    /// </summary>
    private ArrayList mondays = new ArrayList(6);
    private ArrayList tuesdays = new ArrayList(6);
    private ArrayList wednesdays = new ArrayList(6);
    private ArrayList thursdays = new ArrayList(6);
    private ArrayList fridays = new ArrayList(6);
    private ArrayList saturdays = new ArrayList(6);
    private ArrayList sundays = new ArrayList(6);

    /// <summary>
    /// Holds the week-row labels, one per grid row. displayTheDaysOfTheMonth writes a week-of-year
    /// number into each of them, and showMonth reuses the first two as the captions 1 and 2 of the
    /// annual template.
    /// </summary>
    private ArrayList weekNumbers;
    /// <summary>
    /// Holds the combo boxes that stand for real days, in calendar order, so position k is day k+1
    /// of the month. The non-annual save reads exactly this order into its 31 slots. The annual
    /// layout fills the list with the 14 template cells instead.
    /// </summary>
    private ArrayList monthDays;
    /// <summary>
    /// Holds seven lists of day-number labels, Monday first, parallel to schedulesDays. The label
    /// text is the day of the month, and the holiday-aware branches of the apply handler parse it
    /// back into a date.
    /// </summary>
    private ArrayList days;
    /// <summary>
    /// These per-weekday label lists are also kept as named fields, so the apply handler can pair
    /// label i with combo box i of the same weekday without going through days.
    /// </summary>
    private ArrayList mondaysDays;
    private ArrayList tuesdaysDays;
    private ArrayList wednesdaysDays;
    private ArrayList thursdaysDays;
    private ArrayList fridaysDays;
    private ArrayList saturdaysDays;
    private ArrayList sundaysDays;
    /// <summary>
    /// Receives the very same seven list objects as schedulesDays, so both reach the same combo
    /// boxes. Layout code uses this list to set visibility and schedulesDays to set enabling and
    /// values.
    /// </summary>
    private ArrayList schedulesDaysHandles;
    /// <summary>
    /// Collects the week-row label of each placed day, so a row's label appears here once for every
    /// day in that row. It is always cleared together with monthDays.
    /// </summary>
    private ArrayList monthDaysHandles;

    /// <summary>
    /// Handlers recompute these from the combo boxes whenever they need them. The month is 1-based
    /// and is taken as the month combo index plus one.
    /// </summary>
    private int month;
    private int year;
    /// <summary>
    /// Week-of-year counter kept in Session. displayTheDaysOfTheMonth sets it to the week of the
    /// 1st and then adds one per grid row, six times in all, which leaves its parity equal to the
    /// parity of the first week. Before any month has been shown, the getter returns
    /// Convert.ToInt32(null), which is 0 and therefore even.
    /// </summary>
    private int startWeekYear
    {
        get { return Convert.ToInt32(Session["startWeekYear"]); }
        set { Session.Add("startWeekYear", value); }
    }

    /// <summary>
    /// Schedule table loaded once per session by loadSchedules. Every schedule combo box is bound
    /// to a copy of it with the same value and text fields, which keeps item positions identical in
    /// all of them.
    /// </summary>
    private DataTable dtSchedules
    {
        get { return (DataTable)Session["dtSchedules"]; }
        set { Session.Add("dtSchedules", value); }
    }
    /// <summary>
    /// Profile table after loadProfiles has removed the row whose idProfile equals Oids.oidProfile.
    /// </summary>
    private DataTable dtProfiles
    {
        get { return (DataTable)Session["dtProfiles"]; }
        set { Session.Add("dtProfiles", value); }
    }
    /// <summary>
    /// Holds the last month-schedule table fetched for the selected profile, month and year.
    /// displayTheDaysOfTheMonth filters it by month1 and year1, and the save handler fetches it
    /// again before writing.
    /// </summary>
    private DataTable profileMonthSchedules
    {
        get { return (DataTable)Session["profileMonthSchedules"]; }
        set { Session.Add("profileMonthSchedules", value); }
    }
    /// <summary>
    /// Id of the profile being edited, stored as a string in Session; "-1" marks a failed read of
    /// the query string. showMonth overwrites it from the profile combo, and the database calls in
    /// the save and copy handlers use this value, not the combo.
    /// </summary>
    private String selectedProfile
    {
        get { return (String)Session["selectedProfile"]; }
        set { Session.Add("selectedProfile", value); }
    }
    /// <summary>
    /// Id of the month-schedule record of the shown month, or "-1" when none exists. The save
    /// handler uses it to choose between inserting a new record and updating the existing one, and
    /// the copy handler may reset it to "-1".
    /// </summary>
    private String idSelectedMonthSchedule
    {
        get { return (String)Session["idSelectedMonthSchedule"]; }
        set { Session.Add("idSelectedMonthSchedule", value); }
    }

    /// <summary>
    /// First guards the request. On the first load, neither postback nor callback, it records the
    /// visit, fills the month, year, schedule, operation and profile lists and loads holidays. On
    /// every request it rebuilds the control lists, because they are instance fields. It binds the
    /// 42 day combo boxes only on the first load. Any exception is logged and shown as an error
    /// alert that leads to the home page.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Nothing below can run without the logic object, so the user is sent to the login
            // page with the current path and the method stops.
            if (TimeTrackLogic == null)
            {
                RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
                return;
            }
            // The query parameter is optional. When it is absent, the Session value from an
            // earlier request is kept. A failing read sets "-1", which the auto-display check
            // further down treats as no profile.
            try { if (Request.QueryString["idMonthScale"] != null) { selectedProfile = Request.QueryString["idMonthScale"].ToString(); } }
            catch (Exception ex) { Log.Error("Error getting idEmployee to add data to form: ", ex); selectedProfile = "-1"; }

            // Runs before the permission check, so the refusal message below already uses the
            // user's language.
            loadLanguageResources();

            // Users whose UserFunctions lacks Oids.oidFunctionstimetrackPortalBuildScales get a
            // warning that leads to HomeUrl, and nothing else is built.
            if (!UserFunctions.Contains(Oids.oidFunctionstimetrackPortalBuildScales))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", HomeUrl);
                return;
            }

            // These lists are recreated on every request. days and schedulesDaysHandles are
            // refilled below, while monthDays stays empty until showMonth,
            // displayTheDaysOfTheMonth or the save handler fills it.
            monthDays = new ArrayList();
            monthDaysHandles = new ArrayList();
            days = new ArrayList();
            schedulesDaysHandles = new ArrayList();
            // In the first Page Load, load some data
            if (!IsCallback && !IsPostBack)
            {
                // Each audit text is the localized ViewPage format filled with the localized
                // AddWorkPlan text, built once for each of the four languages and stored in a
                // single audit call with the logged user.
                String textoParaAuditoriaPT = String.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("AddWorkPlan", "PT"));
                String textoParaAuditoriaEN = String.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("AddWorkPlan", "EN"));
                String textoParaAuditoriaFR = String.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("AddWorkPlan", "FR"));
                String textoParaAuditoriaES = String.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("AddWorkPlan", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction, textoParaAuditoriaPT, textoParaAuditoriaEN, textoParaAuditoriaFR, textoParaAuditoriaES, loggedIdUser, "Portal");
                // SaveLog records the account and the requested path, separately from the system
                // audit above.
                SaveLog(loggedIdUser, loggedUsername, AccountID, Request.Url.AbsolutePath);
                comboBoxEditMonth.Items.Clear();
                comboBoxEditMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
                // The month combo index is zero-based, so the current UTC month minus one selects
                // it. Handlers later add one to the index to get the month back.
                comboBoxEditMonth.SelectedIndex = DateTime.UtcNow.Month - 1;
                ASPxComboBoxAno.Items.Clear();
                ASPxComboBoxAno.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
                // Index 10 of the year list is the default selection.
                // ASPxCheckBoxWithoutEnd_CheckedChanged selects the same index when it locks the
                // year.
                ASPxComboBoxAno.SelectedIndex = 10;
                // Stored in Session first, because the main schedule combo and all 42 day combo
                // boxes bind to copies of this table.
                dtSchedules = loadSchedules();
                loadProfiles();
                ASPxComboBoxEditScheduleMain.Items.Clear();
                // Binding a copy leaves the Session table untouched by the control. The day cells
                // use the same fields, so SelectedIndex n names the same schedule here and in
                // every cell, which ButtonAplicar_Click relies on.
                ASPxComboBoxEditScheduleMain.DataSource = dtSchedules.Copy();
                ASPxComboBoxEditScheduleMain.ValueField = "idSchedules";
                ASPxComboBoxEditScheduleMain.TextField = "name";
                ASPxComboBoxEditScheduleMain.DataBind();
                ASPxComboBoxTipoOperacao.Items.Clear();
                // The position of an item in this list is the operation number that the switch in
                // ButtonAplicar_Click dispatches on.
                ASPxComboBoxTipoOperacao.Items.AddRange(TimeTrackLogic.Logic.Parameters.SchedulesOperations);

                // Holidays are loaded on the first request only. The holiday-aware branches of
                // ButtonAplicar_Click test each cell's date against allHolidays.
                LoadAllHolidays();
            }

            // Add the week numbers
            weekNumbers = new ArrayList();
            // Index i of this list is the label of grid row i+1. The row order must match the
            // combo box lists, because layout code indexes both with the same row number.
            weekNumbers.Add(ASPxLabelWeek1);
            weekNumbers.Add(ASPxLabelWeek2);
            weekNumbers.Add(ASPxLabelWeek3);
            weekNumbers.Add(ASPxLabelWeek4);
            weekNumbers.Add(ASPxLabelWeek5);
            weekNumbers.Add(ASPxLabelWeek6);
            // Add the Schedules Mondays
            mondays.Add(ASPxComboBoxMonday1);
            mondays.Add(ASPxComboBoxMonday2);
            mondays.Add(ASPxComboBoxMonday3);
            mondays.Add(ASPxComboBoxMonday4);
            mondays.Add(ASPxComboBoxMonday5);
            mondays.Add(ASPxComboBoxMonday6);
            if (!IsPostBack && !IsCallback)
            {
                // Each cell gets its own copy of dtSchedules, with idSchedules as the value and
                // name as the text, so cell item positions match the main schedule list.
                foreach (ASPxComboBox currentCb in mondays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            // The same list object goes into both outer lists, so position 0 is Monday in
            // schedulesDays and in schedulesDaysHandles alike.
            schedulesDays.Add(mondays);
            schedulesDaysHandles.Add(mondays);
            // Add the Schedules Tuesdays
            tuesdays.Add(ASPxComboBoxTuesday1);
            tuesdays.Add(ASPxComboBoxTuesday2);
            tuesdays.Add(ASPxComboBoxTuesday3);
            tuesdays.Add(ASPxComboBoxTuesday4);
            tuesdays.Add(ASPxComboBoxTuesday5);
            tuesdays.Add(ASPxComboBoxTuesday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in tuesdays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(tuesdays);
            schedulesDaysHandles.Add(tuesdays);
            // Add the Schedules Wednesdays
            wednesdays.Add(ASPxComboBoxWednesday1);
            wednesdays.Add(ASPxComboBoxWednesday2);
            wednesdays.Add(ASPxComboBoxWednesday3);
            wednesdays.Add(ASPxComboBoxWednesday4);
            wednesdays.Add(ASPxComboBoxWednesday5);
            wednesdays.Add(ASPxComboBoxWednesday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in wednesdays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(wednesdays);
            schedulesDaysHandles.Add(wednesdays);
            // Add the Schedules Thursdays
            thursdays.Add(ASPxComboBoxThursday1);
            thursdays.Add(ASPxComboBoxThursday2);
            thursdays.Add(ASPxComboBoxThursday3);
            thursdays.Add(ASPxComboBoxThursday4);
            thursdays.Add(ASPxComboBoxThursday5);
            thursdays.Add(ASPxComboBoxThursday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in thursdays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(thursdays);
            schedulesDaysHandles.Add(thursdays);
            // Add the Schedules Fridays
            fridays.Add(ASPxComboBoxFriday1);
            fridays.Add(ASPxComboBoxFriday2);
            fridays.Add(ASPxComboBoxFriday3);
            fridays.Add(ASPxComboBoxFriday4);
            fridays.Add(ASPxComboBoxFriday5);
            fridays.Add(ASPxComboBoxFriday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in fridays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(fridays);
            schedulesDaysHandles.Add(fridays);
            // Add the Schedules Saturdays
            saturdays.Add(ASPxComboBoxSaturday1);
            saturdays.Add(ASPxComboBoxSaturday2);
            saturdays.Add(ASPxComboBoxSaturday3);
            saturdays.Add(ASPxComboBoxSaturday4);
            saturdays.Add(ASPxComboBoxSaturday5);
            saturdays.Add(ASPxComboBoxSaturday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in saturdays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(saturdays);
            schedulesDaysHandles.Add(saturdays);
            // Add the Schedules Sundays
            sundays.Add(ASPxComboBoxSunday1);
            sundays.Add(ASPxComboBoxSunday2);
            sundays.Add(ASPxComboBoxSunday3);
            sundays.Add(ASPxComboBoxSunday4);
            sundays.Add(ASPxComboBoxSunday5);
            sundays.Add(ASPxComboBoxSunday6);
            if (!IsPostBack && !IsCallback)
            {
                foreach (ASPxComboBox currentCb in sundays)
                {
                    currentCb.Items.Clear();
                    currentCb.DataSource = dtSchedules.Copy();
                    currentCb.ValueField = "idSchedules";  // Value of combobox
                    currentCb.TextField = "name";          // Value to display
                    currentCb.DataBind();
                }
            }

            schedulesDays.Add(sundays);
            schedulesDaysHandles.Add(sundays);
            // Add the Mondays
            mondaysDays = new ArrayList();
            // The day-number labels follow the same row order as the combo boxes, so label i and
            // combo box i of a weekday belong to the same cell.
            mondaysDays.Add(ASPxLabelMonday1);
            mondaysDays.Add(ASPxLabelMonday2);
            mondaysDays.Add(ASPxLabelMonday3);
            mondaysDays.Add(ASPxLabelMonday4);
            mondaysDays.Add(ASPxLabelMonday5);
            mondaysDays.Add(ASPxLabelMonday6);
            // days mirrors schedulesDays column by column, and displayTheDaysOfTheMonth indexes
            // both the same way.
            days.Add(mondaysDays);
            // Add the Tuesdays
            tuesdaysDays = new ArrayList();
            // Tuesday labels. The apply handler reads tuesdaysDays[i] together with tuesdays[i].
            tuesdaysDays.Add(ASPxLabelTuesday1);
            tuesdaysDays.Add(ASPxLabelTuesday2);
            tuesdaysDays.Add(ASPxLabelTuesday3);
            tuesdaysDays.Add(ASPxLabelTuesday4);
            tuesdaysDays.Add(ASPxLabelTuesday5);
            tuesdaysDays.Add(ASPxLabelTuesday6);
            days.Add(tuesdaysDays);
            // Add the Wednesdays
            wednesdaysDays = new ArrayList();
            wednesdaysDays.Add(ASPxLabelWednesday1);
            wednesdaysDays.Add(ASPxLabelWednesday2);
            wednesdaysDays.Add(ASPxLabelWednesday3);
            wednesdaysDays.Add(ASPxLabelWednesday4);
            wednesdaysDays.Add(ASPxLabelWednesday5);
            wednesdaysDays.Add(ASPxLabelWednesday6);
            days.Add(wednesdaysDays);
            // Add the Thursdays
            thursdaysDays = new ArrayList();
            thursdaysDays.Add(ASPxLabelThursday1);
            thursdaysDays.Add(ASPxLabelThursday2);
            thursdaysDays.Add(ASPxLabelThursday3);
            thursdaysDays.Add(ASPxLabelThursday4);
            thursdaysDays.Add(ASPxLabelThursday5);
            thursdaysDays.Add(ASPxLabelThursday6);
            days.Add(thursdaysDays);
            // Add the Fridays
            fridaysDays = new ArrayList();
            fridaysDays.Add(ASPxLabelFriday1);
            fridaysDays.Add(ASPxLabelFriday2);
            fridaysDays.Add(ASPxLabelFriday3);
            fridaysDays.Add(ASPxLabelFriday4);
            fridaysDays.Add(ASPxLabelFriday5);
            fridaysDays.Add(ASPxLabelFriday6);
            days.Add(fridaysDays);
            // Add the Saturdays
            saturdaysDays = new ArrayList();
            saturdaysDays.Add(ASPxLabelSaturday1);
            saturdaysDays.Add(ASPxLabelSaturday2);
            saturdaysDays.Add(ASPxLabelSaturday3);
            saturdaysDays.Add(ASPxLabelSaturday4);
            saturdaysDays.Add(ASPxLabelSaturday5);
            saturdaysDays.Add(ASPxLabelSaturday6);
            days.Add(saturdaysDays);
            // Add the Sundays
            sundaysDays = new ArrayList();
            sundaysDays.Add(ASPxLabelSunday1);
            sundaysDays.Add(ASPxLabelSunday2);
            sundaysDays.Add(ASPxLabelSunday3);
            sundaysDays.Add(ASPxLabelSunday4);
            sundaysDays.Add(ASPxLabelSunday5);
            sundaysDays.Add(ASPxLabelSunday6);
            // After this, days holds seven columns of six labels, which completes the 7 × 6 label
            // grid.
            days.Add(sundaysDays);

            // Auto-display runs only on the first load, and only when a profile id came from the
            // query string or an earlier Session value. The combo selection is set first, because
            // showMonth reads the profile from the combo and not from Session.
            if (!IsPostBack && !IsCallback && selectedProfile != "-1" && selectedProfile != null)
            {
                ASPxComboBoxEditProfile.SelectedItem = ASPxComboBoxEditProfile.Items.FindByValue(selectedProfile);
                showMonth();
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
            ShowAlertBox(Resx.Error, "Error", HomeUrl);
        }
    }

    /// <summary>
    /// Applies the user's language first, so every Resx caption below comes out in that language.
    /// It runs on every request, before the permission check.
    /// </summary>
    private void loadLanguageResources()
    {
        setLanguageFromSelect();
        Label28.Text = Resx.MonthlyScales;
        ASPxLabelNum.Text = Resx.MonthlyScale + ":";
        Label1.Text = Resx.Year + ":";
        ASPxLabelSchedule.Text = Resx.Schedule + ":";
        ASPxLabelName.Text = Resx.Month + ":";
        ASPxLabel1.Text = Resx.TypeOfOperation + ":";
        ASPxButtonApply.Text = Resx.Apply;
        ASPxButtonClear.Text = Resx.Clean;
        ASPxLabel2.Text = Resx.DaysOfTheMonth + ":";
        ASPxLabel3.Text = Resx.Week;
        ASPxLabel4.Text = Resx.Monday;
        ASPxLabel5.Text = Resx.Tuesday;
        ASPxLabel6.Text = Resx.Wednesday;
        ASPxLabel7.Text = Resx.Thursday;
        ASPxLabel8.Text = Resx.Friday;
        ASPxLabel9.Text = Resx.Saturday;
        ASPxLabel10.Text = Resx.Sunday;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;
        ASPxButtonCopyScale.Text = Resx.CopyPreviousScale;
        ASPxCheckBoxCopyDay.Text = Resx.CopyDay;
        ASPxCheckBoxEditAllYear.Text = Resx.Annual;
        ASPxCheckBoxWithoutEnd.Text = Resx.WithouEndDate;
        ASPxButtonAdd.Text = Resx.Add;
    }

    /// <summary>
    /// Loads the profile table into Session, removes the excluded profile and binds a copy to the
    /// profile combo. Errors are only logged. ASPxButtonRefreshProfile_Click calls this method
    /// again to reload the list.
    /// </summary>
    private void loadProfiles()
    {
        try
        {
            dtProfiles = TimeTrackLogic.Logic.Parameters.AllAuxTab.Profiles;
            // Only the first matching row is removed. showMonth and the save handler also refuse
            // this id, so the excluded profile cannot be edited through this page.
            DataRow[] profiles = dtProfiles.Select("idProfile = '" + Oids.oidProfile + "'");
            if (profiles.Length != 0)
                dtProfiles.Rows.Remove(profiles[0]);
            ASPxComboBoxEditProfile.Items.Clear();
            ASPxComboBoxEditProfile.DataSource = dtProfiles.Copy();
            ASPxComboBoxEditProfile.ValueField = "idProfile";  // Value of combobox
            ASPxComboBoxEditProfile.TextField = "name";          // Value to display
            ASPxComboBoxEditProfile.DataBind();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Central redraw used by every selection change. It reads the year and the profile from the
    /// combo boxes, stores the profile in Session, and then lays out either the annual two-week
    /// template or, through monthChanged, the real calendar month. A null profile value throws
    /// inside the try block and is only logged, which leaves the grid as it was.
    /// </summary>
    private void showMonth()
    {
        try
        {
            if (ASPxComboBoxAno.SelectedItem != null)
                year = Convert.ToInt32(ASPxComboBoxAno.SelectedItem.Text);
            else
                year = DateTime.Now.Year;
            // The profile combo is the source here. This overwrite is what makes the later save
            // and copy handlers work on the profile shown on screen.
            selectedProfile = ASPxComboBoxEditProfile.Value.ToString();
            Log.Debug("selectedProfile: " + selectedProfile);
            // Returning early leaves the previous layout on screen when the excluded profile is
            // chosen.
            if (selectedProfile == Oids.oidProfile)
                return;
            // Annual mode shows two template rows per weekday. saveYearMonthsSchedule later
            // applies row 1 to odd weeks of the year and row 2 to even weeks.
            if (ASPxCheckBoxEditAllYear.Checked) // If edit all year schedule is checked
            {
                ButtonSave.Enabled = true;
                // Number of template rows kept. With 2, rows 3 to 6 are hidden and disabled.
                int tempNumDays = 2;
                comboBoxEditMonth.Enabled = false;
                monthDays.Clear();
                monthDaysHandles.Clear();
                int j = 0;
                // j counts the rows shown. The first two labels get the captions 1 and 2 and
                // become visible; once j reaches 2, every further label is hidden without changing
                // j. Example: six labels come out as 1, 2 and then four hidden labels.
                foreach (ASPxLabel dayNumber in weekNumbers)
                {
                    if (j == tempNumDays)
                    {
                        dayNumber.Visible = false;
                    }
                    else
                    {
                        j = j + 1;
                        dayNumber.Text = j.ToString();
                        dayNumber.Visible = true;
                        monthDaysHandles.Add(dayNumber);
                    }
                }
                // The same count-to-two pattern for visibility. schedulesDaysHandles holds the
                // same lists as schedulesDays, so this loop and the next act on the same combo
                // boxes.
                foreach (ArrayList dayList in schedulesDaysHandles)
                {
                    int daysShown = 0;
                    foreach (ASPxComboBox day in dayList)
                    {
                        if (daysShown == tempNumDays)
                        {
                            day.Visible = false;
                        }
                        else
                        {
                            daysShown = daysShown + 1;
                            day.Visible = true;
                        }
                    }
                }
                // Enables the first two cells of each weekday and adds them to monthDays in
                // weekday order: Monday row 1, Monday row 2, Tuesday row 1, and so on, 14 cells in
                // all. All other cells are disabled.
                foreach (ArrayList dayList in schedulesDays)
                {
                    int daysEnabled = 0;
                    foreach (ASPxComboBox day in dayList)
                    {
                        if (daysEnabled == tempNumDays)
                        {
                            day.Enabled = false;
                        }
                        else
                        {
                            daysEnabled = daysEnabled + 1;
                            day.Enabled = true;
                            monthDays.Add(day);
                        }
                    }
                }

                // Day-of-month numbers have no meaning in the template, so all 42 labels are
                // hidden. Their text is left as it was.
                foreach (ArrayList daylList in days)
                {
                    foreach (ASPxLabel day in daylList)
                    {
                        day.Visible = false;
                    }
                }
            }
            else // If edit all year schedule is not checked
            {
                // Re-enables the month choice before the real month is drawn.
                comboBoxEditMonth.Enabled = true;
                monthChanged();
            }
        }
        catch (Exception ex)
        {
            Log.Error("showMonth: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Loads the selected profile's month schedules for the chosen month and year. It then passes
    /// the weekday column of the 1st and the month length to displayTheDaysOfTheMonth. It does
    /// nothing when no profile is selected. A missing month or year selection falls back to the
    /// current local month or year.
    /// </summary>
    private void monthChanged()
    {
        // Both conditions must hold to stop, so a profile that has a value but no selected index
        // still continues.
        if (ASPxComboBoxEditProfile.SelectedIndex == -1 && ASPxComboBoxEditProfile.Value == null)
        {
            return;
        }
        if (comboBoxEditMonth.SelectedIndex >= 0)
            month = comboBoxEditMonth.SelectedIndex + 1;
        else
            month = DateTime.Now.Month;
        if (ASPxComboBoxAno.SelectedItem != null)
            year = Convert.ToInt32(ASPxComboBoxAno.SelectedItem.Text);
        else
            year = DateTime.Now.Year;
        // The month comes from a zero-based index plus one or from the clock, so it is 1 to 12
        // here. The check guards the DateTime constructor below.
        if (month > 0 && month < 13 && year > 0)
        {
            // The fetch happens before the layout, so displayTheDaysOfTheMonth can filter this
            // table and pre-fill each cell.
            profileMonthSchedules = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(selectedProfile, month, year);
            try
            {
                DateTime firstDay = new DateTime(year, month, 1);
                int lastDay = DateTime.DaysInMonth(year, month);
                DateTime today = DateTime.Now;
                DayOfWeek day = firstDay.DayOfWeek;
                // Maps the weekday of the 1st to a 1-based column, Monday 1 to Sunday 7, matching
                // the column order built in Page_Load. Example: a month starting on a Wednesday
                // gives startDay 3, so row 1 shows days 1 to 5 in columns 3 to 7.
                switch (day)
                {
                    case DayOfWeek.Monday:
                        displayTheDaysOfTheMonth(1, lastDay);
                        break;
                    case DayOfWeek.Tuesday:
                        displayTheDaysOfTheMonth(2, lastDay);
                        break;
                    case DayOfWeek.Wednesday:
                        displayTheDaysOfTheMonth(3, lastDay);
                        break;
                    case DayOfWeek.Thursday:
                        displayTheDaysOfTheMonth(4, lastDay);
                        break;
                    case DayOfWeek.Friday:
                        displayTheDaysOfTheMonth(5, lastDay);
                        break;
                    case DayOfWeek.Saturday:
                        displayTheDaysOfTheMonth(6, lastDay);
                        break;
                    case DayOfWeek.Sunday:
                        displayTheDaysOfTheMonth(7, lastDay);
                        break;
                    default:
                        Log.Error("Can identify the day of week (" + firstDay.DayOfWeek + ") in AddMonthSchedules");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("error in month changed: " + ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// Fetches all schedules for the logged user's departments and adds two TimeSpan columns,
    /// derived by position from the fourth and fifth columns. A value that cannot be converted to
    /// DateTime leaves the default DateTime, which gives a zero TimeSpan. Example: an entry of
    /// 08:30:00 on any date becomes 08:30:00 in entryHour2. Page_Load stores the result in Session
    /// and binds it to every schedule combo box.
    /// </summary>
    public DataTable loadSchedules()
    {
        DataTable dt = TimeTrackLogic.Logic.DbMethods.getAllSchedules(loggedListDepartments, true);
        dt.Columns.Add("entryHour2", typeof(TimeSpan));
        dt.Columns.Add("exitHour2", typeof(TimeSpan));
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Each row starts from the default DateTime, so a failed conversion below yields
            // 00:00:00 instead of a value from the previous row.
            DateTime entry = new DateTime();
            DateTime exit = new DateTime();
            try
            {
                entry = Convert.ToDateTime(dt.Rows[i][3]);
            }
            catch (Exception ex) { }
            try
            {
                exit = Convert.ToDateTime(dt.Rows[i][4]);
            }
            catch (Exception ex) { }
            dt.Rows[i]["entryHour2"] = convertDateTimeToTimeSpan(entry);
            dt.Rows[i]["exitHour2"] = convertDateTimeToTimeSpan(exit);
        }
        return dt;
    }

    /// <summary>
    /// Keeps only hours, minutes and seconds. The date part and fractions of a second are dropped,
    /// so 23:59:59.900 becomes 23:59:59.
    /// </summary>
    private TimeSpan convertDateTimeToTimeSpan(DateTime value)
    {
        return new TimeSpan(value.Hour, value.Minute, value.Second);
    }

    /// <summary>
    /// Returns true when the Session week counter is odd. Because the counter is advanced six times
    /// after the week of the 1st is stored, an even number of steps, its parity still reflects that
    /// first week. Example: week 9 becomes 15, which is odd, so week row 1 counts as odd.
    /// </summary>
    private bool firstMonthWeekOdd()
    {
        if (startWeekYear % 2 == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Builds a table with the columns of orig and imports the given rows into it. An empty array
    /// gives an empty table with the schema, which displayTheDaysOfTheMonth then treats as having
    /// no month schedule.
    /// </summary>
    private DataTable ConvertDataRowToTable(DataRow[] ar, DataTable orig)
    {
        DataTable dataTable = orig.Clone();
        foreach (DataRow rw in ar)
            dataTable.ImportRow(rw);
        return dataTable;
    }

    /// <summary>
    /// Applies up to three changes to all 42 cells, in this order: disable, enable, reset to the
    /// first item. If both disable and enable are true, the cell ends up enabled because enable
    /// runs second. The layout calls it with (true, false, true) to clear the grid, and so does the
    /// clear button.
    /// </summary>
    private void monthScheduleOperation(bool disable, bool enable, bool clean)
    {
        foreach (ArrayList dayList in schedulesDays)
        {
            foreach (ASPxComboBox day in dayList)
            {
                if (disable)
                    day.Enabled = false;
                if (enable)
                    day.Enabled = true;
                // SelectedIndex 0 is the first row of the bound schedule table, so a cleared cell
                // shows that schedule and not an empty choice.
                if (clean)
                    day.SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// Lays out the month on the 6 × 7 grid from the month and year fields, which must already be
    /// set, and pre-fills each day from profileMonthSchedules. Going row by row and Monday to
    /// Sunday, it hides and disables cells before startDay in row 1 and cells after lastDay. It
    /// enables and numbers real days and appends them to monthDays in day order. Example: a 31-day
    /// month starting on Saturday uses row 1 for days 1 and 2, rows 2 to 5 for days 3 to 30, and
    /// row 6 for day 31.
    /// </summary>
    private void displayTheDaysOfTheMonth(int startDay, int lastDay)
    {
        DateTime tempD = new DateTime(year, month, 1);
        // Uses the FirstDay rule with Monday as the first weekday: week 1 is the week containing 1
        // January, and each later week starts on a Monday. The counter is stored in Session and
        // then advanced once per grid row below.
        this.startWeekYear = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(tempD,
                    System.Globalization.CalendarWeekRule.FirstDay,
                    DayOfWeek.Monday);

        // The filter's numbers come from the int fields, so the filter text always holds plain
        // numbers.
        string filter = string.Format("month1 = {0} AND year1 = {1}", this.month, this.year);
        DataRow[] result = profileMonthSchedules.Select(filter);
        DataTable monthSchedule = ConvertDataRowToTable(result, profileMonthSchedules).Copy();
        // Column 0 of the first matching row is taken as the record id. When no row matches,
        // Rows[0] throws and the id becomes "-1", which tells the save handler to insert.
        try { idSelectedMonthSchedule = monthSchedule.Rows[0][0].ToString(); }
        catch (Exception ex) { idSelectedMonthSchedule = "-1"; }

        monthDays.Clear();
        monthDaysHandles.Clear();
        // Every cell is disabled and reset to the first item before the layout. Cells the loop
        // does not enable stay disabled, and days without a saved value show the first schedule.
        monthScheduleOperation(true, false, true);
        int counter = 1;
        bool firstDayFound = false;
        for (int i = 1; i <= 6; i++)
        {
            // Each row label gets the current week number and starts hidden. It becomes visible
            // only when a day of that row passes through the middle branch below.
            ASPxLabel dayNumber = (ASPxLabel)weekNumbers[i - 1];
            dayNumber.Text = this.startWeekYear.ToString();
            dayNumber.Visible = false;
            this.startWeekYear++;
            for (int j = 1; j <= 7; j++)
            {
                // day and dayH are the same control, because both outer lists share the weekday
                // lists. dayH is used only for visibility.
                ASPxComboBox day = (ASPxComboBox)((ArrayList)schedulesDays[j - 1])[i - 1];
                ASPxComboBox dayH = (ASPxComboBox)((ArrayList)schedulesDaysHandles[j - 1])[i - 1];
                ASPxLabel countDay = (ASPxLabel)((ArrayList)days[j - 1])[i - 1];
                // Until the 1st has been placed, row 1 accepts a day only at column startDay. The
                // columns before it are hidden and left unnumbered.
                if ((i == 1) && !firstDayFound)
                {
                    if (j == startDay)
                    {
                        day.Enabled = true;
                        // The column index counter equals the day number, so day 1 reads column 1,
                        // right after the id column. When there is no saved record, the exception
                        // is swallowed and the reset value stays.
                        try { day.Value = monthSchedule.Rows[0][counter].ToString(); }
                        catch (Exception ex) { }
                        monthDays.Add(day);
                        firstDayFound = true;
                        countDay.Text = counter.ToString();
                        countDay.Visible = true;
                        dayH.Visible = true;
                        // This branch does not make the row label visible. The following days of
                        // row 1 go through the middle branch, which does.
                        monthDaysHandles.Add(dayNumber);
                    }
                    else
                    {
                        day.Enabled = false;
                        day.Visible = false;
                        countDay.Text = string.Empty;
                        countDay.Visible = false;
                        dayH.Visible = false;
                    }
                }
                else if (counter <= lastDay)
                {
                    day.Enabled = true;
                    try { day.Value = monthSchedule.Rows[0][counter].ToString(); }
                    catch (Exception ex) { }
                    countDay.Text = counter.ToString();
                    countDay.Visible = true;
                    monthDays.Add(day);
                    monthDaysHandles.Add(dayNumber);
                    dayNumber.Visible = true;
                    dayH.Visible = true;
                }
                else
                {
                    day.Enabled = false;
                    day.Visible = false;
                    countDay.Text = string.Empty;
                    countDay.Visible = false;
                    // Clearing the flag stops counter from advancing, so every later cell also
                    // falls into this hidden branch. counter stays at lastDay + 1.
                    firstDayFound = false;
                    dayH.Visible = false;
                }
                // counter is the next day number to place, and it advances only after a placed
                // day.
                if (firstDayFound)
                    counter++;
            }
        }
    }

    /// <summary>
    /// Fills day cells with the schedule chosen in the main combo, according to the operation
    /// index. 0 covers every weekday, 1 Monday to Friday and 2 the weekend. 3 and 4 cover Monday to
    /// Friday on alternating week rows, and 5 to 11 each cover one weekday from Monday to Sunday.
    /// Only the on-screen selections change; nothing reaches the database until the save handler
    /// runs. An audit record with the selections and options is added afterwards, even for an
    /// unknown index.
    /// </summary>
    protected void ButtonAplicar_Click(object sender, EventArgs e)
    {
        // Validation checks the operation, then the profile, then the schedule. Any missing
        // selection stops with a warning before any cell changes.
        if (ASPxComboBoxTipoOperacao.SelectedIndex == -1)
        {
            ShowAlertBox(Resx.PleaseSelectSchedule, "Warning", "");
            return;
        }
        if (ASPxComboBoxEditProfile.SelectedIndex == -1)
        {
            ShowAlertBox(Resx.PleaseSelectAMonthlyScale, "Warning", "");
            return;
        }
        if (ASPxComboBoxEditScheduleMain.SelectedIndex == -1)
        {
            ShowAlertBox(Resx.PleaseSelectSchedule, "Warning", "");
            return;
        }
        // The year falls back to the current year when the year combo has no selected item.
        if (ASPxComboBoxAno.SelectedItem != null)
            year = Convert.ToInt32(ASPxComboBoxAno.SelectedItem.Text);
        else
            year = DateTime.Now.Year;
        if (comboBoxEditMonth.SelectedIndex >= 0)
            month = comboBoxEditMonth.SelectedIndex + 1;
        else
            month = DateTime.Now.Month;

        int operation = -1;
        // scheduleSelectedIndex is a position in the main schedule list. It can be assigned
        // directly to any day cell because all cells are bound to copies of the same table with
        // the same fields.
        int scheduleSelectedIndex = 1;
        try
        {
            operation = ASPxComboBoxTipoOperacao.SelectedIndex;
            scheduleSelectedIndex = ASPxComboBoxEditScheduleMain.SelectedIndex;
        }
        catch (Exception ex)
        {
            return;
        }
        // The month combo must still have a selection. In annual mode it keeps one, because
        // showMonth only disables it.
        if (operation >= 0 && comboBoxEditMonth.SelectedIndex >= 0)
        {
            switch (operation)
            {
                case 0: // Whole week
                    // The holiday-aware path runs only outside annual mode, since only a real
                    // month has dated cells. It turns each cell's day label back into a date and
                    // leaves unchanged any cell whose date is in allHolidays.
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < mondays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)mondaysDays[i];
                            int day;
                            // A cell is considered only when its label holds a day number that
                            // parses. Empty labels of cells outside the month fail this test.
                            // Example: label "25" with month 12 of the chosen year gives day 25 of
                            // month 12, which is skipped when listed as a holiday.
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox monday = (ASPxComboBox)mondays[i];
                                    // Disabled cells lie outside the month and are left as they
                                    // are.
                                    if (monday.Enabled)
                                        monday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        // Tuesday cells follow the same holiday rule, pairing tuesdaysDays[i] with
                        // tuesdays[i].
                        for (int i = 0; i < tuesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)tuesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox tuesday = (ASPxComboBox)tuesdays[i];
                                    if (tuesday.Enabled)
                                        tuesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < wednesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)wednesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox wednesday = (ASPxComboBox)wednesdays[i];
                                    if (wednesday.Enabled)
                                        wednesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < thursdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)thursdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox thursday = (ASPxComboBox)thursdays[i];
                                    if (thursday.Enabled)
                                        thursday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < fridays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)fridaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox friday = (ASPxComboBox)fridays[i];
                                    if (friday.Enabled)
                                        friday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < saturdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)saturdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox saturday = (ASPxComboBox)saturdays[i];
                                    if (saturday.Enabled)
                                        saturday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        // Among the grouped operations, Sunday cells are included only in case 0
                        // and case 2.
                        for (int i = 0; i < sundays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)sundaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox sunday = (ASPxComboBox)sundays[i];
                                    if (sunday.Enabled)
                                        sunday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the holiday check, every enabled cell of all seven weekdays gets
                        // the schedule. In annual mode this covers the two template rows, the only
                        // enabled ones.
                        foreach (ASPxComboBox saturday in saturdays)
                        {
                            if (saturday.Enabled)
                                saturday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox sunday in sundays)
                        {
                            if (sunday.Enabled)
                                sunday.SelectedIndex = scheduleSelectedIndex;
                        }
                        // The order of the weekday loops has no effect, because each cell is set
                        // independently.
                        foreach (ASPxComboBox monday in mondays)
                        {
                            if (monday.Enabled)
                                monday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox tuesday in tuesdays)
                        {
                            if (tuesday.Enabled)
                                tuesday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox wednesday in wednesdays)
                        {
                            if (wednesday.Enabled)
                                wednesday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox thursday in thursdays)
                        {
                            if (thursday.Enabled)
                                thursday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox friday in fridays)
                        {
                            if (friday.Enabled)
                                friday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                // Case 1 repeats the pattern for Monday to Friday only, so Saturday and Sunday
                // cells keep their current values.
                case 1: // All Week Days
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < mondays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)mondaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox monday = (ASPxComboBox)mondays[i];
                                    if (monday.Enabled)
                                        monday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < tuesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)tuesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox tuesday = (ASPxComboBox)tuesdays[i];
                                    if (tuesday.Enabled)
                                        tuesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < wednesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)wednesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox wednesday = (ASPxComboBox)wednesdays[i];
                                    if (wednesday.Enabled)
                                        wednesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < thursdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)thursdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox thursday = (ASPxComboBox)thursdays[i];
                                    if (thursday.Enabled)
                                        thursday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < fridays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)fridaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox friday = (ASPxComboBox)fridays[i];
                                    if (friday.Enabled)
                                        friday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox monday in mondays)
                        {
                            if (monday.Enabled)
                                monday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox tuesday in tuesdays)
                        {
                            if (tuesday.Enabled)
                                tuesday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox wednesday in wednesdays)
                        {
                            if (wednesday.Enabled)
                                wednesday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox thursday in thursdays)
                        {
                            if (thursday.Enabled)
                                thursday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox friday in fridays)
                        {
                            if (friday.Enabled)
                                friday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                // Case 2 touches only Saturday and Sunday cells.
                case 2: // Weekend
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < saturdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)saturdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox saturday = (ASPxComboBox)saturdays[i];
                                    if (saturday.Enabled)
                                        saturday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                        for (int i = 0; i < sundays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)sundaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox sunday = (ASPxComboBox)sundays[i];
                                    if (sunday.Enabled)
                                        sunday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox saturday in saturdays)
                        {
                            if (saturday.Enabled)
                                saturday.SelectedIndex = scheduleSelectedIndex;
                        }
                        foreach (ASPxComboBox sunday in sundays)
                        {
                            if (sunday.Enabled)
                                sunday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                // Alternating weeks: a flag toggles on each row, so a weekday gets the schedule on
                // every second row. The flag starts from firstMonthWeekOdd, so with an odd first
                // week rows 1, 3 and 5 are set, and with an even first week rows 2, 4 and 6.
                case 3: // Weekly Alternated 1st/3rd weeks
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        // The flag is reset before each weekday, so all five weekday columns
                        // follow the same row pattern.
                        bool firstMonthWeekOddTemp = firstMonthWeekOdd();
                        for (int i = 0; i < mondays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                // The toggle happens before the label check, so rows outside the
                                // month still count toward the alternation.
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)mondaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox monday = (ASPxComboBox)mondays[i];
                                        if (monday.Enabled)
                                            monday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        // Reset before the Tuesday column so it alternates in step with Monday.
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        for (int i = 0; i < tuesdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)tuesdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox tuesday = (ASPxComboBox)tuesdays[i];
                                        if (tuesday.Enabled)
                                            tuesday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        for (int i = 0; i < wednesdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)wednesdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox wednesday = (ASPxComboBox)wednesdays[i];
                                        if (wednesday.Enabled)
                                            wednesday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        for (int i = 0; i < thursdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)thursdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox thursday = (ASPxComboBox)thursdays[i];
                                        if (thursday.Enabled)
                                            thursday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        // Friday is the last column for both alternating operations. Weekend cells
                        // are never set by them.
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        for (int i = 0; i < fridays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)fridaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox friday = (ASPxComboBox)fridays[i];
                                        if (friday.Enabled)
                                            friday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                    }
                    else
                    {
                        // This branch sets every row of the chosen parity without looking at
                        // Enabled, so disabled cells can receive the value too.
                        bool firstMonthWeekOddTemp = firstMonthWeekOdd();
                        foreach (ASPxComboBox monday in mondays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                monday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        foreach (ASPxComboBox tuesday in tuesdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                tuesday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        foreach (ASPxComboBox wednesday in wednesdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                wednesday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        foreach (ASPxComboBox thursday in thursdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                thursday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = firstMonthWeekOdd();
                        foreach (ASPxComboBox friday in fridays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                friday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                    }
                    break;
                // Case 4 starts from the negated parity, which gives the rows that case 3 leaves
                // out: with an odd first week, rows 2, 4 and 6.
                case 4: //Weekly Alternated 2nd/4th weeks
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        bool firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        for (int i = 0; i < mondays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)mondaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox monday = (ASPxComboBox)mondays[i];
                                        if (monday.Enabled)
                                            monday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        for (int i = 0; i < tuesdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)tuesdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox tuesday = (ASPxComboBox)tuesdays[i];
                                        if (tuesday.Enabled)
                                            tuesday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        for (int i = 0; i < wednesdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)wednesdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox wednesday = (ASPxComboBox)wednesdays[i];
                                        if (wednesday.Enabled)
                                            wednesday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        for (int i = 0; i < thursdays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)thursdaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox thursday = (ASPxComboBox)thursdays[i];
                                        if (thursday.Enabled)
                                            thursday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        for (int i = 0; i < fridays.Count; i++)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                firstMonthWeekOddTemp = false;
                                ASPxLabel currentMonthDay = (ASPxLabel)fridaysDays[i];
                                int day;
                                if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                                {
                                    DateTime date = new DateTime(year, month, day);
                                    if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                    {
                                        ASPxComboBox friday = (ASPxComboBox)fridays[i];
                                        if (friday.Enabled)
                                            friday.SelectedIndex = scheduleSelectedIndex;
                                    }
                                }
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                    }
                    else
                    {
                        // Same unconditional row pattern as the plain branch of case 3, shifted by
                        // one row.
                        bool firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        foreach (ASPxComboBox monday in mondays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                monday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        foreach (ASPxComboBox tuesday in tuesdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                tuesday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        foreach (ASPxComboBox wednesday in wednesdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                wednesday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        foreach (ASPxComboBox thursday in thursdays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                thursday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                        firstMonthWeekOddTemp = !firstMonthWeekOdd();
                        foreach (ASPxComboBox friday in fridays)
                        {
                            if (firstMonthWeekOddTemp)
                            {
                                friday.SelectedIndex = scheduleSelectedIndex;
                                firstMonthWeekOddTemp = false;
                            }
                            else
                                firstMonthWeekOddTemp = true;
                        }
                    }
                    break;
                // Cases 5 to 11 each fill one weekday column, Monday through Sunday, with the same
                // holiday and Enabled rules as the grouped cases.
                case 5: // Mondays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < mondays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)mondaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox monday = (ASPxComboBox)mondays[i];
                                    if (monday.Enabled)
                                        monday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox monday in mondays)
                        {
                            if (monday.Enabled)
                                monday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                case 6: // Tuesdays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < tuesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)tuesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox tuesday = (ASPxComboBox)tuesdays[i];
                                    if (tuesday.Enabled)
                                        tuesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox tuesday in tuesdays)
                        {
                            if (tuesday.Enabled)
                                tuesday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                case 7: // Wednesdays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < wednesdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)wednesdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox wednesday = (ASPxComboBox)wednesdays[i];
                                    if (wednesday.Enabled)
                                        wednesday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox wednesday in wednesdays)
                        {
                            if (wednesday.Enabled)
                                wednesday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                case 8: // Thursdays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < thursdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)thursdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox thursday = (ASPxComboBox)thursdays[i];
                                    if (thursday.Enabled)
                                        thursday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox thursday in thursdays)
                        {
                            if (thursday.Enabled)
                                thursday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                case 9: // Fridays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < fridays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)fridaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox friday = (ASPxComboBox)fridays[i];
                                    if (friday.Enabled)
                                        friday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox friday in fridays)
                        {
                            if (friday.Enabled)
                                friday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                case 10: // Sartudays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < saturdays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)saturdaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox saturday = (ASPxComboBox)saturdays[i];
                                    if (saturday.Enabled)
                                        saturday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox saturday in saturdays)
                        {
                            if (saturday.Enabled)
                                saturday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                // Sunday is the highest operation index handled. Any larger index reaches the
                // default alert.
                case 11: // Sundays
                    if (ASPxCheckBoxIgnoreHolidays.Checked && !ASPxCheckBoxEditAllYear.Checked)
                    {
                        for (int i = 0; i < sundays.Count; i++)
                        {
                            ASPxLabel currentMonthDay = (ASPxLabel)sundaysDays[i];
                            int day;
                            if (currentMonthDay.Text != "" && !currentMonthDay.Text.Contains("emptySpaceItem") && Int32.TryParse(currentMonthDay.Text, out day))
                            {
                                DateTime date = new DateTime(year, month, day);
                                if (!allHolidays.Contains(new DateTime(date.Year, date.Month, date.Day)))
                                {
                                    ASPxComboBox sunday = (ASPxComboBox)sundays[i];
                                    if (sunday.Enabled)
                                        sunday.SelectedIndex = scheduleSelectedIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ASPxComboBox sunday in sundays)
                        {
                            if (sunday.Enabled)
                                sunday.SelectedIndex = scheduleSelectedIndex;
                        }
                    }
                    break;
                // An index outside 0 to 11 changes no cell, but control still continues to the
                // audit below.
                default:
                    ShowAlertBox(Resx.UnknownOptionContactYourDealer, "Info", "");
                    break;
            }
            // For each checked box, its option text is appended with a " ; " separator, in the
            // order annual, copy day, without end date. The result is passed as the last format
            // argument.
            string textoParaAuditoriaPT = "";
            string textoParaAuditoriaEN = "";
            string textoParaAuditoriaFR = "";
            string textoParaAuditoriaES = "";
            if (ASPxCheckBoxEditAllYear.Checked)
            {
                textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("Annual", "PT") + " ; ";
                textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("Annual", "EN") + " ; ";
                textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("Annual", "FR") + " ; ";
                textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("Annual", "ES") + " ; ";
            }
            if (ASPxCheckBoxCopyDay.Checked)
            {
                textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("CopyDay", "PT") + " ; ";
                textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("CopyDay", "EN") + " ; ";
                textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("CopyDay", "FR") + " ; ";
                textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("CopyDay", "ES") + " ; ";
            }
            if (ASPxCheckBoxWithoutEnd.Checked)
            {
                textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("WithouEndDate", "PT") + " ; ";
                textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("WithouEndDate", "EN") + " ; ";
                textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("WithouEndDate", "FR") + " ; ";
                textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("WithouEndDate", "ES") + " ; ";
            }
            // The audit message names the schedule, operation, profile, month and year as shown in
            // their combos, using the localized ApplyMonthlyScale format.
            String textoParaAuditoriaPT_ = String.Format(Shared.Rm_GetString("ApplyMonthlyScale", "PT"), ASPxComboBoxEditScheduleMain.SelectedItem.Text, ASPxComboBoxTipoOperacao.SelectedItem.Text, ASPxComboBoxEditProfile.SelectedItem.Text, comboBoxEditMonth.SelectedItem.Text, ASPxComboBoxAno.SelectedItem.Text, textoParaAuditoriaPT);
            String textoParaAuditoriaEN_ = String.Format(Shared.Rm_GetString("ApplyMonthlyScale", "EN"), ASPxComboBoxEditScheduleMain.SelectedItem.Text, ASPxComboBoxTipoOperacao.SelectedItem.Text, ASPxComboBoxEditProfile.SelectedItem.Text, comboBoxEditMonth.SelectedItem.Text, ASPxComboBoxAno.SelectedItem.Text, textoParaAuditoriaEN);
            String textoParaAuditoriaFR_ = String.Format(Shared.Rm_GetString("ApplyMonthlyScale", "FR"), ASPxComboBoxEditScheduleMain.SelectedItem.Text, ASPxComboBoxTipoOperacao.SelectedItem.Text, ASPxComboBoxEditProfile.SelectedItem.Text, comboBoxEditMonth.SelectedItem.Text, ASPxComboBoxAno.SelectedItem.Text, textoParaAuditoriaFR);
            String textoParaAuditoriaES_ = String.Format(Shared.Rm_GetString("ApplyMonthlyScale", "ES"), ASPxComboBoxEditScheduleMain.SelectedItem.Text, ASPxComboBoxTipoOperacao.SelectedItem.Text, ASPxComboBoxEditProfile.SelectedItem.Text, comboBoxEditMonth.SelectedItem.Text, ASPxComboBoxAno.SelectedItem.Text, textoParaAuditoriaES);
            TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction, textoParaAuditoriaPT_, textoParaAuditoriaEN_, textoParaAuditoriaFR_, textoParaAuditoriaES_, loggedIdUser, "Portal");
        }
    }

    /// <summary>
    /// Clears the grid on screen. After adding an audit record, every cell is disabled and reset to
    /// the first schedule. Nothing is deleted from the database, and a later selection change
    /// redraws the month from stored data. It stops with a warning when no operation is selected.
    /// </summary>
    protected void Button3_Click(object sender, EventArgs e)
    {
        if (ASPxComboBoxTipoOperacao.SelectedIndex == -1)
        {
            ShowAlertBox(Resx.YouMustSelectAProfile, "Warning", "");
            return;
        }
        String textoParaAuditoriaPT = String.Format(Shared.Rm_GetString("ClearMonthlyScale", "PT"));
        String textoParaAuditoriaEN = String.Format(Shared.Rm_GetString("ClearMonthlyScale", "EN"));
        String textoParaAuditoriaFR = String.Format(Shared.Rm_GetString("ClearMonthlyScale", "FR"));
        String textoParaAuditoriaES = String.Format(Shared.Rm_GetString("ClearMonthlyScale", "ES"));
        TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeAction, textoParaAuditoriaPT, textoParaAuditoriaEN, textoParaAuditoriaFR, textoParaAuditoriaES, loggedIdUser, "Portal");
        // The cells stay disabled until showMonth lays the grid out again.
        monthScheduleOperation(true, false, true);
    }

    /// <summary>
    /// Saves the grid for the Session profile. In annual mode it reads the two template rows per
    /// weekday and writes one month record per month, from the chosen year up to that year, or ten
    /// years later when no end date is set. Otherwise it reads the visible cells in calendar order
    /// into 31 slots and inserts or updates the shown month's record. Outcomes are reported by
    /// alert, and creates and updates are audited.
    /// </summary>
    protected void simpleButtonSaveMonthSchedules_Click(object sender, EventArgs e)
    {
        monthDays.Clear();
        // Visible cells are collected row by row and Monday to Sunday, the same order in which
        // displayTheDaysOfTheMonth placed the days, so index k is day k+1. Example: in a month
        // starting on Wednesday, the first visible cell is row 1 Wednesday, which becomes index 0,
        // day 1.
        for (int i = 0; i < 6; i++)
        {
            if (((ASPxComboBox)mondays[i]).Visible)
                monthDays.Add((ASPxComboBox)mondays[i]);
            if (((ASPxComboBox)tuesdays[i]).Visible)
                monthDays.Add((ASPxComboBox)tuesdays[i]);
            if (((ASPxComboBox)wednesdays[i]).Visible)
                monthDays.Add((ASPxComboBox)wednesdays[i]);
            if (((ASPxComboBox)thursdays[i]).Visible)
                monthDays.Add((ASPxComboBox)thursdays[i]);
            if (((ASPxComboBox)fridays[i]).Visible)
                monthDays.Add((ASPxComboBox)fridays[i]);
            if (((ASPxComboBox)saturdays[i]).Visible)
                monthDays.Add((ASPxComboBox)saturdays[i]);
            if (((ASPxComboBox)sundays[i]).Visible)
                monthDays.Add((ASPxComboBox)sundays[i]);
        }
        // The excluded profile id is refused here, as it is in showMonth.
        if (ASPxComboBoxEditProfile.SelectedItem == null || ASPxComboBoxEditProfile.SelectedItem.Value.ToString() == Oids.oidProfile)
        {
            ShowAlertBox(Resx.PleaseSelectAMonthlyScale, "Warning", "");
            return;
        }
        if (ASPxComboBoxAno.SelectedIndex == -1)
        {
            ShowAlertBox(Resx.PleaseSelectAYear, "Warning", "");
            return;
        }
        // name is the profile text shown in the combo. It is used only in audit messages, here and
        // in saveYearMonthsSchedule.
        string name = ASPxComboBoxEditProfile.Text;
        year = Convert.ToInt32(ASPxComboBoxAno.SelectedItem.Text);
        month = comboBoxEditMonth.SelectedIndex + 1;
        // The month record is looked up again with the Session profile instead of trusting the
        // Session id. The id column is read by name here, and a missing row gives "-1".
        profileMonthSchedules = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(selectedProfile, month, year);
        try { idSelectedMonthSchedule = profileMonthSchedules.Rows[0]["idMonthSchedules"].ToString(); }
        catch (Exception ex) { idSelectedMonthSchedule = "-1"; }

        if (ASPxCheckBoxEditAllYear.Checked)
        {
            int tempYear = year;
            // Annual scales can be written only for the current year or later.
            if (tempYear < DateTime.Now.Year)
            {
                ShowAlertBox(Resx.UnableToAddAnAnnualScaleInTheYearsPrecedingTheYear, "Warning", "");
                return;
            }
            bool update = false;
            // update is true when the year already holds any month record for this profile.
            // saveYearMonthsSchedule overwrites existing months only in that case.
            DataTable yearMonths = TimeTrackLogic.Logic.DbMethods.GetAllProfileYearMonthSchedules(selectedProfile, year);
            if (yearMonths != null && yearMonths.Rows.Count > 0)
                update = true;
            // Get saved values
            String idSchedules1 = Oids.oidSchedules;
            String idSchedules1_1 = Oids.oidSchedules;
            String idSchedules2 = Oids.oidSchedules;
            String idSchedules2_1 = Oids.oidSchedules;
            String idSchedules3 = Oids.oidSchedules;
            String idSchedules3_1 = Oids.oidSchedules;
            String idSchedules4 = Oids.oidSchedules;
            String idSchedules4_1 = Oids.oidSchedules;
            String idSchedules5 = Oids.oidSchedules;
            String idSchedules5_1 = Oids.oidSchedules;
            String idSchedules6 = Oids.oidSchedules;
            String idSchedules6_1 = Oids.oidSchedules;
            String idSchedules7 = Oids.oidSchedules;
            String idSchedules7_1 = Oids.oidSchedules;
            // Only the first two cells of each weekday are read, matching the two template rows
            // that showMonth shows. weekCounter 1 to 7 means Monday to Sunday, because of the list
            // order built in Page_Load.
            int weekNumbersCount = 2;
            int weekCounter = 0;
            foreach (ArrayList weekScheduleCbList in schedulesDays)
            {
                weekCounter++;
                int weekCounterTemp = 0;
                foreach (ASPxComboBox day in weekScheduleCbList)
                {
                    // The break ends the weekday after two cells, so rows 3 to 6 never reach the
                    // ids.
                    if (weekCounterTemp == weekNumbersCount)
                        break;
                    weekCounterTemp++;
                    // Commas are removed from the value text before use, as in the month save
                    // below.
                    String idWeek = day.Value.ToString().Replace(",", "");
                    if (weekCounterTemp == 1)
                    {
                        switch (weekCounter)
                        {
                            case 1:
                                idSchedules1 = idWeek;
                                break;
                            case 2:
                                idSchedules2 = idWeek;
                                break;
                            case 3:
                                idSchedules3 = idWeek;
                                break;
                            case 4:
                                idSchedules4 = idWeek;
                                break;
                            case 5:
                                idSchedules5 = idWeek;
                                break;
                            case 6:
                                idSchedules6 = idWeek;
                                break;
                            case 7:
                                idSchedules7 = idWeek;
                                break;
                            default:
                                Log.Error("AddMonthSChedules (simpleButtonSaveMonthSchedules_Click) unable to identify day of week!");
                                break;
                        }
                    }
                    else
                    {
                        switch (weekCounter)
                        {
                            case 1:
                                idSchedules1_1 = idWeek;
                                break;
                            case 2:
                                idSchedules2_1 = idWeek;
                                break;
                            case 3:
                                idSchedules3_1 = idWeek;
                                break;
                            case 4:
                                idSchedules4_1 = idWeek;
                                break;
                            case 5:
                                idSchedules5_1 = idWeek;
                                break;
                            case 6:
                                idSchedules6_1 = idWeek;
                                break;
                            case 7:
                                idSchedules7_1 = idWeek;
                                break;
                            default:
                                Log.Error("AddMonthSChedules (simpleButtonSaveMonthSchedules_Click) unable to identify day of week!");
                                break;
                        }
                    }
                }
            }

            // Without an end date, ten more years are written. Example: when the chosen year is
            // the current year and the current month is 5, the loops write months 5 to 12 plus
            // twelve months for each of the ten following years, 128 calls in all.
            int finalYear = year;
            if (ASPxCheckBoxWithoutEnd.Checked)
                finalYear = finalYear + 10;
             // currentYear runs inclusively from the chosen year to finalYear, so a plain annual
             // save covers one year and a save without end date covers eleven.
             for (int currentYear = year; currentYear <= finalYear; currentYear++)
            {
                // In the current year, months before the current month are left as they are. Later
                // years get all twelve months.
                if (currentYear == DateTime.Now.Year)
                {
                    for (int currentMonth = 1; currentMonth < 13; currentMonth++)
                    {
                        if (currentMonth >= DateTime.Now.Month)
                            saveYearMonthsSchedule(update, currentMonth, idSchedules1, idSchedules1_1, idSchedules2, idSchedules2_1, idSchedules3, idSchedules3_1, idSchedules4, idSchedules4_1, idSchedules5, idSchedules5_1, idSchedules6, idSchedules6_1, idSchedules7, idSchedules7_1, currentYear, name);
                    }
                }
                else
                {
                    for (int currentMonth = 1; currentMonth < 13; currentMonth++)
                        saveYearMonthsSchedule(update, currentMonth, idSchedules1, idSchedules1_1, idSchedules2, idSchedules2_1, idSchedules3, idSchedules3_1, idSchedules4, idSchedules4_1, idSchedules5, idSchedules5_1, idSchedules6, idSchedules6_1, idSchedules7, idSchedules7_1, currentYear, name);
                }
            }
            // This alert comes after any per-month alerts raised by saveYearMonthsSchedule.
            ShowAlertBox(Resx.WorkplansAdded, "Success", "");
        }
        else
        {
            // emptyWorkPlan stays true only when all 31 slots hold Oids.oidSchedules.
            bool emptyWorkPlan = true;
            String[] schedules31Days = new String[31];
            for (int i = 0; i < 31; i++)
            {
                try
                {
                    // An index past the last placed cell throws, and that slot gets
                    // Oids.oidSchedules, so a 30-day month fills its last slot this way. A cell
                    // without a value throws on ToString and is handled the same way.
                    schedules31Days[i] = ((ASPxComboBox)monthDays[i]).Value.ToString().Replace(",", "");
                    if (schedules31Days[i] != Oids.oidSchedules && emptyWorkPlan)
                        emptyWorkPlan = false;
                }
                catch (Exception ex)
                {
                    schedules31Days[i] = Oids.oidSchedules;
                }
            }
            // A month in which every day holds the empty value is refused before any write.
            if (emptyWorkPlan)
            {
                ShowAlertBox(Resx.UnableToAddAnEmptyScale, "Warning", "");
                return;
            }
            if (ASPxCheckBoxEditAllYear.Checked)
            {
                if (idSelectedMonthSchedule == "-1" && profileMonthSchedules.Rows.Count != 0)
                {
                    ShowAlertBox(Resx.AlreadyThereMonthlySchedulesSelectedProfile, "Warning", "");
                    return;
                }
            }
            else
            {
                // With no existing record for the month, a new 31-day record is inserted and its
                // returned id is stored in Session. The link to profile, year and month is made
                // only when neither the profile nor the new id is "-1".
                if (idSelectedMonthSchedule == "-1")
                {
                    String textoParaAuditoriaPT = "";
                    String textoParaAuditoriaEN = "";
                    String textoParaAuditoriaFR = "";
                    String textoParaAuditoriaES = "";
                    if (ASPxCheckBoxEditAllYear.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("Annual", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("Annual", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("Annual", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("Annual", "ES") + " ; ";
                    }
                    if (ASPxCheckBoxCopyDay.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("CopyDay", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("CopyDay", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("CopyDay", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("CopyDay", "ES") + " ; ";
                    }
                    if (ASPxCheckBoxWithoutEnd.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("WithouEndDate", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("WithouEndDate", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("WithouEndDate", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("WithouEndDate", "ES") + " ; ";
                    }
                    // Slot n is day n+1, and the days beyond the month's length hold
                    // Oids.oidSchedules.
                    idSelectedMonthSchedule = TimeTrackLogic.Logic.DbMethods.addMonthSchedules(schedules31Days[0], schedules31Days[1], schedules31Days[2], schedules31Days[3],
                        schedules31Days[4], schedules31Days[5], schedules31Days[6], schedules31Days[7],
                        schedules31Days[8], schedules31Days[9], schedules31Days[10], schedules31Days[11],
                        schedules31Days[12], schedules31Days[13], schedules31Days[14], schedules31Days[15],
                        schedules31Days[16], schedules31Days[17], schedules31Days[18], schedules31Days[19],
                        schedules31Days[20], schedules31Days[21], schedules31Days[22], schedules31Days[23],
                        schedules31Days[24], schedules31Days[25], schedules31Days[26], schedules31Days[27],
                        schedules31Days[28], schedules31Days[29], schedules31Days[30]);
                    if (selectedProfile != "-1" && idSelectedMonthSchedule != "-1")
                    {
                        String textoParaAuditoriaPT_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "PT"), name, month, year, textoParaAuditoriaPT);
                        String textoParaAuditoriaEN_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "EN"), name, month, year, textoParaAuditoriaEN);
                        String textoParaAuditoriaFR_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "FR"), name, month, year, textoParaAuditoriaFR);
                        String textoParaAuditoriaES_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "ES"), name, month, year, textoParaAuditoriaES);
                        TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeCreate, textoParaAuditoriaPT_1, textoParaAuditoriaEN_1, textoParaAuditoriaFR_1, textoParaAuditoriaES_1, loggedIdUser, "Portal");

                        // A return value of 0 from the link call is read as success.
                        if (TimeTrackLogic.Logic.DbMethods.addProfileMonthSchedule(year, month, selectedProfile, idSelectedMonthSchedule) == 0)
                            ShowAlertBox(Resx.MonthlyScaleAdded, "Success", "");
                        else
                            ShowAlertBox(Resx.ErrorAddingProfileMonthlyScale, "Error", "");
                    }
                    else
                        ShowAlertBox(Resx.ErrorAddingScaleOfTheMonth, "Error", "");
                }
                else
                {
                    // An existing record is updated in place under the same id, with an audit
                    // entry of the update type.
                    String textoParaAuditoriaPT = "";
                    String textoParaAuditoriaEN = "";
                    String textoParaAuditoriaFR = "";
                    String textoParaAuditoriaES = "";
                    if (ASPxCheckBoxEditAllYear.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("Annual", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("Annual", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("Annual", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("Annual", "ES") + " ; ";
                    }
                    if (ASPxCheckBoxCopyDay.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("CopyDay", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("CopyDay", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("CopyDay", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("CopyDay", "ES") + " ; ";
                    }
                    if (ASPxCheckBoxWithoutEnd.Checked)
                    {
                        textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("WithouEndDate", "PT") + " ; ";
                        textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("WithouEndDate", "EN") + " ; ";
                        textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("WithouEndDate", "FR") + " ; ";
                        textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("WithouEndDate", "ES") + " ; ";
                    }
                    String textoParaAuditoriaPT_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "PT"), name, month, year, textoParaAuditoriaPT);
                    String textoParaAuditoriaEN_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "EN"), name, month, year, textoParaAuditoriaEN);
                    String textoParaAuditoriaFR_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "FR"), name, month, year, textoParaAuditoriaFR);
                    String textoParaAuditoriaES_1 = String.Format(Shared.Rm_GetString("BuildMonthlyScale", "ES"), name, month, year, textoParaAuditoriaES);
                    TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeUpdate, textoParaAuditoriaPT_1, textoParaAuditoriaEN_1, textoParaAuditoriaFR_1, textoParaAuditoriaES_1, loggedIdUser, "Portal");

                    // A return value of 0 from updateMonthSchedules is read as success.
                    if (TimeTrackLogic.Logic.DbMethods.updateMonthSchedules(idSelectedMonthSchedule, schedules31Days[0], schedules31Days[1], schedules31Days[2], schedules31Days[3],
                        schedules31Days[4], schedules31Days[5], schedules31Days[6], schedules31Days[7],
                        schedules31Days[8], schedules31Days[9], schedules31Days[10], schedules31Days[11],
                        schedules31Days[12], schedules31Days[13], schedules31Days[14], schedules31Days[15],
                        schedules31Days[16], schedules31Days[17], schedules31Days[18], schedules31Days[19],
                        schedules31Days[20], schedules31Days[21], schedules31Days[22], schedules31Days[23],
                        schedules31Days[24], schedules31Days[25], schedules31Days[26], schedules31Days[27],
                        schedules31Days[28], schedules31Days[29], schedules31Days[30]) == 0)
                        ShowAlertBox(Resx.MonthlyScaleSuccessfullyUpdated, "Success", "");
                    else
                        ShowAlertBox(Resx.UpdateErrorScaleMonthly, "Error", "");
                }
            }
        }
    }
    /// <summary>
    /// Writes one month of the annual pattern; i is the month number. For each of days 1 to 31 it
    /// picks the weekday's row-1 or row-2 schedule by week-of-year parity. It then inserts a new
    /// record and links it to the profile, or updates the existing record when update is true. An
    /// existing month with update false is left untouched. An insert also overwrites
    /// idSelectedMonthSchedule in Session.
    /// </summary>
    private void saveYearMonthsSchedule(bool update, int i, String monday, String monday1, String tuesday, String tuesday1, String wednesday, String wednesday1,
    String thursday, String thursday1, String friday, String friday1, String saturday, String saturday1,
    String sunday, String sunday1, int tempYear, String name)
    {
        String idMonthSchedule = "0";
        // An existing record for this profile, month and year selects the update path, and "0"
        // marks that none exists.
        DataTable monthDt = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(selectedProfile, i, tempYear);
        if (monthDt != null && monthDt.Rows.Count > 0)
        {
            idMonthSchedule = monthDt.Rows[0]["idMonthSchedules"].ToString();
        }
        String[] temps = new String[31];
        // Days that do not exist in the month make the DateTime constructor throw, and that slot
        // becomes Oids.oidSchedules. Example: month 4 has 30 days, so slot 30, day 31, gets the
        // empty value.
        for (int day = 1; day < 32; day++)
        {
            try
            {
                DateTime dt = new DateTime(tempYear, i, day);
                // The week number comes from the current culture's calendar with the same rule and
                // first weekday as the grid layout. It restarts at 1 each year, so the same parity
                // can occur in two consecutive weeks across the year boundary.
                int weekNumber = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt,
                        System.Globalization.CalendarWeekRule.FirstDay,
                        DayOfWeek.Monday);
                bool odd = false;
                // The flag is true for even week numbers, which take the second template row; odd
                // weeks take the first. Example: week 1 uses the row-1 schedule, week 2 the row-2
                // schedule, and week 3 row 1 again.
                if (weekNumber % 2 == 0)
                    odd = true;
                switch (dt.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        if (odd)
                            temps[day - 1] = monday1;
                        else
                            temps[day - 1] = monday;
                        break;
                    case DayOfWeek.Tuesday:
                        if (odd)
                            temps[day - 1] = tuesday1;
                        else
                            temps[day - 1] = tuesday;
                        break;
                    case DayOfWeek.Wednesday:
                        if (odd)
                            temps[day - 1] = wednesday1;
                        else
                            temps[day - 1] = wednesday;
                        break;
                    case DayOfWeek.Thursday:
                        if (odd)
                            temps[day - 1] = thursday1;
                        else
                            temps[day - 1] = thursday;
                        break;
                    case DayOfWeek.Friday:
                        if (odd)
                            temps[day - 1] = friday1;
                        else
                            temps[day - 1] = friday;
                        break;
                    case DayOfWeek.Saturday:
                        if (odd)
                            temps[day - 1] = saturday1;
                        else
                            temps[day - 1] = saturday;
                        break;
                    case DayOfWeek.Sunday:
                        if (odd)
                            temps[day - 1] = sunday1;
                        else
                            temps[day - 1] = sunday;
                        break;
                    default:
                        Log.Error("AddMonthSChedules (simpleButtonSaveMonthSchedules_Click) unable to identify day of week!");
                        break;
                }
            }
            catch (Exception ex) { temps[day - 1] = Oids.oidSchedules; }
        }
        // Insert path: the new id returned by addMonthSchedules is linked to the profile for this
        // month and year, and both steps report their outcome by alert.
        if (idMonthSchedule == "0")
        {
            idSelectedMonthSchedule = TimeTrackLogic.Logic.DbMethods.addMonthSchedules(temps[0], temps[1], temps[2], temps[3],
                    temps[4], temps[5], temps[6], temps[7],
                    temps[8], temps[9], temps[10], temps[11],
                    temps[12], temps[13], temps[14], temps[15],
                    temps[16], temps[17], temps[18], temps[19],
                    temps[20], temps[21], temps[22], temps[23],
                    temps[24], temps[25], temps[26], temps[27],
                    temps[28], temps[29], temps[30]);
            if (selectedProfile != "-1" && idSelectedMonthSchedule != "-1")
            {
                String textoParaAuditoriaPT = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "PT"), name, i, tempYear);
                String textoParaAuditoriaEN = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "EN"), name, i, tempYear);
                String textoParaAuditoriaFR = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "FR"), name, i, tempYear);
                String textoParaAuditoriaES = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "ES"), name, i, tempYear);
                TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeCreate, textoParaAuditoriaPT, textoParaAuditoriaEN, textoParaAuditoriaFR, textoParaAuditoriaES, loggedIdUser, "Portal");
                if (TimeTrackLogic.Logic.DbMethods.addProfileMonthSchedule(tempYear, i, selectedProfile, idSelectedMonthSchedule) == 0)
                    ShowAlertBox(Resx.MonthlyScaleAdded, "Success", "");
                else
                    ShowAlertBox(Resx.ErrorAddingProfileMonthlyScale, "Error", "");
            }
            else
                ShowAlertBox(Resx.ErrorAddingScaleOfTheMonth, "Error", "");
        }
        else
        {
            // The update path runs only when the caller found month records in the base year,
            // since the flag is computed once for the whole save.
            if (update)
            {
                String textoParaAuditoriaPT = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "PT"), name, i, tempYear);
                String textoParaAuditoriaEN = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "EN"), name, i, tempYear);
                String textoParaAuditoriaFR = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "FR"), name, i, tempYear);
                String textoParaAuditoriaES = String.Format(Shared.Rm_GetString("ConstructedMonthlyScale0ForMonth1OfYear2", "ES"), name, i, tempYear);
                TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeUpdate, textoParaAuditoriaPT, textoParaAuditoriaEN, textoParaAuditoriaFR, textoParaAuditoriaES, loggedIdUser, "Portal");
                if (TimeTrackLogic.Logic.DbMethods.updateMonthSchedules(idMonthSchedule, temps[0], temps[1], temps[2], temps[3],
                        temps[4], temps[5], temps[6], temps[7],
                        temps[8], temps[9], temps[10], temps[11],
                        temps[12], temps[13], temps[14], temps[15],
                        temps[16], temps[17], temps[18], temps[19],
                        temps[20], temps[21], temps[22], temps[23],
                        temps[24], temps[25], temps[26], temps[27],
                        temps[28], temps[29], temps[30]) == 0)
                    ShowAlertBox(Resx.MonthlyScaleSuccessfullyUpdated, "Success", "");
                else
                    ShowAlertBox(Resx.UpdateErrorScaleMonthly, "Error", "");
            }
        }
    }
    /// <summary>
    /// Turning annual mode on or off redraws the grid through showMonth.
    /// </summary>
    protected void ASPxCheckBoxEditAllYear_CheckedChanged(object sender, EventArgs e)
    {
        showMonth();
    }

    /// <summary>
    /// Leaves the page for the dashboard without saving the grid.
    /// </summary>
    protected void simpleButtonCancel_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("../Common/Dashboard.aspx");
    }
    protected void simpleButtonAddProfile_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Opens the page for creating schedules. Unsaved grid changes are not kept.
    /// </summary>
    protected void ButtonAdicionarHorario_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Schedules/AddSchedules.aspx");
    }
    /// <summary>
    /// No end date implies annual mode: the annual box is checked and locked, and the year is
    /// locked to list index 10. Unchecking unlocks both but leaves annual mode checked. The grid is
    /// redrawn either way.
    /// </summary>
    protected void ASPxCheckBoxWithoutEnd_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxWithoutEnd.Checked)
        {
            ASPxCheckBoxEditAllYear.Checked = true;
            ASPxCheckBoxEditAllYear.Enabled = false;
            ASPxComboBoxAno.Enabled = false;
            ASPxComboBoxAno.SelectedIndex = 10;
        }
        else
        {
            ASPxCheckBoxEditAllYear.Enabled = true;
            ASPxComboBoxAno.Enabled = true;
        }
        showMonth();
    }
    /// <summary>
    /// Profile, year and month changes and the consult button all redraw through showMonth, which
    /// also stores the newly chosen profile in Session.
    /// </summary>
    protected void ASPxComboBoxEditProfile_ValueChanged(object sender, EventArgs e)
    {
        showMonth();
    }
    protected void ASPxComboBoxAno_ValueChanged(object sender, EventArgs e)
    {
        showMonth();
    }

    protected void comboBoxEditMonth_ValueChanged(object sender, EventArgs e)
    {
        showMonth();
    }
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        showMonth();
    }

    /// <summary>
    /// Registers a client startup script that calls the page's showPanel function. Failures are
    /// only logged.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        try
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
        }
        catch (Exception ex) { Log.Error("", ex); }
    }
    /// <summary>
    /// A change of the profile combo's selected index redraws in the same way.
    /// </summary>
    protected void ASPxComboBoxEditProfile_SelectedIndexChanged(object sender, EventArgs e)
    {
        showMonth();
    }
    /// <summary>
    /// Copies the previous month's schedule of the Session profile. With copy day checked, it
    /// copies day N to day N and writes the result to the database at once, inserting or updating
    /// the current month's record, then redraws. Otherwise it derives one schedule per weekday from
    /// days 1 to 7 of the previous month and fills the enabled cells on screen only. Any exception,
    /// including a value that is not a GUID, is logged and ends the copy.
    /// </summary>
    protected void ASPxButtonCopyScale_Click(object sender, EventArgs e)
    {
        try
        {
            String idMonday = "";
            String idTuesday = "";
            String idWednesday = "";
            String idThursday = "";
            String idFriday = "";
            String idSaturday = "";
            String idSunday = "";
            if (ASPxComboBoxAno.SelectedItem != null)
                year = Convert.ToInt32(ASPxComboBoxAno.SelectedItem.Text);
            else
                year = DateTime.Now.Year;
            if (comboBoxEditMonth.SelectedIndex >= 0)
                month = comboBoxEditMonth.SelectedIndex + 1;
            else
                month = DateTime.Now.Month;
            // The source month is the month before the chosen one, or month 12 of the previous
            // year in annual mode. Example: month 1 of year Y gives month 12 of year Y-1 in both
            // modes, and month 6 gives month 5 unless annual is checked.
            DateTime dt = new DateTime(year, month, 1, 0, 0, 0);
            if (ASPxCheckBoxEditAllYear.Checked)
            {
                dt = new DateTime(year, 1, 1, 0, 0, 0);
                dt = dt.AddMonths(-1);
            }
            else
                dt = dt.AddMonths(-1);
            DataTable dtProfile = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(selectedProfile, dt.Month, dt.Year);
            // Nothing happens when the previous month has no record.
            if (dtProfile != null && dtProfile.Rows.Count > 0)
            {
                if (ASPxCheckBoxCopyDay.Checked)
                {
                    // When getProfileMonthSchedulesID returns more than one row for the current
                    // month's record id, deleteProfileMonthScheduleID is called with that id. The
                    // month is then treated as having no record, so the copy below creates a new
                    // record instead of updating that one.
                    if (idSelectedMonthSchedule != "-1")
                    {
                        DataTable dt2 = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedulesID(idSelectedMonthSchedule);
                        if (dt2 != null && dt2.Rows.Count > 1)
                        {
                            TimeTrackLogic.Logic.DbMethods.deleteProfileMonthScheduleID(idSelectedMonthSchedule);
                            idSelectedMonthSchedule = "-1";
                        }
                    }
                    if (idSelectedMonthSchedule == "-1")
                    {
                        String textoParaAuditoriaPT = "";
                        String textoParaAuditoriaEN = "";
                        String textoParaAuditoriaFR = "";
                        String textoParaAuditoriaES = "";
                        if (ASPxCheckBoxEditAllYear.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("Annual", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("Annual", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("Annual", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("Annual", "ES") + " ; ";
                        }
                        if (ASPxCheckBoxCopyDay.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("CopyDay", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("CopyDay", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("CopyDay", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("CopyDay", "ES") + " ; ";
                        }
                        if (ASPxCheckBoxWithoutEnd.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("WithouEndDate", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("WithouEndDate", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("WithouEndDate", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("WithouEndDate", "ES") + " ; ";
                        }
                        // The audit uses the profile text from the combo with the chosen month and
                        // year, while the data calls use the Session profile.
                        String textoParaAuditoriaPT_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "PT"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaPT);
                        String textoParaAuditoriaEN_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "EN"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaEN);
                        String textoParaAuditoriaFR_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "FR"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaFR);
                        String textoParaAuditoriaES_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "ES"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaES);
                        TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeCreate, textoParaAuditoriaPT_1, textoParaAuditoriaEN_1, textoParaAuditoriaFR_1, textoParaAuditoriaES_1, TimeTrackLogic.Logic.Parameters.UserAutentication.IdUser, "Portal");
                        // The new record takes day1 to day31 of the first source row as they are,
                        // so day positions are copied rather than weekdays. The returned id goes
                        // to Session.
                        idSelectedMonthSchedule = TimeTrackLogic.Logic.DbMethods.addMonthSchedules(dtProfile.Rows[0]["day1"].ToString(), dtProfile.Rows[0]["day2"].ToString(), dtProfile.Rows[0]["day3"].ToString(), dtProfile.Rows[0]["day4"].ToString(), dtProfile.Rows[0]["day5"].ToString(), dtProfile.Rows[0]["day6"].ToString(), dtProfile.Rows[0]["day7"].ToString(), dtProfile.Rows[0]["day8"].ToString(), dtProfile.Rows[0]["day9"].ToString(), dtProfile.Rows[0]["day10"].ToString(), dtProfile.Rows[0]["day11"].ToString(), dtProfile.Rows[0]["day12"].ToString(), dtProfile.Rows[0]["day13"].ToString(), dtProfile.Rows[0]["day14"].ToString(), dtProfile.Rows[0]["day15"].ToString(), dtProfile.Rows[0]["day16"].ToString(), dtProfile.Rows[0]["day17"].ToString(), dtProfile.Rows[0]["day18"].ToString(), dtProfile.Rows[0]["day19"].ToString(), dtProfile.Rows[0]["day20"].ToString(), dtProfile.Rows[0]["day21"].ToString(), dtProfile.Rows[0]["day22"].ToString(), dtProfile.Rows[0]["day23"].ToString(), dtProfile.Rows[0]["day24"].ToString(), dtProfile.Rows[0]["day25"].ToString(), dtProfile.Rows[0]["day26"].ToString(), dtProfile.Rows[0]["day27"].ToString(), dtProfile.Rows[0]["day28"].ToString(), dtProfile.Rows[0]["day29"].ToString(), dtProfile.Rows[0]["day30"].ToString(), dtProfile.Rows[0]["day31"].ToString());
                        // The link is created only when neither id is "-1", and its result is not
                        // checked.
                        if (selectedProfile != "-1" && idSelectedMonthSchedule != "-1")
                            TimeTrackLogic.Logic.DbMethods.addProfileMonthSchedule(year, month, selectedProfile, idSelectedMonthSchedule);
                        // monthChanged reloads the month from the database, so the grid shows the
                        // copied values.
                        monthChanged();
                    }
                    else
                    {
                        String textoParaAuditoriaPT = "";
                        String textoParaAuditoriaEN = "";
                        String textoParaAuditoriaFR = "";
                        String textoParaAuditoriaES = "";
                        if (ASPxCheckBoxEditAllYear.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("Annual", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("Annual", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("Annual", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("Annual", "ES") + " ; ";
                        }
                        if (ASPxCheckBoxCopyDay.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("CopyDay", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("CopyDay", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("CopyDay", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("CopyDay", "ES") + " ; ";
                        }
                        if (ASPxCheckBoxWithoutEnd.Checked)
                        {
                            textoParaAuditoriaPT = textoParaAuditoriaPT + Shared.Rm_GetString("WithouEndDate", "PT") + " ; ";
                            textoParaAuditoriaEN = textoParaAuditoriaEN + Shared.Rm_GetString("WithouEndDate", "EN") + " ; ";
                            textoParaAuditoriaFR = textoParaAuditoriaFR + Shared.Rm_GetString("WithouEndDate", "FR") + " ; ";
                            textoParaAuditoriaES = textoParaAuditoriaES + Shared.Rm_GetString("WithouEndDate", "ES") + " ; ";
                        }
                        String textoParaAuditoriaPT_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "PT"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaPT);
                        String textoParaAuditoriaEN_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "EN"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaEN);
                        String textoParaAuditoriaFR_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "FR"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaFR);
                        String textoParaAuditoriaES_1 = String.Format(Shared.Rm_GetString("CopyMonthlyScale", "ES"), ASPxComboBoxEditProfile.SelectedItem.Text, month, year, textoParaAuditoriaES);
                        TimeTrackLogic.Logic.Core.addSystemAudit(Oids.oidSystemAuditTypeUpdate, textoParaAuditoriaPT_1, textoParaAuditoriaEN_1, textoParaAuditoriaFR_1, textoParaAuditoriaES_1, TimeTrackLogic.Logic.Parameters.UserAutentication.IdUser, "Portal");

                        // The existing record is overwritten with the source values, and the
                        // return value is not checked.
                        TimeTrackLogic.Logic.DbMethods.updateMonthSchedules(idSelectedMonthSchedule, dtProfile.Rows[0]["day1"].ToString(), dtProfile.Rows[0]["day2"].ToString(), dtProfile.Rows[0]["day3"].ToString(), dtProfile.Rows[0]["day4"].ToString(), dtProfile.Rows[0]["day5"].ToString(), dtProfile.Rows[0]["day6"].ToString(), dtProfile.Rows[0]["day7"].ToString(), dtProfile.Rows[0]["day8"].ToString(), dtProfile.Rows[0]["day9"].ToString(), dtProfile.Rows[0]["day10"].ToString(), dtProfile.Rows[0]["day11"].ToString(), dtProfile.Rows[0]["day12"].ToString(), dtProfile.Rows[0]["day13"].ToString(), dtProfile.Rows[0]["day14"].ToString(), dtProfile.Rows[0]["day15"].ToString(), dtProfile.Rows[0]["day16"].ToString(), dtProfile.Rows[0]["day17"].ToString(), dtProfile.Rows[0]["day18"].ToString(), dtProfile.Rows[0]["day19"].ToString(), dtProfile.Rows[0]["day20"].ToString(), dtProfile.Rows[0]["day21"].ToString(), dtProfile.Rows[0]["day22"].ToString(), dtProfile.Rows[0]["day23"].ToString(), dtProfile.Rows[0]["day24"].ToString(), dtProfile.Rows[0]["day25"].ToString(), dtProfile.Rows[0]["day26"].ToString(), dtProfile.Rows[0]["day27"].ToString(), dtProfile.Rows[0]["day28"].ToString(), dtProfile.Rows[0]["day29"].ToString(), dtProfile.Rows[0]["day30"].ToString(), dtProfile.Rows[0]["day31"].ToString());
                        monthChanged();
                    }
                }
                else
                {
                    // Weekday copy: for each source row, days 1 to 7 of the previous month are
                    // mapped to their weekdays, and each weekday's id is taken from the matching
                    // day column. Later rows overwrite earlier ones. Example: if the previous
                    // month starts on a Thursday, day 5 is a Monday, so idMonday comes from column
                    // day5.
                    for (int i = 0; i < dtProfile.Rows.Count; i++)
                    {
                        // dt stays in the previous month; only the day changes from step to step.
                        dt = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day1"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 2, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day2"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 3, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day3"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 4, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day4"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 5, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day5"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 6, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day6"].ToString();
                                break;
                        }
                        dt = new DateTime(dt.Year, dt.Month, 7, 0, 0, 0);
                        switch (dt.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                idMonday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Tuesday:
                                idTuesday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Wednesday:
                                idWednesday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Thursday:
                                idThursday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Friday:
                                idFriday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Saturday:
                                idSaturday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                            case DayOfWeek.Sunday:
                                idSunday = dtProfile.Rows[i]["day7"].ToString();
                                break;
                        }
                    }
                    // An empty id, for example from a null column, falls back to
                    // Oids.oidSchedules.
                    if (idMonday == "")
                        idMonday = Oids.oidSchedules;
                    if (idTuesday == "")
                        idTuesday = Oids.oidSchedules;
                    if (idWednesday == "")
                        idWednesday = Oids.oidSchedules;
                    if (idThursday == "")
                        idThursday = Oids.oidSchedules;
                    if (idFriday == "")
                        idFriday = Oids.oidSchedules;
                    if (idSaturday == "")
                        idSaturday = Oids.oidSchedules;
                    if (idSunday == "")
                        idSunday = Oids.oidSchedules;
                    // Ids are parsed as GUIDs before assignment, so an id that is not a GUID
                    // throws and the outer catch ends the copy. Only enabled cells change, and
                    // nothing is stored until the save handler runs.
                    foreach (ASPxComboBox day in mondays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idMonday);
                    }
                    foreach (ASPxComboBox day in tuesdays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idTuesday);
                    }
                    foreach (ASPxComboBox day in wednesdays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idWednesday);
                    }
                    foreach (ASPxComboBox day in thursdays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idThursday);
                    }
                    foreach (ASPxComboBox day in fridays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idFriday);
                    }
                    foreach (ASPxComboBox day in saturdays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idSaturday);
                    }
                    foreach (ASPxComboBox day in sundays)
                    {
                        if (day.Enabled)
                            day.Value = Guid.Parse(idSunday);
                    }
                }
            }
        }
        catch (Exception ex) { Log.Error("", ex); }
    }

    /// <summary>
    /// Reloads the profile list through loadProfiles and binds it to the combo again.
    /// </summary>
    protected void ASPxButtonRefreshProfile_Click(object sender, EventArgs e)
    {
        loadProfiles();
    }
}
