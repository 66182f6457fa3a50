using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays its steps one after another when enabled, then disables itself and raises the callback
/// given to Play and onComplete.
/// </summary>
public class Sequenser : MonoBehaviour
{
    public List<MoveTween> steps = new List<MoveTween>();
    public UnityEvent onComplete = new UnityEvent();

    private System.Action callback;

    public void Play(System.Action onDone)
    {
        callback = onDone;
        enabled = true;
    }

    private void OnEnable()
    {
        StartCoroutine(PlaySteps());
    }

    private IEnumerator PlaySteps()
    {
        foreach (var step in steps)
            yield return step.Play();

        enabled = false;
        var done = callback;
        callback = null;
        done?.Invoke();
        onComplete.Invoke();
    }
}
