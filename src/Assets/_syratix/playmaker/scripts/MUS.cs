/*
 * Runs a two-row rhythm game. At start it randomly places notes on the top or bottom row for beats
 * from index 3 of hitTimes onward. Every frame Update slides each note along x by its beat time
 * minus ShowManager.currentMusicLocation, and turns up/down keys or finger touches into TopRowHit
 * or BottomRowHit. These grade the nearest unjudged note on their row and spawn feedback and stage
 * effects. The Gameplay coroutine marks notes that pass unhit as misses, and after the last beat
 * it writes a percentage score into ShowManager.scores[1].
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MUS : MonoBehaviour {
	/// <summary>
	/// Beat times compared against ShowManager.currentMusicLocation. Entry 0 gates the start of
	/// Gameplay, the last entry ends it, and only indices 3 and up can get notes.
	/// </summary>
	public float[] hitTimes;
	[HideInInspector]
	public float score;
	public Sprite[] lightSprites;
	public Color[] lightColors;
	
	public SpriteRenderer stageLights;
	public SpriteRenderer stageLightGlow;
	public ParticleSystem smokeMachine;
	public GameObject[] flyOvers;
	
	public GameObject hitButtonPrefab;
	public GameObject deskContentsHolder;
	public GameObject[] feedback;
	
	[HideInInspector]
	public Vector3 topFeedbackLocation;
	[HideInInspector]
	public Vector3 bottomFeedbackLocation;
	
	/// <summary>
	/// Parallel arrays indexed by note: hitButtons, hitButtonScores, hitButtonBeatNumbers and
	/// hitButtonTop are read together by Update, Gameplay and both row-hit methods, so they must
	/// keep the same length.
	/// </summary>
	[HideInInspector]
	public GameObject[] hitButtons;
	/// <summary>
	/// 0 means not yet judged. A hit stores a positive grade and a passed note stores badScore, so
	/// the row-hit methods skip any nonzero entry.
	/// </summary>
	[HideInInspector]
	public float[] hitButtonScores;
	[HideInInspector]
	public int[] hitButtonBeatNumbers;
	[HideInInspector]
	public bool[] hitButtonTop;
	[HideInInspector]
	public float[] startLocationY;
	[HideInInspector]
	public float leftSide;
	[HideInInspector]
	public float rightSide;
	[HideInInspector]
	public float showLocationZ;
	[HideInInspector]
	public float hideLocationZ;
	[HideInInspector]
	public float noteSpeed;
	[HideInInspector]
	public float lastLightNumber;
	/// <summary>
	/// Goes up by one for each miss feedback and down by one, never below 0, for each hit feedback.
	/// Gameplay clears ShowManager.good while this is above 1.
	/// </summary>
	[HideInInspector]
	public int misses;
	
	/// <summary>
	/// Local-x distance from leftSide within which a press counts. It is also how far past leftSide
	/// a note may travel before Gameplay marks it missed.
	/// </summary>
	public float hitRange;
	[HideInInspector]
	public float badScore;
	[HideInInspector]
	public float badCounter;
	/// <summary>
	/// One flag per finger index, so a held touch triggers only once. It is sized 5, so
	/// Finger.identity must not be longer.
	/// </summary>
	[HideInInspector]
	public bool[] clicked;
	
	public GameObject topButton;
	public GameObject bottomButton;
	public float buttonDistance;
	
	/// <summary>
	/// Index 0 flashes on top-row hits and index 1 on bottom-row hits; Update fades each back to
	/// transparent.
	/// </summary>
	public SpriteRenderer[] feedbackLights;
	
	
	/// <summary>
	/// Sets the layout values before CreateNotes, which reads startLocationY and showLocationZ.
	/// Gameplay starts only when there is at least one beat, because it reads hitTimes[0].
	/// </summary>
	public virtual void  Start (){
		misses = 0;
		clicked = new bool[5];
		badCounter = 0;
		startLocationY = new float[2];
		startLocationY = new float[]{-0.079f, -0.291f};
		topFeedbackLocation = new Vector3(-0.455f, 0.1f, -0.2f);
		bottomFeedbackLocation = new Vector3(-0.455f, -0.44f, -0.2f);
		leftSide = -0.48f;
		rightSide = 0.79f;
		showLocationZ = -0.01f;
		hideLocationZ = 10;
		lastLightNumber = 0;
		// On the final 0–100 scale, each stray press costs 0.45 points.
		badScore = -0.45f;
		noteSpeed = 1;
		
		for (var i = 0; i < hitTimes.Length; i++) {
			hitTimes[i] += 0;
		}
		
		CreateNotes();
		
		if (hitTimes.Length > 0) {
			StartCoroutine(Gameplay());
		}
	}
	
	public virtual void  Update (){
		for (var i = 0; i < hitButtons.Length; i++) {
			var newPosition = hitButtons[i].transform.localPosition;
			// A note reaches leftSide exactly on its beat. Example: beat 12.0, music at 11.5,
			// noteSpeed 1 gives x = -0.48 + 0.5 = 0.02.
			newPosition.x = leftSide + noteSpeed * (hitTimes[hitButtonBeatNumbers[i]] -
			ShowManager.currentMusicLocation);
			hitButtons[i].transform.localPosition = newPosition;
			// Visible only strictly between leftSide and rightSide. A note at or just past
			// leftSide is hidden but can still be hit within hitRange.
			if (hitButtons[i].transform.localPosition.x > leftSide && hitButtons[i].transform.localPosition.x < rightSide) {
				var newColor = hitButtons[i].GetComponent<SpriteRenderer>().color;
				newColor.a = 1;
				hitButtons[i].GetComponent<SpriteRenderer>().color = newColor;
			}
			else {
				var newColor2 = hitButtons[i].GetComponent<SpriteRenderer>().color;
				newColor2.a = 0;
				hitButtons[i].GetComponent<SpriteRenderer>().color = newColor2;
			}
		}
		
		for (var i2 = 0; i2 < feedbackLights.Length; i2++) {
			var newColor3 = feedbackLights[i2].color;
			// Alpha drops by 4 per second, so a full flash is gone in 0.25 s.
			newColor3.a = Mathf.MoveTowards(feedbackLights[i2].color.a, 0,
			Time.deltaTime * 4);
			feedbackLights[i2].color = newColor3;
		}
		
		if (Input.GetKeyDown("up")) {
			TopRowHit();
		}
		if (Input.GetKeyDown("down")) {
			BottomRowHit();
		}
		for (var i3 = 0; i3 < Finger.identity.Length; i3++) {
			if (Finger.GetExists(i3)) {
				if (Finger.GetInGame(i3)) {
					// A touch that is present and in game fires once, until it lifts or leaves. It
					// goes to whichever button is closer, but only if it is within buttonDistance.
					if (!clicked[i3]) {
						clicked[i3] = true;
						if (Vector2.Distance(Finger.GetPosition(i3), topButton.transform.position) < Vector2.Distance(Finger.GetPosition(i3), bottomButton.transform.position)) {
							if (Vector2.Distance(Finger.GetPosition(i3), topButton.transform.position) < buttonDistance) {
								TopRowHit();
							}
						}
						else if (Vector2.Distance(Finger.GetPosition(i3), bottomButton.transform.position) < buttonDistance) {
							BottomRowHit();
						}
						// At most one new touch is handled per frame. Other new touches keep
						// clicked false and are handled on later frames.
						break;
					}
				}
				else {
					clicked[i3] = false;
				}
			}
			else {
				clicked[i3] = false;
			}
		}
	}
	
	public virtual void  CreateNotes (){
		// Beats 0–2 never get notes. For each later beat there is a 60% chance of a top note;
		// otherwise a second roll under 0.9 gives a bottom note, so about 36% bottom and 4% none.
		for (var i = 3; i < hitTimes.Length; i++) {
			if (Random.value < 0.6f) {
				// Each note grows the arrays through the Add helpers, which need hitButtons,
				// hitButtonBeatNumbers and hitButtonTop to be non-null already.
				hitButtons = AddObject(hitButtons,(GameObject)Instantiate(hitButtonPrefab));
				hitButtonBeatNumbers = AddNumber(hitButtonBeatNumbers,i);
				hitButtonTop = AddBoolean(hitButtonTop,true);
			}
			else if (Random.value < 0.9f) {
				hitButtons = AddObject(hitButtons,(GameObject)Instantiate(hitButtonPrefab));
				hitButtonBeatNumbers = AddNumber(hitButtonBeatNumbers,i);
				hitButtonTop = AddBoolean(hitButtonTop,false);
			}
		}
		hitButtonScores = new float[hitButtons.Length];
		for (var i2 = 0; i2 < hitButtons.Length; i2++) {
			hitButtonScores[i2] = 0;
			// The parent is set first, so the z and y written next are local to
			// deskContentsHolder. x is set later by Update.
			hitButtons[i2].transform.parent = deskContentsHolder.transform;
			var newLocalPosition = hitButtons[i2].transform.localPosition;
			newLocalPosition.z = showLocationZ;
			hitButtons[i2].transform.localPosition = newLocalPosition;
			// Top notes are red at startLocationY[0]; bottom notes are blue at startLocationY[1].
			if (hitButtonTop[i2]) {
				var newPosition = hitButtons[i2].transform.localPosition;
				newPosition.y = startLocationY[0];
				hitButtons[i2].transform.localPosition = newPosition;
				hitButtons[i2].GetComponent<SpriteRenderer>().color = Color.red;
			}
			else {
				var newPosition2 = hitButtons[i2].transform.localPosition;
				newPosition2.y = startLocationY[1];
				hitButtons[i2].transform.localPosition = newPosition2;
				hitButtons[i2].GetComponent<SpriteRenderer>().color = Color.blue;
			}
			hitButtons[i2].transform.localScale = new Vector3(1, 1, 1);
		}
	}
		
	public virtual IEnumerator Gameplay (){
		while (ShowManager.currentMusicLocation < hitTimes[0]) {
			yield return null;
		}
		ShowManager.good = true;
		if (Master.allowShow) {
			smokeMachine.emissionRate = 40;
		}
		smokeMachine.startSpeed = 9;
		while (ShowManager.currentMusicLocation < hitTimes[hitTimes.Length - 1]) {
			for (var i2 = 0; i2 < hitButtons.Length; i2++) {
				// A note more than hitRange past leftSide that is still 0 is marked missed once.
				// Storing badScore stops a repeat and removes it from the row-hit search.
				if (hitButtons[i2].transform.localPosition.x < leftSide - hitRange) {
					if (hitButtonScores[i2] == 0) {
						hitButtonScores[i2] = badScore;
						var newColor2 = stageLights.color;
						newColor2.a = 0;
						stageLights.color = newColor2;
						var newColor3 = stageLightGlow.color;
						newColor3.a = 0;
						stageLightGlow.color = newColor3;
						Feedback(hitButtonTop[i2], 3);
					}
				}
			}
			if (misses > 1) {
				ShowManager.good = false;
			}
			else {
				ShowManager.good = true;
			}
			yield return null;
		}
		// Only positive grades are summed, so missed notes add 0 rather than badScore.
		for (var i = 0; i < hitButtonScores.Length; i++) {
			if (hitButtonScores[i] > 0) {
				score += hitButtonScores[i];
			}
		}
		// Average grade times 100, minus the stray presses. Example: 10 notes with grades summing
		// 8 gives 80; 4 stray presses give 80 - 1.8 = 78.2. The result is clamped at 0.
		score = score / hitButtons.Length * 100;
		score = Mathf.Max(0, score + badCounter * badScore);
		GameObject.FindGameObjectWithTag("ShowManager").GetComponent<ShowManager>().scores[1] = score;
		if (Master.allowShow) {
			smokeMachine.emissionRate = 10;
		}
		smokeMachine.startSpeed = 3;
		// Fades both lights at 0.5 alpha per second, so full brightness takes 2 s.
		while (stageLights.color.a != 0 || stageLightGlow.color.a != 0) {
			var newColor = stageLights.color;
			newColor.a = Mathf.MoveTowards(stageLights.color.a, 0, Time.deltaTime *
			0.5f);
			stageLights.color = newColor;
			var newColor2 = stageLightGlow.color;
			newColor2.a = Mathf.MoveTowards(stageLightGlow.color.a, 0, Time.deltaTime *
			0.5f);
			stageLightGlow.color = newColor2;
			yield return null;
		}
		yield return null;
	}
	
	public virtual void  TopRowHit (){
		var closestIndex = -1;
		var minDistance = 100f;
		// Linear scan for the unjudged top-row note whose x is closest to leftSide. closestIndex
		// stays -1 if none qualifies.
		for (var i2 = 0; i2 < hitButtons.Length; i2++) {
			if (Mathf.Abs(leftSide - hitButtons[i2].transform.localPosition.x) < minDistance) {
				if (hitButtonScores[i2] == 0) {
					if (hitButtonTop[i2]) {
						closestIndex = i2;
						minDistance = Mathf.Abs(leftSide - hitButtons[i2].transform.localPosition.x);
					}
				}
			}
		}
		if (minDistance < hitRange && closestIndex != -1) {
			var newColorC = feedbackLights[0].color;
			newColorC.a = 1;
			feedbackLights[0].color = newColorC;
			// Linear grade: distance 0 gives 1.0 and distance hitRange gives 0.5. Example:
			// hitRange 0.1 and distance 0.01 give 0.45 + 0.5 = 0.95, which is stored as 1.
			hitButtonScores[closestIndex] = (1 - minDistance / hitRange) / 2 +
			0.5f;
			// Above 0.93 means distance under 0.14 × hitRange. Above 0.85 means under 0.3 ×
			// hitRange. The stored grades are snapped to 1, 0.85 or 0.7.
			if (hitButtonScores[closestIndex] > 0.93f) {
				hitButtonScores[closestIndex] = 1;
				Feedback(true, 0);
				if (Master.allowShow) {
					var newColor = stageLights.color;
					newColor.a = 1;
					stageLights.color = newColor;
					var newColor2 = stageLightGlow.color;
					newColor2.a = 1;
					stageLightGlow.color = newColor2;
				}
				LightChange();
			}
			else if (hitButtonScores[closestIndex] > 0.85f) {
				hitButtonScores[closestIndex] = 0.85f;
				Feedback(true, 1);
				if (Master.allowShow) {
					var newColor3 = stageLights.color;
					newColor3.a = 1;
					stageLights.color = newColor3;
					var newColor4 = stageLightGlow.color;
					newColor4.a = 1;
					stageLightGlow.color = newColor4;
				}
				LightChange();
			}
			else {
				hitButtonScores[closestIndex] = 0.7f;
				Feedback(true, 2);
				if (Master.allowShow) {
					var newColor5 = stageLights.color;
					newColor5.a = 0.4f;
					stageLights.color = newColor5;
					var newColor6 = stageLightGlow.color;
					newColor6.a = 0.4f;
					stageLightGlow.color = newColor6;
				}
				LightChange();
			}
		}
		else {
			// A press with no note in range counts toward badCounter, blacks out the lights, and
			// spawns feedback 3, which also counts in misses.
			badCounter += 1;
			var newColor7 = stageLights.color;
			newColor7.a = 0;
			stageLights.color = newColor7;
			var newColor8 = stageLightGlow.color;
			newColor8.a = 0;
			stageLightGlow.color = newColor8;
			Feedback(true, 3);
		}
	}
	
	public virtual void  BottomRowHit (){
		var closestIndex = -1;
		var minDistance = 100f;
		// Same search as TopRowHit but for the bottom row. Here the raw grade is kept, the bands
		// are 0.85 and 0.7, and every hit launches a fly-over.
		for (var i2 = 0; i2 < hitButtons.Length; i2++) {
			if (Mathf.Abs(leftSide - hitButtons[i2].transform.localPosition.x) < minDistance) {
				if (hitButtonScores[i2] == 0) {
					if (!hitButtonTop[i2]) {
						closestIndex = i2;
						minDistance = Mathf.Abs(leftSide - hitButtons[i2].transform.localPosition.x);
					}
				}
			}
		}
		if (minDistance < hitRange && closestIndex != -1) {
			var newColorC = feedbackLights[1].color;
			newColorC.a = 1;
			feedbackLights[1].color = newColorC;
			hitButtonScores[closestIndex] = (1 - minDistance / hitRange) / 2 +
			0.5f;
			if (hitButtonScores[closestIndex] > 0.85f) {
				Feedback(false, 0);
				FlyOver();
			}
			else if (hitButtonScores[closestIndex] > 0.7f) {
				Feedback(false, 1);
				FlyOver();
			}
			else {
				Feedback(false, 2);
				FlyOver();
			}
		}
		else {
			badCounter += 1;
			Feedback(false, 3);
		}
	}
	
	/// <summary>
	/// which picks the feedback prefab; 3 is the miss prefab. The prefab is placed at the row's
	/// feedback spot with a random x jitter of ±0.02.
	/// </summary>
	public virtual void  Feedback ( bool top ,   int which  ){
		var newFeedback = (GameObject)Instantiate(feedback[which]);
		if (which == 3) {
			misses += 1;
		}
		else {
			misses = Mathf.Max(misses - 1, 0);
		}
		newFeedback.transform.parent = deskContentsHolder.transform;
		if (top) {
			newFeedback.transform.localPosition = topFeedbackLocation;
		}
		else {
			newFeedback.transform.localPosition = bottomFeedbackLocation;
		}
		var newPosition = newFeedback.transform.localPosition;
		newPosition.x = newFeedback.transform.localPosition.x + Random.Range(-0.02f, 0.02f);
		newFeedback.transform.localPosition = newPosition;
	}
	
	/// <summary>
	/// Each Add helper copies the input into a new array one longer and appends the value, so each
	/// call costs time in proportion to the length.
	/// </summary>
	public virtual int[] AddNumber ( int[] original ,  int addition  ){
		var newArray = new int[original.Length + 1];
		for (var i = 0; i < original.Length; i++) {
			newArray[i] = original[i];
		}
		newArray[newArray.Length - 1] = addition;
		return newArray;
	}
	
	public virtual float[] AddNumber ( float[] original ,  float addition  ){
		var newArray = new float[original.Length + 1];
		for (float i = 0; i < original.Length; i += 1) {
			newArray[(int) i] = original[(int) i];
		}
		newArray[newArray.Length - 1] = addition;
		return newArray;
	}
	
	public virtual bool[] AddBoolean ( bool[] original ,  bool addition  ){
		var newArray = new bool[original.Length + 1];
		for (var i = 0; i < original.Length; i++) {
			newArray[i] = original[i];
		}
		newArray[newArray.Length - 1] = addition;
		return newArray;
	}
	
	public virtual GameObject[] AddObject ( GameObject[] original ,  GameObject addition  ){
		var newArray = new GameObject[original.Length + 1];
		for (var i = 0; i < original.Length; i++) {
			newArray[i] = original[i];
		}
		newArray[newArray.Length - 1] = addition;
		return newArray;
	}
	
	public virtual void  LightChange (){
		if (Master.allowShow) {
			// change stage lights
			var loops = 0;
			// Picks a random light that differs from the last one. The 30-try cap keeps a
			// one-sprite array from looping forever. lightColors needs at least as many entries as
			// lightSprites.
			var lightNumber = Random.Range(0, lightSprites.Length);
			while (lightNumber == lastLightNumber && loops < 30) {
				lightNumber = Random.Range(0, lightSprites.Length);
				// doesn't allow same light
				loops += 1;
			}
			lastLightNumber = lightNumber;
			stageLights.sprite = lightSprites[lightNumber];
			stageLightGlow.color = lightColors[lightNumber];
		}
	}
	
	public virtual void  FlyOver (){
		// Spawns a random fly-over prefab with no parent.
		GameObject.Instantiate(flyOvers[Random.Range(0, flyOvers.Length)]);
	}
	
	public virtual void  Main (){}
}
