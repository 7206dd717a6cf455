/*
 * At start, points this object's UIAnchor and UIStretch at the GUI console's UI camera.
 */
using UnityEngine;

public class FindCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Each component is optional and checked on its own.
		if(gameObject.GetComponent<UIAnchor>())
			gameObject.GetComponent<UIAnchor>().uiCamera = GUIBase.GUIConsole.uicamera.camera;
		if(gameObject.GetComponent<UIStretch>())
			gameObject.GetComponent<UIStretch>().uiCamera = GUIBase.GUIConsole.uicamera.camera;
	}
}
