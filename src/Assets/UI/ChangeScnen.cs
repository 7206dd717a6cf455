/*
 * Sets up the NGUI root and its UI camera for the scene, and registers itself in
 * UIGlobal.changeScene so other code can change how the UI fits the screen and how the camera
 * clears.
 */
using UnityEngine;
using GUIGlobal;


public class ChangeScnen : MonoBehaviour
{
    private UIRoot uiroot;
    private Camera uiCamera;

    void Start()
    {
        GameObject uiCameraRoot = GameObject.Find("UIRoot");
        uiroot = uiCameraRoot.GetComponent<UIRoot>();
        uiCamera = uiCameraRoot.transform.FindChild("UICamera").GetComponent<Camera>();
        uiroot.manualHeight = 576;
        UIGlobal.changeScene = this;
    }

    public void SetUIRootFit(bool width, bool height)
    {
        uiroot.fitWidth = width;
        uiroot.fitHeight = height;
    }

    public void SetCameraType(bool type)
    {
        if (type)
        {
            uiCamera.clearFlags = CameraClearFlags.Skybox;
            uiCamera.backgroundColor = Color.black;
        }
        else
        {
            // With Nothing the UI camera clears neither colour nor depth, so the UI is drawn over
            // whatever earlier cameras rendered.
            uiCamera.clearFlags = CameraClearFlags.Nothing;
        }
    }
}
