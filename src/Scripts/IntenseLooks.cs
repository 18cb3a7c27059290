/*
 * A timing minigame where a marker sweeps repeatedly across a bar, and each space press or finger
 * touch while the marker is in the central goal zone raises one of two faces, alternating between
 * them. Start sets the speed, difficulty and time limit, then runs the Play sweep loop and, if
 * enabled, ColorChange. Update sends both inputs through GoodHit or BadHit, which share the left,
 * leftNumber and rightNumber state. When both counts reach their last sprite index, the game
 * finishes as a win and Showdown plays. If the timer runs out first, it finishes as a loss.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntenseLooks : MonoBehaviour{
    public bool colorChange;
    public Color colorForChange;

    [HideInInspector]
    public int importantFinger;
    [HideInInspector]
    public int speed;
    [HideInInspector]
    public int difficulty;
    [HideInInspector]
    public bool finished;
    [HideInInspector]
    public float length;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public bool clicked;

    public SpriteRenderer face1, face2;
    public Sprite[] face1Sprites, face2Sprites;
    public GameObject marker;
    [HideInInspector]
    public float timerBarLeft;
    [HideInInspector]
    public float timerBarRight;
	[HideInInspector]
	public float markerProgress;
    [HideInInspector]
    public bool left;
    [HideInInspector]
    public int leftNumber;
    [HideInInspector]
    public int rightNumber;
    [HideInInspector]
    public float moveSpeed;
    public GameObject successMarkerPrefab;
    public SpriteRenderer shingSprite;
    public SpriteRenderer goalArea;
    public Sprite[] goalAreaSprites;
    public float[] goals;
    [HideInInspector]
    public bool canHit;
    public AudioClip drumHit;

    public virtual void Start(){
        //initialization
        importantFinger = -1;
        clicked = false;
        timerBarLeft = -7.5f;
        timerBarRight = 7.5f;
        leftNumber = 0;
        rightNumber = 0;
        left = true;

        //difficulty / speed
        if(Application.loadedLevelName == "MicroTester") {
            // The cast truncates the multiplier, so a fractional time multiplier drops to the
            // whole number below it.
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        } else {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }
        // The bar is 15 units wide, so 15/moveSpeed is one sweep. At speed 1, moveSpeed is 15 and
        // length is 15/15*10+3 = 13 s. At speed 2, moveSpeed is 18 and length is about 11.3 s. The
        // 0.3 s pause between sweeps is not counted.
        moveSpeed = (12+3*speed);
        length = 15 / moveSpeed * 10 + 3;
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        // Difficulty is used as a 1-based index here and in goals, so both arrays need at least
        // difficulty entries.
        goalArea.sprite = goalAreaSprites[difficulty-1];

        //sets color to change during duration
        if(colorChange)
            StartCoroutine(ColorChange());

        StartCoroutine(Play());
    }

    public virtual void Update(){
        // Clearing canHit first allows only one judgement per sweep. Play sets it again when the
        // next sweep starts.
        if(Input.GetKeyDown("space") && canHit) {
            canHit = false;
            // The goal zone is centred on x = 0. With a goal value of 2, a marker at -1.5 is a
            // good hit, and one at 2 or -2 is a bad hit.
            if(Mathf.Abs(marker.transform.position.x)>=goals[difficulty-1]) {
                BadHit();
            }else {
                StartCoroutine(GoodHit());
            }
        }

        // This is written every frame, so it holds whether the marker is in the zone at this
        // moment: 1 inside, 0 outside.
        if(Mathf.Abs(marker.transform.position.x)>=goals[difficulty-1]) {
			MicroGameManager.choice = 0;
		}else {
			MicroGameManager.choice = 1;
		}
			

        timer -= Time.deltaTime;

        if(timer<0 && !finished)
            StartCoroutine(Finish(false, 0));

        //inputs
        if(importantFinger == -1){
            // Takes the first finger that exists and is in game, and keeps it until that finger
            // disappears.
            for(var i = 0; i<Finger.identity.Length; i++) {
                if(Finger.GetExists(i) && Finger.GetInGame(i)) {
                    importantFinger = i;
                    break;
                }
            }
        }

        if(Finger.GetExists(importantFinger) && !Master.paused) {
            // Clicked makes a held finger count once. It is only cleared below, when the tracked
            // finger is gone, and that also frees the slot for the next finger.
            if(!clicked) {

                if(canHit) {
                    canHit = false;
                    if(Mathf.Abs(marker.transform.position.x)>=goals[difficulty-1]) {
                        BadHit();
                    } else {
                        StartCoroutine(GoodHit());
                    }
                }

                clicked = true;
            }
        }else if(!Finger.GetExists(importantFinger)) {
            clicked = false;
            importantFinger = -1;
        }

        //faces
        face1.sprite = face1Sprites[Mathf.Clamp(leftNumber, 0, face1Sprites.Length-1)];
        face2.sprite = face2Sprites[Mathf.Clamp(rightNumber, 0, face2Sprites.Length-1)];

        //endgame if wins
        if(leftNumber == face1Sprites.Length-1 && rightNumber == face2Sprites.Length-1 && !finished) {
            StartCoroutine(Finish(true, 3));
            StartCoroutine(Showdown());
        }
    }

    /// <summary>
    /// Each sweep makes the marker opaque at the left end and moves it right until it is within 0.1
    /// of the right end, then hides it for 0.3 s. Finished is checked only between sweeps.
    /// </summary>
    public virtual IEnumerator Play() {
        while(!finished) {
            canHit = true;
            Color markerColor = marker.GetComponent<SpriteRenderer>().color;
            markerColor.a = 1;
            marker.GetComponent<SpriteRenderer>().color = markerColor;
            Vector3 markerPosition = marker.transform.position;
            markerPosition.x = timerBarLeft;
            marker.transform.position = markerPosition;

            // MoveTowards never overshoots its target, so this loop always ends.
            while(Mathf.Abs(marker.transform.position.x - timerBarRight)>0.1f) {
                float newX = Mathf.MoveTowards(marker.transform.position.x, timerBarRight, moveSpeed*Time.deltaTime);
                markerPosition = marker.transform.position;
                markerPosition.x = newX;
                marker.transform.position = markerPosition;
                yield return null;
            }

            markerColor = marker.GetComponent<SpriteRenderer>().color;
            markerColor.a = 0;
            marker.GetComponent<SpriteRenderer>().color = markerColor;
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// After a 1 s pause, this snaps the faces 2 units apart and shows the shing sprite. It then
    /// drifts the faces outward at 1 unit/s and the shing downward at 0.5 unit/s, with no end
    /// condition.
    /// </summary>
    public virtual IEnumerator Showdown() {
        yield return new WaitForSeconds(1);

        Vector3 face1Position = face1.transform.position;
        face1Position.x = face1Position.x - 2;
        face1.transform.position = face1Position;
        Vector3 face2Position = face2.transform.position;
        face2Position.x = face2Position.x + 2;
        face2.transform.position = face2Position;
        Color shingColor = shingSprite.color;
        shingColor.a = 1;
        shingSprite.color = shingColor;

        while(true) {
            face1Position = face1.transform.position;
            face1Position.x = face1Position.x - Time.deltaTime;
            face1.transform.position = face1Position;
            face2Position = face2.transform.position;
            face2Position.x = face2Position.x + Time.deltaTime;
            face2.transform.position = face2Position;
            Vector3 shingPosition = shingSprite.transform.position;
            shingPosition.y = shingPosition.y - Time.deltaTime*0.5f;
            shingSprite.transform.position = shingPosition;
            yield return null;
        }
    }

	public virtual IEnumerator GoodHit() {
        if(!finished) {
            // The pitch rises 0.05 with each step, so the drum sounds higher as the faces climb.
            if(left) {
                AudioManager.PlaySound(drumHit, 1, 0.5f+0.05f*leftNumber);
                Vector3 face1Position = face1.transform.position;
                face1Position.y = face1Position.y + 1;
                face1.transform.position = face1Position;
                leftNumber += 1;
            } else {
                AudioManager.PlaySound(drumHit, 1, 1.05f+0.05f*leftNumber);
                Vector3 face2Position = face2.transform.position;
                face2Position.y = face2Position.y + 1;
                face2.transform.position = face2Position;
                rightNumber += 1;
            }

            left = !left;
        }

        // The success marker appears even after the game has finished. It grows from scale 1 to 2
        // at 1 unit/s while its alpha drops 1 per second, so it fades out over about a second.
        GameObject newMarker = Instantiate(successMarkerPrefab) as GameObject;
        newMarker.transform.parent = this.transform;
        newMarker.transform.localScale = Vector3.one;

        newMarker.transform.position = marker.transform.position;
        Color newMarkerColor = newMarker.GetComponent<SpriteRenderer>().color;
        newMarkerColor.a = 1;
        newMarker.GetComponent<SpriteRenderer>().color = newMarkerColor;
        while(newMarker.transform.localScale != new Vector3(2, 2, 2)){
            newMarker.transform.localScale = Vector3.MoveTowards(newMarker.transform.localScale, new Vector3(2, 2, 2), Time.deltaTime);
            newMarkerColor = newMarker.GetComponent<SpriteRenderer>().color;
            newMarkerColor.a = newMarkerColor.a - Time.deltaTime;
            newMarker.GetComponent<SpriteRenderer>().color = newMarkerColor;
            yield return null;
        }
    }

    /// <summary>
    /// Left is flipped before the penalty, so a miss lowers the face that scored last and makes it
    /// the next to score. For example, a left hit leaves leftNumber at 1 and left false. A miss
    /// then sets left true and leftNumber back to 0. Counts never go below zero.
    /// </summary>
    public virtual void BadHit() {
        if(!finished) {
            left = !left;

            if(left) {
                if(leftNumber>0) {
                    Vector3 face1Position = face1.transform.position;
                    face1Position.y = face1Position.y - 1;
                    face1.transform.position = face1Position;
                    leftNumber -= 1;
                }
            }else {
                if(rightNumber>0) {
                    Vector3 face2Position = face2.transform.position;
                    face2Position.y = face2Position.y - 1;
                    face2.transform.position = face2Position;
                    rightNumber -= 1;
                }
            }
        }
    }

    /// <summary>
    /// Finished is set before the wait, so further calls, timer expiry and GoodHit or BadHit
    /// changes have no effect during the delay.
    /// </summary>
    public virtual IEnumerator Finish(bool completionStatus, float waitTime) {
        if(!finished) {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            if(colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    //change background color shortly after start
    public virtual IEnumerator ColorChange() {
        // This waits until 0.5 s has passed, since Update counts timer down from length.
        while(timer>length-0.5f) {
            yield return null;
        }
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }
}
