using UnityEngine;

public class WidgetResize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Example: on an 800-pixel-high screen the y scale becomes 650.
		int y=Screen.height-150;
		Vector3 s = transform.localScale;
		s.y = y;
		transform.localScale = s;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
