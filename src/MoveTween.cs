using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A Sequenser step: moves its RectTransform to Value.
/// </summary>
public class MoveTween : MonoBehaviour
{
    public RectTransform target;
    public Vector3 Value;
    public float duration = 0.2f;

    internal IEnumerator Play()
    {
        var tween = DOTween.To(() => target.localPosition, v => target.localPosition = v, Value, duration);
        yield return new WaitWhile(() => tween.IsActive());
    }
}
