/*
 * Every frame, writes GameManager's lives count into this object's TextMesh as "Lives: N".
 */
using System;
using UnityEngine;

[Serializable]
public class Lives : MonoBehaviour
{
    public virtual void Start ()
    {
    }
    
    public virtual void Update ()
    {
        ((TextMesh) GetComponent(typeof(TextMesh))).text = "Lives: " + GameManager.lives;
    }
    
    public virtual void Main ()
    {
    }
}
