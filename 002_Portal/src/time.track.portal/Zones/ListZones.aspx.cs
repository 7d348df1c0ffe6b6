/*
 * Lists the zones GetZones returns for an empty argument, with name, coordinates and radius; the
 * culture is set before the Resx headers are read, so they follow the user's language.
 */
using System;
using time.track.logic.Resources.Localization;

public partial class Zones_ListZones : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (TimeTrackLogic == null)
        {
            RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
            return;
        }
        setLanguageFromSelect();
        GridViewZones.Columns[0].HeaderText = Resx.Name;
        GridViewZones.Columns[1].HeaderText = Resx.Coordinates;
        GridViewZones.Columns[2].HeaderText = Resx.Radius;
        GridViewZones.DataSource = TimeTrackLogic.Logic.DbMethods.GetZones("");
        GridViewZones.DataBind();
    }
}
