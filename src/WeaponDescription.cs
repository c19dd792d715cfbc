/*
 * Menu-creatable asset that pairs a weapon's name and icon with its gameplay settings and its
 * skins.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new weapon description")]

public class WeaponDescription : ScriptableObject
{
    public string Name;
    public Sprite Icon;
    public WeaponGameplayInfo _WeaponGameplayInfo;
    public System.Collections.Generic.List<WeaponSkin> Skins;
}
