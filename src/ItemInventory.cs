using Boo.Lang.Runtime;
using System;
using UnityEngine;

/// <summary>
/// Holds one stage per InventoryItem: 0 locked, 1 available to buy, 2 purchased.
/// </summary>
[Serializable]
public class ItemInventory : MonoBehaviour
{
	public InventoryItem ii;

	public int[] itemInventory;

	public InventoryItem[] itemDataTypes;

	public ItemInventory() : base()
	{
	}

	/// <summary>
	/// Loads each stage from PlayerPrefs under "item_" plus the enum name.
	/// </summary>
	public virtual void Awake()
	{
		itemInventory = new int[10];
		for (int num = 0; num < itemInventory.Length; num++)
		{
			itemDataTypes = (InventoryItem[])Enum.GetValues(typeof(InventoryItem));
			int @int = PlayerPrefs.GetInt(RuntimeServices.op_Addition("item_", itemDataTypes[num]));
			if (@int == 0)
			{
				itemInventory[num] = 0;
			}
			else
			{
				itemInventory[num] = @int;
			}
		}
		// Basket, vat and bush are always at least purchasable.
		if (itemInventory[1] < 1)
		{
			itemInventory[1] = 1;
		}
		if (itemInventory[6] < 1)
		{
			itemInventory[6] = 1;
		}
		if (itemInventory[8] < 1)
		{
			itemInventory[8] = 1;
		}
		// Restores the microphone's unlocked stage when the vat was already bought, in case that
		// step was not saved.
		if (itemInventory[6] == 2 && itemInventory[7] == 0)
		{
			itemInventory[7] = 1;
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual int getItemValue(InventoryItem item)
	{
		return itemInventory[(int)item];
	}

	public virtual void itemUnlock(InventoryItem item)
	{
		if (itemInventory[(int)item] == 0)
		{
			itemInventory[(int)item] = 1;
		}
	}

	public virtual void itemParchased(InventoryItem item)
	{
		if (itemInventory[(int)item] == 1)
		{
			itemInventory[(int)item] = 2;
		}
	}
}
