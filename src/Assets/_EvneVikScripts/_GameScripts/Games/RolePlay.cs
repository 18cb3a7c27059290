/*
 * Runs a timed fight mini-game in which the player must outlast or kill an attacking enemy. Start
 * derives speed, damage and timing from the difficulty and launches the EnemyAttacks and
 * EnemyMovement coroutines, plus ColorChange when enabled. These coroutines share state with
 * Update through public fields such as enemyAttacking, playerDefending, enemyHealth and finished.
 * Update turns keys and touches into Defend or Fight, gated by playerCooldown, and calls Finish
 * when the timer runs out or either side's health reaches zero. Finish sets finished once, which
 * stops the attack loop and touch input, then broadcasts the result.
 */
using UnityEngine;

[System.Serializable]
public class RolePlay : MonoBehaviour
{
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
    public Sprite[] normalMonsterSprites;
    public Sprite[] dyingMonsterSprites;
    public Sprite attackingMonsterSprite;
    public SpriteRenderer monster;
    [HideInInspector]
    public GameObject player;
    public SpriteRenderer defendButton;
    public SpriteRenderer fightButton;
    public GameObject healthBar;
    public TextMesh enemyHP;
    public TextMesh attacking;
    [HideInInspector]
    public float healthBarMin;
    [HideInInspector]
    public float healthBarMax;
    [HideInInspector]
    public bool enemyAttacking;
    [HideInInspector]
    public int enemyHealth;
    [HideInInspector]
    public float playerCooldown;
    [HideInInspector]
    public float waitTime;
    [HideInInspector]
    public bool playerDefending;
    [HideInInspector]
    public float playerHealth;
    [HideInInspector]
    public bool clicked;
    [HideInInspector]
    public bool canDefend;
    [HideInInspector]
    public bool canFight;
    [HideInInspector]
    public bool enemyDead;
    [HideInInspector]
    public float cooldownTime;
    [HideInInspector]
    public float playerHealthChange;
    public Sprite fightOn;
    public Sprite fightOff;
    public Sprite defendOn;
    public Sprite defendOff;
    public Vector3 origin;
    [HideInInspector]
    public int monsterPosition;
    public GameObject playerPrefab;
    public Material customMaterial;
    public AudioClip swordSound;
    public AudioClip killSound;

    public virtual void Awake()
    {
        // Spawns the player figure 5 units in front of this object and parents it here. It mirrors
        // the player's animation and tints it bluish through an added ChangeObjectColor component
        // that also recolors its children.
        player = (GameObject)Instantiate(playerPrefab);
        player.transform.position = new Vector3(4.8928f, -1.476f, transform.position.z + 5);
        player.transform.localScale = new Vector3(1.2654f, 1.2654f, 1.2654f);
        ((AnimationManager)player.GetComponent(typeof(AnimationManager))).flipped = -1;
        player.transform.parent = transform;
        player.AddComponent(typeof(ChangeObjectColor));
        ((ChangeObjectColor)player.GetComponent(typeof(ChangeObjectColor))).doToChildren = true;
        ((ChangeObjectColor)player.GetComponent(typeof(ChangeObjectColor))).ChangeHue(player.transform, new Color(0.5f, 0.85f, 1, 1));
    }

