/*
 * Holds per-species spawn checks that each return whether a bird may appear, using references
 * found by name in Awake.
 */
using UnityEngine;

[System.Serializable]
public class SpawnCond : MonoBehaviour {

	public GameObject birdsDir;
	private GameObject gameMaster;
	private BirdFactory birdFactory;
	private GameController gameController;
	// Use this for initialization
	public void Awake () {
		// Both objects must exist under these names when Awake runs; otherwise gameMaster is null
		// and the next line throws.
		birdsDir = GameObject.Find ("Birds");
		gameMaster = GameObject.Find ("GameController");
		gameController = (GameController)gameMaster.GetComponent (typeof(GameController));
		birdFactory = (BirdFactory)gameMaster.GetComponent (typeof(BirdFactory));
	}

	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	/// <summary>
	/// Returns true for any birdName.
	/// </summary>
	public bool spawnJadgement(string birdName){
		bool result = true;

		return result;
	}

	//スズメ
	public bool PasserMontanus(string birdName){
		bool result = false;
		// True only when the current feed list contains BreadCrumb.
		if(System.Array.IndexOf(gameController.getCurrentFeed (), "BreadCrumb") >= 0){
			result = true;
		}
		return result;
	}
	//ビンズイ
	public bool PasserRutilans(string birdName){
		// This check and the ones below return true for every input.
		bool result = true;

		return result;
	}	
	//ハクセキレイ
	public bool MotacillaCinerea(string birdName){
		bool result = true;

		return result;
	}
	//セグロセキレイ
	public bool MotacillaAlba(string birdName){
		bool result = true;

		return result;
	}
	//キセキレイ
	public bool MotacillaGrandis(string birdName){
		bool result = true;

		return result;
	}

	public void Main(){

	}
}
