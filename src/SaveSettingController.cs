/*
 * Saves game progress to PlayerPrefs when the app pauses or quits. Start caches the inventory and
 * controller components on the same GameObject. The pause and quit handlers stop time and run
 * DataSave. DataSave either wipes all saved keys or writes every inventory slot, the controller
 * and factory data and a timestamp, then flushes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SaveSettingController : MonoBehaviour{
	private string filepath;

	private BirdInventory bi;
	private TrophyInventory ti;
	private FeedInventory fi;
	private ItemInventory ii;
	private GameController gameController;
	private ViewController viewController;
	private BirdFactory birdFactory;

	// Functions.
	public void Start(){
		DontDestroyOnLoad(gameObject);
		if (Application.platform == RuntimePlatform.Android){
			filepath = Application.persistentDataPath + "/";
		}else{
			filepath = Application.dataPath + "/";
		}
		// Every lookup targets this GameObject, and a missing component leaves its field null.
		gameController = (GameController)gameObject.GetComponent (typeof(GameController));
		viewController = (ViewController)gameObject.GetComponent (typeof(ViewController));
		birdFactory = (BirdFactory)gameObject.GetComponent (typeof(BirdFactory));

		bi = (BirdInventory)gameObject.GetComponent (typeof(BirdInventory));
		fi = (FeedInventory)gameObject.GetComponent (typeof(FeedInventory));
		ii = (ItemInventory)gameObject.GetComponent (typeof(ItemInventory));
		ti = (TrophyInventory)gameObject.GetComponent (typeof(TrophyInventory));
	}

	public void Update(){

	}

	public System.Collections.IEnumerator OnApplicationPause(){
		Time.timeScale = 0;
		// DataSave is skipped when no game time has passed yet.
		if(0 < Time.time){
			yield return StartCoroutine (DataSave ());
		}
		try{
			print ("-----" + viewController.getViewState());
			// Time resumes only in the Game view, or when the view lookup throws.
			if(viewController.getViewState() == "Game"){
				Time.timeScale = 1;
			}
		}catch{
			Time.timeScale = 1;
		}
	}
	
	public System.Collections.IEnumerator OnApplicationQuit(){
		Time.timeScale = 0;
		if(0 < Time.time){
			yield return StartCoroutine (DataSave ());
		}
	}

	public System.Collections.IEnumerator DataSave(){
		//ゲーム開始のフラグか見る。
		if(gameController.getTutorial () == 0){
			PlayerPrefs.DeleteAll();
			yield break;
		}else{//各データを保存する。
			//鳥		
			for(int bird = 0; bird < bi.birdInventory.Length; bird++){
				PlayerPrefs.SetInt ("bird_" + bi.birdDataTypes[bird], bi.birdInventory[bird]);
				PlayerPrefs.SetInt ("birdCount_" + bi.birdDataTypes[bird], bi.birdCount[bird]);
			}
			//餌
			for(int feed = 0; feed < fi.feedInventory.Length; feed++){
				PlayerPrefs.SetInt ("feed_" + fi.feedDataTypes[feed], fi.feedInventory[feed]);
			}
			//アイテム
			for(int item = 0 ; item < ii.itemInventory.Length; item++){
				PlayerPrefs.SetInt ("item_" + ii.itemDataTypes[item], ii.itemInventory[item]);
			}
			//トロフィー
			for(int trophy = 0 ; trophy < ti.trophyInventory.Length; trophy++){
				PlayerPrefs.SetInt ("trophy_" + ti.trophyDataTypes[trophy], ti.trophyInventory[trophy]);
			}

			gameController.saveGameData ();
			birdFactory.saveBirdData ();
			// Ticks are stored as a string since PlayerPrefs has no 64-bit setter, and no
			// timestamp is written on the START view.
			long ticks = System.DateTime.Now.Ticks;
			if (viewController.getViewState() != "START") {
				PlayerPrefs.SetString ("datetime",ticks.ToString());
			}
			PlayerPrefs.Save();
		}
		yield return null;
	}

	public void DataLoad(){

	}

	public void Main(){

	}
}
