public partial class Zones_AddZones
{
    protected global::System.Web.UI.WebControls.Panel MainPanel;
    protected global::System.Web.UI.WebControls.Image ImageTitle;
    protected global::System.Web.UI.WebControls.Label Label28;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDep;
    protected global::DevExpress.Web.ASPxDropDownEdit ddNodes;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxCoordinates;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel6;
    protected global::DevExpress.Web.ASPxDropDownEdit ddNodesEmployees;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
    protected global::DevExpress.Web.ASPxSpinEdit ASPxSpinRadius;
    protected global::DevExpress.Web.ASPxButton ButtonBack;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
}
