namespace time.track.logic
{
    // what a caller of the library holds: the data layer, the global parameters and the core on one database
    public class Logic
    {
        public DataLayer.DataLayer DbMethods { get; }

        public Parameters Parameters { get; }

        public Core Core { get; }

        public Logic(string connectionString)
        {
            DbMethods = new DataLayer.DataLayer(connectionString);
            Parameters = new Parameters(DbMethods.GetParameters()) { AllAuxTab = new AllAuxTab(DbMethods) };
            Core = new Core(this);
        }
    }
}
