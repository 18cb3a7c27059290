/// <summary>
/// On click, opens the soundtrack's web page in the external handler unless a notification is
/// showing.
/// </summary>
[System.Serializable]
public class SoundtrackButton : UnityEngine.MonoBehaviour
{
    public SoundtrackButton()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Clicked()
    {
        if (!Master.notifying)
        {
            var flag = true;
            // In the Theater scene, clicking does nothing while a ledger video plays.
            if (UnityEngine.Application.loadedLevelName == "Theater" && LedgerController.videoPlaying) flag = false;
            if (flag) UnityEngine.Application.OpenURL("https://play.spotify.com/album/3u89K1dSoFa2N2IbPPakXs?play=true&utm_source=open.spotify.com&utm_medium=open");
        }
    }

    public virtual void Main()
    {
    }
}
