/*
 * Keeps a set of randomly placed, sized and timed light-point clones under this object. Start
 * finds the direct child "LightPointModel" and hides it to serve as a template. Each frame while
 * the object is active, Update adds one clone whenever the child count is below LightCount (capped
 * at 100). Because clones share the template's parent and the hidden template is also a child, a
 * LightCount of 3 gives the template plus two visible clones. Destroying a clone through
 * DesdroyLightPoint lowers the count, so a replacement appears on the next frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Lottery point light.
/// </summary>

public class LotteryPointLight: MonoBehaviour
{
	/// <summary>
	/// 光点模型
	/// </summary>
	private GameObject PointLightModel;


	/// <summary>
	/// 光点数目
	/// </summary>
	public int LightCount = 3;
		
	/// <summary>
	/// 光点存在的最小时间
	/// </summary>
	public float MinDuration = 1;


	/// <summary>
	/// 光点存在的最大时间
	/// </summary>
	public float MaxDuration = 4;

	/// <summary>
	/// 光点缩放的最小值
	/// </summary>
	public float MinScale = 0.8f;


	/// <summary>
	/// 光点缩放的最大值
	/// </summary>
	public float MaxScale = 1.6f;


	/// <summary>
	/// 光点中心点偏移的最小值
	/// </summary>
	public float MinCenterOffset = 20.0f;


	/// <summary>
	/// 光点中心点偏移的最大值
	/// </summary>
	public float MaxCenterOffset = 30.0f;


	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		PointLightModel = transform.FindChild("LightPointModel").gameObject;
		PointLightModel.SetActive(false);
	}
	
	/// <summary>
	///  Update this instance.
	/// </summary>
	void Update ()
	{
		if (LightCount > 100)
		{
			LightCount = 100;
		}


		if (gameObject.activeSelf && gameObject.transform.childCount < LightCount)
		{
			CreateOnePointLight();	
		}
	}
	

	/// <summary>
	/// 创建光点
	/// </summary>
	private void CreateOnePointLight()
	{
		// The int overload of Random.Range excludes its upper bound, so the defaults 0.8 and 1.6
		// give 80..159, i.e. a scale of 0.80 to 1.59 in steps of 0.01; the offset works the same
		// way.
		float scale = UnityEngine.Random.Range((int)(MinScale * 100),(int)(MaxScale * 100)) * 0.01f;
		float offset = UnityEngine.Random.Range((int)(MinCenterOffset * 100),(int)(MaxCenterOffset * 100)) * 0.01f;
		// Gives a whole-degree angle from 0 to 358.
		Vector3 angle = new Vector3(0,0,(float)UnityEngine.Random.Range(0,359));

		GameObject obj = Instantiate(PointLightModel) as GameObject;
		Transform objTran = obj.transform;
		objTran.parent = PointLightModel.transform.parent;
		objTran.localScale = Vector3.one*scale;
		objTran.localPosition = Vector3.zero;  
		
		Transform subTran = objTran.FindChild("OneLightPoint");
		if (subTran == null)
		{
			Debug.LogError("Miss OneLight Sprite");
			// Returning here leaves the clone inactive but still parented, so it counts toward
			// LightCount.
			return; 
		}
		GameObject subObj = subTran.gameObject;
		subObj.transform.localPosition = new Vector3(0,offset,-200);
		
		objTran.localEulerAngles = angle;
		// The child is rotated back by the same angle, so its net rotation about z is zero and
		// only its position swings around the center.
		subObj.transform.localEulerAngles = -angle;
		
		objTran.name = "LightPoint";
		
		TweenAlpha alpha = subObj.GetComponent<TweenAlpha>();
		if (alpha == null)
		{
			Debug.LogError("Miss OneLight TweenAlpha");
			return;			
		}
		// Fade duration in hundredths, for example 1.00 to 3.99 seconds with the defaults.
		alpha.duration = UnityEngine.Random.Range((int)(MinDuration * 100), (int)(MaxDuration * 100)) / 100f ;
		obj.SetActive(true);
	}
	

	/// <summary>
	/// 消除光点
	/// </summary>
	/// <param name="obj">Object.</param>
	public void DesdroyLightPoint(GameObject obj)
	{
		// Removing a clone drops childCount below LightCount, which makes Update spawn a new one.
		Destroy(obj);
	}
}
