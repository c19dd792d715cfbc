/*
 * Drives the main menu screen. Preparing it caches the action button's Image, Text and Animator,
 * prepares the skin carousel and shows the saved best score. Callers then restyle the action
 * button with one of the ChangeActionButton methods: each sets one color on both the image and the
 * label, sets the label text and, except for the no-connection state, cross-fades the animator.
 * SetWeaponModelIcon resizes the weapon icon and moves the two arrow buttons so they sit beside
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainLayout : UILayout
{
    public SnapScrolling SkinsSnapScrollingPanel;

    [Header("Action button")]
    public GameObject ActionButton;
    public Color ReadyToPlayColor;
    public Color BuyForCoinsColor;
    public Color BuyForAdsColor;
    public Color LockedColor;

    private Image _actionButtonSprite;
    private Text _actionButtonText;
    private Animator _actionButtonAnimator;

    [Header("Weapon icon")]
    public Image WeaponIcon;

    public RectTransform NextWeaponButton;

    public RectTransform PreviousWeaponButton;

    public int ArrowsOffset;

    [Header("other")]
    public Text BestScore;
    public Text Coins;

    public GameObject CoinsPanel;
    private Animator _coinsPanelAnimator;

    /// <summary>
    /// Runs the three steps in this order; the action button methods below read fields that only
    /// CacheActionButtonComponents assigns.
    /// </summary>
    protected override void PrepareLayout()
    {
        CacheActionButtonComponents();
        SkinsSnapScrollingPanel.Prepare();
        SetBestScoreText();
    }

    private void CacheActionButtonComponents()
    {
        // ReferenceEquals checks for a real null reference only, so each component is fetched once
        // and reused on later preparations.
        if (ReferenceEquals(_actionButtonSprite, null))
        {
            _actionButtonSprite = ActionButton.GetComponent<Image>();
        }

        if (ReferenceEquals(_actionButtonText, null))
        {
            _actionButtonText = ActionButton.GetComponentInChildren<Text>();
        }

        if (ReferenceEquals(_actionButtonAnimator, null))
        {
            _actionButtonAnimator = ActionButton.GetComponent<Animator>();
        }
    }

    private void SetBestScoreText()
    {
        // Without a saved key the label reads BEST SCORE 0.
        if (PlayerPrefs.HasKey("bestScore"))
        {
            BestScore.text = "BEST SCORE " + PlayerPrefs.GetInt("bestScore");
        }
        else
        {
            BestScore.text = "BEST SCORE " + 0;
        }
    }

    public void SetWeaponModelIcon(Sprite icon)
    {
        WeaponIcon.sprite = icon;

        // Sizes the image to the sprite's rect in pixels, so a 256 by 128 sprite gives a 256 by
        // 128 icon.
        WeaponIcon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(icon.rect.width, icon.rect.height);

        MoveArrows(icon.rect.width / 2);
    }

    /// <summary>
    /// Keeps each arrow's y and puts its x at half the icon width plus ArrowsOffset from the
    /// center: an icon width of 200 and an offset of 20 put the next arrow at 120 and the previous
    /// one at -120.
    /// </summary>
    private void MoveArrows(float halfIconWidth)
    {
        //Move next weapon button
        Vector2 buttonPosition = NextWeaponButton.anchoredPosition;

        buttonPosition.x = halfIconWidth + ArrowsOffset;
        NextWeaponButton.anchoredPosition = buttonPosition;

        //Move prev weapon button
        buttonPosition = PreviousWeaponButton.anchoredPosition;

        buttonPosition.x = -halfIconWidth - ArrowsOffset;
        PreviousWeaponButton.anchoredPosition = buttonPosition;
    }

    public void SetSkinsScrollingPane(int weaponId)
    {
        SkinsSnapScrollingPanel.LoadWeaponSkins(weaponId);
    }

    public void ChangeActionButtonToPlay()
    {
        _actionButtonSprite.color = ReadyToPlayColor;
        _actionButtonText.color = ReadyToPlayColor;
        _actionButtonText.text = "PLAY";

        // The second argument is a normalized transition duration, a tenth of the state's length.
        _actionButtonAnimator.CrossFade("ActionButtonPlayGlow", 0.1f);
    }

    public void ChangeActionButtonToBuyForCoins(int price)
    {
        _actionButtonSprite.color = BuyForCoinsColor;
        _actionButtonText.color = BuyForCoinsColor;
        _actionButtonText.text = price + "$";

        _actionButtonAnimator.CrossFade("ActionButtonBuyForCoinsGlow", 0.1f);
    }

    public void ChangeActionButtonToBuyForAds(int count, int price)
    {
        _actionButtonSprite.color = BuyForAdsColor;
        _actionButtonText.color = BuyForAdsColor;
        _actionButtonText.text = count + "/" + price + " ADS";

        _actionButtonAnimator.CrossFade("ActionButtonBuyForAdsGlow", 0.1f);
    }

    public void ChangeActionButtonAppearanceToLocked()
    {
        _actionButtonSprite.color = LockedColor;
        _actionButtonText.color = LockedColor;
        _actionButtonText.text = "LOCKED";
        _actionButtonAnimator.CrossFade("ActionButtonDefault", 0.1f);
    }

    /// <summary>
    /// Uses LockedColor like the locked state but leaves the animator in whatever state it was
    /// already in.
    /// </summary>
    public void ChangeActionButtonAppearanceToNoConnection()
    {
        _actionButtonSprite.color = LockedColor;
        _actionButtonText.color = LockedColor;
        _actionButtonText.text = "FAILED";
    }

    public void PlayErrorAnimation()
    {
        // The coins panel Animator is fetched on first use and kept.
        if (_coinsPanelAnimator == null)
        {
            _coinsPanelAnimator = CoinsPanel.GetComponent<Animator>();
        }
        _coinsPanelAnimator.Play("coinsPlaneShake");
    }
}
