/*
 * Tints a set of objects alternately with the current world's two colors and moves each upward at
 * its own random speed every frame. After six seconds it destroys its own game object. Start must
 * fill speed before Transition runs, because Transition indexes speed and movingObjects with the
 * same counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class Reveal : MonoBehaviour
{
    public GameObject[] movingObjects;

    public float[] speed;

    public Master controller;

    [HideInInspector]
    public float baseSpeed;

    [HideInInspector]
    public float textSpeed;

    // Use this for initialization
    public virtual void Start()
    {
        baseSpeed = 90f;
        controller = (Master)Camera.main.GetComponent(typeof(Master));
        // Rebuilt to the length of movingObjects, so any values set in the inspector are replaced.
        speed = new float[movingObjects.Length];
        for (int i = 0; i < movingObjects.Length; i++)
        {
            // Even indices take colors[0] and odd indices take colors[1], giving alternating
            // stripes.
            if (i % 2 == 0)
                movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[0];
            if (i % 2 == 1)
                movingObjects[i].GetComponent<Renderer>().material.color = Master.currentWorld.basic.colors[1];
            // Each speed falls between 90 and 100.1 units per second.
            speed[i] = UnityEngine.Random.Range(baseSpeed, baseSpeed + 10.1f);
        }
        StartCoroutine_Auto(Transition());
        StartCoroutine_Auto(Title());
    }

    public virtual IEnumerator Transition()
    {
        // Loops until Title destroys the object, which also stops this coroutine.
        while (true)
        {
            int j = 0;
            while (j < movingObjects.Length)
            {
                Vector3 position = movingObjects[j].transform.position;
                // Scaled by deltaTime so the rise rate does not depend on frame rate.
                position.y += speed[j] * Time.deltaTime;
                movingObjects[j].transform.position = position;
                j++;
            }
            yield return null;
        }
    }

    public virtual IEnumerator Title()
    {
        yield return new WaitForSeconds(6f);
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
