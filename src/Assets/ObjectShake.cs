/*
 * These coroutines jitter the object's x and y randomly around the position captured when the
 * shake starts, keeping z fixed. They stop once the time budget is used up, then put the object
 * back at that position. The three variants differ only in the offset size and the pause between
 * jumps. Every call overwrites the shared origin and difference fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectShake : MonoBehaviour 
{
	public Vector3 origin;
	/// <summary>
	/// This is the largest offset on each of x and y. For example, 0.07 around an x of 2 gives x
	/// anywhere from 1.93 to 2.07.
	/// </summary>
	public float difference;

	
	public virtual void Start () { origin = transform.position; }
	
	public virtual IEnumerator ShakeSmall(float time)
    {
    	origin = transform.position;
    	difference = 0.07f;
    
        // If time is zero or negative, the loop is skipped and the object only snaps back to
        // origin.
        while(time > 0)
        {
        	transform.position = new Vector3(Random.Range(origin.x - difference, origin.x + difference), 
        	                             Random.Range(origin.y - difference, origin.y + difference), 
        	                             origin.z);
    
			time -= Time.deltaTime;
			yield return new WaitForSeconds(0.03f);
        }
        
        // Restoring origin removes the last random offset.
        transform.position = origin;
    }

	public virtual IEnumerator ShakeMedium(float time)
    {
    	origin = transform.position;
    	difference = 0.15f;
    
        while(time > 0)
        {
        	transform.position = new Vector3(Random.Range(origin.x - difference, origin.x + difference), 
        	                             Random.Range(origin.y - difference, origin.y + difference), 
        	                             origin.z);
    
			time -= Time.deltaTime;
			yield return new WaitForSeconds(0.03f);
        }
        
        transform.position = origin;
    }
    
	public virtual IEnumerator InstructionShake(float time)
    {
    	origin = transform.position;
    	difference = 0.15f;
    
        while(time > 0)
        {
        	transform.position = new Vector3(Random.Range(origin.x - difference, origin.x + difference), 
        	                             Random.Range(origin.y - difference, origin.y + difference), 
        	                             origin.z);
    
			time -= Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
        }
        
        transform.position = origin;
    }
}
