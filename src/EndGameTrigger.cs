/*
 * Ends the game once when the active weapon enters this trigger. TriggerWorked blocks repeat calls
 * until GameController clears it on reset.
 */
using UnityEngine;

public class EndGameTrigger : MonoBehaviour
{
    public bool TriggerWorked;

    private void OnTriggerEnter(Collider triggeredObject)
    {
        if(triggeredObject.CompareTag("weapon") && TriggerWorked == false)
        {
            WeaponLinkContainer weaponLinkContainer = triggeredObject.gameObject.GetComponent<WeaponLinkContainer>();
            Weapon thisWeapon = weaponLinkContainer.ThisObjectWeaponInstance;
            // A weapon-tagged collider whose weapon is not the active one is ignored.
            if (SingletonManager<WeaponManager>.Instance.ThisIsActiveInstance(thisWeapon))
            {
                TriggerWorked = true;
                GameController.Instance.EndGame();
            }

        }
    }
}
