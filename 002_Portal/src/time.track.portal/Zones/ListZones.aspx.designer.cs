public partial class Zones_ListZones
{
    protected global::System.Web.UI.WebControls.GridView GridViewZones;
}
