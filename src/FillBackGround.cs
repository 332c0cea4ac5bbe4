using UnityEngine;

[System.Serializable]
public class FillBackGround : MonoBehaviour {
	
	public virtual void Start () {
		
		// The scale is set in pixels, so the object fills the screen only under a pixel-sized UI
		// root.
		float width = Screen.width;
		Vector3 x = transform.localScale;
		x.x = width;
		transform.localScale = x;
		
		float height = Screen.height;
		Vector3 y = transform.localScale;
		y.y = height;
		transform.localScale = y;
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void Main (){}
}
