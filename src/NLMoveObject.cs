/*
 * Moves this object's local position toward destination at speed units per second when StartEvent
 * runs as a coroutine; whichEvent and jump are not read here.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class NLMoveObject : MonoBehaviour
{
    public Vector3 destination;
    public float speed;
    public bool jump;
    public new void Start()
    {
    }

    public new void Update()
    {
    }

    public new IEnumerator StartEvent(int whichEvent)
    {
        while (transform.localPosition != destination)
        {

            transform.localPosition = Vector3.MoveTowards(transform.localPosition, destination, Time.deltaTime * speed);
            yield return null;
        }
    }

    public new void Main()
    {
    }
}
