/*
 * Sets up one feed button: shows its cost on the child Label and, when the FeedInventory on the
 * object named GameController holds zero of feedType, shows the lock sprite and disables the
 * BoxCollider so it cannot be pressed.
 */
using UnityEngine;

[System.Serializable]
public class FeedStatus : MonoBehaviour {
	
	public InventoryFeed feedType;
	public int cost;
	public UISprite feedLock;
	
	private FeedInventory fi;
	private int[] feeds;
	private GameObject gameController;
	private UILabel label;
	
	public virtual void Awake () {
		
	}
	
	public virtual void Start () {
		
		gameController = GameObject.Find("GameController");
		
		label = transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		label.text = cost.ToString();
	
		fi = gameController.GetComponent(typeof(FeedInventory)) as FeedInventory;
		// The lock check runs only in Start, so a feed unlocked later stays locked on this button
		// until the object is recreated.
		feeds = fi.feedInventory;
		
		//	エサを所持していなければ、ロック画像を表示する
		if(feeds[(int)feedType] == 0){
			feedLock.enabled = true;
			(transform.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
			(transform.GetComponent(typeof(UIButton)) as UIButton).enabled = false;
			(transform.GetComponent(typeof(UIButton)) as UIButton).enabled = true;			
		}
		
	}

	public virtual void Update () {
		
	}
	
	public virtual void Main (){}
	
	
}
