using UnityEngine;
using System.Collections;

[System.Serializable]
public class PS : MonoBehaviour {
	public Transform wordHolder;
	public GameObject wordPrefab;
	public string[] words;
	public float[] times;						//One time for each word. these are when the words should be pressed
	public float score;							//The score for the performance. 100 means perfect, and 0 means terrible. 
	[HideInInspector] public GameObject[] buttons;
	[HideInInspector] public float goodScore, badScore;
	[HideInInspector] public bool finished;
	public float musicStartTime;				//The music start time of the code. Change in the inspector.
	public float musicEndTime;					//The time to stop doing stuff
	[HideInInspector] public bool good;			//Is the performance good at the beginning?
	[HideInInspector] public float numberGood, numberBad;	//How many presses there have been and grapple with
	[HideInInspector] public float threshold;
	[System.NonSerialized]
	public static bool currentHit;

	public Daltevia[] characters;



	// Use this for initialization
	public void Start () {
		// Each character either records mouth timings from the keyboard or plays back the timings
		// it already has.
		for(int i=0; i<characters.Length; i++){
			if(characters[i].recording)
				StartCoroutine(Recording(i));
			else
				StartCoroutine(DalteviaTalk(i));
		}
		good = true;
		score = 100;
		goodScore = 1f;
		badScore = 1.75f;
		// Both counts start at 1 so numberBad / numberGood never divides by zero.
		numberGood = 1;
		numberBad = 1;
		// One bad hit gives 2/1 = 2 > 0.55 and turns good off. Getting back needs 2/4 = 0.5 <
		// 0.55, so three good hits.
		threshold = 0.55f;
		finished = false;
		//The threshold for change. When the numBad/numGood ratio is above thresh, turn off good.
		//When it is below thresh, turn back on.

		
		//Create the buttons
		buttons = new GameObject[words.Length];
		for(var i=0; i<words.Length; i++){
			buttons[i] = (GameObject)Instantiate(wordPrefab, new Vector3(Random.Range(-7.9f, 7.9f), Random.Range(-7.9f, 7.9f), -0.1f), Quaternion.identity);
			buttons[i].transform.parent = wordHolder;
			var fi = buttons[i].GetComponent<FITextObject>();
			fi.text = words[i];
			fi.manager = transform.GetComponent<PS>();
			fi.thisOneNumber = i;
			// Words without a matching time keep the prefab's tapTime.
			if(times.Length > i)
				fi.tapTime = times[i];
			//All other parameters have defaults set in the prefab
		}
		// This runs after tapTime is copied into the buttons, so buttons keep the unshifted times.
		// Only this array moves earlier, e.g. 3.0 becomes 2.8.
		for(var i=0; i<times.Length; i++){
			times[i] = times[i] - 0.2f;
		}
		StartCoroutine(MusicControl());
	}
	
	// Update is called once per frame
	public void Update () {
		currentHit = false;
		
		if(Input.GetKeyDown("a")) {
			// Appending moves the finish check below later, because it reads the last entry.
			times = AddNumber(times, ShowManager.currentMusicLocation);
		}
		
		//Store the score once the last word has passed
		if(ShowManager.currentMusicLocation > times[times.Length-1] + 1 && !finished) {
			finished = true;
			// Only written once, because finished is set first.
			GameObject.FindGameObjectWithTag("ShowManager").GetComponent<ShowManager>().scores[9] = score;
		}
	}
	
	/*
		MusicControl sees if the performance during a period of music is good or bad, and sets the booleans in ShowManager
		that control which music clips would be played appropriately
	*/
	public IEnumerator MusicControl() {
		//Wait for the beginning
		while(ShowManager.currentMusicLocation < musicStartTime) {
			yield return null;
		}
		
		//Set the beginning to be great
		ShowManager.good = true;
		// After musicEndTime nothing writes ShowManager.good, so it keeps its last value.
		while(ShowManager.currentMusicLocation < musicEndTime) {
			if(good)
				ShowManager.good = true;
			else
				ShowManager.good = false;
			yield return null;
		}
	}
	
	//Update the scores
	public void GoodHit() {
		numberGood = numberGood + 1;
		if(!good && ((numberBad / numberGood) < threshold))
			good = true;
	}
	
	public void BadHit() {
		// Only bad hits change the score, by 1.75 each with a floor of 0. From 100 it takes 58 bad
		// hits to reach 0.
		score = Mathf.MoveTowards(score, 0, badScore);
		numberBad = numberBad + 1;
		if(good && ((numberBad / numberGood) > threshold))
			good = false;
	}
	
	/// <summary>
	/// Builds a new array one longer than original and leaves original as it is, so callers must
	/// assign the result back.
	/// </summary>
	public int[] AddNumber(int[] original, int addition) {
		var newArray = new int[original.Length + 1];
		for(var i=0; i < original.Length; i++) {
			newArray[i] = original[i];
		}
		
		newArray[newArray.Length-1] = addition;
		
		return newArray;
	}
	
	public float[] AddNumber(float[] original, float addition) {
		var newArray = new float[original.Length + 1];
		for(var i=0; i < original.Length; i++) {
			newArray[i] = original[i];
		}
		
		newArray[newArray.Length-1] = addition;
		
		return newArray;
	}
	
	public IEnumerator DalteviaTalk(int which){
		var i=0;
		// Waits for each entry in order, so mouthChanges must be ascending. mouthChangeNumbers
		// needs at least as many entries, each a valid index into dalteviaMouthSprites.
		for(i=0; i<characters[which].mouthChanges.Length; i++){
			while(ShowManager.currentMusicLocation < characters[which].mouthChanges[i])
				yield return null;
			characters[which].dalteviaMouth.sprite = characters[which].dalteviaMouthSprites[characters[which].mouthChangeNumbers[i]];
		}
	}
	
	public IEnumerator Recording(int which){
		//Basically a copy of the other button testing code
		while(true){
			//Mouth stuff
			if(Input.GetKeyDown("m")) {
				characters[which].mouthChanges = AddNumber(characters[which].mouthChanges, ShowManager.currentMusicLocation);
				// Each press and release adds one pair of entries, keeping the two arrays the same
				// length.
				characters[which].mouthChangeNumbers = AddNumber(characters[which].mouthChangeNumbers, 0); //0 = close
			}
			
			if(Input.GetKeyUp("m")) {
				characters[which].mouthChanges = AddNumber(characters[which].mouthChanges, ShowManager.currentMusicLocation);
				characters[which].mouthChangeNumbers = AddNumber(characters[which].mouthChangeNumbers, 1); //1 = open
			}
			
			yield return null;
		}
	}
	
	public IEnumerator RecordingTime() {
		while(true){
			if(Input.GetKeyDown("space")) {
				times = AddNumber(times, ShowManager.currentMusicLocation);
			}
			yield return null;
		}
	}
}
