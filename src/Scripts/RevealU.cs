/*
 * Plays the world reveal with objects sliding left instead of up, and keeps the object alive
 * across a scene load. It shows the world's name only on WorldSelect when showWorldTitle is set.
 * Title slides the first title object toward x = 0 and then off to the left. Two seconds later it
 * destroys the object, which also ends Transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class RevealU : MonoBehaviour
{
    public GameObject[] movingObjects;

    public float[] speed;

    public GameObject[] title;

    public string text;

    public Master controller;

    [HideInInspector]
    public float baseSpeed;

    [HideInInspector]
    public float textSpeed;

    // Use this for initialization
    public virtual void Start()
    {
        AudioManager.Loop(true);
        baseSpeed = 90f;
        // textSpeed is 90 / 15 = 6, the Lerp rate used by Title.
        textSpeed = baseSpeed / 15f;
        // Lets the reveal keep running after the next scene loads.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        controller = (Master)Camera.main.GetComponent(typeof(Master));
        string newTitle = Master.currentWorld.basic.worldNameFull;
        // Each space becomes a line break, so a multi-word name stacks into one word per line.
        newTitle = newTitle.Replace(" ", "\n");
        // Every title object receives the text, but Title only moves title[0].
        for (int j = 0; j < title.Length; j++)
            if (Application.loadedLevelName == "WorldSelect" && Master.showWorldTitle)
                ((TextMesh)title[j].GetComponent(typeof(TextMesh))).text = newTitle;
            else
                ((TextMesh)title[j].GetComponent(typeof(TextMesh))).text = string.Empty;
        speed = new float[movingObjects.Length];
        for (int i = 0; i < movingObjects.Length; i++)
        {
            if (i % 2 == 0)
                movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[0];
            if (i % 2 == 1)
                movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[1];
            speed[i] = UnityEngine.Random.Range(baseSpeed, baseSpeed + 10.1f);
        }
        StartCoroutine_Auto(Transition());
        StartCoroutine_Auto(Title());
    }

    public virtual IEnumerator Transition()
    {
        while (true)
        {
            int j = 0;
            while (j < movingObjects.Length)
            {
                Vector3 position = movingObjects[j].transform.position;
                // x decreases, so the objects move left.
                position.x -= speed[j] * Time.deltaTime;
                movingObjects[j].transform.position = position;
                j++;
            }
            yield return null;
        }
    }

    public virtual IEnumerator Title()
    {
        yield return new WaitForSeconds(1f);
        // At 60 fps, deltaTime * 6 is about 0.1, so each frame covers about 10% of the remaining
        // gap. The loop stops within 0.011 of zero. If title[0] already starts at or left of that
        // point, this loop is skipped.
        while (title[0].transform.position.x > 0.011f)
        {
            Vector3 position = title[0].transform.position;
            position.x = Mathf.Lerp(title[0].transform.position.x, 0f, Time.deltaTime * textSpeed);
            title[0].transform.position = position;
            yield return null;
        }
        // The target -50 lies beyond the -30 stop, so the loop ends instead of closing in on its
        // target forever.
        while (title[0].transform.position.x > -30f)
        {
            Vector3 position = title[0].transform.position;
            position.x = Mathf.Lerp(title[0].transform.position.x, -50f, Time.deltaTime * textSpeed);
            title[0].transform.position = position;
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
