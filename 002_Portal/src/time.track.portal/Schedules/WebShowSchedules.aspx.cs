/*
 * Shows the schedules of the logged user's departments in a grid. After the session check, the UI
 * culture is set first, so the four column headers read from Resx come out in the user's language;
 * only then are the schedules bound.
 */
using System;
using time.track.logic.Resources.Localization;

public partial class Schedules_WebShowSchedules : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (TimeTrackLogic == null)
        {
            RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
            return;
        }
        setLanguageFromSelect();
        GridViewSchedules.Columns[0].HeaderText = Resx.Name;
        GridViewSchedules.Columns[1].HeaderText = Resx.Code;
        GridViewSchedules.Columns[2].HeaderText = Resx.EntryHour;
        GridViewSchedules.Columns[3].HeaderText = Resx.ExitHour;
        GridViewSchedules.DataSource = TimeTrackLogic.Logic.DbMethods.getAllSchedules(loggedListDepartments, false);
        GridViewSchedules.DataBind();
    }
}
