using UnityEngine;

/// <summary>
/// One input mode; InputManager calls Action on the current state each frame.
/// </summary>
public abstract class InputState
{
    abstract public void Action(InputManager instance);

    /// <summary>
    /// Finds the touch by its finger id, since a finger's index in the touch list changes as other
    /// fingers come and go. An ended, cancelled or vanished touch counts as released.
    /// </summary>
    protected static bool TouchReleased(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == fingerId)
            {
                return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            }
        }
        return true;
    }
}
