using UnityEngine;
using System.Collections;

// Tints a hierarchy of sprites: ChangeHue gives a transform's sprites (and its children's, with doToChildren)
// the tint; Instant gives this object's sprites the colour of hue and saturation at once.
[System.Serializable]
public class ChangeObjectColor : MonoBehaviour
{
	public Material hueMaterial;

	public float hue;

	public float saturation;

	public bool doToChildren;

	public virtual void ChangeHue(Transform target, Color tint)
	{
		SpriteRenderer[] renderers = doToChildren
			? target.GetComponentsInChildren<SpriteRenderer>(true)
			: target.GetComponents<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer in renderers)
		{
			spriteRenderer.color = new Color(tint.r, tint.g, tint.b, spriteRenderer.color.a);
			if (hueMaterial != null)
				spriteRenderer.material = hueMaterial;
		}
	}

	public virtual IEnumerator Instant()
	{
		ChangeHue(transform, FromHue(hue, saturation));
		yield break;
	}

	// the colour of a hue (0 to 1 round the colour wheel) at a saturation, at full brightness
	static public Color FromHue(float h, float s)
	{
		h = Mathf.Repeat(h, 1) * 6;
		float f = h - Mathf.Floor(h);
		float p = 1 - s, q = 1 - s * f, t = 1 - s * (1 - f);
		switch ((int)Mathf.Floor(h))
		{
			case 0: return new Color(1, t, p);
			case 1: return new Color(q, 1, p);
			case 2: return new Color(p, 1, t);
			case 3: return new Color(p, q, 1);
			case 4: return new Color(t, p, 1);
			default: return new Color(1, p, q);
		}
	}
}
