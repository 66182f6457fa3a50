using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen image that fades away when a screen opens and fades in before it closes.
/// </summary>
public class FadeInOut : MonoBehaviour
{
    public Image image;
    public float duration = 0.3f;

    public void FadeIn(Action callback)
    {
        Fade(0f, callback);
    }

    public void FadeOut(Action callback)
    {
        Fade(1f, callback);
    }

    private void Fade(float alpha, Action callback)
    {
        var target = image.color;
        target.a = alpha;
        DOTween.To(() => image.color, c => image.color = c, target, duration).SetTarget(image)
            .OnComplete(() => callback());
    }
}
