using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the player's walk cycle and outfit. Each part's selection and colour index live in
/// PlayerPrefs under "&lt;Part&gt;Selection" and "&lt;Part&gt;Color", where Part is Hair, Eyes, Top
/// or Bottom; the body uses "BodyColor". Unlock flags are stored per item name.
/// </summary>
[System.Serializable]
public class PlayerManager : MonoBehaviour {
	
	public PlayerState currentState;
	
	
	
	// The current step in the player walk animation. Determines which appear image shows up. Step 4 has the character in their standing position
	public int step;
	
	// speed relates to how fast the character's walk animation will progress
	[System.NonSerialized]
	public static float speed;
	
	/// <summary>
	/// When set, Move times its steps from this instance's thisSpeed instead of the shared static
	/// speed.
	/// </summary>
	public bool speedOverride = false;
	public float thisSpeed;
	
	///
	/// Below are the arrays for collecting the possible choices for that character part, as well as the array for the current colors
	/// NOTE: OBjects for hair, eyes, tops, and bottoms MUST BE IN THE SAME ORDER AS THE COLORS IN THE RESPECTIVE COLOR ARRAYS
	///
	
	// Hair arrays
	public GameObject[] hair;
	public GameObject[] eyes;

	// Clothing arrays
	public GameObject[] tops;
	public GameObject[] bottoms;

	// Boolean arrays keeping track of whether a particular item has been unlocked
	private bool[] hairAvailability;
	private bool[] eyesAvailability;
	private bool[] topsAvailability;
	private bool[] bottomsAvailability;
	
	// These color array arrays determine the available colors. Set in the inspector, but it's probably easier to set them within the actual unity scene
	public Color[] hairColor;
	public Color[] eyesColor;
	public Color[] topsColor;
	public Color[] bottomsColor;
	
	public Color[] bodyColor;
	
	
	
	// The various GameObjects that will be used to create the visible character
	public GameObject currentHair;
	public GameObject currentEyes;
	public GameObject currentTop;
	public GameObject currentBottom;
	public GameObject currentMouth;
	
	
	/// <summary>
	/// Static, so every PlayerManager shares one snapshot. Index order is Hair, Eyes, Top, Bottom
	/// selections, then Hair, Eyes, Top, Bottom, Body colours; Revert depends on this order.
	/// </summary>
	[System.NonSerialized]
	public static int[] save;
	
	// If character is going to stand still and not dance (Intro Scene)
	public bool standStill = false;
	
	// Whether the moving animation sequence has already been started
	private bool moving = false;
	
