using System;
using UnityEngine;

[Serializable]
public class WorldMapManagerBackup : MonoBehaviour{

}
