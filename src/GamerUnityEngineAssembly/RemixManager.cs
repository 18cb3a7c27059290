/*
 * Runs the remix setup screen as a small step machine held in static fields. Step 1 shows the
 * world selection panel and step 2 the difficulty panel. Any step above 2 gathers the games of
 * every selected RemixWorldButton and loads the launcher scene. Start resets the statics and picks
 * random openings, then BeginVR plays the entry sequence. Step buttons call StepChange, Escape
 * steps back, and the difficulty is copied to Master.hardMode just before the scene change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RemixManager : MonoBehaviour {
	public GameObject levelSelect;
	public GameObject difficultySelect;
	[System.NonSerialized]
	public static bool leaving;
	[System.NonSerialized]
	public static int step;
	[System.NonSerialized]
	public static bool hardMode;
	[HideInInspector]
	public Vector3 hidden;
	[HideInInspector]
	public Vector3 shown;
	public GameObject[] worldButtons;
	[HideInInspector]
	public GameObject[] loadGames;
	[HideInInspector]
	public GameObject[] bossGames;
	public GameObject transition;
	public AudioClip VRLevelMusic;
	public GameObject[] gameOpenings;
	public RemixLeave leaveButton;
	
	public virtual void  Start (){
		// The two openings are drawn independently, so both can be the same object.
		Master.currentWorld.text.regularOpening = gameOpenings[Random.Range(0, gameOpenings.Length)];
		Master.currentWorld.text.firstOpening = gameOpenings[Random.Range(0, gameOpenings.Length)];
		hidden = Vector3.zero;
		shown = new Vector3(14.06f, 14.06f, 14.06f);
		loadGames = new GameObject[0];
		bossGames = new GameObject[0];
		// Statics outlive the scene, so each visit starts at step 1 with leaving cleared.
		hardMode = false;
		leaving = false;
		step = 1;
		StartCoroutine(BeginVR());
	}
	
	public virtual IEnumerator  BeginVR (){
		BroadcastMessage("EnterVR", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(.4f);
		AudioManager.PlaySong(VRLevelMusic, 1);
		yield return new WaitForSeconds(.8f);
		// The tutorial notification shows only on the first visit, because the flag is set right
		// after it.
		if (!PlayerPrefs.HasKey("RemixHasBeenPlayed") || PlayerPrefs.GetInt("RemixHasBeenPlayed") == 0){
			StartCoroutine(Camera.main.GetComponent<Master>().LaunchNotification("Earn coins by combining levels!", NotificationType.tutorial));
			PlayerPrefs.SetInt("RemixHasBeenPlayed", 1);
		}
		yield return new WaitForSeconds(1);
	}
	
	public virtual void  Update (){
		if (Input.GetKeyDown(KeyCode.Escape)){
			// From step 2 or higher Escape goes back one step, and on step 1 it leaves through the
			// leave button.
			if (step > 1){
				step--;
			}
			else{
				StartCoroutine(leaveButton.Clicked());
			}
		}
		
		if (step == 1){
			// Lerp with t = deltaTime*5 closes that fraction of the remaining gap each frame, so
			// at 60 fps each frame covers about 8% of the gap. Panels ease toward shown (scale
			// 14.06) or hidden (zero), with the shown panel at z 0 and the hidden one at z 2.
			levelSelect.transform.localScale = Vector3.Lerp(levelSelect.transform.localScale, shown, Time.deltaTime * 5);
			var levelPosition = levelSelect.transform.position;
			levelPosition.z = 0;
			levelSelect.transform.position = levelPosition;
			
			difficultySelect.transform.localScale = Vector3.Lerp(difficultySelect.transform.localScale, hidden, Time.deltaTime * 5);
			var difficultyPosition = difficultySelect.transform.position;
			difficultyPosition.z = 2;
			difficultySelect.transform.position = difficultyPosition;
		}
		else if (step == 2){
			levelSelect.transform.localScale = Vector3.Lerp(levelSelect.transform.localScale, hidden, Time.deltaTime * 5);
			var levelPosition = levelSelect.transform.position;
			levelPosition.z = 2;
			levelSelect.transform.position = levelPosition;
			
			difficultySelect.transform.localScale = Vector3.Lerp(difficultySelect.transform.localScale, shown, Time.deltaTime * 5);
			var difficultyPosition = difficultySelect.transform.position;
			difficultyPosition.z = 0;
			difficultySelect.transform.position = difficultyPosition;
		}
		else if (step > 2){
			levelSelect.transform.localScale = Vector3.Lerp(levelSelect.transform.localScale, hidden, Time.deltaTime * 5);
			difficultySelect.transform.localScale = Vector3.Lerp(difficultySelect.transform.localScale, hidden, Time.deltaTime * 5);
			// This starts every frame while step is above 2, and Load's leaving flag lets only the
			// first call do any work.
			StartCoroutine(Load());
		}
	}
	
	public virtual IEnumerator  Load (){
		if (!leaving){
			leaving = true;
			for (var i = 0; i < worldButtons.Length; i++){
				if (worldButtons[i] != null){
					var button = worldButtons[i].GetComponent<RemixWorldButton>();
					if (button.selected){
						// Games are appended in worldButtons order, and each selected world adds
						// one boss candidate, one of which is picked at random below.
						for (var j = 0; j < button.games.Length; j++){
							loadGames = AddObject(loadGames, button.games[j]);
						}
						
						bossGames = AddObject(bossGames, button.bossGame);
					}
				}
			}
			
			if (loadGames.Length > 0){
				Master.currentWorld.basic.games = loadGames;
				Master.currentWorld.basic.bossGame = bossGames[Random.Range(0, bossGames.Length)];
				AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionIn);
				Instantiate(transition, new Vector3(0, 0, -9.5f), Quaternion.identity);
				yield return new WaitForSeconds(.7f);
				AudioManager.StopSong();
				yield return new WaitForSeconds(1);
				Master.hardMode = RemixManager.hardMode;
				Application.LoadLevel("MicroGameLauncher");
			}
			else{
				// With no games collected, leaving is cleared and step returns to 1 so the player
				// can choose again.
				leaving = false;
				step = 1;
				StartCoroutine(Camera.main.GetComponent<Master>().LaunchNotification("You must select at least one world!", NotificationType.tutorial));
			}
		}
	}
	
	public virtual void  StepChange ( float  amount  ){
		if (amount <= 0){
			step = (int)(step + amount);
		}
		else{
			step = (int)(step + amount);
		}
	}
	
	public virtual GameObject[]  AddObject ( GameObject[]  original  ,  GameObject  addition  ){
		// Returns a new array one longer with addition at the end and leaves the input untouched,
		// so 2 items in gives 3 out.
		var temp = new GameObject[original.Length + 1];
		for (var i = 0; i < original.Length; i++){
			temp[i] = original[i];
		}
		
		temp[temp.Length - 1] = addition;
		return temp;
	}
	
}
