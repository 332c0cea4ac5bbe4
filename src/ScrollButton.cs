/*
 * Component with empty Start and Update methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class ScrollButton : MonoBehaviour {
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
}
