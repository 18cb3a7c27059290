/*
 * Prepares a player in Awake in one of two ways. With simpleReplace, the hair, eyes, tops and
 * bottoms choices, their colours and bodyColor are copied from playerPrefab's PlayerManager onto
 * this object's own PlayerManager, and nothing is instantiated. Otherwise playerPrefab is
 * instantiated, optionally parented to this transform, and its PlayerManager receives the speed
 * override, speed and starting state set here, with the new object and its PlayerManager stored in
 * player and playerManager.
 */
using System;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class CreatePlayer : MonoBehaviour
{
    public bool simpleReplace;

    public GameObject playerPrefab;

    public Vector3 startPosition;

    public Vector3 startScale;

    public bool isParent;

    public bool speedOverride;

    public float newSpeed;

    public PlayerState currentState;

    [HideInInspector]
    public GameObject player;

    [HideInInspector]
    public PlayerManager playerManager;

    public virtual void Awake()
    {
        if (simpleReplace)
        {
            // Skipped when this object has no PlayerManager, but playerPrefab must carry one or
            // the copy throws.
            if ((PlayerManager)GetComponent(typeof(PlayerManager)) != null)
            {
                ((PlayerManager)GetComponent(typeof(PlayerManager))).hair = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).hair;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).eyes = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).eyes;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).tops = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).tops;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).bottoms = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).bottoms;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).hairColor = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).hairColor;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).eyesColor = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).eyesColor;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).topsColor = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).topsColor;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).bottomsColor = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).bottomsColor;
                ((PlayerManager)GetComponent(typeof(PlayerManager))).bodyColor = ((PlayerManager)playerPrefab.GetComponent(typeof(PlayerManager))).bodyColor;
            }
        }
        else
        {
            // startPosition is a world position here and is reused as a local offset below when
            // isParent is set.
            player = (GameObject)UnityEngine.Object.Instantiate(playerPrefab, startPosition, Quaternion.identity);
            playerManager = (PlayerManager)player.GetComponent(typeof(PlayerManager));
            if (isParent)
            {
                player.transform.parent = transform;
                // Reapplied after parenting so startPosition is measured from this transform, e.g.
                // a parent at (5,0,0) with no rotation or scale and startPosition (1,0,0) puts the
                // player at world x 6.
                player.transform.localPosition = startPosition;
            }
            player.transform.localScale = startScale;
            playerManager.speedOverride = speedOverride;
            playerManager.thisSpeed = newSpeed;
            playerManager.currentState = currentState;
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
