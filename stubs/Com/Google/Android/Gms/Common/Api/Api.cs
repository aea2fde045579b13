// Stand-in for the play-games bindings: the types exist so the bindings in src compile.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public interface PendingResult<R> where R : Result
    {
    }

    public class GoogleApiClient
    {
    }
}
