/*
 * Spawns a repeating expanding-and-fading copy of a template widget. Start hides the template,
 * Update counts down a timer and calls CreateSpreadObj each time it runs out, and each copy gets
 * an alpha tween and a scale tween running over the same total time. When the scale tween
 * finishes, the copy destroys itself, so copies never pile up beyond what one Duration holds.
 */
using UnityEngine;

[AddComponentMenu("UIAnimation/SpreadAnimation")]
public class SpreadEffectBehaviour : MonoBehaviour 
{
    public Vector3 ToScale = new Vector3(2, 2, 2);
    public float Duration = 2f;
    public float NextInterval = 1f;
    public float StartAlpha = 1f;
    public bool IsRandomRotation = true;
    
    public GameObject SpreadModel;
    private Vector3 mRot;
    private float mInterval;

    void Start()
    {
        mInterval = NextInterval;
        SpreadModel.SetActive(false);
    }

    void Update()
    {
        // The timer is reset to NextInterval rather than carrying the overshoot, so with
        // NextInterval 1 and 0.016 s frames a copy appears roughly every 1.008 s.
        mInterval -= Time.deltaTime;
        if(mInterval <= 0)
        {
			CreateSpreadObj();
            mInterval = NextInterval;
        }
    }

    void CreateSpreadObj()
    {
        if(IsRandomRotation)
        {
            // The integer overload of Random.Range is used, so the angle is a whole degree with
            // the upper bound excluded.
            mRot = new Vector3(0, 0, Random.Range(0, 359));
        }

        // The template is inactive after Start, so the clone starts inactive and its tweens do not
        // run until SetActive(true) at the end.
        GameObject DObj = Instantiate(SpreadModel) as GameObject;
		DObj.transform.parent = SpreadModel.transform.parent;
		DObj.transform.localPosition = SpreadModel.transform.localPosition;
		DObj.transform.localScale = Vector3.one;
        if (IsRandomRotation)
        {
			DObj.transform.localEulerAngles = mRot;
        }
        UIWidget con = DObj.GetComponent<UIWidget>();
        if (con != null)
        {
            // Alpha is zeroed before activation so the clone does not flash at full opacity on its
            // first frame.
            con.alpha = 0;
        }

        TweenAlpha alphaComp = DObj.GetComponent<TweenAlpha>();
        if (alphaComp == null)
        {
            alphaComp = DObj.AddComponent<TweenAlpha>();
        }
        alphaComp.style = UITweener.Style.PingPong;
        alphaComp.from = 0;
        alphaComp.to = StartAlpha;
        // PingPong over half the Duration fades 0 → StartAlpha → 0 in exactly the Duration the
        // scale tween takes.
        alphaComp.duration = Duration / 2f;
		
		
		
		TweenScale PosComp = DObj.GetComponent<TweenScale>();
        if (PosComp == null)
        {
            PosComp = DObj.AddComponent<TweenScale>();
        }

        // Starts from Vector3.one, which was set just above.
        PosComp.from = DObj.transform.localScale;
        PosComp.to = ToScale;
        PosComp.duration = Duration;
        PosComp.style = UITweener.Style.Once;
        // The handler is added as one-shot and destroys this clone once the scale reaches ToScale.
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
