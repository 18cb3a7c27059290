using System;
using System.Collections;
using UnityEngine;

// The world map's controller: the map's scrolling (drag, snap, the first visit's glide), the chosen world's playbill, LastWorldVisited.
[Serializable]
public class WorldMapManager : MonoBehaviour{

	static public MapStatus currentState;

	static public bool allowClick;

	static public bool introducing;

	// true while a drag scrolls the map, so that buttons under the finger do not click
	static public bool mapMove;

	static public float selectedLocation;

	// the map: its worlds (ChangeMapState) are its children
	public Transform map;

	// the chosen world's playbill (GoToWorld, HardModeToggle, high scores), in view while a world is chosen
	public Transform playbill;

	public float playbillShown;

	public float playbillHidden;

	public TextMesh worldName;

	public HardModeToggle hardMode;

	public AudioClip music;

	// how far a finger moves before it drags the map
	public float dragDistance = 0.5f;

	[HideInInspector]
	public World shownWorld;

	[HideInInspector]
	public int dragFinger = -1;

	[HideInInspector]
	public float dragStart;

	[HideInInspector]
	public float mapStart;

	public virtual void Start()
	{
		mapMove = false;
		introducing = false;
		allowClick = true;
		currentState = MapStatus.Clear;
		foreach (ChangeMapState world in map.GetComponentsInChildren<ChangeMapState>())
			if (world.worldNameVar == PlayerPrefs.GetString("LastWorldVisited"))
				selectedLocation = world.transform.localPosition.x;
		SetMap(-selectedLocation);
		AudioManager.Loop(true);
		AudioManager.PlaySong(music);
		if (PlayerPrefs.GetInt("PackingPeanutFactoryFirstOpeningPlayed") == 0)
			StartCoroutine(Introduce());
		StartCoroutine(NotifyWorlds());
	}

	// the worlds that the last run opened, one notice after another, by their full names
	public virtual IEnumerator NotifyWorlds()
	{
		Master master = (Master)Camera.main.GetComponent(typeof(Master));
		foreach (string name in Master.mapNotifyWorlds)
			foreach (World world in master.worlds)
				if (world.basic.worldNameVar == name)
				{
					while (Master.notifying)
						yield return null;
					yield return StartCoroutine(master.LaunchNotification(world.basic.worldNameFull + "\n Unlocked!", NotificationType.lockedWorld));
				}
		Master.mapNotifyWorlds = new string[0];
	}

	// the first visit: the map shows itself from its far end and lands on the first world
	public virtual IEnumerator Introduce()
	{
		currentState = MapStatus.Intro;
		introducing = true;
		SetMap(-Edge(true));
		while (Mathf.Abs(map.localPosition.x + selectedLocation) > 0.01f)
			yield return null;
		introducing = false;
	}

	public virtual void Update()
	{
		Drag();
		if (dragFinger == -1)
			SetMap(Mathf.MoveTowards(Mathf.Lerp(map.localPosition.x, -selectedLocation, Time.deltaTime * (introducing ? 2 : 5)), -selectedLocation, Time.deltaTime));
		allowClick = !mapMove && Mathf.Abs(map.localPosition.x + selectedLocation) < 1;

		// a locked world's notice returns to the clear map (the hard mode's notice returns to the playbill itself)
		if (currentState == MapStatus.Notification && !Master.notifying && shownWorld == null)
			currentState = MapStatus.Clear;
		bool chosen = currentState == MapStatus.Confirmation || currentState == MapStatus.HighScore || (currentState == MapStatus.Notification && shownWorld != null);
		if (currentState == MapStatus.Confirmation && shownWorld != Master.currentWorld)
		{
			shownWorld = Master.currentWorld;
			worldName.text = shownWorld.basic.worldNameFull;
			hardMode.UpdateVisuals(true);
			PlayerPrefs.SetString("LastWorldVisited", shownWorld.basic.worldNameVar);
		}
		if (!chosen)
			shownWorld = null;
		Vector3 position = playbill.localPosition;
		position.y = Mathf.MoveTowards(Mathf.Lerp(position.y, chosen ? playbillShown : playbillHidden, Time.deltaTime * 8), chosen ? playbillShown : playbillHidden, Time.deltaTime);
		playbill.localPosition = position;
	}

	// a finger that goes down on the clear map drags it once it has moved far enough; on release the map snaps to the nearest world
	public virtual void Drag()
	{
		if (dragFinger == -1 && currentState == MapStatus.Clear)
			for (int i = 0; i < Finger.identity.Length && dragFinger == -1; i++)
				if (Finger.GetExists(i) && Finger.GetPhase(i) == TouchPhase.Began)
				{
					dragFinger = i;
					dragStart = Finger.GetPosition(i).x;
					mapStart = map.localPosition.x;
				}
		if (dragFinger == -1)
			return;
		if (Finger.GetExists(dragFinger) && currentState == MapStatus.Clear)
		{
			float moved = Finger.GetPosition(dragFinger).x - dragStart;
			if (Mathf.Abs(moved) > dragDistance)
				mapMove = true;
			if (mapMove)
				SetMap(Mathf.Clamp(mapStart + moved, -Edge(true), -Edge(false)));
			return;
		}
		if (mapMove)
		{
			float nearest = float.MaxValue;
			foreach (ChangeMapState world in map.GetComponentsInChildren<ChangeMapState>())
				if (Mathf.Abs(world.transform.localPosition.x + map.localPosition.x) < nearest)
				{
					nearest = Mathf.Abs(world.transform.localPosition.x + map.localPosition.x);
					selectedLocation = world.transform.localPosition.x;
				}
		}
		mapMove = false;
		dragFinger = -1;
	}

	// the place of the last world (or of the first)
	public virtual float Edge(bool last)
	{
		float edge = last ? float.MinValue : float.MaxValue;
		foreach (ChangeMapState world in map.GetComponentsInChildren<ChangeMapState>())
			edge = last ? Mathf.Max(edge, world.transform.localPosition.x) : Mathf.Min(edge, world.transform.localPosition.x);
		return edge;
	}

	public virtual void SetMap(float x)
	{
		Vector3 position = map.localPosition;
		position.x = x;
		map.localPosition = position;
	}
}
