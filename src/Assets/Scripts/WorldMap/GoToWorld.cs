/*
 * Loads the confirmed world's scene when clicked. Every click sets a white flash to full alpha,
 * which Update fades at 3.5 per second (about 0.29 s). Only in the Confirmation state does Load
 * play the transition and, about 1.7 s later, open a scene chosen from Master.currentWorld.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoToWorld : MonoBehaviour 
{
	public GameObject transition;
	public bool done;
	public Master controller;
	public SpriteRenderer whiteFlash;
	public void Start()
	{
		done = false;
		
		whiteFlash.color = new Color(whiteFlash.color.r, whiteFlash.color.g, whiteFlash.color.b, 0);
	}
	public void Update()
	{
		whiteFlash.color = new Color(whiteFlash.color.r, whiteFlash.color.g, whiteFlash.color.b, Mathf.MoveTowards(whiteFlash.color.a, 0, Time.deltaTime*3.5f));
	}
	public void Clicked()
	{
		// The flash fires even when the click does nothing else.
		whiteFlash.color = new Color(whiteFlash.color.r, whiteFlash.color.g, whiteFlash.color.b, 1);
		
		if (WorldMapManager.currentState == MapStatus.Confirmation)
			StartCoroutine(Load());
	}
	public IEnumerator Load(){
		// done stays true after the first load starts, so further clicks cannot start a second
		// transition.
		if (transition != null && done != true){
			//set world title to showing, only actually set in the loading screen for long levels, but whatever.
			Master.showWorldTitle = true;
			
			controller = (Master)Camera.main.GetComponent(typeof(Master));
			
			//play out
			AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionIn);
			Instantiate(transition, new Vector3(0,0,-9.5f), Quaternion.identity);
			
			done = true;
			
			// Stops the music 0.7 s into the transition, then waits 1 s more before loading.
			yield return new WaitForSeconds(0.7f);
			
			AudioManager.StopSong();
			
			yield return new WaitForSeconds(1);
			
			WorldSelect world = Master.currentWorld.basic.world;
			
			// Theater opens TheShow only when both hardMode and allowShow are set; any world not
			// listed here goes to MicroGameLauncher.
			if (world == WorldSelect.DollarStore)
				Application.LoadLevel("DollarStore");
			else if (world == WorldSelect.Theater)
				if (Master.hardMode && Master.allowShow)
					Application.LoadLevel("TheShow");
				else
					Application.LoadLevel("Theater");
			else if (world == WorldSelect.Arcade)
				Application.LoadLevel("Arcade");
			else if (world == WorldSelect.UnlockWheel)
				Application.LoadLevel("UnlockWheel");
			else if (world == WorldSelect.Remix)
				Application.LoadLevel("VRMachine");
			else
				Application.LoadLevel("MicroGameLauncher");
		}
	
	}
	
}
