/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Alert : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
