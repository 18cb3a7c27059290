/*
 * Runs a word-tapping game. Start spawns one word object for each entry in words at a random spot
 * and hands it this HS, its index and, where available, its tap time. GoodHit and BadHit update
 * hit counters, and their ratio flips the good flag. MusicControl reads that flag every frame to
 * either fade the fail speakers out or bring one in, synced to the music. Update reports the score
 * to ShowManager.scores[3] once the music passes the last time. Daltevia's mouth timings are
 * either replayed or recorded from keys.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Daltevia {
	public SpriteRenderer daltevia;
	public SpriteRenderer dalteviaMouth;
	public Sprite[] dalteviaMouthSprites;
	public float[] mouthChanges;
	public int[] mouthChangeNumbers;
	public bool recording;
}
[System.Serializable]
public class HS : MonoBehaviour {
	public Transform wordHolder;
	public GameObject wordPrefab;
	public string[] words;
	public float[] times;
	/// <summary>
	/// Cleared at the start of every Update.
	/// </summary>
	[System.NonSerialized] public static bool currentHit;
	public float score;
	[HideInInspector] public GameObject[] buttons;
	[HideInInspector] public float goodScore;
	[HideInInspector] public float badScore;
	[HideInInspector] public bool finished;
	public AudioSource[] speakers;
	public AudioClip[] failSounds;
	[HideInInspector] public int failChoice;
	public float musicStartTime;
	public float musicEndTime;
	[HideInInspector] public bool good;
	[HideInInspector] public float numberGood;
	[HideInInspector] public float numberBad;
	[HideInInspector] public float threshold;
	public Daltevia daltevia;

	public virtual void Start () {
		if(daltevia.recording){
			StartCoroutine(Recording());
		}else{
			StartCoroutine(DalteviaTalk());
		}
		// Both counters start at 1, so the ratio never divides by zero. The first BadHit already
		// gives 2/1, which is above the threshold.
		good = true;
		score = 100;
		goodScore = 1.0f;
		badScore = 1.8f;
		numberGood = 1;
		numberBad = 1;
		threshold = 0.65f;
		finished = false;
		buttons = new GameObject[words.Length];
		for(var x=0; x<words.Length; x++){
			// Words land at random inside a ±7.9-unit square at z -0.1.
			buttons[x] = (GameObject)Instantiate(wordPrefab, new Vector3(Random.Range(-7.9f,7.9f), Random.Range(-7.9f,7.9f), -0.1f), Quaternion.identity);
			buttons[x].transform.parent = wordHolder;
			var wordObject = (HSTextObject)buttons[x].GetComponent(typeof(HSTextObject));
			wordObject.text = words[x];
			wordObject.manager = (HS)transform.GetComponent(typeof(HS));
			wordObject.thisOneNumber = x;
			// Words beyond the end of times keep the prefab's tapTime.
			if(times.Length > x)
				wordObject.tapTime = times[x];
		}
		// This runs after tapTime was copied, so the word objects keep the unshifted times. Only
		// the times array itself moves 0.2 seconds earlier.
		for(var x=0; x<times.Length; x++)
			times[x] -= 0.2f;
		StartCoroutine(MusicControl());
	}
	
	public virtual void Update () {
		currentHit = false;
		if(Input.GetKeyDown("a"))
			times = AddNumber(times, ShowManager.currentMusicLocation);
		// finished makes the report happen once, one second after the last entry in times.
		if(ShowManager.currentMusicLocation > times[times.Length - 1] + 1 && !finished){
			finished = true;
			((ShowManager)GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[3] = score;
		}
	}
	
	public virtual IEnumerator MusicControl () {
		while(ShowManager.currentMusicLocation < musicStartTime){
			yield return null;
		}
		ShowManager.good = true;
		// Speakers beyond the failSounds entries keep their own clip, and all of them start
		// together.
		for(var x=0; x<speakers.Length; x++){
			if(failSounds.Length > x)
				speakers[x].clip = failSounds[x];
			speakers[x].Play();
		}
		while(ShowManager.currentMusicLocation < musicEndTime){
			if(good){
				ShowManager.good = true;
				foreach(var x in speakers){
					x.volume = Mathf.MoveTowards(x.volume, 0 ,Time.deltaTime*4);
				}
			}else{
				ShowManager.good = false;
				// Seeks only when drift from the music position (relative to musicStartTime)
				// exceeds 0.1 s.
				if(Mathf.Abs(speakers[failChoice].time - (ShowManager.currentMusicLocation - musicStartTime)) > 0.1f)
					speakers[failChoice].time = ShowManager.currentMusicLocation - musicStartTime;
				speakers[failChoice].volume = Mathf.MoveTowards(speakers[failChoice].volume, 4.5f, Time.deltaTime);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Returning to good needs bad/good below 0.65. For example, with two bad hits it takes four
	/// good ones (2/4 = 0.5), because 2/3 is still above the threshold.
	/// </summary>
	public virtual void GoodHit () {
		numberGood += 1;
		if(!good && numberBad/numberGood < threshold)
			good = true;
	}
	
	public virtual void BadHit () {
		// Each bad hit costs 1.8 points, stopping at 0. On the switch to bad, one speaker is
		// picked and kept until the next switch.
		score = Mathf.MoveTowards(score, 0, badScore);
		numberBad += 1;
		if(good && numberBad/numberGood > threshold){
			good = false;
			failChoice = Random.Range(0, speakers.Length);
		}
	}
	
	public virtual int[] AddNumber (int[] original, int addition) {
		var newAdd = new int[original.Length + 1];
		for(var x=0; x<original.Length; x++)
			newAdd[x] = original[x];
		newAdd[newAdd.Length - 1] = addition;
		return newAdd;
	}
	
	public virtual float[] AddNumber (float[] original, float addition) {
		var newAdd = new float[original.Length + 1];
		for(float x=0; x<original.Length; x+=1.0f)
			newAdd[(int)x] = original[(int)x];
		newAdd[newAdd.Length - 1] = addition;
		return newAdd;
	}
	
	/// <summary>
	/// Times not in ascending order fire at once when their turn comes.
	/// </summary>
	public virtual IEnumerator DalteviaTalk () {
		for(var x=0; x<daltevia.mouthChanges.Length; x++){
			while(ShowManager.currentMusicLocation < daltevia.mouthChanges[x])
				yield return null;
			daltevia.dalteviaMouth.sprite = daltevia.dalteviaMouthSprites[daltevia.mouthChangeNumbers[x]];
		}
	}
	
	/// <summary>
	/// Press and release of m append index 0 and then 1, keeping both arrays the same length.
	/// </summary>
	public virtual IEnumerator Recording () {
		while(true){
			if(Input.GetKeyDown("m")){
				daltevia.mouthChanges = AddNumber(daltevia.mouthChanges, ShowManager.currentMusicLocation);
				daltevia.mouthChangeNumbers = AddNumber(daltevia.mouthChangeNumbers, 0);
			}
			if(Input.GetKeyUp("m")){
				daltevia.mouthChanges = AddNumber(daltevia.mouthChanges, ShowManager.currentMusicLocation);
				daltevia.mouthChangeNumbers = AddNumber(daltevia.mouthChangeNumbers, 1);
			}
			yield return null;
		}
	}
}
