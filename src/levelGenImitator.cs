/*
 * Simulates a percentage P, one step per frame. P falls over a period, then, while P is above
 * MinP, rises for half as long (integer division), and each following fall period is longer. Every
 * frame also adds one ammo with a chance of about P percent.
 */
using System;
using UnityEngine;

public class levelGenImitator : MonoBehaviour {

    public int InitialP = 100;
    public int MinP = 40;

    public float CurrentP;

    public float minDepth = 0.18f;
    public float maxDepth = 0.24f;

    public float minGrowth = 0.10f;
    public float maxGrowth = 0.15f;

    public int startingPeriodLength = 10;
    public float periodGrowth = 1.4f;

    public int CurrentPeriodLength;
    public int CurrentGrowthPeriodLength;

    public bool Growth;

    public float delta;
    public int step;
    public int ammo;

    // Use this for initialization
    void Start () {
        Reset();
    }

    public void Reset()
    {
        CurrentP = InitialP;
        CurrentPeriodLength = startingPeriodLength;
        Growth = false;
        // Example: P 100, period 10 and depth 0.2 give a delta of 2, a total fall of 20 percent of
        // P.
        delta = UnityEngine.Random.Range(minDepth, maxDepth) * CurrentP / CurrentPeriodLength;
        step = 0;
    }

    // Update is called once per frame
    void Update () {
        if (Growth == false)
        {
            if (step < CurrentPeriodLength)
            {
                CurrentP -= delta;
                step++;
                Debug.Log("P = " + CurrentP);
            }
            else
            {
                // At or below MinP nothing resets, so P stays fixed from then on.
                if (CurrentP > MinP)
                {
                    Growth = true;
                    CurrentGrowthPeriodLength = CurrentPeriodLength / 2;
                    delta = UnityEngine.Random.Range(minGrowth, maxGrowth) * CurrentP / CurrentGrowthPeriodLength;
                    step = 0;
                }
            }
        }
        else
        {
            if (step < CurrentGrowthPeriodLength)
            {
                CurrentP += delta;
                step++;
                Debug.Log("P = " + CurrentP);
            }
            else
            {
                Growth = false;
                // The cast truncates: a period of 10 becomes 14, then 19 (from 19.6).
                CurrentPeriodLength = (int) (CurrentPeriodLength * periodGrowth);
                delta = UnityEngine.Random.Range(minDepth, maxDepth) * CurrentP / CurrentPeriodLength;
                step = 0;
            }
        }

        // Range with int bounds returns 0 to 99, so a P of 40 gives a 40 percent chance.
        if (UnityEngine.Random.Range(0, 100) < CurrentP)
        {
            ammo++;
        }
    }
}
