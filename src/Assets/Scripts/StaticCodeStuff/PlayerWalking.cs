[System.Serializable]
public class PlayerWalking : UnityEngine.MonoBehaviour
{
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
                if (52 != transform.localPosition.x)
                {
                    var newScale = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale.currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                    var tempA = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 52, UnityEngine.Time.deltaTime * 5);
                    var l = transform.localPosition;
                    l.x = tempA;
                    transform.localPosition = l;
                }
                else
                {
                    var newScale2 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale2.currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
            else
            {
                if (3.579f != transform.localPosition.x)
                {
                    var newScale3 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale3.currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = -1;
                    var tempA2 = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 3.579f, UnityEngine.Time.deltaTime * 5);
                    var d = transform.localPosition;
                    d.x = tempA2;
                    transform.localPosition = d;
                }
                else
                {
                    var newScale4 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale4.currentState = PlayerState.StandingFront;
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
                    var newScale5 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale5.currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = -1;
                    var tempA3 = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 37, UnityEngine.Time.deltaTime * 5);
                    var l = transform.localPosition;
                    l.x = tempA3;
                    transform.localPosition = l;
                }
                else
                {
                    var newScale6 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale6.currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
            else
            {
                if (13.5f != transform.localPosition.x)
                {
                    var newScale7 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale7.currentState = PlayerState.WalkingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                    var tempA4 = UnityEngine.Mathf.MoveTowards(transform.localPosition.x, 13.5f, UnityEngine.Time.deltaTime * 5);
                    var d = transform.localPosition;
                    d.x = tempA4;
                    transform.localPosition = d;
                }
                else
                {
                    var newScale8 = ((PlayerManager)GetComponent(typeof(PlayerManager)));
                    newScale8.currentState = PlayerState.StandingFront;
                    ((AnimationManager)GetComponent(typeof(AnimationManager))).flipped = 1;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
