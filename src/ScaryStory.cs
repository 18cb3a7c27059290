/*
 * Plays a staged sequence of smoke, sparks, two theater sprites and a monster sprite, driven by
 * the step counter. Each SetSongSprite call with value 1 advances step by one. Every frame, Update
 * applies the settings for the current step: it reassigns the emission rates and moves the alphas
 * toward their targets at a fixed rate. Apart from step, the only state kept is the sprites' own
 * colors and positions. Steps run from 0 to 8, and once step passes 8 Update changes nothing more.
 */
using System;
using UnityEngine;

[Serializable]
public class ScaryStory : MonoBehaviour
{
	[HideInInspector]
	public int step;
	public ParticleSystem smokeLeft;
	public ParticleSystem smokeRight;
	public ParticleSystem sparksLeft;
	public ParticleSystem sparksRight;
	public SpriteRenderer theaterLeft;
	public SpriteRenderer theaterRight;
	public SpriteRenderer monster;

	/// <summary>
	/// Color is a value type, so the copy is changed and assigned back, because setting
	/// renderer.color.a in place would not compile.
	/// </summary>
	private static void SetAlpha ( SpriteRenderer renderer, float alpha )
	{
		Color color = renderer.color;
		color.a = alpha;
		renderer.color = color;
	}

	public virtual void  Start ()
	{
		step = 0;
		// Both theater sprites start invisible so that step 0 fades them in.
		SetAlpha(theaterLeft, 0);
		SetAlpha(theaterRight, 0);
	}

	public virtual void  Update ()
	{
		if(step == 0) //Wait
		{
			smokeLeft.emissionRate = 30;
			smokeRight.emissionRate = 30;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			// A rate of 0.4 per second takes the theater from alpha 0 to 1 in 2.5 s, while the
			// later steps use a rate of 1, which is a full fade in 1 s.
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 1, Time.deltaTime * 0.4f));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 1, Time.deltaTime * 0.4f));
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
		}
		else if(step == 1) // fade in theater
		{
			smokeLeft.emissionRate = 30;
			smokeRight.emissionRate = 30;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 1, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 1, Time.deltaTime));
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
		}
		else if(step == 2) // add left sparks, open theater
		{
			smokeLeft.emissionRate = 30;
			smokeRight.emissionRate = 30;
			sparksLeft.emissionRate = 40;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 1, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 1, Time.deltaTime));
			// The two theater sprites slide apart at 0.65 units per second each, and this
			// continues through step 5, so after three seconds in these steps they are 3.9 units
			// further apart.
			theaterLeft.transform.position += new Vector3(-Time.deltaTime * 0.65f, 0, 0);
			theaterRight.transform.position += new Vector3(Time.deltaTime * 0.65f, 0, 0);
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
		}
		else if(step == 3) // add sparks
		{
			smokeLeft.emissionRate = 80;
			smokeRight.emissionRate = 80;
			sparksLeft.emissionRate = 40;
			sparksRight.emissionRate = 40;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 1, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 1, Time.deltaTime));
			theaterLeft.transform.position += new Vector3(-Time.deltaTime * 0.65f, 0, 0);
			theaterRight.transform.position += new Vector3(Time.deltaTime * 0.65f, 0, 0);
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
		}
		else if(step == 4) // clear smoke, fade out sparks
		{
			smokeLeft.emissionRate = 10;
			smokeRight.emissionRate = 10;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			// The theater now fades out while it keeps sliding apart.
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 0, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 0, Time.deltaTime));
			theaterLeft.transform.position += new Vector3(-Time.deltaTime * 0.65f, 0, 0);
			theaterRight.transform.position += new Vector3(Time.deltaTime * 0.65f, 0, 0);
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
		}
		else if(step == 5) // fade in monster, raise it
		{
			smokeLeft.emissionRate = 30;
			smokeRight.emissionRate = 30;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 0, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 0, Time.deltaTime));
			theaterLeft.transform.position += new Vector3(-Time.deltaTime * 0.65f, 0, 0);
			theaterRight.transform.position += new Vector3(Time.deltaTime * 0.65f, 0, 0);
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 1, Time.deltaTime));
			// The monster rises 0.5 units per second during steps 5 to 7.
			monster.transform.position += new Vector3(0, Time.deltaTime * 0.5f, 0);
		}
		else if(step == 6) // monster fade out super slow
		{
			smokeLeft.emissionRate = 30;
			smokeRight.emissionRate = 30;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 0, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 0, Time.deltaTime));
			// At a rate of 0.2 per second, a monster at full alpha takes 5 s to vanish.
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime * 0.2f));
			monster.transform.position += new Vector3(0, Time.deltaTime * 0.5f, 0);
		}
		else if(step == 7) //Fade out
		{
			smokeLeft.emissionRate = 0;
			smokeRight.emissionRate = 0;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 0, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 0, Time.deltaTime));
			SetAlpha(monster, Mathf.MoveTowards(monster.color.a, 0, Time.deltaTime));
			monster.transform.position += new Vector3(0, Time.deltaTime * 0.5f, 0);
		}
		else if(step == 8) // final step
		{
			// Emission stops and only the theater keeps fading, while the monster's alpha and
			// position are left as they are.
			smokeLeft.emissionRate = 0;
			smokeRight.emissionRate = 0;
			sparksLeft.emissionRate = 0;
			sparksRight.emissionRate = 0;
			SetAlpha(theaterLeft, Mathf.MoveTowards(theaterLeft.color.a, 0, Time.deltaTime));
			SetAlpha(theaterRight, Mathf.MoveTowards(theaterRight.color.a, 0, Time.deltaTime));
		}
	}

	public virtual void  SetSongSprite ( int spriteNumber  )
	{
		// Other values leave step unchanged, and there is no upper limit, so extra calls push step
		// past 8.
		if(spriteNumber == 1)
			step++;
	}

	public virtual void  Main (){}
}
