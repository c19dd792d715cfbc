/*
 * Vibrates the Android device through its vibrator service reached over JNI, with an on/off
 * setting saved in PlayerPrefs. Prepare must run before Vibrate: it reads the saved setting and
 * gets the vibrator from the Unity activity. Vibrate does nothing while vibration is off.
 */
using UnityEngine;

public static class Vibration
{
    private static AndroidJavaObject _vibrator;

    private static bool _vibrationOn = true;

    public static void Prepare()
    {
        // On first run, 1 is stored so vibration defaults to on, as AudioManager does with sound.
        if (!PlayerPrefs.HasKey("vibrationOn"))
        {
            PlayerPrefs.SetInt("vibrationOn", 1);
        }
        _vibrationOn = PlayerPrefs.GetInt("vibrationOn") == 1;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            _vibrator = activity.Call<AndroidJavaObject>("getSystemService", "vibrator");
        }
    }

    public static void Vibrate(long milliseconds)
    {
        if (_vibrationOn)
        {
            _vibrator.Call("vibrate", milliseconds);
        }
    }

    public static bool IsVibrationOn()
    {
        return _vibrationOn;
    }

    public static void SetVibration(bool on)
    {
        _vibrationOn = on;
        PlayerPrefs.SetInt("vibrationOn", on ? 1 : 0);
    }
}
