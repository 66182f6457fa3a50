using UnityEngine;

public enum Swipe
{
    None,
    Up,
    Down,
    Left,
    Right
}

/// <summary>
/// swipeDirection is the direction of a press, drag and release longer than minSwipeLength, in
/// the frame where it ends; else None.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public static Swipe swipeDirection;
    public float minSwipeLength = 50f;

    private Vector2 pressPosition;

    private void Update()
    {
        swipeDirection = Swipe.None;
        if (Input.GetMouseButtonDown(0))
            pressPosition = Input.mousePosition;
        if (!Input.GetMouseButtonUp(0))
            return;

        Vector2 delta = (Vector2) Input.mousePosition - pressPosition;
        if (delta.magnitude < minSwipeLength)
            return;
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            swipeDirection = delta.x > 0 ? Swipe.Right : Swipe.Left;
        else
            swipeDirection = delta.y > 0 ? Swipe.Up : Swipe.Down;
    }
}
