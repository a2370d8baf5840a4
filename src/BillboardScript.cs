/*
 * Each LateUpdate, after all Update calls, turns this object's forward axis toward the main
 * camera.
 */
using System;
using UnityEngine;
[Serializable]
public class BillboardScript : MonoBehaviour
{
    public virtual void LateUpdate()
    {
        this.transform.LookAt(Camera.main.transform.position, this.transform.up);
    }

    public virtual void Main()
    {
    }

}
