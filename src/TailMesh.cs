/*
 * Shows the mesh renderer unless the object four levels up the hierarchy is on layer 10, which
 * hides it.
 */
using UnityEngine;

[System.Serializable]
public class TailMesh : MonoBehaviour {
	public TailMesh () {
		
	}
	
	public void Start () {
		MeshRenderer renderer	= (MeshRenderer)transform.GetComponent(typeof(MeshRenderer));

		if(transform.parent.parent.parent.parent.gameObject.layer == 10) renderer.enabled = false;
		else renderer.enabled = true;
	}
	
	public void Update () {
			
	}
	
	public void Main () {
			
	}
}
