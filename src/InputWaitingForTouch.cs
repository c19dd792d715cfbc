/*
 * Each touch that begins this frame fires a shot and becomes the tracked finger, so with several
 * new touches the last one is kept.
 */
using UnityEngine;

public class InputWaitingForTouch : InputState
{
    public override void Action(InputManager instance)
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                instance.Fire();
                instance.TouchStarted(Input.touches[i].fingerId);
            }
        }
    }
}
