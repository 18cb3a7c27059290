/*
 * Declares an empty, serializable Unity component whose Main method does nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class DoNotIncludeInTODEffect : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
