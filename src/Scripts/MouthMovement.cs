/*
 * Drives a mouth sprite from two sets of closed, open and wide sprites, one normal and one frown.
 * MouthState maps 0, 1 and 2 to those shapes through OpenMouth and CloseMouth, which store the
 * chosen pair and redraw at once. UpdateSprites picks the frown or normal sprite from the sibling
 * AnimationManager's frown flag and also writes it into rotatingSprites slot 0. Update redraws
 * each frame unless the parent's PlayerManager is in SpecialHeadBob or WalkingFront.
 */
using System;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class MouthMovement : MonoBehaviour
{
    [HideInInspector]
    public bool open;

    [HideInInspector]
    public float phonemeTime;

    [HideInInspector]
    public Phoneme currentPhoneme;

    public Sprite mouthClosed;

    public Sprite mouthOpen;

    public Sprite mouthWide;

    public Sprite mouthFrownClosed;

    public Sprite mouthFrownOpen;

    public Sprite mouthFrownWide;

    [HideInInspector]
    public Sprite currentSprite;

    [HideInInspector]
    public Sprite currentFrownSprite;

    public virtual void Start()
    {
        phonemeTime = 0.05f;
        currentPhoneme = Phoneme.type1;
        // Both pairs start closed so the first redraw has a sprite to show.
        currentFrownSprite = mouthFrownClosed;
        currentSprite = mouthClosed;
    }

    public virtual void Update()
    {
        // Needs a parent with a PlayerManager; in these two states the mouth keeps the sprite it
        // last had.
        if (((PlayerManager)transform.parent.GetComponent(typeof(PlayerManager))).currentState != PlayerState.SpecialHeadBob && ((PlayerManager)transform.parent.GetComponent(typeof(PlayerManager))).currentState != PlayerState.WalkingFront)
            UpdateSprites();
    }

    public virtual void PhonemeState(Phoneme phoneme) => currentPhoneme = phoneme;
    public virtual void MouthState(int state)
    {
        int stateNumber = state;
        // Any other value is ignored and the mouth stays as it was.
        if (stateNumber == 0)
            CloseMouth(mouthClosed, mouthFrownClosed);
        else if (stateNumber == 1)
            OpenMouth(mouthOpen, mouthFrownOpen);
        else if (stateNumber == 2)
            OpenMouth(mouthWide, mouthFrownWide);
        else
        {
        }
    }

    public virtual void OpenMouth(Sprite newSprite, Sprite newFrownSprite)
    {
        open = true;
        if (open)
        {
            currentSprite = newSprite;
            currentFrownSprite = newFrownSprite;
        }
        UpdateSprites();
    }

    public virtual void CloseMouth(Sprite newSprite, Sprite newFrownSprite)
    {
        open = false;
        if (!open)
        {
            currentSprite = newSprite;
            currentFrownSprite = newFrownSprite;
        }
        UpdateSprites();
    }

    public virtual void UpdateSprites()
    {
        // rotatingSprites needs at least one element, since slot 0 is overwritten with the sprite
        // shown.
        if (((AnimationManager)GetComponent(typeof(AnimationManager))).frown)
        {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = currentFrownSprite;
            ((AnimationManager)GetComponent(typeof(AnimationManager))).rotatingSprites[0] = currentFrownSprite;
        }
        else
        {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = currentSprite;
            ((AnimationManager)GetComponent(typeof(AnimationManager))).rotatingSprites[0] = currentSprite;
        }
    }

    public virtual void Main()
    {
    }
}
