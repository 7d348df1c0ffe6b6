namespace time.track.logic
{
    public partial class Core
    {
        // declared in Core.MovimentsAccessTimeMethods.cs once that file joins the build
        private Logic _logic;
    }
}
