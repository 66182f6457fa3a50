/*
 * Builds the glass picker for the item chosen by Game.itemIndex: a clear button followed by one
 * button per listed glass icon, stacked in rect. Start sizes the list for all entries plus the
 * clear button and caps the visible popup at six rows. Inst shows a chosen sprite on glass_Image,
 * and the clear button hides it.
 */
using Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Zaldefen.UI.Popup {
    public class PopGlassHandler : MonoBehaviour {
        public RectTransform rect;
        public Image glass_Image;
        public GameObject clearButton;

        public float HightStep = 80.55f;

        void Start() {
            int padding_T_and_B = rect.GetComponent<VerticalLayoutGroup>().padding.top + rect.GetComponent<VerticalLayoutGroup>().padding.bottom;
            // Example: 4 glasses, HightStep 80.55 and padding 20 give (4 + 1) * 80.55 + 20 =
            // 422.75.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, (Fruits.instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1) * HightStep + padding_T_and_B);

            if (Fruits.instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1 <= 6) {
                GetComponent<RectTransform>().sizeDelta =
                    new Vector2(rect.sizeDelta.x, (Fruits.instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1) * HightStep + padding_T_and_B);
            }
            else {
                // With more than six rows the popup stays six rows tall while rect holds the rest.
                GetComponent<RectTransform>().sizeDelta = new Vector2(rect.sizeDelta.x, 6 * HightStep + padding_T_and_B);
            }

            {
                GameObject rem_new = Instantiate(clearButton, rect);
                rem_new.GetComponent<RectTransform>().localScale = Vector3.one;

                rem_new.GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        SoundController.Play("click");
                        // Zero alpha hides the image once its sprite is cleared.
                        glass_Image.color = new Color(1, 1, 1, 0);
                        glass_Image.sprite = null;
                    });

                foreach (int i in Fruits.instance.gl_numeric[Game.itemIndex].numeric_glass) {
                    // Entries equal to 6 get no button, though they were still counted in the
                    // heights above.
                    if (i == 6) continue;
                    GameObject glass_elem = Instantiate(Fruits.instance.PrefabGlasses);
                    // SetParent keeps world scale by default, so the local scale is reset to one.
                    glass_elem.GetComponent<RectTransform>().SetParent(rect);
                    glass_elem.GetComponent<RectTransform>().localScale = Vector3.one;

                    glass_elem.GetComponent<Image>().sprite = Fruits.instance.gl_ico[i];
                }
            }
        }

        public void Inst(Sprite glass_sp) {
            SoundController.Play("click");

            glass_Image.sprite = glass_sp;
            glass_Image.color = Color.white;
        }
    }
}
