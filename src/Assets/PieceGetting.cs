/*
 * On Start this object survives scene loads and writes text into every title TextMesh. It also
 * colours the moving objects alternately from the current world's first two colours and gives each
 * a random speed. Two coroutines then run side by side: one slides the moving objects left
 * forever, the other eases title[0] in to x 0 and then off to the left. After that it clears
 * ResultsScreen.notifying and destroys this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PieceGetting : MonoBehaviour 
{
	public GameObject[] movingObjects;
	public float[] speed;
	
	public GameObject[] title;
	public string text;
	
	public Master controller;
	
	public virtual void Start () 
	{
		DontDestroyOnLoad(gameObject);
		
		controller = Camera.main.GetComponent(typeof(Master)) as Master;
		
		for(var i = 0; i < title.Length; i++)
			(title[i].GetComponent(typeof(TextMesh)) as TextMesh).text = text;
			
		// The array is rebuilt to match movingObjects, so any speeds set beforehand are replaced.
		speed = new float[movingObjects.Length];
		
		for(var i = 0; i < movingObjects.Length; i++)
		{
			// Even indices take colours[0] and odd indices take colours[1].
			if(i%2==0)
				movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[0];
			
			if(i%2==1)
				movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[1];
		
			// One float argument selects the float overload, giving 125 to 135.1 units per second.
			speed[i] = Random.Range(125, 135.1f);
		}
		
		StartCoroutine(Transition());
		StartCoroutine(Title());
	}
	
	public virtual IEnumerator Transition()
	{
		while(true)
		{
			for(var i = 0; i < movingObjects.Length; i++)
			{
				Vector3 position = movingObjects[i].transform.position;
				position.x -= speed[i] * Time.deltaTime;
				movingObjects[i].transform.position = position;
			}
		
			yield return null;
		}
	}
	
	public virtual IEnumerator Title()
	{
		yield return new WaitForSeconds(1);
		
		// Lerp never quite reaches 0, so the loop stops at 0.011. At 60 fps, t is 0.25, so each
		// frame covers a quarter of the remaining gap.
		while(title[0].transform.position.x > 0.011f)
		{
			Vector3 titlePosition = title[0].transform.position;
			titlePosition.x = Mathf.Lerp(title[0].transform.position.x, 0, Time.deltaTime * 15);
			title[0].transform.position = titlePosition;
			yield return null;
		}
		
		yield return new WaitForSeconds(1.5f);
		
		// The target is -35 but the loop exits at -30, so the exit finishes in a bounded time
		// instead of creeping toward the target.
		while(title[0].transform.position.x > -30)
		{
			Vector3 titlePosition = title[0].transform.position;
			titlePosition.x = Mathf.Lerp(title[0].transform.position.x, -35, Time.deltaTime * 9);
			title[0].transform.position = titlePosition;
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		// The flag is cleared before Destroy, which ends this object along with both coroutines.
		ResultsScreen.notifying = false;
		Destroy(gameObject);
	}
}
