/*
 * Menu-creatable asset for one weapon skin: name, icon, materials, and a price paid either in
 * coins or by watching ads.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new weapon skin")]
public class WeaponSkin : ScriptableObject
{
    public string Name;
    public Sprite Icon;
    public List<Material> Materials;
    public enum PriceType { coins, ads }
    public PriceType _PriceType;
    public int Price;
}
