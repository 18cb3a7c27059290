/*
 * Shows a coin total that climbs by one per frame, with a sound and a coin animation, toward the
 * count saved under "CurrencyNumber" in PlayerPrefs, or drops by up to three per frame toward it;
 * Start seeds the total from that saved value.
 */
using UnityEngine;
using System.Collections;

public class CurrencyCount : MonoBehaviour {
	[HideInInspector] public int currency;
	public Sprite[] coinSprites;
	public SpriteRenderer coin;
	private bool animating;
	public AudioClip coinSound;
	

	
	public void Start ()
	{
		animating = false;
		currency = PlayerPrefs.GetInt("CurrencyNumber");
		StartCoroutine(CurrencyCounting());  
	}
	
	public IEnumerator CurrencyCounting ()
	{
	while(true)
	{
		 
		if(currency < PlayerPrefs.GetInt("CurrencyNumber"))
		{
			currency = currency + 1;
			AudioManager.PlaySound(coinSound, .1f);
			// The flag keeps a single animation running even though a coin ticks in every frame.
			if(!animating)
				StartCoroutine(CoinAnimate());
		}
		else
		if(currency > PlayerPrefs.GetInt("CurrencyNumber"))
			currency = (int) Mathf.MoveTowards(currency, PlayerPrefs.GetInt("CurrencyNumber"),3);
		
		if(gameObject.GetComponent(typeof(TextMesh)) != null)
		((TextMesh)gameObject.GetComponent(typeof(TextMesh))).text = currency.ToString();
		yield return null;
	}
	}
	
	public IEnumerator CoinAnimate () {
		animating = true;
		
		int frame = 1;
		// With four sprites this shows 1, 2, 3, then frame wraps to 0, the loop ends, and sprite 0
		// is shown last.
		while(frame != 0)
		{
			yield return new WaitForSeconds(.02f);
			coin.sprite = coinSprites[frame];
			if(frame + 1 < coinSprites.Length)
				frame++;
			else
				frame = 0;
		}
		
		yield return new WaitForSeconds(.02f);
		coin.sprite = coinSprites[frame];
		
		animating = false;
		
		}
}
