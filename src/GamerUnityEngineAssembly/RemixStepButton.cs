/*
 * Slides a step navigation button horizontally in or out depending on RemixManager.step. On click
 * it asks the RemixManager on the WorldUI-tagged object to move the step by change. Start picks
 * the show and hide x positions for the screen aspect ratio held in Master.device.
 */
using UnityEngine;

[System.Serializable]
public class RemixStepButtonLocations {
	public float showXLoc;
	public float hideXLoc;
	
}

[System.Serializable]
public class RemixStepButton : MonoBehaviour {
	public bool showOnStep1;
	public bool showOnStep2;
	public int change;
	public RemixStepButtonLocations locations169;
	public RemixStepButtonLocations locations43;
	public RemixStepButtonLocations locations32;
	public RemixStepButtonLocations locations85;
	public RemixStepButtonLocations locations53;
	[HideInInspector]
	public RemixStepButtonLocations locations;
	public float showXLoc;
	public float hideXLoc;
	
	public virtual void  Start (){
		// If Master.device matches none of the five ratios, locations is left as it was.
		if (Master.device == "16:9")
			locations = locations169;
		else if (Master.device == "4:3")
			locations = locations43;
		else if (Master.device == "3:2")
			locations = locations32;
		else if (Master.device == "8:5")
			locations = locations85;
		else if (Master.device == "5:3")
			locations = locations53;
	}

	public virtual void  Update (){
		if (RemixManager.step == 1){
			if (showOnStep1){
				var position = transform.position;
				// MoveTowards advances at most 25 units per second, so the button moves at a fixed
				// speed and stops exactly on the target.
				position.x = Mathf.MoveTowards(transform.position.x, locations.showXLoc, Time.deltaTime * 25);
				transform.position = position;
			}
			else{
				var position = transform.position;
				position.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
				transform.position = position;
			}
		}
		else if (RemixManager.step == 2){
			if (showOnStep2){
				var position = transform.position;
				position.x = Mathf.MoveTowards(transform.position.x, locations.showXLoc, Time.deltaTime * 25);
				transform.position = position;
			}
			else{
				var position = transform.position;
				position.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
				transform.position = position;
			}
		}
		else{
			// Above step 2, every step button slides to its hide position.
			var position = transform.position;
			position.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
			transform.position = position;
		}
	}
	
	public virtual void  Clicked (){
		// Clicks are ignored above step 2 and while Master.notifying is set. Change is passed as a
		// float, so -1 moves back a step and 1 moves forward.
		if (RemixManager.step == 1 || RemixManager.step == 2){
			if (!Master.notifying){
				GameObject.FindGameObjectWithTag("WorldUI").GetComponent<RemixManager>().StepChange(change);
			}
		}
	}

}
