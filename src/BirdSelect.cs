/*
 * On a left mouse press, casts a ray from the cursor through the third camera in
 * Camera.allCameras, or Camera.current if no main camera exists, and prints the name of the object
 * it hits.
 */
using UnityEngine;

[System.Serializable]
public class BirdSelect : MonoBehaviour {
	
	public Camera camera;
	
	public virtual void Start () {}
	
	public virtual void Update () {
		OnClick ();
	}
	
	
	public virtual void OnClick () {
		if(Input.GetMouseButtonDown(0)){
			Vector2 inputPoint = Input.mousePosition;
			RaycastHit hit = new RaycastHit();
			
			Ray ray = Camera.allCameras[2].ScreenPointToRay(inputPoint);
			print (Camera.allCameras[0]);
			if(Camera.main == null) ray = Camera.current.ScreenPointToRay(inputPoint);
			
			if(Physics.Raycast(ray, out hit)){
				print(hit.transform.name);
			}
		}
	}
	
	
	public virtual void Main (){}
}
