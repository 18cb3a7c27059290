/*
 * Runs a timed plate-juggling minigame where tapping a plate near empty refills it and tapping one
 * that is still full fails. Start seeds the state, and Play refills plates 0 to 3 and then starts
 * one FoodServe loop per plate, each emptying its plate at that plate's own rate. Update redraws
 * the plates, walks the people, maps each new touch to the nearest plate by x and runs the timer.
 * The shared finished flag stops all loops, and Finish reports the result to whichever controller
 * the scene uses.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class hx : MonoBehaviour
{
    private int speed;
    private int difficulty;
    /// <summary>
    /// Set before any result is reported so the timer, the touch handling and the serving loops all
    /// stop acting, including during the delay before a fail is reported.
    /// </summary>
    private bool finished = false;

    private float length;
    private float timer;

    private object darknessObject;
    public GameObject failBack;
    public bool failBackMove = false;

    public Color darknessAmount;

    public GameObject[] plates;
    public SpriteRenderer[] buttons;
    public Color offColor;
    public Sprite[] food0Sprites;
    public Sprite[] food1Sprites;
    public Sprite[] food2Sprites;
    public Sprite[] food3Sprites;
    public Sprite overfillSprite;
    [HideInInspector]
    public int[] plateFullness;
    [HideInInspector]
    public float[] plateSpeed;
    [HideInInspector]
    public int[] plateFoodType;

    [HideInInspector]
    public bool[] clicked;
    [HideInInspector]
    public float distance;

    public GameObject[] people;
    [HideInInspector]
    public float[] peopleSpeed;

    /// <summary>
    /// Shared by every plate, so NextNotify is broadcast only once per game.
    /// </summary>
    [HideInInspector]
    public bool firstNotify;
    [HideInInspector]
    public float clickWait;

    public AudioClip failSound;
    public AudioClip clickSound;

    public virtual void Start()
    {
        failBackMove = false;
        int i;

        // Parks the fail backdrop at y 12; sliding at 10 units a second, it reaches y 0 in 1.2 s,
        // matching the wait in ClickPlate.
        Vector3 tempPos = failBack.transform.position;
        tempPos.y = 12;
        failBack.transform.position = tempPos;

        clickWait = 0.1f;

        firstNotify = false;

        distance = 5;
        clicked = new bool[5];
        clicked = new bool[5];

        if( Application.loadedLevelName == "MicroTester")
        {
            // The cast drops any fraction, so a multiplier of 1.5 becomes 1.
            speed = (int) MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int) GameManager.speed;
            difficulty = GameManager.difficulty;
        }
        peopleSpeed = new float[people.Length];
        for( i = 0; i < peopleSpeed.Length; i++ ) {

            peopleSpeed[i] = UnityEngine.Random.Range(2.5f, 10.5f);
            // People who start on the right walk left, so everyone begins heading toward the
            // centre.
            if( people[i].transform.position.x > 0 ) peopleSpeed[i] = -peopleSpeed[i];
        }

        plateFullness = new int[plates.Length];
        plateSpeed = new float[plates.Length];
        plateFoodType = new int[plates.Length];
        for( i = 0; i < plates.Length; i++ ) {

            plateFullness[i] = 1;
            plateSpeed[i] = 1;
            plateFoodType[i] = UnityEngine.Random.Range(0, food1Sprites.Length);
        }
        // The round lasts longer at higher difficulty: difficulty 2 gives 5 + 4 = 9 seconds.
        length = 5 + 2 * difficulty;
        timer = length;

        UITimer.currentTarget = length;

        UITimer.counter = 0;

        StartCoroutine(ColorChange());
        StartCoroutine(Play()); // START GAME



    }

    public virtual void Update()
    {
        if( failBackMove ) {

            Vector3 tempPos = failBack.transform.position;
            tempPos.y = Mathf.MoveTowards(failBack.transform.position.y, 0, Time.deltaTime * 10);
            failBack.transform.position = tempPos;
        }
        clickWait -= Time.deltaTime;
        timer -= Time.deltaTime;
        if( timer < 0 && !finished ) {
            finished = true;
            Finish(true);
        }

        int i;

        for( i = 0; i < plates.Length; i++ ) {

            if( !finished ) {
                if( plateFoodType[i] == 0 ) ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer)) ).sprite = food0Sprites[plateFullness[i]];
                if( plateFoodType[i] == 1 ) ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer)) ).sprite = food1Sprites[plateFullness[i]];
                if( plateFoodType[i] == 2 ) ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer)) ).sprite = food2Sprites[plateFullness[i]];
                if( plateFoodType[i] == 3 ) ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer)) ).sprite = food3Sprites[plateFullness[i]];
            }
            // White marks a plate at fullness 1 or 0, the only state where a tap refills it
            // instead of failing.
            if( plateFullness[i] <= 1 ) buttons[i].color = Color.white;
            else buttons[i].color = offColor;
        }

        for( i = 0; i < peopleSpeed.Length; i++ ) { 
            // If the next step would pass x 9 on either side, the person is mirrored and reversed
            // instead of moved.
            if(Mathf.Abs( people[i].transform.position.x + peopleSpeed[i] * Time.deltaTime ) > 9)
            {
                Vector3 tempScale = people[i].transform.localScale;
                tempScale.x = people[i].transform.localScale.x * -1;
                people[i].transform.localScale = tempScale;
                peopleSpeed[i] = -peopleSpeed[i];
            }
            else
            {
                Vector3 tempPos = people[i].transform.position;
                tempPos.x = people[i].transform.position.x + peopleSpeed[i] * Time.deltaTime;
                people[i].transform.position = tempPos;
            }
        }

        for ( i = 0; i < Finger.identity.Length; i ++ ) {

            // Marking touches as handled while paused keeps a touch held through the pause from
            // counting as a tap.
            if( Master.paused ) clicked[i] = true;
            if( Finger.GetExists(i) && Finger.GetInGame(i) && clicked[i] == false && !finished ) {

                AudioManager.PlaySound(clickSound, 1);
                clicked[i] = true;

                float minDist = 1000;
                int closePlate = -1;
                int j;

                // Only horizontal distance picks the plate, so a tap anywhere above or below a
                // plate selects it.
                for( j = 0; j < plates.Length; j++ ) {

                    if( Mathf.Abs( Finger.GetPosition(i).x - plates[j].transform.position.x ) < minDist ) {

                        minDist = Mathf.Abs( Finger.GetPosition(i).x - plates[j].transform.position.x );
                        closePlate = j;
                    }
                }
                clickWait = 0.1f;
                StartCoroutine(ClickPlate(closePlate));
                // Only one new tap is handled per frame.
                break;
            }
            else if( !Finger.GetExists(i) || !Finger.GetInGame(i) ) clicked[i] = false;
        }
    }

    public virtual IEnumerator Play()
    { // each plate can be played with, if one gets full or empty, player fails
        // Plates start at fullness 1, so these calls refill them at once and replace the food type
        // chosen in Start.
        StartCoroutine(ClickPlate(0));
        StartCoroutine(ClickPlate(1));
        StartCoroutine(ClickPlate(2));
        StartCoroutine(ClickPlate(3));
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(FoodServe(0));
        StartCoroutine(FoodServe(1));
        StartCoroutine(FoodServe(2));
        StartCoroutine(FoodServe(3));
        yield break;
    }

    public virtual IEnumerator ClickPlate( int thisPlate )
    { // switches fullness of plate
        if( plateFullness[thisPlate] <= 1 ) {
        
            plateFoodType[thisPlate] = UnityEngine.Random.Range(0, 4); plateFullness[thisPlate] = 3 ;
            // Example: base 2.0 plus 0.5 times speed 2 gives 3.0, so each serving takes 2.5 / 3.0
            // ≈ 0.83 s.
            plateSpeed[thisPlate] = UnityEngine.Random.Range( 1.7f, 3.1f ) + UnityEngine.Random.Range( 0.4f, 0.9f ) * speed;
        }
        else
        {
            if( !finished ) {

                ((SpriteRenderer) plates[thisPlate].GetComponent(typeof(SpriteRenderer)) ).sprite = overfillSprite;
                // Set before the 1.2 s wait so the timer cannot report success while the backdrop
                // slides in.
                finished = true;
                failBackMove = true;
                yield return new WaitForSeconds(1.2f);
                AudioManager.PlaySound(failSound, 1, 0.7f);
                Finish(false);
            }
        }
    }

    public virtual IEnumerator FoodServe( int thisPlate )
    { // feeds people, one at a time
        while( !finished ) {

            float counter = 2.5f;
            while( counter > 0 ){

                counter -= plateSpeed[thisPlate] * Time.deltaTime;
                yield return null;
            }
            // A plate can sit at 0 for one full countdown, and the player can still refill it
            // then; failure comes only if it is still empty after that countdown.
            if( plateFullness[thisPlate] > 0 ) {

                plateFullness[thisPlate] = plateFullness[thisPlate] - 1;
                if( plateFullness[thisPlate] < 2 && firstNotify == false ) {

                    firstNotify = true;
                    transform.BroadcastMessage("NextNotify", SendMessageOptions.DontRequireReceiver );
                }
            }
            else if( !finished ) Finish(false);
        }
        yield return null;
    }

    public virtual void Finish( bool completionStatus )
    { // closes game, reports failure or success, restores background color
        // The controller is found by tag, and its component type depends on whether the scene is
        // the tester scene or a normal game.
        if( Application.loadedLevelName == "MicroTester" ) ((MicroTester) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester)) ).GameComplete(completionStatus);
        else ((GameManager) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) ).GameComplete(completionStatus);

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color( 1, 1, 1, 1 ), SendMessageOptions.DontRequireReceiver);
        finished = true;
    }

    public virtual IEnumerator ColorChange()
    { // waits 0.5s then changes background color to darkness
        while( timer > length - 0.5f ) yield return null;
        // Runs once about 0.5 s into the round, after the timer has dropped that far below its
        // starting length.
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }
    public virtual void Main(){}
}
