/// <summary>
/// Each frame, slides this object along its local x axis toward one of four fixed stopping points,
/// chosen by whether TheaterController.currentState is TheaterStatus.Home and by the
/// frontOfHousePlayer flag. While moving, it sets the sibling PlayerManager to
/// PlayerState.WalkingFront and sets the sibling AnimationManager's flipped value for that route.
/// Once it is on the target, it switches to PlayerState.StandingFront with flipped 1. Both sibling
/// components must sit on the same object, since each call casts the result of GetComponent
/// directly.
/// </summary>
[System.Serializable]
public class PlayerWalking : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Chooses the pair of targets: 52 at Home and 37 otherwise when true, or 3.579 at Home and
    /// 13.5 otherwise when false.
    /// </summary>
    public bool frontOfHousePlayer;

    public PlayerWalking()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (TheaterStatus.Home == TheaterController.currentState)
        {
            if (frontOfHousePlayer)
            {
                // The exact float comparison works because MoveTowards returns the target itself
                // once the remaining gap is no larger than one step, so the object lands on 52
                // exactly rather than hovering near it.
                if (52 != transform.localPosition.x)
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                    // Transform.localPosition returns a struct copy, so the changed x has to be
                    // written back as a whole vector.
                    var position = transform.localPosition;
                    // Speed is 5 local units per second whatever the frame rate: at 50 fps the
                    // step is 0.1, so going from 40 to 52 takes 120 frames, about 2.4 seconds.
                    position.x = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 52, UnityEngine.Time.deltaTime * 5);
                    transform.localPosition = position;
                }
                else
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
            else
            {
                if (3.579f != transform.localPosition.x)
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = -1;
                    var position = transform.localPosition;
                    position.x = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 3.579f, UnityEngine.Time.deltaTime * 5);
                    transform.localPosition = position;
                }
                else
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
        }
        else
        {
            if (frontOfHousePlayer)
            {
                if (37 != transform.localPosition.x)
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = -1;
                    var position = transform.localPosition;
                    position.x = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 37, UnityEngine.Time.deltaTime * 5);
                    transform.localPosition = position;
                }
                else
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
            else
            {
                if (13.5f != transform.localPosition.x)
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                    var position = transform.localPosition;
                    position.x = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 13.5f, UnityEngine.Time.deltaTime * 5);
                    transform.localPosition = position;
                }
                else
                {
                    ((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
