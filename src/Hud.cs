/*
 * HUD layout that shows the score, the current ammo and the magazine size; preparing it zeroes the
 * score and reads the size from WeaponManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Hud : UILayout
{
    public Text Score;
    public Text Ammo;
    public TextMeshProUGUI MaxAmmo;
    
    protected override void PrepareLayout()
    {
        UpdateScore(0);
        SetMaxAmmo();
    }
    public void UpdateScore(int score)
    {
        Score.text = score.ToString();
    }

    public void UpdateAmmo(int value)
    {
        Ammo.text = value.ToString();
    }
    private void SetMaxAmmo()
    {
        // <sprite=0> is TextMeshPro markup for the first sprite of the assigned sprite asset.
        MaxAmmo.text = "/" + SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.MagazineSize + " <sprite=0>";
    }


}
