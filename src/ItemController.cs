/*
 * Applies shop purchases: each purchase method shares its name with an InventoryItem and is
 * reached by name through checkItem. It moves that item to purchased in ItemInventory, unlocks
 * feed or the next item in its chain, and notifies components on this GameObject by SendMessage.
 * Start rebuilds the shop entry table and replays scenery and microphone effects for items already
 * bought.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ItemController : MonoBehaviour
{
	public GameObject birdFolder;

	public GameObject scenery;

	public MeshFilter bushMesh;

	public MeshFilter rockMesh;

	public GameObject branchTarget6;

	public GameObject branchTarget7;

	public GameObject groundTarget9;

	private ItemInventory ii;

	/// <summary>
	/// Shop entries indexed by InventoryItem, each a Hashtable with Type, Exp, Cost and Cat keys;
	/// SetItem fills nine slots and the rest stay null.
	/// </summary>
	private Hashtable[] item;

	private object itemCond;

	private FeedInventory fi;

	public ItemController() : base()
	{
	}

	/// <summary>
	/// Scenery effects are not saved, so purchased items get their mesh, bird cap and microphone
	/// reapplied on each start.
	/// </summary>
	public virtual void Start()
	{
		fi = (FeedInventory)gameObject.GetComponent(typeof(FeedInventory));
		ii = (ItemInventory)gameObject.GetComponent(typeof(ItemInventory));
		// Sized from ItemInventory's array, which its Awake fills before any Start runs; both
		// components must sit on this GameObject.
		item = new Hashtable[ii.itemInventory.Length];
		SetItem();
		// Stage 2 means purchased, so only bought items get their effects here; items that are
		// only unlocked, at stage 1, are skipped.
		if (1 < ii.itemInventory[(int)InventoryItem.BUSH])
		{
			setBush();
			gameObject.SendMessage("birdMaxIncrease", 1);
			gameObject.SendMessage("setButterflySpawn", true);
		}
		if (1 < ii.itemInventory[(int)InventoryItem.ROCK])
		{
			// When both bush and rock are bought, setRock runs second and its mesh replaces the
			// bush mesh on the scenery.
			setRock();
			gameObject.SendMessage("birdMaxIncrease", 1);
		}
		if (1 < ii.itemInventory[(int)InventoryItem.MICROPHONE])
		{
			gameObject.SendMessage("setUnlockMicrophone");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void checkItem(string itemName)
	{
		// Dispatch is by name, so itemName must spell one of this class's method names exactly,
		// such as BASKET.
		StartCoroutine(itemName, true);
	}

	public virtual Hashtable getItem(InventoryItem i)
	{
		// Returns null for any item SetItem does not fill.
		return item[(int)i];
	}

	public virtual void BASKET()
	{
		fi.feedUnlock(InventoryFeed.NUTS);
		// itemParchased only moves stage 1 to 2, so on a locked item it does nothing while the
		// feed unlock above still happens.
		ii.itemParchased(InventoryItem.BASKET);
		ii.itemUnlock(InventoryItem.BUTTERFLY_NET);
	}

	public virtual void BUTTERFLY_NET()
	{
		fi.feedUnlock(InventoryFeed.INSECT);
		ii.itemParchased(InventoryItem.BUTTERFLY_NET);
		ii.itemUnlock(InventoryItem.SICKLE);
	}

	public virtual void SICKLE()
	{
		fi.feedUnlock(InventoryFeed.GRAIN);
		ii.itemParchased(InventoryItem.SICKLE);
		ii.itemUnlock(InventoryItem.TROWEL);
	}

	public virtual void TROWEL()
	{
		fi.feedUnlock(InventoryFeed.WORM);
		ii.itemParchased(InventoryItem.TROWEL);
		ii.itemUnlock(InventoryItem.POND_WATER);
	}

	public virtual void POND_WATER()
	{
		fi.feedUnlock(InventoryFeed.SMALL_FISH);
		// Pond water unlocks no further item; it is the end of the feed chain.
		gameObject.SendMessage("ShowSceneryObject", (object)0);
		ii.itemParchased(InventoryItem.POND_WATER);
	}

	public virtual void BUSH()
	{
		ii.itemParchased(InventoryItem.BUSH);
		gameObject.SendMessage("feedUnlockInfo", "BUSH");
		gameObject.SendMessage("birdMaxIncrease", 1);
		gameObject.SendMessage("setButterflySpawn", true);
		setBush();
		ii.itemUnlock(InventoryItem.ROCK);
	}

	public virtual void ROCK()
	{
		ii.itemParchased(InventoryItem.ROCK);
		gameObject.SendMessage("feedUnlockInfo", "ROCK");
		gameObject.SendMessage("birdMaxIncrease", 1);
		setRock();
	}

	public virtual void VAT()
	{
		ii.itemParchased(InventoryItem.VAT);
		gameObject.SendMessage("feedUnlockInfo", "VAT");
		gameObject.SendMessage("feedPalletUnlock", 2);
		ii.itemUnlock(InventoryItem.MICROPHONE);
	}

	public virtual void MICROPHONE()
	{
		ii.itemParchased(InventoryItem.MICROPHONE);
		gameObject.SendMessage("feedUnlockInfo", "MICROPHONE");
		gameObject.SendMessage("setUnlockMicrophone");
	}

	public virtual void SetItem()
	{
		item[(int)InventoryItem.BASKET] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.BASKET },
			{ "Exp", "「木の実」を使用できる" },
			{ "Cost", 100 },
			{ "Cat", ItemCat.FEED }
		};
		item[(int)InventoryItem.BUTTERFLY_NET] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.BUTTERFLY_NET },
			{ "Exp", "「昆虫」を使用できる" },
			{ "Cost", 500 },
			{ "Cat", ItemCat.FEED }
		};
		item[(int)InventoryItem.SICKLE] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.SICKLE },
			{ "Exp", "「穀物」を使用できる" },
			{ "Cost", 5000 },
			{ "Cat", ItemCat.FEED }
		};
		item[(int)InventoryItem.TROWEL] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.TROWEL },
			{ "Exp", "「イモムシ」を使用できる" },
			{ "Cost", 10000 },
			{ "Cat", ItemCat.FEED }
		};
		item[(int)InventoryItem.POND_WATER] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.POND_WATER },
			{ "Exp", "「魚介類」を使用できる" },
			{ "Cost", 50000 },
			{ "Cat", ItemCat.FEED }
		};
		item[(int)InventoryItem.BUSH] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.BUSH },
			{ "Exp", "画面内の鳥の上限+1羽" },
			{ "Cost", 1000 },
			{ "Cat", ItemCat.SCENERY }
		};
		item[(int)InventoryItem.ROCK] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.ROCK },
			{ "Exp", "画面内の鳥の上限+1羽" },
			{ "Cost", 15000 },
			{ "Cat", ItemCat.SCENERY }
		};
		item[(int)InventoryItem.VAT] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.VAT },
			{ "Exp", "材料を3つまで調合できる" },
			{ "Cost", 7000 },
			{ "Cat", ItemCat.ITEM }
		};
		item[(int)InventoryItem.MICROPHONE] = new Boo.Lang.Hash
		{
			{ "Type", InventoryItem.MICROPHONE },
			{ "Exp", "小鳥の好むエサが分かる" },
			{ "Cost", 25000 },
			{ "Cat", ItemCat.ITEM }
		};
	}

	public virtual void setBush()
	{
		// The prefab copy exists only to read its mesh: its renderer is hidden at once, the mesh
		// goes to the scenery object, and the copy is destroyed.
		MeshFilter meshFilter = (MeshFilter)UnityEngine.Object.Instantiate(bushMesh);
		((MeshRenderer)meshFilter.gameObject.GetComponent(typeof(MeshRenderer))).enabled = false;
		((MeshFilter)scenery.transform.GetComponent(typeof(MeshFilter))).mesh = meshFilter.mesh;
		UnityEngine.Object.Destroy(meshFilter.gameObject);
		groundTarget9.SetActive(true);
	}

	public virtual void setRock()
	{
		MeshFilter meshFilter = (MeshFilter)UnityEngine.Object.Instantiate(rockMesh);
		((MeshRenderer)meshFilter.gameObject.GetComponent(typeof(MeshRenderer))).enabled = false;
		((MeshFilter)scenery.transform.GetComponent(typeof(MeshFilter))).mesh = meshFilter.mesh;
		UnityEngine.Object.Destroy(meshFilter.gameObject);
		// Rock activates two branch targets where the bush activates one ground target.
		branchTarget6.SetActive(true);
		branchTarget7.SetActive(true);
	}
}
