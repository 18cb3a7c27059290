using UnityEngine;
using System.Collections;

/// <summary>
/// Cycles colors every waitTime seconds from the first whole second, and can swap sprites and
/// themed follower sprites along with them.
/// </summary>
[System.Serializable]
public class PostShowPixels : MonoBehaviour {

    //The colors possible
    public Color[] colors;
    //How often the colors will change
    public float waitTime;

    //The next color change time
    [HideInInspector] public float nextTime;
    //The index of the current color
    [HideInInspector] public int currentColor;
    //Holds the last sprite seen
    [HideInInspector] public int lastSprite;
    //Holds the current sprite needed
    [HideInInspector] public int currentSprite;

    //The renderers following the co-worker
    public SpriteRenderer[] colorFollowers;
    /// <summary>
    /// Each follower is indexed into the subSprites arrays, so each of those arrays must be at
    /// least as long as this one.
    /// </summary>
    public SpriteRenderer[] spriteFollowers;

    //Whether or not this has sprite animation
    public bool sprite;
    //Whether or not this has color animation
    public bool color;

    //The sprites for the game
    public Sprite[] sprites;
    //The sub sprites for the game, which are used to theme the things around the sprites
    public Sprite[] subSprites0;
    /// <summary>
    /// subSprites0 goes with sprite 0, subSprites1 with sprite 1, and subSprites2 with every other
    /// sprite index.
    /// </summary>
    public Sprite[] subSprites1;
    public Sprite[] subSprites2;

    public virtual void Start () {
        //Initialize variables
        lastSprite = -1;
        // Both start at -1, so the first DoSpriteStuff always picks a sprite.
        currentSprite = -1;
        // Starting at Time.time 3.4 with waitTime 2, the colors change at 3.4, 4, 6, 8 and so on.
        // A waitTime of 0 changes them every frame.
        nextTime = Mathf.Ceil(Time.time);
        // -1 matches the starting presentColor in ColorShow, so the first pass always picks. With
        // one color, later passes skip the pick loop instead of spinning.
        currentColor = -1;

        //Start the color change
        StartCoroutine(ColorShow());
	}
	
	public virtual void Update () {
	
	}
    //Do the sprite stuff, changing the image of the lost clipboard
    public virtual IEnumerator DoSpriteStuff()
    {
        //Keep picking a random sprite, one per frame, until we get a new number
        while (currentSprite == lastSprite)
        {
            // Retries are spaced one frame apart, so the sprite may change a few frames after the
            // color.
            currentSprite = Random.Range(0, sprites.Length);
            yield return null;
        }

        lastSprite = currentSprite;

        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprites[currentSprite];

        //Also change the sprites of the things around the character depending on which sprite is used on the pad
        for (int i = 0; i < spriteFollowers.Length; i++)
        {
            // Followers are themed by sprite index, not by color.
            if (currentSprite == 0)
                spriteFollowers[i].sprite = subSprites0[i];
            else if (currentSprite == 1)
                spriteFollowers[i].sprite = subSprites1[i];
            else
                spriteFollowers[i].sprite = subSprites2[i];
        }
    }
    //Change the color every specified amount of time
    public virtual IEnumerator ColorShow()
    {
        //The present color by defalt
        int presentColor = -1;
        //Go infinitely
        while(true)
        {
            //Keep choosing a random value until a new one is found
            while (currentColor == presentColor && (presentColor == -1 || colors.Length > 1))
                currentColor = Random.Range(0, colors.Length);

            //Set the presentColor to the currentColor
            presentColor = currentColor;

            //Spin through the colors
            if (color)
            {
                ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = colors[currentColor];
                // Followers always take the same color as this renderer.
                for(int i = 0; i < colorFollowers.Length; i++)
                    colorFollowers[i].color = colors[currentColor];
            }

            //Spin through the sprites
            if (sprite)
                StartCoroutine(DoSpriteStuff());

            //While we dont need to change the color, wait until the next frame
            while (Time.time < nextTime)
                yield return null;

            //Increment the time since we need to spin through another color
            nextTime += waitTime;
            yield return null;
        }
    }
}
