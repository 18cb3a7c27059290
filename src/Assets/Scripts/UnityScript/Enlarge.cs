/*
 * Grows the attached object's local scale on every axis, each frame, with no upper limit.
 */
using System;
using UnityEngine;

[Serializable]
public class Enlarge : MonoBehaviour {
    public Enlarge() {}
    public virtual void Start() {}
    /// <summary>
    /// Multiplying by deltaTime makes growth frame-rate independent: each second adds 0.2 per axis.
    /// </summary>
    public virtual void Update() => transform.localScale += Vector3.one * Time.deltaTime * 0.2f;
    public virtual void Main() {}
}
