/*
 * Holds per-object settings: a prefix string, type image, unlock text and hidden list number.
 */
using System;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class VariablePrefix : MonoBehaviour
{
    public string variablePrefix;

    public Sprite objectTypeImage;

    public string unlockText;

    [HideInInspector]
    public int thisObjectListNumber;

    public virtual void Main()
    {
    }
}
