/*
 * Holds each trophy's stage by InventoryTrophy index. Stages step once each: trophyAwake takes 0
 * to 1, trophyUnlock 1 to 2, and trophyAchieve 2 to 3, so calls out of order leave a stage
 * unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class TrophyInventory : MonoBehaviour
{
	public int[] trophyInventory;

	public InventoryTrophy[] trophyDataTypes;

	public TrophyInventory() : base()
	{
	}

	/// <summary>
	/// Loads each stage from PlayerPrefs under "trophy_" plus the enum name, one for each trophy
	/// before the count marker.
	/// </summary>
	public virtual void Awake()
	{
		trophyInventory = new int[(int)InventoryTrophy.COUNT_NUM_TROPHIES];
		for (int i = 0; i < trophyInventory.Length; i++)
		{
			trophyDataTypes = (InventoryTrophy[])Enum.GetValues(typeof(InventoryTrophy));
			int savedStage = PlayerPrefs.GetInt("trophy_" + trophyDataTypes[i]);
			if (savedStage == 0)
			{
				trophyInventory[i] = 0;
			}
			else
			{
				trophyInventory[i] = savedStage;
			}
		}
		// Watch1 starts at stage 2, ready to achieve; Watch1000 and Passer_montanus start at 1 or
		// higher.
		if (trophyInventory[(int)InventoryTrophy.Watch1] < 2)
		{
			trophyInventory[(int)InventoryTrophy.Watch1] = 2;
		}
		if (trophyInventory[(int)InventoryTrophy.Watch1000] < 1)
		{
			trophyInventory[(int)InventoryTrophy.Watch1000] = 1;
		}
		if (trophyInventory[(int)InventoryTrophy.Passer_montanus] < 1)
		{
			trophyInventory[(int)InventoryTrophy.Passer_montanus] = 1;
		}
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// A value above 2 means achieved, which UnlockContnroller tests as 2 &lt; value.
	/// </summary>
	public virtual int getTrophyValue(InventoryTrophy trophy)
	{
		return trophyInventory[(int)trophy];
	}

	public virtual void trophyAwake(InventoryTrophy trophy)
	{
		if (trophyInventory[(int)trophy] == 0)
		{
			trophyInventory[(int)trophy] = 1;
		}
	}

	public virtual void trophyUnlock(InventoryTrophy trophy)
	{
		if (trophyInventory[(int)trophy] == 1)
		{
			trophyInventory[(int)trophy] = 2;
		}
	}

	public virtual void trophyAchieve(InventoryTrophy trophy)
	{
		// Only the 2 to 3 step sends trophyAchieveInfo, so repeated calls never announce a trophy
		// twice.
		if (trophyInventory[(int)trophy] == 2)
		{
			trophyInventory[(int)trophy] = 3;
			gameObject.SendMessage("trophyAchieveInfo", trophy);
		}
	}
}
