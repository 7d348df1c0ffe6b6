// Stand-in for DevExpress's ASPxDropDownEdit (DevExpress is not to be had here): a text box with a drop-down
// panel that holds the controls of DropDownWindowTemplate, made when the control is initialised.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class ASPxDropDownEdit : WebControl, INamingContainer, IPostBackDataHandler
    {
        public ASPxDropDownEdit() : base(HtmlTextWriterTag.Div) { }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? ""; }
            set { ViewState["Text"] = value; }
        }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ASPxDropDownEdit))]
        public ITemplate DropDownWindowTemplate { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            DropDownWindowTemplate?.InstantiateIn(this);
        }

        /// <summary>
        /// Renders a plain text input followed by an HTML details element holding the template's
        /// controls, where DevExpress renders its own drop-down window driven by client script.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.RenderBeginTag("details");
            writer.RenderBeginTag("summary");
            writer.Write("&#9660;");
            writer.RenderEndTag();
            base.RenderContents(writer);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            Text = postCollection[postDataKey] ?? "";
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
