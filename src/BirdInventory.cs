using UnityEngine;
using System;

/// <summary>
/// Per-species progress, indexed by the InventoryBird enum value: 0 locked, 1 unlocked, 2 captured,
/// 3 checked.
/// </summary>
[System.Serializable]
public class BirdInventory : MonoBehaviour
{
	public int[] birdInventory;//birdInventory.length=69
    public InventoryBird[] birdDataTypes;
    public int[] birdCount;

    public void Awake()
    {
        birdInventory = new int[69];
        birdCount = new int[69];
        for (int i = 0; i < birdInventory.Length; i++)
        {
            // Assumes the enum has at least 69 values in index order; a shorter enum throws here.
            birdDataTypes = (InventoryBird[])Enum.GetValues(typeof(InventoryBird));
            
            int temp = PlayerPrefs.GetInt("bird_" + birdDataTypes[i]);
            int temp2 = PlayerPrefs.GetInt("birdCount_" + birdDataTypes[i]);
            
            if(temp == 0)birdInventory[i] = 0;
            else birdInventory[i] = temp;
            if(temp2 == 0)birdCount[i] = 0;
            else birdCount[i] = temp2;
        
        }
        
        // A fresh save (species 1 still locked) starts with species 1, 4 and 5 unlocked.
        if(birdInventory[1] < 1){
        	birdInventory[1] = 1;	
        	birdInventory[5] = 1;	
        	birdInventory[4] = 1;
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
        // Only raises locked to unlocked, never lowers a later state.
        if (birdInventory[(int)bird] == 0)
            birdInventory[(int)bird] = 1;
    }
    public  void birdCapture(InventoryBird bird)
    {
        // Sets captured unconditionally, which can move a checked species back to 2.
        birdInventory[(int)bird] = 2;
    }
    public  void birdChecked(InventoryBird bird)
    {
        if (birdInventory[(int)bird] == 2)
            birdInventory[(int)bird] = 3;
    }
    public  void setBirdCount(InventoryBird bird)
    {
        // Sighting count stops at 999.
        if (birdCount[(int)bird] < 999)
            birdCount[(int)bird] = birdCount[(int)bird] + 1;
    }
    public  int getBirdCount(InventoryBird bird)
    {
        return birdCount[(int)bird];
    }
}
