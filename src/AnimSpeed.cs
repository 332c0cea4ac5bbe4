/*
 * Sets this object's WaterAnimation clip speed once at start, to five times that frame's
 * deltaTime.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSpeed : MonoBehaviour
{
	public AnimSpeed() : base()
	{
	}

	public virtual void Start()
	{
		Animation animation = (Animation)transform.GetComponent(typeof(Animation));
		animation["WaterAnimation"].speed = 5 * Time.deltaTime;
	}
}
