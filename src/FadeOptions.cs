/*
 * Holds serializable fade bounds and a fade rate, which SpriteChoice reads to fade sprite alpha.
 */
using System;

[Serializable]
public class FadeOptions
{
	public float minimum;
	public float maximum;
	public float speed;
}
