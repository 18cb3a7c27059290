using UnityEngine;
using System.Collections;

[System.Serializable]
public class QuitButton : MonoBehaviour {
	public GameObject transition;
	public ShowManager manager;
	[HideInInspector] public bool done;

	public void Start () {
		done = false;
	}

	public void Update () {
		//We don't want the button to work in the world select screen
		if(manager.openingText == null) {
			var color = GetComponent<SpriteRenderer>().color;
			color.a = 1;
			GetComponent<SpriteRenderer>().color = color;
		}
		else {	//The opening text is non-null- disable the quit button
			var color2 = GetComponent<SpriteRenderer>().color;
			color2.a = 0;
			GetComponent<SpriteRenderer>().color = color2;
		}
		
		//Add the possibility for escape to stop a level
		if(Input.GetKeyDown(KeyCode.Escape))
			StartCoroutine(Clicked());
	}

	//Press the quit button
	public IEnumerator Clicked () {
		// Only runs once per level, and only while no opening text is shown, matching when the
		// button is visible.
		if(transition != null && !done && manager.openingText == null) {
			StartCoroutine(manager.EndSong());
			
			var controller = Camera.main.GetComponent<Master>();
			
			AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
			
			//Instantiate the transition instead of doing the rest of this
			Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
			// Set before the first yield so repeated Escape presses during the wait cannot start a
			// second exit sequence.
			done = true;
			
			yield return new WaitForSeconds(0.7f);
			//Stop all the sounds
			AudioManager.StopSong();
			
			yield return new WaitForSeconds(1.3f);
			// Loads 0.7 + 1.3 = 2 seconds after the transition appears.
			Application.LoadLevel("WorldSelect");
		}
	}
}
