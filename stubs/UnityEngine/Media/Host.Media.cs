// Stand-in for Unity's engine: the host's side of media and services (scores of other players, reset).
namespace UnityEngine
{
    public static partial class Host
    {
        // A score of another player on a board (kept if it is that player's best).
        public static void AddScore(string board, string userID, long value) => Social.Keep(board, userID, value);

        static partial void ResetMedia()
        {
            Social.Clear();
            Random.Reseed();
            Resources.ClearCache();
        }
    }
}
