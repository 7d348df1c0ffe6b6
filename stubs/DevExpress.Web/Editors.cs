// Stand-in for DevExpress's web editors (DevExpress is not to be had here): the members the pages call,
// on top of the closest ASP.NET control, which renders, posts back and keeps its state.
using System;
using System.Collections;
using System.Globalization;
using System.Web.UI;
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

    public static class ListEditItemCollection
    {
        // strings, or anything else by its text
        public static void AddRange(this ListItemCollection items, ICollection collection)
        {
            foreach (object item in collection)
                items.Add(item.ToString());
        }
    }

    // a drop-down list of items, bound to a data source by TextField and ValueField; ValueChanged when the user picks another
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

        // as DevExpress's, the combo may have nothing chosen (-1), and then shows an empty first choice
        public override int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Selected) return i;
                }
                return -1;
            }
            set { base.SelectedIndex = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (SelectedIndex < 0)
            {
                Page.ClientScript.RegisterForEventValidation(UniqueID, "");
                writer.Write("<option selected=\"selected\" value=\"\"></option>");
            }
            base.RenderContents(writer);
        }

        public new ListItem SelectedItem
        {
            get { return base.SelectedItem; }
            set { Value = value?.Value; }
        }

        // selects the item whose value reads as the given one (a string, a Guid, ...), or none
        public object Value
        {
            get { return SelectedItem?.Value; }
            set { SelectedIndex = Items.IndexOf(Items.FindByValue(Convert.ToString(value, CultureInfo.InvariantCulture) ?? "")); }
        }

        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ValueChanged?.Invoke(this, e);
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
