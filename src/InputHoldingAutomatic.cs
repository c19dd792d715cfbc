using UnityEngine;

/// <summary>
/// While the finger is down, fires every frame until the tracked touch ends.
/// </summary>
public class InputHoldingAutomatic : InputState
{
    public override void Action(InputManager instance)
    {
        // GetTouch is looked up by index, while FingerId holds a touch's finger id.
        if (Input.GetTouch(instance.FingerId).phase == TouchPhase.Ended)
        {
            instance.TouchFinished();
        }
        else
        {
            instance.Fire();
        }
    }
}
