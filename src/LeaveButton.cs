/*
 * Shows and enables the button that leaves the results screen once TheShowResultsScreen.finished
 * is set. Only the instance whose vertical flag matches Master.vertical updates itself. A click or
 * Escape runs Clicked, which plays the transition sound and spawns the transition, stops the song
 * 0.7 s later, and loads WorldSelect after a further 1.3 s.
 */
using UnityEngine;
using System.Collections;

public class LeaveButton : MonoBehaviour {
	
	public bool vertical;
	public GameObject transition;
	[HideInInspector]
	public bool done;

	public virtual void Start () {
		done = false;
	}

	public virtual void Update () {
		if(Master.vertical && vertical || !Master.vertical && !vertical) {
			if(TheShowResultsScreen.finished) {
		        Color newColor = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
		        newColor.a = 1;
		        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = newColor;
				((ButtonSquare)GetComponent(typeof(ButtonSquare))).enabled = true;
			}
			else {
		        Color color = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
		        color.a = 0;
		        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = color;
				((ButtonSquare)GetComponent(typeof(ButtonSquare))).enabled = false;
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape) && TheShowResultsScreen.finished) StartCoroutine(Clicked());
	}

	public virtual IEnumerator Clicked () {
		if(TheShowResultsScreen.finished) {
			if(transition != null && !done) {
				Master controller = (Master)Camera.main.GetComponent(typeof(Master));
				AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
				Instantiate(transition, new Vector3(0,0,-5), Quaternion.identity);
				// done stops repeated clicks from spawning more transitions, but the waits and the
				// level load still run on each call.
				done = true;
			}
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1.3f);
			Application.LoadLevel("WorldSelect");
		}
	}
}
