/*
 * Drives one button on the world map, whose newState decides what a click does: open a menu,
 * return to the clear map, select a world for confirmation, or show a high-score board. Start
 * launches a loop that refreshes the button's sprite from the world's PlayerPrefs flag every
 * second. If the world is already unlocked at that moment, Start also launches a hover loop that
 * pulses the button while the camera lingers nearby. Buttons coordinate only through static state:
 * WorldMapManager.currentState, Master.notifying, Master.currentWorld and currentMenu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChangeMapState : MonoBehaviour 
{
	public GameObject menu;
	public MapStatus newState;
	/// <summary>
	/// Static, so all buttons share it; Clicked creates a menu only while this is null.
	/// </summary>
	[System.NonSerialized] public static GameObject currentMenu;
	public WorldSelect thisWorld;
	public Sprite[] thisWorldDisplay;
	Master controller;
	public string worldNameVar;
	public string topLine;
	public string bottomLine;
	public float distance;
	/// <summary>
	/// Seconds the camera has stayed within distance on the x axis; it drops back to 0 as soon as
	/// the camera moves away.
	/// </summary>
	[HideInInspector] public float showCounter; // hover on showcase support
	public SpriteRenderer button; // hover on showcase support
	public SpriteRenderer buttonIcon; // hover on showcase support
	public string warningText;
	public GameObject highScoreObject;
	[HideInInspector] public GameObject currentHighScoreBoard;
	public AudioClip playbillSlide;
	public void Start()
	{
		showCounter = 0;
		
		StartCoroutine(UpdateWorldAvailability());
	}
	public void Update()
	{
		// Escape counts as a click only on buttons that open the menu or go back to Clear, so it
		// never selects a world or opens scores.
		if (Input.GetKeyDown(KeyCode.Escape))
			if (newState == MapStatus.Menu || newState == MapStatus.Clear)
				StartCoroutine(Clicked());
	}
	public IEnumerator CheckHover()
	{
		while(true)
		{
			// Only horizontal distance counts; e.g. distance 3, camera x 5 and button x 7 gives 2
			// < 3, so the counter grows.
			if (Mathf.Abs(Camera.main.transform.position.x - transform.position.x) < distance)
				showCounter += Time.deltaTime;
			else
				showCounter = 0;
				
			// After more than 2 seconds nearby, the alpha eases (at most 2 per second) toward
			// |sin(t)|/2+0.5, which stays between 0.5 and 1; at t 2.5 the goal is about 0.80.
			if (showCounter > 2)
			{
				float goalColor = Mathf.Abs(Mathf.Sin(showCounter))/2+0.5f;
				button.color = new Color(button.color.r, button.color.g, button.color.b,Mathf.MoveTowards(button.color.a, goalColor,Time.deltaTime * 2));
				buttonIcon.color = new Color(buttonIcon.color.r, buttonIcon.color.g, buttonIcon.color.b,Mathf.MoveTowards(button.color.a, goalColor,Time.deltaTime * 2));
			}
			else{
				button.color = new Color(button.color.r, button.color.g, button.color.b, 0);
				buttonIcon.color = new Color(buttonIcon.color.r, buttonIcon.color.g, buttonIcon.color.b,0);
			}
			
			yield return null;
		}
	}
	public IEnumerator Clicked()
	{
		// While a notification is showing, every kind of click is ignored.
		if(!Master.notifying)
		{
			if (newState == MapStatus.Menu){
				// The menu can only open from the Clear state.
				if (WorldMapManager.currentState == MapStatus.Clear && menu != null 
					&& currentMenu == null)
				{
					currentMenu = (GameObject)Instantiate(menu, 
						new Vector3(0, -30, -3), Quaternion.identity);
					WorldMapManager.currentState = MapStatus.Menu;
				}
			}
			else if (newState == MapStatus.Clear) {
				if (WorldMapManager.currentState == MapStatus.Confirmation) {
					WorldMapManager.currentState = MapStatus.Clear;
				} else if (WorldMapManager.currentState == MapStatus.Menu) {
					WorldMapManager.currentState = MapStatus.Clear;
					// Leaving the menu also runs the parent WorldMenuManager's Exit routine.
					StartCoroutine(((WorldMenuManager)GetComponentInParent(typeof(WorldMenuManager))).Exit());
				}
				
			}else if (newState == MapStatus.Confirmation){
				
				// Hard mode is reset when a world is newly selected, but not when the button is
				// clicked again with the panel already open.
				if(WorldMapManager.currentState != MapStatus.Confirmation)
					Master.hardMode = false;
					
				if (WorldMapManager.allowClick)
					if (PlayerPrefs.GetInt(worldNameVar) == 1){
						if ((WorldMapManager.currentState == MapStatus.Clear) || (WorldMapManager.currentState == MapStatus.Intro && !WorldMapManager.introducing)){
							WorldMapManager.selectedLocation = transform.localPosition.x;
							
							controller = (Master)Camera.main.GetComponent(typeof(Master));
							
							// PackingPeanutFactory and Finale resolve to one World record: once
							// Finale is set, FinaleBeatEndPlayed chooses PackingPeanutFactory, and
							// otherwise Finale; before that, the button's own name is used.
							string checkVariable = worldNameVar;
							if(worldNameVar == "PackingPeanutFactory" 
								|| worldNameVar == "Finale")
								if(PlayerPrefs.GetInt("Finale") == 1)
									if(PlayerPrefs.GetInt("FinaleBeatEndPlayed") == 1)
										checkVariable = "PackingPeanutFactory";
									else
										checkVariable = "Finale";
							
							// There is no break, so the last match wins; with no match,
							// currentWorld keeps its previous value.
							foreach(World world in controller.worlds)
								if (world.basic.worldNameVar == checkVariable)
									Master.currentWorld = world;
							AudioManager.PlaySound(playbillSlide, 0.45f);
							WorldMapManager.currentState = MapStatus.Confirmation;
						}
					}else{
						// A locked world shows warningText, except Finale, which does nothing.
						if (WorldMapManager.currentState == MapStatus.Clear && worldNameVar != "Finale"){
							WorldMapManager.selectedLocation = transform.localPosition.x;
							StartCoroutine(((Master)Camera.main.GetComponent(typeof(Master)))
							.LaunchNotification(warningText, NotificationType.lockedWorld));
						
							WorldMapManager.currentState = MapStatus.Notification;
						}	
					}
				
			}else if (newState == MapStatus.HighScore){
				if (currentHighScoreBoard == null)
				{
					WorldMapManager.currentState = MapStatus.HighScore;
					
					// Placed at z -4 so it draws in front of the map.
					currentHighScoreBoard = Instantiate(highScoreObject) as GameObject;
					currentHighScoreBoard.transform.position = new Vector3(currentHighScoreBoard.transform.position.x, currentHighScoreBoard.transform.position.y, -4);
					
					// Waits until the board is destroyed elsewhere, then hands control back to the
					// confirmation panel.
					while (currentHighScoreBoard != null)
						yield return null;
					
					WorldMapManager.currentState = MapStatus.Confirmation;
				}
			}
		}
	}
	
	public IEnumerator UpdateWorldAvailability() {
		// Checked only once, so a world unlocked later gets no hover pulse until the scene
		// restarts.
		if (PlayerPrefs.GetInt(worldNameVar) == 1)
			StartCoroutine(CheckHover());
		while(true)
		{
			// The flag value is the array index: 0 for the locked sprite, 1 for the unlocked one.
			if (thisWorldDisplay.Length == 2)
				GetComponent<SpriteRenderer>().sprite = thisWorldDisplay[PlayerPrefs.GetInt(worldNameVar)];
			
			yield return new WaitForSeconds(1);
		}
	}
}