    public virtual void Start()
    {
        // -1 means no finger is tracked; Update claims the first in-game finger and ignores the
        // others until that finger lifts.
        importantFinger = -1;
        // Shake returns the monster to this stored position, so it must be captured before any
        // coroutine moves the monster.
        origin = monster.transform.position;
        healthBarMin = 0;
        healthBarMax = 13.6f;
        playerDefending = false;
        playerHealth = 100;
        clicked = false;
        canDefend = false;
        canFight = true;
        enemyDead = false;
        monsterPosition = 1;

        // In the tester scene, speed and difficulty come from MicroTester. Otherwise speed is the
        // boss difficulty plus two, so bossDifficulty 1 gives speed 3 and difficulty 1.
        if (Application.loadedLevelName == "MicroTester")
        {
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
              speed = GameManager.bossDifficulty + 2;
              difficulty = GameManager.bossDifficulty;
        }
      
        length = 3 + 5 / speed;

        // The round lasts 20 seconds, counted down by timer, and UITimer is given the same target.
        length = 20;

        timer = length;

        UITimer.currentTarget = length;
        UITimer.counter = 0;

        for (int i = 0; i < speed; i++)
            waitTime -= .1f;

        // Damage per unblocked hit: difficulty 0 gives 10 and difficulty 1 gives 25, so four
        // missed blocks finish a player at 100 health.
        playerHealthChange = 10 + 15 * difficulty;

        cooldownTime = .5f;

        playerCooldown = cooldownTime;

        // waitTime sets the gap between attacks, and half of it is the blocking window;
        // cooldownTime gates player actions.
        waitTime = 1.5f;
        enemyHealth = 10;

        // Each speed step moves waitTime 0.2 toward 0.8 and cooldownTime 0.05 toward 0.3. With
        // speed 3, waitTime goes 1.5, 1.3, 1.1, 0.9 and cooldownTime ends at 0.35; higher speeds
        // stop at the floors.
        for (int i = 0; i < speed; i++)
        {
            waitTime = Mathf.MoveTowards(waitTime, .8f, .2f);
            cooldownTime = Mathf.MoveTowards(cooldownTime, .3f, .05f);
        }

        if (colorChange)
            StartCoroutine(ColorChange());
        StartCoroutine(EnemyMovement());

        StartCoroutine(EnemyAttacks());

        // Empty here; being virtual, a derived class can add setup that runs after the coroutines
        // start.
        Play();
    }

    public virtual void Update()
    {
        enemyHP.text = "HP: " + enemyHealth;
        Vector3 scale = healthBar.transform.localScale;
        // Bar width scales linearly with health: 100 gives 13.6 and 50 gives 6.8. Negative health
        // gives 0 because Mathf.Lerp clamps its factor.
        scale.x = Mathf.Lerp(healthBarMin, healthBarMax, playerHealth / 100);
        healthBar.transform.localScale = scale;

        playerCooldown -= Time.deltaTime;

        timer -= Time.deltaTime;

        // This runs every frame while the enemy is dead, but Finish acts only on its first call.
        // The 2-second delay leaves time for the death animation that EnemyMovement starts when it
        // sees enemyDead.
        if (enemyHealth <= 0)
        {
            enemyDead = true;
            StartCoroutine(Finish(true, 2));
        }

        // On defeat, from this frame on the player drifts right and down and the monster drifts
        // right while the 1-second Finish delay runs.
        if (playerHealth <= 0)
        {
            StartCoroutine(Finish(false, 1));
            Vector3 pos = player.transform.position;
            pos.x += Time.deltaTime * 5;
            player.transform.position = pos;
            pos = player.transform.position;
            pos.y -= Time.deltaTime * 5;
            player.transform.position = pos;
            pos = monster.transform.position;
            pos.x += Time.deltaTime * 2;
            monster.transform.position = pos;
        }
        // The fight button is fully opaque only once the cooldown has run out and is hidden (alpha
        // 0) otherwise; canFight follows the same rule.
        if (playerCooldown < 0)
        {
            fightButton.sprite = fightOn;
            Color c = fightButton.color;
            c.a = 1;
            fightButton.color = c;
            canFight = true;
        }
        else
        {
            fightButton.sprite = fightOff;
            Color c = fightButton.color;
            c.a = 0;
            fightButton.color = c;
            canFight = false;
        }

        // During an attack the warning text moves on screen at x 1.8 and the defend button
        // appears. Otherwise the text is parked at x 1000, out of view.
        if (enemyAttacking)
        {
            Vector3 pos = attacking.transform.position;
            pos.x = 1.8f;
            attacking.transform.position = pos;
            Color c = defendButton.color;
            c.a = 1;
            defendButton.color = c;
            canDefend = true;
            defendButton.sprite = defendOn;
        }
        else
        {
            Vector3 pos = attacking.transform.position;
            pos.x = 1000;
            attacking.transform.position = pos;
            defendButton.sprite = defendOff;
            Color c = defendButton.color;
            c.a = 0;
            defendButton.color = c;
            canDefend = false;
        }

		// Surviving until the timer runs out counts as a win, with no delay.
		if (timer < 0)
            if(!finished)
                StartCoroutine(Finish(true, 0));

        // Keyboard: left defends only while an enemy attack is under way, right fights, and both
        // restart the cooldown.
        if (Input.GetKeyDown("left"))
            if (playerCooldown < 0)
                if (canDefend)
                {
                    playerCooldown = cooldownTime;
                    StartCoroutine(Defend());
                }
        if (Input.GetKeyDown("right"))
            if (playerCooldown < 0)
                if (canFight)
                {
                    playerCooldown = cooldownTime;
                    StartCoroutine(Fight());
                }

        // Touch works only while no finger is tracked; the first existing in-game finger acts
        // once. A touch at x < 0 defends, without the canDefend check the keyboard uses, and any
        // other touch fights. clicked and importantFinger keep a held finger from repeating the
        // action.
        if (importantFinger == -1)
            for (int i = 0; i < Finger.identity.Length; i++)
                if (Finger.GetExists(i))
                    if (Finger.GetInGame(i))
                        if (playerCooldown < 0)
                            if (!clicked)
                                if (!finished)
                                {
                                    playerCooldown = cooldownTime;
                                    clicked = true;
                                    if (Finger.GetPosition(i).x < 0)
                                        StartCoroutine(Defend());
                                    else
                                        StartCoroutine(Fight());
                                    importantFinger = i;
                                    break;
                                }
        // Lifting the tracked finger clears the lock so the next touch can act.
        if (!Finger.GetExists(importantFinger))
        {
            clicked = false;
            importantFinger = -1;
        }
    }
    public virtual void Play()
    {
    }

