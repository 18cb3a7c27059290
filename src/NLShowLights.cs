/*
 * Shows a cue's light when its StartEvent broadcast arrives, making the cached sprite opaque if
 * allowed and switching to that cue's sprite.
 */
using UnityEngine;

[System.Serializable]
public partial class NLShowLights : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer sprite;
    public Sprite[] lights;
    public new void Start()
    {
        sprite = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
    }

    public new void Update()
    {
    }

    public new void StartEvent(int which)
    {
        if (Master.allowShow)
        {
            Color color = sprite.color;
            color.a = 1;
            sprite.color = color;
        }
        // Out-of-range indices keep the current sprite.
        if (lights.Length > which)
        {
            sprite.sprite = lights[which];
        }
    }

    public new void Main()
    {
    }
}
