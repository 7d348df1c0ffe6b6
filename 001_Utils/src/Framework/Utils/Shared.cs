/*
 * Holds the one log4net logger, named time.track, that the application shares.
 */
using log4net;

namespace time.track.utils
{
    public static class Shared
    {
        public static readonly ILog Log = LogManager.GetLogger("time.track");
    }
}
