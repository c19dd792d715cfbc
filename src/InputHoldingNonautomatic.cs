/*
 * Holding state for single-shot weapons: it fires nothing and only waits for the tracked finger to
 * be released.
 */
using UnityEngine;

public class InputHoldingNonautomatic : InputState
{
    public override void Action(InputManager instance)
    {
        if (TouchReleased(instance.FingerId))
        {
            instance.TouchFinished();
        }
    }

}
