/*
 * Shows a finished arcade game's name and saves its score in PlayerPrefs if it beats the stored
 * best. It then signs the local user in to the platform's social service. On success it reports
 * the stored best to the leaderboard, brings back the load button, removes the loading object, and
 * starts a per-frame loop that opens the leaderboard UI. On failure it shows the not-connected
 * text instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArcadeHighScoreScreen : MonoBehaviour {

    [HideInInspector]
    public bool global;

    [HideInInspector]
    public float latestScore;
    [HideInInspector]
    public string leaderBoardName;
    [HideInInspector]
    public bool clicked;

    public TextMesh gameNameDisplay;
    public TextMesh notConnected;
    public GameObject loading;
    public GameObject loadButton;

    public virtual void Start () {
        // The button sits far back along z until FinishStart sets z back to 0 after sign-in
        // succeeds.
        Vector3 pos = loadButton.transform.position;
        pos.z = 10000f;
        loadButton.transform.position = pos;

        leaderBoardName = "Arcade" + ArcadeManager.lastGameVariable;

        gameNameDisplay.text = ArcadeManager.lastGameDisplayName;
        latestScore = ArcadeManager.lastScore;

        // GetFloat returns 0 for a missing key, so the first positive score is always saved.
        if (PlayerPrefs.GetFloat("Arcade" + ArcadeManager.unlockGameVariable + "Score") < latestScore)
            PlayerPrefs.SetFloat("Arcade" + ArcadeManager.unlockGameVariable + "Score", latestScore);

        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // The cast to long drops any fraction, e.g. 12.9 is reported as 12.
                Social.ReportScore((long)PlayerPrefs.GetFloat(leaderBoardName + "Score"), leaderBoardName, DidItWork);
                FinishStart();
            }
            else
            {
                NotConnected();
            }
        });
    }
    public virtual void NotConnected () {
        Color c = notConnected.color;
        // Alpha 1 makes the message fully opaque.
        c.a = 1;
        notConnected.color = c;
        Destroy(loading);
        if (loading != null)
            Destroy(loading);
    }
    public virtual void FinishStart()
    {
        Vector3 pos = loadButton.transform.position;
        pos.z = 0;
        loadButton.transform.position = pos;

        if (loading != null)
            Destroy(loading);
        StartCoroutine(RegularUpdate());
    }

    public virtual IEnumerator RegularUpdate () {
        // The clicked flag opens the leaderboard only once per touch while finger 0 is held, and
        // clears once GetExists(0) turns false.
        while (true)
        {
            if (Finger.GetExists(0))
                if (Finger.GetInGame(0))
                    if (!clicked)
                    {
                        clicked = true;
                        Social.ShowLeaderboardUI();
                    }
            if (!Finger.GetExists(0))
                clicked = false;
            yield return null;
        }
    }

    /// <summary>
    /// Called by ReportScore with its result; it only logs.
    /// </summary>
    public virtual void DidItWork(bool itDid)
    {
        if (itDid)
            Debug.Log("Score successfully submitted.");
        else
            Debug.Log("Score submission failed.");
    }

}
