/// <summary>
/// Clicking swaps the ledger's cover to this option's LedgerState, first stopping any song and
/// calling the theater's PlayAudio.
/// </summary>
[System.Serializable]
public class StatScreenMenuOption : UnityEngine.MonoBehaviour
{
    public LedgerState type;

    public StatScreenMenuOption()
    {
    }

    public virtual void Start()
    {
        // The DevRequests option removes itself unless the SaveSystemAvailable pref equals 1.
        if (type == LedgerState.DevRequests && UnityEngine.PlayerPrefs.GetInt("SaveSystemAvailable") != 1) UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Update()
    {
    }

    public virtual void Clicked()
    {
        // Clicks are ignored while the ledger is closed or mid-transition, or while a notification
        // shows.
        if (LedgerController.currentState != LedgerState.Closed && LedgerController.currentState != LedgerState.Transition && !Master.notifying)
        {
            if (LedgerController.songPlaying)
            {
                LedgerController.songPlaying = false;
                StartCoroutine(AudioManager.StopAll(0));
                ((TheaterController)UnityEngine.GameObject.FindGameObjectWithTag("Theater").GetComponent(typeof(TheaterController))).PlayAudio();
            }

            // No cover swap happens while a video plays; this component hosts the ReplaceCover
            // coroutine.
            if (!LedgerController.videoPlaying) StartCoroutine(((LedgerController)UnityEngine.GameObject.FindGameObjectWithTag("LedgerController").GetComponent(typeof(LedgerController))).ReplaceCover(type));
        }
    }

    public virtual void Main()
    {
    }
}
