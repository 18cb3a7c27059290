/*
 * Plays a one-shot success animation, then destroys its own object. Start fixes the path, burst
 * sizes and speed, then runs two coroutines side by side. Notify moves a randomly chosen character
 * sprite from the left to a centre point, bursts particles, pauses, moves it off to the right and
 * waits before destroying the object. Rotate wobbles the character through -15, 0, 15 and 0
 * degrees until that destruction stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SuccessNotifier : MonoBehaviour {
	
	public ParticleSystem coinParticle;
	public GameObject characterObject;
	public Sprite[] characterSprite;
	public ParticleSystem characterParticle;
	
	[HideInInspector]
	public Vector3 startLocation;
	[HideInInspector]
	public Vector3 particleLocation;
	[HideInInspector]
	public Vector3 endLocation;
	[HideInInspector]
	public float coinBurstAmount;
	[HideInInspector]
	public float characterBurstAmount;
	[HideInInspector]
	public float speed;
	
	// Use this for initialization
	public virtual void Start () {
		// All three points keep this object's z, so the character moves only in x and y.
		startLocation = new Vector3(-25, -13, transform.position.z);
		particleLocation = new Vector3(0, -4, transform.position.z);
		endLocation = new Vector3(25, -13, transform.position.z);
		coinBurstAmount = 10;
		characterBurstAmount = 15;
		speed = 130;
		StartCoroutine(Notify ());
		StartCoroutine(Rotate ());
	}
	
	public virtual IEnumerator Notify () {
		// characterSprite must hold at least one sprite; the int form of Random.Range excludes its
		// upper bound, so every picked index is valid.
		characterObject.GetComponent<SpriteRenderer>().sprite = characterSprite[Random.Range (0, characterSprite.Length)];
		characterObject.transform.position = startLocation;
		coinParticle.Emit ((int)coinBurstAmount);
		
		// MoveTowards never overshoots, so the exact equality test ends the loop on arrival. From
		// (-25,-13) to (0,-4) is about 26.6 units, which takes roughly 0.2 s at speed 130.
		while (characterObject.transform.position != particleLocation) {
			characterObject.transform.position = Vector3.MoveTowards(characterObject.transform.position, particleLocation, Time.deltaTime * speed);
			yield return null;
		}
		
		characterParticle.Emit ((int)characterBurstAmount);
		
		yield return new WaitForSeconds (0.6f);
		
		while (characterObject.transform.position != endLocation) {
			characterObject.transform.position = Vector3.MoveTowards(characterObject.transform.position, endLocation, Time.deltaTime * speed);
			yield return null;
		}
		
		yield return new WaitForSeconds (1.2f);
		
		Destroy (this.gameObject);
	}
	
	public virtual IEnumerator Rotate () {
		float waitTime = 0.07f;
		
		while (true) {
			Quaternion rotation = characterObject.transform.rotation;
			Vector3 angles = rotation.eulerAngles;
			angles.z = -15;
			rotation.eulerAngles = angles;
			characterObject.transform.rotation = rotation;
			
			yield return new WaitForSeconds (waitTime);
			
			rotation = characterObject.transform.rotation;
			angles = rotation.eulerAngles;
			angles.z = 0;
			rotation.eulerAngles = angles;
			characterObject.transform.rotation = rotation;
			
			yield return new WaitForSeconds (waitTime);
			
			rotation = characterObject.transform.rotation;
			angles = rotation.eulerAngles;
			angles.z = 15;
			rotation.eulerAngles = angles;
			characterObject.transform.rotation = rotation;
			
			yield return new WaitForSeconds (waitTime);
			
			rotation = characterObject.transform.rotation;
			angles = rotation.eulerAngles;
			angles.z = 0;
			rotation.eulerAngles = angles;
			characterObject.transform.rotation = rotation;
			
			yield return new WaitForSeconds (waitTime);
			
			yield return null;
		}
	}
}
