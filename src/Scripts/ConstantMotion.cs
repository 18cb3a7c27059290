/*
 * Sets a facing sign once, then each frame copies it to the sibling AnimationManager and writes
 * wait into the static PlayerManager.speed.
 */
using System;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class ConstantMotion : MonoBehaviour
{
    // Public Variables
    public int flipped;

    public float wait;

    public bool crossing;

    public virtual void Start()
    {
        // Needs a parent transform; being right of it gives -1, otherwise 1.
        if (crossing)
            if (transform.position.x > transform.parent.transform.position.x)
                flipped = -1;
            else
                flipped = 1;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = flipped;
        PlayerManager.speed = wait;
    }

    public virtual void Main()
    {
    }
}
