// Stand-in for UnityEngine.CanvasGroup (group alpha and interaction/raycast switches for a UI subtree).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        // Whether the enabled groups from t up to the root (stopping after one that ignores parent groups)
        // allow interaction (raycast false) or raycasts (raycast true).
        internal static bool Allows(Transform t, bool raycast)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!(raycast ? g.blocksRaycasts : g.interactable)) return false;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) return true;
            }
            return true;
        }
    }
}
