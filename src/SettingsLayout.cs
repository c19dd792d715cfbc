/*
 * Settings screen with sound and vibration toggles. Preparing it caches each button's Image and
 * child Text, reads the current sound flag from AudioManager and the vibration flag from
 * Vibration, and paints both buttons. A toggle changes only the local flag and the button's look.
 * ApplyNewSettings passes both flags to their owners and closes the screen through MenuUIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsLayout : UILayout
{
    public Color OptionEnabledColor;
    public Color OptionDisabledColor;

    public GameObject SoundButton;

    public GameObject VibrationButton;

    private Image _soundButtonImage;
    private Text _soundButtonText;

    private Image _vibrationButtonImage;
    private Text _vibrationButtonText;

    /// <summary>
    /// Pending values shown on the buttons; until ApplyNewSettings runs they can differ from the
    /// saved settings.
    /// </summary>
    private bool _soundOn;
    private bool _vibroOn;

    /// <summary>
    /// Order matters: the buttons are painted from the flags GetSavedSettings has just loaded,
    /// using the components CacheComponents found.
    /// </summary>
    protected override void PrepareLayout()
    {
        CacheComponents();
        GetSavedSettings();
        UpdateButtonsLook();
    }

    private void CacheComponents()
    {
        if (_soundButtonImage == null)
        {
            _soundButtonImage = SoundButton.GetComponent<Image>();
        }
        if (_soundButtonText == null)
        {
            _soundButtonText = SoundButton.GetComponentInChildren<Text>();
        }
        if (_vibrationButtonImage == null)
        {
            _vibrationButtonImage = VibrationButton.GetComponent<Image>();
        }
        if (_vibrationButtonText == null)
        {
            _vibrationButtonText = VibrationButton.GetComponentInChildren<Text>();
        }
    }

    private void GetSavedSettings()
    {
        _soundOn = SingletonManager<AudioManager>.Instance.SoundOn;
        _vibroOn = Vibration.IsVibrationOn();
    }

    private void UpdateButtonsLook()
    {
        UpdateSoundButton();
        UpdateVibrationButton();
    }

    /// <summary>
    /// The image and the label both take the enabled or disabled color, and the label text names
    /// the current value.
    /// </summary>
    private void UpdateSoundButton()
    {
        if (_soundOn)
        {
            _soundButtonImage.color = OptionEnabledColor;
            _soundButtonText.color = OptionEnabledColor;
            _soundButtonText.text = "SOUND ON";
        }
        else
        {
            _soundButtonImage.color = OptionDisabledColor;
            _soundButtonText.color = OptionDisabledColor;
            _soundButtonText.text = "SOUND OFF";
        }
    }

    private void UpdateVibrationButton()
    {
        if (_vibroOn)
        {
            _vibrationButtonImage.color = OptionEnabledColor;
            _vibrationButtonText.color = OptionEnabledColor;
            _vibrationButtonText.text = "VIBRATION ON";
        }
        else
        {
            _vibrationButtonImage.color = OptionDisabledColor;
            _vibrationButtonText.color = OptionDisabledColor;
            _vibrationButtonText.text = "VIBRATION OFF";
        }
    }

    public void SetSound()
    {
        _soundOn = !_soundOn;

        UpdateSoundButton();
    }

    /// <summary>
    /// Turning vibration on makes the device vibrate once right away; turning it off does not.
    /// </summary>
    public void SetVibration()
    {
        _vibroOn = !_vibroOn;

        if (_vibroOn)
        {
            Handheld.Vibrate();
        }

        UpdateVibrationButton();
    }

    /// <summary>
    /// Until this runs, toggled values are not passed to AudioManager or Vibration.
    /// </summary>
    public void ApplyNewSettings()
    {
        SingletonManager<AudioManager>.Instance.SetSound(_soundOn);

        Vibration.SetVibration(_vibroOn);

        SingletonManager<MenuUIManager>.Instance.HideSettings();
    }
}
