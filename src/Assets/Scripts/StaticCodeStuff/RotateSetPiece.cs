/// <summary>
/// Spins the object about its local z axis at amount degrees per second, forever, or with stop set
/// until the total turn reaches stopAmount.
/// </summary>
[System.Serializable]
public class RotateSetPiece : UnityEngine.MonoBehaviour
{
    public float amount;
    public bool stop;
    public float stopAmount;

    public RotateSetPiece()
    {
    }

    public virtual void Start()
    {
        if (stop) StartCoroutine(LimitedRotateStuff());
        else StartCoroutine(RotateStuff());
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator RotateStuff()
    {
        while (true)
        {
            transform.Rotate(new UnityEngine.Vector3(0, 0, UnityEngine.Time.deltaTime * amount));
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator LimitedRotateStuff()
    {
        float soFar = 0;
        // Comparing the magnitude of the signed total lets negative amounts stop too; e.g. amount
        // 90 and stopAmount 180 end after about two seconds, possibly overshooting by one frame's
        // step.
        while (UnityEngine.Mathf.Abs(soFar) < stopAmount)
        {
            transform.Rotate(new UnityEngine.Vector3(0, 0, UnityEngine.Time.deltaTime * amount));
            soFar += UnityEngine.Time.deltaTime * amount;
            yield return null;
        }
    }

    public virtual void Main()
    {
    }
}
