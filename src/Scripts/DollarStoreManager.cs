/*
 * Runs a shop screen where songs are played or bought, plus a hidden cheat-code screen that the
 * Space key toggles. The static currentState drives everything. Each frame, Update eases music
 * volumes, screen positions and overlay alpha toward targets picked by the state, while coroutines
 * switch states and animate the letters and the character. Clicking a song sets Active until the
 * spawned song or purchase prefab destroys itself, then returns to Clear. Typed letters build a
 * code of at most fifteen characters, and SubmitCheat checks it against fixed codes and
 * PlayerPrefs flags.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class DollarStoreManager : MonoBehaviour
{
	public AudioSource cheatMusic;
	public AudioSource dollarMusic;
	/// <summary>
	/// Static, so it is shared by every instance. Start resets it to Clear; apart from Start, only
	/// the coroutines below change it.
	/// </summary>
	[NonSerialized]
	public static DollarStoreStatus currentState;
	public DollarSong[] dollarSongs;
	public SpriteRenderer blackout;
	public SpriteRenderer border;
	public GameObject mainScreen;
	public GameObject cheatScreenButtons;
	[HideInInspector]
	public GameObject loadedObject;
	[HideInInspector]
	public bool curtain;
	public TextMesh[] letters;
	public TextMesh[] letterHighlights1;
	public TextMesh[] letterHighlights2;
	public TextMesh[] letterHighlights3;
	[HideInInspector]
	public float smallScale;
	[HideInInspector]
	public float normalScale;
	[HideInInspector]
	public float largeScale;
	[HideInInspector]
	public string[] letterValues;
	public TextMesh[] cheatCodeDisplaysHorizontal;
	public TextMesh[] cheatCodeDisplaysVertical;
	public SpriteRenderer cheatFlash;
	[HideInInspector]
	public string currentCheatCode;
	public SpriteRenderer character;
	public SpriteRenderer characterMouth;
	public SpriteRenderer hole;
	public Sprite[] holeSprites;
	public SpriteRenderer bottom;
	[HideInInspector]
	public float characterTop;
	[HideInInspector]
	public float characterBottom;
	public AudioClip[] cheatFailSounds;
	public AudioClip[] cheatSuccessSounds;
	
	public AudioClip[] jalmeraGoodbyeSounds;
	public AudioClip[] jalmeraThanksSounds;
	public AudioClip[] jalmeraWelcomeSounds;
	public AudioClip[] jalmeraBuyThatSounds;
	public AudioClip[] jalmeraTalkSounds;
	public WelveraTalk jalmera;
	
	/// <summary>
	/// Allocates letterValues before HideCheatMenu fills it. When the Music pref is 1, both tracks
	/// start together with the cheat track muted, so Update can crossfade by volume alone;
	/// otherwise neither track plays.
	/// </summary>
	public void Start ()
	{
		letterValues = new string[letters.Length];
		currentState = DollarStoreStatus.Clear;
		// Needs at least one letter; an empty letters array throws here.
		normalScale = letters [0].transform.localScale.x;
		smallScale = 0.7f * normalScale;
		largeScale = 1.5f * normalScale;
		currentCheatCode = string.Empty;
		characterTop = -1.62f;
		characterBottom = -11;
		hole.sprite = null;
		currentCheatCode = string.Empty;
		RefreshIcons ();
		UpdateCheatDisplays ();
		StartCoroutine (ShowCharacter ());
		HideCheatMenu ();
		if (PlayerPrefs.GetInt ("Music") == 1) {
			dollarMusic.Play ();
			cheatMusic.Play ();
			dollarMusic.volume = 1;
			cheatMusic.volume = 0;
		}
		jalmera.Talk (jalmeraWelcomeSounds);
	}
	
	public void Leave ()
	{
		jalmera.Talk (jalmeraGoodbyeSounds);
	}
	
	public void Talk ()
	{
		// Talks only in Clear, so it never talks over an open song, purchase screen or cheat
		// reveal.
		if (currentState == DollarStoreStatus.Clear)
			jalmera.Talk (jalmeraTalkSounds);
	}	
	
	public void Update ()
	{
		// Any state other than Clear, including Active and Between, starts LeaveCheatMenu. That
		// coroutine only animates from CheatMenu, but it always clears the typed code.
		if (Input.GetKeyDown (KeyCode.Space)) {
			if (currentState == DollarStoreStatus.Clear) {
				StartCoroutine (GoToCheatMenu ());
			} else {
				StartCoroutine (LeaveCheatMenu ());
			}
		}
		// Speeds are per second because they scale by deltaTime. The music crossfade at speed 2
		// takes half a second from 0 to 1, the blackout fades at 1 alpha per second, and the
		// border at 8.
		switch (currentState) {
		case DollarStoreStatus.Clear:
			dollarMusic.volume = Mathf.MoveTowards (dollarMusic.volume, 1, Time.deltaTime * 2);
			cheatMusic.volume = Mathf.MoveTowards (cheatMusic.volume, 0, Time.deltaTime * 2);
			mainScreen.transform.localPosition = Vector3.MoveTowards (mainScreen.transform.localPosition, Vector3.zero, Time.deltaTime * 4);
			Vector3 tempPosition = cheatScreenButtons.transform.position;
			// The cheat buttons are parked at x and y 10, off to the side, in every state except
			// CheatMenu, where they move to 0 at 25 units per second.
			tempPosition.y = Mathf.MoveTowards (cheatScreenButtons.transform.position.y, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempPosition;
			tempPosition = cheatScreenButtons.transform.position;
			tempPosition.x = Mathf.MoveTowards (cheatScreenButtons.transform.position.x, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempPosition;
			float tempAlpha = Mathf.MoveTowards (blackout.color.a, 0, Time.deltaTime);
			Color tempColor = blackout.color;
			tempColor.a = tempAlpha;
			blackout.color = tempColor;
			tempAlpha = Mathf.MoveTowards (border.color.a, 0, Time.deltaTime * 8);
			tempColor = border.color;
			tempColor.a = tempAlpha;
			border.color = tempColor;
			break;
		case DollarStoreStatus.Leaving:
			mainScreen.transform.localPosition = Vector3.MoveTowards (mainScreen.transform.localPosition, Vector3.zero, Time.deltaTime * 4);
			Vector3 tempPos = cheatScreenButtons.transform.position;
			tempPos.y = Mathf.MoveTowards (cheatScreenButtons.transform.position.y, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempPos;
			tempPos = cheatScreenButtons.transform.position;
			tempPos.x = Mathf.MoveTowards (cheatScreenButtons.transform.position.x, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempPos;
			break;
		case DollarStoreStatus.Active:
			// Both tracks are forced silent every frame, so the loaded song or purchase screen is
			// heard alone.
			dollarMusic.volume = 0;
			cheatMusic.volume = 0;
			mainScreen.transform.localPosition = Vector3.MoveTowards (mainScreen.transform.localPosition, Vector3.zero, Time.deltaTime * 4);
			Vector3 tempIPos = cheatScreenButtons.transform.position;
			tempIPos.y = Mathf.MoveTowards (cheatScreenButtons.transform.position.y, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempIPos;
			tempIPos = cheatScreenButtons.transform.position;
			tempIPos.x = Mathf.MoveTowards (cheatScreenButtons.transform.position.x, 10, Time.deltaTime * 25);
			cheatScreenButtons.transform.position = tempIPos;
			// Only an owned song dims the blackout to 0.75 and raises the border; a purchase
			// screen leaves both as they were.
			if (curtain) {
				Color tempIColor = blackout.color;
				tempIColor.a = Mathf.MoveTowards (blackout.color.a, 0.75f, Time.deltaTime);
				blackout.color = tempIColor;
				tempAlpha = Mathf.MoveTowards (border.color.a, 1, Time.deltaTime * 8);
				tempColor = border.color;
				tempColor.a = tempAlpha;
				border.color = tempColor;
			}
			break;
		case DollarStoreStatus.Between:
			// Between and CheatMenu slide the main screen down to y -2.3 at 4 units per second;
			// the other states bring it back to zero.
			mainScreen.transform.localPosition = Vector3.MoveTowards (mainScreen.transform.localPosition, new Vector3 (0, -2.3f, 0), Time.deltaTime * 4);
			float tempBY = Mathf.MoveTowards (cheatScreenButtons.transform.position.y, 10, Time.deltaTime * 25);
			Vector3 tempBPos = cheatScreenButtons.transform.position;
			tempBPos.y = tempBY;
			cheatScreenButtons.transform.position = tempBPos;
			float tempBX = Mathf.MoveTowards (cheatScreenButtons.transform.position.x, 10, Time.deltaTime * 25);
			tempBPos = cheatScreenButtons.transform.position;
			tempBPos.x = tempBX;
			cheatScreenButtons.transform.position = tempBPos;
			float tempBAlpha = Mathf.MoveTowards (blackout.color.a, 0, Time.deltaTime);
			Color tempBColor = blackout.color;
			tempBColor.a = tempBAlpha;
			blackout.color = tempBColor;
			tempAlpha = Mathf.MoveTowards (border.color.a, 0, Time.deltaTime * 8);
			tempColor = border.color;
			tempColor.a = tempAlpha;
			border.color = tempColor;
			break;
		case DollarStoreStatus.CheatMenu:
			dollarMusic.volume = Mathf.MoveTowards (dollarMusic.volume, 0, Time.deltaTime * 2);
			cheatMusic.volume = Mathf.MoveTowards (cheatMusic.volume, 1, Time.deltaTime * 2);
			mainScreen.transform.localPosition = Vector3.MoveTowards (mainScreen.transform.localPosition, new Vector3 (0, -2.3f, 0), Time.deltaTime * 4);
			tempBY = Mathf.MoveTowards (cheatScreenButtons.transform.position.y, 0, Time.deltaTime * 25);
			tempBPos = cheatScreenButtons.transform.position;
			tempBPos.y = tempBY;
			cheatScreenButtons.transform.position = tempBPos;
			tempBX = Mathf.MoveTowards (cheatScreenButtons.transform.position.x, 0, Time.deltaTime * 25);
			tempBPos = cheatScreenButtons.transform.position;
			tempBPos.x = tempBX;
			cheatScreenButtons.transform.position = tempBPos;
			tempBAlpha = Mathf.MoveTowards (blackout.color.a, 0, Time.deltaTime);
			tempBColor = blackout.color;
			tempBColor.a = tempBAlpha;
			blackout.color = tempBColor;
			tempAlpha = Mathf.MoveTowards (border.color.a, 0, Time.deltaTime * 8);
			tempColor = border.color;
			tempColor.a = tempAlpha;
			border.color = tempColor;
			break;
		}
	}
	
	/// <summary>
	/// Acts only from Clear, so clicks while a screen is open are ignored. As an iterator, it does
	/// nothing unless started with StartCoroutine.
	/// </summary>
	public IEnumerator ClickDollarSong (int which)
	{
		if (currentState == DollarStoreStatus.Clear) {
			currentState = DollarStoreStatus.Active;
			// When all six listed paid songs are owned, the Spendy flag is set as well. This is
			// checked on each click, before the chosen song's own flag is read.
			if (PlayerPrefs.GetInt ("PaidSongOneUnlocked") == 1 && PlayerPrefs.GetInt ("PaidSongTwoUnlocked") == 1 && PlayerPrefs.GetInt ("PaidSongAdultSwimUnlocked") == 1 && PlayerPrefs.GetInt ("PaidSongReviewUnlocked") == 1 && PlayerPrefs.GetInt ("PaidSongFanUnlocked") == 1 && PlayerPrefs.GetInt ("PaidSongCastUnlocked") == 1) {
				PlayerPrefs.SetInt ("PaidSongSpendyUnlocked", 1);
			}
			// dollarSongVariable names a PlayerPrefs int key, and 1 means owned.
			if (PlayerPrefs.GetInt (dollarSongs [which].dollarSongVariable) == 1) {
				loadedObject = Instantiate (dollarSongs [which].song) as GameObject;
				curtain = true;
			} else {
				jalmera.Talk (jalmeraBuyThatSounds);
				loadedObject = Instantiate (dollarSongs [which].purchaseScreenPrefab) as GameObject;
				curtain = false;
			}
			// Unity's overloaded null check turns true once the instance is destroyed, so this
			// waits for the prefab to remove itself.
			while (loadedObject != null) {
				yield return null;
			}
			RefreshIcons ();
			// Thanks plays only when a purchase screen was shown and the song's flag now reads 1.
			if (!curtain && PlayerPrefs.GetInt (dollarSongs [which].dollarSongVariable) == 1) {
				jalmera.Talk (jalmeraThanksSounds);
			}
			currentState = DollarStoreStatus.Clear;
		}
	}
	
	public void Bought ()
	{
		jalmera.Talk (jalmeraThanksSounds);
	}

	/// <summary>
	/// Holds Between while letters appear one every 0.03 s, so 20 letters take about 0.6 s before
	/// CheatMenu, and typing is accepted.
	/// </summary>
	public IEnumerator GoToCheatMenu ()
	{
		if (currentState == DollarStoreStatus.Clear) {
			StartCoroutine (HideCharacter ());
			currentState = DollarStoreStatus.Between;
			for (int i = 0; i < letters.Length; i++) {
				StartCoroutine (ShowLetter (i));
				yield return new WaitForSeconds (0.03f);
			}
			currentState = DollarStoreStatus.CheatMenu;
		}
	}

	public IEnumerator LeaveCheatMenu ()
	{
		// Runs before the state check, so Space pressed in any non-Clear state still wipes the
		// typed code.
		currentCheatCode = string.Empty;
		UpdateCheatDisplays ();
		if (currentState == DollarStoreStatus.CheatMenu) {
			currentState = DollarStoreStatus.Between;
			for (int i = 0; i < letters.Length; i++) {
				StartCoroutine (HideLetter (i));
				// With 30 letters, the state returns to Clear at index 18, while the last 11
				// letters are still being started and shrinking. ShowCharacter begins only after
				// the final wait.
				if (i == letters.Length - 12) {
					currentState = DollarStoreStatus.Clear;
				}
				yield return new WaitForSeconds (0.03f);
			}
			StartCoroutine (ShowCharacter ());
		}
	}

	/// <summary>
	/// Opens the hole by stepping holeSprites forward every 0.04 s, drops the character to
	/// characterBottom at 20 units per second, hides it, then closes the hole in reverse. The
	/// bottom sprite is visible only during the drop; from -1.62 to -11 takes about 0.47 s.
	/// </summary>
	public IEnumerator HideCharacter ()
	{
		Color color = bottom.color;
		color.a = 0;
		bottom.color = color;
		Vector3 tempPos = character.transform.position;
		tempPos.y = characterTop;
		character.transform.position = tempPos;
		for (int i = 0; i < holeSprites.Length; i++) {
			hole.sprite = holeSprites[i];
			yield return new WaitForSeconds (0.04f);
		}
		color = bottom.color;
		color.a = 1;
		bottom.color = color;
		// MoveTowards clamps at the target, so the loop ends once the character is within 0.05.
		while (Mathf.Abs(character.transform.position.y - characterBottom) > 0.05f) {
			tempPos = character.transform.position;
			tempPos.y = Mathf.MoveTowards (character.transform.position.y, characterBottom, Time.deltaTime * 20);
			character.transform.position = tempPos;
			yield return null;
		}
		color = character.color;
		color.a = 0;
		character.color = color;
		color = characterMouth.color;
		color.a = 0;
		characterMouth.color = color;
		color = bottom.color;
		color.a = 0;
		bottom.color = color;
		for (int i = holeSprites.Length - 1; i >= 0; i--) {
			hole.sprite = holeSprites [i];
			yield return new WaitForSeconds (0.04f);
		}
		hole.sprite = null;
	}

	/// <summary>
	/// The reverse of HideCharacter: the character starts invisible at characterBottom, appears
	/// once the hole is open, rises to characterTop, and then the hole closes.
	/// </summary>
	public IEnumerator ShowCharacter ()
	{
		Color color = bottom.color;
		color.a = 0;
		bottom.color = color;
		color = character.color;
		color.a = 0;
		character.color = color;
		color = characterMouth.color;
		color.a = 0;
		characterMouth.color = color;
		Vector3 tempStartPos = character.transform.position;
		tempStartPos.y = characterBottom;
		character.transform.position = tempStartPos;
		for (int i = 0; i < holeSprites.Length; i++) {
			hole.sprite = holeSprites [i];
			i++;
			yield return new WaitForSeconds (0.04f);
		}
		color = bottom.color;
		color.a = 1;
		bottom.color = color;
		color = character.color;
		color.a = 1;
		character.color = color;
		color = characterMouth.color;
		color.a = 1;
		characterMouth.color = color;
			// Rises at 20 units per second until it is within 0.05 of characterTop.
			while (Mathf.Abs(character.transform.position.y - characterTop) > 0.05f) {
				Vector3 tempPos = character.transform.position;
				tempPos.y = Mathf.MoveTowards (character.transform.position.y, characterTop, Time.deltaTime * 20);
				character.transform.position = tempPos;
				yield return null;
			}
			color = bottom.color;
			color.a = 0;
			bottom.color = color;
			for (int i = holeSprites.Length - 1; i >= 0; i--) {
				hole.sprite = holeSprites [i];
				yield return new WaitForSeconds (0.04f);
		}
		hole.sprite = null;
	}

	/// <summary>
	/// Restores the stored text into the letter and its three highlight layers, then shrinks the
	/// letter from large to normal. Because MoveTowards on a Vector3 moves by length, normal 1
	/// means a gap of about 0.87, which takes about 4.3 s at 0.2 per second.
	/// </summary>
	public IEnumerator ShowLetter (int which)
	{
		letters [which].text = letterValues [which];
		letterHighlights1[which].text = letterValues [which];
		letterHighlights2[which].text = letterValues [which];
		letterHighlights3[which].text = letterValues [which];
		letters[which].transform.localScale = new Vector3 (largeScale, largeScale, largeScale);
		// The exact != comparison still ends, because MoveTowards lands exactly on its target.
		while (letters [which].transform.localScale != new Vector3 (normalScale, normalScale, normalScale)) {
			letters [which].transform.localScale = Vector3.MoveTowards (letters [which].transform.localScale, new Vector3 (normalScale, normalScale, normalScale), Time.deltaTime * 0.2f);
			yield return null;
		}
	}

	/// <summary>
	/// Shrinks the letter to small at 0.3 per second, then blanks all four text layers and puts the
	/// scale back to normal.
	/// </summary>
	public IEnumerator HideLetter (int which)
	{
		while (letters [which].transform.localScale != new Vector3 (smallScale, smallScale, smallScale)) {
			letters [which].transform.localScale = Vector3.MoveTowards (letters [which].transform.localScale, new Vector3 (smallScale, smallScale, smallScale), Time.deltaTime * 0.3f);
			yield return null;
		}
		letters [which].text = string.Empty;
		letterHighlights1[which].text = string.Empty;
		letterHighlights2[which].text = string.Empty;
		letterHighlights3[which].text = string.Empty;
		letters[which].transform.localScale = new Vector3 (normalScale, normalScale, normalScale);
	}
	
	/// <summary>
	/// Copies each letter's text into letterValues before blanking it. A second call would capture
	/// the already blank texts.
	/// </summary>
	public void HideCheatMenu ()
	{
		for (int i = 0; i < letters.Length; i++) {
			letterValues [i] = letters [i].text;
			letters [i].text = string.Empty;
			letterHighlights1 [i].text = string.Empty;
			letterHighlights2 [i].text = string.Empty;
			letterHighlights3 [i].text = string.Empty;
		}
	}
	
	/// <summary>
	/// Each icon holder needs a child named "Icon" with a SpriteRenderer; it shows iconOn when the
	/// song's flag is 1 and iconOff otherwise.
	/// </summary>
	public void RefreshIcons ()
	{
		for (int i = 0; i < dollarSongs.Length; i++) {
			if (PlayerPrefs.GetInt (dollarSongs [i].dollarSongVariable) == 1) {
				for (int j = 0; j < dollarSongs[i].iconHolders.Length; j++) {
					((SpriteRenderer)dollarSongs [i].iconHolders [j].transform.FindChild ("Icon").GetComponent (typeof(SpriteRenderer))).sprite = dollarSongs [i].iconOn;
				}
			} else {
				for (int j = 0; j < dollarSongs[i].iconHolders.Length; j++) {
					((SpriteRenderer)dollarSongs [i].iconHolders [j].transform.FindChild ("Icon").GetComponent (typeof(SpriteRenderer))).sprite = dollarSongs [i].iconOff;
				}
			}
		}
	}
	
	public void AddToCheat (string letter)
	{
		if (currentState == DollarStoreStatus.CheatMenu) {
			currentCheatCode += letter;
			// Keeps the last 15 characters: a 16th letter drops the first one, like a sliding
			// window.
			if (currentCheatCode.Length > 15) {
				currentCheatCode = currentCheatCode.Substring (1);
			}
		}
		// Refreshes the displays even when input was ignored outside CheatMenu.
		UpdateCheatDisplays ();
	}
	
	public void SubmitCheat ()
	{
		bool succeed = true;
		// The per-player stored code is checked first. A match unlocks the Fan song, refreshes the
		// icons and also sets the CABARET flag.
		if (currentCheatCode == PlayerPrefs.GetString ("ThisPlayersSecretCode")) {
			PlayerPrefs.SetInt ("PaidSongFanUnlocked", 1);
			RefreshIcons ();
			PlayerPrefs.SetInt ("CHEAT:CABARET", 1);
		} else {
		switch (currentCheatCode) {

		case("CABARET"):
			PlayerPrefs.SetInt ("CHEAT:CABARET", 1);
			break;

		case("JUSTYOUWAIT"):
			PlayerPrefs.SetInt ("CHEAT:JUSTYOUWAIT", 1);
			break;

		case("DULCINEA"):
			PlayerPrefs.SetInt ("CHEAT:DULCINEA", 1);
			break;

		case("AINTGOTNO"):
			PlayerPrefs.SetInt ("CHEAT:AINTGOTNO", 1);
			break;

		case("TOPSYTURVY"):
			PlayerPrefs.SetInt ("CHEAT:TOPSYTURVY", 1);
			break;

		case("SCHADENFREUDE"):
			PlayerPrefs.SetInt ("CHEAT:SCHADENFREUDE", 1);
			break;

		case("EASYSTREET"):
			PlayerPrefs.SetInt ("CHEAT:EASYSTREET", 1);
			break;

		case("NEXTTONORMAL"):
			PlayerPrefs.SetInt ("CHEAT:NEXTTONORMAL", 1);
			break;

		case("THECOLORPURPLE"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORPURPLE", 1);
			break;

		case("THECOLORBLUE"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORBLUE", 1);
			break;

		case("THECOLORGREEN"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORGREEN", 1);
			break;

		case("THECOLORORANGE"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORORANGE", 1);
			break;

		case("THECOLORYELLOW"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORYELLOW", 1);
			break;

		case("THECOLORTEAL"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORTEAL", 1);
			break;

		case("THECOLORGRAY"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORGRAY", 1);
			break;

		case("THECOLORGREY"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORGREY", 1);
			break;

		case("THECOLORWHITE"):
			PlayerPrefs.SetInt ("CHEAT:THECOLORWHITE", 1);
			break;

		default:
			succeed = false;
			break;
		}
		}
		// Two more codes are tried only when SaveSystemAvailable is 1 and nothing has matched yet.
		// They call unlock methods on the Master component of the main camera.
		if (PlayerPrefs.GetInt ("SaveSystemAvailable") == 1) {
			if (!succeed) {
				succeed = true;
				switch (currentCheatCode) {
				case "LASTFIVEYEARS":
					((Master)Camera.main.GetComponent(typeof(Master))).UnlockAct1Options();
					break;

				case "THESPECIALBEANS":
					((Master)Camera.main.GetComponent(typeof(Master))).UnlockAllOptions();
					break;

				default:
					succeed = false;
					break;
				}
			}
		}

		if (succeed) {
			StartCoroutine (CheatFlash ());
			// The int overload of Random.Range excludes its maximum, so any index from 0 to Length
			// minus 1 can be picked.
			AudioManager.PlaySound (cheatSuccessSounds [UnityEngine.Random.Range (0, cheatSuccessSounds.Length)]);
		} else {
			AudioManager.PlaySound (cheatFailSounds [UnityEngine.Random.Range (0, cheatFailSounds.Length)]);				
		}
		// The code is cleared after every submit, whether it matched or not.
		currentCheatCode = string.Empty;
		UpdateCheatDisplays ();
	}
	
	/// <summary>
	/// Sets the flash fully opaque, then fades it out over half a second. The loop ends because
	/// MoveTowards reaches 0 exactly.
	/// </summary>
	public IEnumerator CheatFlash ()
	{
		Color tempColor = cheatFlash.color;
		tempColor.a = 1;
		cheatFlash.color = tempColor;
		while (cheatFlash.color.a != 0) {
			Color tempCol = cheatFlash.color;
			tempCol.a = Mathf.MoveTowards (cheatFlash.color.a, 0, Time.deltaTime * 2);
			cheatFlash.color = tempCol;
			yield return null;
		}
	}
	
	/// <summary>
	/// Horizontal displays show the code as typed; vertical ones put one character per line, so
	/// "ABC" becomes "A\nB\nC\n".
	/// </summary>
	public void UpdateCheatDisplays ()
	{
		for (int i = 0; i < cheatCodeDisplaysHorizontal.Length; i++) {
			cheatCodeDisplaysHorizontal [i].text = currentCheatCode;
		}
		string temp = string.Empty;
		for (int i = 0; i < currentCheatCode.Length; i++) {
			temp += currentCheatCode [i];
			temp += "\n";
		}
		for (int i = 0; i < cheatCodeDisplaysVertical.Length; i++) {
			cheatCodeDisplaysVertical [i].text = temp;
		}
	}
}
