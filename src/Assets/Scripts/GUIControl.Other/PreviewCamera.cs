/*
 * Renders this object's camera into an off-screen 512x512 texture shown on an NGUI UITexture;
 * ScaleToFullScreen's 2000x2000 texture is used only when PreviewTexture is assigned afterwards.
 */
using UnityEngine;

public class PreviewCamera : MonoBehaviour
{

	private UITexture mPreviewTexture;

	public UITexture PreviewTexture
	{
		set
		{
			mPreviewTexture = value;
			this.camera.targetTexture = TempRenderTexture;
			this.camera.backgroundColor = new Color32(53,116,130,255);
			mPreviewTexture.material.mainTexture = TempRenderTexture;
			mPreviewTexture.material.renderQueue = 3000;
		}
	}
	RenderTexture TempRenderTexture = new RenderTexture(512, 512, 24);

	public void ScaleToFullScreen()
	{
		TempRenderTexture = new RenderTexture(2000, 2000, 24);
	}
}
