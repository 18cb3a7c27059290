using UnityEngine;
using System.Collections;

// On each sprite part of the player character: shows the frame that its PlayerManager's state and step call for,
// turned the way `flipped` says (1 or -1), with the frown or the cutscene sprite type that TextManager sends.
[System.Serializable]
public class AnimationManager : MonoBehaviour
{
	// the walking frames seen from the front, steps 1 to 4 (step 4 is standing); a single frame for a still part
	public Sprite[] rotatingSprites;

	// the walking frames seen from the back, steps 1 to 4
	public Sprite[] backSprites;

	// the cutscene poses, by sprite type
	public Sprite[] cutsceneSprites;

	public int flipped = 1;

	public bool frown;

	[HideInInspector]
	public int spriteType;

	[HideInInspector]
	public bool cutscene;

	public virtual void Update()
	{
		PlayerManager player = (PlayerManager)GetComponentInParent(typeof(PlayerManager));
		SpriteRenderer spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
		if (player != null && spriteRenderer != null)
		{
			Sprite frame = Frame(player.currentState, player.step);
			if (frame != null)
				spriteRenderer.sprite = frame;
		}
		if (flipped != 0)
			transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * Mathf.Sign(flipped), transform.localScale.y, transform.localScale.z);
	}

	public virtual Sprite Frame(PlayerState state, int step)
	{
		int index = Mathf.Clamp(step - 1, 0, 3);
		if (state == PlayerState.StandingFront || state == PlayerState.StandingBack)
			index = 3;
		if (state == PlayerState.Cutscene && cutsceneSprites != null && cutsceneSprites.Length > 0)
			return cutsceneSprites[Mathf.Clamp(spriteType, 0, cutsceneSprites.Length - 1)];
		Sprite[] frames = rotatingSprites;
		if ((state == PlayerState.WalkingBack || state == PlayerState.StandingBack) && backSprites != null && backSprites.Length > 0)
			frames = backSprites;
		if (frames == null || frames.Length == 0)
			return null;
		return frames[Mathf.Min(index, frames.Length - 1)];
	}

	public virtual void Frown(bool on)
	{
		frown = on;
	}

	public virtual void SpriteChange(int type)
	{
		spriteType = type;
	}

	public virtual void Cutscene()
	{
		cutscene = true;
	}
}
