using UnityEngine;
using System.Collections;

// An explosion: shows its frames one after another, waitTime seconds apart, then deletes itself.
[System.Serializable]
public class ExplosionManager : MonoBehaviour
{
	public Sprite[] frames;

	public float waitTime = 0.1f;

	public virtual IEnumerator Start()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		for (int i = 0; frames != null && i < frames.Length; i++)
		{
			if (spriteRenderer != null)
				spriteRenderer.sprite = frames[i];
			yield return new WaitForSeconds(waitTime);
		}
		Destroy(gameObject);
	}
}
