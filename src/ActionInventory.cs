/*
 * Allocates a nine-slot integer array when the component wakes; Update and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ActionInventory : MonoBehaviour
{
    public int[] actionInventory;

    public virtual void Awake()
    {
        actionInventory = new int[9];
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
