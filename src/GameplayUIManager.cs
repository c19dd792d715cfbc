/*
 * Scene UI manager that holds the HUD texts, the coin counter and the flash overlay, and tracks
 * the active layout. Showing a layout passes the current one to its Show and keeps the returned
 * layout as active. Reset steps back through Back until it returns null. Initialize fails only
 * when no HUD is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUIManager : SingletonManager<GameplayUIManager>
{

    [Header("Special elements")]
    public Text Coins;
    public Animator FlashbangImage;

    [Header("Layouts")]
    public Hud _Hud;
    public ClaimReward _ClaimReward;
    public ResetGameLayout _ResetGameLayout;


    private UILayout _activeLayout;
    public override bool Initialize()
    {
        if(object.ReferenceEquals(_Hud,null))
        {
            return false;
        }
        _activeLayout = _Hud.Show(null);
        return true;
    }

    public override void Reset()
    {
        // The loop ends on the layout whose Back returned null, and that layout stays active.
        while(true)
        {
            UILayout layout = _activeLayout.Back();
            if(layout == null)
            {
                break;
            }
            _activeLayout = layout;
        }
    }

    private void ShowLayout(UILayout layout)
    {
        _activeLayout = layout.Show(_activeLayout);
    }

    public void ShowClaimRewardUI()
    {
        ShowLayout(_ClaimReward);
    }

    public void ShowResetGameUI()
    {
        ShowLayout(_ResetGameLayout);
    }

    public void UpdateScore(int score)
    {
        _Hud.UpdateScore(score);
    }

    public void UpdateAmmo(int value)
    {
        _Hud.UpdateAmmo(value);
    }

    public void UpdateCoins(int value)
    {
        Coins.text = value.ToString() + "$";
    }

    public void ShowFlashbangEffect()
    {
        // The three flash effects differ only in which animation state they play on the same
        // Animator.
        FlashbangImage.Play("flashbanganimation");
    }

    public void ShowFastFlashbangEffect()
    {
        FlashbangImage.Play("fastflashbanganimation");
    }

    public void ShowRedFlashbangEffect()
    {
        FlashbangImage.Play("redflashbanganimation");
    }
}
