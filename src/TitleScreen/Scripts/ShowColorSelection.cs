/*
 * Fills a colour picker for one body part. On click it switches the title or theater state to
 * colour customization. For each index it tints the swatches in colors1 and colors2 with the
 * palette colour from the player's PlayerManager, and points the matching ChangeColor buttons at
 * that index and body part. The two parallel sets, colors2 and colorButtons2, must be at least as
 * long as colorButtons1, as must the chosen palette array.
 */
using UnityEngine;

[System.Serializable]
public class ShowColorSelection : MonoBehaviour
{
    public PlayerManager manager;
    public string bodyPart;
    public GameObject[] colorButtons1;
    public GameObject[] colorButtons2;
    public GameObject[] colors1;
    public GameObject[] colors2;

    public virtual void Start() {
        // Caches the PlayerManager of a single Player-tagged object once, at Start.
        manager = (PlayerManager)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(PlayerManager));
    }

    public virtual void Update() {

	}

    public virtual void Clicked() {
        // The loop length comes from colorButtons1; if it is empty, neither state changes and
        // nothing is filled.
        for(int i = 0;i < colorButtons1.Length;i++) {
            // The loaded scene's name decides which state machine changes; any other scene changes
            // neither.
            if(Application.loadedLevelName == "TitleScreen") {
                TitleManager.currentState = TitleStatus.CustomizeColor;
            }
            else if(Application.loadedLevelName == "Theater") {
                Debug.Log("Hey");
                TheaterController.currentState = TheaterStatus.CustomizeColor;
            }
            // The match is exact and case-sensitive. For example, "top" with i = 2 tints
            // colors1[2] and colors2[2] with topsColor[2], and sets both buttons to selection 2
            // with part "top". Any other value leaves the swatches unchanged.
            string selectedPart = bodyPart;
            if(selectedPart == "hair") {
                ((SpriteRenderer)colors1[i].GetComponent(typeof(SpriteRenderer))).color = manager.hairColor[i];
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).bodyPart = "hair";
                ((SpriteRenderer)colors2[i].GetComponent(typeof(SpriteRenderer))).color = manager.hairColor[i];
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).bodyPart = "hair";
            }
            else if(selectedPart == "eyes") {
                ((SpriteRenderer)colors1[i].GetComponent(typeof(SpriteRenderer))).color = manager.eyesColor[i];
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).bodyPart = "eyes";
                ((SpriteRenderer)colors2[i].GetComponent(typeof(SpriteRenderer))).color = manager.eyesColor[i];
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).bodyPart = "eyes";
            }
            else if(selectedPart == "top") {
                ((SpriteRenderer)colors1[i].GetComponent(typeof(SpriteRenderer))).color = manager.topsColor[i];
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).bodyPart = "top";
                ((SpriteRenderer)colors2[i].GetComponent(typeof(SpriteRenderer))).color = manager.topsColor[i];
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).bodyPart = "top";
            }
            else if(selectedPart == "bottom") {
                ((SpriteRenderer)colors1[i].GetComponent(typeof(SpriteRenderer))).color = manager.bottomsColor[i];
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons1[i].GetComponent(typeof(ChangeColor))).bodyPart = "bottom";
                ((SpriteRenderer)colors2[i].GetComponent(typeof(SpriteRenderer))).color = manager.bottomsColor[i];
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).colorSelection = i;
                ((ChangeColor)colorButtons2[i].GetComponent(typeof(ChangeColor))).bodyPart = "bottom";
            }
        }
    }
}
