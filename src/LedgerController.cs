/*
 * Drives the theater's ledger menu. Once the theater enters its Stats state, it slides a cover
 * open and shows a page. The player can then step through ten worlds and replay videos they have
 * unlocked. Update watches TheaterController.currentState and starts the RemoveCover or CloseCover
 * coroutines. ChangeSelection runs ReplaceCover, which hides the page behind a flip animation
 * while ChooseWorld and UpdateDisplay load the new world and lock buttons from PlayerPrefs flags.
 * VideoButtonPress starts RunVideo, which spawns a video object and dims the screen until that
 * object is gone. currentState, videoPlaying and songPlaying are static, so all code shares one
 * copy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LedgerController : MonoBehaviour
{
	[System.NonSerialized]
	public static LedgerState currentState;
	
	[HideInInspector]
	public Master controller;
	[HideInInspector]
	public TheaterController theaterController;
	[HideInInspector]
	public int currentSelection = 0;
	[HideInInspector]
	public World world;
	[HideInInspector]
	public string[] worldNames;
	/// <summary>
	/// VideoButtonPress reads "Dev1" to "Dev10" as indices 0 to 9, so this needs at least ten
	/// entries.
	/// </summary>
	public GameObject[] devVideos;

	public GameObject cover;
	public GameObject openingButton;
	public GameObject repriseButton;
	public GameObject entracteButton;
	public GameObject act2Button;
	public GameObject encore1Button;
	public GameObject encore2Button;
	public GameObject encore3Button;
	public GameObject encore4Button;
	
	[HideInInspector]
	private Sprite openingButtonOriginalSprite;
	[HideInInspector]
	private Sprite repriseButtonOriginalSprite;
	[HideInInspector]
	private Sprite entracteButtonOriginalSprite;
	[HideInInspector]
	private Sprite act2ButtonOriginalSprite;
	[HideInInspector]
	private Sprite encore1ButtonOriginalSprite;
	[HideInInspector]
	private Sprite encore2ButtonOriginalSprite;
	[HideInInspector]
	private Sprite encore3ButtonOriginalSprite;
	[HideInInspector]
	private Sprite encore4ButtonOriginalSprite;
	/// <summary>
	/// Shown on a locked button's subtext; EnableButton restores the sprite cached in Start.
	/// </summary>
	public Sprite lockedSprite;

	public Sprite[] worldSprites;
	public SpriteRenderer[] worldDisplays;

	public SpriteRenderer blackout;
	public SpriteRenderer border;
	public Sprite[] pageFlipSprites;
	public SpriteRenderer pageFlip;
	
	public StatPieces pieces;
	
	/// <summary>
	/// Seconds since Start; the ledger does not open until this passes 1.
	/// </summary>
	[HideInInspector]
	public float startTime;
	
	[System.NonSerialized]
	public static bool videoPlaying = false;
	[System.NonSerialized]
	public static bool songPlaying = false;
	
	public GameObject transition;
	
	/// <summary>
	/// Local x positions SwitchLocations gives the visible page (0) and the hidden pages (-100).
	/// </summary>
	[HideInInspector]
	public float onScreen;
	[HideInInspector]
	public float offScreen;
	
	[HideInInspector]
	public GameObject loadedText;
	
	/// <summary>
	/// Local x targets for the cover when fully open and closed; speed is units per second,
	/// lerpSpeed a fraction of the remaining gap per second.
	/// </summary>
	private const float openLocation = -2.4f;
	private const float closedLocation = 0f;
	private const float speed = 1.3f;
	private const float lerpSpeed = 1.3f;
	
	// Use this for initialization
	public void Start ()
	{
		// Cleared so no page-flip frame shows until ReplaceCover runs.
		pageFlip.sprite = null;
		
		// Caches each button's first child sprite before DisableButton can overwrite it with
		// lockedSprite, so EnableButton can restore it later.
		openingButtonOriginalSprite = ((SpriteRenderer)openingButton.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		repriseButtonOriginalSprite = ((SpriteRenderer)repriseButton.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		entracteButtonOriginalSprite = ((SpriteRenderer)entracteButton.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		act2ButtonOriginalSprite = ((SpriteRenderer)act2Button.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		encore1ButtonOriginalSprite = ((SpriteRenderer)encore1Button.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		encore2ButtonOriginalSprite = ((SpriteRenderer)encore2Button.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		encore3ButtonOriginalSprite = ((SpriteRenderer)encore3Button.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		encore4ButtonOriginalSprite = ((SpriteRenderer)encore4Button.transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).sprite;
		
		theaterController = (TheaterController)GameObject.FindGameObjectWithTag("Theater").GetComponent(typeof(TheaterController));
		
		// The order here sets which worldSprites entry each selection shows.
		worldNames = new string[] {"PackingPeanutFactory","Museum","GameDev","HighSchool","Neverland","Apartment","Movies","MothersHouse","Finale","PostShow"};
		
		onScreen = 0;
		offScreen = -100;
		
		videoPlaying = false;
		songPlaying = false;
		
		// The statics are reset here because they outlive the component between scene loads.
		currentState = LedgerState.Closed;
		
		// Must come before ChooseWorld, which reads controller.worlds.
		controller = (Master)Camera.main.GetComponent(typeof(Master));
		currentSelection = 0;
		ChooseWorld();
		UpdateDisplay(world.basic.worldNameVar);
		startTime = 0;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Counts elapsed time since Start, so the ledger waits at least one second before opening.
		startTime += Time.deltaTime;
		
		if (TheaterController.currentState == TheaterStatus.Stats && startTime > 1)
		{
			// Only a Closed ledger opens. Switching to FirstOpened at once keeps later frames from
			// starting a second RemoveCover while the first is still sliding.
			if (currentState == LedgerState.Closed)
			{
				// Requires the ledger's own world x to be within 1 unit of the origin.
				if (Mathf.Abs(transform.position.x) < 1.0f)
				{
					StartCoroutine(RemoveCover());
					currentState = LedgerState.FirstOpened;
				}
			}
		}
		else
		{
			// Any state other than Leaving is forced to Closed with no animation. Leaving starts
			// the slide back and is also replaced by Closed.
			if (currentState == LedgerState.Leaving) StartCoroutine(CloseCover());
			currentState = LedgerState.Closed;
		}

		// While no video exists, the blackout fades out at 1 alpha per second and the border
		// vanishes at once.
		if (loadedText == null)
		{
			Color tempColor = blackout.color;
			tempColor.a = Mathf.MoveTowards(blackout.color.a,0, Time.deltaTime);
			blackout.color = tempColor;
			
			Color tempColor2 = border.color;
			tempColor2.a = 0;
			border.color = tempColor2;
		}
		else
		{
			// While a video exists, this runs alongside the same steps in RunVideo, so the
			// blackout approaches 0.75 at up to twice the per-frame rate.
			Color tempColor = blackout.color;
			tempColor.a = Mathf.MoveTowards(blackout.color.a,0.75f, Time.deltaTime);
			blackout.color = tempColor;
			
			Color tempColor2 = border.color;
			tempColor2.a = Mathf.MoveTowards(border.color.a,1, Time.deltaTime * 8);
			border.color = tempColor2;
		}
	}
	
	/// <summary>
	/// Linear scan with the last match winning; if no world has the name, world keeps its previous
	/// value.
	/// </summary>
	public void ChooseWorld()
	{
		foreach (World temp in controller.worlds)
		{
			if (temp.basic.worldNameVar == worldNames[currentSelection]) world = temp;
		}
	}
	
	/// <summary>
	/// Moves the selection by change and wraps at both ends, then refreshes the page through the
	/// flip animation.
	/// </summary>
	public void ChangeSelection(int change)
	{
		currentSelection += change;
		// Wraps by resetting rather than modulo. With 10 names, 9+1 gives 0 and 0-1 gives 9, but
		// 5+7 also gives 0, not 2.
		if (currentSelection >= worldNames.Length) currentSelection = 0;
		else if (currentSelection < 0) currentSelection = worldNames.Length - 1;
		
		// Passes the current state, so ReplaceCover redraws the same page with the new world.
		StartCoroutine(ReplaceCover(currentState));
	}
	
	public void UpdateDisplay(string worldName)
	{
		// Every display shows the same sprite, chosen by currentSelection.
		for (int i = 0; i < worldDisplays.Length; i++)
		{
			worldDisplays[i].sprite = worldSprites[currentSelection];
		}
		
		// Unlocks all buttons first, so locks from the previous world don't carry over; the checks
		// below then relock some.
		EnableButton(openingButton,openingButtonOriginalSprite);
		EnableButton(entracteButton,entracteButtonOriginalSprite);
		EnableButton(repriseButton,repriseButtonOriginalSprite);
		EnableButton(encore1Button,encore1ButtonOriginalSprite);
		EnableButton(act2Button,act2ButtonOriginalSprite);
		EnableButton(encore2Button,encore2ButtonOriginalSprite);
		EnableButton(encore3Button,encore3ButtonOriginalSprite);
		EnableButton(encore4Button,encore4ButtonOriginalSprite);
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so unplayed content stays locked. Keys
		// are the world name plus a suffix, e.g. "Museum" gives "MuseumEnd2Played". This check
		// needs exactly 1; the ones below accept any value of 1 or more.
		if ((PlayerPrefs.GetInt(worldName + "PlayedOnce") != 1))
		{
			DisableButton(entracteButton);
		}
		if ((PlayerPrefs.GetInt(worldName + "FirstOpeningPlayed") < 1))
		{
			DisableButton(openingButton);
		}
		if ((PlayerPrefs.GetInt(worldName + "RegularOpeningPlayed") < 1))
		{
			DisableButton(repriseButton);
		}
		if ((PlayerPrefs.GetInt(worldName + "BeatEndPlayed") < 1))
		{
			DisableButton(act2Button);
		}
		if ((PlayerPrefs.GetInt(worldName + "End1Played") < 1))
		{
			DisableButton(encore1Button);
		}
		if ((PlayerPrefs.GetInt(worldName + "End2Played") < 1))
		{
			DisableButton(encore2Button);
		}
		if ((PlayerPrefs.GetInt(worldName + "End3Played") < 1))
		{
			DisableButton(encore3Button);
		}
		if ((PlayerPrefs.GetInt(worldName + "End4Played") < 1))
		{
			DisableButton(encore4Button);
		}
	}
	
	/// <summary>
	/// Locks a button by blocking its TheaterSongLoader, swapping its subtext to lockedSprite and
	/// tinting it red.
	/// </summary>
	public void DisableButton(GameObject button)
	{
		((TheaterSongLoader)button.GetComponent(typeof(TheaterSongLoader))).allowed = false;
		((SpriteRenderer)((ButtonRectangle)button.GetComponent(typeof(ButtonRectangle))).subText.GetComponent(typeof(SpriteRenderer))).sprite = lockedSprite;
		((SpriteRenderer)button.GetComponent(typeof(SpriteRenderer))).color = new Color(0.8f, 0.2f, 0.2f, 1);
	}
	
	/// <summary>
	/// Reverses DisableButton: allows the loader, restores the cached sprite and tints the button
	/// blue.
	/// </summary>
	public void EnableButton(GameObject button, Sprite sprite)
	{
		((TheaterSongLoader)button.GetComponent(typeof(TheaterSongLoader))).allowed = true;
		((SpriteRenderer)((ButtonRectangle)button.GetComponent(typeof(ButtonRectangle))).subText.GetComponent(typeof(SpriteRenderer))).sprite = sprite;
		((SpriteRenderer)button.GetComponent(typeof(SpriteRenderer))).color = new Color(0.324f, 0.6f, 0.78f, 1);
	}
	
	/// <summary>
	/// Maps a button id to a video prefab. Unknown ids do nothing.
	/// </summary>
	public void VideoButtonPress(string which)
	{
		if (!videoPlaying)
		{
			switch (which)
			{
				case "Opening":
					StartCoroutine(RunVideo(world.text.firstOpening));
					break;
				case "Reprise":
					StartCoroutine(RunVideo(world.text.regularOpening));
					break;
				case "Entracte":
					// The same button does two things. When songPlaying is set, it restarts the
					// world's first music track; otherwise it hands playback back to the theater.
					// Neither branch changes songPlaying.
					if (songPlaying)
					{
						StartCoroutine(AudioManager.StopAll(0));
						AudioManager.PlaySound(world.audio.music[0]);
					}
					else
					{
						StartCoroutine(AudioManager.StopAll(0));
						theaterController.PlayAudio();
					}
					break;
				case "Fin":
					StartCoroutine(RunVideo(world.text.beatEnd));
					break;
				case "1":
					StartCoroutine(RunVideo(world.text.end1));
					break;
				case "2":
					StartCoroutine(RunVideo(world.text.end2));
					break;
				case "3":
					StartCoroutine(RunVideo(world.text.end3));
					break;
				case "4":
					StartCoroutine(RunVideo(world.text.end4));
					break;
				// Dev videos are fixed in the inspector and do not depend on the selected world.
				case "Dev1":
					StartCoroutine(RunVideo(devVideos[0]));
					break;
				case "Dev2":
					StartCoroutine(RunVideo(devVideos[1]));
					break;
				case "Dev3":
					StartCoroutine(RunVideo(devVideos[2]));
					break;
				case "Dev4":
					StartCoroutine(RunVideo(devVideos[3]));
					break;
				case "Dev5":
					StartCoroutine(RunVideo(devVideos[4]));
					break;
				case "Dev6":
					StartCoroutine(RunVideo(devVideos[5]));
					break;
				case "Dev7":
					StartCoroutine(RunVideo(devVideos[6]));
					break;
				case "Dev8":
					StartCoroutine(RunVideo(devVideos[7]));
					break;
				case "Dev9":
					StartCoroutine(RunVideo(devVideos[8]));
					break;
				case "Dev10":
					StartCoroutine(RunVideo(devVideos[9]));
					break;
			}
		}
	}
	
	/// <summary>
	/// Spawns a copy of the given prefab and holds the screen dimmed until that copy is destroyed.
	/// It then restores theater audio and fades the blackout away.
	/// </summary>
	public IEnumerator RunVideo(GameObject text)
	{
		songPlaying = false;
		videoPlaying = true;
		// The loop below ends only when this instance is destroyed, since Unity compares destroyed
		// objects equal to null.
		loadedText = Instantiate(text);
		
		StartCoroutine(AudioManager.StopAll(0));
		
		while (loadedText != null)
		{
			Color tempColor = blackout.color;
			tempColor.a = Mathf.MoveTowards(blackout.color.a,0.75f, Time.deltaTime);
			blackout.color = tempColor;
			
			Color tempColor2 = border.color;
			tempColor2.a = Mathf.MoveTowards(border.color.a,1, Time.deltaTime * 8);
			border.color = tempColor2;
			
			yield return null;
		}

		// The video has ended, so the theater's audio starts again.
		StartCoroutine(AudioManager.StopAll(0));
		theaterController.PlayAudio();
		
		Color tempColor3 = border.color;
		tempColor3.a = 0;
		border.color = tempColor3;
		
		// Waits one more frame before clearing videoPlaying, so a press in the closing frame is
		// still ignored.
		yield return typeof(WaitForEndOfFrame);
		
		videoPlaying = false;
		
		// MoveTowards lands exactly on 0, so this comparison ends the loop.
		while (blackout.color.a != 0)
		{
			Color tempColor = blackout.color;
			tempColor.a = Mathf.MoveTowards(blackout.color.a,0, Time.deltaTime);
			blackout.color = tempColor;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// The Menu, Worlds and DevRequests states put one page at onScreen and the other two at
	/// offScreen. The remaining states leave every page where it is.
	/// </summary>
	public void SwitchLocations(LedgerState choice)
	{
		switch (choice)
		{
			case LedgerState.Closed:
				break;
			case LedgerState.FirstOpened:
				break;
			case LedgerState.Transition:
				break;
			case LedgerState.Menu:
				Vector3 tempVector = pieces.menu.transform.localPosition;
				tempVector.x = onScreen;
				pieces.menu.transform.localPosition = tempVector;
				
				Vector3 tempVector2 = pieces.worlds.transform.localPosition;
				tempVector2.x = offScreen;
				pieces.worlds.transform.localPosition = tempVector2;
				
				Vector3 tempVector3 = pieces.devRequests.transform.localPosition;
				tempVector3.x = offScreen;
				pieces.devRequests.transform.localPosition = tempVector3;
				break;
			case LedgerState.Worlds:
				Vector3 tempVector4 = pieces.menu.transform.localPosition;
				tempVector4.x = offScreen;
				pieces.menu.transform.localPosition = tempVector4;
				
				Vector3 tempVector5 = pieces.worlds.transform.localPosition;
				tempVector5.x = onScreen;
				pieces.worlds.transform.localPosition = tempVector5;
				
				Vector3 tempVector6 = pieces.devRequests.transform.localPosition;
				tempVector6.x = offScreen;
				pieces.devRequests.transform.localPosition = tempVector6;
				break;
			case LedgerState.DevRequests:
				Vector3 tempVector7 = pieces.menu.transform.localPosition;
				tempVector7.x = offScreen;
				pieces.menu.transform.localPosition = tempVector7;
				
				Vector3 tempVector8 = pieces.worlds.transform.localPosition;
				tempVector8.x = offScreen;
				pieces.worlds.transform.localPosition = tempVector8;
				
				Vector3 tempVector9 = pieces.devRequests.transform.localPosition;
				tempVector9.x = onScreen;
				pieces.devRequests.transform.localPosition = tempVector9;
				break;
			case LedgerState.Leaving:
				break;
		}
	}
	
	/// <summary>
	/// Waits half a second, shows the menu page, then slides the cover open.
	/// </summary>
	public IEnumerator RemoveCover()
	{	
		yield return new WaitForSeconds(0.5f);
		
		SwitchLocations(LedgerState.Menu);
		
		// Each frame combines a fixed step with an easing Lerp. At 60 fps (dt≈0.0167) from x=0,
		// MoveTowards gives -0.0217. The Lerp then closes about 2.17% of the remaining 2.378,
		// reaching about -0.073. The slide stops early if the theater leaves Stats.
		while(Mathf.Abs(cover.transform.localPosition.x - openLocation) > 0.01f && TheaterController.currentState == TheaterStatus.Stats)
		{
			Vector3 tempVector = cover.transform.localPosition;
			tempVector.x = Mathf.MoveTowards(cover.transform.localPosition.x, openLocation, Time.deltaTime * speed);
			cover.transform.localPosition = tempVector;
			
			Vector3 tempVector2 = cover.transform.localPosition;
			tempVector2.x = Mathf.Lerp(cover.transform.localPosition.x, openLocation, Time.deltaTime * lerpSpeed);
			cover.transform.localPosition = tempVector2;
			
			yield return null;
		}
		
		// Set to Menu even if the slide was cut short.
		currentState = LedgerState.Menu;
	}
	
	/// <summary>
	/// Plays page-flip frames 0 to 8, swaps state, page and world while the flip covers the ledger,
	/// then plays frames 7 to 0. pageFlipSprites needs at least nine entries.
	/// </summary>
	public IEnumerator ReplaceCover(LedgerState newState)
	{
		float waitSpeed = 0.01f;
	
		// Each WaitForSeconds(0.01) lasts at least one frame, so the flip's speed follows the
		// frame rate.
		pageFlip.sprite = pageFlipSprites[0];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[1];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[2];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[3];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[4];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[5];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[6];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[7];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[8];
		yield return new WaitForSeconds(waitSpeed);
		
		// Everything changes here, while frame 8 hides the page, so the swap itself is never seen.
		currentState = newState;
		
		SwitchLocations(currentState);
		
		ChooseWorld();
		UpdateDisplay(world.basic.worldNameVar);
		
		while (Master.notifying) yield return null;
		
		// Holds the covered page while Master.notifying is set, then waits 0.03 seconds more
		// before the page flips back.
		yield return new WaitForSeconds(0.03f);
		
		pageFlip.sprite = pageFlipSprites[7];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[6];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[5];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[4];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[3];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[2];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[1];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = pageFlipSprites[0];
		yield return new WaitForSeconds(waitSpeed);
		pageFlip.sprite = null;
	}
	
	/// <summary>
	/// Mirrors RemoveCover's slide toward closedLocation. It stops once the theater is back in
	/// Stats, so a reopening takes over.
	/// </summary>
	public IEnumerator CloseCover()
	{
		while(Mathf.Abs(cover.transform.localPosition.x - closedLocation) > 0.01f && TheaterController.currentState != TheaterStatus.Stats)
		{
			Vector3 tempVector = cover.transform.localPosition;
			tempVector.x = Mathf.MoveTowards(cover.transform.localPosition.x, closedLocation, Time.deltaTime * speed);
			cover.transform.localPosition = tempVector;
			
			Vector3 tempVector2 = cover.transform.localPosition;
			tempVector2.x = Mathf.Lerp(cover.transform.localPosition.x, closedLocation, Time.deltaTime * lerpSpeed);
			cover.transform.localPosition = tempVector2;
			
			yield return null;
		}
	}
}
