/*
 * Edits one daily schedule. On the first request it fills the colour lists, the user's departments
 * and an empty breaks table, then either reads the stored schedule into the form or sets defaults
 * for a new one. The stored row and the edited breaks live in the session, so they survive
 * postbacks; adding or deleting a break changes the session table and binds the grid again. Every
 * request first checks the login, reads idSchedule and sets the texts in the user's language.
 * ValidateFields checks the time ranges, and saveSchedulesDepartments stores the checked
 * departments for a given schedule id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;

// the form of a daily schedule: what Button2_Click saves, read from the database when editing
public partial class Schedules_AddSchedules
{
    // ?idSchedule=…; "-1" (or "0") for a new schedule
    private string idSchedule = "-1";

    // the schedule as stored, which the audit compares with the form
    private DataTable dtTemp
    {
        get { return (DataTable)Session["dtTemp"]; }
        set { Session["dtTemp"] = value; }
    }

    // the schedule's breaks as edited: breakType, duration, exitHour, entryHour, tolerance, countToRemoveLunchHour, proccessTimeAndMovs
    private DataTable sessionDataTableBreaks
    {
        get { return (DataTable)Session["sessionDataTableBreaks"]; }
        set { Session["sessionDataTableBreaks"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A null TimeTrackLogic means there was no login or the session expired. The user is sent
        // to the login page, which comes back to this path afterwards.
        if (TimeTrackLogic == null)
        {
            RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
            return;
        }
        setLanguageFromSelect();
        // This runs on every request, postbacks included, because the field does not outlive the
        // page object.
        idSchedule = Request.QueryString["idSchedule"] ?? "-1";
        // The indexes must match the grid's column order, and column 7 must be a CommandField or
        // the cast below throws.
        GridViewBreaks.Columns[0].HeaderText = Resx.BreakType;
        GridViewBreaks.Columns[1].HeaderText = Resx.ExitHour;
        GridViewBreaks.Columns[2].HeaderText = Resx.EntryHour;
        GridViewBreaks.Columns[3].HeaderText = Resx.Duration;
        GridViewBreaks.Columns[4].HeaderText = Resx.Tolerance;
        ((CommandField)GridViewBreaks.Columns[7]).DeleteText = Resx.Delete;
        ButtonAddBreak.Text = Resx.AddBreak;
        Button2.Text = Resx.Save;
        // Everything below runs only on the first request. On postbacks the controls keep their
        // posted values, and the breaks stay in the session.
        if (IsPostBack)
            return;

        // Only named, non-system colours are offered, as the same list for background and text;
        // the White and Black defaults below are taken from it.
        foreach (KnownColor color in Enum.GetValues(typeof(KnownColor)))
        {
            if (!Color.FromKnownColor(color).IsSystemColor)
            {
                ASPxComboBoxColor.Items.Add(color.ToString());
                ASPxComboBoxTextColor.Items.Add(color.ToString());
            }
        }
        // Only the logged user's departments are listed, so BindDetails can check only these among
        // the schedule's departments.
        CheckBoxListDepartments.DataSource = TimeTrackLogic.Logic.DbMethods.GetUserDepartments(loggedIdUser);
        CheckBoxListDepartments.DataBind();

        // A fresh table drops any breaks left from an earlier visit. Its column order is the order
        // in which BindDetails and ButtonAddBreak_Click pass values to Rows.Add.
        sessionDataTableBreaks = new DataTable();
        sessionDataTableBreaks.Columns.Add("breakType");
        foreach (string column in new[] { "duration", "exitHour", "entryHour", "tolerance" })
            sessionDataTableBreaks.Columns.Add(column, typeof(DateTime));
        sessionDataTableBreaks.Columns.Add("countToRemoveLunchHour", typeof(bool));
        sessionDataTableBreaks.Columns.Add("proccessTimeAndMovs", typeof(bool));

        // Both "0" and "-1" mean a new schedule; any other id is loaded from the database.
        if (idSchedule != "0" && idSchedule != "-1")
        {
            BindDetails();
        }
        else
        {
            dtTemp = null;
            foreach (var box in new[] { ASPxTextBoxWorkHours, ASPxTexTBoxEntryHour, ASPxTextBoxOutHour, ASPxTextBoxHourChangeDay, ASPxTextBoxTolBeforeEntry,
                ASPxTextBoxTolAfterEntry, ASPxTextBoxTolBeforeOut, ASPxTextBoxAfterOut, ASPxTextBoxNotDiscount })
                box.Text = "00:00";
            ASPxTextBoxMinFunc.Text = ASPxTextBoxMaxFunc.Text = "0";
            ASPxSpinEditWeekWorkHours.Value = ASPxSpinEditMinMonthWorkHours.Value = 0;
            ASPxComboBoxColor.SelectedValue = "White";
            ASPxComboBoxTextColor.SelectedValue = "Black";
            ASPxCheckBoxAtive.Checked = ASPxCheckBoxAvailableToAll.Checked = true;
            foreach (var edit in new[] { ASPxTimeEditPauseTime, ASPxTimeEditToleranceWeekIsento, ASPxTimeEditFirstDateFixed, ASPxTimeEditSecondDateFixed,
                ASPxTimeEditSecondDateInitFixed, ASPxTimeEditSecondDateEndFixed, ASPxTimeEditToleranceMonthIsento })
                edit.Text = "00:00";
        }
        BindBreaks();
    }

    /// <summary>
    /// Keeps only the time of day, so 2001-01-01 08:30 becomes 08:30 and any day part is lost.
    /// </summary>
    private static string Hour(object time) => Convert.ToDateTime(time).ToString("HH:mm");

    // hours past 24 are kept as days after 2001-01-01, as Button2_Click stores them
    private static int Hours(object time) => (Convert.ToDateTime(time).Day - 1) * 24 + Convert.ToDateTime(time).Hour;

    /// <summary>
    /// This expects the id to exist, since an empty result makes Rows[0] throw. It must run after
    /// the department list is bound and the breaks table is created, because it fills both.
    /// </summary>
    private void BindDetails()
    {
        dtTemp = TimeTrackLogic.Logic.DbMethods.GetSchedules(idSchedule);
        DataRow row = dtTemp.Rows[0];
        ASPxTextBoxName.Text = row["name"].ToString();
        ASPxTextBoxCode.Text = row["code"].ToString();
        ASPxTextBoxAbrev.Text = row["abbreviation"].ToString();
        ASPxTextBoxWorkHours.Text = Hour(row["minWorkHours"]);
        ASPxTexTBoxEntryHour.Text = Hour(row["entryHour"]);
        ASPxTextBoxOutHour.Text = Hour(row["exitHour"]);
        ASPxTextBoxHourChangeDay.Text = Hour(row["hourToChangeDay"]);
        ASPxTextBoxTolBeforeEntry.Text = Hour(row["startEntryHour"]);
        ASPxTextBoxTolAfterEntry.Text = Hour(row["stopEntryHour"]);
        ASPxTextBoxTolBeforeOut.Text = Hour(row["startExitHour"]);
        ASPxTextBoxAfterOut.Text = Hour(row["stopExitHour"]);
        ASPxTextBoxNotDiscount.Text = Hour(row["notDiscount"]);
        ASPxTextBoxMinFunc.Text = row["minEmpQuant"].ToString();
        ASPxTextBoxMaxFunc.Text = row["maxEmpQuant"].ToString();
        // Weekly and monthly minimums can pass 24 h, so they go through Hours. For example,
        // 2001-01-03 05:00 gives (3-1)*24+5 = 53.
        ASPxSpinEditWeekWorkHours.Value = Hours(row["minWeekWorkHours"]);
        ASPxSpinEditMinMonthWorkHours.Value = Hours(row["minMonthWorkHours"]);
        ASPxComboBoxColor.SelectedValue = row["color"].ToString();
        ASPxComboBoxTextColor.SelectedValue = row["textColor"].ToString();
        // Convert.ToBoolean throws on a database null, so each of these flags needs a stored
        // value.
        ASPxCheckBoxWithoutH.Checked = Convert.ToBoolean(row["isento"]);
        ASPxCheckBoxAtive.Checked = Convert.ToBoolean(row["enabled"]);
        ASPxCheckBoxAvailableToAll.Checked = Convert.ToBoolean(row["availableToAllDepartments"]);
        ASPxCheckBoxIsentWeek.Checked = Convert.ToBoolean(row["weekSchedule"]);
        ASPxCheckBoxPreviousDay.Checked = Convert.ToBoolean(row["startPreviousDay"]);
        ASPxCheckBoxIgnorePause.Checked = Convert.ToBoolean(row["ignoreBreakHours"]);
        ASPxCheckBoxFirstPeriod.Checked = Convert.ToBoolean(row["fixed1"]);
        ASPxCheckBoxSecondPeriod.Checked = Convert.ToBoolean(row["fixed2"]);
        ASPxCheckBoxRestWeek.Checked = Convert.ToBoolean(row["restWeek"]);
        ASPxCheckBoxRestRequired.Checked = Convert.ToBoolean(row["restRequired"]);
        ASPxCheckBoxMonthIsento.Checked = Convert.ToBoolean(row["monthIsento"]);
        ASPxCheckBoxCountAsNightHours.Checked = Convert.ToBoolean(row["countAsNightHours"]);
        ASPxTimeEditPauseTime.DateTime = Convert.ToDateTime(row["isentoBreakTime"]);
        ASPxTimeEditToleranceWeekIsento.DateTime = Convert.ToDateTime(row["toleranceWeekIsento"]);
        ASPxTimeEditToleranceMonthIsento.DateTime = Convert.ToDateTime(row["toleranceMonthIsento"]);
        ASPxTimeEditFirstDateFixed.DateTime = Convert.ToDateTime(row["fixedStart1"]);
        ASPxTimeEditSecondDateFixed.DateTime = Convert.ToDateTime(row["fixedStop1"]);
        ASPxTimeEditSecondDateInitFixed.DateTime = Convert.ToDateTime(row["fixedStart2"]);
        ASPxTimeEditSecondDateEndFixed.DateTime = Convert.ToDateTime(row["fixedStop2"]);

        // A schedule department that is not in the user's list is not found and simply stays
        // unchecked.
        foreach (DataRow department in TimeTrackLogic.Logic.DbMethods.GetSchedulesDepartments(idSchedule).Rows)
        {
            ListItem item = CheckBoxListDepartments.Items.FindByValue(department["idDepartments"].ToString());
            if (item != null) item.Selected = true;
        }
        foreach (DataRow breaks in TimeTrackLogic.Logic.DbMethods.GetSchedulesBreaks(idSchedule).Rows)
        {
            // Values go by position into the columns created in Page_Load, so the stored
            // startEntryHour lands in the tolerance column.
            sessionDataTableBreaks.Rows.Add(breaks["breakType"], breaks["duration"], breaks["exitHour"], breaks["entryHour"], breaks["startEntryHour"],
                breaks["countToRemoveLunchHour"], breaks["proccessTimeAndMovs"]);
        }
    }

    private void BindBreaks()
    {
        // The grid is bound straight to the session table, so a grid row index is also the table
        // row index, which GridViewBreaks_RowDeleting relies on.
        GridViewBreaks.DataSource = sessionDataTableBreaks;
        GridViewBreaks.DataBind();
    }

    protected void ButtonAddBreak_Click(object sender, EventArgs e)
    {
        // The texts are compared as shown, so an exit and an entry both at 12:00 are refused.
        if (ASPxTimeEditBreakExit.Text == ASPxTimeEditBreakEntry.Text)
        {
            ShowAlertBox(Resx.TheRangeStartTimeCanNotBeEqualToTheEndTime, "Error", "");
            return;
        }
        // A break identical to one already listed is added again as a separate row.
        sessionDataTableBreaks.Rows.Add(ASPxTextBoxBreakType.Text, ASPxTimeEditBreakDuration.DateTime, ASPxTimeEditBreakExit.DateTime, ASPxTimeEditBreakEntry.DateTime,
            ASPxTimeEditBreakTolerance.DateTime, ASPxCheckBoxBreakCountToRemoveLunchHour.Checked, ASPxCheckBoxBreakProccessTimeAndMovs.Checked);
        BindBreaks();
    }

    protected void GridViewBreaks_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // This works only because the grid lists the table's rows in their own order.
        sessionDataTableBreaks.Rows.RemoveAt(e.RowIndex);
        BindBreaks();
    }

    // a range's start time may not equal its end time: the entry and exit, and each fixed period that is on
    private bool ValidateFields()
    {
        // Texts are compared as typed. Entry 08:00 with exit 08:00 fails, while a fixed period
        // with equal times fails only when its check box is on.
        return ASPxTexTBoxEntryHour.Text != ASPxTextBoxOutHour.Text
            && !(ASPxCheckBoxFirstPeriod.Checked && ASPxTimeEditFirstDateFixed.Text == ASPxTimeEditSecondDateFixed.Text)
            && !(ASPxCheckBoxSecondPeriod.Checked && ASPxTimeEditSecondDateInitFixed.Text == ASPxTimeEditSecondDateEndFixed.Text);
    }

    // the departments checked on the form
    private void saveSchedulesDepartments(string idSchedules)
    {
        var departments = new List<string>();
        foreach (ListItem item in CheckBoxListDepartments.Items)
        {
            if (item.Selected) departments.Add(item.Value);
        }
        // The checked ids are sent as one comma-joined string, for example "3,7", and as an empty
        // string when none are checked.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesDepartments(idSchedules, string.Join(",", departments));
    }
}
