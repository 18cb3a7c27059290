/*
 * Runs a results screen. Start hides the sign and clears the score texts. DisplayScores, run as a
 * coroutine, then reveals each scene score, totals them and shows the sign with applause chosen by
 * the total. It grows the sign to unit scale, shows the final score, reports and stores it, and
 * finally sets the static finished flag, which other code can poll.
 */
using System.Collections;
using UnityEngine;

public class TheShowResultsScreen : MonoBehaviour
{
	[HideInInspector]
	public float[] scores;
	[HideInInspector]
	public float totalScore;
	public SpriteRenderer frontSign;
	public TextMesh[] sceneScores;
	public TextMesh finalScore;
	public static bool finished;
	
	public AudioClip[] applause;
	public AudioClip boom;
	public AudioClip click;
	
	public void Start ()
	{
		// The flag is static, so it is reset here for each new screen; it stays false until
		// DisplayScores ends.
		finished = false;
			
		Color signColor = frontSign.color;
		signColor.a = 0;
		frontSign.color = signColor;
			
		totalScore = 0;
		
		for (int i = 0; i < sceneScores.Length; i++)
			sceneScores[i].text = string.Empty;
		
		finalScore.text = string.Empty;
	}
	
	public void Update () 
	{
	}
	
	public IEnumerator DisplayScores(float[] newScores)
	{
		// Hello there, I'm here to add up the scores and display them until you win!
		scores = newScores;
		
		// sceneScores needs at least as many entries as newScores. Shown values round up (72.1
		// shows 73), but the total sums the raw values.
		for (int i = 0; i < scores.Length; i++)
		{
			yield return new WaitForSeconds(0.15f);
			AudioManager.PlaySound(click);
			sceneScores[i].text = Mathf.Ceil(scores[i]).ToString();
			totalScore += scores[i];
		}
		
		yield return new WaitForSeconds(1);
		
		Color signColor = frontSign.color;
		signColor.a = 1;
		frontSign.color = signColor;
	
		// Below 300 plays clip 0, from 300 to below 400 clip 1, otherwise clip 2; a total of 350
		// plays clip 1.
		if (totalScore < 300)
			AudioManager.PlaySound(applause[0], 0.7f);
		
		else if (totalScore < 400)
			AudioManager.PlaySound(applause[1], 0.7f);
			
		else 
			AudioManager.PlaySound(applause[2], 0.7f);
			
		AudioManager.PlaySound(boom, 0.6f);
			
		// Lame animation, but whatever.
		while (frontSign.transform.localScale != new Vector3(1, 1, 1))
		{
			// MoveTowards stops exactly on the target, so the loop ends.
			frontSign.transform.localScale = Vector3.MoveTowards(frontSign.transform.localScale, new Vector3(1, 1, 1), Time.deltaTime * 12);
		
			yield return null;
		}
		
		finalScore.text = Mathf.Ceil(totalScore).ToString();
		
		// Sets the high scores on Google Play.
		if (!Master.hardMode)
			Social.ReportScore((long)totalScore, Master.currentWorld.basic.androidEasyKey, DidItWork);
		else
			Social.ReportScore((long)totalScore, Master.currentWorld.basic.androidHardKey, DidItWork);
		
		// The stored high score is floored, with easy and hard mode under separate keys.
		if (!Master.hardMode && (int)Mathf.Floor(totalScore) > PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "HighScore"))
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "HighScore", (int)Mathf.Floor(totalScore));
			
		if (Master.hardMode && (int)Mathf.Floor(totalScore) > PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "HighScoreHard"))
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "HighScoreHard", (int)Mathf.Floor(totalScore));

		if (Master.allowShow)
		{	
			// Currency grows by floor(total / 5), so a total of 437 adds 87.
			PlayerPrefs.SetInt("CurrencyNumber", (int)(PlayerPrefs.GetInt("CurrencyNumber") + Mathf.Floor(totalScore / 5)));
			PlayerPrefs.SetInt("ShowDate:" + Master.date, 1);
		}

		yield return new WaitForSeconds(1);
		
		finished = true;
	}
	
	public void DidItWork(bool itDid)
	{
		if (itDid)
			Debug.Log("Score successfully submitted.");
		else
			Debug.Log("Score submission failed.");
	}
}
