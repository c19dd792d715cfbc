/*
 * Singleton that tracks the menu's active layout and forwards menu events to MainLayout. Layouts
 * chain through UILayout.Show, which receives the current layout and returns the new one, and
 * Back, which returns the layout to go back to; _activeLayout holds whatever the last Show or Back
 * call returned.
 */
using UnityEngine;

/// <summary>
/// UI manager script. Handles all interface actions in menu scene.
/// </summary>
public class MenuUIManager : SingletonManager<MenuUIManager>
{
    [Header("Layouts")]
    public MainLayout _MainLayout;

    public ExitGameLayout _ExitGameLayout;

    public SettingsLayout _SettingsLayout;

    private UILayout _activeLayout;

    #region Initialization

    /// <summary>
    /// Only MainLayout is checked, and a false return leaves no layout active. MainLayout is shown
    /// with no previous layout.
    /// </summary>
    public override bool Initialize()
    {
        //Validate links
        if (ReferenceEquals(_MainLayout, null))
        {
            return false;
        }

        _activeLayout = _MainLayout.Show(null);

        return true;
    }

    public override void Reset()
    {
        // Calls Back until it returns null and keeps the last non-null layout as the active one.
        UILayout prev;
        while (true)
        {
            prev = _activeLayout.Back();
            if (prev == null) break;
            _activeLayout = prev;
        }
    }

    #endregion

    #region Events

    public void ShowSelectedWeaponInfo(int weaponId)
    {
        _MainLayout.SetWeaponModelIcon(MenuController.Instance.GetWeaponIcon(weaponId));
        _MainLayout.SetSkinsScrollingPane(weaponId);
    }

    public void ChangeActionButtonAppearanceToPlay()
    {
        _MainLayout.ChangeActionButtonToPlay();
    }

    public void ChangeActionButtonAppearanceToBuyForCoins(int price)
    {
        _MainLayout.ChangeActionButtonToBuyForCoins(price);
    }

    public void ChangeActionButtonAppearanceToBuyForAds(int count, int price)
    {
        _MainLayout.ChangeActionButtonToBuyForAds(count, price);
    }

    public void ChangeActionButtonAppearanceToLocked()
    {
        _MainLayout.ChangeActionButtonAppearanceToLocked();
    }

    public void ChangeActionButtonAppearanceToNoConnection()
    {
        _MainLayout.ChangeActionButtonAppearanceToNoConnection();
    }

    public void UpdateCoins(int value)
    {
        // A value of 150 shows as 150$.
        _MainLayout.Coins.text = value.ToString() + "$";
    }

    #endregion

    #region Show layout

    private void ShowLayout(UILayout layout)
    {
        _activeLayout = layout.Show(_activeLayout);
    }

    public void ShowExitGameLayout()
    {
        ShowLayout(_ExitGameLayout);
    }

    public void ShowSettingsLayout()
    {
        _activeLayout = _SettingsLayout.Show(_activeLayout);
    }
    #endregion

    #region Hide

    /// <summary>
    /// Steps back once from whatever layout is active, not only from settings.
    /// </summary>
    public void HideSettings()
    {
        _activeLayout = _activeLayout.Back();
    }

    public void BuyForCoinsError()
    {
        _MainLayout.PlayErrorAnimation();
    }
    #endregion
}
