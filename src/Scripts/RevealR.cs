/*
 * Cycles the SpriteRenderer through sprites every waitTime seconds from a coroutine started in
 * Start. Past the last sprite it wraps to 0, or destroys the object when destroyAfterFirstTime is
 * set. StopRotation shows defaultSprite or nothing while the index keeps advancing, and
 * StartRotation resumes drawing from that index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class RevealR : MonoBehaviour
{
    public Sprite defaultSprite;

    public Sprite[] sprites;

    public float waitTime;

    public bool destroyAfterFirstTime;

    [HideInInspector]
    public int currentSprite;

    [HideInInspector]
    public bool shouldRotate;

    // Use this for initialization
    public virtual void Start()
    {
        currentSprite = 0;
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprites[currentSprite];
        shouldRotate = true;
        StartCoroutine(SpriteRotate());
    }

    public virtual IEnumerator SpriteRotate()
    {
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            currentSprite++;
            // With three sprites the index reaches 3 here and wraps to 0, so sprite 0 shows again.
            if (currentSprite == sprites.Length)
                if (destroyAfterFirstTime)
                {
                    UnityEngine.Object.Destroy(gameObject);
                    // Destroy takes effect later, so clearing shouldRotate keeps the out-of-range
                    // index from being drawn below.
                    shouldRotate = false;
                }
                else
                    currentSprite = 0;
            if (shouldRotate)
                ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprites[currentSprite];
            yield return null;
        }
    }

    public virtual void StopRotation()
    {
        shouldRotate = false;
        if (defaultSprite != null)
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = defaultSprite;
        else
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = null;
    }

    public virtual void StartRotation()
    {
        shouldRotate = true;
    }

    public virtual void Main()
    {
    }
}
