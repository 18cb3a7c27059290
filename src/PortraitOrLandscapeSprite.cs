/*
 * Shows or hides parts of this object depending on whether its vertical flag matches the static
 * Master.vertical flag. Start checks which of four components are present and starts one endless
 * coroutine for each one found. Each coroutine re-checks the match every frame, so a change of
 * orientation takes effect on the next frame. The sprite renderer and the two button components
 * are switched through enabled, while text is hidden by setting its character size to zero and
 * restoring it later.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PortraitOrLandscapeSprite : MonoBehaviour
{
	public bool vertical;

	public virtual void  Start ()
	{
		if((GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) != null)
			StartCoroutine(CheckSprite());
		if((GetComponent(typeof(TextMesh)) as TextMesh) != null)
			StartCoroutine(CheckText());
		if((GetComponent(typeof(ButtonSquare)) as ButtonSquare) != null)
			StartCoroutine(CheckButtonSquare());
		if((GetComponent(typeof(ButtonRectangle)) as ButtonRectangle) != null)
			StartCoroutine(CheckButtonRectangle());
	}

public virtual IEnumerator  CheckSprite (){while(true){
		// The test passes when both flags are equal, for example when both are false.
		if((Master.vertical && vertical) || (!Master.vertical && !vertical))
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
		else
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
		yield return null;
	}
}

public virtual IEnumerator  CheckText (){
		// The size is read once before the loop. Hidden text gets size 0, and when the flags match
		// again the saved value is written back, for example 0.1 to 0 and back to 0.1.
		float previousSize = 0;previousSize = (GetComponent(typeof(TextMesh)) as TextMesh).characterSize;
		while(true){
		if((Master.vertical && vertical) || (!Master.vertical && !vertical))
		{
			(GetComponent(typeof(TextMesh)) as TextMesh).characterSize = previousSize;
			previousSize = (GetComponent(typeof(TextMesh)) as TextMesh).characterSize;
		}
		else
			(GetComponent(typeof(TextMesh)) as TextMesh).characterSize = 0;
		yield return null;
	}
}

public virtual IEnumerator  CheckButtonSquare (){while(true){
		if((Master.vertical && vertical) || (!Master.vertical && !vertical))
			(GetComponent(typeof(ButtonSquare)) as ButtonSquare).enabled = true;
		else
			(GetComponent(typeof(ButtonSquare)) as ButtonSquare).enabled = false;
		yield return null;
	}
}

public virtual IEnumerator  CheckButtonRectangle (){while(true){
		if((Master.vertical && vertical) || (!Master.vertical && !vertical))
			(GetComponent(typeof(ButtonRectangle)) as ButtonRectangle).enabled = true;
		else
			(GetComponent(typeof(ButtonRectangle)) as ButtonRectangle).enabled = false;
		yield return null;
	}
}

	public virtual void  Main (){}
}
