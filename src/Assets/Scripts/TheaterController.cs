/*
 * Sets up the theater screen. Awake spawns three player copies from one prefab, and each frame
 * Update slides the theater, the stats screen and two color panels toward positions chosen by the
 * static currentState. The state, button cooldown and customizing flag are static so other
 * scripts, such as the show button, can read and set them. Start resets them each time the scene
 * loads, and all movement pauses while Master.notifying is true.
 */
using UnityEngine;

public enum TheaterStatus {
	Home,
	Front,
	Stats,
	CustomizeNoColor,
	CustomizeColor,
	Show
}

[System.Serializable]
public class TheaterController : MonoBehaviour {

	/// <summary>
	/// Recomputed every frame. It is the step for MoveTowards and the factor for Lerp.
	/// </summary>
	[HideInInspector]
	public float speed;
	[System.NonSerialized]
	public static TheaterStatus currentState;
	[System.NonSerialized]
	public static bool customizing = false;
	/// <summary>
	/// Has no lower bound. Update subtracts deltaTime every frame, even during notifications, and
	/// any value below zero lets a click through.
	/// </summary>
	[System.NonSerialized]
	public static float buttonCooldown = 0;
	[HideInInspector]
	public Master controller;
	
	public GameObject statsScreen, colors1, colors2, playerPrefab;
	
	[HideInInspector]
	public GameObject player1, player2, player3;

	public Transform player3Parent;

	// Use this for initialization
	public virtual void Awake () 
	{
		player1 = (GameObject)Instantiate(playerPrefab);
		player2 = (GameObject)Instantiate(playerPrefab);
		player3 = (GameObject)Instantiate(playerPrefab);
		// All three copies get the same name.
		player1.transform.name = "Player";
		player2.transform.name = "Player";
		player3.transform.name = "Player";
		player1.transform.position = new Vector3(3.579f, -5.1f, 9);
		player2.transform.position = new Vector3(52, -7.35f, 8.5f);
		player3.transform.position = new Vector3(-2f, -24.9f, -2.865f);
		player1.transform.localScale = new Vector3(1, 1, 1);
		player2.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
		player3.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
		player1.transform.parent = transform;
		player2.transform.parent = transform;
		// player3 is not a child of this transform, so the slides in Update do not move it, while
		// player1 and player2 move with the theater.
		player3.transform.parent = player3Parent;
		// Only the first two copies walk, and player2 is flagged as the front-of-house walker.
		player1.gameObject.AddComponent(typeof(PlayerWalking));
		player2.gameObject.AddComponent(typeof(PlayerWalking));
		player2.GetComponent<PlayerWalking>().frontOfHousePlayer = true;
		
		player1.GetComponent<PlayerManager>().speedOverride = true;
		player1.GetComponent<PlayerManager>().thisSpeed = 0.3f;
		player2.GetComponent<PlayerManager>().speedOverride = true;
		player2.GetComponent<PlayerManager>().thisSpeed = 0.3f;
		// player3 runs at 1.4 instead of 0.3 and starts in the head-bob state.
		player3.GetComponent<PlayerManager>().speedOverride = true;
		player3.GetComponent<PlayerManager>().thisSpeed = 1.4f;
		player3.GetComponent<PlayerManager>().currentState = PlayerState.SpecialHeadBob;
	}
	
	public virtual void Start () 
	{
		controller = Camera.main.GetComponent<Master>();
		PlayAudio();
		currentState = TheaterStatus.Stats;
		buttonCooldown = 0;
		customizing = false;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		speed = Time.deltaTime * 8;
		
		buttonCooldown -= Time.deltaTime;

		if (!Master.notifying)
		{
			switch (currentState)
			{
				case TheaterStatus.Home: 
					AudioManager.humCharacter = Person.None;
					// MoveTowards takes a fixed step, then Lerp closes a share of what is left. At
					// 60 fps speed is about 0.133, so from x = -32 the first step moves 0.133 and
					// Lerp then moves about 1.06. Large gaps close fast, and MoveTowards never
					// overshoots, so the target is reached exactly. Assigning a Vector2 sets z to
					// 0.
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,0), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(0,0), speed/4);
					// A Vector3 is used here so the stats screen keeps z = 2.
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed * 2);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed/2);
					// The color panels use only Lerp, so they approach their targets without a
					// fixed step.
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-20), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22,0.2f), speed);
				break;
				
				case TheaterStatus.Front: 
					AudioManager.humCharacter = Person.None;
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(-32,0), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(-32,0), speed/4);
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed * 2);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed/2);
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-20), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22,0.2f), speed);
				break;
				
				case TheaterStatus.Stats:
					// Stats and both customize states clear customizing. Home, Front and Show
					// leave it unchanged.
					customizing = false;
					AudioManager.humCharacter = Person.None;
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,0), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(0,0), speed/4);
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(0,0,2), speed * 1.25f);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(0,0,2), speed/5);
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-20), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22,0.2f), speed);
				break;
				
				case TheaterStatus.CustomizeNoColor:
					customizing = false;
					// A hum character is set only in the two customize states.
					AudioManager.humCharacter = Person.Peter;
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,25.1f), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(0,25.1f), speed/4);
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed * 2);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed/2);
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-20), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22,0.2f), speed);
				break;

				case TheaterStatus.CustomizeColor:
					customizing = false;
					AudioManager.humCharacter = Person.Peter;
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,25.1f), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(0,25.1f), speed/4);
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed * 2);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed/2);
					// Only CustomizeColor brings the color panels on screen. Every other state
					// parks them at (0,-20) and (22,0.2).
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-14.15f), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(12.4f,0.2f), speed);
				break;
				
				case TheaterStatus.Show: 
					AudioManager.humCharacter = Person.None;
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,0), speed);
					transform.position = Vector2.Lerp(transform.position, new Vector2(0,0), speed/4);
					statsScreen.transform.position = Vector3.MoveTowards(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed * 2);
					statsScreen.transform.position = Vector3.Lerp(statsScreen.transform.position, new Vector3(-32.3f,0,2), speed/2);
					colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0,-20), speed);
					colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22,0.2f), speed);
				break;
				
				default:
				break;
			}
		}
	}
	
	public virtual void PlayAudio()
	{
		// Called from Start, so the current world's music intro begins each time the scene loads.
		StartCoroutine(AudioManager.PlaySongIntro(null, Master.currentWorld.audio.music, 0));
	}
}
