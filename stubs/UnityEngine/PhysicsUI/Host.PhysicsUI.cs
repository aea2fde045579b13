// Stand-in for Unity's engine: the host's reset of physics contacts and the UI event system.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetPhysicsUI()
        {
            Physics2D.Reset();
            EventSystem.current = null;
        }
    }
}
