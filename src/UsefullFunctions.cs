/*
 * Null checks that also catch destroyed Unity objects. For a destroyed UnityEngine.Object,
 * Equals(null) is true even though the reference itself isn't null.
 */
using UnityEngine;

public static class UsefullFunctions
{
    public static bool LinkEqualsNull(object link)
    {
        if (link == null || link.Equals(null))
        {
            return true;
        }

        return false;
    }
    
    public static bool LinkEqualsNull(object link, string linkIsNullWarningMessage)
    {
        if (link == null || link.Equals(null))
        {
            Debug.LogWarning(linkIsNullWarningMessage);
            return true;
        }

        return false;
    }
}
