public partial class Schedules_WebShowSchedules
{
    protected global::System.Web.UI.WebControls.GridView GridViewSchedules;
}
