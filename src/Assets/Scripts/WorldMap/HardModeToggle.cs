/*
 * Shows the hard-mode toggle on the world confirmation panel. UpdateVisuals configures it for
 * Master.currentWorld: the ticket sprite, whether the high-score button works, whether the toggle
 * can be clicked, and its tint. For Theater it also forces Master.hardMode. Clicked flips
 * Master.hardMode once the world's End3 or End4 flag is set; otherwise it shows a notification and
 * holds the map in Notification until the notification closes. Start must run before
 * UpdateVisuals(true), since the reset uses subTextOrigin.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HardModeToggle : MonoBehaviour 
{
	public Sprite upSprite;
	public Sprite downSprite;
	public GameObject subText;
	public float subTextOrigin;
	public GameObject warningNote;
	
	[HideInInspector] public bool allowClick;
	
	public Sprite ticketSprite;
	public Sprite ticketAltSprite;
	public SpriteRenderer ticket;
	
	public GameObject highScoreButton;
	public GameObject highScoreText;
	
	public void Start()
	{
		allowClick = true;
		// Resting height of the subtext; the pressed state sits 0.02 below it.
		subTextOrigin = subText.transform.localPosition.y;
	}
	
	public void UpdateVisuals(bool reset){
		if (reset)
		{
			GetComponent<SpriteRenderer>().sprite = upSprite;
			subText.transform.localPosition = new Vector3(subText.transform.localPosition.x, subTextOrigin, subText.transform.localPosition.z);
		}
		// These four worlds use the alternate ticket and disable the high-score button; pushing
		// its text to z -1000 takes it out of the visible range.
		if (Master.currentWorld.basic.worldNameVar == "Arcade"
			|| Master.currentWorld.basic.worldNameVar == "UnlockWheel"
			|| Master.currentWorld.basic.worldNameVar == "VRTraining"
			|| Master.currentWorld.basic.worldNameVar == "DollarStore"){
			ticket.sprite = ticketAltSprite;
			
			highScoreButton.GetComponent<ButtonSquare>().enabled = false;
			highScoreText.transform.localPosition = new Vector3(highScoreText.transform.localPosition.x, highScoreText.transform.localPosition.y, -1000);
		}else{
			ticket.sprite = ticketSprite;
			
			highScoreButton.GetComponent<ButtonSquare>().enabled = true;
			highScoreText.transform.localPosition = new Vector3(highScoreText.transform.localPosition.x, highScoreText.transform.localPosition.y, -0.4f);
		}
		
		// Theater is added here, so its toggle is hidden and unclickable while it keeps its ticket
		// and high scores.
		if (Master.currentWorld.basic.worldNameVar == "Arcade"
				|| Master.currentWorld.basic.worldNameVar == "Theater"
				|| Master.currentWorld.basic.worldNameVar == "UnlockWheel"
				|| Master.currentWorld.basic.worldNameVar == "VRTraining"
				|| Master.currentWorld.basic.worldNameVar == "DollarStore")
		{
			allowClick = false;
			
			subText.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
			GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
			GetComponent<ButtonSquare>().click = false;
		}
		else{
			GetComponent<ButtonSquare>().click = true;
			allowClick = true;
			subText.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			
			// Grey when neither ending has been played, red when hard mode is available.
			if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar+"End3Played") != 1 
				&& PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar+"End4Played") != 1)
				GetComponent<SpriteRenderer>().color = new Color(.7f, .7f, .7f, 1);
			else
				GetComponent<SpriteRenderer>().color = new Color(1, .35f, .35f, 1);
		}
		
		// Theater turns hard mode on while the show is allowed and today's ShowDate key is not yet
		// 1; GoToWorld then loads TheShow instead of Theater.
		if (Master.currentWorld.basic.worldNameVar == "Theater" && Master.allowShow && PlayerPrefs.GetInt("ShowDate:"+Master.date) != 1)
			Master.hardMode = true;
		else if (Master.currentWorld.basic.worldNameVar == "Theater")
			Master.hardMode = false;
	}
	
	public IEnumerator Clicked()
	{
		// Requires the confirmation panel to be open and the toggle enabled for this world.
		if (WorldMapManager.currentState == MapStatus.Confirmation && allowClick)
			if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar+"End3Played") == 1 
				|| PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar+"End4Played") == 1)
				if (Master.hardMode == true){
					
					// Back to normal mode: raised sprite, and the subtext returns to its origin.
					Master.hardMode = false;
					
					GetComponent<SpriteRenderer>().sprite = upSprite;
					
					subText.transform.localPosition = new Vector3(subText.transform.localPosition.x, subTextOrigin, subText.transform.localPosition.z);
				}
				
				else
				{
					// Hard mode on: pressed sprite, and the subtext moves down 0.02.
					Master.hardMode = true;
					
					GetComponent<SpriteRenderer>().sprite = downSprite;
					
					subText.transform.localPosition = new Vector3(subText.transform.localPosition.x, subTextOrigin - 0.02f, subText.transform.localPosition.z);
				}
			
			else{
				StartCoroutine(((Master)Camera.main.GetComponent(typeof(Master)))
					.LaunchNotification("Get to 25 games on this level first!", NotificationType.lockedWorld));
				
				WorldMapManager.currentState = MapStatus.Notification;
				
				// Waits for the notification to close, then reopens the confirmation panel's
				// state.
				while (Master.notifying)
					yield return null;
				WorldMapManager.currentState = MapStatus.Confirmation;
			}
	}
}
