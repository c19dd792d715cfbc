/*
 * Base for managers: a name, logging through LogMessage that can be switched off, and
 * Initialize/Reset that every subclass implements. FinalizeManager does nothing by default.
 */
using UnityEngine;

public abstract class CommonManager : MonoBehaviour
{
    public string Name = "unnamed";
    public bool LogActive = true;	
    protected void LogMessage(string message)
    {
        if (LogActive)
        {
            Debug.Log(message);
        }
    }
    public abstract bool Initialize();
    public abstract void Reset();

    public virtual void FinalizeManager()
    {
    }
}
