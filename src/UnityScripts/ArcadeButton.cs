/*
 * ArcadeManager drives these buttons by calling Switch as the centred cabinet changes, and taps
 * call Clicked. Clicked acts only while ArcadeManager.currentState is Selecting. Spending reads
 * and writes the CurrencyNumber PlayerPrefs key directly.
 */
using System;
using System.Collections;
using UnityEngine;

// A button of the arcade. Switch shows the ones that fit the centred cabinet: play (an unlocked game, for playCost
// coins), unlock (a locked game with a paid unlock, for paidUnlockCost coins; otherwise it tells how to unlock it)
// or, on the front screen, leave. An arrow (scroll not 0) scrolls the cabinets.
[Serializable]
public class ArcadeButton : MonoBehaviour
{
	public ArcadeManager manager;

	public bool unlock;

	public bool leave;

	public int scroll;

	public TextMesh text;

	public GameObject transition;

	public AudioClip unlockSound;

	[HideInInspector]
	public bool shown;

	[HideInInspector]
	public bool paidUnlock;

	[HideInInspector]
	public int cost;

	public virtual void Start()
	{
		// Before any cabinet is chosen, the leave button shows, because shown is !show, and play
		// and unlock stay hidden.
		if (scroll == 0)
			Switch(false, false, 0, 0, false, string.Empty);
	}

	public virtual void Update()
	{
		// Escape goes through Clicked's own checks, so it leaves only while Selecting and while
		// the leave button is shown.
		if (leave && Input.GetKeyDown(KeyCode.Escape))
			Clicked();
	}

	public virtual void Switch(bool show, bool paidUnlock, int paidUnlockCost, int playCost, bool unlocked, string unlockText)
	{
		// Arrows keep their look and ignore Switch entirely.
		if (scroll != 0)
			return;
		this.paidUnlock = paidUnlock;
		if (leave)
		{
			shown = !show;
		}
		else if (unlock)
		{
			shown = show && !unlocked;
			cost = paidUnlockCost;
			text.text = paidUnlock ? paidUnlockCost.ToString() : unlockText;
		}
		else
		{
			shown = show && unlocked;
			cost = playCost;
			text.text = playCost.ToString();
		}
		// Switch only fades the sprite and text to alpha 0, so a hidden button can still get
		// Clicked; that is why Clicked tests shown.
		Color color = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
		color.a = shown ? 1 : 0;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = color;
		if (text != null)
		{
			color = text.color;
			color.a = shown ? 1 : 0;
			text.color = color;
		}
	}

	public virtual void Clicked()
	{
		if (ArcadeManager.currentState != ArcadeState.Selecting)
			return;
		if (scroll != 0)
		{
			manager.Scroll(scroll);
			return;
		}
		// The && binds first. A hidden button does nothing, and neither does an unlock button
		// without a paid unlock, which only shows its unlock hint.
		if (!shown || unlock && !paidUnlock)
			return;
		if (leave)
		{
			StartCoroutine(Leave());
			return;
		}
		// With 3 coins and a cost of 5, only the notice runs and nothing is spent. Otherwise the
		// coins are taken before the unlock or the game starts.
		if (PlayerPrefs.GetInt("CurrencyNumber") < cost)
		{
			manager.StartCoroutine(manager.LaunchNotification("You need more coins first!", NotificationType.notEnoughCoins));
			return;
		}
		PlayerPrefs.SetInt("CurrencyNumber", PlayerPrefs.GetInt("CurrencyNumber") - cost);
		if (unlock)
		{
			AudioManager.PlaySound(unlockSound);
			manager.master.UnlockArcadeGames(ArcadeManager.unlockGameVariable);
			manager.Scroll(0);
		}
		else
		{
			// The coroutine runs on the manager, so it belongs to the manager's object rather than
			// to this button.
			manager.StartCoroutine(manager.StartGame());
		}
	}

	public virtual IEnumerator Leave()
	{
		// Leaving is set first so that further clicks return early. The scene loads about 2
		// seconds after the click: 0.7 seconds before the song stops, then 1.3 seconds more.
		ArcadeManager.currentState = ArcadeState.Leaving;
		AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
		if (transition != null)
			Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
		yield return new WaitForSeconds(0.7f);
		AudioManager.StopSong();
		yield return new WaitForSeconds(1.3f);
		Application.LoadLevel("WorldSelect");
	}
}
