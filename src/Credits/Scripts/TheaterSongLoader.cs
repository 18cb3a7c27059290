/*
 * Drives a theater menu button from the static flags on LedgerController. Every frame, a button of
 * type "Entracte" shows its pressed sprite and the off sub-text sprite while a song plays, and the
 * on sub-text sprite otherwise. A click toggles the song for that type and forwards the type to
 * the object tagged LedgerController, or shows the lock notification.
 */
using UnityEngine;

[System.Serializable]
public class TheaterSongLoader : MonoBehaviour
{
    public string type;
    public Sprite offSprite;
    public Sprite onSprite;
    public bool allowed;
    public string lockText;
    public virtual void Start() {
       
    }

    public virtual void Update() {
        // Only buttons whose type is "Entracte" are touched here, so other types keep whatever
        // sprites they have.
        if(LedgerController.songPlaying && type == "Entracte")
        {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ((ButtonRectangle)GetComponent(typeof(ButtonRectangle))).down;
            ((SpriteRenderer)((ButtonRectangle)GetComponent(typeof(ButtonRectangle))).subText.GetComponent(typeof(SpriteRenderer))).sprite = offSprite;
        }
        else if(type == "Entracte")
        {
            // With no song playing, the main sprite goes back to up only while a video plays;
            // otherwise it keeps its last sprite.
            if(LedgerController.videoPlaying)
                ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ((ButtonRectangle)GetComponent(typeof(ButtonRectangle))).up;
            ((SpriteRenderer)((ButtonRectangle)GetComponent(typeof(ButtonRectangle))).subText.GetComponent(typeof(SpriteRenderer))).sprite = onSprite;
        }
    }

    public virtual void Clicked() {
        if(allowed && !Master.notifying) {
            if(LedgerController.currentState == LedgerState.Worlds || LedgerController.currentState == LedgerState.DevRequests) {
                // The song toggle is skipped while a video plays, but the button press is still
                // forwarded below.
                if(type == "Entracte" && !LedgerController.videoPlaying)
                    LedgerController.songPlaying = !LedgerController.songPlaying;
                GameObject.FindGameObjectWithTag("LedgerController").SendMessage("VideoButtonPress", type, SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            // Reached when the button is not allowed or a notification is already showing; no lock
            // notice appears during a video.
            if(!LedgerController.videoPlaying)
                StartCoroutine(((Master)Camera.main.GetComponent(typeof(Master))).LaunchNotification(lockText, NotificationType.lockedWorld));
        }
    }
}
