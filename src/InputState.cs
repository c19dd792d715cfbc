/// <summary>
/// One input mode; InputManager calls Action on the current state each frame.
/// </summary>
public abstract class InputState
{
    abstract public void Action(InputManager instance);
}
