/*
 * Shows the price for ThisType from Global.GetPriceForType in the attached Text once, at Start.
 */
using UI.ScriptableObjectHandler;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popup
{
    public class LockedCoastText : MonoBehaviour
    {
        public coastType ThisType;

        void Start()
        {
            GetComponent<Text>().text = Global.GetPriceForType(ThisType).ToString();
        }

    }
}
