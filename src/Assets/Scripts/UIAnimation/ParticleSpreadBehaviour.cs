/*
 * Spawns short-lived copies of ParticleModel that drift outward from a common point, each with a
 * random direction, size, duration and travel distance. Update creates copies until this object's
 * child count reaches ParticleCount, which is capped at 1000. Each copy is destroyed when its
 * position tween finishes.
 */
using UnityEngine;
/// <summary>
/// 粒子向四周扩散ANimation
/// </summary>
[AddComponentMenu("UIAnimation/ParticleSpreadAnimation")]
public class ParticleSpreadBehaviour : MonoBehaviour
{
    public GameObject ParticleModel;
    public UISprite ParticleSp;

    Vector3 mParentRot;
    Vector3 mSonRot;
    float mDuration;
    float mOffset;
    float mSize;
    public float MaxDistance = 120f;
    public float MinDistance = 40f;
    public float MaxScale = 1.5f;
    public float MinScale = 0.5f;
    public float MaxDuration = 4f;
    public float MinDuration = 1f;
    public bool isRandomRot = true;
    public int ParticleCount = 6;
    /// <summary>
    /// 抛出来的偏移量
    /// </summary>
    public float StartOffset = 40f;
    // Use this for initialization
    void Start()
    {
        ParticleModel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Caps the target count at 1000.
        if (ParticleCount > 1000)
        {
            ParticleCount = 1000;
        }
        if (this.gameObject.activeSelf && (this.gameObject.transform.childCount < ParticleCount))
        {
            for (int i = this.gameObject.transform.childCount; i < ParticleCount; i++)
            {
                CreateParticle();
            }
        }
    }

    void CreateParticle()
    {
        if (ParticleModel == null)
        {
            Debug.LogWarning("Missing Particle Model!");
            return;
        }
        if (ParticleSp == null)
        {
            Debug.LogWarning("Missing Particle sp!");
            return;
        }
        if (ParticleSp.GetComponent<UISprite>() == null)
        {
            Debug.LogWarning("Particle Lost UISprite Component!");
            return;
        }
        // A random whole-degree rotation of the copy sets its outward direction. The int overload
        // of Random.Range excludes the upper bound, so the result runs from 0 to 358.
        mParentRot = new Vector3(0, 0, (int)Random.Range(0, 359));
        if (isRandomRot)
        {
            mSonRot = new Vector3(0, 0, (int)Random.Range(0, 359));
        }
        else
        {
            mSonRot = Vector3.zero;
        }
        // Values are drawn in hundredths and scaled back. For example, scales of 0.5 to 1.5 give a
        // whole number from 50 to 149, which becomes a size from 0.50 to 1.49.
        mSize = Random.Range((int)(MinScale * 100), (int)(MaxScale * 100)) * 0.01f;
        mDuration = Random.Range((int)(MinDuration * 100), (int)(MaxDuration * 100)) * 0.01f;
        mOffset = Random.Range((int)(MinDistance * 100), (int)(MaxDistance * 100)) * 0.01f;

        GameObject Temobj = Instantiate(ParticleModel) as GameObject;
        Temobj.transform.parent = ParticleModel.transform.parent;
        Temobj.transform.localPosition = ParticleModel.transform.localPosition;
        Temobj.transform.localEulerAngles = mParentRot;
        Temobj.transform.localScale = Vector3.one * mSize;
        // The sprite child is looked up by ParticleSp's name, so the model must contain a child
        // with that name.
        Transform Son = Temobj.transform.FindChild(ParticleSp.name);
        if (Son == null)
        {
            Debug.LogWarning("Particle Icon Miss");
            return;
        }
        Son.localScale = Vector3.one;
        Son.localPosition = ParticleSp.transform.localPosition;
        Son.localEulerAngles = mSonRot;
        TweenPosition tween = Son.GetComponent<TweenPosition>();
        if (tween == null)
            tween = Son.gameObject.AddComponent<TweenPosition>();

        tween.style = UITweener.Style.Once;
        tween.duration = mDuration;
        // The sprite moves along the copy's local y from StartOffset to the random distance, and
        // the parent rotation turns this into a radial direction.
        tween.from = Vector3.zero + new Vector3(0, StartOffset, 0);
        tween.to = new Vector3(0, mOffset, 0);
        // The one-shot delegate destroys the whole copy once the tween ends.
        EventDelegate.Add(tween.onFinished, () =>
        {
            DestroyParticlePoint(Temobj);
        }, true);

        // The model was deactivated in Start, so copies start inactive and only run their tween
        // once activated here.
        Temobj.SetActive(true);
    }

    void DestroyParticlePoint(GameObject obj)
    {
        Destroy(obj);
    }
}
