/*
 * Stretches the object's local scale at start so x and y equal the screen width and height in
 * pixels.
 */
using UnityEngine;

[System.Serializable]
public class FillBackGround : MonoBehaviour {
	
	public virtual void Start () {
		
		Vector3 scale = transform.localScale;
		scale.x = Screen.width;
		transform.localScale = scale;
		
		scale = transform.localScale;
		scale.y = Screen.height;
		transform.localScale = scale;
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void Main (){}
}
