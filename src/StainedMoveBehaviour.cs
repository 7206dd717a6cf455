/*
 * Spawns a repeating drifting copy of a template widget. Start hides the template, and Update
 * counts down DuplicateInterval and calls CreateMoveObj each time it expires. Each copy fades 0 →
 * 1 → 0 while moving MoveOffset units in MoveDirection from the template's local position. When
 * the move tween finishes, the copy is destroyed, so the number alive at once is about
 * MoveDuration / DuplicateInterval (10 with the defaults).
 */
using UnityEngine;

[AddComponentMenu("UIAnimation/StainedMoveAnimation")]
public class StainedMoveBehaviour : MonoBehaviour 
{
    /// <summary>
    /// The capitalised members share values with the lowercase ones, so the switch below handles
    /// them through the same cases.
    /// </summary>
    public enum Directions
    {
        up,
        down,
        left,
        right,
        Up = up,
        Down = down,
    }

    public float DuplicateInterval = 0.4f;
    public float MoveDuration = 4.0f;
    public float MoveOffset = 60.0f;
    public Directions MoveDirection;
    public bool RandomRotate = true;

    public GameObject SpModel;
    private float mInterval;
    private Vector3 mRot;

    void Start()
    {
        mInterval = DuplicateInterval;
        SpModel.SetActive(false);
    }

    void Update()
    {
        // The timer resets to DuplicateInterval without carrying overshoot, so copies appear a
        // fraction of a frame later than the nominal 0.4 s.
        mInterval -= Time.deltaTime;
        if(mInterval <= 0)
        {
            CreateMoveObj();
            mInterval = DuplicateInterval;
        }
    }

    void CreateMoveObj()
    {
        if(RandomRotate)
        {
            // The angle is a whole degree from the integer Random.Range, with the upper bound
            // excluded.
            mRot = new Vector3(0, 0, Random.Range(0, 359));
        }

        // Offset built from MoveDirection; for example, down with MoveOffset 60 gives (0, -60, 0).
        Vector3 temOffset = new Vector3(0,0,0);

        switch(MoveDirection)
        {
            case Directions.down:
                temOffset.y -= MoveOffset;
                break;
            case Directions.up:
                temOffset.y += MoveOffset;
                break;
            case Directions.left:
                temOffset.x -= MoveOffset;
                break;
            case Directions.right:
                temOffset.x += MoveOffset;
                break;
        }


        // The clone of the inactive template starts inactive, so no tween runs until
        // SetActive(true) below.
        GameObject DObj = Instantiate(SpModel) as GameObject;
		DObj.transform.parent = SpModel.transform.parent;
		DObj.transform.localPosition = SpModel.transform.localPosition;
		DObj.transform.localScale = Vector3.one;
        if(RandomRotate)
        {
			DObj.transform.localEulerAngles = mRot;
        }
        UIWidget con = DObj.GetComponent<UIWidget>();
        if (con != null)
        {
            // Alpha is zeroed first so the clone is not seen at full opacity before the fade
            // starts.
            con.alpha = 0;
        }
		
        TweenAlpha alphaComp = DObj.GetComponent<TweenAlpha>();
        if (alphaComp == null)
        {
            alphaComp = DObj.AddComponent<TweenAlpha>();
        }
        alphaComp.style = UITweener.Style.PingPong;
        alphaComp.from = 0;
        alphaComp.to = 1f;
        // Half of MoveDuration in PingPong gives one full fade in and out over the same 4 s the
        // move takes.
        alphaComp.duration = MoveDuration / 2f;
		
		
		
		TweenPosition PosComp = DObj.GetComponent<TweenPosition>();
        if (PosComp == null)
        {
            PosComp = DObj.AddComponent<TweenPosition>();
        }

        PosComp.from = DObj.transform.localPosition;
		// The target is the start position plus the offset, e.g. start (10, 20, 0) moving down 60
		// ends at (10, -40, 0).
		PosComp.to = temOffset + DObj.transform.localPosition;
        PosComp.duration = MoveDuration;
        PosComp.style = UITweener.Style.Once;
        // The one-shot finish handler removes this clone when the move ends.
        EventDelegate.Add(PosComp.onFinished, delegate()
		{
            DestroyMoveObj(DObj);
        }, true);

        DObj.SetActive(true);
    }

    void DestroyMoveObj(GameObject obj)
    {
        Destroy(obj);
    }
	}
