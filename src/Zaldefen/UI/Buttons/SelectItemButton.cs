/*
 * Darkens the item image and the lock overlay while the pointer is held on them and lightens them
 * on release.
 */
using UI;
using UI.ScriptableObjectHandler;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zaldefen.UI.Buttons
{
    public class SelectItemButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        public RectTransform tform;
        public Button button;
        public GameObject lockedImage;
        public Image image;
        
        public void OnPointerDown(PointerEventData eventData)
        {
            // Lerping from gray (0.5) toward white by 0.2 gives 0.6 per channel.
            lockedImage.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.white, 0.2f);
            image.color = Color.Lerp(Color.gray, Color.white, 0.2f);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Release gives 0.9 per channel, not full white.
            lockedImage.GetComponent<Image>().color = Color.Lerp(Color.white, Color.gray, 0.2f);
            image.color = Color.Lerp(Color.white, Color.gray, 0.2f);
        }
    }
}
