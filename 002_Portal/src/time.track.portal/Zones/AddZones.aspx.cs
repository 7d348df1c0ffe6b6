/*
 * Backs a page that creates a zone or edits one when the query string carries idZones. A zone has
 * a name, a coordinate pair, a radius, an optional employee and a set of linked tasks. Page_Load
 * checks the session and the create or update permission, rebinds both DevExpress tree drop-downs
 * on every request, and on the first request loads the task list, writes a view audit and, in edit
 * mode, fills the form through BindDetails. BindDetails keeps the loaded zone row in session so
 * that ButtonAdd_Click can compare old and new values on a later postback. ButtonAdd_Click
 * validates the input, inserts or updates the zone, writes its task links and records an audit
 * entry in PT, EN, FR and ES.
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
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class Zones_AddZones : BasePage
{
    /// <summary>
    /// "-1" means create mode; any other value is the id of the zone being edited. The page object
    /// is new on each request, so the value comes back only from the query string in Page_Load.
    /// </summary>
    public string idZones = "-1";

    /// <summary>
    /// Default warning text, replaced in loadLanguageResources by the localized CoordinatesNotValid
    /// string.
    /// </summary>
    protected string textWarning = "As coordenadas introduzidas não são válidas! Verique se estas se encontram em formato decimal!";


    /// <summary>
    /// Located inside their drop-down edits in Page_Load rather than declared by the designer,
    /// because each tree sits in a drop-down template.
    /// </summary>
    private DevExpress.Web.ASPxTreeList.ASPxTreeList TreeDeps;
    private DevExpress.Web.ASPxTreeList.ASPxTreeList TreeDepsEmployees;


    /// <summary>
    /// The zone row loaded by BindDetails is held in session state under "dt" so it survives
    /// postbacks, where the update branch reads it as the old values for the audit text.
    /// </summary>
    private System.Data.DataTable dt
    {
        get { return (System.Data.DataTable)Session["dt"]; }
        set { Session["dt"] = value; }
    }

    /// <summary>
    /// Order matters: the session check comes first, then idZones is read so the permission test
    /// can tell create from update, then the trees are bound before any click handler reads their
    /// selection.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            // With no logic object for the session, the user goes to login with the current path,
            // and nothing else runs.
            if (TimeTrackLogic == null)
            {
                RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
                return;
            }


            try
            {
                // A missing idZones leaves the field at "-1", so the page opens in create mode.
                if (Request.QueryString["idZones"] != null)
                {
                    idZones = Request.QueryString["idZones"].ToString();
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error getting idDepartment to add data to form: ", ex);
                idZones = "-1";
            }


            loadLanguageResources();
           
            // Create mode needs the create function and edit mode needs the update function. For
            // example, a user with only the create right who opens ?idZones=5 gets the warning and
            // is sent to HomeUrl.
            if ((!UserFunctions.Contains(Oids.oidFunctionstimetrackPortalZonesCreate) && idZones == "-1")
              || (!UserFunctions.Contains(Oids.oidFunctionstimetrackPortalZonesUpdate) && idZones != "-1"))
            {
                ShowAlertBox(Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", HomeUrl);
                return;
            }


            // Both trees are bound on postbacks too, so GetSelectedNodes and FocusedNode hold the
            // user's choices when ButtonAdd_Click runs.
            if (TreeDeps == null)
            {
                TreeDeps = ddNodes.FindControl("TreeDeps") as DevExpress.Web.ASPxTreeList.ASPxTreeList;
            }
            TreeDeps.DataSource = dtCostCenterTasksTree;
            TreeDeps.DataBind();
            if (TreeDepsEmployees == null)
            {
                TreeDepsEmployees = ddNodesEmployees.FindControl("TreeDepsEmployees") as DevExpress.Web.ASPxTreeList.ASPxTreeList;
            }
            TreeDepsEmployees.DataSource = dtDepartmentsEmployeesTree;
            TreeDepsEmployees.DataBind();


            // Only the initial GET loads tasks, expands the trees, audits the view and fills the
            // form. Postbacks keep the values the user edited.
            if (IsCallback == false && !IsPostBack)
            {
                // dtTasks is the lookup that BindDetails and ButtonAdd_Click use to turn task ids
                // into rows and to filter the selected tree nodes.
                dtTasks = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false, loggedIdUser, true, false, false);

                TreeDeps.ExpandAll();
                TreeDepsEmployees.ExpandAll();

                string PT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Zones", "PT"));
                string EN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Zones", "EN"));
                string FR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Zones", "FR"));
                string ES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Zones", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit(
                    Oids.oidSystemAuditTypeAction,
                    PT,
                    EN,
                    FR,
                    ES,
                    loggedIdUser,
                    "Portal");

                SaveLog(loggedIdUser, loggedUsername, AccountID, Request.Url.AbsolutePath);

                // Only edit mode reads an existing zone.
                if (idZones != "-1")
                {
                    BindDetails(idZones);
                }

            }
        }
        catch
        {
            this.Page.Response.Redirect("../SessionEnd.aspx");
        }
    }
    /// <summary>
    /// Fills the form from the first row GetZones returns for the id. If the query yields null or
    /// no rows, the fields stay empty and nothing is audited.
    /// </summary>
    private void BindDetails(string idZones)
    {
        dt = TimeTrackLogic.Logic.DbMethods.GetZones(idZones);

        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                //SYS_AUDIT
                var PT = string.Format(Shared.Rm_GetString("BreakType", "PT") + " {0}", dt.Rows[0]["name"].ToString());
                var EN = string.Format(Shared.Rm_GetString("BreakType", "EN") + " {0}", dt.Rows[0]["name"].ToString());
                var FR = string.Format(Shared.Rm_GetString("BreakType", "FR") + " {0}", dt.Rows[0]["name"].ToString());
                var ES = string.Format(Shared.Rm_GetString("BreakType", "ES") + " {0}", dt.Rows[0]["name"].ToString());
                TimeTrackLogic.Logic.Core.addSystemAudit(
                    Oids.oidSystemAuditTypeRead,
                    PT,
                    EN,
                    FR,
                    ES,
                    loggedIdUser,
                    "Portal");

                //Preenche os campos 
                ASPxTextBoxName.Text = dt.Rows[0]["name"].ToString();
                ASPxTextBoxCoordinates.Text = dt.Rows[0]["coordinates"].ToString();
                ASPxSpinRadius.Text = dt.Rows[0]["radius"].ToString();

                // An empty idEmployees leaves the employee tree unfocused and the drop-down text
                // untouched.
                string sIdEmployeesZone = dt.Rows[0]["idEmployees"].ToString();
                if (!String.IsNullOrEmpty(sIdEmployeesZone))
                {
                    SetFocusedNode(TreeDepsEmployees, sIdEmployeesZone);
                    // The drop-down shows "number - name" for the employee, for example "102 -
                    // Ana". If the id is not in loggedEmployeeEmployees, the text is cleared even
                    // though the tree node was still focused.
                    DataRow[] row = loggedEmployeeEmployees.Select(string.Format("idEmployees = '{0}'", sIdEmployeesZone));
                    if (row.Length > 0)
                    {
                        ddNodesEmployees.Text = row[0]["number"] + " - " + row[0]["name"];
                    } else
                    {
                        ddNodesEmployees.Text = "";
                    }
                }
                

                // Task links live in their own table, one row per task.
                DataTable dtZonesTaskManagement = TimeTrackLogic.Logic.DbMethods.GetZonesTaskManagementByZone(idZones);

                if (dtZonesTaskManagement != null)
                {
                    if (dtZonesTaskManagement.Rows.Count > 0)
                    {
                        string sNameTasks = "";
                        for (int i = 0; i < dtZonesTaskManagement.Rows.Count; i++)
                        {
                            // Each link is looked up in dtTasks to build the display text. With
                            // links to tasks coded T1 and T2, the loop yields "T1 - Paint, T2 -
                            // Wire".
                            DataRow[] row = dtTasks.Select(string.Format("idTaskManagement = '{0}'", dtZonesTaskManagement.Rows[i]["idTaskManagement"].ToString()));
                            if (row.Length > 0)
                            {
                                // The first match is added bare and each later one gets a ", "
                                // prefix, so the list has no leading separator.
                                sNameTasks += sNameTasks == "" ? row[0]["code"].ToString() + " - " + row[0]["name"].ToString() : ", " + row[0]["code"].ToString() + " - " + row[0]["name"].ToString();
                            }


                            // The node is selected whether or not the task was found in dtTasks,
                            // so the tree can show more selections than the text lists.
                            SetSelectedNode(TreeDeps, dtZonesTaskManagement.Rows[i]["idTaskManagement"].ToString());
                        }

                        ddNodes.Text = sNameTasks;

                    }

                }
            }
        }
    }

    /// <summary>
    /// Sets the language first so the Localization.Resx lookups below return text in the user's
    /// language. It runs on every request, before the permission check, so the alert box is
    /// localized too.
    /// </summary>
    private void loadLanguageResources()
    {
        //Actualiza os idiomas do objecto no caso de ser chamado de outro lado
        setLanguageFromSelect();

        Label28.Text = Localization.Resx.Zones;
        ASPxLabel1.Text = "*" + Localization.Resx.Name + ":";
        ASPxLabel3.Text = Localization.Resx.Coordinates + ":";
        ASPxLabel2.Text = Localization.Resx.Radius + ":";
        ASPxLabelDep.Text = Localization.Resx.Tasks + ":";
        ButtonSave.Text = Localization.Resx.Save;
        ButtonBack.Text = Localization.Resx.Return;

        textWarning = Localization.Resx.CoordinatesNotValid;

    }

    /// <summary>
    /// Saves the form. It stops with an alert when the name is empty or the coordinates fail the
    /// pattern; otherwise it creates or updates the zone according to idZones.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        //validate
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        // Accepts "latitude,longitude" in decimal degrees, latitude -90 to 90 and longitude -180
        // to 180, with optional sign and spaces after the comma. "38.72, -9.14" passes. "91, 10"
        // fails because no latitude branch allows a leading 9 followed by another digit.
        // "38,72;-9,14" also fails.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[-+]?([1-8]?\d(\.\d+)?|90(\.0+)?),\s*[-+]?(180(\.0+)?|((1[0-7]\d)|([1-9]?\d))(\.\d+)?)$");
        

        if (!regex.IsMatch(ASPxTextBoxCoordinates.Text))
        {
            ShowAlertBox("As coordenadas não são válidas!", "Warning", "");
            return;
        }


        if (idZones == "-1")
        {

            // The employee passed is the focused node's key, or "" when none is focused. AddZones
            // returns the new id, or "-1" on failure.
            string returnValue = TimeTrackLogic.Logic.DbMethods.AddZones(ASPxTextBoxName.Text, ASPxTextBoxCoordinates.Text, ASPxSpinRadius.Text, TreeDepsEmployees.FocusedNode == null ? "" : TreeDepsEmployees.FocusedNode.Key);

            if (returnValue != "-1")
            {
                idZones = returnValue;

                // Only selected nodes whose key is found in dtTasks are linked, so selected tree
                // nodes that are not task rows are skipped.
                foreach (TreeListNode node in TreeDeps.GetSelectedNodes())
                {
                    DataRow[] row = dtTasks.Select(string.Format("idTaskManagement = '{0}'", node.Key));
                    if (row.Length > 0)
                    {
                        TimeTrackLogic.Logic.DbMethods.AddZonesTaskManagement(idZones, node.Key);
                    }
                }

                //SYS_AUDIT
                var PT = string.Format(Shared.Rm_GetString("NewZone", "PT") + " " + ASPxTextBoxName.Text + " ; " + ASPxTextBoxCoordinates.Text + " ; " + ASPxSpinRadius.Text + " ; " + ddNodes.Text);
                var EN = string.Format(Shared.Rm_GetString("NewZone", "EN") + " " + ASPxTextBoxName.Text + " ; " + ASPxTextBoxCoordinates.Text + " ; " + ASPxSpinRadius.Text + " ; " + ddNodes.Text);
                var FR = string.Format(Shared.Rm_GetString("NewZone", "FR") + " " + ASPxTextBoxName.Text + " ; " + ASPxTextBoxCoordinates.Text + " ; " + ASPxSpinRadius.Text + " ; " + ddNodes.Text);
                var ES = string.Format(Shared.Rm_GetString("NewZone", "ES") + " " + ASPxTextBoxName.Text + " ; " + ASPxTextBoxCoordinates.Text + " ; " + ASPxSpinRadius.Text + " ; " + ddNodes.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit(
                    Oids.oidSystemAuditTypeCreate,
                    PT,
                    EN,
                    FR,
                    ES,
                    loggedIdUser,
                    "Portal");


                // Only the name and coordinates are cleared. The radius, employee and task
                // selections stay for the next entry.
                ShowAlertBox(Localization.Resx.ZonesAddingSuccess, "Success", "");
                ASPxTextBoxName.Text = "";
                ASPxTextBoxCoordinates.Text = "";

            }
            else
            {
                ShowAlertBox(Localization.Resx.ZonesAddingError, "Error", "");
            }
        }
        else
        {
            // A result of zero or more counts as success, so an update that reports zero rows
            // still takes the success path.
            if (TimeTrackLogic.Logic.DbMethods.UpdateZones(idZones, ASPxTextBoxName.Text, ASPxTextBoxCoordinates.Text, ASPxSpinRadius.Text, TreeDepsEmployees.FocusedNode == null ? "" : TreeDepsEmployees.FocusedNode.Key) >= 0)
            {
                //SYS_AUDIT
                var PT = "";
                // Each language's text lists only the name, coordinates and radius that differ
                // from the session snapshot. For example, a radius changed from 100 to 150 adds
                // one ChangedField entry with "100" and "150".
                if (dt.Rows[0]["name"].ToString() != ASPxTextBoxName.Text)
                {
                    PT += string.Format(Shared.Rm_GetString("ChangedField", "PT"), Shared.Rm_GetString("Name", "PT"), dt.Rows[0]["name"].ToString(), ASPxTextBoxName.Text);
                }
                if (dt.Rows[0]["coordinates"].ToString() != ASPxTextBoxCoordinates.Text)
                {
                    PT += string.Format(Shared.Rm_GetString("ChangedField", "PT"), Shared.Rm_GetString("Coordinates", "PT"), dt.Rows[0]["coordinates"].ToString(), ASPxTextBoxCoordinates.Text);
                }
                if (dt.Rows[0]["radius"].ToString() != ASPxSpinRadius.Text)
                {
                    PT += string.Format(Shared.Rm_GetString("ChangedField", "PT"), Shared.Rm_GetString("Radius", "PT"), dt.Rows[0]["radius"].ToString(), ASPxSpinRadius.Text);
                }
                // The tasks entry is always appended, and ddNodes.Text fills both its old and its
                // new slot.
                PT += string.Format(Shared.Rm_GetString("ChangedField", "PT"), Shared.Rm_GetString("Tasks", "PT"), ddNodes.Text, ddNodes.Text);
                PT = string.Format(Shared.Rm_GetString("ChangeZone", "PT") + " " + PT);


                var EN = "";
                if (dt.Rows[0]["name"].ToString() != ASPxTextBoxName.Text)
                {
                    EN += string.Format(Shared.Rm_GetString("ChangedField", "EN"), Shared.Rm_GetString("Name", "EN"), dt.Rows[0]["name"].ToString(), ASPxTextBoxName.Text);
                }
                if (dt.Rows[0]["coordinates"].ToString() != ASPxTextBoxCoordinates.Text)
                {
                    EN += string.Format(Shared.Rm_GetString("ChangedField", "EN"), Shared.Rm_GetString("Coordinates", "EN"), dt.Rows[0]["coordinates"].ToString(), ASPxTextBoxCoordinates.Text);
                }
                if (dt.Rows[0]["radius"].ToString() != ASPxSpinRadius.Text)
                {
                    EN += string.Format(Shared.Rm_GetString("ChangedField", "EN"), Shared.Rm_GetString("Radius", "EN"), dt.Rows[0]["radius"].ToString(), ASPxSpinRadius.Text);
                }
                EN += string.Format(Shared.Rm_GetString("ChangedField", "EN"), Shared.Rm_GetString("Tasks", "EN"), ddNodes.Text, ddNodes.Text);
                EN = string.Format(Shared.Rm_GetString("ChangeZone", "EN") + " " + EN);


                var FR = "";
                if (dt.Rows[0]["name"].ToString() != ASPxTextBoxName.Text)
                {
                    FR += string.Format(Shared.Rm_GetString("ChangedField", "FR"), Shared.Rm_GetString("Name", "FR"), dt.Rows[0]["name"].ToString(), ASPxTextBoxName.Text);
                }
                if (dt.Rows[0]["coordinates"].ToString() != ASPxTextBoxCoordinates.Text)
                {
                    FR += string.Format(Shared.Rm_GetString("ChangedField", "FR"), Shared.Rm_GetString("Coordinates", "FR"), dt.Rows[0]["coordinates"].ToString(), ASPxTextBoxCoordinates.Text);
                }
                if (dt.Rows[0]["radius"].ToString() != ASPxSpinRadius.Text)
                {
                    FR += string.Format(Shared.Rm_GetString("ChangedField", "FR"), Shared.Rm_GetString("Radius", "FR"), dt.Rows[0]["radius"].ToString(), ASPxSpinRadius.Text);
                }
                FR += string.Format(Shared.Rm_GetString("ChangedField", "FR"), Shared.Rm_GetString("Tasks", "FR"), ddNodes.Text, ddNodes.Text);
                FR = string.Format(Shared.Rm_GetString("ChangeZone", "FR") + " " + FR);

                var ES = "";
                if (dt.Rows[0]["name"].ToString() != ASPxTextBoxName.Text)
                {
                    ES += string.Format(Shared.Rm_GetString("ChangedField", "ES"), Shared.Rm_GetString("Name", "ES"), dt.Rows[0]["name"].ToString(), ASPxTextBoxName.Text);
                }
                if (dt.Rows[0]["coordinates"].ToString() != ASPxTextBoxCoordinates.Text)
                {
                    ES += string.Format(Shared.Rm_GetString("ChangedField", "ES"), Shared.Rm_GetString("Coordinates", "ES"), dt.Rows[0]["coordinates"].ToString(), ASPxTextBoxCoordinates.Text);
                }
                if (dt.Rows[0]["radius"].ToString() != ASPxSpinRadius.Text)
                {
                    ES += string.Format(Shared.Rm_GetString("ChangedField", "ES"), Shared.Rm_GetString("Radius", "ES"), dt.Rows[0]["radius"].ToString(), ASPxSpinRadius.Text);
                }
                ES += string.Format(Shared.Rm_GetString("ChangedField", "ES"), Shared.Rm_GetString("Tasks", "ES"), ddNodes.Text, ddNodes.Text);
                ES = string.Format(Shared.Rm_GetString("ChangeZone", "ES") + " " + ES);

                TimeTrackLogic.Logic.Core.addSystemAudit(
                                    Oids.oidSystemAuditTypeUpdate,
                                    PT,
                                    EN,
                                    FR,
                                    ES,
                                    loggedIdUser,
                                    "Portal");

                // Task links are replaced wholesale: all links for the zone are deleted, then
                // every selected node that matches a task is inserted again.
                TimeTrackLogic.Logic.DbMethods.DeleteZonesTaskManagementByZone(idZones);

                foreach (TreeListNode node in TreeDeps.GetSelectedNodes())
                {
                    DataRow[] row = dtTasks.Select(string.Format("idTaskManagement = '{0}'", node.Key));
                    if (row.Length > 0)
                    {
                        TimeTrackLogic.Logic.DbMethods.AddZonesTaskManagement(idZones, node.Key);
                    }
                }

                // On success the alert's target sends the user back to the zone list.
                ShowAlertBox(Localization.Resx.ZonesUpdatingSuccess, "Success", "ListZones.aspx");
            }
            else
            {
                ShowAlertBox(Localization.Resx.ZonesUpdatingError, "Error", "");
            }
        }

    }

    /// <summary>
    /// Leaves without saving and returns to the zone list.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Zones/ListZones.aspx");
    }
}
