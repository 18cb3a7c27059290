/// <summary>
/// Drives an in-game menu in which the four labels in option become button objects parented to this
/// object. Whenever the labels change, the whole menu slides off screen, is rebuilt and slides back
/// in. MenuEffect is the single entry point for clicks and the Escape key. It swaps label sets,
/// flips 0/1 settings in PlayerPrefs, or starts the coroutines that resume play (Exit with
/// Continue) or leave the scene (ReturnToTitle). The slide coroutines stop early once
/// WorldMapManager.currentState leaves Menu, while Exit and Continue time themselves with real time
/// so they keep working when Time.timeScale is zero.
/// </summary>
[System.Serializable]
public class WorldMenuManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip transitionToTitle;
    [UnityEngine.HideInInspector]
    public string[] option = new string[4];
    [UnityEngine.HideInInspector]
    public UnityEngine.GameObject[] button = new UnityEngine.GameObject[4];
    public UnityEngine.GameObject buttonPrefab;
    public UnityEngine.GameObject transition;
    public UnityEngine.Color[] transitionColors;
    /// <summary>
    /// Resting y of the menu after a slide-in; Start sets -1 on the title screen and 0 elsewhere.
    /// </summary>
    public float destination;
    public UnityEngine.Color exitColor;
    public UnityEngine.Color normalColor;
    /// <summary>
    /// Its text doubles as a flag: Exit keeps the menu alive while it is non-empty, and Continue
    /// clears it when its countdown ends.
    /// </summary>
    public UnityEngine.TextMesh countdown;
    public UnityEngine.TextMesh notify;
    public UnityEngine.AudioClip countdownSound;
    public UnityEngine.AudioSource localSpeaker;
    public virtual void Start()
    {
        {
            // The notification starts invisible; Update only ever lowers alpha, so it stays hidden
            // until NotifyText sets alpha to 1.
            UnityEngine.Color _notify_color = notify.color;
            _notify_color.a = 0;
            notify.color = _notify_color;
        }
        // Defaults are written only when a key is missing, so MenuEffect's toggles find a 0 or 1
        // to flip.
        if (!(UnityEngine.PlayerPrefs.HasKey("Sound")))
        {
            UnityEngine.PlayerPrefs.SetInt("Sound", 1);
        }
        if (!(UnityEngine.PlayerPrefs.HasKey("Music")))
        {
            UnityEngine.PlayerPrefs.SetInt("Music", 1);
        }
        if (!(UnityEngine.PlayerPrefs.HasKey("IgnoreTimeOfDay")))
        {
            UnityEngine.PlayerPrefs.SetInt("IgnoreTimeOfDay", 0);
        }
        // Main label set; the empty fourth slot makes the rebuild create three buttons and shift
        // them down to recentre.
        option[0] = "Continue";
        option[1] = "Options";
        option[2] = "Title Screen";
        option[3] = string.Empty;
        StartCoroutine(UpdateNamesUp());
        // On the title screen the menu opens straight into the settings labels and rests 1 unit
        // lower than elsewhere.
        if ((UnityEngine.Application.loadedLevelName == "TitleScreen"))
        {
            MenuEffect("Options");
            destination = -1f;
        }
        else
        {
            destination = 0f;
        }
    }
    
    public virtual void Update()
    {
        {
            UnityEngine.Color _notify_color = notify.color;
            // Lowers alpha by 1 per second of scaled time, so a NotifyText message fades from full
            // to invisible in about one second.
            _notify_color.a = UnityEngine.Mathf.MoveTowards(notify.color.a, 0f, (UnityEngine.Time.deltaTime * 1));
            notify.color = _notify_color;
        }
        // Escape acts as Back while the settings labels are shown and as Continue while the main
        // labels are shown.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            if ((option[3] == "Back"))
            {
                MenuEffect("Back");
            }
            else
            {
                MenuEffect("Continue");
            }
        }
    }
    
    /// <summary>
    /// Routes a clicked label to its action, and every click is ignored while Master.notifying is
    /// true. The label strings themselves are the dispatch keys, so renaming an option label means
    /// renaming its case here too.
    /// </summary>
    public virtual void MenuEffect(string clicked)
    {
        if (!(Master.notifying))
        {
            switch (clicked)
            {
                case "Continue":
                {
                    // Exit slides and then destroys this menu, while Continue resumes the scene;
                    // Exit waits on the countdown text that Continue writes, so the two must run
                    // together.
                    StartCoroutine_Auto(Exit());
                    StartCoroutine_Auto(Continue());
                    break;
                }
                case "Options":
                {
                    // Swap to the settings labels; UpdateNamesUp slides the old buttons away
                    // before rebuilding from these.
                    option[0] = "Facebook";
                    option[1] = "Music";
                    option[2] = "Sound";
                    option[3] = "Back";
                    StartCoroutine_Auto(UpdateNamesUp());
                    break;
                }
                case "Title Screen":
                {
                    StartCoroutine_Auto(ReturnToTitle());
                    break;
                }
                case "Facebook":
                {
                    // Each toggle flips a PlayerPrefs int; only 0 counts as off, and any other
                    // value is treated as on and set to 0.
                    if ((UnityEngine.PlayerPrefs.GetInt("IgnoreTimeOfDay") == 0))
                    {
                        UnityEngine.PlayerPrefs.SetInt("IgnoreTimeOfDay", 1);
                        NotifyText("World map effects disabled!");
                    }
                    else
                    {
                        UnityEngine.PlayerPrefs.SetInt("IgnoreTimeOfDay", 0);
                        NotifyText("World map effects enabled!");
                    }
                    ((WorldMenuButton) button[0].GetComponent(typeof(WorldMenuButton))).SetText(option[0]);
                    break;
                }
                case "Music":
                {
                    if ((UnityEngine.PlayerPrefs.GetInt("Music") == 0))
                    {
                        UnityEngine.PlayerPrefs.SetInt("Music", 1);
                        NotifyText("Music on!");
                    }
                    else
                    {
                        UnityEngine.PlayerPrefs.SetInt("Music", 0);
                        NotifyText("Music off!");
                    }
                    ((WorldMenuButton) button[1].GetComponent(typeof(WorldMenuButton))).SetText(option[1]);
                    break;
                }
                case "Sound":
                {
                    if ((UnityEngine.PlayerPrefs.GetInt("Sound") == 0))
                    {
                        UnityEngine.PlayerPrefs.SetInt("Sound", 1);
                        NotifyText("Sound on!");
                    }
                    else
                    {
                        UnityEngine.PlayerPrefs.SetInt("Sound", 0);
                        NotifyText("Sound off!");
                    }
                    ((WorldMenuButton) button[2].GetComponent(typeof(WorldMenuButton))).SetText(option[2]);
                    break;
                }
                case "Back":
                {
                    // On the title screen Back hands control to TitleManager without rebuilding
                    // the menu; elsewhere it restores the main labels and rebuilds with the menu
                    // entering from below.
                    if ((UnityEngine.Application.loadedLevelName == "TitleScreen"))
                    {
                        TitleManager.currentState = TitleStatus.Home;
                    }
                    else
                    {
                        option[0] = "Continue";
                        option[1] = "Options";
                        option[2] = "Title Screen";
                        option[3] = string.Empty;
                        StartCoroutine_Auto(UpdateNamesDown());
                    }
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Changes the visible buttons in three phases: the menu slides down at 70 units per second
    /// until y reaches -25, the buttons are rebuilt from option, and the menu then jumps to y 25
    /// and eases down onto destination. The first and last phases end early as soon as
    /// WorldMapManager.currentState is not Menu.
    /// </summary>
    public virtual System.Collections.IEnumerator UpdateNamesUp()
    {
        while ((transform.position.y > -25f) && (WorldMapManager.currentState == MapStatus.Menu))
        {
            UnityEngine.Vector3 vec = transform.position;
            vec.y = transform.position.y - (UnityEngine.Time.deltaTime * 70f);
            transform.position = vec;
            yield return null;
        }
        // Every old button is destroyed, but only non-empty labels get a new one, so an empty slot
        // keeps its destroyed entry in button.
        for (int i = 0; i < option.Length; i++)
        {
            UnityEngine.Object.Destroy(button[i]);
            if ((option[i] != null) && (option[i] != string.Empty))
            {
                // Slots sit 2.9 apart starting 3.8 above the menu: offsets 3.8, 0.9, -2.0 and -4.9
                // for slots 0 to 3.
                button[i] = ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(buttonPrefab, (transform.position + new UnityEngine.Vector3(0f, (3.8f - (i * 2.9f)), -0.01f)), UnityEngine.Quaternion.identity));
                // Labels that leave the current menu get exitColor, the rest normalColor.
                if ((option[i] == "Title Screen") || (option[i] == "Back"))
                {
                    ((UnityEngine.SpriteRenderer) button[i].GetComponentInChildren(typeof(UnityEngine.SpriteRenderer))).color = exitColor;
                }
                else
                {
                    ((UnityEngine.SpriteRenderer) button[i].GetComponentInChildren(typeof(UnityEngine.SpriteRenderer))).color = normalColor;
                }
                if ((UnityEngine.Application.loadedLevelName != "TitleScreen"))
                {
                    button[i].transform.localScale = new UnityEngine.Vector3(5.625f, 5.625f, 5.625f);
                }
                // Parenting makes the new buttons ride along with the menu during the slide-in
                // below.
                button[i].transform.parent = transform;
                ((WorldMenuButton) button[i].GetComponent(typeof(WorldMenuButton))).SetText(option[i]);
                // With three labels each button drops by 0.8 + i/3, giving offsets 3.0, about
                // -0.23 and about -3.47, so the gap widens to about 3.23; with only two labels a
                // further 1.4 + i/3 is taken off.
                if ((option[3] == string.Empty))
                {
                    UnityEngine.Vector3 upVec = button[i].transform.position;
                    upVec.y = button[i].transform.position.y - (0.8f + (i / 3f));
                    button[i].transform.position = upVec;
                    if ((option[2] == string.Empty))
                    {
                        UnityEngine.Vector3 lowVec = button[i].transform.position;
                        lowVec.y = button[i].transform.position.y - (1.4f + (i / 3f));
                        button[i].transform.position = lowVec;
                    }
                }
            }
        }
        UnityEngine.Vector3 startVec = transform.position;
        startVec.y = 25;
        transform.position = startVec;
        while ((transform.position.y > destination) && (WorldMapManager.currentState == MapStatus.Menu))
        {
            UnityEngine.Vector3 curveVec = transform.position;
            // Easing toward 0.1 below destination lets y actually pass it so the loop ends, after
            // which y is snapped exactly onto destination.
            curveVec.y = UnityEngine.Mathf.Lerp(transform.position.y, (destination - 0.1f), (UnityEngine.Time.deltaTime * 10));
            transform.position = curveVec;
            yield return null;
        }
        UnityEngine.Vector3 snapVec = transform.position;
        snapVec.y = destination;
        transform.position = snapVec;
        yield return null;
    }
    
    /// <summary>
    /// Mirror of UpdateNamesUp, started only when Back restores the main labels: the menu leaves
    /// upward to y 25, is rebuilt, then enters from y -25 and eases up to destination. Only "Title
    /// Screen" is checked for exitColor because the main label set has no "Back".
    /// </summary>
    public virtual System.Collections.IEnumerator UpdateNamesDown()
    {
        while ((transform.position.y < 25f) && (WorldMapManager.currentState == MapStatus.Menu))
        {
            UnityEngine.Vector3 vec = transform.position;
            vec.y = transform.position.y + (UnityEngine.Time.deltaTime * 70f);
            transform.position = vec;
            yield return null;
        }
        for (int i = 0; i < option.Length; i++)
        {
            UnityEngine.Object.Destroy(button[i]);
            if ((option[i] != null) && (option[i] != string.Empty))
            {
                button[i] = ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(buttonPrefab, (transform.position + new UnityEngine.Vector3(0f, (3.8f - (i * 2.9f)), 0f)), UnityEngine.Quaternion.identity));
                if ((option[i] == "Title Screen"))
                {
                    ((UnityEngine.SpriteRenderer) button[i].GetComponentInChildren(typeof(UnityEngine.SpriteRenderer))).color = exitColor;
                }
                else
                {
                    ((UnityEngine.SpriteRenderer) button[i].GetComponentInChildren(typeof(UnityEngine.SpriteRenderer))).color = normalColor;
                }
                ((WorldMenuButton) button[i].GetComponent(typeof(WorldMenuButton))).SetText(option[i]);
                button[i].transform.parent = transform;
                if ((option[3] == string.Empty))
                {
                    UnityEngine.Vector3 upVec = button[i].transform.position;
                    upVec.y = button[i].transform.position.y - (0.8f + (i / 3f));
                    button[i].transform.position = upVec;
                    if ((option[2] == string.Empty))
                    {
                        UnityEngine.Vector3 lowVec = button[i].transform.position;
                        lowVec.y = button[i].transform.position.y - (1.4f + (i / 3f));
                        button[i].transform.position = lowVec;
                    }
                }
            }
        }
        UnityEngine.Vector3 startVec = transform.position;
        startVec.y = -25;
        transform.position = startVec;
        while ((transform.position.y < destination) && (WorldMapManager.currentState == MapStatus.Menu))
        {
            UnityEngine.Vector3 curveVec = transform.position;
            // Target 0.1 above destination so the rising y can exceed it and end the loop before
            // the snap.
            curveVec.y = UnityEngine.Mathf.Lerp(transform.position.y, (destination + 0.1f), (UnityEngine.Time.deltaTime * 10));
            transform.position = curveVec;
            yield return null;
        }
        UnityEngine.Vector3 snapVec = transform.position;
        snapVec.y = destination;
        transform.position = snapVec;
        yield return null;
    }
    
    /// <summary>
    /// Moves the menu up at 70 units per second of real time, taking the gap between frames from
    /// realtimeSinceStartup so it still moves when Time.timeScale is zero, then destroys this
    /// object.
    /// </summary>
    public virtual System.Collections.IEnumerator Exit()
    {
        float currentTime = UnityEngine.Time.realtimeSinceStartup;
        countdown.text = string.Empty;
        // When started beside Continue, Continue writes "3" before this loop checks again, so the
        // menu is destroyed, stopping this object's coroutines, only after Continue has cleared
        // the text.
        while (((transform.position.y < 25f) 
                    || (countdown.text != string.Empty)))
        {
            float deltaTime = (UnityEngine.Time.realtimeSinceStartup - currentTime);
            UnityEngine.Vector3 vec = transform.position;
            vec.y = transform.position.y + (deltaTime * 70f);
            transform.position = vec;
            currentTime = UnityEngine.Time.realtimeSinceStartup;
            yield return null;
        }
        UnityEngine.Object.Destroy(gameObject);
        yield return null;
    }
    
    /// <summary>
    /// Resumes the scene that hosts the menu, chosen by the loaded level name; in any scene other
    /// than the three named here it does nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator Continue()
    {
        float currentTime = UnityEngine.Time.realtimeSinceStartup;
        float timer = 0f;
        if ((UnityEngine.Application.loadedLevelName == "MicroTester"))
        {
            // In the tester the fade alpha is cleared, the tester is unpaused and its LaunchLevel
            // is started with 0.3, with no countdown.
            UnityEngine.Color testerFade = ((MicroTester) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).fade.material.color;
            testerFade.a = 0;
            ((MicroTester) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).fade.material.color = testerFade;
            ((MicroTester) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).paused = false;
            StartCoroutine_Auto(((MicroTester) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).LaunchLevel(0.3f));
        }
        else
        {
            if ((UnityEngine.Application.loadedLevelName == "MicroGameLauncher"))
            {
                // The countdown is skipped when GameManager.quitting is set, but the fade, pause
                // flag and timeScale are still reset below.
                if (!((GameManager) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).quitting)
                {
                    // Three real-time stages measured from the start show "3" until 0.4 seconds,
                    // "2" until 0.8 and "1" until 1.2; countdownSound plays once per digit when
                    // Sound is 1, because it only fires when the text changes.
                    while ((timer < 0.4f))
                    {
                        timer = (UnityEngine.Time.realtimeSinceStartup - currentTime);
                        // The countdown is held at y 0 on every frame of each stage.
                        UnityEngine.Vector3 threeVec = countdown.transform.position;
                        threeVec.y = 0;
                        countdown.transform.position = threeVec;
                        if ((countdown.text != "3"))
                        {
                            countdown.text = "3";
                            if ((UnityEngine.PlayerPrefs.GetInt("Sound") == 1))
                            {
                                localSpeaker.PlayOneShot(countdownSound, 0.8f);
                            }
                        }
                        yield return null;
                    }
                    while ((timer < 0.8f))
                    {
                        timer = (UnityEngine.Time.realtimeSinceStartup - currentTime);
                        UnityEngine.Vector3 twoVec = countdown.transform.position;
                        twoVec.y = 0;
                        countdown.transform.position = twoVec;
                        if ((countdown.text != "2"))
                        {
                            countdown.text = "2";
                            if ((UnityEngine.PlayerPrefs.GetInt("Sound") == 1))
                            {
                                localSpeaker.PlayOneShot(countdownSound, 0.8f);
                            }
                        }
                        yield return null;
                    }
                    while ((timer < 1.2f))
                    {
                        timer = (UnityEngine.Time.realtimeSinceStartup - currentTime);
                        UnityEngine.Vector3 oneVec = countdown.transform.position;
                        oneVec.y = 0;
                        countdown.transform.position = oneVec;
                        if ((countdown.text != "1"))
                        {
                            countdown.text = "1";
                            if ((UnityEngine.PlayerPrefs.GetInt("Sound") == 1))
                            {
                                localSpeaker.PlayOneShot(countdownSound, 0.8f);
                            }
                        }
                        yield return null;
                    }
                }
                // Clearing the text releases Exit's wait; restoring timeScale to 1 is the last
                // step.
                countdown.text = string.Empty;
                UnityEngine.Color managerFade = ((GameManager) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).fade.material.color;
                managerFade.a = 0;
                ((GameManager) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).fade.material.color = managerFade;
                ((GameManager) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).paused = false;
                UnityEngine.Time.timeScale = 1f;
            }
            else
            {
                if ((UnityEngine.Application.loadedLevelName == "WorldSelect"))
                {
                    // On the world map, leaving the Menu state also ends any running UpdateNames
                    // slide loops.
                    WorldMapManager.currentState = MapStatus.Clear;
                }
            }
        }
    }
    
    /// <summary>
    /// In the launcher scene it quits the GameManager and closes the menu the same way Continue
    /// does. In other scenes it plays a transition and, after 1.7 seconds, loads TitleScreen from
    /// WorldSelect or WorldSelect from any other scene.
    /// </summary>
    public virtual System.Collections.IEnumerator ReturnToTitle()
    {
        if ((UnityEngine.Application.loadedLevelName == "MicroGameLauncher"))
        {
            ((GameManager) UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).Quit();
            StartCoroutine_Auto(Exit());
            StartCoroutine_Auto(Continue());
        }
        else
        {
            // Any state other than Menu ends the UpdateNames slide loops.
            WorldMapManager.currentState = MapStatus.Returning;
            UnityEngine.Object.Instantiate(transition, new UnityEngine.Vector3(0f, 0f, -9.5f), UnityEngine.Quaternion.identity);
            StartCoroutine_Auto(LoadLevelMovement());
            if ((UnityEngine.Application.loadedLevelName == "WorldSelect"))
            {
                AudioManager.PlaySoundTransition(transitionToTitle);
            }
            else
            {
                AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
            }
            // WaitForSeconds counts scaled time, so timeScale must be 1 before the waits or they
            // would not finish while time is frozen.
            UnityEngine.Time.timeScale = 1f;
            // The sound transition gets 0.7 seconds before the song stops, then one more second
            // passes before the load.
            yield return new UnityEngine.WaitForSeconds(0.7f);
            AudioManager.StopSong();
            yield return new UnityEngine.WaitForSeconds(1f);
            if ((UnityEngine.Application.loadedLevelName == "WorldSelect"))
            {
                UnityEngine.Application.LoadLevel("TitleScreen");
            }
            else
            {
                UnityEngine.Application.LoadLevel("WorldSelect");
            }
        }
    }
    
    /// <summary>
    /// Drifts the menu left at 50 units per second with no exit condition; it ends only when this
    /// object goes away, here through the scene load.
    /// </summary>
    public virtual System.Collections.IEnumerator LoadLevelMovement()
    {
        while (true)
        {
            UnityEngine.Vector3 vec = transform.position;
            vec.x = transform.position.x - (UnityEngine.Time.deltaTime * 50f);
            transform.position = vec;
            yield return null;
        }
    }
    
    /// <summary>
    /// Shows a message at full alpha; Update then fades it out over about a second, and a new call
    /// restarts the fade from full.
    /// </summary>
    public virtual void NotifyText(string text)
    {
        notify.text = text;
        UnityEngine.Color notifyColor = notify.color;
        notifyColor.a = 1;
        notify.color = notifyColor;
    }
}
