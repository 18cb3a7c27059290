/*
 * On click, outside Intro and Leaving and with no notification showing, saves the Player-tagged
 * object's PlayerManager if one exists and sets the title state to newState.
 */
using UnityEngine;

[System.Serializable]
public class ChangeTitleState : MonoBehaviour
{
    public TitleStatus newState;
    public GameObject player;
    [HideInInspector]
    public PlayerManager manager;

    public virtual void Clicked() {
        player = GameObject.FindGameObjectWithTag("Player");
        if(TitleManager.currentState != TitleStatus.Intro && !Master.notifying && TitleManager.currentState != TitleStatus.Leaving) {
            if(player != null) {
                manager = (PlayerManager)player.GetComponent(typeof(PlayerManager));
                manager.Save();
            }           
            // This value is overwritten by the next line, so newState is what later readers see.
            TitleManager.currentState = TitleStatus.CustomizeNoColor;
            TitleManager.currentState = newState;
        }

    }
}
