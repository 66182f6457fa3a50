// Stand-in for UnityEngine (Unity UI): CanvasGroup (blocksRaycasts for the objects under it).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : UIBehaviour
    {
        public bool blocksRaycasts = true;
    }
}
