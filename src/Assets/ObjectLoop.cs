/*
 * Each frame, this checks one axis of the object's world position against a limit. When the object
 * passes the limit in the chosen direction, that coordinate jumps to replace and the other two
 * axes are kept. An object drifting past the limit is therefore moved back.
 */
using UnityEngine;

[System.Serializable]
public class ObjectLoop : MonoBehaviour 
{
	//X = 1, Y = 2, Z = 3
	public int xyzAxis = 0;
	/// <summary>
	/// The comparison is strict, so a position exactly equal to limit never triggers the
	/// replacement.
	/// </summary>
	public bool greaterThan;
	public float limit;
	public float replace;

	public virtual void Start () 
	{
	
	}
	
	public virtual void Update () 
	{
		switch(xyzAxis)
		{
			//X
			case 1:
				if(greaterThan)
				{
					if(transform.position.x > limit)
					{
						// Position is a struct copy, so the edited copy must be assigned back to
						// move the object.
						Vector3 position = transform.position;
						position.x = replace;
						transform.position = position;
					}
				}
				else
				{
					if(transform.position.x < limit)
					{
						Vector3 position = transform.position;
						position.x = replace;
						transform.position = position;
					}
				}
			break;
			
			//Y
			case 2:
				if(greaterThan)
				{
					if(transform.position.y > limit)
					{
						Vector3 position = transform.position;
						position.y = replace;
						transform.position = position;
					}
				}
				else
				{
					if(transform.position.y < limit)
					{
						Vector3 position = transform.position;
						position.y = replace;
						transform.position = position;
					}
				}
			break;
			
			//Z
			case 3:
				if(greaterThan)
				{
					if(transform.position.z > limit)
					{
						Vector3 position = transform.position;
						position.z = replace;
						transform.position = position;
					}
				}
				else
				{
					if(transform.position.z < limit)
					{
						Vector3 position = transform.position;
						position.z = replace;
						transform.position = position;
					}
				}
			break;
		
			default:
			break;
		}
	}
}
