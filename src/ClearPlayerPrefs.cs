/*
 * Helpers that wipe all saved PlayerPrefs or add 1000 coins; a missing coins key reads as 0.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour
{
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void AddThousandCoins()
    {
        int coins = PlayerPrefs.GetInt("coins");
        coins += 1000;        
        PlayerPrefs.SetInt("coins", coins);
    }
}
