using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message over the screen that goes away by itself, as a phone's toast does.
/// </summary>
public class Toast : MonoBehaviour
{
    const float showTime = 2f;

    public static void Show(string text)
    {
        var go = new GameObject("Toast");
        go.AddComponent<Text>().text = text;
        go.AddComponent<Toast>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(showTime);
        Destroy(gameObject);
    }
}
