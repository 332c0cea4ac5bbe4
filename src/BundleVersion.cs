using UnityEngine;

public class BundleVersion : MonoBehaviour {

	/// <summary>
	/// Compared with the stored "BundleVersion" preference by GameController to detect an update.
	/// </summary>
	public string version;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
