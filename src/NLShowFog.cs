/*
 * Switches a ParticleSystem between a dense, fast fog for show events and a sparse, slow drift by
 * setting emission rate, start speed and start lifetime on the same component.
 */
using UnityEngine;

[System.Serializable]
public partial class NLShowFog : MonoBehaviour
{
    public new void Start()
    {
    }

    public new void Update()
    {
    }

    public new void StartEvent(int which)
    {
        // When Master.allowShow is false the fog is left as it is; which is not read.
        if (Master.allowShow)
        {
            ((ParticleSystem)GetComponent(typeof(ParticleSystem))).emissionRate = 100f;
            ((ParticleSystem)GetComponent(typeof(ParticleSystem))).startSpeed = 12f;
            ((ParticleSystem)GetComponent(typeof(ParticleSystem))).startLifetime = 3f;
        }
    }

    public new void SlowFog()
    {
        ((ParticleSystem)GetComponent(typeof(ParticleSystem))).emissionRate = 17f;
        ((ParticleSystem)GetComponent(typeof(ParticleSystem))).startSpeed = 1.7f;
        ((ParticleSystem)GetComponent(typeof(ParticleSystem))).startLifetime = 16f;
    }

    public new void Main()
    {
    }
}
