/*
 * Horizontal skin carousel that snaps to the nearest panel. Initialize creates GetMaxSkins panels
 * laid out left to right and records, for each one, the content x that centers it; LoadWeaponSkins
 * fills in and shows as many panels as the weapon has skins. On every FixedUpdate the nearest
 * panel is chosen and any change is reported to MenuController. After release, inertia runs until
 * the speed falls below a threshold or an end panel is passed, then SmoothDamp pulls the content
 * to the selected panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnapScrolling : MonoBehaviour
{
    [Header("Panels options")]
    public GameObject PanelPrefab;

    public float PanelsOffset;

    private bool _initialized = false;

    public ScrollRect ScrollPanel;

    //Panels
    private Image[] _skinPanels;

    private Vector2[] _panelsPositions;

    private RectTransform _rectTransform;

    /// <summary>
    /// Number of leading panels that are active; FindSelectedPanel and the boundary checks look
    /// only at these.
    /// </summary>
    private int _selectedWeaponSkinsNumber;

    /// <summary>
    /// -1 means no panel is selected, so after a load the next FindSelectedPanel reports a change
    /// whenever the weapon has at least one skin.
    /// </summary>
    private int _selectedPanId = -1;

    //Scrolling
    private bool _isScrolling;

    private Vector2 _contentTempPosition = Vector2.zero;

    public float ScrollingVelocityThresholdValue;

    public float SnapTime;

    private float _snapVelocity;

    public void Prepare()
    {
        if (!_initialized)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        //Validate links
        if (ScrollPanel != null)
        {
            _skinPanels = new Image[MenuController.Instance.GetMaxSkins()];
            _panelsPositions = new Vector2[_skinPanels.Length];
            _rectTransform = GetComponent<RectTransform>();

            //Place panels
            float panelWidth = 0;
            GameObject panelObject = null;
            for (int i = 0; i < _skinPanels.Length; i++)
            {
                panelObject = Instantiate(PanelPrefab, transform, false);
                _skinPanels[i] = panelObject.GetComponent<Image>();

                // Panel 0 keeps its prefab position, and entry 0 of _panelsPositions stays zero.
                // Each later panel sits one panel width plus PanelsOffset to the right of the
                // previous one, and its negated position is the content position that centers it.
                // With panel 0 at 0, a width of 200 and an offset of 50, panel 1 sits at 250 and
                // is centered at -250.
                if (i == 0)
                {
                    panelWidth = panelObject.GetComponent<RectTransform>().sizeDelta.x;
                }
                else
                {
                    panelObject.transform.localPosition = new Vector2(_skinPanels[i - 1].transform.localPosition.x + panelWidth + PanelsOffset, 0);

                    _panelsPositions[i] = -_skinPanels[i].transform.localPosition;

                    panelObject.SetActive(false);
                }
            }
            _initialized = true;
        }
        else
        {
            Debug.LogWarning("Scroll panel link is not setted. Failed to init snap scrolling skins panel.");
        }
    }

    public void LoadWeaponSkins(int weaponId)
    {
        Sprite[] skins = MenuController.Instance.GetWeaponSkinsSprites(weaponId);
        _selectedWeaponSkinsNumber = skins.Length;

        for (int i = 0; i < _skinPanels.Length; i++)
        {
            if (i < _selectedWeaponSkinsNumber)
            {
                _skinPanels[i].sprite = skins[i];
                _skinPanels[i].gameObject.SetActive(true);
            }
            else
            {
                _skinPanels[i].gameObject.SetActive(false);
            }
        }

        // Content at zero centers panel 0.
        _rectTransform.anchoredPosition = Vector2.zero;

        _selectedPanId = -1;
    }

    public void Scrolling(bool value)
    {
        _isScrolling = value;

        // Inertia is switched on at both drag start and release; FixedUpdate switches it off to
        // hand over to snapping.
        ScrollPanel.inertia = true;
    }

    private void FixedUpdate()
    {
        FindSelectedPanel();

        if (!_isScrolling)
        {
            if (ScrollPanel.inertia)
            {
                CheckBoundaryElements();
                CheckInertiaVelocity();
            }
            else
            {
                SnapToSelectedPanel();
            }
        }
    }

    private void FindSelectedPanel()
    {
        float nearestElementDistance = float.MaxValue;
        int nearestElementId = _selectedPanId;
        float distanceToElement;

        for (int i = 0; i < _selectedWeaponSkinsNumber; i++)
        {
            // Positions decrease as the index grows, so distances fall and then rise, and the scan
            // stops at the first rise. With content at -300 and positions 0, -250 and -500, the
            // distances are 300, 50 and 200, so panel 1 is chosen.
            distanceToElement = Mathf.Abs(_rectTransform.anchoredPosition.x - _panelsPositions[i].x);

            if (distanceToElement < nearestElementDistance)
            {
                nearestElementDistance = distanceToElement;
                nearestElementId = i;
            }
            else
            {
                break;
            }
        }

        if (nearestElementId != _selectedPanId)
        {
            _selectedPanId = nearestElementId;

            SingletonManager<AudioManager>.Instance.PlaySound("skinswitch");

            MenuController.Instance.SelectedSkinChanged(_selectedPanId);
        }
    }

    private void CheckBoundaryElements()
    {
        //first element
        if (_selectedPanId == 0)
        {
            // Content pulled right of panel 0, or left of the last panel below, ends inertia so
            // that snapping pulls it back.
            if (_rectTransform.anchoredPosition.x > _panelsPositions[0].x)
            {
                ScrollPanel.inertia = false;
            }
            return;
        }

        //last element
        if (_selectedPanId == _selectedWeaponSkinsNumber - 1)
        {
            if (_rectTransform.anchoredPosition.x < _panelsPositions[_selectedWeaponSkinsNumber - 1].x)
            {
                ScrollPanel.inertia = false;
            }
            return;
        }
    }

    private void CheckInertiaVelocity()
    {
        float velocityX = Mathf.Abs(ScrollPanel.velocity.x);

        if (velocityX < ScrollingVelocityThresholdValue)
        {
            ScrollPanel.inertia = false;
        }
    }

    private void SnapToSelectedPanel()
    {
        // Only x is damped and y is written as zero; fixedDeltaTime matches the FixedUpdate step.
        _contentTempPosition.x = Mathf.SmoothDamp(_rectTransform.anchoredPosition.x, _panelsPositions[_selectedPanId].x, ref _snapVelocity, SnapTime, float.MaxValue, Time.fixedDeltaTime);

        _rectTransform.anchoredPosition = _contentTempPosition;
    }
}
