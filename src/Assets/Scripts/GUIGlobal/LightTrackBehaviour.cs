/*
 * Keeps a set of randomly tinted light streaks animating. Each frame, while this object is active
 * and has fewer children than LightCount (capped at 1000), Update calls CreateLightTrack once per
 * missing child. Each call clones the hidden TrackModel beside it and gives the clone a random
 * rotation about z, a size, a colour and a duration. It then tweens the clone's TrackLight child
 * so it doubles in scale and rises 400 units. When the rise finishes, the whole clone is
 * destroyed.
 */
using UnityEngine;

[AddComponentMenu("UIAnimation/LightTrackAnimation")]
public class LightTrackBehaviour : MonoBehaviour
{
    public GameObject TrackModel;
    public GameObject TrackLight;
    public int LightCount = 5;
    private Color mColor;
    private Vector3 mRot;
    private float mSize;
    private float mDuration;
	
	void Start()
	{
        // The template stays hidden so only its clones are seen; clones copy this inactive state
        // and are switched on at the end of CreateLightTrack.
        TrackModel.SetActive(false);	
	}

	void Update() 
	{
        // This cap bounds how many clones one frame can create.
        if(LightCount>1000)
        {
            LightCount = 1000;
        }

        // If CreateLightTrack returns early, no child is added, so the same shortfall is retried,
        // and the warning logged again, on every frame.
        if (gameObject.activeSelf && gameObject.transform.childCount < LightCount)
        {
            for (int i = gameObject.transform.childCount; i < LightCount; i++ )
            {
                CreateLightTrack();
            }
        }
	}

	private void CreateLightTrack()
	{
        if (TrackModel == null)
        {
            Debug.LogWarning("Missing Light Model!");
            return;
        }

        if (TrackLight == null)
        {
            Debug.LogWarning("Missing Track Light Model!");
            return;
        }

        if (TrackLight.GetComponent<UISprite>() == null)
        {
            Debug.LogWarning("Light Track Lost UISprite Component!");
            return;
        }

        //颜色
        mColor = new Color(Random.Range(21, 160) / 255.0f, Random.Range(2, 169) / 255.0f, Random.Range(212, 242) / 255.0f, 1.0f);
        //方向
        mRot = new Vector3(0.0f, 0.0f, Random.Range(0, 359));
        //大小
        mSize = Random.Range(0, 10) * 0.05f + 0.5f;
        //时间
        mDuration = Random.Range(10, 30)*0.1f;

        // The random values above use integer Random.Range, whose maximum is excluded: size is 0.5
        // to 0.95 in 0.05 steps (a roll of 4 gives 0.7), duration is 1.0 to 2.9 s, and the z angle
        // is 0 to 358 degrees.
        GameObject Temobj = Instantiate(TrackModel) as GameObject;
        Temobj.transform.parent = TrackModel.transform.parent;
        Temobj.transform.localPosition = TrackModel.transform.localPosition;
        Temobj.transform.localEulerAngles = mRot;
        Temobj.transform.localScale = Vector3.one;

        // The light is looked up by the TrackLight template's name inside the new clone, so the
        // clone must keep a child with that exact name.
        Transform Tran = Temobj.transform.FindChild(TrackLight.name);
        if (Tran == null)
        {
            Debug.LogWarning("LightTrm Miss");
            return;
        }
        Tran.GetComponent<UISprite>().color = mColor;
        Tran.localScale = Vector3.one*mSize;

        //缩放
        TweenScale TweenScaleCom = Tran.GetComponent<TweenScale>();
        if (null == TweenScaleCom)
        {
            TweenScaleCom = Tran.gameObject.AddComponent<TweenScale>();
        }
        TweenScaleCom.style = UITweener.Style.Once;
        TweenScaleCom.from = Tran.localScale;
        TweenScaleCom.duration = mDuration;
        // The light grows from its random size to twice that size over the same duration as the
        // movement.
        TweenScaleCom.to = Tran.localScale * 2;

        //移动
        TweenPosition TweenPositionCom = Tran.GetComponent<TweenPosition>();
        // sin(z+90°) equals cos(z), so the start height is y·(1 + 1.4·(1 − |cos z|)): at z=0 it
        // stays y, and at z=90 it becomes 2.4·y, where y is the child's own local height.
        float Temdis = (1 - (float)System.Math.Abs(System.Math.Sin((mRot.z + 90.0f) * 3.14 / 180))) * Tran.localPosition.y * 1.4f + Tran.localPosition.y;
        if (null == TweenPositionCom)
        {
            TweenPositionCom = Tran.gameObject.AddComponent<TweenPosition>();
        }
        TweenPositionCom.style = UITweener.Style.Once;
        TweenPositionCom.duration = mDuration;
        TweenPositionCom.from = new Vector3(0, Temdis, 0);
        // The movement is in the rotated clone's local space, so each streak travels 400 units
        // along its own random direction.
        TweenPositionCom.to = new Vector3(0, Temdis + 400, 0);

        //回调
        EventDelegate.Add(TweenPositionCom.onFinished, () => { DestroyLightPoint(Temobj); }, true);

        // Activation happens last so the clone appears only after colour, scale and tweens are
        // set.
        Temobj.SetActive(true);
	}

    private void DestroyLightPoint(GameObject obj)
    {
		Object.Destroy(obj);
    }
}
