using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.UI;
using DevExpress.Web.ASPxTreeList;

// the base of the portal's pages. What they read of the logged user lives in the session only, so that the
// page methods, which make a page object outside the page life cycle, read the same values.
public class BasePage : Page
{
    // TIMETRACK_DB when set, else the connection string TimeTrack of web.config
    public static string ConnectionString
    {
        get { return Environment.GetEnvironmentVariable("TIMETRACK_DB") ?? ConfigurationManager.ConnectionStrings["TimeTrack"].ConnectionString; }
    }

    // null until the user logs in, and again when the session has expired
    public global::TimeTrackLogic.PortalLogic TimeTrackLogic
    {
        get { return (global::TimeTrackLogic.PortalLogic)Session["TimeTrackLogic"]; }
        set { Session["TimeTrackLogic"] = value; }
    }

    public string loggedIdUser
    {
        get { return (string)Session["loggedIdUser"]; }
        set { Session["loggedIdUser"] = value; }
    }

    public string loggedUsername
    {
        get { return (string)Session["loggedUsername"]; }
        set { Session["loggedUsername"] = value; }
    }

    public string loggedIdEmployees
    {
        get { return (string)Session["loggedIdEmployees"]; }
        set { Session["loggedIdEmployees"] = value; }
    }

    public DataTable loggedEmployeeDataTable
    {
        get { return (DataTable)Session["loggedEmployeeDataTable"]; }
        set { Session["loggedEmployeeDataTable"] = value; }
    }

    // the ids of the portal functions the user holds
    public List<string> UserFunctions
    {
        get { return (List<string>)Session["UserFunctions"] ?? new List<string>(); }
        set { Session["UserFunctions"] = value; }
    }

    // the ids of the user's departments
    public List<string> loggedListDepartments
    {
        get { return (List<string>)Session["loggedListDepartments"] ?? new List<string>(); }
        set { Session["loggedListDepartments"] = value; }
    }

    // the holidays' dates, read by LoadAllHolidays
    public List<DateTime> allHolidays
    {
        get { return (List<DateTime>)Session["allHolidays"] ?? new List<DateTime>(); }
        set { Session["allHolidays"] = value; }
    }

    public void LoadAllHolidays()
    {
        var holidays = new List<DateTime>();
        foreach (DataRow row in TimeTrackLogic.Logic.DbMethods.GetHolidays(new DateTime(1900, 1, 1), new DateTime(9999, 12, 31)).Rows)
            holidays.Add(Convert.ToDateTime(row["date"]));
        allHolidays = holidays;
    }

    // the employees of the user's departments
    public DataTable loggedEmployeeEmployees
    {
        get { return TimeTrackLogic.Logic.DbMethods.GetUserEmployees(loggedIdUser); }
    }

    // the tasks a page works with, kept across its postbacks
    public DataTable dtTasks
    {
        get { return (DataTable)Session["dtTasks"]; }
        set { Session["dtTasks"] = value; }
    }

    // tree data (id, idParent, name): cost centres and their tasks, keyed by idTaskManagement
    public DataTable dtCostCenterTasksTree
    {
        get { return TimeTrackLogic.Logic.DbMethods.GetCostCenterTasksTree(); }
    }

    // tree data (id, idParent, name): the user's departments and their employees, keyed by idEmployees
    public DataTable dtDepartmentsEmployeesTree
    {
        get { return TimeTrackLogic.Logic.DbMethods.GetDepartmentsEmployeesTree(loggedIdUser); }
    }

    public void SetFocusedNode(ASPxTreeList tree, string key)
    {
        tree.FindNodeByKeyValue(key)?.Focus();
    }

    public void SetSelectedNode(ASPxTreeList tree, string key)
    {
        TreeListNode node = tree.FindNodeByKeyValue(key);
        if (node != null) node.Selected = true;
    }

    public string AccountID
    {
        get { return TimeTrackLogic == null ? "" : TimeTrackLogic.Logic.DbMethods.AccountID; }
    }

    public string HomeUrl
    {
        get { return "~/Common/Dashboard.aspx"; }
    }

    // sends the browser to the login page, which shows the text of key and comes back to returnUrl
    public void RedirectToLoginN(string key, string returnUrl)
    {
        Response.Redirect("~/Login.aspx?key=" + HttpUtility.UrlEncode(key) + "&ReturnUrl=" + HttpUtility.UrlEncode(returnUrl), false);
        Context.ApplicationInstance.CompleteRequest();
    }

    // the texts of Resx follow the language the user chose ("PT", "EN", "FR" or "ES")
    public void setLanguageFromSelect()
    {
        string language = (string)Session["language"] ?? "PT";
        Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language.ToLowerInvariant());
    }

    // type: "Warning", "Success" or "Error"; redirectUrl: "" to stay on the page
    public void ShowAlertBox(string message, string type, string redirectUrl)
    {
        string script = "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");";
        if (redirectUrl != "")
            script += "window.location = " + HttpUtility.JavaScriptStringEncode(ResolveUrl(redirectUrl), true) + ";";
        ScriptManager.RegisterStartupScript(this, GetType(), "alert" + type + message, script, true);
    }

    public void SaveLog(string idUser, string username, string accountId, string url)
    {
        TimeTrackLogic.Logic.DbMethods.AddAccessLog(idUser, username, accountId, url);
    }
}
