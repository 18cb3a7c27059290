// The explosion's component under the name CarChase looks it up by: the same as ExplosionManager.
[System.Serializable]
public class delet : ExplosionManager
{
}
