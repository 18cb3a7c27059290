/*
 * Awake fixes the static state once from the device clock's hour, so every script that reads
 * TimeManager.state in the scene sees one value for the whole visit. Start runs after Awake and
 * tints sprites only for either night state, multiplying each child sprite's RGB by nightTint and
 * keeping its alpha.
 */
using System;
using UnityEngine;

// The world map's time of day (night 19:00-6:59 unless IgnoreTimeOfDay; evil when WorldMapState is 1), and its night tint.
[Serializable]
public class TimeManager : MonoBehaviour
{
	[NonSerialized]
	public static TimeState state;

	public Color nightTint = new Color(0.45f, 0.45f, 0.7f, 1);

	public virtual void Awake()
	{
		state = StateAt(DateTime.Now.Hour);
	}

	public virtual void Start()
	{
		if (state != TimeState.NightNormal && state != TimeState.NightEvil)
			return;
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
			if (sprite.GetComponent(typeof(DoNotIncludeInTODEffect)) == null)
				sprite.color = new Color(sprite.color.r * nightTint.r, sprite.color.g * nightTint.g, sprite.color.b * nightTint.b, sprite.color.a);
	}

	public static TimeState StateAt(int hour)
	{
		bool evil = PlayerPrefs.GetInt("WorldMapState") == 1;
		// The hour is 0 to 23, so 19 to 23 and 0 to 6 count as night: 18 gives day and 6 gives
		// night. IgnoreTimeOfDay set to 1 forces day.
		if (PlayerPrefs.GetInt("IgnoreTimeOfDay") != 1 && (hour >= 19 || hour < 7))
			return evil ? TimeState.NightEvil : TimeState.NightNormal;
		return evil ? TimeState.DayEvil : TimeState.DayNormal;
	}
}
