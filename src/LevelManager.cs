/*
 * Builds the vertical level from a ring of five zones that are reused endlessly. Each zone takes a
 * random blueprint and places pooled coins, springboards, optional ammo and sometimes a trickster.
 * Every placed object goes into one FIFO queue, and each zone records its count, so the oldest
 * zone is cleared by dequeuing exactly that many. When the weapon rises past the middle zone's
 * border, the oldest zone is cleared and rebuilt on top. Distance inscriptions are recycled the
 * same way, and best and last score markers are placed from GameController.
 */
using UnityEngine;
using TMPro;

public class LevelManager : SingletonManager<LevelManager>
{
    /// <summary>
    /// One slot of the ring: its lower border height, how many pooled objects it placed, and a link
    /// to the next slot.
    /// </summary>
    private class Zone
    {
        public float Border;
        public int NumberOfObjects;
        public Zone NextZone;
    }

    /// <summary>
    /// Linked list used as a ring; rotation moves the head node to the tail without allocating.
    /// </summary>
    private class ZonesList
    {
        public Zone Head;
        public Zone Tail;

        public void Add(Zone zone)
        {
            // A null Head means the list is empty, and Tail is then unset.
            if (Head != null)
            {
                Tail.NextZone = zone;
                Tail = zone;
            }
            else
            {
                Head = zone;
                Tail = zone;
            }
        }

        /// <summary>
        /// The moved node keeps its link to the new head, so after the first rotation the links
        /// form a cycle; callers only walk a fixed number of steps.
        /// </summary>
        public void MoveHeadToTail()
        {
            Zone headZone = Head;
            Head = Head.NextZone;
            Tail.NextZone = headZone;
            Tail = headZone;
        }
    }

    /// <summary>
    /// BuildStartingZones hardcodes five CreateZone calls and takes the third as the middle zone,
    /// so changing this value means changing that method too.
    /// </summary>
    public const int NUMBER_OF_ZONES = 5;

    [Header("Prefabs")]
    public GameObject CoinPrefab;
    public GameObject AmmoPrefab;
    public GameObject SpringboardsPrefab;
    public GameObject TricksterPrefab;
    [Header("Distance between zones")]
    public float MinDistanceBetweenZones;
    public float MaxDistanceBetweenZones;

    private LevelRandomizer _levelRandomizer;
    private ObjectPool<PoolableObject> _coins;
    private ObjectPool<PoolableObject> _ammo;
    private ObjectPool<PoolableObject> _springboards;
    private ObjectPool<PoolableObject> _tricksters;
    private int _coinsPoolSize;
    private int _ammoPoolSize;
    private int _springboardsPoolSize;
    private int _trickstersPoolSize;
    //border for the upper zone
    private float _nextZoneBorder;

    private ZonesList _zonesList;
    /// <summary>
    /// FIFO order matches zone order, so the oldest zone's objects are always at the front.
    /// </summary>
    private SimpleQueue<PoolableObject> _objectsToRemoveQueue;
    //middle zone - trigger to clear old zones and build new one
    private Zone _middleZone;

    [Header("Inscriptions")]
    public TextMeshPro[] MovingInscriptions;
    public TextMeshPro BestInscription;
    public TextMeshPro PreviousInscription;
    public Vector3 InscriptionsOffset = new Vector3(8f, 0, 10f);
    public int InscriptionsStep = 50;
    private int _nextMovingInscriptionPosition;
    private int _nextInscriptionToMove;

    public override bool Initialize()
    {
        _levelRandomizer = GetComponent<LevelRandomizer>();
        if (_levelRandomizer != null)
        {
            if (CreatePools())
            {
                ResetValues();
                BuildStartingZones();
                PlaceIngameInscriptions();
                return true;
            }
            Debug.LogWarning("failed to create pool");
            return false;
        }
        Debug.LogWarning("failed to get LevelRandomizer component");
        return false;
    }

