// Stand-in for the play-games bindings: the types exist so the bindings in src compile.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public abstract class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public abstract Status getStatus();
        public abstract PlayerStats getPlayerStats();
    }
}
