/*
 * At start, reparents this object under the parent of the object named HUDPanel, sets a fixed 20
 * by 28 scale, and stores half the screen width, rounded down by integer division.
 */
using UnityEngine;

[System.Serializable]
public class IconExcStatus : MonoBehaviour {
	
	public Transform uiAnchor;
	public float screen;
	
	public virtual void Start () {
		uiAnchor = GameObject.Find("HUDPanel").transform.parent;
		transform.parent = uiAnchor;
		transform.localScale = new Vector3(20,28,1);
		screen = Screen.width / 2;
	}
	
	public virtual void Main (){}
}
