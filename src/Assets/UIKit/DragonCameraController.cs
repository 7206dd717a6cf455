/*
 * Takes over the main camera for a fixed view. On Awake it turns off the DOTACamera controller and
 * copies the DragonCamera object's position, its rotation and a wider field of view onto the
 * camera. It saves the old field of view and rotation so that OnDestroy can restore them.
 */
using UnityEngine;

public class DragonCameraController : MonoBehaviour
{
    const float DragonCameraFieldOfView = 83.9f;

    Camera MainCamera;
    GameObject DragonCamera;
    float MainCameraFieldOfView;
    Quaternion MainCameraRotation;

    void Awake()
    {
        MainCamera = Camera.main;
        MainCamera.GetComponent<DOTACamera>().enabled = false;
        DragonCamera = GameObject.Find("DragonCamera");
        MainCameraFieldOfView = MainCamera.camera.fieldOfView;
        MainCamera.camera.fieldOfView = DragonCameraFieldOfView;
        MainCamera.transform.position = DragonCamera.transform.position;
        MainCameraRotation = MainCamera.transform.rotation;
        MainCamera.transform.rotation = DragonCamera.transform.rotation;
    }

    void OnDestroy()
    {
        // Unity's bool check skips the restore when the main camera has already been destroyed,
        // such as during a scene unload.
        if (MainCamera)
        {
            MainCamera.fieldOfView = MainCameraFieldOfView;
            MainCamera.transform.rotation = MainCameraRotation;
            MainCamera.camera.targetTexture = null;
            MainCamera.GetComponent<DOTACamera>().enabled = true;
        }
    }
}