	// Called on Awake()  
#pragma warning disable 109
	public new virtual void Awake(){
#pragma warning restore 109
		
		
		// Updates which available options the character has
		UpdateAvailability();
		
		
		// Unlocking writes PlayerPrefs, so availability has to be rebuilt afterwards to see the
		// new flags.
		if(Master.unlockAll){
			UnlockAllOptions();
			UpdateAvailability();
		}
		
		// Creates new clothing objects. ".transform.lossyScale" ensures that the object retains the same scale as the player object, which ever changes depended on song tempo
		currentHair  =  (GameObject)(Object.Instantiate(hair[PlayerPrefs.GetInt("HairSelection")],  transform.position -new Vector3(0,0,.08f), Quaternion.identity));
		currentHair.transform.localScale = transform.lossyScale;
		((SpriteRenderer)currentHair.GetComponent(typeof(SpriteRenderer))).color = hairColor[PlayerPrefs.GetInt("HairColor")];
		currentHair.transform.parent = transform;
		
		
		currentEyes  =  (GameObject)(Object.Instantiate(eyes[PlayerPrefs.GetInt("EyesSelection")],  transform.position -new Vector3(0,0,.06f), Quaternion.identity));
		currentEyes.transform.localScale = transform.lossyScale;
		((SpriteRenderer)currentEyes.GetComponent(typeof(SpriteRenderer))).color = eyesColor[PlayerPrefs.GetInt("EyesColor")];
		currentEyes.transform.parent = transform;
		
		currentTop  =  (GameObject)Object.Instantiate(tops[PlayerPrefs.GetInt("TopSelection")],  transform.position -new Vector3(0,0,.07f), Quaternion.identity);
		currentTop.transform.localScale = transform.lossyScale;
		((SpriteRenderer)currentTop.GetComponent(typeof(SpriteRenderer))).color = topsColor[PlayerPrefs.GetInt("TopColor")];
		currentTop.transform.parent = transform;
		
		
		currentBottom  =  (GameObject)Object.Instantiate(bottoms[PlayerPrefs.GetInt("BottomSelection")],  transform.position -new Vector3(0,0,.05f), Quaternion.identity);
		currentBottom.transform.localScale = transform.lossyScale;
		((SpriteRenderer)currentBottom.GetComponent(typeof(SpriteRenderer))).color = bottomsColor[PlayerPrefs.GetInt("BottomColor")];
		currentBottom.transform.parent = transform;
		
		
		// The body colour is applied only when it is a valid index; otherwise the body and mouth
		// keep their own sprite colours.
		if(PlayerPrefs.GetInt("BodyColor") < bodyColor.Length){
			
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
			((SpriteRenderer)currentMouth.GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
			
			
		}
		
		// Starts the moving animation sequence
		if(!standStill){
			// Both Awake and Start can start Move. The flag keeps a second walk coroutine from
			// running and stepping twice as often.
			moving = true;
			StartCoroutine(Move());
		}
		
		// Saves current look. This can be reverted to if the player cancels any changes
		Save ();
		
	}
	
	/// Called on Start()
	public new virtual void Start (){
		
		// Updates which available options the character has
		UpdateAvailability();
		
		if(Master.unlockAll){
			UnlockAllOptions();
			UpdateAvailability();
		}
		
		// Starts the moving animation sequence
		if(!standStill && !moving){
			moving = true;
			StartCoroutine(Move());
		}
	}
	
	// Update is called once per frame
	
	public new virtual void Update (){
		
	}
	
	
	/// <summary>
	/// Changes the clothing item, referenced by the name of whichever clothing the player selects
	/// </summary>
	/// <param name='part'>
	/// switch for which part is changed
	/// </param>
	/// <param name='change'>
	/// 1 is progress 1 step (right), -1 is progress 1 step backwards (left)
	/// </param>
	
	public virtual void ChangePart(string part, int change)
	{
		
		int modify;
		modify = 0;
		int attempts;
		attempts = 0;
		int previousSelection;
		previousSelection = 0;

		// Only the sign of change matters for direction; modify keeps that sign while change grows
		// to reach the next unlocked item.
		if(change > 0) 
			modify = 1;
		else 
			modify = -1 ;
		
		switch(part){
			case "hair":
				
				previousSelection = PlayerPrefs.GetInt("HairSelection");
				
				// This for loop determines whether the item the player is attempting to switch to is available. If so, the loop ends. If not, it checks the next object
				// over. If the player made an attempt to go around the entire array (50 passes), the loop ends without making any changes.
			     for (attempts = 0; (PlayerPrefs.GetInt("HairSelection") + change < 0 || hairAvailability[PlayerPrefs.GetInt("HairSelection") + change] == false) 
					 && attempts < 50; attempts++){
			
			         change += modify;

		
					// Past the last item, change is set so that selection + change is 0, which
					// wraps to the first item.
					if(PlayerPrefs.GetInt("HairSelection") + change >= hair.Length){
						change = PlayerPrefs.GetInt("HairSelection")*-1;
					}

					
					if(PlayerPrefs.GetInt("HairSelection") + change < 0){
						change = hair.Length;
					}
					
				}
			    
			    // A change of 0 means the search wrapped back to the current item, so no other
			    // item is unlocked. While Master.notifying is set, the announcement and restore
			    // are skipped and the else branch writes the selection.
			    if((attempts >= 50 || change == 0) && !Master.notifying){
					
					Announcement("You haven't unlocked any hair styles yet!");
					PlayerPrefs.SetInt("HairSelection", previousSelection);
				
				}else{
					
					PlayerPrefs.SetInt("HairSelection", PlayerPrefs.GetInt("HairSelection") + change);
				}

				break;
				
			case "eyes":
				
				previousSelection = PlayerPrefs.GetInt("EyesSelection");
				
				// This for loop determines whether the item the player is attempting to switch to is available. If so, the loop ends. If not, it checks the next object
				// over. If the player made an attempt to go around the entire array (50 passes), the loop ends without making any changes.
			     for (attempts = 0; (PlayerPrefs.GetInt("EyesSelection") + change < 0 || eyesAvailability[PlayerPrefs.GetInt("EyesSelection") + change] == false) 
					 && attempts < 50; attempts++){
					
			         change += modify;
				
		
					if(PlayerPrefs.GetInt("EyesSelection") + change >= eyes.Length){
						change = PlayerPrefs.GetInt("EyesSelection")*-1;
					}
					

					if(PlayerPrefs.GetInt("EyesSelection") + change < 0){
						change = eyes.Length;
					}
					
				}

			    if((attempts >= 50 || change == 0) && !Master.notifying){
					
					Announcement("You haven't unlocked any eye types yet!");
					PlayerPrefs.SetInt("EyesSelection", previousSelection);
				
				}else{
					
					PlayerPrefs.SetInt("EyesSelection", PlayerPrefs.GetInt("EyesSelection") + change);
				}

				break;

			case "top":
				
				previousSelection = PlayerPrefs.GetInt("TopSelection");
				
				// This for loop determines whether the item the player is attempting to switch to is available. If so, the loop ends. If not, it checks the next object
				// over. If the player made an attempt to go around the entire array (50 passes), the loop ends without making any changes.
			     for (attempts = 0; (PlayerPrefs.GetInt("TopSelection") + change < 0 || topsAvailability[PlayerPrefs.GetInt("TopSelection") + change] == false) 
					 && attempts < 50; attempts++){
					
			         change += modify;

		
					if(PlayerPrefs.GetInt("TopSelection") + change >= tops.Length){
						change = PlayerPrefs.GetInt("TopSelection")*-1;
					}
					

					if(PlayerPrefs.GetInt("TopSelection") + change < 0){
						change = tops.Length;
					}
					
				}
			    
			    if((attempts >= 50 || change == 0) && !Master.notifying){
					
					Announcement("You haven't unlocked any tops yet!");
					PlayerPrefs.SetInt("TopSelection", previousSelection);
				
				}else{
					
					PlayerPrefs.SetInt("TopSelection", PlayerPrefs.GetInt("TopSelection") + change);
				}

				break;
				
			case "bottom":
				
				previousSelection = PlayerPrefs.GetInt("BottomSelection");
				
				// This for loop determines whether the item the player is attempting to switch to is available. If so, the loop ends. If not, it checks the next object
				// over. If the player made an attempt to go around the entire array (50 passes), the loop ends without making any changes.
			     for (attempts = 0; (PlayerPrefs.GetInt("BottomSelection") + change < 0 || bottomsAvailability[PlayerPrefs.GetInt("BottomSelection") + change] == false) 
					 && attempts < 50; attempts++){

			         change += modify;

				
					if(PlayerPrefs.GetInt("BottomSelection") + change >= bottoms.Length){
						change = PlayerPrefs.GetInt("BottomSelection")*-1;
					}

					if(PlayerPrefs.GetInt("BottomSelection") + change < 0){
						change = bottoms.Length;
					}
					
				}

			    if((attempts >= 50 || change == 0) && !Master.notifying){
					
					Announcement("You haven't unlocked any bottoms yet!");
					PlayerPrefs.SetInt("BottomSelection", previousSelection);
				
				}else{
					PlayerPrefs.SetInt("BottomSelection", PlayerPrefs.GetInt("BottomSelection") + change);
				}
				break;	
				
			default:
				break;
					
		}	
		
		// Refresh the part in question
		Refresh(part, change);
	}
		
	// used to send a notification to the main player, alerting them to the fact that they're attempting to do something they shouldn't do
	public virtual void Announcement(string word){

		// Requires a Master component on the main camera.
		StartCoroutine(((Master)Camera.main.GetComponent(typeof(Master))).LaunchNotification(word, NotificationType.lockedWorld));
	}
	
	/// <summary>
	/// Changes the color of the specified part
	/// </summary>
	/// <param name='part'>
	/// Switch for which part is changed
	/// </param>
	/// <param name='color'>
	/// The new color value
	/// </param>
	public virtual void ChangeColor(string part, int color)
	{
		switch(part){
			case "hair":
				PlayerPrefs.SetInt("HairColor", color);
				break;
				
			case "eyes":
				PlayerPrefs.SetInt("EyesColor", color);
				break;
				
			case "top":
				PlayerPrefs.SetInt("TopColor", color);
				break;
				
			case "bottom":
				PlayerPrefs.SetInt("BottomColor", color);
				break;
				
			case "body":
				// The body ignores the colour argument and steps forward one colour. RefreshColor
				// wraps it back to 0 once it reaches bodyColor.Length.
				PlayerPrefs.SetInt("BodyColor", PlayerPrefs.GetInt("BodyColor") + 1);
				break;
				
			default:
				break;
					
		}	
		
		RefreshColor(part);
	}
	
	// Refresh(part) assumes the change is 0
	public virtual void Refresh(string part){
		Refresh(part, 0);
	}
	
	// This function refreshes the objects based on which part has been changed
	public virtual void Refresh(string part, int change){
		
		switch(part){
			case "hair":

				currentHair = CreateObject(currentHair, hair, hairColor, hairAvailability, .08f, "Hair", "hair", change);					
				break;
			
			case "eyes":
				currentEyes = CreateObject(currentEyes, eyes, eyesColor, eyesAvailability, .06f, "Eyes", "eyes", change);
			break;
			
			case "top":
				
				currentTop = CreateObject(currentTop, tops, topsColor, topsAvailability, .07f, "Top", "top", change);
				
				break;
				
			case "bottom":
				
				currentBottom = CreateObject(currentBottom, bottoms, bottomsColor, bottomsAvailability, .05f, "Bottom", "bottom", change);
				
				break;
				
			case "body":
				
				// Wraps BodyColor into range before indexing: Length or above goes to 0, and
				// negative goes to the last colour.
				if(PlayerPrefs.GetInt("BodyColor") >= bodyColor.Length)
					PlayerPrefs.SetInt("BodyColor", 0);
				
				if(PlayerPrefs.GetInt("BodyColor") < 0)
					PlayerPrefs.SetInt("BodyColor", bodyColor.Length - 1);
				
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
				
				((SpriteRenderer)currentMouth.GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
			
				break;
				
			case "all":
				
				currentHair = CreateObject(currentHair, hair, hairColor, hairAvailability, .08f, "Hair", "hair", change);
				
				currentEyes = CreateObject(currentEyes, eyes, eyesColor, eyesAvailability, .06f, "Eyes", "eyes", change);
				
				currentTop = CreateObject(currentTop, tops, topsColor, topsAvailability, .07f, "Top", "top", change);
				
				currentBottom = CreateObject(currentBottom, bottoms, bottomsColor, bottomsAvailability, .05f, "Bottom", "bottom", change);
				
				if(PlayerPrefs.GetInt("BodyColor") >= bodyColor.Length)
					PlayerPrefs.SetInt("BodyColor", 0);
				
				if(PlayerPrefs.GetInt("BodyColor") < 0)
					PlayerPrefs.SetInt("BodyColor", bodyColor.Length - 1);
				
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
				
				((SpriteRenderer)currentMouth.GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
				
				break;
				
			default:
				break;
		}
	}
	
	
	/// <summary>
	/// Creates an object.
	/// </summary>
	/// <returns>
	/// The object (that will be stored in the object variable)
	/// </returns>
	/// <param name='objectHolder'>
	/// Object holder. Will hold the actual physical in-game object, rather than the String name, that represents the PlayerPrefs String
	/// </param>
	/// <param name='objectArray'>
	/// Object array.A list of possible object types that the player can wear. 
	/// NOTE, IN ORDER TO WORK, THE OBJECTS IN ALL OF THESE ARRAYS MUST BE IN THE SAME ORDER AS THE COLORS!
	/// </param>
	/// <param name='objectColorArray'>
	/// Object color array. A list of possible colors the player can dye their objects.
	/// </param>
	/// <param name='availability'>
	/// Availability. Determines whether the object has been purchased. NOTE, THIS ISN'T CURRENTLY USED
	/// </param>
	/// <param name='zLocation'>
	/// Z location. The drawing order for 2-D sprites in Unity 3-D environments is based on the z-axis. This allows multiple images to be placed ontop of each other without overlapping in odd ways
	/// </param>
	/// <param name='variableNameCap'>
	/// Variable name cap is the Capitalized version of the part in question. NOTE: THIS SHOULD MATCH THE PLAYERPREF WORD. THIS WOULD ALSO TECHNICALLY BE SOLVED BY SETTING A LOCATION IN THE ARRAY. I JUST FIGURE THAT THE CURRENT AMOUNT OF WORK IS
	/// MORE EFFICIENT THAN SORTING AN ARRAY
	/// </param>
	/// <param name='variableNameLower'>
	/// Variable name lower. This Is the lower case version of the variable in question. NOTE: THIS SHOULD MATCH THE PLAYERPREF WORD. THIS WOULD ALSO TECHNICALLY BE SOLVED BY SETTING A LOCATION IN THE ARRAY. I JUST FIGURE THAT THE CURRENT AMOUNT 
	/// OF WORK IS MORE EFFICIENT THAN SORTING AN ARRAY
	/// </param>
	/// <param name='change'>
	///  Change object. Can be replaced if more than one image will be placed on top
	/// </param>
	public virtual GameObject CreateObject(GameObject objectHolder, GameObject[] objectArray, Color[] objectColorArray, bool[] availability,
	                                       float zLocation, string variableNameCap, string variableNameLower, int change){
		
		// this object array holds the last object that was instantiated. This is used to destroy it as the object changes.
		// Unity has a weird rendering error that causes objects not to display if specific items aren't destroyed, hence the StartCoroutine here
		GameObject tempObject = objectHolder;
		
		
		// The new item is created before the old one is removed, so the part is never missing for
		// a frame. The old object is destroyed one frame later by ReplaceObject.
		objectHolder  =  (GameObject)(Object.Instantiate(objectArray[PlayerPrefs.GetInt(variableNameCap + "Selection")],  transform.position - 
		                                                 new Vector3(0,0,zLocation), Quaternion.identity));
		StartCoroutine(ReplaceObject(tempObject, 1));
		
		// This ensures the scale stays the same as the player's object
		objectHolder.transform.localScale = transform.localScale;
		((SpriteRenderer)objectHolder.GetComponent(typeof(SpriteRenderer))).color = objectColorArray[PlayerPrefs.GetInt(variableNameCap + "Color")];
		objectHolder.transform.parent = transform;
		
		
		return objectHolder;
	}
	
	/// <summary>
	/// Destroys lastObject after waiting the given number of frames. With frames 0 or less, Destroy
	/// runs before StartCoroutine returns.
	/// </summary>
	public virtual IEnumerator ReplaceObject(GameObject lastObject, int frames){
		
		
		int waitFrames = 0;
		
		while(waitFrames < frames){
			
			waitFrames++;
			yield return null;
		}
			
		
		Destroy(lastObject);
		
	}

	// This only refreshes the colors for any given part, rather than sorting through the entire object array.
	// basically just helps with load times
	// It also allows Unity to ignore the entire if statement chain in the Refresh(part, change) FUnction. Which means fewer color change errors
	// and more opportunity to catch true errors if there are any
	public virtual void RefreshColor(string part){
		
		switch(part){
			case "hair":
				
				((SpriteRenderer)currentHair.GetComponent(typeof(SpriteRenderer))).color = hairColor[PlayerPrefs.GetInt("HairColor")];
				break;
			
			case "eyes":
				((SpriteRenderer)currentEyes.GetComponent(typeof(SpriteRenderer))).color = eyesColor[PlayerPrefs.GetInt("EyesColor")];
			break;
			
			case "top":
				((SpriteRenderer)currentTop.GetComponent(typeof(SpriteRenderer))).color = topsColor[PlayerPrefs.GetInt("TopColor")];
				break;
				
			case "bottom":
				((SpriteRenderer)currentBottom.GetComponent(typeof(SpriteRenderer))).color = bottomsColor[PlayerPrefs.GetInt("BottomColor")];
				break;
				
			case "body":
				
				if(PlayerPrefs.GetInt("BodyColor") >= bodyColor.Length)
					PlayerPrefs.SetInt("BodyColor", 0);
				
				if(PlayerPrefs.GetInt("BodyColor") < 0)
					PlayerPrefs.SetInt("BodyColor", bodyColor.Length - 1);
				
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
				
				((SpriteRenderer)currentMouth.GetComponent(typeof(SpriteRenderer))).color = bodyColor[PlayerPrefs.GetInt("BodyColor")];
				
				break;
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// This function saves the current part objects, in case the player cancells their changes
	/// </summary>
	public virtual void Save(){
		// Awake calls this, so Revert has a snapshot once any PlayerManager has woken.
		save = new int[] { PlayerPrefs.GetInt("HairSelection"), 
			PlayerPrefs.GetInt("EyesSelection"),
			PlayerPrefs.GetInt("TopSelection"),
			PlayerPrefs.GetInt("BottomSelection"),
			PlayerPrefs.GetInt("HairColor"),
			PlayerPrefs.GetInt("EyesColor"),
			PlayerPrefs.GetInt("TopColor"),
			PlayerPrefs.GetInt("BottomColor"),
			PlayerPrefs.GetInt("BodyColor")};
	}


	/// <summary>
	/// This function reverts to the saved values
	/// </summary>
	public virtual void Revert(){
		
		// Values are written back unchecked. Refresh("body") below then wraps BodyColor into
		// range.
		PlayerPrefs.SetInt("HairSelection", save[0]);
		PlayerPrefs.SetInt("EyesSelection", save[1]);
		PlayerPrefs.SetInt("TopSelection", save[2]);
		PlayerPrefs.SetInt("BottomSelection", save[3]);
		PlayerPrefs.SetInt("HairColor", save[4]);
		PlayerPrefs.SetInt("EyesColor", save[5]);
		PlayerPrefs.SetInt("TopColor", save[6]);
		PlayerPrefs.SetInt("BottomColor", save[7]);
		PlayerPrefs.SetInt("BodyColor", save[8]);
		
		Refresh("hair");
		Refresh("eyes");
		Refresh("top");
		Refresh("bottom");
		Refresh("body");
		
	}
	
	/// <summary>
	/// Updates the availability.
	/// </summary>
	public virtual void UpdateAvailability(){
		
		// The +1 slot stays false and acts as the wrap sentinel for ChangePart's search. Every
		// part array must hold at least one item, because index 0 is read below.
		hairAvailability = new bool[hair.Length + 1];
		eyesAvailability = new bool[eyes.Length + 1];
		topsAvailability = new bool[tops.Length + 1];
		bottomsAvailability = new bool[bottoms.Length + 1];
		
		
		
		// The first item of each part is always available
		PlayerPrefs.SetInt("Hair:" + hair[0].transform.name, 1);
		PlayerPrefs.SetInt("Eyes:" + eyes[0].transform.name, 1);
		PlayerPrefs.SetInt("Tops:" + tops[0].transform.name, 1);
		PlayerPrefs.SetInt("Bottoms:" + bottoms[0].transform.name, 1);

		
		
			for(int i = 0; i< hair.Length; i++){
			
				if(PlayerPrefs.GetInt("Hair:" + hair[i].transform.name) == 0){
					
					hairAvailability[i] = false;
				
				}else{
					
					
					hairAvailability[i] = true;
				}
				
			}
		
			for(int i = 0; i< eyes.Length; i++){
			
				if(PlayerPrefs.GetInt("Eyes:" + eyes[i].transform.name) == 0){
					
					eyesAvailability[i] = false;
				
				}else{
					
					
					eyesAvailability[i] = true;
				}
				
			}
		
			for(int i = 0; i < tops.Length; i++){
			
				if(PlayerPrefs.GetInt("Tops:" + tops[i].transform.name) == 0){
					
					topsAvailability[i] = false;
				
				}else{
					
					
					topsAvailability[i] = true;
				}
				
			}
		
			for(int i = 0; i< bottoms.Length; i++){
			
				if(PlayerPrefs.GetInt("Bottoms:" + bottoms[i].transform.name) == 0){
					
					bottomsAvailability[i] = false;
				
				}else{
					
					
					bottomsAvailability[i] = true;
				}
				
			}
		
		
	}
	
	/// <summary>
	/// Unlocks all options.
	/// </summary>
	public virtual void UnlockAllOptions(){
		
		foreach(GameObject itemHair in hair){
			
			PlayerPrefs.SetInt("Hair:" + itemHair.transform.name, 1);
		}
		
		foreach(GameObject itemEyes in eyes){
			
			PlayerPrefs.SetInt("Eyes:" + itemEyes.transform.name, 1);
		}
		
		foreach(GameObject itemTops in tops){
			
			PlayerPrefs.SetInt("Tops:" + itemTops.transform.name, 1);
		}
		
		foreach(GameObject itemBottoms in bottoms){
			
			PlayerPrefs.SetInt("Bottoms:" + itemBottoms.transform.name, 1);
		}
		
	}
	
	/// <summary>
	/// Locks all options (Probably not necessary, but handy for debugging)
	/// </summary>
	public virtual void LockAllOptions(){
		
		foreach(GameObject itemHair in hair){
			
			PlayerPrefs.SetInt("Hair:" + itemHair.transform.name, 0);
		}
		
		foreach(GameObject itemEyes in eyes){
			
			PlayerPrefs.SetInt("Eyes:" + itemEyes.transform.name, 0);
		}
		
		foreach(GameObject itemTops in tops){
			
			PlayerPrefs.SetInt("Tops:" + itemTops.transform.name, 0);
		}
		
		foreach(GameObject itemBottoms in bottoms){
			
			PlayerPrefs.SetInt("Bottoms:" + itemBottoms.transform.name, 0);
		}
		
		
		// Requires at least two hair items and two tops. UpdateAvailability re-unlocks index 0 of
		// every part again on its next run.
		PlayerPrefs.SetInt("Hair:" + hair[1].transform.name, 1);
		PlayerPrefs.SetInt("Eyes:" + eyes[0].transform.name, 1);
		PlayerPrefs.SetInt("Tops:" + tops[1].transform.name, 1);
		PlayerPrefs.SetInt("Bottoms:" + bottoms[0].transform.name, 1);
		
	}
	
	/// <summary>
	/// Co-Routine that moves the character's arms and legs through 4 different animation sprites. The amount of time between the change of each sprite is determined by the speed variable.
	/// </summary>
	public virtual IEnumerator Move() {
		// Four steps per loop, each lasting 0.7 × speed seconds. With speed 0.5 a step is 0.35 s
		// and a full cycle is 1.4 s. The speed is re-read before each step, so tempo changes apply
		// from the next step.
		for (;;) {
			float waitTime;
			waitTime = 0;
			step = 1;
			
			if(speedOverride)
				waitTime = thisSpeed * .7f;
			else
				waitTime = speed * .7f;
			
			yield return new WaitForSeconds(waitTime);
				
			step = 2;
				
			if(speedOverride)
				waitTime = thisSpeed * .7f;
			else
				waitTime = speed * .7f;
			
			yield return new WaitForSeconds(waitTime);
				
			step = 3;
				
			if(speedOverride)
				waitTime = thisSpeed * .7f;
			else
				waitTime = speed * .7f;
			
			yield return new WaitForSeconds(waitTime);
				
			step = 4;
				
			if(speedOverride)
				waitTime = thisSpeed * .7f;
			else
				waitTime = speed * .7f;
			
			yield return new WaitForSeconds(waitTime);
		}
	}

	
	/// <summary>
	/// Sets the animation step used in the actual gameplay from the given sprite number. The mouth object is left unchanged.
	/// </summary>
	public virtual void SetSongSprite(int spriteNumber){
		
		// spriteNumber 0–3 maps to step 1–4. An object named "Mouth" keeps its current step.
		if(transform.name != "Mouth"){
			
			step = spriteNumber + 1;
		}
	}
	public virtual void Main(){}
	
}
