/*
 * Runs in one of two modes: with spriteThing set, the attached sprite starts transparent, then
 * fades out during cutscenes and in otherwise; without it, the particle system emits 150 per
 * second only while left of x = 0.1 and outside cutscenes.
 */
using UnityEngine;

[System.Serializable]
public class FinaleCover : MonoBehaviour {

	public ParticleSystem particle;
	public bool spriteThing;
	public float amount;

	public virtual void  Start (){
		if(spriteThing){
			Color color = ((SpriteRenderer)GetComponent("SpriteRenderer")).color;
			color.a = 0;
			((SpriteRenderer)GetComponent("SpriteRenderer")).color = color;
		}
	}

	public virtual void  Update (){
		if(spriteThing){
			Color color = ((SpriteRenderer)GetComponent("SpriteRenderer")).color;
			if(Master.inCutscene){
				// Alpha moves one unit per second, so a full fade takes one second.
				color.a = Mathf.MoveTowards(color.a,0,Time.deltaTime);
				((SpriteRenderer)GetComponent("SpriteRenderer")).color = color;
			}
			else{
				color.a = Mathf.MoveTowards(color.a,1,Time.deltaTime);
				((SpriteRenderer)GetComponent("SpriteRenderer")).color = color;
			}
		}
		else{
			if(transform.position.x >= 0.1f || Master.inCutscene) particle.emissionRate = 0;
			else particle.emissionRate = 150;
		}
	}
}
