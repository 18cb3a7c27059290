/*
 * Applies a part or colour change from a customization button. Each click re-finds every
 * Player-tagged object, changes only the first one's PlayerManager, and then refreshes that body
 * part on all of them.
 */
using UnityEngine;

[System.Serializable]
public class CustomizationButton : MonoBehaviour
{
    public bool part;
    public string bodyPart;
    public int change;
    public int color;
    public PlayerManager[] manager;

    public virtual void Start() {
        FindPlayers();
    }

    public virtual void Clicked() {
        if(!Master.notifying) {
            FindPlayers();
            TitleManager.currentState = TitleStatus.CustomizeNoColor;
            if(part) {
                // Only manager[0] receives the change; every other player only refreshes.
                manager[0].ChangePart(bodyPart, change);
                for(int i = 0;i < GameObject.FindGameObjectsWithTag("Player").Length;i++)
                    manager[i].Refresh(bodyPart);
            }
            else {
                manager[0].ChangeColor(bodyPart, color);
                for(int i = 0;i < GameObject.FindGameObjectsWithTag("Player").Length;i++)
                    manager[i].Refresh(bodyPart);
            }
        }
    }

    public virtual void FindPlayers() {
        // Sizes the array to the player count. The loop re-queries the tag on each pass and relies
        // on the same order each time.
        manager = new PlayerManager[(GameObject.FindGameObjectsWithTag("Player").Length)];
        for(int i = 0;i < GameObject.FindGameObjectsWithTag("Player").Length;i++)
            manager[i] = (PlayerManager)GameObject.FindGameObjectsWithTag("Player")[i].GetComponent(typeof(PlayerManager));
    }
}
