/*
 * Signs a user in. Each request shows the labels in the session's language and, on the first
 * request, the localized message named by the key query value. The button click checks the
 * credentials and fills the session values that BasePage reads: user, employee, functions,
 * departments and language. It then stores a PortalLogic bound to the account's database, logs the
 * access and redirects to the return URL or to the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic.Resources.Localization;

public partial class Login : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        setLanguageFromSelect();
        LabelTitle.Text = Resx.Login;
        LabelUsername.Text = Resx.Username;
        LabelPassword.Text = Resx.Password;
        ButtonLogin.Text = Resx.Enter;
        if (!IsPostBack && Request.QueryString["key"] != null)
        {
            // An unknown key gives null from the resource manager, so the message is left empty.
            LabelMessage.Text = Resx.ResourceManager.GetString(Request.QueryString["key"], Resx.Culture) ?? "";
        }
    }

    protected void ButtonLogin_Click(object sender, EventArgs e)
    {
        var logic = new time.track.logic.Logic(ConnectionString);
        DataTable dtUser = logic.DbMethods.GetUserLogin(TextBoxUsername.Text, TextBoxPassword.Text);
        if (dtUser.Rows.Count == 0)
        {
            LabelMessage.Text = Resx.InvalidUsernameOrPassword;
            return;
        }

        DataRow user = dtUser.Rows[0];
        loggedIdUser = user["idUsers"].ToString();
        loggedUsername = user["username"].ToString();
        loggedIdEmployees = user["idEmployees"].ToString();
        loggedEmployeeDataTable = logic.DbMethods.getEmployee(loggedIdEmployees, false);

        var functions = new List<string>();
        foreach (DataRow row in logic.DbMethods.GetUserFunctions(loggedIdUser).Rows)
            functions.Add(row["idFunctions"].ToString());
        UserFunctions = functions;

        var departments = new List<string>();
        foreach (DataRow row in logic.DbMethods.GetUserDepartments(loggedIdUser).Rows)
            departments.Add(row["idDepartments"].ToString());
        loggedListDepartments = departments;

        Session["language"] = user["language"].ToString();
        logic.Parameters.UserAutentication.IdUser = loggedIdUser;
        // Pages treat a null TimeTrackLogic as a missing login, so setting it is what completes
        // the sign-in.
        TimeTrackLogic = new TimeTrackLogic.PortalLogic(logic);
        // SaveLog and AccountID both go through TimeTrackLogic, so this call must come after the
        // assignment above.
        SaveLog(loggedIdUser, loggedUsername, AccountID, Request.Url.AbsolutePath);

        string returnUrl = Request.QueryString["ReturnUrl"];
        // Only a local path is followed. A ReturnUrl that is empty, does not start with a slash,
        // or starts with // or /\ (forms a browser can read as another host) goes to HomeUrl
        // instead.
        Response.Redirect(string.IsNullOrEmpty(returnUrl) || !returnUrl.StartsWith("/") || returnUrl.StartsWith("//") || returnUrl.StartsWith("/\\") ? HomeUrl : returnUrl, false);
    }
}
