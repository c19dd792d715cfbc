/*
 * Makes each manager type a singleton. The first instance to reach Awake becomes Instance and is
 * added to ManagersList; any later one destroys its own component. FinalizeManager clears Instance
 * so a new one can register.
 */
using UnityEngine;

public abstract class SingletonManager<T> : CommonManager where T : class
{
    public static T Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
            ManagersList.Add(this);
        }
        else // this is not the 1st instance
        {
            Destroy(this);
        }
    }

    public override void FinalizeManager()
    {
        NullifySingletonLink();
    }
    private void NullifySingletonLink()
    {
        Instance = null;
    }
}
