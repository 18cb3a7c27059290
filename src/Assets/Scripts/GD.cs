/*
 * Runs a three-slider mixing game in which fingers drag sliders up and down, and each slider's
 * offset from a moving center sets a volume level. Any level away from 1 drains a score. Start
 * records the rest positions of the sliders as centers and launches the coroutines. GamePlay then
 * shifts those shared centers at random between startTime and endTime and afterwards writes the
 * score to ShowManager.scores[2]. Update reads the centers every frame to set levels, sprites,
 * score and speaker volume. Depending on dorbenix.recording, Recording either captures key-press
 * times into the dorbenix arrays, or DorbenixTalk and DorbenixMove replay them against the music
 * position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GD : MonoBehaviour {
	public GameObject[] sliders;
	public SpriteRenderer[] sliderVolumes;
	public SpriteRenderer largeVolume;
	public SpriteRenderer[] feedbackWarnings;
	public SpriteRenderer[] largeWarnings;
	public Sprite[] volumeSprites;
	[HideInInspector] public float topLimit;
	[HideInInspector] public float bottomLimit;
	[HideInInspector] public float[] centers;
	[HideInInspector] public float[] originalCenters;
	[HideInInspector] public float[] volumeLevels;
	[HideInInspector] public float allowableDistance;
	[HideInInspector] public float multiplyAmount;
	[HideInInspector] public float score;
	[HideInInspector] public float totalVolume;
	[HideInInspector] public float startTime;
	[HideInInspector] public float endTime;
	[HideInInspector] public AudioSource speaker;
	public Dorbenix dorbenix;
	

	/// <summary>
	/// Centers must be read from the slider positions here, because originalCenters is the fixed
	/// base that GamePlay offsets from. The three-slot arrays require at least three sliders and
	/// sliderVolumes.
	/// </summary>
	public virtual void Start () {
		speaker = (AudioSource)GetComponent(typeof(AudioSource));
		score = 100;
		startTime = 56;
		endTime = 86;
		volumeLevels = new float[]{1.0f,1.0f,1.0f};
		multiplyAmount = 1;
		topLimit = -1.4f;
		bottomLimit = -7.45f;
		centers = new float[3];
		originalCenters = new float[3];
		allowableDistance = 2;
		for(var x=0; x<centers.Length; x++){
			centers[x] = sliders[x].transform.position.y;
			originalCenters[x] = centers[x];
		}
		if(dorbenix.recording){
			StartCoroutine(Recording());
		}else{
			StartCoroutine(DorbenixMove());
			StartCoroutine(DorbenixTalk());
		}
		StartCoroutine(GamePlay());
	}
	
	public virtual void Update () {

		// If several fingers are within reach of one slider, the highest finger index wins, since
		// each one overwrites the y position.
		for(var x=0; x<sliders.Length; x++){
			for(var y=0; y<Finger.identity.Length; y++){
				if(Finger.GetExists(y)){
					if(Vector2.Distance(Finger.GetPosition(y), sliders[x].transform.position) < allowableDistance){
						var sliderPos = sliders[x].transform.position;
						sliderPos.y = Mathf.Clamp(Finger.GetPosition(y).y, bottomLimit, topLimit);
						sliders[x].transform.position = sliderPos;
					}
				}
			}
			// Below center, the level eases toward a linear target that is 1 at the center and 0
			// at bottomLimit. For example, y -5 with center -3 gives 1 - (-2)/(-4.45) ≈ 0.55,
			// approached at 1.5 per second.
			if(sliders[x].transform.position.y < centers[x]){
				volumeLevels[x] = Mathf.MoveTowards(volumeLevels[x], 1 - (sliders[x].transform.position.y - centers[x])/(bottomLimit-centers[x]), Time.deltaTime * 1.5f);
			}else{
				// Above center, the level is multiplied every frame by 1 plus a quarter of the
				// offset times deltaTime. One unit above at 60 fps gives about 1.004 per frame,
				// capped at 2.
				volumeLevels[x] = Mathf.Clamp(volumeLevels[x] * ((sliders[x].transform.position.y - centers[x]) * Time.deltaTime * 0.25f + 1), 0.0f, 2.0f);
			}
			// The index is floor(level*12 + 0.3), so a level of 1 shows sprite 12. Min keeps
			// higher levels on the last sprite.
			sliderVolumes[x].sprite = volumeSprites[(int)Mathf.Min(Mathf.Floor(volumeLevels[x] * 12 - (-0.3f)), volumeSprites.Length - 1)];
		}
		totalVolume = 0;
		for(var x=0; x<volumeLevels.Length; x++){
			// Each slider costs 1.4 points per second for each unit its level strays from 1. The
			// score never goes below 0 and stops changing at endTime.
			if(ShowManager.currentMusicLocation < endTime)
				score = Mathf.Max(score - Time.deltaTime * Mathf.Abs(volumeLevels[x] - 1) * 1.4f, 0);
			totalVolume += (volumeLevels[x] - 1);
		}
		// totalVolume runs from -3 to 3 and is audible only above 0.5. For example, all levels at
		// 2 give (3-0.5)/3.5 ≈ 0.71. Otherwise the speaker fades to 0 over a third of a second.
		if(PlayerPrefs.GetInt("Sound") == 1 && ShowManager.currentMusicLocation < endTime && ShowManager.currentMusicLocation > startTime){
			speaker.volume = Mathf.Max(0, totalVolume - 0.5f)/3.5f;
		}else{
			speaker.volume = Mathf.MoveTowards(speaker.volume, 0, Time.deltaTime * 3);
		}
		// The rescale makes all levels at 1 show sprite 12, matching a single slider at rest.
		totalVolume *= 4;
		totalVolume += 12;
		largeVolume.sprite = volumeSprites[(int)Mathf.Min(Mathf.Floor(totalVolume), volumeSprites.Length - 1)];
	}
	
	/// <summary>
	/// Each jump of up to 1.3 units moves the targets Update compares against, so a slider left in
	/// place drifts off target. After endTime the score is stored once.
	/// </summary>
	public virtual IEnumerator GamePlay () {
		while(ShowManager.currentMusicLocation < startTime)
			yield return null;
		ShowManager.good = true;
		while(ShowManager.currentMusicLocation < endTime){
			var spread = 1.3f;
			for(var x=0; x<centers.Length; x++)
				centers[x] = originalCenters[x] + Random.Range(-spread, spread);
			yield return new WaitForSeconds(Random.Range(0.5f, 4.0f));
		}
		((ShowManager)GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[2] = score;
	}
	
	/// <summary>
	/// Returns a new array one longer, with the addition at the end. Callers must store the result
	/// back.
	/// </summary>
	public virtual float[] AddNumber (float[] original, float addition) {
		var newAdd = new float[original.Length + 1];
		for(float x=0; x<original.Length; x+=1.0f)
			newAdd[(int)x] = original[(int)x];
		newAdd[newAdd.Length - 1] = addition;
		return newAdd;
	}
	
	public virtual int[] AddNumber (int[] original, int addition) {
		var newAdd = new int[original.Length + 1];
		for(var x=0; x<original.Length; x++)
			newAdd[x] = original[x];
		newAdd[newAdd.Length - 1] = addition;
		return newAdd;
	}
	
	/// <summary>
	/// Walks the times in order, and the entry of mouthChangeNumbers at the same index picks the
	/// sprite, so the two arrays must be the same length.
	/// </summary>
	public virtual IEnumerator DorbenixTalk () {
		for(var x=0; x<dorbenix.mouthChanges.Length; x++){
			while(ShowManager.currentMusicLocation < dorbenix.mouthChanges[x])
				yield return null;
			dorbenix.dorbenixMouth.sprite = dorbenix.dorbenixMouthSprites[dorbenix.mouthChangeNumbers[x]];
		}
	}
	
	/// <summary>
	/// amountToMove is subtracted from x at every move time; only the sprite alternates.
	/// </summary>
	public virtual IEnumerator DorbenixMove () {
		var Direction = true;
		for(var x=0; x<dorbenix.moveTimes.Length; x++){
			while(ShowManager.currentMusicLocation < dorbenix.moveTimes[x])
				yield return null;
			if(Direction){
				dorbenix.dorbenix.sprite = dorbenix.dorbenixSprites[0];
			}else{
				dorbenix.dorbenix.sprite = dorbenix.dorbenixSprites[1];
			}
			var dorbenixPos = dorbenix.dorbenix.transform.position;
			dorbenixPos.x = dorbenix.dorbenix.transform.position.x - dorbenix.amountToMove;
			dorbenix.dorbenix.transform.position = dorbenixPos;
			Direction = !Direction;
		}
	}
	
	/// <summary>
	/// Pressing m records sprite index 0 and releasing it records 1, which keeps the mouth arrays
	/// paired. The q key records a move time. The loop never ends on its own.
	/// </summary>
	public virtual IEnumerator Recording () {
		while(true){
			if(Input.GetKeyDown("m")){
				dorbenix.mouthChanges = AddNumber(dorbenix.mouthChanges, ShowManager.currentMusicLocation);
				dorbenix.mouthChangeNumbers = AddNumber(dorbenix.mouthChangeNumbers, 0);
			}
			if(Input.GetKeyUp("m")){
				dorbenix.mouthChanges = AddNumber(dorbenix.mouthChanges, ShowManager.currentMusicLocation);
				dorbenix.mouthChangeNumbers = AddNumber(dorbenix.mouthChangeNumbers, 1);
			}
			if(Input.GetKeyDown("q")){
				dorbenix.moveTimes = AddNumber(dorbenix.moveTimes, ShowManager.currentMusicLocation);
			}
			yield return null;
		}
	}
}
