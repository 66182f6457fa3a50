// Stand-in for UnityEngine (Unity UI): CanvasGroup (alpha, interactable, blocksRaycasts for the objects under it).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : UIBehaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
