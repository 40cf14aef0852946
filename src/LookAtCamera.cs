/*
 * Each frame, copies the main camera's rotation so this object faces the same way as the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookAtCamera : MonoBehaviour {
    private Camera cameraLook;

    private void Start()
    {
        cameraLook = Camera.main;
    }

    private void Update()
    {
        transform.rotation = cameraLook.transform.rotation;
    }
}
