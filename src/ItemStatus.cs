/*
 * Fills one shop entry's cost and description labels from its inspector fields at start. If the
 * item is still locked in the GameController's ItemInventory, it turns off the entry's collider so
 * it takes no clicks.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemStatus : MonoBehaviour
{
	public InventoryItem itemType;

	public string exp;

	public int cost;

	public UISprite itemLock;

	private ItemInventory ii;

	private int[] items;

	private GameObject gameController;

	private UILabel costLabel;

	private UILabel expLabel;

	public ItemStatus() : base()
	{
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		gameController = GameObject.Find("GameController");
		costLabel = (UILabel)transform.FindChild("ItemCost").GetComponent(typeof(UILabel));
		costLabel.text = cost.ToString();
		expLabel = (UILabel)transform.FindChild("ItemExp").GetComponent(typeof(UILabel));
		expLabel.text = exp.ToString();
		ii = (ItemInventory)gameController.GetComponent(typeof(ItemInventory));
		// This is the inventory's own array, not a copy, but the lock check below runs only once.
		items = ii.itemInventory;
		if (items[(int)itemType] == 0)
		{
			((BoxCollider)transform.GetComponent(typeof(BoxCollider))).enabled = false;
			((UIButton)transform.GetComponent(typeof(UIButton))).enabled = false;
			((UIButton)transform.GetComponent(typeof(UIButton))).enabled = true;
		}
	}

	public virtual void Update()
	{
	}
}
