/*
 * Animates a title-screen curtain in two phases set by TitleManager.started. Before it is true,
 * Sway drifts the curtain randomly around its starting x. After that, Update slides it to
 * destination and destroys it. Start records origin before Sway begins.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
public class OpenCurtain : MonoBehaviour
{
	public  float destination;
	
	public  float speed;
	
	public  float origin;
	
	public virtual void Start()
	{
		origin = transform.localPosition.x;
		// Overwrites any inspector value, so the exit slide always runs at 6 units per second.
		speed = 6;
		StartCoroutine(Sway());
	}
	
	public virtual void Update()
	{

		if (TitleManager.started)
		{
			var x = Mathf.MoveTowards(transform.localPosition.x, destination, (Time.deltaTime * speed));
			var pos = transform.localPosition;
			pos.x = x;
			transform.localPosition = pos;

			// MoveTowards lands exactly on destination, so this equality does fire on arrival.
			if (transform.localPosition.x == destination)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public virtual IEnumerator Sway()
	{
		while (!TitleManager.started)
		{
			var newPosition = (origin + Random.Range(-0.15F, 0.15F));
			var newSpeed = Random.Range(0.05F, 0.12F);
			
			// Positions are matched to thousandths. This inner loop never checks started, so a
			// drift already under way finishes before Sway exits.
			while (Mathf.Round((transform.position.x * 1000)) != Mathf.Round((newPosition * 1000)))
			{
				var lerpX = Mathf.Lerp(transform.position.x, newPosition, (newSpeed * Time.deltaTime));
				var lerpPos = transform.position;
				lerpPos.x = lerpX;
				transform.position = lerpPos;
				// The lerp and then a small fixed step both pull x toward the target. For example,
				// newSpeed 0.1 with deltaTime 0.016 gives a lerp fraction of 0.0016 and a step of
				// 0.00048.
				var stepX = Mathf.MoveTowards(transform.position.x, newPosition, ((newSpeed * Time.deltaTime) * 0.3F));
				var stepPos = transform.position;
				stepPos.x = stepX;
				transform.position = stepPos;
				yield return null;
			}
		}
	}
}
