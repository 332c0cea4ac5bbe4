/*
 * Keeps an owned count per feed type, loaded in Awake from PlayerPrefs keys made of "feed_" plus
 * the enum name, and gives one BREAD_CRUMB if none is held. feedUnlock grants one unit of an
 * unowned feed and sends feedUnlockInfo with its name. feedInventorySave writes one feed's count
 * back.
 */
using UnityEngine;

[System.Serializable]
public class FeedInventory : MonoBehaviour {
	
	//	feed ID に示す24種類のエサ情報
	public int[] feedInventory;
	public InventoryFeed[] feedDataTypes;
				  
	public virtual void Awake () {
		// Holds a count for each InventoryFeed value before the count marker, indexed by their
		// enum order.
		feedInventory = new int[(int)InventoryFeed.COUNT_NUM_FEEDS];
		
		//	PlayerPrefsから読み込む
		for(int i=0; i<feedInventory.Length; i++){
			feedDataTypes = (InventoryFeed[])System.Enum.GetValues(typeof(InventoryFeed));
			int savedCount = PlayerPrefs.GetInt("feed_" + feedDataTypes[i]);
			// PlayerPrefs.GetInt returns 0 for a key never saved, so such a feed counts as
			// unowned.
			if(savedCount == 0) feedInventory[i] = 0;
			else feedInventory[i] = savedCount;
		}
		
		//	パンくずは持っていない状態であれば入手する
		if(feedInventory[(int)InventoryFeed.BREAD_CRUMB] < 1) feedInventory[(int)InventoryFeed.BREAD_CRUMB] = 1;
		
	}
	
	
	public virtual void Update () {
		
	}
	
	public virtual void feedUnlock (InventoryFeed feed){
		//	持っていないものだけ
		if(feedInventory[(int)feed] <= 0){
		
			SendMessage("feedUnlockInfo", feed.ToString());
			feedInventory[(int)feed] = 1;
			
		}
		
	}
	
	public virtual void feedInventorySave (InventoryFeed feed){
		//	獲得状態を保存する
		PlayerPrefs.SetInt("feed_" + feed.ToString(), feedInventory[(int)feed]);
	}
	
	public virtual void Main (){}
}
