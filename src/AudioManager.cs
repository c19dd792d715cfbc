/*
 * Plays game sounds through a native Android sound plugin reached over JNI, with an on/off setting
 * saved in PlayerPrefs. Initialize must run before any play call. It reads the saved setting, gets
 * the plugin and the Unity activity, and initializes the plugin with the sounds path and thread
 * count. It then loads every entry of Sounds and writes the plugin's id back into each one. Play
 * calls look a sound up by name, pass its id to the plugin, and do nothing while sound is off. The
 * weapon shot sound is loaded separately and kept in its own field.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : SingletonManager<AudioManager>
{
    // required data for sound plugin work
    public string PathToSounds = @"Resources/Sounds";
    public int Threads = 4;
    
    // sounds to load
    public SoundFX[] Sounds;
    
    // plugin parameters
    private static AndroidJavaObject _nativeSoundPluginInstance;
    private static AndroidJavaObject _unityActivityInstance;

    // game sounds
    private SoundFX _weaponShotSound;
    
    // sound settings
    private bool _soundOn = true;
    
    /// <summary>
    /// Returns false if the plugin or the activity can't be obtained, or if any sound fails to
    /// load. Loading stops at the first failure, so later entries keep their previous Id.
    /// </summary>
    public override bool Initialize()
    {
        CheckPlayerSoundSettings();
        
        if (CreatePluginInstance())
        {
            // init plugin 
            _nativeSoundPluginInstance.Call("Initialize", _unityActivityInstance, PathToSounds, Threads);

            if (!LoadSounds())
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        
        return true;
    }

    public bool SoundOn
    {
        get
        {
            return _soundOn;
        }
    }

    private void CheckPlayerSoundSettings()
    {
        // On first run, 1 is stored so sound defaults to on; the AudioSource mute state is left as
        // it is.
        if (!PlayerPrefs.HasKey("soundOn"))
        {
            PlayerPrefs.SetInt("soundOn", 1);
            _soundOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("soundOn") == 1)
            {
                TurnSoundOn();
            }
            else
            {
                TurnSoundOff();
            }
        }
    }
    
    public void TurnSoundOn()
    {
        // Muting the AudioSource only affects Unity-side playback. Native plugin calls are gated
        // by _soundOn instead.
        GetComponent<AudioSource>().mute = false;
        _soundOn = true;
        PlayerPrefs.SetInt("soundOn", 1);
    }
    
    public void TurnSoundOff()
    {
        GetComponent<AudioSource>().mute = true;
        _soundOn = false;
        PlayerPrefs.SetInt("soundOn", 0);
    }
    
    public void SetSound(bool on)
    {
        if (on)
        {
            TurnSoundOn();
        }
        else
        {
            TurnSoundOff();
        }
    }

    private bool CreatePluginInstance()
    {
        // Both static handles are overwritten on every call, so calling Initialize again replaces
        // them.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.gamedev.prileren.androidnativeaudio.AndroidNativeAudioPlugin"))
        {
            _nativeSoundPluginInstance = jc.CallStatic<AndroidJavaObject>("getInstance");
        }

        if (object.ReferenceEquals(_nativeSoundPluginInstance, null))
        {
            LogMessage("_nativeSoundPluginInstance == null, failed to create plugin instance");
            return false;
        }
        
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            _unityActivityInstance = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        
        if (object.ReferenceEquals(_unityActivityInstance, null))
        {
            LogMessage("_unityActivityInstance == null, failed to create plugin instance");
            return false;
        }
        
        LogMessage("created plugin instance");
        
        return true;
    }

    private bool LoadSounds()
    {
        for (int i = 0; i < Sounds.Length; ++i)
        {
            // The plugin returns -1 for a sound it can't load. FullName adds the format, so Name
            // "shot" with wav is requested as "shot.wav".
            Sounds[i].Id = _nativeSoundPluginInstance.Call<int>("LoadSound", Sounds[i].FullName); 
            
            if (Sounds[i].Id == -1)
            {
                LogMessage("failed to load sound " + i);
                return false;
            }
        }

        return true;
    }
    
    public void PlaySound(string soundName)
    {
        if (_soundOn)
        {
            // Linear search by Name: the first match plays, and a name that isn't found plays
            // nothing.
            for (int i = 0; i < Sounds.Length; ++i)
            {
                if (Sounds[i].Name == soundName)
                {
                    _nativeSoundPluginInstance.Call("PlaySound", Sounds[i].Id);
                    break;
                }
            }
        }
    }
    
    public int PlayInterruptibleSound(string soundName)
    {
        // -1 comes back when sound is off or the name isn't found. InterruptSound ignores -1, so
        // the result can always be passed to it.
        int streamId = -1;
        
        if (_soundOn)
        {
            for (int i = 0; i < Sounds.Length; ++i)
            {
                if (Sounds[i].Name == soundName)
                {
                    streamId = _nativeSoundPluginInstance.Call<int>("PlayInterruptibleSound", Sounds[i].Id);
                    break;
                }
            }
        }

        return streamId;
    }
    
    public void InterruptSound(int streamId)
    {
        if (streamId != -1)
        {
            _nativeSoundPluginInstance.Call("InterruptSound", streamId);
        }
    }
    
    public override void Reset()
    {
        
    }

    public void ReleaseResources()
    {
        _nativeSoundPluginInstance.Call("Release");
    }
    
    public bool LoadWeaponShotSound(SoundFX sound)
    {  
        // SoundFX is a class, so the caller's own object gets its Id set. Returns false when the
        // plugin reports -1.
        _weaponShotSound = sound;
        
        _weaponShotSound.Id = _nativeSoundPluginInstance.Call<int>("LoadSound", sound.FullName); 
            
        if (_weaponShotSound.Id == -1)
        {
            return false;
        }

        return true;
    }
    
    public void PlayWeaponShotSound()
    {
        if (_soundOn)
        {
            // Relies on LoadWeaponShotSound having stored a sound first.
            _nativeSoundPluginInstance.Call("PlaySound", _weaponShotSound.Id);
        }
    }      
}

/// <summary>
/// Serializable so the Sounds array can be edited in the inspector. Id is filled at load time from
/// the plugin.
/// </summary>
[System.Serializable]
public class SoundFX
{
    public string Name;
    public enum Format { wav, mp3, ogg, aif, }
    [SerializeField] private Format _format;
    public string FullName
    {
        get
        {
            // ToString("G") gives the enum member name, so Name "click" with mp3 becomes
            // "click.mp3".
            return Name + "." + _format.ToString("G");
        }
    }
    public int Id;
}
