/*
 * Backs a read-only page that shows every zone at once. Page_Load checks the session and the
 * zone-create function, then on the first request audits the view and flattens all zones into
 * three parallel strings that the page markup reads. Postbacks leave the strings empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ClosedXML.Excel;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class Zones_ConsultZones : BasePage
{
    /// <summary>
    /// The three lists are parallel, with one semicolon-separated entry per zone in the same order.
    /// For two zones, coordinatesList is "38.7,-9.1;41.1,-8.6", radiusList is "100;250" and
    /// nameList is "A;B".
    /// </summary>
    protected string coordinatesList = "";
    protected string radiusList = "";
    protected string nameList = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            if (TimeTrackLogic == null)
            {
                RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
                return;
            }



            loadLanguageResources();

            // Viewing requires the create function, the same right the add page needs in create
            // mode.
            if (!UserFunctions.Contains(Oids.oidFunctionstimetrackPortalZonesCreate))
            {
                ShowAlertBox(Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", HomeUrl);
                return;
            }


            if (IsCallback == false && !IsPostBack)
            {
                string PT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Consult", "PT") + " " + Shared.Rm_GetString("Zones", "PT"));
                string EN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Consult", "EN") + " " + Shared.Rm_GetString("Zones", "EN"));
                string FR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Consult", "FR") + " " + Shared.Rm_GetString("Zones", "FR"));
                string ES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Consult", "ES") + " " + Shared.Rm_GetString("Zones", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit(
                    Oids.oidSystemAuditTypeAction,
                    PT,
                    EN,
                    FR,
                    ES,
                    loggedIdUser,
                    "Portal");

                SaveLog(loggedIdUser, loggedUsername, AccountID, Request.Url.AbsolutePath);

                // An empty id asks GetZones for all zones. A null or empty result leaves all three
                // strings as "".
                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetZones("");
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // A separator is added before every zone except the first, so no list
                            // has a leading or trailing ";".
                            if (coordinatesList != "")
                            {
                                coordinatesList += ";";
                                radiusList += ";";
                                nameList += ";";
                            }
                            coordinatesList += row["coordinates"];
                            radiusList += row["radius"];
                            nameList += row["name"];
                        }
                    }
                }
            }
        }
        catch
        {
            this.Page.Response.Redirect("../SessionEnd.aspx");
        }
    }

    private void loadLanguageResources()
    {
        //Actualiza os idiomas do objecto no caso de ser chamado de outro lado
        setLanguageFromSelect();

        Label28.Text = Localization.Resx.Zones;

    }

    /// <summary>
    /// Returns to the zone list.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Zones/ListZones.aspx");
    }
}
