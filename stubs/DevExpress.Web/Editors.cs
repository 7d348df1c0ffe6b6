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

    public class ASPxCheckBox : CheckBox { }

    // a time of day edited as "HH:mm"; DateTime holds it on 1900-01-01
    public class ASPxTimeEdit : TextBox
    {
        public DateTime DateTime
        {
            get { return TimeSpan.TryParse(Text, CultureInfo.InvariantCulture, out var time) ? new DateTime(1900, 1, 1).Add(time) : new DateTime(1900, 1, 1); }
            set { Text = value.ToString("HH:mm", CultureInfo.InvariantCulture); }
        }
    }

    public class ListEditItem
    {
        public ListEditItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; }

        public object Value { get; }
    }

    // a drop-down list of items, bound to a data source by TextField and ValueField
    public class ASPxComboBox : DropDownList
    {
        public string TextField
        {
            get { return DataTextField; }
            set { DataTextField = value; }
        }

        public string ValueField
        {
            get { return DataValueField; }
            set { DataValueField = value; }
        }

        public new ListEditItem SelectedItem => base.SelectedItem == null ? null : new ListEditItem(base.SelectedItem.Text, base.SelectedItem.Value);

        public object Value
        {
            get { return SelectedItem?.Value; }
            set { SelectedValue = Convert.ToString(value, CultureInfo.InvariantCulture); }
        }
    }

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
