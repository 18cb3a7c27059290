/*
 * Emits particle bursts from emitter. SetSongSprite with 1 fires one burst and turns repeated
 * bursts on, and any other value turns them off. When hold is set, Hold emits every frequency
 * seconds while bursts are on.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemBurst : MonoBehaviour {
	public ParticleSystem emitter;
	public int amountToEmit;
	public bool hold;
	[HideInInspector] public bool on;
	public float frequency;
	
	public void Start ()
	{
		on = false;
		if(hold)
			StartCoroutine(Hold());
	}
	
	
	public void Update ()
	{
	}
	public IEnumerator Hold () {
	
		while(true)
		{
			yield return new WaitForSeconds(frequency);
			if(on)
			emitter.Emit(amountToEmit);
			yield return null;
		}
	}
	public void StopParent ()
	{
		((ParticleSystem)transform.parent.GetComponent(typeof(ParticleSystem))).emissionRate = 0;
	}
	
	public void IncreaseRate ()
	{
		// Shortens the interval by 0.1 but never below 0, while DecreaseRate lengthens it with no
		// upper limit.
		frequency = Mathf.MoveTowards(frequency, 0, .1f);
	}
	
	public void DecreaseRate ()
	{
		frequency += .1f;
	}
	
	
	public void SetSongSprite (int spriteNumber)
	{
		if(spriteNumber == 1)
		{
			emitter.Emit(amountToEmit);
			on = true;
		}
		else
			on = false;
	}
	
	

}
