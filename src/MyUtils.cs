/*
 * Extension helpers for random picks from collections, and for taps that play a sound, shrink and
 * regrow the control, and refuse other taps until that ends.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class MyUtils
{
    public static T RandomElement_<T>(this IEnumerable<T> source)
    {
        var list = source.ToList();
        // An empty sequence throws here, because Range(0, 0) gives 0 and the list has no index 0.
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// With remove set, the picked item leaves the list, so repeated calls never pick the same
    /// entry twice.
    /// </summary>
    public static T RandomElement<T>(this List<T> list, bool remove = false)
    {
        var index = Random.Range(0, list.Count);
        var item = list[index];
        if (remove)
            list.RemoveAt(index);
        return item;
    }

    public static void Play(AudioClip clip)
    {
        Audio.SoundController.Play(clip);
    }

    /// <summary>
    /// Plays the sound and takes no other tap until the short press animation has ended.
    /// </summary>
    public static void PlayWithIgnoreRaycast(CanvasGroup control, string sound)
    {
        Audio.SoundController.Play(sound);
        control.blocksRaycasts = false;
        Press(control.transform).OnComplete(() => control.blocksRaycasts = true);
    }

    public static void PlayWithIgnoreRaycast(Button control, string sound)
    {
        Audio.SoundController.Play(sound);
        control.interactable = false;
        Press(control.transform).OnComplete(() => control.interactable = true);
    }

    /// <summary>
    /// The control scales to 0.9 over 0.1 s, then back to 1 over 0.1 s, so taps stay blocked for
    /// 0.2 s in all.
    /// </summary>
    static Sequence Press(Transform control)
    {
        return DOTween.Sequence()
            .Append(control.DOScale(0.9f, 0.1f))
            .Append(control.DOScale(1f, 0.1f));
    }
}
