/*
 * Base for menu screens that form a back chain. Show hides the screen it was opened from,
 * remembers it, then prepares and activates itself. Back hides this screen, reshows the remembered
 * one and returns it, or returns null at the root.
 */
using UnityEngine;

public abstract class UILayout : MonoBehaviour
{
    protected UILayout _previous;

    protected abstract void PrepareLayout();

    public virtual UILayout Show(UILayout previousLayout = null)
    {
        if (previousLayout != null) // when activating the main layout previous is null
        {
            _previous = previousLayout;
            previousLayout.gameObject.SetActive(false);
        }

        PrepareLayout();
        gameObject.SetActive(true);

        return this;
    }

    public virtual UILayout Back()
    {
        if (_previous == null)
        {
            return null;
        }
        
        gameObject.SetActive(false);
        // Show is called without an argument, so the earlier screen keeps its own _previous link
        // and the chain continues.
        _previous.Show();

        return _previous;
    }
}
