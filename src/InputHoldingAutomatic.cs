/*
 * Holding state for automatic weapons: it fires every frame while the tracked finger stays down
 * and ends the touch on release.
 */
using UnityEngine;

public class InputHoldingAutomatic : InputState
{
    public override void Action(InputManager instance)
    {
        if (TouchReleased(instance.FingerId))
        {
            instance.TouchFinished();
        }
        else
        {
            instance.Fire();
        }
    }
}
