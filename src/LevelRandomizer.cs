/*
 * Makes random per-zone choices for level generation: which blueprint comes next, whether a zone
 * gets a trickster and whether it gets ammo. Each roll keeps state between calls, so odds climb or
 * fall over a run, and no two consecutive calls place a spring blueprint, a trickster or ammo.
 * ResetValues sets the starting odds for a new run.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelRandomizer : MonoBehaviour
{
    [Header("blueprints")]
    public List<ZoneBlueprint> ZonesBlueprints;
    public List<ZoneBlueprint> ZonesBlueprintsWithSprings;

    public void ResetValues()
    {
        _previousZoneContainsAmmo = false;
        _previousZoneContainSpring = false;
        _currentSpringAppearanceP = DefaultSpringAppearanceP;

        _currentZoneForTrickster = 0;
        _currentTricksterProb = 0;

        CurrentAmmoSpawnP = InitialAmmoSpawnP;
        PofDecresing = 0;
    }

    /// <summary>
    /// After a spring blueprint, the next pick always comes from the plain list and leaves the
    /// spring chance unchanged. Otherwise a 1–100 roll above the chance picks a plain blueprint and
    /// raises the chance by DefaultSpringAppearanceP, while a roll at or below it picks a spring
    /// blueprint and resets the chance. With the default of 20: at chance 20, roll 57 gives plain
    /// and chance 40; roll 33 then gives spring and chance 20.
    /// </summary>
    public ZoneBlueprint SelectBlueprint()
    {
        ZoneBlueprint selectedBlueprint = null;
        int rand = 0;
        if (_previousZoneContainSpring)
        {
            rand = Random.Range(0, ZonesBlueprints.Count);
            selectedBlueprint = ZonesBlueprints[rand];
            // A repeat of the previous blueprint moves to the next index and wraps around at the
            // end; with only one blueprint the repeat stays.
            if (selectedBlueprint == _previousBlueprint)
            {
                rand++;
                rand = rand % ZonesBlueprints.Count;
                selectedBlueprint = ZonesBlueprints[rand];
            }
            _previousZoneContainSpring = false;
        }
        else
        {
            rand = Random.Range(1, 101);
            if (rand > _currentSpringAppearanceP)
            {
                // The same roll is reused as the index; for example, roll 57 with four blueprints
                // picks index 1.
                selectedBlueprint = ZonesBlueprints[rand % ZonesBlueprints.Count];
                if (selectedBlueprint == _previousBlueprint)
                {
                    rand = rand + 1;
                    rand = rand % ZonesBlueprints.Count;
                    selectedBlueprint = ZonesBlueprints[rand];
                }
                _currentSpringAppearanceP += DefaultSpringAppearanceP;
            }
            else
            {
                selectedBlueprint = ZonesBlueprintsWithSprings[rand % ZonesBlueprintsWithSprings.Count];
                if (selectedBlueprint == _previousBlueprint)
                {
                    rand = rand + 1;
                    rand = rand % ZonesBlueprintsWithSprings.Count;
                    selectedBlueprint = ZonesBlueprintsWithSprings[rand];
                }
                _currentSpringAppearanceP = DefaultSpringAppearanceP;
                _previousZoneContainSpring = true;
            }
        }
        _previousBlueprint = selectedBlueprint;
        return selectedBlueprint;
    }

    /// <summary>
    /// There is no trickster right after a trickster zone, and that call does not advance the
    /// counter. On the other calls, every ZonesToInreaseTricksterProb counted calls raise the
    /// percent chance by one until it reaches MaxTricksterProb; with both at 10, the chance is 1
    /// from the tenth call and 10 from the hundredth. A 0–99 roll below the chance succeeds, so a
    /// chance of 3 succeeds on 0, 1 or 2.
    /// </summary>
    public bool GenerateTrickster()
    {
        if (_previousZoneContainsTrickster)
        {
            _previousZoneContainsTrickster = false;
            return false;
        }
        else
        {
            if (_currentTricksterProb != MaxTricksterProb)
            {
                _currentZoneForTrickster++;
                if (_currentZoneForTrickster == ZonesToInreaseTricksterProb)
                {
                    _currentZoneForTrickster = 0;
                    _currentTricksterProb++;
                }
            }
            int rand = Random.Range(0, 100);
            if (_currentTricksterProb > rand)
            {
                _previousZoneContainsTrickster = true;
                return true;
            }
            return false;
        }

    }

    public int DefaultSpringAppearanceP = 20;
    public int MaxTricksterProb = 10;
    public int ZonesToInreaseTricksterProb = 10;
    public int InitialAmmoSpawnP = 90;
    public int MinAmmoSpawnP = 33;
    public int DecreaseAmount = 15;
    public int DecreasingPStep = 3;
    private bool _previousZoneContainsAmmo;
    private bool _previousZoneContainSpring = false;
    private int _currentSpringAppearanceP;
    private ZoneBlueprint _previousBlueprint;

    private int _currentZoneForTrickster = 0;
    private int _currentTricksterProb = 0;
    private bool _previousZoneContainsTrickster = false;


    public int CurrentAmmoSpawnP;
    /// <summary>
    /// Percent chance that the ammo odds drop on the next eligible call; it grows by
    /// DecreasingPStep after each roll that does not trigger a drop.
    /// </summary>
    public int PofDecresing;
    /// <summary>
    /// Never returns true twice in a row. Otherwise one 1–100 roll does two jobs. While the odds
    /// exceed MinAmmoSpawnP, a roll below PofDecresing lowers them by DecreaseAmount and clears
    /// PofDecresing, and any other roll makes PofDecresing grow. At or below the minimum, the odds
    /// jump up by twice DecreaseAmount. Ammo spawns when the roll is at or below the updated odds.
    /// With the defaults the odds step 90, 75, 60, 45, 30, then back to 60.
    /// </summary>
    public bool PlaceAmmo()
    {
        if (!_previousZoneContainsAmmo)
        {
            int rand = Random.Range(1, 101);

            if(CurrentAmmoSpawnP > MinAmmoSpawnP)
            {
                if(PofDecresing > rand)
                {
                    CurrentAmmoSpawnP -= DecreaseAmount;
                    PofDecresing = 0;
                }
                else
                {
                    PofDecresing += DecreasingPStep;
                }

            }
            else
            {
                CurrentAmmoSpawnP += DecreaseAmount+DecreaseAmount;
            }

            if (rand > CurrentAmmoSpawnP)
            {
                return false;
            }
            else
            {
                _previousZoneContainsAmmo = true;
                return true;
            }     
        }
        else
        {
            _previousZoneContainsAmmo = false;
            return false;
        }
    }

    /// <summary>
    /// Starting from int.MinValue means that if both lists are empty the result is int.MinValue,
    /// not zero.
    /// </summary>
    public int FindMaxCoinsInZones()
    {
        int max = int.MinValue;
        for(int i = 0; i < ZonesBlueprints.Count; i++)
        {
            if(ZonesBlueprints[i].CoinsPositions.Count > max)
            {
                max = ZonesBlueprints[i].CoinsPositions.Count;
            }
        }
        for (int i = 0; i < ZonesBlueprintsWithSprings.Count; i++)
        {
            if (ZonesBlueprintsWithSprings[i].CoinsPositions.Count > max)
            {
                max = ZonesBlueprintsWithSprings[i].CoinsPositions.Count;
            }
        }
        return max;
    }

    public int FindMaxSpringboardsInZones()
    {
        int max = int.MinValue;
        for (int i = 0; i < ZonesBlueprints.Count; i++)
        {
            if (ZonesBlueprints[i].SpringboardsPositions.Count > max)
            {
                max = ZonesBlueprints[i].SpringboardsPositions.Count;
            }
        }
        for (int i = 0; i < ZonesBlueprintsWithSprings.Count; i++)
        {
            if (ZonesBlueprintsWithSprings[i].SpringboardsPositions.Count > max)
            {
                max = ZonesBlueprintsWithSprings[i].SpringboardsPositions.Count;
            }
        }
        return max;
    }
}
