namespace TimeTrackLogic
{
    // what the portal keeps in the session for the logged user: the logic on the account's database and the licence it runs under
    public class PortalLogic
    {
        public global::time.track.logic.Logic Logic { get; }

        // the portal is the cloud service
        public bool UseCloud { get; } = true;

        public global::TimeTrackLogic.Logic.Licence fLicence { get; } = new global::TimeTrackLogic.Logic.Licence();

        public PortalLogic(global::time.track.logic.Logic logic)
        {
            Logic = logic;
        }
    }
}

namespace TimeTrackLogic.Logic
{
    // no licence key or file is read, so the portal always runs as the unlicensed cloud demo,
    // which takes movements only while there are no more than CloudDemoMovsLimit of them
    public class Licence
    {
        public bool CloudDemo { get; } = true;

        public int CloudDemoMovsLimit { get; } = 0;
    }
}
