// Stand-in for DevExpress's web editors (DevExpress is not to be had here): the members the pages call,
// on top of the closest ASP.NET control, which renders, posts back and keeps its state.
using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class ASPxTextBox : TextBox { }

    public class ASPxLabel : Label { }

    public class ASPxButton : Button { }

    // a number editor: Value is the number in Text (invariant culture), or null when Text is not a number
    public class ASPxSpinEdit : TextBox
    {
        public object Value
        {
            get { return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : (object)null; }
            set { Text = Convert.ToString(value, CultureInfo.InvariantCulture); }
        }
    }
}
