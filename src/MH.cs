/*
 * Runs a tapping minigame scored on taps made between startTime and endTime against a goal of 12
 * taps per second of that span. A touch counts once per press through clicked, and space counts
 * too. The tinkerbell sprite grows and brightens with the tap ratio. GamePlay writes the
 * percentage, capped at 100, into ShowManager.scores[7] once endTime passes.
 */
using UnityEngine;
using System.Collections;

public class MH : MonoBehaviour {
	
	[HideInInspector]
	public float score;
	public float startTime;
	public float endTime;
	[HideInInspector]
	public float goal;
	[HideInInspector]
	public float numberOfTaps;
	[HideInInspector]
	public bool[] clicked;
	
	public SpriteRenderer tinkerbell;
	public ParticleSystem particleThing;

	public virtual void Start () {
		score = 0;
		clicked = new bool[5];
		
		clicked = new bool[5];
		
		// For example, a 5 s span gives a goal of 60 taps.
		goal = (endTime - startTime) * 12;
		numberOfTaps = 0;
		StartCoroutine(TapManager());
		
		StartCoroutine(GamePlay());
	}

	public virtual void Update () {
		// Space is counted at any time, not only inside the startTime to endTime span.
		if(Input.GetKeyDown("space")) {
			particleThing.Emit(1);
			numberOfTaps += 1;
		}
	
		tinkerbell.transform.localScale = Vector3.Lerp(tinkerbell.transform.localScale, new Vector3(numberOfTaps/goal, numberOfTaps/goal, numberOfTaps/goal), Time.deltaTime * 0.3f);
        Color color = tinkerbell.color;
        color.a = numberOfTaps/goal;
        tinkerbell.color = color;
		
		for(int i = 0; i < Finger.identity.Length; i++)
			if(!Master.paused)
				if(Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i]) {
					if((ShowManager.currentMusicLocation > startTime) && (ShowManager.currentMusicLocation < endTime)) {
						particleThing.Emit(1);
						numberOfTaps += 1;
					}
					// The finger stays marked until it leaves, so holding a touch does not add
					// taps.
					clicked[i] = true;
				}
				else 
					if(!Finger.GetExists(i) || !Finger.GetInGame(i))
						clicked[i] = false;
	}

	public virtual IEnumerator TapManager () {
		for(int i = 0; i < 10; i++) {
			// Waits until the ratio reaches each tenth, then snaps the scale to 1 + 0.1*i. The
			// Lerp in Update keeps easing it back toward the ratio.
			while(numberOfTaps/goal < 0.1f*i)
				yield return null;
			tinkerbell.transform.localScale = new Vector3(0.1f*i+1,0.1f*i+1,0.1f*i+1);
		}
	}

	public virtual IEnumerator GamePlay () {
		while(ShowManager.currentMusicLocation < startTime) yield return null;
		while(ShowManager.currentMusicLocation < endTime) yield return null;
		score = numberOfTaps / goal * 100;
		if(score > 100) score = 100;
		((ShowManager)GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[7] = score;
	}
}
