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
				var s = transform.position;
				s.x = Mathf.MoveTowards(transform.position.x, locations.showXLoc, Time.deltaTime * 25);
				transform.position = s;
			}
			else{
				var s2 = transform.position;
				s2.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
				transform.position = s2;
			}
		}
		else if (RemixManager.step == 2){
			if (showOnStep2){
				var s3 = transform.position;
				s3.x = Mathf.MoveTowards(transform.position.x, locations.showXLoc, Time.deltaTime * 25);
				transform.position = s3;
			}
			else{
				var s4 = transform.position;
				s4.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
				transform.position = s4;
			}
		}
		else{
			var s5 = transform.position;
			s5.x = Mathf.MoveTowards(transform.position.x, locations.hideXLoc, Time.deltaTime * 25);
			transform.position = s5;
		}
	}
	
	public virtual void  Clicked (){
		if (RemixManager.step == 1 || RemixManager.step == 2){
			if (!Master.notifying){
				GameObject.FindGameObjectWithTag("WorldUI").GetComponent<RemixManager>().StepChange(change);
			}
		}
	}

}
