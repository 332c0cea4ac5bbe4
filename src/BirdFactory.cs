/*
 * Spawns birds into the scene on a random timer and keeps the live ones in a six-slot list. Start
 * collects the tagged branch, ground and trunk targets, each with a parallel reservation flag
 * array, and reads the preload prefabs and the inventory. It then starts onEnterSecond, which
 * calls spawnBird while the count is under maxBirdCount and the game controller reports feed.
 * spawnBird filters unlocked species by the current feed and BirdStatus.getSpawnRate, then
 * instantiates the chosen prefab and compacts the list. Birds claim landing spots through the
 * get…Reservation methods and release them through the set… methods.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class BirdFactory : MonoBehaviour
{
    public GameObject[] spawnPoint;
    public GameObject birdsFolder;
    GameController gameController;
    SpawnCond spawnCond;
    float timeCount;
    /// <summary>
    /// Raised by spawnBird and spawnBirds, lowered by setBirdsList and set to zero by
    /// removeBirdsListTutorial.
    /// </summary>
    int birdCount;
    int maxBirdCount = 4;
    /// <summary>
    /// Fixed at six slots; spawnBird finds no free slot for a seventh bird, so maxBirdCount must
    /// stay below seven.
    /// </summary>
    GameObject[] birds = new GameObject[6];
    BirdInventory bi;
    /// <summary>
    /// Refers to the same array as BirdInventory.birdInventory, indexed by InventoryBird value; any
    /// entry above zero counts as unlocked here.
    /// </summary>
    int[] birdList;
    BirdController birdController;
    /// <summary>
    /// Offset by one: preloadBirds[i - 1] is the prefab for InventoryBird value i.
    /// </summary>
    GameObject[] preloadBirds;
    InventoryBird[] unlockedBirds;
    GameObject[] preloads;
    int birdIndex;
    public InventoryBird[] allDataTypes;
    string[] currentFeed;
    GameObject[] branchTarget;
    /// <summary>
    /// Same index as branchTarget; true while that branch is held by a bird.
    /// </summary>
    bool[] branchReservation;
    GameObject[] groundTarget;
    bool[] groundReservation;
    GameObject[] trunkTarget;
    bool[] trunkReservation;
    ViewController viewController;
	// Use this for initialization
	public void Start ()
	{
        
        gameController = (GameController)transform.GetComponent("GameController");
        branchTarget = GameObject.FindGameObjectsWithTag("BranchTarget");
        branchReservation = new bool[branchTarget.Length];
        for (int i = 0; i < branchReservation.Length; i++) branchReservation[i] = false;
        groundTarget = GameObject.FindGameObjectsWithTag("GroundTarget");
        groundReservation = new bool[groundTarget.Length];
        for (int i = 0; i < groundReservation.Length; i++) groundReservation[i] = false;
        trunkTarget = GameObject.FindGameObjectsWithTag("TrunkTarget");
        trunkReservation = new bool[trunkTarget.Length];
        for (int i = 0; i < trunkReservation.Length; i++) trunkReservation[i] = false;

        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.7f, 20));

        preloadBirds = gameController.getPreloadBirds();
        bi = (BirdInventory)GetComponent(typeof(BirdInventory));
        birdList = bi.birdInventory;
        viewController = (ViewController)gameObject.GetComponent(typeof(ViewController));
        // Started last, so the targets, preloads and inventory it reads are already in place.
        StartCoroutine(onEnterSecond());
        
	}

	// Update is called once per frame
	public void Update ()
	{
	}
    public  void saveBirdData()
    {
        // Only the limit is stored; the live birds and birdCount are not.
        PlayerPrefs.SetInt("maxBird", maxBirdCount);
    }
    public  void birdMaxIncrease(int num)
    {
        maxBirdCount += num;
    }
    public  InventoryBird[] getUnlockedBirds()
    {
        return unlockedBirds;
    }
    public  GameObject[] getBirdsList()
    {
        return birds;
    }
    public  void setBirdsList(GameObject bird)
    {
        // Lowers the count once per call, then clears each slot holding this bird; the gap stays
        // until the next spawn fills it.
        birdCount--;
        for (int i = 0; i < birds.Length; i++)
        {
            if (birds[i] == bird) birds[i] = null;
        }
    }
    public  void addBirdsListTutorial(GameObject bird)
    {
        // Overwrites slot 0 without touching birdCount.
        birds[0] = bird;
    }
    public  void removeBirdsListTutorial()
    {
        birdCount = 0;
        birds[0] = null;
    }
    public  int getBirdCount()
    {
        return birdCount;
    }
    public  int getMaxBirdCount()
    {
        return maxBirdCount;
    }
    public  void setBranchReservation(int branch, bool reserved)
    {
        branchReservation[branch] = reserved;
    }
    public  Hashtable getBranchReservation(int currentNum)
    {
        // Redraws until the index is free and its target active; after more than ten counted
        // redraws it returns null. Redraws equal to currentNum or on an inactive target do not
        // count. The returned table carries num, target and branch = true.
        int num = Random.Range(0, branchTarget.Length);
        int overFlow = 0;
        while (branchReservation[num] || !branchTarget[num].active)
        {
            num = Random.Range(0, branchTarget.Length);
            if (num == currentNum) continue;
            if (!branchTarget[num].active) continue; //追加:非アクティブは無視する
            overFlow++;
            if (overFlow > 10) return null;
        }

        // Set before returning, so no later call can draw this index until
        // setBranchReservation(num, false) releases it.
        branchReservation[num] = true;
        Hashtable reservation = new Boo.Lang.Hash();
        reservation.Add("num", num);
        reservation.Add("target", branchTarget[num]);
        reservation.Add("branch", true);
        return reservation;
    }
    public  void setGroundReservation(int ground, bool reserved)
    {
        groundReservation[ground] = reserved;

    }
    public  Hashtable getGroundReservation(int currentNum)
    {
        // Same retry scheme without the active check. If every ground spot is reserved and
        // currentNum is -1, eleven redraws pass and null is returned.
        int num = Random.Range(0, groundTarget.Length);
        int overFlow = 0;
        while (groundReservation[num])
        {
            num = Random.Range(0, groundTarget.Length);
            if (num == currentNum) continue;
            overFlow++;
            if (overFlow > 10)
            {
                print(overFlow);
                return null;
            }
        }

        groundReservation[num] = true;
        Hashtable reservation = new Boo.Lang.Hash();
        reservation.Add("num", num);
        reservation.Add("target", groundTarget[num]);
        reservation.Add("branch", false);
        return reservation;

    }
    public  void setTrunkReservation(int trunk, bool reserved)
    {
        trunkReservation[trunk] = reserved;
    }
    /// <summary>
    /// Trunks only expose their flag; there is no picking method for them here.
    /// </summary>
    public  bool getTrunkReservation(int num)
    {
        return trunkReservation[num];
    }
    public  void spawnBird()
    {
        if (viewController.getViewState() == "AutoWatch") return; //観察中は出ない

        int overFlow = 0;
        InventoryBird birdType = InventoryBird.DEBUG_ACTION;

        UnityScript.Lang.Array arrBirds = new UnityScript.Lang.Array();
        UnityScript.Lang.Array arrBirdsPreloads = new UnityScript.Lang.Array();
        // Index 0 is skipped. unlockedBirds and preloads are rebuilt on each call and stay aligned
        // by position.
        for (int i = 1; i < (int)InventoryBird.COUNT_NUM_BIRDS; i++)
        {
            if (birdList[i] > 0)
            {
                arrBirds.Push(i);
                arrBirdsPreloads.Push(preloadBirds[i - 1]);
            }
        }
        // Until the first spawnBird call this stays null, and getUnlockedBirds returns that.
        unlockedBirds = (InventoryBird[])arrBirds.ToBuiltin(typeof(InventoryBird));
        preloads = (GameObject[])arrBirdsPreloads.ToBuiltin(typeof(GameObject));
        int lim = unlockedBirds.Length;

        GameObject preBird = null;
        BirdStatus birdStatus = null;
        // Loops until a candidate passes; after lim failed tries it keeps retrying index 0 only,
        // and gives up (no bird this time) once that species fails on its feeds or its same-bird
        // limit.
        while (this)
        {
            int num;
            if (overFlow < lim)
            {
                num = Random.Range(0, lim);
            }
            else
            {
                num = 0;
                print("TIME OUT");
            }
            birdType = unlockedBirds[num];
            preBird = preloads[num];
            birdStatus = (BirdStatus)preBird.GetComponent(typeof(BirdStatus));

            string[] feeds = birdStatus.getFeeds();
            currentFeed = gameController.getCurrentFeed();
            int fLength = gameController.getCurrentFeedLength();

            // Counts this bird's feeds found in the current feed. lastGetNum only blocks the entry
            // matched just before. Feeds [A,A] against [A,B] give 1 and fail, but feeds [A,B,A]
            // give 3 and pass.
            int matchingNum = 0;
            int lastGetNum = -1;
            for (int i = 0; i < feeds.Length; i++)
            {
				// These overrides sit inside the feed loop, so they need at least one listed feed.
				// The two species pass outright when their inventory value is above 1 and no birds
				// are present.
				if(birdStatus.sciName == "Lanius bucephalus" || birdStatus.sciName == "Lanius cristatus"){  
					if(bi.getBirdValue(birdStatus.birdType) > 1 && birdCount == 0 ){
						matchingNum = 100;
						break;
					}
				}else if(birdStatus.sciName == "Accipiter gularis"){
				// Passes outright with more than three birds present and an inventory value above
				// 1.
				if(birdCount>3 && bi.getBirdValue(birdStatus.birdType) > 1 ){
						matchingNum = 100;
						break;
					}
				}
                // Sets matchingNum to 1, overriding earlier matches, so it passes only for a bird
                // listing a single feed.
                if (feeds[i] == "DEBUG_ACTION")
                {
                    matchingNum = 1;
                    break;
                }
                else if (feeds[i] == "BIRD_CAKE" && fLength >= 2)
                {
                    matchingNum = 1;
                    break;
                }
                for (int c = 0; c < currentFeed.Length; c++)
                {
                    if (feeds[i] == currentFeed[c] && c != lastGetNum)
                    {
                        matchingNum += 1;
                        lastGetNum = c;
                        break;
                    }
                }
            }

            // Every listed feed must match. Feed failures and zero rates end the call once
            // overFlow exceeds lim; a lost roll only counts.
            if(matchingNum < feeds.Length){
            overFlow++;
            if(overFlow > lim) return;
			}else{
			
				// Example: with spawnRate 0.8, a roll of 0.5 spawns and a roll of 0.9 retries.
				float rate = Random.Range(0,1f);
			
				float spawnRate = birdStatus.getSpawnRate(birds);
				if(spawnRate == 0){
				overFlow++;
				if(overFlow > lim) return;
				}else if(spawnRate > rate){
					break;
				}else{
				overFlow++;
				}
			}

        }

        // The integer Range excludes 2, so only the first two spawn points are used.
        int screenNum = Random.Range(0, 2);
        GameObject bird = (GameObject)GameObject.Instantiate(preBird, spawnPoint[screenNum].transform.position, Quaternion.identity);
        // Set before the instance's Start runs; BirdStatus.Start adds a BirdController only to
        // objects tagged Bird.
        bird.layer = 10;
        bird.tag = "Bird";
        bird.transform.parent = birdsFolder.transform;
        // The first empty slot: a bird taken off the list may have left a gap below birdCount.
        for (int i = 0; i < birds.Length; i++) if (birds[i] == null) { birds[i] = bird; break; }
        birdCount++;
		
        BirdStatus birdStates = (BirdStatus)bird.GetComponent(typeof(BirdStatus));
        birdStates.setSpawnPoint(spawnPoint[screenNum].transform.position);

        //発見済みの鳥種数を増やす
        gameController.countUpTotalBird(1, birdType);
        //持ち込んだ餌に対する鳥のポイントセット
        gameController.setWatchPoint(birdStatus.wp);

        //探索待ちリストを更新
        GameObject[] list = new GameObject[6];
        int birListC = 0;


        // The suffix keeps names distinct; getSpawnRate compares names only up to their second
        // '_'-separated part.
        bird.name = preBird.name  + "_" + birdIndex.ToString();
		

		birdStates.setBirdIndex(birdIndex);
		birdIndex++;
		
		// Indices therefore run 0 to 99.
		if(birdIndex >= 100) birdIndex = 0; //インデックスの初期化
		
        // Packs the non-null slots to the front in order: [A,null,C,…] becomes [A,C,null,…].
        for (int i = 0; i < list.Length; i++)
        {
			if (birds[i] != null) list[birListC++] = birds[i];
        }
        birds = list;

        ViewController vController = (ViewController)gameObject.GetComponent(typeof(ViewController));
        vController.BirdNameListUpdate(birds, bird);

        UnlockContnroller uController = (UnlockContnroller)gameObject.GetComponent(typeof(UnlockContnroller));
        uController.birdUnlockCheck();

        // Values under 2 mean birdCapture has not been called for the species, so the new bird
        // shows the unknown icon.
        if (bi.getBirdValue(birdStates.birdType) < 2) birdStates.setUnknown();
    }
    /// <summary>
    /// Registers a bird created elsewhere. It skips the feed and rate checks, birdIndex and the
    /// game controller counts.
    /// </summary>
    public  void spawnBirds(GameObject bird)
    {
        BirdStatus birdStates = (BirdStatus)bird.GetComponent(typeof(BirdStatus));

        bird.layer = 10;
        bird.tag = "Bird";
        bird.transform.parent = birdsFolder.transform;

        birdCount++;


        int screenNum = Random.Range(0, 2);
        birdStates.setSpawnPoint(spawnPoint[screenNum].transform.position);

        GameObject[] list = new GameObject[6];
        int birListC = 0;
        for (int i = 0; i < birds.Length; i++)
        {
            if (birds[i] == null)
            {
                // Named by slot number rather than birdIndex.
                bird.name = birdStates.birdType.ToString() + "_" + i.ToString();
                birds[i] = bird;
                break;
            }
        }

        // A slot-by-slot copy that keeps gaps, unlike spawnBird, which compacts the list.
        for (int i = 0; i < list.Length; i++)
        {
            if (birds[i] != null)
            {

                list[birListC] = birds[i];
            }
            else
            {
                list[birListC] = null;
            }
            birListC++;
        }

        birds = list;
        ViewController vController = (ViewController)gameObject.GetComponent(typeof(ViewController));
        vController.BirdNameListUpdate(birds, bird);
        UnlockContnroller uController = (UnlockContnroller)gameObject.GetComponent(typeof(UnlockContnroller));
        uController.birdUnlockCheck();
    }
    /// <summary>
    /// The condition is checked once per cycle, and the 5–19 whole-second wait is drawn after each
    /// check.
    /// </summary>
    public IEnumerator onEnterSecond(){
        while(this){
            if(birdCount < maxBirdCount && gameController.getFeedCount() > 0){
                spawnBird();
            }
			int waitSec = Random.Range(5,20);
            yield return new WaitForSeconds(waitSec);
        } 
    }
    public void FixedUpdate()
    {
    }
}
