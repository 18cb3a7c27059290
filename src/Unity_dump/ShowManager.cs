/*
 * Runs a timed stage show that follows the music clock. Start saves each scene's original colors,
 * picks the opening prefabs and the performance or rehearsal clips, then starts the Show
 * coroutine. Each frame, Update copies the music position into the static currentMusicLocation,
 * keeps both vocal tracks in step with the music, fades between them according to the static good
 * flag, and eases the theater toward currentTheaterPosition. Show waits on currentMusicLocation to
 * start and end each scene, and StartScene and EndScene run ShowObjectManager coroutines on that
 * scene's objects.
 */
using System.Collections;
using UnityEngine;

public class ShowManager : MonoBehaviour
{
	public Scene[] scenes;
	
	public AudioSource musicSpeaker;
	public AudioSource vocalSpeakerGood;
	public AudioSource vocalSpeakerBad;
	
	public AudioClip performanceMusic;
	public AudioClip rehearsalMusic;
	public AudioClip vocalsSuccess;
	public AudioClip vocalsFailurePerformance;
	public AudioClip vocalsFailureRehearsal;
	
	public GameObject theater;
	[HideInInspector]
	public Vector3 currentTheaterPosition;
	[HideInInspector]
	public float currentTheaterSpeed;
	[HideInInspector]
	public float[] scores;
	
	public ShowTheaterManager theaterLights;
	public ShowCurtains curtains;
	public TheShowResultsScreen results;
	
	/// <summary>
	/// Static and public; Update reads it every frame to pick which vocal track fades in.
	/// </summary>
	public static bool good;
	public static float currentMusicLocation;
	
	[HideInInspector]
	public GameObject[] possibleOpenings;
	
	public AudioClip endSound;
	
	public GameObject openingText;
	
	public void Start ()
	{
		good = true;
		
		scores = new float[10];
		currentTheaterPosition = Vector3.zero;
		currentMusicLocation = 0;
		
		for (int i = 0; i < scenes.Length; i++)
		{
			// The colors are saved before any scene recolors its objects, with one entry for each
			// colorChangeObjects element.
			scenes[i].effects.originalColor = new Color[scenes[i].effects.colorChangeObjects.Length];
			
			for (int j = 0; j < scenes[i].effects.originalColor.Length; j++)
			{
				scenes[i].effects.originalColor[j] = scenes[i].effects.colorChangeObjects[j].color;
			}
			
			// Scenes are scanned in order, and each scene whose BeatEndPlayed flag is 1 overwrites
			// possibleOpenings, so the last such scene in the array supplies the openings. If no
			// scene qualifies, the field keeps whatever it already held.
			if (PlayerPrefs.GetInt(scenes[i].gameName + "BeatEndPlayed") == 1)
			{
				if (Master.allowShow)
					possibleOpenings = scenes[i].showOpenings;
				else
					possibleOpenings = scenes[i].rehearsalOpenings;
			}
		}
		
		// Sets the correct sounds for the music, yay!
		if (Master.allowShow)
		{
			musicSpeaker.clip = performanceMusic;
			vocalSpeakerGood.clip = vocalsSuccess;
			vocalSpeakerBad.clip = vocalsFailurePerformance;
		}
		else
		{
			musicSpeaker.clip = rehearsalMusic;
			vocalSpeakerGood.clip = vocalsSuccess;
			vocalSpeakerBad.clip = vocalsFailureRehearsal;
		}
		
		StartCoroutine(Show());
	}
	
	public void Update () 
	{
		currentMusicLocation = musicSpeaker.time;
		
		// A vocal track is snapped back only when it drifts more than 0.1 s from the music. For
		// example, vocals at 12.25 against music at 12.10 are reset, while vocals at 12.15 are
		// left alone.
		if (Mathf.Abs(vocalSpeakerBad.time - musicSpeaker.time) > 0.1f)
			vocalSpeakerBad.time = musicSpeaker.time;
		if (Mathf.Abs(vocalSpeakerGood.time - musicSpeaker.time) > 0.1f)
			vocalSpeakerGood.time = musicSpeaker.time;
		
		// Holding F runs game time and all three tracks at 40x together, so the music clock and
		// the scene timings in Show stay in step.
		if (Input.GetKey("f"))
		{
			musicSpeaker.pitch = 40;
			vocalSpeakerBad.pitch = 40;
			vocalSpeakerGood.pitch = 40;
			Time.timeScale = 40;
		}
		else
		{
			musicSpeaker.pitch = 1;
			vocalSpeakerBad.pitch = 1;
			vocalSpeakerGood.pitch = 1;
			Time.timeScale = 1;
		}
		
		// Fades the vocal tracks depending on if you did well
		if (PlayerPrefs.GetInt("Music") == 1)
		{
			musicSpeaker.volume = 1;
			
			// Fade rates are per second: the rising track moves at 4.5 and the falling one at 4,
			// so a full swap takes about 0.22 s up and 0.25 s down.
			if (good)
			{
				vocalSpeakerGood.volume = Mathf.MoveTowards(vocalSpeakerGood.volume, 1, Time.deltaTime * 4.5f);
				vocalSpeakerBad.volume = Mathf.MoveTowards(vocalSpeakerBad.volume, 0, Time.deltaTime * 4f);
			}
			else
			{
				vocalSpeakerGood.volume = Mathf.MoveTowards(vocalSpeakerGood.volume, 0, Time.deltaTime * 4);
				vocalSpeakerBad.volume = Mathf.MoveTowards(vocalSpeakerBad.volume, 1, Time.deltaTime * 4.5f);
			}
		}
		else
		{
			musicSpeaker.volume = 0;
			vocalSpeakerGood.volume = 0;
			vocalSpeakerBad.volume = 0;
		}
		
		// StartScene and the end of Show set the target and the speed, and the theater stops
		// moving once it reaches the target.
		theater.transform.position = Vector3.MoveTowards(theater.transform.position, currentTheaterPosition, Time.deltaTime * currentTheaterSpeed);
	}
	
