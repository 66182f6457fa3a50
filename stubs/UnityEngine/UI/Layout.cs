// Stand-in for UnityEngine.UI (Unity UI): VerticalLayoutGroup's padding, and RectOffset.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int top, bottom;
    }
}
