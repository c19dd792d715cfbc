/*
 * Shows a random encouragement message after enough shots have built up. Each shot adds a random
 * amount to a counter, and accurate shots add more. When the counter passes a threshold, a message
 * is shown through the animator, as long as bullets remain. The threshold depends on whether the
 * weapon is automatic and is fixed in Initialize. A message never repeats the one shown just
 * before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheerUpTextManager : SingletonManager<CheerUpTextManager>
{
    public GameObject CheerUpText;
    private Animator _cheerUpAnimator;
    private Text _cheerUpText;

    public string[] ShootingMessages;
    public bool WeaponIsAutomatic;
    private int _currentShots;
    public int NonautomaticWraponShotsNumberToSeeText = 10;
    public int AutomaticWeaponShotsNumberToSeeText = 20;
    private int _shotsNumberToSeeText = 10;
    private int _previousMessageId = -1;

    public override bool Initialize()
    {
        if (UsefullFunctions.LinkEqualsNull(CheerUpText, "Missing link to CheerUpText object."))
        {
            return false;
        }
        _cheerUpAnimator = CheerUpText.GetComponent<Animator>();
        if (UsefullFunctions.LinkEqualsNull(_cheerUpAnimator, "CheerUpText object missing animator component."))
        {
            return false;
        }
        _cheerUpText = CheerUpText.GetComponent<Text>();
        if (UsefullFunctions.LinkEqualsNull(_cheerUpText, "CheerUpText object missing Text component."))
        {
            return false;
        }

        // WeaponIsAutomatic must be set before Initialize; GameController sets it in
        // PrepareManagersData.
        if (WeaponIsAutomatic)
        {
            _shotsNumberToSeeText = AutomaticWeaponShotsNumberToSeeText;
        }
        else
        {
            _shotsNumberToSeeText = NonautomaticWraponShotsNumberToSeeText;
        }

        ResetValues();

        return true;
    }

    private void ResetValues()
    {
        _currentShots = 0;
        _previousMessageId = -1;
    }

    public override void Reset()
    {
        ResetValues();
    }
    public void InaccurateShot()
    {
        // The integer Random.Range excludes its upper bound, so an inaccurate shot adds 1 or 2.
        _currentShots += Random.Range(1, 3);
        if (_currentShots > _shotsNumberToSeeText)
        {
            ShowText();
            // Unlike AccurateShot, the counter resets here even when no message was shown because
            // no bullets were left.
            _currentShots = 0;
        }
    }

    public void AccurateShot()
    {
        // Adds 2 or 3, so with a threshold of 10 a message appears after about four or five
        // accurate shots.
        _currentShots += Random.Range(2, 4);
        if (_currentShots > _shotsNumberToSeeText)
        {
            // The counter is kept when nothing was shown, so the next accurate shot tries again at
            // once.
            if(ShowText()) _currentShots = 0;
        }
    }

    private bool ShowText()
    {
        if (SingletonManager<WeaponManager>.Instance.GetBulletsLeft() > 0)
        {
            int id = Random.Range(0, ShootingMessages.Length);
            if (id == _previousMessageId)
            {
                // Steps to the next message, wrapping around, to avoid a repeat: with 4 messages,
                // a repeated index 3 becomes 0.
                id = (id + 1) % ShootingMessages.Length;
            }
            _cheerUpText.text = ShootingMessages[id];
            _cheerUpAnimator.Play("cheerUpanimation");
            _previousMessageId = id;
            return true;
        }
        return false;
    }
}
