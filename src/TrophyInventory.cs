using Boo.Lang.Runtime;
using System;
using UnityEngine;

/// <summary>
/// Holds one progress stage per trophy, indexed by the InventoryTrophy value: 0 hidden, 1 awake, 2
/// unlocked, 3 achieved.
/// </summary>
[Serializable]
public class TrophyInventory : MonoBehaviour
{
	public int[] trophyInventory;

	public InventoryTrophy[] trophyDataTypes;

	public TrophyInventory() : base()
	{
	}

	/// <summary>
	/// Loads each stage from PlayerPrefs under "trophy_" plus the enum name. The array size of 46
	/// requires the enum to have at least that many values.
	/// </summary>
	public virtual void Awake()
	{
		trophyInventory = new int[46];
		for (int num = 0; num < trophyInventory.Length; num++)
		{
			trophyDataTypes = (InventoryTrophy[])Enum.GetValues(typeof(InventoryTrophy));
			int @int = PlayerPrefs.GetInt(RuntimeServices.op_Addition("trophy_", trophyDataTypes[num]));
			if (@int == 0)
			{
				trophyInventory[num] = 0;
			}
			else
			{
				trophyInventory[num] = @int;
			}
		}
		// These trophies start at a minimum stage on every load, even without saved progress.
		if (trophyInventory[38] < 2)
		{
			trophyInventory[38] = 2;
		}
		if (trophyInventory[39] < 1)
		{
			trophyInventory[39] = 1;
		}
		if (trophyInventory[1] < 1)
		{
			trophyInventory[1] = 1;
		}
	}

	public virtual void Update()
	{
	}

	public virtual int getTrophyValue(InventoryTrophy trophy)
	{
		return trophyInventory[(int)trophy];
	}

	/// <summary>
	/// Each stage step only advances from the stage directly below it. Repeated calls therefore do
	/// nothing and never skip a stage.
	/// </summary>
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

	/// <summary>
	/// Only the move from 2 to 3 notifies "trophyAchieveInfo", so the message fires once per
	/// trophy.
	/// </summary>
	public virtual void trophyAchieve(InventoryTrophy trophy)
	{
		if (trophyInventory[(int)trophy] == 2)
		{
			trophyInventory[(int)trophy] = 3;
			gameObject.SendMessage("trophyAchieveInfo", (object)trophy);
		}
	}
}
