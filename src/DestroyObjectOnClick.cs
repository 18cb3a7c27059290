/*
 * Destroys the assigned target object when Clicked is called, and does nothing if no target is
 * set.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyObjectOnClick : MonoBehaviour
{
	public GameObject target;

	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual void  Clicked (){
		if(target != null)
			UnityEngine.Object.Destroy(target);
	}

	public virtual void  Main (){}
}
