/*
 * Forwards a click to the NL object in neverland by calling its StartEvent with no arguments.
 */
using UnityEngine;

[System.Serializable]
public partial class NLShowLightButton : MonoBehaviour
{
    public NL neverland;
    public new void Start()
    {
    }

    public new void Update()
    {
    }

    public new void Clicked()
    {
        neverland.StartEvent();
    }

    public new void Main()
    {
    }
}
