/*
 * Deactivates its own object at start when integer division of screen height by width exceeds one,
 * meaning the height is at least twice the width.
 */
using UnityEngine;

[System.Serializable]
public class BlackOutPanel : MonoBehaviour {
	
	public virtual void Start () {
		if(Screen.height/ Screen.width > 1) gameObject.SetActive(false);
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void Main (){}
}