	public IEnumerator Show()
	{
		yield return new WaitForSeconds(0.35f);
		
		StartCoroutine(theaterLights.StartOfShow());
		
		// If no prefab is instantiated, openingText keeps the object assigned in the inspector,
		// and the wait below reads that object's TextManager.
		if (possibleOpenings.Length > 0)
			openingText = Instantiate(possibleOpenings[Random.Range(0, possibleOpenings.Length)]);
			
		while (!openingText.GetComponent<TextManager>().finished)
		{
			yield return null;
		}
		
		// The dimming coroutine is started again after the opening text finishes, and it starts
		// from whatever brightness the chairs have at that moment.
		StartCoroutine(theaterLights.StartOfShow());
		musicSpeaker.Play();
		vocalSpeakerBad.Play();
		vocalSpeakerGood.Play();
		
		for (int i = 0; i < scenes.Length; i++)
		{			
			// Each scene's window is set by info.gameStartTime and info.gameEndTime, compared
			// against the music position that Update copies. A wait whose time has already passed
			// ends at once, so scenes take effect in array order.
			while (currentMusicLocation < scenes[i].info.gameStartTime)
			{
				yield return null;
			}
			
			if (i == 5)
				curtains.Open();
			
			// The first scene whose BeatEndPlayed flag is not 1 ends the show there. The end sound
			// plays and the audio stops, that scene is neither started nor ended, and every later
			// scene is skipped.
			if (PlayerPrefs.GetInt(scenes[i].gameName + "BeatEndPlayed") != 1)
			{
				StartCoroutine(EndSong());
				break;
			}
			else
				StartScene(scenes[i]);
				
			while (currentMusicLocation < scenes[i].info.gameEndTime)
			{
				yield return null;
			}
			
			if (i == 4)
				curtains.CloseMid();
				
			EndScene(scenes[i]);
		}
		
		// Sends the theater back to the origin at 20 units per second before the closing sequence
		// runs.
		currentTheaterSpeed = 20;
		currentTheaterPosition = Vector3.zero;
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(EndShow());
	}
	
	public IEnumerator EndShow()
	{
		curtains.Close();
		StartCoroutine(theaterLights.EndOfShow());
		
		AudioManager.StopSong();
		
		yield return new WaitForSeconds(3);
		
		// The scores appear after the 3 s wait, once the curtains and the lights have had time to
		// change.
		StartCoroutine(results.DisplayScores(scores));
	}
	
	public IEnumerator EndSong()
	{
		AudioManager.PlaySound(endSound);
		yield return new WaitForSeconds(0.2f);
		musicSpeaker.Stop();
		vocalSpeakerBad.Stop();
		vocalSpeakerGood.Stop();
	}
	
	public IEnumerator Test()
	{
		int marker = 0;
		
		// Each Space press starts scenes[marker] and ends the scene before it, moving on by one
		// scene per press.
		while (true)
		{
			if (Input.GetKeyDown("space"))
			{
				StartScene(scenes[marker]);
				if (marker > 0)
					EndScene(scenes[marker-1]);
				marker++;
			}
			yield return null;
		}
	}
	
	public void StartScene(Scene scene)
	{
		int i = 0;
		
		currentTheaterPosition = scene.info.theaterLocation;
		currentTheaterSpeed = scene.info.theaterMovementSpeed;
		
		// Shows the moving pieces
		for (i = 0; i < scene.effects.movingObjects.Length; i++)
		{
			if (scene.effects.movingObjects[i].GetComponent<ShowObjectManager>() != null)
				StartCoroutine(scene.effects.movingObjects[i].GetComponent<ShowObjectManager>().Show());
		}
		
		// Changes the color of the colored pieces
		for (i = 0; i < scene.effects.colorChangeObjects.Length; i++)
		{
			if (scene.effects.colorChangeObjects[i].GetComponent<ShowObjectManager>() != null)
				StartCoroutine(scene.effects.colorChangeObjects[i].GetComponent<ShowObjectManager>().ChangeColor(scene.effects.newColor[i]));
		}
	}
	
	public void EndScene(Scene scene)
	{
		// Only the moving pieces are hidden. Recolored pieces keep the scene's color because
		// originalColor is not applied here.
		int i = 0;
		
		// Hides the moving pieces
		for (i = 0; i < scene.effects.movingObjects.Length; i++)
		{
			if (scene.effects.movingObjects[i].GetComponent<ShowObjectManager>() != null)
				StartCoroutine(scene.effects.movingObjects[i].GetComponent<ShowObjectManager>().Hide());
		}
	}
}
