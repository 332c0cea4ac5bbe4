/*
 * Loads and holds per-species progress from PlayerPrefs: a state and a sighting count for each
 * InventoryBird value, keyed "bird_" and "birdCount_" plus the enum name. States move 0 → 1
 * through birdUnlock (only from 0), to 2 through birdCapture (from any state), and to 3 through
 * birdChecked (only from 2). BirdFactory reads states through getBirdValue.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BirdInventory : MonoBehaviour
{
	public int[] birdInventory;//birdInventory.length=69
    public InventoryBird[] birdDataTypes;
    public int[] birdCount;

    public void Awake()
    {
        // Runs in Awake, so BirdFactory.Start finds the arrays loaded.
        birdInventory = new int[(int)InventoryBird.COUNT_NUM_BIRDS];
        birdCount = new int[(int)InventoryBird.COUNT_NUM_BIRDS];
        for (int i = 0; i < birdInventory.Length; i++)
        {
            // The arrays have one slot for each InventoryBird value before the count marker.
            birdDataTypes = (InventoryBird[])Enum.GetValues(typeof(InventoryBird));
            
            // GetInt yields 0 for a missing key, so a new save reads as all zeros.
            int savedState = PlayerPrefs.GetInt("bird_" + birdDataTypes[i]);
            int savedCount = PlayerPrefs.GetInt("birdCount_" + birdDataTypes[i]);
            
            if(savedState == 0)birdInventory[i] = 0;
            else birdInventory[i] = savedState;
            if(savedCount == 0)birdCount[i] = 0;
            else birdCount[i] = savedCount;
        
        }
        
        // A fresh save (the tree sparrow still locked) starts with the tree sparrow and both
        // starlings unlocked.
        if(birdInventory[(int)InventoryBird.Passer_montanus_C] < 1){
        	birdInventory[(int)InventoryBird.Passer_montanus_C] = 1;	
        	birdInventory[(int)InventoryBird.Sturnus_cineraceus_M] = 1;	
        	birdInventory[(int)InventoryBird.Sturnus_cineraceus_F] = 1;
        }
        
    }

	// Update is called once per frame
	public void Update ()
    {
	}
    public  int getBirdValue(InventoryBird bird)
    {
        return birdInventory[(int)bird];
    }
    public  void birdUnlock(InventoryBird bird)
    {
        if (birdInventory[(int)bird] == 0)
            birdInventory[(int)bird] = 1;
    }
    public  void birdCapture(InventoryBird bird)
    {
        // Overwrites any state, including 3.
        birdInventory[(int)bird] = 2;
    }
    public  void birdChecked(InventoryBird bird)
    {
        if (birdInventory[(int)bird] == 2)
            birdInventory[(int)bird] = 3;
    }
    public  void setBirdCount(InventoryBird bird)
    {
        // The count stops at 999.
        if (birdCount[(int)bird] < 999)
            birdCount[(int)bird] = birdCount[(int)bird] + 1;
    }
    public  int getBirdCount(InventoryBird bird)
    {
        return birdCount[(int)bird];
    }
}