    private bool CreatePools()
    {
        if (CoinPrefab != null)
        {
            // Sized so that five zones of the largest coin blueprint fit; for example, a maximum
            // of 6 coins gives 30.
            _coinsPoolSize = _levelRandomizer.FindMaxCoinsInZones() * NUMBER_OF_ZONES;
            _coins = new ObjectPool<PoolableObject>(CoinPrefab, _coinsPoolSize);
            // The static link lets each pickup return itself to this pool.
            Coin.Pool = _coins;

        }
        else
        {
            return false;
        }
        if (AmmoPrefab != null)
        {
            _ammoPoolSize = NUMBER_OF_ZONES * 1;
            _ammo = new ObjectPool<PoolableObject>(AmmoPrefab, _ammoPoolSize);
            Ammo.Pool = _ammo;
        }
        else
        {
            return false;
        }
        if (SpringboardsPrefab != null)
        {
            _springboardsPoolSize = _levelRandomizer.FindMaxSpringboardsInZones() * NUMBER_OF_ZONES;
            _springboards = new ObjectPool<PoolableObject>(SpringboardsPrefab, _springboardsPoolSize);
            Springboard.Pool = _springboards;

        }
        else
        {
            return false;
        }
        if (TricksterPrefab != null)
        {
            _trickstersPoolSize = NUMBER_OF_ZONES * 1;
            _tricksters = new ObjectPool<PoolableObject>(TricksterPrefab, _trickstersPoolSize);
            Trickster.Pool = _tricksters;

        }
        else
        {
            return false;
        }
        // Capacity equals the total of all pools, so every placed object fits in the queue.
        _objectsToRemoveQueue = new SimpleQueue<PoolableObject>(_coinsPoolSize +
            _ammoPoolSize + _springboardsPoolSize + _trickstersPoolSize);
        return true;
    }

    private void ResetValues()
    {
        _nextZoneBorder = SingletonManager<ServiceManager>.Instance.GetFirstZoneBorder().y;
        _levelRandomizer.ResetValues();
    }

    private void BuildStartingZones()
    {
        // The zone nodes are created only once; a reset reuses them.
        if (object.ReferenceEquals(_zonesList, null))
        {
            //create empty zones
            _zonesList = new ZonesList();
            for (int i=0;i<NUMBER_OF_ZONES;++i)
            {
                _zonesList.Add(new Zone());
            }
        }
        //build them
        Zone currentZone = _zonesList.Head;
        CreateZone(currentZone);
        currentZone = currentZone.NextZone;
        CreateZone(currentZone);
        currentZone = currentZone.NextZone;
        CreateZone(currentZone);
        // With the third of five zones as the trigger, two built zones always stay ahead of it.
        _middleZone = currentZone;
        currentZone = currentZone.NextZone;
        CreateZone(currentZone);
        currentZone = currentZone.NextZone;
        CreateZone(currentZone);
    }

    //based on a random blueprint it places level objects like coins, springboards, ammo....
    private void CreateZone(Zone zone)
    {
        // The border is set before placement because PlaceObjects uses _nextZoneBorder as its
        // origin.
        zone.Border = _nextZoneBorder;
        //ask levelRandomizer to select a random blueprint
        ZoneBlueprint blueprint = _levelRandomizer.SelectBlueprint();
        // This count must equal exactly what was enqueued, since DestroyOldestZone dequeues that
        // many.
        zone.NumberOfObjects = PlaceObjects(blueprint);

        float dist = Random.Range(MinDistanceBetweenZones, MaxDistanceBetweenZones);
        // Example: border 100, height 20 and gap range 5 to 10 put the next border between 125 and
        // 130.
        _nextZoneBorder += blueprint.Height + dist;
    }

    private int PlaceObjects(ZoneBlueprint blueprint)
    {
        int objectsNumber = 0;
        Vector3 objectPosition = new Vector3(0, _nextZoneBorder, 0);
        //creates objects based on blueprint
        if (_levelRandomizer.GenerateTrickster())
        {
            // One coin slot chosen at random holds the trickster instead. With 5 slots and id 2,
            // coins go to 0, 1, 3 and 4. A blueprint with no coin slots gets no trickster.
            int trickster_id = Random.Range(0, blueprint.CoinsPositions.Count);
            for (int i = 0; i < blueprint.CoinsPositions.Count; ++i)
            {
                if (i != trickster_id)
                {
                    objectsNumber += PlaceCoin(objectPosition + blueprint.CoinsPositions[i]);
                }
                else
                {
                    objectsNumber += PlaceTrickster(objectPosition + blueprint.CoinsPositions[i]);
                }
            }
        }
        else
        {
            for(int i=0;i<blueprint.CoinsPositions.Count;++i)
            {
                objectsNumber += PlaceCoin(objectPosition + blueprint.CoinsPositions[i]);
            }
        }

        for(int i=0;i<blueprint.SpringboardsPositions.Count;++i)
        {
            PoolableObject springboard = _springboards.GetInstance();
            // An empty pool stops springboard placement, and only placed objects are counted.
            if (object.ReferenceEquals(springboard, null) == false)
            {
                // The rotations are indexed in step with the positions, so each springboard
                // position needs a matching rotation.
                springboard.Place(objectPosition + blueprint.SpringboardsPositions[i], blueprint.SpringboardRotations[i]);
                _objectsToRemoveQueue.Enqueue(springboard);
                ++objectsNumber;
            }
            else
            {
                break;
            }
        }

        if (_levelRandomizer.PlaceAmmo())
        {
            PoolableObject ammo = _ammo.GetInstance();
            if(object.ReferenceEquals(ammo, null) == false)
            {
                ammo.Place(objectPosition + blueprint.AmmoPosition);
                _objectsToRemoveQueue.Enqueue(ammo);
                ++objectsNumber;
            }
        }
        return objectsNumber;
    }

