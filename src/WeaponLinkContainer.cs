/*
 * Holds a Weapon reference so this object can be mapped to its weapon.
 */
using UnityEngine;

public class WeaponLinkContainer : MonoBehaviour {

    public Weapon ThisObjectWeaponInstance;
}
