/*
 * Tutorial coins that add themselves to a static list on Start so they can all be shown again at
 * once. Picking one up plays particles and a sound and only deactivates it. ResetAllCoins shows
 * each coin again, and ClearList empties the list, which as a static field outlives the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialCoin : PoolablePickup
{
    public static List<TutorialCoin> CoinsList = new List<TutorialCoin>();

    public Animator _Animator;

    public void Start()
    {
        CoinsList.Add(this);
        _Animator = this.GetComponent<Animator>();
        Place(Vector3.zero);
    }

    public override void Place(Vector3 position)
    {
        gameObject.SetActive(true);

        // A random start point in the spin keeps the coins out of step; the position argument is
        // ignored.
        _Animator.Play("coinSpin", -1, Random.Range(0f, 1f));
    }

    public override void ReturnToPool()
    {
    }

    protected override void PickUp()
    {
        SingletonManager<ParticlesManager>.Instance.PlaceCoinParticles(transform.position);
        SingletonManager<AudioManager>.Instance.PlaySound("coin");
        gameObject.SetActive(false);
    }

    public override PickupType GetPickupType()
    {
        return PoolablePickup.PickupType.coin;
    }

    public static void ResetAllCoins()
    {
        for (int i = 0; i < CoinsList.Count; i++)
        {
            CoinsList[i].Place(Vector3.zero);
        }
    }

    public static void ClearList()
    {
        CoinsList.Clear();
    }
}
