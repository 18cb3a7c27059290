// The glow on the theater piece being customized: lights up when a piece is tapped (flash), then fades out.
using UnityEngine;

[System.Serializable]
public class HighlightGlow : MonoBehaviour
{
    [System.NonSerialized]
    public static bool flash;
    public float fadeSpeed = 2;

    public virtual void Start() {
        flash = false;
    }

    public virtual void Update() {
        SpriteRenderer glow = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        Color color = glow.color;
        if(flash) {
            color.a = 1;
            flash = false;
        }
        else
            color.a = Mathf.MoveTowards(color.a, 0, Time.deltaTime * fadeSpeed);
        glow.color = color;
    }
}
