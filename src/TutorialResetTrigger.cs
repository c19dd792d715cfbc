/*
 * Trigger volume that asks TutorialController to reset the first time the active weapon enters it;
 * TriggerWorked holds it off after that until StartTutor clears it.
 */
using UnityEngine;

public class TutorialResetTrigger : MonoBehaviour
{
    public bool TriggerWorked;

    void OnTriggerEnter(Collider triggeredObject)
    {

        if (triggeredObject.CompareTag("weapon") && !TriggerWorked)
        {
            Weapon weapon = triggeredObject.gameObject.GetComponent<WeaponLinkContainer>().ThisObjectWeaponInstance;
            if (SingletonManager<WeaponManager>.Instance.ThisIsActiveInstance(weapon))
            {
                TriggerWorked = true;
                TutorialController.Instance.ResetTutorialFromTrigger();
            }
        }
    }
}
