/*
 * Per-bird data component used on both prefabs and live birds. It holds inspector-set species,
 * feeds, rates and limits, plus runtime spawn point, index, sex and two floating icons. Start
 * scales the body, adds or removes BirdController according to the Bird tag, and resolves sex.
 * Update keeps the exclamation and unknown icons over the bird as seen by a second camera.
 * BirdFactory calls getFeeds and getSpawnRate on prefabs to decide whether a species may appear.
 */
using UnityEngine;

[System.Serializable]
public class BirdStatus : MonoBehaviour
{
	public InventoryBird birdType;
	public string birdName;
	public string sciName;
	public SexTypes sexType;
    

    public FeatherStates featherState;
	public Seasons season;
	
	public int rareLevel;
	public int wp;
	
	public float bodySize = 1;
	public float spawnRate = 0.8f;
	public float groundRate = 0.5f;
	public float tweetRate = 1;
	public float flyRate = 0.5f;
	public float timidness = 0f; //危険な鳥 レアだが、危険で逃走する
	public int allowSameBird = 1;
    
	public float walkSpeed = 1f;
    public int unlockPoint;
    bool shaked = false;
    GameObject exc;
    GameObject ubm;
    int birdIndex;
	
	public InventoryFeed[] feeds;
	public InventoryBird[] bonusBirds;
	public InventoryBird[] weakBirds;
    public InventoryTrophy[] trophies;
    
    string[] feedString;

    SexTypes birdSex;

    Vector3 spawnPoint;
    Vector3 mPos;
	// Use this for initialization
	public void Start ()
	{
		// Applied once at Start; a bodySize of 1 leaves the scale unchanged.
		transform.localScale = new Vector3(transform.localScale.x * bodySize, transform.localScale.y * bodySize, transform.localScale.z * bodySize);
        

        if (gameObject.tag == "Bird" && !gameObject.GetComponent(typeof(BirdController)))
        {
            gameObject.AddComponent(typeof(BirdController));
        }
        else if (gameObject.tag != "Bird" && gameObject.GetComponent(typeof(BirdController)))
        {
            GameObject.Destroy(gameObject.GetComponent(typeof(BirdController)));
        }

        if (sexType == SexTypes.C)
        {

            // Sex type C resolves to F or M with even odds; other types are kept as set.
            if (UnityEngine.Random.Range(0, 2) == 0) birdSex = SexTypes.F;
            else birdSex = SexTypes.M;
        }
        else birdSex = sexType;
	}
	
	// Update is called once per frame
	public void Update ()
    {

        if ((shaked || ubm))
        {
            // Maps the main-camera viewport position into the world of Camera.allCameras[1] at z
            // 10, then raises the icon 50 local units.
            mPos = Camera.main.WorldToViewportPoint(transform.position);
            mPos = Camera.allCameras[1].ViewportToWorldPoint(mPos);
            mPos.z = 10;
            if (shaked)
            {
                if (exc)
                {

                    exc.transform.position = mPos;


                    Vector3 localPos = exc.transform.localPosition;
                    localPos.y += 50;
                    exc.transform.localPosition = localPos;

                }
            }
            if (ubm)
            {
                ubm.transform.position = mPos;


                Vector3 localPos = ubm.transform.localPosition;
                localPos.y += 50;
                ubm.transform.localPosition = localPos;

            }
        }
        
	}

    public void setSpawnPoint(Vector3 pos)
    {
        spawnPoint = pos;
    }
    public Vector3 getSpawnPoint()
    {
        return spawnPoint;
    }
    public void setBirdIndex(int index)
    {
        birdIndex = index;
    }
    public int getBirdIndex()
    {
        return birdIndex;
    }
    public SexTypes getBirdSex()
    {
        return birdSex;
    }

    public void setUnknown()
    {
        ubm = (GameObject)Instantiate(Resources.Load("GUI/IconUnknown"), Vector3.zero, Quaternion.identity);

        // An unsaved option reads -1, so the icon is hidden unless the option is positive.
        setUnknownOption(PlayerPrefs.GetInt("option_ubm", -1));
    }
    public void deleteUnknown()
    {
        Destroy(ubm);
        ubm = null;
    }
    public void setUnknownOption(int i)
    {
        if (! ubm) return;
        if (i > 0) ubm.SetActive(true);
        else ubm.SetActive(false);

    }
    public void setShaked(bool b)
    {
        // Once shaked is true, later calls do nothing. Until then, each call creates an
        // exclamation icon and removes the unknown one.
        if (shaked) return;
        shaked = b;
        exc = (GameObject)Instantiate(Resources.Load("GUI/IconExc"), Vector3.zero, Quaternion.identity);
        if (ubm) deleteUnknown();

    }
    public bool getShaked()
    {
        return shaked;
    }
    public void deleteExc()
    {
        Destroy(exc);
        exc = null;
    }
    public void unlockTrophy()
    {
        TrophyInventory tInventory = (TrophyInventory)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(TrophyInventory));
        for (int i = 0; i < trophies.Length; i++)
        {
            // Unlocks trophies in order and stops at the first DEBUG_ACTION entry.
            if (trophies[i].ToString() == "DEBUG_ACTION")
            {
                break;
            }
            else tInventory.trophyUnlock(trophies[i]);
        }

    }
    public string[] getFeeds()
    {
        // Enum names are returned as strings so BirdFactory can compare them with the current
        // feed.
        feedString = new string[feeds.Length];

		for (int i = 0;  i < feeds.Length; i++)
		{
            feedString[i] = feeds[i].ToString();
		}
		return feedString;
	}
    public float getSimpleSpawnRate()
    {
        return spawnRate;
    }
    /// <summary>
    /// Same-species birds are matched by the first two '_'-separated name parts. Reaching
    /// allowSameBird of them gives 0. Each bonus-species match multiplies by 1.2. Example:
    /// spawnRate 0.8 with one bonus bird present and no limit hit gives 0.96.
    /// </summary>
    public float getSpawnRate(GameObject[] birds)
    {
        float rate = 1;
        int sameC = 0;
        string[] thisNameParts = gameObject.ToString().Split('_');
        string thisBirdName = thisNameParts[0] + " " + thisNameParts[1];
        for (int i = 0; i < birds.Length; i++)
        {
            if (birds[i] == null)
            {

                continue;
            }
            string[] thatNameParts = birds[i].ToString().Split('_');
            string thatBirdName = thatNameParts[0] + " " + thatNameParts[1];
            if (thatBirdName == thisBirdName)
            {
                sameC++;
                if (sameC >= allowSameBird)
                {
                    rate = 0;
                    break;
                }
            }
            if (bonusBirds.Length > 0)
            {
                string thatBirdType = ((BirdStatus)birds[i].GetComponent(typeof(BirdStatus))).birdType.ToString();
                for (int j = 0; j < bonusBirds.Length; j++)
                {
                    string bonusBirdType = bonusBirds[j].ToString();
                    if (thatBirdType == bonusBirdType) rate *= 1.20f;
                }
            }
        }
		return spawnRate * rate;
	}
}
