/*
 * Runs a three-reel slot machine that spends coins to unlock customization pieces, keeping unlock
 * flags and a losing streak in PlayerPrefs. Start gathers the pieces from Master's settings, sorts
 * the still-locked ones into category lists, prices a spin and starts an endless shake coroutine.
 * Spin takes the coins and calls DetermineWinners before animating, so the reels can stop on the
 * sprites that match the outcome. It then hands off to Results, which writes the unlock flags,
 * shows a notifier, and rebuilds the lists and the price. The static currentState blocks a second
 * spin and drives the background fade in Update, while shakeAmount is shared between Spin and
 * Shake.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnlockWheelManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. Spin sets it to Spinning and then Notify, and
    /// Results or the notification branches set it back to Clear.
    /// </summary>
    [NonSerialized]
    public static UnlockWheelStatus currentState;
    public AudioClip[] successSounds;
    public AudioClip slotCoinSound;
    public AudioClip slotRandomSound;
    public AudioClip slotStopSound;
    public Sprite[] spinningSprites;
    public Sprite bombSprite;
    public Sprite characterSprite;
    public Sprite theaterSprite;
    public Sprite propSprite;
    public Sprite[] specialSprites;
    public GameObject machine;
    public SpriteRenderer slot1;
    public SpriteRenderer slot2;
    public SpriteRenderer slot3;
    public TextMesh costReader1;
    public TextMesh costReader2;
    public SpriteRenderer backgroundBlack;
    [HideInInspector]
    public GameObject[] unlockableItems;
    public GameObject[] lockedItems;
    [HideInInspector]
    public GameObject[] lockedClothingItems;
    [HideInInspector]
    public GameObject[] lockedTheaterPieces;
    [HideInInspector]
    public GameObject[] lockedPropPieces;
    [HideInInspector]
    public float minimumPrice;
    [HideInInspector]
    public float maximumPrice;
    [HideInInspector]
    public int price;
    [HideInInspector]
    public GameObject[] winners;
    [HideInInspector]
    public string winType;
    [HideInInspector]
    public int winNumber;
    [HideInInspector]
    public float shakeAmount;
    [HideInInspector]
    public GameObject[] choices;
    public GameObject notifier;
    [HideInInspector]
    public GameObject currentNotifier;
    /// <summary>
    /// The three sprites the reels land on, with index 0 to 2 going to slot1 to slot3.
    /// </summary>
    [HideInInspector]
    public Sprite[] endSprites;
    public AudioClip[] welcomeSounds;
    public AudioClip[] winSounds;
    public AudioClip[] loseSounds;
    public DylanTalk dylan;
    
    public virtual void Start()
    {
        // Sets up the losing-streak counter that DetermineWinners adds to the win threshold.
        if (!PlayerPrefs.HasKey("PlayerUnlockSlotLosses")) PlayerPrefs.SetFloat("PlayerUnlockSlotLosses", 0);	
        dylan.Talk(welcomeSounds);
        endSprites = new Sprite[3];
        choices = new GameObject[3];
        price = 0;
        AudioManager.PlaySong(Master.currentWorld.audio.music[0]);
        currentState = UnlockWheelStatus.Clear;
        // Must be filled before UpdateUnlockables and GetPrice run, since both are derived from
        // it.
        unlockableItems = ((Master) Camera.main.GetComponent(typeof(Master))).settings.customizationPieces;
        UpdateUnlockables();
        GetPrice();
        // Before the first unlock, coins are topped up to price+1 so the first spin is affordable.
        // DetermineWinners also forces that spin to a single-item win.
        if (PlayerPrefs.GetInt("FirstThingUnlocked") != 1 && PlayerPrefs.GetInt("CurrencyNumber") <= price) PlayerPrefs.SetInt("CurrencyNumber", price + 1);
        // Runs for as long as this component lives, and reacts to changes in shakeAmount.
        StartCoroutine_Auto(Shake());
    }
    
    public virtual void Update()
    {
        // Refreshed every frame, so the new price shows as soon as Results calls GetPrice.
        costReader1.text = price.ToString();
        costReader2.text = price.ToString();
        // The black overlay fades in at 0.1 alpha per second while the reels spin and fades out
        // otherwise. A full change from 0 to 1 takes ten seconds.
        if (currentState == UnlockWheelStatus.Spinning)
        {
            Color color = backgroundBlack.color;
            color.a += Time.deltaTime * 0.1f;
            backgroundBlack.color = color;
        }
        else
        {
            Color color = backgroundBlack.color;
            color.a -= Time.deltaTime * 0.1f;
            backgroundBlack.color = color;
        }
    }
    
    public virtual void GetPrice()
    {
        minimumPrice = ((Master) Camera.main.GetComponent(typeof(Master))).settings.economy.minimumUnlockCost;
        maximumPrice = ((Master) Camera.main.GetComponent(typeof(Master))).settings.economy.maximumUnlockCost;
        // Interpolates from the maximum to the minimum by the share of pieces still locked, and
        // the int cast truncates. With min 10, max 50 and 40 of 100 pieces locked, t=0.4 gives
        // 50-40*0.4=34. The price rises as fewer pieces stay locked.
        price = (int) Mathf.Lerp(maximumPrice, minimumPrice, ((float) Extensions.get_length(lockedItems) * 1f) / (((float) unlockableItems.Length) * 1f));
    }
    
    public virtual System.Collections.IEnumerator Spin()
    {
        // Three outcomes: nothing left to unlock, a spin that cannot start, or a real spin.
        if (Extensions.get_length(lockedItems) > 0)
        {
            if (PlayerPrefs.GetInt("CurrencyNumber") >= price && currentState != UnlockWheelStatus.Spinning)
            {
                // The state is set before the half-second wait, so a second Spin started during
                // the wait fails this check.
                currentState = UnlockWheelStatus.Spinning;
                AudioManager.PlaySound(slotCoinSound, 0.65f);
                yield return new WaitForSeconds(0.5f);
                // The coins are taken only after the coin sound's delay.
                PlayerPrefs.SetInt("CurrencyNumber", PlayerPrefs.GetInt("CurrencyNumber") - price);
                int i = 0;
                // Random.Range with ints excludes its upper bound, so the first reel spins for 45
                // to 54 frames.
                int amountToLoop = UnityEngine.Random.Range(45, 55);
                shakeAmount = 0.05f;
                // The outcome is decided before the animation so that endSprites is filled by the
                // time each reel stops.
                DetermineWinners();
                while (i < amountToLoop)
                {
                    slot1.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    slot2.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    slot3.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    i++;
                    // Plays a tick every sixth frame, with a random pitch between 0.5 and 1.5.
                    if (i % 6 == 0) AudioManager.PlaySound(slotRandomSound, 0.5f, UnityEngine.Random.Range(0.5f, 1.5f));
                    yield return null;
                }
                AudioManager.PlaySound(slotStopSound);
                shakeAmount = 0.1f;
                slot1.sprite = endSprites[0];
                // Each later reel spins for another 20 to 39 frames after the previous one stops.
                amountToLoop = amountToLoop + UnityEngine.Random.Range(20, 40);
                while (i < amountToLoop)
                {
                    slot2.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    slot3.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    i++;
                    if (i % 6 == 0) AudioManager.PlaySound(slotRandomSound, 0.5f, UnityEngine.Random.Range(0.5f, 1.5f));
                    yield return null;
                }
                AudioManager.PlaySound(slotStopSound);
                shakeAmount = 0.15f;
                slot2.sprite = endSprites[1];
                amountToLoop = amountToLoop + UnityEngine.Random.Range(20, 40);
                while (i < amountToLoop)
                {
                    slot3.sprite = spinningSprites[UnityEngine.Random.Range(0, Extensions.get_length(spinningSprites))];
                    i++;
                    if (i % 6 == 0) AudioManager.PlaySound(slotRandomSound, 0.5f, UnityEngine.Random.Range(0.5f, 1.5f));
                    yield return null;
                }
                AudioManager.PlaySound(slotStopSound);
                slot3.sprite = endSprites[2];
                shakeAmount = 0f;
                // Leaving Spinning starts the background fade-out in Update.
                currentState = UnlockWheelStatus.Notify;
                yield return new WaitForSeconds(0.5f);
                // Passes winNumber after DetermineWinners may have lowered it from 3.
                StartCoroutine_Auto(Results(winNumber));
            }
            else
            {
                // Shows the notice, holds Notify until Master.notifying clears, then returns to
                // Clear.
                StartCoroutine_Auto(((Master) Camera.main.GetComponent(typeof(Master))).LaunchNotification("You need more coins first!", NotificationType.notEnoughCoins));
                currentState = UnlockWheelStatus.Notify;
                while (Master.notifying) yield return null;
                currentState = UnlockWheelStatus.Clear;
            }
        }
        else
        {
            StartCoroutine_Auto(((Master) Camera.main.GetComponent(typeof(Master))).LaunchNotification("You've unlocked everything! Good job!", NotificationType.notEnoughCoins));
            currentState = UnlockWheelStatus.Notify;
            while (Master.notifying) yield return null;
            currentState = UnlockWheelStatus.Clear;
        }
    }
    
    public virtual void DetermineWinners()
    {
        winNumber = 0;
        float f = UnityEngine.Random.value;
        // Before the first unlock, the roll is fixed at 0.1. That is below every threshold but not
        // below 0.05, so it gives exactly one item.
        if (PlayerPrefs.GetInt("FirstThingUnlocked") != 1) f = 0.1f;
        // The threshold is 0.5 plus 0.1 per consecutive loss, so two losses give a 0.7 chance.
        // Random.value can return 1.0, so only after six losses (threshold 1.1) is a win certain.
        // A roll under 0.05 gives a triple no matter the streak.
        if (f < 0.5f + 0.1f * PlayerPrefs.GetFloat("PlayerUnlockSlotLosses"))
        {
            // Any win resets the streak. A loss adds one to it.
            PlayerPrefs.SetFloat("PlayerUnlockSlotLosses", 0);
            winNumber = 1;
            if (f < 0.05f)
                winNumber = 3;
        }
        else
        {
            PlayerPrefs.SetFloat("PlayerUnlockSlotLosses", PlayerPrefs.GetFloat("PlayerUnlockSlotLosses") + 1);
            winNumber = 0;
        }
        winners = new GameObject[winNumber];
        if (winNumber == 0)
        {
            winType = "none";
        }
        else if (winNumber == 1)
        {
            winType = "?";
            // Makes up to ten attempts to pick a category, stopping once winType leaves "?". On
            // the last attempt prob is set to 0.2 if clothing is locked, otherwise 0.5, which
            // steers the pick toward a category that has items.
            for (int i = 10; i > 0 && winType == "?"; i--)
            {
                float prob = UnityEngine.Random.value;
                // Before the first unlock, 0.2 picks clothing when any is locked, and falls
                // through to theater pieces when none is.
                if (PlayerPrefs.GetInt("FirstThingUnlocked") != 1) prob = 0.2f;
                if (i == 1) prob = Extensions.get_length(lockedClothingItems) > 0 ? 0.2f : 0.5f;
                // A prob below 0.3 picks clothing and one below 0.7 picks theater, with the rest
                // going to props. An empty category falls through to the next branch.
                if (prob < 0.3f && Extensions.get_length(lockedClothingItems) > 0)
                {
                    winType = "player";
                    winners[0] = lockedClothingItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedClothingItems))];
                    endSprites[0] = characterSprite;
                    endSprites[1] = characterSprite;
                    endSprites[2] = characterSprite;
                    // Drawn separately from winners[0], so the item shown here can differ from the
                    // one unlocked.
                    choices[0] = lockedClothingItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedClothingItems))];
                }
                else if (prob < 0.7f && Extensions.get_length(lockedTheaterPieces) > 0)
                {
                    winType = "theater";
                    winners[0] = lockedTheaterPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedTheaterPieces))];
                    endSprites[0] = theaterSprite;
                    endSprites[1] = theaterSprite;
                    endSprites[2] = theaterSprite;
                    choices[0] = lockedTheaterPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedTheaterPieces))];
                }
                else if (Extensions.get_length(lockedPropPieces) > 0)
                {
                    winType = "prop";
                    winners[0] = lockedPropPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedPropPieces))];
                    endSprites[0] = propSprite;
                    endSprites[1] = propSprite;
                    endSprites[2] = propSprite;
                    choices[0] = lockedPropPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedPropPieces))];
                }
            }
        }
        else if (winNumber == 3)
        {
            winType = "special";
            // Three separate draws: 25% clothing, 50% theater and 25% props, each falling through
            // when its list is empty.
            for (int i = 0; i < 3; i++)
            {
                float prob = UnityEngine.Random.value;
                if (prob < 0.25f && Extensions.get_length(lockedClothingItems) > 0) winners[i] = lockedClothingItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedClothingItems))];
                else if (prob < 0.75f && Extensions.get_length(lockedTheaterPieces) > 0) winners[i] = lockedTheaterPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedTheaterPieces))];
                else if (Extensions.get_length(lockedPropPieces) > 0) winners[i] = lockedPropPieces[UnityEngine.Random.Range(0, Extensions.get_length(lockedPropPieces))];
                else winners[i] = null;
            }
            // specialSprites needs at least three entries.
            endSprites[0] = specialSprites[0];
            endSprites[1] = specialSprites[1];
            endSprites[2] = specialSprites[2];
            // Each later choice is rerolled up to 50 times to avoid repeating an earlier one. With
            // few locked items, a repeat can still survive all the rerolls.
            int rerollsLeft = 50;
            // The choice count is capped by the locked count: more than two gives three, exactly
            // two gives two and sets winNumber to 2, and otherwise one is chosen with winNumber
            // set to 1.
            if (Extensions.get_length(lockedItems) > 2)
            {
                choices[0] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                choices[1] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                while (choices[1] == choices[0] && rerollsLeft > 0)
                {
                    choices[1] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                    rerollsLeft--;
                }
                rerollsLeft = 50;
                choices[2] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                while ((choices[2] == choices[0] || choices[2] == choices[1]) && rerollsLeft > 0)
                {
                    choices[2] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                    rerollsLeft--;
                }
            }
            else if (Extensions.get_length(lockedItems) > 1)
            {
                choices[0] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                choices[1] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                while (choices[1] == choices[0] && rerollsLeft > 0)
                {
                    choices[1] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                    rerollsLeft--;
                }
                winNumber = 2;
            }
            else
            {
                choices[0] = lockedItems[UnityEngine.Random.Range(0, Extensions.get_length(lockedItems))];
                winNumber = 1;
            }
        }
        // A loss shows one of ten reel layouts at 10% each, and every layout has at least one
        // bomb. The all-bombs and character-character-bomb layouts each appear twice, so each
        // shows 20% of the time.
        if (winType == "none")
        {
            float prob = UnityEngine.Random.value;
            if (prob < 0.1f)
            {
                endSprites[0] = theaterSprite;
                endSprites[1] = bombSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.2f)
            {
                endSprites[0] = characterSprite;
                endSprites[1] = characterSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.3f)
            {
                endSprites[0] = theaterSprite;
                endSprites[1] = theaterSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.4f)
            {
                endSprites[0] = propSprite;
                endSprites[1] = characterSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.5f)
            {
                endSprites[0] = propSprite;
                endSprites[1] = propSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.6f)
            {
                endSprites[0] = bombSprite;
                endSprites[1] = bombSprite;
                endSprites[2] = bombSprite;
            }
            else if (prob < 0.7f)
            {
                endSprites[0] = characterSprite;
                endSprites[1] = bombSprite;
                endSprites[2] = theaterSprite;
            }
            else if (prob < 0.8f)
            {
                endSprites[0] = theaterSprite;
                endSprites[1] = bombSprite;
                endSprites[2] = propSprite;
            }
            else if (prob < 0.9f)
            {
                endSprites[0] = bombSprite;
                endSprites[1] = bombSprite;
                endSprites[2] = bombSprite;
            }
            else
            {
                endSprites[0] = characterSprite;
                endSprites[1] = characterSprite;
                endSprites[2] = bombSprite;
            }
        }
    }
    
    public virtual System.Collections.IEnumerator Results(int number)
    {
        // A number of 0 is a loss. Only the talk line and the rebuild below then run.
        if (number > 0)
        {
            currentNotifier = (GameObject) Instantiate(notifier);
            // Unlock texts longer than 13 characters are shrunk to a characterSize of 0.1.
            int maxLength = 13;
            if (number > 0)
            {
                ((SpriteRenderer) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock1Item.GetComponent(typeof(SpriteRenderer))).sprite = ((VariablePrefix) choices[0].GetComponent(typeof(VariablePrefix))).objectTypeImage;
                ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock1Text.text = RuntimeServices.op_Addition(((VariablePrefix) choices[0].GetComponent(typeof(VariablePrefix))).unlockText, "\n Unlocked!");
                if (Extensions.get_length(((VariablePrefix) choices[0].GetComponent(typeof(VariablePrefix))).unlockText) > maxLength) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock1Text.characterSize = 0.1f;
            }
            if (number > 1)
            {
                ((SpriteRenderer) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock2Item.GetComponent(typeof(SpriteRenderer))).sprite = ((VariablePrefix) choices[1].GetComponent(typeof(VariablePrefix))).objectTypeImage;
                ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock2Text.text = RuntimeServices.op_Addition(((VariablePrefix) choices[1].GetComponent(typeof(VariablePrefix))).unlockText, "\n Unlocked!");
                if (Extensions.get_length(((VariablePrefix) choices[1].GetComponent(typeof(VariablePrefix))).unlockText) > maxLength) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock2Text.characterSize = 0.1f;
            }
            else UnityEngine.Object.Destroy(((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock2Item);
            if (number > 2)
            {
                ((SpriteRenderer) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock3Item.GetComponent(typeof(SpriteRenderer))).sprite = ((VariablePrefix) choices[2].GetComponent(typeof(VariablePrefix))).objectTypeImage;
                ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock3Text.text = RuntimeServices.op_Addition(((VariablePrefix) choices[2].GetComponent(typeof(VariablePrefix))).unlockText, "\n Unlocked!");
                if (Extensions.get_length(((VariablePrefix) choices[2].GetComponent(typeof(VariablePrefix))).unlockText) > maxLength) ((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock3Text.characterSize = 0.1f;
            }
            else UnityEngine.Object.Destroy(((UnlockThing) currentNotifier.GetComponent(typeof(UnlockThing))).unlock3Item);
            // The key is variablePrefix plus the object name, the same key UpdateUnlockables
            // checks. A flagged item therefore leaves the locked lists on the next rebuild.
            for (int i = 0; i < number; i++) PlayerPrefs.SetInt(RuntimeServices.op_Addition(((VariablePrefix) choices[i].GetComponent(typeof(VariablePrefix))).variablePrefix, choices[i].transform.name), 1);
            while (currentNotifier != null) yield return null;
            if (UnityEngine.Random.value < 0.5f) dylan.Talk(winSounds);
            // Setting this flag ends the first-spin coin top-up and the forced win.
            if (PlayerPrefs.GetInt("FirstThingUnlocked") != 1)
            {
                PlayerPrefs.SetInt("FirstThingUnlocked", 1);
                StartCoroutine_Auto(((Master) Camera.main.GetComponent(typeof(Master))).LaunchNotification("Go to the Theater or Title Screen to dress Peter!", NotificationType.notEnoughCoins));
                while (Master.notifying) yield return null;
            }
        }
        else
        {
            if (UnityEngine.Random.value < 0.5f) dylan.Talk(loseSounds);
        }
        // Rebuilds the lists and the price after every result, so the next spin reflects the new
        // unlocks.
        UpdateUnlockables();
        GetPrice();
        currentState = UnlockWheelStatus.Clear;
    }
    
    public virtual void UpdateUnlockables()
    {
        // All four lists are rebuilt from scratch on each call.
        lockedItems = new GameObject[0];
        lockedTheaterPieces = new GameObject[0];
        lockedClothingItems = new GameObject[0];
        lockedPropPieces = new GameObject[0];
        // An item counts as locked when its flag is anything other than 1, including when it is
        // missing.
        for (int i = 0; i < Extensions.get_length(unlockableItems); i++)
            if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(((VariablePrefix) unlockableItems[i].GetComponent(typeof(VariablePrefix))).variablePrefix, unlockableItems[i].transform.name)) != 1)
            {
                lockedItems = AddObject(lockedItems, unlockableItems[i]);
                string s = ((VariablePrefix) unlockableItems[i].GetComponent(typeof(VariablePrefix))).variablePrefix;
                // Categories come from substrings of variablePrefix. An item may land in several
                // category lists or in none, but it is always added to lockedItems.
                if (s.Contains("Ceiling") || s.Contains("Chairs") || s.Contains("Curtain") || s.Contains("StageFloor") || s.Contains("StageWall") || s.Contains("TheaterFloor") || s.Contains("TheaterWall")) lockedTheaterPieces = AddObject(lockedTheaterPieces, unlockableItems[i]);
                if (s.Contains("Bottoms") || s.Contains("Eyes") || s.Contains("Hair") || s.Contains("Tops")) lockedClothingItems = AddObject(lockedClothingItems, unlockableItems[i]);
                if (s.Contains("Prop:") || s.Contains("Set:")) lockedPropPieces = AddObject(lockedPropPieces, unlockableItems[i]);
            }
    }

    public virtual GameObject[] AddObject(GameObject[] original, GameObject addition)
    {
        // Builds a new array one slot longer and copies into it. The original array is left
        // unchanged.
        GameObject[] newList = new GameObject[Extensions.get_length(original) + 1];
        for (int i = 0; i < Extensions.get_length(original); i++) newList[i] = original[i];
        newList[Extensions.get_length(newList) - 1] = addition;
        return newList;
    }
    
    public virtual System.Collections.IEnumerator Shake()
    {
        // The origin is captured once, and each pass resets the position relative to it.
        Vector3 origin = machine.transform.position;
        while (true)
        {
            if (shakeAmount == 0) machine.transform.position = origin;
            else
            {
                // Jitters x and y within plus or minus shakeAmount, waits 0.01 seconds, then also
                // yields a frame.
                machine.transform.position = origin + new Vector3(UnityEngine.Random.Range(-shakeAmount, shakeAmount), UnityEngine.Random.Range(-shakeAmount, shakeAmount), 0);
                yield return new WaitForSeconds(0.01f);
            }
            yield return null;
        }
    }
}
