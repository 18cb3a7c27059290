/*
 * Runs a timed tap target. Each frame it compares tapTime with the shared music position, fades in
 * over leadUp seconds, and stays hittable for window seconds after the beat. If that window
 * passes, it reports a miss to the HS manager. A tap forwarded to Clicked runs Good, which takes
 * the shared HS.currentHit flag, reports a hit, then fades out and destroys the object. Bad does
 * the same for a miss after a short pause.
 */
using UnityEngine;
using System.Collections;

public class HSTextObject : MonoBehaviour {
	
	[HideInInspector]
	public HS manager;
	public TextMesh textObject;
	public SpriteRenderer glow;
	public SpriteRenderer sprite;
	public Color[] colors;
	[HideInInspector]
	public string text;
	[HideInInspector]
	public float tapTime;
	[HideInInspector]
	public int thisOneNumber;
	[HideInInspector]
	public float currentBrightness;
	[HideInInspector]
	public float leadUp;
	[HideInInspector]
	public float window;
	[HideInInspector]
	public float maxBrightness;
	
	[HideInInspector]
	public bool glowed;
	[HideInInspector]
	public bool hittable;
	[HideInInspector]
	public bool done;
	[HideInInspector]
	public bool finished;

	public virtual void Start () {
		
		finished = false;
		
		leadUp = 1;
		window = 0.7f;
		Color glowColor = glow.color;
		glowColor.a = 0;
		glow.color = glowColor;
		
		Color textColor = textObject.color;
		textColor.a = 0;
		textObject.color = textColor;
		
		// colors[0] is the idle tint, colors[1] the miss tint and colors[2] the hit tint, so the
		// array needs at least three entries.
		sprite.color = colors[0];
		Color newColor = sprite.color;
		newColor.a = 0;
		sprite.color = newColor;
		
		currentBrightness = 0;
		maxBrightness = 0.4f;
		
		glowed = false;
		hittable = false;
		done = false;
		
	}

	public virtual void Update () {
		// This is positive while the beat is still ahead and negative after it. For example, with
		// leadUp 1 and maxBrightness 0.4, at 0.5 s ahead the brightness is (1-0.5)*0.4 = 0.2. At
		// 0.3 s late the glow alpha is 1-0.6 = 0.4, and the target is still hittable because -0.3
		// > -0.7.
		float timeDistance = tapTime - ShowManager.currentMusicLocation;
		textObject.text = text;
		if(!done)
			if(timeDistance < leadUp)
				if(timeDistance <= 0) {
					Color glowColor = glow.color;
					glowColor.a = 1 + timeDistance * 2;
					glow.color = glowColor;
					if(timeDistance < -window) {
						done = true;
						hittable = false;
						StartCoroutine(Bad());
					}
					else {
						hittable = true;
						currentBrightness = 1;
					}
				}
				else {
					hittable = false;
					currentBrightness = (1 - (timeDistance/leadUp)) * maxBrightness;
				}
			else {
				hittable = false;
				currentBrightness = 0;
			}
		
        Color color = sprite.color;
        color.a = currentBrightness;
        sprite.color = color;
		
        Color color2 = textObject.color;
        color2.a = currentBrightness;
        textObject.color = color2;

	}

	public virtual void Clicked () {
		if(hittable && !finished) StartCoroutine(Good());
	}

	public virtual IEnumerator Good () {
		// A hit is refused while HS.currentHit is already set, and done is cleared so Update keeps
		// tracking this target.
		if(hittable && !HS.currentHit) {
			done = true;
			HS.currentHit = true;
			manager.GoodHit();
			sprite.color = colors[2];
			currentBrightness = 1;
			finished = true;
			while(currentBrightness != 0) {
				currentBrightness = Mathf.MoveTowards(currentBrightness, 0, Time.deltaTime * 4);
				yield return null;
			}
			Destroy(this.gameObject);
		}
		else {
			done = false;
		}
	}

	public virtual IEnumerator Bad () {
		manager.BadHit();
		sprite.color = colors[1];
		currentBrightness = 1;
		yield return new WaitForSeconds(0.2f);
		while(currentBrightness != 0) {
			currentBrightness = Mathf.MoveTowards(currentBrightness, 0, Time.deltaTime * 4);
			yield return null;
		}
		Destroy(this.gameObject);
	}
}