    private int PlaceCoin(Vector3 position)
    {
        PoolableObject coin = _coins.GetInstance();
        if (object.ReferenceEquals(coin,null) == false)
        {
            coin.Place(position);
            _objectsToRemoveQueue.Enqueue(coin);
            return 1;
        }
        // Returning 0 on an empty pool keeps the zone's count equal to what was queued.
        return 0;
    }

    private int PlaceTrickster(Vector3 position)
    {
        PoolableObject trickster = _tricksters.GetInstance();
        if (object.ReferenceEquals(trickster, null) == false)
        {
            trickster.Place(position);
            _objectsToRemoveQueue.Enqueue(trickster);
            return 1;
        }
        return 0;
    }

    private void PlaceIngameInscriptions()
    {
        Vector3 position = InscriptionsOffset;
        int value = 0;
        // Example: a step of 50 and 3 inscriptions place 50, 100 and 150 M; once the weapon passes
        // 150, the first one moves to 200.
        for (int i = 0; i < MovingInscriptions.Length; ++i)
        {
            value += InscriptionsStep;
            position.y += InscriptionsStep;
            MovingInscriptions[i].text = value + " M";
            MovingInscriptions[i].transform.position = position;
            MovingInscriptions[i].gameObject.SetActive(true);
        }
        _nextMovingInscriptionPosition = value;
        _nextInscriptionToMove = 0;
        // A best score of 0 means none yet, so both markers are hidden.
        if(GameController.Instance.GetBestScore() == 0)
        {
            BestInscription.gameObject.SetActive(false);
            PreviousInscription.gameObject.SetActive(false);

        }
        else
        {
            // Scores are used directly as world heights for the markers.
            position.y = GameController.Instance.GetBestScore();
            BestInscription.transform.position = position;
            BestInscription.text = "BEST: " + GameController.Instance.GetBestScore();
            BestInscription.gameObject.SetActive(true);
            // LAST is shown only when it differs from BEST; for example, best 120 and previous 80
            // put LAST at a height of 80.
            if (GameController.Instance.GetBestScore() != GameController.Instance.GetPreviousScore())
            {
                position.y = GameController.Instance.GetPreviousScore();
                PreviousInscription.transform.position = position;
                PreviousInscription.text = "LAST: " + GameController.Instance.GetPreviousScore();
                PreviousInscription.gameObject.SetActive(true);
            }
            else
            {
                PreviousInscription.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// GameController calls this only on a new maximum height. Each call advances at most one zone
    /// and one inscription.
    /// </summary>
    public void BuildLevel(float weaponVerticalPosition)
    {
        //if weaponVerticalPosition is higher than middlezone.Border, remove the oldest zone(head) and build new one
        //head object becomes tail
        if (weaponVerticalPosition > _middleZone.Border)
        {
            DestroyOldestZone();
            CreateZone(_zonesList.Tail);
        }

        //update distance inscriptions
        if (weaponVerticalPosition > _nextMovingInscriptionPosition)
        {
            _nextMovingInscriptionPosition += InscriptionsStep;
            Vector3 position = InscriptionsOffset;
            position.y = _nextMovingInscriptionPosition;
            // Moves the least recently moved inscription to the top, cycling round-robin through
            // the array.
            MovingInscriptions[_nextInscriptionToMove].transform.position = position;
            MovingInscriptions[_nextInscriptionToMove].text = _nextMovingInscriptionPosition + " M";
            ++_nextInscriptionToMove;
            _nextInscriptionToMove = _nextInscriptionToMove % MovingInscriptions.Length;
        }
    }

    private void DestroyOldestZone()
    {
        // The head zone's objects are the oldest in the queue, so dequeuing its count returns
        // exactly them.
        for (int i = 0; i < _zonesList.Head.NumberOfObjects; ++i)
        {
            _objectsToRemoveQueue.Dequeue().ReturnToPool();
        }
        _zonesList.MoveHeadToTail();
        // Advancing the middle zone keeps it third from the head.
        _middleZone = _middleZone.NextZone;
    }

    /// <summary>
    /// ResetValues runs first so that the rebuilt zones start at the first border again. The five
    /// removals then return every placed object before the rebuild.
    /// </summary>
    public override void Reset()
    {
        ResetValues();
        PlaceIngameInscriptions(); 
        for (int i=0;i<NUMBER_OF_ZONES;++i)
        {
            DestroyOldestZone();
        }
        BuildStartingZones();
    }
}
