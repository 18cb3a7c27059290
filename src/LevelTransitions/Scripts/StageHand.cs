/*
 * Animates a stage hand that, at Start, picks at random between smoking and sleeping and then
 * loops forever through coroutines. The body frames go to this object's renderer and the overlay
 * frames go to the renderer on effectObject. Smoking starts a one-shot puff on the overlay each
 * cycle. Sleeping runs the body loop and the Z loop side by side. Start must cache both renderers
 * before any coroutine reads them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageHand : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer effect;
    [HideInInspector]
    public SpriteRenderer sprite;
    [HideInInspector]
    public int effectChoice;
    public GameObject effectObject;
    /// <summary>
    /// Both sleepingSprites and smokingSprites need at least two frames, because index 1 is read.
    /// </summary>
    public Sprite[] sleepingSprites;
    public Sprite[] smokingSprites;
    public Sprite[] puffSprites;
    public Sprite[] zSprites;

	public virtual void Start() {
        effect = (SpriteRenderer)effectObject.GetComponent(typeof(SpriteRenderer));
        sprite = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        // The int overload of Random.Range excludes the maximum, so effectChoice is 0 (smoke) or 1
        // (sleep).
        effectChoice = UnityEngine.Random.Range(0, 2);
        // Clears the overlay so that nothing shows until the first puff or Z.
        effect.sprite = null;
        if(effectChoice == 0) {
            sprite.sprite = smokingSprites[0];
            StartCoroutine(Smoke());
        }
        if(effectChoice == 1) {
            sprite.sprite = sleepingSprites[0];
            StartCoroutine(Zs());
            StartCoroutine(Sleep());
        }
    }

    public virtual IEnumerator Smoke() {
        while((true)) {
            sprite.sprite = smokingSprites[0];
            // The int overload waits a whole number of seconds, from 4 to 7.
            yield return new WaitForSeconds(UnityEngine.Random.Range(4, 8));
            sprite.sprite = smokingSprites[1];
            StartCoroutine(Puff());
            // Waits 4 or 5 seconds, which is longer than a puff's 2.5 s (0.4 + 7 × 0.3), so puffs
            // never overlap.
            yield return new WaitForSeconds(UnityEngine.Random.Range(4, 6));
        }
    }

    public virtual IEnumerator Sleep() {
        while((true)) {
            sprite.sprite = sleepingSprites[0];
            // Each sleep cycle lasts 6 s: 3 s per frame.
            yield return new WaitForSeconds(3);
            sprite.sprite = sleepingSprites[1];
            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// Needs at least seven puffSprites, and clears the overlay when it ends.
    /// </summary>
    public virtual IEnumerator Puff() {
        yield return new WaitForSeconds(0.4f);
        effect.sprite = puffSprites[0];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[1];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[2];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[3];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[4];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[5];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = puffSprites[6];
        yield return new WaitForSeconds(0.3f);
        effect.sprite = null;
		yield return null;
    }

    /// <summary>
    /// Alternates two Z frames every 1.3 s and never clears the overlay while the hand sleeps.
    /// </summary>
    public virtual IEnumerator Zs() {
        while((true)) {
            yield return new WaitForSeconds(1.3f);
            effect.sprite = zSprites[0];
            yield return new WaitForSeconds(1.3f);
            effect.sprite = zSprites[1];
        }
    }
}
