// Stand-in for DevExpress's ASPxTreeList (DevExpress is not to be had here): renders the rows of its data source as a
// tree by KeyFieldName and ParentFieldName, each node with a selection box and a focus mark, both posted back and kept
// across postbacks and across a new DataBind.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTreeList
{
    public class TreeListDataColumn
    {
        public string FieldName { get; set; }
    }

    public class TreeListNode
    {
        private readonly ASPxTreeList treeList;
        private readonly DataRow row;

        internal TreeListNode(ASPxTreeList treeList, DataRow row)
        {
            this.treeList = treeList;
            this.row = row;
            Key = row[treeList.KeyFieldName].ToString();
        }

        public string Key { get; }

        public TreeListNode ParentNode { get; internal set; }

        public List<TreeListNode> ChildNodes { get; } = new List<TreeListNode>();

        public object GetValue(string fieldName) => row[fieldName];

        public bool Selected
        {
            get { return treeList.SelectedKeys.Contains(Key); }
            set { treeList.SelectedKeys = value ? treeList.SelectedKeys.Union(new[] { Key }).ToArray() : treeList.SelectedKeys.Where(k => k != Key).ToArray(); }
        }

        public void Focus()
        {
            treeList.FocusedKey = Key;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxTreeList : WebControl, IPostBackDataHandler
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();

        public ASPxTreeList() : base(HtmlTextWriterTag.Div) { }

        public string KeyFieldName { get; set; }

        public string ParentFieldName { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<TreeListDataColumn> Columns { get; } = new List<TreeListDataColumn>();

        public object DataSource { get; set; }

        internal string[] SelectedKeys
        {
            get { return (string[])ViewState["SelectedKeys"] ?? new string[0]; }
            set { ViewState["SelectedKeys"] = value; }
        }

        internal string FocusedKey
        {
            get { return (string)ViewState["FocusedKey"]; }
            set { ViewState["FocusedKey"] = value; }
        }

        private bool Expanded
        {
            get { return (bool?)ViewState["Expanded"] ?? false; }
            set { ViewState["Expanded"] = value; }
        }

        public TreeListNode FocusedNode => FocusedKey == null ? null : FindNodeByKeyValue(FocusedKey);

        public TreeListNode FindNodeByKeyValue(string key) => nodes.FirstOrDefault(n => n.Key == key);

        public List<TreeListNode> GetSelectedNodes() => nodes.Where(n => n.Selected).ToList();

        public void ExpandAll()
        {
            Expanded = true;
        }

        public override void DataBind()
        {
            base.DataBind();
            nodes.Clear();
            // Only a DataTable or DataView gives nodes; any other data source, such as a list of
            // objects, leaves the tree empty, whereas DevExpress's tree list binds those too.
            var table = DataSource as DataTable ?? (DataSource as DataView)?.ToTable();
            if (table == null) return;
            foreach (DataRow row in table.Rows)
                nodes.Add(new TreeListNode(this, row));
            foreach (var node in nodes)
            {
                node.ParentNode = FindNodeByKeyValue(node.GetValue(ParentFieldName).ToString());
                node.ParentNode?.ChildNodes.Add(node);
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Always returns false, and RaisePostDataChangedEvent does nothing, so no server event
        /// follows a change of selection or focus, unlike DevExpress's SelectionChanged and
        /// FocusedNodeChanged events.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            SelectedKeys = postCollection.GetValues(UniqueID + "$sel") ?? new string[0];
            FocusedKey = postCollection[UniqueID + "$focus"];
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        /// <summary>
        /// Renders nested lists, each node with a checkbox, a radio button and its column values
        /// joined by spaces, where DevExpress renders a table with a cell per column.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes.Where(n => n.ParentNode == null));
        }

        private void RenderNodes(HtmlTextWriter writer, IEnumerable<TreeListNode> level)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (var node in level)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (node.ChildNodes.Count > 0)
                {
                    if (Expanded) writer.AddAttribute("open", "open");
                    writer.RenderBeginTag("details");
                    writer.RenderBeginTag("summary");
                }
                RenderInput(writer, "checkbox", "$sel", node.Key, node.Selected);
                RenderInput(writer, "radio", "$focus", node.Key, node.Key == FocusedKey);
                writer.WriteEncodedText(string.Join(" ", Columns.Select(c => node.GetValue(c.FieldName).ToString())));
                if (node.ChildNodes.Count > 0)
                {
                    writer.RenderEndTag();
                    RenderNodes(writer, node.ChildNodes);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        private void RenderInput(HtmlTextWriter writer, string type, string suffix, string key, bool on)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, type);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + suffix);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, key);
            if (on) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
