using System;
using UnityEngine;

[Serializable]
public class WorldMapManager : MonoBehaviour{

	static public MapStatus currentState;

	static public bool allowClick;

	static public bool introducing;

	// true while a drag scrolls the map, so that buttons under the finger do not click
	static public bool mapMove;

	static public float selectedLocation;
}
