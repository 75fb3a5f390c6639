/*
 * Runs one gameplay session. At Start it fills pools of backgrounds, floors, islands, stars, star
 * groups and island decorations. During play it spawns pooled islands ahead of the camera,
 * recycles scenery and islands left behind, and schedules missiles that each follow a one-second
 * warning. Objects move between paired lists (listIsland and listIslandActive, listIslandComponent
 * and listIslandComponentActived, listStarGroup and listStarGroupActived) instead of being created
 * or destroyed. Island.Init draws decorations and a star group from these pools, and
 * UpdatePosition hands them back through Island.RemoveAllComponent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayControl : MonoBehaviour {
    /// <summary>
    /// Set in Awake; Island reaches the shared pools through this reference.
    /// </summary>
    public static GamePlayControl instance;

    /// <summary>
    /// Number of background and floor copies in the scrolling strip, and also the number of passes
    /// that add one copy of every island prefab to the pool.
    /// </summary>
    private int maxComponentCount = 3;
    public List<Floor> listFloors;
    public List<GameObject> listBackground;
    public GameObject floorPrefap;
    public GameObject backgroundPrefap;

    public List<Island> listIsland;
    public List<Island> listIslandActive;

    public List<GameObject> listIslandComponent;
    public List<GameObject> listIslandComponentActived;

    public List<GameObject> listStar;
    public List<GameObject> listStarActived;
    public List<StarGroup> listStarGroup;
    public List<StarGroup> listStarGroupActived;

    public GameObject floorSea;
    /// <summary>
    /// Offset of the sea from the camera; Update reapplies it every frame, so the sea stays under
    /// the camera as it moves.
    /// </summary>
    Vector3 floorSeaPos = new Vector3(0, -4.58f, 0);

    float newX;
    float newY;
    Vector3 newpos;

    public GameObject missileWarning;

    /// <summary>
    /// Parking spot for pooled islands, stars and star groups while they are unused.
    /// </summary>
    [HideInInspector]
    public Vector3 isLandStartPos = new Vector3(-10, 10);
    /// <summary>
    /// Seconds until the next island spawn; it starts at 2 and is reset to a random 0.3 to 1 second
    /// after each spawn.
    /// </summary>
    private float createIslandTime = 2;
    private float missileIntervalTime = 8;
    /// <summary>
    /// Upper bound of the gap between missiles and the delay before the first warning;
    /// missileIntervalMin is the lower bound.
    /// </summary>
    private float missileInterval = 8;
    private float missileIntervalMin = 2.5f;
    private float missileIntervalStep = 0.4f;
    private float missileSpeed = 5;
    /// <summary>
    /// Parking spot for unused island decorations.
    /// </summary>
    public Vector3 componentPos = new Vector3(-10, -10, 0);

    Quaternion zeroQuat = Quaternion.Euler(0, 0, 0);
    int _starCount = 0;
    int _cup = 0;

    void Awake() {
        instance = this;
        listIslandActive = new List<Island>();

        // Seeds the shared star counter from the saved total, so stars picked up in play add to
        // what was saved.
        GameControler.instance.starCount = GameManager.dataSave.star;

    }
    void OnEnable() {
        GameControler.instance.cup = 0;

        // Cancelling the pending warning and stopping a running missile coroutine keeps
        // re-enabling from starting a second missile chain; the first warning then comes a full 8
        // seconds later.
        CancelInvoke("CreateMissileWarning");
        if(createMissileCoroutine != null) {
            StopCoroutine(createMissileCoroutine);
        }
        missileIntervalTime = missileInterval;

        Invoke("CreateMissileWarning", missileIntervalTime);
    }

    /// <summary>
    /// Reused buffer for the overlap queries in CreateIsland; it holds at most 30 hits and any
    /// further colliders are not seen.
    /// </summary>
    Collider2D[] cols = new Collider2D[30];
    void Start() {
        CreateSceneComponents();
        CreateIslandComponent();
        // Scenery and island recycling runs once per second, starting one second after Start.
        InvokeRepeating("UpdatePosition", 1f, 1f);
        
    }

    IEnumerator createMissileCoroutine;
    /// <summary>
    /// Each call schedules the next one, so once the game is over the chain stops until OnEnable
    /// starts it again.
    /// </summary>
    void CreateMissileWarning() {
        if(!Plane.instance.isGameover) {
            AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 21, 22);
            // The warning keeps its own x and only moves to the missile's random height in [-2.5,
            // 2.5]; the missile's start x is read from the camera now, 10 units to its right.
            float newMissileY = UnityEngine.Random.Range(-2.5f, 2.5f);
            float newMissileX = Camera.main.transform.position.x + 10;

            missileWarning.transform.position = new Vector3(missileWarning.transform.position.x, newMissileY, 0);
            missileWarning.SetActive(true);

            // Kept in a field so OnEnable can stop it.
            createMissileCoroutine = CreateMissileCoroutine(newMissileX, newMissileY);
            StartCoroutine(createMissileCoroutine);

            // The next gap is drawn between 2.5 and 8 seconds.
            missileIntervalTime = Random.Range(missileIntervalMin, missileInterval);
            Invoke("CreateMissileWarning", missileIntervalTime);
        }

    }
    IEnumerator CreateMissileCoroutine(float _x, float _y) {
        // After one second the warning hides and the missile spawns at the spot captured when the
        // warning appeared; it flies left at 5 units per second and is destroyed after 2 seconds,
        // about 10 units of travel.
        yield return new WaitForSeconds(1f);

        AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 11, 13);
        missileWarning.SetActive(false);
        GameObject missile = Instantiate(PrefapDefine.instance.missilePrefap, new Vector3(_x, _y, 0), zeroQuat);
        missile.GetComponent<Rigidbody2D>().velocity = new Vector2(-missileSpeed, 0);

        Destroy(missile, 2);
    }



    void Update() {
        // The spawn timer is frozen once the game is over.
        if(createIslandTime > 0 && !Plane.instance.isGameover) {
            createIslandTime -= Time.deltaTime;
            // It fires when the time left is within two frames rather than at zero; at 60 fps that
            // is about 0.033 seconds left.
            if(createIslandTime <= Time.deltaTime * 2) {
                createIslandTime = Random.Range(0.3f, 1);
                CreateIsland();
            }
        }

        if(!Plane.instance.isGameover) {
            // Cup only counts once the plane passes x 0 and is rounded: x 12.6 gives 12.
            if(Plane.instance.transform.position.x > 0) {
                GameControler.instance.cup = Mathf.RoundToInt(Plane.instance.transform.position.x);
            }
        }

        floorSea.transform.position = Camera.main.transform.position + floorSeaPos;
    }

    int colsCount;
    bool haveObstacles = false;//Có obstacle trong vùng này không
    int retryCount = 0;
    int retryRound = 0;
    /// <summary>
    /// Does nothing while the pool is empty or the plane has not passed x 0.
    /// </summary>
    void CreateIsland() {
        if(listIsland.Count > 0) {
            if(Plane.instance.transform.position.x > 0) {
                // Shuffling and then taking entry 0 picks a random pooled island.
                ShuffleList.Shuffle(listIsland);
                Island island = listIsland[0];
                island.gameObject.SetActive(true);

                newX = Camera.main.transform.position.x + 10;
                newY = Random.Range(-2.6f, 5);
                newpos = new Vector3(newX, newY, 0);

                // Clearing matters because the scan below walks all 30 slots, not just the
                // returned count, so stale hits from an earlier query would otherwise count.
                System.Array.Clear(cols, 0, cols.Length);
                // The probe box runs from the candidate point 4 units right and 2.5 units up.
                colsCount = Physics2D.OverlapAreaNonAlloc(new Vector2(newpos.x, newpos.y), new Vector2(newpos.x + 4, newpos.y + 2.5f), cols);

                retryCount = 0;
                retryRound = 0;
                haveObstacles = false;
                for(int i = 0; i < cols.Length; i++) {
                    if(cols[i] != null && cols[i].gameObject.tag == "Obstacles") {
                        haveObstacles = true;
                        break;
                    }
                }
                // Each retry jumps at least 2 units to the other side of 0 from the last try: y of
                // -1 gives a new y in [1, 5], y of 3 gives one in [-2.6, 1].
                while(haveObstacles) {
                    if(newY < 0) {
                        newY = Random.Range(newY + 2f, 5);
                    }
                    else {
                        newY = Random.Range(-2.6f, newY - 2f);
                    }
                    newpos = new Vector3(newX, newY, 0);
                    System.Array.Clear(cols, 0, cols.Length);
                    Physics2D.OverlapAreaNonAlloc(new Vector2(newpos.x, newpos.y), new Vector2(newpos.x + 4, newpos.y + 2.5f), cols);
                    haveObstacles = false;
                    for(int i = 0; i < cols.Length; i++) {
                        if(cols[i] != null && cols[i].gameObject.tag == "Obstacles") {
                            haveObstacles = true;
                            break;
                        }
                    }
                    retryCount++;
                    // After 11 rounds of 11 tries, 121 in all, the loop gives up and the island is
                    // placed at the last tried spot anyway.
                    if(retryCount > 10) {
                        retryCount = 0;
                        retryRound++;
                        if(retryRound > 10) {
                            break;
                        }
                    }
                }
                // Adding 2 centres the island on the 4-unit-wide probe box.
                island.transform.position = new Vector3(newpos.x + 2, newpos.y);
                // Init runs after the move because it places decorations and the star group
                // relative to the island's current position.
                island.Init();

                listIsland.Remove(island);
                listIslandActive.Add(island);
            }


        }
    }

    /// <summary>
    /// Called once per second. Floors and backgrounds that fall more than half a screen plus half
    /// their width behind the camera are moved to the far right end, so three copies form an
    /// endless strip. pixelWidth / 200f is half the screen in units, 5.4 for a 1080-pixel screen.
    /// </summary>
    public void UpdatePosition() {
        for(int i = 0; i < maxComponentCount; i++) {
            Floor floor = listFloors[i];
            if(floor.transform.position.x < Camera.main.transform.position.x - Camera.main.pixelWidth / 200f - floor.floorWidth / 2) {
                // RandomFloor runs before placement, so whatever floorWidth it leaves is used; the
                // floor's centre goes half that width past the right edge of the farthest floor.
                floor.RandomFloor(false);
                floor.transform.position = new Vector3(getFloorMaxX() + floor.floorWidth / 2, floor.transform.position.y, 0);
            }

            GameObject background = listBackground[i];
            if(background.transform.position.x < Camera.main.transform.position.x - Camera.main.pixelWidth / 200f - 7.2f / 2) {
                // Goes where the farthest background ends: with backgrounds at 0, 7.2 and 14.4,
                // the one at 0 moves to 21.6.
                background.transform.position = new Vector3(getBackgroundMaxX(), 0, 0);
            }
        }

        // Walks backwards because matching islands are removed from listIslandActive inside the
        // loop.
        for(int i = listIslandActive.Count - 1; i >= 0; i--) {
            Island island = listIslandActive[i];
            // An island more than 6 units left of the camera goes back to the pool: parked,
            // stripped of decorations and star group, and deactivated.
            if(island.transform.position.x < Camera.main.transform.position.x - 6) {
                listIsland.Add(island);
                listIslandActive.Remove(island);
                island.transform.position = isLandStartPos;

                island.RemoveAllComponent();
                island.gameObject.SetActive(false);
            }
        }
    }

    float maxX;
    /// <summary>
    /// Returns the largest x plus 7.2, where the rightmost background ends given the 7.2 spacing;
    /// because it starts from 0, the result is at least 0.
    /// </summary>
    float getBackgroundMaxX() {
        maxX = 0;
        for(int i = 0; i < listBackground.Count; i++) {
            if(listBackground[i].transform.position.x + 7.2f > maxX) {
                maxX = listBackground[i].transform.position.x + 7.2f;
            }
        }
        return maxX;
    }

    /// <summary>
    /// Smallest x plus 7.2 among the backgrounds; it is seeded from entry 0, so the list must not
    /// be empty.
    /// </summary>
    public float getBackgroundMinX() {
        float minX = listBackground[0].transform.position.x + 7.2f;
        for(int i = 0; i < listBackground.Count; i++) {
            if(listBackground[i].transform.position.x + 7.2f < minX) {
                minX = listBackground[i].transform.position.x + 7.2f;
            }
        }
        return minX;
    }

    Floor _floor;
    /// <summary>
    /// Right edge of the farthest floor, centre plus half its floorWidth; also at least 0.
    /// </summary>
    float getFloorMaxX() {
        maxX = 0;
        for(int i = 0; i < listFloors.Count; i++) {
            _floor = listFloors[i];
            if(_floor.transform.position.x + _floor.floorWidth / 2 > maxX) {
                maxX = _floor.transform.position.x + _floor.floorWidth / 2;
            }
        }
        return maxX;
    }





    /// <summary>
    /// Makes five copies of every house, grass and tree prefab, in that order on each pass.
    /// Island.Init always takes entry 0, so decorations go out in this order, and returned ones are
    /// appended at the end. For example, 2 houses, 3 grasses and 1 tree give 30 objects.
    /// </summary>
    void CreateIslandComponent() {
        listIslandComponent = new List<GameObject>();
        listIslandComponentActived = new List<GameObject>();
        for(int i = 0; i < 5; i++) {
            for(int j = 0; j < PrefapDefine.instance.houses.Length; j++) {
                obj = Instantiate(PrefapDefine.instance.houses[j], componentPos, zeroQuat, GameControler.currentRoom.transform);
                listIslandComponent.Add(obj);
            }
            for(int j = 0; j < PrefapDefine.instance.grasses.Length; j++) {
                obj = Instantiate(PrefapDefine.instance.grasses[j], componentPos, zeroQuat, GameControler.currentRoom.transform);
                listIslandComponent.Add(obj);
            }

            for(int j = 0; j < PrefapDefine.instance.trees.Length; j++) {
                obj = Instantiate(PrefapDefine.instance.trees[j], componentPos, zeroQuat, GameControler.currentRoom.transform);
                listIslandComponent.Add(obj);
            }
        }
    }

    GameObject bg;
    GameObject floorObj;
    Island _island;
    GameObject islandObj;
    GameObject obj;
    /// <summary>
    /// Each of the three passes adds one background at 7.2 times i, one floor, and one inactive
    /// copy of every island prefab, so the island pool holds three of each prefab.
    /// </summary>
    void CreateSceneComponents() {
        GameObject starGroup = new GameObject("StarGroup");
        GameObject islandGroup = new GameObject("IslandsGroup");
        GameObject floorGroup = new GameObject("FloorGroup");
        GameObject backgroundGroup = new GameObject("BackgroundGroup");

        listStar = new List<GameObject>();
        listStarGroup = new List<StarGroup>();
        listStarActived = new List<GameObject>();
        listFloors = new List<Floor>();
        listBackground = new List<GameObject>();
        listIsland = new List<Island>();

        listStarGroupActived = new List<StarGroup>();

        for(int i = 0; i < maxComponentCount; i++) {
            backgroundGroup.transform.SetParent(GameControler.currentRoom.transform);
            bg = Instantiate(backgroundPrefap, new Vector3(7.2f * i, 0), zeroQuat, backgroundGroup.transform);
            listBackground.Add(bg);

            floorGroup.transform.SetParent(GameControler.currentRoom.transform);
            floorObj = Instantiate(floorPrefap, new Vector3(-2f, -4.7f), zeroQuat, floorGroup.transform);
            _floor = floorObj.GetComponent<Floor>();
            // Only the first floor is built with RandomFloor(true).
            _floor.RandomFloor(i == 0 ? true : false);

            listFloors.Add(_floor);
            if(i > 0) {
                // Each later floor sits edge to edge with the one before: floors 4 and 6 wide have
                // centres 5 apart.
                _floor.transform.position = listFloors[i - 1].transform.position + new Vector3((listFloors[i - 1].floorWidth + _floor.floorWidth) / 2, 0, 0);
            }




            islandGroup.transform.SetParent(GameControler.currentRoom.transform);
            for(int j = 0; j < PrefapDefine.instance.islandPrefaps.Length; j++) {
                islandObj = Instantiate(PrefapDefine.instance.islandPrefaps[j], isLandStartPos, zeroQuat, islandGroup.transform);
                // The name holds the pass and prefab index, for example Island_2_0.
                islandObj.name = "Island_" + i + "_" + j;
                _island = islandObj.GetComponent<Island>();
                listIsland.Add(_island);
                islandObj.SetActive(false);
            }


        }

        // Pools 40 inactive stars and 10 star groups, all parked at isLandStartPos.
        for(int j = 0; j < 40; j++) {
            GameObject star = Instantiate(PrefapDefine.instance.starPrefap, isLandStartPos, zeroQuat);
            star.transform.SetParent(starGroup.transform);
            star.SetActive(false);
            listStar.Add(star);
        }

        for(int j = 0; j < 10; j++) {
            GameObject _starGroup = Instantiate(PrefapDefine.instance.starGroupPrefap, isLandStartPos, zeroQuat);
            StarGroup _sGroup = _starGroup.GetComponent<StarGroup>();
            _sGroup.transform.SetParent(starGroup.transform);
            listStarGroup.Add(_sGroup);
        }
    }

    /// <summary>
    /// Takes the first pooled group, so listStarGroup must not be empty when an island asks for
    /// one.
    /// </summary>
    public StarGroup CreateStarGroup(Vector3 position, int length) {
        StarGroup _starGroup = listStarGroup[0];
        _starGroup.transform.position = position;
        _starGroup.CreateStars(length);
        listStarGroupActived.Add(_starGroup);
        listStarGroup.Remove(_starGroup);

        return _starGroup;
    }
    /// <summary>
    /// Reverses CreateStarGroup by parking the group and clearing its stars; passing a group that
    /// is not active would put it into the pool a second time.
    /// </summary>
    public void RemoveStarGroup(StarGroup _starGroup) {
        _starGroup.transform.position = isLandStartPos;
        listStarGroup.Add(_starGroup);
        listStarGroupActived.Remove(_starGroup);
        _starGroup.RemoveAllStar();
    }



}
