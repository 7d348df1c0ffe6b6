/*
 * Builds, for the configuration page, a list of named colors without the system UI colors, by
 * comparing the KnownColor enum names with the property names of SystemColors.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using time.track.utils;

using ClosedXML.Excel;
using System.Web.Configuration;
using System.Reflection;
using log4net;
using System.Collections.Generic;
using System.Drawing;
using TimeTrackLogic;

public partial class Configurations_Configuration : BasePage
{
   

    /// <summary>
    /// Returns names in KnownColor order; for example "Red" is kept, while "Control" is dropped
    /// because SystemColors has a Control property.
    /// </summary>
    private List<String> finalColorList()
    {
        String[] Names = Enum.GetNames(typeof(KnownColor));
        String[] SystemColors = new String[typeof(SystemColors).GetProperties().Length];
        int systemColor = 0;
        foreach (System.Reflection.PropertyInfo pInfo in typeof(SystemColors).GetProperties())
        {
            SystemColors[systemColor++] = pInfo.Name;
        }
        List<String> finalColors = new List<string>();
        foreach (String s in Names)
        {
            // IndexOf does an exact, case-sensitive match over the whole system-name array for
            // each enum name.
            if (Array.IndexOf(SystemColors, s) < 0) finalColors.Add(s);
        }
        return finalColors;
    }
}
