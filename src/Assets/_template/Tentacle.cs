/// <summary>
/// Groups two sprite renderers with hidden progress, randomAmount and shootable values,
/// serializable for the Inspector.
/// </summary>
[System.Serializable]
public class Tentacle
{
	public UnityEngine.SpriteRenderer tentacle;
	public UnityEngine.SpriteRenderer shotMark;
	
	[UnityEngine.HideInInspector] public float progress;
	[UnityEngine.HideInInspector] public float randomAmount;
	[UnityEngine.HideInInspector] public bool shootable;
	
}
