// Stand-in for the uCPf colour picker: its hsv and the colour that follows from it; a drag turns
// the hue by its horizontal move (a whole turn per 1000 units) and raises colorChanged.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace uCPf
{
    [Serializable]
    public struct HSV
    {
        public float h, s, v;
    }

    public class ColorPicker : MonoBehaviour, IDragHandler
    {
        public HSV hsv = new HSV { h = 0f, s = 1f, v = 1f };

        public UnityEvent<Color> colorChanged = new UnityEvent<Color>();

        public void OnDrag(PointerEventData eventData)
        {
            hsv.h += eventData.delta.x / 1000f;
            colorChanged.Invoke(color);
        }

        public Color color
        {
            get
            {
                var h = (hsv.h % 1f + 1f) % 1f * 6f;
                var sector = (int)h % 6;
                var f = h - (int)h;
                float v = hsv.v, p = v * (1f - hsv.s), q = v * (1f - hsv.s * f), t = v * (1f - hsv.s * (1f - f));
                switch (sector)
                {
                    case 0: return new Color(v, t, p);
                    case 1: return new Color(q, v, p);
                    case 2: return new Color(p, v, t);
                    case 3: return new Color(p, q, v);
                    case 4: return new Color(t, p, v);
                    default: return new Color(v, p, q);
                }
            }
        }
    }
}
