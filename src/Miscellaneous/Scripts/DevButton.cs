/*
 * Declares an empty component type with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class DevButton : MonoBehaviour
{
}
