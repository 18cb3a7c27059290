/*
 * Slides the object along local x and scrolls its texture in step with the static hard-mode flag,
 * easing counter between 0 and -1 at 4 units per second, so a full switch takes 0.25 s.
 */
using UnityEngine;

[System.Serializable]
public class HardModeActive : MonoBehaviour 
{
	[HideInInspector] public Material material;
	[HideInInspector] public float origin;
	[HideInInspector] public float destination;
	[HideInInspector] public float counter;
	[HideInInspector] public float speed;
	
	public void Start()
	{
		material = ((Renderer)GetComponent(typeof(Renderer))).material;
		origin = 0;
		destination = -1.28f;
		
		speed = 4;
		
		counter = 0;
	}
	
	public void Update()
	{
		if (Master.hardMode)
			counter = Mathf.MoveTowards(counter, -1, Time.deltaTime*speed);
		else
			counter = Mathf.MoveTowards(counter, 0, Time.deltaTime*speed);
			
		// Negating counter gives a 0 to 1 lerp factor; at -0.5, x sits at -0.64, halfway to -1.28.
		transform.localPosition = new Vector3(Mathf.Lerp(origin, destination, counter*-1), transform.localPosition.y, transform.localPosition.z);
	
		material.mainTextureOffset = new Vector2(counter, material.mainTextureOffset.y);
	}
}
