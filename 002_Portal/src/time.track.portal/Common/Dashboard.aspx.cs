/*
 * Sends a request whose session holds no logic to the login page, else applies the chosen
 * language.
 */
using System;

public partial class Common_Dashboard : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (TimeTrackLogic == null)
        {
            RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
            return;
        }
        setLanguageFromSelect();
    }
}
