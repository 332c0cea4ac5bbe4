/*
 * At startup, moves this object under the HUD panel's parent, fixes its scale, and stores half the
 * screen width.
 */
using UnityEngine;
using System;

[Serializable]
public class IconUnknownStatus : MonoBehaviour {
	public Transform uiAnchor;
	public float screen;

	public virtual void Start () {
		uiAnchor = GameObject.Find("HUDPanel").transform.parent;
		transform.parent = uiAnchor;
		transform.localScale = new Vector3(20, 27, 1);
		screen = Screen.width/2;
	}
	
}
