/*
 * Holds each item's stage, indexed by InventoryItem and loaded in Awake from PlayerPrefs under
 * "item_" plus the enum name. Stages rise by one step only: itemUnlock takes 0 to 1, itemParchased
 * takes 1 to 2.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemInventory : MonoBehaviour
{
	public InventoryItem ii;

	public int[] itemInventory;

	public InventoryItem[] itemDataTypes;

	public ItemInventory() : base()
	{
	}

	public virtual void Awake()
	{
		itemInventory = new int[(int)InventoryItem.COUNT_NUM_ITEMS];
		for (int i = 0; i < itemInventory.Length; i++)
		{
			itemDataTypes = (InventoryItem[])Enum.GetValues(typeof(InventoryItem));
			// GetInt returns 0 for a missing key, so an item never saved starts locked.
			int savedStage = PlayerPrefs.GetInt("item_" + itemDataTypes[i]);
			if (savedStage == 0)
			{
				itemInventory[i] = 0;
			}
			else
			{
				itemInventory[i] = savedStage;
			}
		}
		// Basket, vat and bush always start at least unlocked, so each chain has an open first
		// item.
		if (itemInventory[(int)InventoryItem.BASKET] < 1)
		{
			itemInventory[(int)InventoryItem.BASKET] = 1;
		}
		if (itemInventory[(int)InventoryItem.VAT] < 1)
		{
			itemInventory[(int)InventoryItem.VAT] = 1;
		}
		if (itemInventory[(int)InventoryItem.BUSH] < 1)
		{
			itemInventory[(int)InventoryItem.BUSH] = 1;
		}
		// A bought vat also unlocks the microphone, matching the unlock VAT performs at purchase.
		if (itemInventory[(int)InventoryItem.VAT] == 2 && itemInventory[(int)InventoryItem.MICROPHONE] == 0)
		{
			itemInventory[(int)InventoryItem.MICROPHONE] = 1;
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