    /// <summary>
    /// Each cycle idles for waitTime ±0.2 s, then raises enemyAttacking for waitTime/2 as the
    /// blocking window. If the player is not defending when the window closes, it subtracts
    /// playerHealthChange, then lunges the monster 3 units right for 0.3 s. With waitTime 0.9 the
    /// window is 0.45 s.
    /// </summary>
    public virtual System.Collections.IEnumerator EnemyAttacks()
    {
        while (!finished)
        {
            Vector3 pos = monster.transform.position;
            pos.x = -3.37f;
            monster.transform.position = pos;

            yield return new WaitForSeconds(Random.Range(waitTime - .2f, waitTime + .2f));
            enemyAttacking = true;

            float counter = 0;

            // Checking finished each frame ends the window early when the game ends, so no damage
            // lands after Finish.
            while (counter < waitTime / 2)
                if(finished)
                    break;
                else
                {
                    counter += Time.deltaTime;
                    yield return null;
                }

            if (!playerDefending)
                if(!finished)
                     playerHealth -= playerHealthChange;

            if(!finished)
            {
                pos = monster.transform.position;
                pos.x = monster.transform.position.x + 3;
                monster.transform.position = pos;
            }
            
            // Cleared even after finishing, so Update hides the defend prompt and Shake is no
            // longer stopped.
            enemyAttacking = false;
            yield return new WaitForSeconds(.3f);
            pos = monster.transform.position;
            pos.x = -3.37f;
            monster.transform.position = pos;
            yield return null;
        }
    }
    /// <summary>
    /// Moves the player right 2 and down 2 and sets playerDefending, which EnemyAttacks checks. The
    /// pose holds for cooldownTime × 1.1, e.g. 0.385 s when cooldownTime is 0.35, and then both
    /// offsets and the flag are undone.
    /// </summary>
    public virtual System.Collections.IEnumerator Defend()
    {
            playerDefending = true;
            Vector3 pos = player.transform.position;
            pos.x = player.transform.position.x + 2;
            player.transform.position = pos;
            pos = player.transform.position;
            pos.y = player.transform.position.y - 2;
            player.transform.position = pos;
            yield return new WaitForSeconds(cooldownTime * 1.1f);
            pos = player.transform.position;
            pos.x = player.transform.position.x - 2;
            player.transform.position = pos;
            pos = player.transform.position;
            pos.y = player.transform.position.y + 2;
            player.transform.position = pos;
            playerDefending = false;
    }

