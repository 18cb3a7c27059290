/*
 * Repositions this object once at start for the screen ratio held in Master.device. Plain objects
 * jump to the inspector position stored for that ratio. Objects flagged as text are matched
 * against four fixed anchor positions and moved to per-ratio replacements. Unknown ratios, and
 * 16:9 for text, leave the position untouched.
 */
using UnityEngine;

[System.Serializable]
public class iPadOriPhonePosition : MonoBehaviour 
{
	/// <summary>
	/// Local positions for each ratio, used only when text is false; each field's suffix is its
	/// ratio without the colon.
	/// </summary>
	public Vector3 location169;
	public Vector3 location43;
	public Vector3 location32;
	public Vector3 location85;
	public Vector3 location53;
	
	/// <summary>
	/// Selects the anchor-matching branch instead of the per-ratio inspector positions.
	/// </summary>
	public bool text;
	
	public virtual void Start () 
	{
		if(text)
		{
			// Anchors match by exact float equality on local x and y, so only positions of exactly
			// (12.5, 7.3), (12.5, -7.3), (5.29, 14) or (5.29, -14) move, and z never changes. On
			// 4:3 they become (12, 10), (12, -10.5), (8, 14) and (8, -14.5).
			if(Master.device == "4:3")
			{
				// x and y are written in two separate assignments, each re-reading localPosition
				// so that the first change is kept.
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == 7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 10;
					transform.localPosition = newPosition2;
				}
				// The checks run in sequence, but no rewritten position equals a later anchor, so
				// each object moves at most once.
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == -7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -10.5f;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == 14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 8;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 14;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == -14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 8;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -14.5f;
					transform.localPosition = newPosition2;
				}
			}
			// On 3:2 the anchors become (12.5, 8.5), (12.5, -8.5), (7.3, 14) and (7.3, -14); the
			// first two keep their x.
			if(Master.device == "3:2")
			{
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == 7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12.5f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 8.5f;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == -7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12.5f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -8.5f;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == 14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 7.3f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 14;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == -14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 7.3f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -14;
					transform.localPosition = newPosition2;
				}
			}
			// On 8:5 the anchors become (12, 8), (12, -8), (6.5, 14) and (6.5, -14.5).
			if(Master.device == "8:5")
			{
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == 7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 8;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == -7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -8;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == 14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 6.5f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 14;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == -14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 6.5f;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -14.5f;
					transform.localPosition = newPosition2;
				}
			}
			// On 5:3 the anchors become (12, 7.8), (12, -7.8), (6, 14) and (6, -14.5). The lower
			// side anchor drops an extra 0.5 on 4:3, 8:5 and 5:3 but not on 3:2.
			if(Master.device == "5:3")
			{
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == 7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 7.8f;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 12.5f && transform.localPosition.y == -7.3f)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 12;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -7.8f;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == 14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 6;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = 14;
					transform.localPosition = newPosition2;
				}
				if(transform.localPosition.x == 5.29f && transform.localPosition.y == -14)
				{
					Vector3 newPosition = transform.localPosition;
					newPosition.x = 6;
					transform.localPosition = newPosition;
					Vector3 newPosition2 = transform.localPosition;
					newPosition2.y = -14.5f;
					transform.localPosition = newPosition2;
				}
			}
		}
		else
		{
			// The whole local position, z included, is replaced by the matching field; any other
			// string falls to default and keeps the scene position.
			switch(Master.device)
			{
				case "16:9":
				transform.localPosition = location169;
			break;
				
				case "4:3":
				transform.localPosition = location43;
			break;
			
				case "3:2":
				transform.localPosition = location32;
			break;
			
				case "8:5":
				transform.localPosition = location85;
			break;
				
				case "5:3":
				transform.localPosition = location53;
			break;
			
				default:
			break;
			}
		}
	}

	/// <summary>
	/// Update does nothing; all positioning happens once in Start, so later changes to
	/// Master.device have no effect on this object.
	/// </summary>
	public virtual void Update () 
	{
	
	}
}