    /// <summary>
    /// Cycles normalMonsterSprites every 0.2 s while the monster is idle and shows
    /// attackingMonsterSprite during attacks. Once enemyDead is set, it plays the kill sound, a
    /// long shake and the first five dying sprites 0.5 s apart, then waits 10 s.
    /// </summary>
    public virtual System.Collections.IEnumerator EnemyMovement()
    {
        int frame = 0;
        while (true)
        {
            if (!enemyDead)
                if (!enemyAttacking)
                {

                    monster.sprite = normalMonsterSprites[frame];

                    yield return new WaitForSeconds(.2f);
                    frame++;

                    if (frame >= normalMonsterSprites.Length)
                        frame = 0;
                }
                else
                    monster.sprite = attackingMonsterSprite;
            else
            {
                AudioManager.PlaySound(killSound);
                StartCoroutine(Shake(monster.gameObject, 300));
                monster.sprite = dyingMonsterSprites[0];
                yield return new WaitForSeconds(.5f);
                monster.sprite = dyingMonsterSprites[1];
                yield return new WaitForSeconds(.5f);
                monster.sprite = dyingMonsterSprites[2];
                yield return new WaitForSeconds(.5f);
                monster.sprite = dyingMonsterSprites[3];
                yield return new WaitForSeconds(.5f);
                monster.sprite = dyingMonsterSprites[4];
                yield return new WaitForSeconds(10);
            }
            // Yields on each pass so the attacking branch, which does not wait, cannot loop
            // forever within one frame.
            yield return null;
        }
    }
    /// <summary>
    /// Each hit removes one enemy health point, so the starting 10 take ten hits. It also steps the
    /// player 1 unit left and shakes the monster 20 times. The step is undone after 0.8 ×
    /// cooldownTime, before the cooldown ends, so the offsets do not pile up.
    /// </summary>
    public virtual System.Collections.IEnumerator Fight()
    {
        AudioManager.PlaySound(swordSound, .7f, Random.Range(.8f, 1.2f));
        Vector3 pos = player.transform.position;
        pos.x = player.transform.position.x - 1;
        player.transform.position = pos;

        enemyHealth--;
        StartCoroutine(Shake(monster.gameObject, 20));

        yield return new WaitForSeconds(cooldownTime * 0.8f);
        pos = player.transform.position;
        pos.x = player.transform.position.x + 1;
        player.transform.position = pos;
    }
    /// <summary>
    /// The finished flag makes this run once, however often Update calls it, and setting it first
    /// stops EnemyAttacks and touch input at once. After waitTime (this parameter, not the field),
    /// the result goes to the GameController object, and the background tint is reset if
    /// ColorChange is enabled.
    /// </summary>
    public virtual System.Collections.IEnumerator Finish(bool completionStatus, float waitTime)
    {
        if (!finished)
        {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            if(colorChange)
                 GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
        }
        
    }
    /// <summary>
    /// Waits until 0.5 s of the round have passed, then tints the background once.
    /// </summary>
    public virtual System.Collections.IEnumerator ColorChange()
    {

        while (timer > length - .5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
    /// <summary>
    /// Jitters the object around the monster's stored origin, one step every 0.03 s. Each step
    /// flips the 0.25 x offset and, at random, the y offset; 20 steps take about 0.6 s. It stops as
    /// soon as an attack begins and then leaves the position to EnemyAttacks instead of snapping
    /// back.
    /// </summary>
    public virtual System.Collections.IEnumerator Shake(GameObject obj, int times)
    {
        int counter = 0;
        Vector2 difference = new Vector2(.25f, .25f);
        while (counter < times)
            if (!enemyAttacking)
            {
                Vector3 pos = obj.transform.position;
                pos.x = origin.x + difference.x;
                pos.y = origin.y + difference.y;
                obj.transform.position = pos;
                difference.x = difference.x * -1;

                if (Random.Range(0, 2) == 0)
                    difference.y = difference.y * -1;

                counter++;
                yield return new WaitForSeconds(.03f);
            }
            else
                break;
        if (!enemyAttacking)
            obj.transform.position = origin;
    }
}
